/*
 * Shows a status icon, a signal icon, a battery icon and a tooltip for each of the red and blue
 * radio channels, and a status icon and tooltip for yellow, which stands for the base station.
 * OnHeartbeat and OnDeviceStatus write signal, type, power and battery values into the three
 * ChannelInfo objects and call Display. Display redraws at most once a second and ignores calls
 * that come sooner. OnNewLeakTest and OnPipeModelChange replace the pipe model that decides which
 * channels are enabled; the change shows at the next Display. SetVisibility(true) resets all three
 * channels.
 */
#region Imports

using System;
using System.Drawing;
using System.Windows.Forms;
using Valmebex.BaseStationComms;
using Valmebex.Correlators.Entities;
using Valmebex.EurekaDigital.Entities;

#endregion

namespace Valmebex.EurekaDigital.Host
{
  public partial class SignalLevelControl : UserControl
  {
    #region Private variables

    private ChannelInfo m_RedChannelInfo;
    private ChannelInfo m_BlueChannelInfo;
    private ChannelInfo m_YellowChannelInfo;
    /// <summary>
    /// Set to the construction time, so any Display call in the first second after construction
    /// draws nothing.
    /// </summary>
    private DateTime m_LastRefresh = DateTime.Now;
    private PipeModel m_PipeModel = new PipeModel();
    private PipeModel.eCorrelationMode m_eCorrelationMode;

    #endregion

    #region Constructors

    public SignalLevelControl()
    {
      InitializeComponent();
      Initialise();
    }

    #endregion

    #region Methods

    private void Initialise()
    {
      m_RedChannelInfo = new ChannelInfo(Transducer.ColorId.Red);
      m_BlueChannelInfo = new ChannelInfo(Transducer.ColorId.Blue);
      m_YellowChannelInfo = new ChannelInfo(Transducer.ColorId.Yellow);
    }

    private string ToolTipFor(ChannelInfo channelInfo)
    {
      // The signal level runs from 0 to 10 and is shown as a percentage, truncated by the int
      // cast; for example, 7 gives (7 / 10.0) * 100 = 70.
      int signalLevelPercent = (int)((channelInfo.m_SignalLevel / 10.0) * 100);
      string toolTip = null;
      var transducerString = channelInfo.m_Transducer.TransducerString();
      string powerString = "";
      // A power value outside the three cases leaves the power text empty.
      switch (channelInfo.m_TransmitterPower)
      {
        case SlowChannelMessage.TransmitterPower.High:
          powerString = Language.srSignalLevelControl_High;
          break;
        case SlowChannelMessage.TransmitterPower.Low:
          powerString = Language.srSignalLevelControl_Low;
          break;
        case SlowChannelMessage.TransmitterPower.Unknown:
          powerString = Language.srSignalLevelControl_Unknown;
          break;
      }
      string toolTipTemplate;
      // Yellow gets the base station tooltip, which shows only the transducer type.
      if (channelInfo.m_Transducer.colorId != Transducer.ColorId.Yellow)
      {
        toolTipTemplate = Language.srSignalLevelControl_RadioLink + "\n";
        // A signal level of 0 means not connected, so only the heading and the not-connected line
        // are shown.
        if (channelInfo.m_SignalLevel == 0)
          toolTip = toolTipTemplate + "\n" + Language.srSignalLevelControl_NotConnected;
        else
        {
          toolTipTemplate = toolTipTemplate
                            + "\n" + Language.srSignalLevelControl_Transducer + ": {0}\n"
                            + Language.srSignalLevelControl_RadioSignal + ": {1}%\n"
                            + Language.srSignalLevelControl_RadioPowerOP + ": {2}\n"
                            + Language.srSignalLevelControl_Battery + ": {3}"
                            + Language.SignalLevelControl_V;
          // The battery volts are formatted with ToString, and the volts unit is appended after
          // placeholder {3}.
          toolTip = string.Format(toolTipTemplate, transducerString, signalLevelPercent, powerString, channelInfo.m_BatteryVolts.ToString());
        }
      }
      else
      {
        toolTipTemplate = Language.srSignalLevelControl_BaseStation + "\n\n"
                          + Language.srSignalLevelControl_TransducerType + ": {0}";
        toolTip = string.Format(toolTipTemplate, transducerString);
      }
      return toolTip;
    }

