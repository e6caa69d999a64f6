/*
 * Drives the running program's delayed-recording wizard through programming both transmitters and
 * reading their recordings back, then checks that the sound is correlated and the peak is found.
 * The tests also check a time-stamp round trip and refusal when a transmitter is absent. Wizard
 * finds the open wizard form, ClickWizard presses its private buttons by reflection, and Status
 * reads the shown page's label, so each step waits for the state the next one needs. Environment
 * variables changed for a test are put back in finally, even when an assertion fails.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Valmebex.BaseStationComms;
using Valmebex.EurekaDigital.Entities;
using Valmebex.EurekaDigital.Host.Wizards;
using Xunit;

namespace EurekaDigital.Tests
{
    /// <summary>
    /// xUnit runs the classes in one collection one at a time, so these tests never act on the
    /// shared program together.
    /// </summary>
    [Collection( "Program" )]
    public class DelayedRecordingTests
    {
        private ProgramFixture m_Program;

        public DelayedRecordingTests( ProgramFixture program )
        {
            m_Program = program;
        }

        /// <summary>
        /// Null when no wizard is open, which callers use to tell that it has closed.
        /// </summary>
        private static DelayedRecordingWizard Wizard()
        {
            return Application.OpenForms.OfType<DelayedRecordingWizard>().FirstOrDefault();
        }

        /// <summary>Clicks a button of the open wizard once it is enabled; returns at once.</summary>
        private void ClickWizard( string name )
        {
            // The button is a private field, so it is read through reflection each time rather
            // than held, because the wizard form may change between calls.
            FieldInfo field = typeof( DelayedRecordingWizard ).GetField( name, BindingFlags.Instance | BindingFlags.NonPublic );
            Assert.True( m_Program.WaitFor( () => Wizard() != null && ((Button)field.GetValue( Wizard() )).Enabled, 20000 ) );
            // OnUi returns the button at once, and its PerformClick becomes the Action that
            // BeginInvoke queues on the main form's thread, so a click that runs long or opens
            // another form does not hold up the test thread.
            m_Program.MainForm.BeginInvoke( new Action( m_Program.OnUi( () => (Button)field.GetValue( Wizard() ) ).PerformClick ) );
        }

        /// <summary>The status line of the page the wizard shows.</summary>
        private string Status()
        {
            Assert.True( m_Program.WaitFor( () => Wizard() != null, 10000 ) );
            return m_Program.OnUi( () => {
                // The wizard's first child holds the shown page as its first child, and
                // labelStatus is a private field of that page.
                Control page = Wizard().Controls[0].Controls[0];
                return ((Label)page.GetType().GetField( "labelStatus", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( page )).Text;
            } );
        }

        [Fact]
        public void ProgrammingBothTransmittersThenReadingThemBackCorrelatesTheirSound()
        {
            // The stand-in runs the programmed wait and recording at once.
            string speed = Environment.GetEnvironmentVariable( "EUREKA_BS_RECORDING_SPEED" );
            // The old value is kept in speed so finally can restore it; restoring null removes the
            // variable again.
            Environment.SetEnvironmentVariable( "EUREKA_BS_RECORDING_SPEED", "100000" );
            try
            {
                Assert.True( m_Program.WaitFor( () => m_Program.Field<ToolStripItem>( "toolStripMenuItemProgram" ).Enabled, 10000 ) );
                m_Program.Click( "toolStripMenuItemProgram" );
                ClickWizard( "buttonNext" );
                // Finish is only pressed once the second programming page is shown.
                Assert.True( m_Program.WaitFor( () => Wizard().Controls[0].Controls[0] is DRWProgrammePage2, 10000 ) );
                ClickWizard( "buttonFinish" );
                Assert.True( m_Program.WaitFor( () => Wizard() == null, 10000 ) );

                m_Program.Click( "toolStripMenuItemReadback" );
                // A recording of a normal test lasts minutes, and the first page says so.
                Assert.Equal( "minutes", Status() );
                ClickWizard( "buttonNext" );
                // Read back can take a while, so this waits up to 30 s rather than the usual 10 s.
                Assert.True( m_Program.WaitFor( () => Wizard().IsReadbackComplete(), 30000 ) );
                ClickWizard( "buttonFinish" );
                Assert.True( m_Program.WaitFor( () => Wizard() == null, 10000 ) );

                // Finishing the read back analyses the sound of both transmitters.
                LeakTest leakTest = m_Program.Field<LeakTest>( "m_LeakTest" );
                // Analysis has finished once a correlation exists and Stop is disabled again;
                // either one alone is not enough.
                Assert.True( m_Program.WaitFor( () => leakTest.HasCorrelation() && !m_Program.Field<ToolStripItem>( "toolStripMenuItemStop" ).Enabled, 60000 ) );
                Assert.True( leakTest.AudioSignals.HasSoundFor( null ) );
                m_Program.Click( "toolStripMenuItemFindPeak" );
                // Find Peak moves the cursor, which must settle at -0.0237 s give or take 0.001 s.
                Assert.True( m_Program.WaitFor( () => Math.Abs( leakTest.RedBlueCorrelation.CursorPositionSeconds + 0.0237 ) < 0.001, 5000 ) );
                m_Program.OnUi( () => leakTest.OnSaved() );

                // Programming again shows the recording the transmitters hold, in minutes too.
                Assert.True( m_Program.WaitFor( () => m_Program.Field<ToolStripItem>( "toolStripMenuItemProgram" ).Enabled, 10000 ) );
                m_Program.Click( "toolStripMenuItemProgram" );
                m_Program.NoToSavePrompt( () => Wizard() != null );
                Assert.Equal( "minutes", Status() );
            }
            finally
            {
                // Closes a wizard left open by a failure so the next test starts with none; the
                // null check covers the case where none is open.
                m_Program.OnUi( () => Wizard()?.Close() );
                Environment.SetEnvironmentVariable( "EUREKA_BS_RECORDING_SPEED", speed );
            }
        }

        [Fact]
        public void ARecordingProgrammedForTomorrowNightStartsThen()
        {
            // Tomorrow at 02:00, a time in the future that BSTimeStamp must carry back unchanged.
            DateTime start = DateTime.Today.AddDays( 1 ).AddHours( 2 );
            Assert.Equal( start, new BSTimeStamp( start ).ToDateTime() );
        }

        [Fact]
        public void ReadBackWithATransmitterAbsentIsRefused()
        {
            string transmitters = Environment.GetEnvironmentVariable( "EUREKA_BS_TRANSMITTERS" );
            // Only the listed transmitter is offered, so read back must find the other one
            // missing.
            Environment.SetEnvironmentVariable( "EUREKA_BS_TRANSMITTERS", "R" );
            try
            {
                Assert.True( m_Program.WaitFor( () => m_Program.Field<ToolStripItem>( "toolStripMenuItemReadback" ).Enabled, 10000 ) );
                m_Program.Click( "toolStripMenuItemReadback" );
                Assert.True( m_Program.WaitFor( () => Application.OpenForms.Count > 1, 10000 ) );
                // The message box is the last form opened, after the main form.
                Form message = m_Program.OnUi( () => Application.OpenForms[Application.OpenForms.Count - 1] );
                // Mono's message box keeps its text here.
                Assert.StartsWith( "blue transmitter was not found", (string)message.GetType().GetField( "msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( message ) );
                m_Program.OnUi( () => message.Close() );
                Assert.True( m_Program.WaitFor( () => Application.OpenForms.Count == 1, 5000 ) );
                // Only the main form remains, and no wizard was ever opened.
                Assert.Null( m_Program.OnUi( Wizard ) );
            }
            finally
            {
                Environment.SetEnvironmentVariable( "EUREKA_BS_TRANSMITTERS", transmitters );
            }
        }
    }
}
