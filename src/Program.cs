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
            if (!String.IsNullOrEmpty(Settings.Default.language))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Settings.Default.language);
            }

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

        /// <returns>false when another copy holds the lock</returns>
        internal static bool takeOneCopyLock()
        {
            try
            {
                oneCopyListener = new TcpListener(IPAddress.Loopback, oneCopyPort);
                oneCopyListener.ExclusiveAddressUse = true;
                oneCopyListener.Start();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
