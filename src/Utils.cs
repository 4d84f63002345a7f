using Scales.Properties;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace Scales
{
    public static class Utils
    {
        private static readonly object logLock = new object();

        /// <summary>
        /// The program's log, log.txt beside the program.
        /// </summary>
        public static void AddLog(string message, bool isError)
        {
            appendLine("log.txt", now() + (isError ? " ERROR " : " ") + message);
        }

        /// <summary>
        /// One line a send to the HTTP server, http_log.txt beside the program.
        /// </summary>
        public static void AddHttpLog(string line)
        {
            appendLine("http_log.txt", now() + "\t" + line);
        }

        /// <summary>
        /// One line a measure, measures.csv beside the program. The callers' lines start with ';',
        /// so the date is the first column.
        /// </summary>
        public static void AddCsvLog(string line)
        {
            appendLine("measures.csv", now() + line);
        }

        private static string now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        private static void appendLine(string fileName, string line)
        {
            lock (logLock)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName), line + Environment.NewLine);
            }
        }

        /// <summary>
        /// Prints the barcode, when there is one, and the text under it in the print font on the
        /// default printer.
        /// </summary>
        public static void printLabel(string text, Image barcode)
        {
            using (PrintDocument document = new PrintDocument())
            {
                document.PrintPage += (sender, e) =>
                {
                    float top = e.MarginBounds.Top;
                    if (barcode != null)
                    {
                        e.Graphics.DrawImage(barcode, e.MarginBounds.Left, top, barcode.Width, barcode.Height);
                        top += barcode.Height + 10;
                    }
                    e.Graphics.DrawString(text, Settings.Default.font, Brushes.Black, e.MarginBounds.Left, top);
                };
                document.Print();
            }
        }

        /// <summary>
        /// Runs the action once after the delay, on the thread that calls this (the UI thread).
        /// </summary>
        public static void DelayExecute(int ms, Action action)
        {
            Timer timer = new Timer();
            timer.Interval = ms;
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                timer.Dispose();
                action();
            };
            timer.Start();
        }
    }
}
