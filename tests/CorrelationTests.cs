/*
 * Checks the correlator's signal path without any hardware. A nested subclass of Correlation
 * builds a pipe and a filter, then feeds synthetic left and right channels through the same
 * block-by-block calls the realtime path makes. Signals makes both channels from one seeded
 * source, with the left one delayed by Delay samples, so each test can predict where the
 * correlation should peak. The tests check the peak's time and distance, that a band filter
 * outside the shared noise flattens the peak, and the coherence of identical versus independent
 * channels.
 */
using System;
using System.Linq;
using Valmebex.Correlators.Entities;
using Xunit;

namespace EurekaDigital.Tests
{
    public class CorrelationTests
    {
        // Calls Correlation's protected wrappers in the order RealTimeCorrelation.OnCorrelatorData
        // does, with no base station behind it.
        class BlockCorrelation : Correlation
        {
            public float[] Coherence;

            /// <summary>
            /// FilterSettings.Current is replaced first, so a filter set by an earlier test never
            /// reaches this one; with a null filter the fresh settings are used as they are. The
            /// arguments come in pairs, length then velocity, and OnStart is called last, once the
            /// filter and every section are in place.
            /// </summary>
            public BlockCorrelation( Filter filter, params double[] lengthsAndVelocities )
            {
                FilterSettings.Current = new FilterSettings();
                if (filter != null)
                    FilterSettings.Current.m_Filter1 = filter;
                for (int i = 0; i < lengthsAndVelocities.Length; i += 2)
                    LocalPipeModel.PipeSections.Add( new PipeSection( LocalPipeModel, Material.GetDefaultMaterial(), lengthsAndVelocities[i], 100 )
                        { UserVelocity = true, Velocity = lengthsAndVelocities[i + 1] } );
                OnStart();
            }

            public void OnBlocks( float[] left, float[] right )
            {
                // Splits the channels into consecutive m_BlockSize pieces. The tests pass lengths
                // that are whole multiples of the block size (4 × 8192 and 64 × 1024), so no piece
                // is short. Coherence keeps only the last block's values.
                for (int start = 0; start < left.Length; start += m_BlockSize)
                {
                    LeftAudioData = left.Skip( start ).Take( m_BlockSize ).ToArray();
                    RightAudioData = right.Skip( start ).Take( m_BlockSize ).ToArray();
                    EstimateSpectra( true, false );
                    ComputeCoherence();
                    GetFilterResponse();
                    Coherence = GetCoherence();
                    Correlate();
                    GetLeftSpectrum();
                    GetRightSpectrum();
                }
            }

            public int Peak { get { return new FloatVector( m_Correlation ).IndexOfPeak; } }
            public float PeakTime { get { return m_Times[Peak]; } }
            public float PeakDistance { get { return m_Distances[Peak]; } }
            /// <summary>
            /// Max over RMS of the correlation: a single sharp peak above flat noise gives a large
            /// ratio, and channels with no common signal give a small one.
            /// </summary>
            public double PeakToRms { get { FloatVector v = new FloatVector( m_Correlation ); return v.Max / v.RMS; } }
        }

        // 300 m at 1200 m/s then 200 m at 1000 m/s: 0.45 s end to end, 8192-sample blocks.
        static readonly double[] Pipe = { 300, 1200, 200, 1000 };
        const int Delay = 528; // 0.125 s: the left sensor is 0.2875 s from the leak, at 337.5 m.

        // Left lags right by Delay samples; each channel also gets its own noise.
        static void Signals( Func<Random, int, double> source, double ownNoise, int length, out float[] left, out float[] right )
        {
            Random random = new Random( 7 );
            // s holds length + Delay samples so that right[i] = s[i + Delay] stays in range, and
            // right therefore hears each sample Delay samples before left. The seed 7 makes every
            // run identical.
            double[] s = Enumerable.Range( 0, length + Delay ).Select( i => source( random, i ) ).ToArray();
            left = Enumerable.Range( 0, length ).Select( i => (float)(s[i] + ownNoise * (random.NextDouble() - 0.5)) ).ToArray();
            right = Enumerable.Range( 0, length ).Select( i => (float)(s[i + Delay] + ownNoise * (random.NextDouble() - 0.5)) ).ToArray();
        }

        [Fact]
        public void DelayedWhiteNoisePeaksAtDelayAndDistance()
        {
            float[] left, right;
            Signals( (r, i) => r.NextDouble() - 0.5, 0, 4 * 8192, out left, out right );
            BlockCorrelation c = new BlockCorrelation( null, Pipe );
            c.OnBlocks( left, right );

            Assert.Equal( 8192, c.GetBlockSize() );
            Assert.InRange( c.PeakTime, 0.1245, 0.1255 );
            Assert.InRange( c.PeakDistance, 337, 338 );
        }

        [Fact]
        public void BandFilterOutsideNoiseBandTakesPeakAway()
        {
            // The common noise is 256 tones between 350 and 650 Hz.
            Random tones = new Random( 3 );
            double[] hz = Enumerable.Range( 0, 256 ).Select( i => 350 + 300 * tones.NextDouble() ).ToArray();
            double[] phase = hz.Select( f => 2 * Math.PI * tones.NextDouble() ).ToArray();
            float[] left, right;
            // Sample i is at i / 4224 s, so 4224 samples make a second and Delay = 528 is 0.125 s.
            // The own noise of amplitude 10 is drawn separately for each channel, so it is
            // broadband and shared by neither.
            Signals( (r, i) => Enumerable.Range( 0, 256 ).Sum( k => Math.Sin( 2 * Math.PI * hz[k] * i / 4224 + phase[k] ) ), 10, 4 * 8192, out left, out right );

            BlockCorrelation inBand = new BlockCorrelation( new Filter( 300, 700 ), Pipe );
            inBand.OnBlocks( left, right );
            BlockCorrelation outOfBand = new BlockCorrelation( new Filter( 1200, 2000 ), Pipe );
            outOfBand.OnBlocks( left, right );

            Assert.InRange( inBand.PeakTime, 0.1245, 0.1255 );
            Assert.True( inBand.PeakToRms > 10 );
            Assert.True( outOfBand.PeakToRms < 6 );
        }

        [Fact]
        public void CoherenceIsOneForIdenticalChannelsAndNearZeroForIndependent()
        {
            float[] left, right;
            // With a zero source each channel is only its own uniform noise, so left against
            // itself is fully coherent and left against right shares nothing.
            Signals( (r, i) => 0, 1, 64 * 1024, out left, out right );
            BlockCorrelation same = new BlockCorrelation( null, 5, 1000 );
            same.OnBlocks( left, left );
            BlockCorrelation independent = new BlockCorrelation( null, 5, 1000 );
            independent.OnBlocks( left, right );

            Assert.Equal( 1024, same.GetBlockSize() );
            Assert.True( same.Coherence.Average() > 0.99 );
            Assert.True( independent.Coherence.Average() < 0.1 );
        }
    }
}
