namespace Scales
{
    partial class FormAdd
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAdd));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonMeasure = new System.Windows.Forms.Button();
            this.groupBoxCode = new System.Windows.Forms.GroupBox();
            this.textBoxCode = new System.Windows.Forms.TextBox();
            this.groupBoxMeasures = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelSizes = new System.Windows.Forms.TableLayoutPanel();
            this.labelMeasureHeight = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelMeasureWidth = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.labelMeasureLength = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxVolume = new System.Windows.Forms.GroupBox();
            this.labelVolume = new System.Windows.Forms.Label();
            this.groupBoxWeight = new System.Windows.Forms.GroupBox();
            this.labelWeight = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.timerTick = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel.SuspendLayout();
            this.groupBoxCode.SuspendLayout();
            this.groupBoxMeasures.SuspendLayout();
            this.tableLayoutPanelSizes.SuspendLayout();
            this.groupBoxVolume.SuspendLayout();
            this.groupBoxWeight.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.buttonMeasure, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.groupBoxCode, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.groupBoxMeasures, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.groupBoxVolume, 2, 0);
            this.tableLayoutPanel.Controls.Add(this.groupBoxWeight, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.buttonCancel, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.buttonSave, 2, 2);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // buttonMeasure
            // 
            resources.ApplyResources(this.buttonMeasure, "buttonMeasure");
            this.buttonMeasure.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonMeasure.Image = global::Scales.Properties.Resources.Repeat;
            this.buttonMeasure.Name = "buttonMeasure";
            this.buttonMeasure.TabStop = false;
            this.buttonMeasure.UseVisualStyleBackColor = true;
            this.buttonMeasure.Click += new System.EventHandler(this.buttonMeasure_Click);
            // 
            // groupBoxCode
            // 
            resources.ApplyResources(this.groupBoxCode, "groupBoxCode");
            this.tableLayoutPanel.SetColumnSpan(this.groupBoxCode, 2);
            this.groupBoxCode.Controls.Add(this.textBoxCode);
            this.groupBoxCode.Name = "groupBoxCode";
            this.groupBoxCode.TabStop = false;
            // 
            // textBoxCode
            // 
            resources.ApplyResources(this.textBoxCode, "textBoxCode");
            this.textBoxCode.Name = "textBoxCode";
            this.textBoxCode.TextChanged += new System.EventHandler(this.textBoxCode_TextChanged);
            // 
            // groupBoxMeasures
            // 
            resources.ApplyResources(this.groupBoxMeasures, "groupBoxMeasures");
            this.tableLayoutPanel.SetColumnSpan(this.groupBoxMeasures, 2);
            this.groupBoxMeasures.Controls.Add(this.tableLayoutPanelSizes);
            this.groupBoxMeasures.Name = "groupBoxMeasures";
            this.groupBoxMeasures.TabStop = false;
            // 
            // tableLayoutPanelSizes
            // 
            resources.ApplyResources(this.tableLayoutPanelSizes, "tableLayoutPanelSizes");
            this.tableLayoutPanelSizes.Controls.Add(this.labelMeasureHeight, 1, 2);
            this.tableLayoutPanelSizes.Controls.Add(this.label5, 0, 2);
            this.tableLayoutPanelSizes.Controls.Add(this.labelMeasureWidth, 1, 1);
            this.tableLayoutPanelSizes.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanelSizes.Controls.Add(this.labelMeasureLength, 1, 0);
            this.tableLayoutPanelSizes.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanelSizes.Name = "tableLayoutPanelSizes";
            // 
            // labelMeasureHeight
            // 
            resources.ApplyResources(this.labelMeasureHeight, "labelMeasureHeight");
            this.labelMeasureHeight.Name = "labelMeasureHeight";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // labelMeasureWidth
            // 
            resources.ApplyResources(this.labelMeasureWidth, "labelMeasureWidth");
            this.labelMeasureWidth.Name = "labelMeasureWidth";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // labelMeasureLength
            // 
            resources.ApplyResources(this.labelMeasureLength, "labelMeasureLength");
            this.labelMeasureLength.Name = "labelMeasureLength";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBoxVolume
            // 
            resources.ApplyResources(this.groupBoxVolume, "groupBoxVolume");
            this.tableLayoutPanel.SetColumnSpan(this.groupBoxVolume, 2);
            this.groupBoxVolume.Controls.Add(this.labelVolume);
            this.groupBoxVolume.Name = "groupBoxVolume";
            this.groupBoxVolume.TabStop = false;
            // 
            // labelVolume
            // 
            resources.ApplyResources(this.labelVolume, "labelVolume");
            this.labelVolume.Name = "labelVolume";
            // 
            // groupBoxWeight
            // 
            resources.ApplyResources(this.groupBoxWeight, "groupBoxWeight");
            this.tableLayoutPanel.SetColumnSpan(this.groupBoxWeight, 2);
            this.groupBoxWeight.Controls.Add(this.labelWeight);
            this.groupBoxWeight.Name = "groupBoxWeight";
            this.groupBoxWeight.TabStop = false;
            // 
            // labelWeight
            // 
            resources.ApplyResources(this.labelWeight, "labelWeight");
            this.labelWeight.Name = "labelWeight";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonCancel.Image = global::Scales.Properties.Resources.delete;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabStop = false;
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.BackgroundImage = global::Scales.Properties.Resources.computer_key_F12_64x;
            this.tableLayoutPanel.SetColumnSpan(this.buttonSave, 2);
            this.buttonSave.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonSave.Image = global::Scales.Properties.Resources.tick;
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // timerTick
            // 
            this.timerTick.Enabled = true;
            this.timerTick.Tick += new System.EventHandler(this.timerTick_Tick);
            // 
            // FormAdd
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "FormAdd";
            this.Activated += new System.EventHandler(this.FormAdd_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAdd_FormClosing);
            this.Load += new System.EventHandler(this.FormAdd_Load);
            this.tableLayoutPanel.ResumeLayout(false);
            this.groupBoxCode.ResumeLayout(false);
            this.groupBoxCode.PerformLayout();
            this.groupBoxMeasures.ResumeLayout(false);
            this.tableLayoutPanelSizes.ResumeLayout(false);
            this.tableLayoutPanelSizes.PerformLayout();
            this.groupBoxVolume.ResumeLayout(false);
            this.groupBoxWeight.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.GroupBox groupBoxVolume;
        private System.Windows.Forms.GroupBox groupBoxWeight;
        private System.Windows.Forms.Label labelVolume;
        private System.Windows.Forms.Label labelWeight;
        private System.Windows.Forms.GroupBox groupBoxCode;
        private System.Windows.Forms.TextBox textBoxCode;
        private System.Windows.Forms.GroupBox groupBoxMeasures;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Timer timerTick;
        private System.Windows.Forms.Button buttonMeasure;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSizes;
        private System.Windows.Forms.Label labelMeasureHeight;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labelMeasureWidth;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelMeasureLength;
        private System.Windows.Forms.Label label1;
    }
}
