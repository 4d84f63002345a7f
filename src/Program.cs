using Scales.Properties;
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace Scales
{
    static class Program
    {
        // While RunOneCopy is on, the running copy holds this port on the loopback address. A named
        // Mutex is not shared between processes under Mono; a bound port is, on every system.
        private const int oneCopyPort = 47913;
        private static TcpListener oneCopyListener;

        [STAThread]
        static void Main()
        {
            applyLanguage();

            if (Settings.Default.RunOneCopy && !takeOneCopyLock())
            {
                MessageBox.Show(Application.ProductName + " is already running.", Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }

        /// <summary>
        /// The language chosen in the menu, for the texts of the forms and messages.
        /// </summary>
        internal static void applyLanguage()
        {
            if (!String.IsNullOrEmpty(Settings.Default.language))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Settings.Default.language);
            }
        }

        /// <returns>false when another copy holds the lock</returns>
        internal static bool takeOneCopyLock()
        {
            try
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, oneCopyPort);
                listener.ExclusiveAddressUse = true;
                listener.Start();
                oneCopyListener = listener;
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
