/*
 * A wizard page where the user picks how many minutes until a delayed recording starts and how
 * long it lasts, and which shows the attached loggers it will program. The constructor sets the
 * spinner ranges and defaults for normal or noise-floor mode. The two getters read those spinners
 * back and convert the length to seconds. Refresh1 colours the transducer labels, sets the public
 * m_bOkToProceed flag and writes status text through SetStatus.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Valmebex.EurekaDigital.Entities;
using Valmebex.Correlators.Entities;

namespace Valmebex.EurekaDigital.Host.Wizards
{
    public partial class DRWProgrammePage1 : UserControl
    {
        private int m_iMinimumStartMinutes = 2;
        private int m_iDefaultStartMinutes = 5;
        private int m_iDefaultLengthMinutes = 2;
        private int m_iMinimumLengthMinutes = 1;

        public bool m_bOkToProceed = false;
        DelayedRecordingWizard m_delayedRecordingWizard;
        List<Outstation> m_objAttachedLoggers;
        bool m_bNoiseFloorTest;
       
        public DRWProgrammePage1(DelayedRecordingWizard delayedRecordingWizard, 
                                    List<Outstation> objAttachedLoggers,
                                    bool bNoiseFloorTest)
        {
            m_delayedRecordingWizard = delayedRecordingWizard;
            m_objAttachedLoggers = objAttachedLoggers;
            m_bNoiseFloorTest = bNoiseFloorTest;

            InitializeComponent();

            // Each range is set before its Value, because NumericUpDown throws when Value falls
            // outside Minimum and Maximum. The maximum here replaces the designer's 59.
            numericUpDownRecordingStartAfterMins.Minimum = m_iMinimumStartMinutes;
            numericUpDownRecordingStartAfterMins.Maximum = BaseStation.M_MaxDiffBetweenProgramAndRecordHours * 60;
            numericUpDownRecordingStartAfterMins.Value = m_bNoiseFloorTest ? 2 : m_iDefaultStartMinutes;
            
            numericUpDownRecordingLength.Minimum = m_iMinimumLengthMinutes;
            // In noise-floor mode the spinner counts seconds, not minutes. Raising Maximum to 120
            // first lets the default of 30 be accepted; the designer maximum of 5 would reject it.
            numericUpDownRecordingLength.Maximum = m_bNoiseFloorTest ? 120 : 5; //seconds or minutes
            numericUpDownRecordingLength.Value = m_bNoiseFloorTest ? 30 : m_iDefaultLengthMinutes;
            labelRecordLength.Text = m_bNoiseFloorTest ? "Seconds" : labelRecordLength.Text;

            labelStatus.Text = "";
        }

        public int GetStartTimeMinutes()
        {
            int iStartTimeMinutes = (int)numericUpDownRecordingStartAfterMins.Value;
            return iStartTimeMinutes;
        }
        
        public int GetRecordingLengthSeconds() {
            // Normal mode converts minutes to seconds, so 2 gives 120. In noise-floor mode the
            // value is already in seconds, so 30 stays 30.
            int iLength = m_bNoiseFloorTest ? (int)numericUpDownRecordingLength.Value : (int)numericUpDownRecordingLength.Value * 60;
            return iLength;
        }

        public void Refresh1()
        {
            // Resetting both labels to white keeps old colours from showing when fewer loggers are
            // attached than on the last refresh.
            labelTranducerLeft.BackColor = Color.White;
            labelTransducerRight.BackColor = Color.White;
            m_bOkToProceed = true;

            // With no loggers, proceeding is blocked and the salmon message stays. The readback
            // block below is skipped because it needs m_bOkToProceed.
            if (m_objAttachedLoggers.Count == 0) {
                m_bOkToProceed = false;
                labelStatus.BackColor = Color.Salmon;
                labelStatus.Text = Language.DRWProgrammingPage1_Cannot_continue_because_no_transmitters_were_found;
            }

            // at least one logger
            if (m_objAttachedLoggers.Count > 0) {
                // Only the first two loggers get a colour, left then right. Any further loggers
                // are not shown.
                labelTranducerLeft.BackColor = m_objAttachedLoggers[0].GetColor();
            }

            // two loggers
            if (m_objAttachedLoggers.Count > 1) {
                labelTransducerRight.BackColor = m_objAttachedLoggers[1].GetColor();
            }

            #region ReadbackStatus

            List<Outstation> objOutstationReadbackLoggers = new List<Outstation>();
            foreach (Outstation objOutstation in m_objAttachedLoggers) {
                if (objOutstation.CanBeReadBack()) {
                    objOutstationReadbackLoggers.Add(objOutstation);
                }
            }

            // The duration shown comes from the first logger that can be read back. The minutes or
            // seconds wording follows the global FilterSettings flag.
            if (m_bOkToProceed && objOutstationReadbackLoggers.Count > 0)
            {
                string strStatus = "";
                if (!FilterSettings.M_bNoiseFloorTest)
                {
                    strStatus = String.Format(Language.DRWProgrammingPage1_Status_Minutes_Plural, objOutstationReadbackLoggers[0].GetRecordedAudioDurationMinutes());
                }
                else
                {
                    strStatus = String.Format(Language.DRWProgrammingPage1_Status_Seconds_Plural, objOutstationReadbackLoggers[0].GetRecordedAudioDurationSeconds());
                }
                SetStatus(strStatus, false);
            }
            #endregion
        }

        public void SetStatus(string str, bool bError)
        {
            // Errors show red and anything else white, unlike the salmon set directly above.
            labelStatus.BackColor = bError ? Color.Red : Color.White;
            labelStatus.Text = str;
        }
    }
}
