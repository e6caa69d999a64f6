/*
 * Builds the byte buffers for commands sent to a base station. A static constructor fills two
 * tables keyed by command, one giving its single character and one its buffer length, and every
 * command constructor looks up both. The builders for set-clock, flash-block read and program
 * commands create a zero-filled buffer of the table's length and write their arguments from offset
 * 2 onward. GetBSCommandMessages builds one instance per table entry the first time it is called
 * and then returns that cached list.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Valmebex.BaseStationComms
{
    public class BSCommandMessage
    {
        /// <summary>
        /// The upper-case members are aliases that share the value of an earlier member, so they
        /// index the same table entries; the 21 distinct values run from 0 to 20.
        /// </summary>
        public enum eTestHostCommands : int
        {
            ReadAllFlashPages,
            CancelFlashReadback,
            BaseChannel,
            TransmitterChannel1,
            TransmitterChannle2,
            AllChannels,
            SetClock,
            Desynch,
            EnterRealtime,
            StartSelfTest,
            GetSelfTestResults,
            ReadLoggerInfo,
            Loopback,
            ReadMemoryPointers,
            Program,
            ReadFlashBlock,
            ReadClock,
            PokeBlue,
            ExitRealtime,
            PokeYellow,
            PokeRed,
            SELECT_CHANNEL_ALL = AllChannels, SELECT_CHANNEL1 = TransmitterChannel1, SELECT_CHANNEL2 = TransmitterChannle2,
            SELECT_CLOCK_CHANNEL = BaseChannel, SELFTEST = StartSelfTest, BITTEST = GetSelfTestResults,
            ENTER_REALTIME = EnterRealtime, EXIT_REALTIME = ExitRealtime, READ_LOG_INFO = ReadLoggerInfo,
            GETCLK = ReadClock, READ_FALSH_INFO = ReadMemoryPointers, EXIT_READBACK = CancelFlashReadback,
            READ_FLASH = ReadAllFlashPages, LOOPBACK = Loopback, CLR_REPORTED_DESYNC = Desynch,
        }

        private char m_CommandChar;
        private eTestHostCommands m_eTestHostCommand;
        /// <summary>
        /// Sized from M_CommandSizes by the command constructor; the builders write argument bytes
        /// into it, and GetCommandBytes returns this same array.
        /// </summary>
        private byte[] m_CommandBytes;

        /// <summary>
        /// Both tables must hold every command value, because the command constructor indexes them
        /// directly; an integer cast outside 0 to 20 throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<eTestHostCommands, char> M_CommandChars = new Dictionary<eTestHostCommands,char>();
        private static Dictionary<eTestHostCommands, int> M_CommandSizes = new Dictionary<eTestHostCommands,int>();

        /// <summary>
        /// Filled on the first GetBSCommandMessages call and returned by reference afterwards.
        /// </summary>
        private static List<BSCommandMessage> M_BSCommandMessages = new List<BSCommandMessage>();
       
        static BSCommandMessage() 
        {
            M_CommandChars[eTestHostCommands.ReadAllFlashPages] = 'a';
            M_CommandChars[eTestHostCommands.CancelFlashReadback] = 'h';
            M_CommandChars[eTestHostCommands.BaseChannel] = '0';
            M_CommandChars[eTestHostCommands.TransmitterChannel1] = '1';
            M_CommandChars[eTestHostCommands.TransmitterChannle2] = '2';
            M_CommandChars[eTestHostCommands.AllChannels] = '3';
            M_CommandChars[eTestHostCommands.SetClock] = 'c';
            M_CommandChars[eTestHostCommands.Desynch] = 'd';
            M_CommandChars[eTestHostCommands.EnterRealtime] = 'e';
            M_CommandChars[eTestHostCommands.StartSelfTest] = 'f';
            M_CommandChars[eTestHostCommands.GetSelfTestResults] = 'g';
            M_CommandChars[eTestHostCommands.ReadLoggerInfo] = 'i';
            M_CommandChars[eTestHostCommands.Loopback] = 'l';
            M_CommandChars[eTestHostCommands.ReadMemoryPointers] = 'm';
            M_CommandChars[eTestHostCommands.Program] = 'p';
            M_CommandChars[eTestHostCommands.ReadFlashBlock] = 'r';
            M_CommandChars[eTestHostCommands.ReadClock] = 't';
            M_CommandChars[eTestHostCommands.PokeBlue] = 'u';
            M_CommandChars[eTestHostCommands.ExitRealtime] = 'x';
            M_CommandChars[eTestHostCommands.PokeYellow] = 'y';
            M_CommandChars[eTestHostCommands.PokeRed] = 'z';

            // Buffer lengths in bytes; commands that are only a character get 1, and the builders'
            // writes from offset 2 must fit within the 8 or 4 bytes given to SetClock, Program and
            // ReadFlashBlock.
            M_CommandSizes[eTestHostCommands.ReadAllFlashPages] = 1;
            M_CommandSizes[eTestHostCommands.CancelFlashReadback] = 1;
            M_CommandSizes[eTestHostCommands.BaseChannel] = 1;
            M_CommandSizes[eTestHostCommands.TransmitterChannel1] = 1;
            M_CommandSizes[eTestHostCommands.TransmitterChannle2] = 1;
            M_CommandSizes[eTestHostCommands.AllChannels] = 1;
            M_CommandSizes[eTestHostCommands.SetClock] = 8;
            M_CommandSizes[eTestHostCommands.Desynch] = 2;
            M_CommandSizes[eTestHostCommands.EnterRealtime] = 2;
            M_CommandSizes[eTestHostCommands.StartSelfTest] = 2;
            M_CommandSizes[eTestHostCommands.GetSelfTestResults] = 2;
            M_CommandSizes[eTestHostCommands.ReadLoggerInfo] = 2;
            M_CommandSizes[eTestHostCommands.Loopback] = 7;
            M_CommandSizes[eTestHostCommands.ReadMemoryPointers] = 2;
            M_CommandSizes[eTestHostCommands.Program] = 8;
            M_CommandSizes[eTestHostCommands.ReadFlashBlock] = 4;
            M_CommandSizes[eTestHostCommands.ReadClock] = 2;
            M_CommandSizes[eTestHostCommands.PokeBlue] = 6;
            M_CommandSizes[eTestHostCommands.ExitRealtime] = 2;
            M_CommandSizes[eTestHostCommands.PokeYellow] = 6;
            M_CommandSizes[eTestHostCommands.PokeRed] = 6;
        }

        /// <summary>
        /// Create
        /// </summary>
        public BSCommandMessage(eTestHostCommands eCommand)
        {
            m_eTestHostCommand = eCommand;
            m_CommandChar = M_CommandChars[eCommand];
            // A new array is all zeros, so any byte a builder does not write stays zero.
            m_CommandBytes = new byte[M_CommandSizes[eCommand]];
        }

        public BSCommandMessage(BSCommandMessage message)
        {
            m_eTestHostCommand = message.m_eTestHostCommand;
            m_CommandChar = message.m_CommandChar;       
        }

        /// <summary>
        /// Creates a SetClockMessage.
        /// </summary>
        public static BSCommandMessage SetClockMessage(BSTimeStamp bsTimeStamp)
        {
            BSCommandMessage m = new BSCommandMessage(eTestHostCommands.SetClock);
            // Bytes 0 and 1 are not written here; the copy length is whatever GetBytes returns,
            // and Array.Copy throws if that does not fit after offset 2 in the 8-byte buffer.
            int index = 2;
            byte[] timestampBytes = bsTimeStamp.GetBytes();
            Array.Copy(timestampBytes, 0, m.m_CommandBytes, index, timestampBytes.Length);
            return m;
        }
      
        /// <summary>
        /// Build flash readback
        /// </summary>
        public static BSCommandMessage ReadFlashBlockMessage(int blockAddress)
        {
            BSCommandMessage m = new BSCommandMessage(eTestHostCommands.ReadFlashBlock);
            int index = 2;
            // The address goes in little-endian at offsets 2 and 3, and bits above the low 16 are
            // dropped; for example 0x1234 gives 0x34 then 0x12.
            m.m_CommandBytes[index++] = (byte)(blockAddress & 0xff);
            m.m_CommandBytes[index] = (byte)((blockAddress >> 8) & 0xff);          
            return m;
        }

        /// <summary>
        /// Builds a program command.
        /// </summary>
        public static BSCommandMessage ProgramMessage(DateTime startDateTime, int durationInUnitsOf2Seconds)
        {
            BSCommandMessage m = new BSCommandMessage(eTestHostCommands.Program);

            int index = 2;
            // Only the first 4 timestamp bytes are copied, into offsets 2 to 5, which leaves
            // offsets 6 and 7 for the duration.
            int length = 4;

            BSTimeStamp bsTimeStamp = new BSTimeStamp(startDateTime);
            byte[] bsTimeStampBytes = bsTimeStamp.GetBytes();
            Array.Copy(bsTimeStampBytes, 0, m.m_CommandBytes, index, length);

            index += length;
            int duration = durationInUnitsOf2Seconds;
            // The duration is written little-endian and truncated to 16 bits; 300 units (600
            // seconds) gives 0x2C at offset 6 and 0x01 at offset 7.
            m.m_CommandBytes[index++] = (byte)(duration);
            m.m_CommandBytes[index++] = (byte)(duration >> 8);
            return m;
        }

        public override string ToString()
        {
            // Produces text such as "SetClock (c)": the enum name followed by the command
            // character.
            string debugString = m_eTestHostCommand.ToString();
            debugString += " (" + m_CommandChar.ToString() + ")";
            
            return debugString;
        }

        public static List<BSCommandMessage> GetBSCommandMessages()
        {
            // The list is built only while it is empty, so it is filled once, and later calls
            // return the same list, which all callers share.
            if (M_BSCommandMessages.Count == 0)
            {
                // Iterates over the character table's keys, so each of the 21 commands gets one
                // instance with a zero-filled buffer.
                foreach (eTestHostCommands thc in M_CommandChars.Keys)
                {
                    M_BSCommandMessages.Add(new BSCommandMessage(thc));
                }
            }

            return M_BSCommandMessages;
        }

        public eTestHostCommands GetCommand()
        {
            return m_eTestHostCommand;
        }

        public char GetCommandChar()
        {
            return m_CommandChar;
        }

        public byte[] GetCommandBytes()
        {
            return m_CommandBytes;
        }
    }
}
