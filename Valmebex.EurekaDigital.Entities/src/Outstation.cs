using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Valmebex.Correlators.Entities;
using Valmebex.BaseStationComms;

namespace Valmebex.EurekaDigital.Entities
{
    //* a data holder class for an outstation
    public class Outstation
    {
        static public  int M_RadioFrameSize = 644; 

        private enum DeviceStatusEnum
        {
            NotFound,
            Found,
            Attached,
            Programmed,
            LoggedSuccessfully,
            LoggedWithTransducerInterruption,
            LoggedWithSerialCommsInterruption,
            Unknown = 999
        }

        public event EventHandler<OutStationEventArgs> OnDelayedRecording = null;

        BSResponseMessage.eChannel m_Channel;

        bool m_bEnabled;

        LoggerInfoMessage      m_LoggerInfoMessage;
        public DelayedrecordingInfo m_DelayedrecordingInfo;
        ReadTimeResponse      m_ReadTimeResponse;

        Transducer m_Transducer;

        int m_Blocksize;

        int[] m_Sound;
        int m_SoundNextIndex;

        BSTimeStamp m_StartTime;
        BaseStation m_Basestation;

        bool m_bNearlyFull;

        bool m_bIsTransducerTypeChanged;

        int m_SamplesToDiscardCount;

        int m_FlashAudioSamplesCount;

        List<BSResponseMessage> m_FlashAudioBlocks = new List<BSResponseMessage>();

        bool m_bLog = false;

        int m_FrameCount;

        public Outstation(BaseStation basestation, BSResponseMessage.eChannel channel, bool bLog)
        {
            m_Basestation = basestation;

            m_Channel = channel;
            Initialise();

            m_bEnabled = false;
            m_bLog = bLog;
        }

        //* sets the number of flash audio sample points that need to be discarded
        public void SetDiscardSamplesFrom(BSTimeStamp desynchDelta)
        {
            // The recording start is measured from the sync time and the span from sync to desync
            // gives the full clock drift window; both use the last clock read, so Read or
            // ReadClock must have succeeded first.
            BSTimeStamp startTime  = m_DelayedrecordingInfo.m_StartTimestamp - m_ReadTimeResponse.m_SyncTime;
            BSTimeStamp totalTicks = m_ReadTimeResponse.DesyncTime - m_ReadTimeResponse.m_SyncTime;

            // Fraction of the sync-to-desync window that had elapsed when recording began, e.g.
            // start 30 s after sync in a 120 s window gives 0.25.
            double ratio = startTime.ToTicks()/(double)totalTicks.ToTicks();

            // The drift is scaled linearly to the recording start, e.g. a delta of 400 samples at
            // ratio 0.25 discards 100 samples; the sign is dropped so a drift either way gives a
            // positive count.
            m_SamplesToDiscardCount = (int)Math.Abs(Math.Round(desynchDelta.ToSamples()*ratio));
        }

        //* initailises the outstation back to a first sync state
        public void Initialise()
        {
            m_SoundNextIndex = 0;
            m_StartTime = null;
            m_FrameCount = 0;
            m_bNearlyFull = false;
            m_bIsTransducerTypeChanged = false;

            Transducer transducer = new Transducer();
            transducer.colorId = (m_Channel == BSResponseMessage.eChannel.BSREDCHANNEL ? Transducer.ColorId.Red : 
                                 (m_Channel == BSResponseMessage.eChannel.BSBLUECHANNEL ? Transducer.ColorId.Blue : Transducer.ColorId.Yellow));
            transducer.TransducerType = (m_Transducer == null ? Transducer.TransducerTypeEnum.Accelerometer : m_Transducer.TransducerType);

            m_Transducer = transducer;

        }

        public List<BSResponseMessage> GetFlashAudioBlocks()
        {
            return m_FlashAudioBlocks;
        }

        public BSTimeStamp GetRecordedAudioStartTime()
        {
            return m_DelayedrecordingInfo.m_StartTimestamp;
        }

        public int GetRecordedAudioDurationSeconds()
        {
            return (int)(m_DelayedrecordingInfo.m_DurationTwoSecondUnits*2.0);
        }

