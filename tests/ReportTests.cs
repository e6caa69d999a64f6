/*
 * Three report checks run against the shared program fixture's main window. The first saves a
 * hand-built leak test, opens it into a Report and looks for its values in the page left under the
 * startup folder's Report directory. The second clicks the report's Save button, fills in Mono's
 * save dialog by reflection and checks that each image the saved page names sits beside it. The
 * third deletes the header image, exports to Word and checks that the page and the image are
 * written again.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;
using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    [Collection( "Program" )]
    public class ReportTests
    {
        private ProgramFixture m_Program;

        public ReportTests( ProgramFixture program )
        {
            m_Program = program;
        }

        [Fact]
        public void ReportOfASavedLeakTestHoldsItsPipeSectionsNotesAndLeakPosition()
        {
            LeakTest leakTest = new LeakTest();
            // Initialising applies the test's filters, which the main window's graphs take up on its own thread.
            m_Program.OnUi( () => leakTest.Initialise() );
            // These values are set only after Initialise, so they are what Save writes out.
            leakTest.PipeModel.PipeSections[0].Length = 123.5;
            leakTest.PipeModel.CorrelationMode = PipeModel.eCorrelationMode.LocateLeaksThreeSensor;
            leakTest.PipeModel.RefinedLeakPosition = 47.25;
            leakTest.Notes.Operator = "Operator Jones";
            leakTest.Notes.Comments = "Valve chamber";
            // The folder name is fixed, so each run writes into the same folder.
            DirectoryInfo folder = Directory.CreateDirectory( Path.Combine( Path.GetTempPath(), "ReportTest" ) );
            leakTest.Save( folder );

            // The Report is built and disposed on the UI thread; only the page it leaves on disk
            // is read afterwards.
            m_Program.OnUi( () => new Report( m_Program.MainForm, LeakTest.Open( folder ) ).Dispose() );
            // Loading a leak test hands the base station its sound; give it back to the main window's test.
            m_Program.BaseStation.OnLoaded( m_Program.Field<LeakTest>( "m_LeakTest" ) );

            string html = File.ReadAllText( Path.Combine( Application.StartupPath, "Report", "report.htm" ) );
            // ToString uses the current culture, so the check expects the report to format numbers
            // the same way, e.g. 123.5 or 123,5.
            Assert.Contains( 123.5.ToString(), html );
            Assert.Contains( "Operator Jones", html );
            Assert.Contains( "Valve chamber", html );
            Assert.Contains( 47.25.ToString(), html );
        }

        [Fact]
        public void SaveWritesThePageWithEveryImageItNamesBesideIt()
        {
            string file = Path.Combine( Directory.CreateDirectory( Path.Combine( Path.GetTempPath(), "ReportSave " + System.Guid.NewGuid().ToString( "N" ) ) ).FullName, "saved.htm" );
            Report report = m_Program.OnUi( () => new Report( m_Program.MainForm, m_Program.Field<LeakTest>( "m_LeakTest" ) ) );
            // BeginInvoke returns at once; the save dialog is modal, and waiting for the click
            // would block until it closed.
            m_Program.MainForm.BeginInvoke( new System.Action( RecordedTest.Field<Button>( report, "valmebexButtonSave" ).PerformClick ) );

            // Mono's save dialog: its form's owner is the SaveFileDialog, which takes the name typed in.
            Assert.True( m_Program.WaitFor( () => Application.OpenForms.Cast<Form>().Any( f => f.Visible && f.GetType().Name == "DialogForm" ), 10000 ) );
            m_Program.OnUi( () => {
                // The dialog form's private owner field holds the SaveFileDialog whose name box
                // and Save button are driven.
                object dialog = RecordedTest.Field<object>( Application.OpenForms.Cast<Form>().First( f => f.Visible && f.GetType().Name == "DialogForm" ), "owner" );
                ( (ComboBox)typeof( FileDialog ).GetField( "fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( dialog ) ).Text = file;
                ( (Button)typeof( FileDialog ).GetField( "openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( dialog ) ).PerformClick();
            } );
            Assert.True( m_Program.WaitFor( () => File.Exists( file ), 10000 ) );
            m_Program.OnUi( () => report.Dispose() );

            // Captures each relative src after "./", e.g. src="./graph.png" gives graph.png.
            MatchCollection images = Regex.Matches( File.ReadAllText( file ), "src=\"\\./([^\"]+)\"" );
            Assert.NotEmpty( images );
            foreach ( Match image in images )
                Assert.True( File.Exists( Path.Combine( Path.GetDirectoryName( file ), image.Groups[1].Value ) ), image.Value );
        }

        [Fact]
        public void ExportToWordPastesTheReportWithItsImagesBesideIt()
        {
            string folder = Path.Combine( Application.StartupPath, "Report" );
            // Removing the header first means its existence afterwards shows the export wrote it.
            File.Delete( Path.Combine( folder, "header.jpg" ) );
            m_Program.OnUi( () => {
                Report report = new Report( m_Program.MainForm, m_Program.Field<LeakTest>( "m_LeakTest" ) );
                report.OpenHTMLAsWORD();
                report.Dispose();
            } );

            Assert.Contains( "Test Report", File.ReadAllText( Path.Combine( folder, "Word document.htm" ) ) );
            Assert.True( File.Exists( Path.Combine( folder, "header.jpg" ) ) );
        }
    }
}
