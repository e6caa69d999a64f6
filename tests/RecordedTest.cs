using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;
using Valmebex.EurekaDigital.Host;
using Xunit;

namespace EurekaDigital.Tests
{
    /// <summary>
    /// A realtime run recorded once with Run › Start and Stop and saved, opened in the main window
    /// as File › Open does. Analyse runs what the user starts and returns where the correlation of
    /// the last block peaks.
    /// </summary>
    public class RecordedTest
    {
        public static float RealtimePeak;
        private static DirectoryInfo M_Folder;
        private ProgramFixture m_Program;
        private volatile CorrelatorData m_Last;

        public RecordedTest( ProgramFixture program )
        {
            m_Program = program;
            if ( M_Folder == null )
                Record();
            LeakTest before = LeakTest;
            MethodInfo open = typeof( MainForm ).GetMethod( "OpenLeakTest", BindingFlags.Instance | BindingFlags.NonPublic );
            m_Program.MainForm.BeginInvoke( new Action( () => open.Invoke( m_Program.MainForm, new object[] { M_Folder } ) ) );
            m_Program.NoToSavePrompt( () => LeakTest != before );
            // Opening reanalyses the test.
            Assert.True( m_Program.WaitFor( () => !Field<bool>( m_Program.MainForm, "m_bCorrelating" ), 30000 ) );
            m_Program.OnUi( () => RealTimeCorrelation.ActiveInstance.NewResultAvailable += ( s, data ) => m_Last = data );
        }

        private void Record()
        {
            Assert.True( m_Program.WaitFor( () => m_Program.BaseStation.IsConnected(), 10000 ) );
            m_Program.Click( "toolStripMenuItemStart" );
            m_Program.NoToSavePrompt( () => m_Program.BaseStation.IsRealtime() );
            m_Program.OnUi( () => RealTimeCorrelation.ActiveInstance.NewResultAvailable += ( s, data ) => m_Last = data );
            Thread.Sleep( 6000 );
            m_Program.Click( "toolStripMenuItemStop" );
            Assert.True( m_Program.WaitFor( () => !m_Program.BaseStation.IsRealtime(), 10000 ) );
            Thread.Sleep( 1000 );
            RealtimePeak = Peak;
            M_Folder = Directory.CreateDirectory( Path.Combine( Path.GetTempPath(), "EurekaDigital recorded test " + Guid.NewGuid() ) );
            m_Program.OnUi( () => LeakTest.Save( M_Folder ) );
        }

        public LeakTest LeakTest { get { return m_Program.Field<LeakTest>( "m_LeakTest" ); } }

        public CorrelatorData Last { get { return m_Last; } }

        public float Peak { get { return m_Last.m_AdjustedTimes[new FloatVector( m_Last.m_AdjustedCorrelation ).IndexOfPeak]; } }

        public double PeakToRms { get { FloatVector v = new FloatVector( m_Last.m_AdjustedCorrelation ); return v.Max / v.RMS; } }

        /// <summary>Starts an analysis through start and waits for its results.</summary>
        public float Analyse( Action start )
        {
            m_Last = null;
            start();
            Assert.True( m_Program.WaitFor( () => m_Last != null && !Field<bool>( m_Program.MainForm, "m_bCorrelating" ), 60000 ) );
            return Peak;
        }

        /// <summary>Shows a page of the details tabs, as clicking its tab does, and returns its control.</summary>
        public T ShowPage<T>( string page, string control ) where T : Control
        {
            m_Program.OnUi( () => m_Program.Field<TabControl>( "tabControlDetails" ).SelectedTab = m_Program.Field<TabPage>( page ) );
            return m_Program.Field<T>( control );
        }

        public void Click( Control owner, string button )
        {
            owner.BeginInvoke( new Action( Field<Button>( owner, button ).PerformClick ) );
        }

        /// <summary>Waits for a window of type T and answers it on the UI thread.</summary>
        public void Answer<T>( Action<T> answer ) where T : Form
        {
            Assert.True( m_Program.WaitFor( () => Application.OpenForms.OfType<T>().Any( f => f.Visible ), 10000 ), typeof( T ).Name );
            m_Program.OnUi( () => answer( Application.OpenForms.OfType<T>().First( f => f.Visible ) ) );
        }

        public void Analyse( AnalyseOrClearDialog dialog )
        {
            dialog.AcceptButton.PerformClick();
        }

        /// <summary>Clicks a button of the message box that is showing.</summary>
        public void Press( string button )
        {
            m_Program.Press( button );
        }

        public static T Field<T>( object owner, string name )
        {
            return (T)owner.GetType().GetField( name, BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( owner );
        }
    }
}