        public int GetRecordedAudioDurationMinutes()
        {
            return (int)(m_DelayedrecordingInfo.m_DurationTwoSecondUnits/30.0);
        }

        public void ClearFlashAudio()
        {
            m_FlashAudioBlocks.Clear();
            m_FlashAudioSamplesCount = 0;
            m_SamplesToDiscardCount = 0;
        }

        //* this method receives a block of flash audio data  
        //* the contents of the message including the data are stored in the list m_FlashAudioBlocks
        //* if the number of samples received is immediately larger than the total number of samples actually 
        //* stored on the outstation then we remove the trailing overwritten samples and
        //* we also remove any overwritten samples (making it difficult to correlate)
        public void OnFlashAudioBlock(BSResponseMessage message)
        {
            // remove overwrite trailing audio 

            if (m_FlashAudioSamplesCount+message.GetAudio().Length > m_DelayedrecordingInfo.GetSampleCount())
            {
                // How many samples of this block fall past the stored total, e.g. 1000 already
                // held plus 644 against 1500 stored gives 144 to trim from the end.
                int sampleCount = (m_FlashAudioSamplesCount + message.GetAudio().Length) - m_DelayedrecordingInfo.GetSampleCount();

                // When the overflow exceeds the whole block, every sample of it is beyond the
                // stored total, so the block is dropped and not added.
                if (sampleCount > message.GetAudio().Length)
                    return;

                message.DiscardLastSamples(sampleCount);
            }

            // Blocks are kept in arrival order; IsFlashDownloadComplete reads only the last one
            // added.
            m_FlashAudioBlocks.Add(message);
            m_FlashAudioSamplesCount += message.GetAudio().Length;

            // remove overwritten initial audio 
            if (m_SamplesToDiscardCount != 0 && m_FlashAudioSamplesCount > m_SamplesToDiscardCount)
            { 
                // Iterates over a copy because whole blocks may be removed from the list inside
                // the loop.
                foreach(BSResponseMessage m in m_FlashAudioBlocks.ToArray())
                {
                    // A block shorter than the remaining discard count is dropped whole and the
                    // count reduced by its length; a block of exactly that length falls through
                    // and is trimmed to empty instead.
                    if(m.GetAudio().Length < m_SamplesToDiscardCount)
                    {
                        m_FlashAudioBlocks.Remove(m);
                        m_FlashAudioSamplesCount -= m.GetAudio().Length;
                        m_SamplesToDiscardCount -= m.GetAudio().Length;
                        continue;
                    }

                    // The first block that covers the rest of the discard is trimmed from the
                    // front, and the count is zeroed so later blocks are never trimmed again.
                    m.DiscardFirstSamples(m_SamplesToDiscardCount);
                    m_FlashAudioSamplesCount -= m_SamplesToDiscardCount;
                    m_SamplesToDiscardCount = 0;
                    break;
                }
            }
        }

        public bool IsNearlyFull()
        {
            return m_bNearlyFull;
        }

        public bool IsTransducerTypeChanged()
        {
            return m_bIsTransducerTypeChanged;
        }

        public bool IsConnected()
        {
            // Connected means all three reads of Read succeeded; the base channel never reads
            // recording info, so it never reports connected.
            return m_DelayedrecordingInfo != null && m_LoggerInfoMessage != null && m_ReadTimeResponse != null;
        }

        public UInt16 GetSWVerson()
        {
            return m_LoggerInfoMessage == null ? (UInt16)0 : m_LoggerInfoMessage.GetSWVersion();
        }

        public string GetSerialNo()
        {
            return m_LoggerInfoMessage == null ? "" : m_LoggerInfoMessage.m_SerialNo;
        }

        public float GetBatVoltage()
        {
            // The unit reports tens of millivolts; dividing by ten gives the value in hundreds of
            // millivolts, e.g. 372 gives 37.2.
            return m_LoggerInfoMessage == null ? 0f : (float)m_LoggerInfoMessage.m_BatVoltTensMilliVolts/10f;
        }

