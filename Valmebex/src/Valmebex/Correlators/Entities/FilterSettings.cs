using System;
using System.Collections.Generic;
using System.Linq;
using Valmebex.Correlators.Entities;
using Valmebex.Correlators;

namespace Valmebex.Correlators.Entities
{
    //  The following is for the long-term-storage and control of the different filter settings.
    //  Having a dedicated class for this information makes it easily serializable for xml saving purposes.
    //  Opening of leak test files is also cleaner due to separation, as is the transportation of the model from disk to storage.

    /// <summary>
    /// Top-level class for holding the current and original Filter Settings
    /// Provides a "custom events" profile for those who wish to listen for changes in filter settings.
    /// </summary>
    public class FilterSettings
    {
        #region DEBUG CONTROL STUFF
        /// <summary>
        /// Set to true to get settings that better showcase the noise floor.
        /// </summary>
        public static bool M_bNoiseFloorTest = false;
        #endregion

        public enum AutoFilterTypeEnum { Type1 = 0, Type2, Unknown };

        #region Public members
        public Filter               m_Filter1 = Filter.Default(), m_Filter2 = new Filter(false), m_Filter3 = new Filter(false);
        public bool                 m_bSpectralWhitening;
        public bool                 m_bAutoFilter;
        public bool                 m_bOptimiseAutoFilter;
        public bool                 m_bWhitenAutoFilter;
        public bool                 m_bSpikerFilter;
        public bool                 m_bNormalization;
        public bool                 m_bSetByEditor;
        public AutoFilterTypeEnum   m_eAutoFilterType = M_DefaultAutoFilterType;
        public int                  m_SpikerFilterLength = M_DefaultSpikeFilterLength;
        #endregion
        
        #region Private members
        /// <summary>
        /// The default width is split evenly around zero: 2 ms gives -0.001 s to +0.001 s.
        /// </summary>
        private Range   m_CentreSupressionSeconds = new Range(-M_DefaultCentreSupressionMilliseconds / 2000d, M_DefaultCentreSupressionMilliseconds / 2000d);
        #endregion

        #region static
        private static FilterSettings M_Original;
        private static FilterSettings M_Current;

        #region Defaults
        private static AutoFilterTypeEnum M_DefaultAutoFilterType           = AutoFilterTypeEnum.Type1;
        private static int M_DefaultSpikeFilterLength                       = 16;
        public static double M_DefaultCentreSupressionMilliseconds          = 2d;
        public static int M_MaxCentreSupressionMilliseconds                 = 10000;
        #endregion

        #region SettingsChanged Notifications
        /// <summary>
        /// Delegate for handling methods who wish to be notified of changes in filter settings.
        /// </summary>
        public delegate void    dlgSettingsChanged();

        /// <summary>
        /// Handler list for SettingsChanged events.
        /// </summary>
        public static event dlgSettingsChanged SettingsChanged;
        #endregion
        #endregion

        /// <summary>
        /// Is set to true when cur/orig differ, and false when they are the same.
        /// Assumes cur/orig represent the same leak test.
        /// </summary>
        public static bool SetByEditorS
        {
            // Throws if M_Current has not been created yet, because this reads the field directly,
            // not through Current.
            get { return M_Current.m_bSetByEditor; }
            set { M_Current.m_bSetByEditor = value; }
        }
        
        #region FilterSettings Storage Setup
        /// <summary>
        /// If bFromFile = false set current filter to a new default, and revert original to the new default
        /// Else if bFromFile = true set centresupression to null so that the filters are configured at a later point from what's in the file.
        /// Need to set cur/orig to default since the behaviour on opening files that don't have filter info is to just apply the previous bahaviour.
        /// </summary>
        /// <param name="bFromFile"></param>
        public static void OnPreLeakTestLoad( bool bFromFile )
        {
            // New settings replace both copies, so a fresh test starts with no pending changes.
            if (!bFromFile)
            {
                M_Current  = new FilterSettings();
                M_Original = new FilterSettings();
            }
            else
            {
                // Throws if either static is still null when a file is loaded first. Clearing
                // centre suppression lets the file's values, or their absence, decide it.
                M_Current.m_CentreSupressionSeconds = null;
                M_Original.m_CentreSupressionSeconds = null;
            }
        }

