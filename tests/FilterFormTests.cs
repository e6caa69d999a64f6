/*
 * Drives the Filters page of the main window against the recorded test. Controls are set on the UI
 * thread through their private fields, Apply or Restore defaults is clicked, and the
 * AnalyseOrClearDialog is accepted so the test is correlated again. Each test compares the
 * resulting peak and peak-to-RMS with the default-filter run. Each ends by restoring the defaults,
 * since FilterSettings.Current is shared with later tests.
 */
using System;
using System.Windows.Forms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    [Collection( "Program" )]
    public class FilterFormTests
    {
        private ProgramFixture m_Program;
        private RecordedTest m_Test;
        private FilterForm m_Form;

        public FilterFormTests( ProgramFixture program )
        {
            m_Program = program;
            m_Test = new RecordedTest( m_Program );
            m_Form = m_Test.ShowPage<FilterForm>( "tabPageFilters", "filterForm1" );
        }

        private float Apply()
        {
            // The click is posted with BeginInvoke so it returns before the dialog opens; Analyse
            // then waits for the new result and returns its peak time.
            return m_Test.Analyse( () => {
                m_Test.Click( m_Form, "buttonApply" );
                m_Test.Answer<AnalyseOrClearDialog>( m_Test.Analyse );
            } );
        }

        private float RestoreDefaults()
        {
            return m_Test.Analyse( () => {
                // Restoring asks for confirmation in a message box before the analyse dialog
                // appears, hence the Yes.
                m_Test.Click( m_Form, "btnRestoreDefaultFilters" );
                m_Test.Press( "Yes" );
                m_Test.Answer<AnalyseOrClearDialog>( m_Test.Analyse );
            } );
        }

        [Fact]
        public void ManualBandOutsideTheNoiseBandTakesThePeakAway()
        {
            m_Program.OnUi( () => {
                RecordedTest.Field<CheckBox>( m_Form, "chkFilter1" ).Checked = true;
                RecordedTest.Field<NumericUpDown>( m_Form, "nudFilter1High" ).Value = 2000;
                RecordedTest.Field<NumericUpDown>( m_Form, "nudFilter1Low" ).Value = 1200;
            } );
            Apply();
            double outOfBand = m_Test.PeakToRms;

            // After this call m_Test.PeakToRms belongs to the default run, so the out-of-band
            // ratio must be under a third of it.
            Assert.Equal( RecordedTest.RealtimePeak, RestoreDefaults() );
            Assert.True( outOfBand < m_Test.PeakToRms / 3, outOfBand + " against " + m_Test.PeakToRms );
        }

        [Fact]
        public void AutoFilterPicksABandInsideTheNoiseBand()
        {
            m_Program.OnUi( () => RecordedTest.Field<RadioButton>( m_Form, "rbAutoFiltering" ).Checked = true );

            Assert.Equal( RecordedTest.RealtimePeak, Apply() );
            // The stand-in's noise source lies in 396..924 Hz.
            Assert.NotEmpty( FilterSettings.Current.GetFilters() );
            foreach ( Filter band in FilterSettings.Current.GetFilters() ) {
                Assert.InRange( band.LowFrequency, 396, 924 );
                Assert.InRange( band.HighFrequency, 396, 924 );
            }
            // The correlation ran with it: nothing passes at 200 Hz, all at 660 Hz (2112 Hz over 4096 points).
            Assert.Equal( 0, m_Test.Last.m_FilterResponse[388] );
            Assert.Equal( 1, m_Test.Last.m_FilterResponse[1280] );
            RestoreDefaults();
        }

        private static void Mouse( Control graph, string handler, int x )
        {
            typeof( Control ).GetMethod( handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic )
                .Invoke( graph, new object[] { new MouseEventArgs( MouseButtons.Left, 1, x, graph.Height / 2, 0 ) } );
        }

        [Fact]
        public void DraggingABandOnTheSpectrumMakesItTheFilter()
        {
            Control graph = m_Program.OnUi( () => RecordedTest.Field<Control>( CorrelationView.ActiveInstance, "m_objSpectrumGraph" ) );
            m_Test.Analyse( () => {
                m_Program.OnUi( () => {
                    Mouse( graph, "OnMouseDown", graph.Width * 3 / 10 );
                    Mouse( graph, "OnMouseMove", graph.Width * 6 / 10 );
                } );
                // The mouse-up is posted rather than invoked because it opens a Yes/No message box
                // that would hold the UI thread until Press answers it.
                graph.BeginInvoke( new Action( () => Mouse( graph, "OnMouseUp", graph.Width * 6 / 10 ) ) );
                m_Test.Press( "Yes" );
            } );

            Filter band = Assert.Single( FilterSettings.Current.GetFilters() );
            Assert.InRange( band.LowFrequency, 500, 700 );
            Assert.InRange( band.HighFrequency, 1100, 1300 );
            RestoreDefaults();
        }
    }
}
