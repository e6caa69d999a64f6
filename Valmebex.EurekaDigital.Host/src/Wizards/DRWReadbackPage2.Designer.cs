namespace Valmebex.EurekaDigital.Host.Wizards
{
    partial class DRWReadbackPage2
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DRWReadbackPage2));
            this.progressBarLeft = new System.Windows.Forms.ProgressBar();
            this.label5 = new System.Windows.Forms.Label();
            this.progressBarRight = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.labelTranducerLeft = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelTransducerRight = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBarLeft
            // 
            this.progressBarLeft.AccessibleDescription = null;
            this.progressBarLeft.AccessibleName = null;
            resources.ApplyResources(this.progressBarLeft, "progressBarLeft");
            this.progressBarLeft.BackgroundImage = null;
            this.progressBarLeft.Font = null;
            this.progressBarLeft.Name = "progressBarLeft";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // progressBarRight
            // 
            this.progressBarRight.AccessibleDescription = null;
            this.progressBarRight.AccessibleName = null;
            resources.ApplyResources(this.progressBarRight, "progressBarRight");
            this.progressBarRight.BackgroundImage = null;
            this.progressBarRight.Font = null;
            this.progressBarRight.Name = "progressBarRight";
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
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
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
            // labelStatus
            // 
            this.labelStatus.AccessibleDescription = null;
            this.labelStatus.AccessibleName = null;
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Font = null;
            this.labelStatus.Name = "labelStatus";
            // 
            // DRWReadbackPage2
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelTransducerRight);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelTranducerLeft);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.progressBarRight);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.progressBarLeft);
            this.Font = null;
            this.Name = "DRWReadbackPage2";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBarLeft;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ProgressBar progressBarRight;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelTranducerLeft;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelTransducerRight;
        private System.Windows.Forms.Label labelStatus;
    }
}
