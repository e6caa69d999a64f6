/*
 * Opens the sound adjuster from the main menu and sets its volume, balance and mute controls. It
 * then reads the system mixer's user line back to check that the form passed each setting on.
 * Everything runs on the UI thread through OnUi, and the controls are put back before closing, so
 * the machine's sound is left unmuted, centred and at 65535.
 */
using System.Linq;
using System.Windows.Forms;
using Valmebex.EurekaDigital.Host.VolumeControl;
using Xunit;

namespace EurekaDigital.Tests
{
    [Collection( "Program" )]
    public class SoundAdjusterTests
    {
        private ProgramFixture m_Program;

        public SoundAdjusterTests( ProgramFixture program )
        {
            m_Program = program;
        }

        /// <summary>
        /// Selects the channel on a fresh UserLine before reading Volume, so one helper reports
        /// either the left or the right level.
        /// </summary>
        private static int Volume( altusoft.Support.Channel channel )
        {
            altusoft.MixerLine line = new altusoft.Mixer().UserLine;
            line.Channel = channel;
            return line.Volume;
        }

        [Fact]
        public void BalanceToTheLeftTurnsTheRightChannelDownAndMuteMutes()
        {
            m_Program.Click( "toolStripMenuItemAdjustSound" );
            Assert.True( m_Program.WaitFor( () => Application.OpenForms.OfType<SoundAdjusterForm>().Any(), 10000 ) );
            m_Program.OnUi( () => {
                SoundAdjusterForm form = Application.OpenForms.OfType<SoundAdjusterForm>().First();
                RecordedTest.Field<TrackBar>( form, "tbVolume" ).Value = 40000;
                RecordedTest.Field<TrackBar>( form, "tbBalance" ).Value = -160;
                RecordedTest.Field<CheckBox>( form, "chkMute" ).Checked = true;

                Assert.Equal( 40000, Volume( altusoft.Support.Channel.Left ) );
                // With volume 40000 and balance -160, the right channel is expected at 20000, half
                // the volume, while the left keeps the full 40000.
                Assert.Equal( 20000, Volume( altusoft.Support.Channel.Right ) );
                Assert.True( new altusoft.Mixer().UserLine.Mute );

                RecordedTest.Field<CheckBox>( form, "chkMute" ).Checked = false;
                RecordedTest.Field<TrackBar>( form, "tbBalance" ).Value = 0;
                RecordedTest.Field<TrackBar>( form, "tbVolume" ).Value = 65535;
                form.Close();
            } );
        }
    }
}
