/*
 * Wraps one message from a base station, built either from a decoded audio block or from one text
 * line. The text constructor sorts the line by substrings in a fixed order: heartbeat, then
 * command response, then slow channel. For a command response it parses the hex bytes into
 * m_Bytes, takes the channel from the top two bits of the first byte, and builds at most one typed
 * payload, chosen by the low six bits. Callers use the Is* predicates to find which getter holds
 * data; payloads that were not built stay null.
 */
using System;
using System.Collections.Generic;
using Valmebex.Correlators.Entities;

namespace Valmebex.BaseStationComms
{
    public class BSResponseMessage
    {
        /// <summary>
        /// Values 0 to 3 match the two-bit channel field that ParseResponseString takes from the
        /// first response byte via GetChannelFrom; All and Unknown never come from that field.
        /// </summary>
        public enum eChannel
        {
            Base = 0, Radio1 = 1, Radio2 = 2, Heartbeat = 3, All = 4, Unknown = 5,
            // The base unit answers on Base while all channels are selected; _Base selects the
            // clock channel, which no message comes from.
            _All = Base, _Radio1 = Radio1, _Radio2 = Radio2, _Base = All,
            BSBASECHANNEL = Base, BSREDCHANNEL = Radio1, BSBLUECHANNEL = Radio2
        }

        private static Transducer M_YellowTransducer = new Transducer(Transducer.ColorId.Yellow);
        private static Transducer M_RedTransducer = new Transducer(Transducer.ColorId.Red);
        private static Transducer M_BlueTransducer = new Transducer(Transducer.ColorId.Blue);
        private static Transducer M_UnknownTransducer = new Transducer(Transducer.ColorId.Unknown);
        /// <summary>
        /// Maps the error byte (index 2 of a response) to a name for GetError; a code with no
        /// entry, such as 5, gives an empty string there.
        /// </summary>
        private static Dictionary<byte, string> M_ErrorCodes = new Dictionary<byte, string>();
        public static string M_InternalString = "Internal: ";

        /// <summary>
        /// Samples and header are set only by the audio constructor; text messages leave both null,
        /// which is what IsAudio and GetAudioTimestamp test.
        /// </summary>
        private int[] m_AudioBlock;
        private int[] m_AudioBlockHeader;
        private bool m_bFlash = false;
        private bool m_bIsLastFlashBlock;
        private eChannel m_eChannel = eChannel.Unknown;
        private string m_Printf;
        /// <summary>
        /// Bytes decoded from a command response's hex text; it stays null for every other kind of
        /// message, and each byte predicate checks for that.
        /// </summary>
        private List<byte> m_Bytes;
        private SlowChannelMessage m_SlowChannelMessage;
        private Heartbeat m_Heartbeat;
        private LoggerInfoMessage m_LoggerInfoMessage;
        private DelayedrecordingInfo m_DelayedrecordingInfo;
        private ReadTimeResponse m_ReadTimeResponse;
        private SelfTestResults m_SelfTestResults;

        static BSResponseMessage()
        {
            M_ErrorCodes.Add(1, "BAD_CHECKSUM");
            M_ErrorCodes.Add(2, "UNRECOGNISED_COMMAND");
            M_ErrorCodes.Add(3, "WRONG_COMMAND_LENGTH");
            M_ErrorCodes.Add(4, "FLASH_MEMORY_BUSY");
            M_ErrorCodes.Add(6, "MSG_ERROR_NO_REPLY_FROM_TX");
        }

        /// <summary>
        /// Audio constructor: it stores the arrays as given and sets no text, so every printf-based
        /// predicate returns false for such a message.
        /// </summary>
        public BSResponseMessage(int[] audioBlock, int[] audioBlockHeader,
                                    eChannel channel, bool bFlash,
                                    bool bIsLastFlashBlock)
        {
            m_AudioBlock = audioBlock;
            m_AudioBlockHeader = audioBlockHeader;
            m_eChannel = channel;
            m_bFlash = bFlash;
            m_bIsLastFlashBlock = bIsLastFlashBlock;
        }

        /// <summary>
        /// Heartbeat is tested first, so a line holding both the heartbeat match string and
        /// "Response: " becomes a heartbeat. For a command response the byte predicates are tried
        /// in order and the first match builds the single payload; an error response (see IsError)
        /// builds none and leaves m_Bytes for GetError.
        /// </summary>
        public BSResponseMessage(string printfResponse)
        {
            m_Printf = printfResponse;
            if (IsHeartbeat())
            {
                m_Heartbeat = new Heartbeat(printfResponse);
            }
            else if (IsCommandResponse())
            {
                // Decoding starts after the prefix with four spaces, so the text is expected to
                // begin with exactly that 13-character prefix.
                ParseResponseString("Response:    ");

                if (IsReadLoggerMessage())
                {
                    m_LoggerInfoMessage = new LoggerInfoMessage(m_Bytes);
                }
                else if (IsDelayedRecording())
                {
                    m_DelayedrecordingInfo = new DelayedrecordingInfo(m_Bytes);
                }else if (IsReadTimeResponse())
                {
                    m_ReadTimeResponse = new ReadTimeResponse(m_Bytes.ToArray());
                }
                else if (IsSelfTestResults())
                {
                    m_SelfTestResults = new SelfTestResults(m_Bytes.ToArray());
                }
            }
            else if (IsSlowChannel())
            {
                m_SlowChannelMessage = SlowChannelMessage.FromString(printfResponse);
            }
        }

