using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Valmebex.EurekaDigital.Host
{
    /// <summary>
    /// Plays PCM pulled from a callback. While playing, a playback thread asks the callback for a
    /// buffer's worth of sound once every buffer period and writes it to the sound card. Play and
    /// Stop may come from any thread, Stop also from inside the callback, and neither waits for the
    /// playback thread.
    /// </summary>
    public class StreamingAudioPlayer : IDisposable
    {
        public delegate void PullAudioCallback(IntPtr buffer, ref int sizeBytes);

        private const int M_BufferMilliseconds = 250;

        private object m_Lock = new object();
        private SoundCard m_SoundCard;
        private byte[] m_Buffer;
        private double m_BufferPeriodMilliseconds;
        // null while stopped
        private PullAudioCallback m_Callback;
        private bool m_bDisposed;

        /// <summary>
        /// Throws when there is no output device. The owner is not needed by this player.
        /// </summary>
        public StreamingAudioPlayer(Control owner, int samplesPerSecond, short bitsPerSample, short channels)
        {
            m_SoundCard = SoundCard.Open(samplesPerSecond, bitsPerSample, channels);

            // At 4224 samples a second, 16-bit stereo, a buffer is 1056 frames, 4224 bytes.
            int frames = samplesPerSecond * M_BufferMilliseconds / 1000;
            m_Buffer = new byte[frames * channels * bitsPerSample / 8];
            m_BufferPeriodMilliseconds = frames * 1000.0 / samplesPerSecond;

            Thread thread = new Thread(PlaybackThread);
            thread.IsBackground = true;
            thread.Name = GetType().Name;
            thread.Start();
        }

        /// <summary>
        /// Starts pulling from the callback, or goes on with the new callback when already playing.
        /// </summary>
        public void Play(PullAudioCallback callback)
        {
            lock (m_Lock)
            {
                if (!m_bDisposed)
                {
                    m_Callback = callback;
                    Monitor.PulseAll(m_Lock);
                }
            }
        }

        public void Stop()
        {
            lock (m_Lock)
            {
                m_Callback = null;
                Monitor.PulseAll(m_Lock);
            }
        }

        public void Dispose()
        {
            lock (m_Lock)
            {
                if (!m_bDisposed)
                {
                    m_bDisposed = true;
                    m_Callback = null;
                    m_SoundCard.Close();
                    Monitor.PulseAll(m_Lock);
                }
            }
        }

        private void PlaybackThread()
        {
            GCHandle hBuffer = GCHandle.Alloc(m_Buffer, GCHandleType.Pinned);
            Stopwatch clock = Stopwatch.StartNew();
            double nextBufferMilliseconds = 0;

            try
            {
                while (true)
                {
                    PullAudioCallback callback;
                    lock (m_Lock)
                    {
                        if (m_Callback == null)
                        {
                            while (m_Callback == null && !m_bDisposed)
                            {
                                Monitor.Wait(m_Lock);
                            }
                            nextBufferMilliseconds = clock.Elapsed.TotalMilliseconds;
                        }

                        // Waits for this buffer's turn. Stop, Play and Dispose wake it early.
                        int waitMilliseconds;
                        while (m_Callback != null && !m_bDisposed &&
                               (waitMilliseconds = (int)(nextBufferMilliseconds - clock.Elapsed.TotalMilliseconds)) > 0)
                        {
                            Monitor.Wait(m_Lock, waitMilliseconds);
                        }

                        if (m_bDisposed)
                        {
                            return;
                        }
                        callback = m_Callback;
                    }

                    if (callback == null)
                    {
                        continue;
                    }

                    // The callback may fill less than the whole buffer, so the rest stays silent.
                    int size = m_Buffer.Length;
                    Array.Clear(m_Buffer, 0, size);
                    callback(hBuffer.AddrOfPinnedObject(), ref size);

                    lock (m_Lock)
                    {
                        // A buffer pulled by a callback that stopped the player is not played.
                        if (m_Callback != null && !m_bDisposed)
                        {
                            m_SoundCard.Write(m_Buffer, size);
                        }
                    }
                    nextBufferMilliseconds += m_BufferPeriodMilliseconds;
                }
            }
            finally
            {
                hBuffer.Free();
            }
        }
    }
}
