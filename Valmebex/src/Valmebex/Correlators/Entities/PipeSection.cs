/// <summary> 
/// Class is a child of Pipe model and defines a section of pipe. A pipe can have multiple sections each with a
/// different diameter and material type 
/// </summary>
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using Microsoft.Win32;


namespace Valmebex.Correlators.Entities {
    public class PipeSection 
    {

		#region Properties and Variables
		/// <summary>
		/// Material id recorded through the MaterialType setter; OnPostDeserialisation turns it
		/// into the m_material object.
		/// </summary>
		private int m_MaterialId;

		/// <summary>
		/// The getter reads the type from the loaded Material, but the setter only stores an id, so
		/// a value written here has no effect on Material until OnPostDeserialisation runs.
		/// </summary>
		public int MaterialType
		{
			get { return m_material.Type; }
			set { m_MaterialId=value; }
		}

		private Material m_material;
		/// <summary>
		/// Not written to XML directly; the section is linked to its material through MaterialType
		/// instead.
		/// </summary>
		[XmlIgnore]
		public Material Material
		{
			get { return m_material; }
			set { m_material = value; }
		}

		private Double m_diameter;
		public Double Diameter
		{
			get { return m_diameter; }
			set { m_diameter = value; }
		}

        /// <summary>
        /// Fractional margin added to the time of flight in GetTimeofFlightPlusMargin; it is
        /// static, so one value applies to every section.
        /// </summary>
        public static float M_Margin = 0.2F;
		private Double m_length;

		public Double Length
		{
			get { return m_length; }
			set { m_length = value; }
		}

		private Double m_velocity;


		
		/// <summary>
		/// Depending on the model user settings, this can be the lookup velocity or the user defined velocity.
		/// </summary>
		public Double Velocity
		{
			// Order of precedence: the model's calculated velocity wins, then the material lookup
			// for this diameter unless the user mode is on, and only then the stored user value.
			get 
			{
				if (m_PipeModel.UseCalculatedVelocity)
				{
					return m_PipeModel.CalculatedVelocity;
				}
				else if(!m_bUserVelocity)
				{
					return m_material.CalculatePipeVelocity(m_diameter);
				}
				return m_velocity;
			}
			set { m_velocity = value; }
		}

		private bool m_bUserVelocity=false;
		public bool UserVelocity
		{
			get { return m_bUserVelocity; }
			set { m_bUserVelocity = value; }
		}
		/// <summary>
		/// Owning model, read by Velocity and the velocity-mode methods, so it has to be set by the
		/// full constructor, Clone or OnPostDeserialisation before they are called.
		/// </summary>
		private PipeModel m_PipeModel;
		#endregion
		public PipeSection()
		{
		}

        /// <summary>
        /// Builds a 500 m section with a 200 mm diameter; for imperial settings, 500 ft and 8 in
        /// are converted, so stored values stay in metres and millimetres either way.
        /// </summary>
        public static PipeSection DefaultSection(PipeModel pipeModel)
        {
            Material mat = Material.GetDefaultMaterial();
 
            double length = 500;
            double diameter = 200;

            if (Common.Settings.Instance.UnitsUsed == Common.Units.eUnits.Imperial)
            {
                length = Common.Units.Convert(500.0, Common.Units.eUnitsType.Feet, Common.Units.eUnitsType.Metres);
                diameter = Common.Units.Convert(8, Common.Units.eUnitsType.Inches, Common.Units.eUnitsType.Millimeters);
            }

			PipeSection section =  new PipeSection(  
                pipeModel,
                 mat,
                 length,
                 diameter
				);
			section.m_bUserVelocity = false;
			// Lookup mode is selected, but the stored velocity starts at the minimum so switching
			// to user mode later gives a starting value.
			section.m_velocity = MaterialVelocity.GetMinVelocity(); 
			return section;
        }

