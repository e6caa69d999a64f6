/*
 * Parses a heartbeat text line of hex byte pairs into a timestamp, two signal-strength readings, a
 * battery level and a transducer type. The hex is first packed into a 14-byte array, which is then
 * decoded from offset 1 with little-endian 16-bit fields.
 */
using System;
using Valmebex.Correlators.Entities;

namespace Valmebex.BaseStationComms
{
    public class Heartbeat
    {
        public BSTimeStamp m_BSTimeStamp;
        public int m_PSN;
        public int m_TransmitterRSSIRed;
        public int m_TransmitterRSSIBlue;
        public int m_BaseStationBattery100thVolts;
        public Transducer.TransducerTypeEnum m_eBaseStationTransducerType;

        public static string M_MatchString = "Heartbeat: ";

        public Heartbeat(string printf)
        {
            Parse(printf);
        }

        private void Parse(string printf)
        {
            string data1 = printf.Substring(M_MatchString.Length, printf.Length - M_MatchString.Length);
            string hex;
            byte[] bytes = new byte[14];
            int offset = 0;
            bool more=true;
            
            // Each byte takes three characters, two hex digits and a separator, so a final pair is
            // read only when a character follows it; "01 2A FF " yields three bytes, and more than
            // 14 pairs run past the end of the array.
            while (more && data1.Length >=3)
            {
                hex = data1.Substring(0, 2);
                // Hex "FF" parses as -1 for a signed byte, and the cast back to byte restores 255.
                Int32 n = Convert.ToSByte(hex, 16);
                bytes[offset++] = (byte)n;
                more = (data1.Length > 3) ? true : false;
                if (more)
                    data1 = data1.Substring(3);
            }

            // Byte 0 is skipped; the timestamp is read from offset 1, and the red reading is taken
            // from wherever that read leaves offset.
            offset = 1;
            m_BSTimeStamp = new BSTimeStamp(bytes, ref offset, true);
            m_TransmitterRSSIRed = bytes[offset] + bytes[offset+1]*256;
            offset += 2;
            m_TransmitterRSSIBlue = bytes[offset] + bytes[offset+1]*256;
            offset += 2;
            m_BaseStationBattery100thVolts = bytes[offset] + bytes[offset+1]*256;
            offset+=2;
            int type= bytes[offset];
            // Here 0 maps to Unknown, which is different from the mapping used in delayed recording
            // and slow channel messages.
            m_eBaseStationTransducerType = type == 0 ? Transducer.TransducerTypeEnum.Unknown : type == 1 ? Transducer.TransducerTypeEnum.Accelerometer : type == 2 ? Transducer.TransducerTypeEnum.Hydrophone : Transducer.TransducerTypeEnum.Unknown;

        }
    }
}
