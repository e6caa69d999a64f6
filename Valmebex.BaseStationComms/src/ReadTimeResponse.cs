/*
 * Decodes three timestamps (current, sync and desync time) that sit back to back from offset 2 of
 * a clock reply, and exposes them through read-only properties.
 */
using System;
namespace Valmebex.BaseStationComms
{
    public class ReadTimeResponse
    {
        public BSTimeStamp m_Timenow;
        public BSTimeStamp m_SyncTime;
        public BSTimeStamp m_Desynchtime;

        public ReadTimeResponse(byte[] bytes)
        {
            int index = 2;
            // Each constructor call continues from where the previous one left index, so the order
            // of these calls decides which field gets which timestamp.
            m_Timenow = new BSTimeStamp(bytes, ref index,true);
            m_SyncTime = new BSTimeStamp(bytes, ref index, true);
            m_Desynchtime = new BSTimeStamp(bytes, ref index, true);
        }

        public override string ToString()
        {
            return String.Format("{0}{{now: {1} sync: {2} desync: {3} }}",
                GetType(),
                m_Timenow.ToString(),
                m_SyncTime.ToString(),
                m_Desynchtime.ToString());
        }

        public BSTimeStamp Time
        {
            get { return m_Timenow; }
        }

        public BSTimeStamp DesyncTime
        {
            get { return m_Desynchtime; }
        }

        public BSTimeStamp SyncTime
        {
            get { return m_SyncTime; }
        }
    }
}
