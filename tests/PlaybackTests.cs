/*
 * Plays the recorded test and reads what the sound card wrote to the fixture's WAV file, starting
 * after the bytes already there. It then checks the length and the red-to-blue lag.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace EurekaDigital.Tests
{
    [Collection( "Program" )]
    public class PlaybackTests
    {
        private ProgramFixture m_Program;

        public PlaybackTests( ProgramFixture program )
        {
            m_Program = program;
        }

        private long WavLength()
        {
            return new FileInfo( m_Program.PlaybackWav ).Length;
        }

        [Fact]
        public void PlaybackPlaysTheRedAndBlueSoundOnTheSoundCard()
        {
            RecordedTest test = new RecordedTest( m_Program );
            long start = WavLength();

            test.Analyse( () => m_Program.Click( "toolStripMenuItemPlayback" ) );
            // The player stops itself once the sound runs out.
            long length;
            // Playback is over once the file size is unchanged across a one-second pause.
            do {
                length = WavLength();
                System.Threading.Thread.Sleep( 1000 );
            } while ( WavLength() != length );

            short[] frames = new short[(length - start) / 2];
            using ( FileStream wav = new FileStream( m_Program.PlaybackWav, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) ) {
                wav.Seek( start, SeekOrigin.Begin );
                BinaryReader reader = new BinaryReader( wav );
                for ( int i = 0; i < frames.Length; i++ )
                    frames[i] = reader.ReadInt16();
            }
            // At least the 6 s recorded, red on the left and blue, 100 samples later, on the right.
            Assert.True( frames.Length / 2 > 5 * 4224 );
            // Frames interleave left and right 16-bit samples. For each lag k below 200, the left
            // samples are multiplied by the right ones k frames later over 4000 frames, and the k
            // with the largest sum wins.
            int lag = Enumerable.Range( 0, 200 ).OrderBy( k => -Enumerable.Range( 0, 4000 ).Sum( i => (double)frames[2 * i] * frames[2 * (i + k) + 1] ) ).First();
            Assert.Equal( 100, lag );
        }
    }
}
