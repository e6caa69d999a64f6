namespace Valmebex.EurekaDigital.Host.Wizards
{
    partial class DRWProgrammePage2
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
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);

            this.timer1.Dispose();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DRWProgrammePage2));
            this.labelProgress = new System.Windows.Forms.Label();
            this.labelRecordingStatus = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelSeconds = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pbTime = new System.Windows.Forms.ProgressBar();
            this.labelStatus = new System.Windows.Forms.Label();
            this.fpTimerLayourPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.fpTimerLayourPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelProgress
            // 
            resources.ApplyResources(this.labelProgress, "labelProgress");
            this.labelProgress.Name = "labelProgress";
            // 
            // labelRecordingStatus
            // 
            resources.ApplyResources(this.labelRecordingStatus, "labelRecordingStatus");
            this.labelRecordingStatus.Name = "labelRecordingStatus";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelSeconds
            // 
            resources.ApplyResources(this.labelSeconds, "labelSeconds");
            this.labelSeconds.BackColor = System.Drawing.Color.Salmon;
            this.labelSeconds.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelSeconds.MinimumSize = new System.Drawing.Size(30, 0);
            this.labelSeconds.Name = "labelSeconds";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // pbTime
            // 
            resources.ApplyResources(this.pbTime, "pbTime");
            this.pbTime.ForeColor = System.Drawing.Color.OrangeRed;
            this.pbTime.Name = "pbTime";
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // fpTimerLayourPanel
            // 
            this.fpTimerLayourPanel.Controls.Add(this.labelRecordingStatus);
            this.fpTimerLayourPanel.Controls.Add(this.labelSeconds);
            this.fpTimerLayourPanel.Controls.Add(this.label2);
            resources.ApplyResources(this.fpTimerLayourPanel, "fpTimerLayourPanel");
            this.fpTimerLayourPanel.Name = "fpTimerLayourPanel";
            // 
            // DRWProgrammePage2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.fpTimerLayourPanel);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.pbTime);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.labelProgress);
            this.Name = "DRWProgrammePage2";
            this.fpTimerLayourPanel.ResumeLayout(false);
            this.fpTimerLayourPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label labelProgress;
        private System.Windows.Forms.Label labelRecordingStatus;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelSeconds;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ProgressBar pbTime;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.FlowLayoutPanel fpTimerLayourPanel;
    }
}
