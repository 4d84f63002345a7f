namespace Scales
{
    partial class FormServerSettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServerSettings));
            this.groupBoxHttp = new System.Windows.Forms.GroupBox();
            this.labelUrl = new System.Windows.Forms.Label();
            this.textBoxUrl = new System.Windows.Forms.TextBox();
            this.labelLogin = new System.Windows.Forms.Label();
            this.textBoxLogin = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelTimeout = new System.Windows.Forms.Label();
            this.textBoxTimeout = new System.Windows.Forms.TextBox();
            this.labelRetryCount = new System.Windows.Forms.Label();
            this.textBoxRetryCount = new System.Windows.Forms.TextBox();
            this.labelInterval = new System.Windows.Forms.Label();
            this.textBoxInterval = new System.Windows.Forms.TextBox();
            this.checkBoxWait = new System.Windows.Forms.CheckBox();
            this.groupBoxMsSql = new System.Windows.Forms.GroupBox();
            this.labelSqlHost = new System.Windows.Forms.Label();
            this.textBoxSqlHost = new System.Windows.Forms.TextBox();
            this.labelSqlInstance = new System.Windows.Forms.Label();
            this.textBoxSqlInstance = new System.Windows.Forms.TextBox();
            this.labelSqlPort = new System.Windows.Forms.Label();
            this.textBoxSqlPort = new System.Windows.Forms.TextBox();
            this.labelSqlDatabase = new System.Windows.Forms.Label();
            this.textBoxSqlDatabase = new System.Windows.Forms.TextBox();
            this.labelSqlLogin = new System.Windows.Forms.Label();
            this.textBoxSqlLogin = new System.Windows.Forms.TextBox();
            this.labelSqlPassword = new System.Windows.Forms.Label();
            this.textBoxSqlPassword = new System.Windows.Forms.TextBox();
            this.labelSqlTable = new System.Windows.Forms.Label();
            this.textBoxSqlTable = new System.Windows.Forms.TextBox();
            this.checkBoxCsv = new System.Windows.Forms.CheckBox();
            this.labelWebPort = new System.Windows.Forms.Label();
            this.textBoxWebPort = new System.Windows.Forms.TextBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.groupBoxHttp.SuspendLayout();
            this.groupBoxMsSql.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxHttp
            // 
            resources.ApplyResources(this.groupBoxHttp, "groupBoxHttp");
            this.groupBoxHttp.Controls.Add(this.labelUrl);
            this.groupBoxHttp.Controls.Add(this.textBoxUrl);
            this.groupBoxHttp.Controls.Add(this.labelLogin);
            this.groupBoxHttp.Controls.Add(this.textBoxLogin);
            this.groupBoxHttp.Controls.Add(this.labelPassword);
            this.groupBoxHttp.Controls.Add(this.textBoxPassword);
            this.groupBoxHttp.Controls.Add(this.labelTimeout);
            this.groupBoxHttp.Controls.Add(this.textBoxTimeout);
            this.groupBoxHttp.Controls.Add(this.labelRetryCount);
            this.groupBoxHttp.Controls.Add(this.textBoxRetryCount);
            this.groupBoxHttp.Controls.Add(this.labelInterval);
            this.groupBoxHttp.Controls.Add(this.textBoxInterval);
            this.groupBoxHttp.Controls.Add(this.checkBoxWait);
            this.groupBoxHttp.Name = "groupBoxHttp";
            this.groupBoxHttp.TabStop = false;
            // 
            // labelUrl
            // 
            resources.ApplyResources(this.labelUrl, "labelUrl");
            this.labelUrl.Name = "labelUrl";
            // 
            // textBoxUrl
            // 
            resources.ApplyResources(this.textBoxUrl, "textBoxUrl");
            this.textBoxUrl.Name = "textBoxUrl";
            // 
            // labelLogin
            // 
            resources.ApplyResources(this.labelLogin, "labelLogin");
            this.labelLogin.Name = "labelLogin";
            // 
            // textBoxLogin
            // 
            resources.ApplyResources(this.textBoxLogin, "textBoxLogin");
            this.textBoxLogin.Name = "textBoxLogin";
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.labelPassword.Name = "labelPassword";
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // labelTimeout
            // 
            resources.ApplyResources(this.labelTimeout, "labelTimeout");
            this.labelTimeout.Name = "labelTimeout";
            // 
            // textBoxTimeout
            // 
            resources.ApplyResources(this.textBoxTimeout, "textBoxTimeout");
            this.textBoxTimeout.Name = "textBoxTimeout";
            // 
            // labelRetryCount
            // 
            resources.ApplyResources(this.labelRetryCount, "labelRetryCount");
            this.labelRetryCount.Name = "labelRetryCount";
            // 
            // textBoxRetryCount
            // 
            resources.ApplyResources(this.textBoxRetryCount, "textBoxRetryCount");
            this.textBoxRetryCount.Name = "textBoxRetryCount";
            // 
            // labelInterval
            // 
            resources.ApplyResources(this.labelInterval, "labelInterval");
            this.labelInterval.Name = "labelInterval";
            // 
            // textBoxInterval
            // 
            resources.ApplyResources(this.textBoxInterval, "textBoxInterval");
            this.textBoxInterval.Name = "textBoxInterval";
            // 
            // checkBoxWait
            // 
            resources.ApplyResources(this.checkBoxWait, "checkBoxWait");
            this.checkBoxWait.Name = "checkBoxWait";
            this.checkBoxWait.UseVisualStyleBackColor = true;
            // 
            // groupBoxMsSql
            // 
            resources.ApplyResources(this.groupBoxMsSql, "groupBoxMsSql");
            this.groupBoxMsSql.Controls.Add(this.labelSqlHost);
            this.groupBoxMsSql.Controls.Add(this.textBoxSqlHost);
            this.groupBoxMsSql.Controls.Add(this.labelSqlInstance);
            this.groupBoxMsSql.Controls.Add(this.textBoxSqlInstance);
            this.groupBoxMsSql.Controls.Add(this.labelSqlPort);
            this.groupBoxMsSql.Controls.Add(this.textBoxSqlPort);
            this.groupBoxMsSql.Controls.Add(this.labelSqlDatabase);
            this.groupBoxMsSql.Controls.Add(this.textBoxSqlDatabase);
            this.groupBoxMsSql.Controls.Add(this.labelSqlLogin);
            this.groupBoxMsSql.Controls.Add(this.textBoxSqlLogin);
            this.groupBoxMsSql.Controls.Add(this.labelSqlPassword);
            this.groupBoxMsSql.Controls.Add(this.textBoxSqlPassword);
            this.groupBoxMsSql.Controls.Add(this.labelSqlTable);
            this.groupBoxMsSql.Controls.Add(this.textBoxSqlTable);
            this.groupBoxMsSql.Name = "groupBoxMsSql";
            this.groupBoxMsSql.TabStop = false;
            // 
            // labelSqlHost
            // 
            resources.ApplyResources(this.labelSqlHost, "labelSqlHost");
            this.labelSqlHost.Name = "labelSqlHost";
            // 
            // textBoxSqlHost
            // 
            resources.ApplyResources(this.textBoxSqlHost, "textBoxSqlHost");
            this.textBoxSqlHost.Name = "textBoxSqlHost";
            // 
            // labelSqlInstance
            // 
            resources.ApplyResources(this.labelSqlInstance, "labelSqlInstance");
            this.labelSqlInstance.Name = "labelSqlInstance";
            // 
            // textBoxSqlInstance
            // 
            resources.ApplyResources(this.textBoxSqlInstance, "textBoxSqlInstance");
            this.textBoxSqlInstance.Name = "textBoxSqlInstance";
            // 
            // labelSqlPort
            // 
            resources.ApplyResources(this.labelSqlPort, "labelSqlPort");
            this.labelSqlPort.Name = "labelSqlPort";
            // 
            // textBoxSqlPort
            // 
            resources.ApplyResources(this.textBoxSqlPort, "textBoxSqlPort");
            this.textBoxSqlPort.Name = "textBoxSqlPort";
            // 
            // labelSqlDatabase
            // 
            resources.ApplyResources(this.labelSqlDatabase, "labelSqlDatabase");
            this.labelSqlDatabase.Name = "labelSqlDatabase";
            // 
            // textBoxSqlDatabase
            // 
            resources.ApplyResources(this.textBoxSqlDatabase, "textBoxSqlDatabase");
            this.textBoxSqlDatabase.Name = "textBoxSqlDatabase";
            // 
            // labelSqlLogin
            // 
            resources.ApplyResources(this.labelSqlLogin, "labelSqlLogin");
            this.labelSqlLogin.Name = "labelSqlLogin";
            // 
            // textBoxSqlLogin
            // 
            resources.ApplyResources(this.textBoxSqlLogin, "textBoxSqlLogin");
            this.textBoxSqlLogin.Name = "textBoxSqlLogin";
            // 
            // labelSqlPassword
            // 
            resources.ApplyResources(this.labelSqlPassword, "labelSqlPassword");
            this.labelSqlPassword.Name = "labelSqlPassword";
            // 
            // textBoxSqlPassword
            // 
            resources.ApplyResources(this.textBoxSqlPassword, "textBoxSqlPassword");
            this.textBoxSqlPassword.Name = "textBoxSqlPassword";
            this.textBoxSqlPassword.UseSystemPasswordChar = true;
            // 
            // labelSqlTable
            // 
            resources.ApplyResources(this.labelSqlTable, "labelSqlTable");
            this.labelSqlTable.Name = "labelSqlTable";
            // 
            // textBoxSqlTable
            // 
            resources.ApplyResources(this.textBoxSqlTable, "textBoxSqlTable");
            this.textBoxSqlTable.Name = "textBoxSqlTable";
            // 
            // checkBoxCsv
            // 
            resources.ApplyResources(this.checkBoxCsv, "checkBoxCsv");
            this.checkBoxCsv.Name = "checkBoxCsv";
            this.checkBoxCsv.UseVisualStyleBackColor = true;
            // 
            // labelWebPort
            // 
            resources.ApplyResources(this.labelWebPort, "labelWebPort");
            this.labelWebPort.Name = "labelWebPort";
            // 
            // textBoxWebPort
            // 
            resources.ApplyResources(this.textBoxWebPort, "textBoxWebPort");
            this.textBoxWebPort.Name = "textBoxWebPort";
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Image = global::Scales.Properties.Resources.save;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonExit
            // 
            resources.ApplyResources(this.buttonExit, "buttonExit");
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Image = global::Scales.Properties.Resources.delete;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // FormServerSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.textBoxWebPort);
            this.Controls.Add(this.labelWebPort);
            this.Controls.Add(this.checkBoxCsv);
            this.Controls.Add(this.groupBoxMsSql);
            this.Controls.Add(this.groupBoxHttp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormServerSettings_Load);
            this.Name = "FormServerSettings";
            this.groupBoxHttp.ResumeLayout(false);
            this.groupBoxHttp.PerformLayout();
            this.groupBoxMsSql.ResumeLayout(false);
            this.groupBoxMsSql.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxHttp;
        private System.Windows.Forms.Label labelUrl;
        private System.Windows.Forms.TextBox textBoxUrl;
        private System.Windows.Forms.Label labelLogin;
        private System.Windows.Forms.TextBox textBoxLogin;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelTimeout;
        private System.Windows.Forms.TextBox textBoxTimeout;
        private System.Windows.Forms.Label labelRetryCount;
        private System.Windows.Forms.TextBox textBoxRetryCount;
        private System.Windows.Forms.Label labelInterval;
        private System.Windows.Forms.TextBox textBoxInterval;
        private System.Windows.Forms.CheckBox checkBoxWait;
        private System.Windows.Forms.GroupBox groupBoxMsSql;
        private System.Windows.Forms.Label labelSqlHost;
        private System.Windows.Forms.TextBox textBoxSqlHost;
        private System.Windows.Forms.Label labelSqlInstance;
        private System.Windows.Forms.TextBox textBoxSqlInstance;
        private System.Windows.Forms.Label labelSqlPort;
        private System.Windows.Forms.TextBox textBoxSqlPort;
        private System.Windows.Forms.Label labelSqlDatabase;
        private System.Windows.Forms.TextBox textBoxSqlDatabase;
        private System.Windows.Forms.Label labelSqlLogin;
        private System.Windows.Forms.TextBox textBoxSqlLogin;
        private System.Windows.Forms.Label labelSqlPassword;
        private System.Windows.Forms.TextBox textBoxSqlPassword;
        private System.Windows.Forms.Label labelSqlTable;
        private System.Windows.Forms.TextBox textBoxSqlTable;
        private System.Windows.Forms.CheckBox checkBoxCsv;
        private System.Windows.Forms.Label labelWebPort;
        private System.Windows.Forms.TextBox textBoxWebPort;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonExit;
    }
}
