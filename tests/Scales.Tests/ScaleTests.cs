/*
 * Drives MainForm and FormAdd against a scale.py process started by StandIn, over TCP or a
 * pseudo-terminal. It checks what reaches the labels, the measures table, the CSV log and the
 * uploads. WifiScale writes the connection into Settings.Default, so it runs before StartMainForm
 * reads them. Each test clicks handlers through Priv and waits on the UI through Ui. The remaining
 * tests cover Add being refused, auto mode with repeated pushed lines, and emulation filling the
 * grid from the timer.
 */
using Newtonsoft.Json.Linq;
using Scales.Properties;
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Scales.Tests
{
    /// <summary>Measures from the scale stand-in over Wi-Fi: by hand in FormAdd and in auto mode.</summary>
    public class ScaleTests : ProgramTest
    {
        /// <summary>
        /// Points the settings at a free local port and starts scale.py there with protocol version
        /// 2. The port and version in the settings match the process arguments, so the form talks
        /// to it.
        /// </summary>
        static StandIn WifiScale(string arguments)
        {
            int port = StandIn.FreePort();
            Settings.Default.wifi_mode = true;
            Settings.Default.wifi_ip = "127.0.0.1";
            Settings.Default.wifi_port = port;
            Settings.Default.com_version = 2;
            return new StandIn("scale.py", "--tcp " + port + " --version 2 " + arguments);
        }

        static FormAdd OpenAddWindow(MainForm main)
        {
            Priv.Click(main, "buttonAdd_Click");
            // The add window is not returned by the click; it is found among the open forms once
            // it shows.
            return (FormAdd)Ui.WaitForForm(f => f is FormAdd, "the add window");
        }

        [Fact]
        public void MeasureShowsTheScaleValuesAndF12SavesThem()
        {
            // Turns on the measures.csv log that is checked after the save.
            Settings.Default.Csv = true;
            using (StandIn scale = WifiScale("--length 120 --width 80 --height 60 --weight 5.2 --volume 0.576"))
            {
                MainForm main = StartMainForm();
                FormAdd add = OpenAddWindow(main);

                Priv.Click(add, "buttonMeasure_Click");
                // The label shows the weight with a comma decimal separator (5,2 кг), while the
                // table and the CSV below hold 5.2, so display and storage format numbers
                // differently.
                Ui.WaitFor(() => Priv.Get<Label>(add, "labelWeight").Text == "5,2 кг", "the weight label");
                Assert.Equal("0,576 м3", Ui.Run(() => Priv.Get<Label>(add, "labelVolume").Text));
                Assert.Equal("120 см", Ui.Run(() => Priv.Get<Label>(add, "labelMeasureLength").Text));
                // scale.py logs each line it receives. "got OK" shows that the form acknowledged
                // the reading.
                scale.WaitForLine(l => l == "got OK", "the OK reply of protocol 2");

                // an empty code saves nothing
                Priv.Click(add, "buttonSave_Click");
                Assert.Equal(0, SqlUtils.select_one_int("SELECT COUNT(*) FROM measures"));

                Ui.Run(() => Priv.Get<TextBox>(add, "textBoxCode").Text = "4600000000017");
                // F12 is fed to FormAddOnKeyDown directly, so it is the keyboard shortcut that
                // saves here, not the button.
                Ui.Run(() => Priv.Call(add, "FormAddOnKeyDown", add, new KeyEventArgs(Keys.F12)));
                Ui.WaitFor(() => SqlUtils.select_one_int("SELECT COUNT(*) FROM measures") == 1, "the saved measure");

                // v1 to v5 hold length, width, height, volume and weight, matching the --length,
                // --width, --height, --volume and --weight arguments: 120, 80, 60, 0.576, 5.2.
                Assert.Equal(new[] { "4600000000017", "120", "80", "60", "0.576", "5.2" },
                    SqlUtils.select_row("SELECT code, v1, v2, v3, v4, v5 FROM measures"));
                // The CSV puts weight before volume (5.2;0.576), the reverse of v4 and v5. The
                // leading semicolon shows that a field comes before the code.
                Assert.Contains(";4600000000017;120;80;60;5.2;0.576", Log("measures.csv"));
                Assert.Contains(Rows(main), r => r[2] == "4600000000017");
                // A successful save clears the code box for the next parcel.
                Assert.Equal("", Ui.Run(() => Priv.Get<TextBox>(add, "textBoxCode").Text));
            }
        }

        [Fact]
        public void SerialReplyInTwoPiecesIsJoinedAndShown()
        {
            // scale.py is started with --pty on this temp path, and the settings point com_port at
            // the same path with protocol version 1.
            string port = Paths.Temp("ttyUSB8");
            Settings.Default.com_port = port;
            Settings.Default.com_version = 1;
            using (StandIn scale = new StandIn("scale.py", "--pty " + port + " --version 1 --delay 1"))
            {
                FormAdd add = OpenAddWindow(StartMainForm());
                Priv.Click(add, "buttonMeasure_Click");
                scale.WaitForLine(l => l == "got 1b", "the measure command");

                // Mono never raises DataReceived: the test calls the handler as the port would,
                // when bytes have come
                Ui.WaitFor(() =>
                {
                    // The handler is called only when bytes are waiting. Checking the label after
                    // each call lets a later piece complete the reading started by an earlier one.
                    if (Priv.Get<SerialPort>(add, "serialPort").BytesToRead > 0)
                    {
                        Priv.Call(add, "serialPort_DataReceived", null, null);
                    }
                    return Priv.Get<Label>(add, "labelWeight").Text == "5,2 кг";
                }, "the weight label");
                Assert.Equal("0,576 м3", Ui.Run(() => Priv.Get<Label>(add, "labelVolume").Text));
            }
        }

        [Fact]
        public void SaveShowsTheWaitWindowUntilBothUploadsAnswerThenResetsOrCloses()
        {
            // posted receives one JSON line per HTTP request, and stored holds the SQL Server
            // table as JSON; both are read after the loop.
            string posted = Paths.Temp("add-http.jsonl"), stored = Paths.Temp("add-tds.json");
            // With Wait_service_responce set, a save shows WaitForm until the HTTP and SQL uploads
            // answer. The HTTP server is started with --delay 1, which gives the window time to be
            // found.
            Settings.Default.Wait_service_responce = true;
            using (StandIn scale = WifiScale(""))
            using (HttpServer(posted, "--delay 1"))
            using (SqlServer(stored))
            {
                MainForm main = StartMainForm();
                FormAdd add = OpenAddWindow(main);
                // Three saves with codes 551, 552 and 553. The loop ends with the add window
                // closed instead of cleared.
                for (int i = 1; i <= 3; i++)
                {
                    // the first two saves reset the window, the last one closes it
                    Settings.Default.close_add_window = i == 3;
                    Priv.Click(add, "buttonMeasure_Click");
                    Ui.WaitFor(() => Priv.Get<Label>(add, "labelWeight").Text == "5,2 кг", "the weight label");
                    Ui.Run(() => Priv.Get<TextBox>(add, "textBoxCode").Text = "55" + i);

                    Priv.ClickModal(add, "buttonSave_Click");
                    Ui.WaitForForm(f => f is WaitForm, "the wait window");
                    // Both outcomes end the wait, because the third save disposes the form instead
                    // of clearing the code.
                    Ui.WaitFor(() => add.IsDisposed || Priv.Get<TextBox>(add, "textBoxCode").Text == "", "the window to reset or close");
                }
                Ui.WaitFor(() => add.IsDisposed || !add.Visible, "the add window to close");
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is WaitForm);

                // Index 2 is the third request, the one for code 553, so the posts must arrive in
                // save order.
                JObject post = JObject.Parse(File.ReadAllLines(posted)[2]);
                Assert.Equal("553", (string)post["measure"]["barcode"]);
                Assert.Equal("5.2", (string)post["measure"]["weight"]);
                JToken[] rows = JObject.Parse(File.ReadAllText(stored))["parcels"].ToArray();
                Assert.Equal(new[] { "551", "552", "553" }, rows.Select(r => (string)r["barcode"]));
                // The ID assigned on the SQL Server side is written back to the local row's
                // sql_id.
                Assert.Equal((int)rows[2]["ID"], SqlUtils.select_one_int("SELECT sql_id FROM measures WHERE code='553'"));
            }
        }

        [Fact]
        public void AddIsRefusedWithoutComPortAndInEmulation()
        {
            MainForm main = StartMainForm();

            // No com_port is set at first, so Add is refused with AddPortSetting. The second
            // attempt sets a port to get past that check and reach the emulation refusal.
            Priv.ClickModal(main, "buttonAdd_Click");
            Assert.Contains(Stings.AddPortSetting, Ui.Answer(DialogResult.OK));

            Settings.Default.com_port = "/dev/ttyUSB9";
            Settings.Default.Emulation = true;
            Priv.ClickModal(main, "buttonAdd_Click");
            Assert.Contains(Stings.Emulation, Ui.Answer(DialogResult.OK));
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is FormAdd);
        }

        [Fact]
        public void AutoModeStoresPushedLinesOnceAndRepliesOk()
        {
            // A timeout much longer than the test keeps every repeat of code 777 inside the
            // window, so only the first one is stored.
            Settings.Default.auto_mode_timeout = 60;
            using (StandIn scale = WifiScale("--barcode 777 --push 0.5"))
            {
                MainForm main = StartMainForm();
                Priv.Click(main, "buttonAuto_Click");
                Assert.Equal("Stop", Ui.Run(() => Priv.Get<Button>(main, "buttonAuto").Text));

                Ui.WaitFor(() => Rows(main).Any(r => r[2] == "777"), "the pushed measure in the grid");
                scale.WaitForLine(l => l == "got OK", "the OK reply of protocol 2");
                // At least four pushed lines and four replies in the log show that each repeat is
                // answered even though it is not stored.
                Ui.WaitFor(() => scale.Lines.Count(l => l.StartsWith("sent AUT:")) >= 4, "more pushed lines");
                Ui.WaitFor(() => Log("log.txt").Split('\n').Count(l => l.Contains("WiFi send 4f 4b 0a")) >= 4, "their replies");

                // the repeats within auto_mode_timeout are skipped
                Assert.Single(Rows(main));
                Assert.Equal(new[] { "120", "80", "60", "0.576", "5.2" }, SqlUtils.select_row("SELECT v1, v2, v3, v4, v5 FROM measures"));

                Priv.Click(main, "buttonAuto_Click");
                Assert.Equal("Auto", Ui.Run(() => Priv.Get<Button>(main, "buttonAuto").Text));
                // Joining listenThread checks that Stop ends the listener; the test would hang if
                // it kept running.
                Priv.Get<System.Threading.Thread>(main, "listenThread").Join();
            }
        }

        [Fact]
        public void EmulationAtStartAddsMeasuresOnTheTimer()
        {
            Settings.Default.Emulation = true;
            Settings.Default.start_auto = true;
            // A short Connect_interval makes the timer tick often enough to reach ten rows.
            Settings.Default.Connect_interval = 1;

            MainForm main = StartMainForm();

            Ui.WaitFor(() => Rows(main).Length >= 10, "ten emulated measures");
            // Every emulated code is exactly nine digits.
            Assert.All(Rows(main), r => Assert.Matches(@"^\d{9}$", r[2]));
        }

        [Fact]
        public void EmulationAddsTenMeasuresATickAndTheirUploadsAddNone()
        {
            Settings.Default.Emulation = true;
            Settings.Default.start_auto = true;
            using (HttpServer(Paths.Temp("emulation.jsonl")))
            using (SqlServer(Paths.Temp("emulation.json")))
            {
                MainForm main = StartMainForm();

                // one tick of the resend timer, from a thread of its own as the timer's are
                Priv.Call(main, "timerBackgroud_Elapsed", Priv.Get<System.Timers.Timer>(main, "timerBackgroud"), EventArgs.Empty);

                // each upload runs the timer's work once more, which uploads what was left waiting
                Ui.WaitFor(() => SqlUtils.select_one_int("SELECT COUNT(*) FROM measures WHERE is_send=1 AND sql_id > 0") >= 10, "ten measures uploaded");
                // Exactly ten rows after the uploads show that the repeated timer work sent the
                // waiting measures but emulated no new ones.
                Assert.Equal(10, SqlUtils.select_one_int("SELECT COUNT(*) FROM measures"));
            }
        }
    }
}
