using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    [Collection( "Program" )]
    public class ReanalyseTests
    {
        private ProgramFixture m_Program;

        public ReanalyseTests( ProgramFixture program )
        {
            m_Program = program;
        }

        [Fact]
        public void ReanalysingASavedTestGivesThePeakOfTheRealtimeRun()
        {
            RecordedTest test = new RecordedTest( m_Program );

            float peak = test.Analyse( () => m_Program.Click( "toolStripMenuItemReanalyse" ) );

            Assert.Equal( RecordedTest.RealtimePeak, peak );
            // The stand-in's blue transmitter hears the noise 100 samples (23.7 ms) after red.
            Assert.InRange( peak, -0.0240, -0.0233 );
            // The result stays on show while the base station's heartbeats come in.
            System.Threading.Thread.Sleep( 2000 );
            Assert.NotNull( m_Program.OnUi( () => RecordedTest.Field<Valmebex.Correlators.Controls.LineGraphControl>( CorrelationView.ActiveInstance, "m_CorrelationGraph" ).DataSeries1 ) );
        }
    }
}