        public string GetStatusString()
        {
            string str = "Unknown";
            switch(GetDeviceStatusEnum())
            {
                case DeviceStatusEnum.Attached:
                    str = "ready";
                break;
                case DeviceStatusEnum.Programmed:
                    str = "programmed";
                break;
                case DeviceStatusEnum.LoggedSuccessfully:
                    str = "transmitted successfully";
                break;
                case DeviceStatusEnum.LoggedWithSerialCommsInterruption:
                    str = "transmitted with comms interruption";
                break;
                case DeviceStatusEnum.LoggedWithTransducerInterruption:
                    str = "transmitted with transducer interruption";
                break;
            }
            return str;
        }

        //* gets the device status enum from the info read back from the hardware - this is an android spec thing - don't know why
        private DeviceStatusEnum GetDeviceStatusEnum()
        {
            // Unknown when recording info was never read, including on the base channel; Found
            // when it was read but the status matches no case below.
            DeviceStatusEnum deviceStatus = DeviceStatusEnum.Unknown;
            if(m_DelayedrecordingInfo == null)
                return deviceStatus;

            deviceStatus = DeviceStatusEnum.Found;
            switch(m_DelayedrecordingInfo.m_eRecordingStatus)
            {
                case DelayedrecordingInfo.eRecordingStatus.NotStarted:             // means programmed ready to transmit 
                    deviceStatus = DeviceStatusEnum.Programmed;
                    break;
                case DelayedrecordingInfo.eRecordingStatus.CompletedWithInterruptions:  // could mean power down or moved too far
                    deviceStatus = DeviceStatusEnum.LoggedWithTransducerInterruption;
                    break;
                case DelayedrecordingInfo.eRecordingStatus.Aborted:  // could mean power down or moved too far
                    deviceStatus = DeviceStatusEnum.LoggedWithSerialCommsInterruption;
                    break;
                case DelayedrecordingInfo.eRecordingStatus.Completed:
                    deviceStatus = DeviceStatusEnum.LoggedSuccessfully;
                    break;
            }

            return deviceStatus;
        }

        public override string ToString()
        {
            string name = m_Channel.ToString()+"-"+(m_Transducer == null ? "" : m_Transducer.colorId.ToString());
            return this.GetType().Name + "{ " + name + "}";
        }

        public string ReadClock()
        {
            BSResponseMessage response = m_Basestation.ReadClock(m_Channel);

            if(response == null || response.IsError())
            {
                return Language.Outstation_Communication_with_the_transmitter_failed_for_the_read_clock_command;
            }

            m_ReadTimeResponse = response.GetReadTimeResponse();

            if(m_ReadTimeResponse == null)
            {
                return Language.Outstation_There_is_no_read_clock_data;
            }

            return null;
        }

        //* a method that reads the logger info and the clock for the station - is used to see if we can connect 
        //* to the logeer and if so populate the info for the header
        public string Read()
        {
            string errorMessage = null;

            // Everything is cleared first so a failure part way through leaves IsConnected false
            // and no stale data from an earlier read.
            m_LoggerInfoMessage   = null;
            m_DelayedrecordingInfo  = null;
            m_ReadTimeResponse = null;
            m_Transducer.colorId = Transducer.ColorId.Unknown;

            BSResponseMessage response = m_Basestation.ReadLoggerInfo(m_Channel);   // modified android version to get the name from here

            if(response == null || response.IsError())
            {
                errorMessage = Language.Outstation_Communication_with_the_transmitter_failed_for_the_read_logger_info_command;
                return errorMessage;
            }

            m_LoggerInfoMessage = response.GetLoggerInfoMessage();

            // The IsError check repeats the one above, so only a null info message can reach this
            // branch.
            if(m_LoggerInfoMessage == null || response.IsError())
            {
                errorMessage = Language.Outstation_There_is_no_read_logger_info_data;
                return errorMessage;
            }

            m_Transducer.colorId = m_LoggerInfoMessage.m_eColor;
    
            // The base channel skips the recording info read and goes straight to the clock.
            if(m_Channel != BSResponseMessage.eChannel.BSBASECHANNEL)  // only yellow and red have recording info
            {
                response = m_Basestation.ReadDelayedRecordingInfo(m_Channel);

                if(response == null || response.IsError())
                {
                    errorMessage = Language.Outstation_Communication_with_the_transmitter_failed_for_the_read_delayed_recording_info_command;
                    return errorMessage;
                }

                m_DelayedrecordingInfo = response.GetDelayedrecordingInfo();
                if(m_DelayedrecordingInfo == null)
                {
                    errorMessage = Language.Outstation_There_is_no_read_delayed_recording_info_data;
                    return errorMessage;
                }

                // May raise a transducer type change to the base station before the clock has been
                // read.
                OnNewTransducerType(m_DelayedrecordingInfo.m_TransducerType);
            }

            errorMessage = ReadClock();
            return  errorMessage;
        }
    
