namespace Valmebex.EurekaDigital.Host
{
    /// <summary>
    /// The base station's link state shown in the status bar.
    /// </summary>
    public enum eConnection { Unknown, Connected, Realtime }
}
