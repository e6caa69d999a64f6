using System.Windows.Forms;

namespace Valmebex.EurekaDigital.Host
{
    /// <summary>
    /// Help > About: the splash screen's content shown as a modal dialog with an OK button.
    /// </summary>
    public class AboutForm : SplashForm
    {
        public AboutForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Text = Language.srEurekaDigital;
            Button buttonOK = new Button();
            buttonOK.Text = "OK";
            buttonOK.Dock = DockStyle.Bottom;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.ForeColor = System.Drawing.SystemColors.ControlText;
            buttonOK.BackColor = System.Drawing.SystemColors.Control;
            Controls.Add(buttonOK);
            AcceptButton = buttonOK;
            MaximizeBox = MinimizeBox = false;
        }
    }
}
