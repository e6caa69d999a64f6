using System;
using System.Drawing;
using System.Windows.Forms;

namespace Valmebex.EurekaDigital.Host
{
    /// <summary>
    /// Asks the LeakTestBrowser for the name of a new folder or leak test. m_Name holds the
    /// accepted name; it stays null when the dialog is cancelled.
    /// </summary>
    public class NewFolder : Form
    {
        public string m_Name;

        private LeakTestBrowser m_Owner;
        private TextBox m_tbName = new TextBox();

        public NewFolder(LeakTestBrowser owner, bool bLeakTest)
        {
            m_Owner = owner;
            Text = Language.NewFolder_Folder;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(330, 95);
            Label label = new Label();
            label.Text = Language.NewFolder_Please_type_a_name_for_the_new_folder;
            label.SetBounds(10, 10, 310, 20);
            m_tbName.Text = bLeakTest ? Language.NewFolder_New_Leak_Test : Language.NewFolder_New_Folder;
            m_tbName.SetBounds(10, 32, 310, 20);
            Button buttonOK = new Button();
            buttonOK.Text = "OK";
            buttonOK.SetBounds(140, 62, 85, 25);
            buttonOK.Click += new EventHandler(buttonOK_Click);
            Button buttonCancel = new Button();
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(235, 62, 85, 25);
            Controls.AddRange(new Control[] { label, m_tbName, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string name = m_tbName.Text;
            // The browser puts the new folder beside a selected leak test rather than inside it,
            // so that is where a duplicate is looked for. It marks leak tests with this image.
            TreeNode target = m_Owner.SelectedNode();
            if (target != null && target.StateImageKey == "Signals folder")
            {
                target = target.Parent;
            }

            if (!LeakTestBrowser.IsValidFolderName(name))
            {
                MessageBox.Show(this, string.Format(Language.LeakTestBrowser_NameContainsIllegalCharacters, LeakTestBrowser.GetInvalidCharacters()), Language.Eureka_Digital, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (target != null && m_Owner.IsDuplicatefolderName(target, name))
            {
                MessageBox.Show(this, Language.NewFolder_already_exists_Please_type_another_name_for_the_folder, Language.Eureka_Digital, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                m_Name = name;
                DialogResult = DialogResult.OK;
                return;
            }
            m_tbName.Focus();
        }
    }
}
