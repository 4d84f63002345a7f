/*
 * Runs the grid's print action on one stored measure and reads back the label it produces. It
 * first notes which PDFs already sit in the output folder, adds a measure, clicks the print cell
 * and confirms the dialog. It then waits for a new PDF, checks its text with pdftotext, renders it
 * with pdftoppm and decodes the Code 128 barcode with ZXing.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZXing;

namespace Scales.Tests
{
    /// <summary>The grid's Print button on the default printer: CUPS with cups-pdf, which writes ~/PDF.</summary>
    public class PrintTests : ProgramTest
    {
        [Fact]
        public void PrintButtonPrintsTheBarcodeLabel()
        {
            string pdfs = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            // Files present before printing are left out of the search below, so older labels
            // can't be taken for this one; a missing folder counts as empty.
            string[] before = Directory.Exists(pdfs) ? Directory.GetFiles(pdfs, "*.pdf") : new string[0];
            AddMeasure("4600000000017", "120", "80", "60", "0.576", "5.2");
            MainForm main = StartMainForm();

            // Column 10 of row 0 is the print cell. The click is posted, not run, so that the
            // dialog it raises can be answered next; that dialog's text must contain the code.
            Ui.Post(() => Priv.Call(main, "dataGridView_CellContentClick", Grid(main), new DataGridViewCellEventArgs(10, 0)));
            Assert.Contains("4600000000017", Ui.Answer(DialogResult.Yes));

            string pdf = null;
            // The assignment inside the condition keeps the first new PDF found, so pdf is set
            // when the wait ends.
            Ui.WaitFor(() => (pdf = Directory.Exists(pdfs) ? Directory.GetFiles(pdfs, "*.pdf").Except(before).FirstOrDefault() : null) != null,
                "the printed label", 60);
            // A file can show up before it has been fully written; the pause keeps the PDF from
            // being read half-finished.
            System.Threading.Thread.Sleep(1000);

            // read the label back: its text, and the barcode decoded from the page
            Assert.Contains("Упаковка № 4600000000017", Run("pdftotext", "\"" + pdf + "\" -"));
            string png = Paths.Temp("label");
            // With -singlefile, pdftoppm adds only ".png" to the given prefix, which is why the
            // bitmap is opened as png + ".png".
            Run("pdftoppm", "-r 150 -png -singlefile \"" + pdf + "\" " + png);
            using (Bitmap page = new Bitmap(png + ".png"))
            {
                BarcodeReader reader = new BarcodeReader();
                // TryHarder makes the reader search the whole page more thoroughly, since the
                // barcode takes up only part of the page.
                reader.Options.TryHarder = true;
                Result barcode = reader.Decode(page);
                Assert.Equal(BarcodeFormat.CODE_128, barcode.BarcodeFormat);
                Assert.Equal("4600000000017", barcode.Text);
            }
        }

        /// <summary>
        /// Starts the program without the shell and returns everything it wrote to standard output.
        /// The output is read to the end before WaitForExit so that a full pipe can't stall the
        /// child.
        /// </summary>
        static string Run(string program, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
