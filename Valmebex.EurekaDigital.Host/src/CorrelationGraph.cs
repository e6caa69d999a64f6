using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Valmebex.Common;
using Valmebex.BaseStationComms;
using Valmebex.EurekaDigital.Entities;
using Valmebex.Correlators.Controls;
using Valmebex.Correlators.Entities;

namespace Valmebex.EurekaDigital.Host
{
	public class CorrelationGraph : LineGraphControl
	{
		public delegate void ZoomChangedDelegate();
		public event ZoomChangedDelegate ZoomChanged;

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ttCorrelationGraph;

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}

			// Detaches exactly the handlers attached in the constructor, before the base control
			// is disposed.
			base.OnDragComplete -= new DragComplete(m_objCorrelationGraph_OnDragComplete);
			this.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.m_objCorrelationGraph_MouseMove);
			base.OnCursorMoved -= new CursorMoved(m_objCorrelationGraph_OnCursorMoved);
			this.MouseEnter -= new System.EventHandler(this.m_objCorrelationGraph_MouseEnter);
			this.MouseLeave -= new System.EventHandler(this.m_objCorrelationGraph_MouseLeave);
			base.Dispose (disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ttCorrelationGraph = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// ttCorrelationGraph
			// 
			this.ttCorrelationGraph.ShowAlways = true;
			// 
			// CorrelationGraph
			// 
			this.Name = "CorrelationGraph";
			this.Size = new System.Drawing.Size(528, 150);
			this.DoubleClick += new System.EventHandler(this.CorrelationGraph_DoubleClick);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CorrelationGraph_Layout);
			this.ResumeLayout(false);

		}
		#endregion
		//
		// Private fields
		//
		private PipeControl m_PipeControl = new PipeControl();
		private DateTime m_LastRefreshTime = DateTime.Now;
		private bool m_bZoomMode = true;

		public static bool M_bNoDataDisplay = true;

		private RealTimeCorrelation m_RealTimeCorrelation;
		private PipeModel m_MainPipeModel;
		private Transducer m_LeftTransducer;
		private Transducer m_RightTransducer;
		private LeakTest m_LeakTest;

		/// <summary>
		/// Stores the distances that are calculated once a pipe model is intialised.
		/// </summary>
		private float[] m_Distances;
		/// <summary>
		/// The main form of the UI
		/// </summary>
		private MainForm m_MainForm;
		const float MAXIMUM_CORRELATION_ZOOM_FACTOR = 100;
		private float [] m_Correlation;
		private float [] m_Times;
		private List<Range> m_Ranges = new List<Range>();
		private static float[] m_fltHorizontalCorrelationScale;
		static CorrelationGraph()
		{
			m_fltHorizontalCorrelationScale = new float[1024];
			for (int i = 0; i < m_fltHorizontalCorrelationScale.Length; i++)
			{
				// Fixed 1024-point default scale centred on zero. For example, index 0 gives
				// 900*(-512)/1024/1000 = -0.45, index 512 gives 0 and index 1023 gives about
				// 0.4491.
				m_fltHorizontalCorrelationScale[i] = ((float)(900 * (i - m_fltHorizontalCorrelationScale.Length / 2)) / m_fltHorizontalCorrelationScale.Length) / 1000.0f;
			}
		}

		/// <summary>
		/// Indicator to determine whether we are displaying real-time data or not.
		/// </summary>
		bool m_bCorrelating = false;
		bool m_bFirstRun = false;
		bool m_bIsRealtime = false;

		public CorrelationGraph()
		{
			InitializeComponent();
			InitialiseGraphics();

			base.OnDragComplete += new DragComplete(m_objCorrelationGraph_OnDragComplete);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_objCorrelationGraph_MouseMove);
			base.OnCursorMoved += new CursorMoved(m_objCorrelationGraph_OnCursorMoved);
			this.MouseEnter += new System.EventHandler(this.m_objCorrelationGraph_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.m_objCorrelationGraph_MouseLeave);
		}

		/// <summary>
		/// Sets up all of the graphics to do with the correlation graph
		/// </summary>
		private void InitialiseGraphics()
		{
			ZoomCentreIndex = -1;
			this.Dock = DockStyle.Top;
			SetGradientFill(Program.LightGradientColor, Program.DarkGradientColor);
			this.OutlineBorderColor = Color.Black;
			this.ForeColor = Color.Maroon;
			this.FillColor = Color.Maroon;
		}

		private void InternalClear()
		{
			m_Correlation = null;
			base.DataSeries1 = null;
			if (this.IsZoomed())
			{
				this.ZoomOutCorrelation();
			}
		}

		public void SetIsZoomMode(bool bIsZoomMode)
		{
			m_bZoomMode = bIsZoomMode;
		}

		public bool IsPeakSuppressed()
		{
			// Short-circuits in zoom mode, so m_RealTimeCorrelation is read only in suppression
			// mode, where it must already be set.
			return !m_bZoomMode && m_RealTimeCorrelation.PeakSupressionsSeconds.Count > 0;
		}

		/// <summary>
		/// Determines whether we are in zoom or suppressions mode for real-time data
		/// </summary>
		public bool IsZoomMode()
		{
			return m_bZoomMode;
		}

		/// <summary>
		/// Determines whether the correlation graph is in zoom mode without indicating
		/// whether we are displaying real-time data or not.
		/// </summary>
		public bool IsZoomed()
		{
			// A ZoomFactor of 1 means unzoomed. In suppression mode this is always false, whatever
			// the factor.
			return m_bZoomMode && (ZoomFactor != 1);
		}
	
		/// <summary>
		/// Zooms the correlation and shows the data at the supplied new zoom centre
		/// index and zoom factor.
		/// </summary>
		private void ZoomCorrelation(int a_intZoomCentreIndex, float a_fltZoomFactor)
		{
			// Factors above 100, or having no distances yet, are ignored. Nothing changes and
			// ZoomChanged is not raised.
			if ((a_fltZoomFactor <= MAXIMUM_CORRELATION_ZOOM_FACTOR) && (m_Distances != null))
			{
				// Number of visible points. For example, 1024 distances at factor 4 give 256
				// points. With centre 512 the display runs from m_Distances[384] to
				// m_Distances[639]. The centre is kept at least half that count from either end.
				int intNoPoints = (int)(m_Distances.Length / a_fltZoomFactor);
				if (a_fltZoomFactor != 1)
					a_intZoomCentreIndex = Math.Max(intNoPoints / 2, Math.Min(a_intZoomCentreIndex, m_Distances.Length - intNoPoints / 2));
				ZoomCentreIndex = a_intZoomCentreIndex;
				this.ZoomFactor = a_fltZoomFactor;
				if (a_fltZoomFactor == 1)
				{
					//Reset stuff.
					m_PipeControl.MinDisplayDistance = m_PipeControl.MinCorrelationDistance;
					// Factor 1 uses the full correlation distances, so the centre index is not
					// used for indexing here.
					m_PipeControl.MaxDisplayDistance = m_PipeControl.MaxCorrelationDistance;
				}
				else
				{
					m_PipeControl.MinDisplayDistance = m_Distances[ZoomCentreIndex - intNoPoints / 2];
					m_PipeControl.MaxDisplayDistance = m_Distances[ZoomCentreIndex + intNoPoints / 2 - 1];
				}
				
				m_PipeControl.Refresh();
				if (this.ZoomChanged != null)
					this.ZoomChanged();
			}
		}

		/// <summary>
		/// Handles the start of a zoom request from the drag of the mouse
		/// when over the graph when in zoom mode
		/// We will change the zoom for this graph accordingly
		/// </summary>
		private void m_objCorrelationGraph_OnDragComplete(object sender, LineGraphControlEventArgs e)
		{
			// Drags are ignored while correlating, both for zooming and for suppression.
			if (m_bCorrelating)
				return;

			if (m_bZoomMode)
			{
				Zoom(e);
				return;
			}

			Range newRange = new Range(e.StartRange, e.EndRange);
			AddRange(newRange);
		}

		private void AddRange(Range newRange)
		{
			if (m_bCorrelating)
				return;

			// Asks for confirmation first. The range is merged into the list, handed to the
			// correlator, and a real-time re-correlation follows.
			DialogResult result = MessageBox.Show(this.ParentForm, Language.CorrelationGraph_Are_you_sure_you_wish_to_apply_this_peak_supression_range,
				Language.Eureka_Digital, MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button1);

			if (result == DialogResult.Yes)
			{
				m_Ranges = Range.GUIAddRangeTo(m_Ranges, newRange); //Add the range on to the correlator.
				m_RealTimeCorrelation.PeakSupressionsSeconds = m_Ranges;
				m_MainForm.ReCorrelate_RealTime(true, false);
			}
		}

		/// <summary>
		/// Zooms to the range chosen for zoom.
		/// </summary>
		private void Zoom(LineGraphControlEventArgs e)
		{
			try
			{
				// Count of points currently visible. Half of it either side of the centre gives
				// the visible start and end values. For example, length 1024 at factor 2 gives
				// 512, so indices run from centre-256 to centre+255.
				float visiblePointCount = ((float)ScaleSeries1.Length / ZoomFactor);
				int index = ZoomCentreIndex;
				float startValue = ScaleSeries1[index - (int)(visiblePointCount / 2)];
				float endValue = ScaleSeries1[index + (int)(visiblePointCount / 2) - 1];
				float newZoomFactor = ZoomFactor;
				// Scales the factor by visible span over dragged span. For example, a visible span
				// of 0.9 with a 0.1 drag multiplies it by 9. A zero-width drag gives an infinite
				// factor, which ZoomCorrelation rejects.
				newZoomFactor *= (endValue - startValue) / (e.EndRange - e.StartRange);
				float centreTime = (e.EndRange + e.StartRange) / 2;
				// Maps the centre value to an index linearly between ScaleSeries1[0] and
				// ScaleSeries1[Length - 2].
				int newCentreIndex = (int)(ScaleSeries1.Length * (centreTime - ScaleSeries1[0]) / (ScaleSeries1[ScaleSeries1.Length - 2] - ScaleSeries1[0]));
				ZoomCorrelation(newCentreIndex, newZoomFactor);
				// The cursor is redrawn only when its last position lies wholly to one side of the
				// dragged pixel range.
				if (LastCursorPositionScaleIndex < e.EndRangePixel && LastCursorPositionScaleIndex <= e.StartRangePixel)
				{
					DrawCursor(newCentreIndex);
				}
				if (LastCursorPositionScaleIndex >= e.EndRangePixel && LastCursorPositionScaleIndex > e.StartRangePixel)
				{
					DrawCursor(newCentreIndex);
				}
			}
			catch (System.Exception ex)
			{
				// Errors are logged and swallowed, so a failed zoom never escapes the drag
				// handler.
				Valmebex.Correlators.Entities.ApplicationLog.Log(this, "m_objCorrelationGraph_OnDragComplete()", " exception: " + ex.ToString());
			}
		}

		/// <summary>
		/// Displays the value of the correlation at the point where the 
		/// mouse has moved to within the graph.
		/// </summary>
		private void m_objCorrelationGraph_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// NaN means the pointer is outside the plotted scale, and the tooltip is switched off.
			float scaleValue = GetScale1Value(e.X, e.Y);
			if (!float.IsNaN(scaleValue))
			{
				ttCorrelationGraph.Active = true;
				scaleValue *= ScaleSeries1Multiplier;

				string display;

				if (IsDragging)
				{
					float dragStartValue = GetScale1StartDragValue() * ScaleSeries1Multiplier;
					// Dragging in either direction shows lower to upper. A zero-width drag shows a
					// single value.
					float maximum = Math.Max(scaleValue, dragStartValue);
					float minimum = Math.Min(scaleValue, dragStartValue);
					float delta = maximum - minimum;
					display = minimum.ToString("f1") + " " + Language.CorrelationGraph_Millisecond;
					if (delta > 0)
					{
						display = display + " " + Language.CorrelationGraph_To + " " + maximum.ToString("f1") + " " + Language.CorrelationGraph_Millisecond + " (" + delta.ToString("f1") + " " + Language.CorrelationGraph_Millisecond + ")";
					}
				}
				else
				{
					display = scaleValue.ToString("f1") + " " + Language.CorrelationGraph_Millisecond;
				}

				ttCorrelationGraph.SetToolTip(this, display);
			}
			else
			{
				ttCorrelationGraph.Active = false;
			}
		}

		/// <summary>
		/// The cursor position has moved so notify the distance of the pipe control to redraw
		/// </summary>
		private void m_objCorrelationGraph_OnCursorMoved(object sender, LineGraphControlEventArgs e)
		{
			// Distances and times are parallel to the scale index, so the pipe cursor takes the
			// distance at the same index.
			if ((m_Distances!=null)&&(e.ScaleIndex < m_Distances.Length))
			{
				m_PipeControl.CursorPosition = m_Distances[e.ScaleIndex];
			}
			if ((m_Times!=null) )
			{
				m_RealTimeCorrelation.CursorPositionSeconds = m_Times[e.ScaleIndex];
			}
			m_PipeControl.Refresh();
			m_MainForm.OnCursorMoved();
		}

		/// <summary>
		/// Handles when the control is double clicked
		/// Toggles the size of the magnification graph from 1st de-magnification won't change, 
		/// 2nd magnification -> de-magnification, 3rd de-magnification -> magnification
		/// </summary>
		private void CorrelationGraph_DoubleClick(object sender, System.EventArgs e)
		{
			m_MainForm.ToggleGraphMagnification();
		}

		#region Mouse enters, leaves and moves methods

		/// <summary>
		/// Enables the correlation graph to show tool tip text when the mouse enters the control 
		/// </summary>
		private void m_objCorrelationGraph_MouseEnter(object sender, System.EventArgs e)
		{
			//Make the tooltip active
			ttCorrelationGraph.Active = true;
		}

		/// <summary>
		/// Disable the correlation graph to show tool tip text when the mouse leaves the control
		/// </summary>
		private void m_objCorrelationGraph_MouseLeave(object sender, System.EventArgs e)
		{
			//Make the tooltip inactive
			ttCorrelationGraph.Active = false;
		}

		#endregion

		private void DrawCursor(float timeSeconds)
		{
			// A result of -1 means the time is not on the scale, and then the cursor, pipe and
			// stored position are left unchanged.
			int index = CorrelatorData.TimeIndex(ScaleSeries1, timeSeconds);
			if (index > -1)
			{
				m_RealTimeCorrelation.CursorPositionSeconds = timeSeconds;
				base.DrawCursor(index);
				if (m_Distances != null)
				{
					m_PipeControl.CursorPosition = m_Distances[index];
				}
			}
		}

		private void CorrelationGraph_Layout(object sender, LayoutEventArgs e)
		{
			// Uses the overridden Refresh so the pipe control is redrawn along with the graph.
			Refresh();
		}

		#region Public Methods

		/// <summary>
		/// Forces a redraw of the correlation graph and the pipe control
		/// </summary>
		public override void Refresh()
		{
			// Callers wanting only the graph repainted call base.Refresh instead.
			base.Refresh();
			m_PipeControl.Refresh();
		}

		public void CancelPeakSupression()
		{
			m_RealTimeCorrelation.PeakSupressionsSeconds = new List<Range>();
			m_MainForm.ReCorrelate_RealTime(true, false);
		}

		/// <summary>
		/// Clears the data that is being displayed in the correlation graph but
		/// doesn't clear the pipe control
		/// Also forces a redraw
		/// </summary>
		public void Clear()
		{
			InternalClear();
			Refresh();
		}

		/// <summary>
		/// Initializes the correlation graph with the supplied leak test parameters.
		/// </summary>
		public void Initialise(bool bTranducerTypeChange)
		{
			// Requires SetTransducers to have run, because both transducers' colour ids are read
			// here.
			if (m_MainPipeModel != null)
			{
				//The main pipe model may have its left right tranducer change in non real-time mode.
				//so we must copy the main pipe model with the new left right transducers
				PipeModel pipeModel = m_MainPipeModel.CopyForTranducers(m_MainPipeModel.GetTransducer(m_LeftTransducer.colorId),
					m_MainPipeModel.GetTransducer(m_RightTransducer.colorId));

				//Pass in the pipe control the pipe model to draw
				m_PipeControl.PipeModel = pipeModel;
				m_PipeControl.OnPipeModelChanged(pipeModel, PipeModel.ePipeChange.PipeComponentsChange); //Update Range Text Box
			}

			// A transducer-only change keeps the current data and zoom.
			if (bTranducerTypeChange)
				return;

			InternalClear();
			if (m_RealTimeCorrelation != null)
			{
				// Reloads the ranges so that later additions build on the correlator's current
				// list.
				m_Ranges = m_RealTimeCorrelation.PeakSupressionsSeconds;
			}
			Refresh();
		}

		/// <summary>
		/// Zooms the correlation graph back to its default unzoomed zoom amount and zoom centre
		/// </summary>
		public void ZoomOutCorrelation()
		{
			if (ScaleSeries1!=null)
				ZoomCorrelation(ScaleSeries1.Length / 2, 1);
		}

		public void OnPipeModelChanged(PipeModel pipeModel, PipeModel.ePipeChange pipeChange)
		{
			this.Initialise(pipeChange == PipeModel.ePipeChange.TransducersChange);
		}

		public void OnNewLeakTest(LeakTest leakTest, RealTimeCorrelation rtc)
		{
			m_LeakTest = leakTest;
			this.m_RealTimeCorrelation = rtc;
			m_MainPipeModel = leakTest.PipeModel;
			this.Initialise(false); //Don't destroy correlation data.
			if (!m_LeakTest.IsSaved())
			{
				// Unsaved tests start with the cursor at time 0.
				DrawCursor(0); //reset to graph beginning so that distance to leak can be calculated when the user wants it..
			}
		}

		public void OnFilterChange()
		{
			this.Initialise(false);
		}

		private delegate void DelegateOnNewCorrelation(CorrelatorData correlatorData);

		/// <summary>
		/// Allows the correlation graph to display a new correlation
		/// </summary>
		public void OnCorrelation(CorrelatorData correlatorData)
		{
			if (this.InvokeRequired)
			{
				// Marshals to the UI thread. BeginInvoke returns without waiting for the update.
				this.BeginInvoke(new DelegateOnNewCorrelation(OnCorrelation), new object[] { correlatorData });
			}
			else
			{
				// An empty result keeps the previous times, scale, distances and correlation.
				if (correlatorData.m_AdjustedTimes.Length > 0)
				{
					m_Times = correlatorData.m_AdjustedTimes;
					ZoomCentreIndex = m_Times.Length / 2;

					ScaleSeries1 = m_Times;
					// A quarter of the first time's magnitude. For example, -0.45 gives 0.1125.
					VerticalGridWidth = System.Math.Abs(m_Times[0]) / 4;

					m_Distances = correlatorData.m_AdjustedDistances;
					m_Correlation = correlatorData.m_AdjustedCorrelation;
					DataSeries1 = m_Correlation;
				}

				// Only the first result of a non-real-time run restores the stored cursor time.
				// The flag is cleared after any result.
				if(m_bFirstRun && !m_bIsRealtime)
				{
					DrawCursor(m_RealTimeCorrelation.CursorPositionSeconds);
				}
				m_bFirstRun = false;


				// Repaints at most every 300 ms. Data arriving in between is stored but not drawn
				// until a later refresh.
				if ((DateTime.Now - m_LastRefreshTime).TotalMilliseconds < 300)
					return; //Don't refresh
				m_LastRefreshTime = DateTime.Now;
				base.Refresh();
			}

		}

		/// <summary>
		/// Sets up the pipe control to work with the correlation graph and sets up any extra
		/// needed initialization needs to graph control
		/// </summary>
		public void Initialise(MainForm mainForm, PipeControl pipeControl)
		{
			//Initialise pipe control
			m_PipeControl = pipeControl;
			m_MainForm = mainForm;
			//Initialise correlation graph
			ScaleSeries1 = m_fltHorizontalCorrelationScale;
			// Offsets the pipe by a third of the cursor bar height, rounded up, so it lines up
			// with the graph. For example, a height of 10 adds 4.
			m_PipeControl.LeftMargin = this.Location.X + 
						(int) Math.Ceiling((float)CursorBarHeight/3);
			m_PipeControl.RightMargin = m_PipeControl.LeftMargin;

            m_PipeControl.SetCursorVisibility(true); // false for Black and White.

		}
		#endregion

		public void OnCorrelatingChange(bool bCorrelating, bool bRealtime)
		{
			m_bCorrelating = bCorrelating;
			m_bIsRealtime = bRealtime;
			// Starting a run marks the first result. Ending a real-time run moves the cursor to
			// the peak.
			if (m_bCorrelating)
			{
				m_bFirstRun = true;
			}
			else
			{
				if (bRealtime)
				{
					this.GoToPeak();
				}
			}
			base.Refresh();
		}

		public Bitmap GetImage(Size size)
		{
			Bitmap objBmp = null;
			Graphics graphics = Graphics.FromImage(new Bitmap(size.Width, size.Height));
			// Cursor moves are disabled and the cursor hidden so neither appears in the image.
			// Both are restored afterwards.
			CursorMoveModeEnum mode = base.CursorMoveMode;
			base.CursorMoveMode = CursorMoveModeEnum.None;
			CursorModeEnum cursorMode = base.CursorMode;
			base.CursorMode = CursorModeEnum.Invisible;
			RectangleF rcClient = m_rcClient;
			m_rcClient = new RectangleF(rcClient.Location, size);
			
			base.InternalOnLayout();
			PaintEventArgs pea = new PaintEventArgs(graphics, new Rectangle(new Point((int)m_rcClient.Location.X, (int)m_rcClient.Location.Y), size));
			this.OnPaint(pea);
			// Cloned so the returned bitmap is independent of the control's own buffer.
			objBmp = (Bitmap)m_objBmp.Clone();
			//Reset the move mode cursor mode
			base.CursorMoveMode = mode;
			base.CursorMode = cursorMode;

			// The on-screen rectangle is restored before re-laying out, so the control returns to
			// its normal size.
			m_rcClient = rcClient;
			base.InternalOnLayout();
			return objBmp;
		}

		public void GoToPeak()
		{
			if (m_Correlation == null)
				return;
			FloatVector fvCorr = new FloatVector(m_Correlation);
			// An all-zero correlation has no meaningful peak, so the cursor is left where it is.
			// Focus is taken either way.
			if (fvCorr.RMS > 0)
			{
				float timeSeconds = m_Times[fvCorr.IndexOfPeak];
				DrawCursor(timeSeconds);
				this.Refresh();
			}
			this.Focus();
		}

		public void SetTransducers(Transducer left, Transducer right)
		{
			m_LeftTransducer = left;
			m_RightTransducer = right;
			m_PipeControl.LocationLeft = this.GetPipeLabel(m_LeftTransducer.colorId);
			m_PipeControl.LocationRight = this.GetPipeLabel(m_RightTransducer.colorId);
			this.Refresh();
		}

		public string GetPipeLabel(Transducer.ColorId colour)
		{
			// Colours other than red and blue get an empty label.
			string strLocation = "";
			switch (colour)
			{
				case (Transducer.ColorId.Red):
					strLocation = Language.srRedChannel;
					break;
				case (Transducer.ColorId.Blue):
					strLocation = Language.srBlueChannel;
					break;
			}
			return strLocation;
		}
	}
}
