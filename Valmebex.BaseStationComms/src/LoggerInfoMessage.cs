/*
 * Decodes a logger information reply, giving firmware version, colour, serial number and battery
 * voltage, and grades the voltage into a battery status. Parse reads fixed offsets from 2: major
 * and minor version, a colour letter, a 16-byte zero-padded serial field, and a little-endian
 * battery value in tens of millivolts.
 */
using System;
using System.Collections.Generic;
using Valmebex.Correlators.Entities;

namespace Valmebex.BaseStationComms
{
    public class LoggerInfoMessage
    {
        public enum BateryStatus
        {
            Uknown,
            Empty,
            Low,
            Medium,
            High
        }

        public BSResponseMessage.eChannel m_eChannel;
        public int m_SWareMinorVersion;
        public int m_SWareMajorVersion;
        public Transducer.ColorId m_eColor;
        public string m_SerialNo;
        public int m_BatVoltTensMilliVolts;
        /// <summary>
        /// Holds a reference to the caller's list, not a copy.
        /// </summary>
        private List<byte> m_Bytes;

        public LoggerInfoMessage(List<byte> bytes)
        {
            m_Bytes = bytes;
            Parse(bytes);
        }

        public static BateryStatus GetBatteryStatus(double batteryVolts)
        {
            BateryStatus batteryStatus = BateryStatus.Uknown;
            // The bands are Empty below 6.9 V, Low up to 7.2 V, Medium up to 7.4 V and High from
            // 7.4 V; NaN fails every comparison and lands in High.
            if (batteryVolts < 6.9)
            {
                batteryStatus = BateryStatus.Empty;
            }
            else if (batteryVolts >= 6.9 && batteryVolts < 7.2)
            {
                batteryStatus = BateryStatus.Low;
            }
            else if (batteryVolts >= 7.2 && batteryVolts < 7.4)
            {
                batteryStatus = BateryStatus.Medium;
            }
            else
            {
                batteryStatus = BateryStatus.High;
            }


            return batteryStatus;
        }

        public BateryStatus GetBatteryStatus()
        {
            return GetBatteryStatus( GetBatteryVolts() );
        }

        public double GetBatteryVolts()
        {
            // A value of 730 tens of millivolts becomes 7300 / 1000.0 = 7.3 V, which grades as
            // Medium.
            return m_BatVoltTensMilliVolts * 10 / 1000.0;
        }

        public override string ToString()
        {
            return GetType().ToString() + "(" + m_SWareMajorVersion.ToString() + 
                " " + m_SWareMinorVersion.ToString() + " "+
                m_eColor.ToString() + " " + m_SerialNo + " " + m_BatVoltTensMilliVolts.ToString()+" )";                   
        }

        public UInt16 GetSWVersion()
        {
            // Major goes in the low byte and minor in the high byte; major 2 and minor 5 give 2 +
            // 5 × 256 = 1282, which is 0x0502.
            return (UInt16)( m_SWareMajorVersion + m_SWareMinorVersion*256);
        }

        public bool IsSerialNoValid()
        {
            // An empty serial number has no characters to reject, so it counts as valid.
            foreach (char c in m_SerialNo)
            {
                if (!char.IsDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        private void Parse(List<byte> bytes)
        {
            int index = 2;
            m_SWareMajorVersion = bytes[index++];
            m_SWareMinorVersion = bytes[index++];            
            // The colour byte is a single ASCII letter, R, B or Y; any other letter maps to Unknown.
            m_eColor = ((char)bytes[index++] == 'R') ? Transducer.ColorId.Red : (((char)bytes[index-1]) == 'B' ? Transducer.ColorId.Blue : (((char)bytes[index-1])== 'Y' ? Transducer.ColorId.Yellow : Transducer.ColorId.Unknown));
            char[] ca = new char[16];
            int i;
            // Copying stops at the first zero byte or after 16 bytes, whichever comes first, so
            // the serial length is 0 to 16.
            for ( i = index; (i < index+16) && ((bytes[i]) != 0); i++)                            
                ca[i - index] = Convert.ToChar(bytes[i]);
                        
            int l = i - index;
            m_SerialNo = new String(ca,0,l);
            // The index moves past the whole 16-byte field whatever the serial's length, so the
            // battery value is always read from offsets 21 and 22.
            index += 16;
            m_BatVoltTensMilliVolts = bytes[index] + bytes[index + 1] * 256;
            index += 2;
        }
    }
}
