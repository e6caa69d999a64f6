using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

using Valmebex.Correlators.Controls;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;

namespace Valmebex.EurekaDigital.Host
{
    public class SpectrumGraph : LineGraphControl
    {
        IContainer components;
        ToolTip ttSpectrumGraph;

        // constructor
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public SpectrumGraph()
        {
            // add the components
            this.InitializeComponent();

            // set gradient fill
            this.SetGradientFill(Program.LightGradientColor, Program.DarkGradientColor);
            this.OutlineBorderColor = Color.Black;

            base.OnDragComplete += new DragComplete(m_objSpectrumGraph_OnDragComplete);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(m_objSpectrumGraph_MouseMove);
            this.MouseEnter += new EventHandler(m_objSpectrumGraph_MouseEnter);
            this.MouseLeave += new EventHandler(m_objSpectrumGraph_MouseLeave);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // if disposing, dispose of the component
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The handlers are detached on every Dispose call, whether or not disposing is true.
            base.OnDragComplete -= new DragComplete(m_objSpectrumGraph_OnDragComplete);
            this.MouseMove -= new System.Windows.Forms.MouseEventHandler(m_objSpectrumGraph_MouseMove);
            this.MouseEnter -= new EventHandler(m_objSpectrumGraph_MouseEnter);
            this.MouseLeave -= new EventHandler(m_objSpectrumGraph_MouseLeave);

            // call base dispose function
            base.Dispose(disposing);
        }

        /// <summary>
        /// required method for designer support - 
        /// do not modify contents with the code editor
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ttSpectrumGraph = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // SpectrumGraph
            // 
            this.DataSeries2Color = System.Drawing.Color.DarkOrchid;
            this.Name = "SpectrumGraph";
            this.Size = new System.Drawing.Size(528, 150);
            this.DoubleClick += new System.EventHandler(SpectrumGraph_DoubleClick);
            this.ResumeLayout(false);
        }

        #endregion

        // events
        private FilterSelectionChangedDelegate m_FilterSelectionChanged;

        public event FilterSelectionChangedDelegate FilterSelectionChanged
        {
            add
            {
                // Subscription is guarded by a lock on the control. The raise in
                // UpdateFilterSettings reads m_FilterSelectionChanged without that lock.
                lock (this) m_FilterSelectionChanged += value;
            }
            remove
            {
                lock (this) m_FilterSelectionChanged -= value;
            }
        }

        //Delegates

        public delegate void FilterSelectionChangedDelegate();

        // private variables
        #region Private Variables

        // Constants
        private static float[] M_fltHorizontalFrequencyScale;
        static SpectrumGraph()
        {
            M_fltHorizontalFrequencyScale = new float[1024];
            for (int intIndex = 0;
                     intIndex < M_fltHorizontalFrequencyScale.Length;
                     intIndex++)
            {
                // Each of the 1024 bins spans an equal share of 0 to half the sample rate, stored
                // in kHz. With a rate of 8000, bin 512 is 512 * 4000 / 1024 = 2000 Hz, stored as
                // 2.0.
                M_fltHorizontalFrequencyScale[intIndex] = (float)(intIndex * (Correlation.M_SampleRate / 2))
                                                        / (float)M_fltHorizontalFrequencyScale.Length;
                M_fltHorizontalFrequencyScale[intIndex] /= 1000;
            }
        }

        private RealTimeCorrelation m_RealTimeCorrelation;        
        private LeakTest m_LeakTest;
        private FilterSettings m_FilterSettings;
        private List<Filter> m_Filters = new List<Filter>();
        
        // main form reference
        private MainForm m_MainForm;

        // correlation data
        private float[] m_fltAccumulatedSpectrum_Left;
        private float[] m_fltAccumulatedSpectrum_Right;
        private float[] m_fltLastCoherenceData;
        private DateTime m_LastRefreshtime = DateTime.Now;
        private double m_dblLastCoherenceRMS = 1;

        // control property variables
        private bool m_bShowLeftSpectrum = true;
        private bool m_bShowRightSpectrum = true;
        private bool m_bShowCoherence = true;
        private float[] m_fltHorizontalScale = new float[0];
        private bool m_bCorrelating = false;

        #endregion

