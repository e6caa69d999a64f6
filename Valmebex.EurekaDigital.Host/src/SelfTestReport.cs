/*
 * Builds a read-only view of one self test. The constructor runs the test through RunSelfTest and
 * puts the returned text in a rich text box, under a title bar with a Close button. RunSelfTest
 * makes three requests in order: start the test, fetch its results, then read logger info from the
 * transducer's outstation channel. At the first missing or error reply it returns a localized
 * message instead of the report. Close hands control back to the main form through
 * OnSelfTestReportClose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Valmebex.BaseStationComms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;

namespace Valmebex.EurekaDigital.Host
{
    /// <summary>
    /// Runs the self test of the base station or of one transmitter and shows its report in place
    /// of the main window's content, like Report, until Close is pressed.
    /// </summary>
    public class SelfTestReport : UserControl
    {
        private MainForm m_MainForm;
        private RichTextBox richTextBoxReport = new RichTextBox();

        public SelfTestReport(MainForm mainForm, BaseStation baseStation, Transducer transducer)
        {
            m_MainForm = mainForm;

            Label labelTitle = new Label();
            labelTitle.Text = Language.SelfTestReport_Self_Test_Report;
            labelTitle.Font = new Font(Font.FontFamily, 12, FontStyle.Bold);
            labelTitle.Dock = DockStyle.Fill;
            labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            Button buttonClose = new Button();
            buttonClose.Text = Language.DelayedRecordingWizard_Close;
            buttonClose.Dock = DockStyle.Right;
            buttonClose.Click += new EventHandler(buttonClose_Click);
            Panel panelTop = new Panel();
            panelTop.Dock = DockStyle.Top;
            panelTop.Height = 32;
            // The fill-docked title is added before the right-docked button, so the button is laid
            // out first and the title takes the width that is left.
            panelTop.Controls.Add(labelTitle);
            panelTop.Controls.Add(buttonClose);

            richTextBoxReport.Dock = DockStyle.Fill;
            richTextBoxReport.ReadOnly = true;
            // The report text is produced here, before the control is shown, so the box holds
            // either the finished report or the first failure message.
            richTextBoxReport.Text = RunSelfTest(baseStation, transducer);
            Controls.Add(richTextBoxReport);
            // The report box is added first and the panel last, so the panel is docked at the top
            // first and the report fills the space below it.
            Controls.Add(panelTop);
        }

        /// <summary>
        /// Starting the test also reads the outstations, so the transducer's outstation and logger
        /// info are current when the results are reported.
        /// </summary>
        private static string RunSelfTest(BaseStation baseStation, Transducer transducer)
        {
            BSResponseMessage start = baseStation.StartSelfTest(transducer);
            if (start == null)
            {
                return Language.SelfTestReport_no_response;
            }
            if (start.IsError())
            {
                return Language.SelfTestReport_Self_Test_Start_Error + " " + start.GetError();
            }

            BSResponseMessage results = baseStation.GetSelfTestResults(transducer);
            if (results == null)
            {
                return Language.SelfTestReport_no_self_test_results_response;
            }
            if (results.IsError())
            {
                return Language.SelfTestReport_Self_Test_Results_Error + " " + results.GetError();
            }
            // A reply with no error can still carry no parsed results; that case gets the same
            // message as no reply at all.
            if (results.GetSelfTestResults() == null)
            {
                return Language.SelfTestReport_no_self_test_results_response;
            }

            // Logger info comes from the channel of the transducer's own outstation; without it no
            // report is produced.
            BSResponseMessage loggerInfo = baseStation.ReadLoggerInfo(baseStation.GetOutstationFor(transducer).GetChannel());
            if (loggerInfo == null || loggerInfo.GetLoggerInfoMessage() == null)
            {
                return Language.SelfTestReport_no_logger_info;
            }
            return results.GetSelfTestResults().ReportUsing(transducer, loggerInfo.GetLoggerInfoMessage());
        }

        /// <summary>
        /// The main form is left to take this control down and restore its normal content.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            m_MainForm.OnSelfTestReportClose();
        }
    }
}
