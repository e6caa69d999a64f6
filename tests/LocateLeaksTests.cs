using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Valmebex.Correlators.Controls;
using Valmebex.EurekaDigital.Entities;
using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    // The stand-in's default delays (yellow 50, red 0, blue 100 samples) put the leak nearer red:
    // blue hears it 100 samples later. Each test starts and ends on a fresh two-channel test.
    [Collection( "Program" )]
    public class LocateLeaksTests
    {
        private ProgramFixture m_Program;

        public LocateLeaksTests( ProgramFixture program )
        {
            m_Program = program;
        }

        private void StartRealtime( string mode )
        {
            NewTest( mode );
            m_Program.Click( "toolStripMenuItemStart" );
            Assert.True( m_Program.WaitFor( () => m_Program.BaseStation.IsRealtime() && CorrelationView.ActiveInstance.HasCorrelation(), 20000 ) );
            Thread.Sleep( 2000 );
        }

        // Choosing a mode opens a new test; the recorded one is not kept.
        private void NewTest( string mode )
        {
            LeakTest before = m_Program.Field<LeakTest>( "m_LeakTest" );
            m_Program.Click( mode );
            m_Program.NoToSavePrompt( () => m_Program.Field<LeakTest>( "m_LeakTest" ) != before );
        }

        private bool Correlating()
        {
            return m_Program.Field<ToolStripItem>( "toolStripMenuItemStop" ).Enabled;
        }

        // The peak the cursor sits on, in samples, as Find peak leaves it.
        private double PeakSamples()
        {
            return m_Program.OnUi( () => RealTimeCorrelation.ActiveInstance.CursorPositionSeconds ) * 4224;
        }

        private T ViewField<T>( string name )
        {
            return (T)typeof( CorrelationView ).GetField( name, BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( CorrelationView.ActiveInstance );
        }

        // A message box the program shows, closed as the user does.
        private void CloseMessage()
        {
            Func<Form> message = () => Application.OpenForms.Cast<Form>().FirstOrDefault( f => f != m_Program.MainForm && f.Modal );
            Assert.True( m_Program.WaitFor( () => message() != null, 15000 ) );
            m_Program.OnUi( () => message().Close() );
        }

        [Fact]
        public void StartThenStopShowsThePeakAndTheLeakWhereTheStandInPutIt()
        {
            StartRealtime( "toolStripMenuItemLocateLeaksTwoChannel" );
            m_Program.Click( "toolStripMenuItemStop" );
            Assert.True( m_Program.WaitFor( () => !m_Program.BaseStation.IsRealtime() && !Correlating(), 10000 ) );

            // One graph point is 0.23 ms (about 1 sample, 0.15 m) on the 500 m pipe at 1280 m/s.
            Assert.InRange( PeakSamples(), -101, -99 );
            Assert.InRange( m_Program.OnUi( () => ViewField<PipeControl>( "m_PipeControl" ).CursorPosition ), 234.6f, 235.1f );
            // The graph keeps showing it (heartbeats once cleared it).
            Thread.Sleep( 1500 );
            Assert.NotNull( m_Program.OnUi( () => ViewField<LineGraphControl>( "m_CorrelationGraph" ).DataSeries1 ) );
            // The Sound tab drew each sensor's waveform.
            AudioSignalsForm sound = m_Program.Field<AudioSignalsForm>( "audioSignalsForm1" );
            foreach (string graph in new[] { "m_objRedChannelGraph", "m_objBlueChannelGraph", "m_objYellowChannelGraph" })
                Assert.NotNull( ( (LineGraphControl)typeof( AudioSignalsForm ).GetField( graph, BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( sound ) ).DataSeries1 );
            // Choosing a mode asks first whether to keep the recording, and keeps it when Save As is
            // cancelled.
            LeakTest recorded = m_Program.Field<LeakTest>( "m_LeakTest" );
            m_Program.Click( "toolStripMenuItemLocateLeaksTwoChannel" );
            m_Program.Press( "Yes" );
            Assert.True( m_Program.WaitFor( () => Application.OpenForms["LeakTestBrowser"] != null, 10000 ) );
            m_Program.OnUi( () => Application.OpenForms["LeakTestBrowser"].Close() );
            Thread.Sleep( 1000 );
            Assert.Same( recorded, m_Program.Field<LeakTest>( "m_LeakTest" ) );
            NewTest( "toolStripMenuItemLocateLeaksTwoChannel" );
        }

        [Fact]
        public void ThreeChannelRunFillsEachPairsCorrelation()
        {
            StartRealtime( "toolStripMenuItemLocateLeaksThreeChannel" );
            m_Program.Click( "toolStripMenuItemStop" );
            Assert.True( m_Program.WaitFor( () => !Correlating(), 10000 ) );

            // Tabs Red-Blue, Red-Yellow, Yellow-Blue: the later ones correlate when chosen.
            TabControl tabs = m_Program.Field<TabControl>( "tabControlCorrelation" );
            double[] expected = { -100, -50, -50 };
            for (int i = 0; i < 3; i++)
            {
                m_Program.OnUi( () => tabs.SelectedIndex = i );
                Assert.True( m_Program.WaitFor( () => CorrelationView.ActiveInstance.HasCorrelation() && !Correlating(), 20000 ) );
                m_Program.Click( "toolStripMenuItemFindPeak" );
                Assert.True( m_Program.WaitFor( () => Math.Abs( PeakSamples() - expected[i] ) <= 1, 5000 ) );
            }
            NewTest( "toolStripMenuItemLocateLeaksTwoChannel" );
        }

        [Fact]
        public void RecordingStopsAtItsTimeLimitAndShowsThePeak()
        {
            StartRealtime( "toolStripMenuItemLocateLeaksTwoChannel" );
            // The 5-minute limit, shortened.
            m_Program.OnUi( () => m_Program.Field<System.Windows.Forms.Timer>( "m_Timer" ).Interval = 1000 );
            CloseMessage();

            Assert.False( m_Program.BaseStation.IsRealtime() );
            Assert.InRange( PeakSamples(), -101, -99 );
            NewTest( "toolStripMenuItemLocateLeaksTwoChannel" );
        }

        [Fact]
        public void RealtimeOutlivesAShortDisconnectionButStopsAfterFiveSeconds()
        {
            StartRealtime( "toolStripMenuItemLocateLeaksTwoChannel" );
            try
            {
                Environment.SetEnvironmentVariable( "EUREKA_BS_USB", "0" );
                Assert.True( m_Program.WaitFor( () => !m_Program.BaseStation.IsConnected(), 5000 ) );
                Thread.Sleep( 3000 );
                Assert.True( Correlating() );
                CloseMessage();
                Assert.False( m_Program.BaseStation.IsRealtime() );
            }
            finally
            {
                Environment.SetEnvironmentVariable( "EUREKA_BS_USB", null );
                Assert.True( m_Program.WaitFor( () => m_Program.BaseStation.IsConnected(), 5000 ) );
                NewTest( "toolStripMenuItemLocateLeaksTwoChannel" );
            }
        }
    }
}
