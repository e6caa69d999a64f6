using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Valmebex.Correlators.Entities;
using Valmebex.BaseStationComms;
using Valmebex.Correlators.Controls;
using Valmebex.EurekaDigital.Host.Properties;
using Valmebex.EurekaDigital.Entities;

namespace Valmebex.EurekaDigital.Host
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Everything up to Application.Run sits inside this try, so a startup failure is
            // logged and reported rather than ending the process with an unhandled exception.
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                
                // The culture is applied before any Language resource string is read, so the
                // splash, messages and main form all use the configured language.
                SetCulture();

                Program.InitialiseLogging();

                string[] args = Environment.GetCommandLineArgs();
                // GetCommandLineArgs puts the executable path at index 0, so the flag is the first
                // real argument. The match is exact and case-sensitive: "/F" or "F" only.
                bool bNoiseFloorTrial = (args.Length > 1) && (args[1] == "/F" || args[1] == "F");
                // The flag is kept in a static setting so other code, such as the read-back wizard
                // page, can switch to noise-floor behaviour.
                FilterSettings.M_bNoiseFloorTest = bNoiseFloorTrial;
                
                Screen[] screens = Screen.AllScreens;
                // Picks the second screen when there is one, otherwise the first. With one screen,
                // Min(1, 0) gives 0; with three screens, Min(1, 2) gives 1.
                int nDesktop = Math.Min(1,screens.Length - 1);
                int nTargetDesktopLeft = screens[nDesktop].Bounds.X;
                int nTargetDesktopTop = screens[nDesktop].Bounds.Y;

                SplashForm objSplash = Program.ShowSplashScreen(nDesktop);

                MainForm objMainForm = new MainForm(objSplash, bNoiseFloorTrial);
                // Making the splash an owned form keeps it above the main form and ties its
                // lifetime to the main form.
                objMainForm.AddOwnedForm(objSplash);

                // The location is set before maximising so that the window maximises on the target
                // screen.
                objMainForm.DesktopLocation = new Point(nTargetDesktopLeft, nTargetDesktopTop);
                objMainForm.WindowState = FormWindowState.Maximized;

                string curName = Process.GetCurrentProcess().ProcessName;
                // The returned list includes this process, so a count above one means another
                // instance is running. The check runs only after the splash and main form have
                // been created.
                Process[] procs = Process.GetProcessesByName(curName);
                
                if (procs.Length > 1)
                {
                    MessageBox.Show(Language.Program_There_is_already_an_instance_of_Eureka_Digital_running, Language.Eureka_Digital, MessageBoxButtons.OK);
                    Application.Exit();
                    return;
                }

                ApplicationLog.Log(new object(), "Main()", "GUI thread id =" + WindowsUtilityFns.GetCurrentThreadId().ToString() + ")");

                Application.Run(objMainForm);
            }
            catch (Exception ex)
            {
                ApplicationLog.Log(new object(), "Main()", "Exception:" + ex.ToString());
                MessageBox.Show("Main() + Exception:" + ex.ToString(), Language.Eureka_Digital, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// GetCultureInfo is called again for each assignment, so every target gets its own
        /// CultureInfo built from the same setting.
        /// </summary>
        public static void SetCulture() {
            Application.CurrentCulture = GetCultureInfo();
            System.Threading.Thread.CurrentThread.CurrentCulture = GetCultureInfo();
            System.Threading.Thread.CurrentThread.CurrentUICulture = GetCultureInfo();
            Language.Culture = GetCultureInfo();
            Valmebex.Correlators.Entities.Configuration.SetCulture(GetCultureInfo());
            Valmebex.EurekaDigital.Entities.LeakTest.SetCulture(GetCultureInfo());
            Valmebex.Correlators.Controls.PipeControl.SetCulture(GetCultureInfo());
        }

        static System.Globalization.CultureInfo GetCultureInfo() {
            // An empty Language setting falls back to the current application culture instead of
            // constructing one from a name.
            if (Valmebex.EurekaDigital.Host.Properties.Settings.Default.Language != "") {
                return new System.Globalization.CultureInfo(Valmebex.EurekaDigital.Host.Properties.Settings.Default.Language);
            }
            else {
                return Application.CurrentCulture;
            }
        }

        static public Color DarkGradientColor
        {
            get { return   Color.FromArgb(97, 82, 177); }
        }

        static public Color LightGradientColor
        {
            get { return   Color.FromArgb(173, 166, 215); }
        }

        /// <summary>
        /// Returns the copyright year and owner
        /// </summary>
        public static string Copyright()
        {
            return "Copyright © 2010 Valmebex Ltd.";
        }

        /// <summary>
        /// Returns the version number of the application, according to the assembly with the app icon.
        /// </summary>
        public static string Version()
        {
            // The number comes from the executing assembly's version and is prefixed with the
            // localised version label.
            return Language.srVersion + " " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public static void InitialiseLogging()
        {
            // Logs are written to a "logs" folder under the application path.
            string log = Valmebex.Correlators.Entities.Configuration.GetApplicationPath() + "\\logs";            

            ApplicationLog.Location = log;

            Valmebex.EurekaDigital.Entities.BaseStation.SetLogging(Settings.Default.Log);
            BaseStationComms.HBaseStation.SetLogging(Settings.Default.Log);
            // The single Log setting controls base-station logging and also whether exceptions pop
            // up a message box.
            ApplicationLog.ShowExceptionMessageBox = Settings.Default.Log;

        }

        public static SplashForm ShowSplashScreen(int nScreen)
        {
            Screen[] screens = Screen.AllScreens;
            SplashForm objSplash = new SplashForm();
            // Centres the splash on the chosen screen. For example, a screen at left 1920, width
            // 1280, with a 400-wide splash gives 1920 + 640 - 200 = 2360.
            int nPositionX = screens[nScreen].Bounds.Left + (screens[nScreen].Bounds.Width  / 2) - (objSplash.Width  / 2);
            int nPositionY = screens[nScreen].Bounds.Top  + (screens[nScreen].Bounds.Height / 2) - (objSplash.Height / 2);            

            objSplash.DesktopLocation = new Point(nPositionX, nPositionY);
           
            objSplash.Show();            
            
            // Queues a Refresh on the splash's message loop, and DoEvents processes it now. This
            // lets the splash paint before the long main-form construction blocks the thread.
            objSplash.BeginInvoke(new MethodWithNoArgumentsReturningVoid(objSplash.Refresh));                        
            Application.DoEvents();      

            return objSplash;
        }

    }    
}
