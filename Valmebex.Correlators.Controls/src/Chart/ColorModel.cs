namespace Valmebex.Correlators.Controls.Chart
{
    /// <summary>
    /// カラーモデルの種類を定義します。
    /// </summary>
    public enum ColorModel
    {
        /// <summary>
        /// RGB
        /// </summary>
        RGB,

        /// <summary>
        /// HLS
        /// </summary>
        HLS
    }
}