        /// <summary>
        /// Resets the original to the new current.
        /// </summary>
        public static void OnPostDeserialisation()
        {
            // Taking a copy makes the loaded state the baseline that HasChanges compares against.
            M_Original = new FilterSettings(M_Current);
        }

        /// <summary>
        /// Check for changes between current and original.
        /// </summary>
        /// <returns> True if changes are different. </returns>
        public static bool HasChanges()
        {
            // If either copy is missing, this reports no changes rather than throwing.
            return M_Current != null && M_Original != null && !M_Original.IsEqualTo(M_Current);
        }

        /// <summary>
        /// Set original to be current.
        /// </summary>
        public static void OnSaved()
        {
            // This is a copy, not a shared reference, so later edits to Current still show as
            // changes.
            M_Original = new FilterSettings(M_Current);
        }
        #endregion

        #region FilterSetting GUI Control
        public static FilterSettings Original
        {
            // Lazily creates default settings so readers never see null.
            get{ M_Original = M_Original == null ? new FilterSettings() : M_Original; return M_Original;}
            set{ M_Original = value; }
        }
        public static FilterSettings Current
        {
            get{ M_Current = M_Current == null ? new FilterSettings() : M_Current; return M_Current; }
            set{ M_Current = value;}
        }

        public static void Apply(FilterSettings filterSettings)
        {
            // Listeners are notified after the swap so they read the new settings.
            M_Current = filterSettings;
            if (SettingsChanged != null) SettingsChanged();
        }

        public static void Apply(PipeModel pipeModel)
        {
            // Throws if M_Current is null. The pipe model's filter replaces slot 1, and slots 2
            // and 3 are cleared to disabled.
            M_Current.m_Filter3 = new Filter(false);
            M_Current.m_Filter2 = new Filter(false);
            M_Current.m_Filter1 = pipeModel.GetFilter();
            if ( SettingsChanged != null ) SettingsChanged();
        }
        #endregion
        
        /// <summary>
        /// Initialise the M_Filter settings to a default lowcut=1 and highcut=2500 if in NoiseFloorMode.
        /// </summary>
        public FilterSettings()
        {
            // Noise-floor mode widens filter 1 to 1–2500 Hz and turns off centre suppression.
            if (M_bNoiseFloorTest)
            {
                m_Filter1 = new Filter(1, 2500);
                m_CentreSupressionSeconds = null;
            }

        }

        /// <summary>
        /// Get the centre-filter-supression range in seconds (+-ve values for both sides).
        /// </summary>
        /// <returns></returns>
        public Range GetCentreSupressionSeconds()
        {
            return m_CentreSupressionSeconds;
        }

        /// <summary>
        /// A better name for this would be total CS width in milliseconds
        /// Get the centre-filter-supression range in milliseconds. Use smallest compontent ie +-CS/2
        /// </summary>
        /// <returns></returns>
        public double GetCentreSupressionMilliseconds()
        {
            // This is the total width from the side nearest zero: -0.003..+0.001 s gives
            // 2*0.001*1000 = 2 ms. Null gives 0.
            return m_CentreSupressionSeconds != null ? 2 * m_CentreSupressionSeconds.SmallestAbsolute() * 1000 : 0;
        }

        /// <summary>
        /// Clone copy constructor.
        /// </summary>
        public FilterSettings( FilterSettings filterSettings )
        {
            // clone the object
            m_Filter1 = filterSettings.m_Filter1.Clone();
            // Throws if the source has a null filter slot.
            m_Filter2 = filterSettings.m_Filter2.Clone();
            m_Filter3 = filterSettings.m_Filter3.Clone();

            // Null centre suppression is kept null, so noise-floor and from-file states survive
            // copying.
            m_CentreSupressionSeconds = filterSettings.m_CentreSupressionSeconds != null ? filterSettings.m_CentreSupressionSeconds.Clone() : null;

            m_bSpikerFilter             = filterSettings.m_bSpikerFilter;
            m_SpikerFilterLength        = filterSettings.m_SpikerFilterLength;
            m_bSpectralWhitening        = filterSettings.m_bSpectralWhitening;

            m_bWhitenAutoFilter         = filterSettings.m_bWhitenAutoFilter;
            m_bAutoFilter               = filterSettings.m_bAutoFilter;
            m_eAutoFilterType           = filterSettings.m_eAutoFilterType;
            m_bNormalization            = filterSettings.m_bNormalization;
            m_bOptimiseAutoFilter       = filterSettings.m_bOptimiseAutoFilter;
        }

