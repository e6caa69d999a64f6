/*
 * Plots each correlation result as a coloured dot: x is seconds since the first stored result, y
 * is the delay of the correlation peak in milliseconds around a centred zero, and colour comes
 * from a significance band based on the peak-to-RMS ratio. Results enter through OnCorrelation and
 * are moved onto the UI thread in AddTrack before joining the track list. Everything is drawn into
 * an off-screen bitmap that OnLayout creates. OnPaint redraws the whole bitmap and copies it to
 * the screen, while single new dots are drawn straight into it between throttled invalidations. A
 * mouse drag over the plot selects a time window; once the user confirms, ZoomOrPan stores the
 * bounds, passes them to the RealTimeCorrelation and asks MainForm to re-correlate, and ClearZoom
 * undoes this.
 */
#region Using directives

using Valmebex.EurekaDigital.Entities;
using Valmebex.Correlators.Entities;
using Valmebex.Correlators.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
#endregion

namespace Valmebex.EurekaDigital.Host {
    /// <summary>
    /// Summary description for CorrelationTracker.
    /// </summary>
    public class CorrelationTracker : System.Windows.Forms.UserControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Off-screen image the size of the client area, rebuilt in OnLayout; all drawing goes here
        /// first and OnPaint/OnPaintBackground copy it to the screen.
        /// </summary>
        private Bitmap m_objBmp;
        /// <summary>
        /// Whole client area; m_rcGraphic is the inner plot area, inset to leave room for the scale
        /// labels on the left and bottom.
        /// </summary>
        private RectangleF m_rcClient;
        private RectangleF m_rcGraphic;
        /// <summary>
        /// Visible time window in seconds, measured from the first stored result; its width
        /// (HorizontalScaleSeconds) is the divisor for every x conversion.
        /// </summary>
        private int m_iLeftBoundSeconds;
        private int m_iRightBoundSeconds;
        /// <summary>
        /// Copies of the bounds taken in ClearZoom and ZoomOrPan; AddTrack's right shift moves
        /// m_iRightBoundSeconds without them, so IsChanged then reports true.
        /// </summary>
        private int m_iPrezoomLeftBoundSeconds;
        private int m_iPrezoomRightBoundSeconds;
        /// <summary>
        /// Time of the last invalidate from DrawPointAndDisplay, used to limit repaints while dots
        /// stream in.
        /// </summary>
        private DateTime m_LastRefreshTime;

        /// <summary>
        /// The pointer must move more than this many pixels horizontally from the press point
        /// before the gesture counts as a drag.
        /// </summary>
        private int M_MinumumDragPixels = 4;
        /// <summary>
        /// A dragged selection narrower than this is ignored by OnMouseUp.
        /// </summary>
        private float M_fMimimumZoomHorizontalScale = 2; // second(s)
        /// <summary>
        /// Step by which the visible window grows when new results run past its right edge; also
        /// the padding added by HorizontalScaleWidthFromSamples.
        /// </summary>
        private int M_iHorizontalScaleIncrement = 30;
        /// <summary>
        /// Minimum gap between invalidations triggered by incoming dots.
        /// </summary>
        private int M_iMaxRefreshTimeMilliseconds = 500;
        /// <summary>
        /// Diameter of each plotted dot; half of it offsets dot positions and the border.
        /// </summary>
        private float M_fltSpotWidth = 2;
        private Color M_clrOutlineBorderColor = Color.Black;
        private int M_intOutlineBorderWidth = 1;

        /// <summary>
        /// Hit rectangles tested in ShowToolTip, in this order, to choose the tooltip text.
        /// </summary>
        private RectangleF m_PlusArea;
        private RectangleF m_MinusArea;
        private RectangleF m_LeftArrowArea;
        private RectangleF m_RightArrowArea;
        private RectangleF m_ResetArea;
        private RectangleF m_ApplyArea;

        /// <summary>
        /// Press point, held only between mouse down and mouse up; null means no button is held.
        /// </summary>
        private Point? m_MouseDownPosition;
        private Point? m_MouseMovePosition;
        /// <summary>
        /// True while the pointer is held and more than M_MinumumDragPixels from the press point;
        /// it gates the drag band and zoom on release.
        /// </summary>
        private bool m_bInDrag;


        /// <summary>
        /// One plotted result: the index of the peak in m_Times, the significance factor, the
        /// result's timestamp and its time axis in seconds (DrawPoint multiplies by 1000). The
        /// array reference is kept, not copied.
        /// </summary>
        private struct NumberTriple {
            public int m_intIndexOfPeak;
            public float m_fltSignificanceFactor;
            public DateTime m_CreationTime;
            public float[] m_Times;

            public NumberTriple(int a_intIndexOfPeak, float a_fltSigFactor, float[] times, DateTime dt) {
                m_intIndexOfPeak = a_intIndexOfPeak;
                m_fltSignificanceFactor = a_fltSigFactor;
                m_CreationTime = dt;
                m_Times = times;
            }
        }

        /// <summary>
        /// Colour classes chosen by SignificanceBandFrom; None marks a result flagged as no
        /// correlation, which DrawPoint does not draw.
        /// </summary>
        public enum SignificanceBand {
            None,
            Weak,
            Low,
            Medium,
            Good
        };

        public enum ZoomType {
            None,
            Plus,
            Minus,
            Left,
            Right,
            Reset
        } ;

        public delegate void ZoomChangedDelegate();


        /// <summary>
        /// Results in arrival order; the first sets the start time and the vertical scale, and the
        /// last sets the latest time.
        /// </summary>
        private List<NumberTriple> m_objTrackSet = new List<NumberTriple>();

