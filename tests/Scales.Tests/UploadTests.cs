/*
 * Checks the background timer's uploads. One target is the HTTP server from HttpServer, which
 * writes each request as a JSON line. The other is the SQL Server side from SqlServer, which keeps
 * its table in a JSON file. Each test sets Connect_interval to 1 and adds measures before
 * StartMainForm. It then waits on the grid's status column, the measures table or those files.
 */
using Newtonsoft.Json.Linq;
using Scales.Properties;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Scales.Tests
{
    /// <summary>The background timer's uploads to the HTTP server and SQL Server stand-ins.</summary>
    public class UploadTests : ProgramTest
    {
        /// <summary>
        /// Reads column 9 (status) of the first row whose column 2 holds the code, or returns null
        /// when no row has it.
        /// </summary>
        static string Status(MainForm main, string code) => Rows(main).Where(r => r[2] == code).Select(r => r[9]).FirstOrDefault();

        [Fact]
        public void TimerSendsTheUnsentMeasureWithBasicAuthAndMarksItOk()
        {
            string received = Paths.Temp("http.jsonl");
            Settings.Default.sever_login = "scale";
            Settings.Default.sever_password = "secret";
            Settings.Default.Connect_interval = 1;
            // The server is started with the same login and password the settings send, so its
            // posts are accepted.
            using (HttpServer(received, "--login scale --password secret"))
            {
                AddMeasure("4600000000017", "120", "80", "60", "0.576", "5.2");
                AddMeasure("4600000000024", "1", "2", "3", "0.1", "0.2");
                AddMeasure("4600000000031", "1", "2", "3", "0.1", "0.2");
                MainForm main = StartMainForm();

                // one after another, each on a connection of its own
                Ui.WaitFor(() => Rows(main).All(r => r[9] == "OK"), "the OK status of all three");
                // Single picks out this code's post among the three and fails if it was posted
                // more than once.
                JObject post = File.ReadAllLines(received).Select(JObject.Parse).Single(p => (string)p["measure"]["barcode"] == "4600000000017");
                Assert.Equal("scale:secret", (string)post["auth"]);
                Assert.Equal("4600000000017", (string)post["measure"]["barcode"]);
                Assert.Equal("5.2", (string)post["measure"]["weight"]);
                Assert.Equal("0.576", (string)post["measure"]["volume"]);
                // http_log.txt records the code and the reply, each quoted and separated by a tab.
                Assert.Contains("\"4600000000017\"\t\"OK OK\"", Log("http_log.txt"));
            }
        }

        [Fact]
        public void RefusedPostsAreRetriedUntilFinalError()
        {
            // With Http_retry_count at 2, a refused post first shows ERROR and then FINAL ERROR
            // once the retries are used up.
            Settings.Default.Http_retry_count = 2;
            Settings.Default.Connect_interval = 1;
            using (HttpServer(Paths.Temp("refused.jsonl"), "--refuse"))
            {
                AddMeasure("123", "1", "2", "3", "0.1", "0.2");
                MainForm main = StartMainForm();

                Ui.WaitFor(() => Status(main, "123") == "ERROR", "the ERROR status");
                Ui.WaitFor(() => Status(main, "123") == "FINAL ERROR", "the FINAL ERROR status");
                // The pause leaves room for more ticks. A retry_count that is still 2 afterwards
                // shows that no further attempts were made after FINAL ERROR.
                System.Threading.Thread.Sleep(2500);
                Assert.Equal(2, SqlUtils.select_one_int("SELECT retry_count FROM measures"));
                Assert.Contains("500 InternalServerError", Log("http_log.txt"));
            }
        }

        [Fact]
        public void TimerCopiesTheMeasureToSqlServerAndDeletingTheRowDeletesItThere()
        {
            string stored = Paths.Temp("tds.json");
            Settings.Default.Connect_interval = 1;
            using (SqlServer(stored))
            {
                // The volume is stored with a comma (0,576) but reaches SQL Server as the number
                // 0.576.
                AddMeasure("4600000000017", "120", "80", "60", "0,576", "5.2");
                MainForm main = StartMainForm();

                Ui.WaitFor(() => SqlUtils.select_one_int("SELECT sql_id FROM measures") > 0, "sql_id");
                JObject row = (JObject)JObject.Parse(File.ReadAllText(stored))["parcels"].Single();
                Assert.Equal(SqlUtils.select_one_int("SELECT sql_id FROM measures"), (int)row["ID"]);
                Assert.Equal("4600000000017", (string)row["barcode"]);
                Assert.Equal(80.0, (double)row["width"]);
                Assert.Equal(120.0, (double)row["length"]);
                Assert.Equal(0.576, (double)row["volume"]);

                // Column 11 of row 0 is the delete cell. The click is posted so that its
                // confirmation can be answered with Yes.
                Ui.Post(() => Priv.Call(main, "dataGridView_CellContentClick", Grid(main), new DataGridViewCellEventArgs(11, 0)));
                Ui.Answer(DialogResult.Yes);
                // Deleting the grid row also removes the copy from the SQL Server table, which
                // leaves parcels empty.
                Ui.WaitFor(() => !JObject.Parse(File.ReadAllText(stored))["parcels"].Any(), "the remote delete");
                Assert.Empty(Rows(main));
            }
        }
    }
}