        /// <summary>
        /// Returns a list of only those filters that are marked as enabled.
        /// </summary>
        /// <returns></returns>
        public List<Filter> GetFilters()
        {
            List<Filter> filters = new List<Filter>();
            // The order stays slot 1, 2, 3; disabled slots are skipped.
            if (m_Filter1.Enabled)
            {
                filters.Add( m_Filter1 );
            }
            if (m_Filter2.Enabled)
            {
                filters.Add( m_Filter2 );
            }
            if (m_Filter3.Enabled)
            {
                filters.Add( m_Filter3 );
            }

            return filters;
        }

        /// <summary>
        /// This function currently requires all properties to be the same for equality.
        /// </summary>
        /// <param name="filterSettings"></param>
        /// <returns></returns>
        public bool IsEqualTo( FilterSettings filterSettings )
        {
            // Range == treats two nulls as equal and a null against a non-null as unequal.
            // m_bSetByEditor is left out, so setting the flag never counts as a change.
            bool equal =         m_Filter1.IsEqualTo( filterSettings.m_Filter1 )
                                 && m_Filter2.IsEqualTo( filterSettings.m_Filter2 )
                                 && m_Filter3.IsEqualTo( filterSettings.m_Filter3 )
                                 && m_CentreSupressionSeconds           == filterSettings.m_CentreSupressionSeconds

                                 && m_bSpikerFilter              == filterSettings.m_bSpikerFilter
                                 && m_SpikerFilterLength         == filterSettings.m_SpikerFilterLength
                                 && m_bSpectralWhitening         == filterSettings.m_bSpectralWhitening

                                 && m_bWhitenAutoFilter          == filterSettings.m_bWhitenAutoFilter
                                 && m_bAutoFilter                == filterSettings.m_bAutoFilter
                                 && m_eAutoFilterType            == filterSettings.m_eAutoFilterType
                                 && m_bNormalization             == filterSettings.m_bNormalization
                                 && m_bOptimiseAutoFilter        == filterSettings.m_bOptimiseAutoFilter;

            return equal;
        }

        /// <summary>
        /// Sets a predefined filter into the specified filterslot.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="iIndex"></param>
        public void AddFilter( Filter filter, int iIndex )
        {
            // Indices other than 1 to 3 are silently ignored.
            if( iIndex == 1 )
            {
                m_Filter1 = filter;
            }
            else if( iIndex == 2 )
            {
                m_Filter2 = filter;
            }
            else if( iIndex == 3 )
            {
                m_Filter3 = filter;
            }
        }

        public Range CentreSupressionSeconds
        {
            get{ return m_CentreSupressionSeconds; }
            set{ m_CentreSupressionSeconds = value; }
        }
    }


    /// <summary>
    /// This class allows for better calculations about different frequency ranges.
    /// </summary>
    public class Range : IComparable
    {
        #region members
        protected double    m_High;
        protected double    m_Low;
        #endregion
        public Range()
        {

        }

        public Range( double low, double high )
        {
            m_Low   = low;
            m_High  = high;
        }

        public Range Clone()
        {
            Range range = new Range();
            range.m_Low = m_Low;
            range.m_High = m_High;
            return range;
        }

        public double Low
        {
            get { return m_Low; }
            set{ m_Low = value; }
        }

        /// <summary>
        /// Return the component of the range that's closest to 0 and return it's absolute value.
        /// </summary>
        /// <returns></returns>
        public double SmallestAbsolute()
        {
            // Uses the bound nearest zero, so an asymmetric range is treated as the narrower
            // symmetric one.
            return (Math.Abs(m_Low) < Math.Abs(m_High)) ? Math.Abs(m_Low) : Math.Abs(m_High);
        }