        public BSTimeStamp GetSyncTime()
        {
            return m_ReadTimeResponse.SyncTime;
        }

        public BSTimeStamp GetDesyncTime()
        {
            return m_ReadTimeResponse.DesyncTime;
        }

        // translates the transducer color to a colour. There is probably a 
        // drawing colour that does this  and this should be in the outstation
        // view - but its here 
        public Color GetColor()
        {
            Color color = Color.Gray;
            switch (m_Transducer.colorId)
            {
                case Transducer.ColorId.Blue:
                    color = Color.Blue;
                    break;
                case Transducer.ColorId.Red:
                    color = Color.Red;
                    break;
                case Transducer.ColorId.Yellow:
                    color = Color.Yellow;
                    break;
            }

            return color;
        }

        public int GetBlockSize()
        {
            return m_Blocksize;
        }



        // gets the timestamp for the current block of audio data
        public BSTimeStamp GetStartTime()
        {
            return m_StartTime;
        }

        //* gets the transducer from the logger info message
        public Transducer GetTransducer()
        {
            return m_Transducer;
        }

        public bool IsBaseStation()
        {
            return m_Transducer.IsBaseStation();
        }

        public bool IsSerialNoValid()
        {
            return m_LoggerInfoMessage == null ? false : m_LoggerInfoMessage.IsSerialNoValid();
        }

        public bool IsEnabled()
        {
            return m_bEnabled;
        }

        public BSResponseMessage.eChannel GetChannel()
        {
            return m_Channel;
        }

        public LoggerInfoMessage GetLoggerInfoMessage()
        {
            return m_LoggerInfoMessage;
        }

        //* creates a sound array that we can use for correlation
        public void ActivateFor(RealTimeCorrelation rtc)
        {
            // we want the buffer to be large enough for two radio frames 
            // when outstation is paused for this reason - the minimum size is 2 x 644
            // should this be dynamic - FFTSIZE= NUMLAGS+BLOCKSIZE;
            
            int minSize = 2*M_RadioFrameSize;

            // size must also be modulus of block size - this will also enable discrepency detection
            m_Blocksize = rtc.GetBlockSize() < minSize ? minSize : rtc.GetBlockSize();

            // size must be no smaller than two radio frames so that we can discard either of them 
            // if necessary for any reason and still have sound for a correlation

            m_Sound = new int[3 * m_Blocksize];
        }

        //* we can read back the flash audio
        public bool CanBeReadBack()
        {
            // Readback is allowed for any finished recording, including ones logged with an
            // interruption; programmed or unknown units are refused.
            return GetDeviceStatusEnum() == DeviceStatusEnum.LoggedSuccessfully || GetDeviceStatusEnum() == DeviceStatusEnum.LoggedWithSerialCommsInterruption || 
                   GetDeviceStatusEnum() == DeviceStatusEnum.LoggedWithTransducerInterruption;
        }

        public void CallOnDelayedRecording(OutStationEventArgs e)
        {
            // Copy to a temporary variable to be thread-safe.
            EventHandler<OutStationEventArgs> onDelayedRecording = OnDelayedRecording;

            if (onDelayedRecording != null)
                onDelayedRecording(this, e);
        }

        //* flash audio is complete when we receive a final response message with 
        //* isLast() set to true
        public bool IsFlashDownloadComplete()
        {
            // An empty list is never complete, even before the first block arrives.
            return m_FlashAudioBlocks.Count() > 0 ? m_FlashAudioBlocks[m_FlashAudioBlocks.Count()-1].IsLast() : false;
        }