        public PipeSection(PipeModel pipeModel, Material a_objMaterial,Double a_dblLength, Double a_dblDiameter)
		{
            m_PipeModel = pipeModel;
			// The section keeps its own copy, so later edits to the passed material do not reach
			// it.
			m_material = (Material)a_objMaterial.Clone();
			Diameter=a_dblDiameter;
			Length=a_dblLength;
			
		}


		

		/// <summary>
		/// Call after XML deserialisation, because the parameterless constructor leaves both the
		/// model and the material unset.
		/// </summary>
		public void OnPostDeserialisation(PipeModel pipeModel)
		{
            m_PipeModel = pipeModel;
			m_material = Material.GetMaterial(m_MaterialId);
		}


        public static double GetMinLength()
        {
            return 1;
        }

        public static double GetMaxLength()
        {
            return 10000;
        }


        public static double GetMaxDiameter()
        {
            return 100000;
        }

        public static double GetMinDiameter()
        {
            return 8;
        }

        /// <summary>
        /// The calculated option is offered only when the model has a positive calculated velocity.
        /// </summary>
        public List<string> GetVelocityModeStrings()
        {
            List<string> list = new List<string>();
            list.Add(Language.PipeSection_Lookup);
            list.Add(Language.PipeSection_User_Defined);
            if (m_PipeModel.CalculatedVelocity > 0)
            {
                list.Add(Language.PipeSection_Calculated);
            }
            return list;
        }

        public void SetPipeVelocityMode(string mode)
        {

            // Choosing calculated switches the whole model, not just this section; any string
            // other than the two matched here clears both flags, which selects lookup.
            m_PipeModel.UseCalculatedVelocity = (mode == Language.PipeSection_Calculated);
            m_bUserVelocity = (mode == Language.PipeSection_User_Defined);

        }
        public String GetVelocityModeString()
        {
            String modeStr = "";

            if (m_PipeModel.UseCalculatedVelocity)
            {
                modeStr = Language.PipeSection_Calculated;
            }
            else if (m_bUserVelocity)
            {
                modeStr = Language.PipeSection_User_Defined;
            }
            else
            {
                modeStr = Language.PipeSection_Lookup;
            }
            return modeStr;
        }

        /// <summary>
        /// Example: 500 m at 1000 m/s gives 0.5 s, and the 0.2 margin raises it to 0.6 s.
        /// </summary>
        public double GetTimeofFlightPlusMargin()
        {
            double timeofFlight = m_length / Velocity;
            timeofFlight += (PipeSection.M_Margin * timeofFlight);
            return timeofFlight;
        }

        public void OnMaterialChanged()
        {
			// Replaces the current material with the one fetched again by its type.
			m_material = Material.GetMaterial(m_material.Type);
        }

        public override  String ToString()
        {
            return this.GetType().Name + "{ "+ m_length.ToString() + "m " + m_material.ToString() + m_diameter.ToString() + "mm }";
        }

        /// <summary>
        /// Velocity is compared as the Velocity property returns it, so mode settings matter, and
        /// Material is compared with ==.
        /// </summary>
        public bool IsEqualTo(object obj)
        {
             PipeSection section = (PipeSection)obj;
             return (
                (obj.GetType() == this.GetType())&&
                (this.UserVelocity == section.UserVelocity) &&
                (this.Velocity== section.Velocity) &&
                (this.Material == section.Material) &&
                (this.Length == section.Length) &&
                (this.Diameter == section.Diameter)   
                );
        }

        /// <summary>
        /// Copies the fields onto a section owned by the given model; unlike the full constructor,
        /// the new section shares this section's Material instance.
        /// </summary>
        public PipeSection Clone(PipeModel pipeModel)
        {
            PipeSection section = new PipeSection();
            section.m_PipeModel = pipeModel;
            section.m_material= m_material;
            section.m_length = m_length;
            section.m_bUserVelocity = m_bUserVelocity;
            section.m_velocity =m_velocity;
            section.m_diameter =m_diameter;
            return section;
        }
    }


    public delegate void MethodWithNoArgumentsReturningVoid();
}