    private string GetLoggerImageName(ChannelInfo channelInfo)
    {
      string imageName = "";
      var color = channelInfo.m_Transducer.colorId.ToString();
      // Yellow always uses the plain icon. For red and blue, Eureka2 and Pulse transducers use the
      // external variant; a red Pulse transducer, for example, gives
      // "icon_transmitter_Red_external.png".
      if (channelInfo.m_Transducer.colorId == Transducer.ColorId.Yellow)
        imageName = "icon_transmitter_" + color + ".png";
      else
      {

        if (channelInfo.m_Transducer.TransducerType == Transducer.TransducerTypeEnum.Eureka2)
          imageName = "icon_transmitter_" + color + "_external.png";
        else if (channelInfo.m_Transducer.TransducerType == Transducer.TransducerTypeEnum.Pulse)
          imageName = "icon_transmitter_" + color + "_external.png";
        else
          imageName = "icon_transmitter_" + color + ".png";
      }

      return imageName;
    }


    private string GetSignalImageName(ChannelInfo channelInfo)
    {
      // Levels fall into bands: 1–2 give ZERO, 3–5 LO, 6–8 MID and 9–10 HI. A value of 0, or any
      // value outside 0–10, keeps NONE, and yellow gets an empty name.
      int signalLevel = Convert.ToInt32(channelInfo.m_SignalLevel);
      string imageName = "icon_signal_strength_NONE.png";
      if (channelInfo.m_Transducer.colorId != Transducer.ColorId.Yellow)
      {

        if (signalLevel == 0)
          imageName = "icon_signal_strength_NONE.png";
        else if (signalLevel == 1 || signalLevel == 2)
          imageName = "icon_signal_strength_ZERO.png";
        else if (signalLevel == 3 || signalLevel == 4 || signalLevel == 5)
          imageName = "icon_signal_strength_LO.png";
        else if (signalLevel == 6 || signalLevel == 7 || signalLevel == 8)
          imageName = "icon_signal_strength_MID.png";
        else if (signalLevel == 9 || signalLevel == 10)
          imageName = "icon_signal_strength_HI.png";

      }
      else
      {
        imageName = "";
      }
      return imageName;
    }

    private string GetBatteryImageName(ChannelInfo channelInfo)
    {
      string imageName = "";

      // There is no battery icon while a channel is disconnected, or for yellow. Otherwise the
      // status comes from GetBatteryStatus, and a status matched by none of the cases keeps the
      // ZERO icon.
      if (channelInfo.m_SignalLevel == 0)
        imageName = "";
      else if (channelInfo.m_Transducer.colorId == Transducer.ColorId.Yellow)
        imageName = "";
      else
      {

        var batteryStatus = LoggerInfoMessage.GetBatteryStatus(channelInfo.m_BatteryVolts);
        imageName = "icon_signal_battery_ZERO.png";
        if (batteryStatus == LoggerInfoMessage.BateryStatus.Empty)
          imageName = "icon_signal_battery_ZERO.png";
        else if (batteryStatus == LoggerInfoMessage.BateryStatus.Low)
          imageName = "icon_signal_battery_LO.png";
        else if (batteryStatus == LoggerInfoMessage.BateryStatus.Medium)
          imageName = "icon_signal_battery_MED.png";
        else if (batteryStatus == LoggerInfoMessage.BateryStatus.High)
          imageName = "icon_signal_battery_HI.png";
      }
      return imageName;
    }

