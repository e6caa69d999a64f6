using System;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.ComponentModel;
using Valmebex.Common;
using System.Collections.Generic;

namespace Valmebex.Correlators.Entities
{
    /// <summary>
    /// Material class - a reference to a set of velocities
    /// by pipe diameters
    /// </summary>
    public class Material: IComparable
    {
        #region Construction
        /// <summary>
        /// Initialise a private instance of this class, from private data
        /// </summary>
        static Material()
        {
            // Defaults must be built before Load, because Load falls back to a copy of M_Defaults
            // when no file can be read. M_Current is a separate deep copy, so edits to it leave
            // M_Original untouched until a save or Apply.
            InitialiseDefaultMaterials();
            M_Original	= Load();
            M_Current	= CopyFrom( M_Original );
        }
        #endregion

        #region EVENTS ------------------------------------------
        /// <summary>
        /// Handlers get no arguments and must re-read the materials, for example through
        /// GetMaterials.
        /// </summary>
        public delegate void DelegateMaterialChanged();
        /// <summary>
        /// Notification that the materials have changed
        /// </summary>
        public static event DelegateMaterialChanged MaterialChanged;

        #endregion

        #region Methods
        /// <summary>
        /// Get the filter appropriate for this transduer type
        /// </summary>
        /// <param name="type">Transducer type</param>
        /// <returns>Filter</returns>
        public Filter GetFilter( Transducer.TransducerTypeEnum type )
        {
            // Any transducer type other than these two gets null, so callers must allow for a
            // missing filter.
            if (type == Transducer.TransducerTypeEnum.Accelerometer)
            {
                return m_AccelerometerFilter;
            }
            else if (type == Transducer.TransducerTypeEnum.Hydrophone)
            {
                return m_HydrophoneFilter;
            }
            return null;
        }
        #endregion

        #region Properties
        public Filter	HydrophoneFilter {
            get { return m_HydrophoneFilter; }
            set { m_HydrophoneFilter = value; }
        }

        public Filter	AccelerometerFilter {
            get { return m_AccelerometerFilter; }
            set { m_AccelerometerFilter = value; }
        }

        public string Name {
            get { return m_strName; }
            set { m_strName = value; }
        }

        /// <summary>
        /// Gets/Sets a list of current materials.
        /// </summary>
        public static List<Material> Current
        {
            // The setter stores the caller's list as is, without a copy, a sort or a
            // MaterialChanged event, unlike Apply.
            get { return M_Current; }
            set { M_Current = value; }
        }

        /// <summary>
        /// Return the velocities for this material
        /// </summary>
        public MaterialVelocities MaterialVelocities
        {
            get { return m_MaterialVelocities; }
            set { m_MaterialVelocities	= value; }
        }

        /// <summary>
        /// Return the underlying material type id
        /// </summary>
        public int Type
        {
            get { return m_Id; }
            set { m_Id	= value; }
        }

        public string Abbreviation {
            get { return m_strAbbreviation; }
            set { m_strAbbreviation = value; }
        }
        #endregion

        #region Overrides
        public override string ToString()
        {
            return m_strName;
        }
        #endregion

        /// <summary>
        /// Create a new material, based on this one,
        /// and with a new name
        /// </summary>
        public static Material NewMaterial()
        {
            //Create the new object
            Material Mat			= M_Defaults[(int)e_enuMaterials.CastIron];
            // Indexing M_Defaults by the enum value works because the defaults are added in
            // e_enuMaterials order starting at 0.
            Material NewMaterial	= new Material();
            // The counter first moves above every loaded id, so materials created in an earlier
            // run keep their own; the first new material otherwise gets 1001, above UserDefined
            // (1000) and every built-in id.
            foreach (Material mat in M_Current) M_NextId = Math.Max(M_NextId, mat.Type + 1);
            NewMaterial.Type			= M_NextId++;
            NewMaterial.Name			= Language.Material_New;
            NewMaterial.Abbreviation	= Language.Material_NewAbbr;
            NewMaterial.MaterialVelocities = (MaterialVelocities)Mat.MaterialVelocities.Clone();
            // The filters are cloned too, so editing them leaves the cast iron default untouched.
            NewMaterial.m_AccelerometerFilter = Mat.GetFilter(Transducer.TransducerTypeEnum.Accelerometer).Clone();
            NewMaterial.m_HydrophoneFilter = Mat.GetFilter(Transducer.TransducerTypeEnum.Hydrophone).Clone();

            return NewMaterial;
        }

