/*
 * Decodes a delayed-recording record from a received byte list and derives block and sample counts
 * from it. Parse starts at offset 2 and reads a timestamp, then three little-endian 16-bit fields,
 * a status byte and an optional transducer byte.
 */
using System.Collections.Generic;
using System.Linq;
using Valmebex.Correlators.Entities;

namespace Valmebex.BaseStationComms
{
    public class DelayedrecordingInfo
    {
        public enum eRecordingStatus
        {
            NotStarted,
            Completed,
            CompletedWithInterruptions,
            Aborted,
        }

        public BSTimeStamp m_StartTimestamp;
        /// <summary>
        /// The duration is held in two-second units; ToString and GetSampleCount multiply it by 2
        /// to get seconds.
        /// </summary>
        public int m_DurationTwoSecondUnits;
        public int m_StartBlockNumber;
        public int m_EndBlockNumber;
        public eRecordingStatus m_eRecordingStatus;
        public Transducer.TransducerTypeEnum m_TransducerType = Transducer.TransducerTypeEnum.Unknown;


        public override string ToString()
        {

            return GetType().Name + "(" + m_StartTimestamp.ToString()+" " + 
                m_DurationTwoSecondUnits*2+" "+m_StartBlockNumber+" "+
                m_EndBlockNumber+" "+m_eRecordingStatus.ToString()+")";            
        }

        public int BlockCount()
        {
            // Handles wrap-around when the end block lies below the start block; for example,
            // start 4000 and end 10 give 4095 - 4000 + 10 = 105.
            int blocks = m_EndBlockNumber - m_StartBlockNumber;
            if (blocks < 0)
            {
                blocks = 0xfff - m_StartBlockNumber + m_EndBlockNumber;
            }
            return blocks;
        }

        public DelayedrecordingInfo(List<byte> bytes)
        {
            Parse(bytes);
        }

        public int GetSampleCount()
        {
            // For example, 30 units is 60 seconds, which gives 60 times M_SampleRate samples.
            return Valmebex.Correlators.Entities.Correlation.M_SampleRate * m_DurationTwoSecondUnits * 2;
        }

        private void Parse(List<byte> bytes)
        {
            int index = 2;

            // index is passed by reference and the following reads continue from wherever the
            // timestamp constructor leaves it, so the duration is read right after the timestamp's
            // bytes.
            m_StartTimestamp = new BSTimeStamp(bytes.ToArray(), ref index, false);

            // The low byte comes first: bytes 0x2C and 0x01 give 44 + 256 = 300.
            m_DurationTwoSecondUnits = bytes[index] + bytes[index + 1] * 256;
            index += 2;
            m_StartBlockNumber = bytes[index] + bytes[index + 1] * 256;
            index += 2;
            m_EndBlockNumber = bytes[index] + bytes[index + 1] * 256;
            index += 2;

            // The byte is cast directly, so values 0 to 3 give the named statuses, and any other
            // value gives an unnamed enum value rather than an error.
            m_eRecordingStatus = (eRecordingStatus)bytes[index];
            index++;
            // The transducer byte is optional; when it is absent, the default Unknown is kept.
            if (bytes.Count > index)  // basestation pre 2.0 doesnt have this value in message
            {
                // This mapping is not the same as the heartbeat mapping, where 0 means Unknown
                // rather than InternalAccelerometer.
                m_TransducerType = bytes[index] == 0 ? Transducer.TransducerTypeEnum.InternalAccelerometer :
                    bytes[index] == 1 ? Transducer.TransducerTypeEnum.Accelerometer :
                    bytes[index] == 2 ? Transducer.TransducerTypeEnum.Hydrophone : Transducer.TransducerTypeEnum.Unknown;
            }
        }
    
    }
}
