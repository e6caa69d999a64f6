/*
 * A wizard page that checks whether the attached loggers can be read back. It shows the colours of
 * the first two loggers, flags any logger with nothing to read, and otherwise reports the recorded
 * duration of the first readable one. In noise-floor test mode it also shows a transducer colour
 * picker and reports the duration in seconds instead of minutes. Refresh1 sets the public
 * m_bOkToProceed flag for the surrounding wizard to read.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using Valmebex.EurekaDigital.Entities;
using Valmebex.Correlators.Entities;
using Valmebex.Correlators.Controls;
using Valmebex.BaseStationComms;

namespace Valmebex.EurekaDigital.Host.Wizards
{
    public partial class DRWReadBackPage1 : UserControl
    {
        public DRWReadBackPage1(BaseStation objBaseStation, List<Outstation> objAttachedLoggers)
        {
            InitializeComponent();
            m_objBaseStation = objBaseStation;
            m_objAttachedLoggers = objAttachedLoggers;
            labelStatus.Text = "";
            // The transducer picker is shown only when the noise-floor flag from the command line
            // is set.
            groupBoxNoiseFloorTransmitter.Visible = Correlators.Entities.FilterSettings.M_bNoiseFloorTest;

            // The designer items are replaced with boxed nullable Colors, so the selection can be
            // read back with an "as Color?" cast.
            valmebexComboBox1.Items.Clear();
            valmebexComboBox1.Items.AddRange( new object[] { (Color?)Color.Red, (Color?)Color.Blue });
            valmebexComboBox1.SelectedItem = (Color?)Color.Red;
        }

        public Transducer SelectedNoiseFloorTransducer()
        {
            Color? selectedColour = (valmebexComboBox1.SelectedItem as Color?);

            // Red maps to Red and Blue maps to Blue; any other colour maps to Unknown.
            Transducer.ColorId id =
                (selectedColour.Value == Color.Red) ? Transducer.ColorId.Red :
                (selectedColour.Value == Color.Blue) ? Transducer.ColorId.Blue :
                Transducer.ColorId.Unknown;

            return  new Transducer(id);
        }

        public void Refresh1()
        {
            // The flag starts true and is cleared by an empty logger list or by any logger that
            // cannot be read back.
            m_bOkToProceed = true;
            // Slots with no logger are shown white.
            labelTranducerLeft.BackColor = (m_objAttachedLoggers.Count > 0) ? m_objAttachedLoggers[0].GetColor() : Color.White;
            labelTransducerRight.BackColor = (m_objAttachedLoggers.Count > 1) ? m_objAttachedLoggers[1].GetColor() : Color.White;       
        
            if (m_objAttachedLoggers.Count == 0)
            {
                m_bOkToProceed = false;
                SetStatus(Language.DRWProgrammingPage1_Cannot_continue_because_no_transmitters_were_found, true);                
            }

            // Find loggers with recorded audio.
            List<Outstation> objTransmittersWithAudio = new List<Outstation>();
            foreach (Outstation objOutstation in m_objAttachedLoggers)
            {
                if (objOutstation.CanBeReadBack() == false)
                {
                    m_bOkToProceed = false;
                    // Each unreadable logger sets the same error text, so the status shows an
                    // error even when other loggers are readable.
                    SetStatus(Language.DRWReadback_transmitter_does_not_have_any_data_to_read_back, true);
                }
                else
                {
                    objTransmittersWithAudio.Add(objOutstation);
                }
            }


            // If we can proceed provide the audio record time to the user.
            if (m_bOkToProceed && objTransmittersWithAudio.Count > 0)
            {
                // The duration comes only from the first logger with audio. It is shown only when
                // no earlier check failed.
                string strTxt = "";
                if (!Correlators.Entities.FilterSettings.M_bNoiseFloorTest)
                {
                    strTxt = string.Format(Language.DRWReadbackPage1_Status_Minutes_Plural, objTransmittersWithAudio[0].GetRecordedAudioDurationMinutes());
                }
                else
                {
                    strTxt = string.Format(Language.DRWReadbackPage1_Status_Seconds_Plural, objTransmittersWithAudio[0].GetRecordedAudioDurationSeconds());
                }
                SetStatus(strTxt, false);
            }
        }


        // Sets status at bottom of form.
        public void SetStatus(string str, bool bError)
        {
            // Errors get a red background; normal messages get white.
            labelStatus.BackColor = (bError) ? Color.Red : Color.White;
            labelStatus.Text = str;
        }


        public bool m_bOkToProceed;

        private BaseStation m_objBaseStation;
        private List<Outstation> m_objAttachedLoggers;
    }
}