        #region PUBLIC Methods - Static -------------------------

        /// <summary>
        /// Get a specific material object
        /// </summary>
        /// <param name="id">Material ID to find</param>
        /// <returns>Material</returns>
        public static Material GetMaterial(int id)
        {
            //Include our special unknown material
            Material MatToReturn		= M_UnknownMaterial;
            // Only M_Original is searched, so a material present only in M_Current is not found
            // here.
            foreach (Material Mat in M_Original)
            {
                if (Mat.Type==id)
                {
                    return Mat;
                }
            }

            // An unmatched id yields the Unknown material with Type -1, never null.
            return MatToReturn;
        }

        /// <summary>
        /// Compare an object to this one
        /// </summary>
        /// <param name="x">Material object to compare</param>
        /// <param name="y">Material object to compare</param>
        /// <returns>Equal or not</returns>
        public static bool operator ==(Material x, Material y)
        {
            // Equality covers Name and Type only; velocities, filters and abbreviation are
            // ignored. Use the instance IsEqualTo for a full comparison.
            bool bRet		= false;
            // ReferenceEquals is needed because comparing with == null here would call this
            // operator again and recurse.
            bool XisNull	= Object.ReferenceEquals(x, null);
            bool YisNull	= Object.ReferenceEquals(y, null);

            if (XisNull && YisNull)
            {
                //If both are null, they are equal
                return true;
            }

            if (XisNull || YisNull)
            {
                return false;
            }
            else
            {
                bRet	= ( (x.Name==y.Name) && (x.Type==y.Type) );
                return bRet;
            }
        }

        /// <summary>
        /// Compare an object to this one
        /// </summary>
        /// <param name="x">Material object to compare</param>
        /// <param name="y">Material object to compare</param>
        /// <returns>Equal or not</returns>
        public static bool operator !=(Material x, Material y)
        {
            return (!(x == y));
        }
        #endregion

        #region PUBLIC Methods
        public override bool Equals(System.Object obj)
        {
            // This agrees with operator ==, and GetHashCode uses only the id, so materials that
            // are equal always share a hash.
            return ((obj is Material) && (this==(Material)obj));
        }

        /// <summary>
        /// Are we equal to this material in every detail?
        /// </summary>
        /// <param name="obj">Object to compare with</param>
        /// <returns>Still equal or not</returns>
        public bool IsEqualTo(object obj)
        {
            Material Mat	= (Material)obj;
            if (obj.GetType()!=this.GetType())
            {
                //The baseclass can't be equal!
                return false;
            }
            // Abbreviation is not compared, so a material that differs only in its abbreviation
            // counts as unchanged.
            if (Name!=Mat.Name)
                return false;

            if (Type!=Mat.Type)
                return false;

            if (m_MaterialVelocities.IsEqualTo(Mat.MaterialVelocities)==false)
                return false;

            if (m_AccelerometerFilter.IsEqualTo(Mat.m_AccelerometerFilter)==false)
                return false;

            if (m_HydrophoneFilter.IsEqualTo(Mat.m_HydrophoneFilter)==false)
                return false;

            return true;	//All these things ARE identical to this material
        }

        /// <summary>
        /// How does this material compare with another
        /// </summary>
        /// <param name="obj">Material to compare with</param>
        /// <returns>Comparison of the names</returns>
        public int CompareTo(object obj)
        {
            // Ordering is by Name only; Apply's Sort relies on this, so the lists are kept
            // alphabetical by display name.
            return Name.CompareTo(((Material)obj).Name);
        }

        public override int GetHashCode()
        {
            return m_Id;
        }

        /// <summary>
        /// Create a clone of this object
        /// </summary>
        /// <returns>New object</returns>
        public object Clone()
        {
            // Velocities and both filters are cloned, so the copy can be edited without touching
            // the source; the strings are immutable and can be shared.
            Material NewMaterial				= new Material();
            NewMaterial.m_Id					= m_Id;
            NewMaterial.m_strAbbreviation		= m_strAbbreviation;
            NewMaterial.m_strName				= m_strName;
            NewMaterial.m_MaterialVelocities	= (MaterialVelocities)m_MaterialVelocities.Clone();
            NewMaterial.m_AccelerometerFilter	= m_AccelerometerFilter.Clone();
            NewMaterial.m_HydrophoneFilter		= m_HydrophoneFilter.Clone();
            return NewMaterial;
        }

