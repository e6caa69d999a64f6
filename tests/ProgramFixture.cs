using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Valmebex.EurekaDigital.Entities;
using Valmebex.EurekaDigital.Host;
using Xunit;

// One test at a time: Mono's type loading has failed tests that ran beside the program's.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace EurekaDigital.Tests
{
    /// <summary>
    /// The program as Program.Main joins it: the splash and the main window on their own UI thread,
    /// the main window starting the base station on the stand-in device. Shared by every test
    /// that needs the one base station, and shut down as closing the window does.
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        public MainForm MainForm;
        public string PlaybackWav;
        private SplashForm m_Splash;
        private Thread m_UiThread;

        public ProgramFixture()
        {
            // The sound-card stand-in writes what is played here, one file per test run.
            PlaybackWav = System.IO.Path.Combine( System.IO.Path.GetTempPath(), "EurekaDigital playback " + Guid.NewGuid() + ".wav" );
            Environment.SetEnvironmentVariable( "EUREKA_PLAYBACK_WAV", PlaybackWav );
            ManualResetEvent shown = new ManualResetEvent( false );
            m_UiThread = new Thread( () => {
                m_Splash = new SplashForm();
                m_Splash.Show();
                MainForm = new MainForm( m_Splash, false );
                MainForm.AddOwnedForm( m_Splash );
                MainForm.Shown += ( s, e ) => shown.Set();
                Application.Run( MainForm );
            } );
            m_UiThread.SetApartmentState( ApartmentState.STA );
            m_UiThread.Start();
            Assert.True( shown.WaitOne( 60000 ) );
            // The splash closes once the base station's start-up wait has run.
            Assert.True( WaitFor( () => m_Splash.IsDisposed, 10000 ) );
        }

        public BaseStation BaseStation { get { return BaseStation.GetBaseStation(); } }

        /// <summary>Runs f on the UI thread and waits for it.</summary>
        public T OnUi<T>( Func<T> f )
        {
            return (T)MainForm.Invoke( f );
        }

        public void OnUi( Action a )
        {
            MainForm.Invoke( a );
        }

        /// <summary>A private field of the main window, such as a menu item or a control.</summary>
        public T Field<T>( string name ) where T : class
        {
            return typeof( MainForm ).GetField( name, BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( MainForm ) as T;
        }

        /// <summary>Clicks a menu item of the main window, as the user does; returns at once.</summary>
        public void Click( string menuItem )
        {
            MainForm.BeginInvoke( new Action( Field<ToolStripItem>( menuItem ).PerformClick ) );
        }

        /// <summary>Waits until condition (evaluated on the UI thread) holds.</summary>
        public bool WaitFor( Func<bool> condition, int milliseconds )
        {
            for ( DateTime end = DateTime.Now.AddMilliseconds( milliseconds ); DateTime.Now < end; Thread.Sleep( 100 ) )
            {
                if ( OnUi( condition ) )
                    return true;
            }
            return false;
        }

        /// <summary>Clicks a button of the message box that is showing.</summary>
        public void Press( string button )
        {
            Assert.True( WaitFor( () => MessageBox != null, 10000 ) );
            OnUi( () => MessageBox.Controls.OfType<Button>().First( b => b.Text.Replace( "&", "" ) == button ).PerformClick() );
        }

        private static Form MessageBox
        {
            get { return Application.OpenForms.OfType<Form>().FirstOrDefault( f => f.Visible && f.GetType().Name == "MessageBoxForm" ); }
        }

        // The main window asks whether to save a changed test before it starts or opens another.
        public void NoToSavePrompt( Func<bool> done )
        {
            Assert.True( WaitFor( () => done() || MessageBox != null, 10000 ) );
            if ( !OnUi( done ) )
                Press( "No" );
            Assert.True( WaitFor( done, 10000 ) );
        }

        public void Dispose()
        {
            OnUi( () => {
                BaseStation.Dispose();
                Application.ExitThread();
            } );
            m_UiThread.Join( 30000 );
            System.IO.File.Delete( PlaybackWav );
        }
    }

    [CollectionDefinition( "Program" )]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
