/*
 * Represents a base-station time as days since 1 January 2000, two-second units within the day,
 * and ticks of a 32768 Hz clock within those two seconds. Every conversion and comparison goes
 * through ToTicks, which flattens the three fields into one count, and arithmetic rebuilds the
 * fields from such a count with InitialiseFrom. Stamps are read and written as little-endian byte
 * pairs or int triples in the order days, units, ticks, and convert to and from DateTime values
 * and audio sample counts.
 */
using System;
using Valmebex.Correlators.Entities;

namespace Valmebex.BaseStationComms
{
    public class BSTimeStamp : IComparable
    {
        /// <summary>
        /// Ticks per second; one two-second unit holds 65536 ticks and one day holds 2,831,155,200.
        /// </summary>
        private static int M_TickRate = 32768;
        private static long M_WindowsTickRate = 10000000;
        private static System.DateTime M_ReferenceDate = new DateTime(2000, 1, 1);
        /// <summary>
        /// Subtracted from radio-channel audio stamps in BSResponseMessage.GetAudioTimestamp.
        /// </summary>
        public static double M_RadioLatencyMilliseconds = 10.8;
        private static long M_TicksInADay = 86400L * M_TickRate;
        private static long M_TicksIn2SecondUnit = 2 * M_TickRate;

        private int m_Days;
        private int m_TwoSecondUnits;
        private int m_Ticks;

        public BSTimeStamp(int days, int twoSecondUnits, int ticks)
        {
            m_Days = days;
            m_TwoSecondUnits = twoSecondUnits;
            m_Ticks = ticks;
        }

        /// <summary>
        /// Reads six little-endian bytes from iIndex, or four when bWantTicks is false, and leaves
        /// iIndex past them so several stamps can be read in sequence.
        /// </summary>
        public BSTimeStamp(byte[] bytes, ref int iIndex, bool bWantTicks)
        {
            ParseBytes(bytes, ref iIndex, bWantTicks);
        }

        /// <summary>
        /// Reads three ints (two without ticks) as days, units and ticks, advancing iIndex the same
        /// way.
        /// </summary>
        public BSTimeStamp(int[] ints, ref int iIndex, bool bWantTicks)
        {
            ParseInts(ints, ref iIndex, bWantTicks);
        }

        /// <summary>
        /// For example, 10:00:01.5 gives 18000 two-second units and a 1.5 s remainder of 15,000,000
        /// DateTime ticks, which scales to 49152 clock ticks.
        /// </summary>
        public BSTimeStamp(System.DateTime dateTime)
        {
            TimeSpan span = dateTime - M_ReferenceDate;
            m_Days = span.Days;
            // Only the time of day is taken relative to midnight of the same date, while
            // the days field is taken from the reference date.
            TimeSpan span2 = dateTime - dateTime.Date;
            m_TwoSecondUnits = (int)(span2.Ticks / (2 * M_WindowsTickRate));
            int remainder = (int)(span2.Ticks % (2 * M_WindowsTickRate));
            m_Ticks = (int)System.Math.Round(remainder * (double)M_TickRate / M_WindowsTickRate);
        }

        /// <summary>
        /// The copy is built from the tick total, so its fields are normalised even if this stamp's
        /// fields are not.
        /// </summary>
        public BSTimeStamp Clone()
        {
            long ticks = ToTicks();
            BSTimeStamp other = new BSTimeStamp(ticks);
            return other;
        }

        public void AddSamples(int count)
        {
            AddTicks(SamplesToTicks(count));
        }

        public void RemoveSamples(int count)
        {
            AddTicks(-SamplesToTicks(count));
        }

        /// <summary>
        /// Adds to the ticks field alone, without carrying into days or units, so m_Ticks can leave
        /// 0 to 65535 while ToTicks still sums correctly; -10.8 ms becomes -354 ticks.
        /// </summary>
        public void AddMilliseconds(double milliseconds)
        {
            int ticks = (int)System.Math.Round(milliseconds * M_TickRate / 1000);
            m_Ticks += ticks;
        }