        public void DiscardLastSamples(int count)
        {
           // count must lie between 0 and the block length; for 100 samples and count 10, samples
           // 0 to 89 are kept.
           int[] newAudioBlock = new int[m_AudioBlock.Length - count];
           Array.Copy(m_AudioBlock, 0, newAudioBlock, 0, newAudioBlock.Length);
           m_AudioBlock = newAudioBlock;
        }

        public void DiscardFirstSamples(int count)
        {
            int[] newAudioBlock = new int[m_AudioBlock.Length - count];
            // Keeps everything after the first count samples; for 100 samples and count 10,
            // samples 10 to 99 remain. The header, and so GetAudioTimestamp, is not shifted.
            Array.Copy(m_AudioBlock, count, newAudioBlock, 0, newAudioBlock.Length);
            m_AudioBlock = newAudioBlock;
        }

        public override string ToString()
        {
            // Prefers the raw text and otherwise uses the channel name, so an audio message prints
            // as, for example, "BSResponseMessage{Radio1}".
            string str = GetType().Name + "{";
            if (m_Printf != null)
            {
                str += m_Printf;
            }
            else if (m_eChannel != eChannel.Unknown)
            {
                str += m_eChannel.ToString();
            }
            str += "}";
            return str;
        }

        public eChannel GetChannel()
        {
            return m_eChannel;
        }

        public LoggerInfoMessage GetLoggerInfoMessage()
        {
            return m_LoggerInfoMessage;
        }

        public Heartbeat GetHeartbeat()
        {
            return m_Heartbeat;
        }

        public DelayedrecordingInfo GetDelayedrecordingInfo()
        {
            return m_DelayedrecordingInfo;
        }

        public SelfTestResults GetSelfTestResults()
        {
            return m_SelfTestResults;
        }

        public SlowChannelMessage GetSlowChannel()
        {
            return m_SlowChannelMessage;
        }

        /// <summary>
        /// The byte form wins: with more than two decoded bytes, byte 2 is looked up, so bytes
        /// 0x41, 0xc1, 0x02 give "UNRECOGNISED_COMMAND". Otherwise the raw text is returned, and
        /// only a message with neither gives "UNKNOWN ERROR".
        /// </summary>
        public string GetError()
        {
            string error = "";
            byte errorCode;
            if (m_Bytes != null && m_Bytes.Count > 2)
            {
                errorCode = m_Bytes[2];
                if (M_ErrorCodes.ContainsKey(errorCode))
                {
                    error = M_ErrorCodes[m_Bytes[2]];
                }
            }
            else if (m_Printf != null)
            {
                error = m_Printf;
            }
            else
            {
                error = "UNKNOWN ERROR";
            }
            return error;
        }


        public string GetPrintf()
        {
            return m_Printf;
        }

        public int GetBitsPerAudioSample()
        {
            // Only the base channel carries 24-bit samples; both radios and any other channel
            // report 4 bits.
            int bitsPerSample = (GetChannel() == eChannel.Base) ? 24 : 4;
            return bitsPerSample;
        }

        /// <summary>
        /// Any byte above 3 maps to Unknown.
        /// </summary>
        public static eChannel GetChannelFrom(byte b)
        {
            eChannel channel = eChannel.Unknown;

            switch (b)
            {
                case 0:
                    channel = eChannel.Base;
                    break;
                case 1:
                    channel = eChannel.Radio1;
                    break;
                case 2:
                    channel = eChannel.Radio2;
                    break;
                case 3:
                    channel = eChannel.Heartbeat;
                    break;
                default:
                    break;
            }
            return channel;
        }

        /// <summary>
        /// Header ints from index 1 are read as days, two-second units and ticks, so the header
        /// needs at least four entries; with no header the result is null. On radio channels 10.8
        /// ms is subtracted, which AddMilliseconds rounds to 354 ticks.
        /// </summary>
        public BSTimeStamp GetAudioTimestamp()
        {
            BSTimeStamp timeStamp = null;
            if (m_AudioBlockHeader != null)
            {
                int index = 1;
                timeStamp = new BSTimeStamp(m_AudioBlockHeader, ref index, true);
            }
            if (timeStamp != null && GetChannel() != eChannel.Base)
            {
                timeStamp.AddMilliseconds(-BSTimeStamp.M_RadioLatencyMilliseconds);
            }
            return timeStamp;
        }

        public int[] GetAudio()
        {
            return m_AudioBlock;
        }

        public bool IsLast()
        {
            return m_bIsLastFlashBlock;
        }

        public ReadTimeResponse GetReadTimeResponse()
        {
            return m_ReadTimeResponse;
        }