        /// <summary>
        /// Make a quick calculation as to the velocity of the pipe
        /// material at the given pipe diameter
        /// </summary>
        /// <param name="a_dblPipeDiameter">The pipe diamter to calculate the velocity at</param>
        /// <returns>The velocity unit per second</returns>
        public double CalculatePipeVelocity(double a_dblPipeDiameter)
        {			
            // The first band in list order whose IsInRange accepts the diameter wins, so band
            // order matters where bands share an edge. With the cast iron defaults, 150 lies only
            // in the 100 to 200 band and gives 1220.
            foreach (MaterialVelocity Velocity in m_MaterialVelocities)
            {
                if (Velocity.IsInRange(a_dblPipeDiameter))
                {
                    return Velocity.Velocity;
                }
            }

            //We've searched all the possible values. If we are here, then we couldn't find the
            //thing! Return the default minimum
            return MaterialVelocity.GetMinVelocity();
        }
        #endregion

        #region PUBLIC Methods - Static ---------------------------------

        /// <summary>
        /// Take note when the system has saved, that it should save the files!
        /// </summary>
        public static void OnSaved()
        {
            // From here on Apply keeps edits in memory and stops rewriting Materials.xml. The
            // snapshot makes HasChanged() false right after a save.
            M_bPartOfSavedLeakTest	= true;
            M_Original				= Material.CopyFrom(M_Current);
        }

        /// <summary>
        /// Change the materials in use right now
        /// </summary>
        /// <param name="materials">Materials to use</param>
        public static void Apply(List<Material> materials)
        {
            // Copying stops later edits to the caller's list from reaching M_Current. Sorting by
            // name keeps the positional comparisons in HasChanged consistent.
            M_Current = Material.CopyFrom(materials);
            M_Current.Sort();
            // While materials belong to a saved leak test, M_Original stays as loaded, so
            // HasChanged() reports the edit. Otherwise the edit becomes the new baseline and is
            // written to Materials.xml.
            if (M_bPartOfSavedLeakTest==false)
            {
                //Save the changes to the materials
                M_Original	= Material.CopyFrom(materials);
                M_Original.Sort();
                SaveToFile(M_Original);
            }
            // The event is null when nothing is subscribed. It is raised in both branches, after
            // the lists are updated, so handlers see the new values.
            if (MaterialChanged!=null)
            {
                //Tell the world that the materials have changed
                MaterialChanged();
            }
        }

        /// <summary>
        /// Gets the default Material.
        /// </summary>
        /// <returns>this default material</returns>
        public static Material GetDefaultMaterial()
        {
            // This looks up DuctileIron in M_Original. If no material has that id, the Unknown
            // material is returned.
            return Material.GetMaterial((int)e_enuMaterials.DuctileIron);
        }

        /// <summary>
        /// Return a copy of the current list of materials
        /// </summary>
        /// <returns>Material list</returns>
        public static List<Material> GetMaterials()
        {
            // Callers get a deep copy; their edits have no effect until the list is passed to
            // Apply.
            return Material.CopyFrom(M_Current);
        }

        /// <summary>
        /// Lets the caller reset all materials to the default
        /// </summary>
        public static void ResetDefaults()
        {
            // Going through Apply means a reset also writes the file (unless a saved leak test is
            // loaded) and raises MaterialChanged.
            Apply(Material.CopyFrom(M_Defaults));
        }

        /// <summary>
        /// Have the materials changed?
        /// </summary>
        /// <param name="mats">Materials to compare</param>
        /// <returns>True if they have</returns>
        public static bool HasChanged(List<Material> mats)
        {
            // The comparison is by position, so a list with the same materials in a different
            // order from the name-sorted M_Current counts as changed.
            return !IsEqualTo(mats, M_Current);
        }

        /// <summary>
        /// Have the materials changed from their defualt?
        /// </summary>
        /// <param name="mats">Materials to compare</param>
        /// <returns>True if they have</returns>
        public static bool HasChangedFromDefault(List<Material> mats)
        {
            // Compared by position against M_Defaults, which is kept in e_enuMaterials order, not
            // name order.
            return !IsEqualTo(mats, M_Defaults);
        }

        /// <summary>
        /// Have the materials changed since the last OnSaved
        /// </summary>
        /// <returns>True if they have</returns>
        public static bool HasChanged()
        {
            // Current against the baseline taken at load, save or Apply.
            return !IsEqualTo(M_Current, M_Original);
        }

