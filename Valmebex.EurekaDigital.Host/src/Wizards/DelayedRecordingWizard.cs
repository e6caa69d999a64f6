/*
 * Runs one of two two-page flows in one window, replacing page one with page two when Next is
 * clicked. In programming mode page two gets the start time and recording length read from page
 * one, and Finish is enabled at once; in read-back mode page two is handed the wizard itself and
 * Finish waits for OnReadBackComplete. The noise floor transducer chosen on read-back page one is
 * captured when Next leaves that page or, if the window closes on it, in FormClosed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;

namespace Valmebex.EurekaDigital.Host.Wizards
{
    /// <summary>
    /// Shows the two pages of programming a delayed recording into the transmitters, or the two
    /// pages of reading it back, one page at a time with Next, Finish and Close buttons.
    /// </summary>
    public class DelayedRecordingWizard : Form
    {
        private Panel panelPage = new Panel();
        private FlowLayoutPanel panelButtons = new FlowLayoutPanel();
        private Button buttonNext = new Button();
        private Button buttonFinish = new Button();
        private Button buttonClose = new Button();

        private BaseStation m_BaseStation = BaseStation.GetBaseStation();
        private List<Outstation> m_Transmitters;
        private bool m_bReadback;
        private DRWProgrammePage1 m_ProgrammePage1;
        private DRWReadBackPage1 m_ReadBackPage1;
        // MainForm reads the noise floor transducer after Dispose, so it is kept here.
        private Transducer m_NoiseFloorTransducer;
        private bool m_bReadbackComplete;

        public DelayedRecordingWizard(MainForm owner, List<Outstation> transmitters, bool bReadback, bool bNoiseFloorTest)
        {
            m_Transmitters = transmitters;
            m_bReadback = bReadback;

            InitializeComponent();
            Text = bReadback ? Language.DelayedRecordingWizard_Read_Back_Wizard : Language.MainForm_ProgramTransmitters;

            if (bReadback)
            {
                m_ReadBackPage1 = new DRWReadBackPage1(m_BaseStation, transmitters);
                ShowPage(m_ReadBackPage1);
                m_ReadBackPage1.Refresh1();
                // Refresh1 runs before the proceed flag is read, and Next is enabled from this
                // single reading.
                buttonNext.Enabled = m_ReadBackPage1.m_bOkToProceed;
            }
            else
            {
                m_ProgrammePage1 = new DRWProgrammePage1(this, transmitters, bNoiseFloorTest);
                ShowPage(m_ProgrammePage1);
                m_ProgrammePage1.Refresh1();
                buttonNext.Enabled = m_ProgrammePage1.m_bOkToProceed;
            }
        }

        public Transducer SelectedNoiseFloorTransducer()
        {
            return m_NoiseFloorTransducer;
        }

        public bool IsReadbackComplete()
        {
            return m_bReadbackComplete;
        }

        public void OnReadBackComplete()
        {
            m_bReadbackComplete = true;
            // In read-back mode this is what enables Finish, once reading is complete.
            buttonFinish.Enabled = true;
        }

        private void ShowPage(UserControl page)
        {
            // Disposing the page shown before also takes it out of the panel.
            while (panelPage.Controls.Count > 0)
            {
                panelPage.Controls[0].Dispose();
            }
            // At least 400 wide; the height is the page plus the 36-pixel button strip.
            ClientSize = new Size(Math.Max(page.Width, 400), page.Height + panelButtons.Height);
            page.Dock = DockStyle.Fill;
            panelPage.Controls.Add(page);
        }

        /// <summary>
        /// The second page does the work: programming starts the countdown, read back starts
        /// reading the flash audio. After that only Finish and Close remain.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            // Next is never enabled again, so each wizard steps forward once.
            buttonNext.Enabled = false;
            if (m_bReadback)
            {
                // Taken before ShowPage disposes page one; clearing the field stops FormClosed
                // from reading the disposed page.
                m_NoiseFloorTransducer = m_ReadBackPage1.SelectedNoiseFloorTransducer();
                m_ReadBackPage1 = null;
                DRWReadbackPage2 page2 = new DRWReadbackPage2(this, m_BaseStation, m_Transmitters);
                ShowPage(page2);
                page2.Refresh1();
            }
            else
            {
                // Both values are read before ShowPage disposes page one.
                int startTimeMinutes = m_ProgrammePage1.GetStartTimeMinutes();
                int recordingLengthSeconds = m_ProgrammePage1.GetRecordingLengthSeconds();
                m_ProgrammePage1 = null;
                DRWProgrammePage2 page2 = new DRWProgrammePage2(m_BaseStation, m_Transmitters);
                ShowPage(page2);
                page2.Refresh1(startTimeMinutes, recordingLengthSeconds);
                buttonFinish.Enabled = true;
            }
        }

        private void DelayedRecordingWizard_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_ReadBackPage1 != null)
            {
                m_NoiseFloorTransducer = m_ReadBackPage1.SelectedNoiseFloorTransducer();
            }
        }

        /// <summary>
        /// The DialogResult values make Close give Cancel and Finish give OK when the wizard is
        /// shown modally; the right-to-left flow puts Close rightmost, then Finish, then Next, and
        /// Escape acts as Close.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;

            buttonClose.Text = Language.DelayedRecordingWizard_Close;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonFinish.Text = Language.DelayedRecordingWizard_Finish;
            buttonFinish.DialogResult = DialogResult.OK;
            buttonFinish.Enabled = false;
            buttonNext.Text = Language.DelayedRecordingWizard_Next;
            buttonNext.Click += new EventHandler(buttonNext_Click);

            panelButtons.FlowDirection = FlowDirection.RightToLeft;
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = 36;
            panelButtons.Controls.AddRange(new Control[] { buttonClose, buttonFinish, buttonNext });
            panelPage.Dock = DockStyle.Fill;
            Controls.Add(panelPage);
            Controls.Add(panelButtons);
            CancelButton = buttonClose;
            FormClosed += new FormClosedEventHandler(DelayedRecordingWizard_FormClosed);
            ResumeLayout(false);
        }
    }
}