        //* allows the pipe model to enabke and disable outstations - needs rework
        public void OnPipeModelChanged(PipeModel pipeModel, PipeModel.ePipeChange pipeChange)
        {
            // Enabled depends on the transducer colour, which Read overwrites from the unit's
            // reported colour.
            m_bEnabled = pipeModel.IsEnabled(m_Transducer);

            // may be base station for station not in model
            m_Transducer.TransducerType = (pipeModel.GetTransducer(m_Transducer.colorId)).TransducerType;
        }

        //* handles the event when we receive a newe heartbeat message from the station - this contains
        //* the transducer type
        public void OnHeartbeat(Heartbeat heartbeat)
        {
            OnNewTransducerType(heartbeat.m_eBaseStationTransducerType);
        }

        //* handles the slow channel message - this contains also contains the transducer type
        public void OnSlowChannel(SlowChannelMessage message)
        {
            OnNewTransducerType(message.m_eTransducerType);
        }

        //* handles a new audio data block - indirectly received from the base station
        //* - note this is not flash audio
        public void OnAudioMessage(BSResponseMessage message, BSTimeStamp ts)
        {
            // Live frames are ignored unless this unit is enabled and the base station is in
            // realtime mode, so the buffer does not fill while idle.
            if(!m_bEnabled || !m_Basestation.IsRealtime())
            {
                return;
            }

            // Counts to 51 frames between log lines, because the counter is compared before it
            // increments and then reset to zero.
            if(m_bLog && m_FrameCount++ == 50)
            {
                ApplicationLog.Log(this, "OnAudioMessage","received 50 frames of "+m_Transducer.colorId.ToString()+" data");
                m_FrameCount = 0;
            }

            // we have to make adjustments because the leak locator does not polulate the timestamp for each audio sample 
            // it just does it for the start of the block - there are 644 samples per block so we can achieve a fairly accurate
            // timestamp from what they provide.
            AddFrame(message.GetAudio(), ts);

        }

        //* handles a transducer type change - this could be notified from the basestation
        //* heartbeat message or via a slow channel message.
        private void OnNewTransducerType(Transducer.TransducerTypeEnum transducerType)
        {
            // The flag is cleared on every notification, so it reports only whether the latest
            // notification changed the type.
            m_bIsTransducerTypeChanged = false;

            // Unknown never overwrites a known type, and a repeated type does not notify the base
            // station again.
            if (transducerType == Transducer.TransducerTypeEnum.Unknown || transducerType == m_Transducer.TransducerType)
            {
                return;
            }

            m_bIsTransducerTypeChanged = true;
            m_Transducer.TransducerType = transducerType;

            m_Basestation.OnTransducerTypeChange(this);
        }

        //* acquires correlation sound block for radio and base transducers - allows for
        //* fixing discrepencies in timestamps - called for base stations sometimes - which is wotn use
        //* given (sample_pt-sample_pt_0)/3906.25)  base transducer sample points should be same as outstation blocks
        //* in theory - needs testes
        public int[] GetCorrelationSound(BSTimeStamp earliestStartTime, int blockSize, bool bNearlyFull)
        {
            if(!m_bEnabled)
            {
                return null;
            }

            // this can be a negative time for base stations
            int addStartZeros = m_StartTime == null ? 0 : (m_StartTime - earliestStartTime).ToSamples();

            // if theres a gap at start between outstation times add front zeros - otherwise just get rid of front samples
            if (addStartZeros > 1)
            {
                AddFrontZeros(addStartZeros);
            }
            else if (addStartZeros < 0)
            {
                RemoveFrontSamples(Math.Abs(addStartZeros));
            }

            // Less than one block buffered while the buffer is reported nearly full means sync was
            // lost, so the next frame restarts timing.
            if (bNearlyFull && m_SoundNextIndex < m_Blocksize)
            {
                if (m_StartTime != null)
                {
                    ApplicationLog.Log(this, "GetCorrelationSound", " lost synch  " +m_Transducer.colorId.ToString());
                }

                // we are lagging more than a block so we need to resynch
                m_StartTime = null;
            }

            if(m_bLog)
            {
                ApplicationLog.Log(this, "GetCorrelationSound", (m_StartTime == null ? "" : m_StartTime.ToString()) + " " + m_Transducer.colorId.ToString());
            }

            int[] audioForCorrelation = new int[blockSize];

            // if there are more samples than the block size then we will remove them at a later time
            if (m_StartTime != null)
            {
                Array.Copy(m_Sound, 0, audioForCorrelation, 0, audioForCorrelation.Length);
                RemoveFrontSamples(audioForCorrelation.Length);
            }
            else
            {
                // When out of sync, whatever is buffered is handed over padded with trailing zeros
                // and the buffer is emptied, so the next frame resyncs.
                Array.Copy(m_Sound, 0, audioForCorrelation, 0, m_SoundNextIndex);
                Array.Clear(audioForCorrelation, m_SoundNextIndex, audioForCorrelation.Length - m_SoundNextIndex);
                m_SoundNextIndex = 0;
            }

            m_bNearlyFull = false;

            return audioForCorrelation;
        }