        public void AddTicks(int ticks)
        {
            long thisTicks = this.ToTicks();
            thisTicks += ticks;
            InitialiseFrom(thisTicks);
        }

        /// <summary>
        /// 1800 two-second units make an hour, so the units are rounded to the nearest hour and
        /// ticks are ignored.
        /// </summary>
        public int ToHours()
        {
            return m_Days * 24 + (int)System.Math.Round(m_TwoSecondUnits / (30.0 * 60.0));
        }

        public int ToMilliseconds()
        {
            long ticks = ToTicks();
            int milliseconds = (int)System.Math.Round(ticks / (double)M_TickRate * 1000);
            return milliseconds;
        }

        public int ToMicroseconds()
        {
            long ticks = ToTicks();
            int micros = (int)System.Math.Round(ticks / (double)M_TickRate * 1000000);
            return micros;
        }

        public long ToTicks()
        {
            // 24L forces long arithmetic for the day term; for example, 1 day, 3 units and 100
            // ticks give (86400 + 6) × 32768 + 100.
            long x = m_Days * 24L * 60L * 60L + m_TwoSecondUnits * 2;
            long y = x * M_TickRate + m_Ticks;
            return y;
        }

        public int ToSamples()
        {
            long ticks = ToTicks();
            int samples = (int)System.Math.Round(ticks * ((double)Correlation.M_SampleRate / (double)M_TickRate));
            return samples;
        }

        /// <summary>
        /// Rounds to the nearest whole tick, so repeated AddSamples calls with small counts can
        /// differ from a single call with their sum.
        /// </summary>
        static int SamplesToTicks(int samplesCount)
        {
            int tsTicks = (int)System.Math.Round((samplesCount * (double)M_TickRate) / Correlation.M_SampleRate);
            return tsTicks;
        }

        private BSTimeStamp(long ticks)
        {
            InitialiseFrom(ticks);
        }

        /// <summary>
        /// Splits a total with truncating division: 2,831,253,504 (one day plus 98304) gives 1 day,
        /// 1 unit and 32768 ticks. A negative total, as operator - can produce, gives fields that
        /// are all zero or negative and still sum back to it.
        /// </summary>
        private void InitialiseFrom(long ticks)
        {
            long remainder = ticks;
            m_Days = (int)(ticks / M_TicksInADay);
            remainder %= M_TicksInADay;
            m_TwoSecondUnits = (int)(remainder / M_TicksIn2SecondUnit);
            remainder %= M_TicksIn2SecondUnit;
            m_Ticks = (int)remainder;
        }

        private void ParseInts(int[] ints, ref int iIndex, bool bWantTicks)
        {
            m_Days = ints[iIndex++];
            m_TwoSecondUnits = ints[iIndex++];
            if (bWantTicks)
                m_Ticks = ints[iIndex++];
        }

        /// <summary>
        /// Each field is two bytes, low byte first; without ticks only four bytes are read and
        /// m_Ticks is zero.
        /// </summary>
        private void ParseBytes(byte[] bytes, ref int iIndex, bool bWantTicks)
        {
            m_Days = bytes[iIndex] + 256 * bytes[iIndex + 1];
            iIndex += 2;
            m_TwoSecondUnits = bytes[iIndex] + 256 * bytes[iIndex + 1];
            iIndex += 2;
            m_Ticks = 0;
            if (bWantTicks)
            {
                m_Ticks = bytes[iIndex] + 256 * bytes[iIndex + 1];
                iIndex += 2;
            }
        }

        /// <summary>
        /// Compares tick totals, so two stamps with different field splits for the same instant
        /// compare equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            BSTimeStamp other = (BSTimeStamp)obj;
            return ToTicks().CompareTo(other.ToTicks());
        }

