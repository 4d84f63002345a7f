/*
 * Starts MainForm under different settings and checks what the user sees first. That covers the
 * grid of stored measures and their upload status, the single-copy lock, Russian texts, starting
 * hidden in the tray, and the exit prompt. It also checks that column widths are kept for the next
 * start. Each test changes Settings.Default or adds rows before the form opens, because the form
 * reads them at that point.
 */
using Scales.Properties;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Scales.Tests
{
    public class StartTests : ProgramTest
    {
        [Fact]
        public void MainWindowListsTheMeasuresWithTheirHttpStatus()
        {
            // Nothing is expected to listen on port 1, so the unsent row keeps its WAIT status
            // while the grid is read.
            Settings.Default.server_url = "http://127.0.0.1:1/";
            AddMeasure("111", "10", "20", "30", "0.006", "1.5", isSend: "1");
            AddMeasure("222", "11", "21", "31", "0.007", "2.5");

            MainForm form = StartMainForm();

            string[][] rows = Rows(form);
            Assert.Equal(2, rows.Length);
            // Column 9 shows OK for a row stored with is_send 1 and WAIT for one stored without
            // it.
            Assert.Contains(rows, r => r[2] == "111" && r[9] == "OK");
            Assert.Contains(rows, r => r[2] == "222" && r[9] == "WAIT");
            Assert.True(Ui.Run(() => Grid(form).Columns[9].Visible));
            Assert.Contains("1.0.0.0", Ui.Run(() => form.Text));
        }
    
        [Fact]
        public void SecondCopyIsRefusedWhileTheFirstHoldsTheLock()
        {
            // The lock is still held by this process at the second call, so that call must fail.
            Assert.True(Program.takeOneCopyLock());
            Assert.False(Program.takeOneCopyLock());
        }

        [Fact]
        public void RussianStartShowsRussianTexts()
        {
            Settings.Default.language = "ru";
            AddMeasure("111", "10", "20", "30", "0.006", "1.5");
            try
            {
                MainForm main = Ui.Run(() =>
                {
                    // applyLanguage runs on the UI thread before the form is built, so the form's
                    // texts load in the language it sets.
                    Program.applyLanguage();
                    MainForm form = new MainForm();
                    form.Show();
                    return form;
                });
                Ui.Run(() =>
                {
                    Assert.Equal("Создано", Grid(main).Columns[1].HeaderText);
                    Assert.Equal("Вес", Grid(main).Columns[6].HeaderText);
                    Assert.Equal("Печать", ((DataGridViewButtonColumn)Grid(main).Columns[10]).Text);
                    Assert.Equal("Настройки", main.MainMenuStrip.Items[0].Text);
                    // The Auto button keeps its text in Russian.
                    Assert.Equal("Auto", Priv.Get<Button>(main, "buttonAuto").Text);
                });
            }
            finally
            {
                // Resets the UI thread's culture, so tests that run later on that thread don't get
                // Russian texts.
                Ui.Run(() => Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture);
            }
        }

        [Fact]
        public void StartsMinimizedToTheTray()
        {
            Settings.Default.start_min = true;
            MainForm main = StartMainForm();
            Ui.WaitFor(() => !main.Visible, "the window to hide");
            Assert.True(Ui.Run(() => Priv.Get<NotifyIcon>(main, "notifyIcon").Visible));
            Assert.NotNull(Ui.Run(() => Priv.Get<NotifyIcon>(main, "notifyIcon").Icon));
        }

        [Fact]
        public void ExitAsksFirstAndColumnWidthsAreKeptForTheNextStart()
        {
            AddMeasure("111", "10", "20", "30", "0.006", "1.5");
            MainForm main = StartMainForm();

            Priv.ClickModal(main, "exitToolStripMenuItem_Click");
            // Answering No leaves the window open.
            Ui.Answer(DialogResult.No);
            Assert.True(Ui.Run(() => main.Visible));

            Ui.Run(() =>
            {
                // Auto-sizing is switched off first; otherwise the grid would recompute the width
                // set on the next line.
                Grid(main).AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                Grid(main).Columns[2].Width = 222;
            });
            Priv.ClickModal(main, "exitToolStripMenuItem_Click");
            Ui.Answer(DialogResult.Yes);
            Ui.WaitFor(() => main.IsDisposed || !main.Visible, "the window to close");

            MainForm next = StartMainForm();
            // The width set before exit is restored by the new form, so it must have been saved on
            // exit.
            Assert.Equal(222, Ui.Run(() => Grid(next).Columns[2].Width));
        }
    }
}