        // methods
        #region Methods
        /// <summary>
        /// Update the correlation data
        /// </summary>
        /// <param name="sCorrelatorData"></param>
        public void OnCorrelation(CorrelatorData correlatorData)
        {
            if ( correlatorData.m_bNoCorrelation )
            {
                return ;
            }

            // Coherence
            FloatVector objCoherenceData = new FloatVector(correlatorData.m_Coherence);

            // update RMS
            m_dblLastCoherenceRMS = objCoherenceData.RMS;

            // Scale coherence correctly
            if (m_dblLastCoherenceRMS != 1 && !double.IsNaN(m_dblLastCoherenceRMS))
            {
                FloatVector objLeftSpectrum = new FloatVector(correlatorData.m_LeftSpectrum);
                FloatVector objRightSpectrum = new FloatVector(correlatorData.m_RightSpectrum);

                double dblSpectrumMax = Math.Max(objLeftSpectrum.Max,
                    objRightSpectrum.Max);


                // The coherence is stretched so its peak equals the larger spectrum peak. That
                // lets it share the spectrum's vertical axis. If every coherence value is zero,
                // the divisor is zero.
                objCoherenceData.Scale((float)(dblSpectrumMax / objCoherenceData.Max));


                // half the size
                int intIndex;
                // Pairs of bins are averaged, halving the length to match the spectra. With an odd
                // length the last value is dropped. With 2048 values, output bin 10 is the mean of
                // inputs 20 and 21.
                int intHalfSize = objCoherenceData.Length / 2;

                // create a new empty half sized array
                m_fltLastCoherenceData = new float[intHalfSize];

                // arithmetic avarage two neighbouring values
                for (intIndex = 0; intIndex < intHalfSize; intIndex++)
                {
                    m_fltLastCoherenceData[intIndex] = (objCoherenceData[intIndex * 2]
                        + objCoherenceData[(intIndex * 2) + 1]) / 2.0f;
                }
            }


            // Spectrum data
            bool bNonZeroData = CorrelatorData.HasNonZeroValue(
                correlatorData.m_LeftSpectrum);

            // add the incoming data from the left and right spectrum 
            // graphs to their buffer.            
            if (bNonZeroData && !(Double.IsNaN(correlatorData.m_LeftSpectrum[0]) ||
                                  Double.IsNaN(correlatorData.m_RightSpectrum[0])))
            {
                // The half size comes from the left spectrum alone, so the right spectrum must be
                // at least as long. When this block is skipped, the previous spectra stay in place
                // and are drawn again.
                int intHalfSize = correlatorData.m_LeftSpectrum.Length / 2;

                m_fltAccumulatedSpectrum_Left = new float[intHalfSize];
                m_fltAccumulatedSpectrum_Right = new float[intHalfSize];

                // arithmetic average
                for (int intIndex = 0; intIndex < intHalfSize; intIndex++)
                {
                    m_fltAccumulatedSpectrum_Left[intIndex] = (correlatorData.m_LeftSpectrum[(intIndex * 2)]
                        + correlatorData.m_LeftSpectrum[(intIndex * 2) + 1]) / 2.0f;
                    m_fltAccumulatedSpectrum_Right[intIndex] = (correlatorData.m_RightSpectrum[(intIndex * 2)]
                        + correlatorData.m_RightSpectrum[(intIndex * 2) + 1]) / 2.0f;
                }
            }


            // if the length of the scale is wrong, recalculate it.
            if (m_fltAccumulatedSpectrum_Left != null &&
                m_fltHorizontalScale.Length != m_fltAccumulatedSpectrum_Left.Length)
            {
                m_fltHorizontalScale = new float[m_fltAccumulatedSpectrum_Left.Length];
                for (int intIndex = 0;
                         intIndex < m_fltAccumulatedSpectrum_Left.Length;
                         intIndex++)
                {
                    // This scale uses the sample rate carried by the incoming data, in kHz, so it
                    // follows the real data length. With 1024 bins at 8000, bin 256 is 256 * 4000
                    // / 1024 = 1000 Hz, stored as 1.0.
                    m_fltHorizontalScale[intIndex] = (float)(intIndex * (correlatorData.m_SampleRate / 2))
                                                        / (float)m_fltAccumulatedSpectrum_Left.Length; ;
                    m_fltHorizontalScale[intIndex] /= 1000;
                }
            }

            // update the graph every half second
            if ((DateTime.Now - m_LastRefreshtime).TotalMilliseconds < 500)
                return;

            Refresh();            
            m_LastRefreshtime = DateTime.Now;
        }

