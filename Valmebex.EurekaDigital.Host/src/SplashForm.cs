using System.Drawing;
using System.Windows.Forms;

namespace Valmebex.EurekaDigital.Host
{
    /// <summary>
    /// The borderless start-up window with the product name, version and copyright; the main form
    /// closes it once its start-up wait has run.
    /// </summary>
    public class SplashForm : Form
    {
        public SplashForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            Size = new Size(400, 200);
            BackColor = Program.DarkGradientColor;
            ForeColor = Color.White;
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Font = new Font(Font.FontFamily, 12);
            label.Text = Language.srEurekaDigital + "\n\n" + Program.Version() + "\n\n" + Program.Copyright();
            Controls.Add(label);
        }
    }
}
