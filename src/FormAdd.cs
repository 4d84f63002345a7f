/*
 * Requests a measurement from a device, shows the parsed values and saves them with a code locally
 * and, optionally, to an HTTP endpoint and a SQL Server table. The form connects over a serial
 * port or a TCP client, chosen by wifi_mode. The measure button sends measureCmd. Serial replies
 * arrive on the port's own thread in serialPort_DataReceived, while TCP replies are read
 * synchronously in wifiPort_DataUpdate. Both paths feed onDataReceived, which keeps unparsed text
 * in inData and replaces the shared data array, and timerTick_Tick copies data into the labels.
 * Saving reads data, inserts a local row and then, if configured, runs the HTTP and SQL background
 * workers one after the other behind modal wait forms.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using System.Collections.Generic;

namespace Scales
{
    public partial class FormAdd : Form
    {
        /// <summary>
        /// Fallback target for refreshDataset after a save, used only when Owner is not a MainForm.
        /// </summary>
        public MainForm mainForm { get; set; }
        /// <summary>
        /// Received text not yet parsed into data. Both the serial event thread and the UI thread
        /// write it, and the measure button clears it before each request.
        /// </summary>
        private string inData = "";
        /// <summary>
        /// Command written to the device for each measurement. The constructor swaps it for the
        /// ASCII text "get" when com_version is 3 in wifi mode.
        /// </summary>
        private byte[] measureCmd = new byte[] { 0x1b };
        /// <summary>
        /// Latest parsed reply, read by the timer, the save handler and both workers. Indices 0-2
        /// are the dimensions, 3 is volume and 4 is weight, and the optional index 5 is a code.
        /// Success paths overwrite 0-4 with "0" in place to reset the form for the next item.
        /// </summary>
        private volatile string[] data = null;
        private volatile string[] prev_data = null;
        /// <summary>
        /// Each wait form is created just before its worker starts and closed in that worker's
        /// RunWorkerCompleted handler, which lets the matching ShowDialog call in buttonSave_Click
        /// return.
        /// </summary>
        private WaitForm waitFormHttp = null;
        private WaitForm waitFormMsSql = null;
        private BackgroundWorker backgroundWorkerHttp = null;
        private BackgroundWorker backgroundWorkerMsSql = null;

        /// <summary>
        /// Load creates at most one of these two, depending on wifi_mode. The other stays null.
        /// </summary>
        private SerialPort serialPort = null;
        private TcpClient tcpClient = null;

        public FormAdd()
        {
            InitializeComponent();
            // KeyPreview lets the form's KeyDown see F12 even while the code text box has focus.
            KeyPreview = true;
            // F12 keypress event handler
            KeyDown += FormAddOnKeyDown;
            // Protocol version 3 over TCP uses a text command in place of the default single byte.
            if (Properties.Settings.Default.com_version == 3 && Properties.Settings.Default.wifi_mode)
            {
                measureCmd = Encoding.ASCII.GetBytes("get");
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Stings is the resource class that supplies the prompt text.
            if (MessageBox.Show(Stings.AreYouSure, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Close();
            }
        }

        private void FormAdd_Load(object s, EventArgs e)
        {
            // The workers are built here rather than in the constructor. buttonSave_Click calls
            // RunWorkerAsync on them, so they must exist before any save.
            backgroundWorkerHttp = new BackgroundWorker() { WorkerSupportsCancellation = true };
            backgroundWorkerHttp.DoWork += backgroundWorkerHttp_DoWork;
            backgroundWorkerHttp.RunWorkerCompleted += backgroundWorkerHttp_RunWorkerCompleted;
            backgroundWorkerMsSql = new BackgroundWorker() { WorkerSupportsCancellation = true };
            backgroundWorkerMsSql.DoWork += backgroundWorkerMsSql_DoWork;
            backgroundWorkerMsSql.RunWorkerCompleted += backgroundWorkerMsSql_RunWorkerCompleted;

            try
            {
                // A failure anywhere in this block only shows a message. The form stays open with
                // the port unopened or the client unconnected, and buttonMeasure_Click later tries
                // to reopen or reconnect.
                if (!Properties.Settings.Default.wifi_mode)
                {
                    // USB/COM
                    serialPort = new SerialPort();
                    serialPort.PortName = Properties.Settings.Default.com_port;
                    serialPort.BaudRate = Properties.Settings.Default.com_speed;
                    serialPort.DataReceived += serialPort_DataReceived;
                    serialPort.Open();
                }
                else if (Properties.Settings.Default.wifi_mode)
                {
                    tcpClient = new System.Net.Sockets.TcpClient();
                    var result = tcpClient.BeginConnect(Properties.Settings.Default.wifi_ip, Properties.Settings.Default.wifi_port, null, null);
                    // BeginConnect plus a 5 second wait caps how long Load blocks. EndConnect then
                    // rethrows any error the connection attempt itself produced.
                    if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        throw new Exception(Stings.Error + ": " + Properties.Settings.Default.wifi_ip + ", " + Properties.Settings.Default.wifi_port);
                    }
                    tcpClient.EndConnect(result);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Ошибка подключения", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Puts keyboard input into the code box as soon as the form opens.
            textBoxCode.Focus();
        }

        private void FormAdd_FormClosing(object sender, FormClosingEventArgs e)
        {
            // закрываем порт
            try
            {
                // Either field may be null here, because only the connection type chosen in Load
                // is ever created.
                if (serialPort != null && serialPort.IsOpen)
                {
                    serialPort.Close();
                }
                if (tcpClient != null && tcpClient.Connected)
                {
                    tcpClient.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Ошибка порта", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// подключиться к wifi-весам и передать так же, как по usb - пакет данных в onDataReceived()
        /// </summary>
        private void wifiPort_DataUpdate(byte[] command)
        {
            // This local string hides the data field inside this method. The parsed array is set
            // only through onDataReceived.
            string data = "";
            try
            {
                // discard old data
                if (tcpClient.GetStream().DataAvailable)
                {
                    // Unread bytes from an earlier exchange would otherwise be prepended to this
                    // reply. One read of up to 1024 bytes is logged and dropped.
                    byte[] bufferGarbage = new byte[1024];
                    int bytesGarbage = tcpClient.GetStream().Read(bufferGarbage, 0, bufferGarbage.Length);
                    data = Encoding.ASCII.GetString(bufferGarbage, 0, bytesGarbage);
                    Utils.AddLog("WiFi garbage: " + data, false);
                    data = "";
                }
                Utils.AddLog("WiFi data update..", false);
                var stream = tcpClient.GetStream();
                // read timeout in mills
                stream.ReadTimeout = 30000;
                stream.Write(command, 0, command.Length);
                // This method runs on the UI thread, so DoEvents keeps the window responsive while
                // the loop waits. buttonMeasure_Click disables its button first, so this method
                // cannot be entered again through that button.
                Application.DoEvents();

                // Minimum semicolon count for a reply that ends in ';' without a newline. It is 4
                // for com_version 0 or 1 and 6 above that. Example: with version 2,
                // "12;30;40;0.015;2.3;" has 5 and keeps reading, and a further chunk "ABC;" brings
                // it to 6 and stops.
                int semicolonItemCount = 4;
                if (Properties.Settings.Default.com_version > 1)
                {
                    semicolonItemCount = 6;
                }
                int i = 0;
                byte[] buffer = new byte[1024];
                do
                {
                    i = stream.Read(buffer, 0, buffer.Length);
                    data += Encoding.ASCII.GetString(buffer, 0, i);

                    // A reply ending in ";\n" or ";\r\n" is taken as complete whatever its field
                    // count.
                    if (data.EndsWith(";\n") || data.EndsWith(";\r\n"))
                    {
                        break;
                    }
                    // бывает что в конце нет \n но длина данных правильная - тогда тоже прерываем
                    if (data.EndsWith(";"))
                    {
                        if (data.Count(ch => ch == ';') >= semicolonItemCount)
                        {
                            break;
                        }
                    }
                    Application.DoEvents();
                } while (i > 0);

                Utils.AddLog("WiFi: " + data, false);
                // The reply is parsed before the acknowledgement is written, so a parse always
                // happens even if the write below throws.
                onDataReceived(data);
                // подтверждаем получение данных
                if (Properties.Settings.Default.com_version == 2 || Properties.Settings.Default.com_version == 3)
                {
                    Utils.AddLog("WiFi send 4f 4b 0a...", false);
                    // Only protocol versions 2 and 3 expect this three-byte acknowledgement after
                    // each reply.
                    stream.Write(new byte[] { 0x4f, 0x4b, 0x0a }, 0, 3);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Ошибка WiFi", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Utils.AddLog("WiFi Timeout error: " + ex.Message, true);
                Utils.AddLog("WiFi data: " + data, true);
            }
        }

        /** вызывается в другом потоке */
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // This handler runs on the SerialPort event thread, not the UI thread. Text from an
            // earlier incomplete event is kept in inData and joined with the new bytes here.
            var data = inData + serialPort.ReadExisting();
            // inData is cleared so that onDataReceived, which appends to it, starts from exactly
            // this combined text.
            inData = "";
            // A reply needs at least five ';' and one ':' to be parsed. Anything shorter is kept
            // in inData until the rest of the reply arrives.
            if (data.Count(ch => ch == ';') < 5 || data.Count(ch => ch == ':') < 1)
            {
                inData = data;
                return;
            }
            Utils.AddLog("COM recive " + data, false);
            if (data.Contains('\n'))
            {
                // подтверждаем получение данных
                if (Properties.Settings.Default.com_version == 2 || Properties.Settings.Default.com_version == 3)
                {
                    // For protocol versions 2 and 3, one acknowledgement is written per '\n' in
                    // the reply, before the reply is parsed.
                    for (int i = 0; i < data.Count(c => c == '\n'); i++)
                    {
                        Utils.AddLog("COM send 4f 4b 0a...", false);
                        serialPort.Write(new byte[] { 0x4f, 0x4b, 0x0a }, 0, 3);
                    }
                }
            }
            // Example: "A:12;30;40;2.3;0.015;X\n" passes both counts, sends one acknowledgement
            // for version 2 or 3, and is then split into fields.
            onDataReceived(data);
        }

        /// <summary>
        /// Splits the buffered text into lines and turns each line of at least 5 fields into a new
        /// data array. A later line in the same batch replaces an earlier one.
        /// </summary>
        private void onDataReceived(string newData)
        {
            // The loop runs while a '\n' is buffered. Without one, it takes the whole buffer as a
            // single line only if newData ends in ';' and holds at least four semicolons.
            inData += newData;
            // разбираем входящие данные
            while (inData.Length > 0 && (inData.Contains('\n') || (newData.EndsWith(";") && newData.Count(ch => ch == ';') >= 4)))
            {
                string line = inData;
                if (inData.Contains('\n'))
                {
                    // The line excludes the '\n'. A '\r' before it stays at the end of the last
                    // field, and toSqlNumber's float parsing accepts it as trailing white space.
                    line = inData.Substring(0, inData.IndexOf('\n'));
                    inData = inData.Substring(inData.IndexOf('\n') + 1);
                }
                else
                {
                    inData = "";
                }

                string[] inDataArray = line.Split(';');
                // A line with fewer than four ';' is dropped. The loop still advances, because
                // inData has already been cut.
                if (inDataArray.Length < 5)
                {
                    continue;
                }

                // remove prefix before ':'
                if (inDataArray[0].Contains(":"))
                {
                    // Example: "A:12" becomes "12". Only the text after the first ':' is kept.
                    inDataArray[0] = inDataArray[0].Substring(inDataArray[0].IndexOf(":") + 1);
                }

                // For com_version above 0, device fields 3 and 4 trade places. Example:
                // "12;30;40;2.3;0.015;X" gives data[3]="0.015" and data[4]="2.3". Fields past
                // index 5 are allocated but left null.
                if (Properties.Settings.Default.com_version > 0)
                {
                    // A new array is assigned as a whole, so readers on the UI thread see either
                    // the old reply or the new one.
                    data = new string[inDataArray.Length];
                    data[0] = inDataArray[0];
                    data[1] = inDataArray[1];
                    data[2] = inDataArray[2];
                    data[3] = inDataArray[4];
                    data[4] = inDataArray[3];
                    if (inDataArray.Length > 5)
                    {
                        data[5] = inDataArray[5];
                    }
                }
                else
                {
                    data = inDataArray;
                }

            }
        }

        /// <summary>
        /// Copies data into the labels on each timer tick, showing '.' as ','. Nothing changes
        /// until a reply with at least 5 fields has been parsed.
        /// </summary>
        private void timerTick_Tick(object sender, EventArgs e)
        {
            if (data != null && data.Length > 4)
            {
                if (prev_data == null)
                {
                    labelWeight.Text = data[4].Replace('.', ',') + " кг";
                    labelMeasureLength.Text = data[0].Replace('.', ',') + " см";
                    labelMeasureWidth.Text = data[1].Replace('.', ',') + " см";
                    labelMeasureHeight.Text = data[2].Replace('.', ',') + " см";
                    labelVolume.Text = data[3].Replace('.', ',') + " м3";
                    // если был штрих-код при старте - вставить его
                    if (data.Length > 5 && !string.IsNullOrEmpty(data[5]) && data[5].Trim().Length > 0)
                    {
                        textBoxCode.Text = data[5];
                    }
                }
                else
                {
                    labelWeight.Text = data[4].Replace('.', ',') + " кг";
                    labelMeasureLength.Text = data[0].Replace('.', ',') + " см";
                    labelMeasureWidth.Text = data[1].Replace('.', ',') + " см";
                    labelMeasureHeight.Text = data[2].Replace('.', ',') + " см";
                    labelVolume.Text = data[3].Replace('.', ',') + " м3";
                    // если был штрих-код в новом запросе - вставить его
                    if (data.Length > 5 && !string.IsNullOrEmpty(data[5]) && data[5].Trim().Length > 0)
                    {
                        textBoxCode.Text = data[5];
                    }
                }
            }
        }

        /// <summary>
        /// Saves only when a reply with at least 5 fields exists and the code is non-blank.
        /// Otherwise it just refocuses the code box. The sender and e arguments are never read,
        /// which lets the F12 handler pass nulls.
        /// </summary>
        void buttonSave_Click(object sender, EventArgs e)
        {
            if (data != null && data.Length > 4 && textBoxCode.Text.Trim().Length > 0)
            {
                // запись в локальную БД
                int insert_id = 0;
                // Single quotes are doubled to keep each value inside its SQL string literal. The
                // new row's id is then taken as MAX(id), which the SQL worker uses to look the row
                // up again.
                if (SqlUtils.query(
                    "INSERT INTO measures (DT, code, v1, v2, v3, v4, v5) VALUES (datetime('now','localtime'), '" 
                    + textBoxCode.Text.Trim().Replace("'", "''")
                    + "', '" + data[0].Replace("'", "''")
                    + "', '" + data[1].Replace("'", "''")
                    + "', '" + data[2].Replace("'", "''")
                    + "', '" + data[3].Replace("'", "''") + "', '"
                    + data[4].Replace("'", "''") + "')") > 0)
                {
                    insert_id = SqlUtils.select_one_int("SELECT MAX(id) FROM measures");
                }

                if (Owner is MainForm)
                {
                    ((MainForm)Owner).refreshDataset(true);
                }
                else if (mainForm != null)
                {
                    mainForm.refreshDataset(true);
                }

                // запись в локальный CSV-лог
                if (Properties.Settings.Default.Csv)
                {
                    // The CSV line starts with an empty first field and writes weight (data[4])
                    // before volume (data[3]).
                    Utils.AddCsvLog(";" + textBoxCode.Text.Trim() + ";" + data[0] + ";" + data[1] + ";" + data[2] + ";" + data[4] + ";" + data[3]);
                }

                // With this setting off, nothing is sent to the HTTP endpoint or SQL Server. The
                // form just closes or resets.
                if (Properties.Settings.Default.Wait_service_responce)
                {
                    // дождаться ответа от HTTP и SQL сервера
                    if (!String.IsNullOrWhiteSpace(Properties.Settings.Default.server_url) || !String.IsNullOrWhiteSpace(Properties.Settings.Default.msqsql_host))
                    {
                        // send to REST-API
                        if (!String.IsNullOrWhiteSpace(Properties.Settings.Default.server_url))
                        {
                            waitFormHttp = new WaitForm();
                            backgroundWorkerHttp.RunWorkerAsync(textBoxCode.Text.Trim());
                            // ShowDialog blocks here until the HTTP completion handler closes the
                            // wait form. That handler runs on the UI thread, so it can only run
                            // once the dialog is pumping messages, and the SQL send below starts
                            // only after HTTP finishes.
                            waitFormHttp.ShowDialog(this);

                        }
                        // send to SQL
                        if (!String.IsNullOrWhiteSpace(Properties.Settings.Default.msqsql_host) && insert_id > 0)
                        {
                            waitFormMsSql = new WaitForm();
                            backgroundWorkerMsSql.RunWorkerAsync(insert_id);
                            waitFormMsSql.ShowDialog(this);
                        }
                    }
                    else
                    {
                        // закрываем окно добавления документа
                        if (Properties.Settings.Default.close_add_window)
                        {
                            Close();
                        }
                        else
                        {
                            // Zeroing data in place makes the next tick show zeros, and clearing
                            // the code resets the save button colour through TextChanged.
                            data[0] = "0";
                            data[1] = "0";
                            data[2] = "0";
                            data[3] = "0";
                            data[4] = "0";
                            textBoxCode.Text = "";
                        }
                    }
                }
                else
                {
                    // закрываем окно добавления документа
                    if (Properties.Settings.Default.close_add_window)
                    {
                        Close();
                    }
                    else
                    {
                        data[0] = "0";
                        data[1] = "0";
                        data[2] = "0";
                        data[3] = "0";
                        data[4] = "0";
                        textBoxCode.Text = "";
                    }
                }
            }
            textBoxCode.Focus();
        }

        private void textBoxCode_TextChanged(object sender, EventArgs e)
        {
            // A green save button signals that a non-blank code is present, which is the code
            // condition buttonSave_Click checks.
            if (textBoxCode.Text != null && textBoxCode.Text.Trim().Length > 0)
            {
                buttonSave.BackColor = System.Drawing.Color.LightGreen;
            }
            else
            {
                buttonSave.BackColor = System.Drawing.SystemColors.Control;
            }
        }

        private void FormAddOnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F12)
            {
                e.SuppressKeyPress = true;  // stops other controls on the form receiving event.
                // Utils.DelayExecute is given 500 and a callback that calls the save handler with
                // null arguments.
                Utils.DelayExecute(500, new Action(() => {
                    buttonSave_Click(null, null);
                }));
            }
        }

        private void buttonMeasure_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Properties.Settings.Default.wifi_mode) // usb/com port
                {
                    // serialPort is created in Load whenever wifi_mode is off, even if opening it
                    // failed there, so it can be reopened here.
                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open();
                    }
                    // дочитываем что осталось (например \n)
                    if (serialPort.BytesToRead > 0)
                    {
                        Utils.AddLog("USB has data: " + serialPort.BytesToRead.ToString(), false);
                        string garbage = serialPort.ReadExisting();
                        Utils.AddLog("USB garbage: " + garbage, false);
                    }
                    // A partial reply kept in inData from the previous exchange is dropped too.
                    inData = "";
                    // The reply is not read here. It arrives later through
                    // serialPort_DataReceived, and the timer shows it.
                    serialPort.Write(measureCmd, 0, measureCmd.Length);
                }
                else if (Properties.Settings.Default.wifi_mode)
                {
                    // The TCP exchange blocks this handler until a reply or a timeout. The button
                    // stays disabled meanwhile, and both the normal path and the catch re-enable
                    // it.
                    this.buttonMeasure.Enabled = false;
                    inData = "";
                    if (!tcpClient.Connected)
                    {
                        Utils.AddLog("WiFi re-connect...", false);
                        tcpClient.Close();
                        tcpClient = new System.Net.Sockets.TcpClient();
                        // A new TcpClient replaces the old one, and this Connect has no 5 second
                        // limit like the one in Load.
                        tcpClient.Connect(Properties.Settings.Default.wifi_ip, Properties.Settings.Default.wifi_port);
                    }

                    wifiPort_DataUpdate(measureCmd);

                    this.buttonMeasure.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                this.buttonMeasure.Enabled = true;
                MessageBox.Show(ex.Message, "Ошибка порта", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            textBoxCode.Focus();
        }

        /// <summary>
        /// Runs on a worker thread and reads the data field as it is at that moment. A result of
        /// true means success, and any string is shown as an error by the completion handler.
        /// </summary>
        private void backgroundWorkerHttp_DoWork(object sender, DoWorkEventArgs e)
        {
            string url = Properties.Settings.Default.server_url;
            // отправляем данные сразу после измерения
            var postData = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<String, String> {
                { "barcode", e.Argument.ToString() },
                { "width", data[0] },
                { "height", data[1] },
                { "length", data[2] },
                { "volume", data[3] },
                { "weight", data[4] },
                { "number", Properties.Settings.Default.app_id }
            });
            // The JSON body is sent as ASCII bytes, and ContentLength is that byte count.
            byte[] byteArray = Encoding.ASCII.GetBytes(postData);
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 30000;
                request.Method = "POST";
                request.ContentType = "application/json";
                request.ContentLength = byteArray.Length;

                Utils.AddLog("Request Body: " + postData, false);
                // Basic authentication is added only when a login is configured. The password is
                // sent as stored, even if empty.
                if (!string.IsNullOrWhiteSpace(Properties.Settings.Default.sever_login) && !string.IsNullOrEmpty(Properties.Settings.Default.sever_login))
                {
                    var authInfo = Properties.Settings.Default.sever_login + ":" + Properties.Settings.Default.sever_password;
                    authInfo = Convert.ToBase64String(Encoding.ASCII.GetBytes(authInfo));
                    request.Headers.Add("Authorization", "Basic " + authInfo);
                }
                using (Stream dataStream = request.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                }
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Utils.AddLog("Response StatusCode: " + response.StatusCode.ToString(), false);
                Utils.AddLog("Response StatusDescription: " + response.StatusDescription, false);
                Utils.AddLog("Response ContentLength: " + response.ContentLength.ToString(), false);
                string responseFromServer = new StreamReader(response.GetResponseStream()).ReadToEnd();
                if (!String.IsNullOrWhiteSpace(responseFromServer) && responseFromServer.StartsWith("{") && responseFromServer.EndsWith("}"))
                {
                    Dictionary<String, String> resDic = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<String, String>>(responseFromServer);
                    // Only a JSON object whose "status" is the string "0" counts as success. An
                    // "error" value, or else the raw body, becomes the error text.
                    if (resDic.ContainsKey("status") && resDic["status"].Equals("0"))
                    {
                        e.Result = true;
                    }
                    else if (resDic.ContainsKey("error"))
                    {
                        e.Result = resDic["error"];
                    }
                    else
                    {
                        e.Result = responseFromServer;
                    }
                }
                else
                {
                    e.Result = responseFromServer;
                }
                response.Close();
            }
            catch (WebException webEx)
            {
                // The message is followed by the response body when the server sent one, so the
                // user sees both.
                e.Result = webEx.Message + Environment.NewLine;
                Utils.AddLog("WebException: " + webEx.Message, true);
                if (webEx.Response != null)
                {
                    using (var errorResponse = (HttpWebResponse)webEx.Response)
                    {
                        Utils.AddLog("Error StatusCode: " + errorResponse.StatusCode.ToString(), true);
                        Utils.AddLog("Error StatusDescription: " + errorResponse.StatusDescription, true);
                        Utils.AddLog("Error ContentLength: " + errorResponse.ContentLength.ToString(), true);
                        using (var reader = new StreamReader(errorResponse.GetResponseStream()))
                        {
                            e.Result += reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                e.Result = ex.ToString();
            }
        }

        private void backgroundWorkerHttp_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closing the wait form first lets the ShowDialog call in buttonSave_Click return.
            waitFormHttp.Close();
            if (e.Cancelled)
            {
                return;
            }
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (e.Result != null && e.Result is String)
            {
                MessageBox.Show(e.Result.ToString(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // When a SQL host is configured, the SQL completion handler decides whether to
                // close or reset, not this one.
                if (String.IsNullOrWhiteSpace(Properties.Settings.Default.msqsql_host))
                {
                    // закрываем окно добавления документа
                    if (Properties.Settings.Default.close_add_window)
                    {
                        Close();
                        return;
                    }
                    else
                    {
                        data[0] = "0";
                        data[1] = "0";
                        data[2] = "0";
                        data[3] = "0";
                        data[4] = "0";
                        textBoxCode.Text = "";
                    }
                }
            }
        }

        private void backgroundWorkerMsSql_DoWork(object sender, DoWorkEventArgs e)
        {
            // Builds host[\instance][,port] and then the database and login parts. The short
            // Connection Timeout is added only for the availability test.
            string connectionString = "Data Source=" + Properties.Settings.Default.msqsql_host;
            if (Properties.Settings.Default.msqsql_instance.Length > 0)
            {
                connectionString += @"\" + Properties.Settings.Default.msqsql_instance;
            }
            if (Properties.Settings.Default.msqsql_port > 0)
            {
                connectionString += "," + Properties.Settings.Default.msqsql_port.ToString();
            }
            connectionString += ";Initial Catalog=" + Properties.Settings.Default.msqsql_database + ";User ID=" + Properties.Settings.Default.msqsql_login + ";Password=" + Properties.Settings.Default.msqsql_password + ";";
            string result = MsSql.test(connectionString + "Connection Timeout=10;");
            // проверили доступность сервера - прекращаем выполнение если сервер не отвечает
            if (result != null)
            {
                e.Result = result;
                return;
            }
            // запись в удаленную БД
            string record_id = e.Argument.ToString();
            // код штрихкода
            string code = SqlUtils.select_one("SELECT code FROM measures WHERE id=" + record_id);
            // The code is read back from the local row, and its single quotes are replaced with
            // spaces. Measurements go through toSqlNumber, so a value that does not parse becomes
            // NULL. OUTPUT INSERTED.ID returns the new remote id.
            string insertQuery = "INSERT INTO " + Properties.Settings.Default.msqsql_table + " (dt,barcode,width,height,length,volume,weight) OUTPUT INSERTED.ID VALUES (GETDATE()" 
                + ",'" + code.Replace('\'', ' ') + "'" 
                + "," + toSqlNumber(data[0]) + "" 
                + "," + toSqlNumber(data[1]) + "" 
                + "," + toSqlNumber(data[2]) + "" 
                + "," + toSqlNumber(data[3]) + "" 
                + "," + toSqlNumber(data[4]) + ""
                + ")";

            try
            {
                int insert_id = MsSql.query_scalar(connectionString, insertQuery);
                // If the returned id is 0 or less, e.Result stays null. The completion handler
                // does not treat null as an error, so it closes or resets the form.
                if (insert_id > 0)
                {
                    e.Result = true;
                    // The remote id is stored on the local row as sql_id.
                    SqlUtils.query("UPDATE measures SET sql_id=" + insert_id.ToString() + " WHERE id=" + record_id);
                }
            }
            catch (Exception ex)
            {
                e.Result = ex.ToString();
            }
        }

        /// <summary>
        /// число для SQL-запроса: только корректное число, иначе NULL
        /// </summary>
        private static string toSqlNumber(string value)
        {
            double number;
            // Accepts ',' or '.' as the decimal mark. Examples: "2,5" becomes "2.5", "1e3" becomes
            // "1000", and null or "abc" becomes NULL. The "R" format writes the value back with a
            // '.' mark so it parses to the same double.
            if (double.TryParse((value ?? "").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString("R", CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

        private void backgroundWorkerMsSql_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closes the SQL wait form, which lets buttonSave_Click's second ShowDialog return.
            waitFormMsSql.Close();
            if (e.Cancelled)
            {
                return;
            }
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (e.Result != null && e.Result is String)
            {
                MessageBox.Show(e.Result.ToString(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // закрываем окно добавления документа
                if (Properties.Settings.Default.close_add_window)
                {
                    Close();
                    return;
                }
                else
                {
                    data[0] = "0";
                    data[1] = "0";
                    data[2] = "0";
                    data[3] = "0";
                    data[4] = "0";
                    textBoxCode.Text = "";
                }
            }
        }

        private void FormAdd_Activated(object sender, EventArgs e)
        {
            // Returns focus to the code box each time the form is activated again, for example
            // after a wait form or message box closes.
            textBoxCode.Focus();
        }
    }
}
