/*
 * Drives the running program through a shared ProgramFixture to check the Red transmitter's self
 * test report from start to finish. It also checks on its own that SelfTestResults writes FAIL for
 * a failed check. Test classes in the Program collection share one fixture and run one at a time,
 * so each test must leave the program's forms and fields as it found them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Valmebex.BaseStationComms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    [Collection( "Program" )]
    public class SelfTestReportTests
    {
        private ProgramFixture m_Program;

        public SelfTestReportTests( ProgramFixture program )
        {
            m_Program = program;
        }

        [Fact]
        public void RedTransmitterSelfTestReportsItsResults()
        {
            Assert.True( m_Program.WaitFor( () => m_Program.BaseStation.IsConnected(), 5000 ) );

            // Self Test itself stays disabled, so its Red item is clicked directly. The user is
            // first asked to connect the transmitter by cable.
            m_Program.Click( "toolStripMenuItemRedTransmitter" );
            Assert.True( m_Program.WaitFor( () => Application.OpenForms.Count > 1, 5000 ) );
            // The newest open form is taken to be the cable prompt, and it is closed on the UI
            // thread before the test waits for the report.
            m_Program.OnUi( () => Application.OpenForms[Application.OpenForms.Count - 1].Close() );
            Assert.True( m_Program.WaitFor( () => m_Program.Field<SelfTestReport>( "m_SelfTestReport" ) != null, 10000 ) );

            SelfTestReport report = m_Program.Field<SelfTestReport>( "m_SelfTestReport" );
            Assert.Contains( "Transmitter ID = Red", m_Program.OnUi( () => report.Controls.OfType<RichTextBox>().Single().Text ) );
            // Single() fails the test unless the report holds exactly one text box and one panel,
            // and that panel holds exactly one button.
            m_Program.OnUi( () => report.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single().PerformClick() );
            Assert.True( report.IsDisposed );
            Assert.Null( m_Program.Field<SelfTestReport>( "m_SelfTestReport" ) );
        }

        [Fact]
        public void AFailedCheckIsReportedAsAFail()
        {
            // A reply of zeros: no device id and a bad status byte.
            string report = new SelfTestResults( new byte[17] ).ReportUsing( new Transducer( Transducer.ColorId.Red ), new LoggerInfoMessage( new List<byte>( new byte[64] ) ) );
            Assert.Contains( "FAIL", report );
        }
    }
}