        /// <summary>
        /// Get the size of the current range
        /// </summary>
        /// <returns></returns>
        public double Size()
        {
            return m_High - m_Low;
        }

        public bool Includes( double value )
        {
            return m_Low <= value && value <= m_High;
        }

        public double High
        {
            get { return m_High; }
            set { m_High = value; }
        }

        public int CompareTo( object obj )
        {
            // Sorts by the lower bound only. Throws if obj is not a Range.
            return m_Low.CompareTo(( (Range) obj).m_Low );
        }

        /// <summary>
        /// Returns the containing range in order to merge them together.
        /// Othwerwise returns null if they overlap.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public Range Containing( Range range )
        {
            // Returns whichever range encloses the other, or null when neither does, even if they
            // overlap.
            if (m_High >= range.m_High && m_Low <= range.m_Low)
                return this;
            else if (range.m_High >= m_High && range.m_Low <= m_Low)
                return range;
            else
                return null;
        }

        protected virtual double GetMax()
        {
            return Double.MaxValue;
        }

        /// <summary>
        /// Containment is tried first so an enclosing range is returned as is; otherwise a new
        /// merged span is built.
        /// </summary>
        protected Range OverlappingOrContaining( Range range )
        {
            Range retRange = range.Containing( this );
            if (retRange == null) retRange = range.Overlapping( this );
            return retRange;
        }

        protected Range Overlapping( Range range )
        {
            // The test is strict, so ranges that only touch, such as 0–10 and 10–20, are not
            // merged.
            if ((m_High > range.m_Low && m_Low < range.m_High) || (range.m_High > m_Low && range.m_Low < m_High))
            {
                double high = m_High > range.m_High ? m_High : range.m_High;
                double low = m_Low < range.m_Low ? m_Low : range.m_Low;
                return new Range( low, high );
            }
            else
                return null;
        }

        public bool IsValid()
        {
            // The upper bound is checked against GetMax; Filter can supply its own limit.
            return m_Low < m_High && m_High <= GetMax();
        }

        public override int GetHashCode()
        {
            // The product is truncated, so many ranges share a hash; Equals stays exact.
            return ( (int) ( m_Low * m_High) );
        }

        public override string ToString()
        {
            return GetType().Name + "{ " + m_Low + " " + m_High + " }";
        }

        #region Equality
        public static bool operator ==( Range x, Range y )
        {
            bool x_null = System.Object.ReferenceEquals(x,null);
            bool y_null = System.Object.ReferenceEquals(y,null);
            if( x_null != y_null )
                return false;

            if( x_null && y_null )
                return true;

            // x.IsEqualTo(y) is used, so the left operand's type decides whether subtypes count as
            // equal.
            return x.IsEqualTo( y );
        }

        public static bool operator !=( Range x, Range y )
        {
            return !(x==y);
        }

        public override bool Equals( object obj )
        {
            return IsEqualTo( obj );
        }

        public virtual bool IsEqualTo( object obj )
        {
            // A non-Range object throws on the cast before the null check is reached.
            Range range = (Range)obj;
            return ( obj != null && this.GetType().IsAssignableFrom(range.GetType()) && m_Low == range.m_Low && m_High == range.m_High );
        }
        #endregion

