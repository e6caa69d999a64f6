// Stand-in for the altusoft mixer library (a wrapper over the Windows sound mixer), which is not
// here. It has only the members SoundAdjusterForm uses: one stereo user line whose volume per
// channel (0..65535) and mute are kept in memory for the life of the program, and the sound-card
// stand-in plays at those levels.
namespace altusoft
{
    using altusoft.Support;

    public class Mixer
    {
        private static MixerLine M_UserLine = new MixerLine();

        public MixerLine UserLine
        {
            get { return M_UserLine; }
        }
    }

    public class MixerLine
    {
        private int[] m_Volumes = { 65535, 65535 };

        public uint Channels
        {
            get { return 2; }
        }

        /// <summary>
        /// The channel Volume reads and writes. Uniform writes both and reads their average.
        /// </summary>
        public Channel Channel { get; set; }

        public int Volume
        {
            get { return Channel == Channel.Uniform ? (m_Volumes[0] + m_Volumes[1]) / 2 : m_Volumes[Channel == Channel.Left ? 0 : 1]; }
            set
            {
                if (Channel != Channel.Right)
                {
                    m_Volumes[0] = value;
                }
                if (Channel != Channel.Left)
                {
                    m_Volumes[1] = value;
                }
            }
        }

        /// <summary>
        /// The volume of channel 0 (left) or 1 (right), for the sound-card stand-in; it leaves
        /// Channel alone, so it does not disturb SoundAdjusterForm on another thread.
        /// </summary>
        internal int ChannelVolume(int channel)
        {
            return m_Volumes[channel];
        }

        public bool ContainsMute
        {
            get { return true; }
        }

        public bool Mute { get; set; }
    }
}

namespace altusoft.Support
{
    public enum Channel { Uniform, Left, Right }
}
