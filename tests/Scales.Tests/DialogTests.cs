/*
 * Opens each menu dialog by posting its click handler to the UI thread, finds the dialog among the
 * open forms, edits its controls and calls its save handler directly, then checks Settings.Default
 * and the main grid. Entries that cannot be parsed, such as a port of "not a port" or a retry
 * count of "many", are typed in, and the tests expect the earlier stored value to survive the
 * save. The server test also runs an HTTP script and reads the one JSON line it wrote to confirm
 * where the upload went.
 */
using Newtonsoft.Json.Linq;
using Scales.Properties;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Scales.Tests
{
    /// <summary>The settings, server settings, print font and about dialogs of the menu.</summary>
    public class DialogTests : ProgramTest
    {
        [Fact]
        public void SettingsDialogShowsTheStoredSettingsAndSavesTheChangedOnes()
        {
            // Non-default values are stored before the main form starts, so the dialog must show
            // these rather than the defaults.
            Settings.Default.com_speed = 19200;
            Settings.Default.com_version = 3;
            Settings.Default.wifi_mode = true;
            Settings.Default.wifi_ip = "127.0.0.1";
            Settings.Default.wifi_port = 5001;
            MainForm main = StartMainForm();

            Priv.ClickModal(main, "mainToolStripMenuItem_Click");
            FormSettings dialog = (FormSettings)Ui.WaitForForm(f => f is FormSettings, "the settings dialog");
            Ui.Run(() =>
            {
                Assert.Equal("19200", Priv.Get<ComboBox>(dialog, "comboBoxSpeed").Text);
                // com_version is shown as the combo's selected index, so version 3 is expected at
                // index 3.
                Assert.Equal(3, Priv.Get<ComboBox>(dialog, "comboBoxVersion").SelectedIndex);
                Assert.True(Priv.Get<CheckBox>(dialog, "checkBoxWiFiMode").Checked);
                Assert.Equal("127.0.0.1", Priv.Get<TextBox>(dialog, "textBoxIp").Text);
                // With wifi_mode on, the IP box is visible and the speed combo hidden; unchecking
                // the box below must reverse this.
                Assert.True(Priv.Get<TextBox>(dialog, "textBoxIp").Visible);
                Assert.False(Priv.Get<ComboBox>(dialog, "comboBoxSpeed").Visible);

                Priv.Get<CheckBox>(dialog, "checkBoxWiFiMode").Checked = false;
                Assert.True(Priv.Get<ComboBox>(dialog, "comboBoxSpeed").Visible);
                Priv.Get<ComboBox>(dialog, "comboBoxSpeed").SelectedItem = "115200";
                // This text cannot be a port number, and the assertion after the save expects
                // wifi_port to stay 5001.
                Priv.Get<TextBox>(dialog, "textBoxWiFiPort").Text = "not a port";
                Priv.Get<TextBox>(dialog, "textBoxAutoRunTimeout").Text = "30";
                Priv.Get<CheckBox>(dialog, "checkBoxAdditField").Checked = true;
                Priv.Call(dialog, "buttonSave_Click", null, EventArgs.Empty);
            });

            Assert.False(Settings.Default.wifi_mode);
            Assert.Equal(115200, Settings.Default.com_speed);
            Assert.Equal(5001, Settings.Default.wifi_port);
            Assert.Equal(30, Settings.Default.auto_mode_timeout);
            // Checking checkBoxAdditField must make grid column 8 visible once the main form has
            // refreshed, so the column is polled rather than asserted at once.
            Ui.WaitFor(() => Grid(main).Columns[8].Visible, "the info column after the refresh");
        }

        [Fact]
        public void ServerSettingsAreSavedAndTheUploadGoesToTheUrlEntered()
        {
            string received = Paths.Temp("server-settings.jsonl");
            // The output file is deleted first, so Single() below sees only the uploads of this
            // test.
            File.Delete(received);
            int port = StandIn.FreePort();
            // The stored retry count 3 is what the dialog must show, and what must remain after
            // "many" is entered.
            Settings.Default.Http_retry_count = 3;
            using (new StandIn("http_server.py", "--port " + port + " --out " + received))
            {
                AddMeasure("123", "1", "2", "3", "0.1", "0.2");
                MainForm main = StartMainForm();
                // Column 9 holds the HTTP upload state; it is hidden at the start and must appear
                // after the save.
                Assert.False(Ui.Run(() => Grid(main).Columns[9].Visible));

                Priv.ClickModal(main, "serverToolStripMenuItem_Click");
                FormServerSettings dialog = (FormServerSettings)Ui.WaitForForm(f => f is FormServerSettings, "the server settings");
                Ui.Run(() =>
                {
                    Assert.Equal("3", Priv.Get<TextBox>(dialog, "textBoxRetryCount").Text);
                    Priv.Get<TextBox>(dialog, "textBoxUrl").Text = "http://127.0.0.1:" + port + "/api";
                    Priv.Get<TextBox>(dialog, "textBoxTimeout").Text = "5";
                    Priv.Get<TextBox>(dialog, "textBoxInterval").Text = "1";
                    Priv.Get<TextBox>(dialog, "textBoxRetryCount").Text = "many";
                    Priv.Get<TextBox>(dialog, "textBoxSqlTable").Text = "parcels";
                    Priv.Get<CheckBox>(dialog, "checkBoxWait").Checked = true;
                    Priv.Call(dialog, "buttonSave_Click", null, EventArgs.Empty);
                });

                Assert.Equal(3, Settings.Default.Http_retry_count);
                Assert.Equal("parcels", Settings.Default.msqsql_table);
                Assert.True(Settings.Default.Wait_service_responce);
                Ui.WaitFor(() => Grid(main).Columns[9].Visible, "the HTTP column");
                // Column 9 of the seeded row reading OK means the upload to the URL typed in the
                // dialog succeeded.
                Ui.WaitFor(() => Rows(main)[0][9] == "OK", "the upload to the URL entered");
                // The script writes one JSON line per request it receives, so Single() fails on
                // zero or on several uploads.
                Assert.Equal("123", (string)JObject.Parse(File.ReadAllLines(received).Single())["measure"]["barcode"]);
            }
        }

        [Fact]
        public void PrintFontDialogSavesTheChosenFont()
        {
            MainForm main = StartMainForm();
            // The default print font has size 12, so a change to 20 can be seen.
            Assert.Equal(12, Settings.Default.font.Size);

            Priv.ClickModal(main, "printFontSizeToolStripMenuItem_Click");
            // The font dialog is found by its title "Font", and its controls are gathered at every
            // depth because the lists and buttons are nested.
            Control[] controls = Dialogs.Controls(Dialogs.Wait("Font"));
            Ui.Run(() =>
            {
                // The size list is found by its content, as the first list box offering "20".
                ListBox sizes = controls.OfType<ListBox>().First(l => l.Items.Contains("20"));
                sizes.SelectedItem = "20";
                controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
            });

            // The setting changes only after the modal dialog returns to the posted handler, so it
            // is polled.
            Ui.WaitFor(() => Settings.Default.font.Size == 20, "the chosen font size");
        }

        [Fact]
        public void AboutShowsTheProductAndVersion()
        {
            MainForm main = StartMainForm();

            Priv.ClickModal(main, "aboutToolStripMenuItem_Click");
            FromAbout about = (FromAbout)Ui.WaitForForm(f => f is FromAbout, "the about dialog");
            Assert.Equal("Scales", Ui.Run(() => Priv.Get<Label>(about, "labelProduct").Text));
            Assert.Equal("1.0.0.0", Ui.Run(() => Priv.Get<Label>(about, "labelVersion").Text));

            Priv.Click(about, "buttonOk_Click");
            Ui.WaitFor(() => !about.Visible, "the about dialog to close");
        }
    }
}