        public static BSTimeStamp operator -(BSTimeStamp x, BSTimeStamp y)
        {
            long difference = x.ToTicks() - y.ToTicks();
            BSTimeStamp differenceTS = new BSTimeStamp(difference);
            return differenceTS;
        }

        public static bool operator >(BSTimeStamp x, BSTimeStamp y)
        {
            bool isGreater = x.ToTicks() > y.ToTicks();
            return isGreater;
        }

        public static bool operator <(BSTimeStamp x, BSTimeStamp y)
        {
            bool isLess = x.ToTicks() < y.ToTicks();
            return isLess;
        }

        /// <summary>
        /// Two nulls are equal and a single null is unequal; only after that are totals compared,
        /// whereas &gt; and &lt; need both operands to be non-null.
        /// </summary>
        public static bool operator ==(BSTimeStamp x, BSTimeStamp y)
        {
            bool XisNull = object.ReferenceEquals(x, null);
            bool YisNull = object.ReferenceEquals(y, null);
            if (XisNull && YisNull)
                return true;
            if (XisNull || YisNull)
                return false;
            return x.ToTicks() == y.ToTicks();
        }

        public static bool operator !=(BSTimeStamp x, BSTimeStamp y)
        {
            bool isNotEqual = !(x == y);
            return isNotEqual;
        }
        
        public override bool Equals(object obj)
        {
            return this == (BSTimeStamp)obj;
        }

        public override int GetHashCode()
        {
            // Hashes the total tick count, so equal stamps with different field splits hash alike.
            return ToTicks().GetHashCode();
        }

        /// <summary>
        /// Writes the low 16 bits of each field, low byte first, in the order ParseBytes reads them
        /// back.
        /// </summary>
        public byte[] GetBytes()
        {
            byte[] tsBytes = new byte[6];
            int iByte = 0;
            tsBytes[iByte++] = (byte)m_Days;
            tsBytes[iByte++] = (byte)(m_Days >> 8);
            tsBytes[iByte++] = (byte)m_TwoSecondUnits;
            tsBytes[iByte++] = (byte)(m_TwoSecondUnits >> 8);
            tsBytes[iByte++] = (byte)m_Ticks;
            tsBytes[iByte++] = (byte)(m_Ticks >> 8);
            return tsBytes;
        }

        /// <summary>
        /// Rebuilds each field from its byte pair, so the ints are the fields reduced to 0 to
        /// 65535, in the order ParseInts reads with ticks.
        /// </summary>
        public int[] GetInts()
        {
            byte[] tsBytes = GetBytes();
            int[] ints = new int[3];
            for (int iInt = 0; iInt < 3; iInt++)
            {
                ints[iInt] = tsBytes[iInt * 2] + tsBytes[iInt * 2 + 1] * 256;
            }
            return ints;
        }

        /// <summary>
        /// Scales clock ticks to 100 ns DateTime ticks; 32768 ticks add 10,000,000, which is one
        /// second after the reference date.
        /// </summary>
        public System.DateTime ToDateTime()
        {
            System.DateTime dateTime = new System.DateTime(M_ReferenceDate.Ticks);
            long ticks = ToTicks();
            long windowsTickRate = (long)System.Math.Round(ticks / (double)M_TickRate * M_WindowsTickRate);
            dateTime = dateTime.AddTicks(windowsTickRate);
            return dateTime;
        }

        public override string ToString()
        {
            // DateTime.ToString drops fractions, so milliseconds are appended unpadded, and 5 ms
            // shows as ".5".
            System.DateTime dateTime = ToDateTime();
            string str = GetType().Name + "{";
            str += dateTime.ToString();
            str += ".";
            str += dateTime.Millisecond.ToString();
            str += "}";
            return str;
        }

        public string ToUserString()
        {
            System.DateTime dateTime = ToDateTime();
            return dateTime.ToString();
        }
    }
}
