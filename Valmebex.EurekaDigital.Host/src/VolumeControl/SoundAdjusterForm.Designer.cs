namespace Valmebex.EurekaDigital.Host.VolumeControl
{
    partial class SoundAdjusterForm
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
            this.tbVolume = new System.Windows.Forms.TrackBar();
            this.chkMute = new System.Windows.Forms.CheckBox();
            this.tbBalance = new System.Windows.Forms.TrackBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tbVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbBalance)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbVolume
            // 
            this.tbVolume.AutoSize = false;
            this.tbVolume.Location = new System.Drawing.Point(9, 26);
            this.tbVolume.Margin = new System.Windows.Forms.Padding(0);
            this.tbVolume.Maximum = 65535;
            this.tbVolume.Name = "tbVolume";
            this.tbVolume.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.tbVolume.Size = new System.Drawing.Size(45, 89);
            this.tbVolume.SmallChange = 6553;
            this.tbVolume.TabIndex = 1;
            this.tbVolume.TickFrequency = 13106;
            this.tbVolume.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.toolTip1.SetToolTip(this.tbVolume, "Volume");
            this.tbVolume.ValueChanged += new System.EventHandler(this.tbVolume_ValueChanged);
            // 
            // chkMute
            // 
            this.chkMute.AutoSize = true;
            this.chkMute.Location = new System.Drawing.Point(9, 108);
            this.chkMute.Name = "chkMute";
            this.chkMute.Size = new System.Drawing.Size(50, 17);
            this.chkMute.TabIndex = 2;
            this.chkMute.Text = "Mute";
            this.chkMute.UseVisualStyleBackColor = true;
            this.chkMute.CheckedChanged += new System.EventHandler(this.ckbMuteSound_CheckedChanged);
            // 
            // tbBalance
            // 
            this.tbBalance.AutoSize = false;
            this.tbBalance.LargeChange = 40;
            this.tbBalance.Location = new System.Drawing.Point(2, 0);
            this.tbBalance.Maximum = 320;
            this.tbBalance.Minimum = -320;
            this.tbBalance.Name = "tbBalance";
            this.tbBalance.Size = new System.Drawing.Size(55, 32);
            this.tbBalance.SmallChange = 10;
            this.tbBalance.TabIndex = 3;
            this.tbBalance.TickFrequency = 320;
            this.toolTip1.SetToolTip(this.tbBalance, "Balance");
            this.tbBalance.ValueChanged += new System.EventHandler(this.tbBalance_ValueChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.chkMute);
            this.panel1.Controls.Add(this.tbBalance);
            this.panel1.Controls.Add(this.tbVolume);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.MaximumSize = new System.Drawing.Size(65, 129);
            this.panel1.MinimumSize = new System.Drawing.Size(65, 129);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(65, 129);
            this.panel1.TabIndex = 4;
            // 
            // SoundAdjusterForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(71, 136);
            this.Controls.Add(this.panel1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(71, 136);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(71, 136);
            this.Name = "SoundAdjusterForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Volume";
            this.TopMost = true;
            this.Deactivate += new System.EventHandler(this.SoundAdjusterForm_Deactivate);
            this.Load += new System.EventHandler(this.SoundAdjusterForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tbVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbBalance)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TrackBar tbVolume;
        private System.Windows.Forms.CheckBox chkMute;
        private System.Windows.Forms.TrackBar tbBalance;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
