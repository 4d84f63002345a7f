/*
 * Dialog for the program's stored settings: the HTTP service, the Microsoft SQL Server copy, CSV
 * output and the web port. The Load handler fills each control from Properties.Settings.Default.
 * The Save handler copies the controls back, saves, asks an owning MainForm to refresh its data,
 * and closes. Exit closes without writing anything, so edits made in the dialog are then lost.
 */
using System;
using System.Windows.Forms;

namespace Scales
{
    public partial class FormServerSettings : Form
    {
        public FormServerSettings()
        {
            InitializeComponent();
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormServerSettings_Load(object sender, EventArgs e)
        {
            textBoxUrl.Text = Properties.Settings.Default.server_url;
            textBoxLogin.Text = Properties.Settings.Default.sever_login;
            textBoxPassword.Text = Properties.Settings.Default.sever_password;
            // Numbers are shown as plain integers, so that the same text parses back with
            // int.TryParse on save.
            textBoxTimeout.Text = Properties.Settings.Default.Http_timeout.ToString();
            textBoxRetryCount.Text = Properties.Settings.Default.Http_retry_count.ToString();
            textBoxInterval.Text = Properties.Settings.Default.Connect_interval.ToString();
            checkBoxWait.Checked = Properties.Settings.Default.Wait_service_responce;
            checkBoxCsv.Checked = Properties.Settings.Default.Csv;
            textBoxWebPort.Text = Properties.Settings.Default.web_port.ToString();

            textBoxSqlHost.Text = Properties.Settings.Default.msqsql_host;
            textBoxSqlInstance.Text = Properties.Settings.Default.msqsql_instance;
            textBoxSqlPort.Text = Properties.Settings.Default.msqsql_port.ToString();
            textBoxSqlDatabase.Text = Properties.Settings.Default.msqsql_database;
            textBoxSqlLogin.Text = Properties.Settings.Default.msqsql_login;
            textBoxSqlPassword.Text = Properties.Settings.Default.msqsql_password;
            textBoxSqlTable.Text = Properties.Settings.Default.msqsql_table;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.server_url = textBoxUrl.Text.Trim();
            // Logins and passwords are not trimmed, so leading or trailing spaces stay part of the
            // credential; addresses, names and the table are trimmed.
            Properties.Settings.Default.sever_login = textBoxLogin.Text;
            Properties.Settings.Default.sever_password = textBoxPassword.Text;
            Properties.Settings.Default.Wait_service_responce = checkBoxWait.Checked;
            Properties.Settings.Default.Csv = checkBoxCsv.Checked;

            Properties.Settings.Default.msqsql_host = textBoxSqlHost.Text.Trim();
            Properties.Settings.Default.msqsql_instance = textBoxSqlInstance.Text.Trim();
            Properties.Settings.Default.msqsql_database = textBoxSqlDatabase.Text.Trim();
            Properties.Settings.Default.msqsql_login = textBoxSqlLogin.Text;
            Properties.Settings.Default.msqsql_password = textBoxSqlPassword.Text;
            Properties.Settings.Default.msqsql_table = textBoxSqlTable.Text.Trim();

            int number;

            // Non-numeric text keeps the stored value, as in FormSettings.
            if (int.TryParse(textBoxTimeout.Text, out number)) Properties.Settings.Default.Http_timeout = number;
            if (int.TryParse(textBoxRetryCount.Text, out number)) Properties.Settings.Default.Http_retry_count = number;
            if (int.TryParse(textBoxInterval.Text, out number)) Properties.Settings.Default.Connect_interval = number;
            // TryParse accepts any int, so "0" or "-1" is stored as typed. Only text that is not a
            // number, such as "80a", keeps the old value.
            if (int.TryParse(textBoxWebPort.Text, out number)) Properties.Settings.Default.web_port = number;
            if (int.TryParse(textBoxSqlPort.Text, out number)) Properties.Settings.Default.msqsql_port = number;

            // Save writes the settings to disk; without it the changes would last only until the
            // program exits.
            Properties.Settings.Default.Save();

            // The refresh runs only when a MainForm owns this dialog. Shown without an owner, the
            // settings are still saved, but no form reloads its data.
            if (Owner is MainForm)
            {
                ((MainForm)Owner).refreshDataset(true);
            }

            Close();
        }
    }
}
