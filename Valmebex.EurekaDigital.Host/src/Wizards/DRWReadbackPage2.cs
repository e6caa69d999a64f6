/*
 * Shows read-back progress of a delayed recording for up to two attached loggers. The constructor
 * subscribes to each logger's delayed-recording event. Each event is passed to the control's
 * thread and routed to OnReadBackStatus, which moves the progress bar for the logger's transducer
 * and tells the wizard once every bar in use is full. Refresh1 runs the base station's read-back
 * check and starts the flash audio read. Dispose cancels that read and removes the subscriptions.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using Valmebex.Correlators.Entities;
using Valmebex.Correlators.Controls;
using Valmebex.EurekaDigital.Entities;
using System.Drawing;

namespace Valmebex.EurekaDigital.Host.Wizards
{
    public partial class DRWReadbackPage2 : UserControl
    {
        /// <summary>
        /// Refresh1 clears this first and sets it only after the check passes, or its warning is
        /// accepted, and ReadFlashAudio has been called.
        /// </summary>
        public bool m_bOkToProceed;
        DelayedRecordingWizard m_delayedRecordingWizard;
        BaseStation m_objBaseStation;
        List<Outstation> m_objAttachedLoggers;
        public DRWReadbackPage2(DelayedRecordingWizard delayedRecordingWizard, BaseStation objBaseStation, List<Outstation> objAttachedLoggers)
        {
            InitializeComponent();
            m_objBaseStation = objBaseStation;
            m_delayedRecordingWizard = delayedRecordingWizard;
            progressBarLeft.Minimum = 0;
            progressBarRight.Minimum = 0;
            SetStatus("", StatusBoxType.ok);
            m_objAttachedLoggers = objAttachedLoggers;
            foreach (Outstation objLogger in m_objAttachedLoggers)
            {
                objLogger.OnDelayedRecording += new EventHandler<OutStationEventArgs>(objLogger_OnDelayedRecording);
            }
        }

        public void SetStatus(string str, StatusBoxType statusBoxType)
        {
            // Error gives red, warning gives orange, and any other type gives white.
            labelStatus.BackColor = (statusBoxType == StatusBoxType.error) ? Color.Red : (statusBoxType == StatusBoxType.warning) ? Color.Orange : Color.White;
            labelStatus.Text = str;
        }
        public enum StatusBoxType { ok = 0, warning = 1, error = 2 };

        public void Refresh1()
        {
            m_bOkToProceed = false;
            // The first logger owns the left bar and the second owns the right; a slot with no
            // logger shows white.
            labelTranducerLeft.BackColor = m_objAttachedLoggers.Count > 0 ? m_objAttachedLoggers[0].GetColor() : Color.White;
            labelTransducerRight.BackColor = m_objAttachedLoggers.Count > 1 ? m_objAttachedLoggers[1].GetColor() : Color.White;

            RecordingProgrameResult objResult = m_objBaseStation.ReadbackCheck();
            // An error stops here and leaves m_bOkToProceed false, so no read-back is started.
            if (objResult.m_Error != null)
            {
                SetStatus(objResult.m_Error, StatusBoxType.error);

              return;
            }
            if (objResult.m_Warning != null)
            {
                SetStatus(objResult.m_Warning, StatusBoxType.warning);
                // Answering No leaves the page unable to proceed, even though the warning stays
                // visible.
                if (MessageBox.Show(Language.DRWReadbackPage2_Do_You_Wish_To_Continue, Language.Eureka_Digital, MessageBoxButtons.YesNo) == DialogResult.No)
                    return;
            }
            m_objBaseStation.ReadFlashAudio();
            m_bOkToProceed = true;
        }

        void OnReadBackStatus(Transducer transducer, OutStationEventArgs e)
        {
            // The right bar is chosen only when a second logger exists and its transducer's
            // colorId matches; every other transducer goes to the left bar, so with one logger all
            // updates go left.
            bool bRight = (m_objAttachedLoggers.Count > 1 && m_objAttachedLoggers[1].GetTransducer().colorId == transducer.colorId);

            ProgressBar objBar = bRight ? progressBarRight : progressBarLeft;
            switch (e.m_enmState)
            {
                case OutStationEventArgs.eState.DelayedRecordingPlaybackStarting:
                    // Because Maximum equals the block count, each block-read event moves the bar
                    // one step; for example, 40 blocks fill it after 40 reads.
                    objBar.Maximum = e.blockCount;
                    SetStatus(Language.DRWReadbackPage2_Read_Back_has_started, StatusBoxType.ok);
                    break;
                case OutStationEventArgs.eState.DelayedRecordingPlaybackComplete:
                    objBar.Value = objBar.Maximum;
                    // Completion is reported to the wizard only once every bar in use is full, not when
                    // the first logger finishes.
                    if (progressBarLeft.Value == progressBarLeft.Maximum && (m_objAttachedLoggers.Count < 2 || progressBarRight.Value == progressBarRight.Maximum))
                    {
                        m_delayedRecordingWizard.OnReadBackComplete();
                        SetStatus(Language.DRWReadbackPage2_Read_Back_Is_Complete, StatusBoxType.ok);
                    }
                    break;
                case OutStationEventArgs.eState.DelayedRecordingNewBlockRead:
                    // ProgressBar throws when Value is set beyond Maximum, so extra block events
                    // are ignored.
                    if (objBar.Value != objBar.Maximum)
                        objBar.Value++;
                    break;
                case OutStationEventArgs.eState.DelayedRecordingPlaybackFailed:
                    break;
            }
        }

        delegate void DelegateOnReadBackStatus(Transducer transducer, OutStationEventArgs e);
        void objLogger_OnDelayedRecording(object sender, OutStationEventArgs e)
        {
            Outstation objLogger = sender as Outstation;
            // BeginInvoke queues the update on the control's thread without blocking the logger
            // that raised the event.
            this.BeginInvoke((DelegateOnReadBackStatus)OnReadBackStatus, new object[] { objLogger.GetTransducer(), e });
        }

        protected override void Dispose(bool disposing)
        {
            // The flash audio read is cancelled before the components are released.
            m_objBaseStation.CancelFlashAudio();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);

            // Each handler is removed so the loggers stop calling into this page after disposal.
            foreach (Outstation objLogger in m_objAttachedLoggers)
            {
                objLogger.OnDelayedRecording -= new EventHandler<OutStationEventArgs>(objLogger_OnDelayedRecording);
            }
        }

    }
}
