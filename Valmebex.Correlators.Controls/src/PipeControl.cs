/*
 * Draws a horizontal pipe between two transducer icons as a Windows Forms control, with one child
 * PipeSpan per pipe section and an optional cursor that shows distances to each sensor. The
 * PipeModel setter and OnPipeModelChanged reset the distance range and rebuild the span controls
 * and tooltips. Painting goes from OnPaint to Draw, which calls CalculateDistances to map model
 * distances to pixels and to size the spans, renders the pipe and labels into m_Bitmap, copies
 * that into m_CursorBitmap with the cursor overlay, and draws the result to the target. All layout
 * uses m_Width rather than Width, which lets GetImage render at another width.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Valmebex.Correlators.Entities;
using Valmebex.Common;
using Valmebex.Correlators.Controls.Chart;
using System.Globalization;
using System.Drawing.Drawing2D;

namespace Valmebex.Correlators.Controls
{
	public class PipeControl : System.Windows.Forms.UserControl
	{	
		/// <summary>
		/// Supplies the level images drawn beside the location labels when Draw is asked to show dB
		/// values.
		/// </summary>
		private VolumeLegend m_VolumeLegend;
		/// <summary>
		/// Base image from the last Draw (background, pipe and labels, no cursor); a new bitmap is
		/// made on every call.
		/// </summary>
		private Bitmap m_Bitmap;
		/// <summary>
		/// Copy of m_Bitmap with the cursor overlay; Draw copies this one to the target, and
		/// GetImage reads its height.
		/// </summary>
		private Bitmap m_CursorBitmap;
		private string m_LocationLeft;
		private string m_LocationRight;
		private PipeSpan[] m_PipeSpans;
		/// <summary>
		/// Model length, used as the distance between the two sensors; set by CalculateDistances.
		/// </summary>
		private float m_SensorDistance;
		/// <summary>
		/// Span of the correlation range (max minus min) in model units, which is mapped onto
		/// m_CorrelationPixels.
		/// </summary>
		private double m_CorrelationDistance;
		private int m_CorrelationPixels;
		private float m_SensorPixelDistance;
		/// <summary>
		/// Pixels kept free on each side; the pipe runs from m_LeftMargin to m_Width minus
		/// m_RightMargin.
		/// </summary>
		private int m_LeftMargin = 200;
		private int m_RightMargin = 200;
		private double m_MinCorrelationDistanceFunction;
		private double m_MaxCorrelationDistanceFunction;
		/// <summary>
		/// The display range is drawn by DrawCursor as a highlighted band, and only when it is
		/// clearly narrower than the correlation range.
		/// </summary>
		private double m_MinDisplayDistanceFunction;
		private double m_MaxDisplayDistanceFunction;
		private double m_LeftZoom;
		private double m_RightZoom;
		/// <summary>
		/// When true, Draw shifts the reference points for the icons and skips the cursor overlay;
		/// Initialise resets it to false.
		/// </summary>
		private bool m_ShowDistance;
		private System.Windows.Forms.ImageList imageList;
		private IContainer components;
		private Valmebex.Correlators.Entities.PipeModel m_objPipeModel;
		private bool m_CursorVisible;
		/// <summary>
		/// Cursor distance from the left sensor in model units; a value of exactly 0 makes
		/// DrawCursor draw nothing.
		/// </summary>
		private float m_CursorPosition;
		private int m_LeftSensorPixelLocation;
		private int m_RightSensorPixelLocation;
		private ToolTip toolTipLeft;
		private ToolTip toolTipRight;
		private System.Windows.Forms.PictureBox pictureBoxLeft;
		private System.Windows.Forms.PictureBox pictureBoxRight;
		/// <summary>
		/// Width that every layout and drawing step uses; OnResize keeps it equal to Width, and
		/// GetImage changes it only for the export.
		/// </summary>
		int m_Width;

		/// <summary>
		/// Static, so it sets the culture on the shared Language class rather than on one control.
		/// </summary>
		public static void SetCulture(CultureInfo cultureInfo)
		{
			Language.Culture = cultureInfo;
		}

		public Valmebex.Correlators.Entities.PipeModel PipeModel
        {
			get
            {
				return this.m_objPipeModel;
			}
			// A null model is stored without any other work; a non-null one first gets its
			// distance range, then its spans, then its tooltips, which read both transducers.
			set
            {
				this.m_objPipeModel = value;
				if (this.m_objPipeModel != null)
                {
					this.Initialise();
					this.CreatePipeSpans();
					this.InitialiseTooltips();
				}
			}
		}
		public double MinCorrelationDistance
        {
			get
            {
				return this.m_MinCorrelationDistanceFunction;
			}
			set
            {
				this.m_MinCorrelationDistanceFunction = value;
			}
		}
		public double MaxCorrelationDistance
        {
			get
            {
				return this.m_MaxCorrelationDistanceFunction;
			}
			set
            {
				this.m_MaxCorrelationDistanceFunction = value;
			}
		}
		public double MinDisplayDistance
        {
			get
            {
				return this.m_MinDisplayDistanceFunction;
			}
			set
            {
				this.m_MinDisplayDistanceFunction = value;
			}
		}
		public double MaxDisplayDistance
        {
			get
            {
				return this.m_MaxDisplayDistanceFunction;
			}
			set
            {
				this.m_MaxDisplayDistanceFunction = value;
			}
		}
		/// <summary>
		/// Refresh is overridden, so changing visibility also rebuilds every span control.
		/// </summary>
		public void SetCursorVisibility(bool bVisible)
        {
			this.m_CursorVisible = bVisible;
			this.Refresh();
		}
		public int LeftMargin
        {
			get
            {
				return this.m_LeftMargin;
			}
			set
            {
				this.m_LeftMargin = value;
			}
		}
		public int RightMargin
        {
			get
            {
				return this.m_RightMargin;
			}
			set
            {
				this.m_RightMargin = value;
			}
		}
		public string LocationLeft
        {
			get
            {
				return this.m_LocationLeft;
			}
			set
            {
				this.m_LocationLeft = value;
			}
		}
		public string LocationRight
        {
			get
            {
				return this.m_LocationRight;
			}
			set
            {
				this.m_LocationRight = value;
			}
		}
		public float CursorPosition
        {
			get
            {
				return this.m_CursorPosition;
			}
			// Only stores the value; nothing is redrawn until the next paint.
			set
            {
				this.m_CursorPosition = value;
			}
		}

		public PipeControl()
        {

			this.InitializeComponent();
			this.m_VolumeLegend = new VolumeLegend();
		}
		protected override void Dispose(bool disposing)
        {
			if (disposing && this.components != null)
            {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PipeControl));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.toolTipLeft = new System.Windows.Forms.ToolTip(this.components);
			this.toolTipRight = new System.Windows.Forms.ToolTip(this.components);
			this.pictureBoxLeft = new System.Windows.Forms.PictureBox();
			this.pictureBoxRight = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLeft)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxRight)).BeginInit();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "Red");
			this.imageList.Images.SetKeyName(1, "Blue");
			this.imageList.Images.SetKeyName(2, "Yellow");
			// 
			// pictureBoxLeft
			// 
			resources.ApplyResources(this.pictureBoxLeft, "pictureBoxLeft");
			this.pictureBoxLeft.Name = "pictureBoxLeft";
			this.pictureBoxLeft.TabStop = false;
			this.pictureBoxLeft.Click += new System.EventHandler(this.pictureBoxLeft_Click);
			// 
			// pictureBoxRight
			// 
			resources.ApplyResources(this.pictureBoxRight, "pictureBoxRight");
			this.pictureBoxRight.Name = "pictureBoxRight";
			this.pictureBoxRight.TabStop = false;
			this.pictureBoxRight.Click += new System.EventHandler(this.pictureBoxRight_Click);
			// 
			// PipeControl
			// 
			this.Controls.Add(this.pictureBoxRight);
			this.Controls.Add(this.pictureBoxLeft);
			this.DoubleBuffered = true;
			this.Name = "PipeControl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxLeft)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxRight)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		/// <summary>
		/// Initialise runs first for every change type, so the distance range is recomputed and the
		/// cursor is reset to 0 (hidden) on any model change.
		/// </summary>
		public void OnPipeModelChanged(Valmebex.Correlators.Entities.PipeModel pipeModel, Valmebex.Correlators.Entities.PipeModel.ePipeChange pipeChange)
        {
			this.SuspendLayout();
			this.Initialise();
			if (pipeChange == Valmebex.Correlators.Entities.PipeModel.ePipeChange.NumPipes)
            {
				// Refresh calls CreatePipeSpans again before it repaints.
				this.CreatePipeSpans();
				this.Refresh();
			}
			else if (pipeChange == Valmebex.Correlators.Entities.PipeModel.ePipeChange.Selection)
            {
				Valmebex.Correlators.Entities.PipeSection pipeSection = this.m_objPipeModel.GetSelection();
				int num = this.PipeModel.PipeSections.Count;
				for (int i = 0; i < num; i++)
                {
					// Every span is invalidated, since the previous selection is not known here,
					// so a selection change does not rebuild every span.
					if (this.m_PipeSpans != null)
                    {
						this.m_PipeSpans[i].Invalidate();
					}
				}
				// Selects the same section again after the spans are invalidated, and Update then
				// paints the invalidated areas at once.
				this.m_objPipeModel.Select(pipeSection);
				this.Update();
			}
			this.ResumeLayout(true);
			// Tooltips are rebuilt last, after layout resumes, so they follow the model's current
			// transducers.
			this.InitialiseTooltips();
		}
		/// <summary>
		/// Every refresh disposes all PipeSpan and LeakMarker children and creates new spans; the
		/// new spans stay hidden until the next Draw sizes them.
		/// </summary>
		public override void Refresh()
        {
			this.CreatePipeSpans();
			base.Refresh();
		}
		/// <summary>
		/// The first pass runs at the control's own width so that m_CursorBitmap exists and its
		/// height can be read; that first image is then discarded.
		/// </summary>
		public Bitmap GetImage(int width)
        {
			this.InternalOnResize();
			Bitmap bitmap = new Bitmap(this.Width, this.Height);
			Graphics g = Graphics.FromImage(bitmap);
			this.Draw(g, 99.0f, 99.0f, false);
			int originalWidth = this.Width;
			int height = this.m_CursorBitmap.Height;
			// For the export, m_Width is set to the requested width and the layout is recomputed,
			// so the second bitmap is width pixels wide and as tall as the control.
			this.m_Width = width;
			this.InternalOnResize();
			bitmap = new Bitmap(width, height);
			g = Graphics.FromImage(bitmap);
			this.Draw(g, 99.0f, 99.0f, false);
			// m_Width is restored, but the spans and the picture boxes keep the positions worked
			// out for the export width until the next resize or Draw.
			this.m_Width = originalWidth;
			return bitmap;
		}
		/// <summary>
		/// Any exception ends drawing without notice, and the target then shows nothing from this
		/// call.
		/// </summary>
		private void Draw(Graphics graphics, float dBLeft, float dBRight, bool bDrawDBValues)
        {
			try
            {
				this.m_Bitmap = new Bitmap(this.m_Width, base.Size.Height);
				Graphics graphics2 = Graphics.FromImage(this.m_Bitmap);
				graphics2.FillRectangle(new SolidBrush(base.BackColor), new Rectangle(new Point(0, 0), new Size(this.m_Width, this.Height)));
				SizeF layoutArea;
				Pen pen = new Pen(Color.Black);
				SolidBrush brush = new SolidBrush(Color.Black);
				this.DrawPipe(graphics2, pen);
				// The "#" format drops the fraction, so 99.0 becomes "99 dB".
				string strLeftDb = dBLeft.ToString("#") + " dB";
				string strRightDb = dBRight.ToString("#") + " dB";
				// Must run before the icon and label positions below, which read the sensor pixel
				// locations it sets.
				this.CalculateDistances();
				int num = this.m_LeftSensorPixelLocation - 7;
				int num2 = this.m_RightSensorPixelLocation - 7;
				// With m_ShowDistance set, the left reference moves 7 px right and the right one 7
				// px left of their usual positions.
				if (this.m_ShowDistance)
                {
					num = this.m_LeftSensorPixelLocation;
					num2 = this.m_RightSensorPixelLocation - 14;
				}
				// Example: sensors at 250 and 750 with 16 px icons give num3 8, a left icon x of
				// 243 − 8 + 20 = 255 and a right icon x of 743 + 8 − 20 = 731.
				int num3 = this.imageList.Images[0].Width / 2;
				int num4 = -20;
				int x = num - num3 - num4;
				// The image key is colorId.ToString() and must match a key name set on imageList
				// in InitializeComponent; an unmatched key returns no image.
				Image image = this.imageList.Images[this.m_objPipeModel.LeftTransducer.colorId.ToString()];
				this.pictureBoxLeft.Image = image;
				this.pictureBoxLeft.Location = new Point(x, 0);
				x = num2 + num3 + num4;
				image = this.imageList.Images[this.m_objPipeModel.RightTransducer.colorId.ToString()];
				this.pictureBoxRight.Image = image;
				this.pictureBoxRight.Location = new Point(x, 0);
				Image leftLevelImage = this.m_VolumeLegend.GetImage(dBLeft);
				Image rightLevelImage = this.m_VolumeLegend.GetImage(dBRight);
				// A location label, and its level image, is drawn only when the text is non-empty.
				if (this.m_LocationLeft != null && this.m_LocationLeft != "")
                {
					StringFormat stringFormat = new StringFormat();
					stringFormat.Alignment = StringAlignment.Near;
					stringFormat.LineAlignment = StringAlignment.Far;
					// Measures the text wrapped at 128 px; the measured width sizes the box, and
					// the height is fixed at 16.
					layoutArea = graphics2.MeasureString(this.m_LocationLeft, this.Font, 128, stringFormat);
					// The left label starts just right of the left icon's reference point.
					RectangleF layoutRectangle = new RectangleF((float)(num + 15 + num3 - num4), 3.0f, layoutArea.Width, 16.0f);
					graphics2.DrawString(this.m_LocationLeft, this.Font, new SolidBrush(Color.Black), layoutRectangle, stringFormat);
					if (bDrawDBValues)
                    {
						graphics2.DrawImage(leftLevelImage, num + layoutArea.Width + 20.0f, 0.0f);
						graphics2.DrawString(strLeftDb, this.Font, new SolidBrush(Color.Black), num + layoutArea.Width + 40.0f, 0.0f, stringFormat);
					}
				}
				if (this.m_LocationRight != null && this.m_LocationRight != "")
                {
					StringFormat stringFormat2 = new StringFormat();
					stringFormat2.Alignment = StringAlignment.Far;
					stringFormat2.LineAlignment = StringAlignment.Far;
					layoutArea = graphics2.MeasureString(this.m_LocationRight, this.Font, 128, stringFormat2);
					// The right label ends at the left edge of the right icon's reference point,
					// so its box starts at that x minus the text width.
					RectangleF layoutRectangle2 = new RectangleF((float)(num2 - num3 + num4) - layoutArea.Width, 3.0f, layoutArea.Width, 16.0f);
					graphics2.DrawString(this.m_LocationRight, this.Font, new SolidBrush(Color.Black), layoutRectangle2, stringFormat2);
					if (bDrawDBValues)
                    {
						graphics2.DrawImage(rightLevelImage, (float)num2 - layoutArea.Width - 24.0f, 0.0f);
						graphics2.DrawString(strRightDb, this.Font, new SolidBrush(Color.Black), (float)num2 - layoutArea.Width - 24.0f, 0.0f, stringFormat2);
					}
				}
				// The cursor layer starts as a copy of the base image, so the overlay never
				// changes m_Bitmap.
				this.m_CursorBitmap = new Bitmap(this.m_Width, base.Size.Height);
				Graphics graphics3 = Graphics.FromImage(this.m_CursorBitmap);
				graphics3.DrawImage(this.m_Bitmap, 0, 0);
				if (!this.m_ShowDistance)
                {
					this.DrawCursor(graphics3);
				}
				graphics.DrawImage(this.m_CursorBitmap, 0, 0);
			}
			catch
            {
			}
		}
		/// <summary>
		/// Needs a model with both transducers set; the text is the translated type label followed
		/// by each transducer's string.
		/// </summary>
		private void InitialiseTooltips()
        {
			string caption = Language.Transducer_Type + ": " + this.m_objPipeModel.LeftTransducer.TransducerString();
			this.toolTipLeft.SetToolTip(this.pictureBoxLeft, caption);
			caption = Language.Transducer_Type + ": " + this.m_objPipeModel.RightTransducer.TransducerString();
			this.toolTipRight.SetToolTip(this.pictureBoxRight, caption);
		}
		/// <summary>
		/// Example: a length of 100 with a margin product of 10 gives a correlation and display
		/// range from −10 to 110.
		/// </summary>
		private void Initialise()
        {
			double margin = this.m_objPipeModel.GetLength() * Valmebex.Correlators.Entities.PipeSection.M_Margin;
			this.MinCorrelationDistance = -margin;
			this.MaxCorrelationDistance = this.m_objPipeModel.GetLength() + margin;
			this.MinDisplayDistance = this.MinCorrelationDistance;
			this.MaxDisplayDistance = this.MaxCorrelationDistance;
			this.m_CursorPosition = 0f;
			this.m_ShowDistance = false;
		}
		/// <summary>
		/// Removes the old children and builds one hidden PipeSpan per section; m_PipeSpans stays
		/// null whenever the guards below return.
		/// </summary>
		private void CreatePipeSpans()
        {
			ArrayList arrayList = new ArrayList();
			// Matches are collected first because removing controls while walking Controls by
			// index would skip entries.
			for (int i = 0; i < base.Controls.Count; i++)
            {
				Type type = base.Controls[i].GetType();
				if (type == typeof(PipeSpan) || type == typeof(LeakMarker))
                {
					arrayList.Add(base.Controls[i]);
				}
			}
			IEnumerator enumerator = arrayList.GetEnumerator();
			while (enumerator.MoveNext())
            {
				Control control = (Control)enumerator.Current;
				control.Parent.Controls.Remove(control);
				control.Dispose();
			}
			arrayList.Clear();
			// From here on, m_PipeSpans is null until new spans are built, so OnPaint draws
			// nothing when a guard returns.
			this.m_PipeSpans = null;
			if (this.PipeModel == null)
            {
				return;
			}
			int count = this.PipeModel.PipeSections.Count;
			// A single section longer than PipeSection.GetMaxLength, or a section count outside 1
			// to M_MaxPipeSections, leaves the control with no spans.
			if (count == 1 && this.PipeModel.PipeSections[0].Length > Valmebex.Correlators.Entities.PipeSection.GetMaxLength())
            {
				return;
			}
			if (count > Valmebex.Correlators.Entities.PipeModel.M_MaxPipeSections)
            {
				return;
			}
			if (count <= 0 || count > Valmebex.Correlators.Entities.PipeModel.M_MaxPipeSections)
            {
				return;
			}
			this.m_PipeSpans = new PipeSpan[count];
			for (int j = 0; j < count; j++)
            {
				this.m_PipeSpans[j] = new PipeSpan();
				// Only the first span is flagged as leftmost.
				this.m_PipeSpans[j].SetLeftMost(j == 0);
				this.m_PipeSpans[j].Visible = false;
				this.m_PipeSpans[j].Hue = 150;
				this.m_PipeSpans[j].Saturation = 180;
				this.Controls.Add(this.m_PipeSpans[j]);
				if (this.PipeModel.PipeSections != null && count > 0)
                {
					Valmebex.Correlators.Entities.PipeSection pipeSection = this.PipeModel.PipeSections[j];
					// Each span keeps its PipeSection in Tag.
					this.m_PipeSpans[j].Tag = pipeSection;
				}
			}
		}
		/// <summary>
		/// Draws 20 one-pixel lines from y 29 to 48 across the pipe's width, with the second
		/// FromHLS argument rising from 140 at the top to 240 at offset 6 and then falling to 80 at
		/// offset 19.
		/// </summary>
		private void DrawPipe(Graphics g, Pen pen)
        {
			int num = 29;
			int num2 = this.m_Width - this.m_RightMargin;
			// The pen parameter is replaced here, so the caller's pen has no effect on the lines.
			pen = new Pen(ChartColor.FromHLS(160, 80, 0));
			g.DrawLine(pen, this.m_LeftMargin, 19 + num, num2, 19 + num);
			pen = new Pen(ChartColor.FromHLS(160, 100, 0));
			g.DrawLine(pen, this.m_LeftMargin, 18 + num, num2, 18 + num);
			pen = new Pen(ChartColor.FromHLS(160, 120, 0));
			g.DrawLine(pen, this.m_LeftMargin, 17 + num, num2, 17 + num);
			pen = new Pen(ChartColor.FromHLS(160, 140, 0));
			g.DrawLine(pen, this.m_LeftMargin, 16 + num, num2, 16 + num);
			pen = new Pen(ChartColor.FromHLS(160, 150, 0));
			g.DrawLine(pen, this.m_LeftMargin, 15 + num, num2, 15 + num);
			pen = new Pen(ChartColor.FromHLS(160, 160, 0));
			g.DrawLine(pen, this.m_LeftMargin, 14 + num, num2, 14 + num);
			pen = new Pen(ChartColor.FromHLS(160, 170, 0));
			g.DrawLine(pen, this.m_LeftMargin, 13 + num, num2, 13 + num);
			pen = new Pen(ChartColor.FromHLS(160, 180, 0));
			g.DrawLine(pen, this.m_LeftMargin, 12 + num, num2, 12 + num);
			pen = new Pen(ChartColor.FromHLS(160, 190, 0));
			g.DrawLine(pen, this.m_LeftMargin, 11 + num, num2, 11 + num);
			pen = new Pen(ChartColor.FromHLS(160, 200, 0));
			g.DrawLine(pen, this.m_LeftMargin, 10 + num, num2, 10 + num);
			pen = new Pen(ChartColor.FromHLS(160, 210, 0));
			g.DrawLine(pen, this.m_LeftMargin, 9 + num, num2, 9 + num);
			pen = new Pen(ChartColor.FromHLS(160, 220, 0));
			g.DrawLine(pen, this.m_LeftMargin, 8 + num, num2, 8 + num);
			pen = new Pen(ChartColor.FromHLS(160, 230, 0));
			g.DrawLine(pen, this.m_LeftMargin, 7 + num, num2, 7 + num);
			pen = new Pen(ChartColor.FromHLS(160, 240, 0));
			g.DrawLine(pen, this.m_LeftMargin, 6 + num, num2, 6 + num);
			pen = new Pen(ChartColor.FromHLS(160, 230, 0));
			g.DrawLine(pen, this.m_LeftMargin, 5 + num, num2, 5 + num);
			pen = new Pen(ChartColor.FromHLS(160, 220, 0));
			g.DrawLine(pen, this.m_LeftMargin, 4 + num, num2, 4 + num);
			pen = new Pen(ChartColor.FromHLS(160, 200, 0));
			g.DrawLine(pen, this.m_LeftMargin, 3 + num, num2, 3 + num);
			pen = new Pen(ChartColor.FromHLS(160, 180, 0));
			g.DrawLine(pen, this.m_LeftMargin, 2 + num, num2, 2 + num);
			pen = new Pen(ChartColor.FromHLS(160, 160, 0));
			g.DrawLine(pen, this.m_LeftMargin, 1 + num, num2, 1 + num);
			pen = new Pen(ChartColor.FromHLS(160, 140, 0));
			g.DrawLine(pen, this.m_LeftMargin, num, num2, num);
		}
		/// <summary>
		/// Fills a black triangle whose tip is at p, 7 px wide and 6 px tall, pointing left.
		/// </summary>
		private void DrawLeftArrow(Graphics g, Pen pen, Point p)
        {
			Point[] points = new Point[]
			{
				new Point(p.X, p.Y),
				new Point(p.X + 7, p.Y + 3),
				new Point(p.X + 7, p.Y - 3)
			};
			g.DrawPolygon(pen, points);
			g.FillPolygon(new SolidBrush(Color.Black), points);
		}
		/// <summary>
		/// Mirror of DrawLeftArrow: the tip is at p and the triangle points right.
		/// </summary>
		private void DrawRightArrow(Graphics g, Pen pen, Point p)
        {
			Point[] points = new Point[]
			{
				new Point(p.X, p.Y),
				new Point(p.X - 7, p.Y + 3),
				new Point(p.X - 7, p.Y - 3)
			};
			g.DrawPolygon(pen, points);
			g.FillPolygon(new SolidBrush(Color.Black), points);
		}
		/// <summary>
		/// Example: width 1000, margins 200 and a range of −10 to 110 for a length of 100 give 600
		/// px, a left sensor at 10/120 × 600 + 200 = 250 and a right sensor at 110/120 × 600 + 200
		/// = 750.
		/// </summary>
		private void CalculateDistances()
        {
			if (this.PipeModel == null)
            {
				return;
			}
			this.m_SensorDistance = (float)this.PipeModel.GetLength();
			this.m_CorrelationDistance = this.m_MaxCorrelationDistanceFunction - this.m_MinCorrelationDistanceFunction;
			this.m_CorrelationPixels = this.m_Width - this.m_LeftMargin - this.m_RightMargin;
			this.m_LeftSensorPixelLocation = 0;
			// A zero minimum leaves the left sensor at the left margin, and a zero maximum puts
			// the right sensor at the full pixel width past the margin.
			if (this.m_MinCorrelationDistanceFunction != 0.0)
            {
				this.m_LeftSensorPixelLocation = (int)(-this.m_MinCorrelationDistanceFunction / this.m_CorrelationDistance * (double)this.m_CorrelationPixels);
			}
			this.m_LeftSensorPixelLocation += this.m_LeftMargin;
			this.m_RightSensorPixelLocation = this.m_CorrelationPixels;
			if (this.m_MaxCorrelationDistanceFunction != 0.0)
            {
				this.m_RightSensorPixelLocation = (int)(((double)this.m_SensorDistance - this.m_MinCorrelationDistanceFunction) / this.m_CorrelationDistance * (double)this.m_CorrelationPixels);
			}
			this.m_RightSensorPixelLocation += this.m_LeftMargin;
			this.m_SensorPixelDistance = (float)this.m_RightSensorPixelLocation - (float)this.m_LeftSensorPixelLocation;
			// The display range is stored as zoom bounds for DrawCursor, after a round trip
			// through float.
			this.m_LeftZoom = (double)((float)this.MinDisplayDistance);
			this.m_RightZoom = (double)((float)this.MaxDisplayDistance);
			int sensorPixelSpan = this.m_RightSensorPixelLocation - this.m_LeftSensorPixelLocation;
			int usedWidth = 0;
			if (this.m_PipeSpans != null)
            {
				int spanX = this.m_LeftSensorPixelLocation;
				try
                {
					for(int i = 0; i < this.PipeModel.PipeSections.Count; i++)
                    {
						// The last span takes the remainder so the spans end at the right sensor;
						// with sections of 40 and 60 in the example, the first is 40/120 × 601 =
						// 200 px and the last is 500 − 200 + 1 = 301 px.
						if (i == this.PipeModel.PipeSections.Count - 1)
                        {
							this.m_PipeSpans[i].Width = sensorPixelSpan - usedWidth + 1;
						}
						else
                        {
							this.m_PipeSpans[i].Width = (int)((float)this.PipeModel.PipeSections[i].Length / (float)this.m_CorrelationDistance * (float)(this.m_CorrelationPixels + 1));
							usedWidth += this.m_PipeSpans[i].Width;
						}
						string labelText = "";
						string strExpr = this.PipeModel.PipeSections[i].Material.Abbreviation;
						double length = this.PipeModel.PipeSections[i].Length;
						try{
							m_PipeSpans[i].Visible = true;
						}catch{
						}
						string label = Language.PipeControl_str_m;
						// Imperial labels show the length converted and rounded to two decimals;
						// metric labels use the raw length text.
						if(Settings.Instance.UnitsUsed==Units.eUnits.Imperial){
							label = Language.PipeControl_str_ft;
							labelText = Math.Round(Units.Convert(length,Units.eUnitsType.Metric,Units.eUnitsType.Imperial),2).ToString() + label + " " + strExpr;
						}
						else{
							labelText = length.ToString() + label + " " + strExpr;
						}
						// Spans 50 px wide or less get no label.
						if(this.m_PipeSpans[i].Width>50)
							this.m_PipeSpans[i].LabelText = labelText;
						else
							this.m_PipeSpans[i].LabelText = "";
						// Spans sit edge to edge from the left sensor at y 29, the top of the
						// drawn pipe.
						this.m_PipeSpans[i].Location = new Point(spanX, 29);
						spanX += this.m_PipeSpans[i].Width;
					}
				}
				catch(Exception)
                {
				}
			}
		}
		/// <summary>
		/// Recomputes the layout, then moves each LeakMarker to its distance; Reverse measures the
		/// marker from the other end.
		/// </summary>
		private void InternalOnResize()
        {
			this.CalculateDistances();
			foreach (Control control in base.Controls)
            {
				Type first = control.GetType();
				if (first == typeof(LeakMarker))
                {
					LeakMarker leakMarker = (LeakMarker)control;
					float distance = leakMarker.Distance;
					int num = 0;
					if (leakMarker.Reverse)
                    {
						// Example with the layout above: a distance of 20 in reverse gives (1 −
						// 20/120) × 600 − 250 + 200 = 450, so the marker x is 443.
						num = (int)((1.0 - (double)distance / this.m_CorrelationDistance) * (double)(this.m_Width - this.m_LeftMargin - this.m_RightMargin));
						num -= this.m_LeftSensorPixelLocation;
					}
					else
                    {
						// In the same example, a forward distance of 20 gives 100 + 250 − 200 +
						// 200 = 350, so the marker x is 343.
						num = (int)((double)distance / this.m_CorrelationDistance * (double)(this.m_Width - this.m_LeftMargin - this.m_RightMargin));
						num += this.m_LeftSensorPixelLocation - this.m_LeftMargin;
					}
					num += this.m_LeftMargin;
					control.Location = new Point(num - 7, control.Location.Y);
				}
			}
		}
		/// <summary>
		/// Draws the zoom band, the pipe, the cursor triangle, a total-length dimension line and
		/// arrows with distance labels from the cursor to each sensor; the case used depends on
		/// where the cursor x falls against the sensors.
		/// </summary>
		private void DrawCursor(Graphics g)
        {
			try
            {
				if (!this.m_CursorVisible)
                {
					return;
				}
				this.CalculateDistances();
				if ((double)this.m_CursorPosition == 0.0)
                {
					return;
				}
				// Example: cursor 30 gives x = 30/120 × 600 + 250 = 400, a left label at 325 and a
				// right label at 575.
				int x = (int)((double)this.m_CursorPosition / this.m_CorrelationDistance * (double)this.m_CorrelationPixels) + this.m_LeftSensorPixelLocation;
				int leftLabelX = this.m_LeftSensorPixelLocation + (x - this.m_LeftSensorPixelLocation) / 2;
				int rightLabelX = x + (this.m_RightSensorPixelLocation - x) / 2;
				// The display bounds are taken as offsets from the left sensor; with −10 and 110
				// they give 200 and 800.
				int zoomLeftX = (int)(this.m_LeftZoom / this.m_CorrelationDistance * (double)this.m_CorrelationPixels) + this.m_LeftSensorPixelLocation;
				int zoomRightX = (int)(this.m_RightZoom / this.m_CorrelationDistance * (double)this.m_CorrelationPixels) + this.m_LeftSensorPixelLocation;
				Rectangle rectangle = new Rectangle(zoomLeftX, 25, zoomRightX - zoomLeftX + 1, 27);
				// The band appears only when it is more than 50 px narrower than the correlation
				// width; the example's 600 px does not qualify.
				if (zoomRightX - zoomLeftX < this.m_CorrelationPixels - 50)
                {
					g.FillRectangle(new SolidBrush(Color.NavajoWhite), rectangle);
					Pen pen = new Pen(Color.Goldenrod, 1f);
					g.DrawRectangle(pen, rectangle);
				}
				Pen pen2 = new Pen(Color.Gray);
				// The pipe is drawn again over the band, so the band shows only above and below
				// it.
				this.DrawPipe(g, pen2);
				Point[] points = new Point[]
				{
					new Point(x, 49),
					new Point(x + 4, 53),
					new Point(x - 4, 53)
				};
				GraphicsPath graphicsPath = new GraphicsPath();
				graphicsPath.AddLines(points);
				graphicsPath.CloseFigure();
				g.FillPath(new SolidBrush(Color.IndianRed), graphicsPath);
				g.DrawPath(new Pen(Color.Black), graphicsPath);
				Pen pen3 = new Pen(Color.Black);
				int tickTopY = 55;
				int tickBottomY = 62;
				int arrowY = 60;
				// The total-length line is drawn 25 px below the distance arrows, between the two
				// sensors.
				int totalLengthY = arrowY + 25;
				g.DrawLine(pen3, this.m_LeftSensorPixelLocation, totalLengthY, this.m_RightSensorPixelLocation, totalLengthY);
				g.DrawLine(pen3, this.m_LeftSensorPixelLocation, totalLengthY - 5, this.m_LeftSensorPixelLocation, totalLengthY + 5);
				g.DrawLine(pen3, this.m_RightSensorPixelLocation, totalLengthY - 5, this.m_RightSensorPixelLocation, totalLengthY + 5);
				this.DrawLeftArrow(g, pen3, new Point(this.m_LeftSensorPixelLocation, totalLengthY));
				this.DrawRightArrow(g, pen3, new Point(this.m_RightSensorPixelLocation, totalLengthY));
				Point point = new Point((this.m_LeftSensorPixelLocation + this.m_RightSensorPixelLocation) / 2, totalLengthY + 2);
				double length = this.PipeModel.GetLength();
				StringFormat stringFormat = new StringFormat();
				stringFormat.Alignment = StringAlignment.Center;
				string text = "";
				// The total length is converted and rounded to two decimals in Imperial mode, then
				// placed in the localized format string.
				if(Settings.Instance.UnitsUsed==Units.eUnits.Imperial){
					double lengthImperial = Math.Round(Units.Convert(length,Units.eUnitsType.Metric,Units.eUnitsType.Imperial),2);
					text = String.Format(Language.PipeControl_strTotalPipeLengthImperial, lengthImperial.ToString());
				}
				else{
					text = String.Format(Language.PipeControl_strTotalPipeLengthMetric, length.ToString());
				}
				g.DrawString(text, this.Font, new SolidBrush(Color.Black), point, stringFormat);
				string label = Language.PipeControl_str_m;
				string str;
				string str2;
				if(Settings.Instance.UnitsUsed==Units.eUnits.Imperial){
					label = Language.PipeControl_str_ft;
					double leftDistanceImperial = Math.Round(Units.Convert((double)this.m_CursorPosition,Units.eUnitsType.Metric,Units.eUnitsType.Imperial),2); 
					// The right distance is the model length minus the cursor position, converted
					// the same way as the left one.
					double rightDistanceImperial = Math.Round(Units.Convert((double)(this.m_SensorDistance - this.m_CursorPosition),Units.eUnitsType.Metric,Units.eUnitsType.Imperial),2);
					str = leftDistanceImperial.ToString("0.#") + " " + label;
					str2 = " " + rightDistanceImperial.ToString("0.#") + " " + label;
				}
				else{
					str = this.m_CursorPosition.ToString("0.#") + " " + label;
					str2 = " " + (this.m_SensorDistance - this.m_CursorPosition).ToString("0.#") + " " + label;
				}
				// More than 15 px left of the left sensor: an arrow runs from the sensor out to
				// the cursor, and the left label is replaced by the out-of-bracket text.
				if (x < this.m_LeftSensorPixelLocation - 15)
                {
					g.DrawLine(pen3, this.m_LeftSensorPixelLocation, tickTopY, this.m_LeftSensorPixelLocation, tickBottomY);
					g.DrawLine(pen3, x, arrowY, this.m_LeftSensorPixelLocation, arrowY);
					this.DrawRightArrow(g, pen3, new Point(this.m_LeftSensorPixelLocation, arrowY));
					this.DrawLeftArrow(g, pen3, new Point(x, arrowY));
					str = Language.PipeControl_strOutOfBracket;
					g.DrawString(str, this.Font, new SolidBrush(Color.Black), (float)leftLabelX, (float)tickBottomY, stringFormat);
				}
				else if (x < this.m_LeftSensorPixelLocation + 1)
                {
					g.DrawLine(pen3, this.m_LeftSensorPixelLocation, tickTopY, this.m_LeftSensorPixelLocation, tickBottomY);
					this.DrawLeftArrow(g, pen3, new Point(this.m_LeftSensorPixelLocation, arrowY));
					this.DrawRightArrow(g, pen3, new Point(x, arrowY));
					str = Language.PipeControl_strOutOfBracket;
					PointF layoutArea = new PointF((float)leftLabelX, (float)tickBottomY);
					SizeF sizeF = g.MeasureString(str, this.Font, layoutArea, stringFormat);
					// If half the text width is greater than the label x, centring would cross x =
					// 0, so the text is drawn from the label x instead.
					if (sizeF.Width / 2f > (float)leftLabelX)
					{
						stringFormat.Alignment = StringAlignment.Near;
					}
					g.DrawString(str, this.Font, new SolidBrush(Color.Black), (float)leftLabelX, (float)tickBottomY, stringFormat);
				}
				else if (x >= this.m_LeftSensorPixelLocation && x <= this.m_LeftSensorPixelLocation + 15)
                {
					g.DrawLine(pen3, this.m_LeftSensorPixelLocation, tickTopY, this.m_LeftSensorPixelLocation, tickBottomY);
					g.DrawLine(pen3, this.m_RightSensorPixelLocation, tickTopY, this.m_RightSensorPixelLocation, tickBottomY);
					g.DrawLine(pen3, x, arrowY, this.m_RightSensorPixelLocation, arrowY);
					this.DrawLeftArrow(g, pen3, new Point(x, arrowY));
					this.DrawRightArrow(g, pen3, new Point(this.m_LeftSensorPixelLocation, arrowY));
					g.DrawString(str, this.Font, new SolidBrush(Color.Black), (float)leftLabelX, (float)tickBottomY, stringFormat);
					g.DrawString(str2, this.Font, new SolidBrush(Color.Black), (float)rightLabelX, (float)tickBottomY, stringFormat);
				}
				else if (x > this.m_LeftSensorPixelLocation + 15 && x < this.m_RightSensorPixelLocation - 15)
                {
					g.DrawLine(pen3, this.m_LeftSensorPixelLocation, tickTopY, this.m_LeftSensorPixelLocation, tickBottomY);
					g.DrawLine(pen3, this.m_RightSensorPixelLocation, tickTopY, this.m_RightSensorPixelLocation, tickBottomY);
					g.DrawLine(pen3, this.m_LeftSensorPixelLocation, arrowY, this.m_RightSensorPixelLocation, arrowY);
					this.DrawLeftArrow(g, pen3, new Point(this.m_LeftSensorPixelLocation, arrowY));
					this.DrawRightArrow(g, pen3, new Point(x, arrowY));
					this.DrawLeftArrow(g, pen3, new Point(x, arrowY));
					this.DrawRightArrow(g, pen3, new Point(this.m_RightSensorPixelLocation, arrowY));
					g.DrawString(str, this.Font, new SolidBrush(Color.Black), (float)leftLabelX, (float)tickBottomY, stringFormat);
					g.DrawString(str2, this.Font, new SolidBrush(Color.Black), (float)rightLabelX, (float)tickBottomY, stringFormat);
				}
				else if (x >= this.m_RightSensorPixelLocation - 15 && x <= this.m_RightSensorPixelLocation)
                {
					g.DrawLine(pen3, this.m_LeftSensorPixelLocation, tickTopY, this.m_LeftSensorPixelLocation, tickBottomY);
					g.DrawLine(pen3, this.m_RightSensorPixelLocation, tickTopY, this.m_RightSensorPixelLocation, tickBottomY);
					g.DrawLine(pen3, this.m_LeftSensorPixelLocation, arrowY, x, arrowY);
					this.DrawLeftArrow(g, pen3, new Point(this.m_LeftSensorPixelLocation, arrowY));
					this.DrawRightArrow(g, pen3, new Point(x, arrowY));
					this.DrawLeftArrow(g, pen3, new Point(this.m_RightSensorPixelLocation, arrowY));
					g.DrawString(str, this.Font, new SolidBrush(Color.Black), (float)leftLabelX, (float)tickBottomY, stringFormat);
					g.DrawString(str2, this.Font, new SolidBrush(Color.Black), (float)rightLabelX, (float)tickBottomY, stringFormat);
				}
				else if (x > this.m_RightSensorPixelLocation - 1 && x < this.m_RightSensorPixelLocation + 15)
                {
					g.DrawLine(pen3, this.m_RightSensorPixelLocation, tickTopY, this.m_RightSensorPixelLocation, tickBottomY);
					this.DrawLeftArrow(g, pen3, new Point(x, arrowY));
					this.DrawRightArrow(g, pen3, new Point(this.m_RightSensorPixelLocation, arrowY));
					str2 = Language.PipeControl_strOutOfBracket;
					g.DrawString(str2, this.Font, new SolidBrush(Color.Black), (float)rightLabelX, (float)tickBottomY, stringFormat);
				}
				else if (x >= this.m_RightSensorPixelLocation + 15)
                {
					g.DrawLine(pen3, this.m_RightSensorPixelLocation, tickTopY, this.m_RightSensorPixelLocation, tickBottomY);
					g.DrawLine(pen3, this.m_RightSensorPixelLocation, arrowY, x, arrowY);
					this.DrawLeftArrow(g, pen3, new Point(this.m_RightSensorPixelLocation, arrowY));
					this.DrawRightArrow(g, pen3, new Point(x, arrowY));
					str2 = Language.PipeControl_strOutOfBracket;
					g.DrawString(str2, this.Font, new SolidBrush(Color.Black), (float)rightLabelX, (float)tickBottomY, stringFormat);
				}
				// The cursor tick is drawn in every case.
				g.DrawLine(pen3, x, tickTopY, x, tickBottomY);
			}
			catch
            {
			}
		}
		protected override void OnResize(EventArgs e)
        {
			base.OnResize(e);
			// Keeps m_Width in step with the control before the layout is recomputed.
			this.m_Width = base.Width;
			this.InternalOnResize();
		}
		protected override void OnPaintBackground(PaintEventArgs e)
        {
			// Outside the designer the background pass is skipped; Draw fills the whole area with
			// BackColor itself.
			if (this.DesignMode)
			{
				base.OnPaintBackground(e);
			}
		}
        protected override void OnPaint(PaintEventArgs e)
        {
            // Without spans (no model, or a guard in CreatePipeSpans returned) nothing is painted.
            if (this.m_PipeSpans == null)
            {
                return;
            }
            try
            {
			  bool bDrawDBValues = false;
			  float num = 99f;
              float num2 = 99f;
              // With both values fixed at 99 this check leaves bDrawDBValues false, so no level
              // images or dB text are drawn from here.
              if ((double)num != 99.0 || (double)num2 != 99.0)
              {
                bDrawDBValues = true;
              }
              this.Draw(e.Graphics, num, num2, bDrawDBValues);
            }
            catch (System.NullReferenceException)
            {
            }
        }

		/// <summary>
		/// A click rebuilds the tooltip text from the model's current transducers.
		/// </summary>
		private void pictureBoxRight_Click(object sender, System.EventArgs e)
		{
			this.InitialiseTooltips();
		}

		private void pictureBoxLeft_Click(object sender, System.EventArgs e)
		{
			this.InitialiseTooltips();
		}

	}
}