        /// <summary>
        /// Checks to see if the given new filter boundary is alone, or overlapping/encapsulated/encapsulating the other known filter
        /// in the boundary array passed to it.
        /// </summary>
        /// <param name="newFilter"></param>
        /// <param name="currentFilter"></param>
        /// <returns></returns>
        private static bool GUICheckFilterBoundaries( Range newFilter, Range currentFilter )
        {
            // Equal boundaries match none of the cases, so identical or edge-sharing ranges are
            // not reported.
            if (newFilter.Low  > currentFilter.Low
                && newFilter.High < currentFilter.High)
                return true;
            else if (newFilter.Low  < currentFilter.Low
                     && newFilter.High > currentFilter.High)
                return true;
            else if (newFilter.High > currentFilter.Low
                     && newFilter.Low  < currentFilter.Low)
                return true;
            else if (newFilter.High > currentFilter.High
                     && newFilter.Low  < currentFilter.High)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Check to see if new range is already contained within a currently known range... if so remove the old one.
        /// </summary>
        /// <param name="ranges"></param>
        /// <param name="newRange"></param>
        /// <returns></returns>
        public static List<Range> GUIAddRangeTo( List<Range> ranges, Range newRange )
        {
            // Works on a copy; the caller's list is never changed.
            List<Range> filterBoundaries = new List<Range>( ranges );
            filterBoundaries.Add( newRange );

            if (filterBoundaries.Count == 1)
            {
                return filterBoundaries;
            }

            // Build clone that we iterate over that has the new boundary added already            
            Range[] tempArray = filterBoundaries.ToArray();
            foreach (Range r in tempArray)
            {
                // The list includes newRange itself, which never matches itself, so only the other
                // ranges can be removed.
                if (GUICheckFilterBoundaries( newRange, r ))
                {
                    filterBoundaries.Remove( r );
                }
            }

            // Hack to replicate old filter boundary restriction that kept the array at no greater than 3.
            if (filterBoundaries.Count > 3)
                filterBoundaries.RemoveAt( 0 );

            // Sort the array so that they are processed in order in the GUI
            filterBoundaries.Sort();

            return filterBoundaries;
        }

        /// <summary>
        /// Function for playing with the pipeline filter settings.
        /// </summary>
        /// <param name="ranges"></param>
        /// <returns></returns>
        public static List<Range> BandpassRangesFrom( List<Range> ranges )
        {
            // The merge loop repeats until no pair overlaps or contains another, so the output
            // ranges are disjoint apart from touching edges.
            List<Range> mergedRanges = new List<Range>( ranges );
            Range r1 = null, r2 = null, retRange;

            if (mergedRanges.Count < 2)
            {
                return mergedRanges;
            }

            do
            {
                retRange = null;
                // Combinations are rebuilt after each merge because the list has changed.
                Combinatorial.Combinations combinations = new Combinatorial.Combinations( mergedRanges.ToArray(), 2 );
                combinations.MoveNext();
                do
                {
                    Array combination = (Array)combinations.Current;
                    // Each combination holds two ranges, so this loop checks only the single pair.
                    for (int i = 0; i + 1 < combination.Length && retRange == null; i++)
                    {
                        r1 = (Range)combination.GetValue( i );
                        r2 = (Range)combination.GetValue( i + 1 );
                        retRange = r1.OverlappingOrContaining( r2 );
                    }
                }
                while (combinations.MoveNext() && retRange == null && mergedRanges.Count > 1);

                if (retRange != null)
                {
                    // The pair found is replaced by its merge: 0–10 and 5–20 become 0–20.
                    mergedRanges.Remove( r1 );
                    mergedRanges.Remove( r2 );
                    mergedRanges.Add( retRange );
                }
            }
            while (retRange != null && mergedRanges.Count > 1);

            // Sort the array after all processing
            mergedRanges.Sort();

            return mergedRanges;
        }
    }



/// <summary>
/// Specialized range that represents the valid filter boundaries for correlation pipeline.
/// <see cref="Range"/>
/// </summary>
public class Filter : Range
{
        #region attributes
      /// <summary>
       /// Field to hold the sample rate of the DSP engine.
      /// Guarantees that filters won't try to function outside of the allowable sample boundaries.
       /// It defaults to the built in constant until the setter is called with a different value.
       /// </summary>
        private int m_SampleRate = Correlation.M_SampleRate;

        private bool m_bEnabled = false;
        #endregion

        #region paramatized constructors
      /// <summary>
       /// create an intial freq 0 to freq 0 filter
      /// </summary>
       public Filter()
        {
            
        }

        public static Filter Default()
        {
            // The default filter comes from the default material's accelerometer settings.
            return Material.GetDefaultMaterial().GetFilter( Transducer.TransducerTypeEnum.Accelerometer );
        }
        
        public static double GetMaxS()
        {
            return M_Max;
        }

        /// <summary>
        /// initialises m_Low and m_High to zero
        /// </summary>
        /// <param name="bEnabled"> if enabled, this filter is used to filter incomming signals</param>
        public Filter(bool bEnabled)
        {
            m_bEnabled = bEnabled;
            m_Low = 0.0f;
            m_High = 0.0f;
        }

