/*
 * Implements the pipe editor: a list of pipe sections with their material, diameter, length and
 * velocity, plus left, middle and right transducer pickers. Every edit goes into m_PipeModelCopy,
 * a clone of m_OriginalPipeModel. HasChanges compares the two to enable Apply and Cancel.
 * ApplyChanges copies the edit into the original and may start a recorrelation, and Cancel clones
 * the original again. Values are stored in metric and converted to feet or inches only for display
 * and entry when Imperial units are set. Load creates the sibling material editor, which Show and
 * ShowMaterialEditor swap with.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Valmebex.Correlators.Controls;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;

namespace Valmebex.EurekaDigital.Host
{
    public partial class PipeEditor : UserControl
    {

        /// <summary>
        /// The model that Apply writes into; after Initialise this is the leak test's own PipeModel
        /// object, not a copy of it.
        /// </summary>
        private PipeModel m_OriginalPipeModel = new PipeModel();
        /// <summary>
        /// Working clone that every control handler edits; it differs from the original only until
        /// ApplyChanges or Cancel brings the two back into line.
        /// </summary>
        private PipeModel m_PipeModelCopy = new PipeModel();
        private LeakTest m_LeakTest;
        /// <summary>
        /// Set by OnCorrelatingChange; while true, Apply, Cancel and Calculate Velocity stay
        /// disabled.
        /// </summary>
        private bool m_bIsCorrelating = false;
        /// <summary>
        /// Cleared while refresh code writes into controls, so that SelectedIndexChanged,
        /// TextChanged and CheckedChanged handlers treat those writes as display updates and not as
        /// edits to the copy.
        /// </summary>
        private bool m_bUserEntry = true;
        /// <summary>
        /// Matches RefreshButtonStates so that it can queue itself on the UI thread through
        /// BeginInvoke.
        /// </summary>
        private delegate void RefreshButtonStatesDelegate();

        /// <summary>
        /// Sibling control created in Load and placed in this control's parent; it is shown in
        /// place of this editor and is given the original model, not the copy.
        /// </summary>
        private MaterialEditor m_MaterialEditorControl;
        private MainForm m_MainForm;
        /// <summary>
        /// At most one velocity window of each kind exists; it is created on Calculate Velocity and
        /// disposed when it closes, on a model change or when correlation starts.
        /// </summary>
        private ThreeChannelVelocity m_ThreeChannelVelocity;
        private TwoChannelVelocity m_TwoChannelVelocity;

        public PipeEditor()
        {
            // The designer controls must exist before the steps below fill them and set their
            // ranges.
            InitializeComponent();
            // The Idle handler keeps the Cut, Move Up and Move Down buttons in step with the list
            // after each burst of UI events, without hooking every change.
            Application.Idle += new EventHandler(Application_Idle);

            // Both models start empty here; Initialise later replaces them with the leak test's
            // model and its clone.
            m_OriginalPipeModel.Initialise();
            m_PipeModelCopy.Initialise();
            InitialiseMaterialsAndTransducers();
            InitialiseEntryFields();
            IntialiseButtons();

            // Localisation and Unit changes for the Imperial unit system
            if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
            {
                m_lblVelocity.Text =     Language.strVelocityFeet;
                m_lblLength.Text =       Language.strLengthFeet;
                m_lblDiameter.Text =     Language.strDiameterInch;

                labelMiddleDistance.Text = Language.strMiddleTransducerDistanceLeftImperial;
                clmDiameter.Text = string.Format("D {0}", Language.strInch);
                clmLength.Text = string.Format("L {0}", Language.strFeet);
                clmVelocity.Text = string.Format("V {0}", Language.strFtS);

                // These run after InitialiseEntryFields has set imperial ranges, and round the
                // limits to whole feet or inches so that the entry fields accept whole numbers at
                // their limits; diameter and length get a floor of 1.
                textBoxDiameter.Min = 1;
                textBoxDiameter.Max = Math.Round(textBoxDiameter.Max, 0);
                textBoxVelocity.Min = Math.Round(textBoxVelocity.Min, 0);
                textBoxVelocity.Max = Math.Round(textBoxVelocity.Max, 0);
                textBoxLength.Min = 1;
                textBoxLength.Max = Math.Round(textBoxLength.Max, 0);
                // InitialiseEntryFields passed the middle distance minimum as
                // PipeSection.GetMinLength() in metres, so it is converted to feet here before
                // rounding.
                textBoxMiddleDistance.Min = Math.Round(Common.Units.Convert(textBoxMiddleDistance.Min, Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet), 0);
                textBoxMiddleDistance.Max = Math.Round(textBoxMiddleDistance.Max, 0);
            }

        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed first, then the base control, then the material
            // editor, which lives in the parent's control collection rather than in this
            // control's.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (m_MaterialEditorControl != null)
            {
                m_MaterialEditorControl.Dispose();
            }
        }

        #region Private Methods

        /// <summary>
        /// Both position combos share the same Transducer objects, so the caller has already
        /// stamped the chosen position on the item before this writes it into the copy by colour
        /// and position.
        /// </summary>
        private void HandleTransducerSelection(Transducer transducer)
        {
            m_PipeModelCopy.SetTransducer(transducer.colorId, transducer.position);
            RefreshTransducers();
            RefreshButtonStates();
        }

        /// <summary>
        /// Clamps each entry field with Restrict before reading it, so the values pushed into the
        /// selected section and the middle distance come from the restricted text even if the field
        /// never lost focus.
        /// </summary>
        private void ApplyRestrictions()
        {
            textBoxMiddleDistance.Restrict();
            textBoxLength.Restrict();
            textBoxDiameter.Restrict();
            textBoxVelocity.Restrict();
            if (SelectedPipeSection() != null)
            {
                if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
                {
                    // Entry is in inches, feet and feet per second; the model keeps millimetres,
                    // metres and metres per second, so each value is converted on the way in.
                    SelectedPipeSection().Diameter = Common.Units.Convert(textBoxDiameter.GetValue(), Common.Units.eUnitsType.eInch, Common.Units.eUnitsType.eMillimetres);
                    SelectedPipeSection().Length = Common.Units.Convert(textBoxLength.GetValue(), Common.Units.eUnitsType.eFeet, Common.Units.eUnitsType.eMetres);
                    SelectedPipeSection().Velocity = Common.Units.Convert(textBoxVelocity.GetValue(), Common.Units.eUnitsType.eFeet, Common.Units.eUnitsType.eMetres);
                    m_PipeModelCopy.MiddleTransducerDistanceFromLeft = Common.Units.Convert(textBoxMiddleDistance.GetValue(), Common.Units.eUnitsType.eFeet, Common.Units.eUnitsType.eMetres);
                }
                else //Not IMPERIAL
                {
                    SelectedPipeSection().Diameter = textBoxDiameter.GetValue();
                    SelectedPipeSection().Length = textBoxLength.GetValue();
                    SelectedPipeSection().Velocity = textBoxVelocity.GetValue();
                    m_PipeModelCopy.MiddleTransducerDistanceFromLeft = textBoxMiddleDistance.GetValue();
                }

            }
        }

        /// <summary>
        /// Returns Cancel without applying when the total length is too short. Otherwise it asks
        /// the user how to proceed: a Yes/No box when bSuppressCancel is true, which maps Yes to
        /// Analyse and No to Cancel, or the main form's analyse-or-clear prompt when it is false.
        /// Any non-Cancel answer copies the edit into the original; only Analyse also recorrelates.
        /// </summary>
        private AnalyseOrClearDialog.eAnalyseOrClearDialogResult ApplyChanges(bool bSuppressCancel)
        {
            AnalyseOrClearDialog.eAnalyseOrClearDialogResult res =
                AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Cancel;
            // Restrictions run first so that the time-of-flight and length checks see the clamped
            // values that will be applied.
            ApplyRestrictions();
            m_PipeModelCopy.CalculateTimeofFlightPlusMargin();
            // Exceeding the time-of-flight limit only shows a warning; the method carries on to
            // the length check and may still apply.
            if (m_PipeModelCopy.GetTimeofFlightPlusMargin() > PipeModel.GetMaxTimeOfFlightPlusMargin())
            {
                MessageBox.Show(Language.PipeEditor_The_distance_between_the_transducers_,
                    Language.Eureka_Digital, MessageBoxButtons.OK);
            }
            if (m_PipeModelCopy.GetLength() < PipeModel.GetMinLength())
            {
                // The minimum is kept in metres and converted only for the message; the "#.00"
                // format gives, for example, 12.5 as "12.50" and 0.5 as ".50".
                double minLength = PipeModel.GetMinLength();
                string units = Language.PipeEditor_m;
                if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
                {
                    minLength = Common.Units.Convert(minLength, Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet);
                    units = Language.strFeet;
                }

                MessageBox.Show(Language.PipeEditor_the_total_pipe_length_must_be_at_least
                    + " " + minLength.ToString("#.00") + " " + units,
                    Language.Eureka_Digital, MessageBoxButtons.OK);
                return res;

            }
            else

            if (bSuppressCancel)
            {
                DialogResult dlgRes = MessageBox.Show(Language.PipeEditor_You_have_unsaved_Pipe_Model_Changes,
                    Language.Eureka_Digital, MessageBoxButtons.YesNo);
                res = (dlgRes == DialogResult.Yes) ? AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Analyse : AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Cancel;
            }
            else
            {
                res = m_MainForm.PromptToAnalyseOrClear(false);
            }

            if (res != AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Cancel)
            {
                // The middle combo is visible only in external correlation mode; otherwise the
                // middle transducer is cleared to Unknown so the applied model carries no middle
                // position.
                if (!comboBoxMiddle.Visible)
                {
                    m_PipeModelCopy.MiddleTransducer = new Transducer(Transducer.ColorId.Unknown);
                }

                m_OriginalPipeModel.Apply(m_PipeModelCopy);

                    if (res == AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Analyse)
                    {
                        // Only the Analyse answer triggers a recorrelation; any other non-Cancel
                        // answer just stores the model.
                        m_MainForm.ReCorrelate_RealTime(true, false);
                    }

            }

            // Runs on both applied and cancelled answers, so the list shows the restricted values
            // even when nothing was applied.
            RefreshAll();

            return res;
        }

        private bool HasChanges()
        {
            // True while the working copy differs from the original under PipeModel.IsEqualTo;
            // this alone enables Apply and Cancel.
            return (!m_PipeModelCopy.IsEqualTo(m_OriginalPipeModel));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Takes the material editor out of the parent and drops the reference; LoadMaterialEditor
        /// has to run again before Show or ShowMaterialEditor can use it.
        /// </summary>
        public void UnloadMaterialEditor()
        {
            if (m_MaterialEditorControl != null)
            {
                this.Parent.Controls.Remove(m_MaterialEditorControl);
                m_MaterialEditorControl.Hide();
                m_MaterialEditorControl = null;
            }
        }

        /// <summary>
        /// Needs a non-null Parent, which is why it is called from the Load handler. The editor
        /// fills the same parent area and starts hidden, so only one of the two panes is visible at
        /// a time.
        /// </summary>
        private void LoadMaterialEditor()
        {
            m_MaterialEditorControl = new Host.MaterialEditor();
            m_MaterialEditorControl.SetPipeEditorControl(this);
            m_MaterialEditorControl.Parent = this.Parent;
            this.Parent.Controls.Add(m_MaterialEditorControl);
            m_MaterialEditorControl.Dock = DockStyle.Fill;
            m_MaterialEditorControl.Hide();
            // m_MainForm may still be null here; SetMainForm forwards the form to the editor later
            // if it exists by then, so either call order works.
            m_MaterialEditorControl.SetMainForm(m_MainForm);
            m_MaterialEditorControl.PipeModel = m_OriginalPipeModel;
        }

        /// <summary>
        /// Hides UserControl.Show for calls made inside this class, so RefreshAll only reveals the
        /// editor once the original model has been saved. It also hides the material editor, which
        /// must already have been created by Load.
        /// </summary>
        private new void Show()
        {
            if (m_OriginalPipeModel.Saved)
            {
                base.Show();
                m_MaterialEditorControl.Hide();
            }
        }

        /// <summary>
        /// Swaps the two panes; both sit in the same parent with the material editor docked to fill
        /// it.
        /// </summary>
        private void ShowMaterialEditor()
        {
            this.Hide();
            m_MaterialEditorControl.Show();
        }

        #endregion

        #region Validation Methods

        /// <summary>
        /// Reads the original model, which ApplyChanges has updated if the user had unsaved edits.
        /// Sections whose material or diameter differ from the first section only trigger a
        /// warning. The method fails only when no real-time correlation holds a result. Assumes at
        /// least one pipe section exists.
        /// </summary>
        bool Validate2ChannelVelocityCalculation()
        {
            IList<PipeSection> pipeSections = m_OriginalPipeModel.PipeSections;
            Material material = pipeSections[0].Material;
            double diameter = pipeSections[0].Diameter;
            bool bDifferent = false;
            foreach (PipeSection pipeSection in pipeSections)
            {
                if ((material != pipeSection.Material) || (diameter != pipeSection.Diameter))
                {
                    bDifferent = true;
                }
            }
            if (bDifferent)
            {
                MessageBox.Show(Language.Beware_there_are_pipe_sections_with_different_materials_and_or_diameters + "\n" + Language.PipeEditor_The_calculated_velocity_will_be_an_average_for_all_pipe_sections, Language.Eureka_Digital, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            RealTimeCorrelation correlation = null;
            IList<RealTimeCorrelation> correlations = m_LeakTest.GetCorrelations();
            // Every correlation is scanned and the last one with a result is kept; only its
            // presence matters here.
            foreach (RealTimeCorrelation item in correlations)
            {
                if (item.HasCorrelation())
                {
                    correlation = item;
                }

            }
            if (correlation == null)
            {
                MessageBox.Show(Language.PipeEditor_The_velocity_calculation_needs_a_correlation,
                    Language.Eureka_Digital, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Needs both an outer correlation (left to right) and at least one inner one (left to
        /// middle or middle to right); either missing shows a message naming the transducer colours
        /// and returns false. A mismatch in material or diameter shows a warning but does not fail.
        /// </summary>
        bool Validate3ChannelVelocityCalculation()
        {
            IList<PipeSection> pipeSections = m_OriginalPipeModel.PipeSections;
            Material material = pipeSections[0].Material;
            double diameter = pipeSections[0].Diameter;
            foreach (PipeSection pipeSection in pipeSections)
            {
                if ((material != pipeSection.Material) || (diameter != pipeSection.Diameter))
                {
                    MessageBox.Show(Language.Beware_there_are_pipe_sections_with_different_materials_and_or_diameters + "\n" + Language.PipeEditor_The_calculated_velocity_will_be_an_average_for_all_pipe_sections, Language.Eureka_Digital, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            RealTimeCorrelation outerCorrelation = null;
            IList<RealTimeCorrelation> innerCorrelations = new List<RealTimeCorrelation>();
            IList<RealTimeCorrelation> correlations = m_LeakTest.GetCorrelations();
            foreach (RealTimeCorrelation item in correlations)
            {
                if (item.HasCorrelation())
                {
                    // IsOuter decides from the correlation's local pipe model; every other
                    // correlation with a result is counted as inner.
                    if (m_OriginalPipeModel.IsOuter(((Correlation)item).GetLocalPipeModel()))
                    {
                        outerCorrelation = item;
                    }
                    else
                    {
                        innerCorrelations.Add(item);
                    }
                }
            }

            if (outerCorrelation == null)
            {
                // The message names the required pair as left colour, a dash, then right colour.
                string outerCorrelationString = m_OriginalPipeModel.LeftTransducer.ColorString() + "-" + m_OriginalPipeModel.RightTransducer.ColorString();
                MessageBox.Show(Language.PipeEditor_The_velocity_calculation_needs_a
                    + " " + outerCorrelationString + " " + Language.PipeEditor_outer_correlation,
                    Language.Eureka_Digital, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;

            }

            if (innerCorrelations.Count < 1)
            {
                string innerCorrelationString =
                    m_OriginalPipeModel.LeftTransducer.ColorString()
                    + "-" + m_OriginalPipeModel.MiddleTransducer.ColorString()
                    + " or " + m_OriginalPipeModel.MiddleTransducer.ColorString()
                    + "-" + m_OriginalPipeModel.RightTransducer.ColorString();

                MessageBox.Show(Language.PipeEditor_The_velocity_calculation_needs_a
                    + " " + innerCorrelationString + " " + Language.PipeEditor_inner_correlation,
                    Language.Eureka_Digital, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;

            }

            return true;

        }

        #endregion

        #region RefreshMethods
        /// <summary>
        /// Each button gets only its localised caption; the other arguments are passed as null.
        /// </summary>
        private void IntialiseButtons()
        {
            valmebexButtonAdd.Initialise(null,Language.PipeEditor_Add, null, null);
            valmebexButtonCut.Initialise(null, Language.PipeEditor_Remove, null, null);
            valmebexButtonMoveDown.Initialise(null, Language.PipeEditor_MoveDown, null, null);
            valmebexButtonMoveUp.Initialise(null, Language.PipeEditor_MoveUp, null, null);
        }

        /// <summary>
        /// Rebuilds the material list and the three transducer lists. A saved model offers clones
        /// of its enabled transducers; an unsaved one offers Red, Yellow and Blue.
        /// </summary>
        private void InitialiseMaterialsAndTransducers()
        {
            comboBoxMaterial.Items.Clear();
            // Sorts a copy so Material.Current keeps its own order; Sort relies on Material being
            // comparable.
            List<Material> materials = new List<Material>(Material.Current);
            materials.Sort();
            comboBoxMaterial.Items.AddRange(materials.ToArray());

            List<Transducer> transducers = new List<Transducer>();
            if (m_PipeModelCopy.Saved)
            {
                foreach (Transducer transducer in m_PipeModelCopy.GetEnabledTransducers())
                {
                    transducers.Add(transducer.Clone());
                }
            }
            else
            {
                transducers.Add(new Transducer(Transducer.ColorId.Red));
                transducers.Add(new Transducer(Transducer.ColorId.Yellow));
                transducers.Add(new Transducer(Transducer.ColorId.Blue));
            }
            // All three combos receive the same Transducer instances, so setting position on an
            // item in one combo changes the object the other two list as well.
            comboBoxLeft.Items.Clear();
            comboBoxLeft.Items.AddRange(transducers.ToArray());
            comboBoxMiddle.Items.Clear();
            comboBoxMiddle.Items.AddRange(transducers.ToArray());
            comboBoxRight.Items.Clear();
            comboBoxRight.Items.AddRange(transducers.ToArray());
        }

        /// <summary>
        /// The entry field Initialise calls take the maximum before the minimum. For the middle
        /// distance the maximum is the total length less one minimum section, keeping the middle
        /// transducer at least that far from the right end; for example a 120 m pipe with a 2 m
        /// minimum section allows up to 118 m.
        /// </summary>
        private void InitialiseEntryFields()
        {
            if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
            {
                textBoxVelocity.Initialise(Language.PipeEditor_Velocity,
                    Language.strFtS,
                   Math.Round(Common.Units.Convert(MaterialVelocity.GetMaxVelocity(), Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet), 2),
                   Math.Round(Common.Units.Convert(MaterialVelocity.GetMinVelocity(), Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet), 2));
                textBoxDiameter.Initialise(Language.PipeEditor_Diameter, Language.strInch, 300, 8);
                textBoxLength.Initialise(Language.PipeEditor_Length,
                    Language.strFeet,
                    Math.Round(Common.Units.Convert(PipeSection.GetMaxLength(), Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet), 0),
                    1);
                textBoxMiddleDistance.Initialise(Language.PipeEditor_middle_distance_from_left,
                    Language.strFeet,
                    Math.Round(Common.Units.Convert(m_PipeModelCopy.GetLength() - PipeSection.GetMinLength(), Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet), 0),
                    PipeSection.GetMinLength());

            }
            else
                {
            textBoxVelocity.Initialise(Language.PipeEditor_Velocity, Language.Report_m_s, MaterialVelocity.GetMaxVelocity(), MaterialVelocity.GetMinVelocity());
            textBoxDiameter.Initialise(Language.PipeEditor_Diameter, Language.Report_mm, PipeSection.GetMaxDiameter(), PipeSection.GetMinDiameter());
            textBoxLength.Initialise(Language.PipeEditor_Length, Language.PipeEditor_m, PipeSection.GetMaxLength(), PipeSection.GetMinLength());
            textBoxMiddleDistance.Initialise(Language.PipeEditor_middle_distance_from_left, Language.PipeEditor_m, m_PipeModelCopy.GetLength() - PipeSection.GetMinLength(), PipeSection.GetMinLength());
            }
        }

        /// <summary>
        /// MultiSelect is off, so at most one item is selected; returns its PipeSection tag or null
        /// when nothing is selected.
        /// </summary>
        private PipeSection SelectedPipeSection()
        {
            foreach (ListViewItem item in lvPipeSections.Items)
            {
                if (item.Selected)
                {
                    return item.Tag as PipeSection;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the position of the selected item in the list, or -1 when nothing is selected;
        /// RefreshPipeSections uses it to reselect the same row after a rebuild.
        /// </summary>
        private int SelectedListViewIndex()
        {
            int i = 0;
            foreach (ListViewItem item in lvPipeSections.Items)
            {
                if (item.Selected)
                {
                    return i;
                }
                i++;
            }
            return -1;
        }

        /// <summary>
        /// The sub-items follow the column order material, diameter, length, velocity;
        /// RefreshPipeSection later overwrites SubItems 0 to 3 by that same order.
        /// </summary>
        private ListViewItem NewListViewItem(PipeSection pipeSection)
        {
            ListViewItem item = new ListViewItem(
                pipeSection.Material.Name,
                0);
            item.Tag = pipeSection;
            item.ToolTipText = pipeSection.Material.Name;

            if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
            {

                // Imperial values are rounded to two decimals for display only; the section keeps
                // its unrounded metric value.
                item.SubItems.Add(
                        Math.Round(
                            Common.Units.Convert(pipeSection.Diameter, Common.Units.eUnitsType.eMillimetres, Common.Units.eUnitsType.eInch), 2
                        ).ToString());

                item.SubItems.Add(
                        Math.Round(
                            Common.Units.Convert(pipeSection.Length, Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet), 2
                        ).ToString());

                item.SubItems.Add(
                        Math.Round(
                            Common.Units.Convert(pipeSection.Velocity, Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet), 2
                        ).ToString());
            }
            else
            {
                item.SubItems.Add(pipeSection.Diameter.ToString());
                item.SubItems.Add(pipeSection.Length.ToString());
                item.SubItems.Add(pipeSection.Velocity.ToString());
            }
            return item;
        }

        /// <summary>
        /// Rebuilds every row from the copy, updates the total length, marks the end rows with
        /// transducer colours, restores the selection and then refreshes the field editors.
        /// m_bUserEntry stays false throughout so the selection and the Reverse checkbox changes
        /// are not taken as edits.
        /// </summary>
        private void RefreshPipeSections()
        {
            m_bUserEntry = false;

            int iSelection = SelectedListViewIndex();

            lvPipeSections.BeginUpdate();
            lvPipeSections.Items.Clear();

            foreach (PipeSection pipeSection in m_PipeModelCopy.PipeSections)
            {
                ListViewItem item = NewListViewItem(pipeSection);
                lvPipeSections.Items.Add(item);
            }
            // The total is shown with one decimal, for example 123.456 m as "123.5 m".
            if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
            {
                double total = Common.Units.Convert(m_PipeModelCopy.GetLength(), Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet);
                labelPipeLength.Text = total.ToString("F1") + " " + Language.strFeet;
            }
            else
            {
                labelPipeLength.Text = m_PipeModelCopy.GetLength().ToString("F1") + " " + Language.PipeEditor_m;
            }

            foreach (ListViewItem item in lvPipeSections.Items)
            {
                item.ImageKey = "";
            }
            if (lvPipeSections.Items.Count > 0)
            {
                // Assumes RefreshTransducers has already selected items in the left and right
                // combos. The colorId name is used as the image key, which matches the "Red",
                // "Yellow" and "Blue" keys in buttonImages. With a single section only the left
                // colour is shown.
                Transducer tr = (Transducer)comboBoxLeft.SelectedItem;
                lvPipeSections.Items[0].ImageKey = tr.colorId.ToString();
                if (lvPipeSections.Items.Count > 1)
                {
                    tr = (Transducer)comboBoxRight.SelectedItem;
                    lvPipeSections.Items[lvPipeSections.Items.Count - 1].ImageKey = tr.colorId.ToString();
                }

            }


            if (lvPipeSections.Items.Count > 0)
            {
                // After a row is removed the old index can point past the end; for example if
                // index 3 was selected and three rows remain, the first row is selected instead.
                if ((iSelection == -1) || (iSelection >= lvPipeSections.Items.Count))
                {
                    lvPipeSections.Items[0].Selected = true;
                }
                else
                {
                    lvPipeSections.Items[iSelection].Selected = true;
                }
            }

            // Set while m_bUserEntry is false so that m_cbxReverse_CheckedChanged does not reverse
            // the pipe again.
            m_cbxReverse.Checked = m_PipeModelCopy.IsReversed;

            lvPipeSections.EndUpdate();
            m_bUserEntry = true;
            RefreshButtonStates();

            RefreshPipeSection();
        }



        private void RefreshTransducers()
        {
            m_bUserEntry = false;

            // The middle transducer controls appear only in external correlation mode, which also
            // makes ApplyChanges clear the middle transducer when they are hidden.
            comboBoxMiddle.Visible = (m_PipeModelCopy.CorrelationMode == PipeModel.eCorrelationMode.eCorrelateExternal);
            textBoxMiddleDistance.Visible = (m_PipeModelCopy.CorrelationMode == PipeModel.eCorrelationMode.eCorrelateExternal);
            labelMiddleDistance.Visible = (m_PipeModelCopy.CorrelationMode == PipeModel.eCorrelationMode.eCorrelateExternal);

            // Selecting by object only finds a match when the model's transducer equals one of the
            // listed items under Transducer's equality.
            comboBoxLeft.SelectedItem = m_PipeModelCopy.LeftTransducer;
            comboBoxMiddle.SelectedItem = m_PipeModelCopy.MiddleTransducer;
            comboBoxRight.SelectedItem = m_PipeModelCopy.RightTransducer;
            if (m_PipeModelCopy.IsMiddleTransducerEnabled())
            {
                double middleDistance = m_PipeModelCopy.MiddleTransducerDistanceFromLeft;
                if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
                {
                    middleDistance = Common.Units.Convert(middleDistance, Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet);
                }
                // Shown with two decimals, for example 12.5 as "12.50", in feet when Imperial.
                textBoxMiddleDistance.Text = middleDistance.ToString("0.00");
            }
            // This also fires checkBoxHydrophones_CheckedChanged, which has no m_bUserEntry check
            // and writes the shown type back into the copy.
            checkBoxHydrophones.Checked = (m_PipeModelCopy.GetTransducerType() == Transducer.TransducerTypeEnum.Hydrophone);

            m_bUserEntry = true;
        }

        /// <summary>
        /// Pushes the selected section into the field editors and updates its row in place, so the
        /// list keeps its selection while the user types. Returns at once when nothing is selected.
        /// </summary>
        private void RefreshPipeSection()
        {

            PipeSection pipeSection = SelectedPipeSection();
            if (pipeSection == null)
            {
                return;
            }

            m_bUserEntry = false;

            ListViewItem item = (lvPipeSections.SelectedItems.Count > 0 ? lvPipeSections.SelectedItems[0] : null);

            string  diameterText;
            string  lengthText;
            string  velocityText;

            if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
            {
                double tmpDiam = Math.Round(Common.Units.Convert(pipeSection.Diameter, Common.Units.eUnitsType.eMillimetres, Common.Units.eUnitsType.eInch), 2);
                diameterText = tmpDiam.ToString();
                double tmpLength = Math.Round(Common.Units.Convert(pipeSection.Length, Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet), 2);
                lengthText = tmpLength.ToString();
                double tmpVelocity = Math.Round(Common.Units.Convert(pipeSection.Velocity, Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet), 2);
                velocityText = tmpVelocity.ToString();
            }
            else 
            {
                diameterText = pipeSection.Diameter.ToString();
                lengthText = pipeSection.Length.ToString();
                velocityText = pipeSection.Velocity.ToString();
                
            }
            // The selected item can be missing even though SelectedPipeSection found one, because
            // the two are read separately; the row is only updated when it exists.
            if (item != null)
            {
                lvPipeSections.BeginUpdate();
                item.SubItems[0].Text = pipeSection.Material.Name;
                item.SubItems[1].Text = diameterText;
                item.SubItems[2].Text = lengthText;
                item.SubItems[3].Text = velocityText;
                lvPipeSections.EndUpdate();
            }

            // The velocity box is editable only when the section uses a user-entered velocity.
            comboBoxMaterial.SelectedItem = pipeSection.Material;
            textBoxDiameter.Text = diameterText;
            textBoxLength.Text = lengthText;
            textBoxVelocity.Text = velocityText;
            comboBoxVelocityMode.SelectedItem = pipeSection.GetVelocityModeString();
            textBoxVelocity.Enabled = pipeSection.UserVelocity;

            m_bUserEntry = true;

            RefreshVelocityModeDropDown();
            RefreshButtonStates();

        }

        /// <summary>
        /// May be called from another thread; in that case it queues itself on the UI thread and
        /// returns at once, so the buttons change later.
        /// </summary>
        private void RefreshButtonStates()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new RefreshButtonStatesDelegate(RefreshButtonStates));
                return;
            }

            buttonApply.Enabled = !m_bIsCorrelating && HasChanges();
            buttonCancel.Enabled = buttonApply.Enabled;
            buttonEdit.Enabled = m_OriginalPipeModel != null;
            // Calculate Velocity also needs a leak test that has sound recorded.
            buttonCalculateVelocity.Enabled = !m_bIsCorrelating && m_LeakTest != null && m_LeakTest.HasSound();

        }

        #endregion

        #region Control Event Handlers

        /// <summary>
        /// Cut is disabled with a single row so the model always keeps at least one section, which
        /// RefreshVelocityModeDropDown and the validators read as PipeSections[0]. Move Up and Move
        /// Down are disabled on the first and last rows, which keeps their insert index in range.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            valmebexButtonCut.Enabled = lvPipeSections.Items.Count > 1;
            valmebexButtonMoveUp.Enabled = lvPipeSections.SelectedItems.Count > 0 && lvPipeSections.SelectedItems[0] != lvPipeSections.Items[0];
            valmebexButtonMoveDown.Enabled = lvPipeSections.SelectedItems.Count > 0 && lvPipeSections.SelectedItems[0] != lvPipeSections.Items[lvPipeSections.Items.Count - 1];
        }

        /// <summary>
        /// Ignores selection changes made during a refresh; a real change loads the first selected
        /// section into the editors.
        /// </summary>
        private void lvPipeSections_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lvPipeSections.SelectedItems)
            {
                PipeSection pipeSection = item.Tag as PipeSection;
                if ((pipeSection != null) && m_bUserEntry)
                {
                    RefreshPipeSection();
                    break;
                }
            }
        }

        /// <summary>
        /// Throws away any unsaved edit by cloning the original again, closes open velocity
        /// windows, rebuilds the lists and passes the change on to the material editor.
        /// </summary>
        public void OnPipeModelChanged(PipeModel pipeModel, PipeModel.ePipeChange pipeChange)
        {
            m_PipeModelCopy = m_OriginalPipeModel.Clone();
            if (m_ThreeChannelVelocity != null)
            {
                m_ThreeChannelVelocity.Dispose();
                m_ThreeChannelVelocity = null;
            }
            if (m_TwoChannelVelocity != null)
            {
                m_TwoChannelVelocity.Dispose();
                m_TwoChannelVelocity = null;
            }
            InitialiseMaterialsAndTransducers();
            RefreshAll();

            if (m_MaterialEditorControl != null)
            {
                m_MaterialEditorControl.OnPipeModelChanged(pipeModel, pipeChange);
            }
        }

        private void valmebexButtonAdd_Click(object sender, EventArgs e)
        {
            // PipeModel.M_MaxPipeSections caps the count; a new default section is appended, shown
            // and selected before RefreshAll redraws everything.
            if (m_PipeModelCopy.PipeSections.Count < PipeModel.M_MaxPipeSections)
            {
                PipeSection pipeSection = PipeSection.DefaultSection(m_PipeModelCopy);
                m_PipeModelCopy.PipeSections.Insert(m_PipeModelCopy.PipeSections.Count, pipeSection);
                ListViewItem item = NewListViewItem(pipeSection);
                lvPipeSections.Items.Add(item);
                lvPipeSections.Items[lvPipeSections.Items.Count - 1].Selected = true;
                RefreshAll();
            }
            else
            {
                MessageBox.Show(Language.PipeEditor_You_cannot_enter_more_than
                    + " " + PipeModel.M_MaxPipeSections + " "
                    + Language.PipeEditor_pipe_sections,
                    Language.Eureka_Digital, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }

        private void valmebexButtonCut_Click(object sender, EventArgs e)
        {
            // Asks first and does nothing if the user does not press OK; after removal RefreshAll
            // selects the first row when the old index falls off the end.
            if (MessageBox.Show(this, Language.PipeEditor_Are_You_Sure_You_Wish_To_Delete_This_Pipe_Section,
                Language.Eureka_Digital, MessageBoxButtons.OKCancel) != DialogResult.OK)
            {
                return;
            }
            if (lvPipeSections.SelectedItems.Count > 0)
            {
                m_PipeModelCopy.PipeSections.Remove(lvPipeSections.SelectedItems[0].Tag as PipeSection);
            }
            RefreshAll();
        }

        /// <summary>
        /// Example: with sections A, B, C and B selected, the index is 1, removing gives A, C, and
        /// inserting at 0 gives B, A, C.
        /// </summary>
        private void valmebexButtonMoveUp_Click(object sender, EventArgs e)
        {
            PipeSection pipeSection = (lvPipeSections.SelectedItems[0].Tag as PipeSection);
            int index = m_PipeModelCopy.PipeSections.LastIndexOf(pipeSection);
            m_PipeModelCopy.PipeSections.Remove(pipeSection);
            m_PipeModelCopy.PipeSections.Insert(index - 1, pipeSection);
            RefreshAll();
        }

        /// <summary>
        /// Example: with sections A, B, C and B selected, the index is 1, removing gives A, C, and
        /// inserting at 2 gives A, C, B.
        /// </summary>
        private void valmebexButtonMoveDown_Click(object sender, EventArgs e)
        {
            PipeSection pipeSection = (lvPipeSections.SelectedItems[0].Tag as PipeSection);
            int index = m_PipeModelCopy.PipeSections.LastIndexOf(pipeSection);
            m_PipeModelCopy.PipeSections.Remove(pipeSection);
            m_PipeModelCopy.PipeSections.Insert(index + 1, pipeSection);
            RefreshAll();
        }

        /// <summary>
        /// Draws each transducer as a block of its colour with no text, inset by the margin on
        /// every side; for example a 100 by 16 item becomes a 96 by 12 block starting 2 pixels in.
        /// </summary>
        private void comboBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            const int M_Margin = 2;
            ComboBox comboBox = sender as ComboBox;
            // An index of -1 is passed when there is no item to draw, such as an empty selection
            // box.
            if (e.Index < 0)
            {
                return;
            }

            e.DrawBackground();

            Transducer item = comboBox.Items[e.Index] as Transducer;

            SolidBrush brush = new SolidBrush(item.GetColor());
            Rectangle itemrect = new Rectangle(
                e.Bounds.X + M_Margin,
                e.Bounds.Y + M_Margin,
                e.Bounds.Width - 2 * M_Margin,
                e.Bounds.Height - 2 * M_Margin);

            e.Graphics.SetClip(e.Bounds);
            e.Graphics.FillRectangle(brush, itemrect);

            //Highlight selected or focused item
            e.DrawFocusRectangle();

            brush.Dispose();
        }

        /// <summary>
        /// Sizes the item from the font's own name measured in that font, so the height follows the
        /// control font.
        /// </summary>
        private void comboBox1_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            SizeF stringSize = e.Graphics.MeasureString(this.Font.Name, this.Font);
            e.ItemHeight = (int)stringSize.Height;
            e.ItemWidth = (int)stringSize.Width;
        }

        /// <summary>
        /// Stamps the middle position on the chosen item before HandleTransducerSelection writes it
        /// into the copy; skipped while a refresh sets the selection.
        /// </summary>
        private void comboBoxMiddle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                Transducer transducer = comboBoxMiddle.SelectedItem as Transducer;
                transducer.position = Transducer.Position.eMiddle;
                HandleTransducerSelection(transducer);
            }
        }

        private void comboBoxLeft_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                Transducer transducer = comboBoxLeft.SelectedItem as Transducer;
                transducer.position = Transducer.Position.eLeft;
                HandleTransducerSelection(transducer);
            }
        }

        private void comboBoxRight_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                Transducer transducer = comboBoxRight.SelectedItem as Transducer;
                transducer.position = Transducer.Position.eRight;
                HandleTransducerSelection(transducer);
            }
        }

        /// <summary>
        /// Has no m_bUserEntry check, so when RefreshPipeSection selects the section's own material
        /// the same material is written back.
        /// </summary>
        private void comboBoxMaterials_SelectedIndexChanged(object sender, EventArgs e)
        {
            PipeSection pipeSection = SelectedPipeSection();
            if (pipeSection != null)
            {
                pipeSection.Material = (Material)comboBoxMaterial.SelectedItem;
                RefreshPipeSection();
            }
            RefreshButtonStates();
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            ShowMaterialEditor();
        }

        /// <summary>
        /// Passing false lets the main form prompt choose between analysing, storing and
        /// cancelling.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            ApplyChanges(false);
        }

        /// <summary>
        /// The parent exists by Load, which LoadMaterialEditor needs.
        /// </summary>
        private void PipeEditorControl_Load(object sender, EventArgs e)
        {
            LoadMaterialEditor();
            RefreshButtonStates();
            // Under Mono the button strip is not laid out when the editor is rebuilt on a shown
            // form (a change of units), which leaves all four buttons stacked on the first.
            flowLayoutPanel2.PerformLayout();
        }

        /// <summary>
        /// Discards every unsaved edit by cloning the original again.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            m_PipeModelCopy = m_OriginalPipeModel.Clone();
            RefreshAll();
        }

        /// <summary>
        /// Unsaved edits are applied first through the Yes/No prompt; a Cancel answer stops the
        /// calculation. The leak test's model decides between the three-channel and two-channel
        /// windows, and leak location display is suppressed until OnVelocityCalcClosed or
        /// OnCorrelatingChange turns it back on.
        /// </summary>
        private void buttonCalculateVelocity_Click(object sender, EventArgs e)
        {
            if (buttonApply.Enabled)
            {
                if (ApplyChanges(true) == AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Cancel)
                {
                    return;
                }
            }
            if (m_LeakTest.PipeModel.IsThreeChannel())
            {
                if (Validate3ChannelVelocityCalculation())
                {
                    m_MainForm.SuppressLeakLocationDisplay(true);
                    // An open window is reused, so a second click neither opens another nor
                    // replaces the first.
                    if (m_ThreeChannelVelocity == null)
                    {
                        m_ThreeChannelVelocity = ThreeChannelVelocity.Show(m_MainForm, this, m_LeakTest);
                    }

                }
            }
            else
            {
                if (Validate2ChannelVelocityCalculation())
                {
                    m_MainForm.SuppressLeakLocationDisplay(true);
                    if (m_TwoChannelVelocity == null)
                    {
                        m_TwoChannelVelocity = TwoChannelVelocity.Show(m_MainForm, this, m_LeakTest);
                    }

                }
            }
        }

        /// <summary>
        /// SetPipeVelocityMode updates the section's velocity and whether it is user-entered. The
        /// text set here is the metric value; RefreshAll then rewrites the box in display units
        /// through RefreshPipeSection.
        /// </summary>
        private void comboBoxVelocityMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                m_bUserEntry = false;
                PipeSection pipeSection = SelectedPipeSection();
                string velocityMode = comboBoxVelocityMode.SelectedItem as string;
                if (pipeSection != null)
                {
                    pipeSection.SetPipeVelocityMode(velocityMode);
                    textBoxVelocity.Enabled = pipeSection.UserVelocity;
                    textBoxVelocity.Text = pipeSection.Velocity.ToString();
                }
                RefreshAll();
                m_bUserEntry = true;
            }
            RefreshButtonStates();
        }

        /// <summary>
        /// Only refreshes button states; the value itself reaches the section through TextChanged
        /// and Leave.
        /// </summary>
        private void textBoxDiameter_KeyPress(object sender, KeyPressEventArgs e)
        {
            RefreshButtonStates();
        }

        private void textBoxVelocity_KeyPress(object sender, KeyPressEventArgs e)
        {
            RefreshButtonStates();
        }

        private void textBoxLength_KeyPress(object sender, KeyPressEventArgs e)
        {
            RefreshButtonStates();
        }

        private void textBoxMiddleDistance_KeyPress(object sender, KeyPressEventArgs e)
        {
            RefreshButtonStates();
        }

        /// <summary>
        /// Restrict runs before the value is read, so leaving the field stores the clamped
        /// distance, converted from feet when Imperial.
        /// </summary>
        private void textBoxMiddleDistance_Leave(object sender, EventArgs e)
        {
            textBoxMiddleDistance.Restrict();
            if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
            {
                m_PipeModelCopy.MiddleTransducerDistanceFromLeft = Common.Units.Convert(textBoxMiddleDistance.GetValue(), Common.Units.eUnitsType.eFeet, Common.Units.eUnitsType.eMetres);
            }
            else
            {
                m_PipeModelCopy.MiddleTransducerDistanceFromLeft = textBoxMiddleDistance.GetValue();
            }
            RefreshPipeSection();
        }

        /// <summary>
        /// Live update while typing; skipped during refreshes and when the field reports
        /// DoNotHandle, and the value is stored without clamping until the field is left.
        /// </summary>
        private void textBoxMiddleDistance_TextChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry && !textBoxMiddleDistance.DoNotHandle())
            {
                if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
                {
                    m_PipeModelCopy.MiddleTransducerDistanceFromLeft = Common.Units.Convert(textBoxMiddleDistance.GetValue(), Common.Units.eUnitsType.eFeet, Common.Units.eUnitsType.eMetres);
                }
                else
                {
                    m_PipeModelCopy.MiddleTransducerDistanceFromLeft = textBoxMiddleDistance.GetValue();
                }
                RefreshPipeSection();
            }
        }

        /// <summary>
        /// Writes each typed length into the selected section in metres; clamping waits until Leave
        /// or ApplyRestrictions.
        /// </summary>
        private void textBoxLength_TextChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry && !textBoxLength.DoNotHandle() && (SelectedPipeSection() != null))
            {
                if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
                {
                    SelectedPipeSection().Length = Common.Units.Convert(textBoxLength.GetValue(), Common.Units.eUnitsType.eFeet, Common.Units.eUnitsType.eMetres);
                }
                else
                {
                    SelectedPipeSection().Length = textBoxLength.GetValue();
                }
                RefreshPipeSection();
            }
        }

        /// <summary>
        /// Unlike the other Leave handlers this one does nothing while a refresh is running.
        /// </summary>
        private void textBoxLength_Leave(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                textBoxLength.Restrict();
                if (SelectedPipeSection() != null)
                {
                    if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
                    {
                        SelectedPipeSection().Length = Common.Units.Convert(textBoxLength.GetValue(), Common.Units.eUnitsType.eFeet, Common.Units.eUnitsType.eMetres);
                    }
                    else
                    {
                        SelectedPipeSection().Length = textBoxLength.GetValue();
                    }
                    RefreshPipeSection();
                }
            }
        }

        /// <summary>
        /// Clamps the velocity, stores it in metres per second and redraws the row.
        /// </summary>
        private void textBoxVelocity_Leave(object sender, EventArgs e)
        {
            textBoxVelocity.Restrict();
            if (SelectedPipeSection() != null)
            {
                if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
                {
                    SelectedPipeSection().Velocity = Common.Units.Convert(textBoxVelocity.GetValue(), Common.Units.eUnitsType.eFeet, Common.Units.eUnitsType.eMetres);
                }
                else
                {
                    SelectedPipeSection().Velocity = textBoxVelocity.GetValue();
                }
                RefreshPipeSection();
            }
        }

        private void textBoxVelocity_TextChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry && !textBoxVelocity.DoNotHandle() && (SelectedPipeSection() != null))
            {
                if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
                {
                    SelectedPipeSection().Velocity = Common.Units.Convert(textBoxVelocity.GetValue(), Common.Units.eUnitsType.eFeet, Common.Units.eUnitsType.eMetres);
                }
                else
                {
                    SelectedPipeSection().Velocity = textBoxVelocity.GetValue();
                }
                RefreshPipeSection();
            }
        }

        /// <summary>
        /// Clamps the diameter, converts inches to millimetres when Imperial and redraws the row.
        /// </summary>
        private void textBoxDiameter_Leave(object sender, EventArgs e)
        {
            textBoxDiameter.Restrict();
            if (SelectedPipeSection() != null)
            {
                if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
                {
                    SelectedPipeSection().Diameter = Common.Units.Convert(textBoxDiameter.GetValue(), Common.Units.eUnitsType.eInch, Common.Units.eUnitsType.eMillimetres);
                }
                else
                {
                    SelectedPipeSection().Diameter = textBoxDiameter.GetValue();
                }
                RefreshPipeSection();
            }
        }

        private void textBoxDiameter_TextChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry && !textBoxDiameter.DoNotHandle() && (SelectedPipeSection() != null))
            {
                if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
                {
                    SelectedPipeSection().Diameter = Common.Units.Convert(textBoxDiameter.GetValue(), Common.Units.eUnitsType.eInch, Common.Units.eUnitsType.eMillimetres);
                }
                else
                {
                    SelectedPipeSection().Diameter = textBoxDiameter.GetValue();
                }
                RefreshPipeSection();
            }
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Binds the editor to a leak test: its own PipeModel becomes the original and a clone
        /// becomes the working copy, so nothing reaches the leak test until Apply.
        /// </summary>
        public void Initialise(LeakTest leakTest)
        {
            m_LeakTest = leakTest;
            m_OriginalPipeModel = leakTest.PipeModel;
            m_PipeModelCopy = m_OriginalPipeModel.Clone();
            InitialiseMaterialsAndTransducers();
            RefreshAll();
            if (m_MaterialEditorControl != null)
            {
                m_MaterialEditorControl.PipeModel = m_OriginalPipeModel;
            }
        }

        /// <summary>
        /// Rebuilds the material and transducer lists but keeps any unsaved edit in the copy.
        /// </summary>
        public void OnFilterSettingsChange()
        {
            InitialiseMaterialsAndTransducers();
            RefreshAll();
        }

        /// <summary>
        /// Restores the leak location display, then reads the result from whichever window is open.
        /// </summary>
        public void OnVelocityCalcClosed()
        {
            m_MainForm.SuppressLeakLocationDisplay(false);

            if (m_ThreeChannelVelocity != null)
            {
                // Three-channel results go into both the original and the copy, so they do not
                // count as an unsaved change.
                m_OriginalPipeModel.CalculatedVelocity = m_PipeModelCopy.CalculatedVelocity = m_ThreeChannelVelocity.GetVelocity();
                m_OriginalPipeModel.RefinedLeakPosition = m_PipeModelCopy.RefinedLeakPosition = m_ThreeChannelVelocity.GetPosition();
                m_OriginalPipeModel.CalculationMode = m_PipeModelCopy.CalculationMode = PipeModel.eCalculationMode.ThreeSensor;
                m_OriginalPipeModel.RefinedLeakPositionIsFromLeft = m_PipeModelCopy.RefinedLeakPositionIsFromLeft = m_ThreeChannelVelocity.GetRefinedLeakPositionIsFromLeft();
                m_ThreeChannelVelocity.Dispose();
                m_ThreeChannelVelocity = null;
            }
            else if (m_TwoChannelVelocity != null)
            {
                // Two-channel results are taken only when the window was applied with a positive
                // velocity, and only into the copy, so they reach the original through Apply.
                if (m_TwoChannelVelocity.m_bApply && (m_TwoChannelVelocity.GetVelocity() > 0))
                {
                    m_PipeModelCopy.UseCalculatedVelocity = true;
                    m_PipeModelCopy.CalculationMode = m_TwoChannelVelocity.IsBetweenTransducers() ? PipeModel.eCalculationMode.TwoSensorsBetween : PipeModel.eCalculationMode.TwoSensorsOutofBracket;
                    m_PipeModelCopy.CalculatedVelocity = m_TwoChannelVelocity.GetVelocity();
                }
                m_TwoChannelVelocity.Dispose();
                m_TwoChannelVelocity = null;
            }
            RefreshAll();
        }

        /// <summary>
        /// Forwards cursor moves to whichever velocity windows are open.
        /// </summary>
        public void OnCursorMoved()
        {
            if (m_ThreeChannelVelocity != null)
            {
                m_ThreeChannelVelocity.OnCursorMoved();
            }
            if (m_TwoChannelVelocity != null)
            {
                m_TwoChannelVelocity.OnCursorMoved();
            }
        }

        /// <summary>
        /// Starting a correlation closes any open velocity window without taking its result, and
        /// shows the leak distances again. The material editor must already exist when this is
        /// called, which Load ensures.
        /// </summary>
        public void OnCorrelatingChange(bool bCorrelating)
        {
            // The flag is stored before the button refresh so that Apply, Cancel and Calculate
            // Velocity are disabled at once while correlating.
            m_bIsCorrelating = bCorrelating;
            RefreshButtonStates();
            m_MaterialEditorControl.OnCorrelatingChange(bCorrelating);
            if (bCorrelating && m_ThreeChannelVelocity != null)
            {
                m_ThreeChannelVelocity.Close();
                m_ThreeChannelVelocity.Dispose();
                m_ThreeChannelVelocity = null;
                m_MainForm.SuppressLeakLocationDisplay(false);
            }
            if (bCorrelating && m_TwoChannelVelocity != null)
            {
                m_TwoChannelVelocity.Close();
                m_TwoChannelVelocity.Dispose();
                m_TwoChannelVelocity = null;
                m_MainForm.SuppressLeakLocationDisplay(false);
            }
        }

        /// <summary>
        /// Forwards the form to the material editor when it already exists; Load hands it over
        /// otherwise.
        /// </summary>
        public void SetMainForm(MainForm aMainForm)
        {
            if (m_MaterialEditorControl != null)
            {
                m_MaterialEditorControl.SetMainForm(aMainForm);
            }
            m_MainForm = aMainForm;
        }

        /// <summary>
        /// Writes the chosen transducer type straight into the copy, which then shows as an unsaved
        /// change.
        /// </summary>
        private void checkBoxHydrophones_CheckedChanged(object sender, EventArgs e)
        {
            m_PipeModelCopy.UseTransducerType(checkBoxHydrophones.Checked ? Transducer.TransducerTypeEnum.Hydrophone : Transducer.TransducerTypeEnum.Accelerometer);
            RefreshButtonStates();

        }

        /// <summary>
        /// Ignores the checkbox update that RefreshPipeSections makes while m_bUserEntry is false.
        /// </summary>
        private void m_cbxReverse_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bUserEntry)
            {
                ReversePipe();
            }
        }

        /// <summary>
        /// Reverses the copy only; RefreshAll then redraws the rows and sets the checkbox from
        /// IsReversed.
        /// </summary>
        public void ReversePipe()
        {
            m_PipeModelCopy.Reverse();
            RefreshAll();
        }

        /// <summary>
        /// Options come from the first section, so at least one section must exist; the selected
        /// section's current mode is then reselected with m_bUserEntry cleared so the handler does
        /// not apply it again.
        /// </summary>
        private void RefreshVelocityModeDropDown()
        {
            m_bUserEntry = false;

            comboBoxVelocityMode.Items.Clear();
            comboBoxVelocityMode.Items.AddRange(m_PipeModelCopy.PipeSections[0].GetVelocityModeStrings().ToArray());
            PipeSection pipeSection = SelectedPipeSection();
            if (pipeSection != null)
            {
                comboBoxVelocityMode.SelectedItem = pipeSection.GetVelocityModeString();
            }

            m_bUserEntry = true;
        }


        /// <summary>
        /// Order matters: the middle distance limits are set first, then RefreshTransducers selects
        /// the combo items that RefreshPipeSections reads for the row colours, then buttons, the
        /// velocity mode list and finally Show.
        /// </summary>
        private void RefreshAll()
        {
            // For example a total of 120 m with a 2 m minimum section gives a limit of 118 m;
            // Imperial limits are converted and rounded to two decimals.
            double maxMiddleDistance = m_PipeModelCopy.GetLength() -
                                            PipeSection.GetMinLength();

            double min_length = PipeSection.GetMinLength();

            if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
            {
                maxMiddleDistance = Math.Round(Common.Units.Convert(maxMiddleDistance,
                    Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet), 2);

                min_length = Math.Round(Common.Units.Convert(min_length,
                    Common.Units.eUnitsType.eMetres, Common.Units.eUnitsType.eFeet), 2);
            }

            textBoxMiddleDistance.Initialise(maxMiddleDistance, min_length);

            RefreshTransducers();
            RefreshPipeSections();
            RefreshButtonStates();
            RefreshVelocityModeDropDown();
            Show();

        }

        private void label4_Click(object sender, EventArgs e)
        {

        }
        #endregion
    }
}
