using System.Drawing;
using System.Windows.Forms;

namespace Valmebex.EurekaDigital.Host
{
    /// <summary>
    /// Asked once pipe, material or filter settings change on a test with sound: Analyse applies
    /// them and correlates again, Clear applies them and clears the graphs, and Cancel (also the
    /// window's X) applies nothing. Callers that have already asked Yes/No hide Cancel.
    /// </summary>
    public class AnalyseOrClearDialog : Form
    {
        /// <summary>
        /// Cancel must stay 0: FilterForm tests the result against 0. Unknown is what
        /// MainForm.PromptToAnalyseOrClear returns when there is no sound to ask about.
        /// </summary>
        public enum eAnalyseOrClearDialogResult { Cancel = 0, Analyse, Clear, Unknown }

        public AnalyseOrClearDialog(bool bNoCancel)
        {
            Text = Language.Eureka_Digital;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(330, 90);
            Label label = new Label();
            label.Text = "The settings have changed. Analyse the sound again with them, or clear the results?";
            label.SetBounds(10, 10, 310, 40);
            Controls.Add(label);
            AcceptButton = AddButton(Language.MainForm_Analyse, DialogResult.Yes, 10);
            AddButton("Clear", DialogResult.No, 115);
            if (!bNoCancel)
            {
                CancelButton = AddButton("Cancel", DialogResult.Cancel, 220);
            }
        }

        public eAnalyseOrClearDialogResult GetResult()
        {
            switch (DialogResult)
            {
                case DialogResult.Yes:
                    return eAnalyseOrClearDialogResult.Analyse;
                case DialogResult.No:
                    return eAnalyseOrClearDialogResult.Clear;
                default:
                    return eAnalyseOrClearDialogResult.Cancel;
            }
        }

        private Button AddButton(string text, DialogResult dialogResult, int left)
        {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = dialogResult;
            button.SetBounds(left, 55, 100, 25);
            Controls.Add(button);
            return button;
        }
    }

    /// <summary>
    /// The name FilterForm's using alias points at; it is the same dialog.
    /// </summary>
    public static class FilterOrZoomPageBase
    {
        public class AnalyseOrClearDialog : Host.AnalyseOrClearDialog
        {
            public AnalyseOrClearDialog(bool bNoCancel) : base(bNoCancel) { }
        }
    }
}
