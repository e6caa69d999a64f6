using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;
using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    public class SelfTestReportTests
    {
        [Fact]
        public void RedTransmitterSelfTestReportsItsResults()
        {
            // As MainForm does: the one base station, started, and used once it is connected.
            BaseStation baseStation = BaseStation.GetBaseStation();
            baseStation.Start();
            for ( int i = 0; i < 100 && !baseStation.IsConnected(); i++ )
            {
                Thread.Sleep( 100 );
            }

            SelfTestReport report = new SelfTestReport( null, baseStation, new Transducer( Transducer.ColorId.Red ) );

            Assert.Contains( "Transmitter ID = Red", report.Controls.OfType<RichTextBox>().Single().Text );
        }
    }
}
