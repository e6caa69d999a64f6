// Stand-in for the sound card's wave output device (the Windows waveOut driver), which is not
// here. It takes PCM in the format it was opened with and appends it to a WAV file instead of
// playing it: EUREKA_PLAYBACK_WAV names the file, by default "EurekaDigital playback.wav" in the
// temp folder. The file is rewritten each time the device is opened, and its header is brought up
// to date after every write so it can be played at any time. Opening throws when the file cannot
// be created, as a real device throws when there is no output device. Like the Windows mixer, the
// mixer's user line (the altusoft stand-in) sets the level of each channel and mutes.
using System;
using System.IO;
using System.Text;

namespace Valmebex.EurekaDigital.Host
{
    internal sealed class SoundCard
    {
        private FileStream m_Stream;
        private BinaryWriter m_Writer;
        private int m_DataBytes;
        private short m_Channels;

        public static SoundCard Open(int samplesPerSecond, short bitsPerSample, short channels)
        {
            string path = Environment.GetEnvironmentVariable("EUREKA_PLAYBACK_WAV");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Path.GetTempPath(), "EurekaDigital playback.wav");
            }
            SoundCard soundCard = new SoundCard();
            soundCard.m_Channels = channels;
            soundCard.m_Stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
            soundCard.m_Writer = new BinaryWriter(soundCard.m_Stream);
            short blockAlign = (short)(channels * bitsPerSample / 8);
            BinaryWriter w = soundCard.m_Writer;
            w.Write(Encoding.ASCII.GetBytes("RIFF"));
            w.Write(36);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            w.Write(16);
            w.Write((short)1);
            w.Write(channels);
            w.Write(samplesPerSecond);
            w.Write(samplesPerSecond * blockAlign);
            w.Write(blockAlign);
            w.Write(bitsPerSample);
            w.Write(Encoding.ASCII.GetBytes("data"));
            w.Write(0);
            w.Flush();
            return soundCard;
        }

        /// <summary>
        /// Takes 16-bit samples, the only kind the player sends.
        /// </summary>
        public void Write(byte[] buffer, int count)
        {
            altusoft.MixerLine line = new altusoft.Mixer().UserLine;
            for (int i = 0; i + 1 < count; i += 2)
            {
                int sample = line.Mute ? 0 : BitConverter.ToInt16(buffer, i) * line.ChannelVolume(i / 2 % m_Channels) / 65535;
                buffer[i] = (byte)sample;
                buffer[i + 1] = (byte)(sample >> 8);
            }
            m_Stream.Seek(0, SeekOrigin.End);
            m_Writer.Write(buffer, 0, count);
            m_DataBytes += count;
            m_Stream.Seek(4, SeekOrigin.Begin);
            m_Writer.Write(36 + m_DataBytes);
            m_Stream.Seek(40, SeekOrigin.Begin);
            m_Writer.Write(m_DataBytes);
            m_Writer.Flush();
        }

        public void Close()
        {
            m_Writer.Close();
        }
    }
}
