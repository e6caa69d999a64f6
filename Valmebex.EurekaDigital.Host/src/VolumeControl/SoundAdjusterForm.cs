/*
 * A small borderless, always-on-top pop-up that adjusts the volume, balance and mute of the
 * mixer's user line. On construction it reads the line's current levels into the controls. Each
 * control keeps the same MixerLine in its Tag, and the change handlers write back through it. For
 * a two-channel line, balance is applied by setting the louder side to the volume value and
 * scaling the other side by the balance fraction. The form closes as soon as it loses activation
 * and returns focus to its parent.
 */
using System;
using System.Windows.Forms;
using altusoft;
using altusoft.Support;

namespace Valmebex.EurekaDigital.Host.VolumeControl
{
    public partial class SoundAdjusterForm : Form
    {
        private Mixer mMixer;
        private Form mParent;

        public SoundAdjusterForm(Form aParent)
        {
            mParent = aParent;
            mMixer = new Mixer();
            InitializeComponent();
            // LoadLines must run after InitializeComponent because it writes control values.
            // Assigning Value can fire the ValueChanged handlers, which read each control's Tag to
            // find the line.
            LoadLines();
        }

        private void LoadLines()
        {
            MixerLine mLine = mMixer.UserLine;
            tbVolume.Tag = mLine;
            int _volume = 0;
            float _balance = 0.0f;

            // Two channels is the only case treated as stereo. Any other count uses a single
            // uniform volume and disables balance.
            if (mLine.Channels != 2U)
            {
                _volume = mLine.Volume;
            }
            else
            {
                mLine.Channel = Channel.Left;
                int _left = mLine.Volume;
                mLine.Channel = Channel.Right;
                int _right = mLine.Volume;

                if (_left > _right)
                {
                    _volume = _left;
                    // Left louder: the volume is the left level and the balance is negative. For
                    // example, left 40000 and right 30000 give -(1 - 0.75) = -0.25. A zero volume
                    // skips the division.
                    _balance = (_volume > 0) ? -(1f - (_right / (float)_left)) : 0.0f;
                }
                else
                {
                    _volume = _right;
                    // Right louder or equal: the balance is positive, or 0 when both sides match.
                    // When both sides are 0, the guard avoids dividing by zero.
                    _balance = (_volume > 0) ? (1f - (_left / (float)_right)) : 0.0f;
                }
            }

            // A negative reading leaves the volume bar disabled instead of being assigned to it.
            if (_volume >= 0)
            {
                tbVolume.Value = _volume;
            }
            else
            {
                tbVolume.Enabled = false;
            }

            // tbBalance.Tag is still unset when tbVolume.Value is assigned above, so the stereo
            // branch of the volume handler does nothing during loading.
            tbBalance.Tag = mLine;

            if (mLine.Channels != 2U)
            {
                tbBalance.Enabled = false;
            }
            else
            {
                // Scales the balance fraction to the bar's range. For example, -0.25 × 320 gives
                // -80.
                tbBalance.Value = (int)(tbBalance.Maximum * _balance);
            }

            chkMute.Tag = mLine;

            // The mute box is enabled and synced only when the line reports a mute control.
            if (mLine.ContainsMute)
            {
                chkMute.Enabled = true;
                chkMute.Checked = mLine.Mute;
            }
        }

        private void SoundAdjusterForm_Deactivate(object sender, EventArgs e)
        {
            // Losing activation, such as a click elsewhere, hands focus back to the parent and
            // closes the pop-up.
            mParent.Focus();
            Close();
        }

        private void SoundAdjusterForm_Load(object sender, EventArgs e)
        {
        }

        private void tbVolume_ValueChanged(object sender, EventArgs e)
        {
            TrackBar trackBar = (TrackBar)sender;
            MixerLine mLineVolume = (MixerLine)trackBar.Tag;

            if (mLineVolume.Channels != 2U)
            {
                mLineVolume.Channel = Channel.Uniform;
                mLineVolume.Volume = trackBar.Value;
            }
            else
            {
                MixerLine mLineBalance = (MixerLine)tbBalance.Tag;

                // Writes happen only when both bars refer to the same line, which LoadLines sets
                // up.
                if (mLineBalance == mLineVolume)
                {
                    // At balance 0, the uniform write is followed by the <= 0 branch below. That
                    // branch sets both sides to the same value, so both paths leave equal levels.
                    if (tbBalance.Value == 0)
                    {
                        mLineVolume.Channel = Channel.Uniform;
                        mLineVolume.Volume = trackBar.Value;
                    }

                    if (tbBalance.Value <= 0)
                    {
                        // Attenuate right channel
                        mLineVolume.Channel = Channel.Left;
                        mLineVolume.Volume = trackBar.Value;

                        mLineVolume.Channel = Channel.Right;
                        // The right side is scaled down by the left-leaning balance. For example,
                        // volume 40000 at balance -80 gives 40000 × (1 - 0.25) = 30000.
                        mLineVolume.Volume = (int)(trackBar.Value * (1 + (tbBalance.Value / (float)tbBalance.Maximum)));
                    }
                    else
                    {
                        // Attenuate left channel
                        mLineVolume.Channel = Channel.Right;
                        mLineVolume.Volume = trackBar.Value;

                        mLineVolume.Channel = Channel.Left;
                        // The left side is scaled down by the right-leaning balance. For example,
                        // volume 40000 at balance 160 gives 40000 × (1 - 0.5) = 20000.
                        mLineVolume.Volume = (int)(trackBar.Value * (1 - (tbBalance.Value / (float)tbBalance.Maximum)));
                    }
                }
            }
        }

        private void ckbMuteSound_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            MixerLine mLineMute = (MixerLine)checkBox.Tag;
            mLineMute.Mute = checkBox.Checked;
        }

        /// <summary>
        /// Mirrors the stereo part of the volume handler, taking the level from tbVolume.Value and
        /// the balance from this bar. Non-stereo lines are left untouched.
        /// </summary>
        private void tbBalance_ValueChanged(object sender, EventArgs e)
        {
            TrackBar trackBar = (TrackBar)sender;
            MixerLine mLineBalance = (MixerLine)trackBar.Tag;

            if (mLineBalance.Channels == 2)
            {
                MixerLine mLineVolume = (MixerLine)tbVolume.Tag;

                if (mLineVolume == mLineBalance)
                {
                    if (trackBar.Value == 0)
                    {
                        mLineBalance.Channel = Channel.Uniform;
                        mLineBalance.Volume = tbVolume.Value;
                    }

                    if (trackBar.Value <= 0)
                    {
                        // Attenuate right channel
                        mLineBalance.Channel = Channel.Left;
                        mLineBalance.Volume = tbVolume.Value;

                        mLineBalance.Channel = Channel.Right;
                        mLineBalance.Volume = (int)(tbVolume.Value * (1 + (trackBar.Value / (float)trackBar.Maximum)));
                    }
                    else
                    {
                        // Attenuate left channel
                        mLineBalance.Channel = Channel.Right;
                        mLineBalance.Volume = tbVolume.Value;

                        mLineBalance.Channel = Channel.Left;
                        mLineBalance.Volume = (int)(tbVolume.Value * (1 - (trackBar.Value / (float)trackBar.Maximum)));
                    }
                }
            }
        }
    }
}
