using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Valmebex.Correlators.Controls
{
	public class LineGraphControl : UserControl
	{
		public delegate void CursorMoved( object sender, LineGraphControlEventArgs e );
		public delegate void DragComplete( object sender, LineGraphControlEventArgs e );

		public event CursorMoved OnCursorMoved;
		public event DragComplete OnDragComplete;		 
		
		public enum DragModeEnum
		{
			None,
			Enabled,
		}
		
		public enum DisplayModeEnum
		{
			Line,
			Area,
			Bar,

			Unknown,
			Lines = Line, AlwaysShowData = Line
		}

		public enum CursorModeEnum
		{
			None,
			TrackingLine,
			FixedLine,	
			IndicatorLine,
			Invisible = None, Vertical = FixedLine,
		}
		
		public enum CursorMoveModeEnum
		{
			Graph,
			Handle,
			Free = Graph, Snap = Graph, None = Graph,
		}

		public enum OriginModeEnum
		{
			LeftOrigin,
			CentreOrigin,
			Left = LeftOrigin, Centre = CentreOrigin, Center = CentreOrigin,
		}


		#region CONSTANTS
		public const float MINIMUM_GRID_WIDTH = 0.5f;
		public const int MINIMUM_GRID_HEIGHT = 20;
		public const int DEFAULT_POINTS_PER_BAR = 5;
		public const int MINIMUM_HORIZONTAL_GRIDLESS_BORDER = 10;
		public const int MINIMUM_RESIZEABLE_SIZE = 100;
		public const float DEFAULT_CURSOR_BAR_HEIGHT = 10f;
		public const int MINIMUM_VERTICAL_GRIDLESS_BORDER = 10;
		private const int DESIGNTIME_DATA_SIZE = 811;
		private int M_MinumumDragPixels = 4;

		#region Internal State
		protected System.Nullable<System.Drawing.Point> m_MouseDownPosition = null;
		private DisplayModeEnum m_enmDisplayMode = DisplayModeEnum.Line;
		private OriginModeEnum m_enmOriginMode = OriginModeEnum.LeftOrigin;
		protected RectangleF m_rcClient;
		protected RectangleF m_rcGraph;
 
		[NonSerialized()]
		protected System.Drawing.Bitmap m_objBmp	= null;
		[NonSerialized()]
		private System.Drawing.Bitmap m_objBmpCursorClone = null;

		[NonSerialized()]
		private System.Drawing.Bitmap m_objScaleClone = null;
		private RectangleF m_rcScaleCloneRect;

		private int m_nLastCursorPositionScaleIndex = -1;

		private Point m_ptOldMouseCursorPosition;

		private System.Drawing.Drawing2D.SmoothingMode m_enmSmoothingMode;
		private System.Drawing.Color m_clrFillColor;
		private System.Drawing.Color m_LightGradientColor;
		private System.Drawing.Color m_DarkGradientColor;
		private bool m_bUseGradientFile;
		private System.Drawing.Brush m_BackgroundGradientBrush;
		private System.ComponentModel.Container components;
		#endregion

		#region Data Series1 Data Members
		/// <summary>
		/// The border width of the control
		/// </summary>
		private int m_intBorderWidth = 20;
		/// <summary>
		/// The border height of the control
		/// </summary>
		private int m_intBorderHeight = 10;				

		/// <summary>
		/// For designer preview only
		/// </summary>
		private static System.Drawing.PointF[] m_ptfDataSeries_DesignTime;
		/// <summary>
		/// A series of x, y points
		/// </summary>
		private System.Drawing.PointF[] m_ptfDataSeries1 = m_ptfDataSeries_DesignTime;
		/// <summary>
		/// A series of x,y points
		/// </summary>
		private System.Drawing.PointF[] m_ptfDataSeries2;
		/// <summary>
		/// A series of x,y points
		/// </summary>
		private System.Drawing.PointF[] m_ptfDataSeries3;
		/// <summary>
		/// A series of x,y points
		/// </summary>
		private System.Drawing.PointF[] m_ptfDataSeries4;


		/// <summary>
		/// The bars to plot when in Bar DisplayMode.
		/// </summary>
		private RectangleF[] m_rcfDataSeries1;

		/// <summary>
		/// The data series 1 values.
		/// </summary>
		private float[] m_fltDataSeries1;
		/// <summary>
		/// The individual scale points.
		/// </summary>
		private float[] m_fltScaleSeries1;


		/// <summary>
		/// The number of data points averaged into each bar.
		/// </summary>
		private int m_intPointsPerBar = DEFAULT_POINTS_PER_BAR;
		#endregion

		#region Member Variables
		/// <summary>
		/// Zoom factor ratio. A zoom factor of 1 = no zoom, 0.5 = half zoom (zoom out), 2.0 = double zoom (zoom in), etc.
		/// </summary>
		private float m_fltZoomFactor = 1.0f;
		/// <summary>
		/// The current amplification applied to the data.
		/// </summary>
		private float m_fltAmplificationFactor = 1.0f;
		/// <summary>
		/// The horizontal scaling factor ensuring the data matches the display.
		/// </summary>
		private float m_fltHorizontalScalingFactor = 1.0f;
		/// <summary>
		/// The vertical scaling factor ensuring the data matches the display.
		/// </summary>
		private float m_fltVerticalScalingFactor = 1.0f;
		/// <summary>
		/// The largest value in the data
		/// </summary>
		private float m_fltDataMaxValue1;
		/// <summary>
		/// The smallest value in the data
		/// </summary>
		private float m_fltDataMinValue1;
		/// <summary>
		/// The color used for the outline border.
		/// </summary>
		private System.Drawing.Color m_clrOutlineBorderColor = System.Drawing.Color.Black;
		/// <summary>
		/// The width of the outlinw border.
		/// </summary>
		private int m_intOutlineBorderWidth = 1;

		/// <summary>
		/// The largest value in the data
		/// </summary>
		private float m_fltDataMaxValue2;
		/// <summary>
		/// The smallest value in the data
		/// </summary>
		private float m_fltDataMinValue2;
		/// <summary>
		/// The color used for the data series plot.
		/// </summary>
		private System.Drawing.Color m_clrDataSeries2 = System.Drawing.Color.Blue;

		/// <summary>
		/// The largest value in the data
		/// </summary>
		private float m_fltDataMaxValue3;
		/// <summary>
		/// The smallest value in the data
		/// </summary>
		private float m_fltDataMinValue3;
		/// <summary>
		/// The color used for the data series plot.
		/// </summary>
		private System.Drawing.Color m_clrDataSeries3 = System.Drawing.Color.Green;

		/// <summary>
		/// The largest value in the data
		/// </summary>
		private float m_fltDataMaxValue4;
		/// <summary>
		/// The smallest value in the data
		/// </summary>
		private float m_fltDataMinValue4;
		/// <summary>
		/// The color used for the data series plot.
		/// </summary>
		private System.Drawing.Color m_clrDataSeries4 = System.Drawing.Color.Yellow;

		/// <summary>
		/// The largest value in the data
		/// </summary>
		private float m_fltDataMaxValue;
		/// <summary>
		/// The smallest value in the data
		/// </summary>
		private float m_fltDataMinValue;
		
		/// <summary>
		/// The data series 2 plot, maybe null
		/// </summary>
		private float[] m_fltDataSeries2;
		/// <summary>
		/// The data series 3 plot, maybe null
		/// </summary>
		private float[] m_fltDataSeries3;
		/// <summary>
		/// The data series 4 plot, maybe null
		/// </summary>
		private float[] m_fltDataSeries4;
		#endregion

		#region Grid Member Variables
		/// <summary>
		/// The width of the vertical lines in Series1 units
		/// </summary>
		private float m_fltVerticalGridWidth = 0.5f;
		/// <summary>
		/// The spacing of the horizontal lines in pixels
		/// </summary>
		private int m_intHorizontalGridHeight = 20;
		/// <summary>
		/// The scaling factor between the grid width and the scale
		/// </summary>
		private float m_fltVerticalGridScalingFactor = 1.0f;
		/// <summary>
		/// Show a grid of vertical lines on the graph
		/// </summary>
		private bool m_blnShowVerticalGrid = true;		
		/// <summary>
		/// The index into the scale where Scale X = 0
		/// </summary>
		private int m_intScaleSeries1ZeroIndex = -1;
		/// <summary>
		/// The index into the scale about which the graph is zoomed
		/// </summary>
		private int m_intScaleSeries1_ZoomCentreIndex = -1;
		/// <summary>
		/// Show a grid of horizontal lines on the graph
		/// </summary>
		private bool m_blnShowHorizontalGrid;		
		/// <summary>
		/// The color of the grid.
		/// </summary>
		private System.Drawing.Color m_clrGridColor = System.Drawing.Color.DarkGray;
		/// <summary>
		/// The line-style to draw the vertical grid
		/// </summary>
		private System.Drawing.Drawing2D.DashStyle m_enmVerticalGridStyle = System.Drawing.Drawing2D.DashStyle.Dot;
		/// <summary>
		/// The line-style to draw the horizontal grid
		/// </summary>
		private System.Drawing.Drawing2D.DashStyle m_enmHorizontalGridStyle = System.Drawing.Drawing2D.DashStyle.Dot;
		/// <summary>
		/// The font to use for the optional scale numbers displayed on the X-Axis
		/// </summary>
		private System.Drawing.Font m_objScaleFont = Control.DefaultFont;
		/// <summary>
		/// A multiplier to be applied to the scale values before rendering.
		/// </summary>
		private float m_fltScaleSeries1Multiplier = 1.0f;
		/// <summary>
		/// A descriptive text to be displayed at the extreme right of the scale.
		/// </summary>
		private string m_strScaleLegend = "";
		/// <summary>
		/// The numeric format of the scale text
		/// </summary>
		private string m_strScale1Format = "###0";
		#endregion

		#region Cursor Member Variables
		private System.Drawing.Point m_ptMouseCursorPosition = new System.Drawing.Point(-1,-1);
		private System.Drawing.Color m_clrCursorColor = System.Drawing.Color.Red;

		private System.Drawing.Color m_clrCursorHandleFillColor = System.Drawing.Color.Yellow;
		private System.Drawing.Color m_clrCursorHandleOutlineColor = System.Drawing.Color.Goldenrod;
		private float m_fltCursorBarHeight = DEFAULT_CURSOR_BAR_HEIGHT;

		private bool m_blnDrawCursor;
		private CursorModeEnum m_enmCursorMode;
		private CursorMoveModeEnum m_enmCursorMoveMode;
		protected bool m_blnMouseDown;
		private int m_intIndicatorPosition = -1;

		/// <summary>
		/// Toggles a redraw op the graph.
		/// </summary>
		private bool m_blnIsDirty = true;
		#endregion

		#region Drag Member Variables
		private System.Drawing.Point m_ptMouseDraggingStartPosition = new System.Drawing.Point(0,0);
		private System.Drawing.Point m_ptMouseDraggingEndPosition = new System.Drawing.Point(0,0);
		private System.Drawing.Color m_clrDraggingColor = System.Drawing.Color.PeachPuff;
		private System.Drawing.Color m_clrDraggingOutlineColor = System.Drawing.Color.Goldenrod;
		protected bool m_blnDragging;
		private System.Drawing.Bitmap m_objBmpDragAreaClone;
		private float m_fltBmpDraggingPos;
		private DragModeEnum m_enmDragMode;
		#endregion


		#region Resize Member Variables
		private bool m_blnResizeable = true;
		private int m_intMinSize = 100;
		#endregion
		#endregion

		#region PUBLIC INTERFACE

		#region Basic behaviours
		/// <summary>
		/// Create a new control.
		/// </summary>
		public LineGraphControl()
		{
			InitializeComponent();

			m_rcClient = this.ClientRectangle;
			float fltScaleTextHeight = 0.0f;
			if (ScaleFont != null)
			{
				fltScaleTextHeight = ScaleFont.GetHeight();
			}

			switch( m_enmCursorMoveMode )
			{
				case CursorMoveModeEnum.Handle:
					m_rcGraph = new RectangleF( 
						(float) Math.Ceiling( (m_rcClient.Left + m_intBorderWidth + m_intOutlineBorderWidth + m_fltCursorBarHeight / 3)), 
						m_rcClient.Top + m_intBorderHeight + m_intOutlineBorderWidth + m_fltCursorBarHeight, 
						(float) Math.Floor( m_rcClient.Width - 2 * m_intBorderWidth - 2 * m_intOutlineBorderWidth - 2 * m_fltCursorBarHeight / 3), 
						(m_rcClient.Height - 2 * m_intBorderHeight - 2 * m_intOutlineBorderWidth - m_fltCursorBarHeight) - (float) Math.Ceiling( fltScaleTextHeight ));
					break;

				default:
					m_rcGraph = new RectangleF( 
						m_rcClient.Left + m_intBorderWidth + m_intOutlineBorderWidth, 
						m_rcClient.Top + m_intBorderHeight + m_intOutlineBorderWidth, 
						m_rcClient.Width - 2 * m_intBorderWidth - 2 * m_intOutlineBorderWidth, 
						(m_rcClient.Height - 2 * m_intBorderHeight - 2 * m_intOutlineBorderWidth) - (float) Math.Ceiling( fltScaleTextHeight ));
					break;
			}


		}

		/// <summary>
		/// Cleanup
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// LineGraphControl
			// 
			this.Cursor = System.Windows.Forms.Cursors.Cross;
			this.DoubleBuffered = true;
			this.Name = "LineGraphControl";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Redraw, if required, when updating control state.
		/// </summary>
		public override void Refresh()
		{
			// From another thread only Invalidate is called, which leaves the repaint to the UI
			// thread.
			m_blnIsDirty = true;
			if ( this.InvokeRequired )
			{
				this.Invalidate();
			}
			else
			{
				base.Refresh();
			}
		}


		/// <summary>
		/// Handle resize events
		/// </summary>
		/// <param name="levent"></param>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			lock( this )
			{	
			
				// While the client width is zero the layout is skipped, which leaves the old
				// rectangles and bitmap in place.
				m_rcClient = this.ClientRectangle;

				if( m_rcClient.Width > 0 )
				{
					InternalOnLayout();
					Refresh();
				}
			}
			
		}

		/// <summary>
		/// Calculates the internal scaling required
		/// </summary>
		protected void InternalOnLayout()
		{

			float fltScaleTextHeight = 0.0f;
			if (ScaleFont != null)
			{
				fltScaleTextHeight = ScaleFont.GetHeight();
			}


			// Holds the old graph width so the cursor X can be moved in proportion to the new
			// width.
			float fltSliderOffset = m_rcGraph.Width;
			switch( m_enmCursorMoveMode )
			{
				
				case CursorMoveModeEnum.Handle:
					m_rcGraph = new RectangleF( 
						(float) Math.Ceiling( (m_rcClient.Left + m_intBorderWidth + m_intOutlineBorderWidth + m_fltCursorBarHeight / 3)), 
						m_rcClient.Top + m_intBorderHeight + m_intOutlineBorderWidth + m_fltCursorBarHeight, 
						(float) Math.Floor( m_rcClient.Width - 2 * m_intBorderWidth - 2 * m_intOutlineBorderWidth - 2 * m_fltCursorBarHeight / 3), 
						(m_rcClient.Height - 2 * m_intBorderHeight - 2 * m_intOutlineBorderWidth - m_fltCursorBarHeight) - (float) Math.Ceiling( fltScaleTextHeight ));
					break;

				default:
					m_rcGraph = new RectangleF( 
						m_rcClient.Left + m_intBorderWidth + m_intOutlineBorderWidth, 
						m_rcClient.Top + m_intBorderHeight + m_intOutlineBorderWidth, 
						m_rcClient.Width - 2 * m_intBorderWidth - 2 * m_intOutlineBorderWidth, 
						(m_rcClient.Height - 2 * m_intBorderHeight - 2 * m_intOutlineBorderWidth) - (float) Math.Ceiling( fltScaleTextHeight ));
					break;
			}
			
			// The brush is rebuilt on every layout because it is tied to the current graph
			// rectangle; 270 degrees runs the gradient from dark at the bottom to light at the
			// top.
			m_BackgroundGradientBrush = new LinearGradientBrush(m_rcGraph, m_DarkGradientColor, m_LightGradientColor, (float)270);
			
			fltSliderOffset = fltSliderOffset / m_rcGraph.Width;
			if ( m_ptMouseCursorPosition.X > -1 )
			{
				// Example: old width 400 and new width 800 give a ratio of 0.5, so X 100 becomes
				// 200.
				m_ptMouseCursorPosition.X = (int) (m_ptMouseCursorPosition.X / fltSliderOffset);
				m_blnDrawCursor = true;
			}

			if ( DesignMode )
			{
				// In the designer, the static preview data takes the place of series 1, and its
				// range is recomputed so the preview scales to fit.
				m_ptfDataSeries1 = LineGraphControl.m_ptfDataSeries_DesignTime;
				m_fltDataMaxValue = float.MinValue;
				m_fltDataMinValue = float.MaxValue;
				for (int i = 0; i < m_ptfDataSeries1.Length; i++)
				{
					m_fltDataMinValue = Math.Min(m_fltDataMinValue, m_ptfDataSeries1[i].Y);
					m_fltDataMaxValue = Math.Max(m_fltDataMaxValue, m_ptfDataSeries1[i].Y);
				}
			}

			int intNumPoints = Math.Max( Math.Max( m_ptfDataSeries1 == null ? 0 : m_ptfDataSeries1.Length, m_ptfDataSeries2 == null ? 0 : m_ptfDataSeries2.Length ),
				Math.Max( m_ptfDataSeries3 == null ? 0 : m_ptfDataSeries3.Length, m_ptfDataSeries4 == null ? 0 : m_ptfDataSeries4.Length ) );
			if ( intNumPoints > 0 )
			{
				m_fltHorizontalScalingFactor = m_rcGraph.Width / (float) intNumPoints;
				m_fltVerticalScalingFactor = m_rcGraph.Height / (m_fltDataMaxValue - m_fltDataMinValue);
			}
			else
			{
				m_fltHorizontalScalingFactor = 1.0f;
				m_fltVerticalScalingFactor = 1.0f;
			}
			if ( m_fltScaleSeries1 != null )
			{
				// Uses Length-2 as the last index, so at least two scale points are needed here;
				// the ScaleSeries1 setter drops to Length-1 when there are two points or fewer.
				float xScaleRange = m_fltScaleSeries1[m_fltScaleSeries1.Length - 2] - m_fltScaleSeries1[0];
				m_fltVerticalGridScalingFactor = (float) xScaleRange / m_rcGraph.Width;
			}

			if (!m_rcClient.IsEmpty)
			{
				// A new back buffer is made for each new client size; the old one is disposed
				// first.
				if ( m_objBmp != null ) m_objBmp.Dispose();
				m_objBmp = new System.Drawing.Bitmap( (int) m_rcClient.Width, (int) m_rcClient.Height );
			}
		}

		protected override void OnPaintBackground( PaintEventArgs e )
		{
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			lock( this )
			{
				// Everything is drawn into the m_objBmp back buffer and copied to the screen in
				// one step at the end.
				Graphics g = Graphics.FromImage( m_objBmp );
				try
				{ // we are forcing a managed graphic image to get painted when all windows messaging for graphics may have been suspended.
					// A full redraw overwrites the pixels that the stored cursor and drag clones
					// came from, so the clones are thrown away rather than pasted back.
					if ( m_blnIsDirty )
					{
						RedrawGraph( g );
						if ( m_objBmpCursorClone != null )
						{
							m_objBmpCursorClone.Dispose();
							m_objBmpCursorClone = null;
						}
						if ( m_objBmpDragAreaClone != null )
						{
							m_objBmpDragAreaClone.Dispose();
							m_objBmpDragAreaClone = null;
						}
					}

					// Pastes back the pixels saved under the previous cursor line, which removes
					// that line without redrawing the graph.
					if ( m_objBmpCursorClone != null )
					{
						g.DrawImage( m_objBmpCursorClone, m_ptOldMouseCursorPosition.X, m_rcGraph.Top );
						m_objBmpCursorClone.Dispose();
						m_objBmpCursorClone = null;
					}
					// The same restore for the drag area, pasted at the X position it was copied
					// from.
					if ( m_objBmpDragAreaClone != null )
					{
						g.DrawImage( m_objBmpDragAreaClone, m_fltBmpDraggingPos, m_rcGraph.Top );
						m_objBmpDragAreaClone.Dispose();
						m_objBmpDragAreaClone = null;
					}

				
					if ( m_blnDragging )
					{
						// Saves the pixels under the drag span before they are painted over, so
						// the next paint can restore them.
						m_fltBmpDraggingPos = Math.Min( m_ptMouseDraggingStartPosition.X, m_ptMouseDraggingEndPosition.X );
						// The width includes both end columns, hence the +1.
						RectangleF rF = new RectangleF( m_fltBmpDraggingPos, m_rcGraph.Top, Math.Abs( m_ptMouseDraggingEndPosition.X - m_ptMouseDraggingStartPosition.X ) + 1, m_rcGraph.Height );
						rF.Intersect( m_rcGraph );

						if (rF.Width > 0)
						{
							PixelFormat objPixFormat = m_objBmp.PixelFormat;
							try
							{	
								m_objBmpDragAreaClone = m_objBmp.Clone( rF, objPixFormat );						
								g.SetClip( m_rcGraph ); // constrain drawing area to the canvas
								
								Pen dragCursorPen = new Pen(m_clrDraggingOutlineColor, 1 );
								g.DrawLine( dragCursorPen, m_ptMouseDraggingStartPosition.X, m_rcGraph.Top + 1, m_ptMouseDraggingStartPosition.X, m_rcGraph.Bottom - 2 );
								
							}
							catch( System.OutOfMemoryException ){
							}
						}						
					}

					if( ( m_blnDrawCursor ) || ( m_enmCursorMode == CursorModeEnum.FixedLine ) || ( m_enmCursorMode == CursorModeEnum.IndicatorLine ) )
					{						
						// while the cursor can be drawn anywhere, we can only get the image from our canvas
						RectangleF rC = new RectangleF( m_ptMouseCursorPosition.X, m_rcGraph.Top, 1, m_rcGraph.Height );
						PixelFormat objPixFormat = m_objBmp.PixelFormat;
						try
						{
							rC.Intersect( m_rcGraph );
							if (rC.Width > 0)
							{
								m_objBmpCursorClone = m_objBmp.Clone( rC, objPixFormat );						
								g.SetClip( m_rcGraph ); // constrain drawing area to the canvas
								
								Pen cursorPen = new Pen (m_clrCursorColor, 1 );

								g.DrawLine( cursorPen, m_ptMouseCursorPosition.X, m_rcGraph.Top + 1, m_ptMouseCursorPosition.X, m_rcGraph.Bottom - 2 );
								// Remembers where this clone belongs, so the next paint pastes it
								// back at that same column.
								m_ptOldMouseCursorPosition = m_ptMouseCursorPosition;
							}						
							
							if ( m_enmCursorMoveMode == CursorMoveModeEnum.Handle )
							{
								DrawCursorBar( g, m_ptMouseCursorPosition.X );
							}
	
						}
						catch( System.OutOfMemoryException )
						{
						}

					}

					if ( m_blnDragging )
					{
						// while the cursor can be drawn anywhere, we can only get the image from our canvas
						RectangleF rC = new RectangleF( m_ptMouseDraggingEndPosition.X, m_rcGraph.Top, 1, m_rcGraph.Height );
						try
						{
							rC.Intersect( m_rcGraph );
							if (rC.Width > 0)
							{
								g.SetClip( m_rcGraph ); // constrain drawing area to the canvas
								
								Pen cursorPen = new Pen (m_clrDraggingOutlineColor, 1 );
								g.DrawLine( cursorPen,  m_ptMouseDraggingEndPosition.X, m_rcGraph.Top + 1, m_ptMouseDraggingEndPosition.X, m_rcGraph.Bottom - 2 );
							}						

							// Refresh() does not clear out the area behind the resized marker
							// so, we re-draw the marker as 50% transparent.
							SolidBrush sb = new SolidBrush( System.Drawing.Color.FromArgb( 128, m_clrDraggingColor ) );
							g.FillRectangle( sb, Math.Min(m_ptMouseDraggingStartPosition.X, m_ptMouseDraggingEndPosition.X ) + 1, m_rcGraph.Top + 1, Math.Abs(m_ptMouseDraggingEndPosition.X - m_ptMouseDraggingStartPosition.X) - 1, m_rcGraph.Height - 2 );
						}
						catch( System.OutOfMemoryException )
						{
						}
					}

					e.Graphics.DrawImage( m_objBmp, m_rcClient.X, m_rcClient.Y );
					// Without a held button the cursor is shown only for one paint; mouse movement
					// or DrawCursor has to set the flag again.
					if ( m_blnMouseDown == false )
					{
						m_blnDrawCursor = false;
					}
				}
				catch( System.ArgumentNullException )
				{}
				finally
				{
					g.Dispose();
				}
			}
		}

		#region Mouse Handling Code
		/// <summary>
		/// Respond to the mouse entering this control's window. 
		/// </summary>
		protected override void OnMouseEnter( System.EventArgs e )
		{
			lock( this )
			{
				if ( m_enmCursorMode == CursorModeEnum.TrackingLine )
				{
					m_blnDrawCursor = true;
				}
			}		
			base.OnMouseEnter( e );
		}

		/// <summary>
		/// Respond to mouse movements by updating the tracking position
		/// </summary>
		protected override void OnMouseMove( System.Windows.Forms.MouseEventArgs e )
		{
			// A drag starts only when dragging is enabled, the press landed inside the graph, and
			// the mouse has moved more than M_MinumumDragPixels horizontally since the press.
			// Otherwise a plain click would count as a zero-width drag.
			m_blnDragging = m_enmDragMode == LineGraphControl.DragModeEnum.Enabled && m_MouseDownPosition.HasValue && m_rcGraph.Contains(m_MouseDownPosition.Value) && Math.Abs(m_MouseDownPosition.Value.X - e.X) > M_MinumumDragPixels;

			lock( this )
			{
				
				// Above the graph is the handle strip; the hand cursor shows within a third of the
				// cursor-bar height on either side of the cursor.
				if (e.Y < m_rcGraph.Top) {
					if ( (m_enmCursorMoveMode == CursorMoveModeEnum.Handle) && (e.X <= m_ptMouseCursorPosition.X + (m_fltCursorBarHeight / 3 ))
						&& (e.X >= m_ptMouseCursorPosition.X - (m_fltCursorBarHeight / 3)) ) {
						Cursor.Current = Cursors.Hand;
					} else {
						Cursor.Current = Cursors.Arrow;
					}
				} else
					if ((e.Y > m_rcGraph.Top) && (e.Y < (m_rcGraph.Bottom - 1)) && (e.X > (m_rcGraph.Left)) && (e.X < (m_rcGraph.Right - 1)) ) {
					Cursor.Current = Cursors.Cross;
				} else {
					Cursor.Current = Cursors.Arrow;
				}			
									
				if ( m_blnDrawCursor )
				{
					// Clamped to Left+1..Right-2, which matches the inset the cursor lines are
					// drawn with.
					m_ptMouseCursorPosition.X = (int) Math.Max( m_rcGraph.Left + 1, Math.Min( m_rcGraph.Right - 2, e.X ));
					m_ptMouseCursorPosition.Y = (int) Math.Max( m_rcGraph.Top, Math.Min( m_rcGraph.Bottom, e.Y ));
				}
				if ( m_blnDragging )
				{
					m_ptMouseDraggingEndPosition.X = (int) Math.Max( m_rcGraph.Left + 1, Math.Min( m_rcGraph.Right - 2, e.X ));
					m_ptMouseDraggingEndPosition.Y = (int) Math.Max( m_rcGraph.Top, Math.Min( m_rcGraph.Bottom, e.Y ));
				}
			}

			base.OnMouseMove( e );

			lock( this )
			{
				if ( m_blnDrawCursor )
				{
					if (( m_enmCursorMode == CursorModeEnum.FixedLine ) || ( m_enmCursorMode == CursorModeEnum.IndicatorLine ))
					{
						if ((OnCursorMoved != null) && (ScaleSeries1 != null))
						{
							// The index is clamped, so the array lookup on the next line stays in
							// range.
							m_nLastCursorPositionScaleIndex = ConvertPixelPositionToScaleIndex( m_ptMouseCursorPosition.X );
							float fltScaleValue = ScaleSeries1[m_nLastCursorPositionScaleIndex];
							OnCursorMoved.Invoke( this, new LineGraphControlEventArgs( this, LineGraphControlEventArgs.eState.CursorMoved, m_nLastCursorPositionScaleIndex, fltScaleValue ) );

						}
					}				
					// we use refresh() as Invalidate() and Refresh() seem to delay the drawing of the cursor.
					base.Refresh();
				}
				if ( m_blnDragging )
				{
					// we use refresh() as Invalidate() and Refresh() seem to delay the drawing of the cursor.
					base.Refresh();
				}
			}
		}

		/// <summary>
		/// Respond to mouse movements outside the bounds of this control's window, by 
		/// resetting the tracking position
		/// </summary>
		protected override void OnMouseLeave( System.EventArgs e )
		{
			lock( this )
			{
				if ( ( m_blnDrawCursor ) && ( m_enmCursorMode == CursorModeEnum.TrackingLine ) )
				{
					m_blnDrawCursor = false;
					// we use refresh() as Invalidate() and Refresh() seem to delay the drawing of the cursor.
					base.Refresh();
				}
			}
			base.OnMouseLeave( e );
		}

		/// <summary>
		/// Manage the mouse cursor when the user presses the mouse button
		/// </summary>
		protected override void OnMouseDown( System.Windows.Forms.MouseEventArgs e )
		{
			m_MouseDownPosition = new Point(e.X, e.Y);

			lock( this )
			{
				m_blnMouseDown = true;
			
				// Presses outside the graph's horizontal span set m_blnMouseDown but start neither
				// a cursor move nor a drag.
				if ( ( e.X > m_rcGraph.Left ) && ( e.X < m_rcGraph.Right ) ) // mouse must be in the bounds of the graph
				{
					switch( m_enmCursorMoveMode )
					{
						case CursorMoveModeEnum.Handle:
							// In Handle mode the cursor is picked up only above the graph, and a
							// drag starts only inside it.
							if ( e.Y < m_rcGraph.Top)
							{
								if ( m_enmCursorMode == CursorModeEnum.FixedLine )
								{									
									m_blnDrawCursor = true;
								}
							}
							else if ( ( e.Y <= m_rcGraph.Bottom ) && ( m_enmDragMode == DragModeEnum.Enabled ) )
							{
									m_ptMouseDraggingStartPosition.X = e.X;
									m_ptMouseDraggingStartPosition.Y = e.Y;
							}


							break;
						default: // CursorMoveModeEnum.Graph
							if ( m_enmCursorMode == CursorModeEnum.FixedLine )
							{									
								m_blnDrawCursor = true;
							}
							if ( m_enmDragMode == DragModeEnum.Enabled )
							{
								m_ptMouseDraggingStartPosition.X = e.X;
								m_ptMouseDraggingStartPosition.Y = e.Y;
							}
							break;
					}				
				}					
			}
			base.OnMouseDown( e );
		}

		/// <summary>
		/// Management code executed when the user releases the mouse button.
		/// </summary>
		protected override void OnMouseUp( System.Windows.Forms.MouseEventArgs e )
		{
			m_MouseDownPosition = null;

			lock( this )
			{
				m_blnMouseDown = false;
				if ( m_enmCursorMode == CursorModeEnum.FixedLine )
				{									
					m_blnDrawCursor = false;
				}

				if ( m_blnDragging )
				{
					if ( OnDragComplete != null )
					{
						// The ends are sorted by pixel and then again by value, so From is never
						// greater than To even if the scale descends.
						int intXPos = Math.Min( m_ptMouseDraggingEndPosition.X, m_ptMouseDraggingStartPosition.X );
						float fltXFrom = GetScale1Value( intXPos, (int) m_rcGraph.Top );

						int intXPos2 = Math.Max( m_ptMouseDraggingEndPosition.X, m_ptMouseDraggingStartPosition.X );
						float fltXTo = GetScale1Value( intXPos2, (int) m_rcGraph.Top );
						if ( fltXFrom > fltXTo )
						{
							float fltTmp = fltXTo;
							fltXTo = fltXFrom;
							fltXFrom = fltTmp;
						}
						// A drag whose two ends map to the same scale value raises no event.
						if ( fltXFrom != fltXTo )
						{
							OnDragComplete( this, new LineGraphControlEventArgs( this, LineGraphControlEventArgs.eState.DragCompleted, fltXFrom, fltXTo, intXPos, intXPos2 ) );
						}
					}
					m_blnDragging = false;
					// we use refresh() as Invalidate() and Refresh() seem to delay the removal of the marker.
					base.Refresh();
				}
			}
			base.OnMouseUp( e );
		}

		#endregion Mouse Handling Code
		#endregion



		[System.ComponentModel.Category( "Graph" )]
		[System.ComponentModel.Description( "The number of data points per bar, when in Bar DisplayMode." )]
		public int PointsPerBar
		{
			get
			{
				lock( this )
				{
					return m_intPointsPerBar;
				}
			}
			set
			{
				lock( this )
				{
					m_intPointsPerBar = value;
					AssembleBarModeDataSet();
				}
				Refresh();
			}
		}

		[System.ComponentModel.Category( "Graph" )]
		[System.ComponentModel.Description("The font for the optional scale numbers shown on the graph.")]
		public System.Drawing.Font ScaleFont
		{
			get
			{
				return m_objScaleFont;
			}
			set
			{
				m_objScaleFont = value;
				Refresh();
			}
		}

		[System.ComponentModel.Category( "Graph" )]
		[System.ComponentModel.Description("The text describing the optional scale numbers shown on the graph. This will be shown at the extreme right of the scale.")]
		public System.String ScaleLegend
		{
			get
			{
				return m_strScaleLegend;
			}
			set
			{
				m_strScaleLegend = value;
				Refresh();
			}
		}

		#region Grid member variables
		[System.ComponentModel.Category( "Graph" )]
		[System.ComponentModel.Description("The color of the optional grid shown on the graph.")]
		public System.Drawing.Color GridColor
		{
			get
			{
				return m_clrGridColor;
			}
			set
			{
				m_clrGridColor = value;
				Refresh();
			}
		}
		#endregion

		#region Drag member variables
		[System.ComponentModel.Category( "Graph" )]
		[System.ComponentModel.Description("The color used to represent a dragging operation.")]
		public System.Drawing.Color DraggingColor
		{
			get
			{
				return m_clrDraggingColor;
			}
			set
			{
				m_clrDraggingColor = value;
				Refresh();
			}
		}
		[System.ComponentModel.Category( "Graph" )]
		[System.ComponentModel.Description("The color used to draw the outline of a dragging operation.")]
		public System.Drawing.Color DraggingOutlineColor
		{
			get
			{
				return m_clrDraggingOutlineColor;
			}
			set
			{
				m_clrDraggingOutlineColor = value;
				Refresh();
			}
		}
		#endregion
		
		#region Cursor member variables
		[System.ComponentModel.Category( "Graph" )]
		[System.ComponentModel.Description("The color used to draw a cursor.")]
		public System.Drawing.Color CursorColor
		{
			get
			{
				return m_clrCursorColor;
			}
			set
			{
				m_clrCursorColor = value;
				Refresh();
			}
		}

		[System.ComponentModel.Category( "Graph" )]
		[System.ComponentModel.Description("The current drag mode. This can be used to enable or disable drag operations and events.")]
		public DragModeEnum DragMode
		{
			get
			{
				return m_enmDragMode;
			}
			set
			{
				m_enmDragMode = value; // used to enable or disable drag events
				if ( m_enmDragMode == DragModeEnum.None )
				{					
					m_blnDragging = false;
				}
				Refresh();
			}
		}

		[System.ComponentModel.Category( "Graph" )]
		[System.ComponentModel.Description("The current cursor mode. This can be used to enable or disable cursor behaviour.")]
		public CursorModeEnum CursorMode
		{
			get
			{
				return m_enmCursorMode;
			}
			set
			{
				m_enmCursorMode = value; // used to enable or disable cursor events & display
				if( m_enmCursorMode == CursorModeEnum.None )
				{
					m_blnDrawCursor = false;
				}
				Refresh();
			}
		}

		[System.ComponentModel.Category( "Graph" )]
		[System.ComponentModel.Description("The height of the cursor-bar used to display the optional cursor-handle.")]
		public float CursorBarHeight
		{
			get
			{
				return m_fltCursorBarHeight;
			}
			set
			{
				m_fltCursorBarHeight = value;				
				
				// Layout is not recomputed here, so a new bar height only changes the graph
				// rectangle at the next layout.
				if ( this.DesignMode )
				{
					Refresh();
				}				
			}
		}

		[System.ComponentModel.Category( "Graph" )]
		[System.ComponentModel.Description("The current cursor movement mode. This can be used to select the method for re-positioning the cursor.")]
		public CursorMoveModeEnum CursorMoveMode
		{
			get
			{
				return m_enmCursorMoveMode;
			}
			set
			{
				m_enmCursorMoveMode = value;
				Refresh();
			}
		}

		[System.ComponentModel.Category( "Graph" )]
		[System.ComponentModel.Description("The fill color of the optional cursor handle.")]
		public System.Drawing.Color CursorHandleFillColor
		{
			get
			{
				return m_clrCursorHandleFillColor;
			}
			set
			{
				m_clrCursorHandleFillColor = value;				
				if ( this.DesignMode )
				{
					Refresh();
				}
			}
		}

		[System.ComponentModel.Category( "Graph" )]
		[System.ComponentModel.Description("The outline color of the optional cursor handle.")]
		public System.Drawing.Color CursorHandleOutlineColor
		{
			get
			{
				return m_clrCursorHandleOutlineColor;
			}
			set
			{
				m_clrCursorHandleOutlineColor = value;
				if ( this.DesignMode )
				{
					Refresh();
				}
			}
		}

		[ System.ComponentModel.Browsable( false ) ]
		public int ZoomCentreIndex
		{
			get
			{
				lock( this )
				{
					return m_intScaleSeries1_ZoomCentreIndex;
				}
			}
			set
			{
				lock( this )
				{
					m_intScaleSeries1_ZoomCentreIndex = value;
				}
			}
		}
		
		[ System.ComponentModel.Browsable( false ) ]
		public int IndicatorPosition
		{
			get
			{
				lock( this )
				{
					return m_intIndicatorPosition;
				}
			}
			set
			{
				lock( this )
				{
					// The cursor goes back to the client origin first; if the index is invalid, it
					// stays there and m_intIndicatorPosition is not changed.
					this.m_ptMouseCursorPosition.X = (int) m_rcClient.X;
					this.m_ptMouseCursorPosition.Y = (int) m_rcClient.Y;
					if ( (ScaleSeries1 != null) && (value >= 0) && (value < ScaleSeries1.Length) )
					{
						m_intIndicatorPosition = value;
						// Placed with the same zoom and centre mapping that the mouse cursor uses.
						m_ptMouseCursorPosition.X = ConvertScaleIndexToPixelPosition( m_intIndicatorPosition );
					}
				}
			}
		}
		
		public int LastCursorPositionScaleIndex
		{
			get
			{
				return m_nLastCursorPositionScaleIndex;
			}
		}	
		#endregion

		[ System.ComponentModel.Browsable( false ) ]
		public bool IsDragging
		{
			get
			{
				lock( this )
				{
					return m_blnDragging;
				}
			}
		}

		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("Determines the way in which data is displayed by the control.")]
		public DisplayModeEnum DisplayMode
		{
			get
			{
				lock( this )
				{
					return m_enmDisplayMode;
				}
			}
			set
			{
				lock( this )
				{
					m_enmDisplayMode = value;
					
					if ( m_enmDisplayMode == DisplayModeEnum.Bar )
					{
						AssembleBarModeDataSet();
					}

				}

				Refresh();
			}
		}
		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("Determines the position of the horizontal scale origin.")]
		public OriginModeEnum OriginMode
		{
			get
			{
				lock( this )
				{
					return m_enmOriginMode;
				}
			}
			set
			{
				lock( this )
				{
					m_enmOriginMode = value;
				}
				Refresh();
			}
		}	

		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The color of the optional fill beneath the graph.")]
		public System.Drawing.Color FillColor
		{
			get
			{
				return m_clrFillColor;
			}
			set
			{
				m_clrFillColor = value;
				if ( this.DesignMode )
				{
					Refresh();
				}
			}
		}	

		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The smoothing-mode used to draw the graph lines.")]
		public System.Drawing.Drawing2D.SmoothingMode SmoothingMode
		{
			get
			{
				return m_enmSmoothingMode;
			}
			set
			{
				m_enmSmoothingMode = value;
				Refresh();
			}
		}

		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The line-style of the vertical grid shown on the graph.")]
		public System.Drawing.Drawing2D.DashStyle VerticalGridStyle
		{
			get
			{
				return m_enmVerticalGridStyle;
			}
			set
			{
				m_enmVerticalGridStyle = value;				
				Refresh();
			}
		}

		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The line-style of the horizontal grid shown on the graph.")]
		public System.Drawing.Drawing2D.DashStyle HorizontalGridStyle
		{
			get
			{
				return m_enmHorizontalGridStyle;
			}
			set
			{
				m_enmHorizontalGridStyle = value;
				Refresh();
			}
		}

		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("Set to true to display a grid of vertical lines.")]
		public bool ShowVerticalGrid
		{
			get
			{
				return m_blnShowVerticalGrid;
			}
			set
			{
				m_blnShowVerticalGrid = value;
				if ( this.DesignMode )
				{
					Refresh();
				}
			}
		}

		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("Set to true to display a grid of horizontal lines.")]
		public bool ShowHorizontalGrid
		{
			get
			{
				return m_blnShowHorizontalGrid;
			}
			set
			{
				m_blnShowHorizontalGrid = value;
				if ( this.DesignMode )
				{
					Refresh();
				}
			}
		}

		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The width spacing of the optional vertical grid lines displayed on the graph.")]
		public float VerticalGridWidth
		{
			get
			{
				return m_fltVerticalGridWidth;
			}
			set
			{				
				m_fltVerticalGridWidth = value;
				if ( m_fltScaleSeries1 != null )
				{
					float xScaleRange = m_fltScaleSeries1[m_fltScaleSeries1.Length - 2] - m_fltScaleSeries1[0];
					// This keeps the grid factor in step with the scale; the setter does not
					// change it.
					m_fltVerticalGridScalingFactor = (float) xScaleRange / m_rcGraph.Width;
				}
				if ( this.DesignMode )
				{
					Refresh();
				}
			}
		}			

		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The height spacing of the optional horizontal grid lines displayed on the graph.")]
		public int HorizontalGridHeight
		{
			get
			{
				lock( this )
				{
					return m_intHorizontalGridHeight;
				}
			}
			set
			{
				lock( this )
				{
					m_intHorizontalGridHeight = value;
				}
				this.Refresh();
			}
		}		

		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The width of the outline border around the graph.")]
		public int OutlineBorderWidth
		{
			get
			{
				lock( this )
				{
					return m_intOutlineBorderWidth;
				}
			}
			set
			{
				lock( this )
				{
					m_intOutlineBorderWidth = value;
				}
				this.Refresh();
			}
		}		

		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The color of the outline border around the graph.")]
		public System.Drawing.Color OutlineBorderColor
		{
			get
			{
				lock( this )
				{
					return m_clrOutlineBorderColor;
				}
			}
			set
			{
				lock( this )
				{
					m_clrOutlineBorderColor = value;
				}
				this.Refresh();
			}
		}		

		#region Data Series2 Properties
		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The color of the optional second data series.")]
		public System.Drawing.Color DataSeries2Color
		{
			get
			{
				lock( this )
				{
					return m_clrDataSeries2;
				}
			}
			set
			{
				lock( this )
				{
					m_clrDataSeries2 = value;
				}
				this.Refresh();
			}
		}		
		#endregion

		#region Data Series3 Properties
		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The color of the optional third data series.")]
		public System.Drawing.Color DataSeries3Color
		{
			get
			{
				lock( this )
				{
					return m_clrDataSeries3;
				}
			}
			set
			{
				lock( this )
				{
					m_clrDataSeries3 = value;
				}
				this.Refresh();
			}
		}		
		#endregion

		#region Data Series4 Properties
		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The color of the optional fourth data series.")]
		public System.Drawing.Color DataSeries4Color
		{
			get
			{
				lock( this )
				{
					return m_clrDataSeries4;
				}
			}
			set
			{
				lock( this )
				{
					m_clrDataSeries4 = value;
				}
				this.Refresh();
			}
		}		
		#endregion

		#region Main Properties
		/// <summary>
		/// The width of the outer border around the graph.
		/// </summary>
		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The width of the border around the graph.")]
		public int BorderWidth
		{
			get 
			{
				int intReturnValue = 0;
				lock( this )
				{
					intReturnValue = m_intBorderWidth;
				}
				return intReturnValue;
			}
			set 
			{
				lock( this )
				{
					m_intBorderWidth = value;
				}
				Refresh();
			}
		}

		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The height of the border around the graph.")]
		public int BorderHeight
		{
			get 
			{
				int intReturnValue = 0;
				lock( this )
				{
					intReturnValue = m_intBorderHeight;
				}
				return intReturnValue;
			}
			set 
			{
				lock( this )
				{
					m_intBorderHeight = value;
				}
				Refresh();
			}
		}

		/// <summary>
		/// An array of data to plot.
		/// </summary>
		[ System.ComponentModel.Browsable( false ) ]
		public float[] DataSeries1
		{
			get 
			{
				float[] retVal = null;
				lock( this )
				{
					retVal = m_fltDataSeries1;
				}
				return retVal;
			}
			set 
			{
				lock( this )
				{
					m_fltDataMaxValue1 = float.MinValue;
					m_fltDataMinValue1 = float.MaxValue;
					m_fltDataSeries1 = value;
					
					if ( m_fltDataSeries1 == null )
					{
						m_ptfDataSeries1 = null;
					}
					else if ( ( m_ptfDataSeries1 == null ) || ( m_ptfDataSeries1.Length != m_fltDataSeries1.Length ) )
					{
						m_ptfDataSeries1 =  new PointF[m_fltDataSeries1.Length]; 
					}


					int intNumPoints = 0;
					// The combined range starts from this series' freshly reset sentinels and then
					// takes in each other non-null series' stored min and max.
					m_fltDataMaxValue = m_fltDataMaxValue1;
					m_fltDataMinValue = m_fltDataMinValue1;
					
					if (m_fltDataSeries1 != null)
					{
						for (int i = 0; i < m_fltDataSeries1.Length; i ++)
						{
							// X is counted relative to the zero index, so the point where the
							// scale is nearest zero lands at X=0. With no scale the zero index is
							// -1, so X runs from 1.
							m_ptfDataSeries1[i].X = i - m_intScaleSeries1ZeroIndex;							
							m_ptfDataSeries1[i].Y = m_fltDataSeries1[i];
							m_fltDataMinValue1 = Math.Min(m_fltDataMinValue1, m_fltDataSeries1[i]);
							m_fltDataMaxValue1 = Math.Max(m_fltDataMaxValue1, m_fltDataSeries1[i]);
						}
						intNumPoints = m_fltDataSeries1.Length;
						m_fltDataMinValue = Math.Min(m_fltDataMinValue1, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue1, m_fltDataMaxValue);

						if (DisplayMode == DisplayModeEnum.Bar) {
							AssembleBarModeDataSet();
						}
					}
					if ( !m_rcClient.IsEmpty && ( m_objBmp != null ) ) m_objBmp.Dispose();
					if (m_fltDataSeries2 != null)
					{
						intNumPoints = Math.Max(intNumPoints, m_fltDataSeries2.Length);
						m_fltDataMinValue = Math.Min(m_fltDataMinValue2, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue2, m_fltDataMaxValue);
					}
					if (m_fltDataSeries3 != null)
					{
						intNumPoints = Math.Max(intNumPoints, m_fltDataSeries3.Length);
						m_fltDataMinValue = Math.Min(m_fltDataMinValue3, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue3, m_fltDataMaxValue);
					}
					if (m_fltDataSeries4 != null)
					{
						intNumPoints = Math.Max(intNumPoints, m_fltDataSeries4.Length);
						m_fltDataMinValue = Math.Min(m_fltDataMinValue4, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue4, m_fltDataMaxValue);
					}
					// With no data in any series, one point per pixel keeps the horizontal factor
					// at 1.
					if (intNumPoints == 0)
					{
						intNumPoints = (int) m_rcGraph.Width;
					}
					m_fltHorizontalScalingFactor = m_rcGraph.Width / (float) intNumPoints;
					m_fltVerticalScalingFactor = m_rcGraph.Height / (m_fltDataMaxValue - m_fltDataMinValue);
					
					if (!m_rcClient.IsEmpty)
					{
						m_objBmp = new System.Drawing.Bitmap( (int) m_rcClient.Width, (int) m_rcClient.Height );
					}
				}
			}
		}

		/// <summary>
		/// An array containing scale values for the X-Axis
		/// </summary>
		[ System.ComponentModel.Browsable( false ) ]
		public float[] ScaleSeries1
		{
			get 
			{
				float[] retVal = null;
				lock( this )
				{
					retVal = m_fltScaleSeries1;
				}
				return retVal;
			}
			set 
			{
				lock ( this )
				{
					// The zero index is the entry with the smallest absolute value; on a tie the
					// first one wins.
					m_intScaleSeries1ZeroIndex = -1; // not found
					m_fltScaleSeries1 = value;					
					if ( m_fltScaleSeries1 != null )
					{
						float xScaleRange;
						if (m_fltScaleSeries1.Length > 2) {
							xScaleRange = m_fltScaleSeries1[m_fltScaleSeries1.Length - 2] - m_fltScaleSeries1[0];
						} else {
							xScaleRange = m_fltScaleSeries1[m_fltScaleSeries1.Length - 1] - m_fltScaleSeries1[0];
						}
						m_fltVerticalGridScalingFactor = (float) xScaleRange / m_rcGraph.Width;
						float minZero = float.MaxValue;
						for (int i = 0; i < m_fltScaleSeries1.Length; i ++)
						{
							float value2 = Math.Abs(m_fltScaleSeries1[i]);
							if (value2 < minZero) {
								minZero = value2;
								m_intScaleSeries1ZeroIndex = i;
							}
						}
						// The zoom centre defaults to the middle entry only while it is still
						// unset (-1).
						if ( this.m_intScaleSeries1_ZoomCentreIndex == -1 )
						{
							ZoomCentreIndex = (int) (m_fltScaleSeries1.Length / 2);
						}
					}
				}
			}
		}

		/// <summary>
		/// Scaling factor applied to the grid values before display.
		/// </summary>
		[ System.ComponentModel.Category( "Data" ) ]
		[System.ComponentModel.Description("A factor by which x-scale values will be multiplied (series 1).")]
		public float ScaleSeries1Multiplier
		{
			get 
			{
				float retVal = 1.0f;
				lock( this )
				{
					retVal = m_fltScaleSeries1Multiplier;
				}
				return retVal;
			}
			set 
			{
				lock( this )
				{
					m_fltScaleSeries1Multiplier = value;
				}
			}
		}

		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("The format for the optional scale numbers shown on the graph.")]
		public string ScaleSeries1Format
		{
			get 
			{
				string strReturnValue;
				lock( this )
				{
					strReturnValue = m_strScale1Format;
				}
				return strReturnValue;
			}
			set 
			{
				lock( this )
				{
					m_strScale1Format = value;
				}
				Refresh();
			}
		}

		#region Data Series2 Properties
		/// <summary>
		/// An array of data to plot.
		/// </summary>
		[ System.ComponentModel.Browsable( false ) ]
		public float[] DataSeries2
		{
			get 
			{
				float[] retVal = null; 
				lock( this )
				{
					retVal = m_fltDataSeries2;
				}
				return retVal;
			}
			set 
			{
				lock( this )
				{
					m_fltDataMaxValue2 = float.MinValue;
					m_fltDataMinValue2 = float.MaxValue;
					m_fltDataSeries2 = value;

					if ( m_fltDataSeries2 == null )
					{
						m_ptfDataSeries2 = null;
					}
					else if ( ( m_ptfDataSeries2 == null ) || ( m_ptfDataSeries2.Length != m_fltDataSeries2.Length ) )
					{
						m_ptfDataSeries2 =  new PointF[m_fltDataSeries2.Length];
					}
					
					int intNumPoints = 0;
					m_fltDataMaxValue = m_fltDataMaxValue2;
					m_fltDataMinValue = m_fltDataMinValue2;
					if ( !m_rcClient.IsEmpty && ( m_objBmp != null ) ) m_objBmp.Dispose();
					
					if (m_fltDataSeries2 != null)
					{
						for (int i = 0; i < m_fltDataSeries2.Length; i ++)
						{
							m_ptfDataSeries2[i].X = i - m_intScaleSeries1ZeroIndex;							
							m_ptfDataSeries2[i].Y = m_fltDataSeries2[i];
							m_fltDataMinValue2 = Math.Min(m_fltDataMinValue2, m_fltDataSeries2[i]);
							m_fltDataMaxValue2 = Math.Max(m_fltDataMaxValue2, m_fltDataSeries2[i]);
						}
						intNumPoints = m_fltDataSeries2.Length;
						m_fltDataMinValue = Math.Min(m_fltDataMinValue2, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue2, m_fltDataMaxValue);
					}
					if (m_fltDataSeries1 != null)
					{
						intNumPoints = Math.Max(intNumPoints, m_fltDataSeries1.Length);
						m_fltDataMinValue = Math.Min(m_fltDataMinValue1, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue1, m_fltDataMaxValue);
					}
					if (m_fltDataSeries3 != null)
					{
						intNumPoints = Math.Max(intNumPoints, m_fltDataSeries3.Length);
						m_fltDataMinValue = Math.Min(m_fltDataMinValue3, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue3, m_fltDataMaxValue);
					}
					if (m_fltDataSeries4 != null)
					{
						intNumPoints = Math.Max(intNumPoints, m_fltDataSeries4.Length);
						m_fltDataMinValue = Math.Min(m_fltDataMinValue4, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue4, m_fltDataMaxValue);
					}
					if (intNumPoints == 0)
					{
						intNumPoints = (int) m_rcGraph.Width;
					}
					m_fltHorizontalScalingFactor = m_rcGraph.Width / (float) intNumPoints;
					m_fltVerticalScalingFactor = m_rcGraph.Height / (m_fltDataMaxValue - m_fltDataMinValue);
					
					if (!m_rcClient.IsEmpty)
					{
						m_objBmp = new System.Drawing.Bitmap( (int) m_rcClient.Width, (int) m_rcClient.Height );					
					}
				}
			}
		}
		#endregion

		#region Data Series3 Properties
		/// <summary>
		/// An array of data to plot.
		/// </summary>
		[ System.ComponentModel.Browsable( false ) ]
		public float[] DataSeries3
		{
			get 
			{
				float[] retVal = null;
				lock( this )
				{
					retVal = m_fltDataSeries3;
				}
				return retVal;
			}
			set 
			{
				lock( this )
				{
					m_fltDataMaxValue3 = float.MinValue;
					m_fltDataMinValue3 = float.MaxValue;
					m_fltDataSeries3 = value;
					if ( m_fltDataSeries3 == null )
					{
						m_ptfDataSeries3 = null;
					}
					else if ( ( m_ptfDataSeries3 == null ) || ( m_ptfDataSeries3.Length != m_fltDataSeries3.Length ) )
					{
						m_ptfDataSeries3 =  new PointF[m_fltDataSeries3.Length]; 
					}
					
					int intNumPoints = 0;
					m_fltDataMaxValue = m_fltDataMaxValue3;
					m_fltDataMinValue = m_fltDataMinValue3;
					if ( !m_rcClient.IsEmpty && ( m_objBmp != null ) ) m_objBmp.Dispose();

					if (m_fltDataSeries3 != null)
					{
						for (int i = 0; i < m_fltDataSeries3.Length; i ++)
						{
							m_ptfDataSeries3[i].X = i - m_intScaleSeries1ZeroIndex;							
							m_ptfDataSeries3[i].Y = m_fltDataSeries3[i];
							m_fltDataMinValue3 = Math.Min(m_fltDataMinValue3, m_fltDataSeries3[i]);
							m_fltDataMaxValue3 = Math.Max(m_fltDataMaxValue3, m_fltDataSeries3[i]);
						}
						intNumPoints = m_fltDataSeries3.Length;
						m_fltDataMinValue = Math.Min(m_fltDataMinValue3, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue3, m_fltDataMaxValue);
					}
					if (m_fltDataSeries1 != null)
					{
						intNumPoints = Math.Max(intNumPoints, m_fltDataSeries1.Length);
						m_fltDataMinValue = Math.Min(m_fltDataMinValue1, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue1, m_fltDataMaxValue);
					}
					if (m_fltDataSeries2 != null)
					{
						intNumPoints = Math.Max(intNumPoints, m_fltDataSeries2.Length);
						m_fltDataMinValue = Math.Min(m_fltDataMinValue2, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue2, m_fltDataMaxValue);
					}
					if (m_fltDataSeries4 != null)
					{
						intNumPoints = Math.Max(intNumPoints, m_fltDataSeries4.Length);
						m_fltDataMinValue = Math.Min(m_fltDataMinValue4, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue4, m_fltDataMaxValue);
					}
					if (intNumPoints == 0)
					{
						intNumPoints = (int) m_rcGraph.Width;
					}
					m_fltHorizontalScalingFactor = m_rcGraph.Width / (float) intNumPoints;
					m_fltVerticalScalingFactor = m_rcGraph.Height / (m_fltDataMaxValue - m_fltDataMinValue);
					if (!m_rcClient.IsEmpty)
					{
						m_objBmp = new System.Drawing.Bitmap( (int) m_rcClient.Width, (int) m_rcClient.Height );
					}
				}
			}
		}
		#endregion

		#region Data Series4 Properties
		/// <summary>
		/// An array of data to plot.
		/// </summary>
		[ System.ComponentModel.Browsable( false ) ]
		public float[] DataSeries4
		{
			get 
			{
				float[] retVal = null;
				lock( this )
				{
					retVal = m_fltDataSeries4;
				}
				return retVal;
			}
			set 
			{
				lock( this )
				{
					m_fltDataMaxValue4 = float.MinValue;
					m_fltDataMinValue4 = float.MaxValue;
					m_fltDataSeries4 = value;
					
					if ( m_fltDataSeries4 == null )
					{
						m_ptfDataSeries4 = null;
					}
					else if ( ( m_ptfDataSeries4 == null ) || ( m_ptfDataSeries4.Length != m_fltDataSeries4.Length ) )
					{
						m_ptfDataSeries4 =  new PointF[m_fltDataSeries4.Length]; 
					}

					int intNumPoints = 0;
					m_fltDataMaxValue = m_fltDataMaxValue4;
					m_fltDataMinValue = m_fltDataMinValue4;
					if ( !m_rcClient.IsEmpty && ( m_objBmp != null ) ) m_objBmp.Dispose();
					
					if (m_fltDataSeries4 != null)
					{
						for (int i = 0; i < m_fltDataSeries4.Length; i ++)
						{
							m_ptfDataSeries4[i].X = i - m_intScaleSeries1ZeroIndex;
							m_ptfDataSeries4[i].Y = m_fltDataSeries4[i];
							m_fltDataMinValue4 = Math.Min(m_fltDataMinValue4, m_fltDataSeries4[i]);
							m_fltDataMaxValue4 = Math.Max(m_fltDataMaxValue4, m_fltDataSeries4[i]);
						}
						intNumPoints = m_fltDataSeries4.Length;
						m_fltDataMinValue = Math.Min(m_fltDataMinValue4, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue4, m_fltDataMaxValue);
					}
					if (m_fltDataSeries1 != null)
					{
						intNumPoints = Math.Max(intNumPoints, m_fltDataSeries1.Length);
						m_fltDataMinValue = Math.Min(m_fltDataMinValue1, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue1, m_fltDataMaxValue);
					}
					if (m_fltDataSeries2 != null)
					{
						intNumPoints = Math.Max(intNumPoints, m_fltDataSeries2.Length);
						m_fltDataMinValue = Math.Min(m_fltDataMinValue2, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue2, m_fltDataMaxValue);
					}
					if (m_fltDataSeries3 != null)
					{
						intNumPoints = Math.Max(intNumPoints, m_fltDataSeries3.Length);
						m_fltDataMinValue = Math.Min(m_fltDataMinValue3, m_fltDataMinValue);
						m_fltDataMaxValue = Math.Max(m_fltDataMaxValue3, m_fltDataMaxValue);
					}
					if (intNumPoints == 0)
					{
						intNumPoints = (int) m_rcGraph.Width;
					}
					m_fltHorizontalScalingFactor = m_rcGraph.Width / (float) intNumPoints;
					m_fltVerticalScalingFactor = m_rcGraph.Height / (m_fltDataMaxValue - m_fltDataMinValue);
		
					if (!m_rcClient.IsEmpty)
					{
						m_objBmp = new System.Drawing.Bitmap( (int) m_rcClient.Width, (int) m_rcClient.Height );
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// The horizontal magnification (zooming in) factor applied to the data.
		/// </summary>
		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("A factor affecting the horizontal magnification.")]
		public float ZoomFactor
		{
			get 
			{
				float retVal = 0.0f;
				lock( this )
				{
					retVal = m_fltZoomFactor;
				}
				return retVal;
			}
			set 
			{
				lock( this )
				{
					m_fltZoomFactor = value;
					// A placed cursor (X above -1) is moved to follow its last scale index under
					// the new zoom.
					if ( this.m_ptMouseCursorPosition.X > -1 )
					{
						DrawCursor( m_nLastCursorPositionScaleIndex );
						this.m_blnDrawCursor = true;
					}
				}
				this.Refresh();
			}
		}

		/// <summary>
		/// The vertical amplification factor applied to the data.
		/// </summary>
		[ System.ComponentModel.Category( "Graph" ) ]
		[System.ComponentModel.Description("A factor affecting the vertical magnification.")]
		public float AmplificationFactor
		{
			get 
			{
				float retVal = 0.0f;
				lock( this )
				{
					retVal = m_fltAmplificationFactor;
				}
				return retVal;
			}
			set 
			{
				lock( this )
				{
					m_fltAmplificationFactor = value;
				}
				this.Refresh();
			}
		}

		public bool Resizeable
		{
			get
			{
				return m_blnResizeable;
			}
			set
			{
				m_blnResizeable = value;
			}
		}

		public int MinSize
		{
			get
			{
				return m_intMinSize;
			}
			set
			{
				m_intMinSize = value;
			}
		}

		#endregion
		#endregion

		#region INTERNAL IMPLEMENTATION
		static LineGraphControl()
		{
			// synthesise some fudge data to show up as a sample graph
			m_ptfDataSeries_DesignTime = new System.Drawing.PointF[LineGraphControl.DESIGNTIME_DATA_SIZE];
			System.Random r = new System.Random();
			for (int i = 0; i < LineGraphControl.DESIGNTIME_DATA_SIZE; i ++)
			{
				m_ptfDataSeries_DesignTime[i].X = i;
				// Random values fill the designer preview. Example: 1023/103 is about 9.93, so Y
				// stays within 0 to about 9.93.
				m_ptfDataSeries_DesignTime[i].Y = (float) r.Next(0, 1024) / 103.0f;
			}
		}

		/// <summary>
		/// Render a frame.
		/// </summary>
		protected virtual void RedrawGraph( Graphics g )
		{
			lock( this )
			{
				try
				{
					// Below 20 px in either direction nothing is drawn and the bitmap keeps its
					// previous frame; the finally block still clears the dirty flag.
					if ((m_rcGraph.Width < 20) ||
						(m_rcGraph.Height < 20))
					{
						return;
					}

					// The whole bitmap is cleared to the parent colour first, then only the graph
					// rectangle is cleared to this control's BackColor.
					g.Clear( Parent.BackColor );
					g.SetClip(m_rcGraph); // constrain drawing area to the canvas
					g.Clear(BackColor  );
					g.SetClip(m_rcClient); // constrain drawing area to the canvas


					if(m_bUseGradientFile)
						g.FillRectangle(m_BackgroundGradientBrush, m_rcGraph);

					DrawBackground( g, m_rcGraph );
					if ( ( ( m_ptfDataSeries1 != null ) && ( m_ptfDataSeries1.Length > 0 ) ) || 
						( ( m_ptfDataSeries2 != null ) && ( m_ptfDataSeries2.Length > 0 ) ) || 
						( ( m_ptfDataSeries3 != null ) && ( m_ptfDataSeries3.Length > 0 ) ) || 
						( ( m_ptfDataSeries4 != null ) && ( m_ptfDataSeries4.Length > 0 ) )
						)
					{
						// A flat data set (max equal to min) gives an infinite factor; plotting is
						// skipped then, while the border and grid are still drawn.
						if ( ( m_fltVerticalScalingFactor != 0 ) && ( !float.IsInfinity(m_fltVerticalScalingFactor) ) )
						{
							RectangleF rC = new RectangleF(m_rcGraph.X + 1, m_rcGraph.Y, m_rcGraph.Width - 2, m_rcGraph.Height - 1);
							g.SetClip( rC ); // constrain drawing area to the canvas

							//// Set up the drawing area to match the data points
							// set up a mirror image (flip around X axis) for the scaling factors.
							float fltScaledVerticalScalingFactor = m_fltAmplificationFactor * m_fltVerticalScalingFactor * -1;
							if (m_enmDisplayMode == DisplayModeEnum.Bar) {
								// Bar mode ignores amplification, because the bar rectangles are
								// already built from averaged values.
								fltScaledVerticalScalingFactor = m_fltVerticalScalingFactor * -1;
							}

							// Half the data range, used together with the minimum to put the
							// vertical midpoint of the data at the middle of the graph.
							float fltVerticalOffset = (m_fltDataMaxValue - m_fltDataMinValue) / 2;


	// +++++++++++++++++++++++++++++++++++++  ZOOM LEVEL
							float filtHorizontalScaledScalingFactor = m_fltZoomFactor * m_fltHorizontalScalingFactor;
	// +++++++++++++++++++++++++++++++++++++  ZOOM LEVEL
							int intHorizontalIndexOffset = 0;
							if ( this.OriginMode == OriginModeEnum.CentreOrigin )
							{
								intHorizontalIndexOffset = m_intScaleSeries1_ZoomCentreIndex;							
							}

							float fltScrollOffset = 0;
							float fltBarOffset = m_intOutlineBorderWidth + m_intBorderWidth;
							if ( m_fltScaleSeries1 != null )
							{
								fltScrollOffset = (float)intHorizontalIndexOffset / (float)( m_fltScaleSeries1.Length );
								float fltZeroIndexFraction = (float) m_intScaleSeries1ZeroIndex / (float)( m_fltScaleSeries1.Length );
								// Expresses the scroll as a fraction of the scale length: the zero
								// index stays fixed (at the middle with a centre origin, where the
								// grid draws the zoom centre), and the offset of the zoom centre from
								// it is scaled by the zoom factor and subtracted. Example: 800 points,
								// zero index 400, centre 500, zoom 2 gives 0.5-(0.625-0.5)*2=0.25.
								fltScrollOffset = ( m_enmOriginMode == OriginModeEnum.CentreOrigin ? 0.5f : fltZeroIndexFraction ) - ( fltScrollOffset - fltZeroIndexFraction) * m_fltZoomFactor;
								if ( m_enmCursorMoveMode == CursorMoveModeEnum.Handle )
								{
									fltBarOffset += m_fltCursorBarHeight / 3;
								}
							}
							// The offset is divided by the horizontal factor because it is
							// appended before ScaleTransform, so it is measured in data units and
							// later multiplied back into pixels.
							g.TranslateTransform( ( m_rcGraph.Width * fltScrollOffset + fltBarOffset ) / filtHorizontalScaledScalingFactor , m_rcGraph.Top / fltScaledVerticalScalingFactor + m_rcGraph.Height / (fltScaledVerticalScalingFactor * 2.0f) - (m_fltDataMinValue + fltVerticalOffset), MatrixOrder.Append );
				
							g.ScaleTransform(filtHorizontalScaledScalingFactor, fltScaledVerticalScalingFactor, MatrixOrder.Append);
							g.SmoothingMode = m_enmSmoothingMode;

							//// Draw the actual data points as lines.
						
							if ( m_ptfDataSeries1 != null && m_ptfDataSeries1.Length > 0 )
							{
								// A pen width of 1 divided by the larger scale factor keeps the
								// stroke about one pixel wide after the transform.
								Pen p = new Pen(ForeColor, 1 / Math.Max( filtHorizontalScaledScalingFactor, fltScaledVerticalScalingFactor ) );
								RectangleF clipBounds = g.ClipBounds;
								try
								{
									switch( this.m_enmDisplayMode )
									{
										case DisplayModeEnum.Line:
											if( m_ptfDataSeries1 != null )
											{
												// Mono strokes a line under very unequal scale factors as a
												// band, so the points are turned into pixels and drawn with
												// a one-pixel pen and no transform.
												PointF[] ptfPixels = (PointF[])m_ptfDataSeries1.Clone();
												Matrix transform = g.Transform;
												transform.TransformPoints( ptfPixels );
												g.ResetTransform();
												g.DrawLines( new Pen( ForeColor, 1 ), ptfPixels );
												g.Transform = transform;
											}
											break;
										case DisplayModeEnum.Area:
											SolidBrush fillBrush = new SolidBrush (m_clrFillColor);
											GraphicsPath gapth = new GraphicsPath();
										
											gapth.AddLine(m_ptfDataSeries1[0].X, clipBounds.Top, m_ptfDataSeries1[0].X, m_ptfDataSeries1[0].Y);
											gapth.AddLines( m_ptfDataSeries1 );
											gapth.AddLine(m_ptfDataSeries1[m_ptfDataSeries1.Length - 1].X, m_ptfDataSeries1[m_ptfDataSeries1.Length - 1].Y, m_ptfDataSeries1[m_ptfDataSeries1.Length - 1].X, clipBounds.Top);
											gapth.AddLine(m_ptfDataSeries1[m_ptfDataSeries1.Length - 1].X, clipBounds.Top, m_ptfDataSeries1[0].X, clipBounds.Top);
											g.FillPath(fillBrush, gapth);
											g.DrawPath( p, gapth );
											break;
										case DisplayModeEnum.Bar:
											SolidBrush fillBrush2 = new SolidBrush (m_clrFillColor);
											GraphicsPath gapth2 = new GraphicsPath();
										
											gapth2.AddRectangles( this.m_rcfDataSeries1 );
											g.FillPath(fillBrush2, gapth2);
											g.DrawPath( p, gapth2 );
											break;
									}	
								}
								catch( System.OverflowException )
								{
								}
								catch
								{
								}
							}
							if ( m_ptfDataSeries2 != null && m_ptfDataSeries2.Length > 0 )
							{
								Pen p = new Pen( m_clrDataSeries2, 1 / Math.Max( filtHorizontalScaledScalingFactor, fltScaledVerticalScalingFactor ) );
								try
								{
									g.DrawLines( p, m_ptfDataSeries2 );
								}
								catch( System.OverflowException )
								{
								}
								catch
								{
								}
							}
							if ( m_ptfDataSeries3 != null && m_ptfDataSeries3.Length > 0 )
							{
								Pen p = new Pen( m_clrDataSeries3, 1 / Math.Max( filtHorizontalScaledScalingFactor, fltScaledVerticalScalingFactor ) );
								try
								{
									g.DrawLines( p, m_ptfDataSeries3 );
								}
								catch( System.OverflowException )
								{
								}
								catch
								{
								}
							}
							if ( m_ptfDataSeries4 != null && m_ptfDataSeries4.Length > 0 )
							{
								Pen p = new Pen( m_clrDataSeries4, 1 / Math.Max( filtHorizontalScaledScalingFactor, fltScaledVerticalScalingFactor ) );
												
								RectangleF clipBounds = g.ClipBounds;
								try
								{
									// Series 4 is drawn against its own min and max, so it fills
									// the full graph height whatever the range of the other
									// series.
									fltScaledVerticalScalingFactor = m_rcGraph.Height / ( m_fltDataMaxValue4 - m_fltDataMinValue4 ) * -1;
									fltVerticalOffset = ( m_fltDataMaxValue4 - m_fltDataMinValue4 ) / 2;
												
									// The transform is rebuilt here without the scroll or
									// zoom-centre offset, so series 4 is placed from the outline
									// border only.
									g.ResetTransform();
									g.TranslateTransform( m_intOutlineBorderWidth / filtHorizontalScaledScalingFactor , m_rcGraph.Height / ( fltScaledVerticalScalingFactor * 2.0f) - (m_fltDataMinValue4 + fltVerticalOffset), MatrixOrder.Append );
									g.ScaleTransform(filtHorizontalScaledScalingFactor, fltScaledVerticalScalingFactor, MatrixOrder.Append);
												
									SolidBrush fillBrush = new SolidBrush ( System.Drawing.Color.FromArgb( 192, m_clrDataSeries4 ) );
									GraphicsPath gapth = new GraphicsPath();
									gapth.AddLine(m_ptfDataSeries4[0].X, clipBounds.Bottom, m_ptfDataSeries4[0].X, m_ptfDataSeries4[0].Y);
									gapth.AddLines( m_ptfDataSeries4 );
									gapth.AddLine(m_ptfDataSeries4[m_ptfDataSeries4.Length - 1].X, m_ptfDataSeries4[m_ptfDataSeries4.Length - 1].Y, m_ptfDataSeries4[m_ptfDataSeries4.Length - 1].X, clipBounds.Bottom);
									gapth.AddLine(m_ptfDataSeries4[m_ptfDataSeries4.Length - 1].X, clipBounds.Bottom, m_ptfDataSeries4[0].X, clipBounds.Bottom);
									g.FillPath(fillBrush, gapth);
									g.DrawPath( p, gapth );
								}
								catch( System.OverflowException )
								{
								}
								catch
								{
								}
							}
						}
					}
					DrawGrid (g, m_rcGraph);
				}
				catch( System.ArgumentNullException )
				{}
				finally
				{
					m_blnIsDirty = false;
				}
			}
		}

		/// <summary>
		/// Render the scale legend text.
		/// </summary>
		private void DrawScale1Legend( Graphics g, RectangleF rGraph, string a_strText )
		{	
			// define the colour/fonts to be used for the text
			SolidBrush brush = new SolidBrush(m_clrOutlineBorderColor);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Far;

			lock( this )
			{				
				// set up the maths for the vertical attributes

				SizeF TextSizeF = g.MeasureString(a_strText, ScaleFont, 100, format);
				RectangleF textArea = RectangleF.FromLTRB(rGraph.Left, rGraph.Bottom, rGraph.Right, rGraph.Bottom + TextSizeF.Height);


				// finally draw it.
				g.DrawString(a_strText, ScaleFont, brush, textArea, format);
			}
		}


		/// <summary>
		/// Render a scale value beneath the graph.
		/// </summary>
		private void DrawScale1Value( Graphics g, RectangleF rGraph, float a_fltOffset, int a_intScaleIndex )
		{	
			// define the colour/fonts to be used for the text
			SolidBrush brush = new SolidBrush(m_clrOutlineBorderColor);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;

			lock( this )
			{
				// determine the scaling demanded by the user. 
				float fltScaleValue = 0;
				int intScaleMode = 2;
				string strScaleFormat = m_strScale1Format;

				// More decimal places are used in rounding as the grid gets finer or the zoom gets
				// deeper; above a zoom of 10 the format gains decimal places too.
				if ( m_fltVerticalGridWidth < 0.02f ) // when we are closer than 0.02f, there is 0.01f between each scale, and we need the extra significant digit for proper display
				{
					intScaleMode = 3;
				}

				if ( this.m_fltZoomFactor > 5 ) // when we are zoomed to closer than 5F, there is 0.1D between each scale, and we need the extra significant digit for proper display
				{
					intScaleMode = 3;
				}
				if ( this.m_fltZoomFactor > 10 ) // when we are zoomed to closer than 10F, there is 0.01D between each scale, and we need the extra significant digit for proper display
				{
					intScaleMode = 4;
					strScaleFormat = m_strScale1Format + ".0";
				}
				if ( this.m_fltZoomFactor > 150 ) // when we are zoomed to closer than 150F, there is 0.001D between each scale, and we need the extra significant digit for proper display
				{
					intScaleMode = 5;
					strScaleFormat = m_strScale1Format + ".00";
				}
				
				try
				{ // sometimes we're giving an out of range value for the scale index.
					// so, at our present zoom scale, we calculate the text to be displayed as 1dp (10mm = 1cm, 10cm = 1m), 
					// 2dp (1mm = 0.1cm, 1cm = 0.1m) or 3dp precision (0.1mm = 0.01cm, 1mm = 0.01m) when more detail is demanded.
					a_intScaleIndex = Math.Max( 0, Math.Min( this.m_fltScaleSeries1.Length - 2, a_intScaleIndex ));
					fltScaleValue = (float) Math.Round( (double) this.m_fltScaleSeries1[a_intScaleIndex], intScaleMode );
					fltScaleValue *= m_fltScaleSeries1Multiplier;
				} 
				catch( System.IndexOutOfRangeException )
				{}
				string strScaleText = fltScaleValue.ToString(strScaleFormat).Trim();
				// set up the maths for the vertical attributes                   
				SizeF TextSizeF = g.MeasureString(strScaleText, ScaleFont, 100, format);
				RectangleF textArea = RectangleF.FromLTRB(rGraph.Left + a_fltOffset  - TextSizeF.Width/2, rGraph.Bottom, rGraph.Left + a_fltOffset  + TextSizeF.Width/2, rGraph.Bottom + TextSizeF.Height);
				RectangleF fullClientRange = RectangleF.FromLTRB( rGraph.Left,  rGraph.Bottom, rGraph.Right, rGraph.Bottom + TextSizeF.Height);
				RectangleF barArea = fullClientRange;
				barArea.Intersect( textArea );
																
				// The label is drawn centred only if it fits entirely beneath the graph; if not,
				// it is shifted inside the client area and drawn left-aligned.
				if ( barArea == textArea) 
				{
					// RectangleF textArea forms a valid left aligned string entirely within the RectangleF fullClientRange.
					g.DrawString(strScaleText, ScaleFont, brush, textArea, format);
				} 
				else if  ( textArea.Left < fullClientRange.Left ) // only draw the scale if it is in the area under the drawn graph
				{	 
					// RectangleF textArea forms a valid left aligned string across the left edge of RectangleF fullClientRange.
					if ( textArea.Left < m_rcClient.Left )
					{	// the string exceeds the drawable area. We draw our "button" against the edge of area.
						textArea.Offset( m_rcClient.Left - textArea.Left, 0 );	// move text onto the visible area
					}
					format.Alignment = StringAlignment.Near;   // draws wedged against left edge and vertically line aligned with the border.
					// The clip is widened by union, so the shifted label outside the graph is not
					// clipped away.
					g.SetClip(textArea, System.Drawing.Drawing2D.CombineMode.Union);	// mixes existing clipping area (if any) with our clipping area
					g.DrawString(strScaleText, ScaleFont, brush, textArea, format);
				}
				else if ( m_enmOriginMode == OriginModeEnum.CentreOrigin )
				{ 
					// RectangleF textArea forms a valid left aligned string moving off the right edge of RectangleF fullClientRange.
					if ( textArea.Right > m_rcClient.Right )
					{	// the string exceeds the drawable area. We draw our "button" against the edge of area.
						textArea.Offset( m_rcClient.Right - textArea.Right, 0 );	// move text onto the visible area
					}
					format.Alignment = StringAlignment.Near; // draws wedged against left edge and vertically line aligned with the border.
					g.SetClip(textArea, System.Drawing.Drawing2D.CombineMode.Union);	// mixes existing clipping area (if any) with our clipping area
					g.DrawString(strScaleText, ScaleFont, brush, textArea, format);
				}
			}
		}


		/// <summary>
		/// Render the grid.
		/// </summary>
		private void DrawGrid( Graphics g, RectangleF r )
		{			
			// define the colour of the grid to be used when drawing the grid
			System.Drawing.Pen p = new System.Drawing.Pen( m_clrGridColor , 1);
			System.Drawing.Drawing2D.SmoothingMode eSave = g.SmoothingMode;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default; 
					
			// we undo any matrix transformations
			g.ResetTransform();
			RectangleF rC = new 
				RectangleF ( m_rcClient.X  + 2,  m_rcClient.Y, m_rcClient.Width - 1, m_rcClient.Height);
			g.SetClip( rC ); // constrain drawing area to the canvas
			
			if( m_blnShowHorizontalGrid )
			{
				p.DashStyle = m_enmHorizontalGridStyle;

				// we need to start drawing in the middle of the vertical component
				int intCurrentPixel = (int) ( r.Height / 2 );
				int intPixelGap = intCurrentPixel;		
						
				// the middle should always be drawn
				g.DrawLine(p, r.Left + 1, r.Top + intCurrentPixel,
					r.Right - 1, r.Top + intCurrentPixel);		
						
				if ( m_intHorizontalGridHeight > 0 )
				{ // we only draw the grid next to the origin when we have a horizontal grid density
					intCurrentPixel -= m_intHorizontalGridHeight;
					
					// Stops 10 px below the top, and the loop below stops
					// DEFAULT_CURSOR_BAR_HEIGHT short of the bottom.
					while( ( intCurrentPixel > 10 ) )
					{ 
						// all the grid lines above the origin
						g.DrawLine(p, r.Left + 1, r.Top + intCurrentPixel,
							r.Right - 1, r.Top + intCurrentPixel);
						intCurrentPixel -= m_intHorizontalGridHeight;
					}
					intCurrentPixel = intPixelGap;

					while( intCurrentPixel < r.Height - LineGraphControl.DEFAULT_CURSOR_BAR_HEIGHT )
					{ 
						// all the grid lines below the origin
						g.DrawLine(p, r.Left + 1, r.Top + intCurrentPixel,
							r.Right - 1, r.Top + intCurrentPixel);
						intCurrentPixel += m_intHorizontalGridHeight; 
					}
				}
			}

			// we need to find the pixel where the data shows a X=0 reading
			if( m_blnShowVerticalGrid && m_fltScaleSeries1 != null )
			{
				p.DashStyle = m_enmVerticalGridStyle;

				float fltCurrentScaleIndex = 0;		
				int intCurrentPixel = 0;
				if ( m_enmOriginMode == OriginModeEnum.CentreOrigin )
				{
					fltCurrentScaleIndex = m_intScaleSeries1_ZoomCentreIndex;
					intCurrentPixel += (int) (r.Width / 2);
				}
				float fltCurrentGridScaleIndex = fltCurrentScaleIndex; // start to draw at the origin
				if ( fltCurrentGridScaleIndex > -1 )
				{
					float fltCurrentPixel = intCurrentPixel;
//			    target value = actual value x scaling factor
//			    target value / scaling factor = actual value 
				
					float fltVerticalGridScalingFactor = m_fltVerticalGridScalingFactor / m_fltZoomFactor;
					// Both the grid scaling factor and the grid width are divided by zoom, so
					// their ratio, the pixel step per grid line, does not depend on zoom.
					float fltVerticalGridWidthInPixels = m_fltVerticalGridWidth / m_fltZoomFactor;

					// Example: grid width 0.5 and a factor of 0.01 scale units per pixel give a
					// step of 50 px.
					float fltDataItemCountMovePerGridWidth = fltVerticalGridWidthInPixels / fltVerticalGridScalingFactor;
					// Converts the pixel step into scale indices for the labels. Example: step 50,
					// 800 points, width 400, zoom 1 gives 100 indices per line.
					float fltScaleMovePerGridWidth = ( fltDataItemCountMovePerGridWidth * m_fltScaleSeries1.Length ) / ( m_rcGraph.Width * m_fltZoomFactor );

					if (fltCurrentPixel > LineGraphControl.DEFAULT_CURSOR_BAR_HEIGHT)
					{		// the origin (centre) should always be drawn if we can see it
							g.DrawLine(p, r.Left + fltCurrentPixel, r.Top + 1,
								r.Left + fltCurrentPixel, r.Bottom - 1);						
					}				
					if ( ( ScaleFont != null ) && ( m_fltScaleSeries1 != null ) )
					{			
						DrawScale1Value( g, r, fltCurrentPixel, (int) System.Math.Round( fltCurrentGridScaleIndex , MidpointRounding.AwayFromZero ) );
					}				

					if (m_fltVerticalGridWidth > 0)
					{ // we only draw the grid next to the origin when we have a vertical grid density

						fltCurrentPixel -= fltDataItemCountMovePerGridWidth;
						int PixelPosition = (int) System.Math.Round( fltCurrentPixel , MidpointRounding.AwayFromZero );
						fltCurrentGridScaleIndex -= fltScaleMovePerGridWidth;
						// The test point is offset by DEFAULT_CURSOR_BAR_HEIGHT, so lines closer
						// than that to the edge are skipped.
						while( r.Contains( r.Left + (int)fltCurrentPixel - LineGraphControl.DEFAULT_CURSOR_BAR_HEIGHT, r.Top + 1 ))
						{ 
							// all the grid lines to the left of the origin
							g.DrawLine(p, r.Left + PixelPosition, r.Top + 1,
								r.Left + PixelPosition, r.Bottom - 1);

							if( ( ScaleFont != null ) && ( m_fltScaleSeries1 != null ) )
							{
								DrawScale1Value( g, r, PixelPosition, (int) System.Math.Round( fltCurrentGridScaleIndex , MidpointRounding.AwayFromZero ) );
							}

							fltCurrentPixel -= fltDataItemCountMovePerGridWidth;
							PixelPosition = (int) System.Math.Round( fltCurrentPixel, MidpointRounding.AwayFromZero ); 
							fltCurrentGridScaleIndex -= fltScaleMovePerGridWidth;
						}

						// A further label is drawn one step past the last line; DrawScale1Value
						// skips it if it falls outside the range it allows.
						if( ( ScaleFont != null ) && ( m_fltScaleSeries1 != null ) )
						{
							DrawScale1Value( g, r, PixelPosition, (int) System.Math.Round( fltCurrentGridScaleIndex , MidpointRounding.AwayFromZero ) );
						}

						fltCurrentPixel = intCurrentPixel + fltDataItemCountMovePerGridWidth;
						PixelPosition = (int) System.Math.Round( fltCurrentPixel , MidpointRounding.AwayFromZero );
						fltCurrentGridScaleIndex = fltCurrentScaleIndex + fltScaleMovePerGridWidth;
						while( r.Contains( r.Left + (int)fltCurrentPixel + LineGraphControl.DEFAULT_CURSOR_BAR_HEIGHT, r.Top + 1 ))
						{
							// all the grid lines to the right of the origin
							g.DrawLine(p, r.Left + PixelPosition, r.Top + 1,
								r.Left + PixelPosition, r.Bottom - 1);

							if( ( ScaleFont != null ) && ( m_fltScaleSeries1 != null ) )
							{
								DrawScale1Value( g, r, PixelPosition, (int) System.Math.Round( fltCurrentGridScaleIndex, MidpointRounding.AwayFromZero ) );
							}													
							fltCurrentPixel += fltDataItemCountMovePerGridWidth; 
							PixelPosition = (int) System.Math.Round( fltCurrentPixel , MidpointRounding.AwayFromZero );
							fltCurrentGridScaleIndex += fltScaleMovePerGridWidth;						
						}
						if( ( ScaleFont != null ) && ( m_fltScaleSeries1 != null ) )
						{
							DrawScale1Value( g, r, PixelPosition, (int) System.Math.Round( fltCurrentGridScaleIndex, MidpointRounding.AwayFromZero ) );
						}
					}
				}
				DrawScale1Legend( g, r, m_strScaleLegend );
			}
			
			// restore the status quo
			g.SmoothingMode = eSave;
			// The saved cursor-label image is thrown away on a grid redraw, because the pixels
			// underneath it have changed.
			if (m_objScaleClone != null)
			{
				m_objScaleClone.Dispose();
				m_objScaleClone = null;
			}

		}
		
		/// <summary>
		/// Render the outline border.
		/// </summary>
		private void DrawBackground( Graphics g, RectangleF r )
		{
			System.Drawing.Pen p = new Pen( m_clrOutlineBorderColor, m_intOutlineBorderWidth );
			lock( this )
			{
				g.DrawLine(p, r.Left, r.Top, r.Right - 1, r.Top);
				g.DrawLine(p, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1 );
				g.DrawLine(p, r.Right - 1, r.Bottom - 1, r.Left, r.Bottom - 1);
				g.DrawLine(p, r.Left, r.Bottom - 1, r.Left, r.Top);
			}
		}

		/// <summary>
		/// Average the data series 1 points into bars for the Bar DisplayMode.
		/// </summary>
		private void AssembleBarModeDataSet()
		{
			lock( this )
			{
				if ( m_ptfDataSeries1 != null )
				{
					// Remaining points that do not fill a whole bar are dropped. PointsPerBar of 0
					// would divide by zero here.
					int intNumBars = m_ptfDataSeries1.Length / m_intPointsPerBar;
					m_rcfDataSeries1 = new RectangleF[intNumBars];
					int intPointIndex = 0;
					for (int i = 0; i < intNumBars; i ++)
					{
						float fltBarX = m_ptfDataSeries1[intPointIndex].X;
						float fltBarHeight = 0.0f;
						for (int j = 0; j < m_intPointsPerBar; j ++)
						{
							fltBarHeight += m_ptfDataSeries1[intPointIndex++].Y;
						}
						fltBarHeight /= m_intPointsPerBar;
						// Every bar starts at series 1's minimum and is PointsPerBar data units
						// wide; its top is the mean Y of its points.
						m_rcfDataSeries1[i] = new RectangleF( fltBarX, m_fltDataMinValue1, m_intPointsPerBar, fltBarHeight - m_fltDataMinValue1 );
					}
				}
			}
		}

		/// <summary>
		/// Code to (optionally) render a cursor.
		/// </summary>
		private void DrawCursorBar( Graphics g, float a_fltPixelOffset )
		{
			try
			{
				lock( this )
				{
					// An offset of 0 or less draws no handle and no label.
					if ( a_fltPixelOffset > 0)
					{
						g.ResetTransform();
						RectangleF rC = new 
							RectangleF ( m_rcClient.X,  m_rcClient.Y, m_rcClient.Width - 1, m_fltCursorBarHeight);
						g.SetClip( rC ); // constrain drawing area to the canvas
						// Clears the handle strip above the graph so the previous handle
						// disappears.
						g.Clear(this.Parent.BackColor  );
						System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(this.m_clrCursorHandleFillColor);
						System.Drawing.Pen p = new System.Drawing.Pen(this.m_clrCursorHandleOutlineColor, 1);
	
	
						System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
						// The handle is two thirds of the bar height wide, a square that ends in a
						// point at the cursor. Example: bar 10 gives a width of 6, so the square
						// spans ±3 and the tip sits at Top+9.
						float fltLineWidth = (float) Math.Floor( 2 * m_fltCursorBarHeight / 3 );
						path.AddLine( a_fltPixelOffset -  fltLineWidth / 2 , m_rcClient.Top, a_fltPixelOffset +  fltLineWidth / 2 , m_rcClient.Top );
						path.AddLine( a_fltPixelOffset +  fltLineWidth / 2 , m_rcClient.Top, a_fltPixelOffset +  fltLineWidth / 2 , m_rcClient.Top + fltLineWidth );
						path.AddLine( a_fltPixelOffset +  fltLineWidth / 2 , m_rcClient.Top + fltLineWidth , a_fltPixelOffset , m_rcClient.Top + this.m_fltCursorBarHeight - 1 );
						path.AddLine( a_fltPixelOffset  , m_rcClient.Top + this.m_fltCursorBarHeight - 1 , a_fltPixelOffset -  fltLineWidth / 2 , m_rcClient.Top + fltLineWidth );
						path.AddLine( a_fltPixelOffset -  fltLineWidth / 2 , m_rcClient.Top + fltLineWidth , a_fltPixelOffset -  fltLineWidth / 2 , m_rcClient.Top );
						g.FillPath( b, path );
						g.DrawPath( p, path );
						
						// set up a clip for the text that appears just after the horiontal slider bar.
						rC = new 
							RectangleF ( m_rcClient.X,  m_rcGraph.Bottom , m_rcClient.Width - 1, (float) Math.Ceiling( ScaleFont.GetHeight() ) + 1);
						g.SetClip( rC ); // constrain drawing area to the canvas
						// prepare to draw the text
						System.Drawing.StringFormat f = new System.Drawing.StringFormat();
						f.LineAlignment = System.Drawing.StringAlignment.Near;
						f.Alignment = System.Drawing.StringAlignment.Center;
	
						float fltDisplayPosition = 0;
						// Only the upper bound is checked; the index is -1 until a cursor has been
						// placed, and the outer catch then swallows the failure.
						if ( this.m_nLastCursorPositionScaleIndex < this.ScaleSeries1.Length )
						{
							fltDisplayPosition = (float) ScaleSeries1[ m_nLastCursorPositionScaleIndex ];
						}
	
						float fltScaleValueDisplayed = 0;
						fltScaleValueDisplayed = (float)( fltDisplayPosition * m_fltScaleSeries1Multiplier );
	
						// determine text area, and draw it.
						SizeF TextSizeF = g.MeasureString("-9999", m_objScaleFont, 200, f);
	
	
						if (this.m_objScaleClone != null)
						{	// this is the old copy that was displayed.
							g.DrawImage( m_objScaleClone, m_rcScaleCloneRect );
							m_objScaleClone.Dispose();
							m_objScaleClone = null;
						}
						// Centred on the cursor, but clamped so it stays between the graph's left
						// and right edges.
						this.m_rcScaleCloneRect = new RectangleF(	System.Math.Min( m_rcGraph.X + m_rcGraph.Width - (float) Math.Ceiling( TextSizeF.Width ), System.Math.Max( m_rcGraph.X, a_fltPixelOffset - (float) Math.Ceiling( TextSizeF.Width / 2 ) ) ), 
																	m_rcGraph.Bottom - 1, (float) Math.Ceiling( TextSizeF.Width ), (float) Math.Ceiling( TextSizeF.Height ) + 1);
	
						System.Drawing.Imaging.PixelFormat objPixFormat = this.m_objBmp.PixelFormat;
						try
						{
							// Saves the pixels under the label so the next call can paste them
							// back before drawing the new one.
							m_objScaleClone = m_objBmp.Clone( m_rcScaleCloneRect, objPixFormat );					
	
							// erase the last display with a delightful shade of defined colour.
							g.FillRectangle( new System.Drawing.SolidBrush( Color.Cornsilk ), m_rcScaleCloneRect );
							g.DrawRectangle( new System.Drawing.Pen( Color.Tan, 1) , m_rcScaleCloneRect.X, m_rcScaleCloneRect.Y, m_rcScaleCloneRect.Width-1, m_rcScaleCloneRect.Height-1 );
	
							// do not allow the formatting to use scientific notation when displaying
							// values that are in reality very small.
							g.DrawString( fltScaleValueDisplayed.ToString("f1"), m_objScaleFont, new System.Drawing.SolidBrush( m_clrCursorHandleOutlineColor), new PointF( m_rcScaleCloneRect.X + m_rcScaleCloneRect.Width / 2 , m_rcScaleCloneRect.Y + 1 ), f );
						}
						catch( System.OutOfMemoryException )
						{
							m_objScaleClone = null;
						}
						
					}				
				}
			}
			catch( System.Exception )
			{
			}
		}



		#region External Interface
		#region Passthru member functions to allow viewing a graph by a visual "window"
		public void SetGradientFill(Color light, Color dark)
		{
			m_LightGradientColor = light;
			m_DarkGradientColor = dark;
			// Takes effect at the next redraw; the gradient brush itself is rebuilt only during
			// layout.
			m_bUseGradientFile = true;
		}

		public void StopUsingGradientFill()
		{
			m_bUseGradientFile = false;
		}

		/// <summary>
		/// The Y argument is not used. The index comes back clamped, but ScaleSeries1 must not be
		/// null.
		/// </summary>
		public float GetScale1Value( int a_intX, int a_intY )
		{
			float retVal = float.NaN;
			int intScale1ValueIndex = ConvertPixelPositionToScaleIndex( a_intX );		
			retVal = ScaleSeries1[intScale1ValueIndex];
			return retVal;
		}

		public float GetScale1StartDragValue( )
		{
			float retVal = float.NaN;
			// NaN unless a drag is in progress and it started inside the graph.
			if ( ( this.IsDragging ) && ( this.ScaleSeries1 != null ) && ( this.m_rcGraph.Contains( (float) this.m_ptMouseDraggingStartPosition.X, (float) this.m_ptMouseDraggingStartPosition.Y ) ) )
			{
				retVal = GetScale1Value( this.m_ptMouseDraggingStartPosition.X, this.m_ptMouseDraggingStartPosition.Y );
			}
			return retVal;
		}

		public void DrawCursor( int a_intIndex )
		{
			if( a_intIndex > -1 )
			{
				int intX = ConvertScaleIndexToPixelPosition( a_intIndex );
				this.m_blnDrawCursor = true;
				// Stored so that a later zoom or a cursor-bar redraw can find the cursor's scale
				// index again.
				m_nLastCursorPositionScaleIndex = a_intIndex; // we need to set this as otherwise it is not remembered.
				float fltScaleValue = ScaleSeries1[a_intIndex];
				// Clamped to the full graph span, unlike mouse tracking, which keeps a 1 px inset.
				this.m_ptMouseCursorPosition.X = (int) Math.Max( this.m_rcGraph.Left, Math.Min( this.m_rcGraph.Right, intX ));
				this.m_ptMouseCursorPosition.Y = (int) Math.Max( this.m_rcGraph.Top, Math.Min( this.m_rcGraph.Bottom, m_rcGraph.Bottom - (m_rcGraph.Height / 2) ));
				// we have modified the state of the control, so mark it as Dirty, and redraw it to show our change
				this.Refresh();
				if (OnCursorMoved != null)
				{
					OnCursorMoved.Invoke( this, new LineGraphControlEventArgs( this, LineGraphControlEventArgs.eState.CursorMoved, a_intIndex, fltScaleValue ) );
				}
			}
		}
		#endregion Passthru member functions to allow viewing a graph by a visual "window"
		#region METHODS INVISIBLE TO THE EVENTUAL USER
		/// <summary>
		/// Maps a scale index to a client pixel about the zoom centre, which always sits at the
		/// horizontal middle of the graph. Example: width 400, X 20, 800 scale points, zoom 2,
		/// centre 400, index 300 gives distance 100*2=200, offset 400*200/800=100, so the pixel is
		/// 220-100=120.
		/// </summary>
		protected int ConvertScaleIndexToPixelPosition( int a_intScaleIndex )
		{				
			float fltDistance = m_intScaleSeries1_ZoomCentreIndex - a_intScaleIndex;
			fltDistance *= m_fltZoomFactor;

			int intIndex = (int) (m_rcGraph.Width * fltDistance / ScaleSeries1.Length);
			int intAdjust = (int) (m_rcGraph.X + m_rcGraph.Width / 2);
			int intPixel = intAdjust - intIndex;
			return intPixel;
		}
	
		/// <summary>
		/// Inverse of ConvertScaleIndexToPixelPosition; the result is clamped to 0..Length-2, so
		/// callers may index ScaleSeries1 with it directly. Example: pixel 120 in the same layout
		/// gives distance 100/2=50, index offset 800*50/400=100, so the index is 400-100=300.
		/// </summary>
		protected int ConvertPixelPositionToScaleIndex( int a_intPixelPosition )
		{			
			int intAdjust = (int) (m_rcGraph.X + m_rcGraph.Width / 2);
			float fltPixelDistance = intAdjust - a_intPixelPosition;
			fltPixelDistance /= m_fltZoomFactor;
			int intIndex = (int) (ScaleSeries1.Length * fltPixelDistance / m_rcGraph.Width);
			intIndex = m_intScaleSeries1_ZoomCentreIndex - intIndex;
			// The upper bound is Length-2, not Length-1, which matches the Length-2 range used for
			// the grid scaling factor and the scale labels.
			intIndex = Math.Max( 0, Math.Min( intIndex, ScaleSeries1.Length - 2 ) );
			return intIndex;		
		}
		#endregion METHODS INVISIBLE TO THE EVENTUAL USER
		#endregion External Interface
		#endregion
	}
}
