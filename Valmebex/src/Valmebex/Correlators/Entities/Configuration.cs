using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;
using System.Globalization;
using System.Xml;
using Valmebex.Correlators.Entities.Properties;

namespace Valmebex.Correlators.Entities {
    public class Configuration {
        /// <summary>
        /// This method returns the path for application files.
        /// </summary>
        /// <returns>Path</returns>
        public static string GetApplicationPath() {
            return M_ApplicationPath;
        }

        /// <summary>
        /// Returns the database location.
        /// </summary>
        /// <returns></returns>
        public static string GetDatabaseLocation() {
            // The file name comes from a resource string, so it follows the culture set by
            // SetCulture.
            return M_ApplicationPath + "\\" + Language.Configuration_Database;
        }

        public static string M_ExpectedFileVersion = "2.5";
        /// <summary>
        /// Rooted without a drive letter, so it resolves against the current drive.
        /// </summary>
        private static string M_ApplicationPath = "\\Valmebex\\Eureka Digital";

        /// <summary>
        /// Sets the culture used in this application.
        /// </summary>
        /// <param name="cultureInfo">Info</param>
        public static void SetCulture(CultureInfo cultureInfo) {
            // Affects every later Language lookup, including the database name.
            Language.Culture = cultureInfo;
        }

        /// <summary>
        /// Creates a new thread functional with this application.
        /// </summary>
        public static Thread NewThread(ThreadStart threadStart, string name) {
            // Threads use the invariant culture, so number and date text does not depend on the
            // user's locale. The thread is returned unstarted.
            Thread newThread = new Thread(threadStart);
            newThread.CurrentCulture = CultureInfo.InvariantCulture;
            newThread.CurrentUICulture = CultureInfo.InvariantCulture;
            return newThread;
        }

        /// <summary>
        /// Creates new saving options to save an xml document.
        /// </summary>
        /// <returns>XmlWriterSettings</returns>
        public static XmlWriterSettings NewXmlWriterSettings() {
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true; // enable indent for better formating of the resulting XML document
            // define indentation as two spaces per indentation
            xmlSettings.IndentChars = "  ";

            // define new line chars for new lines
            xmlSettings.NewLineChars = "\r\n";

            xmlSettings.OmitXmlDeclaration = true; // omit resulting xml declaration
            return xmlSettings;
        }

        /// <summary>
        /// This method executess a private method.
        /// </summary>
        /// <param name="receiver">Receiver</param>
        /// <param name="strMethod">Method name</param>
        /// <param name="args">Parameters</param>
        public static void Perform(object receiver, string strMethod, params object[] args) {
            // Non-public instance methods are included.
            MethodInfo[] methods = receiver.GetType().GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy );
            foreach ( MethodInfo info in methods ) {
                // Only the first method with this name is invoked, whichever overload it is, and
                // GetMethods returns them in no fixed order. Exceptions from the target arrive
                // wrapped in TargetInvocationException.
                if ( info.Name == strMethod ) {
                    info.Invoke( receiver, args );
                    return;
                }
            }
            // Reached only when no method of that name exists.
            throw new Exception( "Cannot execute method " + strMethod );
        }

    }
}
