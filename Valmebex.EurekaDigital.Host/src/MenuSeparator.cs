using System.Windows.Forms;

namespace Valmebex.EurekaDigital.Host
{
    /// <summary>
    /// A thin etched vertical divider between the toolbar's buttons.
    /// </summary>
    public class MenuSeparator : Control
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder3D(e.Graphics, Width / 2 - 1, 2, 2, Height - 4, Border3DStyle.Etched);
        }
    }
}
