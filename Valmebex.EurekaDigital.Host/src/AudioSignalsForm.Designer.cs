using Valmebex.Correlators.Controls;

namespace Valmebex.EurekaDigital.Host
{
    partial class AudioSignalsForm
    {
        private LineGraphControl m_objRedChannelGraph;
        private LineGraphControl m_objBlueChannelGraph;
        private LineGraphControl m_objYellowChannelGraph;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblRedChannel;
        private System.Windows.Forms.Label lblBlueChannel;
        private System.Windows.Forms.Label lblYellowChannel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel pnlRedChannel;
        private System.Windows.Forms.Panel pnlBlueChannel;
        private System.Windows.Forms.Panel pnlYellowChannel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioSignalsForm));
            this.m_objRedChannelGraph = new LineGraphControl();
            this.lblRedChannel = new System.Windows.Forms.Label();
            this.lblBlueChannel = new System.Windows.Forms.Label();
            this.m_objBlueChannelGraph = new LineGraphControl();
            this.m_objYellowChannelGraph = new LineGraphControl();
            this.lblYellowChannel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlYellowChannel = new System.Windows.Forms.Panel();
            this.pnlBlueChannel = new System.Windows.Forms.Panel();
            this.pnlRedChannel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlYellowChannel.SuspendLayout();
            this.pnlBlueChannel.SuspendLayout();
            this.pnlRedChannel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_objRedChannelGraph
            // 
            this.m_objRedChannelGraph.AmplificationFactor = 0.85F;
            resources.ApplyResources(this.m_objRedChannelGraph, "m_objRedChannelGraph");
            this.m_objRedChannelGraph.BackColor = System.Drawing.Color.Black;
            this.m_objRedChannelGraph.BorderHeight = 0;
            this.m_objRedChannelGraph.BorderWidth = 0;
            this.m_objRedChannelGraph.Cursor = System.Windows.Forms.Cursors.Cross;
            this.m_objRedChannelGraph.CursorBarHeight = 10F;
            this.m_objRedChannelGraph.CursorColor = System.Drawing.Color.Red;
            this.m_objRedChannelGraph.CursorHandleFillColor = System.Drawing.Color.Yellow;
            this.m_objRedChannelGraph.CursorHandleOutlineColor = System.Drawing.Color.Goldenrod;
            this.m_objRedChannelGraph.CursorMode = LineGraphControl.CursorModeEnum.None;
            this.m_objRedChannelGraph.CursorMoveMode = LineGraphControl.CursorMoveModeEnum.Free;
            this.m_objRedChannelGraph.DataSeries1 = null;
            this.m_objRedChannelGraph.DataSeries2 = null;
            this.m_objRedChannelGraph.DataSeries2Color = System.Drawing.Color.Blue;
            this.m_objRedChannelGraph.DataSeries3 = null;
            this.m_objRedChannelGraph.DataSeries3Color = System.Drawing.Color.Green;
            this.m_objRedChannelGraph.DataSeries4 = null;
            this.m_objRedChannelGraph.DataSeries4Color = System.Drawing.Color.Yellow;
            this.m_objRedChannelGraph.DisplayMode = LineGraphControl.DisplayModeEnum.Line;
            this.m_objRedChannelGraph.DraggingColor = System.Drawing.Color.PeachPuff;
            this.m_objRedChannelGraph.DraggingOutlineColor = System.Drawing.Color.Goldenrod;
            this.m_objRedChannelGraph.DragMode = LineGraphControl.DragModeEnum.None;
            this.m_objRedChannelGraph.FillColor = System.Drawing.Color.Empty;
            this.m_objRedChannelGraph.ForeColor = System.Drawing.Color.Red;
            this.m_objRedChannelGraph.GridColor = System.Drawing.Color.Silver;
            this.m_objRedChannelGraph.HorizontalGridHeight = 35;
            this.m_objRedChannelGraph.HorizontalGridStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.m_objRedChannelGraph.IndicatorPosition = -1;
            this.m_objRedChannelGraph.MinSize = 80;
            this.m_objRedChannelGraph.Name = "m_objRedChannelGraph";
            this.m_objRedChannelGraph.OriginMode = LineGraphControl.OriginModeEnum.Centre;
            this.m_objRedChannelGraph.OutlineBorderColor = System.Drawing.Color.DarkGray;
            this.m_objRedChannelGraph.OutlineBorderWidth = 1;
            this.m_objRedChannelGraph.PointsPerBar = 5;
            this.m_objRedChannelGraph.Resizeable = true;
            this.m_objRedChannelGraph.ScaleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.m_objRedChannelGraph.ScaleLegend = "ms";
            this.m_objRedChannelGraph.ScaleSeries1 = null;
            this.m_objRedChannelGraph.ScaleSeries1Format = "###0";
            this.m_objRedChannelGraph.ScaleSeries1Multiplier = 1000F;
            this.m_objRedChannelGraph.ShowHorizontalGrid = true;
            this.m_objRedChannelGraph.ShowVerticalGrid = true;
            this.m_objRedChannelGraph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            this.m_objRedChannelGraph.Tag = "Audio";
            this.m_objRedChannelGraph.VerticalGridStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.m_objRedChannelGraph.VerticalGridWidth = 50F;
            this.m_objRedChannelGraph.ZoomCentreIndex = -1;
            this.m_objRedChannelGraph.ZoomFactor = 1F;
            // 
            // lblRedChannel
            // 
            resources.ApplyResources(this.lblRedChannel, "lblRedChannel");
            this.lblRedChannel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblRedChannel.MinimumSize = new System.Drawing.Size(97, 0);
            this.lblRedChannel.Name = "lblRedChannel";
            // 
            // lblBlueChannel
            // 
            resources.ApplyResources(this.lblBlueChannel, "lblBlueChannel");
            this.lblBlueChannel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblBlueChannel.MinimumSize = new System.Drawing.Size(106, 0);
            this.lblBlueChannel.Name = "lblBlueChannel";
            // 
            // m_objBlueChannelGraph
            // 
            this.m_objBlueChannelGraph.AmplificationFactor = 0.85F;
            resources.ApplyResources(this.m_objBlueChannelGraph, "m_objBlueChannelGraph");
            this.m_objBlueChannelGraph.BackColor = System.Drawing.Color.Black;
            this.m_objBlueChannelGraph.BorderHeight = 0;
            this.m_objBlueChannelGraph.BorderWidth = 0;
            this.m_objBlueChannelGraph.Cursor = System.Windows.Forms.Cursors.Cross;
            this.m_objBlueChannelGraph.CursorBarHeight = 10F;
            this.m_objBlueChannelGraph.CursorColor = System.Drawing.Color.Red;
            this.m_objBlueChannelGraph.CursorHandleFillColor = System.Drawing.Color.Yellow;
            this.m_objBlueChannelGraph.CursorHandleOutlineColor = System.Drawing.Color.Goldenrod;
            this.m_objBlueChannelGraph.CursorMode = LineGraphControl.CursorModeEnum.None;
            this.m_objBlueChannelGraph.CursorMoveMode = LineGraphControl.CursorMoveModeEnum.Free;
            this.m_objBlueChannelGraph.DataSeries1 = null;
            this.m_objBlueChannelGraph.DataSeries2 = null;
            this.m_objBlueChannelGraph.DataSeries2Color = System.Drawing.Color.Blue;
            this.m_objBlueChannelGraph.DataSeries3 = null;
            this.m_objBlueChannelGraph.DataSeries3Color = System.Drawing.Color.Green;
            this.m_objBlueChannelGraph.DataSeries4 = null;
            this.m_objBlueChannelGraph.DataSeries4Color = System.Drawing.Color.Yellow;
            this.m_objBlueChannelGraph.DisplayMode = LineGraphControl.DisplayModeEnum.Line;
            this.m_objBlueChannelGraph.DraggingColor = System.Drawing.Color.PeachPuff;
            this.m_objBlueChannelGraph.DraggingOutlineColor = System.Drawing.Color.Goldenrod;
            this.m_objBlueChannelGraph.DragMode = LineGraphControl.DragModeEnum.None;
            this.m_objBlueChannelGraph.FillColor = System.Drawing.Color.Empty;
            this.m_objBlueChannelGraph.ForeColor = System.Drawing.Color.DeepSkyBlue;
            this.m_objBlueChannelGraph.GridColor = System.Drawing.Color.Silver;
            this.m_objBlueChannelGraph.HorizontalGridHeight = 35;
            this.m_objBlueChannelGraph.HorizontalGridStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.m_objBlueChannelGraph.IndicatorPosition = -1;
            this.m_objBlueChannelGraph.MinSize = 80;
            this.m_objBlueChannelGraph.Name = "m_objBlueChannelGraph";
            this.m_objBlueChannelGraph.OriginMode = LineGraphControl.OriginModeEnum.Centre;
            this.m_objBlueChannelGraph.OutlineBorderColor = System.Drawing.Color.DarkGray;
            this.m_objBlueChannelGraph.OutlineBorderWidth = 1;
            this.m_objBlueChannelGraph.PointsPerBar = 5;
            this.m_objBlueChannelGraph.Resizeable = true;
            this.m_objBlueChannelGraph.ScaleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.m_objBlueChannelGraph.ScaleLegend = "ms";
            this.m_objBlueChannelGraph.ScaleSeries1 = null;
            this.m_objBlueChannelGraph.ScaleSeries1Format = "###0";
            this.m_objBlueChannelGraph.ScaleSeries1Multiplier = 1000F;
            this.m_objBlueChannelGraph.ShowHorizontalGrid = true;
            this.m_objBlueChannelGraph.ShowVerticalGrid = true;
            this.m_objBlueChannelGraph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            this.m_objBlueChannelGraph.Tag = "Audio";
            this.m_objBlueChannelGraph.VerticalGridStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.m_objBlueChannelGraph.VerticalGridWidth = 50F;
            this.m_objBlueChannelGraph.ZoomCentreIndex = -1;
            this.m_objBlueChannelGraph.ZoomFactor = 1F;
            // 
            // m_objYellowChannelGraph
            // 
            this.m_objYellowChannelGraph.AmplificationFactor = 0.85F;
            resources.ApplyResources(this.m_objYellowChannelGraph, "m_objYellowChannelGraph");
            this.m_objYellowChannelGraph.BackColor = System.Drawing.Color.Black;
            this.m_objYellowChannelGraph.BorderHeight = 0;
            this.m_objYellowChannelGraph.BorderWidth = 0;
            this.m_objYellowChannelGraph.Cursor = System.Windows.Forms.Cursors.Cross;
            this.m_objYellowChannelGraph.CursorBarHeight = 10F;
            this.m_objYellowChannelGraph.CursorColor = System.Drawing.Color.Red;
            this.m_objYellowChannelGraph.CursorHandleFillColor = System.Drawing.Color.Yellow;
            this.m_objYellowChannelGraph.CursorHandleOutlineColor = System.Drawing.Color.Goldenrod;
            this.m_objYellowChannelGraph.CursorMode = LineGraphControl.CursorModeEnum.None;
            this.m_objYellowChannelGraph.CursorMoveMode = LineGraphControl.CursorMoveModeEnum.Free;
            this.m_objYellowChannelGraph.DataSeries1 = null;
            this.m_objYellowChannelGraph.DataSeries2 = null;
            this.m_objYellowChannelGraph.DataSeries2Color = System.Drawing.Color.Blue;
            this.m_objYellowChannelGraph.DataSeries3 = null;
            this.m_objYellowChannelGraph.DataSeries3Color = System.Drawing.Color.Green;
            this.m_objYellowChannelGraph.DataSeries4 = null;
            this.m_objYellowChannelGraph.DataSeries4Color = System.Drawing.Color.Yellow;
            this.m_objYellowChannelGraph.DisplayMode = LineGraphControl.DisplayModeEnum.Line;
            this.m_objYellowChannelGraph.DraggingColor = System.Drawing.Color.PeachPuff;
            this.m_objYellowChannelGraph.DraggingOutlineColor = System.Drawing.Color.Goldenrod;
            this.m_objYellowChannelGraph.DragMode = LineGraphControl.DragModeEnum.None;
            this.m_objYellowChannelGraph.FillColor = System.Drawing.Color.Empty;
            this.m_objYellowChannelGraph.ForeColor = System.Drawing.Color.Gold;
            this.m_objYellowChannelGraph.GridColor = System.Drawing.Color.Silver;
            this.m_objYellowChannelGraph.HorizontalGridHeight = 35;
            this.m_objYellowChannelGraph.HorizontalGridStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.m_objYellowChannelGraph.IndicatorPosition = -1;
            this.m_objYellowChannelGraph.MinSize = 80;
            this.m_objYellowChannelGraph.Name = "m_objYellowChannelGraph";
            this.m_objYellowChannelGraph.OriginMode = LineGraphControl.OriginModeEnum.Centre;
            this.m_objYellowChannelGraph.OutlineBorderColor = System.Drawing.Color.DarkGray;
            this.m_objYellowChannelGraph.OutlineBorderWidth = 1;
            this.m_objYellowChannelGraph.PointsPerBar = 5;
            this.m_objYellowChannelGraph.Resizeable = true;
            this.m_objYellowChannelGraph.ScaleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.m_objYellowChannelGraph.ScaleLegend = "ms";
            this.m_objYellowChannelGraph.ScaleSeries1 = null;
            this.m_objYellowChannelGraph.ScaleSeries1Format = "###0";
            this.m_objYellowChannelGraph.ScaleSeries1Multiplier = 1000F;
            this.m_objYellowChannelGraph.ShowHorizontalGrid = true;
            this.m_objYellowChannelGraph.ShowVerticalGrid = true;
            this.m_objYellowChannelGraph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            this.m_objYellowChannelGraph.Tag = "Audio";
            this.m_objYellowChannelGraph.VerticalGridStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.m_objYellowChannelGraph.VerticalGridWidth = 25F;
            this.m_objYellowChannelGraph.ZoomCentreIndex = -1;
            this.m_objYellowChannelGraph.ZoomFactor = 1F;
            // 
            // lblYellowChannel
            // 
            resources.ApplyResources(this.lblYellowChannel, "lblYellowChannel");
            this.lblYellowChannel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblYellowChannel.MinimumSize = new System.Drawing.Size(106, 0);
            this.lblYellowChannel.Name = "lblYellowChannel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.pnlYellowChannel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.pnlBlueChannel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.pnlRedChannel, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // pnlYellowChannel
            // 
            this.pnlYellowChannel.Controls.Add(this.lblYellowChannel);
            this.pnlYellowChannel.Controls.Add(this.m_objYellowChannelGraph);
            resources.ApplyResources(this.pnlYellowChannel, "pnlYellowChannel");
            this.pnlYellowChannel.Name = "pnlYellowChannel";
            // 
            // pnlBlueChannel
            // 
            this.pnlBlueChannel.Controls.Add(this.lblBlueChannel);
            this.pnlBlueChannel.Controls.Add(this.m_objBlueChannelGraph);
            resources.ApplyResources(this.pnlBlueChannel, "pnlBlueChannel");
            this.pnlBlueChannel.Name = "pnlBlueChannel";
            // 
            // pnlRedChannel
            // 
            this.pnlRedChannel.Controls.Add(this.lblRedChannel);
            this.pnlRedChannel.Controls.Add(this.m_objRedChannelGraph);
            resources.ApplyResources(this.pnlRedChannel, "pnlRedChannel");
            this.pnlRedChannel.Name = "pnlRedChannel";
            // 
            // AudioSignalsForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(100, 280);
            this.Name = "AudioSignalsForm";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.pnlYellowChannel.ResumeLayout(false);
            this.pnlYellowChannel.PerformLayout();
            this.pnlBlueChannel.ResumeLayout(false);
            this.pnlBlueChannel.PerformLayout();
            this.pnlRedChannel.ResumeLayout(false);
            this.pnlRedChannel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