    private void Display()
    {
      // Throttles redrawing: a call less than 1000 ms after the last refresh changes nothing, even
      // if new values have arrived.
      if ((DateTime.Now - m_LastRefresh).TotalMilliseconds >= 1000)
      {


        string loggerImageName;
        string batteryImageName;
        string signalImageName;
        // A disabled channel gets null image names, so the image list lookups find no image and
        // its picture boxes are left empty.
        if (m_PipeModel.IsEnabled(new Transducer(Transducer.ColorId.Red)))
        {
          loggerImageName = GetLoggerImageName(m_RedChannelInfo);
          signalImageName = GetSignalImageName(m_RedChannelInfo);
          batteryImageName = GetBatteryImageName(m_RedChannelInfo);
        }
        else
          batteryImageName = signalImageName = loggerImageName = null;
        m_RedStatusPictureBox.Image = m_ilStatusIcons.Images[loggerImageName];
        m_RedSignalPictureBox.Image = m_ilSignalIcons.Images[signalImageName];
        m_RedBatteryPictureBox.Image = m_ilBatteryIcons.Images[batteryImageName];
        // The tooltip is set from the channel's values even when the channel is disabled.
        var toolTip = ToolTipFor(m_RedChannelInfo);
        m_RedTooltip.SetToolTip(m_RedStatusPictureBox, toolTip);


        if (m_PipeModel.IsEnabled(new Transducer(Transducer.ColorId.Blue)))
        {
          loggerImageName = GetLoggerImageName(m_BlueChannelInfo);
          signalImageName = GetSignalImageName(m_BlueChannelInfo);
          batteryImageName = GetBatteryImageName(m_BlueChannelInfo);
        }
        else
          batteryImageName = signalImageName = loggerImageName = null;
        m_BlueStatusPictureBox.Image = m_ilStatusIcons.Images[loggerImageName];
        m_BlueSignalPictureBox.Image = m_ilSignalIcons.Images[signalImageName];
        m_BlueBatteryPictureBox.Image = m_ilBatteryIcons.Images[batteryImageName];
        toolTip = ToolTipFor(m_BlueChannelInfo);
        m_BlueTooltip.SetToolTip(m_BlueStatusPictureBox, toolTip);

        // Yellow has only the status icon; it has no signal or battery icon.
        if (m_PipeModel.IsEnabled(new Transducer(Transducer.ColorId.Yellow)))
        {
          loggerImageName = GetLoggerImageName(m_YellowChannelInfo);
          signalImageName = GetSignalImageName(m_YellowChannelInfo);
          m_YellowStatusPictureBox.Image = m_ilStatusIcons.Images[loggerImageName];
        }
        else
          m_YellowStatusPictureBox.Image = null;

        toolTip = ToolTipFor(m_YellowChannelInfo);
        m_YellowTooltip.SetToolTip(m_YellowStatusPictureBox, toolTip);

        // The refresh time is taken after drawing, so the next redraw can come no sooner than a
        // second from now.
        m_LastRefresh = DateTime.Now;
      }
    }

    #endregion

    /// <summary>
    /// Showing the control starts every channel afresh, so values from before it was hidden are not
    /// shown; hiding it keeps them.
    /// </summary>
    public void SetVisibility(bool a_blnVisible)
    {
      Visible = a_blnVisible;
      if (a_blnVisible)
        Initialise();
    }

    #region Event Handlers

    public void OnCorrelationMode(PipeModel.eCorrelationMode eCorrelationMode)
    {
      // The mode is stored and a redraw is attempted, subject to the one-second throttle.
      m_eCorrelationMode = eCorrelationMode;
      Display();
    }

    public void OnNewLeakTest(LeakTest leakTest)
    {
      // There is no redraw here; the new model's enabled channels take effect at the next Display.
      m_PipeModel = leakTest.PipeModel;
    }

    public void OnPipeModelChange(PipeModel pipeModel, PipeModel.ePipeChange change)
    {
      m_PipeModel = pipeModel;
    }

    /// <summary>
    /// The heartbeat gives signal strength only for red and blue; for yellow it gives only the base
    /// station's transducer type.
    /// </summary>
    public void OnHeartbeat(int redRSSI, int blueRSSI, Transducer.TransducerTypeEnum baseStationTransducerType)
    {
      m_RedChannelInfo.m_SignalLevel = redRSSI;
      m_BlueChannelInfo.m_SignalLevel = blueRSSI;
      m_YellowChannelInfo.m_Transducer.TransducerType = baseStationTransducerType;
      Display();
    }

    public void OnDeviceStatus(Transducer transducer, SlowChannelMessage slowChannelMessage)
    {
      // Any transducer that does not compare equal to the red channel's is written to the blue
      // channel.
      ChannelInfo channelInfo = transducer == m_RedChannelInfo.m_Transducer ? m_RedChannelInfo : m_BlueChannelInfo;
      // Values that carry no information leave the last known ones in place: a Pulse_Over_Eureka2
      // type, Unknown power, or battery volts of zero or less.
      if (slowChannelMessage.m_eTransducerType != Transducer.TransducerTypeEnum.Pulse_Over_Eureka2)
        channelInfo.m_Transducer.TransducerType = slowChannelMessage.m_eTransducerType;
      if (slowChannelMessage.m_Power != SlowChannelMessage.TransmitterPower.Unknown)
        channelInfo.m_TransmitterPower = slowChannelMessage.m_Power;
      if (slowChannelMessage.m_BatteryVolts > 0)
        channelInfo.m_BatteryVolts = slowChannelMessage.m_BatteryVolts;

      Display();
    }

    #endregion
  }
}