        public Filter Clone()
        {
            // The new filter uses the current built-in sample rate, not this instance's rate.
            Filter filter = new Filter( m_Low, m_High );
            filter.m_bEnabled = m_bEnabled;
            return filter;
        }


        /// <summary>
        /// sets M_Low and M_High - using member variable M_SampleRate.
        /// Sets M_Low & M_High form coefficients.
        /// </summary>
        /// <param name="lowCoefficient"> low coefficient, value should be bounded as 0 &lt;= lowCoeff &lt;=1</param>
        /// <param name="highCoefficient"> Top coefficient, value should be bounded as 0 &lt;= highCoeff &lt;=1</param>
        /// <param name="bCoefficents"> save computation for user by converting coefficients to correct float<p>
        /// Made redundant due to changes in model.
        /// </p>
        /// </param>
        public Filter(double lowCoefficient, double highCoefficient, bool bCoefficents)
        {
            m_bEnabled = true;
            // Coefficients are fractions of the sample rate; the cast to float drops precision.
            m_Low = (float)(lowCoefficient*m_SampleRate);
            m_High = (float)(highCoefficient*m_SampleRate);
        }

        /// <summary>
        /// initialises m_Low, m_High with the given values, and m_SampleRate to the built in sample rate
        /// </summary>
        /// <param name="a_fltLowFrequency"> lower frequency value</param>
        /// <param name="a_fltHighFrequency"> upper frequency value</param>
        public Filter(double a_fltLowFrequency,double a_fltHighFrequency)
            : base(a_fltLowFrequency,a_fltHighFrequency)
        {
            m_bEnabled = true;
            m_SampleRate = Correlation.M_SampleRate;
        }
        #endregion

        #region settors and gettors for m_Low and m_High
        /// <summary>
        /// <para>gets or sets <see cref="Range.m_Low"/>.</para>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public double LowFrequency
        {
            get{return base.m_Low;}
            set{base.m_Low = value;}
        }

        [System.Xml.Serialization.XmlIgnore()]
        public double LowCoefficient
        {
            // Coefficients divide by the sample rate; a zero rate gives infinity or NaN.
            get { return base.m_Low / m_SampleRate; }
        }

        /// <summary>
        /// <para>gets or sets <see cref="Range.m_High"/>.</para>
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public double HighFrequency
        {
            get {return base.m_High;}
            set {base.m_High = value;}
        }

        [System.Xml.Serialization.XmlIgnore()]
        public double HighCoefficient
        {
            get { return base.m_High / m_SampleRate; }
        }
        #endregion

        #region externalops

        public override string ToString()
        {
            return GetType().Name + "{ " + m_Low + "Hz " + m_High + "Hz " + m_SampleRate + "/s }";
        }

        #region Equality
        public static bool operator ==(Filter x, Filter y)
        {
            bool x_null = System.Object.ReferenceEquals(x, null);
            bool y_null = System.Object.ReferenceEquals(y, null);
            if (x_null != y_null)
                return false;

            if (x_null && y_null)
                return true;

            return x.IsEqualTo(y);
        }

        public override bool Equals(Object obj)
        {
            // A non-Filter object becomes null here and compares unequal.
            return (this == obj as Filter);
        }

        public static bool operator !=(Filter x, Filter y)
        {
            return !(x == y);
        }

        public override int GetHashCode()
        {
            return (base.GetHashCode() * m_SampleRate);
        }

        public override bool IsEqualTo(object obj)
        {
            Filter filter = (Filter)obj;
            // Equality needs the enabled flag, both bounds and the sample rate to match.
            return (obj != null && this.GetType().IsAssignableFrom(filter.GetType()) && m_bEnabled == filter.m_bEnabled && base.IsEqualTo(obj) && m_SampleRate == filter.m_SampleRate);
        }
        #endregion

        #region filter 'enabled' controls

        public bool Enabled
        {
            get{return m_bEnabled;}
            set{m_bEnabled = value;}
        }
        #endregion
        #endregion
        #region static
        /// <summary>
        /// Exposed through GetMaxS. Filter does not override GetMax, so IsValid still checks
        /// against Double.MaxValue.
        /// </summary>
        private static double M_Max = 2500d;
        #endregion
    }
}
