namespace Valmebex.EurekaDigital.Host.Wizards {
    partial class DRWProgrammePage1 {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DRWProgrammePage1));
            this.label1 = new System.Windows.Forms.Label();
            this.labelTranducerLeft = new System.Windows.Forms.Label();
            this.labelTransducerRight = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDownRecordingStartAfterMins = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDownRecordingLength = new System.Windows.Forms.NumericUpDown();
            this.labelRecordLength = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRecordingStartAfterMins)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRecordingLength)).BeginInit();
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
            this.labelTranducerLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelTranducerLeft.Font = null;
            this.labelTranducerLeft.Name = "labelTranducerLeft";
            // 
            // labelTransducerRight
            // 
            this.labelTransducerRight.AccessibleDescription = null;
            this.labelTransducerRight.AccessibleName = null;
            resources.ApplyResources(this.labelTransducerRight, "labelTransducerRight");
            this.labelTransducerRight.BackColor = System.Drawing.Color.RoyalBlue;
            this.labelTransducerRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelTransducerRight.Font = null;
            this.labelTransducerRight.Name = "labelTransducerRight";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // numericUpDownRecordingStartAfterMins
            // 
            this.numericUpDownRecordingStartAfterMins.AccessibleDescription = null;
            this.numericUpDownRecordingStartAfterMins.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownRecordingStartAfterMins, "numericUpDownRecordingStartAfterMins");
            this.numericUpDownRecordingStartAfterMins.Font = null;
            this.numericUpDownRecordingStartAfterMins.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownRecordingStartAfterMins.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericUpDownRecordingStartAfterMins.Name = "numericUpDownRecordingStartAfterMins";
            this.numericUpDownRecordingStartAfterMins.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // numericUpDownRecordingLength
            // 
            this.numericUpDownRecordingLength.AccessibleDescription = null;
            this.numericUpDownRecordingLength.AccessibleName = null;
            resources.ApplyResources(this.numericUpDownRecordingLength, "numericUpDownRecordingLength");
            this.numericUpDownRecordingLength.Font = null;
            this.numericUpDownRecordingLength.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericUpDownRecordingLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownRecordingLength.Name = "numericUpDownRecordingLength";
            this.numericUpDownRecordingLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // labelRecordLength
            // 
            this.labelRecordLength.AccessibleDescription = null;
            this.labelRecordLength.AccessibleName = null;
            resources.ApplyResources(this.labelRecordLength, "labelRecordLength");
            this.labelRecordLength.Font = null;
            this.labelRecordLength.Name = "labelRecordLength";
            // 
            // labelTitle
            // 
            this.labelTitle.AccessibleDescription = null;
            this.labelTitle.AccessibleName = null;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // labelStatus
            // 
            this.labelStatus.AccessibleDescription = null;
            this.labelStatus.AccessibleName = null;
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Font = null;
            this.labelStatus.Name = "labelStatus";
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Font = null;
            this.label6.Name = "label6";
            // 
            // DRWProgrammePage1
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.label6);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelRecordLength);
            this.Controls.Add(this.numericUpDownRecordingLength);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.numericUpDownRecordingStartAfterMins);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelTransducerRight);
            this.Controls.Add(this.labelTranducerLeft);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.Name = "DRWProgrammePage1";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRecordingStartAfterMins)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRecordingLength)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelTranducerLeft;
        private System.Windows.Forms.Label labelTransducerRight;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDownRecordingStartAfterMins;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDownRecordingLength;
        private System.Windows.Forms.Label labelRecordLength;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label label6;
    }
}
