/*
 * Shows the stored application settings in a dialog, lets the user edit them and writes them back.
 * FormSettings_Load copies each setting from Properties.Settings.Default into its control, lists
 * the serial ports and then calls UpdateControls. The emulation and Wi-Fi check box handlers call
 * UpdateControls again so the visible fields match the current mode. buttonSave_Click copies the
 * controls back into the settings, saves them, asks an owning MainForm to refresh and closes the
 * dialog.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Dynamic;

namespace Scales
{
    public partial class FormSettings : Form
    {
        public FormSettings()
        {
            InitializeComponent();
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormSettings_Load(object sender, EventArgs e)
        {
            // The speed list is DropDownList, so setting Text picks the item whose text equals the
            // stored speed.
            comboBoxSpeed.Text = Properties.Settings.Default.com_speed.ToString();
            // The stored index must fit the four version items, or be -1, or this assignment
            // throws.
            comboBoxVersion.SelectedIndex = Properties.Settings.Default.com_version;

            checkBoxAutoRun.Checked = Properties.Settings.Default.start_auto;
            checkBoxAutoHide.Checked = Properties.Settings.Default.start_min;
            checkBoxPing.Checked = Properties.Settings.Default.ping;
            checkBoxCloseAdd.Checked = Properties.Settings.Default.close_add_window;
            checkBoxToClipboard.Checked = Properties.Settings.Default.to_clipboard;

            checkBoxEmulation.Checked = Properties.Settings.Default.Emulation;
            checkBoxAdditField.Checked = Properties.Settings.Default.AdditField;
            checkBoxBlockProgramCopy.Checked = Properties.Settings.Default.RunOneCopy;

            bool portExist = false;

            comboBoxPort.Items.Clear();
            string[] ports = SerialPort.GetPortNames();    // получаем все доступные порты
            foreach (string port in ports)
            {
                string portName = port;

                // A port such as "COM5c" is listed as "COM5", and that shortened name is also what
                // gets compared and saved.
                if (port.EndsWith("c"))
                {
                    // устройство представляется виртуальным COM-портом
                    portName = port.Substring(0, port.Length - 1);  // удаляем последний символ "с"
                }

                comboBoxPort.Items.Add(portName);   // добавляем в список
                // Text is overwritten on every pass, so when the stored port is not found the last
                // listed port stays selected.
                comboBoxPort.Text = portName;       // задаем значение по умолчанию

                if (portName == Properties.Settings.Default.com_port) portExist = true;
            }

            // если в системе присутствовал настроенный порт, то выставляем его в настройках.
            if (portExist) comboBoxPort.Text = Properties.Settings.Default.com_port;

            checkBoxWiFiMode.Checked = Properties.Settings.Default.wifi_mode;
            textBoxIp.Text = Properties.Settings.Default.wifi_ip;
            textBoxWiFiPort.Text = Properties.Settings.Default.wifi_port.ToString();
            textBoxAutoRunTimeout.Text = Properties.Settings.Default.auto_mode_timeout.ToString();
            
            textBoxAppId.Text = Properties.Settings.Default.app_id;

            // Setting Checked above runs UpdateControls only when the value changes, so with both
            // boxes left unchecked this call is what sets the field visibility.
            UpdateControls();
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // With no ports listed, Text is empty and the previously stored port is kept.
            if (comboBoxPort.Text.Length > 0) Properties.Settings.Default.com_port = comboBoxPort.Text;

            Properties.Settings.Default.com_version = comboBoxVersion.SelectedIndex;
            // Text is empty when no speed item is selected, and int.Parse then throws before
            // anything is saved.
            Properties.Settings.Default.com_speed = int.Parse(comboBoxSpeed.Text);
            Properties.Settings.Default.start_auto = checkBoxAutoRun.Checked;
            Properties.Settings.Default.start_min = checkBoxAutoHide.Checked;
            Properties.Settings.Default.ping = checkBoxPing.Checked;
            Properties.Settings.Default.close_add_window = checkBoxCloseAdd.Checked;
            Properties.Settings.Default.to_clipboard = checkBoxToClipboard.Checked;

            Properties.Settings.Default.Emulation = checkBoxEmulation.Checked;
            Properties.Settings.Default.AdditField = checkBoxAdditField.Checked;
            Properties.Settings.Default.RunOneCopy = checkBoxBlockProgramCopy.Checked;

            Properties.Settings.Default.wifi_mode = checkBoxWiFiMode.Checked;

            int port;

            // Text that does not parse, such as "abc", leaves the stored Wi-Fi port unchanged
            // without telling the user.
            if (int.TryParse(textBoxWiFiPort.Text, out port)) Properties.Settings.Default.wifi_port = port;

            int timeout;

            if (int.TryParse(textBoxAutoRunTimeout.Text, out timeout)) Properties.Settings.Default.auto_mode_timeout = timeout;

            Properties.Settings.Default.app_id = textBoxAppId.Text;

            Properties.Settings.Default.wifi_ip = textBoxIp.Text;

            // The assignments above change only the in-memory settings, and nothing is persisted
            // until this call.
            Properties.Settings.Default.Save();

            // The refresh is skipped when the dialog has no owner or the owner is another form
            // type.
            if (Owner is MainForm)
            {
                ((MainForm)Owner).refreshDataset(true);
            }

            Close();
        }

        /// <summary>
        /// Picks one of three layouts. With emulation on, the serial, TCP and Wi-Fi mode controls
        /// are all hidden. Otherwise a checked Wi-Fi box shows the IP, TCP port and ping fields,
        /// and an unchecked one shows the serial port and speed instead. Hiding a check box keeps
        /// its Checked value, so buttonSave_Click still saves it.
        /// </summary>
        private void UpdateControls()
        {
            if (checkBoxEmulation.Checked)
            {
                labelTcpPort.Visible = false;
                textBoxWiFiPort.Visible = false;
                labelTcpIp.Visible = false;
                textBoxIp.Visible = false;
                checkBoxPing.Visible = false;

                labelPort.Visible = false;
                comboBoxPort.Visible = false;
                labelSpeed.Visible = false;
                comboBoxSpeed.Visible = false;
                checkBoxWiFiMode.Visible = false;
            }
            else
            {
                if (checkBoxWiFiMode.Checked)
                {
                    checkBoxWiFiMode.Visible = true;
                    labelTcpPort.Visible = true;
                    textBoxWiFiPort.Visible = true;
                    labelTcpIp.Visible = true;
                    textBoxIp.Visible = true;
                    checkBoxPing.Visible = true;

                    labelPort.Visible = false;
                    comboBoxPort.Visible = false;
                    labelSpeed.Visible = false;
                    comboBoxSpeed.Visible = false;
                }
                else
                {
                    checkBoxWiFiMode.Visible = true;
                    labelTcpPort.Visible = false;
                    textBoxWiFiPort.Visible = false;
                    labelTcpIp.Visible = false;
                    textBoxIp.Visible = false;
                    checkBoxPing.Visible = false;

                    labelPort.Visible = true;
                    comboBoxPort.Visible = true;
                    labelSpeed.Visible = true;
                    comboBoxSpeed.Visible = true;
                }
            }
        }

        private void checkBoxWiFiMode_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void checkBoxEmulation_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }
    }
}
