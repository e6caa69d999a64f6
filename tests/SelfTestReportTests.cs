using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;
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

            SelfTestReport report = new SelfTestReport( m_Program.MainForm, m_Program.BaseStation, new Transducer( Transducer.ColorId.Red ) );

            Assert.Contains( "Transmitter ID = Red", report.Controls.OfType<RichTextBox>().Single().Text );
        }
    }
}
