/*
 * Lets the user edit the band-pass filters, automatic or manual filter mode, the spectral and peak
 * options and the centre suppression width, then pushes them into the shared
 * FilterSettings.Current. All edits go to a private working copy: Initialise copies Current into
 * it, the control event handlers write each change into it, and RefreshAll writes it back out to
 * the controls with m_bUserEntry cleared so those handlers stay quiet. Apply reduces the copy's
 * three filter slots, fills in automatic or fallback bands and hands a new FilterSettings to
 * FilterSettings.Apply; Reset does the same starting from defaults. SetMainForm must be called
 * before the Apply and Restore buttons are used, since both call MainForm, and Apply may read the
 * pipe model of the leak test given to Initialise(LeakTest).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using AnalyseOrClearDialog = Valmebex.EurekaDigital.Host.FilterOrZoomPageBase.AnalyseOrClearDialog;

using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;
using System.Linq;

namespace Valmebex.EurekaDigital.Host
{
    public class FilterForm : UserControl
    {
        /// <summary>
        /// Read only by Apply, to take the pipe model's filter as a fallback band; the
        /// parameterless path through the constructor leaves it null.
        /// </summary>
        LeakTest m_LeakTest;
        /// <summary>
        /// Holds the value from the last OnCorrelatingChange call; while it is true,
        /// RefreshButtonStates disables both Apply and Restore whatever the copy holds.
        /// </summary>
        bool m_bIsCorrelating;
        /// <summary>
        /// Only read, never edited here, so it keeps its default-constructed values for the life of
        /// the control; while the copy equals it, Restore stays disabled.
        /// </summary>
        FilterSettings m_DefaultFilterSettings = new FilterSettings();
        /// <summary>
        /// Working copy edited by the panel; only Apply or Reset push it to FilterSettings.Current.
        /// </summary>
        FilterSettings m_FilterSettingsCopy;
        /// <summary>
        /// False while code, rather than the user, is setting control values; the change handlers
        /// check it so they do not write back into m_FilterSettingsCopy.
        /// </summary>
        bool m_bUserEntry = true;

        public FilterForm()
        {
            // The order matters: the controls must exist before InitialiseNUDs changes their
            // limits, and the limits must be in place before Initialise sets control values,
            // because NumericUpDown.Value throws when given a value above Maximum.
            InitializeComponent();
            InitialiseNUDs();
            Initialise();
        }
        #region Event handlers.

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Keeps the panel in step with settings applied from elsewhere by rebuilding the working
        /// copy from them.
        /// </summary>
        public void OnFilterSettingsChanged()
        {
            Initialise();
        }

        /// <summary>
        /// May be called off the UI thread; the flag is stored at once, and RefreshButtonStates
        /// posts the button update to the UI thread when needed.
        /// </summary>
        public void OnCorrelatingChange(bool bCorrelating)
        {
            m_bIsCorrelating = bCorrelating;
            RefreshButtonStates();
        }
        #endregion
        private MainForm m_MainForm;

        /// <summary>
        /// Must be called before either button is used and before Apply runs in automatic mode,
        /// because those paths call MainForm methods.
        /// </summary>
        public void SetMainForm(MainForm aMainForm)
        {
            m_MainForm = aMainForm;
        }

        public void OnPipeModelChange(Valmebex.Correlators.Entities.PipeModel pipeModel, Valmebex.Correlators.Entities.PipeModel.ePipeChange pipeChange)
        {
            // Only redraws the controls from the existing working copy, so unapplied edits survive
            // a pipe model change.
            RefreshAll();
        }

        private void Reset()
        {
            // The copy is replaced with default-constructed settings and applied at once, so
            // "restore" changes the live settings and not just the controls.
            m_bUserEntry = false;
            m_FilterSettingsCopy = new FilterSettings();
            // The defaults go through the full apply path, so the automatic lookup, reduction and
            // pipe-model fallback all act on them just as on a user's edits.
            Apply();
            RefreshAll();
            m_bUserEntry = true;
        }

        /// <summary>
        /// True when the working copy differs from the applied settings; this drives whether Apply
        /// is enabled.
        /// </summary>
        private bool HasChanges()
        {
            return !Valmebex.Correlators.Entities.FilterSettings.Current.IsEqualTo(m_FilterSettingsCopy);
        }

        private void RefreshButtonStates()
        {
            // Correlation-state changes can come from another thread, so button updates are
            // marshalled onto the UI thread.
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the call and returns at once, so the buttons update later on
                // the UI thread, not before this method returns.
                this.BeginInvoke(new MethodWithNoArgumentsReturningVoid(RefreshButtonStates));
            }
            else
            {
                // HasChanges compares against FilterSettings.Current, so once Apply makes the two
                // equal the button greys out until the next edit.
                this.buttonApply.Enabled = !m_bIsCorrelating && HasChanges();
                // Restore is enabled only when the working copy differs from a default-constructed
                // FilterSettings, and never during correlation.
                this.btnRestoreDefaultFilters.Enabled = !m_bIsCorrelating && !m_FilterSettingsCopy.IsEqualTo(m_DefaultFilterSettings);
            }
        }

        /// <summary>
        /// Eliminates invalid filters and combines filters that are next to each other.
        /// Avoids having to manage as many filters in the settings.
        /// </summary>
        private void ReduceFilters()
        {
            List<Filter> filtersIn = m_FilterSettingsCopy.GetFilters();
            // The filters are held as Ranges so the list can be passed straight to
            // Range.BandpassRangesFrom.
            List<Range> filtersOut = new List<Range>();

            foreach (Filter filter in filtersIn)
            {
                filtersOut.Add(filter);
            }

            // Iterates over a snapshot because items are removed from the list being checked.
            foreach (Filter filter in filtersOut.ToArray())
            {
                // Range.IsValid decides validity; a filter that fails it is dropped before merging
                // and so cannot reach the applied settings through this path.
                if (!((Range)filter).IsValid())
                {
                    filtersOut.Remove(filter);
                }
            }

            // Range.BandpassRangesFrom combines ranges that are next to each other; the result can
            // hold fewer entries than went in.
            List<Range> combinedFilters = Range.BandpassRangesFrom(filtersOut);
            List<Filter> bandpassFilters = new List<Filter>();
            foreach (Range range in combinedFilters)
            {
                // Each merged range becomes a new Filter built from its Low and High bounds only;
                // this loop copies no other property of the incoming filters.
                bandpassFilters.Add(new Filter(range.Low, range.High));
            }
            
            // Only three slots exist. With two merged ranges, slots 1 and 2 take them and slot 3
            // gets new Filter(false); with four or more, the ranges after the third are dropped;
            // with none, all three slots get new Filter(false).
            m_FilterSettingsCopy.m_Filter1 = bandpassFilters.Count > 0 ? bandpassFilters[0] : new Filter(false);
            m_FilterSettingsCopy.m_Filter2 = bandpassFilters.Count > 1 ? bandpassFilters[1] : new Filter(false);
            m_FilterSettingsCopy.m_Filter3 = bandpassFilters.Count > 2 ? bandpassFilters[2] : new Filter(false);

            // RefreshAll shows the reduced bands in the boxes and leaves m_bUserEntry set to true
            // when it returns.
            RefreshAll();
        }

        #region Refresh controls.

        private void InitialiseNUDs()
        {
            // The maximums set in the designer are replaced here with limits from the entities, so
            // values shown or typed are bounded by FilterSettings and Filter rather than by the
            // designer constants.
            this.nudSuppressionWidth.Maximum = (decimal)FilterSettings.M_MaxCentreSupressionMilliseconds;

            // All six frequency boxes share the same upper limit; their lower limit stays at the
            // NumericUpDown default of zero.
            this.nudFilter1High.Maximum = (decimal)Valmebex.Correlators.Entities.Filter.GetMaxS();
            this.nudFilter2High.Maximum = (decimal)Valmebex.Correlators.Entities.Filter.GetMaxS();
            this.nudFilter3High.Maximum = (decimal)Valmebex.Correlators.Entities.Filter.GetMaxS();

            this.nudFilter1Low.Maximum = (decimal)Valmebex.Correlators.Entities.Filter.GetMaxS();
            this.nudFilter2Low.Maximum = (decimal)Valmebex.Correlators.Entities.Filter.GetMaxS();
            this.nudFilter3Low.Maximum = (decimal)Valmebex.Correlators.Entities.Filter.GetMaxS();
        }

        private void Apply()
        {
            // Cleared for the whole apply so that the control refreshes made along the way do not
            // feed back into the copy.
            m_bUserEntry = false;

            if (m_FilterSettingsCopy.m_bAutoFilter)
            {
                // In automatic mode the three slots are replaced with the bands MainForm finds
                // from the current copy; any manual ranges still in the copy are overwritten.
                FilterSettings fs = m_MainForm.FindAutoFilterSettings(m_FilterSettingsCopy);
                m_FilterSettingsCopy.AddFilter(fs.m_Filter1, 1);
                m_FilterSettingsCopy.AddFilter(fs.m_Filter2, 2);
                m_FilterSettingsCopy.AddFilter(fs.m_Filter3, 3);
                RefreshAll();
            }
            // Runs for both modes, so automatically found filters are also merged and stripped of
            // invalid ranges before they are applied.
            ReduceFilters();

            // If merging leaves no enabled band, the pipe model's own filter goes into slot 1 so
            // the analysis never runs without a band-pass filter. This needs m_LeakTest, which is
            // set only through Initialise(LeakTest).
            if (!m_FilterSettingsCopy.m_Filter1.Enabled && !m_FilterSettingsCopy.m_Filter2.Enabled && !m_FilterSettingsCopy.m_Filter3.Enabled)
            {
                m_FilterSettingsCopy.AddFilter(m_LeakTest.PipeModel.GetFilter().Clone(), 1);
            }
            // A new FilterSettings is built from the working copy so that later edits in this
            // panel do not touch the applied settings.
            FilterSettings.Apply(new FilterSettings(m_FilterSettingsCopy));
            // The static SetByEditorS flag is raised only after FilterSettings.Apply has taken the
            // new settings.
            FilterSettings.SetByEditorS = true;
            m_bUserEntry = true;
        }
        #region Validation routines.

        /// <summary>
        /// Returns whether the width is within the limit and sets or clears the icon to match;
        /// nudSuppressionWidth_Leave acts on the result, while the other callers go on either way.
        /// </summary>
        private bool ValidateSuppresionWidth()
        {
            bool pass;
            // The absolute value is compared, so a negative entry above the limit fails in the
            // same way as a positive one.
            if (Math.Abs(this.nudSuppressionWidth.Value) > (decimal)FilterSettings.M_MaxCentreSupressionMilliseconds)
            {
                // A value exactly at the limit passes; only a larger one fails.
                pass = false;
                errorProvider1.SetError(this.nudSuppressionWidth, "Centre suppresion width must be less than " + FilterSettings.M_MaxCentreSupressionMilliseconds.ToString() + ".");
            }
            else
            {
                pass = true;
                // An empty string clears the error icon left by an earlier failure.
                errorProvider1.SetError(this.nudSuppressionWidth, "");
            }
            return pass;
        }


        /// <summary>
        /// An equal high and low passes; only high below low is an error. The low control's error
        /// is cleared so that only one of the pair carries the message.
        /// </summary>
        private bool ValidateHighGreaterThanLow(NumericUpDown high, NumericUpDown low)
        {
            bool pass;
            if (high.Value < low.Value)
            {
                pass = false;
                errorProvider1.SetError(high, "High value must be greater than the low value.");
            }
            else
            {
                pass = true;
                errorProvider1.SetError(high, "");
            }
            // Clearing low here also removes any message that ValidateLowLessThanHigh left on it,
            // so a pair corrected from either box shows no stale icon.
            errorProvider1.SetError(low, "");
            return pass;
        }

        /// <summary>
        /// Mirrors ValidateHighGreaterThanLow with the roles swapped; equal values pass.
        /// </summary>
        private bool ValidateLowLessThanHigh(NumericUpDown low, NumericUpDown high)
        {
            bool pass;
            if (low.Value > high.Value)
            {
                pass = false;
                errorProvider1.SetError(low, "Low value must be less than the high value.");
            }
            else
            {
                pass = true;
                errorProvider1.SetError(low, "");
            }
            // Likewise clears a message on the high box left by ValidateHighGreaterThanLow.
            errorProvider1.SetError(high, "");
            return pass;
        }
        
        #endregion Validation routines.

        public void Initialise(LeakTest leakTest)
        {
            // The leak test is stored before Initialise so it is in place for any later Apply;
            // Initialise itself does not read it.
            m_LeakTest = leakTest;
            Initialise();
        }

        /// <summary>
        /// Discards any unapplied edits by copying the current applied settings into the working
        /// copy.
        /// </summary>
        public void Initialise()
        {
            m_bUserEntry = false;
            m_FilterSettingsCopy = new FilterSettings(FilterSettings.Current);
            RefreshAll();
            m_bUserEntry = true;
        }

        /// <summary>
        /// m_bUserEntry is cleared while controls are set from the copy, so their change handlers
        /// do not write back into the copy. The disabled filters' values are still loaded into
        /// their boxes.
        /// </summary>
        private void RefreshAll()
        {
            m_bUserEntry = false;
            // The two radio buttons are set separately, and the handlers ignore these programmatic
            // changes because of the flag.
            this.rbManualFiltering.Checked = !m_FilterSettingsCopy.m_bAutoFilter;

            this.chkFilter1.Checked = m_FilterSettingsCopy.m_Filter1.Enabled;
            this.chkFilter1.Enabled = !m_FilterSettingsCopy.m_bAutoFilter;
            // Each stored frequency must lie between 0 and Filter.GetMaxS(), since assigning a
            // NumericUpDown.Value outside Minimum and Maximum throws.
            this.nudFilter1Low.Value = (decimal)m_FilterSettingsCopy.m_Filter1.LowFrequency;
            this.nudFilter1High.Value = (decimal)m_FilterSettingsCopy.m_Filter1.HighFrequency;

            // In automatic mode the boxes and checkboxes are disabled whatever the slot's Enabled
            // flag, because Apply replaces the slots with the bands it finds.
            this.nudFilter1Low.Enabled = !m_FilterSettingsCopy.m_bAutoFilter && m_FilterSettingsCopy.m_Filter1.Enabled;
            this.nudFilter1High.Enabled = !m_FilterSettingsCopy.m_bAutoFilter && m_FilterSettingsCopy.m_Filter1.Enabled;

            this.chkFilter2.Checked = m_FilterSettingsCopy.m_Filter2.Enabled;
            this.chkFilter2.Enabled = !m_FilterSettingsCopy.m_bAutoFilter;
            this.nudFilter2Low.Value = (decimal)m_FilterSettingsCopy.m_Filter2.LowFrequency;
            this.nudFilter2High.Value = (decimal)m_FilterSettingsCopy.m_Filter2.HighFrequency;

            this.nudFilter2Low.Enabled = !m_FilterSettingsCopy.m_bAutoFilter && m_FilterSettingsCopy.m_Filter2.Enabled;
            this.nudFilter2High.Enabled = !m_FilterSettingsCopy.m_bAutoFilter && m_FilterSettingsCopy.m_Filter2.Enabled;

            this.chkFilter3.Checked = m_FilterSettingsCopy.m_Filter3.Enabled;
            this.chkFilter3.Enabled = !m_FilterSettingsCopy.m_bAutoFilter;
            this.nudFilter3Low.Value = (decimal)m_FilterSettingsCopy.m_Filter3.LowFrequency;
            this.nudFilter3High.Value = (decimal)m_FilterSettingsCopy.m_Filter3.HighFrequency;

            this.nudFilter3Low.Enabled = !m_FilterSettingsCopy.m_bAutoFilter && m_FilterSettingsCopy.m_Filter3.Enabled;
            this.nudFilter3High.Enabled = !m_FilterSettingsCopy.m_bAutoFilter && m_FilterSettingsCopy.m_Filter3.Enabled;

            this.rbAutoFiltering.Checked = m_FilterSettingsCopy.m_bAutoFilter;
            // The two option checkboxes stay enabled in both modes; only the filter controls
            // depend on m_bAutoFilter.
            this.chkSpectralEqualiser.Checked = m_FilterSettingsCopy.m_bSpectralWhitening;
            this.chkPeakEnhancer.Checked = m_FilterSettingsCopy.m_bSpikerFilter;

            // Suppression counts as on exactly when the copy holds a range; null means off.
            this.chkCenterSuppress.Checked = m_FilterSettingsCopy.GetCentreSupressionSeconds() != null;
            this.nudSuppressionWidth.Enabled = m_FilterSettingsCopy.GetCentreSupressionSeconds() != null;
            // This is read even when suppression is off; it relies on
            // GetCentreSupressionMilliseconds handling a null range.
            this.nudSuppressionWidth.Value = (decimal)m_FilterSettingsCopy.GetCentreSupressionMilliseconds();

            // Runs while m_bUserEntry is still false; it only reads the copy and the correlating
            // flag, so the flag does not affect it.
            RefreshButtonStates();
            m_bUserEntry = true;
        }

        #endregion Refresh controls.

        /// <summary>
        /// Builds the layout: creates the controls, loads text, positions and error-icon settings
        /// from the resources, and attaches each control's events to the handlers below. The
        /// Maximum values and checked states set here are overwritten by InitialiseNUDs and
        /// Initialise straight after. Each initial Value and Checked is assigned before that
        /// control's handler is attached, so none of these handlers runs while this method sets
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterForm));
            this.nudSuppressionWidth = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.chkCenterSuppress = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbAutoFiltering = new System.Windows.Forms.RadioButton();
            this.rbManualFiltering = new System.Windows.Forms.RadioButton();
            this.nudFilter3High = new System.Windows.Forms.NumericUpDown();
            this.nudFilter3Low = new System.Windows.Forms.NumericUpDown();
            this.nudFilter2High = new System.Windows.Forms.NumericUpDown();
            this.nudFilter2Low = new System.Windows.Forms.NumericUpDown();
            this.nudFilter1High = new System.Windows.Forms.NumericUpDown();
            this.nudFilter1Low = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.chkFilter3 = new System.Windows.Forms.CheckBox();
            this.chkFilter2 = new System.Windows.Forms.CheckBox();
            this.chkFilter1 = new System.Windows.Forms.CheckBox();
            this.btnRestoreDefaultFilters = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.chkSpectralEqualiser = new System.Windows.Forms.CheckBox();
            this.chkPeakEnhancer = new System.Windows.Forms.CheckBox();
            this.buttonApply = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudSuppressionWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilter3High)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilter3Low)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilter2High)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilter2Low)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilter1High)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilter1Low)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // nudSuppressionWidth
            // 
            this.nudSuppressionWidth.AccessibleDescription = null;
            this.nudSuppressionWidth.AccessibleName = null;
            resources.ApplyResources(this.nudSuppressionWidth, "nudSuppressionWidth");
            this.errorProvider1.SetError(this.nudSuppressionWidth, resources.GetString("nudSuppressionWidth.Error"));
            this.nudSuppressionWidth.Font = null;
            this.errorProvider1.SetIconAlignment(this.nudSuppressionWidth, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudSuppressionWidth.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.nudSuppressionWidth, ((int)(resources.GetObject("nudSuppressionWidth.IconPadding"))));
            this.nudSuppressionWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudSuppressionWidth.Name = "nudSuppressionWidth";
            this.nudSuppressionWidth.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nudSuppressionWidth.ValueChanged += new System.EventHandler(this.nudSuppressionWidth_ValueChanged);
            this.nudSuppressionWidth.Leave += new System.EventHandler(this.nudSuppressionWidth_Leave);
            this.nudSuppressionWidth.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudSuppressionWidth_KeyUp);
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.errorProvider1.SetError(this.label3, resources.GetString("label3.Error"));
            this.label3.Font = null;
            this.errorProvider1.SetIconAlignment(this.label3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label3.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.label3, ((int)(resources.GetObject("label3.IconPadding"))));
            this.label3.Name = "label3";
            // 
            // chkCenterSuppress
            // 
            this.chkCenterSuppress.AccessibleDescription = null;
            this.chkCenterSuppress.AccessibleName = null;
            resources.ApplyResources(this.chkCenterSuppress, "chkCenterSuppress");
            this.chkCenterSuppress.BackgroundImage = null;
            this.chkCenterSuppress.Checked = true;
            this.chkCenterSuppress.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider1.SetError(this.chkCenterSuppress, resources.GetString("chkCenterSuppress.Error"));
            this.chkCenterSuppress.Font = null;
            this.errorProvider1.SetIconAlignment(this.chkCenterSuppress, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkCenterSuppress.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.chkCenterSuppress, ((int)(resources.GetObject("chkCenterSuppress.IconPadding"))));
            this.chkCenterSuppress.Name = "chkCenterSuppress";
            this.chkCenterSuppress.CheckedChanged += new System.EventHandler(this.chkCenterSuppress_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleDescription = null;
            this.groupBox2.AccessibleName = null;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackgroundImage = null;
            this.errorProvider1.SetError(this.groupBox2, resources.GetString("groupBox2.Error"));
            this.groupBox2.Font = null;
            this.errorProvider1.SetIconAlignment(this.groupBox2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox2.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.groupBox2, ((int)(resources.GetObject("groupBox2.IconPadding"))));
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.errorProvider1.SetError(this.groupBox1, resources.GetString("groupBox1.Error"));
            this.groupBox1.Font = null;
            this.errorProvider1.SetIconAlignment(this.groupBox1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox1.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.groupBox1, ((int)(resources.GetObject("groupBox1.IconPadding"))));
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // rbAutoFiltering
            // 
            this.rbAutoFiltering.AccessibleDescription = null;
            this.rbAutoFiltering.AccessibleName = null;
            resources.ApplyResources(this.rbAutoFiltering, "rbAutoFiltering");
            this.rbAutoFiltering.BackgroundImage = null;
            this.errorProvider1.SetError(this.rbAutoFiltering, resources.GetString("rbAutoFiltering.Error"));
            this.errorProvider1.SetIconAlignment(this.rbAutoFiltering, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rbAutoFiltering.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.rbAutoFiltering, ((int)(resources.GetObject("rbAutoFiltering.IconPadding"))));
            this.rbAutoFiltering.Name = "rbAutoFiltering";
            this.rbAutoFiltering.CheckedChanged += new System.EventHandler(this.rbAutoFiltering_CheckedChanged);
            // 
            // rbManualFiltering
            // 
            this.rbManualFiltering.AccessibleDescription = null;
            this.rbManualFiltering.AccessibleName = null;
            resources.ApplyResources(this.rbManualFiltering, "rbManualFiltering");
            this.rbManualFiltering.BackgroundImage = null;
            this.errorProvider1.SetError(this.rbManualFiltering, resources.GetString("rbManualFiltering.Error"));
            this.errorProvider1.SetIconAlignment(this.rbManualFiltering, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("rbManualFiltering.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.rbManualFiltering, ((int)(resources.GetObject("rbManualFiltering.IconPadding"))));
            this.rbManualFiltering.Name = "rbManualFiltering";
            this.rbManualFiltering.CheckedChanged += new System.EventHandler(this.rbManualFiltering_CheckedChanged);
            // 
            // nudFilter3High
            // 
            this.nudFilter3High.AccessibleDescription = null;
            this.nudFilter3High.AccessibleName = null;
            resources.ApplyResources(this.nudFilter3High, "nudFilter3High");
            this.errorProvider1.SetError(this.nudFilter3High, resources.GetString("nudFilter3High.Error"));
            this.nudFilter3High.Font = null;
            this.errorProvider1.SetIconAlignment(this.nudFilter3High, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudFilter3High.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.nudFilter3High, ((int)(resources.GetObject("nudFilter3High.IconPadding"))));
            this.nudFilter3High.Maximum = new decimal(new int[] {
            2500,
            0,
            0,
            0});
            this.nudFilter3High.Name = "nudFilter3High";
            this.nudFilter3High.ValueChanged += new System.EventHandler(this.nudFilter3High_ValueChanged);
            this.nudFilter3High.Leave += new System.EventHandler(this.nudFilter3High_Leave);
            this.nudFilter3High.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudFilter3High_KeyUp);
            // 
            // nudFilter3Low
            // 
            this.nudFilter3Low.AccessibleDescription = null;
            this.nudFilter3Low.AccessibleName = null;
            resources.ApplyResources(this.nudFilter3Low, "nudFilter3Low");
            this.errorProvider1.SetError(this.nudFilter3Low, resources.GetString("nudFilter3Low.Error"));
            this.nudFilter3Low.Font = null;
            this.errorProvider1.SetIconAlignment(this.nudFilter3Low, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudFilter3Low.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.nudFilter3Low, ((int)(resources.GetObject("nudFilter3Low.IconPadding"))));
            this.nudFilter3Low.Maximum = new decimal(new int[] {
            2500,
            0,
            0,
            0});
            this.nudFilter3Low.Name = "nudFilter3Low";
            this.nudFilter3Low.ValueChanged += new System.EventHandler(this.nudFilter3Low_ValueChanged);
            this.nudFilter3Low.Leave += new System.EventHandler(this.nudFilter3Low_Leave);
            this.nudFilter3Low.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudFilter3Low_KeyUp);
            // 
            // nudFilter2High
            // 
            this.nudFilter2High.AccessibleDescription = null;
            this.nudFilter2High.AccessibleName = null;
            resources.ApplyResources(this.nudFilter2High, "nudFilter2High");
            this.errorProvider1.SetError(this.nudFilter2High, resources.GetString("nudFilter2High.Error"));
            this.nudFilter2High.Font = null;
            this.errorProvider1.SetIconAlignment(this.nudFilter2High, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudFilter2High.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.nudFilter2High, ((int)(resources.GetObject("nudFilter2High.IconPadding"))));
            this.nudFilter2High.Maximum = new decimal(new int[] {
            2500,
            0,
            0,
            0});
            this.nudFilter2High.Name = "nudFilter2High";
            this.nudFilter2High.ValueChanged += new System.EventHandler(this.nudFilter2High_ValueChanged);
            this.nudFilter2High.Leave += new System.EventHandler(this.nudFilter2High_Leave);
            this.nudFilter2High.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudFilter2High_KeyUp);
            // 
            // nudFilter2Low
            // 
            this.nudFilter2Low.AccessibleDescription = null;
            this.nudFilter2Low.AccessibleName = null;
            resources.ApplyResources(this.nudFilter2Low, "nudFilter2Low");
            this.errorProvider1.SetError(this.nudFilter2Low, resources.GetString("nudFilter2Low.Error"));
            this.nudFilter2Low.Font = null;
            this.errorProvider1.SetIconAlignment(this.nudFilter2Low, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudFilter2Low.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.nudFilter2Low, ((int)(resources.GetObject("nudFilter2Low.IconPadding"))));
            this.nudFilter2Low.Maximum = new decimal(new int[] {
            2500,
            0,
            0,
            0});
            this.nudFilter2Low.Name = "nudFilter2Low";
            this.nudFilter2Low.ValueChanged += new System.EventHandler(this.nudFilter2Low_ValueChanged);
            this.nudFilter2Low.Leave += new System.EventHandler(this.nudFilter2Low_Leave);
            this.nudFilter2Low.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudFilter2Low_KeyUp);
            // 
            // nudFilter1High
            // 
            this.nudFilter1High.AccessibleDescription = null;
            this.nudFilter1High.AccessibleName = null;
            resources.ApplyResources(this.nudFilter1High, "nudFilter1High");
            this.errorProvider1.SetError(this.nudFilter1High, resources.GetString("nudFilter1High.Error"));
            this.nudFilter1High.Font = null;
            this.errorProvider1.SetIconAlignment(this.nudFilter1High, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudFilter1High.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.nudFilter1High, ((int)(resources.GetObject("nudFilter1High.IconPadding"))));
            this.nudFilter1High.Maximum = new decimal(new int[] {
            2500,
            0,
            0,
            0});
            this.nudFilter1High.Name = "nudFilter1High";
            this.nudFilter1High.ValueChanged += new System.EventHandler(this.nudFilter1High_ValueChanged);
            this.nudFilter1High.Leave += new System.EventHandler(this.nudFilter1High_Leave);
            this.nudFilter1High.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudFilter1High_KeyUp);
            // 
            // nudFilter1Low
            // 
            this.nudFilter1Low.AccessibleDescription = null;
            this.nudFilter1Low.AccessibleName = null;
            resources.ApplyResources(this.nudFilter1Low, "nudFilter1Low");
            this.errorProvider1.SetError(this.nudFilter1Low, resources.GetString("nudFilter1Low.Error"));
            this.nudFilter1Low.Font = null;
            this.errorProvider1.SetIconAlignment(this.nudFilter1Low, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nudFilter1Low.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.nudFilter1Low, ((int)(resources.GetObject("nudFilter1Low.IconPadding"))));
            this.nudFilter1Low.Maximum = new decimal(new int[] {
            2500,
            0,
            0,
            0});
            this.nudFilter1Low.Name = "nudFilter1Low";
            this.nudFilter1Low.ValueChanged += new System.EventHandler(this.nudFilter1Low_ValueChanged);
            this.nudFilter1Low.Leave += new System.EventHandler(this.nudFilter1Low_Leave);
            this.nudFilter1Low.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudFilter1Low_KeyUp);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.errorProvider1.SetError(this.label1, resources.GetString("label1.Error"));
            this.label1.Font = null;
            this.errorProvider1.SetIconAlignment(this.label1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label1.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.label1, ((int)(resources.GetObject("label1.IconPadding"))));
            this.label1.Name = "label1";
            // 
            // chkFilter3
            // 
            this.chkFilter3.AccessibleDescription = null;
            this.chkFilter3.AccessibleName = null;
            resources.ApplyResources(this.chkFilter3, "chkFilter3");
            this.chkFilter3.BackgroundImage = null;
            this.chkFilter3.Checked = true;
            this.chkFilter3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider1.SetError(this.chkFilter3, resources.GetString("chkFilter3.Error"));
            this.chkFilter3.Font = null;
            this.errorProvider1.SetIconAlignment(this.chkFilter3, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkFilter3.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.chkFilter3, ((int)(resources.GetObject("chkFilter3.IconPadding"))));
            this.chkFilter3.Name = "chkFilter3";
            this.chkFilter3.CheckedChanged += new System.EventHandler(this.chkFilter3_CheckedChanged);
            // 
            // chkFilter2
            // 
            this.chkFilter2.AccessibleDescription = null;
            this.chkFilter2.AccessibleName = null;
            resources.ApplyResources(this.chkFilter2, "chkFilter2");
            this.chkFilter2.BackgroundImage = null;
            this.chkFilter2.Checked = true;
            this.chkFilter2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider1.SetError(this.chkFilter2, resources.GetString("chkFilter2.Error"));
            this.chkFilter2.Font = null;
            this.errorProvider1.SetIconAlignment(this.chkFilter2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkFilter2.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.chkFilter2, ((int)(resources.GetObject("chkFilter2.IconPadding"))));
            this.chkFilter2.Name = "chkFilter2";
            this.chkFilter2.CheckedChanged += new System.EventHandler(this.chkFilter2_CheckedChanged);
            // 
            // chkFilter1
            // 
            this.chkFilter1.AccessibleDescription = null;
            this.chkFilter1.AccessibleName = null;
            resources.ApplyResources(this.chkFilter1, "chkFilter1");
            this.chkFilter1.BackgroundImage = null;
            this.chkFilter1.Checked = true;
            this.chkFilter1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider1.SetError(this.chkFilter1, resources.GetString("chkFilter1.Error"));
            this.chkFilter1.Font = null;
            this.errorProvider1.SetIconAlignment(this.chkFilter1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkFilter1.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.chkFilter1, ((int)(resources.GetObject("chkFilter1.IconPadding"))));
            this.chkFilter1.Name = "chkFilter1";
            this.chkFilter1.CheckedChanged += new System.EventHandler(this.chkFilter1_CheckedChanged);
            // 
            // btnRestoreDefaultFilters
            // 
            this.btnRestoreDefaultFilters.AccessibleDescription = null;
            this.btnRestoreDefaultFilters.AccessibleName = null;
            resources.ApplyResources(this.btnRestoreDefaultFilters, "btnRestoreDefaultFilters");
            this.btnRestoreDefaultFilters.BackgroundImage = null;
            this.errorProvider1.SetError(this.btnRestoreDefaultFilters, resources.GetString("btnRestoreDefaultFilters.Error"));
            this.btnRestoreDefaultFilters.Font = null;
            this.errorProvider1.SetIconAlignment(this.btnRestoreDefaultFilters, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnRestoreDefaultFilters.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.btnRestoreDefaultFilters, ((int)(resources.GetObject("btnRestoreDefaultFilters.IconPadding"))));
            this.btnRestoreDefaultFilters.Name = "btnRestoreDefaultFilters";
            this.btnRestoreDefaultFilters.Click += new System.EventHandler(this.btnRestoreDefaultFilters_Click);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.errorProvider1.SetError(this.label2, resources.GetString("label2.Error"));
            this.label2.Font = null;
            this.errorProvider1.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
            this.label2.Name = "label2";
            // 
            // chkSpectralEqualiser
            // 
            this.chkSpectralEqualiser.AccessibleDescription = null;
            this.chkSpectralEqualiser.AccessibleName = null;
            resources.ApplyResources(this.chkSpectralEqualiser, "chkSpectralEqualiser");
            this.chkSpectralEqualiser.BackgroundImage = null;
            this.chkSpectralEqualiser.Checked = true;
            this.chkSpectralEqualiser.CheckState = System.Windows.Forms.CheckState.Checked;
            this.errorProvider1.SetError(this.chkSpectralEqualiser, resources.GetString("chkSpectralEqualiser.Error"));
            this.chkSpectralEqualiser.Font = null;
            this.errorProvider1.SetIconAlignment(this.chkSpectralEqualiser, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkSpectralEqualiser.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.chkSpectralEqualiser, ((int)(resources.GetObject("chkSpectralEqualiser.IconPadding"))));
            this.chkSpectralEqualiser.Name = "chkSpectralEqualiser";
            this.chkSpectralEqualiser.CheckedChanged += new System.EventHandler(this.chkSpectralEqualiser_CheckedChanged);
            // 
            // chkPeakEnhancer
            // 
            this.chkPeakEnhancer.AccessibleDescription = null;
            this.chkPeakEnhancer.AccessibleName = null;
            resources.ApplyResources(this.chkPeakEnhancer, "chkPeakEnhancer");
            this.chkPeakEnhancer.BackgroundImage = null;
            this.errorProvider1.SetError(this.chkPeakEnhancer, resources.GetString("chkPeakEnhancer.Error"));
            this.chkPeakEnhancer.Font = null;
            this.errorProvider1.SetIconAlignment(this.chkPeakEnhancer, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkPeakEnhancer.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.chkPeakEnhancer, ((int)(resources.GetObject("chkPeakEnhancer.IconPadding"))));
            this.chkPeakEnhancer.Name = "chkPeakEnhancer";
            this.chkPeakEnhancer.CheckedChanged += new System.EventHandler(this.chkPeakEnhancer_CheckedChanged);
            // 
            // buttonApply
            // 
            this.buttonApply.AccessibleDescription = null;
            this.buttonApply.AccessibleName = null;
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.BackgroundImage = null;
            this.errorProvider1.SetError(this.buttonApply, resources.GetString("buttonApply.Error"));
            this.buttonApply.Font = null;
            this.errorProvider1.SetIconAlignment(this.buttonApply, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonApply.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this.buttonApply, ((int)(resources.GetObject("buttonApply.IconPadding"))));
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            resources.ApplyResources(this.errorProvider1, "errorProvider1");
            // 
            // FilterForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.nudSuppressionWidth);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkCenterSuppress);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.rbAutoFiltering);
            this.Controls.Add(this.rbManualFiltering);
            this.Controls.Add(this.nudFilter3High);
            this.Controls.Add(this.nudFilter3Low);
            this.Controls.Add(this.nudFilter2High);
            this.Controls.Add(this.nudFilter2Low);
            this.Controls.Add(this.nudFilter1High);
            this.Controls.Add(this.nudFilter1Low);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkFilter3);
            this.Controls.Add(this.chkFilter2);
            this.Controls.Add(this.chkFilter1);
            this.Controls.Add(this.btnRestoreDefaultFilters);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.chkSpectralEqualiser);
            this.Controls.Add(this.chkPeakEnhancer);
            this.errorProvider1.SetError(this, resources.GetString("$this.Error"));
            this.Font = null;
            this.errorProvider1.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
            this.errorProvider1.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
            this.MinimumSize = new System.Drawing.Size(178, 0);
            this.Name = "FilterForm";
            this.Load += new System.EventHandler(this.FilterForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudSuppressionWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilter3High)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilter3Low)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilter2High)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilter2Low)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilter1High)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFilter1Low)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// The six frequency boxes pair up by number with chkFilter1 to chkFilter3 and with slots
        /// m_Filter1 to m_Filter3 of the working copy.
        /// </summary>
        private NumericUpDown nudSuppressionWidth;
        private Label label3;
        private CheckBox chkCenterSuppress;
        private GroupBox groupBox2;
        private GroupBox groupBox1;
        private RadioButton rbAutoFiltering;
        private RadioButton rbManualFiltering;
        private NumericUpDown nudFilter3High;
        private NumericUpDown nudFilter3Low;
        private NumericUpDown nudFilter2High;
        private NumericUpDown nudFilter2Low;
        private NumericUpDown nudFilter1High;
        private NumericUpDown nudFilter1Low;
        private Label label1;
        private CheckBox chkFilter3;
        private CheckBox chkFilter2;
        private CheckBox chkFilter1;
        private Button btnRestoreDefaultFilters;
        private Label label2;
        private CheckBox chkSpectralEqualiser;
        private CheckBox chkPeakEnhancer;
        private Button buttonApply;
        /// <summary>
        /// Shows the validation icons; ValidateSuppresionWidth and the two range checks set and
        /// clear its messages.
        /// </summary>
        ErrorProvider errorProvider1;
        IContainer components;

        /// <summary>
        /// Both radio handlers derive the same m_bAutoFilter, one from Checked and one from its
        /// negation, so whichever of the pair fires, the copy ends up in a single mode.
        /// </summary>
        private void rbAutoFiltering_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                m_FilterSettingsCopy.m_bAutoFilter = this.rbAutoFiltering.Checked;
                // A full refresh is needed because the mode decides which checkboxes and boxes are
                // enabled.
                RefreshAll();
            }
        }

        private void rbManualFiltering_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                m_FilterSettingsCopy.m_bAutoFilter = !this.rbManualFiltering.Checked;
                RefreshAll();
            }
        }

        private void chkSpectralEqualiser_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                // Only the button states need updating, since no other control depends on this
                // option.
                m_FilterSettingsCopy.m_bSpectralWhitening = this.chkSpectralEqualiser.Checked;
                RefreshButtonStates();
            }
        }

        private void chkPeakEnhancer_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                m_FilterSettingsCopy.m_bSpikerFilter = this.chkPeakEnhancer.Checked;
                RefreshButtonStates();
            }
        }

        private void btnRestoreDefaultFilters_Click(object sender, EventArgs e)
        {
            // Answering No to this confirmation leaves both the copy and the applied settings
            // untouched.
            DialogResult result = MessageBox.Show(Language.FilterForm_Restoring_the_default_filters_will_overwrite_the_current_settings + "\n" + Language.DRWReadbackPage2_Do_You_Wish_To_Continue,
                Language.Eureka_Digital, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                // Cancelling the analyse-or-clear prompt returns 0 and leaves the settings
                // unchanged. Any other answer resets, and only Analyse also re-runs correlation.
                AnalyseOrClearDialog.eAnalyseOrClearDialogResult analyseOrClearDialogResult = m_MainForm.PromptToAnalyseOrClear(true);
                if ((int)analyseOrClearDialogResult != 0)
                {
                    Reset();
                    if (analyseOrClearDialogResult == AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Analyse)
                    {
                        m_MainForm.ReCorrelate_RealTime(true, false);
                    }
                }
            }
        }

        /// <summary>
        /// On leave the value is stored even if validation fails; the error icon only marks the
        /// fault, and low above high reaches the copy and ReduceFilters.
        /// </summary>
        private void nudFilter1Low_Leave(object sender, EventArgs e)
        {
            this.ValidateLowLessThanHigh(this.nudFilter1Low, this.nudFilter1High);
            // Leave handlers run without checking m_bUserEntry, and unlike the ValueChanged
            // handlers they do not refresh the buttons.
            m_FilterSettingsCopy.m_Filter1.LowFrequency = (float)this.nudFilter1Low.Value;
        }

        private void nudFilter1High_Leave(object sender, EventArgs e)
        {
            this.ValidateHighGreaterThanLow(this.nudFilter1High, this.nudFilter1Low);
            m_FilterSettingsCopy.m_Filter1.HighFrequency = (float)this.nudFilter1High.Value;
        }

        private void nudFilter2Low_Leave(object sender, EventArgs e)
        {
            this.ValidateLowLessThanHigh(this.nudFilter2Low, this.nudFilter2High);
            m_FilterSettingsCopy.m_Filter2.LowFrequency = (float)this.nudFilter2Low.Value;
        }

        private void nudFilter2High_Leave(object sender, EventArgs e)
        {
            this.ValidateHighGreaterThanLow(this.nudFilter2High, this.nudFilter2Low);
            m_FilterSettingsCopy.m_Filter2.HighFrequency = (float)this.nudFilter2High.Value;
        }

        private void nudFilter3Low_Leave(object sender, EventArgs e)
        {
            this.ValidateLowLessThanHigh(this.nudFilter3Low, this.nudFilter3High);
            m_FilterSettingsCopy.m_Filter3.LowFrequency = (float)this.nudFilter3Low.Value;
        }

        private void nudFilter3High_Leave(object sender, EventArgs e)
        {
            this.ValidateHighGreaterThanLow(this.nudFilter3High, this.nudFilter3Low);
            m_FilterSettingsCopy.m_Filter3.HighFrequency = (float)this.nudFilter3High.Value;
        }

        private void chkFilter1_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                this.nudFilter1Low.Enabled = chkFilter1.Checked;
                this.nudFilter1High.Enabled = chkFilter1.Checked;
                // The values in both boxes are written back together with the enabled flag, so a
                // re-enabled filter takes whatever the boxes show.
                m_FilterSettingsCopy.m_Filter1.Enabled = chkFilter1.Checked;
                m_FilterSettingsCopy.m_Filter1.LowFrequency = (float)this.nudFilter1Low.Value;
                m_FilterSettingsCopy.m_Filter1.HighFrequency = (float)this.nudFilter1High.Value;
                RefreshButtonStates();
            }
        }

        private void chkFilter2_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                this.nudFilter2Low.Enabled = chkFilter2.Checked;
                this.nudFilter2High.Enabled = chkFilter2.Checked;
                m_FilterSettingsCopy.m_Filter2.Enabled = chkFilter2.Checked;
                m_FilterSettingsCopy.m_Filter2.LowFrequency = (float)this.nudFilter2Low.Value;
                m_FilterSettingsCopy.m_Filter2.HighFrequency = (float)this.nudFilter2High.Value;
                RefreshButtonStates();
            }
        }

        private void chkFilter3_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                this.nudFilter3Low.Enabled = chkFilter3.Checked;
                this.nudFilter3High.Enabled = chkFilter3.Checked;
                m_FilterSettingsCopy.m_Filter3.Enabled = chkFilter3.Checked;
                m_FilterSettingsCopy.m_Filter3.LowFrequency = (float)this.nudFilter3Low.Value;
                m_FilterSettingsCopy.m_Filter3.HighFrequency = (float)this.nudFilter3High.Value;
                RefreshButtonStates();
            }
        }

        private void nudFilter1Low_ValueChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                // Runs on each committed change, including spinner clicks, and the value is stored
                // whether or not the check passes.
                ValidateLowLessThanHigh(this.nudFilter1Low, this.nudFilter1High);
                m_FilterSettingsCopy.m_Filter1.LowFrequency = (float)this.nudFilter1Low.Value;
                RefreshButtonStates();
            }
        }

        private void nudFilter1High_ValueChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                ValidateHighGreaterThanLow(this.nudFilter1High, this.nudFilter1Low);
                m_FilterSettingsCopy.m_Filter1.HighFrequency = (float)this.nudFilter1High.Value;
                RefreshButtonStates();
            }
        }

        private void nudFilter2Low_ValueChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                ValidateLowLessThanHigh(this.nudFilter2Low, this.nudFilter2High);
                m_FilterSettingsCopy.m_Filter2.LowFrequency = (float)this.nudFilter2Low.Value;
                RefreshButtonStates();
            }
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            // Unlike the restore path there is no Yes/No confirmation first; the analyse-or-clear
            // prompt is the only gate.
            AnalyseOrClearDialog.eAnalyseOrClearDialogResult analyseOrClearDialogResult = m_MainForm.PromptToAnalyseOrClear(false);
            // As with restore, 0 means cancel. Button states are refreshed either way, so Apply
            // becomes disabled once the copy matches the applied settings.
            if ((int)analyseOrClearDialogResult != 0)
            {
                // Apply works on whatever the copy holds, including a low above high left by the
                // box handlers; ReduceFilters then runs each slot through Range.IsValid.
                Apply();
                if (analyseOrClearDialogResult == AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Analyse)
                {
                    m_MainForm.ReCorrelate_RealTime(true, false);
                }
            }
            RefreshButtonStates();
        }

        private void nudFilter2High_ValueChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                ValidateHighGreaterThanLow(this.nudFilter2High, this.nudFilter2Low);
                m_FilterSettingsCopy.m_Filter2.HighFrequency = (float)this.nudFilter2High.Value;
                RefreshButtonStates();
            }
        }

        private void nudFilter3Low_ValueChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                ValidateLowLessThanHigh(this.nudFilter3Low, this.nudFilter3High);
                m_FilterSettingsCopy.m_Filter3.LowFrequency = (float)this.nudFilter3Low.Value;
                RefreshButtonStates();
            }
        }

        private void nudFilter3High_ValueChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                ValidateHighGreaterThanLow(this.nudFilter3High, this.nudFilter3Low);
                m_FilterSettingsCopy.m_Filter3.HighFrequency = (float)this.nudFilter3High.Value;
                RefreshButtonStates();
            }
        }

        private void chkCenterSuppress_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                // The width box follows the tick at once; RefreshAll at the end sets it again from
                // the new range.
                this.nudSuppressionWidth.Enabled = chkCenterSuppress.Checked;
                // This assignment runs while m_bUserEntry is still true, so it raises
                // nudSuppressionWidth_ValueChanged, which writes a range from the old value; the
                // next line then overwrites it.
                this.nudSuppressionWidth.Value = (decimal)m_FilterSettingsCopy.GetCentreSupressionMilliseconds();
                // Ticking the box always starts from the default width, not the last value shown;
                // the same divide-by-2000 gives a range centred on zero. Unticking stores null,
                // which RefreshAll reads as "suppression off".
                m_FilterSettingsCopy.CentreSupressionSeconds = this.chkCenterSuppress.Checked ? new Range(-FilterSettings.M_DefaultCentreSupressionMilliseconds / 2000d, FilterSettings.M_DefaultCentreSupressionMilliseconds / 2000d) : null;
                // The final refresh brings the box and checkbox back in line with the stored
                // range, or with null when the box was unticked.
                RefreshAll();
            }
        }

        /// <summary>
        /// KeyUp handlers do not check m_bUserEntry, so typed digits update the copy before the box
        /// commits its value.
        /// </summary>
        private void nudFilter1Low_KeyUp(object sender, KeyEventArgs e)
        {
            ValidateLowLessThanHigh(this.nudFilter1Low, this.nudFilter1High);
            m_FilterSettingsCopy.m_Filter1.LowFrequency = (float)this.nudFilter1Low.Value;
            RefreshButtonStates();
        }

        private void nudFilter1High_KeyUp(object sender, KeyEventArgs e)
        {
            ValidateHighGreaterThanLow(this.nudFilter1High, this.nudFilter1Low);
            m_FilterSettingsCopy.m_Filter1.HighFrequency = (float)this.nudFilter1High.Value;
            RefreshButtonStates();
        }

        private void nudFilter2High_KeyUp(object sender, KeyEventArgs e)
        {
            ValidateHighGreaterThanLow(this.nudFilter2High, this.nudFilter2Low);
            m_FilterSettingsCopy.m_Filter2.HighFrequency = (float)this.nudFilter2High.Value;
            RefreshButtonStates();
        }

        private void nudFilter2Low_KeyUp(object sender, KeyEventArgs e)
        {
            ValidateLowLessThanHigh(this.nudFilter2Low, this.nudFilter2High);
            m_FilterSettingsCopy.m_Filter2.LowFrequency = (float)this.nudFilter2Low.Value;
            RefreshButtonStates();
        }

        private void nudFilter3High_KeyUp(object sender, KeyEventArgs e)
        {
            ValidateHighGreaterThanLow(this.nudFilter3High, this.nudFilter3Low);
            m_FilterSettingsCopy.m_Filter3.HighFrequency = (float)this.nudFilter3High.Value;
            RefreshButtonStates();
        }

        private void nudFilter3Low_KeyUp(object sender, KeyEventArgs e)
        {
            ValidateLowLessThanHigh(this.nudFilter3Low, this.nudFilter3High);
            m_FilterSettingsCopy.m_Filter3.LowFrequency = (float)this.nudFilter3Low.Value;
            RefreshButtonStates();
        }

        private void nudSuppressionWidth_ValueChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                // The check's result is not used here; the range is stored either way, and only
                // the icon marks an over-limit width.
                ValidateSuppresionWidth();
                // Converts the width in milliseconds to a symmetric range in seconds around zero:
                // dividing by 2000 halves the width and converts to seconds, so 40 ms becomes
                // -0.02 to +0.02 s.
                Range range = new Range(-(double)(this.nudSuppressionWidth.Value / 2000), (double)this.nudSuppressionWidth.Value / 2000);
                m_FilterSettingsCopy.CentreSupressionSeconds = range;
                RefreshButtonStates();
            }
        }

        private void nudSuppressionWidth_KeyUp(object sender, KeyEventArgs e)
        {
            // Unlike Leave, this path stores the range without clamping, so an over-limit width
            // typed here reaches the copy until focus leaves the box.
            ValidateSuppresionWidth();
            Range range = new Range(-(double)(this.nudSuppressionWidth.Value / 2000), (double)this.nudSuppressionWidth.Value / 2000);
            m_FilterSettingsCopy.CentreSupressionSeconds = range;
            RefreshButtonStates();
        }

        private void nudSuppressionWidth_Leave(object sender, EventArgs e)
        {
            // On leaving with an out-of-range width the box is clamped to the maximum rather than
            // left showing an error, so the stored range always comes from a value that passed the
            // check.
            if (!ValidateSuppresionWidth())
            {
                // With m_bUserEntry true this assignment raises ValueChanged, which already stores
                // the clamped range; the lines below store the same range again.
                this.nudSuppressionWidth.Value = (decimal)FilterSettings.M_MaxCentreSupressionMilliseconds;
            }
            // The division is done in decimal before the conversion to double, so 5 ms becomes
            // -0.0025 to +0.0025 s.
            Range range = new Range(-(double)(this.nudSuppressionWidth.Value / 2000), (double)this.nudSuppressionWidth.Value / 2000);
            m_FilterSettingsCopy.CentreSupressionSeconds = range;
            RefreshButtonStates();
        }

        private void FilterForm_Load(object sender, EventArgs e)
        {

        }
    }
}