        private Font m_objScaleFont = Control.DefaultFont;

        private Color m_clrDraggingOutlineColor = Color.Goldenrod;

        private Color m_clrDraggingColor = Color.PeachPuff;

        /// <summary>
        /// One entry is appended per accepted ZoomOrPan and both lists are emptied by ClearZoom;
        /// IsZoomed is true whenever they are non-empty.
        /// </summary>
        private List<int> m_PreviousRightBounds = new List<int>();
        private List<int> m_PreviousLeftBounds = new List<int>();

        private ToolTip cursorToolTip;

        private Transducer m_RightTransducer;
        private Transducer m_LeftTransducer;

        /// <summary>
        /// One pen per band, filled in InitialiseGraphicsResources; PenForSignificanceBand expects
        /// all five keys.
        /// </summary>
        private Dictionary<SignificanceBand, Pen> m_CorrelationPens = new Dictionary<SignificanceBand, Pen>();
        /// <summary>
        /// Graphics over m_objBmp, kept for the bitmap's lifetime so DrawPoint can add dots without
        /// creating one per call; OnLayout replaces it with the bitmap.
        /// </summary>
        private Graphics m_Graphics;
        /// <summary>
        /// False while correlation is running; ZoomOrPan then returns at once and no drag band is
        /// drawn.
        /// </summary>
        private bool m_bZoomEnabled = true;
        /// <summary>
        /// Reused for every dot; DrawPoint resets it before adding the next ellipse.
        /// </summary>
        private GraphicsPath m_trackPath = new GraphicsPath();
        /// <summary>
        /// Sample points shown only in the designer, built once by the static constructor and added
        /// on the first OnPaint.
        /// </summary>
        private static List<NumberTriple> M_DesignTimeNumberTriples = new List<NumberTriple>();
        /// <summary>
        /// Set on the first OnPaint so the design-time points are added only once.
        /// </summary>
        private bool m_bInitialised;
        private MainForm m_MainForm;
        private Brush m_BackgroundGradientBrush;

        /// <summary>
        /// Runs once per type, before any instance exists, so the design-time points are ready for
        /// every instance.
        /// </summary>
        static CorrelationTracker() {
            CreateDesignValues();
        }

