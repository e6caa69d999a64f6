// Stands in for the base-station hardware (base unit, red and blue transmitters) together with the
// native test host loop that drove it over USB. It talks to HBaseStation only through Module1's
// callbacks, as that loop did: KBHIT/GETCH for command keys, ManagedPRINTF for text lines,
// SendAudioResponse/SendAudioFlashResponse for audio. Every answer comes from its own state.
// Its settings come from environment variables, listed in stubs/README.md.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace Valmebex.BaseStationComms
{
    internal class BaseStationDevice
    {
        const int SampleRate = 4224, FrameSize = 644, FlashBlockSize = 8192, RadioLatencyTicks = 354;
        static string Colours = "YRB";
        static string[] Serials = { "900001", "100001", "100002" };

        // Per unit: 0 the base unit (yellow sensor), 1 red, 2 blue.
        int[] m_Delays = new int[3];
        BSTimeStamp[] m_Sync = new BSTimeStamp[3], m_Desync = new BSTimeStamp[3], m_Start = new BSTimeStamp[3];
        int[] m_Duration = new int[3], m_StartBlock = new int[3], m_EndBlock = new int[3];
        DateTime[] m_RecordedAt = new DateTime[3];
        int m_Channel = 3;
        DateTime m_SelfTestReadyAt = DateTime.MinValue;
        BSTimeStamp m_RealtimeStart;
        Stopwatch m_RealtimeClock;
        long m_Frames;
        int m_FlashUnit, m_FlashBlock, m_FlashBlocks;
        DateTime m_NextHeartbeat = DateTime.Now;
        int m_Heartbeats;
        volatile bool m_bStop;

        public BaseStationDevice()
        {
            string[] delays = Setting("EUREKA_BS_DELAYS", "50,0,100").Split(',');
            for (int unit = 0; unit < 3; unit++)
            {
                m_Delays[unit] = int.Parse(delays[unit]);
                m_Sync[unit] = m_Desync[unit] = m_Start[unit] = Now();
                m_RecordedAt[unit] = DateTime.MaxValue;
            }
        }

        public void Start()
        {
            new Thread(Run) { IsBackground = true, Name = "TestHost" }.Start();
        }

        public void Stop()
        {
            m_bStop = true;
        }

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        // Read on every use, so a transmitter can be switched off while running.
        static bool Present(int unit)
        {
            return unit == 0 || Setting("EUREKA_BS_TRANSMITTERS", "RB").IndexOf(Colours[unit]) >= 0;
        }

        static BSTimeStamp Now()
        {
            return new BSTimeStamp(DateTime.Now);
        }

        // The leak noise lies in NoiseLowHz..NoiseHighHz (four of the auto filter's 132 Hz bands):
        // white noise through a windowed-sinc band pass. Each sensor hears it with its own delay,
        // on top of its own white noise, so two channels are coherent only within that band.
        const double NoiseLowHz = 396, NoiseHighHz = 924;
        const int Taps = 257;
        static double[] M_BandPass = BandPass();

        static double[] BandPass()
        {
            double[] h = new double[Taps];
            double f1 = NoiseLowHz / SampleRate, f2 = NoiseHighHz / SampleRate;
            for (int j = 0; j < Taps; j++)
            {
                double m = j - Taps / 2;
                double ideal = m == 0 ? 2 * (f2 - f1) : (Math.Sin(2 * Math.PI * f2 * m) - Math.Sin(2 * Math.PI * f1 * m)) / (Math.PI * m);
                h[j] = ideal * (0.54 - 0.46 * Math.Cos(2 * Math.PI * j / (Taps - 1)));
            }
            return h;
        }

        // White noise in -1..1 from a hash of the sample number.
        static double White(uint x)
        {
            x ^= x >> 16; x *= 0x85ebca6b; x ^= x >> 13; x *= 0xc2b2ae35; x ^= x >> 16;
            return x / 2147483648.0 - 1;
        }

        int Sample(int unit, long k)
        {
            double leak = 0;
            for (int j = 0; j < Taps; j++)
            {
                leak += M_BandPass[j] * White((uint)(k - m_Delays[unit] - j));
            }
            return (int)(16000 * leak + 3200 * White((uint)k ^ 0x9e3779b9u * (uint)(unit + 1)));
        }

        void Run()
        {
            Print("USB device connected: instance no. 0\n");
            bool plugged = true;
            while (!m_bStop)
            {
                // EUREKA_BS_USB=0 pulls the USB cable: nothing is heard or answered until it is back.
                if (plugged != (Setting("EUREKA_BS_USB", "1") != "0"))
                {
                    plugged = !plugged;
                    Print(plugged ? "USB device connected: instance no. 0\n" : "USB device disconnected\n");
                }
                while (Module1.KBHIT() != 0)
                {
                    char c = (char)Module1.GETCH();
                    if (plugged)
                        Command(c);
                }
                if (plugged)
                    Tick();
                Thread.Sleep(5);
            }
        }

        void Command(char c)
        {
            byte[] payload = new byte["cp".IndexOf(c) >= 0 ? 6 : c == 'l' ? 5 : c == 'r' ? 2 : "uyz".IndexOf(c) >= 0 ? 4 : 0];
            for (int i = 0; i < payload.Length; i++)
            {
                payload[i] = (byte)Module1.GETCH();
            }
            if (c >= '0' && c <= '3')
            {
                m_Channel = c - '0';
                return;
            }
            if (c == 'h')
            {
                m_FlashBlocks = 0;
                return;
            }
            int unit = m_Channel == 1 || m_Channel == 2 ? m_Channel : 0;
            List<byte> reply = new List<byte>();
            reply.Add((byte)(m_Channel << 6 | (c == 'i' ? 0x01 : c == 't' ? 0x04 : c == 'm' ? 0x06 : c == 'g' ? 0x0f : 0x02)));
            reply.Add(0);
            if (!Present(unit))
            {
                reply[1] = 0xc1;
                reply.Add(0x06);
            }
            else if (c == 'i')
            {
                reply.AddRange(new byte[] { 2, (byte)(unit == 0 ? 3 : 1), (byte)Colours[unit] });
                byte[] serial = new byte[16];
                Encoding.ASCII.GetBytes(Serials[unit]).CopyTo(serial, 0);
                reply.AddRange(serial);
                reply.AddRange(new byte[] { 0xda, 0x02 });
            }
            else if (c == 'm')
            {
                reply.AddRange(m_Start[unit].GetBytes());
                reply.RemoveRange(reply.Count - 2, 2);
                foreach (int value in new int[] { m_Duration[unit], m_StartBlock[unit], m_EndBlock[unit] })
                {
                    reply.AddRange(new byte[] { (byte)value, (byte)(value >> 8) });
                }
                reply.Add((byte)(DateTime.Now >= m_RecordedAt[unit] ? 1 : 0));
                reply.Add(1);
            }
            else if (c == 't')
            {
                reply.AddRange(Now().GetBytes());
                reply.AddRange(m_Sync[unit].GetBytes());
                reply.AddRange(m_Desync[unit].GetBytes());
            }
            else if (c == 'c' || c == 'd')
            {
                int index = 0;
                BSTimeStamp time = c == 'c' ? new BSTimeStamp(payload, ref index, true) : Now();
                for (int tx = 1; tx < 3; tx++)
                {
                    if (Present(tx))
                        (c == 'c' ? m_Sync : m_Desync)[tx] = time;
                }
            }
            else if (c == 'p')
            {
                int index = 0;
                m_Start[unit] = new BSTimeStamp(payload, ref index, false);
                m_Duration[unit] = payload[4] + payload[5] * 256;
                m_StartBlock[unit] = 100;
                m_EndBlock[unit] = 100 + (SampleRate * 2 * m_Duration[unit] + FlashBlockSize - 1) / FlashBlockSize;
                double seconds = Math.Max(0, (m_Start[unit] - Now()).ToTicks() / 32768.0) + m_Duration[unit] * 2;
                m_RecordedAt[unit] = DateTime.Now.AddSeconds(seconds / double.Parse(Setting("EUREKA_BS_RECORDING_SPEED", "1"), System.Globalization.CultureInfo.InvariantCulture));
            }
            else if (c == 'a')
            {
                m_FlashUnit = unit;
                m_FlashBlock = 0;
                m_FlashBlocks = DateTime.Now >= m_RecordedAt[unit] ? m_EndBlock[unit] - m_StartBlock[unit] : 0;
            }
            else if (c == 'e')
            {
                m_RealtimeStart = Now();
                m_RealtimeClock = Stopwatch.StartNew();
                m_Frames = 0;
            }
            else if (c == 'x')
            {
                m_RealtimeClock = null;
            }
            else if (c == 'f')
            {
                m_SelfTestReadyAt = DateTime.Now.AddSeconds(1.5);
            }
            else if (c == 'g' && DateTime.Now < m_SelfTestReadyAt)
            {
                reply[1] = 0xc1;
                reply.Add(0x04);
            }
            else if (c == 'g')
            {
                reply.AddRange(unit == 0 ? new byte[] { 0x31, 0x0b, 0x0f, 0x01, 0xc0, 0xc0, 0x0d, 0xec, 0x76, 0x00, 0xc0, 0x05, 0x00, 0xf6, 0xc0 }
                                         : new byte[] { 0x31, 0x0b, 0x00, 0x0f, 0x01, 0xc0, 0x0d, 0xec, 0x76, 0x00, 0xc0, 0x05, 0x00, 0xf6, 0x40 });
            }
            else
            {
                reply[1] = 0xc1;
                reply.Add(0x02);
            }
            StringBuilder text = new StringBuilder("Response:    ");
            foreach (byte b in reply)
            {
                text.Append(b.ToString("x2")).Append(' ');
            }
            text[text.Length - 1] = '\n';
            Print(text.ToString());
        }

        unsafe void Tick()
        {
            if (DateTime.Now >= m_NextHeartbeat)
            {
                m_NextHeartbeat = m_NextHeartbeat.AddSeconds(1);
                byte[] now = Now().GetBytes();
                Print(string.Format("Heartbeat: c0 {0:x2} {1:x2} {2:x2} {3:x2} {4:x2} {5:x2} {6:x2} 00 {7:x2} 00 d5 02 01\n",
                    now[0], now[1], now[2], now[3], now[4], now[5], Present(1) ? 8 : 0, Present(2) ? 8 : 0));
                // Every fifth second in realtime, each transmitter reports its battery and sensor.
                for (int tx = 1; m_RealtimeClock != null && m_Heartbeats % 5 == 0 && tx < 3; tx++)
                {
                    if (Present(tx))
                    {
                        Print("Slow channel: Battery volts channel " + tx + " = 7.3\n");
                        Print("Slow channel: Transducer type for channel " + tx + " = 1\n");
                    }
                }
                m_Heartbeats++;
            }
            int[] header = new int[4];
            int[] samples = new int[FlashBlockSize];
            fixed (int* h = header, d = samples)
            {
                while (m_RealtimeClock != null && m_Frames * FrameSize * 1000L / SampleRate <= m_RealtimeClock.ElapsedMilliseconds)
                {
                    for (int unit = 0; unit < 3; unit++)
                    {
                        if (!Present(unit))
                            continue;
                        BSTimeStamp time = m_RealtimeStart.Clone();
                        time.AddTicks((int)Math.Round(m_Frames * FrameSize * 32768.0 / SampleRate) + (unit == 0 ? 0 : RadioLatencyTicks));
                        header[0] = unit;
                        time.GetInts().CopyTo(header, 1);
                        for (int i = 0; i < FrameSize; i++)
                        {
                            samples[i] = Sample(unit, m_Frames * FrameSize + i);
                        }
                        Module1.SendAudioResponse(h, d, unit);
                    }
                    m_Frames++;
                }
                if (m_FlashBlock < m_FlashBlocks)
                {
                    for (int i = 0; i < FlashBlockSize; i++)
                    {
                        samples[i] = Sample(m_FlashUnit, (long)m_FlashBlock * FlashBlockSize + i);
                    }
                    m_FlashBlock++;
                    Module1.SendAudioFlashResponse(d, FlashBlockSize, m_FlashBlock == m_FlashBlocks);
                }
            }
        }

        unsafe void Print(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text + "\0");
            fixed (byte* b = bytes)
            {
                Module1.ManagedPRINTF((sbyte*)b);
            }
        }
    }
}
