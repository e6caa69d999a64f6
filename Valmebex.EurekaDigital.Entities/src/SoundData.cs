/*
 * Holds one block of sound samples with its timestamp and transducer, storing the samples in one
 * of three colour slots picked by the transducer's colour. The integer constructor copies raw
 * values into a float array and sends it through SetSound. GetSound reads back with the same
 * colour rule, so any colour other than red or yellow maps to blue.
 */
using Valmebex.Correlators.Entities;
using Valmebex.BaseStationComms;

namespace Valmebex.EurekaDigital.Entities
{
    public class SoundData
    {
        /// <summary>
        /// Expected block length for IsComplete, taken from the outstation radio frame size.
        /// </summary>
        static public int M_BlockSize = Outstation.M_RadioFrameSize;

        public float[] m_RedSound;
        public float[] m_YellowSound;
        public float[] m_BlueSound;
        /// <summary>
        /// Raw integer array passed to the constructor, kept by reference beside its float copy.
        /// </summary>
        public int[] m_Values;

        public BSTimeStamp m_TS;
        public Transducer m_Transducer;

        public SoundData()
        {
        }

        public SoundData(int[] values, Transducer transducer, BSTimeStamp ts)
        {
            m_Transducer = transducer;
            m_Values     = values;
            m_TS         = ts;

            float[] fvalues = new float[values.Length];

            for (int i = 0; i < values.Length; i++)
            {
                fvalues[i] = values[i];
            }

            SetSound(fvalues, transducer);
        }

        /// <summary>
        /// Only this colour's slot changes; other slots keep earlier arrays, and values is stored
        /// without copying.
        /// </summary>
        public void SetSound(float[] values, Transducer transducer)
        {
            m_Transducer = transducer;
            if (transducer.colorId == Transducer.ColorId.Red)
            {
                m_RedSound = values;
            }
            else if(transducer.colorId == Transducer.ColorId.Yellow)
            {
                m_YellowSound = values;
            }
            else
            {
                m_BlueSound = values;
            }
        }

        public bool HasSound()
        {
            return m_RedSound != null || m_YellowSound != null || m_BlueSound != null;
        }

        /// <summary>
        /// Any one full slot is enough: with a block size of 256, a 256-sample red slot counts even
        /// if yellow and blue are null.
        /// </summary>
        public bool IsComplete()
        {
            return (m_RedSound != null && m_RedSound.Length == M_BlockSize) ||
                   (m_YellowSound != null && m_YellowSound.Length == M_BlockSize) ||
                   (m_BlueSound != null && m_BlueSound.Length == M_BlockSize);
        }

        public float[] GetSound(Transducer transducer)
        {
            if (transducer.colorId == Transducer.ColorId.Red)
                return m_RedSound;
            if (transducer.colorId == Transducer.ColorId.Yellow)
                return m_YellowSound;

            return m_BlueSound;
        }
    }
}
