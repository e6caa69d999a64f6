/*
 * Stores the sound of one transducer in two parallel buffers: integer samples for correlation and
 * 16-bit samples for playback. Samples enter by appending live base-station sound, by appending
 * flash-download blocks (the playback copy is rebuilt after the last block), or by loading a wave
 * file. Save writes the integer samples back out. SetTimeWindowSeconds copies a sub-range into
 * window arrays, which GetSize, GetAllSound, GetSound and SAPSoundData use instead of the full
 * buffers while set. GetSound streams samples in radio-frame chunks from a position that Reset
 * rewinds to zero.
 */
using Valmebex.BaseStationComms;
using Valmebex.Correlators.Entities;
using System;
using System.IO;

namespace Valmebex.EurekaDigital.Entities
{
    /// <summary>
    /// Event arguments for delayed-recording playback, raised through Outstation's
    /// OnDelayedRecording event; the constructor sets only the state, so the other fields keep
    /// their defaults unless the raiser fills them.
    /// </summary>
    public class OutStationEventArgs : PreservedEventArgs
    {
        public enum eState { DelayedRecordingPlaybackStarting, DelayedRecordingPlaybackComplete, DelayedRecordingPlaybackFailed, DelayedRecordingNewBlockRead };
        public eState m_enmState;
        public int blockCount;
        public BSTimeStamp m_StartTime;
        public DelayedrecordingInfo.eRecordingStatus m_eRecordingStatus;
        public int m_DurationSeconds;

        public OutStationEventArgs(object a_objOriginator, eState a_enmState) : base(a_objOriginator) { m_enmState = a_enmState; }
    }

    public class RecordingProgrameResult
    {
        public string m_Warning;
        public string m_Error;
    }
    public class AudioChannel
    {
        public const int M_MaxRecordingDurationSeconds = 300;
        private Transducer m_Transducer;
        private string m_FileName;
        /// <summary>
        /// Save pads its output to at least ten seconds of samples.
        /// </summary>
        private static int M_MinSamples = Correlation.M_SampleRate * 10;
        /// <summary>
        /// Buffer capacity is the maximum recording length plus five seconds of margin, so 305
        /// seconds of samples.
        /// </summary>
        private static int M_DefaultSamples = Correlation.M_SampleRate * (M_MaxRecordingDurationSeconds + 5);
        private int[] m_OriginalValues;
        /// <summary>
        /// Count of valid samples in m_OriginalValues; the arrays themselves are preallocated to
        /// full capacity.
        /// </summary>
        private int m_OriginalValuesEndIndex;
        private int[] m_WindowValues;
        private short[] m_OriginalSAPValues;
        private short[] m_WindowSAPValues;
        private bool m_bEnabled;
        private int m_StartWindowSeconds;
        private int m_EndWindowSeconds;
        private int m_RecorrelationPosition;
        private int m_RecorrelationProgress;
        private bool m_bSaved;
        /// <summary>
        /// Reports the recording length, not the window length.
        /// </summary>
        public int EndIndex { get { return m_OriginalValuesEndIndex; } }
        public short[] SAPSoundData { get { return m_WindowSAPValues ?? m_OriginalSAPValues; } }

        public AudioChannel(Transducer transducer)
        {
            m_Transducer = transducer;
            m_FileName = m_Transducer.colorId + ".wav";
            ClearSound();
        }

        public void ClearSound()
        {
            m_bSaved = false;
            m_OriginalValues = new int[M_DefaultSamples];
            m_OriginalSAPValues = new short[M_DefaultSamples];
            m_OriginalValuesEndIndex = 0;
            m_StartWindowSeconds = -1;
            m_EndWindowSeconds = -1;
        }

        public bool HasChanges() { return HasSound() && !m_bSaved; }

        public bool IsEnabled() { return m_bEnabled; }

        public override string ToString() { return GetType().Name + "{" + m_Transducer.colorId + " }"; }

        public bool HasSound() { return m_OriginalValuesEndIndex > 0; }