        public bool IsEnoughForCorrelation()
        {
            // Requires a full block plus one radio frame, e.g. 1288 + 644 = 1932 samples, so
            // AddFrontZeros or RemoveFrontSamples can shift by up to a frame and still leave a
            // block.
            return m_SoundNextIndex > (m_Blocksize + M_RadioFrameSize);
        }

        private void AddFrontZeros(int count)
        {
            int zeroCount = count;

            // Padding that would overflow is capped at the buffer length, which zeroes the whole
            // buffer.
            if(m_SoundNextIndex + zeroCount > m_Sound.Length)
            {
                ApplicationLog.Log(this, "AddFrontZeros", "lost synch " + m_Transducer.colorId.ToString());

                zeroCount = m_Sound.Length;
            }

            int count1 = m_Sound.Length - zeroCount;
            // Shifts existing samples right by the pad count; samples pushed past the end are
            // lost.
            Array.Copy(m_Sound, 0, m_Sound, zeroCount, count1);
            Array.Clear(m_Sound, 0, zeroCount);
            m_SoundNextIndex = m_SoundNextIndex + zeroCount > m_Sound.Length ? m_Sound.Length : m_SoundNextIndex + zeroCount;
            // The start time moves back by the samples inserted so it still marks the first
            // sample.
            m_StartTime.RemoveSamples(zeroCount);

            if (m_bLog)
            {
                ApplicationLog.Log(this, "AddFrontZeros", zeroCount.ToString() + " " + m_Transducer.colorId.ToString());
            }
        }

        private void RemoveFrontSamples(int count)
        {
            if(m_SoundNextIndex == 0)
                return;

            // The count is capped at both the buffer length and the samples held, so the start
            // time never advances past real data.
            int removeCount = count > m_Sound.Length ? m_Sound.Length : count;

            removeCount = Math.Min(m_SoundNextIndex, removeCount);

            int count1 = m_SoundNextIndex - removeCount;
            Array.Copy(m_Sound, removeCount, m_Sound, 0, count1);
            m_SoundNextIndex -= removeCount;
            m_StartTime.AddSamples(removeCount);

            if (m_bLog)
            {
                ApplicationLog.Log(this, "RemoveFrontSamples", removeCount.ToString() + " " + m_Transducer.colorId.ToString());
            }
        }

        private void RemoveEndSamples(int count)
        {
            if (m_bLog)
            {
                ApplicationLog.Log(this, "RemoveEndSamples", count.ToString() + " " + m_Transducer.colorId.ToString());
            }

            // A gap larger than the samples held cannot be repaired, so the buffer is emptied and
            // the next frame resyncs.
            if (count > m_SoundNextIndex)
            {
                if (m_StartTime != null)
                {
                    ApplicationLog.Log(this, "RemoveEndSamples", " lost synch  " + m_Transducer.colorId.ToString());
                }
                m_StartTime = null;
                m_SoundNextIndex = 0;
            }
            else
                m_SoundNextIndex -= count;

        }

