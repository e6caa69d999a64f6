using System.Threading;
using System.Windows.Forms;
using Valmebex.EurekaDigital.Entities;
using Xunit;

namespace EurekaDigital.Tests
{
    [Collection( "Program" )]
    public class ProgramTests
    {
        private ProgramFixture m_Program;

        public ProgramTests( ProgramFixture program )
        {
            m_Program = program;
        }

        [Fact]
        public void MainWindowConnectsToTheBaseStationAndHearsItsHeartbeat()
        {
            ManualResetEvent heartbeat = new ManualResetEvent( false );
            BaseStation.OnHeartbeatDelegate onHeartbeat = ( red, blue, type ) => heartbeat.Set();
            m_Program.BaseStation.OnHeartbeatEvent += onHeartbeat;

            Assert.True( m_Program.WaitFor( () => m_Program.Field<ToolStripStatusLabel>( "toolStripStatusBaseStation" ).ToolTipText == "Connected To BaseStation", 10000 ) );
            Assert.True( heartbeat.WaitOne( 3000 ) );
            m_Program.BaseStation.OnHeartbeatEvent -= onHeartbeat;
        }
    }
}
