using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Valmebex.Correlators.Entities;

namespace Valmebex.BaseStationComms
{
    /// <summary>
    /// The one link to the base station. Commands go to the test host loop as keystrokes (the
    /// command character, then the payload bytes from index 2) that it reads through KBHIT and
    /// GETCH. Its printed text comes back through PRINTF and is handed out a line at a time by
    /// GetResponse; its audio blocks come back through SendAudioResponse and
    /// SendAudioFlashResponse and are handed out by GetAudio.
    /// </summary>
    public class HBaseStation : IDisposable
    {
        private static HBaseStation M_Instance = null;
        private static object M_InstanceLock = new object();
        private static bool M_bLog = false;
        private static int M_AudioWaitMilliseconds = 250;
        private static int M_AudioHeaderSize = 4;
        private static int M_AudioBlockSize = 644;

        private Queue<int> m_Keys = new Queue<int>();
        private StringBuilder m_PartialLine = new StringBuilder();
        private BlockingCollection<string> m_Lines = new BlockingCollection<string>();
        private BlockingCollection<BSResponseMessage> m_Audio = new BlockingCollection<BSResponseMessage>();
        private CancellationTokenSource m_Disposed = new CancellationTokenSource();
        private volatile bool m_bRealtime = false;
        private BaseStationDevice m_Device;

        private HBaseStation()
        {
        }

        /// <summary>
        /// The native callbacks arrive on the test host thread, so the instance is created under a
        /// lock.
        /// </summary>
        public static HBaseStation GetInstance()
        {
            lock (M_InstanceLock)
            {
                if (M_Instance == null)
                {
                    M_Instance = new HBaseStation();
                }
                return M_Instance;
            }
        }

        public static void SetLogging(bool bLog)
        {
            M_bLog = bLog;
        }

        /// <summary>
        /// Sets the test host loop going; it opens the device and prints the connection line.
        /// </summary>
        public void Start()
        {
            m_Device = new BaseStationDevice();
            m_Device.Start();
        }

        /// <summary>
        /// Does not wait: the reply, if any, arrives later as a "Response:" line.
        /// </summary>
        public void SendCommand(BSCommandMessage message)
        {
            byte[] bytes = message.GetCommandBytes();
            lock (m_Keys)
            {
                m_Keys.Enqueue(message.GetCommandChar());
                for (int i = 2; i < bytes.Length; i++)
                {
                    m_Keys.Enqueue(bytes[i]);
                }
            }
            if (M_bLog)
            {
                ApplicationLog.Log(this, "SendCommand()", message.ToString());
            }
        }

        /// <summary>
        /// Blocks until a whole line has been printed. The message is built on the caller's
        /// thread, whose culture the parsers rely on. After Dispose1 an empty message is returned
        /// at once.
        /// </summary>
        public BSResponseMessage GetResponse()
        {
            string line = "";
            try
            {
                line = m_Lines.Take(m_Disposed.Token);
            }
            catch (OperationCanceledException)
            {
            }
            if (M_bLog)
            {
                ApplicationLog.Log(this, "GetResponse()", line);
            }
            return new BSResponseMessage(line);
        }

        /// <summary>
        /// Returns null when no audio block arrives within the wait, or after Dispose1.
        /// </summary>
        public BSResponseMessage GetAudio()
        {
            BSResponseMessage message = null;
            try
            {
                m_Audio.TryTake(out message, M_AudioWaitMilliseconds, m_Disposed.Token);
            }
            catch (OperationCanceledException)
            {
            }
            return message;
        }

        /// <summary>
        /// Called before the enter realtime command is sent: live blocks are passed on from now,
        /// and any left over from earlier are dropped.
        /// </summary>
        public void EnterRealtime()
        {
            BSResponseMessage message;
            while (m_Audio.TryTake(out message))
            {
            }
            m_bRealtime = true;
        }

        public void ExitRealtime()
        {
            m_bRealtime = false;
        }

        /// <summary>
        /// Stops the test host and wakes both getters, so the threads blocked in them can leave.
        /// </summary>
        public void Dispose1()
        {
            if (m_Device != null)
            {
                m_Device.Stop();
            }
            m_Disposed.Cancel();
        }

        public void Dispose()
        {
            Dispose1();
        }

        /// <summary>
        /// The native buffers are reused, so the header and samples are copied.
        /// </summary>
        public unsafe void SendAudioResponse(int* header, int* data, int channel)
        {
            if (!m_bRealtime)
            {
                return;
            }
            int[] audioHeader = new int[M_AudioHeaderSize];
            int[] audio = new int[M_AudioBlockSize];
            for (int i = 0; i < audioHeader.Length; i++)
            {
                audioHeader[i] = header[i];
            }
            for (int i = 0; i < audio.Length; i++)
            {
                audio[i] = data[i];
            }
            m_Audio.Add(new BSResponseMessage(audio, audioHeader, (BSResponseMessage.eChannel)channel, false, false));
        }

        /// <summary>
        /// Flash blocks carry no header; their transmitter follows from the order of readback.
        /// </summary>
        public unsafe void SendAudioFlashResponse(int* data, int count, bool bIsLastFlashBlock)
        {
            int[] audio = new int[count];
            for (int i = 0; i < count; i++)
            {
                audio[i] = data[i];
            }
            m_Audio.Add(new BSResponseMessage(audio, null, BSResponseMessage.eChannel.Unknown, true, bIsLastFlashBlock));
        }

        public int KBHIT()
        {
            lock (m_Keys)
            {
                return m_Keys.Count;
            }
        }

        /// <summary>
        /// Returns -1 when nothing is waiting.
        /// </summary>
        public int GETCH()
        {
            lock (m_Keys)
            {
                return m_Keys.Count > 0 ? m_Keys.Dequeue() : -1;
            }
        }

        /// <summary>
        /// Each line is queued with its newline, which the parsers expect; text after the last
        /// newline waits for the rest of its line.
        /// </summary>
        public unsafe int PRINTF(sbyte* buffer, int length)
        {
            m_PartialLine.Append(new string(buffer, 0, length, Encoding.ASCII));
            string text = m_PartialLine.ToString();
            int end;
            while ((end = text.IndexOf('\n')) >= 0)
            {
                m_Lines.Add(text.Substring(0, end + 1));
                text = text.Substring(end + 1);
            }
            m_PartialLine.Length = 0;
            m_PartialLine.Append(text);
            return length;
        }
    }
}