        private void AddEndSamples(int count)
        {
            if (m_bLog)
            {
                ApplicationLog.Log(this, "AddEndSamples", count.ToString() + " " + m_Transducer.colorId.ToString());
            }

            if (count > m_Sound.Length)
            {
                if (m_StartTime != null)
                {
                    ApplicationLog.Log(this, "AddEndSamples", " lost synch  " + m_Transducer.colorId.ToString());
                }

                m_StartTime = null;
                m_SoundNextIndex = 0;
            }
            else
            {
                // The gap is filled by repeating the last sample, or zero when the buffer is
                // empty.
                int valueToRepeat = m_SoundNextIndex > 0 ? m_Sound[m_SoundNextIndex - 1] : 0;
                
                if(m_SoundNextIndex + count > m_Sound.Length)
                {
                    // remove back samples to fit in the extra count.
                    int extraSamples = (m_SoundNextIndex + count) - m_Sound.Length;

                    // Makes room by dropping the oldest samples, which also advances the start
                    // time.
                    RemoveFrontSamples(extraSamples);
                }

                for (int i = 0; i < count; i++)
                {
                    m_Sound[m_SoundNextIndex + i] = valueToRepeat;
                }

                m_SoundNextIndex += count; 
            }
        }

        private void AdjustSamples(int[] values, BSTimeStamp ts)
        {
            if(m_StartTime == null)
                return;

            // calculate the sample point for the next block of data from what we have got so far
            // if we cannot calculate it correctly we remove all the data and start again
            BSTimeStamp nextStartTime = m_StartTime.Clone();
            nextStartTime.AddSamples(m_SoundNextIndex);

            // Difference between the frame's timestamp and the expected time of the next sample; 0
            // or 1 counts as continuous.
            int sampleCountGap = (ts-nextStartTime).ToSamples();

            if(sampleCountGap > 1)  // this should be 1 - one sample at a time is ok
            {
                // if the current sample point is less then we need to fill the gap with zeros
                AddEndSamples(sampleCountGap);
            }
            else if(sampleCountGap < 0)
            {
                // if the message received is before the current last sample point - we need to 
                // remove the gap - to enable correlation to work
                if (sampleCountGap < 10)
                {
                    ApplicationLog.Log(this, "AdjustSamples","RemoveEndSamples start ts"+m_StartTime.ToString()+" message ts: " + ts.ToString());
                }

                // a debug check for the java app
                sampleCountGap = sampleCountGap == Int32.MinValue ? sampleCountGap + 1 : sampleCountGap;

                RemoveEndSamples(Math.Abs(sampleCountGap));
            }
        }

        //* adds a new frame of audio data that may be needed for cross correlation
        private void AddFrame(int[] values, BSTimeStamp ts)
        {
            // Gaps or overlaps are reconciled before the frame is written, and may clear
            // m_StartTime so the frame starts a new sync.
            AdjustSamples(values , ts);

            if (m_StartTime == null)
            {
                m_StartTime = ts.Clone();
                if (m_bLog)
                {
                    ApplicationLog.Log(this, "AddFrame", " synched  " + m_Transducer.colorId.ToString());
                }
            }

            // we never want to overwrite stuff that we have not processed so
            // if we run out of space we chuck out earlier sound to make space first - then write it in
            // we still need to discard samples though for synchronisation reasons without a 180degree phase shift
            // this should never really happen for radio units unless we get the timestamp way wrong
            if (m_SoundNextIndex + values.Length > m_Sound.Length)
            {
                if (m_bLog)
                {
                    ApplicationLog.Log(this, "AddFrame", "full " + m_StartTime.ToString() + " " + m_Transducer.colorId.ToString());
                }

                // Frees a whole block from the front; this assumes a block is at least one frame,
                // which ActivateFor ensures since a block is never below two frames.
                RemoveFrontSamples(m_Blocksize);
            }

            Array.Copy(values, 0, m_Sound, m_SoundNextIndex, values.Length);
            m_SoundNextIndex += values.Length;
            // Nearly full means one more frame of the same length would not fit;
            // GetCorrelationSound uses it to detect lost sync.
            m_bNearlyFull = m_SoundNextIndex + values.Length > m_Sound.Length;
        }
    }
}
