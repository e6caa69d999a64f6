/*
 * Loads a complete RIFF/WAVE file into one byte array, parses the header fields in order and finds
 * the "data" chunk, then pulls one channel's samples out as an int array. It can also build a
 * 32-bit PCM wave from an int array, optionally rescaling it first, and write the result to a
 * file. Both paths share mWaveFile and the header fields. mYDataPosition marks where sample bytes
 * begin, and GetSoundDataInt32Buffer relies on the header values set by either constructor.
 */
using System;
using System.IO;

namespace Valmebex.Correlators.Entities {

    /// <summary>
    /// This class reads and writes PCM waveform files.
    /// </summary>
    public class Waveform {
        #region Properties
        /// <summary>
        /// Holds the value read from the fmt chunk, or 32 for a wave built from int data.
        /// </summary>
        public short BitsPerSample {
            get {
                return this.mBitsPerSample;
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Holds the whole file image, header included; parsing, sample extraction and saving all
        /// index into this one buffer.
        /// </summary>
        private byte[] mWaveFile;
        private string mChunkID;
        private int mChunkSize;
        private string mFormat;
        private string mSubChunk1ID;
        private int mSubChunk1Size;
        private short mAudioFormat;
        private short mChannels;
        private int mSampleRate;
        private int mBytesPerSecond;
        private int mBlockAlign;
        private short mBitsPerSample;
        private string mSubChunk2ID;
        /// <summary>
        /// Holds the byte count declared by the data chunk; it can exceed the bytes actually
        /// present, and GetSoundDataInt32Buffer clamps it.
        /// </summary>
        private int mDataSize;
        /// <summary>
        /// Holds the offset of the first sample byte, just after the data chunk's size field; it is
        /// 44 for waves built here.
        /// </summary>
        private int mYDataPosition;

        // the following is only used for results.
        private string mFileName;
        #endregion

        // construct a new waveform containing correlation data.
        public Waveform(string fileName, short channels, int sampleRate, int[] data, bool a_blnNormalize) {
            // When normalize is true, the caller's data array is rescaled in place before it is
            // written.
            this.CreateWavformFrom32bitData( fileName, channels, sampleRate, data, a_blnNormalize );
        }

        // read a wavform from a file.
        public Waveform(FileInfo fi) {
            // The entire file is read into memory first; ReadWaveFile then works only on
            // mWaveFile, never on the stream.
            FileStream fs = fi.OpenRead();
            this.mWaveFile = new byte[ fs.Length ];
            fs.Read( this.mWaveFile, 0, ( int ) fs.Length );
            fs.Close();
            // Throws ApplicationException when the RIFF, WAVE, fmt or data markers are missing, so
            // a bad file fails construction.
            this.ReadWaveFile();
        }

        /// <summary>
        /// Returns a 32 bit interger representing the sound data.
        /// </summary>
        /// <param name="channel">Channel</param>
        /// <returns>Values</returns>
        public int[] GetSoundDataInt32Buffer(short channel ) {
            int[] intValues = null;
            short shtBytesPerSample;
            int intSamples;
            byte[] bytSoundData;
            MemoryStream stmWaveFile;
            int intCounter;

            // Channels are numbered from 1, so 0, negatives and anything above the header's
            // channel count are rejected.
            if ( channel > this.mChannels || channel <= 0 ) {
                throw new ApplicationException( "ChannelMissing " + channel.ToString() );
            }

            // Bytes per sample come from bits divided by 8, so 16 bits gives 2. Packed 4-bit data
            // is read one byte at a time. Other widths below 8 give 0 and are rejected just below.
            shtBytesPerSample = ( short ) ( this.mBitsPerSample / 8 );
            if ( this.mBitsPerSample == 24 ) shtBytesPerSample = 3;
            if ( this.mBitsPerSample == 4 ) shtBytesPerSample = 1;
            if ( shtBytesPerSample <= 0 ) throw new ApplicationException( "InvalidData" );
            // Block align is the stride between frames for 8-bit and wider data, so a zero or
            // negative value would make the loops stand still or run backwards.
            if ( this.mBitsPerSample > 4 && this.mBlockAlign <= 0 ) throw new ApplicationException( "InvalidData" );
            // The sample count uses the smaller of the declared data size and the bytes really
            // left after mYDataPosition. Example: stereo 16-bit with 4000 data bytes gives 4000 /
            // 2 / 2 = 1000 samples. For 4-bit data the count doubles, because each byte holds two
            // samples.
            int intAvailableBytes = Math.Max( 0, this.mWaveFile.Length - this.mYDataPosition );
            int intDataBytes = Math.Min( Math.Max( this.mDataSize, 0 ), intAvailableBytes );
            intSamples = intDataBytes / this.mChannels / shtBytesPerSample;
            if ( this.mBitsPerSample == 4 ) intSamples *= 2;
            bytSoundData = new byte[ shtBytesPerSample ];
            stmWaveFile = new MemoryStream( this.mWaveFile );
            intValues = new int[ intSamples ];
            // Starts at the chosen channel's slot in the first frame; for channel 2 of 16-bit
            // stereo, that is the data start plus 2.
            stmWaveFile.Position = this.mYDataPosition + ( channel - 1 ) * shtBytesPerSample;

            intCounter = 0;
            // Each pass reads one sample, then jumps ahead by block align minus the bytes just
            // read, which lands on the same channel in the next frame.
            if ( this.mBitsPerSample == 32 ) {
                while ( intCounter < intSamples ) {
                    stmWaveFile.Read( bytSoundData, 0, shtBytesPerSample );
                    stmWaveFile.Position += ( this.mBlockAlign - shtBytesPerSample );
                    intValues[ intCounter++ ] = GetInt32FromBytes( bytSoundData );
                }
            } else if ( this.mBitsPerSample > 4 ) {
                // 8-bit samples come back as unsigned values from 0 to 255, while 16- and 24-bit
                // samples are sign-extended by GetInt32FromBytes.
                while ( intCounter < intSamples ) {
                    stmWaveFile.Read( bytSoundData, 0, shtBytesPerSample );
                    stmWaveFile.Position += ( this.mBlockAlign - shtBytesPerSample );
                    intValues[ intCounter++ ] = shtBytesPerSample == 1 ? bytSoundData[ 0 ] : GetInt32FromBytes( bytSoundData );
                }
            } else {
                // Each byte yields its high nibble and then its low nibble, so 0xA3 gives 10 and
                // then 3. The doubled count is always even, so the two stores per pass stay inside
                // the array. The stride here uses the channel count instead of block align.
                while ( intCounter < intSamples ) {
                    stmWaveFile.Read( bytSoundData, 0, shtBytesPerSample );
                    stmWaveFile.Position += shtBytesPerSample * ( this.mChannels - 1 );
                    intValues[ intCounter++ ] = ( bytSoundData[ 0 ] >> 4 );
                    intValues[ intCounter++ ] = ( bytSoundData[ 0 ] & 15 );
                }
            }

            return intValues;
        }

        /// <summary>
        /// Creates the wav file through an array of 32 bit values.
        /// channels - the number of channels of the output waveform
        /// intValues - an array containing the data.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="channels"></param>
        /// <param name="sampleRate"></param>
        /// <param name="intValues"></param>
        /// <param name="normalize"></param>
        private void CreateWavformFrom32bitData(string fileName, short channels, int sampleRate, int[] intValues, bool normalize) {
            // Sets every header field, optionally rescales the values, places the sample bytes
            // from offset 44 and then calls WriteWaveFile to fill in the header and save.
            byte[] bytBuffer;
            int intConverter;
            int intMaxValue;
            this.mFileName = fileName;

            this.mChunkID = "RIFF";
            // Each value takes 4 bytes, and the chunk size adds the 36 header bytes that follow
            // the RIFF size field. Example: 100 values give 400 data bytes, a chunk size of 436
            // and a 444-byte file.
            int intDataSizeInBytes = 4 * intValues.Length;
            this.mChunkSize = intDataSizeInBytes + 36;
            this.mFormat = "WAVE";
            this.mSubChunk1ID = "fmt ";
            this.mSubChunk1Size = 16;

            // Audio format 1 marks plain PCM. The values are stored interleaved exactly as given;
            // the channel count only changes the header.
            this.mAudioFormat = 1;
            this.mChannels = channels;
            this.mSampleRate = sampleRate;
            this.mBitsPerSample = 32;
            // Example: 2 channels give a block align of 8 bytes, and at 8000 Hz that is 64000
            // bytes per second.
            this.mBlockAlign = this.mChannels * this.mBitsPerSample / 8;
            this.mBytesPerSecond = this.mSampleRate * this.mBlockAlign;
            this.mSubChunk2ID = "data";
            this.mDataSize = intDataSizeInBytes;

            // normalize.
            if ( normalize ) {
                // The peak is the largest magnitude, positive or negative.
                intMaxValue = 0;
                // Taking the magnitude as long means int.MinValue cannot overflow Math.Abs; the
                // result is capped at int.MaxValue so it fits the int peak.
                for (int intCounter = 0; intCounter < intValues.Length; intCounter++) {
                    if ( Math.Abs( ( long ) intValues[ intCounter ] ) > intMaxValue ) intMaxValue = ( int ) Math.Min( Math.Abs( ( long ) intValues[ intCounter ] ), int.MaxValue );
                }
                // Scales the largest magnitude to about 70% of int.MaxValue. Example: peak
                // 1000 gives a factor of about 1503238, so 500 becomes about 751619000, with float
                // rounding. The caller's array is changed in place.
                float fltMulFactor = intMaxValue > 0 ? 1.5032385e+09f / ( float ) intMaxValue : 1f;
                for ( int intCounter = 0; intCounter < intValues.Length; intCounter++ ) {
                    intValues[ intCounter ] = ( int ) ( intValues[ intCounter ] * fltMulFactor );
                }
            }

            // Sized to the whole file, chunk size plus the 8-byte RIFF preamble. The samples go in
            // from offset 44 first, and WriteWaveFile fills bytes 0 to 43 afterwards.
            this.mWaveFile = new byte[ this.mChunkSize + 8 ];
            this.mYDataPosition = 44;
            intConverter=mYDataPosition;
            for ( int intCounter = 0; intCounter < intValues.Length;intCounter++ ) {

                // Each sample is stored little-endian.
                bytBuffer = GetByteArrayFrom32bitSample( intValues[intCounter] );
                for ( int intCounter2 = 0; intCounter2 < 4; intCounter2++ ) {
                    this.mWaveFile[ intConverter++ ] = bytBuffer[ intCounter2];
                }
            }
            this.WriteWaveFile();
        }

        /// <summary>
        /// Parses the header in a fixed order from a MemoryStream over mWaveFile, building each
        /// four-character ID one byte at a time and throwing on the first marker that does not
        /// match.
        /// </summary>
        private void ReadWaveFile() {
            byte[] bytBuffer = new byte[ 4 ];
            byte[] bytSmallBuffer = new byte[ 2 ];
            MemoryStream stmWaveFile = new MemoryStream( this.mWaveFile );
            int intCounter;
            this.mChunkID = "";

            int intReaded = 0;
            for ( intCounter = 0; intCounter < 4; intCounter++ ) {
                this.mChunkID += ( ( char ) stmWaveFile.ReadByte() ).ToString();
            }
            if ( this.mChunkID != "RIFF" ) throw new ApplicationException( "InvalidID RIFF" );

            stmWaveFile.Read( bytBuffer, 0, 4 );
            this.mChunkSize = GetInt32FromBytes( bytBuffer );
            this.mFormat = "";
            for ( intCounter = 0; intCounter < 4; intCounter++ ) {
                this.mFormat += ( ( char ) stmWaveFile.ReadByte() ).ToString();
            }
            if ( this.mFormat != "WAVE" ) throw new ApplicationException( "InvalidData" );

            this.mSubChunk1ID = "";
            for ( intCounter = 0; intCounter < 4; intCounter++ ) {
                this.mSubChunk1ID += ( ( char ) stmWaveFile.ReadByte() ).ToString();
            }
            if ( this.mSubChunk1ID != "fmt " ) throw new ApplicationException( "InvalidChunk" );

            // The fmt fields are read in this order: size, audio format, channels, sample rate,
            // byte rate, block align, bits per sample, all little-endian.
            stmWaveFile.Read( bytBuffer, 0, 4 );
            this.mSubChunk1Size = GetInt32FromBytes( bytBuffer );
            stmWaveFile.Read( bytSmallBuffer, 0, 2 );
            this.mAudioFormat = GetInt16FromBytes( bytSmallBuffer );
            stmWaveFile.Read( bytSmallBuffer, 0, 2 );
            this.mChannels = GetInt16FromBytes( bytSmallBuffer );
            stmWaveFile.Read( bytBuffer, 0, 4 );
            this.mSampleRate = GetInt32FromBytes( bytBuffer );
            stmWaveFile.Read( bytBuffer, 0, 4 );
            this.mBytesPerSecond = GetInt32FromBytes( bytBuffer );
            stmWaveFile.Read( bytSmallBuffer, 0, 2 );
            this.mBlockAlign = GetInt16FromBytes( bytSmallBuffer );
            stmWaveFile.Read( bytSmallBuffer, 0, 2 );
            this.mBitsPerSample = GetInt16FromBytes( bytSmallBuffer );

            // skip not needed parts.
            int intSkippedBytes = this.mSubChunk1Size - 16;
            // Skips fmt bytes beyond the standard 16; a size of 16 or less skips nothing.
            for ( intCounter = 0; intCounter < intSkippedBytes; intCounter++ ) {
                stmWaveFile.ReadByte();
            }
            bool blnLoadedDataChunk = false;
            // Walks the chunks until "data" is found and steps over any other chunk by its
            // declared length. The loop also stops at the end of the RIFF size or of the buffer.
            do {
                this.mSubChunk2ID = "";
                for ( intCounter = 0; intCounter < 4; intCounter++ ) {
                    this.mSubChunk2ID += ( ( char ) stmWaveFile.ReadByte() ).ToString();
                }

                if ( this.mSubChunk2ID == "data" ) {
                    stmWaveFile.Read( bytBuffer, 0, 4 );
                    this.mDataSize = GetInt32FromBytes( bytBuffer );
                    // The position right after the data size field becomes the start of the
                    // samples.
                    this.mYDataPosition = ( int ) stmWaveFile.Position;
                    blnLoadedDataChunk = true;
                } else {
                    stmWaveFile.Read( bytBuffer, 0, 4 );
                    intReaded = GetInt32FromBytes( bytBuffer );
                    for ( intCounter = 0; intCounter < intReaded; intCounter++ ) {
                        stmWaveFile.ReadByte();
                    }
                }
            } while ( this.mSubChunk2ID != "data" && stmWaveFile.Position < this.mChunkSize + 8 && stmWaveFile.Position < stmWaveFile.Length );

            // Reaching the end without a data chunk is an error, even if the header was otherwise
            // valid.
            if ( !blnLoadedDataChunk ) throw new ApplicationException( "NoValidChunk" );
        }

        /// <summary>
        /// saves the wave file.
        /// this is useful only for correlation data.
        /// </summary>
        private void WriteWaveFile() {
            // Writes the 44-byte header into the front of mWaveFile in the same order ReadWaveFile
            // parses it, so a saved wave can be read back.
            byte[] bytBuffer = new byte[4];
            byte[] bytSmallBuffer = new byte[2];
            int intConverter = 0;
            int intCounter = 0;
            // RIFF
            for(intCounter = 0; intCounter < 4;intCounter++){
                this.mWaveFile[ intConverter++ ] = ( byte ) this.mChunkID[ intCounter ];
            }
            bytBuffer = GetByteArrayFromInt32( this.mChunkSize );
            for(intCounter=0;intCounter<4;intCounter++){
                this.mWaveFile[ intConverter++ ] = bytBuffer[ intCounter ];
            }
            // WAVE
            for(intCounter=0;intCounter<4;intCounter++){
                this.mWaveFile[ intConverter++ ] = ( byte ) this.mFormat[ intCounter ];
            }
            // fmt_
            for ( intCounter = 0; intCounter < 4; intCounter++ ) {
                this.mWaveFile[ intConverter++ ] = ( byte ) this.mSubChunk1ID[ intCounter ];
            }
            bytBuffer = GetByteArrayFromInt32( this.mSubChunk1Size );
            for ( intCounter = 0; intCounter < 4; intCounter++ ) {
                this.mWaveFile[ intConverter++ ] = bytBuffer[ intCounter ];
            }
            // The 16-bit fields take only the first two little-endian bytes of the 4-byte
            // conversion.
            bytSmallBuffer = GetByteArrayFromInt32( this.mAudioFormat );
            for ( intCounter = 0; intCounter < 2; intCounter++ ) {
                this.mWaveFile[ intConverter++ ] = bytSmallBuffer[ intCounter ];
            }
            bytSmallBuffer = GetByteArrayFromInt32( this.mChannels );
            for ( intCounter = 0; intCounter < 2; intCounter++ ) {
                this.mWaveFile[ intConverter++ ] = bytSmallBuffer[ intCounter ];
            }
            bytBuffer = GetByteArrayFromInt32( this.mSampleRate );
            for ( intCounter = 0; intCounter < 4; intCounter++ ) {
                this.mWaveFile[ intConverter++ ] = bytBuffer[ intCounter ];
            }
            bytBuffer = GetByteArrayFromInt32( this.mBytesPerSecond );
            for ( intCounter = 0; intCounter < 4; intCounter++ ) {
                this.mWaveFile[ intConverter++ ] = bytBuffer[ intCounter ];
            }
            bytSmallBuffer = GetByteArrayFromInt32( this.mBlockAlign );
            for ( intCounter = 0; intCounter < 2; intCounter++ ) {
                this.mWaveFile[ intConverter++ ] = bytSmallBuffer[ intCounter ];
            }
            bytSmallBuffer = GetByteArrayFromInt32( this.mBitsPerSample );
            for ( intCounter = 0; intCounter < 2; intCounter++ ) {
                this.mWaveFile[ intConverter++ ] = bytSmallBuffer[ intCounter ];
            }

            // DATA
            for ( intCounter = 0; intCounter < 4; intCounter++ ) {
                this.mWaveFile[ intConverter++ ] = ( byte ) this.mSubChunk2ID[ intCounter ];
            }
            bytBuffer = GetByteArrayFromInt32( this.mDataSize );
            for ( intCounter = 0; intCounter < 4; intCounter++ ) {
                this.mWaveFile[ intConverter++ ] = bytBuffer[ intCounter ];
            }

            if (this.mFileName == "") return;
            // Creates the file if it is missing, then opens it and writes the whole buffer, chunk
            // size plus 8 bytes.
            if (!System.IO.File.Exists(this.mFileName)) {
                using ( FileStream fs = System.IO.File.Create( this.mFileName ) ) { }
            }
            using ( FileStream fsPcm = System.IO.File.OpenWrite( this.mFileName ) ) {
                fsPcm.Write( this.mWaveFile, 0, this.mChunkSize + 8 );
                fsPcm.Close();
            }
        }

        /// <summary>
        /// Splits the value into little-endian bytes, so 0x01020304 becomes 04 03 02 01.
        /// </summary>
        private static byte[] GetByteArrayFromInt32(int intValue) {
            byte[] bytBuffer = new byte[ 4 ];

            bytBuffer[ 0 ] = ( byte ) intValue;
            bytBuffer[ 1 ] = ( byte ) ( intValue >> 8 );
            bytBuffer[ 2 ] = ( byte ) ( intValue >> 16 );
            bytBuffer[ 3 ] = ( byte ) ( intValue >> 24 );
            return bytBuffer;

        }

        /// <summary>
        /// Joins two little-endian bytes, and the short cast keeps the sign, so FF FF gives -1. Any
        /// other buffer length throws.
        /// </summary>
        private static short GetInt16FromBytes(byte[] ByteBuffer) {
            short shtValue = 0;
            if ( ByteBuffer.Length == 2 )
                shtValue = ( short ) ( ByteBuffer[ 1 ] << 8 | ByteBuffer[ 0 ] );
            else
                throw new ApplicationException( "WrongBufferLength" );
            return shtValue;
        }

        /// <summary>
        /// Decodes by buffer length. Two bytes are sign-extended through short. Three bytes get
        /// their top 8 bits filled when the high byte is 128 or more, so FF FF FF gives -1. Four
        /// bytes are joined directly.
        /// </summary>
        private static int GetInt32FromBytes(byte[] ByteBuffer) {
            int intValue = 0;
            switch ( ByteBuffer.Length ) {
                case 2:
                    intValue = ( short ) ( ByteBuffer[ 1 ] << 8 | ByteBuffer[ 0 ] );
                    break;
                case 3:
                    intValue = ByteBuffer[ 2 ] << 16 | ByteBuffer[ 1 ] << 8 | ByteBuffer[ 0 ];
                    if ( ByteBuffer[ 2 ] >= 128 ) intValue |= (0xff << 24); 
                    break;
                case 4:
                    intValue = ByteBuffer[ 3 ] << 24 | ByteBuffer[ 2 ] << 16 | ByteBuffer[ 1 ] << 8 | ByteBuffer[ 0 ];
                    break;

                default:
                    throw new ApplicationException( "IncorrectBufferLength" );
            }
            return intValue;
        }

        /// <summary>
        /// Gives the same little-endian bytes as GetByteArrayFromInt32, using masks before each
        /// shift.
        /// </summary>
        private static byte[] GetByteArrayFrom32bitSample(int a_intSample) {
            byte[] bytBuffer = new byte[ 4 ];
            bytBuffer[ 0 ] = ( byte ) ( a_intSample & 0xff );
            bytBuffer[ 1 ] = ( byte ) ( ( a_intSample & 0xff00 ) >> 8 );
            bytBuffer[ 2 ] = ( byte ) ( ( a_intSample & 0xff0000 ) >> 16 );
            bytBuffer[ 3 ] = ( byte ) ( ( a_intSample & 0xff000000 ) >> 24 );
            return bytBuffer;
        }
    }
}