        /// <summary>
        /// Checks if the client is correlating to prevent updates while so.
        /// </summary>
        /// <param name="bCorrelating">Correlating flag</param>
        public void OnCorrelatingChange(bool bCorrelating)
        {
            m_bCorrelating = bCorrelating;
            Refresh();
        }

        /// <summary>
        /// Sets the my button state variables.
        /// </summary>
        /// <param name="bShowLeftSpectrum">if set to <c>true</c> [b show left spectrum].</param>
        /// <param name="bShowRightSpectrum">if set to <c>true</c> [b show right spectrum].</param>
        /// <param name="bShowCoherence">if set to <c>true</c> [b show coherence].</param>
        public void SetButtonStates(bool bShowLeftSpectrum,
                                    bool bShowRightSpectrum,
                                    bool bShowCoherence)
        {
            // update local variables
            m_bShowLeftSpectrum = bShowLeftSpectrum;
            m_bShowRightSpectrum = bShowRightSpectrum;
            m_bShowCoherence = bShowCoherence;

            // refresh the graph
            Refresh();
        }

        /// <summary>
        /// Determines whether spectrum is present or not.
        /// </summary>
        /// <returns>Spectrum present flag</returns>
        public bool IsSpectrumPresent()
        {
            return m_fltAccumulatedSpectrum_Left != null ||
                m_fltAccumulatedSpectrum_Right != null;
        }

        /// <summary>
        /// Determines whether coherence is present or not.
        /// </summary>
        /// <returns>Coherence present flag</returns>
        public bool IsCoherencePresent()
        {
            return m_dblLastCoherenceRMS != 1 && !double.IsNaN(m_dblLastCoherenceRMS);
        }

        /// <summary>
        /// Determines whether the graph has had filter changes
        /// </summary>
        public bool HasChanges()
        {
            // compare with the current nodes
            return m_LeakTest != null && !FilterSettings.Current.IsEqualTo(m_FilterSettings);                
        }

        /// <summary>
        /// Apply filter changes
        /// </summary>
        public void Apply()
        {
            if (m_bCorrelating)
                return;

            // Filters applied from the graph turn automatic filtering off.
            m_FilterSettings.m_bAutoFilter = false;

            // A new FilterSettings built from the working set is applied, and then a real-time
            // recorrelation is started. Nothing happens while correlating.
            FilterSettings.Apply(new FilterSettings(m_FilterSettings));

            m_MainForm.ReCorrelate_RealTime(true, false);
        }

        /// <summary>
        /// Clears the spectrum data.
        /// </summary>
        public void Clear()
        {
                m_fltAccumulatedSpectrum_Left     = null;
                m_fltAccumulatedSpectrum_Right    = null;
                m_fltLastCoherenceData            = null;
                m_dblLastCoherenceRMS             = 1f;
                DataSeries1                       = null;
                Refresh();                
        }
        #endregion

        // events
        #region Event Handlers

        /// <summary>
        /// Sets the graph colours from the reference and remote transducers.
        /// </summary>               
        public void SetTransducers(Transducer a_enmReferenceChannel,
                                   Transducer a_enmRemoteChannel)
        {
            ForeColor = a_enmReferenceChannel.GetColor();

            Color clrSecond = a_enmRemoteChannel.GetColor();
            // The coherence colours are fixed, so a blue remote channel is drawn in DeepSkyBlue to
            // stay distinct.
            if (clrSecond == Color.Blue)
            {
                // coherence colours are hard coded, so make this one a bit clearer
                DataSeries2Color = Color.DeepSkyBlue;
            }
            else
            {
                DataSeries2Color = clrSecond;
            }
        }

        /// <summary>
        /// Initialise method - gives the spectrum graph a reference to the main form
        /// and sets up the axis labelling.
        /// </summary>
        /// <param name="objMainForm"></param>
        public void Initialise(MainForm objMainForm)
        {
            m_MainForm = objMainForm;
            // This fixed 1024-bin scale is only a starting axis. Refresh swaps in
            // m_fltHorizontalScale once data has arrived.
            ScaleSeries1 = M_fltHorizontalFrequencyScale;
        }

        //Methods

        /// <summary>
        /// Re-initialise the graph to update filter settings
        /// </summary>
        public void OnFilterChange()
        {
            Initialise();
        }