        /// <summary>
        /// Contains is case-sensitive, so text holding only "failed" in lower case, such as
        /// "Command write failed", does not match here.
        /// </summary>
        public bool IsFailedMessage()
        {
            bool bIsFailed = m_Printf != null && m_Printf.Contains("Failed");
            return bIsFailed;
        }

        public bool IsInternal()
        {
            bool bIsInternal = m_Printf != null && m_Printf.Contains(M_InternalString);
            return bIsInternal;
        }
        /// <summary>
        /// Matches "Response: " with one space anywhere in the text, which also covers the
        /// four-space prefix that the constructor parses.
        /// </summary>
        public bool IsCommandResponse()
        {
            bool bIsCommandResponse = m_Printf != null && m_Printf.Contains("Response: ");
            return bIsCommandResponse;
        }

        public bool IsDisconnectedMessage()
        {
            bool isDisconnected = m_Printf != null && m_Printf.Contains("USB device disconnected");
            return isDisconnected;
        }

        public bool IsConnectedMessage()
        {
            bool isConnected = m_Printf != null && m_Printf.Contains("USB device connected: instance no.");
            return isConnected;
        }

        public bool IsFlashAudio()
        {
            return m_bFlash;
        }

        public bool IsReadLoggerMessage()
        {
            // ~0xc0 clears the two channel bits before the command code is compared, so 0x41
            // (Radio1) and 0x01 (Base) both count as a logger reply. An error response is excluded
            // even when the code matches.
            bool isReadLoggerMessage = m_Bytes != null && m_Bytes.Count > 0 && (m_Bytes[0] & ~0xc0) == 0x01 && !IsError();
            return isReadLoggerMessage;
        }

        public bool IsDelayedRecording()
        {
            bool isDelayedRecording = m_Bytes != null && m_Bytes.Count > 0 && (m_Bytes[0] & ~0xc0) == 0x06 && !IsError();
            return isDelayedRecording;
        }

        public bool IsReadTimeResponse()
        {
            bool isReadTimeResponse = m_Bytes != null && m_Bytes.Count > 0 && (m_Bytes[0] & ~0xc0) == 0x04 && !IsError();
            return isReadTimeResponse;
        }

        public bool IsSelfTestResults()
        {
            // On a byte, 0x3f is the same mask as ~0xc0; for example, 0x8f is self-test results on
            // Radio2.
            return m_Bytes != null && m_Bytes.Count > 0 && (m_Bytes[0] & 0x3f) == 0x0f && !IsError();
        }

        public bool IsError()
        {
            // && binds tighter than ||, so the byte test forms one group: more than two bytes with
            // 0xc1 at index 1. The text tests also flag failed writes and a response prefix
            // followed directly by a newline, that is, one with no bytes.
            bool isError = m_Bytes != null && m_Bytes.Count > 2 && m_Bytes[1] == 0xc1 ||
                (m_Printf != null && m_Printf.Contains("Command write failed")) ||
                (m_Printf != null && m_Printf.StartsWith("Response:    \n"));
            return isError;
        }

        public bool IsSlowChannel()
        {
            bool isSlowChannel = m_Printf != null && m_Printf.Contains(SlowChannelMessage.M_MatchString);
            return isSlowChannel;
        }

        public bool IsHeartbeat()
        {
            bool isHeartbeat = m_Printf != null && m_Printf.Contains(Heartbeat.M_MatchString);
            return isHeartbeat;
        }

        /// <summary>
        /// A block of length zero does not count as audio.
        /// </summary>
        public bool IsAudio()
        {
            bool isAudio = m_AudioBlock != null && m_AudioBlock.Length > 0;
            return isAudio;
        }

        /// <summary>
        /// The text must start with M_InternalString; from "Internal: " plus a command, only the
        /// command is passed to Configuration.Perform together with anObject.
        /// </summary>
        public void PerformOn(object anObject)
        {
            string tag = M_InternalString;
            string command = m_Printf.Substring(tag.Length, m_Printf.Length - tag.Length);
            Configuration.Perform(anObject, command);
        }

        private void ParseResponseString(string strMatch)
        {
            // Each byte takes two hex digits plus one separator character. A pair is read only
            // while at least three characters remain, so "41 02 03\n" gives 0x41, 0x02, 0x03, but
            // a final "03" with nothing after it is not read.
            m_Bytes = new List<byte>();
            string s = m_Printf.Substring(strMatch.Length, m_Printf.Length - strMatch.Length);
            bool bMore = true;
            while (bMore && s.Length >= 3)
            {
                string bytestr = s.Substring(0, 2);
                // With base 16, Convert.ToSByte reads pairs above 7f as negative two's-complement
                // values (ff gives -1), and the cast back to byte restores 0xff.
                int newByte = Convert.ToSByte(bytestr, 16);
                m_Bytes.Add((byte)newByte); ;
                bMore = s.Length > 3;
                if (bMore)
                {
                    s = s.Substring(3);
                }
            }
            if (m_Bytes != null && m_Bytes.Count > 0)
            {
                // The top two bits hold the channel; for example, 0x81 >> 6 = 2, which gives
                // Radio2.
                int nChan = m_Bytes[0] >> 6;
                m_eChannel = GetChannelFrom((byte)nChan);
            }
        }
    }
}