        /// <summary>
        /// Pens must exist before any drawing. Clear(true) then resets the zoom: with no results
        /// the window becomes 0..30 s, and ClearTimeWindow is skipped because no
        /// RealTimeCorrelation is set yet.
        /// </summary>
        public CorrelationTracker() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            InitialiseGraphicsResources();
            DoubleBuffered = true;
            Clear(true);
        }
        /// <summary>
        /// Also sizes the plot margins through ScaleSizePixels, which OnLayout reads.
        /// </summary>
        [Category("Tracker"), Description("The font for the optional scale numbers shown on the control.")]
        public System.Drawing.Font ScaleFont {
            get { return m_objScaleFont; }
            set { m_objScaleFont = value; }
        }



        /// <summary>
        /// Also offsets the plot area inside the client area when OnLayout runs.
        /// </summary>
        [Category("Graph"), Description("The width of the outline border around the control.")]

        public int OutlineBorderWidth {
            get { return M_intOutlineBorderWidth; }
            set { M_intOutlineBorderWidth = value; }
        }

        /// <summary>
        /// Replaced by the RealTimeCorrelation setter and by OnPipeModelChanged.
        /// </summary>
        PipeModel m_LocalPipeModel;
        RealTimeCorrelation m_RealTimeCorrelation;
        /// <summary>
        /// Write-only; the value is used at once, so it must not be null, and ZoomOrPan calls
        /// SetTimeWindow on it.
        /// </summary>
        public RealTimeCorrelation RealTimeCorrelation {
            set {
                m_RealTimeCorrelation = value;
                m_LocalPipeModel = m_RealTimeCorrelation.LocalPipeModel;
                Refresh();
            }
        }


        [Category("Tracker"), Description("The color of the outline border around the control.")]
        public System.Drawing.Color OutlineBorderColor {
            get { return M_clrOutlineBorderColor; }
            set { M_clrOutlineBorderColor = value; }
        }

        /// <summary>
        /// Raised after a zoom is accepted and re-correlation has been requested.
        /// </summary>
        public event ZoomChangedDelegate ZoomChanged;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.cursorToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // CorrelationTracker
            // 
            this.AutoScroll = true;
            this.Cursor = System.Windows.Forms.Cursors.Cross;
            this.Name = "CorrelationTracker";
            this.Size = new System.Drawing.Size(416, 233);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.CorrelationTracker_MouseDoubleClick);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stores the form that Reset, ZoomOrPan and the double-click handler call into, so it must
        /// run before those can happen.
        /// </summary>
        public void Initialise(MainForm aMainForm) {
            m_MainForm = aMainForm;
        }

        /// <summary>
        /// Zoomed means at least one zoom has been accepted since the last ClearZoom.
        /// </summary>
        public bool IsZoomed() {
            return m_PreviousLeftBounds.Count > 0;
        }

        /// <summary>
        /// Compares the current window with the one last set by ClearZoom or ZoomOrPan.
        /// </summary>
        public bool IsChanged() {
            return (m_iLeftBoundSeconds != m_iPrezoomLeftBoundSeconds) || (m_iRightBoundSeconds != m_iPrezoomRightBoundSeconds);
        }

        // Display a track on the tracking window
        public void OnCorrelation(CorrelatorData correlatorData) {

            // The significance factor is the peak value over the RMS, or 0 when the RMS is zero.
            // For example, a peak of 12 with an RMS of 3 gives 4, which falls in the Low band.
            FloatVector xc = new FloatVector(correlatorData.m_AdjustedCorrelation);
            int intMax = xc.IndexOfPeak;
            float fltMean = (float)xc.RMS;
            float fltSigFactor = (fltMean != 0 ? xc.Max / fltMean : 0);
            // A flagged result gets -1, which maps to SignificanceBand.None, so it is stored but
            // never drawn.
            if (correlatorData.m_bNoCorrelation) {
                fltSigFactor = (float)-1.0;
            }

            // Only results with a time axis and a peak index above 0 are kept; a peak at index 0
            // is dropped.
            if (correlatorData.m_AdjustedTimes.Length > 0 && intMax > 0) {
                NumberTriple numberTriple = new NumberTriple(intMax, fltSigFactor, correlatorData.m_AdjustedTimes, correlatorData.m_Timestamp);
                AddTrack(numberTriple);
            }
        }

        // Clear display
        public void Clear(bool a_blnClearAudioData) {
            // Only the track list is cleared here; the zoom bounds and history survive unless the
            // argument is true.
            m_objTrackSet.Clear();
            if (a_blnClearAudioData) ClearZoom();
            this.Refresh();
        }

        // Provide min and max pipe section lengths for the scaling
        public void SetTransducers(Transducer a_enmReferenceChannel, Transducer a_enmRemoteChannel) {
            // The left is the reference and the right is the remote. DrawTransducers reads their
            // colours and OnPipeModelChanged passes them on, so they are needed before either
            // runs.
            m_LeftTransducer = a_enmReferenceChannel;
            m_RightTransducer = a_enmRemoteChannel;
            this.Refresh();
        }

        private int MaxHorizontalScaleSeconds() {
            int intTimeDivisionWidth = M_iHorizontalScaleIncrement;
            if (m_objTrackSet.Count > 1) {
                int intSeconds = (int)(SamplesLatestTime() - SamplesStartTime()).TotalSeconds;
                intTimeDivisionWidth = ((int)Math.Ceiling(intSeconds / (float)M_iHorizontalScaleIncrement)) * M_iHorizontalScaleIncrement;
            }
            return intTimeDivisionWidth;
        }

        /// <summary>
        /// Seconds from the first result, or 0 while fewer than two results exist. A non-zero left
        /// bound is added, so a result 45 s in with the window at 20..80 gives 65; DrawPoint then
        /// subtracts 20 again.
        /// </summary>
        private float SecondsFromSample(NumberTriple numberTriple) {
            float fltSeconds = (float)0;
            if (m_objTrackSet.Count > 1) {
                fltSeconds = (float)(numberTriple.m_CreationTime - SamplesStartTime()).TotalSeconds;

                // Translate to match horizontal scroll
                if (m_iLeftBoundSeconds != 0) {
                    fltSeconds += m_iLeftBoundSeconds;
                }
            }
            return fltSeconds;
        }

        // Re-correlate in real time mode
        public void Reset() {
            // Does nothing unless zoomed; otherwise the tracks and zoom are cleared before asking
            // MainForm to re-correlate over the full time range.
            bool bWasZoomed = IsZoomed();
            if (bWasZoomed) {
                Clear(true);
                m_MainForm.ReCorrelate_RealTime(true, false);
            }
        }

        public void OnNewLeakTest(LeakTest leakTest) {
            Refresh();
        }

        /// <summary>
        /// Keeps a pipe model copy for the current transducer pair, so SetTransducers should
        /// already have run.
        /// </summary>
        public void OnPipeModelChanged(PipeModel pipeModel, PipeModel.ePipeChange pipeChange) {
            m_LocalPipeModel = pipeModel.CopyForTranducers(m_LeftTransducer, m_RightTransducer);
            Refresh();
        }

        /// <summary>
        /// Zooming is blocked while correlation runs and allowed again when it stops.
        /// </summary>
        public void OnCorrelatingChange(bool bCorrelating) {
            EnableZoom(!bCorrelating);
            Refresh();
        }

        /// <summary>
        /// The data span plus one increment, truncated. For example, 75 s of results gives 75 / 30
        /// = 2.5, then 30 × 2.5 + 30 = 105. No results or a single result gives 30.
        /// </summary>
        private int HorizontalScaleWidthFromSamples() {
            int intTimeDivisionWidth = M_iHorizontalScaleIncrement;

            if (m_objTrackSet.Count > 0) {
                double dblDivisions = (SamplesLatestTime() - SamplesStartTime()).TotalSeconds / M_iHorizontalScaleIncrement;
                intTimeDivisionWidth = (int)(M_iHorizontalScaleIncrement * dblDivisions + M_iHorizontalScaleIncrement);
            }
            return intTimeDivisionWidth;
        }

        /// <summary>
        /// -1 maps to None; up to 3 is Weak, including 0 when the RMS was zero; up to 4 is Low; up
        /// to 5.5 is Medium; anything above is Good.
        /// </summary>
        private SignificanceBand SignificanceBandFrom(float fltSigFactor) {
            float fltBandWeak = 3;
            float fltBandLow = 4;
            float fltBandMedium = (float)5.5;

            SignificanceBand enmSignificanceBand;
            if (fltSigFactor == -1) {
                enmSignificanceBand = SignificanceBand.None;
            }
            else if (fltSigFactor <= fltBandWeak) {
                enmSignificanceBand = SignificanceBand.Weak;
            }
            else if (fltSigFactor > fltBandWeak && fltSigFactor <= fltBandLow) {
                enmSignificanceBand = SignificanceBand.Low;
            }
            else if (fltSigFactor > fltBandLow && fltSigFactor <= fltBandMedium) {
                enmSignificanceBand = SignificanceBand.Medium;
            }
            else {
                enmSignificanceBand = SignificanceBand.Good;
            }
            return enmSignificanceBand;
        }

        /// <summary>
        /// Empties the zoom history and sets the window to 0..HorizontalScaleWidthFromSamples, so
        /// the result depends on the tracks present at the time of the call.
        /// </summary>
        private void ClearZoom() {
            m_PreviousRightBounds.Clear();
            m_PreviousLeftBounds.Clear();
            m_iLeftBoundSeconds = 0;
            m_iRightBoundSeconds = HorizontalScaleWidthFromSamples();
            m_iPrezoomLeftBoundSeconds = m_iLeftBoundSeconds;
            m_iPrezoomRightBoundSeconds = m_iRightBoundSeconds;
            // Null until the RealTimeCorrelation property is set, for example during construction.
            if (m_RealTimeCorrelation != null) {
                m_RealTimeCorrelation.ClearTimeWindow();
            }
        }

        /// <summary>
        /// Invalidates only on a real change, so repeated calls with the same value cause no
        /// repaint.
        /// </summary>
        private void EnableZoom(bool bEnable) {
            bool bChange = (m_bZoomEnabled != bEnable);
            m_bZoomEnabled = bEnable;
            if (bChange) {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Expects m_MouseMovePosition to be set; OnMouseMove sets it just before calling. During a
        /// drag the tip shows the start and current seconds; otherwise it shows the second and
        /// delay under the pointer.
        /// </summary>
        private void ShowToolTip() {
            if (m_rcGraphic.Contains(m_MouseMovePosition.Value)) {
                int seconds = (int)SecondFromPixel(m_MouseMovePosition.Value.X);
                string sSeconds = seconds.ToString();
                float milliSeconds = MillisecondFromPixel(m_MouseMovePosition.Value.Y);
                double milliSecondsRound = Math.Round(milliSeconds, 1);
                string sMilliSeconds = milliSecondsRound.ToString("f1");

                if (m_bInDrag) {
                    float fltSecondsDrag = SecondFromPixel(m_MouseDownPosition.Value.X);
                    string sSecondsDrag = fltSecondsDrag.ToString();
                    cursorToolTip.SetToolTip(this, sSecondsDrag + " " + Language.CorrelationGraph_To + " " + sSeconds + " " + Language.strS.ToLower());
                }
                else {
                    cursorToolTip.SetToolTip(this, sSeconds + " " + Language.strS.ToLower() + ", " + sMilliSeconds + " " + Language.CorrelationGraph_Millisecond);
                }
            }
            else if (m_PlusArea.Contains(m_MouseMovePosition.Value)) {
                cursorToolTip.SetToolTip(this, "Zoom in");
            }
            else if (m_MinusArea.Contains(m_MouseMovePosition.Value)) {
                cursorToolTip.SetToolTip(this, "Zoom out");
            }
            else if (m_LeftArrowArea.Contains(m_MouseMovePosition.Value)) {
                cursorToolTip.SetToolTip(this, "Pan left");
            }
            else if (m_RightArrowArea.Contains(m_MouseMovePosition.Value)) {
                cursorToolTip.SetToolTip(this, "Pan right");
            }
            else if (m_ResetArea.Contains(m_MouseMovePosition.Value)) {
                cursorToolTip.SetToolTip(this, "Reset zoom");
            }
            else if (m_ApplyArea.Contains(m_MouseMovePosition.Value)) {
                cursorToolTip.SetToolTip(this, "Apply zoom to reanalysis");
            }
            else {
                cursorToolTip.Hide(this);
            }

        }

        /// <summary>
        /// For example, with a plot at X 40 and 300 px wide, and a window of 0..150 s, each pixel
        /// is 0.5 s. Pixel 100 gives 60 × 0.5 = 30, truncated to whole seconds and added to the
        /// left bound.
        /// </summary>
        private float SecondFromPixel(float coord) {
            // seconds across a pixel
            float fltSecondsPerPixel;
            float fltDistanceFromLeftEdge;
            float seconds;

            fltDistanceFromLeftEdge = coord - m_rcGraphic.X;
            fltSecondsPerPixel = HorizontalScaleSeconds() / m_rcGraphic.Width;
            seconds = (m_iLeftBoundSeconds + (int)(fltDistanceFromLeftEdge * fltSecondsPerPixel));
            return seconds;
        }

        /// <summary>
        /// Positive above the centre line. For example, with a 900 ms scale over 200 px, each pixel
        /// is 4.5 ms, so 20 px above the centre reads 90 ms.
        /// </summary>
        private float MillisecondFromPixel(float coord) {
            // milliseconds across a pixel
            float fltMillisecondsPerPixel;
            float fltZeroPoint;
            float fltPointOnGraph;
            float milliSeconds;
            fltMillisecondsPerPixel = VerticalScaleMilliseconds() / m_rcGraphic.Height;
            fltZeroPoint = m_rcGraphic.Top + m_rcGraphic.Height / 2;
            fltPointOnGraph = (fltZeroPoint - coord);
            milliSeconds = fltPointOnGraph * fltMillisecondsPerPixel;
            return milliSeconds;
        }

        /// <summary>
        /// The user must confirm first; Cancel leaves every bound unchanged. With OKCancel buttons,
        /// any other answer is OK, so an accepted window is always stored, sent to the
        /// RealTimeCorrelation and followed by a re-correlation, ZoomChanged and a repaint.
        /// </summary>
        private void ZoomOrPan(int iLeftBoundSeconds, int iRightBoundSeconds) {
            if (!m_bZoomEnabled) return;

            DialogResult result = MessageBox.Show(Language.CorrelationTracker_Do_you_wish_to_reanalyse_with_this_time_window, Language.Eureka_Digital, MessageBoxButtons.OKCancel);
            if (result == DialogResult.Cancel) return;

            m_iLeftBoundSeconds = iLeftBoundSeconds;
            m_iRightBoundSeconds = iRightBoundSeconds;
            m_PreviousRightBounds.Add(m_iRightBoundSeconds);
            m_PreviousLeftBounds.Add(m_iLeftBoundSeconds);
            m_RealTimeCorrelation.SetTimeWindow(m_iLeftBoundSeconds, m_iRightBoundSeconds);
            m_iPrezoomLeftBoundSeconds = m_iLeftBoundSeconds;
            m_iPrezoomRightBoundSeconds = m_iRightBoundSeconds;

            if (result == DialogResult.OK)
            {
                m_MainForm.ReCorrelate_RealTime(true, false);
            }

            if (ZoomChanged != null)
                ZoomChanged();
            Refresh();

        }

        private void Initialise() {
        }

        /// <summary>
        /// Builds 40 points one second apart that share one time axis from 0 to 0.78 s in 0.02 s
        /// steps, so the vertical scale is 780 ms. Factors rise from 2.1 to 6.0 so the dots pass
        /// through every drawn band; the first 20 peak indices are random in 0..39 and the rest are
        /// 10.
        /// </summary>
        private static void CreateDesignValues() {
            int intCount = 40; // how many plots
            float[] fltSamples = new float[intCount]; // All samples for each plot
            int intCntr;
            DateTime dt = DateTime.Now;
            NumberTriple numberTriple;
            float fltSigFactor = 2;
            int intMax;
            Random rand = new Random();

            for (intCntr = 0; intCntr < intCount; intCntr++) {
                fltSamples[intCntr] = 2f * intCntr / 100;
            }

            intMax = 0;
            for (intCntr = 0; intCntr < intCount; intCntr++) {
                fltSigFactor += (float)0.1;
                if (intCntr < intCount / 2) {
                    intMax = rand.Next(40);
                }
                else {
                    intMax = 10;
                }

                numberTriple = new NumberTriple(intMax, fltSigFactor, fltSamples, dt.AddSeconds(intCntr));
                M_DesignTimeNumberTriples.Add(numberTriple);
            }
        }

        /// <summary>
        /// Each width is 1 / max(1, 1) = 1 pixel.
        /// </summary>
        private void InitialiseGraphicsResources() {
            Color clrNone = Color.LightBlue;
            Color clrWeak = Color.Black;
            Color clrLow = Color.Red;
            Color clrMedium = Color.Orange;
            Color clrGood = Color.Green;

            float fltResolutionMillimetersPerPixel = (float)1;
            float fltResolutionSecondsPerPixel = (float)1;
            m_CorrelationPens[SignificanceBand.None] = new Pen(clrNone, (float)(1.0 / Math.Max(fltResolutionSecondsPerPixel, fltResolutionMillimetersPerPixel)));
            m_CorrelationPens[SignificanceBand.Weak] = new Pen(clrWeak, (float)(1.0 / Math.Max(fltResolutionSecondsPerPixel, fltResolutionMillimetersPerPixel)));
            m_CorrelationPens[SignificanceBand.Low] = new Pen(clrLow, (float)(1.0 / Math.Max(fltResolutionSecondsPerPixel, fltResolutionMillimetersPerPixel)));
            m_CorrelationPens[SignificanceBand.Medium] = new Pen(clrMedium, (float)(1.0 / Math.Max(fltResolutionSecondsPerPixel, fltResolutionMillimetersPerPixel)));
            m_CorrelationPens[SignificanceBand.Good] = new Pen(clrGood, (float)(1.0 / Math.Max(fltResolutionSecondsPerPixel, fltResolutionMillimetersPerPixel)));
        }

        private Pen PenForSignificanceBand(SignificanceBand significanceBand) {
            return m_CorrelationPens[significanceBand];
        }

        /// <summary>
        /// Width of the visible window in seconds; the divisor in SecondFromPixel and DrawPoint.
        /// </summary>
        private int HorizontalScaleSeconds() {
            return m_iRightBoundSeconds - m_iLeftBoundSeconds;
        }

        /// <summary>
        /// Fixed by the first result only: its time axis span, rounded to 0.01 s, in milliseconds.
        /// An axis from -0.45 to 0.45 s gives 900 ms, plotted as ±450 around the centre.
        /// </summary>
        private float VerticalScaleMilliseconds() {
            float fltScaleMilliseconds = 900; // default

            if (m_objTrackSet.Count > 0) {
                fltScaleMilliseconds = (float)(Math.Round(m_objTrackSet[0].m_Times[m_objTrackSet[0].m_Times.Length - 1] - m_objTrackSet[0].m_Times[0], 2) * 1000);
            }

            return fltScaleMilliseconds;
        }

        private delegate void AddTrackDelegate(NumberTriple numberTriple);

        /// <summary>
        /// Calls from other threads are queued with BeginInvoke and return before the result is
        /// added. When not zoomed, a result past the window width widens the window by one
        /// increment and repaints fully (a result at 31 s in a 0..30 window gives 0..60); otherwise
        /// only that dot is drawn.
        /// </summary>
        private void AddTrack(NumberTriple numberTriple) {
            if (this.InvokeRequired) {
                AddTrackDelegate myAddTrackDelegate = new AddTrackDelegate(AddTrack);
                object[] args = new object[] { numberTriple };
                BeginInvoke(myAddTrackDelegate, args);
            }
            else {
                m_objTrackSet.Add(numberTriple);
                if (!IsZoomed() && SecondsFromSample(numberTriple) > HorizontalScaleSeconds()) { // Simple right shift
                    m_iRightBoundSeconds = m_iRightBoundSeconds + M_iHorizontalScaleIncrement;
                    this.Refresh();
                }
                else {
                    DrawPointAndDisplay(numberTriple);
                }
            }
        }

        /// <summary>
        /// Called only during a drag, when both mouse positions exist. It clips to the plot, draws
        /// both edges and fills between them with a half-transparent colour.
        /// </summary>
        private void DrawDragArea(Graphics g) {
            Pen pen = new Pen(m_clrDraggingOutlineColor, 1);
            g.SetClip(m_rcGraphic);
            g.DrawLine(pen, m_MouseDownPosition.Value.X, m_rcGraphic.Top + 1, m_MouseDownPosition.Value.X, m_rcGraphic.Bottom - 2);
            g.DrawLine(pen, m_MouseMovePosition.Value.X, m_rcGraphic.Top + 1, m_MouseMovePosition.Value.X, m_rcGraphic.Bottom - 2);

            SolidBrush brush = new SolidBrush(Color.FromArgb(128, m_clrDraggingColor)); // Anything more colourful just cuts out the light blue.
            g.FillRectangle(brush,
                Math.Min(m_MouseDownPosition.Value.X, m_MouseMovePosition.Value.X), m_rcGraphic.Top + 1,
                Math.Abs(m_MouseMovePosition.Value.X - m_MouseDownPosition.Value.X), m_rcGraphic.Height - 2);
        }

        /// <summary>
        /// The border is extended left and up by half a dot width so dots on the edge are not cut
        /// off.
        /// </summary>
        private void DrawBackground(Graphics g) {
            RectangleF graphicsRectangle = m_rcGraphic;

            float r = M_fltSpotWidth / 2;

            PointF topLeftPoint = new PointF(graphicsRectangle.Left - r, graphicsRectangle.Top - r);
            PointF topRightPoint = new PointF(graphicsRectangle.Right, graphicsRectangle.Top - r);
            PointF bottomLeftPoint = new PointF(graphicsRectangle.Left - r, graphicsRectangle.Bottom);
            PointF bottomRightPoint = new PointF(graphicsRectangle.Right, graphicsRectangle.Bottom);

            Pen blackPen = new Pen(M_clrOutlineBorderColor, M_intOutlineBorderWidth);
            g.DrawLine(blackPen, topLeftPoint, topRightPoint);
            g.DrawLine(blackPen, topRightPoint, bottomRightPoint);
            g.DrawLine(blackPen, bottomLeftPoint, bottomRightPoint);
            g.DrawLine(blackPen, topLeftPoint, bottomLeftPoint);

        }

        /// <summary>
        /// The left bound is printed under the left edge of the plot and the right bound
        /// right-aligned under its right edge, both on the bottom line of the client area.
        /// </summary>
        private void DrawHorizontalScale(Graphics g) {
            RectangleF rcString;
            float fltPosition;
            SizeF szfString;
            string strString;
            StringFormat fmt = new StringFormat();
            SolidBrush brushColor = new SolidBrush(M_clrOutlineBorderColor);
            RectangleF rcClient = m_rcClient;

            //Make the right alignment correct for the numbers on the right side of the control
            fmt.Alignment = StringAlignment.Far;

            strString = m_iLeftBoundSeconds.ToString();
            szfString = g.MeasureString(strString, ScaleFont);

            fltPosition = m_rcGraphic.Left;
            rcString = RectangleF.FromLTRB(fltPosition, rcClient.Bottom - szfString.Height + 1, fltPosition + szfString.Width, rcClient.Bottom + 1);
            g.DrawString(strString, ScaleFont, brushColor, rcString, fmt);

            strString = m_iRightBoundSeconds.ToString();
            szfString = g.MeasureString(strString, ScaleFont);

            fltPosition = m_rcGraphic.Right;
            rcString = RectangleF.FromLTRB(fltPosition - szfString.Width, rcClient.Bottom - szfString.Height + 1, fltPosition, rcClient.Bottom + 1);
            g.DrawString(strString, ScaleFont, brushColor, rcString, fmt);
        }

        /// <summary>
        /// Font height plus 4 px of padding; OnLayout multiplies it to size the margins.
        /// </summary>
        private float ScaleSizePixels() {
            return ScaleFont.GetHeight() + 4;
        }

        /// <summary>
        /// The minus half-scale label goes at the bottom, the plus half-scale label at the top and
        /// 0 at the centre, all right-aligned against the plot's left edge. The delay caption is
        /// then drawn vertically in the left margin, centred and raised 6 px.
        /// </summary>
        private void DrawVerticalScale(Graphics g) {
            RectangleF rcString;
            SizeF szfString;
            string strString;
            StringFormat fmt = new StringFormat();
            SolidBrush brushColor = new SolidBrush(M_clrOutlineBorderColor);
            RectangleF rcClient = m_rcClient;

            //Make the right alignment correct for the numbers on the right side of the control
            fmt.Alignment = StringAlignment.Far;

            float fltPosition = m_rcGraphic.Left;

            // Heading negative number
            strString = "-" + (VerticalScaleMilliseconds() / 2).ToString();
            szfString = g.MeasureString(strString, ScaleFont);

            // With a 900 ms scale this prints "-450".
            rcString = RectangleF.FromLTRB(fltPosition - szfString.Width, rcClient.Bottom - 2 * ScaleFont.GetHeight(), fltPosition, rcClient.Bottom + 1 * ScaleFont.GetHeight());
            g.DrawString(strString, ScaleFont, brushColor, rcString, fmt);

            // Heading positive number 
            strString = "" + (VerticalScaleMilliseconds() / 2).ToString();
            szfString = g.MeasureString(strString, ScaleFont);

            rcString = RectangleF.FromLTRB(fltPosition - szfString.Width, rcClient.Top, fltPosition, rcClient.Top + ScaleFont.GetHeight());
            g.DrawString(strString, ScaleFont, brushColor, rcString, fmt);

            // Zero (centre)

            strString = "0";
            szfString = g.MeasureString(strString, ScaleFont);

            rcString = RectangleF.FromLTRB(fltPosition - szfString.Width, m_rcGraphic.Top + m_rcGraphic.Height / 2 - szfString.Height / 2, fltPosition,
                m_rcGraphic.Top + m_rcGraphic.Height / 2 + ScaleFont.GetHeight());
            g.DrawString(strString, ScaleFont, brushColor, rcString, fmt);

            // remote Delay

            strString = Language.CorrelationTracker_Delay;
            szfString = g.MeasureString(strString, ScaleFont);

            fltPosition = rcClient.Left;
            int intDistance = 6;

            rcString = RectangleF.FromLTRB(fltPosition + 0, rcClient.Bottom / 2 - szfString.Width / 2 - intDistance, fltPosition + szfString.Height,
                rcClient.Bottom / 2 + szfString.Width / 2 - intDistance);
            fmt.FormatFlags = StringFormatFlags.DirectionVertical;
            fmt.Alignment = StringAlignment.Center;

            SolidBrush brushColor2 = new SolidBrush(Color.Black);
            g.DrawString(strString, ScaleFont, brushColor2, rcString, fmt);

        }

        /// <summary>
        /// Draws 10×6 px colour boxes at the plot's top-left (remote/right transducer) and
        /// bottom-left (left transducer); both transducers must be set.
        /// </summary>
        private void DrawTransducers(Graphics g) {
            SolidBrush brushColor = new SolidBrush(m_RightTransducer.GetColor());

            // slightly inizight box for left end. Colored with remote color (longer pipe)
            g.FillRectangle(brushColor, new RectangleF(m_rcGraphic.Left, m_rcGraphic.Top, 10, 6));
            brushColor = new SolidBrush(m_LeftTransducer.GetColor());

            // Corresponding box for right end of scale. Colored with local color (shorter pipe)
            g.FillRectangle(brushColor, new RectangleF(m_rcGraphic.Left, m_rcGraphic.Bottom - 6, 10, 6));
        }

        /// <summary>
        /// Returns DateTime.MaxValue when empty; the callers shown check the count first.
        /// </summary>
        private DateTime SamplesStartTime() {
            if (m_objTrackSet.Count <= 0) return DateTime.MaxValue;
            return m_objTrackSet[0].m_CreationTime;
        }

        private DateTime SamplesLatestTime() {
            if (m_objTrackSet.Count <= 0) return DateTime.MaxValue;
            return m_objTrackSet[m_objTrackSet.Count - 1].m_CreationTime;
        }

        /// <summary>
        /// The dot reaches the bitmap at once, but invalidation happens at most every 500 ms, so
        /// dots arriving in between appear together at the next paint.
        /// </summary>
        private void DrawPointAndDisplay(NumberTriple numberTriple) {
            DrawPoint(numberTriple);
            if ((DateTime.Now - m_LastRefreshTime).TotalMilliseconds > M_iMaxRefreshTimeMilliseconds) {
                this.Invalidate();
                m_LastRefreshTime = DateTime.Now;
            }
        }

        /// <summary>
        /// x: a result 30 s in, with a 0..60 window on a 300 px plot at left 40, gives 40 + 0.5 ×
        /// 300 - 1 = 189. y: with a 900 ms scale on 200 px, a peak at 0.09 s (90 ms) sits 20 px
        /// above centre. y is capped at 2 px above the bottom. Drawing goes through m_Graphics, so
        /// OnLayout must have run.
        /// </summary>
        private void DrawPoint(NumberTriple numberTriple) {
            float r = M_fltSpotWidth / 2;

            float fltSeconds = SecondsFromSample(numberTriple);

            m_trackPath.Reset();
            m_Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Calculate x coordinates
            float fltIsolateTimeSeconds;
            float fltSecondsToPixels;
            float x;

            fltIsolateTimeSeconds = (fltSeconds - m_iLeftBoundSeconds);
            fltSecondsToPixels = fltIsolateTimeSeconds / HorizontalScaleSeconds();
            x = m_rcGraphic.Left + fltSecondsToPixels * m_rcGraphic.Width - r;

            // Calculate y coordinates
            // pixels/millisecond
            fltSecondsToPixels = m_rcGraphic.Height / VerticalScaleMilliseconds();

            float fltZeroPointY = m_rcGraphic.Top + m_rcGraphic.Height / 2;
            float y = fltZeroPointY - fltSecondsToPixels * numberTriple.m_Times[numberTriple.m_intIndexOfPeak] * 1000 - r;
            y = Math.Min(m_rcGraphic.Bottom - 2, y);

            SignificanceBand enmSignificanceBand = SignificanceBandFrom(numberTriple.m_fltSignificanceFactor);

            if (enmSignificanceBand != SignificanceBand.None) {
                m_trackPath.AddEllipse(x, y, M_fltSpotWidth, M_fltSpotWidth);
                m_Graphics.DrawPath(PenForSignificanceBand(enmSignificanceBand), m_trackPath);
            }
        }

        /// <summary>
        /// Nothing is drawn when the plot is under 20 px either way. The parent colour fills the
        /// margins, then the gradient, border, dots and finally the scales and transducer marks,
        /// which are drawn over the dots. Parent must be set.
        /// </summary>
        private void DrawTracker(Graphics g) {
            if (m_rcGraphic.Width < 20 || m_rcGraphic.Height < 20) return;

            g.Clear(Parent.BackColor);

            // Graphic area
            g.SetClip(m_rcGraphic);
            g.Clear(BackColor);

            g.SetClip(m_rcClient);
            g.FillRectangle(m_BackgroundGradientBrush, m_rcGraphic);
            DrawBackground(g);

            foreach (NumberTriple numberTriple in m_objTrackSet.ToArray()) { // Protect against changes of the list while enumerating
                DrawPoint(numberTriple);
            }

            DrawHorizontalScale(g);
            DrawVerticalScale(g);
            DrawTransducers(g);

        }

        /// <summary>
        /// Recomputes the areas and recreates the bitmap, its Graphics and the gradient brush,
        /// disposing the old ones first. With an empty client area nothing is rebuilt and the
        /// previous objects stay in use.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent) {
            m_rcClient = this.ClientRectangle;
            if (m_rcClient.Width > 0 && m_rcClient.Height > 0) {
                m_rcGraphic = new RectangleF(m_rcClient.Left + M_intOutlineBorderWidth + 1.8f * ScaleSizePixels(), m_rcClient.Top + M_intOutlineBorderWidth,
                    m_rcClient.Right - M_intOutlineBorderWidth - 2 * ScaleSizePixels(), m_rcClient.Bottom - M_intOutlineBorderWidth - 1.0f * ScaleSizePixels());
                if (m_Graphics != null) m_Graphics.Dispose();
                if (m_objBmp != null) m_objBmp.Dispose();
                if (m_BackgroundGradientBrush != null) m_BackgroundGradientBrush.Dispose();
                m_objBmp = new Bitmap((int)m_rcClient.Width, (int)m_rcClient.Height);
                m_Graphics = Graphics.FromImage(m_objBmp); //Just the once for performance
                m_BackgroundGradientBrush = new LinearGradientBrush(m_rcGraphic, Program.DarkGradientColor, Program.LightGradientColor, 270f);
            }
            this.Refresh();
        }

        /// <summary>
        /// Draws the border into the shared bitmap and copies the bitmap over the invalidated
        /// rectangle, so the bitmap must already exist.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e) {
            Graphics g = Graphics.FromImage(m_objBmp);
            DrawBackground(g);
            e.Graphics.DrawImage(m_objBmp, e.ClipRectangle);
            g.Dispose();
        }

        /// <summary>
        /// The drag state is recomputed on every move. A full repaint happens only while dragging,
        /// so the selection band follows the pointer.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) {
            m_MouseMovePosition = new Point(e.X, e.Y);
            m_bInDrag = m_MouseDownPosition.HasValue && Math.Abs(m_MouseDownPosition.Value.X - m_MouseMovePosition.Value.X) > M_MinumumDragPixels;
            if (m_rcGraphic.Contains(m_MouseMovePosition.Value))
                Cursor.Current = Cursors.Cross;
            else
                Cursor.Current = Cursors.Arrow;
            if (m_bInDrag) {
                this.Refresh();
            }
            ShowToolTip();

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Double-clicks are handed to MainForm to toggle the graph size.
        /// </summary>
        private void CorrelationTracker_MouseDoubleClick(object sender, MouseEventArgs e) {
            // User double clicked on the graph area, used to toggle the graph view
            m_MainForm.ToggleGraphMagnification();
        }

        /// <summary>
        /// Only the press point is recorded; OnMouseMove decides whether the gesture becomes a
        /// drag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            m_MouseDownPosition = new Point(e.X, e.Y);
            base.OnMouseDown(e);
        }

        /// <summary>
        /// For example, pressing at x 100 and releasing at 60 (plot X 40, 0.5 s per pixel, window
        /// from 0) gives 10..30 s, which is at least 2 s, so ZoomOrPan(10, 30) runs. The left edge
        /// is clamped to 0, and the drag state is cleared whatever happens.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e) {
            if (m_bInDrag) {
                float fltLeft = SecondFromPixel(Math.Min(m_MouseDownPosition.Value.X, e.X));
                fltLeft = Math.Max(0, fltLeft);
                float fltRight = SecondFromPixel(Math.Max(m_MouseDownPosition.Value.X, e.X));

                if (fltRight - fltLeft >= M_fMimimumZoomHorizontalScale) {
                    ZoomOrPan((int)fltLeft, (int)fltRight);
                }
            }
            m_MouseDownPosition = null;
            m_bInDrag = false;
            Refresh();
            base.OnMouseUp(e);
        }

        /// <summary>
        /// On the first paint in the designer, the sample points are added through AddTrack. The
        /// whole bitmap is then redrawn and copied to the screen; any exception is logged and the
        /// paint is skipped.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {

            try {
                if (!m_bInitialised) {
                    m_bInitialised = true;
                    if (DesignMode) {
                        foreach (NumberTriple numberTriple in M_DesignTimeNumberTriples) {
                            AddTrack(numberTriple);
                        }
                    }
                }

                Graphics g = Graphics.FromImage(m_objBmp);
                DrawTracker(g);

                // The band is drawn only while zooming is allowed, matching ZoomOrPan's own check.
                if (m_bZoomEnabled && m_bInDrag) {
                    DrawDragArea(g);
                }

                e.Graphics.DrawImage(m_objBmp, this.ClientRectangle.X, this.ClientRectangle.Y);
                g.Dispose();
            }
            catch (Exception ex) {
                ApplicationLog.Log(this, "OnPaint()", " exception " + ex.ToString());
            }
        }

    }
}