        /// <summary>
        /// Denote that a leak test is about to be loaded
        /// </summary>
        /// <param name="bFromFile">If this leaktest is about to be loaded from File</param>
        public static void OnPreLeakTestLoad(bool bFromFile)
        {
            // Both lists are cleared in place, so anyone holding the list from Current sees it
            // emptied. When loading from file they stay empty until deserialisation fills
            // M_Current and OnPostDeserialisation sets M_Original.
            M_bPartOfSavedLeakTest = bFromFile;
            M_Current.Clear();
            M_Original.Clear();
            if (M_bPartOfSavedLeakTest == false)
            {
                //It's from the database server, so better load  current
                M_Original 		= Material.Load();
                M_Current 		= Material.CopyFrom(M_Original);
            }
        }

        /// <summary>
        /// OnPostDeserialisation - called with after deserialisation of a survey/leak test
        /// </summary>
        /// <param name="bFromFile">bool</param>
        public static void OnPostDeserialisation(bool bFromFile)
        {
            //Materials already loaded, other places should have pointed to the same instances
            //Make a copy as the original, so we can compare them
            M_Original 			= Material.CopyFrom(M_Current);
        }

        /// <summary>
        /// Copy a set of materials
        /// </summary>
        /// <param name="source">Materials in</param>
        /// <returns>New materials</returns>
        private static List<Material> CopyFrom(List<Material> source)
        {
            // A deep copy through Clone; an empty source gives an empty list.
            List<Material> mats = new List<Material>();

            foreach (Material mat in source)
            {
                Material copyMat = (Material)mat.Clone();
                mats.Add(copyMat);
            }

            return mats;
        }

        /// <summary>
        /// Load materials from source, failing that from memory
        /// </summary>
        /// <returns></returns>
        private static List<Material> Load()
        {
            // Null covers a missing file, a version mismatch and any read or parse error. The
            // defaults are copied so that edits never reach M_Defaults.
            List<Material> mats = LoadFromFile();
            if (mats == null)
            {
                //We have to failover to memory object
                mats = CopyFrom(M_Defaults);
            }
            return mats;
        }

        /// <summary>
        /// Are 2 sets of materials identical?
        /// </summary>
        /// <param name="materials1">First set of materials</param>
        /// <param name="materials2">Second set of materials</param>
        /// <returns>Yes or no</returns>
        private static bool IsEqualTo(List<Material> materials1, List<Material> materials2)
        {
            // Lists of different lengths are never equal; two empty lists are equal.
            if (materials2.Count != materials1.Count)
            {
                return false;
            }

            int i = 0;
            foreach (Material setBMat in materials2)
            {
                if (!setBMat.IsEqualTo(materials1[i])) return false;
                i++;
            }

            return true;
        }
        #endregion

        #region PRIVATE Methods -------------------------------

