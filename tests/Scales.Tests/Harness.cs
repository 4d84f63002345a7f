/*
 * Gives all tests one background STA thread with a message loop, reached through Ui.Run, Post and
 * WaitFor; Priv calls the forms' private handlers and reads their private fields by reflection,
 * and Dialogs finds common dialogs by runtime type name and title. StandIn runs a Python script
 * from the stubs directory and keeps its output lines, and Paths builds the stub and temp paths.
 * ProgramTest resets the settings, gives each test a new SQLite file and removes the logs; its
 * Dispose closes every open form and waits for the main form's background workers. Tests run one
 * at a time because they share this thread and Settings.Default.
 */
using Scales.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Scales.Tests
{
    /// <summary>
    /// One UI thread with a message loop for the whole run; tests hand their work to it.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// The static initializer runs start once, on the first use of Ui, so every test shares
        /// this thread and this control.
        /// </summary>
        static readonly Control marshal = start();

        static Control start()
        {
            Control control = null;
            // ready holds the caller until the control has its handle on the new thread, because
            // Invoke on a control without a handle throws.
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                control = new Control();
                // CreateControl gives the control its handle on this thread, which makes Invoke
                // and BeginInvoke on it run their work here.
                control.CreateControl();
                ready.Set();
                // the program's Exit menu ends the loop with Application.Exit
                while (true)
                {
                    // Each Application.Exit only ends this Run, and the loop starts it again on
                    // the same thread, so marshal keeps working for later tests.
                    Application.Run();
                }
            });
            // A background thread lets the test process end while the loop still runs; Windows
            // Forms dialogs need the STA apartment.
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return control;
        }

        /// <summary>
        /// Invoke blocks until func has run on the UI thread and rethrows an exception from it
        /// here.
        /// </summary>
        public static T Run<T>(Func<T> func) => (T)marshal.Invoke(func);

        public static void Run(Action action) => marshal.Invoke(action);

        /// <summary>For a call that opens a modal dialog: returns at once.</summary>
        public static void Post(Action action) => marshal.BeginInvoke(action);

        /// <summary>
        /// The condition is checked on the UI thread every 100 ms; after the given seconds, 20 by
        /// default, a TimeoutException names what was awaited.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!Run(condition))
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("waited for " + what);
                }
                Thread.Sleep(100);
            }
        }

        public static Form WaitForForm(Func<Form, bool> match, string what)
        {
            Form found = null;
            // Only visible forms count, so a form already hidden or not yet shown is passed over.
            WaitFor(() => (found = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f))) != null, what);
            return found;
        }

        /// <summary>Closes the message box that the program shows with the answer; returns its text.</summary>
        public static string Answer(DialogResult answer)
        {
            // The message box is recognised by its runtime type name.
            Form box = WaitForForm(f => f.GetType().Name == "MessageBoxForm", "a message box");
            return Run(() =>
            {
                // msgbox_text is read by reflection, giving "title: text"; setting DialogResult
                // closes the modal box and lets the posted handler go on with that answer.
                string text = box.Text + ": " + Priv.Get<string>(box, "msgbox_text");
                box.DialogResult = answer;
                return text;
            });
        }
    }

    /// <summary>The common dialogs the program opens, answered as a user does.</summary>
    static class Dialogs
    {
        /// <summary>
        /// Flattens the control tree depth-first, each parent before its children.
        /// </summary>
        static Control[] controls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(controls(c))).ToArray();

        public static Control[] Controls(Form dialog) => Ui.Run(() => controls(dialog));

        /// <summary>
        /// A common dialog is matched by the type name DialogForm and an exact title, such as
        /// "Font" or "Save As".
        /// </summary>
        public static Form Wait(string title) => Ui.WaitForForm(f => f.GetType().Name == "DialogForm" && f.Text == title, title);

        public static void SaveAs(string path)
        {
            Control[] all = Controls(Wait("Save As"));
            Ui.Run(() =>
            {
                // The file name goes into the combo box with DropDown style; the Save button is
                // matched with '&' removed from its text.
                all.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                all.OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
            });
        }
    }

    /// <summary>The forms' private handlers and fields, called as the designer wires them.</summary>
    static class Priv
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Walks from the runtime type up through its base types, because GetField and GetMethod on
        /// a type do not return private members declared on a base type; a field wins over a method
        /// of the same name, and MissingMemberException is thrown when neither exists.
        /// </summary>
        static MemberInfo find(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                MemberInfo member = (MemberInfo)type.GetField(name, All) ?? type.GetMethod(name, All);
                if (member != null)
                {
                    return member;
                }
            }
            throw new MissingMemberException(name);
        }

        /// <summary>
        /// The field's value is cast to T, so a wrong T throws InvalidCastException.
        /// </summary>
        public static T Get<T>(object obj, string field) => (T)((FieldInfo)find(obj.GetType(), field)).GetValue(obj);

        /// <summary>
        /// An exception in the called method reaches the caller wrapped in a
        /// TargetInvocationException.
        /// </summary>
        public static object Call(object obj, string method, params object[] args) =>
            ((MethodInfo)find(obj.GetType(), method)).Invoke(obj, args);

        /// <summary>Runs a click handler on the UI thread, the way a click does.</summary>
        public static void Click(object form, string handler) => Ui.Run(() => Call(form, handler, null, EventArgs.Empty));

        /// <summary>A click whose handler opens a modal dialog.</summary>
        public static void ClickModal(object form, string handler) => Ui.Post(() => Call(form, handler, null, EventArgs.Empty));
    }

    /// <summary>A stand-in from stubs/ run as its own process; its stdout lines are kept.</summary>
    public sealed class StandIn : IDisposable
    {
        readonly Process process;
        readonly List<string> lines = new List<string>();

        public StandIn(string script, string arguments)
        {
            // -u keeps Python's output unbuffered, so each line reaches OutputDataReceived when
            // the script prints it.
            process = Process.Start(new ProcessStartInfo("python3", "-u " + Path.Combine(Paths.Stubs, script) + " " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // The handler runs on another thread than the one reading Lines, so both take the
            // lock; a null line marks the end of the output.
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
            process.BeginOutputReadLine();
            // The constructor returns only after the script's first output line, and throws if the
            // script exits or 20 seconds pass first.
            WaitForLine(l => true, "the stand-in " + script + " to start");
        }

        public string[] Lines
        {
            // A copy is returned, so callers search it without holding the lock.
            get { lock (lines) return lines.ToArray(); }
        }

        public void WaitForLine(Func<string, bool> match, string what)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!Lines.Any(match))
            {
                // An exited process prints nothing more, so the wait ends at once instead of
                // running out its 20 seconds.
                if (DateTime.Now > end || process.HasExited)
                {
                    throw new TimeoutException("waited for " + what);
                }
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Port 0 lets the system choose a free loopback port; the listener is stopped at once so
        /// the caller can hand the port on.
        /// </summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // Only a running process is killed, and WaitForExit makes sure it has ended before the
            // next test starts its own scripts.
            if (!process.HasExited)
            {
                process.Kill();
            }
            process.WaitForExit();
        }
    }

    static class Paths
    {
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        public static string Stubs
        {
            get
            {
                DirectoryInfo dir = new DirectoryInfo(Bin);
                // Climbs from the bin directory until a directory contains stubs.
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                {
                    dir = dir.Parent;
                }
                return Path.Combine(dir.FullName, "stubs");
            }
        }

        /// <summary>
        /// For example, Temp("ttyUSB9") gives scales-tests-ttyUSB9 in the system temp directory;
        /// names recur between tests, so callers delete old files first.
        /// </summary>
        public static string Temp(string name) => Path.Combine(Path.GetTempPath(), "scales-tests-" + name);
    }

    /// <summary>
    /// Every test starts from the default settings, an empty database and empty logs, and closes
    /// the windows it opened.
    /// </summary>
    public abstract class ProgramTest : IDisposable
    {
        protected ProgramTest()
        {
            Ui.Run(() =>
            {
                // Mono's Reset only resets the values already loaded: reading one loads them all
                Assert.NotNull(Settings.Default.font);
                Settings.Default.Reset();
                // A new GUID-named SQLite file for each test gives every test an empty database.
                SqlUtils.connString = "Data Source=" + Paths.Temp("db-" + Guid.NewGuid().ToString("N") + ".sqlite") + ";Version=3;";
                SqlUtils.createDbIfNotExist();
            });
            // With the logs deleted, Log(name) returns only what this test wrote.
            foreach (string log in new[] { "log.txt", "http_log.txt", "measures.csv" })
            {
                File.Delete(Path.Combine(Paths.Bin, log));
            }
        }

        /// <summary>
        /// Points server_url at the /measures path on a free port and starts http_server.py writing
        /// what it receives to outFile; extra arguments are passed on to the script.
        /// </summary>
        protected static StandIn HttpServer(string outFile, string arguments = "")
        {
            int port = StandIn.FreePort();
            File.Delete(outFile);
            Settings.Default.server_url = "http://127.0.0.1:" + port + "/measures";
            return new StandIn("http_server.py", "--port " + port + " --out " + outFile + " " + arguments);
        }

        /// <summary>
        /// Fills every msqsql setting with loopback values and starts tds_server.py on a free port,
        /// writing what it receives to outFile.
        /// </summary>
        protected static StandIn SqlServer(string outFile)
        {
            int port = StandIn.FreePort();
            File.Delete(outFile);
            Settings.Default.msqsql_host = "127.0.0.1";
            Settings.Default.msqsql_port = port;
            Settings.Default.msqsql_database = "scales";
            Settings.Default.msqsql_login = "sa";
            Settings.Default.msqsql_password = "secret";
            Settings.Default.msqsql_table = "parcels";
            return new StandIn("tds_server.py", "--port " + port + " --out " + outFile);
        }

        protected static MainForm StartMainForm()
        {
            return Ui.Run(() =>
            {
                // The form is created and shown on the UI thread, so its handle and its events
                // belong to that loop.
                MainForm form = new MainForm();
                form.Show();
                return form;
            });
        }

        /// <summary>
        /// isSend is inserted unquoted, so the default writes SQL NULL, while the other values go
        /// in as quoted strings; DT is the local time of the insert.
        /// </summary>
        protected static void AddMeasure(string code, string v1, string v2, string v3, string v4, string v5, string isSend = "NULL")
        {
            SqlUtils.query("INSERT INTO measures (DT, code, v1, v2, v3, v4, v5, is_send) VALUES (datetime('now','localtime'), '" +
                code + "', '" + v1 + "', '" + v2 + "', '" + v3 + "', '" + v4 + "', '" + v5 + "', " + isSend + ")");
        }

        protected static DataGridView Grid(MainForm form) => Priv.Get<DataGridView>(form, "dataGridView");

        /// <summary>The grid's rows, each as its cells' text.</summary>
        protected static string[][] Rows(MainForm form) => Ui.Run(() => Grid(form).Rows.Cast<DataGridViewRow>()
            .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)).ToArray()).ToArray());

        protected static string Log(string name)
        {
            string path = Path.Combine(Paths.Bin, name);
            // A missing log file gives an empty string.
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        public void Dispose()
        {
            // Workers are collected on the UI thread but waited for here, off it, so work they
            // hand to the UI loop can still run.
            List<BackgroundWorker> workers = new List<BackgroundWorker>();
            Ui.Run(() =>
            {
                // OpenForms is copied first, because closing a form removes it from the collection
                // being walked.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (form is MainForm)
                    {
                        // The timer is stopped first, so no further background run starts while
                        // the forms close.
                        Priv.Get<System.Timers.Timer>(form, "timerBackgroud")?.Stop();
                        workers.Add(Priv.Get<BackgroundWorker>(form, "backgroundWorkerHttp"));
                        workers.Add(Priv.Get<BackgroundWorker>(form, "backgroundWorkerMsSql"));
                    }
                    form.Close();
                    form.Dispose();
                }
            });
            // an upload that ends runs the timer's work once more 100 ms later, reading the
            // settings; the next test's settings wait for that
            while (workers.Count > 0)
            {
                Thread.Sleep(300);
                // Null entries are dropped and busy workers polled every 300 ms until none is
                // left.
                workers.RemoveAll(w => w == null || !w.IsBusy);
            }
        }
    }
}
