using System;
using System.Drawing;
using System.Windows.Forms;

using Valmebex.Correlators.Entities;
using Valmebex.Correlators.Controls.Chart;


/// <summary>
/// Contains controls used in the Noise Correlator Form
/// </summary>

namespace Valmebex.Correlators.Controls
{
	/// <summary>
	/// Summary description for PipeSpan.
	/// </summary>
	public class PipeSpan : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Bitmap m_Bitmap;
		private int m_Hue;
		private int m_Saturation;
		private string m_LabelText;
		private bool m_LeftMost = true;

		public PipeSpan()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Takes effect on the next paint; the default is true.
		/// </summary>
		public void SetLeftMost(bool bLeftMost)
		{
			m_LeftMost = bLeftMost;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null)
					components.Dispose();

			base.Dispose( disposing );
		}


		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PipeSpan));
			this.SuspendLayout();
			this.DoubleBuffered = true;

			this.Name = "PipeSpan";
			resources.ApplyResources(this, "$this");

			this.ResumeLayout(false);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Builds the bitmap once before the first paint.
			DrawBitmap();
		}

		public Bitmap GetImage()
		{
			//create a paint event to draw with
			System.Windows.Forms.PaintEventArgs pea = new System.Windows.Forms.PaintEventArgs(Graphics.FromImage(new Bitmap(this.Width,this.Height)), new Rectangle());
			// OnPaint rebuilds m_Bitmap, so the clone returned reflects the current size,
			// selection and colours; the caller owns the clone.
			OnPaint(pea);
			return (Bitmap)m_Bitmap.Clone();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			DrawBitmap();
			// The bitmap is rebuilt at the control's full size on each paint, so this rectangle
			// fills the client area; the bottom anchoring only matters if the bitmap height ever
			// differs from the control height.
			Rectangle r = new Rectangle(0, this.Height - m_Bitmap.Height, this.Width, m_Bitmap.Height);
			e.Graphics.DrawImage(m_Bitmap, r);
		}

		private void DrawBitmap()
		{
			// A zero width or height is raised to 1 because a Bitmap needs a positive size. The
			// bitmap of the last paint is released first.
			if (m_Bitmap != null) m_Bitmap.Dispose();
			m_Bitmap = new Bitmap(this.Size.Width==0 ? 1 : this.Size.Width , this.Size.Height==0 ? 1 : this.Size.Height);
			if (m_Bitmap != null)
			{
				Graphics g = Graphics.FromImage(m_Bitmap);
				Pen pen;
				int hueAdjust = 0;

                PipeControl pc = this.Parent as PipeControl;

                this.ForeColor = Color.Black;
                // Selection is matched by reference against Tag, which holds the PipeSection;
                // emphasis applies only when the parent is a PipeControl. The font is set only when
                // it changes, as a new font repaints the span (under Mono, even an equal one).
                if (pc != null && (object)pc.PipeModel.GetSelection() == this.Tag)
				{
					// emphasize span
					hueAdjust = -20;
                    Font font = new System.Drawing.Font(this.Font, FontStyle.Bold);
                    if (!font.Equals(this.Font)) this.Font = font;
				}
                else
                {
                    Font font = new System.Drawing.Font(this.Font, FontStyle.Regular);
                    if (!font.Equals(this.Font)) this.Font = font;
                }

                // draw the top lines

                // draw 'HUD' style
				pen = new Pen(ChartColor.FromHLS(m_Hue, 80 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 19, this.Width - 1, 19);

				pen = new Pen(ChartColor.FromHLS(m_Hue, 100 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 18, this.Width - 1, 18);

				pen = new Pen(ChartColor.FromHLS(m_Hue, 120 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 17, this.Width - 1, 17);

				pen = new Pen(ChartColor.FromHLS(m_Hue, 140 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 16, this.Width - 1, 16);

				pen = new Pen(ChartColor.FromHLS(m_Hue, 150 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 15, this.Width - 1, 15);
				pen = new Pen(ChartColor.FromHLS(m_Hue, 160 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 14, this.Width - 1, 14);
				pen = new Pen(ChartColor.FromHLS(m_Hue, 170 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 13, this.Width - 1, 13);
				pen = new Pen(ChartColor.FromHLS(m_Hue, 180 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 12, this.Width - 1, 12);
				pen = new Pen(ChartColor.FromHLS(m_Hue, 190 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 11, this.Width - 1, 11);
				pen = new Pen(ChartColor.FromHLS(m_Hue, 200 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 10, this.Width - 1, 10);
				pen = new Pen(ChartColor.FromHLS(m_Hue, 210 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 9, this.Width - 1, 9);
				pen = new Pen(ChartColor.FromHLS(m_Hue, 220 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 8, this.Width - 1, 8);
				pen = new Pen(ChartColor.FromHLS(m_Hue, 230 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 7, this.Width - 1, 7);
				pen = new Pen(ChartColor.FromHLS(m_Hue, 240 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 6, this.Width - 1, 6);

				pen = new Pen(ChartColor.FromHLS(m_Hue, 230 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 5, this.Width - 1, 5);

				pen = new Pen(ChartColor.FromHLS(m_Hue, 220 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 4, this.Width - 1, 4);

				pen = new Pen(ChartColor.FromHLS(m_Hue, 200 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 3, this.Width - 1, 3);

				pen = new Pen(ChartColor.FromHLS(m_Hue, 180 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 2, this.Width - 1, 2);

				pen = new Pen(ChartColor.FromHLS(m_Hue, 160 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 1, this.Width - 1, 1);

				pen = new Pen(ChartColor.FromHLS(m_Hue, 140 + hueAdjust, m_Saturation));
				g.DrawLine(pen, 0, 0, this.Width - 1, 0);

				// draw the left edge
				pen = m_LeftMost ? new Pen(Color.Black) : new Pen(Color.DarkGray);
				g.DrawLine(pen, 0, 0, 0, this.Height - 1);

				// draw the right edge
				pen = new Pen(Color.Black);
				g.DrawLine(pen, this.Width - 1, 0, this.Width - 1, this.Height - 1);

				// now write the text
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				// The label is centred over the whole control area, not just the shaded band.
				RectangleF rect = new RectangleF(new PointF(0, 0), this.Bounds.Size);
				g.DrawString(this.LabelText, this.Font, new SolidBrush(this.ForeColor), rect, sf);
				g.Dispose();
			}
		}

		public string LabelText
		{
			get { return m_LabelText; }
			// Text is kept in step with the label, but drawing uses LabelText.
			set { m_LabelText = value; this.Text = m_LabelText; }
		}

		/// <summary>
		/// Hue and Saturation are passed straight to ChartColor.FromHLS and take effect on the next
		/// paint.
		/// </summary>
		public int Hue
		{
			get { return m_Hue; }
			set { m_Hue = value; }
		}

		public int Saturation
		{
			get { return m_Saturation; }
			set { m_Saturation = value; }
		}

		public PipeSection PipeSection
		{
			get { return this.Tag as PipeSection; }
			set { this.Tag = value; }
		}
	}
}
