namespace Scales
{
    partial class FormSettings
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            this.labelPort = new System.Windows.Forms.Label();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.comboBoxSpeed = new System.Windows.Forms.ComboBox();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.errorProviderRatio = new System.Windows.Forms.ErrorProvider(this.components);
            this.comboBoxVersion = new System.Windows.Forms.ComboBox();
            this.checkBoxAutoRun = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoHide = new System.Windows.Forms.CheckBox();
            this.checkBoxCloseAdd = new System.Windows.Forms.CheckBox();
            this.checkBoxToClipboard = new System.Windows.Forms.CheckBox();
            this.checkBoxWiFiMode = new System.Windows.Forms.CheckBox();
            this.textBoxWiFiPort = new System.Windows.Forms.TextBox();
            this.labelTcpPort = new System.Windows.Forms.Label();
            this.textBoxAutoRunTimeout = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxAppId = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.labelTcpIp = new System.Windows.Forms.Label();
            this.textBoxIp = new System.Windows.Forms.TextBox();
            this.checkBoxPing = new System.Windows.Forms.CheckBox();
            this.checkBoxEmulation = new System.Windows.Forms.CheckBox();
            this.checkBoxAdditField = new System.Windows.Forms.CheckBox();
            this.checkBoxBlockProgramCopy = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderRatio)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPort
            // 
            resources.ApplyResources(this.labelPort, "labelPort");
            this.errorProviderRatio.SetError(this.labelPort, resources.GetString("labelPort.Error"));
            this.errorProviderRatio.SetIconAlignment(this.labelPort, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelPort.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.labelPort, ((int)(resources.GetObject("labelPort.IconPadding"))));
            this.labelPort.Name = "labelPort";
            // 
            // comboBoxPort
            // 
            resources.ApplyResources(this.comboBoxPort, "comboBoxPort");
            this.comboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.errorProviderRatio.SetError(this.comboBoxPort, resources.GetString("comboBoxPort.Error"));
            this.comboBoxPort.FormattingEnabled = true;
            this.errorProviderRatio.SetIconAlignment(this.comboBoxPort, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxPort.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.comboBoxPort, ((int)(resources.GetObject("comboBoxPort.IconPadding"))));
            this.comboBoxPort.Name = "comboBoxPort";
            // 
            // comboBoxSpeed
            // 
            resources.ApplyResources(this.comboBoxSpeed, "comboBoxSpeed");
            this.comboBoxSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.errorProviderRatio.SetError(this.comboBoxSpeed, resources.GetString("comboBoxSpeed.Error"));
            this.comboBoxSpeed.FormattingEnabled = true;
            this.errorProviderRatio.SetIconAlignment(this.comboBoxSpeed, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxSpeed.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.comboBoxSpeed, ((int)(resources.GetObject("comboBoxSpeed.IconPadding"))));
            this.comboBoxSpeed.Items.AddRange(new object[] {
            resources.GetString("comboBoxSpeed.Items"),
            resources.GetString("comboBoxSpeed.Items1"),
            resources.GetString("comboBoxSpeed.Items2"),
            resources.GetString("comboBoxSpeed.Items3"),
            resources.GetString("comboBoxSpeed.Items4"),
            resources.GetString("comboBoxSpeed.Items5"),
            resources.GetString("comboBoxSpeed.Items6")});
            this.comboBoxSpeed.Name = "comboBoxSpeed";
            // 
            // labelSpeed
            // 
            resources.ApplyResources(this.labelSpeed, "labelSpeed");
            this.errorProviderRatio.SetError(this.labelSpeed, resources.GetString("labelSpeed.Error"));
            this.errorProviderRatio.SetIconAlignment(this.labelSpeed, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelSpeed.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.labelSpeed, ((int)(resources.GetObject("labelSpeed.IconPadding"))));
            this.labelSpeed.Name = "labelSpeed";
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.errorProviderRatio.SetError(this.buttonSave, resources.GetString("buttonSave.Error"));
            this.errorProviderRatio.SetIconAlignment(this.buttonSave, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonSave.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.buttonSave, ((int)(resources.GetObject("buttonSave.IconPadding"))));
            this.buttonSave.Image = global::Scales.Properties.Resources.save;
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonExit
            // 
            resources.ApplyResources(this.buttonExit, "buttonExit");
            this.errorProviderRatio.SetError(this.buttonExit, resources.GetString("buttonExit.Error"));
            this.errorProviderRatio.SetIconAlignment(this.buttonExit, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonExit.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.buttonExit, ((int)(resources.GetObject("buttonExit.IconPadding"))));
            this.buttonExit.Image = global::Scales.Properties.Resources.delete;
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // errorProviderRatio
            // 
            this.errorProviderRatio.ContainerControl = this;
            resources.ApplyResources(this.errorProviderRatio, "errorProviderRatio");
            // 
            // comboBoxVersion
            // 
            resources.ApplyResources(this.comboBoxVersion, "comboBoxVersion");
            this.comboBoxVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.errorProviderRatio.SetError(this.comboBoxVersion, resources.GetString("comboBoxVersion.Error"));
            this.comboBoxVersion.FormattingEnabled = true;
            this.errorProviderRatio.SetIconAlignment(this.comboBoxVersion, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxVersion.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.comboBoxVersion, ((int)(resources.GetObject("comboBoxVersion.IconPadding"))));
            this.comboBoxVersion.Items.AddRange(new object[] {
            resources.GetString("comboBoxVersion.Items"),
            resources.GetString("comboBoxVersion.Items1"),
            resources.GetString("comboBoxVersion.Items2"),
            resources.GetString("comboBoxVersion.Items3")});
            this.comboBoxVersion.Name = "comboBoxVersion";
            // 
            // checkBoxAutoRun
            // 
            resources.ApplyResources(this.checkBoxAutoRun, "checkBoxAutoRun");
            this.errorProviderRatio.SetError(this.checkBoxAutoRun, resources.GetString("checkBoxAutoRun.Error"));
            this.errorProviderRatio.SetIconAlignment(this.checkBoxAutoRun, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxAutoRun.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.checkBoxAutoRun, ((int)(resources.GetObject("checkBoxAutoRun.IconPadding"))));
            this.checkBoxAutoRun.Name = "checkBoxAutoRun";
            this.checkBoxAutoRun.UseVisualStyleBackColor = true;
            // 
            // checkBoxAutoHide
            // 
            resources.ApplyResources(this.checkBoxAutoHide, "checkBoxAutoHide");
            this.errorProviderRatio.SetError(this.checkBoxAutoHide, resources.GetString("checkBoxAutoHide.Error"));
            this.errorProviderRatio.SetIconAlignment(this.checkBoxAutoHide, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxAutoHide.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.checkBoxAutoHide, ((int)(resources.GetObject("checkBoxAutoHide.IconPadding"))));
            this.checkBoxAutoHide.Name = "checkBoxAutoHide";
            this.checkBoxAutoHide.UseVisualStyleBackColor = true;
            // 
            // checkBoxCloseAdd
            // 
            resources.ApplyResources(this.checkBoxCloseAdd, "checkBoxCloseAdd");
            this.errorProviderRatio.SetError(this.checkBoxCloseAdd, resources.GetString("checkBoxCloseAdd.Error"));
            this.errorProviderRatio.SetIconAlignment(this.checkBoxCloseAdd, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxCloseAdd.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.checkBoxCloseAdd, ((int)(resources.GetObject("checkBoxCloseAdd.IconPadding"))));
            this.checkBoxCloseAdd.Name = "checkBoxCloseAdd";
            this.checkBoxCloseAdd.UseVisualStyleBackColor = true;
            // 
            // checkBoxToClipboard
            // 
            resources.ApplyResources(this.checkBoxToClipboard, "checkBoxToClipboard");
            this.errorProviderRatio.SetError(this.checkBoxToClipboard, resources.GetString("checkBoxToClipboard.Error"));
            this.errorProviderRatio.SetIconAlignment(this.checkBoxToClipboard, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxToClipboard.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.checkBoxToClipboard, ((int)(resources.GetObject("checkBoxToClipboard.IconPadding"))));
            this.checkBoxToClipboard.Name = "checkBoxToClipboard";
            this.checkBoxToClipboard.UseVisualStyleBackColor = true;
            // 
            // checkBoxWiFiMode
            // 
            resources.ApplyResources(this.checkBoxWiFiMode, "checkBoxWiFiMode");
            this.errorProviderRatio.SetError(this.checkBoxWiFiMode, resources.GetString("checkBoxWiFiMode.Error"));
            this.errorProviderRatio.SetIconAlignment(this.checkBoxWiFiMode, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxWiFiMode.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.checkBoxWiFiMode, ((int)(resources.GetObject("checkBoxWiFiMode.IconPadding"))));
            this.checkBoxWiFiMode.Name = "checkBoxWiFiMode";
            this.checkBoxWiFiMode.UseVisualStyleBackColor = true;
            this.checkBoxWiFiMode.CheckedChanged += new System.EventHandler(this.checkBoxWiFiMode_CheckedChanged);
            // 
            // textBoxWiFiPort
            // 
            resources.ApplyResources(this.textBoxWiFiPort, "textBoxWiFiPort");
            this.errorProviderRatio.SetError(this.textBoxWiFiPort, resources.GetString("textBoxWiFiPort.Error"));
            this.errorProviderRatio.SetIconAlignment(this.textBoxWiFiPort, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxWiFiPort.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.textBoxWiFiPort, ((int)(resources.GetObject("textBoxWiFiPort.IconPadding"))));
            this.textBoxWiFiPort.Name = "textBoxWiFiPort";
            // 
            // labelTcpPort
            // 
            resources.ApplyResources(this.labelTcpPort, "labelTcpPort");
            this.errorProviderRatio.SetError(this.labelTcpPort, resources.GetString("labelTcpPort.Error"));
            this.errorProviderRatio.SetIconAlignment(this.labelTcpPort, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelTcpPort.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.labelTcpPort, ((int)(resources.GetObject("labelTcpPort.IconPadding"))));
            this.labelTcpPort.Name = "labelTcpPort";
            // 
            // textBoxAutoRunTimeout
            // 
            resources.ApplyResources(this.textBoxAutoRunTimeout, "textBoxAutoRunTimeout");
            this.errorProviderRatio.SetError(this.textBoxAutoRunTimeout, resources.GetString("textBoxAutoRunTimeout.Error"));
            this.errorProviderRatio.SetIconAlignment(this.textBoxAutoRunTimeout, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxAutoRunTimeout.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.textBoxAutoRunTimeout, ((int)(resources.GetObject("textBoxAutoRunTimeout.IconPadding"))));
            this.textBoxAutoRunTimeout.Name = "textBoxAutoRunTimeout";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.errorProviderRatio.SetError(this.label8, resources.GetString("label8.Error"));
            this.errorProviderRatio.SetIconAlignment(this.label8, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label8.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.label8, ((int)(resources.GetObject("label8.IconPadding"))));
            this.label8.Name = "label8";
            // 
            // textBoxAppId
            // 
            resources.ApplyResources(this.textBoxAppId, "textBoxAppId");
            this.errorProviderRatio.SetError(this.textBoxAppId, resources.GetString("textBoxAppId.Error"));
            this.errorProviderRatio.SetIconAlignment(this.textBoxAppId, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxAppId.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.textBoxAppId, ((int)(resources.GetObject("textBoxAppId.IconPadding"))));
            this.textBoxAppId.Name = "textBoxAppId";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.errorProviderRatio.SetError(this.label9, resources.GetString("label9.Error"));
            this.errorProviderRatio.SetIconAlignment(this.label9, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label9.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.label9, ((int)(resources.GetObject("label9.IconPadding"))));
            this.label9.Name = "label9";
            // 
            // labelTcpIp
            // 
            resources.ApplyResources(this.labelTcpIp, "labelTcpIp");
            this.errorProviderRatio.SetError(this.labelTcpIp, resources.GetString("labelTcpIp.Error"));
            this.errorProviderRatio.SetIconAlignment(this.labelTcpIp, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelTcpIp.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.labelTcpIp, ((int)(resources.GetObject("labelTcpIp.IconPadding"))));
            this.labelTcpIp.Name = "labelTcpIp";
            // 
            // textBoxIp
            // 
            resources.ApplyResources(this.textBoxIp, "textBoxIp");
            this.errorProviderRatio.SetError(this.textBoxIp, resources.GetString("textBoxIp.Error"));
            this.errorProviderRatio.SetIconAlignment(this.textBoxIp, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxIp.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.textBoxIp, ((int)(resources.GetObject("textBoxIp.IconPadding"))));
            this.textBoxIp.Name = "textBoxIp";
            // 
            // checkBoxPing
            // 
            resources.ApplyResources(this.checkBoxPing, "checkBoxPing");
            this.errorProviderRatio.SetError(this.checkBoxPing, resources.GetString("checkBoxPing.Error"));
            this.errorProviderRatio.SetIconAlignment(this.checkBoxPing, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxPing.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.checkBoxPing, ((int)(resources.GetObject("checkBoxPing.IconPadding"))));
            this.checkBoxPing.Name = "checkBoxPing";
            this.checkBoxPing.UseVisualStyleBackColor = true;
            // 
            // checkBoxEmulation
            // 
            resources.ApplyResources(this.checkBoxEmulation, "checkBoxEmulation");
            this.errorProviderRatio.SetError(this.checkBoxEmulation, resources.GetString("checkBoxEmulation.Error"));
            this.errorProviderRatio.SetIconAlignment(this.checkBoxEmulation, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxEmulation.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.checkBoxEmulation, ((int)(resources.GetObject("checkBoxEmulation.IconPadding"))));
            this.checkBoxEmulation.Name = "checkBoxEmulation";
            this.checkBoxEmulation.UseVisualStyleBackColor = true;
            this.checkBoxEmulation.CheckedChanged += new System.EventHandler(this.checkBoxEmulation_CheckedChanged);
            // 
            // checkBoxAdditField
            // 
            resources.ApplyResources(this.checkBoxAdditField, "checkBoxAdditField");
            this.errorProviderRatio.SetError(this.checkBoxAdditField, resources.GetString("checkBoxAdditField.Error"));
            this.errorProviderRatio.SetIconAlignment(this.checkBoxAdditField, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxAdditField.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.checkBoxAdditField, ((int)(resources.GetObject("checkBoxAdditField.IconPadding"))));
            this.checkBoxAdditField.Name = "checkBoxAdditField";
            this.checkBoxAdditField.UseVisualStyleBackColor = true;
            // 
            // checkBoxBlockProgramCopy
            // 
            resources.ApplyResources(this.checkBoxBlockProgramCopy, "checkBoxBlockProgramCopy");
            this.errorProviderRatio.SetError(this.checkBoxBlockProgramCopy, resources.GetString("checkBoxBlockProgramCopy.Error"));
            this.errorProviderRatio.SetIconAlignment(this.checkBoxBlockProgramCopy, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkBoxBlockProgramCopy.IconAlignment"))));
            this.errorProviderRatio.SetIconPadding(this.checkBoxBlockProgramCopy, ((int)(resources.GetObject("checkBoxBlockProgramCopy.IconPadding"))));
            this.checkBoxBlockProgramCopy.Name = "checkBoxBlockProgramCopy";
            this.checkBoxBlockProgramCopy.UseVisualStyleBackColor = true;
            // 
            // FormSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxBlockProgramCopy);
            this.Controls.Add(this.checkBoxAdditField);
            this.Controls.Add(this.checkBoxEmulation);
            this.Controls.Add(this.checkBoxPing);
            this.Controls.Add(this.checkBoxAutoHide);
            this.Controls.Add(this.textBoxIp);
            this.Controls.Add(this.labelTcpIp);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.textBoxAppId);
            this.Controls.Add(this.textBoxAutoRunTimeout);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.labelTcpPort);
            this.Controls.Add(this.textBoxWiFiPort);
            this.Controls.Add(this.checkBoxWiFiMode);
            this.Controls.Add(this.checkBoxToClipboard);
            this.Controls.Add(this.checkBoxCloseAdd);
            this.Controls.Add(this.checkBoxAutoRun);
            this.Controls.Add(this.comboBoxVersion);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.labelSpeed);
            this.Controls.Add(this.comboBoxSpeed);
            this.Controls.Add(this.comboBoxPort);
            this.Controls.Add(this.labelPort);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderRatio)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.ComboBox comboBoxPort;
        private System.Windows.Forms.ComboBox comboBoxSpeed;
        private System.Windows.Forms.Label labelSpeed;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.ErrorProvider errorProviderRatio;
        private System.Windows.Forms.ComboBox comboBoxVersion;
        private System.Windows.Forms.CheckBox checkBoxAutoHide;
        private System.Windows.Forms.CheckBox checkBoxAutoRun;
        private System.Windows.Forms.CheckBox checkBoxCloseAdd;
        private System.Windows.Forms.CheckBox checkBoxToClipboard;
        private System.Windows.Forms.Label labelTcpPort;
        private System.Windows.Forms.TextBox textBoxWiFiPort;
        private System.Windows.Forms.CheckBox checkBoxWiFiMode;
        private System.Windows.Forms.TextBox textBoxAutoRunTimeout;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxAppId;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelTcpIp;
        private System.Windows.Forms.TextBox textBoxIp;
        private System.Windows.Forms.CheckBox checkBoxPing;
        private System.Windows.Forms.CheckBox checkBoxEmulation;
        private System.Windows.Forms.CheckBox checkBoxAdditField;
        private System.Windows.Forms.CheckBox checkBoxBlockProgramCopy;

    }
}
