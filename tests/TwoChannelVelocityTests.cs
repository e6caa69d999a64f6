/*
 * Checks the two-channel velocity in two ways. One test runs the pipe editor's Calculate Velocity
 * dialog in the live program and reads back what Apply stored. The other calls CalculateVelocity
 * directly for a source between the sensors.
 */
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;
using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    [Collection( "Program" )]
    public class TwoChannelVelocityTests
    {
        private ProgramFixture m_Program;

        public TwoChannelVelocityTests( ProgramFixture program )
        {
            m_Program = program;
        }

        [Fact]
        public void SourceOutsideThePairGivesTheSpacingOverTheDelay()
        {
            RecordedTest test = new RecordedTest( m_Program );
            PipeEditor editor = test.ShowPage<PipeEditor>( "tabPagePipe", "pipeEditor" );

            test.Click( editor, "buttonCalculateVelocity" );
            test.Answer<TwoChannelVelocity>( form => {
                // The user puts the cursor on the peak of a source beyond the 500 m pair.
                RealTimeCorrelation.ActiveInstance.CursorPositionSeconds = 0.4f;
                // After the cursor position is set, OnCursorMoved is called, as after a user's
                // move, before Apply is pressed.
                m_Program.MainForm.OnCursorMoved();
                RecordedTest.Field<System.Windows.Forms.Button>( form, "buttonApply" ).PerformClick();
            } );

            PipeModel pipe = m_Program.OnUi( () => RecordedTest.Field<PipeModel>( editor, "m_PipeModelCopy" ) );
            // With the 500 m pair and a 0.4 s delay, 500 / 0.4 gives 1250, checked to one decimal
            // place.
            Assert.Equal( 1250, pipe.CalculatedVelocity, 1 );
            Assert.True( pipe.UseCalculatedVelocity );
            Assert.Equal( PipeModel.eCalculationMode.TwoSensorsOutofBracket, pipe.CalculationMode );
            test.Click( editor, "buttonCancel" );
        }

        // Between the pair, 20 m from the left of 100 m: |2 * 20 - 100| / 0.05 s.
        [Fact]
        public void SourceBetweenThePairGivesThePathDifferenceOverTheDelay()
        {
            // Here |40 - 100| is 60, and 60 / 0.05 is 1200. The delay is passed as -0.05, yet the
            // expected velocity is positive.
            Assert.Equal( 1200.0, TwoChannelVelocity.CalculateVelocity( 100.0, -0.05, true, 20.0 ), 6 );
        }
    }
}
