/*
 * Main window of the host program. It owns the BaseStation object returned by
 * BaseStation.GetBaseStation() and the current LeakTest. It connects their events to three
 * correlation views and to the pipe, filter, sound and notes detail tabs, and keeps buttons,
 * menus, title and status bar matched to the current state. Control usually runs from a menu item
 * or toolbar button into a private action such as LocateLeaks, Stop, OpenLeakTest, Save or
 * ReadbackLoggers; the action changes m_LeakTest or the base station and then calls RefreshAll.
 * Base station and recorrelation callbacks can arrive on other threads, so most of their handlers
 * re-post themselves to the UI thread with BeginInvoke before touching controls. A test is
 * replaced by detaching this form's handlers from the old one, disposing it, and passing the new
 * one to InitialiseFrom.
 */
using Valmebex.BaseStationComms;
using Valmebex.Common;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;
using Valmebex.EurekaDigital.Host.VolumeControl;
using Valmebex.EurekaDigital.Host.Wizards;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Valmebex.EurekaDigital.Host
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Win32 shell call that ShowHelpManual uses to open the manual with whatever program is
        /// registered for PDF files. Window handles are passed as uint, and the ANSI entry point is
        /// named explicitly.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern uint ShellExecuteA(uint hWnd,
                                        string lpszOp,
                                        string lpszFile,
                                        string lpszParams,
                                        string lpszDir,
                                        uint FsShowCmd);

        /// <summary>
        /// Gives ShowHelpManual the desktop window handle, which it passes to ShellExecuteA as the
        /// owner window.
        /// </summary>
        [DllImport("user32")]
        public static extern uint GetDesktopWindow();

        /// <summary>
        /// Signature OnRecorrelationProgress uses to re-post itself onto the UI thread.
        /// </summary>
        private delegate void AudioSignals_OnRecorrelationProgressDelegate(object sender, AudioSignalsCollectionEventArgs e);

        /// <summary>
        /// Set to false while ShowHideCorrelationTabs rebuilds the correlation tabs, so
        /// tabControlCorrelation_SelectedIndexChanged ignores the index changes that code causes.
        /// IsUserEntry exposes it to other controls.
        /// </summary>
        private bool m_bUserEntry = true;

        /// <summary>
        /// Written only by OnCorrelatingChange. While it is true, most buttons and menus are
        /// disabled, Stop is enabled, the correlation tabs cannot be switched, and the recording
        /// limit tick leaves realtime.
        /// </summary>
        private bool m_bCorrelating;

        /// <summary>
        /// Obtained when the form is created. Its events are hooked in InitialiseEvents before the
        /// constructor calls Start on it.
        /// </summary>
        private BaseStation m_BaseStation = BaseStation.GetBaseStation();

        /// <summary>
        /// Comes from the constructor argument. It shows the noise floor menu item, replaces the
        /// title, adds serial number checks and sets the noise floor recording length.
        /// </summary>
        private bool m_bNoiseFloorTest;

        /// <summary>
        /// Stops repeated realtime disconnection events from restarting timerExitRealtime and
        /// pushing its deadline back. It is cleared on reconnection, on the timer tick and in Stop.
        /// </summary>
        private bool m_bTimerExitRealtimeStarted;

        /// <summary>
        /// Becomes true when the base station reports it is initialised. Until then
        /// AreButtonsAndMenusEnabledGenerally returns false, so nearly every action stays disabled.
        /// </summary>
        private bool m_bCommsInitialised;

        /// <summary>
        /// Set by LocateLeaks once it has asked the base station to enter realtime, and cleared
        /// only in ReCorrelate_RealTime. Stop reads it to decide between leaving realtime and
        /// cancelling a reanalysis.
        /// </summary>
        private bool m_bRealtimeRequested;

        /// <summary>
        /// Connection state the status bar last showed. It starts as Unknown, so while no base
        /// station is found RefreshStatusBar returns early and the bar keeps the not-found image
        /// set in InitializeComponent.
        /// </summary>
        private eConnection m_eConnection = eConnection.Unknown;

        /// <summary>
        /// Set by the constructor's OpenNewLeakTest call before the form is shown. After that it is
        /// replaced only by OpenNewLeakTest and OpenLeakTest.
        /// </summary>
        private LeakTest m_LeakTest;

        /// <summary>
        /// Recording limit timer. LocateLeaks sets its interval and starts it, OnTimer_Tick ends
        /// live recording when it fires, and StopLocatingLeaks stops it.
        /// </summary>
        private System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Null when Initialise could not create the player, so every use below checks it for null
        /// first.
        /// </summary>
        private StreamingAudioPlayer m_StreamingAudioPlayer;

        /// <summary>
        /// EnableSoundListening creates a new adjuster window on every request and stores the
        /// latest one here.
        /// </summary>
        private Valmebex.EurekaDigital.Host.VolumeControl.SoundAdjusterForm m_frmSoundAdjuster;

        /// <summary>
        /// Window title without the test name; RefreshAll appends the name to it.
        /// </summary>
        private string m_TitleText;

        /// <summary>
        /// Kept open until timerOnStartupWaitComplete_Tick closes it.
        /// </summary>
        private SplashForm m_SplashForm;

        /// <summary>
        /// Leak test report shown in place of the main layout. OpenReport sets it and OnReportClose
        /// sets it back to null.
        /// </summary>
        private Report m_Report;

        /// <summary>
        /// Notes control on the notes tab. InitialiseDetailsTabs replaces it each time it runs.
        /// </summary>
        private Notes m_LeakTestNotes;

        /// <summary>
        /// Self test report shown in place of the main layout. OpenReport sets it and
        /// OnSelfTestReportClose sets it back to null.
        /// </summary>
        private SelfTestReport m_SelfTestReport;

        /// <summary>
        /// Result slot for FindAutoFilterSettings. It is cleared before a search starts and filled
        /// by OnAutoFilterSettingsFound.
        /// </summary>
        private FilterSettings m_FilterSettings;

        /// <summary>
        /// Signalled by OnAutoFilterSettingsFound to wake the waiting loop in
        /// FindAutoFilterSettings early.
        /// </summary>
        private AutoResetEvent m_AutoResetEvent = new AutoResetEvent(false);

        /// <summary>
        /// Whether the toolbar is shown. Each show or hide handler flips it, and
        /// RefreshToolbarAndDetailsTab applies it.
        /// </summary>
        private bool m_bToolbarVisible = true;

        /// <summary>
        /// When true the detail column stays open. When false, HideTabPages collapses it once the
        /// pointer leaves the tabs.
        /// </summary>
        private bool m_bDetailsTabFixed = true;

        /// <summary>
        /// Detail tab to select when the column opens. The hover handlers on the right-edge buttons
        /// change it, and SuspendLayout1 and ResumeLayout1 also suspend and resume its layout.
        /// </summary>
        private TabPage m_DetailTabFocus;

        /// <summary>
        /// Control inside m_DetailTabFocus that gets focus when the column opens. It is always
        /// changed together with that page.
        /// </summary>
        private UserControl m_DetailTabContentsFocus;

        /// <summary>
        /// The delegate types below let callbacks re-post themselves to the UI thread with
        /// BeginInvoke. Each one matches the signature of the method that re-posts itself.
        /// </summary>
        private delegate void OnBaseStationInitialisedDelegate();

        private delegate void OnConnectionChangeDelegate(bool bConnected,
                                                         bool bRealtime);

        private delegate void OnHeartbeatDelegate(int redRSSI,
                                                  int blueRSSI,
                                                  Transducer.TransducerTypeEnum baseStationTransducerType);

        private delegate void OnNewDeviceStatusDelegate(Transducer transducer,
                                                        SlowChannelMessage slowChannelMessage);

        private delegate void OnPipeModelChangedDelegate(PipeModel pipeModel,
                                                         PipeModel.ePipeChange pipeChange);

        /// <summary>
        /// Used by RefreshAll to re-post itself.
        /// </summary>
        private delegate void Refresh1Delegate();

        /// <summary>
        /// Builds the window and starts the hardware link in a fixed order. Child views are created
        /// before their events are wired, and the base station handlers are attached before
        /// m_BaseStation.Start, so they are in place when it starts reporting. An empty two-channel
        /// test is opened last, so m_LeakTest is set before the form loads. The startup timer
        /// closes splashForm later.
        /// </summary>
        public MainForm(SplashForm splashForm,
                        bool bNoiseFloorTest)
        {
            // Creates all controls declared for this form; every step below relies on them.
            InitializeComponent();

            m_SplashForm = splashForm;

            m_bNoiseFloorTest = bNoiseFloorTest;

            // Order matters. Initialise reads pipeEditor, which InitialiseDetailsTabs creates, and
            // InitialiseEvents hooks handlers that refer to these controls.
            IntialiseButtons();
            InitialiseCorrelationViews();
            InitialiseDetailsTabs();
            InitialiseEvents();

            Initialise();

            // Adds an application-wide message filter that is given this form, so it sees messages
            // for every window before the controls do.
            IMessageFilter messageFilter = new MouseMoveMessageFilter(this);

            Application.AddMessageFilter(messageFilter);

            // Started only after every base station handler is attached.
            m_BaseStation.Start();

            // set timer to wait for 3.5 seconds then call OnStartupWaitComplete()
            timerOnStartupWaitComplete.Interval = 3500;
            // After 3.5 seconds the tick handler tells the base station the startup wait is over,
            // then closes the splash screen.
            timerOnStartupWaitComplete.Start();

            // No save prompt, no copied pipe model, and two-channel mode as the starting mode.
            OpenNewLeakTest(false,
                            false,
                            PipeModel.eCorrelationMode.TwoChannel);
        }

        /// <summary>
        /// Called by child controls when zoom or peak suppression changes, because the zoom
        /// button's text, icon and enabled state depend on them.
        /// </summary>
        public void OnZoomOrPeakSuppressChange()
        {
            RefreshAll();
        }

        /// <summary>
        /// Called when a correlation view changes its zoom; refreshes the title, buttons, menus and
        /// status bar.
        /// </summary>
        public void OnCorrelationZoomChanged()
        {
            RefreshAll();
        }

        /// <summary>
        /// Base station callback that can arrive on another thread. Off the UI thread it re-posts
        /// itself and returns; on the UI thread it marks comms as ready and enables the actions
        /// that waited for that.
        /// </summary>
        public void OnBaseStationInitialised()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new OnBaseStationInitialisedDelegate(OnBaseStationInitialised));
                return;
            }

            m_bCommsInitialised = true;
            RefreshButtonsAndMenus();
        }

        /// <summary>
        /// Called when the self test report is closed. It restores the main layout, then clears the
        /// field, since CloseReport cannot clear it.
        /// </summary>
        public void OnSelfTestReportClose()
        {
            CloseReport(m_SelfTestReport);
            m_SelfTestReport = null;
        }

        /// <summary>
        /// Called when the leak test report is closed. It restores the main layout, then clears the
        /// field, since CloseReport cannot clear it.
        /// </summary>
        public void OnReportClose()
        {
            CloseReport(m_Report);
            m_Report = null;
        }

        /// <summary>
        /// Connection change from the base station. A loss during realtime does not end the session
        /// at once; it starts a 5 second timer, and the tick ends realtime only if the base station
        /// is still disconnected. For example, a drop at 0 s and a reconnection at 3 s stop the
        /// timer, and recording continues. A loss outside realtime only refreshes the form.
        /// </summary>
        public void OnConnection(bool bConnected,
                                 bool bRealtime)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new OnConnectionChangeDelegate(OnConnection),
                            bConnected,
                            bRealtime);
                return;
            }

            if (!bConnected)
            {
                // The flag keeps a burst of disconnection events from restarting the timer each
                // time.
                if (bRealtime && !m_bTimerExitRealtimeStarted)
                {
                    ApplicationLog.Log(this,
                                       "OnConnection",
                                       "Realtime disconnection: exit realtime timer started");

                    timerExitRealtime.Interval = 5000; // 5 seconds
                    timerExitRealtime.Start();

                    m_bTimerExitRealtimeStarted = true;
                }
            }
            else
            {
                // Any reconnection cancels a pending exit from realtime.
                m_bTimerExitRealtimeStarted = false;
                timerExitRealtime.Stop();
            }

            // RefreshAll also brings the status bar icon in line with the new connection state.
            RefreshAll();
        }

        /// <summary>
        /// Magnifies the selected graph of the active view, or restores it if it is already
        /// magnified. The form is then repainted and the menus refreshed, so the magnify items show
        /// the new state.
        /// </summary>
        public void ToggleGraphMagnification()
        {
            CorrelationView.ActiveInstance.SetSelectedGraph();
            CorrelationView.ActiveInstance.ToggleGraphMagnification();

            // This seems to be needed on the Tablet.  Correlation graph does not repaint.
            // The problem does not occur on desktop or laptop.
            Refresh();

            RefreshButtonsAndMenus();
        }

        /// <summary>
        /// Lets other controls tell a tab change made by the user from one made by
        /// ShowHideCorrelationTabs.
        /// </summary>
        public bool IsUserEntry()
        {
            return m_bUserEntry;
        }

        /// <summary>
        /// Applies the flag to every correlation view, not only the active one.
        /// </summary>
        public void SuppressLeakLocationDisplay(bool bSuppress)
        {
            CorrelationView.PerformOnAllInstances(CorrelationViewMethods.SetPositionSuppressed,
                                                  bSuppress);
        }

        /// <summary>
        /// Returns one image per view that has a correlation, in CorrelationView.Instances order.
        /// Views without one are skipped, so the list can be empty.
        /// </summary>
        public List<Bitmap> GetCorrelationImages(Size size)
        {
            List<Bitmap> images = new List<Bitmap>();

            foreach (CorrelationView view in CorrelationView.Instances)
            {
                if (view.HasCorrelation())
                {
                    images.Add(view.GetCorrelationImage(size));
                }
            }

            return images;
        }

        /// <summary>
        /// Same selection as GetCorrelationImages, but renders each view's pipe model at the given
        /// width, so the two lists line up one to one.
        /// </summary>
        public List<Bitmap> GetPipeModelImages(int width)
        {
            List<Bitmap> images = new List<Bitmap>();

            foreach (CorrelationView view in CorrelationView.Instances)
            {
                if (view.HasCorrelation())
                {
                    images.Add(view.GetPipeModelImage(width));
                }
            }

            return images;
        }

        /// <summary>
        /// Makes the auto filter search look synchronous to the caller. The result slot is cleared,
        /// the test starts the search, and the loop waits in 500 ms steps, advancing the progress
        /// display each step. The loop ends only when OnAutoFilterSettingsFound has stored a
        /// non-null result, which is then returned.
        /// </summary>
        public FilterSettings FindAutoFilterSettings(FilterSettings filterSettings)
        {
            toolStripStatusText.Text = Language.MainForm_Calculating_auto_filter_settings;

            // Must be cleared before the search starts; otherwise a result left from an earlier
            // search would end the loop at once.
            m_FilterSettings = null;

            m_LeakTest.FindAutoFilterSettings(filterSettings);

            AutoFilterProgress progress = new AutoFilterProgress(this);

            while (m_FilterSettings == null)
            {
                // The timeout lets the progress display advance even when no signal arrives; a
                // signal only ends the current wait early.
                m_AutoResetEvent.WaitOne(500,
                                         false);
                progress.Increment();
            }

            progress.Dispose();

            // DoEvents lets the status bar repaint with the final text before the caller
            // continues.
            toolStripStatusProgressBar.Visible = false;
            toolStripStatusText.Text = Language.MainForm_Finished_calculating_auto_filter_settings;
            Application.DoEvents();

            return m_FilterSettings;
        }

        /// <summary>
        /// Called when a correlation cursor moves, because Find Peak availability and the pipe
        /// editor both depend on the cursor.
        /// </summary>
        public void OnCursorMoved()
        {
            RefreshButtonsAndMenus();
            pipeEditor.OnCursorMoved();
        }

        /// <summary>
        /// The single place where the correlating state changes. It stores the flag, then tells the
        /// active view, pipe editor, filter form, sound tab and notes, so each can lock or unlock.
        /// bRealtime is true when LocateLeaks or StopLocatingLeaks calls this, and false for
        /// reanalysis of stored sound.
        /// </summary>
        public void OnCorrelatingChange(bool bCorrelating,
                                        bool bRealtime)
        {
            m_bCorrelating = bCorrelating;
            CorrelationView.ActiveInstance.OnCorrelatingChange(bCorrelating,
                                                               bRealtime);

            pipeEditor.OnCorrelatingChange(bCorrelating);
            filterForm1.OnCorrelatingChange(bCorrelating);
            audioSignalsForm1.OnCorrelatingChange(bCorrelating,
                                                  bRealtime);
            m_LeakTestNotes.OnCorrelatingChange(bCorrelating,
                                                bRealtime);

            RefreshAll();
        }

        /// <summary>
        /// Public form of the overload below that always clears the active view before a run.
        /// </summary>
        public void ReCorrelate_RealTime(bool a_blnStartStop, bool a_blnReplay)
        {
            ReCorrelate_RealTime(a_blnStartStop,
                                 a_blnReplay,
                                 true);
        }

        /// <summary>
        /// Starts or cancels correlation of stored sound. With bRun, the active view is cleared
        /// when bClear is set, the progress bar is reset, and AudioSignals.Correlate starts, with
        /// bPlayback as its first argument: Playback passes true, Reanalyse false. Without bRun,
        /// recorrelation is cancelled. In both cases m_bRealtimeRequested is cleared, so a later
        /// Stop takes the reanalysis branch.
        /// </summary>
        private void ReCorrelate_RealTime(bool bRun,
                                          bool bPlayback,
                                          bool bClear)
        {
            // Locks the controls before the run starts. The RecorrelationComplete progress event
            // unlocks them again.
            OnCorrelatingChange(bRun, false);

            if (bRun)
            {
                if (bClear)
                {
                    // false keeps the recorded sound and clears only the active view's graphs.
                    ClearCorrelation(false);
                }

                // Update on form.
                toolStripStatusText.Text = Language.MainFrom_Reanalysis_has_started;
                toolStripStatusProgressBar.Visible = true;
                // The bar runs from 0 to 100, the range set in Initialise; OnRecorrelationProgress
                // moves it.
                toolStripStatusProgressBar.Value = 0;

                m_LeakTest.AudioSignals.Correlate(bPlayback,
                                                  false);
            }
            else
            {
                // The correlating flag was already cleared by the OnCorrelatingChange call above.
                m_LeakTest.AudioSignals.CancelRecorrelation();
            }

            m_bRealtimeRequested = false;

            RefreshAll();
        }

        /// <summary>
        /// Gate before any action that would discard the current test; callers continue only on
        /// true. Returns true when there is nothing to save, when the user answers No, or after a
        /// save that leaves the test named. Returns false on Cancel, or when Yes leads to a Save As
        /// the user abandons.
        /// </summary>
        public bool PromptAndSave()
        {
            if (m_LeakTest == null ||
                !m_LeakTest.HasChanges())
            {
                return true;
            }

            // A Yes/No/Cancel box never returns Ignore, so Ignore stands for no answer yet.
            DialogResult result = DialogResult.Ignore;

            if (m_LeakTest != null)
            {
                if (m_LeakTest.HasChanges())
                {
                    string message = SaveChangesString();

                    result = MessageBox.Show(message,
                                             Language.Eureka_Digital,
                                             MessageBoxButtons.YesNoCancel,
                                             MessageBoxIcon.Question);

                    if (result != DialogResult.Ignore)
                    {
                        if (result == DialogResult.Yes)
                        {
                            // For a test that has never been saved, Save opens Save As. If the
                            // user cancels that dialog the test stays unnamed and this returns
                            // false, so the caller aborts.
                            Save();

                            return m_LeakTest.Name != null;
                        }
                        else
                        {
                            if (result == DialogResult.Cancel)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            // Reached after a No answer.
            return true;
        }

        /// <summary>
        /// One-time setup from the constructor: audio player, progress range, battery meter and its
        /// timer, default detail tab, title base and thread name. The constructor runs on the
        /// thread that owns the form's windows, so that is the thread named here.
        /// </summary>
        private void Initialise()
        {
            // LocateLeaks sets the interval again before each recording, choosing the noise floor
            // length in that mode.
            m_Timer.Interval = AudioChannel.M_MaxRecordingDurationSeconds * 1000; // 5 minutes

            // If the sound device cannot be opened, the player stays null and the program runs
            // without sound; the user is told once below.
            try
            {
                // Uses the Correlation sample rate with 16-bit samples.
                m_StreamingAudioPlayer = new StreamingAudioPlayer(this,
                                                                  Correlation.M_SampleRate,
                                                                  16,
                                                                  2); // stereo
            }
            catch
            {
                m_StreamingAudioPlayer = null;
            }

            if (m_StreamingAudioPlayer == null)
            {
                MessageBox.Show(Language.MainForm_This_Computer_Does_Not_Support_Sound_Playback + "\n" +
                                Language.MainForm_You_will_not_be_able_to_hear_the_sound_you_capture_or_playback_with_Eureka_Digital,
                                Language.Eureka_Digital);
            }

            toolStripStatusProgressBar.Minimum = 0;
            toolStripStatusProgressBar.Maximum = 100;
            toolStripStatusProgressBar.Visible = false;

            // The meter and its timer run only where a system battery is reported.
            toolStripStatusLabelBatteryMeter.Visible = IsBatteryPresent();

            // Replaces the 10 second interval set in InitializeComponent.
            timerBattery.Interval = 5000; // 5 seconds

            timerBattery.Enabled = IsBatteryPresent();
            if (IsBatteryPresent())
            {
                UpdateBatteryMeter();
            }

            // SuspendLayout1 and ShowDetailTabPage dereference these two fields, so both must be
            // set before either of them runs.
            m_DetailTabFocus = tabPagePipe;
            m_DetailTabContentsFocus = pipeEditor;

            // In noise floor mode a fixed title replaces the form's own. Otherwise the title text
            // from resources becomes the base that RefreshAll adds the test name to.
            m_TitleText = m_bNoiseFloorTest ? "Eureka Digital - Noise Floor Test Application" : Text;

            m_DetailTabFocus = tabPagePipe;

            Thread.CurrentThread.Name = "User Interface Thread";
        }

        private string SaveChangesString()
        {
            return Language.MainForm_There_are_unsaved;
        }

        /// <summary>
        /// Makes tabControlCorrelation hold exactly the pages of the enabled views, in Instances
        /// order, while keeping the selected index where it can. Pages are rebuilt only when some
        /// view's enabled state differs from whether its page is present. The view on the selected
        /// page then gets its GotFocus handler called. m_bUserEntry stays false throughout, so the
        /// index change events raised by Clear and Add are ignored.
        /// </summary>
        private void ShowHideCorrelationTabs()
        {
            m_bUserEntry = false;

            bool refresh = false;

            int tabIndex = tabControlCorrelation.SelectedIndex;
            // -1 (nothing selected) is treated as the first page.
            tabIndex = tabIndex < 0 ? 0 : tabIndex;

            foreach (CorrelationView correlationView in CorrelationView.Instances)
            {
                // A mismatch is a view that is enabled without a page, or disabled with one; a
                // single mismatch is enough to rebuild.
                if (correlationView.IsEnabled() == tabControlCorrelation.TabPages.Contains(correlationView.GetTabPage()))
                {
                    continue;
                }
                else
                {
                    refresh = true;
                    break;
                }
            }

            SuspendLayout1();

            if (refresh == true)
            {
                // Clearing and re-adding keeps the page order set by Instances rather than by
                // which pages were added or removed.
                tabControlCorrelation.TabPages.Clear();

                foreach (CorrelationView correlationView in CorrelationView.Instances)
                {
                    if (correlationView.IsEnabled() == true)
                    {
                        tabControlCorrelation.TabPages.Add(correlationView.GetTabPage());
                    }
                }
            }

            // Clamps the old index to the new page count. For example, with index 2 selected and
            // only two pages left, index 1 is used.
            tabIndex = tabIndex < tabControlCorrelation.TabPages.Count ? tabIndex : tabControlCorrelation.TabPages.Count - 1;

            tabControlCorrelation.SelectedIndex = tabIndex;

            // Each correlation page holds its view as its first control, as
            // InitialiseCorrelationViews arranges.
            CorrelationView view = tabControlCorrelation.TabPages[tabIndex].Controls[0] as CorrelationView;
            view.CorrelationView_GotFocus(this,
                                          new EventArgs());

            ResumeLayout1();

            m_bUserEntry = true;
        }

        /// <summary>
        /// Gives each toolbar button its text, with null for the other Initialise arguments. The
        /// zoom-out button gets its text and image later, in
        /// RefreshZoomAndMagnificationButtonsAndMenus, and the sound button's text is set again on
        /// every refresh.
        /// </summary>
        private void IntialiseButtons()
        {
            valmebexButtonGotToPeak.Initialise(null,
                                               Language.MainForm_FindPeak,
                                               null,
                                               null);

            valmebexButtonOpen.Initialise(null,
                                          Language.MainForm_OpenLeakTest,
                                          null,
                                          null);

            valmebexButtonProgram.Initialise(null,
                                             Language.MainForm_ProgramTransmitters,
                                             null,
                                             null);

            valmebexButtonReadback.Initialise(null,
                                              Language.MainForm_ReadbackFromTransmitters,
                                              null,
                                              null);

            valmebexButtonReanalyse.Initialise(null,
                                               Language.MainForm_Analyse,
                                               null,
                                               null);

            valmebexButtonSave.Initialise(null,
                                          Language.MainForm_SaveLeakTest,
                                          null,
                                          null);

            valmebexButtonSoundAdjust.Initialise(null,
                                                 Language.MainForm_SoundEnabled,
                                                 null,
                                                 null);

            valmebexButtonStart.Initialise(null,
                                           Language.MainForm_Start,
                                           null,
                                           null);

            valmebexButtonStop.Initialise(null,
                                          Language.MainForm_Stop,
                                          null,
                                          null);
        }

        /// <summary>
        /// Hooks the base station notifications, the recording limit timer and the static
        /// FilterSettings change event. These last for the form's lifetime; per-test events are
        /// hooked in InitialiseFrom instead.
        /// </summary>
        private void InitialiseEvents()
        {
            m_BaseStation.OnNewDeviceStatus += new BaseStation.NewDeviceStatusDelegate(m_objBaseStation_OnNewDeviceStatus);
            m_BaseStation.OnConnectionEvent += new BaseStation.OnConnectionEventDelegate(OnConnection);
            m_BaseStation.OnHeartbeatEvent += new BaseStation.OnHeartbeatDelegate(m_objBaseStation_OnHeartbeat);
            m_BaseStation.OnNewSound += new BaseStation.OnNewSoundDelegate(m_objBaseStation_OnNewSound);
            m_BaseStation.OnBaseStationInitialised += new BaseStation.OnBaseStationInitialisedDelegate(OnBaseStationInitialised);

            m_Timer.Tick += new EventHandler(OnTimer_Tick);

            FilterSettings.SettingsChanged += new FilterSettings.dlgSettingsChanged(OnFilterSettingsChange);
        }

        /// <summary>
        /// Creates or recreates the filter, pipe, sound and notes controls on the detail tabs. On a
        /// repeat call, made from m_mniOptions_Click after a change of units, each old control is
        /// removed first and the pipe editor's material editor is unloaded. InitialiseFrom must
        /// follow, to attach the current test to the new controls.
        /// </summary>
        private void InitialiseDetailsTabs()
        {
            if (filterForm1 != null)
            {
                tabPageFilters.Controls.Remove(filterForm1);
            }

            filterForm1 = new FilterForm();

            // filterForm1
            tabPageFilters.Controls.Add(filterForm1);
            filterForm1.AutoScroll = true;
            // The minimum scroll size lets the filter tab scroll rather than shrink its contents
            // when the column is narrow.
            filterForm1.AutoScrollMinSize = new System.Drawing.Size(178, 352);
            filterForm1.AutoSize = true;
            filterForm1.BackColor = System.Drawing.SystemColors.Control;
            filterForm1.Dock = System.Windows.Forms.DockStyle.Fill;
            filterForm1.Location = new System.Drawing.Point(3, 3);
            filterForm1.MinimumSize = new System.Drawing.Size(178, 0);
            filterForm1.Name = "filterForm1";
            filterForm1.Padding = new System.Windows.Forms.Padding(0,
                                                                   0,
                                                                   4,
                                                                   1);
            filterForm1.Size = new System.Drawing.Size(258,
                                                       448);
            filterForm1.TabIndex = 0;

            // Present only on a repeat call.
            if (pipeEditor != null)
            {
                pipeEditor.UnloadMaterialEditor();
                tabPagePipe.Controls.Remove(pipeEditor);
            }

            pipeEditor = new PipeEditor();

            // pipeEditorControl1
            tabPagePipe.Controls.Add(pipeEditor);
            pipeEditor.AutoScroll = true;
            pipeEditor.BackColor = System.Drawing.SystemColors.Control;
            pipeEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            pipeEditor.Location = new System.Drawing.Point(0,
                                                           0);
            pipeEditor.Name = "pipeEditorControl1";
            pipeEditor.Size = new System.Drawing.Size(264,
                                                      454);
            pipeEditor.TabIndex = 0;

            if (audioSignalsForm1 != null)
            {
                tabPageSound.Controls.Remove(audioSignalsForm1);
            }

            audioSignalsForm1 = new AudioSignalsForm();

            // audioSignalsForm1
            tabPageSound.Controls.Add(audioSignalsForm1);
            audioSignalsForm1.AutoScroll = true;
            audioSignalsForm1.AutoScrollMinSize = new System.Drawing.Size(178, 352);
            audioSignalsForm1.Dock = System.Windows.Forms.DockStyle.Fill;
            audioSignalsForm1.Location = new System.Drawing.Point(3, 3);
            audioSignalsForm1.MinimumSize = new System.Drawing.Size(100, 280);
            audioSignalsForm1.Name = "audioSignalsForm1";
            audioSignalsForm1.Padding = new System.Windows.Forms.Padding(0, 0, 5, 1);
            audioSignalsForm1.Size = new System.Drawing.Size(258, 448);
            audioSignalsForm1.TabIndex = 0;

            if (m_LeakTestNotes != null)
            {
                tabPageNotes.Controls.Remove(m_LeakTestNotes);
            }

            m_LeakTestNotes = new Notes();

            // m_LeakTestNotes
            tabPageNotes.Controls.Add(m_LeakTestNotes);
            m_LeakTestNotes.AutoScroll = true;
            m_LeakTestNotes.AutoScrollMinSize = new System.Drawing.Size(178, 352);
            m_LeakTestNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            m_LeakTestNotes.Location = new System.Drawing.Point(3, 3);
            m_LeakTestNotes.MinimumSize = new System.Drawing.Size(100, 280);
            m_LeakTestNotes.Name = "m_LeakTestNotes";
            m_LeakTestNotes.Padding = new System.Windows.Forms.Padding(0, 0, 5, 1);
            m_LeakTestNotes.Size = new System.Drawing.Size(258, 448);
            m_LeakTestNotes.TabIndex = 0;

            // The pipe editor and filter form call back into this form, so they receive it once
            // they exist.
            pipeEditor.SetMainForm(this);
            filterForm1.SetMainForm(this);
        }

        /// <summary>
        /// Creates the three correlation views: red–blue, yellow–blue and red–yellow. Each is
        /// docked into its own tab page and then bound to this form, that page and a new Transducer
        /// for each of its two colours.
        /// </summary>
        private void InitialiseCorrelationViews()
        {
            correlationViewRedBlue = new CorrelationView();

            tabPageRedBlue.Controls.Add(correlationViewRedBlue);
            correlationViewRedBlue.AutoScroll = true;
            correlationViewRedBlue.AutoScrollMargin = new System.Drawing.Size(16, 16);
            correlationViewRedBlue.AutoScrollMinSize = new System.Drawing.Size(484, 430);
            correlationViewRedBlue.Dock = System.Windows.Forms.DockStyle.Fill;
            correlationViewRedBlue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            correlationViewRedBlue.Location = new System.Drawing.Point(3, 3);
            correlationViewRedBlue.Name = "correlationViewRedBlue";
            correlationViewRedBlue.Padding = new System.Windows.Forms.Padding(8);
            correlationViewRedBlue.Size = new System.Drawing.Size(552, 448);
            correlationViewRedBlue.TabIndex = 0;

            correlationViewYelowBlue = new CorrelationView();

            tabPageYellowBlue.Controls.Add(correlationViewYelowBlue);
            correlationViewYelowBlue.AutoScroll = true;
            correlationViewYelowBlue.AutoScrollMargin = new System.Drawing.Size(16, 16);
            correlationViewYelowBlue.AutoScrollMinSize = new System.Drawing.Size(484, 430);
            correlationViewYelowBlue.Dock = System.Windows.Forms.DockStyle.Fill;
            correlationViewYelowBlue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            correlationViewYelowBlue.Location = new System.Drawing.Point(3, 3);
            correlationViewYelowBlue.Name = "correlationViewYelowBlue";
            correlationViewYelowBlue.Padding = new System.Windows.Forms.Padding(8);
            correlationViewYelowBlue.Size = new System.Drawing.Size(552, 448);
            correlationViewYelowBlue.TabIndex = 0;

            correlationViewRedYelow = new CorrelationView();

            tabPageRedYellow.Controls.Add(correlationViewRedYelow);
            correlationViewRedYelow.AutoScroll = true;
            correlationViewRedYelow.AutoScrollMargin = new System.Drawing.Size(16, 16);
            correlationViewRedYelow.AutoScrollMinSize = new System.Drawing.Size(484, 430);
            correlationViewRedYelow.Dock = System.Windows.Forms.DockStyle.Fill;
            correlationViewRedYelow.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            correlationViewRedYelow.Location = new System.Drawing.Point(3, 3);
            correlationViewRedYelow.Name = "correlationViewRedYelow";
            correlationViewRedYelow.Padding = new System.Windows.Forms.Padding(8);
            correlationViewRedYelow.Size = new System.Drawing.Size(552, 448);
            correlationViewRedYelow.TabIndex = 0;

            // Each view is given its tab page, which ShowHideCorrelationTabs later gets back
            // through GetTabPage.
            correlationViewRedBlue.Initialise(this,
                                              tabPageRedBlue,
                                              new Transducer(Transducer.ColorId.Red),
                                              new Transducer(Transducer.ColorId.Blue));
            correlationViewRedYelow.Initialise(this,
                                               tabPageRedYellow,
                                               new Transducer(Transducer.ColorId.Red),
                                               new Transducer(Transducer.ColorId.Yellow));
            correlationViewYelowBlue.Initialise(this,
                                                tabPageYellowBlue,
                                                new Transducer(Transducer.ColorId.Yellow),
                                                new Transducer(Transducer.ColorId.Blue));
        }

        /// <summary>
        /// Asks whether existing sound should be analysed or cleared. When the test has no sound
        /// nothing is shown and Unknown is returned. A Clear answer clears the active view but
        /// keeps the sound; any other answer is only returned. bNoCancel is passed on to the
        /// dialog.
        /// </summary>
        public AnalyseOrClearDialog.eAnalyseOrClearDialogResult PromptToAnalyseOrClear(bool bNoCancel)
        {
            AnalyseOrClearDialog.eAnalyseOrClearDialogResult result = AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Unknown;

            if (m_LeakTest.HasSound() == true)
            {
                AnalyseOrClearDialog analyseDialog = new AnalyseOrClearDialog(bNoCancel);

                analyseDialog.ShowDialog();

                result = analyseDialog.GetResult();

                if (result == AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Clear)
                {
                    ClearCorrelation(false);
                }
            }

            return result;
        }

        /// <summary>
        /// Clears the correlation graphs and, if requested, the recorded sound.
        /// </summary>
        /// <param name="bClearAudioData">Whether or not to clear
        /// the associated audio data.</param>
        public void ClearCorrelation(bool bClearAudioData)
        {
            // The sound tab graphs are cleared in both cases.
            audioSignalsForm1.ClearGraphs();

            // Full clear: the sound is removed from the test and the graph in every view is
            // cleared, since every view was computed from that sound.
            if (bClearAudioData == true)
            {
                m_LeakTest.ClearSound();

                CorrelationView.PerformOnAllInstances(CorrelationViewMethods.ClearCorrelationGraph,
                                                      bClearAudioData);

                return;
            }

            // Partial clear: only the active view is affected, and the other views keep their
            // results.
            CorrelationView.ActiveInstance.Clear(bClearAudioData);
        }

        /// <summary>
        /// Suspends layout from the outer container inward, including the focused detail page and
        /// its control. Each call needs a matching ResumeLayout1.
        /// </summary>
        private void SuspendLayout1()
        {
            toolStripContainer1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tabControlDetails.SuspendLayout();
            m_DetailTabFocus.SuspendLayout();
            m_DetailTabContentsFocus.SuspendLayout();
        }

        /// <summary>
        /// Resumes the same five controls, ending with the table layout panel.
        /// </summary>
        private void ResumeLayout1()
        {
            toolStripContainer1.ResumeLayout();
            m_DetailTabFocus.ResumeLayout();
            m_DetailTabContentsFocus.ResumeLayout();
            tabControlDetails.ResumeLayout();
            tableLayoutPanel1.ResumeLayout();
        }

        /// <summary>
        /// Opens the detail column. It hides the right-edge tab buttons, sizes column 1 to the
        /// wider of the pipe editor and filter form, and selects m_DetailTabFocus. Called when the
        /// tabs are fixed and when the pointer hovers over a right-edge button.
        /// </summary>
        private void ShowDetailTabPage()
        {
            SuspendLayout1();

            toolStripContainer1.RightToolStripPanelVisible = false;

            tableLayoutPanel1.ColumnStyles[1].SizeType = SizeType.AutoSize;
            // With the sizes set when the controls were created, 264 and 258, the width is 264.
            tableLayoutPanel1.ColumnStyles[1].Width = Math.Max(pipeEditor.Width,
                                                               filterForm1.Width);

            m_DetailTabFocus.Show();
            m_DetailTabFocus.Focus();

            m_DetailTabContentsFocus.Focus();

            tabControlDetails.SelectTab(m_DetailTabFocus);

            ResumeLayout1();
        }

        /// <summary>
        /// Only when the tabs slide: collapses the detail column once the pointer is outside the
        /// tab control and outside a band above it one tenth of its height. Example: a client area
        /// 400 high at Y=0 gives a band from Y=-40, so the pointer counts as inside up to 40 pixels
        /// above. Collapsing sets column 1 to 0 percent and shows the right-edge buttons that
        /// reopen it.
        /// </summary>
        public void HideTabPages(int mouseX,
                                 int mouseY)
        {
            if (m_bDetailsTabFixed == false)
            {
                // Integer division, so a height of 95 gives a band 9 pixels high.
                int detailsTabHeight = tabControlDetails.ClientRectangle.Height / 10;

                Rectangle expandedTabBarRect = new Rectangle(tabControlDetails.ClientRectangle.X,
                                                             tabControlDetails.ClientRectangle.Y - detailsTabHeight,
                                                             tabControlDetails.ClientRectangle.Width,
                                                             detailsTabHeight);

                Rectangle union = Rectangle.Union(tabControlDetails.ClientRectangle,
                                                  expandedTabBarRect);

                // The pointer is given in screen coordinates.
                Point mousePoint = tabControlDetails.PointToClient(new Point(mouseX,
                                                                             mouseY));

                if (union.Contains(mousePoint) == false)
                {
                    SuspendLayout1();

                    toolStripContainer1.RightToolStripPanelVisible = true;

                    tableLayoutPanel1.ColumnStyles[1].SizeType = SizeType.Percent;
                    tableLayoutPanel1.ColumnStyles[1].Width = 0;

                    ResumeLayout1();
                }
            }
        }

        /// <summary>
        /// Uses the current pointer position in screen coordinates.
        /// </summary>
        public void HideTabPages()
        {
            HideTabPages(Cursor.Position.X,
                         Cursor.Position.Y);
        }

        /// <summary>
        /// Updates the title, buttons, menus and status bar. It can be called from any thread: off
        /// the UI thread it re-posts itself with BeginInvoke and returns.
        /// </summary>
        private void RefreshAll()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Refresh1Delegate(RefreshAll));
                return;
            }

            // Example: title base T and test name N give "T - N". An unnamed test shows only T.
            string s = m_LeakTest != null && m_LeakTest.Name != null ? " - " + m_LeakTest.Name : "";
            this.Text = m_TitleText + s;

            RefreshButtonsAndMenus();
            RefreshStatusBar();
        }

        /// <summary>
        /// Most actions need comms to be initialised and no correlation to be running.
        /// </summary>
        private bool AreButtonsAndMenusEnabledGenerally()
        {
            return !m_bCorrelating && m_bCommsInitialised;
        }

        /// <summary>
        /// Recomputes the enabled, checked and visible state of every toolbar button and menu item
        /// from the current flags. It keeps no state of its own, so it can run after any change.
        /// </summary>
        private void RefreshButtonsAndMenus()
        {
            bool bHasSound = m_LeakTest != null && m_LeakTest.HasSound();

            // Start, Program, Readback and the self tests also need a connected base station.
            valmebexButtonStart.Enabled = AreButtonsAndMenusEnabledGenerally() && m_BaseStation.IsConnected();
            toolStripMenuItemStart.Enabled = AreButtonsAndMenusEnabledGenerally() && m_BaseStation.IsConnected();

            // Reanalysis and playback need recorded sound in the test.
            valmebexButtonReanalyse.Enabled = AreButtonsAndMenusEnabledGenerally() && (bHasSound);
            toolStripMenuItemReanalyse.Enabled = AreButtonsAndMenusEnabledGenerally() && (bHasSound);

            toolStripMenuItemPlayback.Enabled = AreButtonsAndMenusEnabledGenerally() && (bHasSound);

            // Stop is the only action that is enabled only while correlating.
            valmebexButtonStop.Enabled = m_bCorrelating;
            toolStripMenuItemStop.Enabled = m_bCorrelating;

            // Sound adjustment needs sound but not comms, and its button text follows that state.
            valmebexButtonSoundAdjust.Enabled = (bHasSound);
            toolStripMenuItemAdjustSound.Enabled = (bHasSound);
            string soundEnabledStatus = bHasSound ? Language.MainForm_SoundEnabled : Language.MainForm_SoundDisabled;
            valmebexButtonSoundAdjust.Initialise(null,
                                                 soundEnabledStatus,
                                                 null,
                                                 null);

            toolStripMenuItemProgram.Enabled = AreButtonsAndMenusEnabledGenerally() &&
                                               m_BaseStation.IsConnected();
            valmebexButtonProgram.Enabled = AreButtonsAndMenusEnabledGenerally() &&
                                            m_BaseStation.IsConnected();

            valmebexButtonReadback.Enabled = AreButtonsAndMenusEnabledGenerally() &&
                                             m_BaseStation.IsConnected();
            toolStripMenuItemReadback.Enabled = AreButtonsAndMenusEnabledGenerally() &&
                                                m_BaseStation.IsConnected();

            toolStripMenuItemReverse.Enabled = AreButtonsAndMenusEnabledGenerally();
            toolStripMenuItemVelocityWizard.Enabled = AreButtonsAndMenusEnabledGenerally();

            valmebexButtonGotToPeak.Enabled = AreButtonsAndMenusEnabledGenerally() &&
                                              CorrelationView.ActiveInstance != null &&
                                              CorrelationView.ActiveInstance.HasCorrelation();

            toolStripMenuItemFindPeak.Enabled = AreButtonsAndMenusEnabledGenerally() &&
                                                CorrelationView.ActiveInstance != null &&
                                                CorrelationView.ActiveInstance.HasCorrelation();

            // The Save menu item needs IsSaved as well. The toolbar Save button does not, and Save
            // sends an unnamed test to Save As itself.
            toolStripMenuItemSave.Enabled = AreButtonsAndMenusEnabledGenerally() &&
                                            m_LeakTest.IsSaved();

            valmebexButtonSave.Enabled = AreButtonsAndMenusEnabledGenerally();

            valmebexButtonOpen.Enabled = AreButtonsAndMenusEnabledGenerally();
            toolStripMenuItemOpen.Enabled = AreButtonsAndMenusEnabledGenerally();

            toolStripMenuItemSaveAs.Enabled = AreButtonsAndMenusEnabledGenerally();

            toolStripMenuItemNew.Enabled = AreButtonsAndMenusEnabledGenerally();

            // Undefined when there is no test, which leaves both mode items unchecked.
            PipeModel.eCorrelationMode correlationMode = m_LeakTest != null ? m_LeakTest.PipeModel.CorrelationMode : PipeModel.eCorrelationMode.Undefined;

            toolStripMenuItemLocateLeaksThreeChannel.Checked = correlationMode == PipeModel.eCorrelationMode.ThreeChannel;
            toolStripMenuItemLocateLeaksTwoChannel.Checked = correlationMode == PipeModel.eCorrelationMode.TwoChannel;

            toolStripMenuItemLocateLeaksThreeChannel.Enabled = AreButtonsAndMenusEnabledGenerally();
            toolStripMenuItemLocateLeaksTwoChannel.Enabled = AreButtonsAndMenusEnabledGenerally();

            toolStripMenuItemViewReport.Enabled = AreButtonsAndMenusEnabledGenerally();

            toolStripMenuItemBasestation.Enabled = AreButtonsAndMenusEnabledGenerally() && m_BaseStation.IsConnected();
            toolStripMenuItemRedTransmitter.Enabled = AreButtonsAndMenusEnabledGenerally() && m_BaseStation.IsConnected();
            toolStripMenuItemBlueTransmitter.Enabled = AreButtonsAndMenusEnabledGenerally() && m_BaseStation.IsConnected();

            // This item is visible only in noise floor test mode.
            toolStripMenuItemBaseStationNoiseFloorTest.Visible = m_bNoiseFloorTest;

            // Every refresh disables the Self Test submenu, whatever the connection state.
            toolStripMenuItemSelfTest.Enabled = false;

            RefreshZoomAndMagnificationButtonsAndMenus();
        }

        /// <summary>
        /// Sets the zoom-out button and menu item and the three magnify items from the active view.
        /// One button does two jobs: in zoom mode it zooms out, otherwise it cancels peak
        /// suppression, and its text and icon follow that mode. Only one graph is magnified at a
        /// time. While one is, its item reads as a cancel and the other two items are disabled.
        /// </summary>
        private void RefreshZoomAndMagnificationButtonsAndMenus()
        {
            // zoom out

            bool bZoomPeakSuppressEnabled = AreButtonsAndMenusEnabledGenerally() &&
                                            CorrelationView.ActiveInstance != null &&
                                            (CorrelationView.ActiveInstance.IsZoomed() || CorrelationView.ActiveInstance.IsPeakSuppressed());

            toolStripMenuItemZoomOut.Enabled = bZoomPeakSuppressEnabled;
            valmebexButtonZoomOut.Enabled = bZoomPeakSuppressEnabled;

            // Text and icon depend only on the mode. The enabled state above also needs a zoom or
            // a suppression to undo.
            string zoomOrPeakSuppressText = CorrelationView.ActiveInstance.IsZoomMode() ? Language.MainForm_ZoomOut : Language.MainForm_CancelPeakSuppression;
            toolStripMenuItemZoomOut.Text = zoomOrPeakSuppressText;

            // Icons are loaded from resources embedded next to MainForm on every refresh.
            Bitmap zoomOrPeakSuppressImage = CorrelationView.ActiveInstance.IsZoomMode() ? new System.Drawing.Icon(typeof(MainForm),
                                                                                                                   "Icons.Cancel Zoom 32x32.ico").ToBitmap() :
                                                                                           new System.Drawing.Icon(typeof(MainForm),
                                                                                                                   "Icons.Cancel Peak Supress.ico").ToBitmap();

            valmebexButtonZoomOut.Initialise(zoomOrPeakSuppressImage,
                                             zoomOrPeakSuppressText,
                                             null,
                                             null);

            bool bIsMagnified = CorrelationView.ActiveInstance.IsMagnified();
            CorrelationView.GraphType selectedGraph = CorrelationView.ActiveInstance.SelectedGraph();

            toolStripMenuItemMagnifyCorrelation.Text = bIsMagnified && selectedGraph == CorrelationView.GraphType.Correlation ? Language.MainForm_Cancel_Correlation_Magnification : Language.MainForm_Magnify_Correlation;
            toolStripMenuItemMagnifySpectrum.Text = bIsMagnified && selectedGraph == CorrelationView.GraphType.Spectrum ? Language.MainForm_Cancel_Spectrum_Magnification : Language.MainForm_Magnify_Spectrum;
            toolStripMenuItemMagnifyTracker.Text = bIsMagnified && selectedGraph == CorrelationView.GraphType.Tracker ? Language.MainForm_Cancel_Tracker_Magnification : Language.MainForm_Magnify_Tracker;

            // Example: with the spectrum magnified, Spectrum is enabled with its cancel text and
            // the other two are disabled. With nothing magnified, all three are enabled.
            toolStripMenuItemMagnifyCorrelation.Enabled = bIsMagnified && selectedGraph == CorrelationView.GraphType.Correlation || !bIsMagnified;
            toolStripMenuItemMagnifySpectrum.Enabled = bIsMagnified && selectedGraph == CorrelationView.GraphType.Spectrum || !bIsMagnified;
            toolStripMenuItemMagnifyTracker.Enabled = bIsMagnified && selectedGraph == CorrelationView.GraphType.Tracker || !bIsMagnified;
        }

        /// <summary>
        /// Hides the toolbar by setting table row 0 to a height of 0 and shows it at 38. The panel
        /// stays in the table either way.
        /// </summary>
        private void SetToolbarVisibility(bool bShow)
        {
            tableLayoutPanel1.SuspendLayout();

            if (bShow)
            {
                tableLayoutPanel1.RowStyles[0].Height = 38;
            }
            else
            {
                tableLayoutPanel1.RowStyles[0].Height = 0;
            }

            tableLayoutPanel1.ResumeLayout();
        }

        /// <summary>
        /// Applies m_bToolbarVisible and m_bDetailsTabFixed. In each menu only the show or hide
        /// item that matches the current state is visible. Then the toolbar row is resized, and the
        /// detail column is opened when the tabs are fixed, or collapsed when they slide and the
        /// pointer is away from them.
        /// </summary>
        private void RefreshToolbarAndDetailsTab()
        {
            SuspendLayout1();

            contextToolStripMenuItemShowToolstrip.Visible = !m_bToolbarVisible;
            toolStripMenuItemShowToolbar.Visible = !m_bToolbarVisible;

            contextToolStripMenuItemHideToolstrip.Visible = m_bToolbarVisible;
            toolStripMenuItemHideToolbar.Visible = m_bToolbarVisible;

            // While this local is false, the View Detail submenu and both context fix and slide
            // items stay hidden.
            bool bEnableDetailsTabJiggle = false;

            toolStripMenuItemDetail.Visible = bEnableDetailsTabJiggle;

            contextToolStripMenuItemFixDetailTabs.Visible = bEnableDetailsTabJiggle && m_bDetailsTabFixed == false;
            contextToolStripMenuItemSlideDetailTabs.Visible = bEnableDetailsTabJiggle && m_bDetailsTabFixed == true;

            toolStripMenuItemFixDetailsTab.Visible = m_bDetailsTabFixed == false;
            toolStripMenuItemSlideDetailsTab.Visible = m_bDetailsTabFixed == true;

            SetToolbarVisibility(m_bToolbarVisible);

            ResumeLayout1();

            // Runs after ResumeLayout1, because both branches suspend and resume layout
            // themselves.
            if (m_bDetailsTabFixed == true)
            {
                ShowDetailTabPage();
            }
            else
            {
                HideTabPages();
            }
        }

        /// <summary>
        /// Shows the base station state, with realtime taking priority over connected; anything
        /// else counts as not found. When the state matches the last one shown it returns at once,
        /// so status text written by other code is not overwritten on every refresh.
        /// </summary>
        private void RefreshStatusBar()
        {
            eConnection connection = m_BaseStation.IsRealtime() ? eConnection.Realtime : m_BaseStation.IsConnected() ? eConnection.Connected : eConnection.Unknown;

            if (m_eConnection == connection)
            {
                return;
            }

            m_eConnection = connection;

            if (connection == eConnection.Connected ||
                connection == eConnection.Realtime)
            {
                Icon icon = connection == eConnection.Realtime ? new Icon(typeof(MainForm),
                                                                          "Icons.BaseStation_HeartBeat.ico") :
                                                                 new Icon(typeof(MainForm),
                                                                          "Icons.BaseStation.ico");

                toolStripStatusBaseStation.Image = icon.ToBitmap();
                toolStripStatusBaseStation.ToolTipText = connection == eConnection.Realtime ? Language.MainForm_Receiving_realtime_data : Language.MainForm_Connected_to_BaseStation;
                toolStripStatusText.Text = connection == eConnection.Realtime ? Language.MainForm_Receiving_realtime_data : Language.MainForm_Connected_to_BaseStation;
            }
            else
            {
                Icon icon = new Icon(typeof(MainForm),
                                     "Icons.BaseStation_NotFound.ico");
                toolStripStatusBaseStation.Image = icon.ToBitmap();
                toolStripStatusBaseStation.ToolTipText = Language.MainForm_BaseStation_Not_Found;
                toolStripStatusText.Text = Language.MainForm_BaseStation_Not_Found;
            }
        }

        /// <summary>
        /// True when the system reports a battery.
        /// </summary>
        private bool IsBatteryPresent()
        {
            try
            {
                return SystemInformation.PowerStatus.BatteryChargeStatus != BatteryChargeStatus.NoSystemBattery;
            }
            catch (NotImplementedException)
            {
                // Mono's X11 driver reports no power status: taken as a machine without a battery.
                return false;
            }
        }

        /// <summary>
        /// Chooses the battery icon. On mains power the AC icon is used at any charge. On battery,
        /// 0–5 % is empty, 6–30 % low, 31–70 % medium and above 70 % high. Example: 0.42 becomes
        /// 42, which is medium. The tooltip comes from BatteryMeterTootip.
        /// </summary>
        private void UpdateBatteryMeter()
        {
            PowerStatus status = SystemInformation.PowerStatus;

            // BatteryLifePercent is a fraction from 0 to 1, and the cast truncates, so 0.999 gives
            // 99.
            int percentLeft = (int)(status.BatteryLifePercent * 100);
            toolStripStatusLabelBatteryMeter.ToolTipText = BatteryMeterTootip(status,
                                                                              percentLeft);
            string iconPath;

            if (SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Online)
            {
                iconPath = "Icons.BatteryAC.ico";
            }
            else
            {
                if (percentLeft <= 5)
                {
                    iconPath = "Icons.BatteryEmpty.ico";
                }
                else
                {
                    if (percentLeft > 5 &&
                        percentLeft <= 30)
                    {
                        iconPath = "Icons.BatteryLow.ico";
                    }
                    else
                    {
                        if (percentLeft > 30 &&
                            percentLeft <= 70)
                        {
                            iconPath = "Icons.BatteryMedium.ico";
                        }
                        else
                        {
                            iconPath = "Icons.BatteryHigh.ico";
                        }
                    }
                }
            }

            toolStripStatusLabelBatteryMeter.Image = new Icon(typeof(MainForm),
                                                              iconPath).ToBitmap();
        }

        /// <summary>
        /// Builds the battery tooltip. On mains it is the percent with the charging text below 99
        /// %, and the AC text at 99 % or more. On battery it is the time left and the percent, or
        /// the percent alone when no time is known, followed by the remaining text. Example: 5400 s
        /// at 60 % gives "1:30 &lt;hours&gt; (60%) &lt;remaining&gt;".
        /// </summary>
        private string BatteryMeterTootip(PowerStatus powerStatus,
                                          int percentLeft)
        {
            string returnText = "";
            // BatteryLifeRemaining is in seconds and is -1 when unknown, which gives a negative
            // span and no time text below.
            TimeSpan tsTimeLeft = new TimeSpan(0, 0, powerStatus.BatteryLifeRemaining);
            string strLifeRemaining = "";
            string strBatteryLifePercent;

            if (tsTimeLeft.TotalSeconds > 0)
            {
                strLifeRemaining = (tsTimeLeft.Hours > 0) ?
                    tsTimeLeft.Hours.ToString() + ":" +
                    tsTimeLeft.Minutes.ToString() + " " +
                    Language.MainForm_Hours :
                    tsTimeLeft.Minutes.ToString() + " " +
                    Language.DRWReadbackPage_minutes;
            }

            strBatteryLifePercent = percentLeft.ToString() + "%";

            if (powerStatus.PowerLineStatus == PowerLineStatus.Online)
                returnText = percentLeft < 99 ? strBatteryLifePercent
                    + " (" + Language.MainForm_Charging + ")" :
                    Language.MainForm_Online_AC;
            else
            {
                returnText = strLifeRemaining != "" ? strLifeRemaining + " (" +
                    strBatteryLifePercent + ")" : strBatteryLifePercent;
                returnText = returnText + " " + Language.MainForm_Remaining;
            }

            return returnText;
        }

        /// <summary>
        /// Attaches the form to a test. It subscribes to the test's audio, pipe and auto filter
        /// events, initialises each detail control and all correlation views with it, sends a Setup
        /// pipe change so everything reflects the pipe model, and rebuilds the correlation tabs.
        /// m_mniOptions_Click reuses the same test, so it removes all four handlers before calling
        /// this, and none is added twice.
        /// </summary>
        private void InitialiseFrom(LeakTest leakTest)
        {
            leakTest.AudioSignals.OnAudioStatusChanged += new AudioSignalsCollection.AudioStatusChanged(OnAudioStatusChanged);

            leakTest.AudioSignals.OnRecorrelationProgress += new EventHandler<AudioSignalsCollectionEventArgs>(OnRecorrelationProgress);

            leakTest.PipeModel.PipeModelChanged += new PipeModel.dlgPipeModelChanged(OnPipeModelChanged);

            leakTest.OnAutoFilterSettingsFound += new LeakTest.OnAutoFilterSettingsFoundDelegate(OnAutoFilterSettingsFound);

            audioSignalsForm1.ShowGraphsFor(leakTest.PipeModel.GetEnabledTransducers());
            pipeEditor.Initialise(leakTest);
            filterForm1.Initialise(leakTest);
            m_LeakTestNotes.Initialise(leakTest);

            CorrelationView.PerformOnAllInstances(CorrelationViewMethods.Initialise,
                                                  leakTest,
                                                  leakTest.GetCorrelations(),
                                                  leakTest.PipeModel);

            // The Setup change is sent with m_LeakTest's pipe model, which matches leakTest
            // because every caller passes m_LeakTest.
            leakTest.OnPipeModelChanged(m_LeakTest.PipeModel,
                                        PipeModel.ePipeChange.Setup);

            ShowHideCorrelationTabs();
        }

        /// <summary>
        /// Replaces the current test with an empty one. With bCheckForChanges the user is asked to
        /// save first, and Cancel stops here. With useExistingPipeModel, the new test gets a clone
        /// of the old pipe model, marked unchanged, and the filter settings copied before the swap
        /// are applied again. The mode is then set, the old test is unhooked and disposed, and the
        /// new one is attached.
        /// </summary>
        private void OpenNewLeakTest(bool bCheckForChanges,
                                     bool useExistingPipeModel,
                                     PipeModel.eCorrelationMode correlationMode)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (bCheckForChanges == true)
            {
                if (PromptAndSave() == false)
                {
                    return;
                }
            }

            LeakTest oldLeakTest = m_LeakTest;

            // A copy of the current filter settings, taken before the new test exists; it is
            // applied again only when the old pipe model is kept.
            FilterSettings settings = new FilterSettings(FilterSettings.Current);

            m_LeakTest = new LeakTest();
            m_LeakTest.Initialise() ;

            if (useExistingPipeModel && oldLeakTest != null)
            {
                // Take a clone so the LeakTest can have changes that do not affect the pipeModel of the master LeakTest.

                m_LeakTest.PipeModel = oldLeakTest.PipeModel.Clone();
                // Marked unchanged, so the copied model starts with no recorded change.
                m_LeakTest.PipeModel.SetHasChanged(false);

                FilterSettings.Apply(settings);
            }

            m_LeakTest.PipeModel.OnCorrelationMode(correlationMode,
                                                   useExistingPipeModel);

            // Null only on the first call, from the constructor.
            if (oldLeakTest != null)
            {
                oldLeakTest.PipeModel.PipeModelChanged -= new PipeModel.dlgPipeModelChanged( OnPipeModelChanged);
                oldLeakTest.OnAutoFilterSettingsFound -= new LeakTest.OnAutoFilterSettingsFoundDelegate(OnAutoFilterSettingsFound);
                oldLeakTest.Dispose();
            }

            InitialiseFrom(m_LeakTest);

            RefreshAll();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Loads a saved test from a folder. A null result from LeakTest.Open, or a version
        /// mismatch, shows a message and keeps the current test. On success the current test is
        /// unhooked and disposed, the loaded one is attached, and its stored sound is reanalysed at
        /// once to rebuild the graphs.
        /// </summary>
        private void OpenLeakTest(DirectoryInfo di)
        {
            if (PromptAndSave() == false)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            LeakTest leakTest = LeakTest.Open(di);

            if (leakTest == null)
            {
                MessageBox.Show(this,
                                String.Format(Language.MainForm_Leak_test_was_not_found,
                                              di.FullName),
                                Language.Eureka_Digital,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
            else
            {
                if (leakTest.IsVersionOk() == false)
                {
                    MessageBox.Show(this,
                                    Language.MainForm_Cannot_Open_Leak_Test_As_It_Does_Not_Match_The_Expected_Version,
                                    Language.Eureka_Digital);
                }
                else
                {
                    m_LeakTest.PipeModel.PipeModelChanged -= new PipeModel.dlgPipeModelChanged(OnPipeModelChanged);
                    m_LeakTest.OnAutoFilterSettingsFound -= new LeakTest.OnAutoFilterSettingsFoundDelegate(OnAutoFilterSettingsFound);
                    m_LeakTest.Dispose();

                    m_LeakTest = leakTest;

                    InitialiseFrom(m_LeakTest);

                    // This overload clears the active view, then correlates the loaded sound
                    // without playback.
                    ReCorrelate_RealTime(true,
                                         false);
                }
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Starts a live recording session. After the save prompt it clears all correlation and
        /// sound, opens a new test that keeps the current pipe model and mode, locks the form for
        /// realtime, switches to the sound tab, puts the base station into realtime and starts the
        /// recording limit timer. Stop, the limit tick or the disconnection timer ends it through
        /// StopLocatingLeaks.
        /// </summary>
        private void LocateLeaks()
        {
            if (PromptAndSave() == false)
            {
                return;
            }

            // Clears the outgoing test's sound and every view before the test is replaced.
            ClearCorrelation(true);

            OpenNewLeakTest(false, true, m_LeakTest.PipeModel.CorrelationMode);

            OnCorrelatingChange(true,
                                true);

            toolStripStatusProgressBar.Visible = false;
            toolStripStatusText.Text = Language.MainForm_Opening_realtime_data_feed;

            audioSignalsForm1.ClearGraphs();

            // Index 2 is the sound tab in the page order set in InitializeComponent: pipe,
            // filters, sound, notes.
            tabControlDetails.SelectedIndex = 2;

            m_BaseStation.EnterRealtime();

            toolStripStatusText.Text = Language.MainForm_Receiving_realtime_data;

            // The tick ends the recording, so the interval is the maximum recording time in
            // milliseconds. For example, 300 s gives 300000 ms, which is 5 minutes.
            m_Timer.Interval = m_bNoiseFloorTest ? NoiseFloorTest.BaseStationTestLengthSeconds() * 1000 : AudioChannel.M_MaxRecordingDurationSeconds * 1000;
            m_Timer.Start();

            // The active view switches to its realtime display.
            CorrelationView.ActiveInstance.OnRealTimeModeChanged(true);

            RefreshAll();

            // Remember that the command to enter realtime has been sent
            m_bRealtimeRequested = true;
        }

        /// <summary>
        /// Undoes OpenReport: shows the menu panel and main table again, then removes and disposes
        /// the report. Setting the parameter to null changes only the local copy, so OnReportClose
        /// and OnSelfTestReportClose clear their own fields afterwards.
        /// </summary>
        private void CloseReport(UserControl report)
        {
            toolStripContainer1.SuspendLayout();
            toolStripContainer1.TopToolStripPanelVisible = true;

            report.Hide();

            tableLayoutPanel1.Show();

            toolStripContainer1.ContentPanel.Controls.Remove(report);
            report.Dispose();
            report = null;

            toolStripContainer1.ResumeLayout();

            // Focus goes to the view on the first correlation tab, not to the one selected before
            // the report opened.
            CorrelationView view = tabControlCorrelation.TabPages[0].Controls[0] as CorrelationView;
            view.CorrelationView_GotFocus(this,
                                          new EventArgs());
        }

        /// <summary>
        /// Shows a report in place of the main layout. The menu panel and table are hidden, and the
        /// report is docked to fill the content panel. bLeakTest chooses a Report on the current
        /// test; otherwise a SelfTestReport is made for the given transducer. Both receive this
        /// form.
        /// </summary>
        private void OpenReport(bool bLeakTest,
                                Transducer transducer)
        {
            toolStripContainer1.SuspendLayout();
            toolStripContainer1.TopToolStripPanelVisible = false;

            tableLayoutPanel1.Hide();

            UserControl report;

            if (bLeakTest == true)
            {
                report = m_Report = new Report(this,
                                               m_LeakTest);
            }
            else
            {
                report = m_SelfTestReport = new SelfTestReport(this,
                                                               m_BaseStation,
                                                               transducer);
            }

            toolStripContainer1.ContentPanel.Controls.Add(report);
            report.Dock = DockStyle.Fill;

            report.Show();

            toolStripContainer1.ResumeLayout();

            toolStripStatusText.Text = "";
        }

        /// <summary>
        /// Needs a connected base station. For a transducer that is not the base station, the user
        /// gets a reminder about how to connect it, and the report then opens anyway.
        /// </summary>
        private void ViewSelfTestReport(Transducer transducer)
        {
            if (!m_BaseStation.IsConnected())
            {
                MessageBox.Show(Language.MainForm_The_base_station_must_be_connected_to_carry_out_the_self_tests,
                                Language.Eureka_Digital);
                return;
            }

            if (!transducer.IsBaseStation())
            {
                MessageBox.Show(Language.MainForm_Please_make_sure_the_transmitter_is_switched_off_and_connnected_to_the_basestation_with_the_serial_cable,
                                Language.Eureka_Digital);
            }

            OpenReport(false,
                       transducer);
        }

        /// <summary>
        /// DoEvents lets the status text appear first. Each enabled view without a correlation is
        /// then activated before the report is built.
        /// </summary>
        private void ViewReport()
        {
            toolStripStatusText.Text = Language.MainForm_Generating_report;
            System.Windows.Forms.Application.DoEvents();

            foreach (CorrelationView view in CorrelationView.Instances)
            {
                if (view.IsEnabled() == true &&
                    view.HasCorrelation() == false)
                {
                    view.Activate();
                }
            }

            OpenReport(true,
                       null);
        }

        /// <summary>
        /// The window opens at the pointer and is owned by this form.
        /// </summary>
        private void EnableSoundListening()
        {
            m_frmSoundAdjuster = new SoundAdjusterForm(this);

            // The Host Form can control the Sound Adjuster Form, e.g. To turn off listening.
            m_frmSoundAdjuster.Location = Cursor.Position;
            m_frmSoundAdjuster.Show(this);
        }

        /// <summary>
        /// Opens the leak test browser on the configured database folder and loads the selected
        /// test, if there is one.
        /// </summary>
        private void Open()
        {
            string databasePath = Configuration.GetDatabaseLocation();

            LeakTestBrowser dialog = new LeakTestBrowser(databasePath,
                                                         true);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (dialog.SelectedPath() != null)
                {
                    OpenLeakTest(dialog.SelectedPath());
                }
            }
        }

        /// <summary>
        /// An unnamed test is sent through the Save As menu item's click, so the same browser
        /// dialog is used; a named test is saved in place. PromptAndSave then checks the name to
        /// learn whether Save As went ahead.
        /// </summary>
        private void Save()
        {
            Cursor.Current = Cursors.WaitCursor;

            if (m_LeakTest.Name == null)
            {
                toolStripMenuItemSaveAs.PerformClick();
            }
            else
            {
                m_LeakTest.Save();
            }

            RefreshAll();
            CorrelationView.ActiveInstance.RefreshTabsAndButtons();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Lets the user choose a folder in the leak test browser and saves there. Cancel or no
        /// selection saves nothing. The browser's second argument is false here and true in Open.
        /// </summary>
        private void SaveAs()
        {
            Cursor.Current = Cursors.WaitCursor;

            string databasePath = Configuration.GetDatabaseLocation();

            LeakTestBrowser dialog = new LeakTestBrowser(databasePath,
                                                         false);

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                DirectoryInfo di = dialog.SelectedPath();

                if (di != null)
                {
                    m_LeakTest.Save(di);
                }
            }

            Cursor.Current = Cursors.Default;

            RefreshAll();
            CorrelationView.ActiveInstance.RefreshTabsAndButtons();
        }

        /// <summary>
        /// Opens EurekaDigitalManual.pdf from the executable's folder with the shell's Open verb.
        /// ShellExecute returns more than 32 on success, so a result from 0 to 32 is reported as a
        /// failure to start the reader.
        /// </summary>
        private void ShowHelpManual()
        {
            // Find out where the installation has put this app, so we know where to find the PDF
            string appLocation = Application.ExecutablePath;

            FileInfo fileInfo = new FileInfo(appLocation);
            // Cutting the file name keeps the trailing separator: "dir\Host.exe" becomes "dir\".
            appLocation = appLocation.Substring(0, appLocation.Length - fileInfo.Name.Length);
            appLocation += "EurekaDigitalManual.pdf";

            if (File.Exists(appLocation))
            {
                uint hWnd = GetDesktopWindow();
                long fResult = ShellExecuteA(hWnd,
                                             "Open",
                                             appLocation,
                                             "",
                                             "",
                                             1);

                if (fResult >= 0 && fResult <= 32)
                {
                    MessageBox.Show(Language.MainForm_Could_Not_Run_The_PDF_Reader,
                                    Language.Eureka_Digital,
                                    MessageBoxButtons.OK);
                }
            }
            else
            {
                MessageBox.Show(Language.MainForm_Cannot_find_help_manual,
                                Language.Eureka_Digital,
                                MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Ends whatever is running: live recording when realtime was requested, otherwise a
        /// reanalysis. The noise floor flag is cleared and the disconnection timer stopped first.
        /// Afterwards the active view jumps to its peak and sound playback stops.
        /// </summary>
        private void Stop()
        {
            m_LeakTest.SetBaseStationNoiseFloorTest(false);

            m_bTimerExitRealtimeStarted = false;
            timerExitRealtime.Stop();

            bool bRealtime = m_bRealtimeRequested;

            if (bRealtime)
            {
                StopLocatingLeaks();
            }
            else
            {
                // false cancels the reanalysis; the playback argument is not read in that branch.
                ReCorrelate_RealTime(false, true);
            }
   
            RefreshAll();

            GoToPeak();

            if (m_StreamingAudioPlayer != null)
            {
                m_StreamingAudioPlayer.Stop();
            }
        }

        /// <summary>
        /// Leaves realtime. It tells the base station, stops the recording limit timer, returns the
        /// active view to normal mode and unlocks the form. Called from Stop, the limit tick and
        /// the disconnection timer.
        /// </summary>
        private void StopLocatingLeaks()
        {
            toolStripStatusText.Text = Language.MainForm_Closing_realtime_data_feed;

            m_BaseStation.ExitRealtime();

            toolStripStatusText.Text = Language.MainForm_Realtime_data_feed_closed;
            m_Timer.Stop();

            CorrelationView.ActiveInstance.OnRealTimeModeChanged(false);

            OnCorrelatingChange(false,
                                true);

            RefreshAll();
        }

        /// <summary>
        /// Switches between two and three channel mode by starting a new test on the current pipe
        /// model, with no save prompt, then tells every view the new mode. Callers ask the user to
        /// save before calling this.
        /// </summary>
        private void SetCorrelationMode(PipeModel.eCorrelationMode correlationMode)
        {
            OpenNewLeakTest(false,
                            true,
                            correlationMode);

            CorrelationView.PerformOnAllInstances(CorrelationViewMethods.OnPipeModelCorrelationModeChanged,
                                                  correlationMode);
        }

        private void ZoomOut()
        {
            CorrelationView.ActiveInstance.ZoomOutCorrelation();
        }

        private void GoToPeak()
        {
            CorrelationView.ActiveInstance.GoToPeak();
        }

        /// <summary>
        /// Returns false and shows an error naming the unit and its serial number when
        /// IsSerialNoValid fails. The noise floor paths stop on false.
        /// </summary>
        private bool IsOutstationSerialNoValidTest(Outstation outsation)
        {
            if (outsation.IsSerialNoValid() == false)
            {
                string transducerDescription = outsation.IsBaseStation() ? "base station" : outsation.GetTransducer().colorId.ToString() + " transmitter";

                string message = String.Format(Language.MainForm_The_noise_floor_test_cannot_be_carried_out,
                                               transducerDescription,
                                               outsation.GetSerialNo());

                MessageBox.Show(message,
                                Language.Eureka_Digital,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets up a base station noise floor test. It reads the base station, checks its serial
        /// number, moves yellow to the right-far position on a copy of the pipe model and applies
        /// it, then flags the test. OnSaved is called just before LocateLeaks, whose first step is
        /// the save prompt.
        /// </summary>
        private void BaseStationNoiseFloorTest()
        {
            m_BaseStation.ReadBaseStation();

            if (!IsOutstationSerialNoValidTest(m_BaseStation.GetOutstationBase()))
            {
                return;
            }

            // Changes are made on a clone and applied to the test in one step.
            PipeModel pipeModel = m_LeakTest.PipeModel.Clone();

            pipeModel.SetTransducer(Transducer.ColorId.Yellow,
                                    Transducer.Position.RightFar);

            m_LeakTest.PipeModel.Apply(pipeModel);
            m_LeakTest.SetBaseStationNoiseFloorTest(true);

            m_LeakTest.OnSaved();

            LocateLeaks();
        }

        /// <summary>
        /// Programs delayed recording into the transmitters. Transducer type notifications are off
        /// while transmitters are searched for, and on again afterwards. The wizard opens only when
        /// exactly two are found; for none or one, FindConnectedTransmitters has already shown a
        /// message.
        /// </summary>
        private void ProgramLoggers()
        {
            if (PromptAndSave() == false)
            {
                return;
            }

            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            m_BaseStation.SetNotifyTransducerType(false);

            List<Outstation> transmitters = FindConnectedTransmitters();

            m_BaseStation.SetNotifyTransducerType(true);
            Cursor.Current = cursor;

            if (transmitters.Count != 2)
            {
                return;
            }

            DelayedRecordingWizard wizard = new DelayedRecordingWizard(this,
                                                                       transmitters,
                                                                       false,
                                                                       m_bNoiseFloorTest);

            wizard.ShowDialog(this);
            wizard.Dispose();
        }

        /// <summary>
        /// Asks the base station for attached transmitters and warns when none or one is found.
        /// With one, the missing colour is taken as the other of red and blue: a red one found
        /// means blue is reported missing, anything else means red is. The list is returned
        /// unchanged.
        /// </summary>
        private List<Outstation> FindConnectedTransmitters()
        {
            string troubleshootingSteps;

            List<Outstation> transmitters = m_BaseStation.FindTransmitters(out troubleshootingSteps);

            // Unknown when none are found; that value is read only in the branch for exactly one.
            Transducer.ColorId missingColorId = transmitters.Count == 0 ? Transducer.ColorId.Unknown : transmitters[0].GetTransducer().colorId == Transducer.ColorId.Red ? Transducer.ColorId.Blue : Transducer.ColorId.Red;

            Transducer missingTransducer = new Transducer(missingColorId);

            if (transmitters.Count == 0)
            {
                MessageBox.Show(Language.MainForm_No_transmitters_were_found +
                                "\n\n" +
                                Language.MainForm_Please_check_that_both_transmitters_are_attached_to_the_basestation_using_the_supplied_cable_and_that_they_are_switched_off,
                                Language.Eureka_Digital,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);

                return transmitters;
            }

            if (transmitters.Count == 1)
            {
                if (missingTransducer.colorId == Transducer.ColorId.Blue)
                {
                    MessageBox.Show(Language.MainForm_blue_transmitter_was_not_found +
                                    "\n\n" +
                                    Language.MainForm_Please_check_that_both_transmitters_are_attached_to_the_basestation_using_the_supplied_cable_and_that_they_are_switched_off,
                                    Language.Eureka_Digital,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk);
                }
                else
                {
                    if (missingTransducer.colorId == Transducer.ColorId.Red)
                    {
                        MessageBox.Show(Language.MainForm_red_transmitter_was_not_found +
                                        "\n\n" +
                                        Language.MainForm_Please_check_that_both_transmitters_are_attached_to_the_basestation_using_the_supplied_cable_and_that_they_are_switched_off,
                                        Language.Eureka_Digital,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Asterisk);
                    }
                }

                return transmitters;
            }

            return transmitters;
        }

        /// <summary>
        /// Reads delayed recordings back from the transmitters. After the save prompt it clears all
        /// sound, forces two channel mode, and if yellow is on the pipe it moves red to left-far
        /// and blue to right-far. It needs exactly two transmitters, and in noise floor mode each
        /// must have a valid serial number. If the wizard completes a readback, the sound is
        /// reanalysed at once.
        /// </summary>
        private void ReadbackLoggers()
        {
            if (PromptAndSave() == false)
            {
                return;
            }

            ClearCorrelation(true);

            // SetCorrelationMode opens a new test, so m_LeakTest below refers to that new test.
            if (m_LeakTest.PipeModel.CorrelationMode == PipeModel.eCorrelationMode.ThreeChannel)
            {
                SetCorrelationMode(PipeModel.eCorrelationMode.TwoChannel);
            }

            PipeModel pipeModel = m_LeakTest.PipeModel.Clone();

            if (pipeModel.LeftTransducer.colorId == Transducer.ColorId.Yellow ||
                pipeModel.RightTransducer.colorId == Transducer.ColorId.Yellow)
            {
                // Set up for downstream correlation
                pipeModel.SetTransducer(Transducer.ColorId.Red,
                                        Transducer.Position.LeftFar);

                pipeModel.SetTransducer(Transducer.ColorId.Blue,
                                        Transducer.Position.RightFar);

                m_LeakTest.PipeModel.Apply(pipeModel);
            }

            Cursor cursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            List<Outstation> transmitters = FindConnectedTransmitters();

            Cursor.Current = cursor;
            if (transmitters.Count != 2)
            {
                return;
            }

            if (m_bNoiseFloorTest)
            {
                foreach (Outstation t in transmitters)
                {
                    if (!IsOutstationSerialNoValidTest(t))
                    {
                        return;
                    }
                }
            }

            DelayedRecordingWizard wizard = new DelayedRecordingWizard(this,
                                                                       transmitters,
                                                                       true,
                                                                       false);

            wizard.ShowDialog(this);
            wizard.Dispose();

            if (m_bNoiseFloorTest)
            {
                // In noise floor mode the transducer picked in the wizard is stored on the test.
                m_LeakTest.SetDelayedRecordingTransducer(wizard.SelectedNoiseFloorTransducer());
            }

            RefreshAll();

            // If readback was completed, automatically reanalyse
            if (wizard.IsReadbackComplete())
            {
                ReCorrelate_RealTime(true,
                                     false);
            }
        }

        /// <summary>
        /// Recording limit reached. If a correlation is still running, realtime is left and,
        /// outside noise floor mode, the user is told the limit in whole minutes; for example, 300
        /// s gives 300 / 60 = 5. The noise floor flag is cleared in every case.
        /// </summary>
        private void OnTimer_Tick(object sender,
                                  EventArgs e)
        {
            if (m_bCorrelating == true)
            {
                StopLocatingLeaks();

                if (!m_bNoiseFloorTest)
                {
                    string s = Language.MainForm_Recording_has_been_stopped_as_it_has_exceeded_the + " " + (AudioChannel.M_MaxRecordingDurationSeconds / 60).ToString() + " " + Language.MainForm_minute_maximum_recording_time;
                    toolStripStatusText.Text = s;
                    MessageBox.Show(s, Language.Eureka_Digital, MessageBoxButtons.OK);
                }
            }

            m_LeakTest.SetBaseStationNoiseFloorTest(false);
        }

        #region AudioSignals Recorrelation status change handler

        // This handler gets called when the status of recorrelation has changed.

        private void OnAudioStatusChanged(object sender,
                                          AudioSignalsCollectionEventArgs e)
        {
            // This handler does not re-post itself; only RefreshAll is moved to the UI thread.
            RefreshAll();

            switch (e.m_enmState)
            {
                case AudioSignalsCollectionEventArgs.eState.SoundDataAvailable:
                    {
                        // New sound: playback starts again from the beginning of the stored audio,
                        // pulling samples through the AudioSignals callback.
                        m_LeakTest.AudioSignals.ResetPlayIndex();

                        if (m_StreamingAudioPlayer != null)
                        {
                            m_StreamingAudioPlayer.Play(new StreamingAudioPlayer.PullAudioCallback(m_LeakTest.AudioSignals.StreamingAudioCallback));
                        }

                        break;
                    }

                case AudioSignalsCollectionEventArgs.eState.SoundDataNotAvailable:
                    {
                        // When sound becomes unavailable, playback stops, except in realtime,
                        // where it keeps running.
                        if (m_BaseStation.IsRealtime() == false &&
                            m_StreamingAudioPlayer != null )
                        {
                            m_StreamingAudioPlayer.Stop();
                        }

                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }

        #endregion

        #region AudioSignals Recorrelation Process event handler

        // This handler gets called while recorrelation is processing. We will
        // update the status bar to show progress.
        private void OnRecorrelationProgress(object sender,
                                             AudioSignalsCollectionEventArgs e)
        {
            // Re-posts to the UI thread, then updates the progress bar and status text.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new AudioSignals_OnRecorrelationProgressDelegate(OnRecorrelationProgress),
                                 new object[] { sender, e });
                return;
            }

            switch (e.m_enmState)
            {
                case AudioSignalsCollectionEventArgs.eState.RecorrelationProgress:
                    {
                        // Values at or above Maximum (100) are not written. For example, 57 sets
                        // the bar to 57, while 100 leaves it as it was until completion sets it to
                        // Maximum.
                        if (e.m_intProgressPercentage < toolStripStatusProgressBar.Maximum)
                        {
                            toolStripStatusProgressBar.Value = e.m_intProgressPercentage;
                        }

                        toolStripStatusText.Text = Language.MainForm_Re_analysis_is_running + " " + e.m_intProgressPercentage.ToString() + "%...";

                        break;
                    }

                case AudioSignalsCollectionEventArgs.eState.RecorrelationComplete:
                    {
                        toolStripStatusProgressBar.Value = toolStripStatusProgressBar.Maximum;
                        toolStripStatusText.Text = Language.MainForm_Reanalysis + " " + (e.m_blnProcessCancelled ? Language.MainForm_was_cancelled : Language.MainForm_has_completed);
                        // This is where a reanalysis started by ReCorrelate_RealTime unlocks the
                        // form.
                        OnCorrelatingChange(false,
                                            false);
                        toolStripStatusProgressBar.Visible = false;
                        RefreshAll();
                        break;
                    }

                default:
                    {
                        break;
                    }
            }

            // Lets the status bar repaint while progress events keep arriving.
            Application.DoEvents();
        }

        #endregion

        #region Base Station events

        /// <summary>
        /// Completes FindAutoFilterSettings. The result is stored before the signal, so the waiting
        /// loop finds it non-null when it wakes.
        /// </summary>
        private void OnAutoFilterSettingsFound(FilterSettings filterSettings)
        {
            m_FilterSettings = filterSettings;
            m_AutoResetEvent.Set();
        }

        /// <summary>
        /// Passes a pipe model change on to the test, every view, the correlation tabs, the sound
        /// graphs, the filter form and the pipe editor. A transducer type change goes through
        /// OnTransducerTypeChange instead, which skips the tabs, sound graphs, filter form and
        /// refresh.
        /// </summary>
        private void OnPipeModelChanged(PipeModel pipeModel,
                                        PipeModel.ePipeChange pipeChange)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new OnPipeModelChangedDelegate(OnPipeModelChanged),
                                 new object[] { pipeModel, pipeChange });
                return;
            }
            else if (pipeChange == PipeModel.ePipeChange.TransducerType)
            {
                OnTransducerTypeChange(pipeModel);
                return;
            }

            m_LeakTest.OnPipeModelChanged(pipeModel,
                                          pipeChange);

            CorrelationView.PerformOnAllInstances(CorrelationViewMethods.OnPipeModelChanged,
                                                  pipeModel,
                                                  pipeChange);

            ShowHideCorrelationTabs();

            audioSignalsForm1.ShowGraphsFor(m_LeakTest.PipeModel.GetEnabledTransducers());

            filterForm1.OnPipeModelChange(pipeModel,
                                          pipeChange);

            pipeEditor.OnPipeModelChanged(pipeModel,
                                          pipeChange);

            RefreshAll();
        }

        private void MainForm_FormClosing(object sender,
                                          FormClosingEventArgs e)
        {
            // Cancel in the save prompt keeps the window open. Otherwise the base station and
            // audio player are released before the window closes.
            bool doClose = PromptAndSave();

            e.Cancel = !doClose;

            if (doClose == true)
            {
                Shutdown();
            }
        }

        /// <summary>
        /// The right-edge tab buttons start hidden. RefreshToolbarAndDetailsTab then opens the
        /// detail column, because the tabs start fixed.
        /// </summary>
        private void MainForm_Load(object sender,
                                   EventArgs e)
        {
            tabPageRedBlue.Select();

            toolStripContainer1.RightToolStripPanelVisible = false;

            RefreshAll();
            RefreshToolbarAndDetailsTab();
        }

        /// <summary>
        /// Signal strengths for red and blue plus the base station transducer type, passed to the
        /// active view only.
        /// </summary>
        private void m_objBaseStation_OnHeartbeat(int redRSSI,
                                                  int blueRSSI,
                                                  Transducer.TransducerTypeEnum baseStationTransducerType)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new OnHeartbeatDelegate(m_objBaseStation_OnHeartbeat),
                                 new object[] { redRSSI, blueRSSI, baseStationTransducerType });
                return;
            }

            CorrelationView.ActiveInstance.OnHeartbeat(redRSSI, blueRSSI, baseStationTransducerType);
        }

        /// <summary>
        /// Already on the UI thread: updates the test, the pipe editor and every view for the new
        /// transducer type.
        /// </summary>
        private void OnTransducerTypeChange(PipeModel pipeModel)
        {
            m_LeakTest.OnPipeModelChanged(pipeModel,
                                          PipeModel.ePipeChange.TransducerType);

            pipeEditor.OnPipeModelChanged(pipeModel,
                                          PipeModel.ePipeChange.TransducerType);

            CorrelationView.PerformOnAllInstances(CorrelationViewMethods.OnPipeModelChanged,
                                                  pipeModel,
                                                  PipeModel.ePipeChange.TransducerType);
        }

        /// <summary>
        /// Device status from the slow channel: the form is refreshed, then the message goes to the
        /// active view.
        /// </summary>
        private void m_objBaseStation_OnNewDeviceStatus(Transducer transducer,
                                                        SlowChannelMessage slowChannelMessage)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new OnNewDeviceStatusDelegate(m_objBaseStation_OnNewDeviceStatus),
                                 new object[] { transducer, slowChannelMessage });
                return;
            }

            RefreshAll();

            // read the slow channel now and update screen
            CorrelationView.ActiveInstance.OnNewDeviceStatus(transducer,
                                                             slowChannelMessage);
        }

        /// <summary>
        /// Passed straight to the sound tab, with no re-posting here.
        /// </summary>
        private void m_objBaseStation_OnNewSound(SoundData soundData)
        {
            audioSignalsForm1.OnNewSound(soundData);
        }

        #endregion

        /// <summary>
        /// Handler for the static FilterSettings event: the pipe editor, filter form and every view
        /// are updated.
        /// </summary>
        private void OnFilterSettingsChange()
        {
            pipeEditor.OnFilterSettingsChange();
            filterForm1.OnFilterSettingsChanged();

            CorrelationView.PerformOnAllInstances(CorrelationViewMethods.OnFilterSettingsChanged);
        }

        /// <summary>
        /// Releases the base station and the audio player; called once the window is allowed to
        /// close.
        /// </summary>
        private void Shutdown()
        {
            BaseStation.GetBaseStation().Dispose();

            if (m_StreamingAudioPlayer != null)
            {
                m_StreamingAudioPlayer.Dispose();
            }
        }

        #region Control event handlers

        /// <summary>
        /// Ignores changes made by code while m_bUserEntry is false, and indexes out of range. For
        /// a user change, it calls the new page's view GotFocus handler and refreshes.
        /// </summary>
        private void tabControlCorrelation_SelectedIndexChanged(object sender,
                                                                EventArgs e)
        {
            if (m_bUserEntry == true)
            {
                if (tabControlCorrelation.SelectedIndex != -1 &&
                    tabControlCorrelation.SelectedIndex < tabControlCorrelation.TabPages.Count)
                {
                    RefreshButtonsAndMenus();

                    TabPage tabPage = tabControlCorrelation.TabPages[tabControlCorrelation.SelectedIndex];

                    CorrelationView view = tabPage.Controls[0] as CorrelationView;
                    view.CorrelationView_GotFocus(this,
                                                  new EventArgs());

                    RefreshAll();
                }
            }
        }

        private void tabControlCorrelation_Selecting(object sender,
                                                     TabControlCancelEventArgs e)
        {
            // Can't change pipe setup etc while correlating
            e.Cancel = m_bCorrelating;
        }

        /// <summary>
        /// Hovering a right-edge button chooses which detail tab the column opens on.
        /// </summary>
        private void toolStripButtonFilter_MouseHover(object sender,
                                                      EventArgs e)
        {
            m_DetailTabFocus = tabPageFilters;
            m_DetailTabContentsFocus = filterForm1;
            ShowDetailTabPage();
        }

        private void toolStripButtonPipe_MouseHover(object sender,
                                                    EventArgs e)
        {
            m_DetailTabFocus = tabPagePipe;
            m_DetailTabContentsFocus = pipeEditor;
            ShowDetailTabPage();
        }

        private void toolStripButtonSound_MouseHover(object sender,
                                                     EventArgs e)
        {
            m_DetailTabFocus = tabPageSound;
            m_DetailTabContentsFocus = audioSignalsForm1;
            ShowDetailTabPage();
        }

        private void toolStripMenuItemReadback_Click(object sender,
                                                     EventArgs e)
        {
            ReadbackLoggers();
        }

        private void toolStripMenuItemProgram_Click(object sender,
                                                    EventArgs e)
        {
            ProgramLoggers();
        }

        private void toolStripMenuItemStart_Click(object sender,
                                                  EventArgs e)
        {
            LocateLeaks();
        }

        private void toolStripMenuItemStop_Click(object sender,
                                                 EventArgs e)
        {
            Stop();
        }

        /// <summary>
        /// Wired to the Reanalyse menu item: reanalysis without playback.
        /// </summary>
        private void toolStripMenuItemParentOfReanalyse_Click(object sender,
                                                              EventArgs e)
        {
            ReCorrelate_RealTime(true,
                                 false);
        }

        /// <summary>
        /// Reanalysis with playback set.
        /// </summary>
        private void toolStripMenuItemPlayback_Click(object sender,
                                                     EventArgs e)
        {
            ReCorrelate_RealTime(true,
                                 true);
        }

        private void toolStripMenuItemFindPeak_Click(object sender,
                                                     EventArgs e)
        {
            GoToPeak();
        }

        private void toolStripMenuItemReverse_Click(object sender,
                                                    EventArgs e)
        {
            pipeEditor.ReversePipe();
        }

        /// <summary>
        /// Asks to save, then starts an empty test with a new pipe model in the current mode.
        /// </summary>
        private void toolStripMenuItemNew_Click(object sender,
                                                EventArgs e)
        {
            OpenNewLeakTest(true,
                            false,
                            m_LeakTest.PipeModel.CorrelationMode);
        }

        private void toolStripMenuItemSave_Click(object sender,
                                                 EventArgs e)
        {
            Save();
        }

        private void toolStripMenuItemOpen_Click(object sender,
                                                 EventArgs e)
        {
            Open();
        }

        /// <summary>
        /// Application.Exit closes the open forms, which raises MainForm_FormClosing.
        /// </summary>
        private void toolStripMenuItemExit_Click(object sender,
                                                 EventArgs e)
        {
            if (PromptAndSave())
            {
                Application.Exit();
            }
        }

        private void toolStripMenuItemSaveAs_Click(object sender,
                                                   EventArgs e)
        {
            SaveAs();
        }

        private void toolStripMenuItemAbout_Click(object sender,
                                                  EventArgs e)
        {
            AboutForm formAbout = new AboutForm();

            formAbout.ShowDialog();
        }

        private void toolStripMenuItemHelpManual_Click(object sender,
                                                       EventArgs e)
        {
            ShowHelpManual();
        }

        /// <summary>
        /// Same choice as the toolbar zoom button: zoom out in zoom mode, otherwise cancel peak
        /// suppression.
        /// </summary>
        private void toolStripMenuItemZoomOut_Click(object sender,
                                                    EventArgs e)
        {
            if (CorrelationView.ActiveInstance.IsZoomMode())
            {
                ZoomOut();
            }
            else
            {
                CorrelationView.ActiveInstance.CancelPeakSuppression();
            }
        }

        private void toolStripMenuItemAdjustSound_Click(object sender,
                                                        EventArgs e)
        {
            EnableSoundListening();
        }

        /// <summary>
        /// All four show and hide handlers flip the flag instead of setting it. Only the item
        /// matching the current state is visible, so each click switches to the other state.
        /// </summary>
        private void contextToolStripMenuItemHideToolbar_Click(object sender,
                                                               EventArgs e)
        {
            m_bToolbarVisible = !m_bToolbarVisible;

            RefreshToolbarAndDetailsTab();
        }

        private void toolStripMenuItemHideToolbar_Click(object sender,
                                                        EventArgs e)
        {
            m_bToolbarVisible = !m_bToolbarVisible;

            RefreshToolbarAndDetailsTab();
        }

        private void contextToolStripMenuItemShowToolbar_Click(object sender,
                                                               EventArgs e)
        {
            m_bToolbarVisible = !m_bToolbarVisible;

            RefreshToolbarAndDetailsTab();
        }

        private void toolStripMenuItemShowToolbar_Click(object sender,
                                                        EventArgs e)
        {
            m_bToolbarVisible = !m_bToolbarVisible;

            RefreshToolbarAndDetailsTab();
        }

        /// <summary>
        /// The four fix and slide handlers flip the flag in the same way; only the item for the
        /// other state is offered.
        /// </summary>
        private void contextToolStripMenuItemFixDetailTabs_Click(object sender,
                                                                 EventArgs e)
        {
            m_bDetailsTabFixed = !m_bDetailsTabFixed;
            RefreshToolbarAndDetailsTab();
        }

        private void contextToolStripMenuItemSlideDetailTabs_Click_1(object sender,
                                                                     EventArgs e)
        {
            m_bDetailsTabFixed = !m_bDetailsTabFixed;
            RefreshToolbarAndDetailsTab();
        }

        private void toolStripMenuItemFixDetailsTab_Click(object sender,
                                                          EventArgs e)
        {
            m_bDetailsTabFixed = !m_bDetailsTabFixed;
            RefreshToolbarAndDetailsTab();
        }

        private void toolStripMenuItemSlideDetailsTab_Click(object sender,
                                                            EventArgs e)
        {
            m_bDetailsTabFixed = !m_bDetailsTabFixed;
            RefreshToolbarAndDetailsTab();
        }

        /// <summary>
        /// Selects the spectrum graph, then toggles it, so the item magnifies it, or restores it
        /// when it is already magnified.
        /// </summary>
        private void toolStripMenuItemMagnifySpectrum_Click(object sender,
                                                            EventArgs e)
        {
            CorrelationView.ActiveInstance.SelectGraph(CorrelationView.GraphType.Spectrum);
            CorrelationView.ActiveInstance.ToggleGraphMagnification();
            RefreshButtonsAndMenus();
        }

        private void toolStripMenuItemMagnifyTracker_Click(object sender,
                                                           EventArgs e)
        {
            CorrelationView.ActiveInstance.SelectGraph(CorrelationView.GraphType.Tracker);
            CorrelationView.ActiveInstance.ToggleGraphMagnification();
            RefreshButtonsAndMenus();
        }

        private void toolStripMenuItemMagnifyCorrelation_Click(object sender,
                                                               EventArgs e)
        {
            CorrelationView.ActiveInstance.SelectGraph(CorrelationView.GraphType.Correlation);
            CorrelationView.ActiveInstance.ToggleGraphMagnification();
            RefreshButtonsAndMenus();
        }

        private void toolStripMenuItemViewReport_Click(object sender,
                                                       EventArgs e)
        {
            ViewReport();
        }

        /// <summary>
        /// Asks first, because SetCorrelationMode replaces the test without asking.
        /// </summary>
        private void toolStripMenuItemLocateLeaksThreeChannel_Click(object sender,
                                                                    EventArgs e)
        {
            if (PromptAndSave() == false)
            {
                return;
            }

            SetCorrelationMode(PipeModel.eCorrelationMode.ThreeChannel);
        }

        private void toolStripMenuItemLocateLeaksTwoChannel_Click(object sender,
                                                                  EventArgs e)
        {
            if (PromptAndSave() == false)
            {
                return;
            }

            SetCorrelationMode(PipeModel.eCorrelationMode.TwoChannel);
        }

        private void valmebexButtonGotToPeak_Click(object sender,
                                                   EventArgs e)
        {
            GoToPeak();
        }

        private void valmebexButtonZoomOut_Click(object sender,
                                                 EventArgs e)
        {
            if (CorrelationView.ActiveInstance.IsZoomMode())
            {
                ZoomOut();
            }
            else
            {
                CorrelationView.ActiveInstance.CancelPeakSuppression();
            }
        }

        private void valmebexButtonAdjustSound_Click(object sender,
                                                     EventArgs e)
        {
            EnableSoundListening();
        }

        private void valmebexButtonReadback_Click(object sender,
                                                  EventArgs e)
        {
            ReadbackLoggers();
        }

        private void valmebexButtonProgram_Click(object sender,
                                                 EventArgs e)
        {
            ProgramLoggers();
        }

        private void valmebexButtonStop_Click(object sender,
                                              EventArgs e)
        {
            Stop();
        }

        private void valmebexButtonReanalyse_Click(object sender,
                                                   EventArgs e)
        {
            ReCorrelate_RealTime(true,
                                 false);
        }

        private void valmebexButtonStart_Click(object sender,
                                               EventArgs e)
        {
            LocateLeaks();
        }

        private void valmebexButtonSave_Click(object sender,
                                              EventArgs e)
        {
            Save();
        }

        private void valmebexButtonOpen_Click(object sender,
                                              EventArgs e)
        {
            Open();
        }

        /// <summary>
        /// The base station self test is requested with a yellow transducer.
        /// </summary>
        private void toolStripMenuItemBasestation_Click(object sender,
                                                        EventArgs e)
        {
            ViewSelfTestReport(new Transducer(Transducer.ColorId.Yellow));
        }

        private void toolStripMenuItemBlueTransmitter_Click(object sender,
                                                            EventArgs e)
        {
            ViewSelfTestReport(new Transducer(Transducer.ColorId.Blue));
        }

        private void toolStripMenuItemRedTransmitter_Click(object sender,
                                                           EventArgs e)
        {
            ViewSelfTestReport(new Transducer(Transducer.ColorId.Red));
        }

        private void toolStripMenuItemBaseStationNoiseFloorTest_Click(object sender,
                                                                      EventArgs e)
        {
            BaseStationNoiseFloorTest();
        }

        private void timerBattery_Tick(object sender,
                                       EventArgs e)
        {
            UpdateBatteryMeter();
        }

        /// <summary>
        /// Runs five seconds after a realtime disconnection. If the base station is still not
        /// connected, realtime is left and the user is told; otherwise nothing more happens.
        /// </summary>
        private void timerExitRealtime_Tick(object sender,
                                            EventArgs e)
        {
            ApplicationLog.Log(this,
                               "timerExitRealtime_Tick",
                               "");

            timerExitRealtime.Stop();
            m_bTimerExitRealtimeStarted = false;

            if (!m_BaseStation.IsConnected())
            {
                StopLocatingLeaks();

                MessageBox.Show(Language.MainForm_The_Base_Station_Is_Disconnected, Language.Eureka_Digital);
            }
        }

        #endregion

        private void timerOnStartupWaitComplete_Tick(object sender, EventArgs e)
        {
            // Runs once: the timer is stopped on its first tick.
            m_BaseStation.OnStartupWaitComplete();
            timerOnStartupWaitComplete.Stop();
            m_SplashForm.Close(); // don't close until the configuration check has run, as this can raise some warning dialogs
        }

        /// <summary>
        /// Options dialog. Only a change of units has an effect: the setting is stored, the detail
        /// controls are rebuilt, the current test is attached again through InitialiseFrom, and its
        /// sound is reanalysed.
        /// </summary>
        private void m_mniOptions_Click(object sender, EventArgs e)
        {
            Options options = new Options();

            DialogResult result = options.ShowDialog();
            if (result == DialogResult.OK)
            {
                Common.Units.eUnits unitsToUse = options.UnitsToUse;

                if (unitsToUse != Settings.Instance.UnitsUsed)
                {
                    Settings.Instance.UnitsUsed = unitsToUse;

                    // We need to change displayed options:
                    InitialiseDetailsTabs();
                    // Removed first because InitialiseFrom adds all four again; otherwise each
                    // event would reach the form twice.
                    m_LeakTest.AudioSignals.OnAudioStatusChanged -= new AudioSignalsCollection.AudioStatusChanged(OnAudioStatusChanged);
                    m_LeakTest.AudioSignals.OnRecorrelationProgress -= new EventHandler<AudioSignalsCollectionEventArgs>(OnRecorrelationProgress);
                    m_LeakTest.PipeModel.PipeModelChanged -= new PipeModel.dlgPipeModelChanged(OnPipeModelChanged);
                    m_LeakTest.OnAutoFilterSettingsFound -= new LeakTest.OnAutoFilterSettingsFoundDelegate(OnAutoFilterSettingsFound);
                    InitialiseFrom(m_LeakTest);
                    // Reanalyse the test so that the graphs cursors are redisplayed. 
                    ReCorrelate_RealTime(true, false);
                }
            }
        }
    }
}
