using System.Threading;

namespace Valmebex.BaseStationComms
{
    /// <summary>
    /// Small helpers in the shape of Windows API macros, without calls into kernel32.
    /// </summary>
    public class WindowsUtilityFns
    {
        /// <summary>
        /// The managed thread id, which identifies the thread in the log as the Windows id did.
        /// </summary>
        public static int GetCurrentThreadId()
        {
            return Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// The x coordinate is the signed low word of a mouse message's lParam.
        /// </summary>
        public static int GETXLPARAM(int lParam)
        {
            return (short)(lParam & 0xffff);
        }

        /// <summary>
        /// The y coordinate is the signed high word of a mouse message's lParam.
        /// </summary>
        public static int GETYLPARAM(int lParam)
        {
            return (short)((lParam >> 16) & 0xffff);
        }
    }
}
