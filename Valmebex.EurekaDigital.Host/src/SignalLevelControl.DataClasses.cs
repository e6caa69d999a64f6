/*
 * Holds one channel's state for a given colour: a Transducer built from that colour, battery
 * voltage, signal level and transmitter power, all starting at fixed defaults.
 */
#region Imports

using Valmebex.BaseStationComms;
using Valmebex.Correlators.Entities;

#endregion

namespace Valmebex.EurekaDigital.Host
{
  class ChannelInfo
  {
    public Transducer m_Transducer;
    public double m_BatteryVolts;
    public int m_SignalLevel;
    public SlowChannelMessage.TransmitterPower m_TransmitterPower;

    public override string ToString()
    {
      return GetType().Name + "{" + m_Transducer.colorId.ToString() + "}";
    }

    public ChannelInfo(Transducer.ColorId colour)
    {
      m_Transducer = new Transducer(colour);
      // Starts at -1 rather than 0, set apart from the zeroed signal level.
      m_BatteryVolts = -1;
      m_SignalLevel = 0;
      m_TransmitterPower = SlowChannelMessage.TransmitterPower.Unknown;
    }
  }
}
