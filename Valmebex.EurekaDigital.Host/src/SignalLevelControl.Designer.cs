#region Imports

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Valmebex.BaseStationComms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;

#endregion

namespace Valmebex.EurekaDigital.Host
{
  partial class SignalLevelControl
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignalLevelControl));
      this.m_ilLoggerImages = new System.Windows.Forms.ImageList(this.components);
      this.m_RedTooltip = new System.Windows.Forms.ToolTip(this.components);
      this.m_BlueTooltip = new System.Windows.Forms.ToolTip(this.components);
      this.m_ilStatusIcons = new System.Windows.Forms.ImageList(this.components);
      this.m_ilSignalIcons = new System.Windows.Forms.ImageList(this.components);
      this.m_ilBatteryIcons = new System.Windows.Forms.ImageList(this.components);
      this.m_YellowTooltip = new System.Windows.Forms.ToolTip(this.components);
      this.m_YellowStatusPictureBox = new System.Windows.Forms.PictureBox();
      this.m_RedStatusPictureBox = new System.Windows.Forms.PictureBox();
      this.m_RedSignalPictureBox = new System.Windows.Forms.PictureBox();
      this.m_RedBatteryPictureBox = new System.Windows.Forms.PictureBox();
      this.m_BlueStatusPictureBox = new System.Windows.Forms.PictureBox();
      this.m_BlueSignalPictureBox = new System.Windows.Forms.PictureBox();
      this.m_BlueBatteryPictureBox = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.m_YellowStatusPictureBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_RedStatusPictureBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_RedSignalPictureBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_RedBatteryPictureBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_BlueStatusPictureBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_BlueSignalPictureBox)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_BlueBatteryPictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // m_ilLoggerImages
      // 
      this.m_ilLoggerImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ilLoggerImages.ImageStream")));
      this.m_ilLoggerImages.TransparentColor = System.Drawing.Color.Transparent;
      this.m_ilLoggerImages.Images.SetKeyName(0, "BlueLogger_Radio0");
      this.m_ilLoggerImages.Images.SetKeyName(1, "BlueLogger_Radio1");
      this.m_ilLoggerImages.Images.SetKeyName(2, "BlueLogger_Radio2");
      this.m_ilLoggerImages.Images.SetKeyName(3, "BlueLogger_Radio3");
      this.m_ilLoggerImages.Images.SetKeyName(4, "BlueLogger_RadioDetected");
      this.m_ilLoggerImages.Images.SetKeyName(5, "BlueLogger_RadioMissing");
      this.m_ilLoggerImages.Images.SetKeyName(6, "RedLogger_Radio0");
      this.m_ilLoggerImages.Images.SetKeyName(7, "RedLogger_Radio0");
      this.m_ilLoggerImages.Images.SetKeyName(8, "RedLogger_Radio2");
      this.m_ilLoggerImages.Images.SetKeyName(9, "RedLogger_Radio3");
      this.m_ilLoggerImages.Images.SetKeyName(10, "RedLogger_RadioDetected");
      this.m_ilLoggerImages.Images.SetKeyName(11, "RedLogger_RadioMissing");
      this.m_ilLoggerImages.Images.SetKeyName(12, "YellowLogger");
      // 
      // m_ilStatusIcons
      // 
      this.m_ilStatusIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ilStatusIcons.ImageStream")));
      this.m_ilStatusIcons.TransparentColor = System.Drawing.Color.Transparent;
      this.m_ilStatusIcons.Images.SetKeyName(0, "icon_transmitter_blue.png");
      this.m_ilStatusIcons.Images.SetKeyName(1, "icon_transmitter_blue_external.png");
      this.m_ilStatusIcons.Images.SetKeyName(2, "icon_transmitter_red.png");
      this.m_ilStatusIcons.Images.SetKeyName(3, "icon_transmitter_red_external.png");
      this.m_ilStatusIcons.Images.SetKeyName(4, "icon_transmitter_yellow.png");
      // 
      // m_ilSignalIcons
      // 
      this.m_ilSignalIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ilSignalIcons.ImageStream")));
      this.m_ilSignalIcons.TransparentColor = System.Drawing.Color.Transparent;
      this.m_ilSignalIcons.Images.SetKeyName(0, "icon_signal_strength_ZERO.png");
      this.m_ilSignalIcons.Images.SetKeyName(1, "icon_signal_strength_HI.png");
      this.m_ilSignalIcons.Images.SetKeyName(2, "icon_signal_strength_LO.png");
      this.m_ilSignalIcons.Images.SetKeyName(3, "icon_signal_strength_MID.png");
      this.m_ilSignalIcons.Images.SetKeyName(4, "icon_signal_strength_NONE.png");
      // 
      // m_ilBatteryIcons
      // 
      this.m_ilBatteryIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ilBatteryIcons.ImageStream")));
      this.m_ilBatteryIcons.TransparentColor = System.Drawing.Color.Transparent;
      this.m_ilBatteryIcons.Images.SetKeyName(0, "icon_signal_battery_ZERO.png");
      this.m_ilBatteryIcons.Images.SetKeyName(1, "icon_signal_battery_HI.png");
      this.m_ilBatteryIcons.Images.SetKeyName(2, "icon_signal_battery_LO.png");
      this.m_ilBatteryIcons.Images.SetKeyName(3, "icon_signal_battery_MED.png");
      // 
      // m_YellowStatusPictureBox
      // 
      this.m_YellowStatusPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_YellowStatusPictureBox.BackColor = System.Drawing.Color.Transparent;
      this.m_YellowStatusPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.m_YellowStatusPictureBox.Location = new System.Drawing.Point(130, 13);
      this.m_YellowStatusPictureBox.Name = "m_YellowStatusPictureBox";
      this.m_YellowStatusPictureBox.Size = new System.Drawing.Size(27, 21);
      this.m_YellowStatusPictureBox.TabIndex = 7;
      this.m_YellowStatusPictureBox.TabStop = false;
      // 
      // m_RedStatusPictureBox
      // 
      this.m_RedStatusPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_RedStatusPictureBox.BackColor = System.Drawing.Color.Transparent;
      this.m_RedStatusPictureBox.Location = new System.Drawing.Point(21, 13);
      this.m_RedStatusPictureBox.Name = "m_RedStatusPictureBox";
      this.m_RedStatusPictureBox.Size = new System.Drawing.Size(27, 21);
      this.m_RedStatusPictureBox.TabIndex = 0;
      this.m_RedStatusPictureBox.TabStop = false;
      // 
      // m_RedSignalPictureBox
      // 
      this.m_RedSignalPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_RedSignalPictureBox.BackColor = System.Drawing.Color.Transparent;
      this.m_RedSignalPictureBox.Location = new System.Drawing.Point(1, 1);
      this.m_RedSignalPictureBox.Name = "m_RedSignalPictureBox";
      this.m_RedSignalPictureBox.Size = new System.Drawing.Size(27, 35);
      this.m_RedSignalPictureBox.TabIndex = 3;
      this.m_RedSignalPictureBox.TabStop = false;
      // 
      // m_RedBatteryPictureBox
      // 
      this.m_RedBatteryPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_RedBatteryPictureBox.BackColor = System.Drawing.Color.Transparent;
      this.m_RedBatteryPictureBox.Location = new System.Drawing.Point(51, 6);
      this.m_RedBatteryPictureBox.Name = "m_RedBatteryPictureBox";
      this.m_RedBatteryPictureBox.Size = new System.Drawing.Size(10, 28);
      this.m_RedBatteryPictureBox.TabIndex = 4;
      this.m_RedBatteryPictureBox.TabStop = false;
      // 
      // m_BlueStatusPictureBox
      // 
      this.m_BlueStatusPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_BlueStatusPictureBox.BackColor = System.Drawing.Color.Transparent;
      this.m_BlueStatusPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.m_BlueStatusPictureBox.Location = new System.Drawing.Point(86, 13);
      this.m_BlueStatusPictureBox.Name = "m_BlueStatusPictureBox";
      this.m_BlueStatusPictureBox.Size = new System.Drawing.Size(27, 21);
      this.m_BlueStatusPictureBox.TabIndex = 1;
      this.m_BlueStatusPictureBox.TabStop = false;
      // 
      // m_BlueSignalPictureBox
      // 
      this.m_BlueSignalPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_BlueSignalPictureBox.BackColor = System.Drawing.Color.Transparent;
      this.m_BlueSignalPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.m_BlueSignalPictureBox.Location = new System.Drawing.Point(66, 1);
      this.m_BlueSignalPictureBox.Name = "m_BlueSignalPictureBox";
      this.m_BlueSignalPictureBox.Size = new System.Drawing.Size(27, 35);
      this.m_BlueSignalPictureBox.TabIndex = 5;
      this.m_BlueSignalPictureBox.TabStop = false;
      // 
      // m_BlueBatteryPictureBox
      // 
      this.m_BlueBatteryPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_BlueBatteryPictureBox.BackColor = System.Drawing.Color.Transparent;
      this.m_BlueBatteryPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.m_BlueBatteryPictureBox.Location = new System.Drawing.Point(116, 6);
      this.m_BlueBatteryPictureBox.Name = "m_BlueBatteryPictureBox";
      this.m_BlueBatteryPictureBox.Size = new System.Drawing.Size(9, 28);
      this.m_BlueBatteryPictureBox.TabIndex = 6;
      this.m_BlueBatteryPictureBox.TabStop = false;
      // 
      // SignalLevelControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.m_YellowStatusPictureBox);
      this.Controls.Add(this.m_RedStatusPictureBox);
      this.Controls.Add(this.m_RedSignalPictureBox);
      this.Controls.Add(this.m_RedBatteryPictureBox);
      this.Controls.Add(this.m_BlueStatusPictureBox);
      this.Controls.Add(this.m_BlueSignalPictureBox);
      this.Controls.Add(this.m_BlueBatteryPictureBox);
      this.MaximumSize = new System.Drawing.Size(157, 35);
      this.MinimumSize = new System.Drawing.Size(157, 35);
      this.Name = "SignalLevelControl";
      this.Size = new System.Drawing.Size(157, 35);
      ((System.ComponentModel.ISupportInitialize)(this.m_YellowStatusPictureBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_RedStatusPictureBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_RedSignalPictureBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_RedBatteryPictureBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_BlueStatusPictureBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_BlueSignalPictureBox)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_BlueBatteryPictureBox)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.ImageList m_ilLoggerImages;
    private System.Windows.Forms.PictureBox m_RedStatusPictureBox;
    private System.Windows.Forms.PictureBox m_BlueStatusPictureBox;
    private System.Windows.Forms.ToolTip m_RedTooltip;
    private System.Windows.Forms.ToolTip m_BlueTooltip;
    private System.Windows.Forms.PictureBox m_RedSignalPictureBox;
    private System.Windows.Forms.PictureBox m_RedBatteryPictureBox;
    private System.Windows.Forms.ImageList m_ilStatusIcons;
    private System.Windows.Forms.PictureBox m_BlueSignalPictureBox;
    private System.Windows.Forms.PictureBox m_BlueBatteryPictureBox;
    private System.Windows.Forms.ImageList m_ilSignalIcons;
    private System.Windows.Forms.ImageList m_ilBatteryIcons;
    private System.Windows.Forms.PictureBox m_YellowStatusPictureBox;
    private System.Windows.Forms.ToolTip m_YellowTooltip;
  }
}