        /// <summary>
        /// Initialise the default materials
        /// </summary>
        private static void InitialiseDefaultMaterials()
        {
            MaterialVelocities	NewMaterialVelocities;
            Filter defaultAccelFilter;
            Filter defaultHydroFilter;

            //Create each materials default filters
            //Create each of the known materials
            M_Defaults					= new List<Material>();
            // Each material gets new filter instances, except the Unknown material, which shares
            // DuctileIron's.
            defaultAccelFilter = new Filter(100,1000);
            defaultHydroFilter = new Filter(25,500);

            //Create each of the known materials
            NewMaterialVelocities = new MaterialVelocities();
            // Bands run from PipeSection.GetMinDiameter() to GetMaxDiameter(), and each upper
            // bound is the next band's lower bound, so no diameter in that span is left without a
            // band.
            NewMaterialVelocities.Add(new MaterialVelocity(PipeSection.GetMinDiameter(), 100, 1080));
            NewMaterialVelocities.Add(new MaterialVelocity(100, 200, 1010));
            NewMaterialVelocities.Add(new MaterialVelocity(200, 300, 980));
            NewMaterialVelocities.Add(new MaterialVelocity(300, 500, 960));
            NewMaterialVelocities.Add(new MaterialVelocity(500, 800, 930));
            NewMaterialVelocities.Add(new MaterialVelocity(800, PipeSection.GetMaxDiameter(), 900));

            Material Type0				= new Material((int)e_enuMaterials.AsbestosCement, NewMaterialVelocities, Language.Material_AsbestosCement, Language.Material_AsbestosCementAbbr, defaultAccelFilter, defaultHydroFilter);
            M_Defaults.Add(Type0);

            defaultAccelFilter = new Filter(100, 2500);
            defaultHydroFilter = new Filter(25, 1000);
            NewMaterialVelocities = new MaterialVelocities();
            NewMaterialVelocities.Add(new MaterialVelocity(PipeSection.GetMinDiameter(), 100, 1280));
            NewMaterialVelocities.Add(new MaterialVelocity(100, 200, 1220));
            NewMaterialVelocities.Add(new MaterialVelocity(200, 300, 1160));
            NewMaterialVelocities.Add(new MaterialVelocity(300, 400, 1120));
            NewMaterialVelocities.Add(new MaterialVelocity(400, 600, 1100));
            NewMaterialVelocities.Add(new MaterialVelocity(600, 800, 1080));
            NewMaterialVelocities.Add(new MaterialVelocity(800, PipeSection.GetMaxDiameter(), 1050));
            Material Type1				= new Material((int)e_enuMaterials.CastIron, NewMaterialVelocities, Language.Material_CastIron, Language.Material_CastIronAbbr, defaultAccelFilter, defaultHydroFilter);
            M_Defaults.Add(Type1);

            defaultAccelFilter = new Filter(100, 1000);
            defaultHydroFilter = new Filter(25, 500);
            NewMaterialVelocities = new MaterialVelocities();
            NewMaterialVelocities.Add(new MaterialVelocity(PipeSection.GetMinDiameter(), 500, 1160));
            NewMaterialVelocities.Add(new MaterialVelocity(500, 750, 1110));
            NewMaterialVelocities.Add(new MaterialVelocity(750, 1000, 1060));
            NewMaterialVelocities.Add(new MaterialVelocity(1000, 1500, 1030));
            NewMaterialVelocities.Add(new MaterialVelocity(1500, PipeSection.GetMaxDiameter(), 1000));
            Material Type2				= new Material((int)e_enuMaterials.Concrete, NewMaterialVelocities, Language.Material_Concrete, Language.Material_ConcreteAbbr, defaultAccelFilter, defaultHydroFilter);
            M_Defaults.Add(Type2);

            defaultAccelFilter = new Filter(100, 2500);
            defaultHydroFilter = new Filter(25, 1000);
            NewMaterialVelocities = new MaterialVelocities();
            NewMaterialVelocities.Add(new MaterialVelocity(PipeSection.GetMinDiameter(), 15, 1290));
            NewMaterialVelocities.Add(new MaterialVelocity(15, 25, 1220));
            NewMaterialVelocities.Add(new MaterialVelocity(25, 50, 1180));
            NewMaterialVelocities.Add(new MaterialVelocity(50, PipeSection.GetMaxDiameter(), 1100));
            Material Type3				= new Material((int)e_enuMaterials.Copper, NewMaterialVelocities, Language.Material_Copper, Language.Material_CopperAbbr, defaultAccelFilter, defaultHydroFilter);
            M_Defaults.Add(Type3);

            defaultAccelFilter = new Filter(100, 2500);
            defaultHydroFilter = new Filter(25, 1000);
            NewMaterialVelocities = new MaterialVelocities();
            NewMaterialVelocities.Add(new MaterialVelocity(PipeSection.GetMinDiameter(), 100, 1320));
            NewMaterialVelocities.Add(new MaterialVelocity(100, 200, 1280));
            NewMaterialVelocities.Add(new MaterialVelocity(200, 300, 1210));
            NewMaterialVelocities.Add(new MaterialVelocity(300, 400, 1180));
            NewMaterialVelocities.Add(new MaterialVelocity(400, 600, 1130));
            NewMaterialVelocities.Add(new MaterialVelocity(600, 800, 1110));
            NewMaterialVelocities.Add(new MaterialVelocity(800, 1000, 1070));
            NewMaterialVelocities.Add(new MaterialVelocity(1000, PipeSection.GetMaxDiameter(), 1050));
            Material Type4				= new Material((int)e_enuMaterials.DuctileIron, NewMaterialVelocities, Language.Material_DuctileIron, Language.Material_DuctileIronAbbr, defaultAccelFilter, defaultHydroFilter);
            M_Defaults.Add(Type4);

            defaultAccelFilter = new Filter(100, 2000);
            defaultHydroFilter = new Filter(25, 1000);
            // This reuses DuctileIron's bands, so it must stay right after the DuctileIron block
            // while NewMaterialVelocities still holds them. Each band is cloned so that editing
            // one material leaves the other unchanged.
            MaterialVelocities	Clone = new MaterialVelocities();
            foreach (MaterialVelocity Vel in NewMaterialVelocities)
            {
                Clone.Add((MaterialVelocity)Vel.Clone());
            }
            Material Type5					= new Material((int)e_enuMaterials.DuctileIronConcreteLined, Clone, Language.Material_DuctileIronConcreteLined, Language.Material_DuctileIronConcreteLinedAbbr, defaultAccelFilter, defaultHydroFilter);
            M_Defaults.Add(Type5);

            defaultAccelFilter = new Filter(100, 2500);
            defaultHydroFilter = new Filter(25, 1000);
            NewMaterialVelocities = new MaterialVelocities();
            NewMaterialVelocities.Add(new MaterialVelocity(PipeSection.GetMinDiameter(), 250, 1140));
            NewMaterialVelocities.Add(new MaterialVelocity(250, 500, 1120));
            NewMaterialVelocities.Add(new MaterialVelocity(500, 750, 1100));
            NewMaterialVelocities.Add(new MaterialVelocity(750, 1000, 1050));
            NewMaterialVelocities.Add(new MaterialVelocity(1000, PipeSection.GetMaxDiameter(), 1010));
            Material Type6				= new Material((int)e_enuMaterials.GalvanisedIron, NewMaterialVelocities, Language.Material_GalvanisedIron, Language.Material_GalvanisedIronAbbr, defaultAccelFilter, defaultHydroFilter);
            M_Defaults.Add(Type6);

            defaultAccelFilter = new Filter(25, 500);
            defaultHydroFilter = new Filter(3, 250);
            NewMaterialVelocities = new MaterialVelocities();
            NewMaterialVelocities.Add(new MaterialVelocity(PipeSection.GetMinDiameter(), 25, 395));
            NewMaterialVelocities.Add(new MaterialVelocity(25, 50, 380));
            NewMaterialVelocities.Add(new MaterialVelocity(50, 150, 370));
            NewMaterialVelocities.Add(new MaterialVelocity(150, PipeSection.GetMaxDiameter(), 350));
            Material Type7				= new Material((int)e_enuMaterials.HDPE, NewMaterialVelocities, Language.Material_HDPE, Language.Material_HDPEAbbr, defaultAccelFilter, defaultHydroFilter);
            M_Defaults.Add(Type7);

            defaultAccelFilter = new Filter(100, 1000);
            defaultHydroFilter = new Filter(25, 500);
            NewMaterialVelocities = new MaterialVelocities();
            NewMaterialVelocities.Add(new MaterialVelocity(PipeSection.GetMinDiameter(), 25, 1220));
            NewMaterialVelocities.Add(new MaterialVelocity(25, PipeSection.GetMaxDiameter(), 1160));
            Material Type8				= new Material((int)e_enuMaterials.Lead, NewMaterialVelocities, Language.Material_Lead, Language.Material_LeadAbbr, defaultAccelFilter, defaultHydroFilter);
            M_Defaults.Add(Type8);

            defaultAccelFilter = new Filter(25, 500);
            defaultHydroFilter = new Filter(3, 250);
            NewMaterialVelocities = new MaterialVelocities();
            NewMaterialVelocities.Add(new MaterialVelocity(PipeSection.GetMinDiameter(), 25, 380));
            NewMaterialVelocities.Add(new MaterialVelocity(25, 50, 360));
            NewMaterialVelocities.Add(new MaterialVelocity(50, 150, 350));
            NewMaterialVelocities.Add(new MaterialVelocity(150, PipeSection.GetMaxDiameter(), 340));
            Material Type9				= new Material((int)e_enuMaterials.MDPE, NewMaterialVelocities, Language.Material_MDPE, Language.Material_MDPEAbbr, defaultAccelFilter, defaultHydroFilter);
            M_Defaults.Add(Type9);

            defaultAccelFilter = new Filter(25, 500);
            defaultHydroFilter = new Filter(3, 250);
            NewMaterialVelocities = new MaterialVelocities();
            NewMaterialVelocities.Add(new MaterialVelocity(PipeSection.GetMinDiameter(), 25, 660));
            NewMaterialVelocities.Add(new MaterialVelocity(25, 50, 565));
            NewMaterialVelocities.Add(new MaterialVelocity(50, 100, 540));
            NewMaterialVelocities.Add(new MaterialVelocity(100, 200, 530));
            NewMaterialVelocities.Add(new MaterialVelocity(200, PipeSection.GetMaxDiameter(), 520));
            Material Type10				= new Material((int)e_enuMaterials.PVC, NewMaterialVelocities, Language.Material_PVC, Language.Material_PVCAbbr, defaultAccelFilter, defaultHydroFilter);
            M_Defaults.Add(Type10);


            defaultAccelFilter = new Filter(500, 2500);
            defaultHydroFilter = new Filter(100, 2000);
            NewMaterialVelocities = new MaterialVelocities();
            NewMaterialVelocities.Add(new MaterialVelocity(PipeSection.GetMinDiameter(), 25, 1390));
            NewMaterialVelocities.Add(new MaterialVelocity(25, 100, 1330));
            NewMaterialVelocities.Add(new MaterialVelocity(100, 200, 1200));
            NewMaterialVelocities.Add(new MaterialVelocity(200, 300, 1150));
            NewMaterialVelocities.Add(new MaterialVelocity(300, 500, 1060));
            NewMaterialVelocities.Add(new MaterialVelocity(500, 750, 1020));
            NewMaterialVelocities.Add(new MaterialVelocity(750, 900, 980));
            NewMaterialVelocities.Add(new MaterialVelocity(900, PipeSection.GetMaxDiameter(), 910));
            Material Type11				= new Material((int)e_enuMaterials.Steel, NewMaterialVelocities, Language.Material_Steel, Language.Material_SteelAbbr, defaultAccelFilter, defaultHydroFilter);
            M_Defaults.Add(Type11);


            defaultAccelFilter = new Filter(100, 2000);
            defaultHydroFilter = new Filter(25, 1000);
            NewMaterialVelocities = new MaterialVelocities();
            NewMaterialVelocities.Add(new MaterialVelocity(PipeSection.GetMinDiameter(), 50, 1370));
            NewMaterialVelocities.Add(new MaterialVelocity(50, 100, 1320));
            NewMaterialVelocities.Add(new MaterialVelocity(100, 200, 1275));
            NewMaterialVelocities.Add(new MaterialVelocity(200, 300, 1210));
            NewMaterialVelocities.Add(new MaterialVelocity(300, 500, 1174));
            NewMaterialVelocities.Add(new MaterialVelocity(500, 750, 1120));
            NewMaterialVelocities.Add(new MaterialVelocity(750, 1000, 1095));
            NewMaterialVelocities.Add(new MaterialVelocity(1000, PipeSection.GetMaxDiameter(), 1070));
            Material Type12				= new Material((int)e_enuMaterials.SteelConcreteLined, NewMaterialVelocities, Language.Material_SteelConcreteLined, Language.Material_SteelConcreteLinedAbbr, defaultAccelFilter, defaultHydroFilter);
            M_Defaults.Add(Type12);


            // Set up our special one for unknown materials
            defaultAccelFilter = M_Defaults[(int)e_enuMaterials.DuctileIron].GetFilter(Transducer.TransducerTypeEnum.Accelerometer);
            defaultHydroFilter = M_Defaults[(int)e_enuMaterials.DuctileIron].GetFilter(Transducer.TransducerTypeEnum.Hydrophone);
            // The Unknown material has id -1, matching e_enuMaterials.Unknown, and an empty band
            // list. It is never added to M_Defaults, so it is neither listed nor saved.
            NewMaterialVelocities	= new MaterialVelocities();
            // Reusing the variable does not affect the SteelConcreteLined object already stored in
            // M_Defaults.
            Type12				= new Material((int)e_enuMaterials.Unknown, NewMaterialVelocities, Language.Material_Unknown, Language.Material_UnknownAbbrev, defaultAccelFilter, defaultHydroFilter);
            M_UnknownMaterial	= Type12;
        }

