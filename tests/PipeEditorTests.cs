/*
 * Exercises the pipe editor page: adding beyond M_MaxPipeSections, the length limit shown in
 * imperial units, and reopening the velocity calculator after a reanalysis. Each test leaves the
 * shared state as it found it, either by cancelling the edit or by switching the units back to
 * metric.
 */
using Valmebex.Common;
using Valmebex.Correlators.Controls;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    [Collection( "Program" )]
    public class PipeEditorTests
    {
        private ProgramFixture m_Program;

        public PipeEditorTests( ProgramFixture program )
        {
            m_Program = program;
        }

        [Fact]
        public void AddWithSixSectionsRefusesTheSeventh()
        {
            RecordedTest test = new RecordedTest( m_Program );
            PipeEditor editor = test.ShowPage<PipeEditor>( "tabPagePipe", "pipeEditor" );
            // Add is clicked on the UI thread until the editor's copy of the model holds the
            // maximum; PerformClick runs synchronously there, so the count is current on each
            // check.
            PipeModel pipe = m_Program.OnUi( () => {
                PipeModel copy = RecordedTest.Field<PipeModel>( editor, "m_PipeModelCopy" );
                while ( copy.PipeSections.Count < PipeModel.M_MaxPipeSections )
                    RecordedTest.Field<System.Windows.Forms.Button>( editor, "valmebexButtonAdd" ).PerformClick();
                return copy;
            } );

            // This click is posted because the refusal is a modal message box, which Press then
            // answers.
            test.Click( editor, "valmebexButtonAdd" );
            test.Press( "OK" );

            Assert.Equal( PipeModel.M_MaxPipeSections, m_Program.OnUi( () => pipe.PipeSections.Count ) );
            test.Click( editor, "buttonCancel" );
        }

        [Fact]
        public void ImperialLimitsAreTheMetricOnesInFeet()
        {
            double max = m_Program.OnUi( () => {
                // The units are switched before the editor is built, so its length box takes the
                // imperial limit; finally puts metric back even if the reflection fails.
                Settings.Instance.UnitsUsed = Units.eUnits.Imperial;
                try
                {
                    object length = RecordedTest.Field<object>( new PipeEditor(), "textBoxLength" );
                    return (double)length.GetType().GetProperty( "Max" ).GetValue( length );
                }
                finally { Settings.Instance.UnitsUsed = Units.eUnits.Metric; }
            } );
            // The limit is compared in whole feet: were the metric maximum 100 m, 328.08 ft would
            // round to 328.
            Assert.Equal( System.Math.Round( Units.Convert( PipeSection.GetMaxLength(), Units.eUnitsType.eMetres, Units.eUnitsType.eFeet ), 0 ), max );
        }

        [Fact]
        public void CalculateOpensItsWindowAgainAfterAReanalysisClosedIt()
        {
            RecordedTest test = new RecordedTest( m_Program );
            PipeEditor editor = test.ShowPage<PipeEditor>( "tabPagePipe", "pipeEditor" );
            test.Click( editor, "buttonCalculateVelocity" );
            test.Answer<TwoChannelVelocity>( form => { } );

            test.Analyse( () => m_Program.Click( "toolStripMenuItemReanalyse" ) );

            PipeControl pipeControl = m_Program.OnUi( () => RecordedTest.Field<PipeControl>( CorrelationView.ActiveInstance, "m_PipeControl" ) );
            Assert.True( m_Program.OnUi( () => RecordedTest.Field<bool>( pipeControl, "m_CursorVisible" ) ) );
            test.Click( editor, "buttonCalculateVelocity" );
            test.Answer<TwoChannelVelocity>( form => RecordedTest.Field<System.Windows.Forms.Button>( form, "buttonCancel" ).PerformClick() );
        }
    }
}
