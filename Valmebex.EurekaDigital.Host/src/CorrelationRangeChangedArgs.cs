/*
 * Event arguments that carry a left and a right bound, in seconds; the constructor stores both
 * values in private fields without any range check.
 */
using System;
using Valmebex.EurekaDigital.Entities;

namespace Valmebex.EurekaDigital.Host
{
    public class CorrelationRangeChangedArgs : EventArgs
    {
        private int m_iLeftBoundSeconds;
        private int m_iRightBoundSeconds;

        public CorrelationRangeChangedArgs(int iLeftBoundSeconds, int iRightBoundSeconds)
        {
            m_iLeftBoundSeconds = iLeftBoundSeconds;
            m_iRightBoundSeconds = iRightBoundSeconds;
        }
    }
}
