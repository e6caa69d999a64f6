/*
 * Splits a continuous two-channel sound stream into fixed-size blocks, and each block later also
 * holds the correlation results attached to it. Initialise must run first: it stores the block
 * size and the left and right transducers in static fields and allocates static left and right
 * buffers that every call shares. From appends each SoundData's left and right samples to those
 * buffers. It then copies every full block into a new instance made by the private constructor and
 * shifts the remainder to the front for the next call. A block is flagged when no sample has both
 * channels non-zero, and helper methods map spectrum and time values to array indexes.
 */
using System;
using System.Collections.Generic;
using Valmebex.Correlators.Entities;
using Valmebex.BaseStationComms;

namespace Valmebex.EurekaDigital.Entities
{
  public class CorrelatorData
  {
    private static float[] M_LeftSound;
    private static float[] M_RightSound;
    /// <summary>
    /// Number of samples buffered in M_LeftSound and M_RightSound; once From has processed a chunk
    /// it is below M_BlockSize.
    /// </summary>
    private static int M_Position = 0;

    private static DateTime M_StartTime;
    private static int M_BlockSize;

    private static Transducer M_LeftTransducer;
    private static Transducer M_RightTransducer;
    public bool m_bNoCorrelation = false;

    public float[] m_LeftSound;
    public float[] m_RightSound;
    public float[] m_NonCorrelatingSound;

    private Transducer m_LeftTransducer;
    private Transducer m_RightTransducer;

    public float[] m_FilterResponse;
    public float[] m_Coherence;
    public float[] m_Correlation;
    public float[] m_Distances;
    public float[] m_Times;
    public float[] m_LeftSpectrum;
    public float[] m_RightSpectrum;

    public float[] m_AdjustedCorrelation;
    public float[] m_AdjustedDistances;
    public float[] m_AdjustedTimes;

    public int m_SampleRate;

    public DateTime m_Timestamp;
    public TimeSpan m_TimeSinceStart;

    public CorrelatorData(Transducer left, Transducer right)
    {
      m_LeftTransducer = left;
      m_RightTransducer = right;
    }

    /// <summary>
    /// Used by From: stamps the block with the stored start time rather than the current time and
    /// allocates zero-filled block-size arrays for all three channels.
    /// </summary>
    private CorrelatorData(DateTime startDate)
    {
      m_Timestamp = new DateTime(startDate.Ticks);
      m_LeftTransducer = M_LeftTransducer;
      m_RightTransducer = M_RightTransducer;
      m_LeftSound = new float[M_BlockSize];
      m_RightSound = new float[M_BlockSize];
      m_NonCorrelatingSound = new float[M_BlockSize];
    }

    /// <summary>
    /// Converts the integer samples to float; a null non-correlating array becomes an empty one,
    /// and the timestamp is the current local time.
    /// </summary>
    public CorrelatorData(int[] leftSound, int[] rightSound, int[] nonCorrelatingSound, BSTimeStamp ts, Transducer left, Transducer right)
    {
      m_LeftSound = new float[leftSound.Length];
      m_RightSound = new float[rightSound.Length];
      m_NonCorrelatingSound = new float[(nonCorrelatingSound == null) ? 0 : nonCorrelatingSound.Length];

      Array.Copy(leftSound, m_LeftSound, leftSound.Length);
      Array.Copy(rightSound, m_RightSound, rightSound.Length);
      if(nonCorrelatingSound != null) 
      {
        Array.Copy(nonCorrelatingSound, m_NonCorrelatingSound, nonCorrelatingSound.Length);
      }
      m_Timestamp = DateTime.Now;
      m_LeftTransducer = left;
      m_RightTransducer = right;
    }
    public static void Initialise(int blockSize, Transducer leftTransducer, Transducer rightTransducer)
    {
      // Make sure that the total sound buffer is large enough to accomodate a full block + a little margin.
      M_BlockSize = blockSize;
      M_LeftTransducer = leftTransducer;
      M_RightTransducer = rightTransducer;

      // Twice the larger block size, so leftover samples (fewer than one block) plus one incoming
      // chunk fit, provided that chunk is no longer than the larger block size.
      int MaxSize = Math.Max(M_BlockSize, SoundData.M_BlockSize);
      M_LeftSound = new float[MaxSize * 2];
      M_RightSound = new float[MaxSize * 2];
      M_Position = 0;
    }
    public static void SetStartTime(DateTime startTime)
    {
      M_StartTime = startTime;
    }

