/*
 * Walks the calibration window through its weight and sonar steps against a scale script on a
 * pseudo-terminal. Each Send clicks a button on the UI thread, waits until the script logs the
 * command and a new reply, then keeps running the form's serial handler while bytes are unread
 * until the expected controls change state. At the end it compares the thread of the last log
 * update with the UI thread.
 */
using Scales.Properties;
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Scales.Tests
{
    /// <summary>
    /// Calibration over the serial port: the scale stand-in on a pseudo-terminal, opened with the
    /// ioctl shim preloaded. Mono never raises SerialPort.DataReceived, so once the scale has
    /// answered, the test calls the form's handler itself, from its own thread as the port does.
    /// </summary>
    public class CalibrationTests : ProgramTest
    {
        FormCalibration form;
        StandIn scale;

        void Send(string button, string command, Func<bool> answered)
        {
            // Replies are counted before the click because the script's output grows over the
            // whole test; only a count above this one shows a reply to this command.
            int replies = Array.FindAll(scale.Lines, l => l.StartsWith("sent ")).Length;
            Ui.Run(() => Priv.Get<Button>(form, button).PerformClick());
            scale.WaitForLine(l => l == "got " + command, command);
            Ui.WaitFor(() => Array.FindAll(scale.Lines, l => l.StartsWith("sent ")).Length > replies, "the reply to " + command);
            // Each pass checks the condition on the UI thread and, if the port still holds bytes,
            // runs the handler once from this thread, so a reply that arrives in pieces takes
            // several passes; the form has 20 seconds to reach the expected state.
            for (DateTime end = DateTime.Now.AddSeconds(20); !Ui.Run(answered); Thread.Sleep(100))
            {
                Assert.True(DateTime.Now < end, "the form to take the reply to " + command);
                if (Priv.Get<SerialPort>(form, "serialPort").BytesToRead > 0)
                {
                    Priv.Call(form, "serialPort_DataReceived", null, null);
                }
            }
        }

        bool Enabled(string control) => Priv.Get<Control>(form, control).Enabled;

        [Fact]
        public void CommandsReachTheScaleAndItsRepliesEnableTheNextSteps()
        {
            Assert.Contains("ptyshim", Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "");
            string port = Paths.Temp("ttyUSB9");
            Settings.Default.com_port = port;
            using (scale = new StandIn("scale.py", "--pty " + port))
            {
                MainForm main = StartMainForm();
                Priv.ClickModal(main, "calibrationToolStripMenuItem_Click");
                form = (FormCalibration)Ui.WaitForForm(f => f is FormCalibration, "the calibration window");
                Assert.False(Ui.Run(() => Enabled("buttonWeight") || Enabled("groupBoxWeight")));
                // changedOn holds the thread of the latest log change, so the Assert.Same at the
                // end fails when that change ran off the UI thread, for example on this test
                // thread, which calls the serial handler.
                Thread ui = Ui.Run(() => Thread.CurrentThread), changedOn = ui;
                Ui.Run(() => Priv.Get<TextBox>(form, "textBoxLog").TextChanged += (s, e) => changedOn = Thread.CurrentThread);

                Send("buttonSettings", "SETTINGS;", () => Enabled("buttonWeight") && Enabled("buttonSonars") && !Enabled("buttonSettings"));
                Send("buttonWeight", "WEIGHT;", () => Enabled("groupBoxWeight") && !Enabled("buttonSonars"));
                Ui.Run(() => Priv.Get<TextBox>(form, "textBoxWeight").Text = "1000");
                // The command must carry the 1000 typed above as W:1000; this step is judged by
                // the reply written to the log rather than by which controls are enabled.
                Send("buttonSetWeight", "WEIGHT SET W:1000;", () => Priv.Get<TextBox>(form, "textBoxLog").Text.Contains("(current WEIGHT SET W:1000)"));
                Send("buttonCancel", "CANCEL;", () => Enabled("buttonSettings") && !Enabled("groupBoxWeight"));

                Send("buttonSettings", "SETTINGS;", () => Enabled("buttonSonars"));
                Send("buttonSonars", "SONARS;", () => Enabled("groupBoxSonars"));
                Ui.Run(() =>
                {
                    Priv.Get<TextBox>(form, "textBoxSonar1").Text = "1";
                    Priv.Get<TextBox>(form, "textBoxSonar2").Text = "2";
                    Priv.Get<TextBox>(form, "textBoxSonar3").Text = "3";
                });
                Send("buttonSetSonars", "SONARS SET k1:1;k2:2;k3:3;", () => Priv.Get<TextBox>(form, "textBoxLog").Text.Contains("(current SONARS SET"));
                Send("buttonMain", "MAIN;", () => Enabled("buttonSettings") && !Enabled("groupBoxSonars"));
                Assert.Same(ui, changedOn);
            }
        }
    }
}
