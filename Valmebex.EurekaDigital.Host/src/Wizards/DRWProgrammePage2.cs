/*
 * Programs a delayed recording on the base station and then shows a countdown, first to the
 * recording start and then to its end. The constructor hides the countdown controls, and Refresh1
 * works out the start time and sends the programme. If that succeeds, or the user accepts a
 * warning, StartCountdown starts a one-second timer. Each timer1_Tick reads m_dtStart,
 * m_SecondsTillEnd and blnRecording to move from the waiting phase into the recording phase and
 * finally hides the countdown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;
using Valmebex.EurekaDigital.Host.Properties;
using System.Globalization;

namespace Valmebex.EurekaDigital.Host.Wizards
{
    public partial class DRWProgrammePage2 : UserControl
    {
        #region public functions

        /// <summary>
        /// Constractor
        /// </summary>
        /// <param name="objBaseStation">the base station to use</param>
        /// <param name="objAttachedLoggers">the attached logger list to use</param>
        public DRWProgrammePage2(BaseStation objBaseStation, List<Outstation> objAttachedLoggers)
        {
            InitializeComponent();
            m_objBaseStation = objBaseStation;
            m_objAttachedLoggers = objAttachedLoggers;

            // The progress bar and seconds label stay hidden until Refresh1 has programmed a
            // recording.
            pbTime.Hide();
            labelSeconds.Hide();
            SetStatus("", DRWReadbackPage2.StatusBoxType.ok);
        }

        public void StartCountdown()
        {
            DateTimeFormatInfo objDTF = new DateTimeFormatInfo();
            // Both times are formatted as time of day with a culture-independent pattern and
            // parsed back, so the date part is dropped.
            TimeSpan tsNow = TimeSpan.Parse(DateTime.Now.ToString(objDTF.LongTimePattern));
            TimeSpan tsNrecordingStart = TimeSpan.Parse(m_dtStart.ToString(objDTF.LongTimePattern));
            double dSecondsToStart = tsNrecordingStart.TotalSeconds - tsNow.TotalSeconds;
            // A start earlier in the day than now is taken as the next day, e.g. now 23:59:00 and
            // start 00:01:00 give 60 - 86340 + 86400 = 120 seconds.
            if (dSecondsToStart < 0)
                dSecondsToStart += TimeSpan.FromDays(1).TotalSeconds;
            pbTime.Maximum = (int)dSecondsToStart;
            timer1.Interval = 1000;
            timer1.Start();
        }

        #endregion
        #region Private functions
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Waiting phase: the bar shows the seconds still left before the start, so it empties
            // as the start nears.
            if (m_dtStart.CompareTo(DateTime.Now) > 0)
            {
                m_dtStart.AddSeconds(-3);

                DateTimeFormatInfo objDTF = new DateTimeFormatInfo();
                TimeSpan tsNow = TimeSpan.Parse(DateTime.Now.ToString(objDTF.LongTimePattern));
                TimeSpan tsNrecordingStart = TimeSpan.Parse(m_dtStart.ToString(objDTF.LongTimePattern));
                double dSecondsToStart = tsNrecordingStart.TotalSeconds - tsNow.TotalSeconds;
                if (dSecondsToStart < 0)
                    dSecondsToStart += TimeSpan.FromDays(1).TotalSeconds;

                // The clamp keeps Value within the Maximum that StartCountdown set, since the
                // recomputed gap can come out larger.
                pbTime.Value = Math.Min((int)dSecondsToStart, pbTime.Maximum);
                labelSeconds.Text = pbTime.Value.ToString();


            }
            else if (m_dtStart.CompareTo(DateTime.Now) <= 0 && !blnRecording)
            {
                // This runs only once because blnRecording is set here, and the bar is then
                // rescaled to the recording length in seconds.
                blnRecording = true;
                pbTime.Value = 0;
                pbTime.Maximum = m_SecondsTillEnd;
                labelSeconds.BackColor = System.Drawing.Color.LightGreen;
                labelRecordingStatus.Text = Language.DRWProgrammePage2_Recording_will_finish_in;
            }
            // This also runs on the tick that switched phase, so the count starts advancing at
            // once.
            if (blnRecording == true) // recording in progress
            {
                {   // will call below when recording in progress
                    // With a 10-second duration, Value reaches 10 on the tenth recording tick and
                    // the next tick stops the timer; a zero duration stops it on the switching
                    // tick.
                    if (pbTime.Value == pbTime.Maximum)
                    {
                        timer1.Stop();
                        pbTime.Value = 0;
                        pbTime.Visible = false;
                        labelRecordingStatus.Text = Language.DRWProgramme_Recording_has_finished;
                        labelSeconds.Visible = false;
                        label2.Visible = false;
                        labelProgress.Visible = false;
                        return;
                    }
                    pbTime.Value = pbTime.Value + 1;
                    labelSeconds.Text = (pbTime.Maximum - pbTime.Value).ToString();
                }
            }

        }
        private System.DateTime m_dtStart;
        private BaseStation m_objBaseStation;
        private int m_SecondsTillEnd;
        private bool blnRecording = false;
        private List<Outstation> m_objAttachedLoggers;

        /// <summary>
        /// Sets the start to now plus the given minutes and stores the duration for the recording
        /// phase of the timer.
        /// </summary>
        public void Refresh1(int programStartTimeMinutesFromNow,int programDurationSeconds)
        {
            m_dtStart = DateTime.Now;
            m_SecondsTillEnd = programDurationSeconds;
            m_dtStart = m_dtStart.AddMinutes(programStartTimeMinutesFromNow);
            m_dtStart.AddSeconds(-3);

            // The base station takes the duration in 2-second units, truncated, so 7 seconds
            // becomes 3.
            int durationInUnitsOf2Seconds = (int) (programDurationSeconds/2d);
            RecordingProgrameResult objResult = m_objBaseStation.ProgramDelayedRecording(m_dtStart, durationInUnitsOf2Seconds);
            // An error ends here without starting the countdown, and after a warning the user's No
            // also skips it.
            if (objResult.m_Error != null)
            {
                SetStatus(objResult.m_Error, DRWReadbackPage2.StatusBoxType.error);
                return;
            }
            if (objResult.m_Warning != null)
            {
                SetStatus(objResult.m_Warning, DRWReadbackPage2.StatusBoxType.warning);
                if (MessageBox.Show(Language.DRWReadbackPage2_Do_You_Wish_To_Continue, Language.Eureka_Digital, MessageBoxButtons.YesNo) == DialogResult.No)
                    return;
            }
            
            labelSeconds.Show();
            pbTime.Show();
            StartCountdown();

            // The reminder comes only after the countdown has already started.
            if (FilterSettings.M_bNoiseFloorTest == true)
            {
                MessageBox.Show(Language.DRWProgrammingPage1_Don_t_forget_to_unplug_the_communications_lead_from_the_transmitters, Language.Eureka_Digital);
            }

        }

        /// <summary>
        /// Red is used for errors, orange for warnings and white for every other status.
        /// </summary>
        public void SetStatus(string str, DRWReadbackPage2.StatusBoxType statusBoxType)
        {
            if (statusBoxType == DRWReadbackPage2.StatusBoxType.error)
            {
                labelStatus.BackColor = System.Drawing.Color.Red;
            }
            else if (statusBoxType == DRWReadbackPage2.StatusBoxType.warning)
            {
                labelStatus.BackColor = System.Drawing.Color.Orange;
            }
            else if (statusBoxType == DRWReadbackPage2.StatusBoxType.ok)
            {
                labelStatus.BackColor = System.Drawing.Color.White;
            }
            else
            {
                labelStatus.BackColor = System.Drawing.Color.White;
            }


            labelStatus.Text = str;
        }
        #endregion

    }
}
