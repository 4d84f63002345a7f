/*
 * Main window of a measuring station: it takes measurement lines from a serial port, a TCP device,
 * an HTTP endpoint or a built-in emulator and stores each one as a row of the local SQLite
 * measures table. It shows the newest 500 rows in a grid with print and delete buttons. Every
 * input path ends in onDataReceived, which cuts the text into '\n' lines and ';' fields, drops
 * near-duplicates, inserts the row on the UI thread and then starts background workers that upload
 * the row to an HTTP server and/or an MS SQL table. A timer re-runs those workers for rows not yet
 * sent, and each successful upload schedules one more pass, so pending rows drain one at a time,
 * newest id first. The serial port, TCP client and listener thread are shared by auto mode and the
 * HTTP measure request, which pause and restore each other's handler or listener.
 */
using BarcodeLib;
using Newtonsoft.Json;
using Scales.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using ToastNotifications;

namespace Scales
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Bytes written to the device to request one measurement in getMeasureJson;
        /// MainForm_Activated rebuilds it on each activation, so a changed protocol setting takes
        /// effect without a restart.
        /// </summary>
        byte[] measureCmd = new byte[] { 27 };
        /// <summary>
        /// Both are rebuilt by every refreshDataset call; the adapter is what FormClosing and
        /// CellEndEdit use to write grid edits back to SQLite.
        /// </summary>
        private DataSet dataSet;
        private SQLiteDataAdapter dataAdapter;

        /// <summary>
        /// A System.Timers.Timer, so Elapsed runs on a pool thread and not on the UI thread; its
        /// interval comes from Connect_interval, in seconds.
        /// </summary>
        private System.Timers.Timer timerBackgroud;
        /// <summary>
        /// Each worker uploads one row per run; startWorker refuses to start one that is still
        /// busy, and both share one completion handler.
        /// </summary>
        private BackgroundWorker backgroundWorkerHttp;
        private BackgroundWorker backgroundWorkerMsSql;

        /// <summary>
        /// Created lazily by whichever comes first, auto mode or the HTTP measure request, and then
        /// shared by both.
        /// </summary>
        private SerialPort serialPort;
        /// <summary>
        /// Text received but not yet ended by '\n'; onDataReceived appends to it and keeps the
        /// unfinished tail for the next chunk.
        /// </summary>
        private String inData = "";

        private TcpClient tcpClient;
        /// <summary>
        /// Loop condition of ListenForPackets: setting it false makes the listener leave its loop
        /// at the next pass and close the client.
        /// </summary>
        private bool tcpClientOn = false;
        /// <summary>
        /// The current auto-mode listener; getMeasureJson joins it before taking over the TCP
        /// connection.
        /// </summary>
        private Thread listenThread;

        /// <summary>
        /// Hooks a form-level key handler so Insert works whichever child control has focus.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            KeyPreview = true;  // this is what makes keypress get caught in the first place
            this.KeyDown += new KeyEventHandler(MainFormOnKeyDown); // add keypress event to manage
        }

        /// <summary>
        /// Startup order matters: the database must exist before the first grid fill, and the
        /// background timer and workers are created after the optional auto start and the HTTP
        /// service.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // The title gets the assembly version, and the tray icon text copies the finished
            // title, so this line must come first.
            Text += " [автоскан] - " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            notifyIcon.Text = Text;

            if (Settings.Default.start_min)
            {
                WindowState = FormWindowState.Minimized;
            }

            SqlUtils.createDbIfNotExist();
            // Passing false skips saving column widths: the grid has no columns yet, so saving
            // would overwrite the stored list with just the grid width and the stored sizes could
            // no longer be restored.
            refreshDataset(false);

            if (Settings.Default.start_auto)
            {
                // Simulates a click; the button still reads "Auto" here, so the toggle starts auto
                // mode.
                buttonAuto_Click(null, null);
            }

            // http server
            if (Settings.Default.web_port > 0)
            {
                // The listener loop never returns, so it runs on its own task for the life of the
                // process; nothing here observes an exception it throws.
                Task.Factory.StartNew(() => httpService(Settings.Default.web_port));
            }

            // back tasks
            timerBackgroud = new System.Timers.Timer();
            // The handler is attached even when the interval is 0, so a later refreshDataset can
            // start the timer once the setting is changed.
            timerBackgroud.Elapsed += timerBackgroud_Elapsed;
            if (Settings.Default.Connect_interval > 0)
            {
                // Seconds to milliseconds: a setting of 30 gives 30000.
                timerBackgroud.Interval = Settings.Default.Connect_interval * 1000;
                timerBackgroud.Start();
            }

            backgroundWorkerHttp = new BackgroundWorker();
            backgroundWorkerHttp.DoWork += backgroundWorkerHttp_DoWork;
            backgroundWorkerHttp.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;

            backgroundWorkerMsSql = new BackgroundWorker();
            backgroundWorkerMsSql.DoWork += backgroundWorkerMsSql_DoWork;
            backgroundWorkerMsSql.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;

            // The top-left header titles the row-number column that dataGridView_RowPostPaint
            // draws.
            dataGridView.TopLeftHeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView.TopLeftHeaderCell.Value = "№";
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {    
            // Application.Exit runs only after a Yes answer; FormClosing still fires and saves
            // grid state.
            if (MessageBox.Show(Stings.AreYouSure, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Application.Exit();
            }
        }

        private void eanglishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Saved before the restart, because the new process reads settings from storage.
            Settings.Default.language = "en";
            Settings.Default.Save();
            Application.Restart();
        }

        private void русскийToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.language = "ru";
            Settings.Default.Save();
            Application.Restart();
        }

        private void українськаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Settings.Default.language = "uk";
            Settings.Default.Save();
            Application.Restart();
        }

        /// <summary>
        /// Opens the manual add form; a serial port is required only outside WiFi mode, and
        /// emulation mode refuses manual adds.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // add is clicked
            if (!Settings.Default.wifi_mode)
            {
                if (Settings.Default.com_port == null || Settings.Default.com_port.Trim().Length == 0)
                {
                    MessageBox.Show(Stings.AddPortSetting, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            if (Settings.Default.Emulation)
            {
                MessageBox.Show(Stings.Emulation, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Используем цикл, чтобы исключить возможность создания нескольких копий формы;
            foreach (var form in Application.OpenForms)
            {
                // Closes any open form named FormAdd before a new one is made, so at most one such
                // form stays open from this path.
                if (((Form)form).Name == "FormAdd")
                {
                    ((Form)form).Close();
                    break;
                }
            }

            FormAdd addForm = new FormAdd();
            // Gives the add form a link back to this window.
            addForm.mainForm = this;
            addForm.Show();
        }

        /// <summary>
        /// Reloads the grid from SQLite and rebuilds its columns; every call replaces the DataSet
        /// and adapter, so edits not yet written through dataAdapter are lost.
        /// </summary>
        public void refreshDataset(bool save_column_sizes = true)
        {

            if (save_column_sizes)
            {
                // Widths are saved before Columns.Clear below drops them, and restored at the end
                // of the method.
                saveColumnSizes();
            }

            // With the database locked the grid is left as it is; widths were already saved above.
            if (SqlUtils.IsDatabaseLocked())
            {
                return;
            }

            // Mono's grid fails to clear its columns while a pressed button cell is the current cell
            dataGridView.CurrentCell = null;
            dataGridView.Columns.Clear();
            this.dataSet = new DataSet();
            // A new adapter per call, so the update command set further down belongs to the
            // current DataSet only.
            this.dataAdapter = new SQLiteDataAdapter();

            SQLiteConnection conn = new SQLiteConnection(SqlUtils.connString);
            conn.Open();

            // Column order here fixes the grid indexes: 0 id, 1 DT, 2 code, 3 v1, 4 v2, 5 v3, 6
            // v5, 7 v4, 8 v6, 9 status. Status with Http_retry_count 3: is_send=0 and retry_count
            // 3 gives FINAL ERROR, is_send=0 and retry_count 2 gives ERROR, NULL gives WAIT, 1
            // gives OK. With a retry count of 0 the "0>0" term is false, so FINAL ERROR never
            // appears.
            this.dataAdapter.SelectCommand = new SQLiteCommand("SELECT id, DT, code, v1, v2, v3, v5, v4, v6, " +
                "CASE WHEN is_send=0 AND retry_count>=" + Settings.Default.Http_retry_count.ToString() +
                " AND " + Settings.Default.Http_retry_count.ToString() + ">0" +
                " THEN 'FINAL ERROR' WHEN is_send=0 THEN 'ERROR' WHEN is_send IS NULL THEN 'WAIT' ELSE 'OK' END" +
                " FROM measures ORDER BY DT DESC LIMIT 500", conn);
            // The builder attaches itself to the adapter and supplies commands it lacks; the
            // explicit UpdateCommand set below for AdditField is used for updates instead.
            new SQLiteCommandBuilder(this.dataAdapter);
            this.dataAdapter.Fill(this.dataSet);

            // The connection is closed after Fill; the update command keeps a reference to it, and
            // the adapter opens a closed connection itself during Update.
            conn.Close();

            // Binds the first table; the ten bound columns are created here, before the button
            // columns are added.
            this.dataGridView.DataSource = this.dataSet.Tables[0];

            this.dataGridView.Columns[0].Visible = false;
            this.dataGridView.Columns[1].HeaderText = Stings.Created;
            this.dataGridView.Columns[1].ReadOnly = true;
            // Display format for the creation time column only; the stored value is not changed.
            this.dataGridView.Columns[1].DefaultCellStyle.Format = "MM/dd/yyyy HH:mm:ss";
            this.dataGridView.Columns[2].HeaderText = Stings.Code;
            this.dataGridView.Columns[2].ReadOnly = true;
            this.dataGridView.Columns[3].HeaderText = Stings.Length;
            this.dataGridView.Columns[3].ReadOnly = true;
            this.dataGridView.Columns[4].HeaderText = Stings.Width;
            this.dataGridView.Columns[4].ReadOnly = true;
            this.dataGridView.Columns[5].HeaderText = Stings.Height;
            this.dataGridView.Columns[5].ReadOnly = true;
            this.dataGridView.Columns[6].HeaderText = Stings.Weight;
            this.dataGridView.Columns[6].ReadOnly = true;
            this.dataGridView.Columns[7].HeaderText = Stings.Volume;
            this.dataGridView.Columns[7].ReadOnly = true;
            // Info is the one bound column left editable, and it is written back through the
            // v6-only update command.
            this.dataGridView.Columns[8].Width = 160;
            this.dataGridView.Columns[8].HeaderText = Stings.Info;
            this.dataGridView.Columns[9].Width = 55;
            this.dataGridView.Columns[9].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView.Columns[9].HeaderText = "HTTP";
            this.dataGridView.Columns[9].ReadOnly = true;

            // Without a server URL the upload status has no meaning, so its column is hidden.
            if (string.IsNullOrWhiteSpace(Settings.Default.server_url))
            {
                dataGridView.Columns[9].Visible = false;
            }

            // Button columns go after the ten bound ones, so Print is index 10 and Delete index
            // 11, the numbers dataGridView_CellContentClick checks.
            var button = new DataGridViewButtonColumn();
            button.HeaderText = Stings.Action;
            button.Text = Stings.Print;
            button.UseColumnTextForButtonValue = true;
            dataGridView.Columns.Add(button);

            var button2 = new DataGridViewButtonColumn();
            button2.HeaderText = Stings.Action;
            button2.Text = Stings.Delete;
            button2.UseColumnTextForButtonValue = true;
            dataGridView.Columns.Add(button2);

            // скрываем столбец информации
            if (!Settings.Default.AdditField)
            {
                dataGridView.Columns[8].Visible = false;
            }
            else
            {
                // Parameters map to source columns id and v6, so an adapter Update writes only the
                // Info value of each changed row.
                SQLiteCommand updateCommand = new SQLiteCommand("UPDATE measures SET v6=@value WHERE id=@id;", conn);
                updateCommand.Parameters.Add("@id", DbType.Int32, 20, "id");
                updateCommand.Parameters.Add("@value", DbType.String, 255, "v6");
                dataAdapter.UpdateCommand = updateCommand;
            }

            // Null on the first call from MainForm_Load, which creates the timer afterwards; later
            // calls pick up a changed Connect_interval, starting or stopping the timer.
            if (timerBackgroud != null)
            {
                if (Settings.Default.Connect_interval > 0)
                {
                    timerBackgroud.Interval = Settings.Default.Connect_interval * 1000;
                    if (!timerBackgroud.Enabled)
                    {
                        timerBackgroud.Start();
                    }
                }
                else
                {
                    if (timerBackgroud.Enabled)
                    {
                        timerBackgroud.Stop();
                    }
                }
            }

            // restore column sizes
            restoreColumnSizes();
        }

        /// <summary>
        /// Restores widths from the setting "w0,w1,…,wN-1,gridWidth". With 12 columns and a grid
        /// 800 wide the list has 13 entries; widths are applied only if the count matches and the
        /// grid is still 800 wide, because fill-mode widths depend on the grid width.
        /// </summary>
        private void restoreColumnSizes()
        {
            if (String.IsNullOrEmpty(Properties.Settings.Default.Columns_width))
            {
                return;
            }
            string[] widths = Properties.Settings.Default.Columns_width.Split(',');
            if (widths.Length != dataGridView.Columns.Count + 1)
            {
                return;
            }
            // A non-numeric entry makes int.Parse throw here; a count mismatch or empty setting
            // returns quietly.
            if (int.Parse(widths[dataGridView.Columns.Count]) != dataGridView.Width)
            {
                return;
            }
            for (var i = 0; i < dataGridView.Columns.Count; i++)
            {
                dataGridView.Columns[i].Width = int.Parse(widths[i]);
            }
        }

        /// <summary>
        /// Writes every column width plus the grid width as the last entry, the layout
        /// restoreColumnSizes expects.
        /// </summary>
        private void saveColumnSizes()
        {
            string[] widths = new string[dataGridView.Columns.Count + 1];
            for (var i = 0; i < dataGridView.Columns.Count; i++)
            {
                widths[i] = dataGridView.Columns[i].Width.ToString();
            }
            widths[dataGridView.Columns.Count] = dataGridView.Width.ToString();
            Properties.Settings.Default.Columns_width = String.Join(",", widths);
            Properties.Settings.Default.Save();
        }

        private void calibrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormCalibration calibrationForm = new FormCalibration();
            calibrationForm.ShowDialog(this);  
        }

        private void cSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = "csv";
            sfd.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // Exports the whole table, not just the 500 rows shown, in the Windows-1251 code
                // page; volume is v4 and weight is v5, the same mapping the grid uses.
                File.WriteAllText(sfd.FileName,
                    SqlUtils.queryCsv("SELECT DT,code,v1,v2,v3,v4 AS volume,v5 AS weight FROM measures"), 
                    Encoding.GetEncoding("Windows-1251"));
            }
        }

        private void cSVUTF8ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = "csv";
            sfd.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // Same export as above but written as UTF-8, with false as the second argument to
                // queryCsv.
                File.WriteAllText(sfd.FileName,
                    SqlUtils.queryCsv("SELECT DT,code,v1,v2,v3,v4 AS volume,v5 AS weight FROM measures", false),
                    Encoding.UTF8);
            }
        }

        /// <summary>
        /// Insert opens FormAdd modally, so no second one can be opened from the key until it
        /// closes; only the port setting is checked here.
        /// </summary>
        void MainFormOnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert)
            {
                e.SuppressKeyPress = true;  // this stops further processing at the form level
                if (Settings.Default.com_port == null || Settings.Default.com_port.Trim().Length == 0)
                {
                    MessageBox.Show(Stings.AddPortSetting, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                FormAdd addForm = new FormAdd();
                addForm.ShowDialog(this);
            }
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Deletes every local row; rows already copied to MS SQL are not removed there.
            if (MessageBox.Show(Stings.ClearAllData + "?", Stings.AreYouSure, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                SqlUtils.query("DELETE FROM measures");
                refreshDataset();
            }
        }

        /// <summary>
        /// Toggles auto mode using the button text: "Auto" means stopped, "Stop" means running.
        /// Each call first tears down any open port or listener and then, when starting, opens a
        /// fresh one; emulation mode opens nothing, and the background timer produces data instead.
        /// </summary>
        private void buttonAuto_Click(object sender, EventArgs e)
        {
            try
            {
                if ( !Settings.Default.wifi_mode && !Settings.Default.Emulation)
                {
                    // init COM
                    if (serialPort == null)
                    {
                        serialPort = new SerialPort();
                    }
                    // the web service may have made the port without the handler: attach it once
                    serialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                    // The removal just before this line does nothing when the handler is absent,
                    // so this pair leaves exactly one subscription.
                    serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);

                    if (serialPort.IsOpen)
                    {
                        serialPort.Close();
                    }

                    // The port is reopened only on the start branch; on stop it stays closed from
                    // the step above.
                    if (buttonAuto.Text == "Auto")
                    {
                        serialPort.PortName = Settings.Default.com_port;
                        serialPort.BaudRate = Settings.Default.com_speed;
                        serialPort.Open();
                    }
                }else if ( Settings.Default.wifi_mode && !Settings.Default.Emulation) {

                    // protocol
                    if (tcpClientOn)
                    {
                        // Ends the old listener loop before a new client replaces the shared one.
                        tcpClientOn = false;
                    }
                    if (tcpClient != null && tcpClient.Connected)
                    {
                        tcpClient.Close();
                    }

                    if (buttonAuto.Text == "Auto")
                    {
                        Utils.AddLog("WiFi auto mode...", false);
                        tcpClient = new TcpClient();
                        tcpClientOn = true;
                        // The listener connects itself on its first pass, since the new client is
                        // not connected yet.
                        listenThread = new Thread(new ThreadStart(ListenForPackets));
                        listenThread.Start();
                    }
                }

                if (buttonAuto.Text == "Auto")
                {
                    // Manual adds are disabled while auto mode runs.
                    buttonAdd.Enabled = false;
                    buttonAuto.Text = "Stop";
                    if (Settings.Default.Emulation)
                    {
                        buttonAuto.BackColor = Color.LightBlue;
                    } else
                    {
                        // OrangeRed marks live device auto mode; getMeasureJson checks this colour
                        // to decide whether to restore the serial handler or the listener. The
                        // emulation colour is different, so emulation is not treated as live.
                        buttonAuto.BackColor = Color.OrangeRed;
                    }
                    Notification toastNotification = new Notification(Stings.Info,
                        Application.ProductName + " " +
                        Assembly.GetExecutingAssembly().GetName().Version.Major + "." +
                        Assembly.GetExecutingAssembly().GetName().Version.Minor + "." +
                        Assembly.GetExecutingAssembly().GetName().Version.Build + "." +
                        Assembly.GetExecutingAssembly().GetName().Version.Revision,
                        3, FormAnimator.AnimationMethod.Fade, FormAnimator.AnimationDirection.Up, System.Drawing.Color.Green);
                    toastNotification.Show();
                    labelStatus.Visible = true;
                } else
                {
                    buttonAdd.Enabled = true;
                    buttonAuto.Text = "Auto";
                    buttonAuto.BackColor = Color.LightGreen;
                    // Back to the neutral tray icon; the ping status no longer updates it.
                    notifyIcon.Icon = Properties.Resources.icon_black;
                    labelStatus.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // On failure, such as a port that won't open, the button text is unchanged, so the
                // state stays as before and the user can try again.
                Notification toastNotification = new Notification(Stings.Error, ex.Message, 10,
                    FormAnimator.AnimationMethod.Fade, FormAnimator.AnimationDirection.Up, System.Drawing.Color.Red);
                toastNotification.Show();
            }
        }

        /// <summary>
        /// Runs on its own thread while tcpClientOn is true: it reconnects when needed, feeds each
        /// read into onDataReceived, answers versions 2 and 3, and tracks ping health. Any
        /// exception is logged, and the loop waits 500 ms and tries again.
        /// </summary>
        void ListenForPackets()
        {
            int pingErrors = 0;
            int recBytes = 0;
            Byte[] recBytesArray = new Byte[1024];
            while (tcpClientOn)
            {
                try
                {
                    // Creates a new client for each reconnect, because a closed TcpClient can't
                    // connect again.
                    if (!tcpClient.Connected)
                    {
                        Utils.AddLog("WiFi connecting to " + Properties.Settings.Default.wifi_ip + " : " + Settings.Default.wifi_port, false);
                        tcpClient = new TcpClient();
                        tcpClient.Connect(Properties.Settings.Default.wifi_ip, Properties.Settings.Default.wifi_port);
                        Utils.AddLog("WiFi Listen connect", false);
                    }

                    // Reads only when bytes are waiting, so the loop doesn't block on a quiet
                    // connection.
                    if (tcpClient.GetStream().DataAvailable)
                    {
                        tcpClient.GetStream().ReadTimeout = 500;
                        recBytes = tcpClient.GetStream().Read(recBytesArray, 0, recBytesArray.Length);
                        // Zero bytes means the peer closed; closing here makes the next pass
                        // reconnect.
                        if (recBytes == 0)
                        {
                            tcpClient.Close();
                            Utils.AddLog("WiFi Listen disconnect", false);
                        }
                        // Each read is taken as one complete line, so a '\n' is added before
                        // buffering.
                        onDataReceived(Encoding.ASCII.GetString(recBytesArray, 0, recBytes) + '\n');

                        // Versions 2 and 3 get a fixed three-byte reply after each read.
                        if (Properties.Settings.Default.com_version == 2 || Properties.Settings.Default.com_version == 3)
                        {
                            // AB protocol
                            Utils.AddLog("WiFi send 4f 4b 0a...", false);
                            byte[] ok = new byte[] { 0x4F, 0x4B, 0x0A };
                            tcpClient.GetStream().Write(ok, 0, ok.Length);
                        }
                    }

                    // ping
                    if (Properties.Settings.Default.ping)
                    {
                        Ping ping = new System.Net.NetworkInformation.Ping();
                        PingReply reply = ping.Send(Properties.Settings.Default.wifi_ip);
                        if (reply.Status != IPStatus.Success)
                        {
                            // Consecutive failures count up from 0; on the seventh failure in a
                            // row the count is 6, so 6 > 5 closes the client for a reconnect and
                            // resets the count. Each failure also waits an extra second.
                            if (pingErrors > 5 && tcpClient.Connected)
                            {
                                // reconect
                                tcpClient.Close();
                                pingErrors = 0;
                                Utils.AddLog("WiFi Ping 5x fail: " + reply.Status, true);
                            }
                            else
                            {
                                pingErrors++;
                            }
                            System.Threading.Thread.Sleep(1000);
                        } else
                        {
                            pingErrors = 0;
                        }
                        // Also runs when ping is off, through the else branch, so the icon and
                        // label are reset by updatePingStatus.
                        updatePingStatus(reply.Status == IPStatus.Success);
                    }
                    else
                    {
                        updatePingStatus(false);
                    }
                }
                catch (Exception exc)
                {
                    // A failed pass shows as disconnected until a later ping succeeds.
                    updatePingStatus(false);
                    Utils.AddLog("WiFi Listen error: " + exc.Message, true);
                }

                System.Threading.Thread.Sleep(500);
            }

            // On exit the client is closed, so a joined getMeasureJson can take over the
            // connection.
            if (tcpClient.Connected) { tcpClient.Close(); }
        }

        /// <summary>
        /// Runs on a serial port thread; a chunk may hold part of a line or several lines, and
        /// onDataReceived handles the buffering.
        /// </summary>
        void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            string newData = serialPort.ReadExisting();
            if (newData.Contains('\n'))
            {
                if (Properties.Settings.Default.com_version == 2 || Properties.Settings.Default.com_version == 3)
                {
                    // One reply per '\n' in the chunk: "a\nb\n" sends two.
                    for (int i = 0; i < newData.Count(c => c == '\n'); i++)
                    {
                        // AB protocol
                        byte[] ok = new byte[] { 0x4F, 0x4B, 0x0A };
                        serialPort.Write(ok, 0, ok.Length);
                    }
                }
            }
            onDataReceived(newData);
        }

        /// <summary>
        /// Synchronized locks on this instance, so chunks from the serial, listener, HTTP and
        /// emulation threads are appended and split one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)] // called from the port, listener, web service and emulation threads
        private void onDataReceived(String newData)
        {
            inData += newData;
            // The whole buffer, including any unfinished tail, goes to the clipboard through
            // Invoke, because the clipboard has to be set on the UI thread.
            if (Settings.Default.to_clipboard)
            {
                // to clipboard
                this.Invoke((MethodInvoker)delegate { Clipboard.SetText(inData, TextDataFormat.Text); });
            }
            // Cuts complete lines off the front: "AUT:3.00;3.00;1.20;0.000;0.011\n12.5" yields one
            // line and leaves "12.5" for the next chunk.
            while (inData.Length > 0 && inData.Contains('\n'))
            {
                string incomeData = inData.Substring(0, inData.IndexOf('\n'));
                inData = inData.Substring(inData.IndexOf('\n') + 1);
                string[] fields = incomeData.Split(';');
                // Lines with fewer than five fields are dropped without any message.
                if (fields.Length >= 5)
                {
                    // remove "AUT:"
                    if (fields[0].Contains(":"))
                    {
                        // Strips a prefix up to the first colon: "AUT:3.00" becomes "3.00"; the
                        // HTTP service's "01:" prefix is removed the same way.
                        fields[0] = fields[0].Substring(fields[0].IndexOf(":") + 1);
                    }
                    string[] dataSave = fields;
                    // With com_version above 0, the fields "L;W;H;a;b;code" are stored as L, W, H,
                    // b, a, code; indexes 3 and 4 then go to v4 and v5.
                    if (Properties.Settings.Default.com_version > 0)
                    {
                        // new protocol version swaps weight and volume
                        dataSave = new string[fields.Length];
                        dataSave[0] = fields[0];
                        dataSave[1] = fields[1];
                        dataSave[2] = fields[2];
                        dataSave[3] = fields[4];
                        dataSave[4] = fields[3];
                        if (fields.Length > 5)
                        {
                            dataSave[5] = fields[5];
                        }
                    }

                    // The rest runs on its own thread per line, so database checks happen off the
                    // lock and off the UI thread; several lines can be processed at the same time.
                    Thread pThread = new Thread(new ThreadStart(() =>
                    {
                        // show message
                        string forLog = dataSave[3].Replace('.', ',') + " м3 / " + dataSave[4].Replace('.', ',') + " кг";

                        // to csv
                        if (Properties.Settings.Default.Csv)
                        {
                            // CSV row order: an empty first field, the code, the three dimensions,
                            // then index 4 and index 3.
                            Utils.AddCsvLog(";" +
                                (dataSave.Length > 5 ? dataSave[5].Trim() : "") + ";" +
                                dataSave[0] + ";" +
                                dataSave[1] + ";" +
                                dataSave[2] + ";" +
                                dataSave[4] + ";" +
                                dataSave[3]);
                        }

                        // escape sql
                        dataSave[0] = dataSave[0].Replace("'", "''");
                        // Doubling quotes keeps each value inside the single-quoted SQL literals
                        // built below.
                        dataSave[1] = dataSave[1].Replace("'", "''");
                        dataSave[2] = dataSave[2].Replace("'", "''");
                        dataSave[3] = dataSave[3].Replace("'", "''");
                        dataSave[4] = dataSave[4].Replace("'", "''");
                        string codeStr = "";
                        if (dataSave.Length > 5)
                        {
                            codeStr = dataSave[5].Replace("'", "''");
                        }

                        // смотрим если есть после этих размеров недавно измеренный
                        if (Properties.Settings.Default.auto_mode_timeout > 0)
                        {
                            // Negative offset for SQLite's datetime modifier: a timeout of 60
                            // gives "-60 seconds", meaning rows from the last minute.
                            int timeout_seconds = -Settings.Default.auto_mode_timeout;

                            // An exact match on all five values within the window drops the new
                            // line as a repeat.
                            if (SqlUtils.select_one_int(@"SELECT COUNT(*) FROM measures WHERE " +
                                "v1='" + dataSave[0] + "' AND " +
                                "v2='" + dataSave[1] + "' AND " +
                                "v3='" + dataSave[2] + "' AND " +
                                "v4='" + dataSave[3] + "' AND " +
                                "v5='" + dataSave[4] + "' AND " +
                                "DT>datetime('now','localtime','" + timeout_seconds + " seconds')") > 0)
                            {
                                return;
                            }

                            // Also drops the line when the three dimensions add up to within 0.5
                            // of a recent row: SQLite turns the quoted texts into numbers for the
                            // sum, so 3.10+3.00+1.30=7.4 against a stored 7.2 is a difference of
                            // 0.2, and the line is dropped even if its weight differs.
                            if (SqlUtils.select_one_int(@"SELECT COUNT(*) FROM measures WHERE " +
                                "ABS((v1 + v2 + v3) - ('" + dataSave[0] + "' + '" + dataSave[1] + "' + '" + dataSave[2] + "')) < 0.5 AND " +
                                "DT>datetime('now','localtime','" + timeout_seconds + " seconds')") > 0)
                            {
                                return;
                            }
                        }

                        // show window
                        Notification toastNotification = new Notification(Stings.New_measure_added, 
                            forLog, 5, FormAnimator.AnimationMethod.Fade, FormAnimator.AnimationDirection.Up, System.Drawing.Color.Green);
                        this.Invoke((MethodInvoker)delegate { });



                        // insert
                        this.Invoke((MethodInvoker)delegate ()
                        {
                            // Runs inside Invoke, so inserts from all threads are serialised on
                            // the UI thread; the timestamp comes from SQLite's local clock.
                            int result = SqlUtils.query(@"INSERT INTO measures 
                                    (DT, code, v1, v2, v3, v4, v5) 
                                    VALUES 
                                    (datetime('now','localtime'), '" + codeStr + "', '" + dataSave[0] + "', '" + dataSave[1] + "', '" +
                                dataSave[2] + "', '" + dataSave[3] + "', '" + dataSave[4] + "')");

                            // Because inserts are serialised on the UI thread, MAX(id) read right
                            // after is the row just inserted.
                            int lastId = SqlUtils.select_one_int("SELECT MAX(id) FROM measures");

                            // refresh
                            refreshDataset();

                            // *** need this method
                            Application.DoEvents();
                            // The toast is built off the UI thread but shown here, on it.
                            toastNotification.Show();

                            // Uploads start only when the insert reports a result above zero; a
                            // busy worker leaves the row for the timer or the next re-run.
                            if (result > 0)
                            {
                                if (!string.IsNullOrWhiteSpace(Settings.Default.server_url) || !string.IsNullOrWhiteSpace(Settings.Default.msqsql_host))
                                {
                                    if (!string.IsNullOrWhiteSpace(Settings.Default.server_url) && !backgroundWorkerHttp.IsBusy)
                                    {
                                        startWorker(backgroundWorkerHttp, lastId);
                                    }
                                    if (!string.IsNullOrWhiteSpace(Settings.Default.msqsql_host) && !backgroundWorkerMsSql.IsBusy)
                                    {
                                        startWorker(backgroundWorkerMsSql, lastId);
                                    }
                                }
                            }
                        });

                    }));
                    pThread.Start();
                }
            }
        }

        /// <summary>
        /// Minimising hides the window and moves it to the tray; double-clicking the tray icon
        /// brings it back.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                Hide();
                notifyIcon.Visible = true;
                ShowInTaskbar = false;
            }
        }

        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            // Show the form when the user double clicks on the notify icon.
            // Set the WindowState to normal if the form is minimized.
            Show();
            WindowState = FormWindowState.Normal;
            // Hide the tray icon.
            notifyIcon.Visible = false;
            ShowInTaskbar = true;
        }

        private void mainToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormSettings formSettings = new FormSettings();
            formSettings.ShowDialog(this);
        }

        private void serverToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormServerSettings formServerSettings = new FormServerSettings();
            formServerSettings.ShowDialog(this);
        }

        /// <summary>
        /// Handles the Print and Delete button columns by index, which depends on refreshDataset
        /// adding them at 10 and 11; clicks on the header row are ignored.
        /// </summary>
        private void dataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var senderGrid = (DataGridView)sender;

            if (senderGrid.Columns[e.ColumnIndex] is DataGridViewButtonColumn)
            {
                if (e.RowIndex >= 0)
                {
                    // The id comes from the hidden first column, so it works even though that
                    // column isn't shown.
                    string id = senderGrid[0, e.RowIndex].Value.ToString();
                    string created = senderGrid[1, e.RowIndex].Value.ToString();
                    string code = senderGrid[2, e.RowIndex].Value.ToString();

                    // print
                    if (e.ColumnIndex == 10) // print
                    {
                        if (MessageBox.Show(Stings.Print + "?" + Environment.NewLine + Stings.Code + " " + code, Stings.AreYouSure,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                        {
                            // Pads the code to nine digits for the barcode: "1234" becomes
                            // "000001234".
                            code = code.PadLeft(9, '0');
                            string height = senderGrid[3, e.RowIndex].Value.ToString();
                            string width = senderGrid[4, e.RowIndex].Value.ToString();
                            string length = senderGrid[5, e.RowIndex].Value.ToString();
                            string weight = senderGrid[6, e.RowIndex].Value.ToString();

                            Image barcode = null;
                            Barcode b = new Barcode();
                            try
                            {
                                // If encoding fails the error is shown, and the label is still
                                // printed with a null image.
                                barcode = b.Encode(TYPE.CODE128, code, Color.Black, Color.White);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.ToString());
                            }

                            // The label text has the padded code on the first line, and on the
                            // second the weight followed by columns 5, 4 and 3 in that order.
                            code = "Упаковка № " + code + Environment.NewLine + "вес " + weight + " р. " + length + " " + width + " " + height;

                            Utils.printLabel(code, barcode);
                        }
                    } else if (e.ColumnIndex == 11) // delete
                    {
                        if (MessageBox.Show(Stings.Delete + " " + created + "?", Stings.AreYouSure,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // sql_id is read before the delete, because the row is gone
                            // afterwards.
                            string sql_id = SqlUtils.select_one("SELECT sql_id FROM measures WHERE id=" + id);

                            SqlUtils.query("DELETE FROM measures WHERE id=" + id);
                            refreshDataset();

                            if (!String.IsNullOrEmpty(sql_id) && !string.IsNullOrWhiteSpace(Settings.Default.msqsql_host))
                            {
                                // от лагов гуя
                                string query = "DELETE FROM " + Settings.Default.msqsql_table + " WHERE id=" + sql_id;
                                // The remote delete runs on a pool task so the UI doesn't wait for
                                // the MS SQL connection.
                                Task.Factory.StartNew(() => RemoveFromMsSql(query));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a connection string as in the MS SQL worker, for example host "db1", instance
        /// "inst", port 1500 gives "Data Source=db1\inst,1500;…", and runs the delete query.
        /// </summary>
        private void RemoveFromMsSql(string query)
        {
            string constr = "Data Source=" + Settings.Default.msqsql_host;
            if (Settings.Default.msqsql_instance.Length > 0)
            {
                constr += "\\" + Settings.Default.msqsql_instance;
            }
            if (Settings.Default.msqsql_port > 0)
            {
                constr += "," + Settings.Default.msqsql_port;
            }
            constr += ";Initial Catalog=" + Settings.Default.msqsql_database + ";User ID=" + Settings.Default.msqsql_login + ";Password=" + Settings.Default.msqsql_password + ";";

            // A non-null result from MsSql.test ends the call quietly; the worker shows such text
            // as a message, but this method drops it. The 10-second timeout is added for the test
            // only.
            if (MsSql.test(constr + "Connection Timeout=10;") != null)
            {
                return;
            }

            try
            {
                MsSql.query(constr, query);
            } catch (Exception ex)
            {
                Utils.AddLog("MsSql delete error: " + ex.Message, true);
                // This runs on a pool task, so the toast is shown through Invoke.
                this.Invoke((MethodInvoker)delegate
                {
                    new Notification(Stings.Error, ex.Message, 10, FormAnimator.AnimationMethod.Fade, FormAnimator.AnimationDirection.Up, Color.Red).Show();
                });
            }
        }

        private void printFontSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FontDialog dialog = new FontDialog();

            if (dialog.ShowDialog() != DialogResult.Cancel)
            {
                // The chosen font is saved only if the dialog isn't cancelled.
                Settings.Default.font = dialog.Font;
                Settings.Default.Save();
            }
        }

        private void configToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start("config"+ Path.DirectorySeparatorChar.ToString() +"Waight_Service.exe");
        }

        /// <summary>
        /// Serves HTTP on all host names at the given port, one request at a time: a JSON POST is
        /// turned into a device line and buffered like any other input, and any other request runs
        /// a full measurement and returns it as JSON.
        /// </summary>
        private void httpService(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:"+port+"/");
            // If the process can't bind the prefix, Start throws and this task ends; nothing here
            // catches it.
            listener.Start();

            // GetContext blocks until a request comes in, and a GET blocks in getMeasureJson, so a
            // slow device delays every request after it.
            while (true)
            {
                // Waits for an incoming request.
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;

                Utils.AddLog(request.HttpMethod, false);

                // Both conditions must hold; a JSON POST with a charset in its ContentType takes
                // the measure branch instead.
                if (request.HttpMethod == "POST" && request.ContentType == "application/json")
                {
                    Utils.AddLog("application/json...", false);
                    string jsonReq;
                    using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
                    {
                        jsonReq = reader.ReadToEnd();
                    }
                    // {\"height\":0.1,\"width\":0.3,\"length\":0.2,\"volume\":0.6,\"weight\":0.5,\"barcode\":\"0000000004000000,0000000004100000,0000000002600000,0000000004300000,0000000001900000\"}
                    if (!String.IsNullOrEmpty(jsonReq))
                    {
                        // a body that does not parse, or a null value, is logged, and the service goes on
                        try
                        {
                            // Keys are matched case-insensitively; numbers in the body arrive as
                            // strings, and a nested object makes deserialisation throw, which is
                            // caught below.
                            Dictionary<string, string> o = new Dictionary<string, string>(JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonReq), StringComparer.OrdinalIgnoreCase);
                            string incomeData = "";
                            // Builds "id:width;height;length;weight;volume;barcode;" with defaults
                            // for missing keys:
                            // {"width":0.3,"height":0.1,"length":0.2,"weight":0.5} gives
                            // "01:0.3;0.1;0.2;0.5;0.4;1111111111111;".
                            if (o.ContainsKey("id"))
                            {
                                incomeData += o["id"].Trim() + ":";
                            } else
                            {
                                incomeData += "01:";
                            }
                            if (o.ContainsKey("width"))
                            {
                                incomeData += o["width"].Trim() + ";";
                            }
                            else
                            {
                                incomeData += "0.1;";
                            }
                            if (o.ContainsKey("height"))
                            {
                                incomeData += o["height"].Trim() + ";";
                            }
                            else
                            {
                                incomeData += "0.3;";
                            }
                            if (o.ContainsKey("length"))
                            {
                                incomeData += o["length"].Trim() + ";";
                            }
                            else
                            {
                                incomeData += "0.2;";
                            }                        
                            if (o.ContainsKey("weight"))
                            {
                                incomeData += o["weight"].Trim() + ";";
                            }
                            else
                            {
                                incomeData += "0.5;";
                            }                        
                            if (o.ContainsKey("volume"))
                            {
                                incomeData += o["volume"].Trim() + ";";
                            }
                            else
                            {
                                incomeData += "0.4;";
                            }
                            if (o.ContainsKey("barcode"))
                            {
                                incomeData += o["barcode"].Trim() + ";";
                            }
                            else
                            {
                                incomeData += "1111111111111;";
                            }
                            // The trailing '\n' completes the line, so onDataReceived stores it at
                            // once; with com_version above 0 the weight and volume from here are
                            // swapped back into v5 and v4.
                            onDataReceived(incomeData + '\n');
                        }
                        catch (Exception ex)
                        {
                            Utils.AddLog("WiFi json error: " + ex.Message, true);
                        }
                    } else
                    {
                        Utils.AddLog("WiFi json empty", true);
                    }

                    // An empty body is returned whether the POST was stored, rejected or empty.
                    HttpListenerResponse resp = context.Response;
                    resp.Headers.Set("Content-Type", "application/json");
                    resp.ContentLength64 = 0;
                    resp.OutputStream.Close();
                } else
                {
                    // Logged with the error flag, like failures elsewhere.
                    Utils.AddLog(request.ContentType, true);

                    string responseString = getMeasureJson();
                    byte[] buffer = Encoding.ASCII.GetBytes(responseString);

                    // Get a response stream and write the response to it.
                    HttpListenerResponse response = context.Response;
                    response.Headers.Set("Content-Type", "application/json");
                    response.ContentLength64 = buffer.Length;
                    System.IO.Stream output = response.OutputStream;
                    output.Write(buffer, 0, buffer.Length);
                    // You must close the output stream.
                    output.Close();
                }
            }
        }

        /// <summary>
        /// Runs one measurement and returns it as JSON text; failures return -1 values with barcode
        /// "fail". It temporarily takes the port or TCP link away from auto mode and gives it back
        /// afterwards.
        /// </summary>
        private String getMeasureJson()
        {
            // devcode is the app id as a bare JSON number when it is all digits ("17" gives 17),
            // quoted otherwise ("A7" gives "A7"), and an empty string when empty.
            string devcode = "\"\"";
            if (Settings.Default.app_id.Length > 0 && Settings.Default.app_id.All(Char.IsDigit))
            {
                devcode = Settings.Default.app_id;
            } else if (Settings.Default.app_id.Length > 0)
            {
                devcode = "\"" + Settings.Default.app_id + "\"";
            }

            String result = "";
            try
            {
                // The serial branch sends the request bytes, then waits for one line.
                if (!Settings.Default.wifi_mode)
                {
                    // connect to com
                    if (serialPort == null)
                    {
                        // A port made here has a 15-second read timeout; auto mode may later reuse
                        // it with that timeout.
                        serialPort = new SerialPort();
                        serialPort.ReadTimeout = 15000; // 15 s
                        serialPort.PortName = Settings.Default.com_port;
                        serialPort.BaudRate = Settings.Default.com_speed;
                    }
                    else
                    {
                        // While auto mode owns the port its handler would read the reply with
                        // ReadExisting before ReadTo sees it, so it is detached for this request.
                        serialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                        serialPort.ReadTimeout = 15000; // auto mode opened it without one
                    }

                    // open
                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open();
                    }

                    // Stale bytes are read and thrown away, so the line read next is the answer to
                    // this request.
                    if (serialPort.BytesToRead > 0)
                    {
                        Utils.AddLog("USB has data: " + serialPort.BytesToRead, false);
                        result = serialPort.ReadExisting();
                        Utils.AddLog("USB garbage: " + result, false);
                        result = "";
                    }

                    // send ping
                    serialPort.Write(measureCmd, 0, measureCmd.Length);

                    // read
                    result = serialPort.ReadTo("\n") + '\n';

                    // reset
                    if (buttonAuto.BackColor == Color.OrangeRed)
                    {
                        serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
                    }

                } else if (Settings.Default.wifi_mode)
                {
                    // connect to wifi; the auto mode listener ends first, so it can't take the new client
                    tcpClientOn = false;
                    // Join waits for the listener to leave its loop, which can take up to a ping,
                    // a one-second wait and a 500 ms sleep; the listener then closes the client it
                    // held.
                    listenThread?.Join();
                    if (tcpClient != null && tcpClient.Connected)
                    {
                        tcpClient.Close();
                    }
                    tcpClient = new TcpClient();
                    Utils.AddLog("WiFi connect...", false);
                    tcpClient.Connect(Properties.Settings.Default.wifi_ip, Properties.Settings.Default.wifi_port);

                    
                    // empty?
                    if (tcpClient.GetStream().DataAvailable)
                    {
                        // Leftover bytes on the new connection are logged and dropped.
                        Byte[] me = new Byte[1024];
                        int b= tcpClient.GetStream().Read(me, 0, me.Length);
                        result = Encoding.ASCII.GetString(me, 0, b);
                        Utils.AddLog("WiFi garbage: " + result, false);
                        result = "";
                    }
                    

                    // measure
                    Utils.AddLog("WiFi measureCmd..", false);
                    // Reads below wait up to 30 seconds each.
                    NetworkStream stream = tcpClient.GetStream();
                    stream.ReadTimeout = 30000;
                    stream.Write(measureCmd, 0, measureCmd.Length);

                    Application.DoEvents();

                    // Counts the ';' expected in a complete answer: 4 for five fields, 6 for
                    // versions above 1, which add a barcode field and a trailing ';'.
                    int waitCount = 4;
                    if (Settings.Default.com_version > 1)
                    {
                        waitCount = 6;
                    }

                    int countes = 0;
                    Byte[] bm = new Byte[1024];
                    do
                    {
                        // read
                        try
                        {
                            // A read that throws, such as a timeout, counts as zero bytes and ends
                            // the loop with whatever has arrived.
                            countes = stream.Read(bm, 0, bm.Length);
                        }
                        catch
                        {
                            countes = 0;
                        }

                        result += Encoding.ASCII.GetString(bm, 0, countes);

                        // For versions above 1, an answer ending in ';' with too few separators is
                        // discarded: "3.00;3.00;1.20;0.011;0.000;" has 5, fewer than 6, so reading
                        // starts over for a reading with a barcode.
                        if (Settings.Default.com_version > 1 && result.EndsWith(";"))
                        {
                            if (result.Count(ch => ch == ';') < waitCount)
                            {
                                Utils.AddLog("WiFi: " + result, false);
                                Utils.AddLog("WiFi: no barcode, skip", false);

                                result = "";
                            }
                        }
                        // A ';' followed by a line end finishes the answer at once; otherwise
                        // enough separators at the end do.
                        if (result.EndsWith(";\n") || result.EndsWith(";\r\n"))
                        {
                            break;
                        }
                        if (result.EndsWith(";"))
                        {
                            if (result.Count(ch => ch == ';') >= waitCount)
                            {
                                break;
                            }
                        }

                        Application.DoEvents();

                    } while (countes > 0);

                    // remove CRLF
                    foreach(string t in result.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None))
                    {
                        // Keeps the last non-empty line: "junk\r\n3;3;1;0;0;\r\n" becomes
                        // "3;3;1;0;0;\n".
                        if (t.Trim().Length > 0)
                        {
                            result = t + '\n';
                        }
                    }

                    Utils.AddLog("WiFi: " + result, false);

                    // reset listen
                    if (buttonAuto.BackColor == Color.OrangeRed)
                    {
                        // Live WiFi auto mode gets a fresh listener, which reconnects through its
                        // own client.
                        tcpClientOn = true;
                        listenThread = new Thread(new ThreadStart(ListenForPackets));
                        listenThread.Start();
                    }
                }

                // The buffer is cleared so the reply forms a whole line by itself; the measurement
                // is then stored in the table like any other input.
                inData = "";
                onDataReceived(result);

                // //3.00;3.00;1.20;0.000;0.011
                string[] declar = result.Split(';');
                // Fewer than five fields means no usable reading, and the -1 answer is returned.
                if (declar.Length < 5)
                {
                    Utils.AddLog("Wrong answer: " + result, true);
                    return "{\"length\": -1, \"width\": -1, \"height\": -1, \"weight\": -1, \"devcode\": " + devcode + ", \"barcode\": \"fail\"}";
                }
                // waight and volume changer places
                if (Settings.Default.com_version > 0)
                {
                    // Same swap as onDataReceived, so declar[4] is the weight used in the JSON
                    // below.
                    string weightTemp = declar[4];
                    declar[4] = declar[3];
                    declar[3] = weightTemp;
                }

                // remove AUT:
                if (declar[0].Contains(":"))
                {
                    // Removes the same colon prefix onDataReceived strips.
                    declar[0] = declar[0].Substring(declar[0].IndexOf(":") + 1);
                }

                string barcodeStr = "";
                if (declar.Length > 5)
                {
                    barcodeStr = declar[5];
                }

                // Values go into the JSON unquoted, as numbers, exactly as the device sent them.
                return "{\"length\": " + declar[0] + ", \"width\": " + declar[1] + ", \"height\": " + declar[2] + ", \"weight\": " + declar[4] +
                        ", \"devcode\": " + devcode + ", \"barcode\": \"" + barcodeStr + "\"}";
            }
            catch (Exception ex)
            {
                Utils.AddLog("Measure error: " + ex.Message, true);
                // auto mode goes on after a failed measure too
                if (buttonAuto.BackColor == Color.OrangeRed && !Settings.Default.wifi_mode)
                {
                    // Auto mode goes back to serial with the handler present once, however far the
                    // request got before failing.
                    serialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                    serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
                }
                else if (buttonAuto.BackColor == Color.OrangeRed && !tcpClientOn)
                {
                    // The listener is restarted only if it isn't already running, since the WiFi
                    // branch stops it before connecting.
                    tcpClientOn = true;
                    listenThread = new Thread(new ThreadStart(ListenForPackets));
                    listenThread.Start();
                }
                return "{\"length\": -1, \"width\": -1, \"height\": -1, \"weight\": -1, \"devcode\": " + devcode + ", \"barcode\": \"fail\"}";
            }
        }


        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // stored modified data
            if (Settings.Default.AdditField)
            {
                // Writes pending Info edits; the update command exists only when AdditField is on.
                dataAdapter.Update(this.dataSet);
            }

            // disconnect TCP
            tcpClientOn = false;

            // save column sizes
            saveColumnSizes();
        }

        /// <summary>
        /// Uploads one row as JSON to the server URL on a worker thread. e.Result is true on
        /// success, or the text of the error or response, which the completion handler shows. The
        /// row's is_send and retry_count record each try.
        /// </summary>
        private void backgroundWorkerHttp_DoWork(object sender, DoWorkEventArgs e)
        {
            int updateResult = 0;
            String id = e.Argument.ToString();
            string httpLog = "";
            try
            {
                // Column order v2,v3,v1,v4,v5,code makes indexes 0 width, 1 height, 2 length, 3
                // volume, 4 weight, 5 code, as used below.
                string[] declar = SqlUtils.select_row("SELECT v2,v3,v1,v4,v5,code FROM measures WHERE id=" + id);

                httpLog += "\"" + declar[5] + "\"" + '\t';

                // The body is a flat object, for example
                // {"barcode":"123","width":"0.3",…,"number":"<app id>"}; every value is a string.
                String result = JsonConvert.SerializeObject(new Dictionary<string, string>() {
                    { "barcode", declar[5] },
                    { "width", declar[0] },
                    { "height", declar[1] },
                    { "length", declar[2] },
                    { "volume", declar[3] },
                    { "weight", declar[4] },
                    { "number", Settings.Default.app_id }
                });
                byte[] data = Encoding.ASCII.GetBytes(result);

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Settings.Default.server_url);
                request.Timeout = Settings.Default.Http_timeout * 1000;
                request.Method = "POST";
                request.ContentType = "application/json";
                request.ContentLength = data.Length;
                Utils.AddLog("Request Body: " + result, false);

                if (!string.IsNullOrWhiteSpace(Settings.Default.sever_login))
                {
                    // Encode the string to an array of bytes. 
                    byte[] toEncodeAsBytes
                          = System.Text.Encoding.ASCII.GetBytes(Settings.Default.sever_login + ":"+ Settings.Default.sever_password);

                    // Convert the array of bytes into a string of base64-encoded characters. 
                    string authorization = Convert.ToBase64String(toEncodeAsBytes);
                    // Basic authorisation: base64 of "login:password", added only when a login is
                    // set.
                    request.Headers.Add("Authorization", "Basic " + authorization);
                }
                
                

                using (var stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                Utils.AddLog("Response StatusCode: " + response.StatusCode, false);
                Utils.AddLog("Response StatusDescription: " + response.StatusDescription, false);

                string responseBodty = new StreamReader(response.GetResponseStream()).ReadToEnd();
                if (!String.IsNullOrWhiteSpace(responseBodty) && responseBodty.StartsWith("{") && responseBodty.EndsWith("}"))
                {
                    Dictionary<string, string> o = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseBodty);
                    // Only a "status" of "0" counts as success; any other JSON or non-JSON body
                    // becomes the result text and is shown as a warning.
                    if (o.ContainsKey("status") && o["status"].Equals("0"))
                    {
                        e.Result = true;
                    } else if (o.ContainsKey("error"))
                    {
                        e.Result = o["error"];
                    } else
                    {
                        e.Result = responseBodty;
                    }
                } else
                {
                    e.Result = responseBodty;
                }

                // Only status 200 marks the row sent. Other success codes, such as 201, leave the
                // row unchanged, so the timer picks it again; error codes raise a WebException
                // instead.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    updateResult = SqlUtils.query("UPDATE measures SET is_send=1, retry_count=retry_count+1 WHERE id=" + id);
                }

                httpLog += "\"" + response.StatusCode + " " + response.StatusDescription + "\"";
                response.Close();
            }
            catch (System.Net.WebException wex)
            {
                // Error responses keep the message plus the response body as the result text.
                e.Result = wex.Message + Environment.NewLine;
                Utils.AddLog("WebException: " + wex.Message, true);
                if (wex.Response != null)
                {
                    using (var errorResponse = (HttpWebResponse)wex.Response)
                    {
                        Utils.AddLog("Error StatusCode: " + errorResponse.StatusCode, true);
                        Utils.AddLog("Error StatusDescription: " + errorResponse.StatusDescription, true);
                        using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                        {
                            e.Result = e.Result?.ToString() + reader.ReadToEnd();
                        }
                        httpLog += "\"" + (int)errorResponse.StatusCode + " " + errorResponse.StatusCode + "\"";
                    }
                } else
                {
                    if (wex.Status == WebExceptionStatus.Timeout)
                    {
                        httpLog += "\"Api response timeout\"";
                    } else
                    {
                        httpLog += "\"" + wex.Message + "\"";
                    }
                }
                // A failure adds one try; with Http_retry_count 3 the third failure gives FINAL
                // ERROR in the grid, and the timer stops choosing the row.
                updateResult = SqlUtils.query("UPDATE measures SET is_send=0, retry_count=retry_count+1 WHERE id=" + id);
            }
            catch (Exception ex)
            {
                e.Result = ex.ToString();
                Utils.AddLog("HttpException: " + ex.Message, true);
                httpLog += "\"" + ex.Message + "\"";
                updateResult = SqlUtils.query("UPDATE measures SET is_send=0, retry_count=retry_count+1 WHERE id=" + id);
            }

            if (updateResult > 0)
            {
                // The worker thread can't touch the grid, so the refresh goes through Invoke.
                this.Invoke((MethodInvoker)delegate
                {
                    refreshDataset();
                });
            }

            Utils.AddHttpLog(httpLog);
        }

        /// <summary>
        /// Copies one row to the configured MS SQL table and stores the new remote id in sql_id,
        /// which marks the row done for the timer and lets a delete remove it remotely.
        /// </summary>
        private void backgroundWorkerMsSql_DoWork(object sender, DoWorkEventArgs e)
        {
            string constr = "Data Source=" + Settings.Default.msqsql_host;
            if (Settings.Default.msqsql_instance.Length > 0)
            {
                constr += "\\" + Settings.Default.msqsql_instance;
            }
            if (Settings.Default.msqsql_port > 0)
            {
                constr += "," + Settings.Default.msqsql_port;
            }
            constr += ";Initial Catalog=" + Settings.Default.msqsql_database + ";User ID=" + Settings.Default.msqsql_login + ";Password=" + Settings.Default.msqsql_password + ";";
            
            // A non-null test result is the error text; it becomes the result, which the
            // completion handler shows, and nothing is inserted.
            String test = MsSql.test(constr + "Connection Timeout=10;");
            if ( test != null)
            {
                e.Result = test;
                return;
            }

            String id = e.Argument.ToString();

            string[] declar = SqlUtils.select_row("SELECT v2,v3,v1,v4,v5,code FROM measures WHERE id=" + id);

            // v2,v3,v1,v4,v5, code
            string query = "INSERT INTO " + Settings.Default.msqsql_table + " (dt,barcode,width,height,length,volume,weight) " +
                "OUTPUT INSERTED.ID " +
                "VALUES " +
                "(GETDATE(),'" + declar[5].Replace('\'', ' ') + "'," +
                sqlNumber(declar[0]) + "," + sqlNumber(declar[1]) + "," + 
                sqlNumber(declar[2]) + "," + sqlNumber(declar[3]) + "," +
                sqlNumber(declar[4]) + ")";
            // OUTPUT INSERTED.ID returns the new row's id; the barcode has its quotes replaced by
            // spaces, and the numbers are filtered through sqlNumber.
            try
            {
                int lastInsertedId = MsSql.query_scalar(constr, query);
                if (lastInsertedId > 0)
                {
                    e.Result = true;
                    SqlUtils.query("UPDATE measures SET sql_id=" + lastInsertedId + " WHERE id=" + id);
                }
                return;
            } catch (Exception ex)
            {
                e.Result =  ex.ToString();
            }
        }

        /// <summary>
        /// Turns a comma decimal into a point and keeps only digits, '.', '-', '+', 'e' and 'E':
        /// "1,25 kg" becomes "1.25". An empty result makes the insert fail, and that error is
        /// caught as the result text.
        /// </summary>
        private static string sqlNumber(string value)
        {
            // keep only characters of a decimal number
            return new string(value.Replace(',', '.').Where(ch => Char.IsDigit(ch) || ch == '.' || ch == '-' || ch == '+' || ch == 'e' || ch == 'E').ToArray());
        }

        /// <summary>
        /// A string result shows an orange warning and stops there; any other result counts as
        /// success and schedules one more pass of the timer logic. This may run on a pool thread
        /// when the worker was started from the timer, so toasts go through Invoke.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
                return;

            if (e.Error != null)
            {
                Notification toastNotification = new Notification(Stings.Measure_sending, e.Error.Message, 5,
                    FormAnimator.AnimationMethod.Fade, FormAnimator.AnimationDirection.Up,
                    System.Drawing.Color.DarkOrange);
                this.Invoke((MethodInvoker)delegate
                {
                    toastNotification.Show();
                });
                return;
            }

            if (e.Result != null && e.Result is String && e.Result.ToString().Length > 0)
            {
                Notification toastNotification = new Notification(Stings.Measure_sending, e.Result.ToString(), 5, 
                    FormAnimator.AnimationMethod.Fade, FormAnimator.AnimationDirection.Up,
                    System.Drawing.Color.DarkOrange);
                this.Invoke((MethodInvoker)delegate {
                    toastNotification.Show();
                });
                return;
            }

            // Ставим таймер запуска еще раз
            System.Threading.Timer timer = null;
            // A one-shot timer runs after 100 ms on a pool thread and disposes itself; the null
            // sender tells timerBackgroud_Elapsed not to emulate.
            timer = new System.Threading.Timer((obj) =>
            {
                timerBackgroud_Elapsed(null, null);
                timer.Dispose();
            },
                null, 100, Timeout.Infinite);
        }

        private void startWorker(BackgroundWorker worker, int id)
        {
            // the resend timer, the re-run after an upload and the insert start the workers from
            // three threads: test and start in one step
            lock (worker)
            {
                // The id is passed boxed and read back with ToString in the workers.
                if (!worker.IsBusy)
                    worker.RunWorkerAsync(id);
            }
        }

        /// <summary>
        /// Starts uploads for the newest pending row and, in emulation auto mode, makes ten random
        /// measurements; each successful upload calls it again, so pending rows are sent one at a
        /// time.
        /// </summary>
        private void timerBackgroud_Elapsed(object sender, EventArgs e)
        {
            // HTTP
            if (!string.IsNullOrWhiteSpace(Settings.Default.server_url))
            {
                // Picks the highest pending id, so newer rows go before older ones.
                string query = "SELECT MAX(id) FROM measures WHERE is_send IS NULL OR is_send=0";
                if (Properties.Settings.Default.Http_retry_count > 0)
                {
                    // With a retry limit, rows that have used it up are left out: a limit of 3
                    // gives "retry_count < 3".
                    query = "SELECT MAX(id) FROM measures WHERE (is_send IS NULL OR is_send=0) AND retry_count < " +
                        Properties.Settings.Default.Http_retry_count;
                }
                int maxId = SqlUtils.select_one_int(query);
                if (maxId > 0 && !backgroundWorkerHttp.IsBusy)
                {
                    startWorker(backgroundWorkerHttp, maxId);
                }
            }

            // MSSQL
            if (!string.IsNullOrWhiteSpace(Settings.Default.msqsql_host))
            {
                // A row stays pending for MS SQL until its sql_id is set.
                int maxId = SqlUtils.select_one_int("SELECT MAX(id) FROM measures WHERE sql_id IS NULL");
                if (maxId > 0 && !backgroundWorkerMsSql.IsBusy)
                {
                    startWorker(backgroundWorkerMsSql, maxId);
                }
            }

            // emulation: on the resend timer's ticks, not on the re-run after an upload (sender null)
            if (sender != null && Settings.Default.Emulation && buttonAuto.Text == "Stop")
            {
                Thread pThread = new Thread(new ThreadStart(() =>
                {
                    for (int i = 0; i < 10; i++)
                    {
                        Thread.Sleep(30);

                        Random rnd = new Random();
                        double width = rnd.Next(1, 99) + 0.5;
                        double height = rnd.Next(1, 99) + 0.5;
                        double length = rnd.Next(1, 99) + 0.5;
                        double volume = ((width / 100.0) * (height / 100.0) * (length / 100.0));
                        string incomeData = $"{width:0.0};{height:0.0};{length:0.0};{volume:0.000};{(rnd.Next(99, 999) / 500.0):0.000};{rnd.Next(100000000, 999999999)}\n";
                        onDataReceived(incomeData);
                    }
                }));
                pThread.Start();
            }
        }

        /// <summary>
        /// Called from the listener thread; Invoke runs the change on the UI thread, and the
        /// listener waits until it is done.
        /// </summary>
        private void updatePingStatus(bool connected)
        {
            this.Invoke((MethodInvoker)delegate {
                if (!Properties.Settings.Default.ping)
                {
                    notifyIcon.Icon = Properties.Resources.icon_black;
                    labelStatus.Text = "";
                    return;
                }
                if (connected)
                {
                    notifyIcon.Icon = Properties.Resources.icon_green;
                    labelStatus.Text = "Connect OK";
                    labelStatus.ForeColor = Color.Green;
                }
                else
                {
                    notifyIcon.Icon = Properties.Resources.icon_red;
                    labelStatus.Text = "No connect";
                    labelStatus.ForeColor = Color.Red;
                }
            });
        }

        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            this.Invoke((MethodInvoker)delegate {
                // Writes the whole DataSet after each edit; with AdditField on only v6 is written
                // back.
                dataAdapter.Update(this.dataSet);
            });
        }

        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Any cell whose text contains "ERR" turns its whole row pink, covering both ERROR and
            // FINAL ERROR status, and also a code or Info value holding those letters.
            if (e.Value.ToString().Contains("ERR"))
            {
                dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightPink;
            }
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            // Rebuilt on every activation, so a protocol change made in a settings dialog applies
            // once this window is active again; only version 3 over WiFi sends "get".
            measureCmd = new byte[] { 27 };
            if (Settings.Default.com_version == 3 && Settings.Default.wifi_mode)
            {
                measureCmd = Encoding.ASCII.GetBytes("get");
            }
        }

        private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView gridView = sender as DataGridView;
            // Numbers rows from the bottom: with 500 rows the top row shows 500 and the last shows
            // 1, so the oldest shown row is 1.
            var index = (gridView.RowCount - e.RowIndex).ToString();
            StringFormat centerFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
            // The number is drawn in the row header area, centred in both directions.
            Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, gridView.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(index, this.Font, SystemBrushes.ControlText, headerBounds, centerFormat);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FromAbout fromAbout = new FromAbout();
            fromAbout.ShowDialog(this);
        }
    }
}
