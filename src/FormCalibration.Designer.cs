namespace Scales
{
	partial class FormCalibration
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCalibration));
			this.serialPort = new System.IO.Ports.SerialPort(this.components);
			this.buttonSettings = new System.Windows.Forms.Button();
			this.buttonWeight = new System.Windows.Forms.Button();
			this.buttonSonars = new System.Windows.Forms.Button();
			this.groupBoxWeight = new System.Windows.Forms.GroupBox();
			this.buttonCancel1 = new System.Windows.Forms.Button();
			this.buttonSetWeight = new System.Windows.Forms.Button();
			this.textBoxWeight = new System.Windows.Forms.TextBox();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxSonars = new System.Windows.Forms.GroupBox();
			this.textBoxSonar3 = new System.Windows.Forms.TextBox();
			this.textBoxSonar1 = new System.Windows.Forms.TextBox();
			this.buttonSetSonars = new System.Windows.Forms.Button();
			this.textBoxSonar2 = new System.Windows.Forms.TextBox();
			this.textBoxLog = new System.Windows.Forms.TextBox();
			this.buttonMain = new System.Windows.Forms.Button();
			this.buttonCancel2 = new System.Windows.Forms.Button();
			this.groupBoxWeight.SuspendLayout();
			this.groupBoxSonars.SuspendLayout();
			this.SuspendLayout();
			// 
			// serialPort
			// 
			this.serialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.serialPort_DataReceived);
			// 
			// buttonSettings
			// 
			resources.ApplyResources(this.buttonSettings, "buttonSettings");
			this.buttonSettings.Name = "buttonSettings";
			this.buttonSettings.UseVisualStyleBackColor = true;
			this.buttonSettings.Click += new System.EventHandler(this.buttonSettings_Click);
			// 
			// buttonWeight
			// 
			resources.ApplyResources(this.buttonWeight, "buttonWeight");
			this.buttonWeight.Name = "buttonWeight";
			this.buttonWeight.UseVisualStyleBackColor = true;
			this.buttonWeight.Click += new System.EventHandler(this.buttonWeight_Click);
			// 
			// buttonSonars
			// 
			resources.ApplyResources(this.buttonSonars, "buttonSonars");
			this.buttonSonars.Name = "buttonSonars";
			this.buttonSonars.UseVisualStyleBackColor = true;
			this.buttonSonars.Click += new System.EventHandler(this.buttonSonars_Click);
			// 
			// groupBoxWeight
			// 
			this.groupBoxWeight.Controls.Add(this.buttonCancel1);
			this.groupBoxWeight.Controls.Add(this.buttonSetWeight);
			this.groupBoxWeight.Controls.Add(this.textBoxWeight);
			resources.ApplyResources(this.groupBoxWeight, "groupBoxWeight");
			this.groupBoxWeight.Name = "groupBoxWeight";
			this.groupBoxWeight.TabStop = false;
			// 
			// buttonCancel1
			// 
			this.buttonCancel1.Image = global::Scales.Properties.Resources.no;
			resources.ApplyResources(this.buttonCancel1, "buttonCancel1");
			this.buttonCancel1.Name = "buttonCancel1";
			this.buttonCancel1.UseVisualStyleBackColor = true;
			this.buttonCancel1.Click += new System.EventHandler(this.buttonCancel1_Click);
			// 
			// buttonSetWeight
			// 
			resources.ApplyResources(this.buttonSetWeight, "buttonSetWeight");
			this.buttonSetWeight.Name = "buttonSetWeight";
			this.buttonSetWeight.UseVisualStyleBackColor = true;
			this.buttonSetWeight.Click += new System.EventHandler(this.buttonSetWeight_Click);
			// 
			// textBoxWeight
			// 
			resources.ApplyResources(this.textBoxWeight, "textBoxWeight");
			this.textBoxWeight.Name = "textBoxWeight";
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// groupBoxSonars
			// 
			resources.ApplyResources(this.groupBoxSonars, "groupBoxSonars");
			this.groupBoxSonars.Controls.Add(this.buttonCancel2);
			this.groupBoxSonars.Controls.Add(this.textBoxSonar3);
			this.groupBoxSonars.Controls.Add(this.textBoxSonar1);
			this.groupBoxSonars.Controls.Add(this.buttonSetSonars);
			this.groupBoxSonars.Controls.Add(this.textBoxSonar2);
			this.groupBoxSonars.Name = "groupBoxSonars";
			this.groupBoxSonars.TabStop = false;
			// 
			// textBoxSonar3
			// 
			resources.ApplyResources(this.textBoxSonar3, "textBoxSonar3");
			this.textBoxSonar3.Name = "textBoxSonar3";
			// 
			// textBoxSonar1
			// 
			resources.ApplyResources(this.textBoxSonar1, "textBoxSonar1");
			this.textBoxSonar1.Name = "textBoxSonar1";
			// 
			// buttonSetSonars
			// 
			resources.ApplyResources(this.buttonSetSonars, "buttonSetSonars");
			this.buttonSetSonars.Name = "buttonSetSonars";
			this.buttonSetSonars.UseVisualStyleBackColor = true;
			this.buttonSetSonars.Click += new System.EventHandler(this.buttonSetSonars_Click);
			// 
			// textBoxSonar2
			// 
			resources.ApplyResources(this.textBoxSonar2, "textBoxSonar2");
			this.textBoxSonar2.Name = "textBoxSonar2";
			// 
			// textBoxLog
			// 
			resources.ApplyResources(this.textBoxLog, "textBoxLog");
			this.textBoxLog.Name = "textBoxLog";
			// 
			// buttonMain
			// 
			resources.ApplyResources(this.buttonMain, "buttonMain");
			this.buttonMain.Name = "buttonMain";
			this.buttonMain.UseVisualStyleBackColor = true;
			this.buttonMain.Click += new System.EventHandler(this.buttonMain_Click);
			// 
			// buttonCancel2
			// 
			this.buttonCancel2.Image = global::Scales.Properties.Resources.no;
			resources.ApplyResources(this.buttonCancel2, "buttonCancel2");
			this.buttonCancel2.Name = "buttonCancel2";
			this.buttonCancel2.UseVisualStyleBackColor = true;
			this.buttonCancel2.Click += new System.EventHandler(this.buttonCancel2_Click);
			// 
			// FormCalibration
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonMain);
			this.Controls.Add(this.textBoxLog);
			this.Controls.Add(this.groupBoxSonars);
			this.Controls.Add(this.groupBoxWeight);
			this.Controls.Add(this.buttonSonars);
			this.Controls.Add(this.buttonWeight);
			this.Controls.Add(this.buttonSettings);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormCalibration";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCalibration_FormClosing);
			this.Load += new System.EventHandler(this.FormCalibration_Load);
			this.groupBoxWeight.ResumeLayout(false);
			this.groupBoxWeight.PerformLayout();
			this.groupBoxSonars.ResumeLayout(false);
			this.groupBoxSonars.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private System.Windows.Forms.Button buttonCancel2;
		private System.Windows.Forms.TextBox textBoxSonar1;
		private System.Windows.Forms.Button buttonCancel1;
		private System.Windows.Forms.Button buttonCancel;
		
		private System.Windows.Forms.Button buttonMain;
		private System.Windows.Forms.Button buttonSetSonars;
		private System.Windows.Forms.TextBox textBoxSonar3;
		private System.Windows.Forms.TextBox textBoxSonar2;
		private System.Windows.Forms.Button buttonSetWeight;
		private System.Windows.Forms.TextBox textBoxWeight;
		private System.Windows.Forms.TextBox textBoxLog;
		private System.Windows.Forms.Button buttonWeight;
		private System.Windows.Forms.Button buttonSonars;
		private System.Windows.Forms.Button buttonSettings;
		private System.Windows.Forms.GroupBox groupBoxWeight;
		private System.Windows.Forms.GroupBox groupBoxSonars;
		private System.IO.Ports.SerialPort serialPort;
    }
}
