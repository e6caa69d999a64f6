/*
 * Runs the inherited correlation steps on each block of samples that arrives as CorrelatorData and
 * writes the results back into that block. OnLoaded has to come first, because it sets the pipe
 * model, a per-transducer copy of that model, the audio signal collection and the leak test that
 * later calls use, and it also resets the DSP. OnCorrelatorData estimates spectra and computes
 * coherence and correlation. It then trims the correlation to the pipe's time-of-flight range,
 * passes the block to the leak test when the noise floor test setting is on, and raises
 * NewResultAvailable. A single static field records which instance is active, and Activate
 * registers that instance with the audio collection and the base station.
 */
using System;
using System.Xml.Serialization;
using Valmebex.Correlators.Entities;

namespace Valmebex.EurekaDigital.Entities
{
    public class RealTimeCorrelation : Correlation
    {
        public delegate void dlgNewResultAvailable(object sender, CorrelatorData e);
        /// <summary>
        /// Raised at the end of OnCorrelatorData with the fully populated block, and only when a
        /// handler is attached.
        /// </summary>
        public event dlgNewResultAvailable NewResultAvailable;

        private AudioSignalsCollection m_AudioSignalsCollection;
        private LeakTest m_LeakTest;

        /// <summary>
        /// Only one instance can be active at a time; Activate replaces it and IsActive compares
        /// against it.
        /// </summary>
        static RealTimeCorrelation M_ActiveInstance;

        public RealTimeCorrelation()
        {
        }

        public string ToTransducersString()
        {
            return m_LocalPipeModel.LeftTransducer.ColorString() + " " + m_LocalPipeModel.RightTransducer.ColorString();
        }

        public override string ToString()
        {
            return GetType().Name + " " + ToTransducersString();
        }

        /// <summary>
        /// Used by RTC Graph only to show X axis as -2 to +2  (durtation of the chart)
        /// </summary>
        public override void SetTimeWindow(int iStartTimeSeconds, int iEndTimeSeconds)
        {
            base.SetTimeWindow(iStartTimeSeconds, iEndTimeSeconds); // for statistics
            m_AudioSignalsCollection.SetTimeWindowSeconds(iStartTimeSeconds, iEndTimeSeconds); // for chart
        }

        public bool IsActive()
        {
            return M_ActiveInstance == this;
        }

        /// <summary>
        /// Sets the static active instance before notifying the collection and the base station,
        /// then reapplies the stored start and end window seconds to the chart.
        /// </summary>
        public void Activate()
        {
            M_ActiveInstance = this;
            m_AudioSignalsCollection.OnActivate(this);
            BaseStation.GetBaseStation().OnActivate(this);
            m_AudioSignalsCollection.SetTimeWindowSeconds(m_StartWindowSeconds, m_EndWindowSeconds);
        }

        /// <summary>
        /// The base start runs before the leak test is notified with this correlation.
        /// </summary>
        public override void OnStart()
        {
            base.OnStart();
            m_LeakTest.OnStart(this);
        }

        public void OnCorrelatorData(CorrelatorData correlatorData)
        {
            // The block's sample arrays become the input for the inherited DSP steps below.
            LeftAudioData = correlatorData.m_LeftSound;
            RightAudioData = correlatorData.m_RightSound;

            EstimateSpectra(!FilterSettings.M_bNoiseFloorTest, false);

            ComputeCoherence();

            // Filter response and coherence are read out before Correlate runs.
            correlatorData.m_FilterResponse = GetFilterResponse();
            correlatorData.m_Coherence = GetCoherence();


            Correlate();

            correlatorData.m_Correlation = m_Correlation;
            correlatorData.m_Distances = m_Distances;
            correlatorData.m_Times = m_Times;
            correlatorData.m_LeftSpectrum = GetLeftSpectrum();
            correlatorData.m_RightSpectrum = GetRightSpectrum();
            // Stores the sample rate that SpectrumIndex and SpectrumHz on the block depend on.
            correlatorData.m_SampleRate = M_SampleRate;

            AdjustCorrelation(correlatorData);

            correlatorData.m_TimeSinceStart = correlatorData.m_Timestamp - m_StartTime;

            // The leak test only receives blocks while the noise floor test setting is on, and it
            // receives them before NewResultAvailable subscribers do.
            if (FilterSettings.M_bNoiseFloorTest)
            {
                m_LeakTest.OnCorrelatorData(correlatorData, this);
            }
            if (NewResultAvailable != null)
            {
                NewResultAvailable(this, correlatorData);
            }
        }

