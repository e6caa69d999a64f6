using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Valmebex.Correlators.Entities;

namespace Valmebex.Correlators.Entities
{
    /// <summary>
    /// Class to house an array of materials.
    /// </summary>
    public class Materials
    {
        /// <summary>
        /// The version used for this doc.
        /// </summary>
        private string m_Version;

        /// <summary>
        /// The materials.
        /// </summary>
        private List<Material> m_Materials;

        /// <summary>
        /// Default constructor, used for serialisation.
        /// </summary>
        public Materials() { }

        /// <summary>
        /// Constructs the object from an existing list.
        /// </summary>
        /// <param name="materials">A list of materials.</param>
        public Materials(List<Material> materials)
        {
            // Store materials
            m_Materials = materials;

            // Now store the version number of this doc
            m_Version = Configuration.M_ExpectedFileVersion;
        }

        /// <summary>
        /// Quick check to see that the file version matches the expected one.
        /// </summary>
        /// <returns>Is this document of a suitable version?</returns>
        public bool IsVersionOk() { return m_Version == Configuration.M_ExpectedFileVersion; }

        /// <summary>
        /// Gets or sets the materials property.
        /// </summary>
        public List<Material> MaterialsProperty
        {
            // The list reference is passed through uncopied; LoadFromFile hands it straight to
            // Material.
            get { return m_Materials; }
            set { m_Materials = value; }
        }

        /// <summary>
        /// Gets or sets the version property used for this doc.
        /// </summary>
        public string Version
        {
            // XmlSerializer fills this on load, and IsVersionOk compares it with
            // Configuration.M_ExpectedFileVersion. A file saved through the list constructor
            // matches for as long as that expected value is unchanged.
            get { return m_Version; }
            set { m_Version = value; }
        }
    }
}