    public static List<CorrelatorData> From(SoundData soundData)
    {
      List<CorrelatorData> BlockList = null;

      bool bIncomplete = !soundData.IsComplete();

      float[] RawLeft = soundData.GetSound(M_LeftTransducer);
      float[] RawRight = soundData.GetSound(M_RightTransducer);

      if(RawLeft!=null && RawRight!=null) //Need the RawLeft non-null to allow LeakClamp to work
      {
        Array.Copy(RawLeft, 0, M_LeftSound, M_Position, RawLeft.Length);
        Array.Copy(RawRight, 0, M_RightSound, M_Position, RawRight.Length);

        // Both channels share one position, so the right chunk must be as long as the left one.
        M_Position += RawLeft.Length;

        // When bIncomplete is set, one block is emitted even if less than a block is buffered. The
        // tail of that block is zero-filled. The flag is then cleared, so this happens at most
        // once per call.
        while (M_Position >= M_BlockSize || bIncomplete)
        {
          if(BlockList == null)
          {
            BlockList = new List<CorrelatorData>();
          }
          CorrelatorData cd = new CorrelatorData(M_StartTime);
          // Example with M_BlockSize 1024: 1500 buffered gives p = 1024 and leaves 476 for the
          // next call; with bIncomplete set and 300 buffered, p = 300 and the block holds 300
          // samples followed by zeros.
          int p = M_Position < M_BlockSize ? M_Position : M_BlockSize;

          Array.Copy(M_LeftSound, 0, cd.m_LeftSound, 0, p);
          Array.Copy(M_RightSound, 0, cd.m_RightSound, 0, p);

          if (bIncomplete)
          {
            for (int i = p; i < M_BlockSize; i++)
            {
              cd.m_LeftSound[i] = 0;
              cd.m_RightSound[i] = 0;
            }
            bIncomplete = false;
          }
          cd.CheckForNoCorrelation();

          BlockList.Add(cd);

          // Moves the unconsumed samples down to index 0 so the next block starts at the buffer
          // front; Array.Copy handles the overlapping source and target ranges.
          Array.Copy(M_LeftSound, p, M_LeftSound, 0, M_Position - p);
          Array.Copy(M_RightSound, p, M_RightSound, 0, M_Position - p);
          M_Position -= p;
        }
      }
      // Null when either channel was missing or no block was produced.
      return BlockList;
    }
    /// <summary>
    /// Sets m_bNoCorrelation unless some index has non-zero samples in both channels; the loop
    /// stops at the first such index.
    /// </summary>
    private void CheckForNoCorrelation()
    {
      bool bAnySound = false;
      for (int i = 0; i < m_LeftSound.Length && !bAnySound; i++)
      {
        bAnySound = m_LeftSound[i] != 0 && m_RightSound[i] != 0;
      }

      m_bNoCorrelation = !bAnySound;
    }

    /// <summary>
    /// Each sample is cast to int, which truncates toward zero, so -2.7 becomes -2.
    /// </summary>
    public int[] GetSoundInts(Transducer transducer)
    {
      float[] interim = GetSound(transducer);

      int[] asInts = new int[interim.Length];
      for (int i = 0; i < asInts.Length; i++)
      {
        asInts[i] = (int)interim[i];
      }
      return asInts;
    }

    /// <summary>
    /// Any transducer other than the stored left and right gets m_NonCorrelatingSound.
    /// </summary>
    private float[] GetSound(Transducer transducer)
    {
      if (m_LeftTransducer == transducer)
        return m_LeftSound;

      if (m_RightTransducer == transducer)
        return m_RightSound;

      return m_NonCorrelatingSound;
    }

    /// <summary>
    /// Returns false for an empty array.
    /// </summary>
    public static bool HasNonZeroValue(float[] values)
    {
      foreach (float val in values)
      {
        if (val != 0)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Scales the frequency by the spectrum length over half the sample rate and truncates; with
    /// m_SampleRate 8000 and 512 spectrum points, 1000 Hz gives 1000 / 4000 * 512 = 128.
    /// </summary>
    public int SpectrumIndex(double valueHz)
    {
      // distance is theory (sampleRate) divided into the number of points
      int index = (int)(valueHz / (m_SampleRate / 2.0) * m_LeftSpectrum.Length);
      return index;
    }

    /// <summary>
    /// Inverse of SpectrumIndex, truncated: with the same 512 points and 8000 Hz, index 128 gives
    /// 128 / 512 * 4000 = 1000 Hz.
    /// </summary>
    public int SpectrumHz(int index)
    {
      // Reverse the calc
      int freq = (int)(index / (float)m_LeftSpectrum.Length * (m_SampleRate / 2.0));
      return freq;
    }

    public static int TimeIndex(float[] values, float valueSeconds)
    {
      // Returns -1 for fewer than two values or for a time outside the first-to-last range.
      if (values.Length < 2 || valueSeconds < values[0] || valueSeconds > values[values.Length - 1])
      {
        return -1;
      }

      float timeSeparation = values[values.Length - 1] - values[0];
      float halfTimeSep = timeSeparation / 2.0f;

      // Time
      float timeBasedFraction = valueSeconds / halfTimeSep * values.Length / 2.0f;
      int timeIndex = (int)Math.Round(timeBasedFraction, 0);
      int ourIndex = values.Length / 2 + timeIndex;

      return ourIndex;
    }
  }
}
