/*
 * A user control that edits the notes of a LeakTest: operator, address, three sensor fields and
 * free-text comments. Initialise loads the stored values into the boxes and keeps the leak test.
 * Each text change, context-menu opening and clipboard action then calls RefreshAll, which enables
 * Apply and Cancel only when a field differs from the stored notes and no correlation is running.
 * Apply writes a new NotesStructure to the leak test, and Cancel copies the stored values back
 * into the boxes. Initialise has to run before any user edit, since HasChanges reads m_LeakTest.
 */
using System;
using System.Windows.Forms;
using Valmebex.EurekaDigital.Entities;

namespace Valmebex.EurekaDigital.Host
{
    public partial class Notes : UserControl
    {
        public Notes()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the correlation flag. While it is true, RefreshAll keeps Apply and Cancel
        /// disabled whatever the edits. bRealtime is not read here.
        /// </summary>
        public void OnCorrelatingChange(bool bCorrelating, bool bRealtime)
        {
            m_bIsCorrelating = bCorrelating;
            RefreshAll();
        }

        /// <summary>
        /// m_LeakTest is set before any box is filled, because each Text assignment fires a
        /// TextChanged handler whose RefreshAll reads it. The final RefreshAll sets the buttons
        /// once all six fields are loaded.
        /// </summary>
        public void Initialise(LeakTest leakTest)
        {
            m_LeakTest = leakTest;
            tbOperator.Text = (string)m_LeakTest.Notes.Operator.Clone();
            tbAddress.Text = (string)m_LeakTest.Notes.Address.Clone();
            tbRedSensor.Text = (string)m_LeakTest.Notes.RedSensor.Clone();
            tbBlueSensor.Text = (string)m_LeakTest.Notes.BlueSensor.Clone();
            tbYellowSensor.Text = (string)m_LeakTest.Notes.YellowSensor.Clone();
            richTextBoxNotes.Text = (string)m_LeakTest.Notes.Comments.Clone();
            RefreshAll();
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            // A new object, so that LeakTest.HasNotesChanges sees the edit.
            NotesStructure notes = new NotesStructure();
            notes.Operator = tbOperator.Text;
            notes.Address = tbAddress.Text;
            notes.RedSensor = tbRedSensor.Text;
            notes.BlueSensor = tbBlueSensor.Text;
            notes.YellowSensor = tbYellowSensor.Text;
            notes.Comments = richTextBoxNotes.Text;
            // The stored notes now hold the same texts as the boxes, so HasChanges returns false
            // and RefreshAll disables both buttons.
            m_LeakTest.Notes = notes;
            RefreshAll();
        }

        /// <summary>
        /// Restoring every field makes HasChanges false. For example, if the operator was edited
        /// from "A" to "B", Cancel puts "A" back and both buttons grey out.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            tbOperator.Text = m_LeakTest.Notes.Operator;
            tbAddress.Text = m_LeakTest.Notes.Address;
            tbRedSensor.Text = m_LeakTest.Notes.RedSensor;
            tbBlueSensor.Text = m_LeakTest.Notes.BlueSensor;
            tbYellowSensor.Text = m_LeakTest.Notes.YellowSensor;
            richTextBoxNotes.Text = m_LeakTest.Notes.Comments;
            RefreshAll();
        }

        /// <summary>
        /// Copy leaves the text unchanged. RefreshAll runs so that Paste is enabled now that the
        /// clipboard holds text.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            richTextBoxNotes.Copy();
            RefreshAll();
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            richTextBoxNotes.Select(0, richTextBoxNotes.Text.Length);
            richTextBoxNotes.SelectAll();
        }

        private void Notes_Load(object sender, EventArgs e)
        {
            richTextBoxNotes.Focus();
        }

        /// <summary>
        /// String != compares ordinal values, so a case change or an added trailing space counts as
        /// an edit.
        /// </summary>
        private bool HasChanges()
        {
            return m_LeakTest.Notes.Operator != tbOperator.Text ||
                m_LeakTest.Notes.Address != tbAddress.Text ||
                m_LeakTest.Notes.RedSensor != tbRedSensor.Text ||
                m_LeakTest.Notes.BlueSensor != tbBlueSensor.Text ||
                m_LeakTest.Notes.YellowSensor != tbYellowSensor.Text ||
                m_LeakTest.Notes.Comments != richTextBoxNotes.Text;
        }

        /// <summary>
        /// Cancel follows Apply, so both are available together. The clipboard can change outside
        /// this control, so Paste is rechecked against six text formats on every refresh.
        /// </summary>
        private void RefreshAll()
        {
            buttonApply.Enabled = !m_bIsCorrelating && HasChanges();
            buttonCancel.Enabled = buttonApply.Enabled;
            toolStripMenuItemPaste.Enabled = Clipboard.ContainsData(DataFormats.StringFormat) ||
                                             Clipboard.ContainsData(DataFormats.Rtf) ||
                                             Clipboard.ContainsData(DataFormats.Text) ||
                                             Clipboard.ContainsData(DataFormats.UnicodeText) ||
                                             Clipboard.ContainsData(DataFormats.Serializable) ||
                                             Clipboard.ContainsData(DataFormats.OemText);
        }

        private void toolStripMenuItemPaste_Click(object sender, EventArgs e)
        {
            richTextBoxNotes.Paste();
            RefreshAll();
        }

        private void toolStripMenuItemCut_Click(object sender, EventArgs e)
        {
            richTextBoxNotes.Cut();
            RefreshAll();
        }

        private void richTextBoxNotes_TextChanged(object sender, EventArgs e)
        {
            RefreshAll();
        }

        private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            richTextBoxNotes.SelectedText = string.Empty;
        }

        /// <summary>
        /// Runs before the menu appears, so Paste reflects the clipboard at that moment.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RefreshAll();
        }

        private void tbOperator_TextChanged(object sender, EventArgs e)
        {
            RefreshAll();
        }

        private void tbAddress_TextChanged(object sender, EventArgs e)
        {
            RefreshAll();
        }

        private void tbRedSensor_TextChanged(object sender, EventArgs e)
        {
            RefreshAll();
        }

        private void tbBlueSensor_TextChanged(object sender, EventArgs e)
        {
            RefreshAll();
        }

        private void tbYellowSensor_TextChanged(object sender, EventArgs e)
        {
            RefreshAll();
        }

        /// <summary>
        /// Null until Initialise assigns it.
        /// </summary>
        private LeakTest m_LeakTest;
        private bool m_bIsCorrelating = false;
    }
}