        /// <summary>
        /// Attempt to load materials from a server or local file
        /// </summary>
        /// <returns>Null on failure</returns>
        private static List<Material> LoadFromFile()
        {
            List<Material> ret	= null;

            // This file name must match the one SaveToFile writes.
            string path = Configuration.GetDatabaseLocation() + "\\Materials.xml";
            if (File.Exists(path) == false)
            {
                // A missing file is not logged; Load then falls back to the defaults.
                return ret;
            }

            try
            {
                XmlSerializer xmlSer    = new XmlSerializer(typeof(Materials));
                StreamReader sr			= new StreamReader(path);
                string str				= sr.ReadToEnd();
                StringReader strStream	= new StringReader(str);
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // With DTDs prohibited, a document containing a DOCTYPE throws and is handled by
                // the catch below, returning null.
                readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                Materials sess          = (Materials)xmlSer.Deserialize(XmlReader.Create(strStream, readerSettings));
                sr.Close();
                // A file stamped with another version is logged and ignored as a whole; nothing is
                // partly loaded.
                if (sess.IsVersionOk()==false)
                {
                    ApplicationLog.Log(new object(), "LoadFromFile()", Language.Materials_Cannot_Open_Materials_Database_As_It_Does_Not_Match_The_Expected_Version);
                }
                else
                {
                    ret = sess != null ? sess.MaterialsProperty : ret;
                }
            }
            catch (Exception ex)
            {
                // Any failure returns null, so Load uses the defaults instead.
                ret	= null;
                ApplicationLog.Log(new Object(), "LoadFromFile()", "Exception: " + ex.ToString() + " inner: " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
            return ret;
        }

        static void SaveToFile (List<Material>materials)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(Configuration.GetDatabaseLocation());
            // Creates the database folder on first save.
            if(!dirInfo.Exists) dirInfo.Create();

            string fileName = Configuration.GetDatabaseLocation() + @"\" + "Materials" + ".xml";

            // Delete the file if it exists.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            // Create the serializer and TextWriter
            XmlWriterSettings xmlSettings = Configuration.NewXmlWriterSettings();
            // The whole document is built in memory with invariant culture, then written to the
            // file in one call.
            StringWriter sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            XmlWriter w = XmlWriter.Create(sw, xmlSettings);
            XmlSerializer xmlSer = new XmlSerializer(typeof(Materials));

            // Serialize the class, and close the TextWriter
            xmlSer.Serialize(w, new Materials(materials));
            w.Close();

            //write to file
            StreamWriter stream = new StreamWriter(fileName);
            stream.Write(sw.ToString());
            stream.Close();
        }

        #endregion

        #region Constructions
        /// <summary>
        /// Create a new material object
        /// </summary>
        private Material() {}

        /// <summary>
        /// The passed velocity and filter objects are kept by reference, not copied.
        /// </summary>
        private Material(int id, MaterialVelocities mvs, string name, string abbreviation, Filter accel, Filter hydro)
        {
            m_Id    = id;
            m_MaterialVelocities	= mvs;
            m_strName = name;
            m_strAbbreviation = abbreviation;
            m_AccelerometerFilter = accel;
            m_HydrophoneFilter = hydro;
        }
        #endregion

        #region Members

        /// <summary>
        /// Member variables - private
        /// </summary>
        private int m_Id;
        /// <summary>
        /// Starts with an empty band list so that an instance made by the parameterless constructor
        /// never has a null list.
        /// </summary>
        private MaterialVelocities m_MaterialVelocities	= new MaterialVelocities();
        private string m_strName;
        private string m_strAbbreviation;
        private Filter m_AccelerometerFilter;
        private Filter m_HydrophoneFilter;

        #endregion

        #region Constants / Enums / Static ------------------------
		
		/// <summary>
		/// Each of the pre-defined materials
		/// </summary>
		[Browsable(true)]
		public enum e_enuMaterials {Unknown = -1, AsbestosCement = 0, CastIron, Concrete, Copper,  DuctileIron, DuctileIronConcreteLined,  GalvanisedIron, HDPE,  Lead, MDPE, PVC, Steel, SteelConcreteLined, UserDefined = 1000};

        /// <summary>
        /// The default material type.
        /// </summary>
        public const e_enuMaterials	DEFAULT_MATERIAL	= e_enuMaterials.CastIron;

		/// <summary>
		/// List of the default materials
		/// </summary>
		private static List<Material> M_Defaults;

		/// <summary>
		/// List of the originally loaded materials
		/// </summary>
		private static List<Material> M_Original;

		/// <summary>
		/// List of the current materials
		/// </summary>
		private static List<Material> M_Current;

        /// <summary>
        /// True while a leak test opened from file is loaded, or after OnSaved. While it is set,
        /// Apply does not write Materials.xml. Only OnSaved and OnPreLeakTestLoad change it.
        /// </summary>
        private static bool M_bPartOfSavedLeakTest		= false;
		/// <summary>
		/// The next id to issue - will always be unique
		/// </summary>
        private static int M_NextId						= 1001;
        /// <summary>
        /// GetMaterial returns this for unknown ids; it is never in any list.
        /// </summary>
        private static Material M_UnknownMaterial;

        #endregion
    }
}
