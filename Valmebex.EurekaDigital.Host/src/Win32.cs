namespace Valmebex.EurekaDigital.Host
{
    /// <summary>
    /// Windows message identifiers.
    /// </summary>
    public static class Win32
    {
        public enum Msgs
        {
            WM_KEYDOWN = 0x0100,
            WM_SYSKEYDOWN = 0x0104
        }
    }
}
