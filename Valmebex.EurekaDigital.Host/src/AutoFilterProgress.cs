using System.Drawing;
using System.Windows.Forms;

namespace Valmebex.EurekaDigital.Host
{
    public partial class AutoFilterProgress : Form
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="mainForm">mainForm on which this progress form will be positioned.</param>
        public AutoFilterProgress(MainForm mainForm)
        {
            InitializeComponent();
            
            // Shown with the main form as owner so it stays above it. The size is known once
            // shown, so the centring below can use Width and Height.
            Show(mainForm);
            // Bottom - Height/2 is the main form's vertical centre.
            Location = new Point(mainForm.Left + mainForm.Width / 2 - Width / 2, mainForm.Bottom - mainForm.Height / 2 - Height / 2);
            // Lets the window paint before the caller starts work that blocks the UI thread.
            Application.DoEvents();

        }

        /// <summary>
        /// Increment the progress bar.
        /// </summary>
        public void Increment()
        {
            // Wraps back to Minimum at Maximum (10), so the bar cycles and the value never leaves
            // the allowed range.
            if (progressBar1.Value == progressBar1.Maximum)
            {
                progressBar1.Value = progressBar1.Minimum;
            }
            else
            {
                progressBar1.Value = progressBar1.Value + 1;
            }
        }

    }
}
