/*
 * Seeds the measures table with AddMeasure, starts the main form and checks what the grid, its
 * button and info columns, the menu and the built-in web service do to the table and to files.
 * Confirmations are answered with Ui.Answer after their handler has been posted to the UI thread.
 * Web service tests run a scale script over TCP or a pseudo-terminal and call the form's listener
 * with WebClient and HttpWebRequest, and export tests save through the Save As dialog and read the
 * file back in the encoding chosen.
 */
using Scales.Properties;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Scales.Tests
{
    /// <summary>What the grid and the menu do with the stored measures.</summary>
    public class GridTests : ProgramTest
    {
        [Fact]
        public void DeleteAsksFirstAndRemovesOnlyThatRow()
        {
            AddMeasure("111", "1", "2", "3", "0.1", "0.2");
            AddMeasure("222", "1", "2", "3", "0.1", "0.2");
            MainForm main = StartMainForm();
            // Column 2 holds the code; keeping the first row's code lets the check after the
            // deletion show that the other row is the one left.
            string code = Rows(main)[0][2];

            // Column 11 holds the delete buttons; a message box must appear, and answering No must
            // leave both rows.
            Ui.Post(() => Priv.Call(main, "dataGridView_CellContentClick", Grid(main), new DataGridViewCellEventArgs(11, 0)));
            Ui.Answer(DialogResult.No);
            Assert.Equal(2, Rows(main).Length);

            // as a click: the button pressed, and its cell the current one, when the handler runs
            Ui.Post(() =>
            {
                // OnCellMouseDown is protected, so it is called by reflection, letting the grid
                // record a left press on cell (11, 0) before the handler runs.
                Priv.Call(Grid(main), "OnCellMouseDown", new DataGridViewCellMouseEventArgs(11, 0, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
                Grid(main).CurrentCell = Grid(main)[11, 0];
                Priv.Call(main, "dataGridView_CellContentClick", Grid(main), new DataGridViewCellEventArgs(11, 0));
            });
            Ui.Answer(DialogResult.Yes);
            Ui.WaitFor(() => Rows(main).Length == 1, "one row left");
            Assert.NotEqual(code, Rows(main)[0][2]);
            // The table itself, not only the grid, must be down to one measure.
            Assert.Equal(1, SqlUtils.select_one_int("SELECT COUNT(*) FROM measures"));
        }

        [Fact]
        public void ClearAllAsksFirstThenDeletesEveryMeasure()
        {
            AddMeasure("111", "1", "2", "3", "0.1", "0.2");
            AddMeasure("222", "1", "2", "3", "0.1", "0.2");
            MainForm main = StartMainForm();

            // ClickModal returns at once while the handler waits in its message box, which
            // Ui.Answer then closes.
            Priv.ClickModal(main, "clearToolStripMenuItem_Click");
            Ui.Answer(DialogResult.No);
            // After No, the table still holds both measures.
            Assert.Equal(2, SqlUtils.select_one_int("SELECT COUNT(*) FROM measures"));

            Priv.ClickModal(main, "clearToolStripMenuItem_Click");
            Ui.Answer(DialogResult.Yes);
            Ui.WaitFor(() => Rows(main).Length == 0, "an empty grid");
            Assert.Equal(0, SqlUtils.select_one_int("SELECT COUNT(*) FROM measures"));
        }

        [Fact]
        public void InfoEditsAreSavedOnEditAndOnClose()
        {
            // AdditField makes column 8 visible; its text is stored in column v6 of the measure.
            Settings.Default.AdditField = true;
            AddMeasure("111", "1", "2", "3", "0.1", "0.2");
            AddMeasure("222", "1", "2", "3", "0.1", "0.2");
            MainForm main = StartMainForm();
            string[] codes = { Rows(main)[0][2], Rows(main)[1][2] };

            // a row's edit is committed when the user leaves the row; the next edit saves it
            Ui.Run(() =>
            {
                Assert.True(Grid(main).Columns[8].Visible);
                EditInfo(Grid(main), 0, "fragile");
                EditInfo(Grid(main), 1, "top side up");
            });
            // Only the first row's text is saved here, because leaving row 0 for row 1 committed
            // it; row 1's edit is still open.
            Assert.Equal("fragile", SqlUtils.select_one("SELECT v6 FROM measures WHERE code='" + codes[0] + "'"));

            // The current cell moves back to row 0 before Close, and the query after Close expects
            // row 1's text in v6 by the time Close has returned.
            Ui.Run(() => Grid(main).CurrentCell = Grid(main)[8, 0]);
            Ui.Run(() => main.Close());
            Assert.Equal("top side up", SqlUtils.select_one("SELECT v6 FROM measures WHERE code='" + codes[1] + "'"));
        }

        static void EditInfo(DataGridView grid, int row, string text)
        {
            grid.CurrentCell = grid[8, row];
            // BeginEdit(true) selects the cell's text, so setting the editing control's text
            // replaces it, and EndEdit commits it to the cell.
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        [Fact]
        public void WebServiceMeasuresOnGetAndAddsAMeasureOnPost()
        {
            // The scale and the web service each get a free loopback port, so the addresses set
            // here are the ones the scripts and the listener use.
            int scalePort = StandIn.FreePort();
            Settings.Default.wifi_mode = true;
            Settings.Default.wifi_ip = "127.0.0.1";
            Settings.Default.wifi_port = scalePort;
            Settings.Default.com_version = 1;
            Settings.Default.web_port = StandIn.FreePort();
            // The script is started with barcode 555, and the JSON that the GET must return
            // carries that barcode.
            using (new StandIn("scale.py", "--tcp " + scalePort + " --version 1 --barcode 555 --delay 1"))
            {
                MainForm main = StartMainForm();
                WebClient web = new WebClient();
                string url = "http://127.0.0.1:" + Settings.Default.web_port + "/";
                string json = null;
                // The GET is retried until the listener accepts connections; the first answer it
                // gives is kept in json.
                Ui.WaitFor(() => { try { json = web.DownloadString(url); return true; } catch (WebException) { return false; } }, "the web service");

                string measured = "{\"length\": 120, \"width\": 80, \"height\": 60, \"weight\": 5.2, \"devcode\": \"\", \"barcode\": \"555\"}";
                // The answer must match this text exactly, spacing and the empty devcode included.
                Assert.Equal(measured, json);

                // a null value is answered, and the service goes on
                HttpWebRequest post = (HttpWebRequest)WebRequest.Create(url);
                post.Method = "POST";
                post.ContentType = "application/json";
                post.Timeout = 10000;
                using (StreamWriter body = new StreamWriter(post.GetRequestStream()))
                {
                    body.Write("{\"width\":null}");
                }
                // Getting the response, with no WebException thrown, shows that the body with a
                // null value was answered; closing it frees the connection for the next request.
                post.GetResponse().Close();
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                // The posted measure is stored with code 999, and the table is polled until that
                // row exists.
                web.UploadString(url, "{\"width\":0.3,\"height\":0.1,\"length\":0.2,\"weight\":0.5,\"volume\":0.6,\"barcode\":\"999\"}");
                Ui.WaitFor(() => SqlUtils.select_one_int("SELECT COUNT(*) FROM measures WHERE code='999'") == 1, "the posted measure");

                // in auto mode the listener gives the connection up to the measure
                Priv.Click(main, "buttonAuto_Click");
                // In auto mode the same GET still returns the measure from the scale.
                Assert.Equal(measured, web.DownloadString(url));
                Priv.Click(main, "buttonAuto_Click");
                // After the second click ends auto mode, Join waits until the listener thread has
                // ended.
                Priv.Get<System.Threading.Thread>(main, "listenThread").Join();
            }
        }

        [Fact]
        public void WebServiceGivesUpOnASilentSerialScaleInAutoMode()
        {
            string port = Paths.Temp("ttyUSB7");
            Settings.Default.com_port = port;
            Settings.Default.com_version = 1;
            Settings.Default.web_port = StandIn.FreePort();
            // The scale script is given --delay 60, so it stays silent while the GET below is
            // being served.
            using (new StandIn("scale.py", "--pty " + port + " --version 1 --delay 60"))
            {
                MainForm main = StartMainForm();
                Priv.Click(main, "buttonAuto_Click");
                Assert.Equal("Stop", Ui.Run(() => Priv.Get<Button>(main, "buttonAuto").Text));
                // A bare TCP connection shows that the listener is up without sending an HTTP
                // request.
                Ui.WaitFor(() => { try { new System.Net.Sockets.TcpClient("127.0.0.1", Settings.Default.web_port).Close(); return true; } catch (System.Net.Sockets.SocketException) { return false; } }, "the web service");

                HttpWebRequest get = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + Settings.Default.web_port + "/");
                // The 30 second timeout leaves the form time to give up on the scale and answer
                // with barcode "fail".
                get.Timeout = 30000;
                using (WebResponse answer = get.GetResponse())
                {
                    Assert.Contains("\"barcode\": \"fail\"", new StreamReader(answer.GetResponseStream()).ReadToEnd());
                }
            }
        }

        [Fact]
        public void ExportWritesCsvInWindows1251AndUtf8()
        {
            // A Cyrillic code and fractional values check both the encoding and the decimal
            // separator: the Windows-1251 export writes 0,576 and 5,2, and the UTF-8 export writes
            // 0.576 and 5.2.
            AddMeasure("Ящик", "120", "80", "60", "0.576", "5.2");
            AddMeasure("222", "1", "2", "3", "0.1", "0.2");
            MainForm main = StartMainForm();

            string cp1251 = Export(main, "cSVToolStripMenuItem_Click", "export-1251.csv");
            string[] lines = File.ReadAllLines(cp1251, Encoding.GetEncoding("Windows-1251"));
            // One header line and one line for each of the two measures.
            Assert.Equal(3, lines.Length);
            Assert.Equal("DT;code;v1;v2;v3;volume;weight", lines[0]);
            Assert.EndsWith(";Ящик;120;80;60;0,576;5,2", lines[1]);

            string utf8 = Export(main, "cSVUTF8ToolStripMenuItem_Click", "export-utf8.csv");
            Assert.EndsWith(";Ящик;120;80;60;0.576;5.2", File.ReadAllLines(utf8, Encoding.UTF8)[1]);
        }

        /// <summary>
        /// Deletes any earlier file, posts the export handler, types the path into Save As and
        /// waits for the file to exist; the 300 ms sleep gives the write that created the file time
        /// to finish before it is read.
        /// </summary>
        static string Export(MainForm main, string handler, string name)
        {
            string path = Paths.Temp(name);
            File.Delete(path);
            Priv.ClickModal(main, handler);
            Dialogs.SaveAs(path);
            Ui.WaitFor(() => File.Exists(path), "the exported file");
            System.Threading.Thread.Sleep(300);
            return path;
        }
    }
}
