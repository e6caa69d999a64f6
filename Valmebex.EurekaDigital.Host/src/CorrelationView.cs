/*
 * Hosts one tab's set of graphs for a pair of transducers: a correlation graph, a spectrum graph,
 * a correlation tracker, a pipe diagram and a signal level display, laid out in a three-row table.
 * A view is built in two steps: the constructor wires the child zoom and filter events, then
 * Initialise stores the main form and tab, copies the transducer pair and adds the view to a
 * static list. OnNewLeakTest picks the real-time correlation whose local pipe model enables both
 * transducers, subscribes to its results and hands it to the child graphs, and each later result
 * fans out through OnCorrelation. Static fields hold the active view and all views, so callers can
 * broadcast a call to every view through PerformOnAllInstances. Most state changes end in
 * RefreshTabsAndButtons, which rebuilds the tab image, the spectrum button icons and the enabled
 * flags from the local pipe model and the correlating flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Valmebex.Correlators.Entities;
using Valmebex.BaseStationComms;
using Valmebex.EurekaDigital.Entities;
using Valmebex.Correlators.Controls;
using System.Data;


namespace Valmebex.EurekaDigital.Host
{
    /// <summary>
    /// Initialise must run before RefreshTabsAndButtons or ToString, because both read the local
    /// pipe model that Initialise builds.
    /// </summary>
    public class CorrelationView : UserControl
    {
        /// <summary>
        /// Names the three graphs that SelectGraph can focus and SelectedGraph reports.
        /// </summary>
        public enum            GraphType    { Correlation, Spectrum, Tracker                        };
        /// <summary>
        /// Set only by OnCorrelatingChange; while it is true, tracker reset and the zoom or
        /// peak-suppress button are disabled and gaining focus does not reactivate the correlation.
        /// </summary>
        private        bool                   m_bCorrelating          = false;
        /// <summary>
        /// The first view built becomes active; Activate and gaining focus move it to the latest
        /// view.
        /// </summary>
        private        static CorrelationView M_ActiveInstance          = (CorrelationView) null       ;
        /// <summary>
        /// Every initialised view is added here and never removed, so PerformOnAllInstances also
        /// reaches disposed views.
        /// </summary>
        public  static List<CorrelationView>  Instances                { get { return M_Instances; } } private static List<CorrelationView> M_Instances = new List<CorrelationView>();
        /// <summary>
        /// Set by Initialise; zoom changes, zoom or peak-suppress clicks and focus-driven
        /// recorrelation all call into it, so those paths need Initialise to have run.
        /// </summary>
        private        MainForm	              m_MainForm              = null;
        /// <summary>
        /// The tab whose ImageKey RefreshTabsAndButtons rewrites from the transducer colours.
        /// </summary>
        private        TabPage                m_TabPage               = null;
        /// <summary>
        /// Set by OnNewLeakTest even when no matching correlation is found; Activate reads its
        /// audio signals.
        /// </summary>
        private        LeakTest	              m_leakTest              = null;
        /// <summary>
        /// Chosen by OnNewLeakTest and null when no correlation enables both transducers; most
        /// queries check for null, but Activate reads it directly.
        /// </summary>
        private        RealTimeCorrelation    m_RealTimeCorrelation   = null;
        /// <summary>
        /// This view's own transducer copies; OnNewLeakTest and OnPipeModelChanged may swap left
        /// and right so they follow the pipe model's orientation.
        /// </summary>
        private        Transducer             m_LeftTransducer        = null;
        private        Transducer             m_RightTransducer       = null;
        /// <summary>
        /// Passed in by OnNewLeakTest; it supplies the correlation mode label, the IsEnabled check
        /// and the source copied into the local model on pipe changes.
        /// </summary>
        private        PipeModel              m_MainPipeModel         = null;
        /// <summary>
        /// Built from the colour ids in Initialise and replaced by a copy of the main model in
        /// OnPipeModelChanged; its transducer colours drive the tab image key, the spectrum icons
        /// and ToString.
        /// </summary>
        private        PipeModel              m_LocalPipeModel        = null;
        /// <summary>
        /// Flipped only by ToggleGraphMagnification.
        /// </summary>
        private        bool                   m_bGraphMagnified       = false;
        /// <summary>
        /// Updated only by SelectGraph and SetSelectedGraph, not by focus changes on their own.
        /// </summary>
        private        GraphType              m_SelectedGraph         = GraphType.Correlation;
        #region  Initialise, Activate and Rendering
        /// <summary>
        /// Passes straight through to the correlation graph.
        /// </summary>
        public void ZoomOutCorrelation() {	m_CorrelationGraph.ZoomOutCorrelation();	}

        /// <summary>
        /// Null only until the first view is constructed.
        /// </summary>
        public static CorrelationView ActiveInstance { get { return M_ActiveInstance; } }
        public        TabPage        GetTabPage()    { return m_TabPage;                }

        /// <summary>
        /// Rendering into the new bitmap is done by the child controls: the correlation graph at
        /// the given size and the pipe diagram at the given width.
        /// </summary>
        public Bitmap GetCorrelationImage(Size size) { return m_CorrelationGraph.GetImage(size); }
        public Bitmap GetPipeModelImage  (int  width){ return m_PipeControl     .GetImage(width); }

        /// <summary>
        /// Makes this view the target of ActiveInstance and starts correlating its audio; needs
        /// OnNewLeakTest to have set the leak test and correlation first.
        /// </summary>
        public void Activate()
        {
            // Set before anything else, so ActiveInstance already names this view while the
            // correlation starts.
            M_ActiveInstance = this;
            m_RealTimeCorrelation.Activate();

            // The view is marked as correlating, not in real time, before the audio is correlated,
            // so the buttons that need an idle view are disabled first.
            OnCorrelatingChange(true, false);

            // Starts correlation of the leak test's recorded audio signals once the correlating
            // state is set.
            m_leakTest.AudioSignals.Correlate(false, true);
        }


#region Other public methods
        /// <summary>
        /// Passes straight through to the correlation graph.
        /// </summary>
        public void CancelPeakSuppression()
        {
            m_CorrelationGraph.CancelPeakSupression();
        }

        /// <summary>
        /// A true bSuppress hides the pipe diagram cursor and false shows it again.
        /// </summary>
        public void SuppressLeakLocationDisplay(bool bSuppress)
        {
            m_PipeControl.SetCursorVisibility(!bSuppress);
        }

        /// <summary>
        /// Only the tracker sees bClearAudioData; the correlation and spectrum graphs are cleared
        /// fully either way.
        /// </summary>
        public void Clear(bool bClearAudioData)
        {
            m_CorrelationGraph     .Clear()                ;
            m_objSpectrumGraph     .Clear()                ;
            m_objCorrelationTracker.Clear(bClearAudioData) ;
        }

        public void GoToPeak()
        {
            m_CorrelationGraph.GoToPeak();
        }

        /// <summary>
        /// Recomputes every state-dependent part of the tab and buttons from the current fields, so
        /// callers invoke it after any change to the correlating flag, pipe model, filter or zoom.
        /// </summary>
        public void RefreshTabsAndButtons()
        {
            // Correlation results and status events can arrive off the UI thread; BeginInvoke
            // queues the refresh on the control's thread and returns at once.
            if (InvokeRequired) { BeginInvoke(new MethodWithNoArgumentsReturningVoid(RefreshTabsAndButtons)); return; }

            // The tab image key is the two colour ids joined, left first, so the image list must
            // hold a key for each ordered pair.
            m_TabPage.ImageKey = m_LocalPipeModel.LeftTransducer.colorId.ToString() + m_LocalPipeModel.RightTransducer.colorId.ToString();

            #region Left spectrum button
            { 
                // The icon resource name is built from the colour id, so every colour in use needs
                // an embedded icon of this exact name.
                string strIcon = "Icons." +  m_LocalPipeModel.LeftTransducer.colorId.ToString() + "Spectrum 16x16.ico";

                // Icon(Type, string) looks the name up in MainForm's assembly, scoped by
                // MainForm's namespace.
                Bitmap imageSelected = new Icon(typeof(MainForm), strIcon).ToBitmap();

                string strToolTip = GetSpectrumButtonToolTip(m_LocalPipeModel.LeftTransducer.colorId);

   			    // Only the selected-state image and tooltip are given; the unselected slots are
   			    // passed as null.
   			    valmebexButtonLeftSpectrum.Initialise(imageSelected, strToolTip, null, null);
                // Both spectrum buttons share one condition; they cannot be enabled one at a time.
                valmebexButtonLeftSpectrum.Enabled = this.m_objSpectrumGraph.IsSpectrumPresent(); 

            }
            #endregion

            #region Right spectrum button
            { 
                // Mirrors the left button with the right transducer: for a Red left and Blue right
                // pair the names are "Icons.RedSpectrum 16x16.ico" and "Icons.BlueSpectrum
                // 16x16.ico", and the tab image key set above is "RedBlue".
                string strIcon = "Icons." +  m_LocalPipeModel.RightTransducer.colorId.ToString() + "Spectrum 16x16.ico";

                Bitmap imageSelected = new Icon(typeof(MainForm), strIcon).ToBitmap();

                string strToolTip = GetSpectrumButtonToolTip(m_LocalPipeModel.RightTransducer.colorId);

   			    valmebexButtonRightSpectrum.Initialise(imageSelected, strToolTip, null, null);
                valmebexButtonRightSpectrum.Enabled = this.m_objSpectrumGraph.IsSpectrumPresent(); 
            }
            #endregion

            // Coherence is offered only when the spectrum graph holds coherence data.
            valmebexButtonCoherence      .Enabled = m_objSpectrumGraph     .IsCoherencePresent(); 
          
            // Tracker reset is offered only while idle and only once the tracker is zoomed.
            valmebexButtonTrackerGraphReset.Enabled = !m_bCorrelating && m_objCorrelationTracker.IsZoomed();

            // Without a main pipe model the mode label shows the unknown text.
            PipeModel.eCorrelationMode correlationMode = m_MainPipeModel != null ? m_MainPipeModel.CorrelationMode : PipeModel.eCorrelationMode.Unknown;

            // Nested conditions choose the text: ThreeTransducers, then TwoTransducers, and any
            // other mode value gives the unknown text.
            string strCorrelationMode = (correlationMode == PipeModel.eCorrelationMode.ThreeTransducers) ? Language.CorrelationView_Three_Transducers : (correlationMode == PipeModel.eCorrelationMode.TwoTransducers) ? Language.CorrelationView_Two_Transducers : Language.CorrelationView_Unknown;

            labelCorrelationMode.Text = Language.CorrelationView_Mode + " " + strCorrelationMode;

            // Disabled while correlating, the same rule used for tracker reset.
            valmebexButtonZoomOrPeakSuppress.Enabled = !m_bCorrelating;
        }

        /// <summary>
        /// Maps a transducer colour to its localized spectrum tooltip for RefreshTabsAndButtons.
        /// </summary>
        private string GetSpectrumButtonToolTip(Transducer.ColorId color)
        { 
            string strText = string.Empty;

            // Colours not listed give an empty tooltip.
            switch (color)
            { 
                case Transducer.ColorId.Blue  : { strText = Language.srBlueSpectrum;   break; }
                case Transducer.ColorId.Red   : { strText = Language.srRedSpectrum;    break; }
                case Transducer.ColorId.Yellow: { strText = Language.srYellowSpectrum; break; }
            }

            return strText;
        }

        /// <summary>
        /// When reached through PerformOnAllInstances, every view gets the same correlation list
        /// and picks its own correlation by its transducer pair.
        /// </summary>
        public void OnNewLeakTest(LeakTest leakTest, List<RealTimeCorrelation> correlations, PipeModel pipeModel)
        {
            // Clearing the graphs and audio data first keeps results from the previous leak test
            // from mixing with the new one.
            Reset();

            // Stored before the search, so the leak test and main pipe model are kept even when no
            // correlation matches.
            m_leakTest      = leakTest;
            m_MainPipeModel = pipeModel;

            RealTimeCorrelation correlation = null;

            // The last matching correlation wins; if none enables both transducers, correlation
            // stays null and the view is left without a correlation.
            foreach (RealTimeCorrelation corr in correlations)
            {
                // A correlation matches only if its own local pipe model enables both of this
                // view's transducers.
                if (corr.LocalPipeModel.IsEnabled(m_LeftTransducer) && corr.LocalPipeModel.IsEnabled(m_RightTransducer))
                {
                    correlation = corr;
                }
            }

            // Unhook the previous correlation before replacing it so OnCorrelation is not raised
            // by a correlation this view no longer shows.
            if (m_RealTimeCorrelation != null) { m_RealTimeCorrelation.NewResultAvailable -= new RealTimeCorrelation.dlgNewResultAvailable(OnCorrelation); }

            m_RealTimeCorrelation = correlation;

            // With no correlation the children keep the cleared state from Reset and never receive
            // the new leak test; only the buttons are refreshed.
            if (m_RealTimeCorrelation == null) { RefreshTabsAndButtons(); return; }

            // The view's transducer pair is swapped to follow the pipe model's orientation, so
            // later left/right calls match the pipe direction.
            if (m_RealTimeCorrelation.LocalPipeModel.IsReversed2(m_LeftTransducer, m_RightTransducer))
            { 
                // For example, left Red and right Blue become left Blue and right Red when the
                // model reports them reversed; the local pipe model and its icons are not changed
                // here.
                Transducer tmp      = m_LeftTransducer;
                           m_LeftTransducer = m_RightTransducer;
                           m_RightTransducer = tmp;
            }
            

            // Subscribe only after the swap and the unhook above, so each correlation has at most
            // one handler from this view.
            m_RealTimeCorrelation.NewResultAvailable += new RealTimeCorrelation.dlgNewResultAvailable(OnCorrelation);

            // The children get the new leak test only once a correlation exists.
            m_objCorrelationTracker.OnNewLeakTest(leakTest);
            m_CorrelationGraph     .OnNewLeakTest(leakTest, m_RealTimeCorrelation);
            m_objSignalLevelControl.OnNewLeakTest(leakTest);

            // The spectrum graph and tracker take the correlation as a property, while the
            // correlation graph received it through OnNewLeakTest above.
            m_objSpectrumGraph.RealTimeCorrelation   = m_RealTimeCorrelation;
            m_objCorrelationTracker.RealTimeCorrelation = m_RealTimeCorrelation; 

            RefreshTabsAndButtons();
        }

        /// <summary>
        /// Reports the mode chosen by the zoom or peak-suppress button.
        /// </summary>
        public bool IsZoomMode()
        {
            return m_CorrelationGraph.IsZoomMode();
        }

#endregion


        #endregion


        /// <summary>
        /// Returns false before any leak test, because the main pipe model starts as null.
        /// </summary>
        public bool IsEnabled()
        {
            // Enabled needs a main pipe model that enables both transducers and a correlation
            // whose local model is not empty.
            return m_MainPipeModel != null
                    && m_MainPipeModel.IsEnabled(m_LeftTransducer)
                    && m_MainPipeModel.IsEnabled(m_RightTransducer)
                    && m_RealTimeCorrelation != null
                    && !m_RealTimeCorrelation.LocalPipeModel.IsEmpty();
        }

        /// <summary>
        /// Any value other than Correlation or Spectrum, including an integer cast to GraphType,
        /// selects the tracker.
        /// </summary>
        public void SelectGraph(GraphType graphType)
        {

            if (graphType == GraphType.Correlation)
            {
               // Select and then Focus make the chosen graph the active control and give it
               // keyboard input.
               m_CorrelationGraph.Select();
               m_CorrelationGraph.Focus();

               m_SelectedGraph = GraphType.Correlation;
            }
            else if (graphType == GraphType.Spectrum)
            {
                m_objSpectrumGraph.Select();
                m_objSpectrumGraph.Focus();

                m_SelectedGraph = GraphType.Spectrum;
            }
            else
            {
                m_objCorrelationTracker.Select();
                m_objCorrelationTracker.Focus();

                m_SelectedGraph = GraphType.Tracker;
            }
        }

        /// <summary>
        /// Magnification state is kept in this view's flag, not read back from the table layout.
        /// </summary>
        public void ToggleGraphMagnification()
        {
            // The flag flips even when MagnifySelectedGraph returns early with no graph focused,
            // so the next toggle restores the normal layout.
            if (m_bGraphMagnified) CancelGraphMagnification();
            else                   MagnifySelectedGraph()    ;

            // The flag flips after the layout change, so it always records which branch ran last.
            m_bGraphMagnified = !m_bGraphMagnified;
        }

        public bool IsMagnified()
        {
            return m_bGraphMagnified;
        }

        public GraphType SelectedGraph()
        {
            return m_SelectedGraph;
        }

        /// <summary>
        /// Falls back to Tracker when neither the correlation nor spectrum graph has focus, even if
        /// the tracker has not.
        /// </summary>
        public void SetSelectedGraph()
        {
            // Focus is checked in a fixed order: correlation graph, then spectrum, then the
            // tracker fallback.
            if (m_CorrelationGraph.Focused)
            {
                m_SelectedGraph = GraphType.Correlation;
            }
            else if (m_objSpectrumGraph.Focused)
            {
                m_SelectedGraph = GraphType.Spectrum;
            }
            else
            {
                m_SelectedGraph = GraphType.Tracker;
            }
        }

        /// <summary>
        /// False when no correlation is chosen, otherwise whatever the correlation reports.
        /// </summary>
        public bool HasSound()
        {
            return m_RealTimeCorrelation != null && m_RealTimeCorrelation.HasSound();
        }

        public bool HasCorrelation()
        {
            return m_RealTimeCorrelation != null &&  m_RealTimeCorrelation.HasCorrelation();
        }

        public bool IsPeakSuppressed()
        {
            // The null check covers the time after Dispose, which sets the correlation graph to
            // null, so this and IsZoomed then return false.
            return m_CorrelationGraph != null && m_CorrelationGraph.IsPeakSuppressed();
        }

        public bool IsZoomed()
        {
            return m_CorrelationGraph != null && m_CorrelationGraph.IsZoomed();
        }
        #region Construction
        /// <summary>
        /// Runs before Initialise, so only the child controls and their event wiring exist here;
        /// transducers, pipe models and the main form are still null.
        /// </summary>
        public CorrelationView()
        {
            // Only the first view becomes active here; later views wait for focus or Activate.
            if (M_ActiveInstance == null) { M_ActiveInstance = this; }

            // The designer code must run before the handlers below, because it creates the child
            // graphs they attach to.
            InitializeComponent();
            // The signal level display stays hidden until real-time mode is turned on.
            this.m_objSignalLevelControl.SetVisibility(false);
		
            // Correlation graph zoom is reported to the main form, while tracker zoom and spectrum
            // filter changes only refresh this view's buttons.
            m_CorrelationGraph     .ZoomChanged                   += new CorrelationGraph.ZoomChangedDelegate           (OnZoomChanged                       );
            m_objCorrelationTracker.ZoomChanged                   += new CorrelationTracker.ZoomChangedDelegate         (m_objCorrelationTrackerOnZoomChanged);
            m_objSpectrumGraph     .FilterSelectionChanged        += new SpectrumGraph.FilterSelectionChangedDelegate   (OnFilterSelectionChanged            );
        }

        /// <summary>
        /// Needs to be called once after construction; it stores the main form and tab, builds the
        /// transducer copies and local model, and registers the view for PerformOnAllInstances.
        /// </summary>
        public void Initialise(MainForm a_objMainForm, TabPage tabPage, Transducer left, Transducer right)
        {
            m_MainForm = a_objMainForm;
            m_TabPage  = tabPage;
            m_objSpectrumGraph     .Initialise(a_objMainForm                                     );
            // The correlation graph also receives the pipe diagram control.
            m_CorrelationGraph     .Initialise(a_objMainForm, m_PipeControl);
            m_objCorrelationTracker.Initialise(a_objMainForm                                     );

            // Fresh transducer objects are made from the colour ids, so later swaps never change
            // the caller's objects.
            m_LeftTransducer  = new Transducer(left .colorId);
            m_RightTransducer = new Transducer(right.colorId);

            // The local model gets a second, separate pair of transducer copies, so a later swap
            // of the view's own pair does not change it.
            m_LocalPipeModel = new PipeModel();
            m_LocalPipeModel.LeftTransducer  = new Transducer(left .colorId);
            m_LocalPipeModel.RightTransducer = new Transducer(right.colorId);

            // SetTransducers ends with RefreshTabsAndButtons, which reads m_LocalPipeModel, so the
            // local model must be built first.
            SetTransducers(left, right);

            // The view joins the static list only here, so constructed but uninitialised views are
            // never reached by PerformOnAllInstances.
            M_Instances.Add(this);

            IntialiseButtons();
            // Runs again after the zoom, reset and coherence buttons are set up by
            // IntialiseButtons.
            RefreshTabsAndButtons();
        }
        #endregion



        /// <summary>
        /// Unhooks this view from the correlation and its child graphs, then disposes the children,
        /// before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (disposing && components != null) { components.Dispose(); }

            // Handlers are removed so the long-lived correlation and child graphs keep no
            // reference to a disposed view.
            if (m_RealTimeCorrelation != null) { m_RealTimeCorrelation.NewResultAvailable -= new RealTimeCorrelation.dlgNewResultAvailable(OnCorrelation); }
            // The removals must name the same handler methods as the constructor added, or the
            // subscriptions would stay.
            m_CorrelationGraph     .ZoomChanged            -= new CorrelationGraph.ZoomChangedDelegate       (OnZoomChanged                       );
            m_objCorrelationTracker.ZoomChanged            -= new CorrelationTracker.ZoomChangedDelegate     (m_objCorrelationTrackerOnZoomChanged);
            m_objSpectrumGraph     .FilterSelectionChanged -= new SpectrumGraph.FilterSelectionChangedDelegate(OnFilterSelectionChanged            );

            // The null check prevents a second Dispose from disposing the child graphs twice.
            if (m_CorrelationGraph  != null)
            {
                if (disposing)
                {
                    m_CorrelationGraph  .Dispose();
                    m_objSpectrumGraph  .Dispose();
                    m_objCorrelationTracker.Dispose();
                    m_CorrelationGraph  = null;
                }
            }
            // The base class disposes the control and its remaining child controls after this
            // view's own cleanup.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the correlation panel sits in row 0 and the pipe diagram in row 1,
        /// each spanning both columns, with the spectrum panel in column 0 and the tracker panel in
        /// column 1 of row 2; the magnify methods rely on these row and column positions.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CorrelationView));
            this.lblFrequency = new System.Windows.Forms.Label();
            this.lblSpectrumGraphHeading = new System.Windows.Forms.Label();
            this.lblCorrelationGraphHeading = new System.Windows.Forms.Label();
            this.lblCorrelationTrackerHeading = new System.Windows.Forms.Label();
            this.lblTimeDelay = new System.Windows.Forms.Label();
            this.m_PipeControl = new Valmebex.Correlators.Controls.PipeControl();
            this.panelCorrelation = new System.Windows.Forms.Panel();
            this.m_objSignalLevelControl = new Valmebex.EurekaDigital.Host.SignalLevelControl();
            this.m_CorrelationGraph = new Valmebex.EurekaDigital.Host.CorrelationGraph();
            this.valmebexButtonZoomOrPeakSuppress = new Valmebex.EurekaDigital.Host.ValmebexButton();
            this.labelCorrelationMode = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelTracker = new System.Windows.Forms.Panel();
            this.valmebexButtonTrackerGraphReset = new Valmebex.EurekaDigital.Host.ValmebexButton();
            this.lblCorrelationTracker = new System.Windows.Forms.Label();
            this.m_objCorrelationTracker = new Valmebex.EurekaDigital.Host.CorrelationTracker();
            this.panelSpectrum = new System.Windows.Forms.Panel();
            this.valmebexButtonCoherence = new Valmebex.EurekaDigital.Host.ValmebexButton();
            this.valmebexButtonLeftSpectrum = new Valmebex.EurekaDigital.Host.ValmebexButton();
            this.valmebexButtonRightSpectrum = new Valmebex.EurekaDigital.Host.ValmebexButton();
            this.m_objSpectrumGraph = new Valmebex.EurekaDigital.Host.SpectrumGraph();
            this.ttButtonTooltips = new System.Windows.Forms.ToolTip(this.components);
            this.panelCorrelation.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelTracker.SuspendLayout();
            this.panelSpectrum.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblFrequency
            // 
            this.lblFrequency.AccessibleDescription = null;
            this.lblFrequency.AccessibleName = null;
            resources.ApplyResources(this.lblFrequency, "lblFrequency");
            this.lblFrequency.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblFrequency.Name = "lblFrequency";
            this.ttButtonTooltips.SetToolTip(this.lblFrequency, resources.GetString("lblFrequency.ToolTip"));
            // 
            // lblSpectrumGraphHeading
            // 
            this.lblSpectrumGraphHeading.AccessibleDescription = null;
            this.lblSpectrumGraphHeading.AccessibleName = null;
            resources.ApplyResources(this.lblSpectrumGraphHeading, "lblSpectrumGraphHeading");
            this.lblSpectrumGraphHeading.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblSpectrumGraphHeading.Name = "lblSpectrumGraphHeading";
            this.ttButtonTooltips.SetToolTip(this.lblSpectrumGraphHeading, resources.GetString("lblSpectrumGraphHeading.ToolTip"));
            // 
            // lblCorrelationGraphHeading
            // 
            this.lblCorrelationGraphHeading.AccessibleDescription = null;
            this.lblCorrelationGraphHeading.AccessibleName = null;
            resources.ApplyResources(this.lblCorrelationGraphHeading, "lblCorrelationGraphHeading");
            this.lblCorrelationGraphHeading.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblCorrelationGraphHeading.Name = "lblCorrelationGraphHeading";
            this.ttButtonTooltips.SetToolTip(this.lblCorrelationGraphHeading, resources.GetString("lblCorrelationGraphHeading.ToolTip"));
            // 
            // lblCorrelationTrackerHeading
            // 
            this.lblCorrelationTrackerHeading.AccessibleDescription = null;
            this.lblCorrelationTrackerHeading.AccessibleName = null;
            resources.ApplyResources(this.lblCorrelationTrackerHeading, "lblCorrelationTrackerHeading");
            this.lblCorrelationTrackerHeading.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblCorrelationTrackerHeading.Name = "lblCorrelationTrackerHeading";
            this.ttButtonTooltips.SetToolTip(this.lblCorrelationTrackerHeading, resources.GetString("lblCorrelationTrackerHeading.ToolTip"));
            // 
            // lblTimeDelay
            // 
            this.lblTimeDelay.AccessibleDescription = null;
            this.lblTimeDelay.AccessibleName = null;
            resources.ApplyResources(this.lblTimeDelay, "lblTimeDelay");
            this.lblTimeDelay.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblTimeDelay.Name = "lblTimeDelay";
            this.ttButtonTooltips.SetToolTip(this.lblTimeDelay, resources.GetString("lblTimeDelay.ToolTip"));
            // 
            // m_PipeControl
            // 
            this.m_PipeControl.AccessibleDescription = null;
            this.m_PipeControl.AccessibleName = null;
            resources.ApplyResources(this.m_PipeControl, "m_PipeControl");
            this.m_PipeControl.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_PipeControl.BackgroundImage = null;
            this.tableLayoutPanel1.SetColumnSpan(this.m_PipeControl, 2);
            this.m_PipeControl.CursorPosition = 0F;
            this.m_PipeControl.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.m_PipeControl.LeftMargin = 0;
            this.m_PipeControl.LocationLeft = null;
            this.m_PipeControl.LocationRight = null;
            this.m_PipeControl.MaxCorrelationDistance = 0D;
            this.m_PipeControl.MaxDisplayDistance = 0D;
            this.m_PipeControl.MinCorrelationDistance = 0D;
            this.m_PipeControl.MinDisplayDistance = 0D;
            this.m_PipeControl.Name = "m_PipeControl";
            this.m_PipeControl.PipeModel = null;
            this.m_PipeControl.RightMargin = 0;
            this.ttButtonTooltips.SetToolTip(this.m_PipeControl, resources.GetString("m_PipeControl.ToolTip"));
            // 
            // panelCorrelation
            // 
            this.panelCorrelation.AccessibleDescription = null;
            this.panelCorrelation.AccessibleName = null;
            resources.ApplyResources(this.panelCorrelation, "panelCorrelation");
            this.panelCorrelation.BackgroundImage = null;
            this.tableLayoutPanel1.SetColumnSpan(this.panelCorrelation, 2);
            this.panelCorrelation.Controls.Add(this.lblTimeDelay);
            this.panelCorrelation.Controls.Add(this.m_objSignalLevelControl);
            this.panelCorrelation.Controls.Add(this.m_CorrelationGraph);
            this.panelCorrelation.Controls.Add(this.valmebexButtonZoomOrPeakSuppress);
            this.panelCorrelation.Controls.Add(this.labelCorrelationMode);
            this.panelCorrelation.Controls.Add(this.lblCorrelationGraphHeading);
            this.panelCorrelation.Font = null;
            this.panelCorrelation.Name = "panelCorrelation";
            this.ttButtonTooltips.SetToolTip(this.panelCorrelation, resources.GetString("panelCorrelation.ToolTip"));
            // 
            // m_objSignalLevelControl
            // 
            this.m_objSignalLevelControl.AccessibleDescription = null;
            this.m_objSignalLevelControl.AccessibleName = null;
            resources.ApplyResources(this.m_objSignalLevelControl, "m_objSignalLevelControl");
            this.m_objSignalLevelControl.BackColor = System.Drawing.Color.Transparent;
            this.m_objSignalLevelControl.BackgroundImage = null;
            this.m_objSignalLevelControl.Font = null;
            this.m_objSignalLevelControl.MaximumSize = new System.Drawing.Size(157, 35);
            this.m_objSignalLevelControl.MinimumSize = new System.Drawing.Size(157, 35);
            this.m_objSignalLevelControl.Name = "m_objSignalLevelControl";
            this.ttButtonTooltips.SetToolTip(this.m_objSignalLevelControl, resources.GetString("m_objSignalLevelControl.ToolTip"));
            // 
            // m_CorrelationGraph
            // 
            this.m_CorrelationGraph.AccessibleDescription = null;
            this.m_CorrelationGraph.AccessibleName = null;
            this.m_CorrelationGraph.AmplificationFactor = 1F;
            resources.ApplyResources(this.m_CorrelationGraph, "m_CorrelationGraph");
            this.m_CorrelationGraph.BackColor = System.Drawing.Color.Transparent;
            this.m_CorrelationGraph.BackgroundImage = null;
            this.m_CorrelationGraph.BorderHeight = 0;
            this.m_CorrelationGraph.BorderWidth = 0;
            this.m_CorrelationGraph.Cursor = System.Windows.Forms.Cursors.Cross;
            this.m_CorrelationGraph.CursorBarHeight = 13F;
            this.m_CorrelationGraph.CursorColor = System.Drawing.Color.DarkTurquoise;
            this.m_CorrelationGraph.CursorHandleFillColor = System.Drawing.Color.Turquoise;
            this.m_CorrelationGraph.CursorHandleOutlineColor = System.Drawing.Color.DarkMagenta;
            this.m_CorrelationGraph.CursorMode = Valmebex.Correlators.Controls.LineGraphControl.CursorModeEnum.Vertical;
            this.m_CorrelationGraph.CursorMoveMode = Valmebex.Correlators.Controls.LineGraphControl.CursorMoveModeEnum.Free;
            this.m_CorrelationGraph.DataSeries1 = null;
            this.m_CorrelationGraph.DataSeries2 = null;
            this.m_CorrelationGraph.DataSeries2Color = System.Drawing.Color.Blue;
            this.m_CorrelationGraph.DataSeries3 = null;
            this.m_CorrelationGraph.DataSeries3Color = System.Drawing.Color.Green;
            this.m_CorrelationGraph.DataSeries4 = null;
            this.m_CorrelationGraph.DataSeries4Color = System.Drawing.Color.DarkSeaGreen;
            this.m_CorrelationGraph.DisplayMode = Valmebex.Correlators.Controls.LineGraphControl.DisplayModeEnum.Lines;
            this.m_CorrelationGraph.DraggingColor = System.Drawing.Color.NavajoWhite;
            this.m_CorrelationGraph.DraggingOutlineColor = System.Drawing.Color.Goldenrod;
            this.m_CorrelationGraph.DragMode = Valmebex.Correlators.Controls.LineGraphControl.DragModeEnum.Enabled;
            this.m_CorrelationGraph.FillColor = System.Drawing.Color.Maroon;
            this.m_CorrelationGraph.Font = null;
            this.m_CorrelationGraph.ForeColor = System.Drawing.Color.Maroon;
            this.m_CorrelationGraph.GridColor = System.Drawing.Color.Silver;
            this.m_CorrelationGraph.HorizontalGridHeight = 25;
            this.m_CorrelationGraph.HorizontalGridStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.m_CorrelationGraph.IndicatorPosition = -1;
            this.m_CorrelationGraph.MinSize = 80;
            this.m_CorrelationGraph.Name = "m_CorrelationGraph";
            this.m_CorrelationGraph.OriginMode = Valmebex.Correlators.Controls.LineGraphControl.OriginModeEnum.Center;
            this.m_CorrelationGraph.OutlineBorderColor = System.Drawing.Color.Black;
            this.m_CorrelationGraph.OutlineBorderWidth = 1;
            this.m_CorrelationGraph.PointsPerBar = 8;
            this.m_CorrelationGraph.Resizeable = true;
            this.m_CorrelationGraph.ScaleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_CorrelationGraph.ScaleLegend = global::Valmebex.EurekaDigital.Host.Language.strPipeLength;
            this.m_CorrelationGraph.ScaleSeries1 = null;
            this.m_CorrelationGraph.ScaleSeries1Format = "###0";
            this.m_CorrelationGraph.ScaleSeries1Multiplier = 1000F;
            this.m_CorrelationGraph.ShowHorizontalGrid = true;
            this.m_CorrelationGraph.ShowVerticalGrid = true;
            this.m_CorrelationGraph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            this.m_CorrelationGraph.Tag = "Correlation Graph";
            this.ttButtonTooltips.SetToolTip(this.m_CorrelationGraph, resources.GetString("m_CorrelationGraph.ToolTip"));
            this.m_CorrelationGraph.VerticalGridStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.m_CorrelationGraph.VerticalGridWidth = 0.25F;
            this.m_CorrelationGraph.ZoomCentreIndex = -1;
            this.m_CorrelationGraph.ZoomFactor = 1F;
            // 
            // valmebexButtonZoomOrPeakSuppress
            // 
            this.valmebexButtonZoomOrPeakSuppress.AccessibleDescription = null;
            this.valmebexButtonZoomOrPeakSuppress.AccessibleName = null;
            resources.ApplyResources(this.valmebexButtonZoomOrPeakSuppress, "valmebexButtonZoomOrPeakSuppress");
            this.valmebexButtonZoomOrPeakSuppress.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonZoomOrPeakSuppress.BackgroundImage = null;
            this.valmebexButtonZoomOrPeakSuppress.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonZoomOrPeakSuppress.FlatAppearance.BorderSize = 0;
            this.valmebexButtonZoomOrPeakSuppress.Font = null;
            this.valmebexButtonZoomOrPeakSuppress.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Zoom_32x321;
            this.valmebexButtonZoomOrPeakSuppress.Name = "valmebexButtonZoomOrPeakSuppress";
            this.ttButtonTooltips.SetToolTip(this.valmebexButtonZoomOrPeakSuppress, resources.GetString("valmebexButtonZoomOrPeakSuppress.ToolTip"));
            this.valmebexButtonZoomOrPeakSuppress.UseVisualStyleBackColor = false;
            this.valmebexButtonZoomOrPeakSuppress.Click += new System.EventHandler(this.valmebexButtonZoomOrPeakSuppress_Click);
            // 
            // labelCorrelationMode
            // 
            this.labelCorrelationMode.AccessibleDescription = null;
            this.labelCorrelationMode.AccessibleName = null;
            resources.ApplyResources(this.labelCorrelationMode, "labelCorrelationMode");
            this.labelCorrelationMode.BackColor = System.Drawing.Color.Transparent;
            this.labelCorrelationMode.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelCorrelationMode.Name = "labelCorrelationMode";
            this.ttButtonTooltips.SetToolTip(this.labelCorrelationMode, resources.GetString("labelCorrelationMode.ToolTip"));
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AccessibleDescription = null;
            this.tableLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tableLayoutPanel1.BackgroundImage = null;
            this.tableLayoutPanel1.Controls.Add(this.m_PipeControl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panelTracker, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.panelCorrelation, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelSpectrum, 0, 2);
            this.tableLayoutPanel1.Font = null;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.ttButtonTooltips.SetToolTip(this.tableLayoutPanel1, resources.GetString("tableLayoutPanel1.ToolTip"));
            // 
            // panelTracker
            // 
            this.panelTracker.AccessibleDescription = null;
            this.panelTracker.AccessibleName = null;
            resources.ApplyResources(this.panelTracker, "panelTracker");
            this.panelTracker.BackgroundImage = null;
            this.panelTracker.Controls.Add(this.valmebexButtonTrackerGraphReset);
            this.panelTracker.Controls.Add(this.lblCorrelationTracker);
            this.panelTracker.Controls.Add(this.lblCorrelationTrackerHeading);
            this.panelTracker.Controls.Add(this.m_objCorrelationTracker);
            this.panelTracker.Font = null;
            this.panelTracker.Name = "panelTracker";
            this.ttButtonTooltips.SetToolTip(this.panelTracker, resources.GetString("panelTracker.ToolTip"));
            // 
            // valmebexButtonTrackerGraphReset
            // 
            this.valmebexButtonTrackerGraphReset.AccessibleDescription = null;
            this.valmebexButtonTrackerGraphReset.AccessibleName = null;
            resources.ApplyResources(this.valmebexButtonTrackerGraphReset, "valmebexButtonTrackerGraphReset");
            this.valmebexButtonTrackerGraphReset.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonTrackerGraphReset.BackgroundImage = null;
            this.valmebexButtonTrackerGraphReset.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonTrackerGraphReset.FlatAppearance.BorderSize = 0;
            this.valmebexButtonTrackerGraphReset.Font = null;
            this.valmebexButtonTrackerGraphReset.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Reset16x16;
            this.valmebexButtonTrackerGraphReset.Name = "valmebexButtonTrackerGraphReset";
            this.ttButtonTooltips.SetToolTip(this.valmebexButtonTrackerGraphReset, resources.GetString("valmebexButtonTrackerGraphReset.ToolTip"));
            this.valmebexButtonTrackerGraphReset.UseVisualStyleBackColor = false;
            this.valmebexButtonTrackerGraphReset.Click += new System.EventHandler(this.valmebexButtonTrackerGraphReset_Click);
            // 
            // lblCorrelationTracker
            // 
            this.lblCorrelationTracker.AccessibleDescription = null;
            this.lblCorrelationTracker.AccessibleName = null;
            resources.ApplyResources(this.lblCorrelationTracker, "lblCorrelationTracker");
            this.lblCorrelationTracker.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblCorrelationTracker.Name = "lblCorrelationTracker";
            this.ttButtonTooltips.SetToolTip(this.lblCorrelationTracker, resources.GetString("lblCorrelationTracker.ToolTip"));
            // 
            // m_objCorrelationTracker
            // 
            this.m_objCorrelationTracker.AccessibleDescription = null;
            this.m_objCorrelationTracker.AccessibleName = null;
            resources.ApplyResources(this.m_objCorrelationTracker, "m_objCorrelationTracker");
            this.m_objCorrelationTracker.BackColor = System.Drawing.Color.Ivory;
            this.m_objCorrelationTracker.BackgroundImage = null;
            this.m_objCorrelationTracker.Cursor = System.Windows.Forms.Cursors.Cross;
            this.m_objCorrelationTracker.Font = null;
            this.m_objCorrelationTracker.ForeColor = System.Drawing.Color.Blue;
            this.m_objCorrelationTracker.Name = "m_objCorrelationTracker";
            this.m_objCorrelationTracker.OutlineBorderColor = System.Drawing.Color.Black;
            this.m_objCorrelationTracker.OutlineBorderWidth = 1;
            this.m_objCorrelationTracker.ScaleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.ttButtonTooltips.SetToolTip(this.m_objCorrelationTracker, resources.GetString("m_objCorrelationTracker.ToolTip"));
            this.m_objCorrelationTracker.Load += new System.EventHandler(this.m_objCorrelationTracker_Load);
            // 
            // panelSpectrum
            // 
            this.panelSpectrum.AccessibleDescription = null;
            this.panelSpectrum.AccessibleName = null;
            resources.ApplyResources(this.panelSpectrum, "panelSpectrum");
            this.panelSpectrum.BackgroundImage = null;
            this.panelSpectrum.Controls.Add(this.valmebexButtonCoherence);
            this.panelSpectrum.Controls.Add(this.valmebexButtonLeftSpectrum);
            this.panelSpectrum.Controls.Add(this.valmebexButtonRightSpectrum);
            this.panelSpectrum.Controls.Add(this.lblFrequency);
            this.panelSpectrum.Controls.Add(this.lblSpectrumGraphHeading);
            this.panelSpectrum.Controls.Add(this.m_objSpectrumGraph);
            this.panelSpectrum.Font = null;
            this.panelSpectrum.Name = "panelSpectrum";
            this.ttButtonTooltips.SetToolTip(this.panelSpectrum, resources.GetString("panelSpectrum.ToolTip"));
            // 
            // valmebexButtonCoherence
            // 
            this.valmebexButtonCoherence.AccessibleDescription = null;
            this.valmebexButtonCoherence.AccessibleName = null;
            resources.ApplyResources(this.valmebexButtonCoherence, "valmebexButtonCoherence");
            this.valmebexButtonCoherence.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonCoherence.BackgroundImage = null;
            this.valmebexButtonCoherence.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonCoherence.FlatAppearance.BorderSize = 0;
            this.valmebexButtonCoherence.Font = null;
            this.valmebexButtonCoherence.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Coherence_16x16;
            this.valmebexButtonCoherence.Name = "valmebexButtonCoherence";
            this.ttButtonTooltips.SetToolTip(this.valmebexButtonCoherence, resources.GetString("valmebexButtonCoherence.ToolTip"));
            this.valmebexButtonCoherence.UseVisualStyleBackColor = false;
            this.valmebexButtonCoherence.Click += new System.EventHandler(this.valmebexButtonCoherence_Click);
            // 
            // valmebexButtonLeftSpectrum
            // 
            this.valmebexButtonLeftSpectrum.AccessibleDescription = null;
            this.valmebexButtonLeftSpectrum.AccessibleName = null;
            resources.ApplyResources(this.valmebexButtonLeftSpectrum, "valmebexButtonLeftSpectrum");
            this.valmebexButtonLeftSpectrum.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonLeftSpectrum.BackgroundImage = null;
            this.valmebexButtonLeftSpectrum.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonLeftSpectrum.FlatAppearance.BorderSize = 0;
            this.valmebexButtonLeftSpectrum.Font = null;
            this.valmebexButtonLeftSpectrum.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.RedSpectrum_16x16;
            this.valmebexButtonLeftSpectrum.Name = "valmebexButtonLeftSpectrum";
            this.ttButtonTooltips.SetToolTip(this.valmebexButtonLeftSpectrum, resources.GetString("valmebexButtonLeftSpectrum.ToolTip"));
            this.valmebexButtonLeftSpectrum.UseVisualStyleBackColor = false;
            this.valmebexButtonLeftSpectrum.Click += new System.EventHandler(this.valmebexButtonLeftSpectrum_Click);
            // 
            // valmebexButtonRightSpectrum
            // 
            this.valmebexButtonRightSpectrum.AccessibleDescription = null;
            this.valmebexButtonRightSpectrum.AccessibleName = null;
            resources.ApplyResources(this.valmebexButtonRightSpectrum, "valmebexButtonRightSpectrum");
            this.valmebexButtonRightSpectrum.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonRightSpectrum.BackgroundImage = null;
            this.valmebexButtonRightSpectrum.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonRightSpectrum.FlatAppearance.BorderSize = 0;
            this.valmebexButtonRightSpectrum.Font = null;
            this.valmebexButtonRightSpectrum.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.BlueSpectrum_16x16;
            this.valmebexButtonRightSpectrum.Name = "valmebexButtonRightSpectrum";
            this.ttButtonTooltips.SetToolTip(this.valmebexButtonRightSpectrum, resources.GetString("valmebexButtonRightSpectrum.ToolTip"));
            this.valmebexButtonRightSpectrum.UseVisualStyleBackColor = false;
            this.valmebexButtonRightSpectrum.Click += new System.EventHandler(this.valmebexButtonRightSpectrum_Click);
            // 
            // m_objSpectrumGraph
            // 
            this.m_objSpectrumGraph.AccessibleDescription = null;
            this.m_objSpectrumGraph.AccessibleName = null;
            this.m_objSpectrumGraph.AmplificationFactor = 1F;
            resources.ApplyResources(this.m_objSpectrumGraph, "m_objSpectrumGraph");
            this.m_objSpectrumGraph.BackColor = System.Drawing.Color.Ivory;
            this.m_objSpectrumGraph.BackgroundImage = null;
            this.m_objSpectrumGraph.BorderHeight = 0;
            this.m_objSpectrumGraph.BorderWidth = 0;
            this.m_objSpectrumGraph.Cursor = System.Windows.Forms.Cursors.Cross;
            this.m_objSpectrumGraph.CursorBarHeight = 10F;
            this.m_objSpectrumGraph.CursorColor = System.Drawing.Color.Goldenrod;
            this.m_objSpectrumGraph.CursorHandleFillColor = System.Drawing.Color.Yellow;
            this.m_objSpectrumGraph.CursorHandleOutlineColor = System.Drawing.Color.Goldenrod;
            this.m_objSpectrumGraph.CursorMode = Valmebex.Correlators.Controls.LineGraphControl.CursorModeEnum.None;
            this.m_objSpectrumGraph.CursorMoveMode = Valmebex.Correlators.Controls.LineGraphControl.CursorMoveModeEnum.Snap;
            this.m_objSpectrumGraph.DataSeries1 = null;
            this.m_objSpectrumGraph.DataSeries2 = null;
            this.m_objSpectrumGraph.DataSeries2Color = System.Drawing.Color.Blue;
            this.m_objSpectrumGraph.DataSeries3 = null;
            this.m_objSpectrumGraph.DataSeries3Color = System.Drawing.Color.LimeGreen;
            this.m_objSpectrumGraph.DataSeries4 = null;
            this.m_objSpectrumGraph.DataSeries4Color = System.Drawing.Color.PaleGoldenrod;
            this.m_objSpectrumGraph.DisplayMode = Valmebex.Correlators.Controls.LineGraphControl.DisplayModeEnum.AlwaysShowData;
            this.m_objSpectrumGraph.DraggingColor = System.Drawing.Color.NavajoWhite;
            this.m_objSpectrumGraph.DraggingOutlineColor = System.Drawing.Color.Goldenrod;
            this.m_objSpectrumGraph.DragMode = Valmebex.Correlators.Controls.LineGraphControl.DragModeEnum.Enabled;
            this.m_objSpectrumGraph.FillColor = System.Drawing.Color.Empty;
            this.m_objSpectrumGraph.Font = null;
            this.m_objSpectrumGraph.ForeColor = System.Drawing.Color.Red;
            this.m_objSpectrumGraph.GridColor = System.Drawing.Color.Silver;
            this.m_objSpectrumGraph.HorizontalGridHeight = 25;
            this.m_objSpectrumGraph.HorizontalGridStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.m_objSpectrumGraph.IndicatorPosition = -1;
            this.m_objSpectrumGraph.MinSize = 0;
            this.m_objSpectrumGraph.Name = "m_objSpectrumGraph";
            this.m_objSpectrumGraph.OriginMode = Valmebex.Correlators.Controls.LineGraphControl.OriginModeEnum.Left;
            this.m_objSpectrumGraph.OutlineBorderColor = System.Drawing.Color.Black;
            this.m_objSpectrumGraph.OutlineBorderWidth = 1;
            this.m_objSpectrumGraph.PointsPerBar = 5;
            this.m_objSpectrumGraph.Resizeable = false;
            this.m_objSpectrumGraph.ScaleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.m_objSpectrumGraph.ScaleLegend = global::Valmebex.EurekaDigital.Host.Language.strPipeLength;
            this.m_objSpectrumGraph.ScaleSeries1 = null;
            this.m_objSpectrumGraph.ScaleSeries1Format = "###0";
            this.m_objSpectrumGraph.ScaleSeries1Multiplier = 1000F;
            this.m_objSpectrumGraph.ShowHorizontalGrid = true;
            this.m_objSpectrumGraph.ShowVerticalGrid = true;
            this.m_objSpectrumGraph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            this.m_objSpectrumGraph.Tag = "Spectrum Graph";
            this.ttButtonTooltips.SetToolTip(this.m_objSpectrumGraph, resources.GetString("m_objSpectrumGraph.ToolTip"));
            this.m_objSpectrumGraph.VerticalGridStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.m_objSpectrumGraph.VerticalGridWidth = 0.5F;
            this.m_objSpectrumGraph.ZoomCentreIndex = -1;
            this.m_objSpectrumGraph.ZoomFactor = 1F;
            // 
            // CorrelationView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = null;
            this.Name = "CorrelationView";
            this.ttButtonTooltips.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CorrelationView_Layout);
            this.panelCorrelation.ResumeLayout(false);
            this.panelCorrelation.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelTracker.ResumeLayout(false);
            this.panelTracker.PerformLayout();
            this.panelSpectrum.ResumeLayout(false);
            this.panelSpectrum.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Holds the tooltip component and is disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer         components                        = null;
        private CorrelationGraph                          m_CorrelationGraph;
        private SpectrumGraph                             m_objSpectrumGraph;
        private System.Windows.Forms.Label                lblSpectrumGraphHeading;
        private System.Windows.Forms.Label                lblCorrelationGraphHeading;
        private System.Windows.Forms.Label                lblTimeDelay;
        private System.Windows.Forms.Label                lblFrequency;
        private System.Windows.Forms.Label                lblCorrelationTrackerHeading;
        private CorrelationTracker                        m_objCorrelationTracker;
        /// <summary>
        /// Rendered by GetPipeModelImage, and its cursor is hidden or shown by
        /// SuppressLeakLocationDisplay.
        /// </summary>
        private Valmebex.Correlators.Controls.PipeControl m_PipeControl;
        private SignalLevelControl                        m_objSignalLevelControl;
        private System.Windows.Forms.Panel                panelCorrelation;
        private System.Windows.Forms.TableLayoutPanel     tableLayoutPanel1;
        private System.Windows.Forms.Panel                panelTracker;
        private System.Windows.Forms.Label                lblCorrelationTracker;
        private System.Windows.Forms.ToolTip              ttButtonTooltips;
        private System.Windows.Forms.Label                labelCorrelationMode;
        /// <summary>
        /// Its toggled state picks zoom or peak suppression, and it is hidden in real-time mode.
        /// </summary>
        private ValmebexButton                            valmebexButtonZoomOrPeakSuppress;
        private ValmebexButton                            valmebexButtonTrackerGraphReset;
        private ValmebexButton                            valmebexButtonCoherence;
        private ValmebexButton                            valmebexButtonLeftSpectrum;
        private ValmebexButton                            valmebexButtonRightSpectrum;
        private System.Windows.Forms.Panel                panelSpectrum;

        /// <summary>
        /// args must match the chosen method by position and type; a wrong cast throws part way,
        /// leaving earlier views updated.
        /// </summary>
        public static void PerformOnAllInstances(CorrelationViewMethods eCorrelationViewMethod, params object[] args)
        {
            // Views are visited in the order they were initialised, including any that have since
            // been disposed.
            foreach (CorrelationView correlationView in M_Instances)
            {
                // An enum value with no case here is ignored for every view.
                switch (eCorrelationViewMethod)
                {
                    // For example, PerformOnAllInstances(CorrelationViewMethods.Clear, true)
                    // clears every view including its tracker audio data, while false keeps that
                    // audio data.
                    case CorrelationViewMethods.Clear                      : { correlationView.Clear                      (                                        (bool             ) args[0]                                         ); break; }
                    case CorrelationViewMethods.OnCorrelationMode          : { correlationView.OnCorrelationMode          (                                        (PipeModel.eCorrelationMode) args[0]                               ); break; }
                    case CorrelationViewMethods.OnFilterSettingsChanged    : { correlationView.OnFilterSettingsChanged    (                                                                                                  ); break; }
                    // The as casts turn an argument of the wrong type into null instead of
                    // throwing.
                    case CorrelationViewMethods.OnNewLeakTest              : { correlationView.OnNewLeakTest              (args[0] as LeakTest, args[1] as List<RealTimeCorrelation>, args[2] as PipeModel                  ); break; }
                    case CorrelationViewMethods.OnPipeModelChanged         : { correlationView.OnPipeModelChanged         ( args[0] as PipeModel, (PipeModel.ePipeChange) args[1]                                           ); break; }
                    case CorrelationViewMethods.SuppressLeakLocationDisplay: { correlationView.SuppressLeakLocationDisplay( (bool      ) args[0]                                                                           ); break; }
                }
            }
        }


        /// <summary>
        /// All three graphs get the same pair, and the buttons are refreshed straight afterwards.
        /// </summary>
        private void SetTransducers(Transducer left, Transducer right)
        {
            m_CorrelationGraph     .SetTransducers(left, right);
            m_objCorrelationTracker.SetTransducers(left, right);
            m_objSpectrumGraph     .SetTransducers(left, right); RefreshTabsAndButtons();
        }

        /// <summary>
        /// Shows the type name and both transducer colour strings from the local pipe model.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name + "( " + m_LocalPipeModel.LeftTransducer.ColorString() + " " + m_LocalPipeModel.RightTransducer.ColorString() + " }";
        }

        /// <summary>
        /// Gives the focused graph all the space by zeroing the other rows or columns;
        /// CancelGraphMagnification puts the normal sizes back.
        /// </summary>
        private void MagnifySelectedGraph()
        {
            // With no graph focused nothing changes, so the layout is not collapsed to empty rows.
            if (!m_CorrelationGraph.Focused && !m_objSpectrumGraph.Focused && !m_objCorrelationTracker.Focused) return;

            // Suspending layout applies all the row and column changes in one layout pass.
            tableLayoutPanel1.SuspendLayout();

            if (m_CorrelationGraph.Focused)
            {
                // With the correlation graph focused, row 0 gets 100 and row 2 drops to 0, so with
                // row 1 zeroed below only the correlation panel shows.
                tableLayoutPanel1.RowStyles[0].Height = 100;
                tableLayoutPanel1.RowStyles[2].Height = 0  ;
            }
                // The pipe row is hidden for any magnified graph.
                tableLayoutPanel1.RowStyles[1].Height = 0  ;

            // Row 2 holds spectrum in column 0 and tracker in column 1, so one column is widened
            // to 100 and the other set to 0.
            if (m_objSpectrumGraph.Focused || m_objCorrelationTracker.Focused)
            {
                tableLayoutPanel1.RowStyles[0].Height = 0;
                // Example: with the spectrum focused, rows 0 and 1 become 0, row 2 keeps its
                // height, and columns 0 and 1 become 100 and 0.
                if (m_objSpectrumGraph.Focused)     { tableLayoutPanel1.ColumnStyles[0].Width = 100; tableLayoutPanel1.ColumnStyles[1].Width =   0; }
                else /*m_objCorrelationTracker.Focused*/          { tableLayoutPanel1.ColumnStyles[1].Width = 100; tableLayoutPanel1.ColumnStyles[0].Width =   0; }
            }

            tableLayoutPanel1.ResumeLayout();
        }

        /// <summary>
        /// Writes fixed heights for rows 0, 1 and 2 and equal column widths, whatever the magnified
        /// layout was.
        /// </summary>
        private void CancelGraphMagnification()
        {
            tableLayoutPanel1.SuspendLayout();

            // These are the normal row and column sizes; magnification overwrites them and only
            // this method restores them.
            tableLayoutPanel1.RowStyles[0].Height = 57; tableLayoutPanel1.RowStyles[1].Height = 112; tableLayoutPanel1.RowStyles[2].Height = 43;
            tableLayoutPanel1.ColumnStyles[0].Width = 50; tableLayoutPanel1.ColumnStyles[1].Width = 50;

            tableLayoutPanel1.ResumeLayout();
        }

        /// <summary>
        /// The zoom icon is the selected image and the peak-suppress icon the unselected one, each
        /// with its localized tooltip; the tracker reset and coherence buttons are given only
        /// tooltips here.
        /// </summary>
        private  void IntialiseButtons()
        {
            // These names resolve in CorrelationView's assembly, scoped by its namespace.
            Bitmap imageSelected   = new Icon(typeof(CorrelationView), "Icons.Zoom 32x32.ico"  ).ToBitmap();
            Bitmap imageUnselected = new Icon(typeof(CorrelationView), "Icons.PeakSupress.ico").ToBitmap();

            valmebexButtonZoomOrPeakSuppress.Initialise(imageSelected, Language.CorrelationView_Zoom, imageUnselected, Language.CorrelationView_SuppressPeaks);

            valmebexButtonTrackerGraphReset.Initialise(null, Language.srResetTracker, null, null);
            valmebexButtonCoherence        .Initialise(null, Language.srCoherence    , null, null);
        }

        /// <summary>
        /// A full reset also clears the tracker's audio data, unlike the Clear(false) used on pipe
        /// changes.
        /// </summary>
        private void Reset()
        {
            Clear(true);
        }

        /// <summary>
        /// Device status is passed straight to the signal level display.
        /// </summary>
        public void OnNewDeviceStatus(Transducer transducer, SlowChannelMessage slowChannelMessage)
        {
            m_objSignalLevelControl.OnDeviceStatus(transducer, slowChannelMessage);
        }
 
        public void OnCorrelationMode(PipeModel.eCorrelationMode eCorrelationMode)
        { 
            m_objSignalLevelControl.OnCorrelationMode(eCorrelationMode);
        }

        /// <summary>
        /// The red and blue RSSI values and the base station transducer type go straight to the
        /// signal level display.
        /// </summary>
        public void OnHeartbeat(int redRSSI, int blueRSSI, Transducer.TransducerTypeEnum baseStationTransducerType)
        {
            m_objSignalLevelControl.OnHeartbeat(redRSSI, blueRSSI, baseStationTransducerType);
        }

        public void OnRealTimeModeChanged(bool bRealtimeOn)
        {
            // Real-time mode shows the signal levels and hides the zoom or peak-suppress button;
            // turning it off reverses both.
            m_objSignalLevelControl.SetVisibility(bRealtimeOn);

            valmebexButtonZoomOrPeakSuppress.Visible = !bRealtimeOn;
        }

        /// <summary>
        /// A tracker zoom change can change whether tracker reset is enabled, so the buttons are
        /// refreshed.
        /// </summary>
        private void m_objCorrelationTrackerOnZoomChanged()
        {
            RefreshTabsAndButtons();
        }

        /// <summary>
        /// Only the main form is told; this view's buttons are not refreshed here.
        /// </summary>
        private void OnZoomChanged()
        {
            m_MainForm.OnCorrelationZoomChanged();
        }

        private void OnFilterSelectionChanged()
        {
            RefreshTabsAndButtons();
        }

        /// <summary>
        /// The flag is set first, then the three graphs are told, then the buttons are refreshed,
        /// since RefreshTabsAndButtons reads the flag; only the correlation graph receives
        /// bReatime.
        /// </summary>
        public void OnCorrelatingChange(bool bCorrelating, bool bReatime)
        {
            m_bCorrelating = bCorrelating;
            m_objCorrelationTracker.OnCorrelatingChange(bCorrelating        )       ;
            m_CorrelationGraph     .OnCorrelatingChange(bCorrelating, bReatime);
            m_objSpectrumGraph     .OnCorrelatingChange(bCorrelating        )       ;

            RefreshTabsAndButtons();
        }

        /// <summary>
        /// Reached for each view through PerformOnAllInstances when the filter settings change.
        /// </summary>
        public void OnFilterSettingsChanged()
        {
            // The filter is applied before the graphs redraw, so they show filtered data.
            if(m_RealTimeCorrelation != null) m_RealTimeCorrelation.ApplyFilter();

            m_objSpectrumGraph .OnFilterChange();
            m_CorrelationGraph.OnFilterChange();
            RefreshTabsAndButtons();
        }


        /// <summary>
        /// The same result goes to the tracker, the correlation graph and the spectrum, in that
        /// order.
        /// </summary>
        private void OnCorrelation(object sender, CorrelatorData e)
        {
            // Raised by the chosen correlation's NewResultAvailable, which OnNewLeakTest
            // subscribes and Dispose unsubscribes.
            m_objCorrelationTracker.OnCorrelation(e);
            m_CorrelationGraph     .OnCorrelation(e);
            m_objSpectrumGraph     .OnCorrelation(e);
            
        }

        /// <summary>
        /// The swap and local copy use the stored main pipe model, while the children receive the
        /// pipeModel argument.
        /// </summary>
        private void OnPipeModelChanged(PipeModel pipeModel, PipeModel.ePipeChange pipeChange)
        {
            // An end-length change only rescales the correlation graph; the tracker, signal level
            // and transducer pair stay untouched.
            if(pipeChange == PipeModel.ePipeChange.END_LENGTH)  //only need to change the graph scale
            {
                m_CorrelationGraph.OnPipeModelChanged(pipeModel, pipeChange);

                return;
            }

            // The swap repeats the one in OnNewLeakTest, but against the main pipe model, so
            // orientation follows pipe edits too.
            if (m_MainPipeModel.IsReversed2(m_LeftTransducer, m_RightTransducer))
            { 
                // Same swap as in OnNewLeakTest, e.g. left Red and right Blue become left Blue and
                // right Red when the main model reports them reversed.
                Transducer tmp = m_LeftTransducer;
                           m_LeftTransducer  = m_RightTransducer;
                           m_RightTransducer = tmp;
            }

            // The local model is rebuilt from the main model for this pair, so the spectrum button
            // icons and the tab image key follow it.
            m_LocalPipeModel = m_MainPipeModel.CopyForTranducers(m_LeftTransducer, m_RightTransducer);

            // SetTransducers gets the local copy's transducers and ends by refreshing the buttons.
            SetTransducers(m_LocalPipeModel.LeftTransducer, m_LocalPipeModel.RightTransducer);

            // Audio data is kept here so a pipe change does not throw away recorded sound; only
            // the displayed results are cleared.
            this.Clear(false);   // do not clear audio data if the correlatio is changed in realtime view.

            // The children are told of the change only after the view has been cleared, so they
            // start from an empty display.
            m_objCorrelationTracker.OnPipeModelChanged(pipeModel, pipeChange);
            m_CorrelationGraph     .OnPipeModelChanged(pipeModel, pipeChange);
            m_objSignalLevelControl.OnPipeModelChange (pipeModel, pipeChange);

            RefreshTabsAndButtons();
        }

        /// <summary>
        /// Every layout pass, including those caused by magnification, redraws the correlation
        /// graph.
        /// </summary>
        private void CorrelationView_Layout(object sender, LayoutEventArgs e)
        { 
            m_CorrelationGraph.Refresh();
        }

        /// <summary>
        /// Whenever this view gains focus it becomes ActiveInstance.
        /// </summary>
        public void CorrelationView_GotFocus(object sender, EventArgs e)
        {
            M_ActiveInstance = this;

            // Reactivates the correlation on focus only while not correlating, so a running
            // correlation is not restarted.
            if (m_RealTimeCorrelation != null && m_bCorrelating == false)

                m_RealTimeCorrelation.Activate();

            // When sound exists but no result yet, focusing this view during user entry starts a
            // real-time recorrelation.
            if (m_RealTimeCorrelation != null && m_RealTimeCorrelation.HasCorrelation() == false && m_RealTimeCorrelation.HasSound() && m_bCorrelating == false && m_MainForm.IsUserEntry()) m_MainForm.ReCorrelate_RealTime(true, false);
            
            // Refreshed before focus moves on, so the buttons match the state after any
            // reactivation.
            RefreshTabsAndButtons();
            // Focus goes back to the correlation graph so the arrow keys move its cursor.
            m_CorrelationGraph.Focus();
        }


        /// <summary>
        /// Runs on click, so the toggled state read here is the one after the click.
        /// </summary>
        private void valmebexButtonZoomOrPeakSuppress_Click(object sender, EventArgs e)
        {
            // The button's toggled state chooses between zoom and peak suppression on the graph,
            // and the main form is told afterwards.
            m_CorrelationGraph.SetIsZoomMode(valmebexButtonZoomOrPeakSuppress.IsToggled());
            // The main form is told after the graph has changed mode.
            m_MainForm        .OnZoomOrPeakSuppressChange();
        }

        private void valmebexButtonCoherence_Click(object sender, EventArgs e)
        {
            // All three spectrum buttons pass the full state together, so the graph always sees a
            // consistent set of left, right and coherence flags.
            m_objSpectrumGraph.SetButtonStates(valmebexButtonLeftSpectrum.IsToggled(), valmebexButtonRightSpectrum.IsToggled(), valmebexButtonCoherence.IsToggled());
        }

        /// <summary>
        /// Sends the full three-button state, the same as the coherence click.
        /// </summary>
        private void valmebexButtonRightSpectrum_Click(object sender, EventArgs e)
        {
            m_objSpectrumGraph.SetButtonStates(valmebexButtonLeftSpectrum.IsToggled(), valmebexButtonRightSpectrum.IsToggled(), valmebexButtonCoherence.IsToggled());
        }

        /// <summary>
        /// Sends the full three-button state, the same as the coherence click.
        /// </summary>
        private void valmebexButtonLeftSpectrum_Click(object sender, EventArgs e)
        {
            m_objSpectrumGraph.SetButtonStates(valmebexButtonLeftSpectrum.IsToggled(), valmebexButtonRightSpectrum.IsToggled(), valmebexButtonCoherence.IsToggled());
        }

        /// <summary>
        /// Reachable only while the button is enabled, which RefreshTabsAndButtons allows only when
        /// idle and when the tracker is zoomed.
        /// </summary>
        private void valmebexButtonTrackerGraphReset_Click(object sender, EventArgs e)
        {
            m_objCorrelationTracker.Reset();
        }

        /// <summary>
        /// Arrow keys move the correlation cursor whichever child of this view has focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only key-down moves the cursor, so auto-repeat steps one index per repeat and key-up
            // is ignored.
            if (msg.Msg == (int)Win32.Msgs.WM_KEYDOWN || msg.Msg == (int)Win32.Msgs.WM_SYSKEYDOWN)
            {
                // Example: with LastCursorPositionScaleIndex at 40, Left or Up draws the cursor at
                // 39 and Right or Down at 41; the index is not bounds-checked here.
                if (keyData == Keys.Left || keyData == Keys.Up)
                {
                    // Left and Up step the correlation cursor back one scale index; Right and Down
                    // step it forward.
                    m_CorrelationGraph.DrawCursor(m_CorrelationGraph.LastCursorPositionScaleIndex - 1);
                    // Returning true tells Windows Forms the key was handled.
                    return true;
                }
                else if (keyData == Keys.Right || keyData == Keys.Down)
                {
                    m_CorrelationGraph.DrawCursor(m_CorrelationGraph.LastCursorPositionScaleIndex + 1);
                    return true;
                }
            }

            // An arrow key that moved the cursor is used up above, so it does not also move the
            // focus off the graph; other keys keep their normal handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void m_objCorrelationTracker_Load(object sender, EventArgs e)
        {

        }

     }
}
