/*
 * Keeps per-user settings in an XML document with a settings root, stored as Settings.xml in a
 * folder named after the application under the user's application data folder, and shares them
 * through one lazily created instance. Get and Write load the document on first use and resolve
 * their path beneath the root. Write creates any missing elements, then saves the whole file.
 * UnitsUsed and CountryVersion cache their first resolved value, falling back to the application
 * config and then to fixed defaults.
 */
using System;

using System.Configuration;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;

namespace Valmebex.Common
{
    /// <summary>
    /// Summary description for Settings.
    /// </summary>
    public class Settings
    {
        #region Types
        public enum eCountry
        {
            USA,
            Other,
            Unknown,
        }
        #endregion

        #region Properties
        public eCountry        CountryVersion
        {
            get
            {
                // Unknown means not yet read, so the config key is read only on the first call; a
                // missing key or unparsable text settles on Other.
                if (m_CountryVersion == eCountry.Unknown)
                {
                    try
                    {
                        System.Configuration.AppSettingsReader read = new System.Configuration.AppSettingsReader();
                        m_CountryVersion = (eCountry)Enum.Parse(typeof(eCountry), (string)read.GetValue("CountryVersion", typeof(string)), true);
                    }
                    catch
                    {
                        m_CountryVersion    = eCountry.Other;
                    }
                }
                return m_CountryVersion;
            }
        }
        #endregion

        #region Support
        public static Settings Instance
        {
            get
            {
                // Checked twice so the lock is taken only while no instance exists, and two
                // threads that pass the first check together still create just one.
                if (null == m_Instance)
                {
                    lock (m_SyncRoot)
                    {
                        if (null == m_Instance)
                            m_Instance = new Settings();
                    }
                }
            
                return m_Instance;
            }
        }
        #endregion

        public string AppName
        {
            // Each assignment reloads, so later reads and writes use the new application's folder.
            set { m_AppName = value; Load(); }
        }
        XmlDocument m_XMLDocument = new XmlDocument();
        string m_DocumentPath = @"\Settings.xml";
        string m_AppName = @"Eureka Digital";
        bool m_Loaded = false;
        private Units.eUnits m_UnitsUsed        = Units.eUnits.Undefined;
        private eCountry m_CountryVersion       = eCountry.Unknown;

        public static string ADSWebSite         = @"http://www.support-site.example/default.aspx?id=2304";
        public static string ADSEmail           = @"support@support-site.example";

        private static Settings m_Instance      = null;
        private static object m_SyncRoot        = new object();

        private Settings()
        {
        }

        private void Load()
        {
            try
            {
                /***** Store Data *******/
                string path = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // For example, the folder becomes the application data folder joined with the
                // AppName value, and the file sits inside it.
                path = System.IO.Path.Combine(path, m_AppName);

                // If directory doesn't exist, create the new directory
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                m_DocumentPath = System.IO.Path.Combine(path, "Settings.xml");
                if (File.Exists(m_DocumentPath))
                {
                    // With no resolver, loading does not fetch external resources referenced by
                    // the file.
                    m_XMLDocument.XmlResolver = null;
                    m_XMLDocument.Load(m_DocumentPath);
                }
                else
                {
                    m_XMLDocument.LoadXml("<settings></settings>");
                }

                // Set only on success, so after a failure the next Get or Write calls Load again.
                m_Loaded = true;
            }
            catch
            {
                // After any failure, such as an unreadable file, an empty root remains, so every
                // Get returns its default.
                m_XMLDocument.LoadXml("<settings></settings>");
            }
        }

        public void Write(string xPath, int value)
        {
            Write(xPath, Convert.ToString(value));
        }

        public void Write(string xPath, float value)
        {
            Write(xPath, Convert.ToString(value));
        }

        public void Write(string xPath, bool value)
        {
            Write(xPath, Convert.ToString(value));
        }

        public void Write(string xPath, string value)
        {
            if (!m_Loaded)
            {
                Load();
            }

            // Paths are relative to the root: "a/b" selects settings/a/b.
            XmlNode node = m_XMLDocument.SelectSingleNode("settings/" + xPath);
            if (node == null)
            {
                node = CreateMissingNode("settings/" + xPath);
            }

            node.InnerText = value;
            // The whole document is written out on every call.
            m_XMLDocument.Save(m_DocumentPath);
        }

        //Custom methods
        public Units.eUnits UnitsUsed
        {
            get
            {
                if (m_UnitsUsed == Units.eUnits.Undefined)
                {
                    // This resolves to settings/Settings/UnitsUsed. Stored text that does not
                    // parse gives Metric; an empty or absent value chooses by country, Imperial
                    // for USA and Metric otherwise.
                    string tmp = Get("Settings/UnitsUsed", "");
                    if (tmp.Length>0)
                    {
                        try
                        {
                            m_UnitsUsed = (Units.eUnits)Enum.Parse(typeof(Units.eUnits), tmp, true);
                        }
                        catch
                        {
                            m_UnitsUsed = Units.eUnits.Metric;
                        }
                    }
                    else
                    {
                        if (CountryVersion == eCountry.USA)
                        {
                            m_UnitsUsed = Units.eUnits.Imperial;
                        }
                        else
                        {
                            m_UnitsUsed = Units.eUnits.Metric;
                        }
                    }
                }
                return m_UnitsUsed;
            }
            set
            {
                Write("Settings/UnitsUsed", value.ToString());
                // Writes first, then updates the cache, so the getter never reads the file again.
                m_UnitsUsed = value;
            }
        }

        public int Get(string xPath, int defaultValue)
        {
            // The default takes the same string route; stored text that is not an integer makes
            // Convert throw.
            return Convert.ToInt32(Get(xPath, Convert.ToString(defaultValue)));
        }

        public bool Get(string xPath, bool defaultValue)
        {
            return Convert.ToBoolean(Get(xPath, Convert.ToString(defaultValue)));
        }

        public float Get(string xPath, float defaultValue)
        {
            // Both the default's formatting and the parse use the current culture, so a value
            // written under one culture may not read back under another.
            return Convert.ToSingle(Get(xPath, Convert.ToString(defaultValue)));
        }

        public string Get(string xPath, string defaultValue)
        {
            if (!m_Loaded)
            {
                Load();
            }

            XmlNode node = m_XMLDocument.SelectSingleNode("settings/" + xPath);
            if (node != null)
            {
                return node.InnerText;
            }
            else
            {
                return defaultValue;
            }
        }

        private XmlNode CreateMissingNode(string xPath)
        {
            // For "settings/Settings/UnitsUsed" the parts are settings, Settings and UnitsUsed;
            // the root is found, then each missing level is added under the previous one.
            string[] parts = xPath.Split('/');
            string combined = "";

            XmlNode previousNode = null;
            XmlNode currentNode = m_XMLDocument.SelectSingleNode("settings");

            foreach (string part in parts)
            {
                combined += part;

                previousNode = m_XMLDocument.SelectSingleNode(combined);
                if (previousNode == null)
                {
                    // Appending through InnerXml re-parses the parent's children with a new empty
                    // element; each part is used as an element name exactly as given.
                    currentNode.InnerXml = currentNode.InnerXml + "<" + part + "></" + part + ">";
                }

                currentNode = m_XMLDocument.SelectSingleNode(combined);

                combined = combined + '/';
            }

            // Returns the deepest element, which Write then fills.
            return currentNode;
        }
    }
}
