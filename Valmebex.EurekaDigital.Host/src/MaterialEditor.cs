/*
 * Lets the user edit a working list of materials and, for each material, its velocity bands, where
 * each band pairs an upper diameter with a velocity. Initialise loads the list from
 * Material.GetMaterials and fills the list box; a material selection flows through
 * MaterialSelectionChanged into the name and abbreviation fields, the velocity list view and the
 * diameter and velocity entry fields. Values are shown in inches and ft/s under imperial settings
 * but are converted to millimetres and m/s before being written into a band. Apply hands the list
 * to Material.Apply after the main form's analyse-or-clear prompt, and Cancel reloads the list and
 * shows the pipe editor. Two flags stop selection and text handlers from acting while the code
 * itself rewrites controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Valmebex.Common;
using Valmebex.Correlators.Entities;

namespace Valmebex.EurekaDigital.Host
{
    public partial class MaterialEditor : UserControl
    {
        /// <summary>
        /// The list every edit acts on; Initialise replaces it, and Material.Apply receives it when
        /// changes are applied.
        /// </summary>
        private List<Material> m_MaterialsCopy = new List<Material>();
        /// <summary>
        /// Set through OnCorrelatingChange; while true, RefreshButtonStates disables Apply and
        /// Reset whatever else has changed.
        /// </summary>
        private bool m_bIsCorrelating = false;
        /// <summary>
        /// Used by ShowPipeEditor, so SetPipeEditorControl must be called before Cancel is used.
        /// </summary>
        private PipeEditor m_PipeEditorControl = null;
        /// <summary>
        /// May be null; RefreshButtonStates then keeps material delete disabled, but this does not
        /// stop Reset from being enabled.
        /// </summary>
        private PipeModel m_PipeModel = null;
        /// <summary>
        /// Must be set through SetMainForm before Apply or Reset is used, because both call its
        /// analyse-or-clear prompt.
        /// </summary>
        private MainForm m_MainForm = null;
        /// <summary>
        /// False while the code changes the list box selection, so
        /// listBoxMaterials_SelectedIndexChanged skips MaterialSelectionChanged; those callers run
        /// it themselves.
        /// </summary>
        private bool m_bUserChangeMaterial = true;
        /// <summary>
        /// False while the code fills the entry fields or rebuilds the list view, so the
        /// TextChanged handlers don't write those values back into the selected band.
        /// </summary>
        private bool m_bUserChange = true;

        public MaterialEditor()
        {
            // Controls must exist before the buttons and entry fields are set up, and the fields
            // need their unit ranges before Initialise puts values in them.
            InitializeComponent();

            IntialiseButtons();
            InitialiseEntryFields();

            Initialise();

            // Under imperial units the column headers and labels are replaced, so they name inches
            // and ft/s instead of the resource text.
            if (Settings.Instance.UnitsUsed == Units.eUnits.Imperial)
            {
                columnHeaderDiameter.Text = string.Format("{0} {1}", Language.strDiameterShort, Language.strInch);
                columnHeaderVelocity.Text = string.Format("{0} {1}", Language.strVelocityShort, Language.strFtS);
                columnHeaderRange.Text = string.Format("{0} {1}", Language.strRange, Language.strInch);

                label1.Text = Language.strDiameterInch;
                label2.Text = Language.strVelocityFeet;
            }
        }

        public void OnPipeModelChanged(PipeModel pipeModel, PipeModel.ePipeChange pipeChange)
        {
            // Which materials the pipe model uses and whether it is saved both feed the delete and
            // reset rules, so only the buttons need refreshing.
            RefreshButtonStates();
        }

        #region - GUI event handlers -

        private void buttonApply_Click_1(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        void listBoxMaterials_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selections made by code are skipped here; the code that makes them calls
            // MaterialSelectionChanged directly.
            if (m_bUserChangeMaterial)
            {
                MaterialSelectionChanged();
            }
            RefreshButtonStates();
        }

        /// <summary>
        /// A rename can change the sort position, so the list is re-sorted and the list box
        /// refilled before the same object is selected again by reference.
        /// </summary>
        void textBoxName_Leave(object sender, EventArgs e)
        {
            Material selectedMaterial = SelectedMaterial();
            if (selectedMaterial != null)
            {
                selectedMaterial.Name = textBoxName.Text;
                // Reassigning the list box item makes it redraw the new text.
                RefreshSelectedMaterial();

                // List.Sort with no comparer uses the default ordering of Material.
                m_MaterialsCopy.Sort();

                listBoxMaterials.Items.Clear();
                listBoxMaterials.Items.AddRange(m_MaterialsCopy.ToArray());

                listBoxMaterials.SelectedItem = selectedMaterial;
                listBoxMaterials.Refresh();

                RefreshButtonStates();
            }
        }

        /// <summary>
        /// The abbreviation does not take part in the re-sort done for a rename, so only the
        /// displayed text is refreshed.
        /// </summary>
        void textBoxAbbreviation_Leave(object sender, EventArgs e)
        {
            Material selectedMaterial = SelectedMaterial();
            if (selectedMaterial != null)
            {
                selectedMaterial.Abbreviation = textBoxAbbreviation.Text;
                RefreshSelectedMaterial();

                listBoxMaterials.Refresh();
                RefreshButtonStates();
            }
        }

        void buttonCancel_Click(object sender, EventArgs e)
        {
            CancelChanges();
        }

        void valmebexButtonMaterialAdd_Click(object sender, EventArgs e)
        {
            // Suppresses the selection handler so that MaterialSelectionChanged below runs exactly
            // once for the new material.
            m_bUserChangeMaterial = false;

            // Add a new material to the list
            Material newMaterial = Material.NewMaterial();
            m_MaterialsCopy.Add(newMaterial);
            
            // Sort the list and refresh the list box
            m_MaterialsCopy.Sort();
            listBoxMaterials.Items.Clear();
            listBoxMaterials.Items.AddRange(m_MaterialsCopy.ToArray());
            
            // Select the new material
            listBoxMaterials.SelectedItem = newMaterial;

            MaterialSelectionChanged(); // call also because sometimes this handler doesn't get called
            RefreshButtonStates();
            m_bUserChangeMaterial = true;
        }

        void valmebexButtonMaterialCut_Click(object sender, EventArgs e)
        {
            m_bUserChangeMaterial = false;

            // Removal is from both the list box and the working list, keeping the two in the same
            // order.
            Material selectedMaterial = (Material)listBoxMaterials.SelectedItem;
            if (selectedMaterial != null)
            {
                listBoxMaterials.Items.Remove(selectedMaterial);
                m_MaterialsCopy.Remove(selectedMaterial);

                // If the list is now empty nothing is selected, and MaterialSelectionChanged then
                // clears the fields and the velocity list.
                if (m_MaterialsCopy.Count > 0)
                {
                    listBoxMaterials.SelectedItem = m_MaterialsCopy[0];
                }

                MaterialSelectionChanged(); // call also because sometimes this handler doesn't get called
                listBoxMaterials.Refresh();
            }

            RefreshButtonStates();
            m_bUserChangeMaterial = true;
        }

        void valmebexButtonVelocityAdd_Click(object sender, EventArgs e)
        {
            // The new band is selected by reference after the rebuild, because Sort and
            // EnforceRules decide where it lands in the list.
            m_bUserChange = false;

            // Add a new velocity profile to the selected material
            MaterialVelocity materialVelocity = new MaterialVelocity();
            Material selectedMaterial = SelectedMaterial();
            if (selectedMaterial != null && materialVelocity != null)
            {
                selectedMaterial.MaterialVelocities.Add(materialVelocity);
                selectedMaterial.MaterialVelocities.Sort();
                selectedMaterial.MaterialVelocities.EnforceRules();
                
                RefreshVelocities();

                // Select the new velocity profile
                foreach (ListViewItem item in listViewVelocities.Items)
                {
                    // Reference equality picks out the new band's row, since the row's Tag holds
                    // the band object itself.
                    if ((MaterialVelocity)item.Tag == materialVelocity)
                    {
                        item.Selected = true;
                    }
                }
            }

            m_bUserChange = true;
            RefreshButtonStates();
        }

        void valmebexButtonVelocityDelete_Click(object sender, EventArgs e)
        {
            m_bUserChange = false;

            MaterialVelocity materialVelocity = SelectedMaterialVelocity();

            Material selectedMaterial = SelectedMaterial();
            // A material must keep at least one band, which matches the rule RefreshButtonStates
            // uses for the velocity delete button.
            if (selectedMaterial != null && selectedMaterial.MaterialVelocities.Count > 1 && materialVelocity != null)
            {
                selectedMaterial.MaterialVelocities.Remove(materialVelocity);
                selectedMaterial.MaterialVelocities.EnforceRules();

                RefreshVelocities();

                // Example: with three bands, deleting the middle one leaves two rows and row 0 is
                // selected; with two bands only one row remains, so no row is selected and the
                // entry fields are emptied.
                if (listViewVelocities.Items.Count > 1)
                {
                    listViewVelocities.Items[0].Selected = true;
                }
            }

            RefreshButtonStates();
            m_bUserChange = true;
        }

        void textBoxDiameter_TextChanged(object sender, EventArgs e)
        {
            // Writes each keystroke straight into the selected band, converting inches to
            // millimetres under imperial units; DoNotHandle can veto the write.
            if (m_bUserChange && !textBoxDiameter.DoNotHandle())
            {
                double dValue = textBoxDiameter.GetValue();
                if (Settings.Instance.UnitsUsed == Units.eUnits.Imperial)
                {
                    dValue = Units.Convert(dValue, Units.eUnitsType.Inch, Units.eUnitsType.Millimetre);
                }
                MaterialVelocity materialVelocity = SelectedMaterialVelocity();
                if (materialVelocity != null)
                {
                    materialVelocity.UpperDiameter = dValue;
                }
            }
            
            RefreshButtonStates();
        }

        void textBoxDiameter_Leave(object sender, EventArgs e)
        {
            // Validation happens on Leave: the value is restricted, checked against the other rows
            // and then stored, followed by EnforceRules and a rebuild of the list view.
            Material selectedMaterial = SelectedMaterial();
            MaterialVelocity materialVelocity = SelectedMaterialVelocity();

            if (selectedMaterial != null && materialVelocity != null)
            {
                // Restrict is called before the value is read, so the duplicate check and the
                // stored value use the value the field shows, in millimetres after conversion.
                textBoxDiameter.Restrict();

                double dValue = textBoxDiameter.GetValue();
                if (Settings.Instance.UnitsUsed == Units.eUnits.Imperial)
                {
                    dValue = Units.Convert(dValue, Units.eUnitsType.Inch, Units.eUnitsType.Millimetre);
                }

                // check it doesn't duplicate an existing diameter
                foreach (ListViewItem item in listViewVelocities.Items)
                {
                    MaterialVelocity materialVelocityLB = (MaterialVelocity)item.Tag;
                    if (materialVelocityLB != materialVelocity && materialVelocityLB.UpperDiameter == dValue)
                    {
                        MessageBox.Show(Language.MaterialEditor_Duplicate_diameters_not_allowed, Language.Eureka_Digital, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        textBoxDiameter.Focus();
                        return;
                    }
                }

                materialVelocity.UpperDiameter = dValue;
                selectedMaterial.MaterialVelocities.EnforceRules();

                RefreshVelocities();
            }

            RefreshSelectedVelocity();
            RefreshButtonStates();
        }

        void textBoxDiameter_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Refreshes the buttons after each key so they follow the text while it is typed.
            RefreshButtonStates();
        }

        void valmebexNumericEntryVelocity_KeyPress(object sender, KeyPressEventArgs e)
        {
            RefreshButtonStates();
        }

        void valmebexNumericEntryVelocity_TextChanged(object sender, EventArgs e)
        {
            // Unlike the diameter handler, the button refresh here runs only when the value is
            // taken.
            if (m_bUserChange && !valmebexNumericEntryVelocity.DoNotHandle())
            {
                double dValue = valmebexNumericEntryVelocity.GetValue();
                if (Settings.Instance.UnitsUsed == Units.eUnits.Imperial)
                {
                    dValue = Units.Convert(dValue, Units.eUnitsType.FootSecond, Units.eUnitsType.MetreSecond);
                }
                MaterialVelocity materialVelocity = SelectedMaterialVelocity();
                if (materialVelocity != null)
                {
                    // Stored in m/s; under imperial units the ft/s entry was converted above.
                    materialVelocity.Velocity = dValue;
                }
                RefreshButtonStates();
            }
        }

        void valmebexNumericEntryVelocity_Leave(object sender, EventArgs e)
        {
            Material selectedMaterial = SelectedMaterial();
            MaterialVelocity materialVelocity = SelectedMaterialVelocity();

            // Velocity gets no duplicate check and no Restrict call; the converted value is
            // stored, and then EnforceRules runs and the list view is rebuilt.
            if (selectedMaterial != null && materialVelocity != null)
            {
                double dValue = valmebexNumericEntryVelocity.GetValue();
                if (Settings.Instance.UnitsUsed == Units.eUnits.Imperial)
                {
                    dValue = Units.Convert(dValue, Units.eUnitsType.FootSecond, Units.eUnitsType.MetreSecond);
                }
                materialVelocity.Velocity = dValue;
                selectedMaterial.MaterialVelocities.EnforceRules();

                RefreshVelocities();
                RefreshSelectedVelocity();
            }

            RefreshButtonStates();
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Needs two confirmations: this Yes/No box and then the analyse-or-clear prompt, whose
            // Cancel stops the reset.
            DialogResult dialogResult = MessageBox.Show(Language.MaterialEditor_Are_you_sure_you_wish_to_reset_all_material_definitions_to_their_defaultsmaterial_definitions_to_their_defaults, Language.Eureka_Digital, MessageBoxButtons.YesNo);
            if (dialogResult == DialogResult.Yes)
            {
                AnalyseOrClearDialog.eAnalyseOrClearDialogResult eResult = m_MainForm.PromptToAnalyseOrClear(true);
                if (eResult != AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Cancel)
                {
                    // After the defaults are reset, Initialise reloads the working list from
                    // Material.GetMaterials, so any unapplied edits are dropped.
                    Material.ResetDefaults();
                    Initialise();

                    if (eResult == AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Analyse)
                    {
                        m_MainForm.ReCorrelate_RealTime(true, false);
                    }
                }
            }
        }

        #endregion

        private void listViewVelocities_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The entry fields and delete buttons follow the selected band.
            RefreshVelocityDetails();
            RefreshButtonStates();
        }

        #region - Helper methods -

        private void ShowPipeEditor()
        {
            this.Hide();
            m_PipeEditorControl.Show();
        }
                
        /// <summary>
        /// Same flow as Reset: a Cancel result changes nothing, and an Analyse result recorrelates
        /// after the list has been applied and reloaded.
        /// </summary>
        private void ApplyChanges()
        {
            AnalyseOrClearDialog.eAnalyseOrClearDialogResult eResult = m_MainForm.PromptToAnalyseOrClear(false);
            if (eResult != AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Cancel)
            {
                // Apply Changes to Material Definitions
                Material.Apply(m_MaterialsCopy);
                Initialise();

                if (eResult == AnalyseOrClearDialog.eAnalyseOrClearDialogResult.Analyse)
                {
                    m_MainForm.ReCorrelate_RealTime(true, false);
                }
            }

            RefreshButtonStates();
        }

        /// <summary>
        /// Checks the same condition as the last part of the Reset button rule.
        /// </summary>
        private bool HasChangesFromDefault()
        {
            return Material.HasChangedFromDefault(m_MaterialsCopy);
        }

        private void MaterialSelectionChanged()
        {
            // Order matters: the velocity list is rebuilt from the material that is now selected,
            // and its refresh then fills the entry fields.
            RefreshMaterialDetails();
            RefreshVelocities();
            RefreshButtonStates();
        }

        private void RefreshButtonStates()
        {
            // Apply requires no correlation in progress and a difference reported by
            // Material.HasChanged; Reset also requires no pipe model or an unsaved one.
            buttonApply.Enabled = !m_bIsCorrelating && Material.HasChanged(m_MaterialsCopy);
            buttonReset.Enabled = !m_bIsCorrelating && (m_PipeModel == null || !m_PipeModel.Saved) && Material.HasChangedFromDefault(m_MaterialsCopy);

            Material selectedMaterial = SelectedMaterial();
            MaterialVelocity selectedMaterialVelocity = SelectedMaterialVelocity();

            // A material can be deleted only when it is selected, a pipe model is set, the model's
            // materials do not include it and it is not the default material.
            bool bDeleteMaterial = selectedMaterial != null
                                && m_PipeModel != null
                                && !m_PipeModel.GetMaterials().ContainsKey(selectedMaterial)
                                && Material.GetDefaultMaterial() != selectedMaterial;
            valmebexButtonMaterialDelete.Enabled = bDeleteMaterial;
            valmebexButtonVelocityDelete.Enabled = selectedMaterial != null && selectedMaterial.MaterialVelocities.Count > 1;
        }

        private void RefreshSelectedMaterial()
        {
            Material material = SelectedMaterial();
            if (material != null)
            {
                // SelectedIndices[0] is reached only when SelectedMaterial returned an item, so
                // one index exists.
                int index = listBoxMaterials.SelectedIndices[0];
                listBoxMaterials.Items[index] = material;
            }
        }

        /// <summary>
        /// Rewrites only the selected row's three cells, without rebuilding the list view.
        /// </summary>
        private void RefreshSelectedVelocity()
        {
            if (listViewVelocities.SelectedItems.Count > 0)
            {
                ListViewItem item = listViewVelocities.SelectedItems[0];
                MaterialVelocity velocityProfile = (MaterialVelocity)item.Tag;

                item.SubItems[0].Text = velocityProfile.DiameterString();
                if (Settings.Instance.UnitsUsed == Units.eUnits.Imperial)
                {
                    // Imperial velocities are converted and shown with two decimals, while metric
                    // values use the default ToString.
                    item.SubItems[1].Text = Units.Convert(velocityProfile.Velocity, Units.eUnitsType.MetreSecond, Units.eUnitsType.FootSecond).ToString("F2");
                }
                else
                {
                    item.SubItems[1].Text = velocityProfile.Velocity.ToString();
                }
                item.SubItems[2].Text = velocityProfile.RangeString();
            }
        }

        private void RefreshVelocities()
        {
            // Stays false for the whole rebuild, because clearing and reselecting rows fires
            // handlers that would otherwise write field text into a band.
            m_bUserChange = false;

            bool bFoundSelected = false;
            // The selected band is captured by reference before Items.Clear drops the selection,
            // so the same band can be selected again after the rebuild.
            MaterialVelocity selectedVelocity = SelectedMaterialVelocity();

            listViewVelocities.BeginUpdate();
            listViewVelocities.Items.Clear();

            Material selectedMaterial = SelectedMaterial();
            if (selectedMaterial != null)
            {
                foreach (MaterialVelocity materialVelocity in selectedMaterial.MaterialVelocities)
                {
                    ListViewItem item = new ListViewItem(materialVelocity.DiameterString(), 0);
                    item.Tag = materialVelocity;
                    if (Settings.Instance.UnitsUsed == Units.eUnits.Imperial)
                    {
                        item.SubItems.Add(Units.Convert(materialVelocity.Velocity, Units.eUnitsType.MetreSecond, Units.eUnitsType.FootSecond).ToString("F2"));
                    }
                    else
                    {
                        item.SubItems.Add(materialVelocity.Velocity.ToString());
                    }
                    item.SubItems.Add(materialVelocity.RangeString());

                    listViewVelocities.Items.Add(item);

                    if (selectedVelocity == materialVelocity)
                    {
                        item.Selected = true;
                        bFoundSelected = true;
                    }
                }
            }

            // Falls back to the first row only when there are at least two rows; a material with a
            // single band ends up with nothing selected.
            if (!bFoundSelected && listViewVelocities.Items.Count > 1)
            {
                listViewVelocities.Items[0].Selected = true;
            }

            listViewVelocities.EndUpdate();

            labelMaterial.Text = selectedMaterial == null ? "" : selectedMaterial.Name;

            RefreshVelocityDetails();
            RefreshButtonStates();

            m_bUserChange = true;
        }

        private void RefreshVelocityDetails()
        {
            Material selectedMaterial = SelectedMaterial();
            MaterialVelocity materialVelocity = SelectedMaterialVelocity();
            // The diameter field is disabled when the selected band is the last one in the
            // material's list. Example: with three bands, selecting the third disables it.
            bool bLastResidualsDiameter =
                    selectedMaterial != null
                    && materialVelocity != null
                    && (selectedMaterial.MaterialVelocities[selectedMaterial.MaterialVelocities.Count - 1] == materialVelocity);
            
            // Text set below fires TextChanged, and the cleared flag stops it from being written
            // back into the band.
            m_bUserChange = false;

            if (materialVelocity != null)
            {
                double dValue = materialVelocity.Velocity;
                if (Settings.Instance.UnitsUsed == Units.eUnits.Imperial)
                {
                    dValue = Units.Convert(dValue, Units.eUnitsType.MetreSecond, Units.eUnitsType.FootSecond);
                }

                textBoxDiameter.Text = materialVelocity.DiameterString();
                // Always formatted with two decimals, in either unit system.
                valmebexNumericEntryVelocity.Text = dValue.ToString("F2");
            }
            else
            {
                textBoxDiameter.Text = "";
                // With no band selected, the diameter and velocity fields are emptied.
                valmebexNumericEntryVelocity.Text = "";
            }
            textBoxDiameter.Enabled = !bLastResidualsDiameter;
            m_bUserChange = true;
        }

        private MaterialVelocity SelectedMaterialVelocity()
        {
            // MultiSelect is off, so at most one row is selected; rows whose Tag is not a band are
            // skipped.
            foreach (ListViewItem item in listViewVelocities.SelectedItems)
            {
                MaterialVelocity materialVelocity = item.Tag as MaterialVelocity;
                if (materialVelocity != null)
                {
                    return materialVelocity;
                }
            }
            return null;
        }

        private void RefreshMaterialDetails()
        {
            // An empty selection clears both text fields.
            Material material = (Material)listBoxMaterials.SelectedItem;
            if (material != null)
            {
                textBoxAbbreviation.Text = material.Abbreviation;
                textBoxName.Text = material.Name;
            }
            else
            {
                textBoxAbbreviation.Text = "";
                textBoxName.Text = "";
            }
        }

        private Material SelectedMaterial()
        {
            // Returns null when no material is selected.
            return (Material)listBoxMaterials.SelectedItem;
        }

        private void CancelChanges()
        {
            // Edits are discarded by reloading the list before control returns to the pipe editor.
            Initialise();
            ShowPipeEditor();
        }

        private void InitialiseEntryFields()
        {
            // Initialise takes the maximum before the minimum; under imperial units the metric
            // limits are converted to inches and ft/s.
            if (Settings.Instance.UnitsUsed == Units.eUnits.Imperial)
            {
                textBoxDiameter.Initialise(
                    Language.PipeEditor_Diameter,
                    Language.strInch,
                    Units.Convert(PipeSection.GetMaxDiameter(), Units.eUnitsType.Millimetre, Units.eUnitsType.Inch),
                    Units.Convert(PipeSection.GetMinDiameter(), Units.eUnitsType.Millimetre, Units.eUnitsType.Inch));

                valmebexNumericEntryVelocity.Initialise(
                    Language.PipeEditor_Velocity,
                    Language.strFtS,
                    Units.Convert(MaterialVelocity.GetMaxVelocity(), Units.eUnitsType.MetreSecond, Units.eUnitsType.FootSecond),
                    Units.Convert(MaterialVelocity.GetMinVelocity(), Units.eUnitsType.MetreSecond, Units.eUnitsType.FootSecond));
            }
            else
            {
                textBoxDiameter.Initialise(
                    Language.PipeEditor_Diameter,
                    Language.Report_mm,
                    PipeSection.GetMaxDiameter(),
                    PipeSection.GetMinDiameter());

                valmebexNumericEntryVelocity.Initialise(
                    Language.PipeEditor_Velocity,
                    Language.Report_m_s,
                    MaterialVelocity.GetMaxVelocity(),
                    MaterialVelocity.GetMinVelocity());
            }
        }

        private void IntialiseButtons()
        {
            valmebexButtonMaterialAdd.Initialise(null, Language.PipeEditor_Add, null, null);
            valmebexButtonMaterialDelete.Initialise(null, Language.PipeEditor_Remove, null, null);
            valmebexButtonVelocityAdd.Initialise(null, Language.PipeEditor_Add, null, null);
            valmebexButtonVelocityDelete.Initialise(null, Language.PipeEditor_Remove, null, null);
        }

        private void Initialise()
        {
            // The flag is cleared before the list box is refilled and reselected, and
            // MaterialSelectionChanged is called directly once that is done.
            m_bUserChangeMaterial = false;
            m_MaterialsCopy = Material.GetMaterials();

            listBoxMaterials.Items.Clear();
            listBoxMaterials.Items.AddRange(m_MaterialsCopy.ToArray());
            // The list box shows each material's FullString property.
            listBoxMaterials.DisplayMember = "FullString";

            if (m_MaterialsCopy.Count > 0)
            {
                listBoxMaterials.SelectedItem = m_MaterialsCopy[0];
            }

            MaterialSelectionChanged();
            RefreshButtonStates();

            m_bUserChangeMaterial = true;
        }

        #endregion

        #region - Public members -

        public void OnCorrelatingChange(bool bCorrelating)
        {
            // Stores the flag; the buttons are then refreshed so Apply and Reset follow it.
            m_bIsCorrelating = bCorrelating;
            RefreshButtonStates();
        }

        /// <summary>
        /// This form needs a reference to the PipeEditor form because it calls show/hide on it
        /// </summary>
        public void SetPipeEditorControl(PipeEditor pipeEditorControl)
        {
            // Required before Cancel is used, since ShowPipeEditor shows this control.
            m_PipeEditorControl = pipeEditorControl;
        }

        public PipeModel PipeModel
        {
            // Setting the model reloads the materials through Initialise, so any unapplied edits
            // are dropped.
            set
            {
                m_PipeModel = value; 
                Initialise();
            }
        }

        public void SetMainForm(MainForm aMainForm)
        {
            // Required before Apply or Reset, which prompt and recorrelate through it.
            m_MainForm = aMainForm;
        }

        #endregion

    }
}
