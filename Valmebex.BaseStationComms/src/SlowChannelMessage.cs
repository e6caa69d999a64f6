/*
 * Parses one "Slow channel: " text line that reports a channel's battery voltage, transducer type,
 * transmitter power or latency. Parse strips the prefix and a trailing newline and reads the
 * channel digit. It then passes the text to each field parser, which acts only if its own phrase
 * appears and reads the text after the first "= ". Fields that are not reported keep their
 * defaults of -1 or Unknown.
 */
using System;
using System.Globalization;
using Valmebex.Correlators.Entities;
namespace Valmebex.BaseStationComms
{
    public class SlowChannelMessage
    {
        public enum TransmitterPower
        {
            Low,
            High,
            Unknown
        }

        public BSResponseMessage.eChannel m_eChannel;
        public double m_BatteryVolts;
        public double m_Latency;
        public TransmitterPower m_Power;
        public Transducer.TransducerTypeEnum m_eTransducerType = Transducer.TransducerTypeEnum.Unknown;

        public static string M_MatchString = "Slow channel: ";
        

        /// <summary>
        /// Unlike the string constructor, this constructor leaves m_Latency at 0.
        /// </summary>
        public SlowChannelMessage()
        {
            m_Power = TransmitterPower.Unknown;
            m_BatteryVolts = -1;

        }
        public static SlowChannelMessage FromString(string str)
        {
            SlowChannelMessage m = new SlowChannelMessage(str);
            return m;
        }
        
        private SlowChannelMessage(string str )
        {
            m_BatteryVolts = -1;
            m_Latency = -1;
            m_Power = TransmitterPower.Unknown;
            Parse(str);                                      
        }

        private void ParseBatteryVolts(string str)
        {
            string matchBattery = "Battery volts channel ";
            
            if (str.Contains(matchBattery))
            {
                string startBatteryString = "= ";
                int batteryIndex = str.IndexOf(startBatteryString);
                // Takes everything after "= "; for "Battery volts channel 1 = 7.25" this is
                // "7.25".
                string batteryString = str.Substring(batteryIndex + startBatteryString.Length, str.Length - (batteryIndex + startBatteryString.Length));
                double batteryvolts = -1;
                // A failed parse writes 0, which passes the -1 check, so text that cannot be
                // parsed sets the voltage to 0.
                double.TryParse(batteryString, NumberStyles.Float, CultureInfo.InvariantCulture, out batteryvolts);
                if (batteryvolts != -1.0f)
                {
                    m_BatteryVolts = batteryvolts;
                }
            }
       
        }

        private void ParseTransducerType(string str)
        {
            string match = "Transducer type for channel ";   
        
       
            if (str.Contains(match))
            {
                string startString = "= ";
                int index = str.IndexOf(startString);         
                string str2 = str.Substring(index + startString.Length, str.Length - (index + startString.Length));
                int transducerType = -1;
                // When TryParse fails it sets the output to 0, which then maps to InternalAccelerometer.
                int.TryParse(str2, out transducerType );
                if (transducerType != -1)
                {
                    m_eTransducerType = (transducerType == 0 ? Transducer.TransducerTypeEnum.InternalAccelerometer : transducerType== 1 ? Transducer.TransducerTypeEnum.Accelerometer : transducerType == 2 ? Transducer.TransducerTypeEnum.Hydrophone : Transducer.TransducerTypeEnum.Unknown);
                }
            }
        }
        
        private void ParseTransmitterPower(string str)
        {
            string match = "Transmitter power for channel ";
            
            
            if (str.Contains(match))
            {
                string startString = "= ";
                int index = str.IndexOf(startString);
                string str2 = str.Substring(index + startString.Length, str.Length - (index + startString.Length));
                // The match is exact and case-sensitive, so only "low" or "high" with nothing
                // after it is recognised; Parse has already removed the newline.
                m_Power = str2 == "low" ? TransmitterPower.Low : str2 == "high" ? TransmitterPower.High : TransmitterPower.Unknown;
            }
        }

        private void ParseLatency(string str)
        {
            string match = "Latency ";
            if (str.Contains(match))
            {
                string startString = "= ";
                int index = str.IndexOf(startString);
                // For text such as "Latency channel 1 = 12.5 ms", this yields "12.5 ms", and the
                // split below leaves "12.5".
                string str2 = str.Substring(index + startString.Length, str.Length - (index + startString.Length));
                double latency = -1;
                // Only the text up to the first space is parsed as the latency value.
                double.TryParse(str2.Split(' ')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latency);
                if( latency != -1.0f )
                {
                    m_Latency = latency;
                }
            }
        }

        private void ParseChannel(string str)
        {
            string match = "channel ";
            // Unlike the other parsers, this one runs unconditionally and takes the first
            // character after the first "channel "; in "Transducer type for channel 2 = 1" that
            // character is '2'.
            int index = str.IndexOf( match);
            string str2 = str.Substring(index + match.Length, str.Length - (index + match.Length));
            int channel = -1;
            // A non-digit character makes TryParse write 0, which passes the -1 check and is
            // passed on as channel 0.
            int.TryParse(str2.Substring(0, 1), out channel);
            if (channel != -1)
            {
                m_eChannel = BSResponseMessage.GetChannelFrom((byte)channel);
            }
        }

        private  void Parse(string str)
        {
            string tmp = str.Substring(M_MatchString.Length, str.Length - M_MatchString.Length);
            string matchReturn = "\n";
            // If a newline appears anywhere, the last character is dropped, which removes the
            // newline when it ends the text.
            if (tmp.Contains(matchReturn))
            {
                tmp = tmp.Substring(0, tmp.Length - matchReturn.Length);
            }
            // The channel is read first; each later parser checks for its own phrase on its own,
            // so their order does not change the result.
            ParseChannel(tmp);
            ParseBatteryVolts(tmp);          
            ParseTransducerType(tmp);
            ParseTransmitterPower(tmp);
            ParseLatency(tmp);
        }
    }
}