        public Transducer GetTransducer()
        {
            return m_Transducer;
        }

        public int GetSize()
        {
            // With a window set, the size is the full window length, even when the recording ends
            // before the window does.
            return m_WindowValues != null ? m_WindowValues.Length : m_OriginalValuesEndIndex;
        }

        public void SetTimeWindowSeconds(int startTimeWindowSeconds, int endTimeWindowSeconds)
        {
            m_StartWindowSeconds = startTimeWindowSeconds;
            m_EndWindowSeconds = endTimeWindowSeconds;
            // Passing -1 for both bounds removes the window and falls back to the full recording.
            if (startTimeWindowSeconds != -1 || endTimeWindowSeconds != -1)
            {
                int startIndex = m_StartWindowSeconds * Correlation.M_SampleRate;
                // For example, a window of 2 to 5 seconds starts at sample 2*rate and holds 3*rate
                // samples; any part past the recorded end stays zero.
                int windowSize = (m_EndWindowSeconds - m_StartWindowSeconds) * Correlation.M_SampleRate;
                m_WindowValues = new int[windowSize];
                m_WindowSAPValues = new short[windowSize];
                int maxIndex = Math.Min(startIndex + windowSize, m_OriginalValuesEndIndex);
                for (int i = startIndex; i < maxIndex; i++)
                {
                    m_WindowValues[i - startIndex] = m_OriginalValues[i];
                    m_WindowSAPValues[i - startIndex] = m_OriginalSAPValues[i];
                }
            }
            else
            {
                m_WindowValues = null;
                m_WindowSAPValues = null;
            }
        }

        public int GetRecorrelationProgress()
        {
            return m_RecorrelationProgress;
        }

        /**
         * Return all sound samples of the current time window, or of the whole
         * recording when no window is set.  Do not update m_RecorrelationPosition.
         */
        public float[] GetAllSound()
        {
            float[] samples = new float[GetSize()];
            Array.Copy(m_WindowValues ?? m_OriginalValues, 0, samples, 0, samples.Length);
            return samples;
        }

        /**
         * Pass as many sound samples as are possible from m_RecorrelationPosition
         * without exceeding the radio frame size.  Updates m_RecorrelationPosition and
         * m_RecorrelationProgress.
         */
        public void GetSound(SoundData soundData)
        {
            // The last sample is never sent. With size 1000 and position 0, 999 samples are unsent
            // and 644 are sent. The next call sends 355, reaching position 999. A further call
            // finds 0 unsent and returns.
            int unsentSampleCount = GetSize() - m_RecorrelationPosition - 1;
            int samplesToSend = unsentSampleCount < Outstation.M_RadioFrameSize ? unsentSampleCount : Outstation.M_RadioFrameSize;

            // The count is checked only after it is computed, so a disabled channel leaves the
            // position and progress unchanged.
            if (!m_bEnabled || unsentSampleCount <= 0)
                return;

            // Transfer new samples to array
            float[] samples = new float[samplesToSend];
            Array.Copy(m_WindowValues ?? m_OriginalValues, m_RecorrelationPosition, samples, 0, samplesToSend);

            soundData.SetSound(samples, m_Transducer);

            // Update position
            m_RecorrelationPosition += samplesToSend;

            // Progress reaches 100 once the position is size-1. In the example above, the first
            // call gives 100*644/999 = 64.
            m_RecorrelationProgress = (100 * m_RecorrelationPosition) / (GetSize() - 1);
        }

        public void OnBaseStationSound(CorrelatorData cd)
        {
            int[] data = cd.GetSoundInts(m_Transducer);
            if (data == null || data.Length == 0)
                return;

            // The smaller array limits capacity, because Load and OnFlashBlock can replace the
            // playback array with one of a different length.
            int capacity = Math.Min(m_OriginalValues.Length, m_OriginalSAPValues.Length);
            // Samples beyond the remaining capacity are dropped silently.
            int count = Math.Min(data.Length, capacity - m_OriginalValuesEndIndex);
            if (count <= 0)
                return;

            Array.Copy(data, 0, m_OriginalValues, m_OriginalValuesEndIndex, count);
            for (int i = 0; i < count; i++)
                m_OriginalSAPValues[m_OriginalValuesEndIndex + i] = (short)data[i];

            m_OriginalValuesEndIndex += count;
        }