        /// <summary>
        /// Sets the real time correlation for initializing Filter
        /// </summary>
        public RealTimeCorrelation RealTimeCorrelation
        {
            set
            {
                m_LeakTest = value.LeakTest;
                m_RealTimeCorrelation = value;
                Initialise();
                // This calls Initialise a second time, which also refreshes again.
                OnFilterChange();
                // Every series is shown again after the correlation is replaced. Because the flags
                // are set after the refreshes above, they only take effect on the next redraw.
                m_bShowLeftSpectrum = true;
                m_bShowRightSpectrum = true;
                m_bShowCoherence = true;
                 
            }
        }
        #endregion

        // Overrides
        #region Overrides

        /// <summary>
        /// Refresh.  Passes the spectrum and coherence data to the graph
        /// before it is drawn.
        /// </summary>
        public override void Refresh()
        {
            // OnCorrelation may arrive off the UI thread. BeginInvoke queues the redraw on the
            // control's thread without blocking the caller.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodWithNoArgumentsReturningVoid(Refresh));
            }
            else
            {
                if (m_fltHorizontalScale.Length > 0)
                {
                    // The zoom centre is kept at the middle bin of the current scale.
                    ZoomCentreIndex = m_fltHorizontalScale.Length / 2;
                    ScaleSeries1 = m_fltHorizontalScale;
                }

                // Hidden series are set to null rather than skipped, so the base graph stops
                // drawing them.
                if (m_bShowLeftSpectrum)
                    DataSeries1 = m_fltAccumulatedSpectrum_Left;
                else
                    DataSeries1 = (float[])null;

                if (m_bShowRightSpectrum)
                    DataSeries2 = m_fltAccumulatedSpectrum_Right;
                else
                    DataSeries2 = (float[])null;

                if (m_bShowCoherence)
                    DataSeries3 = m_fltLastCoherenceData;
                else
                    DataSeries3 = (float[])null;

                base.Refresh();
            }
        }

        #endregion

        /// <summary>
        /// Copies the current filter settings and filters into the graph
        /// </summary>
        private void Initialise()
        {
            // The working settings and the filter list are rebuilt from the current settings each
            // time, which discards unapplied drags. Each filter is cloned, so edits here do not
            // touch the current list.
            m_FilterSettings = new FilterSettings(FilterSettings.Current);
            List<Filter> currentFilters = FilterSettings.Current.GetFilters();

            m_Filters.Clear();
            foreach (Filter filter in currentFilters)
            {
                m_Filters.Add(filter.Clone());
            }

            Refresh();
        }

        protected override void RedrawGraph(Graphics g)
        {
            base.RedrawGraph(g);
            DrawFilterCutoffs(g);          
 
        }

        // private functions

        /// <summary>
        /// Calculating the X (horizontal) coord of the graph scale
        /// </summary>
        /// <param name="unit">The frequency to locate on the graph</param>
        /// <returns>The X axis location of the graph where the Number should be displayed</returns>
        private double xCoordToPixel(double unit)
        {
            // The pixel is measured from the graph's left edge as if the scale started at zero.
            // The input is in Hz and the scale is in kHz. With a 0 to 4 kHz scale and a width of
            // 400, 1000 Hz maps to Left + 100. The scale must not be empty.
            double graphScale = m_fltHorizontalScale[m_fltHorizontalScale.Length - 1] - m_fltHorizontalScale[0];
            double percentageOfGraph = (unit / 1000) / graphScale;
            double xCoord = m_rcGraph.Left + (percentageOfGraph * m_rcGraph.Width);

            return xCoord;
        }

        private void AddFilter(Filter newFilter)
        {
            // The user is asked before anything is merged. On Cancel, m_Filters is left unchanged
            // and the graph is only redrawn.
            DialogResult answer = QuerySpectrumUpdate();

            // Clone the list into a list of ranges that can be merged            
            List<Range> ranges = new List<Range>();
            foreach (Filter filter in m_Filters)
            {
                ranges.Add(filter as Range);
            }
            if (answer == DialogResult.Yes)
            {
                // user wants everything reanalysed and a correlation restret

                // add the new bandfilter and merge
                ranges = Range.GUIAddRangeTo(ranges, newFilter);

                // convert back to a list of filters and update the controls
                m_Filters = new List<Filter>();
                foreach (Range ranges1 in ranges)
                {
                    m_Filters.Add(ranges1 as Filter);
                }
                UpdateFilterSettings();
                // Yes writes the merged filters into the working settings, applies them and
                // recorrelates.
                Apply();
            }
            else if (answer == DialogResult.No)
            {
                // user does not want to reset or reanalyse. Just redraw
                // previous selections with a new value

                // add the new bandfilter and merge
                ranges = Range.GUIAddRangeTo(ranges, newFilter);

                // convert back to a list of filters and update the controls
                m_Filters = new List<Filter>();
                foreach (Range range in ranges)
                {
                    m_Filters.Add(range as Filter);
                }
                UpdateFilterSettings();
                // No applies the working settings object itself without recorrelating.
                FilterSettings.Apply(m_FilterSettings);
            }
           
            // if the answer to Q2 is cancel, just dont update graph.
            Refresh();
        }

        private void UpdateFilterSettings()
        {
            // Sort out this mess - convert back to filters to use original routines
            List<Filter> temp = new List<Filter>(this.m_Filters);
            // also sort them out smallest to largest...
            temp.Sort();

            // Only three filter slots exist. After sorting, the first three are kept and any more
            // are dropped. Empty slots get a Filter(false).
            m_FilterSettings.m_Filter1 = m_Filters.Count > 0 ? temp[0] : new Filter(false);
            m_FilterSettings.m_Filter2 = m_Filters.Count > 1 ? temp[1] : new Filter(false);
            m_FilterSettings.m_Filter3 = m_Filters.Count > 2 ? temp[2] : new Filter(false);

            // tell all interested parties filter has changed
            if (m_FilterSelectionChanged != null)
                m_FilterSelectionChanged();
        }

        private DialogResult QuerySpectrumUpdate()
        {
            // ask user if they want to reanalyse
            DialogResult answer = MessageBox.Show(ParentForm,
                String.Format("{0}?", Language.SpectrumGraph_Do_you_want_to_reanalyse_with_new_filter_settings),
                Language.Eureka_Digital,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1
             );


            return answer;
        }


        /// <summary>
        /// Filters are passbands, and everything outside them is shaded. Each PointF holds the
        /// start pixel in X and the end pixel in Y: from the left edge to the first low frequency,
        /// then each gap between a high and the next low, then from the last high to the right
        /// edge. Filters must already be in ascending order. An empty list gives no shading at all.
        /// </summary>
        private List<PointF> BandstopPixelRangesFrom(List<Filter> filters)
        {
            // Takes a list of filters and turns them into absolute spacial coordinates
            // ignoring zoom and stuff that may be transferred to the parent already.

            List<PointF> result = new List<PointF>();
            if (filters.Count == 0)
                return new List<PointF>();

            // If the first band starts beyond the right edge, nothing is shaded.
            double thisFilter = xCoordToPixel(filters[0].LowFrequency);

            // this should never happen (this should get caught to outside the graph)
            if (thisFilter > m_rcGraph.Right)
                return result;

            result.Add(new PointF(m_rcGraph.Left, (float)thisFilter));     // line from the left of the graph

            double thisCentre;
            for (int i = 0; i + 1 < filters.Count; i++)
            {
                thisFilter = xCoordToPixel(filters[i].HighFrequency);
                thisCentre = xCoordToPixel(filters[i + 1].LowFrequency);

                // this case should never happen (due to merging functions) but it does occasionally. Possibly
                // becase the high freq had the same value as the low freq in some filters sometimes in merging 
                // code
                if (thisFilter > m_rcGraph.Right)
                    return result;

                // When the next band starts off the graph, the shading runs to the right edge and
                // stops.
                if (thisCentre > m_rcGraph.Right)
                {
                    // we have got to the section of the graph that is the right side
                    result.Add(new PointF((float)thisFilter, m_rcGraph.Right));     // line to the right of the graph
                    return result;
                }
                result.Add(new PointF((float)thisFilter, (float)thisCentre));      // coords inside graph
            }

            // same as in for loop for last filter
            thisFilter = xCoordToPixel(filters[filters.Count - 1].HighFrequency);

            if (thisFilter > m_rcGraph.Right)
                return result;

            result.Add(new PointF((float)thisFilter, m_rcGraph.Right));     // line to the right of the graph

            return result;

        }

        private void SortFilters(List<Filter> filters)
        {
            // sort by using the bubble sort! 
            Filter temp;

            for (int i = 0; i < filters.Count - 1; i++)
            {
                for (int j = 0; j < filters.Count - 1; j++)
                {
                    // Two filters are swapped only when one lies wholly above the next, that is,
                    // when its low frequency is above the next one's high frequency. Overlapping
                    // filters keep their order.
                    if ((filters[j].HighFrequency > filters[j + 1].HighFrequency) && (filters[j].LowFrequency > filters[j + 1].HighFrequency))
                    {
                        temp = filters[j + 1];
                        filters[j + 1] = filters[j];
                        filters[j] = temp;
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Usually called from the client. Draws the lines for the visual markings of where
        /// the filter cutoffs are.
        /// </summary>
        /// <param name="g"></param>
        private void DrawFilterCutoffs(Graphics g)
        {
            // No cut-offs are drawn before any data has set a scale, or while correlating.
            if (m_fltHorizontalScale.Length == 0 || m_bCorrelating) return;

            // Alpha 130 keeps the shading translucent so the traces remain visible underneath.
            SolidBrush brush = new SolidBrush(Color.FromArgb(130, Color.LightGray));

            // calculate the ranges of each filter
            List<Filter> tempfilters = new List<Filter>(m_Filters);
            // The sort works on a copy, so m_Filters keeps its own order.
            SortFilters(tempfilters);

            // list of x axis regions that should be blanked out
            List<PointF> shadowpixelranges = BandstopPixelRangesFrom(tempfilters);

            // rectangle for the dimmed regions
            foreach (PointF pointF in shadowpixelranges)
            {
                PointF point1 = new PointF(pointF.X, m_rcGraph.Top);
                PointF point2 = new PointF(pointF.Y, m_rcGraph.Top);
                PointF point3 = new PointF(pointF.Y, m_rcGraph.Bottom);
                PointF point4 = new PointF(pointF.X, m_rcGraph.Bottom);

                g.FillPolygon(brush, new PointF[] { point1, point2, point3, point4 });
            }
        }

        // event handlers
        #region Event Handlers

        private void m_objSpectrumGraph_MouseEnter(object sender, EventArgs e)
        {
            this.ttSpectrumGraph.Active = true;
        }

        private void m_objSpectrumGraph_MouseLeave(object sender, EventArgs e)
        {
            this.ttSpectrumGraph.Active = false;
        }

        private void m_objSpectrumGraph_OnDragComplete(object sender, LineGraphControlEventArgs e)
        {
            if (m_bCorrelating)
                return;

            // The drag range comes in kHz on the graph scale, and filters are built in Hz.
            Filter filterNew = new Filter(e.StartRange * 1000,
                e.EndRange * 1000);

            AddFilter(filterNew);
        }        

        private void SpectrumGraph_DoubleClick(object sender, EventArgs e)
        {
            // The drag state is cleared so that the double-click toggling magnification is not
            // also taken as the end of a drag.
            this.m_blnDragging = false;
            this.m_blnMouseDown = false;
            this.m_MouseDownPosition = null;
            // m_MainForm is only set by Initialise(MainForm). A double-click before that call has
            // no form to use.
            m_MainForm.ToggleGraphMagnification();            

        }

        private void m_objSpectrumGraph_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {            
            float frequency = GetScale1Value(e.X, e.Y);

            // if (x, y) is a valid point            
            if (!float.IsNaN(frequency))
            {
                // GetScale1Value returns kHz. The tooltip shows whole Hz.
                frequency *= 1000;

                string message;
                // dragging
                if (IsDragging)
                {
                    // While dragging, the tooltip shows both ends in ascending order and the
                    // bandwidth. A drag from 3000 to 1000 Hz reads 1000 to 3000 Hz (2000 Hz).
                    float dragStartFrequency = GetScale1StartDragValue() * 1000;

                    float maxfrequency = Math.Max(frequency, dragStartFrequency);
                    float minfrequency = Math.Min(frequency, dragStartFrequency);

                    float bandwidth = maxfrequency - minfrequency;

                    message = minfrequency.ToString("f0")
                                + " "
                                + Language.SpectrumGraph_Hz
                                + " "
                                + Language.CorrelationGraph_To
                                + " "
                                + maxfrequency.ToString("f0")
                                + " "
                                + Language.SpectrumGraph_Hz
                                + " ("
                                + bandwidth.ToString("f0")
                                + " "
                                + Language.SpectrumGraph_Hz
                                + ")";
                }
                else
                {
                    message = frequency.ToString("f0") + " " + Language.SpectrumGraph_Hz;
                }
                ttSpectrumGraph.SetToolTip(this, message);
            }
            else
            {
                // Off the data area the tooltip is switched off, and only MouseEnter switches it
                // back on. Moving back onto the data without leaving the control leaves it off.
                this.ttSpectrumGraph.Active = false;
            }
        }
        #endregion
    }
}