        /// <summary>
        /// Copies out the run of lags around the in-range times, using the time of flight plus
        /// margin as the limit; correlation values at suppressed times are zeroed, but their times
        /// and distances are kept.
        /// </summary>
        private void AdjustCorrelation(CorrelatorData correlatorData)
        {
            double timeOfFlight = m_LocalPipeModel.GetTimeofFlightPlusMargin();

            float[] times = correlatorData.m_Times;

            int start = 0;
            int end = 0; // zero means none found yet.

            bool bGoodFound = false;
            // start ends at the last out-of-range index before the first in-range one (0 if the
            // first time is in range), and end is the first out-of-range index after it; times -3
            // to 3 in steps of 1 with a limit of 1.5 give start 1 and end 5, so the copied times
            // are -2, -1, 0, 1.
            for (int i = 0; i < times.Length && end == 0; i++)
            {
                if (Math.Abs(times[i]) <= timeOfFlight)
                {
                    bGoodFound = true; // We skip all correlations after this.
                }
                else
                {
                    start = bGoodFound ? start : i;
                    end = bGoodFound && end == 0 ? i : end;
                }
            }

            // If no out-of-range index follows the in-range run, the run extends to the end of the
            // array.
            end = end == 0 ? times.Length : end;

            int size = end - start;
            // With an empty times array, size is 0 and the adjusted arrays are left as they were.
            if (size > 0)
            {
                correlatorData.m_AdjustedTimes = new float[size];
                correlatorData.m_AdjustedDistances = new float[size];
                correlatorData.m_AdjustedCorrelation = new float[size];

                for (int i = start; i < end; i++)
                {
                    correlatorData.m_AdjustedTimes[i - start] = correlatorData.m_Times[i];

                    if (IsSuppressed(correlatorData.m_AdjustedTimes[i - start]))
                    {
                        correlatorData.m_AdjustedCorrelation[i - start] = 0;
                    }
                    else
                    {
                        correlatorData.m_AdjustedCorrelation[i - start] = correlatorData.m_Correlation[i];
                    }
                    correlatorData.m_AdjustedDistances[i - start] = correlatorData.m_Distances[i];
                }
            }

            m_AdjustedTimes = correlatorData.m_AdjustedTimes; // Needed for statistics
        }

        public void ClearTimeWindow()
        {
            // Both the statistics window and the chart window receive -1 for start and end.
            SetTimeWindow(-1, -1);
        }

        public bool HasCorrelation()
        {
            return (m_Correlation != null);
        }

        public bool HasSound()
        {
            return m_AudioSignalsCollection.HasSoundFor(this);
        }
        [XmlIgnore]
        public LeakTest LeakTest
        {
            get
            {
                return m_LeakTest;
            }
        }
        /// <summary>
        /// The swap has to happen first, because the copy below is taken for the local left and
        /// right transducers and so takes on their new order.
        /// </summary>
        public void OnPipeModelChanged(PipeModel pipeModel, PipeModel.ePipeChange pipeChange)
        {
            // They may have swapped the transducers
            if (m_LeakTest.PipeModel.IsReversed2(m_LocalPipeModel.LeftTransducer, m_LocalPipeModel.RightTransducer)) // Same transducers but reversed
            {
                Transducer t = m_LocalPipeModel.LeftTransducer;
                m_LocalPipeModel.LeftTransducer = m_LocalPipeModel.RightTransducer;
                m_LocalPipeModel.RightTransducer = t;
            }
            // They may have changed the pipemodel
            // We should have the same pipe model as the leaktest base so just refresh this.
            m_LocalPipeModel = m_LeakTest.PipeModel.CopyForTranducers(m_LocalPipeModel.LeftTransducer, m_LocalPipeModel.RightTransducer);
            if(pipeChange == PipeModel.ePipeChange.MaterialChange) // Don't want to reset results if just the diameter changed - as next reading normally included before i get the change.
            {
                InitialiseDSP(); // Reset results
            }
        }

        public static RealTimeCorrelation ActiveInstance
        {
            get
            {
                return M_ActiveInstance;
            }
        }

        /// <summary>
        /// Calls the base OnLoaded, then takes a per-transducer copy of the pipe model and resets
        /// the DSP; OnStart, Activate, OnCorrelatorData and OnPipeModelChanged all use the fields
        /// set here.
        /// </summary>
        public void OnLoaded(PipeModel pipeModel, Transducer leftTransducer, Transducer rightTransducer, AudioSignalsCollection asc, LeakTest leakTest)
        {
            OnLoaded();
            m_PipeModel = pipeModel;
            m_LocalPipeModel = m_PipeModel.CopyForTranducers(leftTransducer, rightTransducer);
            m_AudioSignalsCollection = asc;
            m_LeakTest = leakTest;

            InitialiseDSP();
        }
    }
}
