/*
 * Holds a pipe run between leak-correlation sensors: an ordered list of pipe sections, left,
 * middle and right transducers identified by colour, the middle sensor's distance from the left
 * end, and correlation and calculation settings. Total length, combined time of flight plus margin
 * and the filter band are derived from the sections by summing or widening. Edits are reported
 * synchronously through PipeModelChanged. Unsaved edits are tracked by m_blnHasChanged and
 * m_bSaved, which OnSaved and OnPostDeserialisation reset. Each instance subscribes to the static
 * Material.MaterialChanged event in its constructor and stays subscribed until Dispose is called.
 * CopyForTranducers cuts a two-sensor sub-model for any pair of sensors out of the layout.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Valmebex.Common;
using System.Linq;
using Extensions;
using Valmebex.CorrelatorDSP;

namespace Valmebex.Correlators.Entities
{
    public class PipeModel
    {
        /// <summary>
        /// Aliases share the numeric value of the member they name, so a handler receiving Setup
        /// cannot tell it from Changed, NumPipes or PipeComponentsChange; test against the base
        /// members.
        /// </summary>
        public enum ePipeChange
        {
            Selected,
            Changed,
            TransducersChanged,
            END_LENGTH,
            MaterialChange,
            Selection = Selected,
            NumPipes = Changed, PipeComponentsChange = Changed, PipeModelChange_Length = Changed, Setup = Changed,
            TransducerType = TransducersChanged, TransducersChange = TransducersChanged
        }

        /// <summary>
        /// Aliases compare equal to their base value, so ThreeChannel, FormulaC and
        /// eCorrelateExternal all pass the LocateLeaksThreeSensor tests in IsThreeChannel and
        /// HasRefinedPosition.
        /// </summary>
        public enum eCorrelationMode
        {
            LocateLeaksTwoSensor,
            LocateLeaksThreeSensor,
            Unknown,
            TwoChannel = LocateLeaksTwoSensor, TwoTransducers = LocateLeaksTwoSensor,
            ThreeChannel = LocateLeaksThreeSensor, ThreeTransducers = LocateLeaksThreeSensor, eCorrelateExternal = LocateLeaksThreeSensor, FormulaC = LocateLeaksThreeSensor,
            Undefined = Unknown
        }

        public enum eCalculationMode
        {
            ThreeSensor,
            TwoSensorsOutofBracket,
            TwoSensorsBetween,
            Unknown
        }

        public static int M_MaxPipeSections = 6;

        public delegate void dlgPipeModelChanged(PipeModel pipeModel, ePipeChange pipeChange);
        public event dlgPipeModelChanged PipeModelChanged;

        /// <summary>
        /// Set only through Select; Clone and Apply do not copy it.
        /// </summary>
        private PipeSection m_SelectedPipeSection;
        private List<PipeSection> m_PipeSections;
        private Transducer m_LeftTransducer;
        private Transducer m_MiddleTransducer;
        private Transducer m_RightTransducer;
        /// <summary>
        /// Measured along the summed section lengths from the left end; SetValues clamps it into
        /// the pipe and Reverse mirrors it.
        /// </summary>
        private double m_MiddleTransducerDistanceFromLeft;
        /// <summary>
        /// Cached sum of the sections' values; GetTimeofFlightPlusMargin treats zero as not yet
        /// computed.
        /// </summary>
        private double m_TimeofFlightPlusMargin;
        private double m_CalculatedVelocity;
        private double m_RefinedLeakPosition;
        private bool m_bSaved;
        private bool m_blnHasChanged;
        private bool m_blnIsReversed;
        private bool m_bUseCalculatedVelocity;
        private eCorrelationMode m_eCorrelationMode;
        private eCalculationMode m_eCalculationMode;
        private bool m_bRefinedLeakPositionIsFromLeft;

        /// <summary>
        /// Replaces transducers and sections with copies, so the model never shares them with the
        /// source, and each section is cloned with this model as owner. The sections must be in
        /// place before GetLength clamps the middle distance. bSilently suppresses the event so
        /// callers can copy further fields and raise a single event afterwards.
        /// </summary>
        private void SetValues(
            Transducer left,
            Transducer middle,
            Transducer right,
            double distance,
            List<PipeSection> sections,
            bool bSilently)
        {
            m_LeftTransducer = left.Clone();
            m_MiddleTransducer = middle.Clone();
            m_RightTransducer = right.Clone();
            m_PipeSections.Clear();
            foreach (PipeSection psSource in sections)
            {
                m_PipeSections.Add(psSource.Clone(this));
            }

            // Keeps the middle inside the pipe: for a length of 100, a distance of 30 stays 30,
            // while 100 or 120 becomes 50; with no sections the length is 0 and the distance
            // becomes 0.
            m_MiddleTransducerDistanceFromLeft = (GetLength() > distance) ? distance : GetLength() / 2;

            m_blnHasChanged = true;
            // Recomputed here because the section list has just been replaced.
            CalculateTimeofFlightPlusMargin();
            if (!bSilently)
            {
                CallPipeModelChanged(ePipeChange.Changed);
            }
        }

        /// <summary>
        /// Handler for the static Material.MaterialChanged event: the model's cached total is
        /// recomputed before the sections are notified, then Changed is raised.
        /// </summary>
        private void OnMaterialChanged()
        {
            m_blnHasChanged = true;
            CalculateTimeofFlightPlusMargin();
            foreach (PipeSection section in m_PipeSections)
            {
                section.OnMaterialChanged();
            }
            if (PipeModelChanged != null)
                PipeModelChanged(this, ePipeChange.Changed);
        }

        /// <summary>
        /// True when the pair is the middle sensor plus an outer one at the same point: the middle
        /// at distance 0 with the left sensor, or at the full length with the right. The doubles
        /// are compared exactly, so a middle at 99.999 on a pipe of length 100 is not coincident.
        /// </summary>
        private bool IsLeftAndRightCoincident(Transducer left, Transducer right)
        {
            return
                IsMiddleEnabled(left, right) &&
                ((IsLeftEnabled(left, right) && m_MiddleTransducerDistanceFromLeft == 0) ||
                (IsRightEnabled(left, right) && m_MiddleTransducerDistanceFromLeft == GetLength()));
        }

        private bool IsMiddleEnabled(Transducer left, Transducer right)
        {
            return IsEnabled(left, right, m_MiddleTransducer);
        }

        private bool IsLeftEnabled(Transducer left, Transducer right)
        {
            return IsEnabled(left, right, m_LeftTransducer);
        }

        private bool IsRightEnabled(Transducer left, Transducer right)
        {
            return IsEnabled(left, right, m_RightTransducer);
        }

        /// <summary>
        /// A model transducer belongs to the requested pair when its colour is known and matches
        /// either argument's colour, so the order of the pair does not matter.
        /// </summary>
        private bool IsEnabled(Transducer left, Transducer right, Transducer pipeTransducer)
        {
            return !pipeTransducer.IsUnknown() &&
                    ((left.colorId == pipeTransducer.colorId) ||
                     (right.colorId == pipeTransducer.colorId));
        }

        private void BasicInitialise()
        {
        }

        /// <summary>
        /// Sums the section values; an empty list gives 0.
        /// </summary>
        public void CalculateTimeofFlightPlusMargin()
        {
            m_TimeofFlightPlusMargin = 0;
            foreach (PipeSection section in m_PipeSections)
            {
                m_TimeofFlightPlusMargin += section.GetTimeofFlightPlusMargin();
            }
        }

        /// <summary>
        /// Left and right are included even when unknown; the middle only when its colour is known.
        /// </summary>
        private List<Transducer> GetTransducers()
        {
            var transducers = new List<Transducer>();
            transducers.Add(m_LeftTransducer);
            if (!m_MiddleTransducer.IsUnknown())
            {
                transducers.Add(m_MiddleTransducer);
            }
            transducers.Add(m_RightTransducer);
            return transducers;
        }

        /// <summary>
        /// Hydrophone takes priority: if any listed transducer is a hydrophone, the result is
        /// Hydrophone even when the others are accelerometers. Both accelerometer kinds map to
        /// Accelerometer.
        /// </summary>
        public Transducer.TransducerTypeEnum GetTransducerType()
        {
            var transducers = GetTransducers();
            Transducer transducer = null;

            // If we have hydrophones then use this filter
            transducer = transducers.Find(t => t.TransducerType == Transducer.TransducerTypeEnum.Hydrophone);
            if (transducer != null)
            {
                return Transducer.TransducerTypeEnum.Hydrophone;
            }

            // If we have none, will the default(accelerometer) be in use- use this filter
            transducer = transducers.Find(t => t.TransducerType == Transducer.TransducerTypeEnum.Accelerometer ||
                                                     t.TransducerType == Transducer.TransducerTypeEnum.InternalAccelerometer);
            if (transducer != null)
            {
                return Transducer.TransducerTypeEnum.Accelerometer;
            }

            return Transducer.TransducerTypeEnum.NoTransducerConnected;
        }

        /// <summary>
        /// Stores a copy in the slot named by its position; any position other than left or middle,
        /// including none, lands in the right slot.
        /// </summary>
        private void SetTransducer(Transducer transducer)
        {
            if (transducer.position == Transducer.Position.left)
                m_LeftTransducer = transducer.Clone();
            else if (transducer.position == Transducer.Position.middle)
                m_MiddleTransducer = transducer.Clone();
            else
                m_RightTransducer = transducer.Clone();
        }

        /// <summary>
        /// Returns the stored instance, not a copy; any position other than left or middle gives
        /// the right transducer.
        /// </summary>
        private Transducer GetTransducer(Transducer.Position position)
        {
            return position == Transducer.Position.left ? m_LeftTransducer : position == Transducer.Position.middle ? m_MiddleTransducer : m_RightTransducer;
        }

        public void SetHasChanged(bool bHasChanged)
        {
            m_blnHasChanged = bHasChanged;
        }

        public bool IsReversed
        {
            get
            {
                return m_blnIsReversed;
            }
            set
            {
                m_blnIsReversed = value;
            }
        }

        public static double GetMaxTimeOfFlightPlusMargin()
        {
            return 2;
        }

        /// <summary>
        /// Also sets the type on the middle transducer when its colour is unknown.
        /// </summary>
        public void UseTransducerType(Transducer.TransducerTypeEnum transducerType)
        {
            m_LeftTransducer.TransducerType = transducerType;
            m_MiddleTransducer.TransducerType = transducerType;
            m_RightTransducer.TransducerType = transducerType;
        }

        /// <summary>
        /// The band covers the starting filter and every section's material filter for the current
        /// transducer type, taking the lowest low and the highest high. For example, a start of
        /// 200–800 with sections at 100–600 and 300–1200 gives 100–1200. The start is the editor's
        /// filter when FilterSettings.SetByEditorS is set, otherwise the first section's. If that
        /// start is null, the default material's accelerometer filter is returned instead.
        /// </summary>
        public Filter GetFilter()
        {
            Transducer.TransducerTypeEnum transducerType = this.GetTransducerType();

            Filter filter = FilterSettings.SetByEditorS ?
                            FilterSettings.Current.m_Filter1 :
                            m_PipeSections.Count > 0 ? m_PipeSections[0].Material.GetFilter(transducerType) : null;

            if (filter == null)
            {
                return Material.GetDefaultMaterial().GetFilter(Transducer.TransducerTypeEnum.Accelerometer);
            }
            else
            {
                var highFrequency = filter.HighFrequency;
                var lowFrequency = filter.LowFrequency;

                foreach (PipeSection section in m_PipeSections)
                {
                    filter = section.Material.GetFilter(transducerType);
                    lowFrequency = filter.LowFrequency < lowFrequency ? filter.LowFrequency : lowFrequency;
                    highFrequency = filter.HighFrequency > highFrequency ? filter.HighFrequency : highFrequency;
                }

                // The materials' filters are only read; a new Filter carries the widened band.
                return new Filter(lowFrequency, highFrequency);
            }
        }

        public static double GetMinLength()
        {
            return 5;
        }

        /// <summary>
        /// Sum of section lengths; it is 0 with no sections, a case SetValues and OnCorrelationMode
        /// handle separately.
        /// </summary>
        public double GetLength()
        {
            double length = 0;
            foreach (PipeSection section in m_PipeSections)
            {
                length += section.Length;
            }
            return length;
        }

        public Transducer LeftTransducer { get { return m_LeftTransducer; } set { m_LeftTransducer = value; } }
        public Transducer MiddleTransducer { get { return m_MiddleTransducer; } set { m_MiddleTransducer = value; } }
        /// <summary>
        /// These setters overwrite the change flag with whether the value differs, so assigning an
        /// unchanged value clears a change recorded earlier. RefinedLeakPositionIsFromLeft and
        /// CorrelationMode leave the flag untouched.
        /// </summary>
        public double CalculatedVelocity { get { return m_CalculatedVelocity; } set { m_blnHasChanged = (m_CalculatedVelocity != value); m_CalculatedVelocity = value; } }
        public double RefinedLeakPosition { get { return m_RefinedLeakPosition; } set { m_blnHasChanged = (m_RefinedLeakPosition != value); m_RefinedLeakPosition = value; } }
        public bool UseCalculatedVelocity { get { return m_bUseCalculatedVelocity; } set { m_blnHasChanged = (m_bUseCalculatedVelocity != value); m_bUseCalculatedVelocity = value; } }
        public bool RefinedLeakPositionIsFromLeft { get { return m_bRefinedLeakPositionIsFromLeft; } set { m_bRefinedLeakPositionIsFromLeft = value; } }
        public eCalculationMode CalculationMode { get { return m_eCalculationMode; } set { m_blnHasChanged = (m_eCalculationMode != value); m_eCalculationMode = value; ; } }
        public eCorrelationMode CorrelationMode { get { return m_eCorrelationMode; } set { m_eCorrelationMode = value; } }

        /// <summary>
        /// The setter swaps the list without re-owning sections or recomputing the cached time of
        /// flight; after XML loading, OnPostDeserialisation does the re-owning.
        /// </summary>
        public List<PipeSection> PipeSections { get { return m_PipeSections; } set { m_PipeSections = value; } }
        /// <summary>
        /// Proxies the static Material.Current, so every model reads and writes the same list.
        /// </summary>
        public List<Material> Materials { get { return Material.Current; } set { Material.Current = value; } }

        public Transducer RightTransducer { get { return m_RightTransducer; } set { m_RightTransducer = value; } }
        public double MiddleTransducerDistanceFromLeft { get { return m_MiddleTransducerDistanceFromLeft; } set { m_MiddleTransducerDistanceFromLeft = value; } }
        /// <summary>
        /// Not serialized; a loaded model gets true from OnPostDeserialisation.
        /// </summary>
        [XmlIgnore]
        public bool Saved { get { return m_bSaved; } }

        //Constructors
        public PipeModel()
        {
            // The static event keeps this instance reachable until Dispose removes the handler, so
            // every model, including those made by Clone, needs Dispose to be released.
            Material.MaterialChanged += OnMaterialChanged;

            m_bSaved = false;
            m_blnHasChanged = false;
            m_TimeofFlightPlusMargin = 0.0;
            m_PipeSections = new List<PipeSection>();

            // Defaults are a red left, a blue right and a middle with the Unknown colour, which
            // every enabled test treats as absent. The list starts empty until Initialise adds a
            // default section.
            m_LeftTransducer = new Transducer(Transducer.ColorId.Red);
            m_MiddleTransducer = new Transducer(Transducer.ColorId.Unknown);
            m_RightTransducer = new Transducer(Transducer.ColorId.Blue);
            m_MiddleTransducerDistanceFromLeft = PipeSection.GetMinLength();

            m_CalculatedVelocity = 0.0;
            m_RefinedLeakPosition = 0.0;
            m_eCorrelationMode = eCorrelationMode.LocateLeaksTwoSensor;
            m_eCalculationMode = eCalculationMode.TwoSensorsBetween;
            m_bUseCalculatedVelocity = false;
        }

        /// <summary>
        /// Must run after XML deserialization: each section is given this model as owner, then the
        /// model is marked saved and unchanged.
        /// </summary>
        public void OnPostDeserialisation()
        {
            foreach (PipeSection section in m_PipeSections)
            {
                section.OnPostDeserialisation(this);
            }

            m_blnHasChanged = false;
            m_bSaved = true;
        }

        /// <summary>
        /// Also calls the static Material.OnSaved, which acts on the material list shared by all
        /// models.
        /// </summary>
        public void OnSaved()
        {
            m_blnHasChanged = false;
            m_bSaved = true;

            Material.OnSaved();
        }

        public void OnTransducerTypeChange(Transducer transducer)
        {
            // Looked up by colour. If no transducer has that colour, a new unattached transducer
            // is updated and the model itself does not change, so no change is raised.
            var trans = GetTransducer(transducer.colorId);
            trans.TransducerType = transducer.TransducerType;
            // The event fires only when the colour matches one of the model's known transducers.
            if (IsEnabled(transducer))
                CallPipeModelChanged(ePipeChange.TransducersChanged);
        }

        /// <summary>
        /// The change flag reflects only whether the mode differs; replacing the middle transducer
        /// does not set it. Any mode other than three-sensor removes the middle by giving it the
        /// Unknown colour.
        /// </summary>
        public void OnCorrelationMode(eCorrelationMode correlationMode, bool useExistingPipeModel)
        {
            m_blnHasChanged = (m_eCorrelationMode != correlationMode);
            m_eCorrelationMode = correlationMode;
            //Assign a spare colour to the middle
            if (correlationMode == eCorrelationMode.LocateLeaksThreeSensor)
            {
                // allColours holds the three sensor colours and outerColours the outer two. The
                // first colour left over becomes the middle sensor. If left and right share a
                // colour, the first remaining colour in the set's order is taken.
                var allColours = new Extensions.Set();
                var outerColours = new Extensions.Set();

                allColours.Add(Transducer.ColorId.Red);
                allColours.Add(Transducer.ColorId.Blue);
                allColours.Add(Transducer.ColorId.Yellow);

                outerColours.Add(m_LeftTransducer.colorId);
                outerColours.Add(m_RightTransducer.colorId);

                Extensions.Set difference = allColours.Difference(outerColours);
                System.Collections.IDictionaryEnumerator itr = difference.GetEnumerator();
                itr.MoveNext();

                m_MiddleTransducer = new Transducer((Transducer.ColorId)itr.Key);
                // The new middle takes the left sensor's transducer type.
                m_MiddleTransducer.TransducerType = m_LeftTransducer.TransducerType;
            }
            else
            {
                m_MiddleTransducer = new Transducer(Transducer.ColorId.Unknown);
            }
            // When false, the middle is placed at half the length (40 for a length of 80), or at
            // PipeSection.GetMinLength() when there are no sections; when true, the stored
            // distance is kept.
            if (!useExistingPipeModel)
            {
                m_MiddleTransducerDistanceFromLeft = ((GetLength() / 2) > 0) ? GetLength() / 2 : PipeSection.GetMinLength();
            }
        }

        public PipeSection GetSelection()
        {
            return m_SelectedPipeSection;
        }

        public void Select(PipeSection section)
        {
            m_SelectedPipeSection = section;
        }

        public void Initialise()
        {
            m_PipeSections.Add(PipeSection.DefaultSection(this));
        }

        /// <summary>
        /// Zero means not yet computed, so a model whose sections sum to zero recomputes on every
        /// call.
        /// </summary>
        public double GetTimeofFlightPlusMargin()
        {
            if (m_TimeofFlightPlusMargin == 0.0)
            {
                CalculateTimeofFlightPlusMargin();
            }
            return m_TimeofFlightPlusMargin;
        }

        /// <summary>
        /// Copies another model into this one in place, keeping this instance's subscribers and
        /// Material subscription. SetValues runs silently, so one Changed event is raised at the
        /// end, after the scalar fields and filter settings are updated. The selection is not
        /// copied. The result is marked changed, while Saved is taken from the source.
        /// </summary>
        public void Apply(PipeModel pipeModel)
        {
            SetValues(pipeModel.LeftTransducer,
                      pipeModel.MiddleTransducer,
                      pipeModel.RightTransducer,
                      pipeModel.MiddleTransducerDistanceFromLeft,
                      pipeModel.PipeSections,
                      true);

            m_eCalculationMode = pipeModel.m_eCalculationMode;
            m_eCorrelationMode = pipeModel.m_eCorrelationMode;
            m_CalculatedVelocity = pipeModel.m_CalculatedVelocity;
            m_RefinedLeakPosition = pipeModel.m_RefinedLeakPosition;
            m_bUseCalculatedVelocity = pipeModel.m_bUseCalculatedVelocity;
            m_bSaved = pipeModel.m_bSaved;
            m_blnHasChanged = true;
            m_blnIsReversed = pipeModel.m_blnIsReversed;

            // Filter settings follow the applied model unless the editor has set them.
            if (!FilterSettings.SetByEditorS)
            {
                FilterSettings.Apply(pipeModel);
            }

            CallPipeModelChanged(ePipeChange.Changed);
        }

        /// <summary>
        /// Deep copy: the new model owns cloned transducers and sections, and the change flag
        /// copied last overrides the true set by SetValues. Subscribers and selection are not
        /// carried over.
        /// </summary>
        public PipeModel Clone()
        {
            PipeModel pipeModel = new PipeModel();
            pipeModel.SetValues(m_LeftTransducer,
                                m_MiddleTransducer,
                                m_RightTransducer,
                                m_MiddleTransducerDistanceFromLeft,
                                m_PipeSections,
                                true);

            pipeModel.m_eCalculationMode = m_eCalculationMode;
            pipeModel.m_eCorrelationMode = m_eCorrelationMode;
            pipeModel.m_CalculatedVelocity = m_CalculatedVelocity;
            pipeModel.m_RefinedLeakPosition = m_RefinedLeakPosition;
            pipeModel.m_bUseCalculatedVelocity = m_bUseCalculatedVelocity;
            pipeModel.m_bSaved = m_bSaved;
            pipeModel.m_blnHasChanged = m_blnHasChanged;
            pipeModel.m_blnIsReversed = m_blnIsReversed;
            return pipeModel;
        }

        /// <summary>
        /// The middle always matches its own colour, so this is true exactly when the middle's
        /// colour is known.
        /// </summary>
        public bool IsMiddleTransducerEnabled()
        {
            return IsEnabled(m_MiddleTransducer);
        }

        /// <summary>
        /// True when the colour is known and matches the left, middle or right colour; the
        /// argument's other fields are ignored.
        /// </summary>
        public bool IsEnabled(Transducer transducer)
        {
            return !transducer.IsUnknown() &&
                        ((transducer.colorId == m_LeftTransducer.colorId) ||
                         (transducer.colorId == m_MiddleTransducer.colorId) ||
                         (transducer.colorId == m_RightTransducer.colorId));
        }

        /// <summary>
        /// Handlers run synchronously on the calling thread before this returns.
        /// </summary>
        public void CallPipeModelChanged(ePipeChange pipeChange)
        {
            if (PipeModelChanged != null)
            {
                PipeModelChanged(this, pipeChange);
            }
        }

        public void Dispose()
        {
            Material.MaterialChanged -= OnMaterialChanged;
        }

        /// <summary>
        /// Slots are found with ==: 1 for left, 2 for middle, and anything else counts as 3. For
        /// example, passing the right transducer as left and the left transducer as right gives 3
        /// &gt; 1, so the result is true.
        /// </summary>
        public bool IsReversed2(Transducer left, Transducer right)
        {
            int lGlobalPosition = (m_LeftTransducer == left) ? 1 : (m_MiddleTransducer == left) ? 2 : 3;
            int rGlobalPosition = (m_LeftTransducer == right) ? 1 : (m_MiddleTransducer == right) ? 2 : 3;

            return (lGlobalPosition > rGlobalPosition);
        }

        public bool IsThreeChannel()
        {
            return m_eCorrelationMode == eCorrelationMode.LocateLeaksThreeSensor;
        }

        /// <summary>
        /// Compares only the outer transducers, with ==.
        /// </summary>
        public bool IsOuter(PipeModel pipeModel)
        {
            return m_LeftTransducer == pipeModel.LeftTransducer && m_RightTransducer == pipeModel.RightTransducer;
        }

        /// <summary>
        /// Inspects only the first section: the model is empty when there are no sections or the
        /// first has zero diameter and zero length, whatever later sections hold.
        /// </summary>
        public bool IsEmpty()
        {
            PipeSection section = m_PipeSections.Count > 0 ? m_PipeSections[0] : null;
            return (section == null || (section.Diameter == 0 && section.Length == 0));
        }

        /// <summary>
        /// Builds a two-sensor model holding only the pipe between the chosen pair. The pair may be
        /// given in either order, but sections keep this model's left-to-right order. Correlation
        /// settings, velocity and the other scalar fields come from Clone.
        /// </summary>
        public PipeModel CopyForTranducers(Transducer left, Transducer right)
        {
            PipeModel pipeModel = Clone();

            var pipeSections = new List<PipeSection>();

            // leftEnabled: this model's left sensor is in the pair, so sections are taken from the
            // start. leftIsMiddle: the pair is middle and right, so only the part of the middle's
            // section after the middle is kept. allAreOne: the pair is left and middle, so copying
            // stops at the middle.
            bool leftEnabled = IsLeftEnabled(left, right);
            bool leftIsMiddle = IsMiddleEnabled(left, right) && IsRightEnabled(left, right);
            bool allAreOne = IsLeftEnabled(left, right) && IsMiddleEnabled(left, right);

            bool abort = false;
            bool seenGreen = false;
            // Each section length is subtracted from this; the first section whose length exceeds
            // the remainder holds the middle.
            double distanceFromLeft = m_MiddleTransducerDistanceFromLeft;

            // An unknown or absent colour, or two sensors at the same point, gives a placeholder
            // model with a single section of Unknown material built with zeros, left marked
            // changed.
            if (!IsEnabled(left) || !IsEnabled(right) || IsLeftAndRightCoincident(left, right))
            {
                PipeSection middle = new PipeSection(pipeModel, Material.GetMaterial((int)Material.e_enuMaterials.Unknown), 0, 0);
                pipeSections.Add(middle);

                pipeModel.SetValues(GetTransducer(left.colorId), new Transducer(Transducer.ColorId.Unknown), GetTransducer(right.colorId), 0, pipeSections, true);
                return pipeModel;
            }

            foreach (PipeSection section in m_PipeSections)
            {
                // seenGreen prevents a second split: once past the middle, distanceFromLeft is
                // negative and would pass the length test for every later section.
                if (!seenGreen && IsMiddleEnabled(left, right) && distanceFromLeft < section.Length)
                {
                    // With sections of 40 and 60 and the middle at 50, the middle lies 10 into the
                    // second section: the left-middle pair keeps 40 plus 10, and the middle-right
                    // pair keeps 60 - 10 = 50.
                    double length = !leftIsMiddle ? distanceFromLeft : section.Length - distanceFromLeft;

                    PipeSection newSection = section.Clone(pipeModel);
                    newSection.Length = length;
                    pipeSections.Add(newSection);

                    leftEnabled = true;
                    abort = allAreOne;
                    seenGreen = true;
                }
                else if (leftEnabled)
                {
                    // Added as is; SetValues clones it for the new model.
                    pipeSections.Add(section);
                }
                distanceFromLeft = distanceFromLeft - section.Length;
                if (abort)
                {
                    break;
                }
            }
            // The result has no middle and a distance of 0, and is marked unchanged.
            pipeModel.SetValues(GetTransducer(left.colorId), new Transducer(Transducer.ColorId.Unknown), GetTransducer(right.colorId), 0, pipeSections, true);
            pipeModel.m_blnHasChanged = false;
            return pipeModel;
        }

        /// <summary>
        /// Puts the colour at the chosen position and moves the transducer that stood there into
        /// the slot the colour left, swapping the two. When the colour is in no other slot, it just
        /// overwrites the chosen slot. Positions are reset first, so lookups by position use the
        /// standard layout.
        /// </summary>
        public void SetTransducer(Transducer.ColorId selectedColour, Transducer.Position selectedPosition)
        {
            //Reset all transducers to their original position
            m_LeftTransducer.position = Transducer.Position.left;
            m_MiddleTransducer.position = Transducer.Position.middle;
            m_RightTransducer.position = Transducer.Position.right;
            // If no transducer has the colour, a new one with that colour is used.
            var curTransducer = GetTransducer(selectedColour).Clone();
            curTransducer.position = selectedPosition;
            var curTransducer_orig = GetTransducer(selectedPosition);
            Transducer.Position availablePosition = Transducer.Position.none;

            // GetTransducers skips an unknown middle, so an unknown middle is never the slot the
            // colour is taken from.
            foreach (Transducer transducer in GetTransducers())
            {
                if (transducer.position != selectedPosition && transducer.colorId == selectedColour)
                {
                    availablePosition = transducer.position;
                }
            }

            if (availablePosition != Transducer.Position.none)
            {
                var transducer = curTransducer_orig.Clone();
                // Moving into an unknown middle would put an Unknown transducer in the outer slot.
                // Instead, that slot gets the first of three fresh coloured transducers left after
                // removing the moving one and the other outer one.
                if (selectedPosition == Transducer.Position.middle && curTransducer_orig.IsUnknown())
                {
                    var allTransducers = new Extensions.Set();

                    var usedTransducers = new Extensions.Set();

                    allTransducers.Add(new Transducer(Transducer.ColorId.Red));
                    allTransducers.Add(new Transducer(Transducer.ColorId.Blue));
                    allTransducers.Add(new Transducer(Transducer.ColorId.Yellow));

                    usedTransducers.Add(curTransducer);
                    var pos = (availablePosition == Transducer.Position.left ? Transducer.Position.right : Transducer.Position.left);
                    usedTransducers.Add(GetTransducer(pos));

                    Extensions.Set freeTransducers = allTransducers.Difference(usedTransducers);
                    System.Collections.IDictionaryEnumerator itr = freeTransducers.GetEnumerator();
                    itr.MoveNext();
                    transducer = (Transducer)itr.Key;
                }
                transducer.position = availablePosition;
                SetTransducer(transducer);
            }
            // Stored last, so the chosen position ends up holding the moved transducer.
            SetTransducer(curTransducer);
        }

        /// <summary>
        /// Returns the stored instance, so changes to it alter the model; an unmatched colour gets
        /// a new, unattached transducer.
        /// </summary>
        public Transducer GetTransducer(Transducer.ColorId colourId)
        {
            return colourId == m_LeftTransducer.colorId ? m_LeftTransducer : colourId == m_MiddleTransducer.colorId ? m_MiddleTransducer : colourId == m_RightTransducer.colorId ? m_RightTransducer : new Transducer(colourId);
        }

        /// <summary>
        /// Unlike GetTransducers, unknown outer transducers are left out too.
        /// </summary>
        public List<Transducer> GetEnabledTransducers()
        {
            var transducers = new List<Transducer>();

            if (!m_LeftTransducer.IsUnknown())
            {
                transducers.Add(m_LeftTransducer);
            }
            if (!m_MiddleTransducer.IsUnknown())
            {
                transducers.Add(m_MiddleTransducer);
            }
            if (!m_RightTransducer.IsUnknown())
            {
                transducers.Add(m_RightTransducer);
            }

            return transducers;
        }

        /// <summary>
        /// Each material is added once, keyed by the material object.
        /// </summary>
        public Extensions.Set GetMaterials()
        {
            Extensions.Set materials = new Extensions.Set();
            foreach (PipeSection section in m_PipeSections)
            {
                if (!materials.ContainsKey(section.Material))
                {
                    materials.Add(section.Material);
                }
            }
            return materials;
        }

        public bool GetHasChanged()
        {
            return m_blnHasChanged;
        }

        /// <summary>
        /// A refined position of 0 counts as none.
        /// </summary>
        public bool HasRefinedPosition()
        {
            return (m_eCorrelationMode == eCorrelationMode.LocateLeaksThreeSensor && m_RefinedLeakPosition != 0);
        }

        /// <summary>
        /// The middle transducer, reversal, saved state and RefinedLeakPositionIsFromLeft are not
        /// compared. Sections must match pairwise in order, and doubles are compared exactly.
        /// </summary>
        public bool IsEqualTo(PipeModel pm)
        {
            if (!m_LeftTransducer.IsEqualTo(pm.LeftTransducer)) return false;
            if (!m_RightTransducer.IsEqualTo(pm.RightTransducer)) return false;
            if (m_PipeSections.Count != pm.m_PipeSections.Count) return false;
            if (m_MiddleTransducerDistanceFromLeft != pm.m_MiddleTransducerDistanceFromLeft) return false;
            if (m_eCorrelationMode != pm.m_eCorrelationMode) return false;
            for (int i = 0; i < m_PipeSections.Count; i++)
            {
                if (!m_PipeSections[i].IsEqualTo(pm.m_PipeSections[i])) return false;
            }
            if (m_CalculatedVelocity != pm.m_CalculatedVelocity) return false;
            if (m_bUseCalculatedVelocity != pm.m_bUseCalculatedVelocity) return false;
            if (m_RefinedLeakPosition != pm.m_RefinedLeakPosition) return false;
            if (m_eCalculationMode != pm.m_eCalculationMode) return false;
            if (m_eCorrelationMode != pm.m_eCorrelationMode) return false;
            return true;
        }

        /// <summary>
        /// Produces the runtime type name with "{ empty }", or followed by each section's text
        /// separated by spaces.
        /// </summary>
        public override string ToString()
        {
            string s = GetType().Name + "{ ";

            if (IsEmpty())
            {
                s += "empty }";
                return s;
            }

            foreach (PipeSection section in m_PipeSections)
            {
                s += section.ToString() + " ";
            }
            return s + "}";
        }

        /// <summary>
        /// Mirrors the layout: sections are reversed in place, the outer transducers swapped, and
        /// the middle distance measured from the new left end, so 30 on a length of 100 becomes 70.
        /// The change flag is not set, but Changed is raised. Calling this twice restores the
        /// original layout.
        /// </summary>
        public void Reverse()
        {
            m_PipeSections.Reverse();
            m_blnIsReversed = !m_blnIsReversed;
            var leftTransducer = m_LeftTransducer;
            m_LeftTransducer = m_RightTransducer;
            m_RightTransducer = leftTransducer;
            m_MiddleTransducerDistanceFromLeft = GetLength() - m_MiddleTransducerDistanceFromLeft;

            if (PipeModelChanged != null)
            {
                PipeModelChanged(this, ePipeChange.Changed);
            }
        }

    }
}
