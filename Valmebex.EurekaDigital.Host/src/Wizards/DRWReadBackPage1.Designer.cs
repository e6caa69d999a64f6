namespace Valmebex.EurekaDigital.Host.Wizards
{
    partial class DRWReadBackPage1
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DRWReadBackPage1));
            this.label1 = new System.Windows.Forms.Label();
            this.labelTranducerLeft = new System.Windows.Forms.Label();
            this.labelTransducerRight = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.groupBoxNoiseFloorTransmitter = new System.Windows.Forms.GroupBox();
            this.valmebexComboBox1 = new ValmebexComboBox();
            this.groupBoxNoiseFloorTransmitter.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // labelTranducerLeft
            // 
            this.labelTranducerLeft.AccessibleDescription = null;
            this.labelTranducerLeft.AccessibleName = null;
            resources.ApplyResources(this.labelTranducerLeft, "labelTranducerLeft");
            this.labelTranducerLeft.BackColor = System.Drawing.Color.Red;
            this.labelTranducerLeft.Font = null;
            this.labelTranducerLeft.Name = "labelTranducerLeft";
            // 
            // labelTransducerRight
            // 
            this.labelTransducerRight.AccessibleDescription = null;
            this.labelTransducerRight.AccessibleName = null;
            resources.ApplyResources(this.labelTransducerRight, "labelTransducerRight");
            this.labelTransducerRight.BackColor = System.Drawing.Color.Blue;
            this.labelTransducerRight.Font = null;
            this.labelTransducerRight.Name = "labelTransducerRight";
            // 
            // labelTitle
            // 
            this.labelTitle.AccessibleDescription = null;
            this.labelTitle.AccessibleName = null;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // labelStatus
            // 
            this.labelStatus.AccessibleDescription = null;
            this.labelStatus.AccessibleName = null;
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Font = null;
            this.labelStatus.Name = "labelStatus";
            // 
            // groupBoxNoiseFloorTransmitter
            // 
            this.groupBoxNoiseFloorTransmitter.AccessibleDescription = null;
            this.groupBoxNoiseFloorTransmitter.AccessibleName = null;
            resources.ApplyResources(this.groupBoxNoiseFloorTransmitter, "groupBoxNoiseFloorTransmitter");
            this.groupBoxNoiseFloorTransmitter.BackgroundImage = null;
            this.groupBoxNoiseFloorTransmitter.Controls.Add(this.valmebexComboBox1);
            this.groupBoxNoiseFloorTransmitter.Font = null;
            this.groupBoxNoiseFloorTransmitter.Name = "groupBoxNoiseFloorTransmitter";
            this.groupBoxNoiseFloorTransmitter.TabStop = false;
            // 
            // valmebexComboBox1
            // 
            this.valmebexComboBox1.AccessibleDescription = null;
            this.valmebexComboBox1.AccessibleName = null;
            resources.ApplyResources(this.valmebexComboBox1, "valmebexComboBox1");
            this.valmebexComboBox1.BackgroundImage = null;
            this.valmebexComboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.valmebexComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.valmebexComboBox1.Font = null;
            this.valmebexComboBox1.FormattingEnabled = true;
            this.valmebexComboBox1.IsColour = true;
            this.valmebexComboBox1.Items.AddRange(new object[] {
            resources.GetObject("valmebexComboBox1.Items"),
            resources.GetObject("valmebexComboBox1.Items1"),
            resources.GetObject("valmebexComboBox1.Items2"),
            resources.GetObject("valmebexComboBox1.Items3"),
            resources.GetObject("valmebexComboBox1.Items4"),
            resources.GetObject("valmebexComboBox1.Items5"),
            resources.GetObject("valmebexComboBox1.Items6"),
            resources.GetObject("valmebexComboBox1.Items7"),
            resources.GetObject("valmebexComboBox1.Items8"),
            resources.GetObject("valmebexComboBox1.Items9"),
            resources.GetObject("valmebexComboBox1.Items10"),
            resources.GetObject("valmebexComboBox1.Items11"),
            resources.GetObject("valmebexComboBox1.Items12"),
            resources.GetObject("valmebexComboBox1.Items13")});
            this.valmebexComboBox1.Name = "valmebexComboBox1";
            // 
            // DRWReadBackPage1
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBoxNoiseFloorTransmitter);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelTransducerRight);
            this.Controls.Add(this.labelTranducerLeft);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.Name = "DRWReadBackPage1";
            this.groupBoxNoiseFloorTransmitter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelTranducerLeft;
        private System.Windows.Forms.Label labelTransducerRight;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.GroupBox groupBoxNoiseFloorTransmitter;
        private ValmebexComboBox valmebexComboBox1;
    }
}