        public void OnFlashBlock(Outstation os, BSResponseMessage message)
        {
            // Flash blocks fill only the integer buffer.
            int count = Math.Min(message.GetAudio().Length, m_OriginalValues.Length - m_OriginalValuesEndIndex);
            if (count > 0)
            {
                Array.Copy(message.GetAudio(), 0, m_OriginalValues, m_OriginalValuesEndIndex, count);
                m_OriginalValuesEndIndex += count;
            }

            if (message.IsLast())
                m_OriginalSAPValues = ConvertForSoundPlayback(m_OriginalValues);
        }

        public void OnPipeModelChanged(PipeModel pipeModel, PipeModel.ePipeChange pipeChange)
        {
            m_bEnabled = pipeModel.IsEnabled(m_Transducer);
        }

        public void Reset(int maxIndex)
        {
            // Only the streaming position is rewound, so the next GetSound starts again from the
            // first sample.
            m_RecorrelationPosition = 0;
        }

        public void Load(String a_strPathName)
        {
            // The file name is the transducer colour id plus ".wav", inside the given directory.
            FileInfo fi = new FileInfo(a_strPathName + "\\" + m_FileName);
            if (fi.Exists)
            {
                Waveform w = new Waveform(fi);
                int[] data = w.GetSoundDataInt32Buffer(1);
                // Samples beyond buffer capacity are not copied into the integer buffer, but the
                // playback array is converted from the whole file.
                int samplesToProcess = Math.Min(m_OriginalValues.Length, data.Length);
                m_OriginalSAPValues = ConvertForSoundPlayback(data);
                for (int i = 0; i < samplesToProcess; i++)
                {
                    m_OriginalValues[i] = data[i];
                    m_OriginalValuesEndIndex++;
                }
            }
            // Marked as saved even when no file exists, so HasChanges stays false until new sound
            // arrives.
            m_bSaved = true;
        }

        public void Save(String a_strPathName)
        {
            // Anything shorter than ten seconds is padded with the buffer's zero samples up to ten
            // seconds.
            int[] on = new int[Math.Max(M_MinSamples, m_OriginalValuesEndIndex)];
            for (int i = 0; i < on.Length; i++)
                on[i] = m_OriginalValues[i];

            Waveform w = new Waveform(a_strPathName + "\\" + m_FileName, 1, Correlation.M_SampleRate, on, false);
            m_bSaved = true;
        }

        /// <summary>
        /// Scales the samples down so that they fit 16 bit signed values for sound playback
        /// </summary>
        private short[] ConvertForSoundPlayback(int[] audioData)
        {
            short[] sapData = new short[audioData.Length];
            // Works on a copy, so the caller's integer buffer is left unscaled.
            int[] outbuff = new int[audioData.Length];
            for (int i = 0; i < audioData.Length; i++)
                outbuff[i] = audioData[i];
            int maxvalue = 0;
            for (int i = 0; i < outbuff.Length; i++)
                if (Math.Abs(outbuff[i]) > maxvalue)
                    maxvalue = Math.Abs(outbuff[i]);

            int shiftITbits = 0;
            // Finds the smallest shift that brings the peak within 16 bits. For example, a peak of
            // 100000 halves to 50000 and then 25000, giving a shift of 2, so every sample is
            // divided by 4 and relative amplitudes are kept.
            while (maxvalue > 32767)
            {
                shiftITbits++;
                maxvalue /= 2;
            }
            if (shiftITbits > 0)
                for (int i = 0; i < outbuff.Length; i++)
                    outbuff[i] = outbuff[i] >> shiftITbits;

            for (int i = 0; i < sapData.Length; i++)
                sapData[i] = (short)outbuff[i];

            return sapData;
        }
    }
}
