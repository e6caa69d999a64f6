/*
 * Shows a modal folder browser over the directory tree under a root path and returns the chosen
 * folder through SelectedPath once the dialog closes with OK. A leak test is any folder that holds
 * Red.wav, Blue.wav or Yellow.wav. The constructor fixes open or save mode, and Load builds one
 * tree node per directory through NewNode, whose Tag holds that folder's DirectoryInfo, which the
 * other methods read to reach the disk. Rename, delete, cut, copy, paste and drag-drop change the
 * folders on disk and the tree together, with m_FromNode and m_bCut holding the pending source
 * between calls. Finish records the selection in m_FinishedPath before closing.
 */
#region Using Directives

using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Valmebex.Correlators.Entities;

#endregion

namespace Valmebex.EurekaDigital.Host
{
	/// <summary>
	/// Summary description for LeakTestBrowser.
	/// </summary>
	public class LeakTestBrowser : System.Windows.Forms.Form
	{
        #region Private Members

        /// <summary>
        /// The bit that DragEventArgs.KeyState sets while Ctrl is held; for example, a KeyState of
        /// 9 (left button 1 plus Ctrl 8) gives 9 &amp; 8 = 8, so the drag becomes a copy.
        /// </summary>
        private const int CtrlKeyState = 8;

        /// <summary>
        /// True for open mode (Open button only), false for save mode (name box, Save and New
        /// Database); set once in the constructor and read by Initialise and the click handlers.
        /// </summary>
        private bool m_bRead;
        /// <summary>
        /// Directory shown as the tree's root; Load creates it through NewNode if it does not
        /// exist.
        /// </summary>
        private string m_RootPath;
        /// <summary>
        /// The root node cannot be renamed, dragged, cut, copied or deleted, and RefreshButtons
        /// never enables Open on it.
        /// </summary>
        private TreeNode m_RootNode = null;
        /// <summary>
        /// Source of the pending cut, copy or drag; null when nothing is pending, which hides Paste
        /// in the context menu.
        /// </summary>
        private TreeNode m_FromNode = null;
        /// <summary>
        /// Shared by IsValidFolderName and GetInvalidCharacters, so the message and the check
        /// always list the same characters.
        /// </summary>
        private static List<string> m_InvalidFolderNameChars = new List<string>(new string[] { "\\", "/", ":", "*", "?", "\"", ">", "|" });
        /// <summary>
        /// Chooses between MoveNodeTo and CopyNodesTo when Paste is clicked; drag-drop ignores it
        /// and uses the drop effect instead.
        /// </summary>
        private bool m_bCut = false;
        /// <summary>
        /// Set when a copy is refused or a file could not be copied, so that a move keeps its source.
        /// </summary>
        private bool m_bCopyFailed = false;
        /// <summary>
        /// The folder chosen when the dialog finished. Under Mono a tree view whose window has been
        /// destroyed no longer reports its selected node, so SelectedPath answers from this once
        /// the dialog has closed.
        /// </summary>
        private DirectoryInfo m_FinishedPath = null;
        #endregion

        #region Windows Form Designer generated code
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Each node's Tag is the DirectoryInfo of its folder, and the tree allows label editing
		/// and drops, which the handlers below turn into disk operations.
		/// </summary>
		private System.Windows.Forms.TreeView treeViewFolders;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Button buttonOpen;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPaste;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDelete;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRename;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNewLeakTest;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCut;
		private System.Windows.Forms.Button buttonNewDatabase;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNewDatabase;
		/// <summary>
		/// In save mode, holds the name of the leak test to create; clicking a leak test node
		/// copies its name here.
		/// </summary>
		private System.Windows.Forms.TextBox m_tbLeakTestName;
		private System.Windows.Forms.Label m_lblName;
		private System.ComponentModel.IContainer components;
		private TableLayoutPanel tableLayoutPanel1;
		private FlowLayoutPanel flowLayoutPanel1;
		private FlowLayoutPanel flowLayoutPanel2;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LeakTestBrowser));
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.treeViewFolders = new System.Windows.Forms.TreeView();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemNewLeakTest = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemNewDatabase = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItemRename = new System.Windows.Forms.ToolStripMenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.buttonOpen = new System.Windows.Forms.Button();
			this.buttonNewDatabase = new System.Windows.Forms.Button();
			this.m_tbLeakTestName = new System.Windows.Forms.TextBox();
			this.m_lblName = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.contextMenuStrip1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonSave
			// 
			this.buttonSave.AccessibleDescription = null;
			this.buttonSave.AccessibleName = null;
			resources.ApplyResources(this.buttonSave, "buttonSave");
			this.buttonSave.BackgroundImage = null;
			this.buttonSave.Font = null;
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleDescription = null;
			this.buttonCancel.AccessibleName = null;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.BackgroundImage = null;
			this.buttonCancel.Font = null;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// treeViewFolders
			// 
			this.treeViewFolders.AccessibleDescription = null;
			this.treeViewFolders.AccessibleName = null;
			this.treeViewFolders.AllowDrop = true;
			resources.ApplyResources(this.treeViewFolders, "treeViewFolders");
			this.treeViewFolders.BackgroundImage = null;
			this.treeViewFolders.ContextMenuStrip = this.contextMenuStrip1;
			this.treeViewFolders.Font = null;
			this.treeViewFolders.HideSelection = false;
			this.treeViewFolders.HotTracking = true;
			this.treeViewFolders.LabelEdit = true;
			this.treeViewFolders.Name = "treeViewFolders";
			this.treeViewFolders.ShowNodeToolTips = true;
			this.treeViewFolders.StateImageList = this.imageList1;
			this.treeViewFolders.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewFolders_NodeMouseDoubleClick);
			this.treeViewFolders.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewFolders_AfterLabelEdit);
			this.treeViewFolders.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeViewFolders_DragDrop);
			this.treeViewFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFolders_AfterSelect);
			this.treeViewFolders.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewFolders_MouseDown);
			this.treeViewFolders.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeViewFolders_DragEnter);
			this.treeViewFolders.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewFolders_NodeMouseClick);
			this.treeViewFolders.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewFolders_BeforeLabelEdit);
			this.treeViewFolders.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeViewFolders_ItemDrag);
			this.treeViewFolders.DragOver += new System.Windows.Forms.DragEventHandler(this.treeViewFolders_DragOver);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.AccessibleDescription = null;
			this.contextMenuStrip1.AccessibleName = null;
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			this.contextMenuStrip1.BackgroundImage = null;
			this.contextMenuStrip1.Font = null;
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemCut,
            this.toolStripMenuItemCopy,
            this.toolStripMenuItemPaste,
            this.toolStripSeparator1,
            this.toolStripMenuItemNewLeakTest,
            this.toolStripMenuItemNewDatabase,
            this.toolStripMenuItemDelete,
            this.toolStripMenuItemRename});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// toolStripMenuItemCut
			// 
			this.toolStripMenuItemCut.AccessibleDescription = null;
			this.toolStripMenuItemCut.AccessibleName = null;
			resources.ApplyResources(this.toolStripMenuItemCut, "toolStripMenuItemCut");
			this.toolStripMenuItemCut.BackgroundImage = null;
			this.toolStripMenuItemCut.Name = "toolStripMenuItemCut";
			this.toolStripMenuItemCut.ShortcutKeyDisplayString = null;
			this.toolStripMenuItemCut.Click += new System.EventHandler(this.toolStripMenuItemCut_Click);
			// 
			// toolStripMenuItemCopy
			// 
			this.toolStripMenuItemCopy.AccessibleDescription = null;
			this.toolStripMenuItemCopy.AccessibleName = null;
			resources.ApplyResources(this.toolStripMenuItemCopy, "toolStripMenuItemCopy");
			this.toolStripMenuItemCopy.BackgroundImage = null;
			this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
			this.toolStripMenuItemCopy.ShortcutKeyDisplayString = null;
			this.toolStripMenuItemCopy.Click += new System.EventHandler(this.toolStripMenuItemCopy_Click);
			// 
			// toolStripMenuItemPaste
			// 
			this.toolStripMenuItemPaste.AccessibleDescription = null;
			this.toolStripMenuItemPaste.AccessibleName = null;
			resources.ApplyResources(this.toolStripMenuItemPaste, "toolStripMenuItemPaste");
			this.toolStripMenuItemPaste.BackgroundImage = null;
			this.toolStripMenuItemPaste.Name = "toolStripMenuItemPaste";
			this.toolStripMenuItemPaste.ShortcutKeyDisplayString = null;
			this.toolStripMenuItemPaste.Click += new System.EventHandler(this.toolStripMenuItemPaste_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.AccessibleDescription = null;
			this.toolStripSeparator1.AccessibleName = null;
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			// 
			// toolStripMenuItemNewLeakTest
			// 
			this.toolStripMenuItemNewLeakTest.AccessibleDescription = null;
			this.toolStripMenuItemNewLeakTest.AccessibleName = null;
			resources.ApplyResources(this.toolStripMenuItemNewLeakTest, "toolStripMenuItemNewLeakTest");
			this.toolStripMenuItemNewLeakTest.BackgroundImage = null;
			this.toolStripMenuItemNewLeakTest.Name = "toolStripMenuItemNewLeakTest";
			this.toolStripMenuItemNewLeakTest.ShortcutKeyDisplayString = null;
			this.toolStripMenuItemNewLeakTest.Click += new System.EventHandler(this.toolStripMenuItemNewLeakTest_Click);
			// 
			// toolStripMenuItemNewDatabase
			// 
			this.toolStripMenuItemNewDatabase.AccessibleDescription = null;
			this.toolStripMenuItemNewDatabase.AccessibleName = null;
			resources.ApplyResources(this.toolStripMenuItemNewDatabase, "toolStripMenuItemNewDatabase");
			this.toolStripMenuItemNewDatabase.BackgroundImage = null;
			this.toolStripMenuItemNewDatabase.Name = "toolStripMenuItemNewDatabase";
			this.toolStripMenuItemNewDatabase.ShortcutKeyDisplayString = null;
			this.toolStripMenuItemNewDatabase.Click += new System.EventHandler(this.toolStripMenuItemNewDatabase_Click);
			// 
			// toolStripMenuItemDelete
			// 
			this.toolStripMenuItemDelete.AccessibleDescription = null;
			this.toolStripMenuItemDelete.AccessibleName = null;
			resources.ApplyResources(this.toolStripMenuItemDelete, "toolStripMenuItemDelete");
			this.toolStripMenuItemDelete.BackgroundImage = null;
			this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
			this.toolStripMenuItemDelete.ShortcutKeyDisplayString = null;
			this.toolStripMenuItemDelete.Click += new System.EventHandler(this.toolStripMenuItemDelete_Click);
			// 
			// toolStripMenuItemRename
			// 
			this.toolStripMenuItemRename.AccessibleDescription = null;
			this.toolStripMenuItemRename.AccessibleName = null;
			resources.ApplyResources(this.toolStripMenuItemRename, "toolStripMenuItemRename");
			this.toolStripMenuItemRename.BackgroundImage = null;
			this.toolStripMenuItemRename.Name = "toolStripMenuItemRename";
			this.toolStripMenuItemRename.ShortcutKeyDisplayString = null;
			this.toolStripMenuItemRename.Click += new System.EventHandler(this.toolStripMenuItemRename_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "LeakTest");
			this.imageList1.Images.SetKeyName(1, "folder");
			this.imageList1.Images.SetKeyName(2, "red_yellow");
			this.imageList1.Images.SetKeyName(3, "yellow_blue");
			this.imageList1.Images.SetKeyName(4, "red_blue");
			this.imageList1.Images.SetKeyName(5, "signals");
			this.imageList1.Images.SetKeyName(6, "Signals folder");
			// 
			// buttonOpen
			// 
			this.buttonOpen.AccessibleDescription = null;
			this.buttonOpen.AccessibleName = null;
			resources.ApplyResources(this.buttonOpen, "buttonOpen");
			this.buttonOpen.BackgroundImage = null;
			this.buttonOpen.Font = null;
			this.buttonOpen.Name = "buttonOpen";
			this.buttonOpen.UseVisualStyleBackColor = true;
			this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
			// 
			// buttonNewDatabase
			// 
			this.buttonNewDatabase.AccessibleDescription = null;
			this.buttonNewDatabase.AccessibleName = null;
			resources.ApplyResources(this.buttonNewDatabase, "buttonNewDatabase");
			this.buttonNewDatabase.BackgroundImage = null;
			this.buttonNewDatabase.Font = null;
			this.buttonNewDatabase.Name = "buttonNewDatabase";
			this.buttonNewDatabase.UseVisualStyleBackColor = true;
			this.buttonNewDatabase.Click += new System.EventHandler(this.buttonNewDatabase_Click);
			// 
			// m_tbLeakTestName
			// 
			this.m_tbLeakTestName.AccessibleDescription = null;
			this.m_tbLeakTestName.AccessibleName = null;
			resources.ApplyResources(this.m_tbLeakTestName, "m_tbLeakTestName");
			this.m_tbLeakTestName.BackgroundImage = null;
			this.m_tbLeakTestName.Font = null;
			this.m_tbLeakTestName.Name = "m_tbLeakTestName";
			// 
			// m_lblName
			// 
			this.m_lblName.AccessibleDescription = null;
			this.m_lblName.AccessibleName = null;
			resources.ApplyResources(this.m_lblName, "m_lblName");
			this.m_lblName.Font = null;
			this.m_lblName.Name = "m_lblName";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AccessibleDescription = null;
			this.tableLayoutPanel1.AccessibleName = null;
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.BackgroundImage = null;
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.treeViewFolders, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
			this.tableLayoutPanel1.Font = null;
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// flowLayoutPanel2
			// 
			this.flowLayoutPanel2.AccessibleDescription = null;
			this.flowLayoutPanel2.AccessibleName = null;
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.BackgroundImage = null;
			this.flowLayoutPanel2.Controls.Add(this.buttonSave);
			this.flowLayoutPanel2.Controls.Add(this.buttonNewDatabase);
			this.flowLayoutPanel2.Controls.Add(this.buttonOpen);
			this.flowLayoutPanel2.Controls.Add(this.buttonCancel);
			this.flowLayoutPanel2.Font = null;
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AccessibleDescription = null;
			this.flowLayoutPanel1.AccessibleName = null;
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.BackgroundImage = null;
			this.flowLayoutPanel1.Controls.Add(this.m_lblName);
			this.flowLayoutPanel1.Controls.Add(this.m_tbLeakTestName);
			this.flowLayoutPanel1.Font = null;
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// LeakTestBrowser
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.ControlBox = false;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LeakTestBrowser";
			this.Load += new System.EventHandler(this.LeakTestBrowser_Load);
			this.contextMenuStrip1.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="rootPath"></param>
		/// <param name="bRead"></param>
		public LeakTestBrowser(string rootPath, bool bRead)
		{
			// Must run before Initialise, which shows, hides and moves these controls.
			InitializeComponent();

            m_RootPath = rootPath;
			m_bRead = bRead;
			// The tree itself is filled in Load, not here, so no node is selected yet and
			// RefreshButtons leaves Open disabled.
			Initialise();
		}


        #endregion

        #region Public Functions

        /// <summary>
		/// Returns the selected path if an item is selected
		/// </summary>
		public DirectoryInfo SelectedPath()
		{
			// After Finish the recorded folder wins over the live selection.
			if (m_FinishedPath != null)
			{
				return m_FinishedPath;
			}
			else if (SelectedNode() != null)
			{
                // Null if the node's Tag is not a DirectoryInfo.
                return SelectedNode().Tag as DirectoryInfo;
			}
			else
			{
				return null;
			}
		}
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components owns the context menu and image list created in InitializeComponent.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void treeViewFolders_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
            
            // Clicking a leak test offers it for opening and copies its name into the name box, so
            // Save would target that same name.
            if (IsLeakTest(e.Node.Tag as DirectoryInfo))
            {
                if (m_bRead)
                {
                    buttonOpen.Enabled = true;
                    m_tbLeakTestName.Text = e.Node.Text;
                }
                else
                {
                    m_tbLeakTestName.Text = e.Node.Text;
                    buttonOpen.Enabled = true;
                }
            }
            else
            {
                // For an ordinary folder the typed name stays, selected so the next keystroke
                // replaces it.
                buttonOpen.Enabled = false;
                m_tbLeakTestName.SelectAll();
            }
            // Selecting here makes the clicked node the target of the later Save, Paste or
            // double-click.
            treeViewFolders.SelectedNode = e.Node;
		}

		private void treeViewFolders_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Under Mono the context menu opens on the right button's press, before
			// NodeMouseClick has selected the node, so the node under the pointer is selected here.
			TreeNode node = treeViewFolders.GetNodeAt(e.X, e.Y);
			// Clicks on empty space find no node and leave the selection unchanged.
			if (e.Button == MouseButtons.Right && node != null)
			{
				treeViewFolders.SelectedNode = node;
			}
		}

		private void buttonNewDatabase_Click(object sender, System.EventArgs e)
		{
			// NewNode has already selected the new folder, so expanding it shows where further
			// folders will go.
			TreeNode node = CreateNewFolder(false);
			if (node != null)
			{
				node.Expand();
			}
		}

		// Create the leak test folder with the entered name
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			// Starts at Yes so that, with no duplicate, the save proceeds without a prompt.
			DialogResult result = DialogResult.Yes;

			TreeNode node;
            // With no selection the click does nothing and shows no message.
            if (SelectedNode() != null)
            {
                if (!string.IsNullOrEmpty(m_tbLeakTestName.Text))
                {
                    if (IsValidFolderName(m_tbLeakTestName.Text) == true)
                    {
                        // A leak test cannot contain folders, so a new one goes beside a selected
                        // leak test (under its parent) and inside any other selected folder.
                        if (!IsLeakTest(SelectedPath()))
                        {
                            if (IsDuplicatefolderName(treeViewFolders.SelectedNode, m_tbLeakTestName.Text))
                                result = MessageBox.Show(this, string.Format(Language.LeakTestBrowser_already_exists_Do_you_wish_to_overwrite_it, m_tbLeakTestName.Text), Language.Eureka_Digital, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                            // Answering Yes to an existing name reuses that folder on disk,
                            // because NewNode only creates a directory that is missing.
                            if (result == DialogResult.Yes)
                            {
                                node = NewNode(treeViewFolders.SelectedNode, m_tbLeakTestName.Text, null);
                                node.Expand();
                                // NewNode has selected the new node, so Finish records the new
                                // folder as the result.
                                Finish();
                            }
                        }
                        else
                        {
                            if (IsDuplicatefolderName(treeViewFolders.SelectedNode.Parent, m_tbLeakTestName.Text))
                                result = MessageBox.Show(this, string.Format(Language.LeakTestBrowser_already_exists_Do_you_wish_to_overwrite_it, m_tbLeakTestName.Text), Language.Eureka_Digital, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                            if (result == DialogResult.Yes)
                            {
                                node = NewNode(treeViewFolders.SelectedNode.Parent, m_tbLeakTestName.Text, null);
                                node.Expand();
                                Finish();
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, string.Format(Language.LeakTestBrowser_NameContainsIllegalCharacters, GetInvalidCharacters()), Language.Eureka_Digital, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        m_tbLeakTestName.Focus();
                    }
                }
                else
                {
                    MessageBox.Show(this, Language.LeakTestBrowser_No_name_has_been_entered_for_this_leak_test, Language.Eureka_Digital, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    m_tbLeakTestName.Focus();
                }
            }
		}

		private void toolStripMenuItemRename_Click(object sender, System.EventArgs e)
		{
			if (SelectedNode() != null)
			{
				SelectedNode().BeginEdit();
			}
		}

		private void toolStripMenuItemCut_Click(object sender, System.EventArgs e)
		{
			// Only remembers the source; nothing moves until Paste.
			m_FromNode = SelectedNode();
			m_bCut = true;
		}

		private void toolStripMenuItemDelete_Click(object sender, System.EventArgs e)
		{
			if (SelectedNode() != null)
			{
				DirectoryInfo di = SelectedNode().Tag as DirectoryInfo;

				// Confirm this
				if (MessageBox.Show(string.Format(Language.LeakTestBrowser_Are_you_sure_you_wish_to_delete_folder, di.Name), Language.Eureka_Digital, MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					// Deletes the folder and everything under it from disk, not just the tree
					// node.
					DeleteNode(SelectedNode());
				}
			}
		}

		private void toolStripMenuItemPaste_Click(object sender, System.EventArgs e)
		{
			if (m_bCut)
			{
				// m_FromNode may be null if the source was deleted or already pasted, in which
				// case the menu hides Paste.
				MoveNodeTo(m_FromNode, SelectedNode());
			}
			else
			{
				CopyNodesTo(m_FromNode, SelectedNode(), 0);
			}
		}

		private void toolStripMenuItemCopy_Click(object sender, System.EventArgs e)
		{
			m_FromNode = SelectedNode();
			m_bCut = false;
		}

		private void toolStripMenuItemNewLeakTest_Click(object sender, System.EventArgs e)
		{
			TreeNode node = CreateNewFolder(true);
			if (node != null)
			{
				Finish();
			}
		}

		private void toolStripMenuItemNewDatabase_Click(object sender, System.EventArgs e)
		{
			TreeNode node = CreateNewFolder(false);
			if (node != null)
			{
				node.Expand();
			}
		}


		private void treeViewFolders_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// A drop outside any node, or onto a leak test, is ignored.
			TreeNode node = GetDragingNode(e);

			// Check if submitting to a LeakTest, cannot have folders within leaktests
			if (node == null || IsLeakTest(node.Tag as DirectoryInfo)) return;

			// what to do, copy or move ?
			if (e.Effect == DragDropEffects.Copy)
			{
				// The drop source is m_FromNode set by ItemDrag; the dragged data itself is never
				// read.
				CopyNodesTo(m_FromNode, node, 0);
			}
			else if (e.Effect == DragDropEffects.Move)
			{
				MoveNodeTo(m_FromNode, node);
			}
		}

		private void treeViewFolders_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// A pointer over no node still allows Copy or Move here; the drop handler rejects it.
			TreeNode node = GetDragingNode(e);
			
			// Check if submitting to a LeakTest, cannot have folders within leaktests
			bool bLeakTest = (node != null && IsLeakTest(node.Tag as DirectoryInfo));

			//  ctrl is copy move if it not a leak test
			e.Effect = bLeakTest ? DragDropEffects.None : ((e.KeyState & CtrlKeyState) == CtrlKeyState) ? DragDropEffects.Copy : DragDropEffects.Move;
		}

		private void treeViewFolders_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Records the drag source for DragDrop; dragging the root never starts.
			m_FromNode = e.Item as TreeNode;
			if (m_FromNode != m_RootNode) this.DoDragDrop("sss", DragDropEffects.Copy | DragDropEffects.Move);
		}


		private void treeViewFolders_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Ctrl chooses copy; otherwise a drag entering the tree defaults to move until
			// DragOver refines it.
			e.Effect = ((e.KeyState & CtrlKeyState) == CtrlKeyState) ? DragDropEffects.Copy : DragDropEffects.Move;
		}


		private void treeViewFolders_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// Label is null when the edit ends without a new label, so nothing is renamed.
			if (e.Label == null) return;

			// trap illegal names or duplicates
			if (IsValidFolderName(e.Label) == false || IsDuplicatefolderName(e.Node.Parent, e.Label))
			{
				e.CancelEdit = true;
				return;
			}
			
			DirectoryInfo di = e.Node.Tag as DirectoryInfo;
			// Keeps the folder in its parent directory and replaces only its last path segment;
			// for a folder under C:\Tests renamed to B the target is C:\Tests\B.
			string strNewName = Path.GetDirectoryName(di.FullName) + "\\" + e.Label;
			try
			{
				Directory.Move(di.FullName, strNewName);
				// The Tag is replaced so later copies and deletes use the new path.
				e.Node.Tag = new DirectoryInfo(strNewName);
			}
			catch (Exception exception)
			{
				// A failed move is logged and the edit is not cancelled.
				ApplicationLog.Log(this, "treeViewFolders_AfterLabelEdit", " exception: " + exception.ToString());
			}
		}


		private void treeViewFolders_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			// Renaming the root is refused because its path came from the caller.
			e.CancelEdit = (e.Node == m_RootNode);
		}

		private void buttonOpen_Click(object sender, System.EventArgs e)
		{
			Finish();
		}

		private void treeViewFolders_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Keeps Open in step with the selection after clicks, keyboard moves and the selection
			// changes that NewNode makes.
			RefreshButtons();
		}

        private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// DialogResult was set to Cancel in Initialise, so closing here reports Cancel.
			Close();
		}

		private void treeViewFolders_NodeMouseDoubleClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
			if (IsLeakTest(SelectedPath())==true)
			{
				// Double-click finishes only when the button for the current mode is enabled,
				// matching what clicking that button would do.
				if ((m_bRead == false && buttonSave.Enabled == true) || 
					(m_bRead == true && buttonOpen.Enabled == true))
				{
					Finish();
				}
			}
		}

		private void LeakTestBrowser_Load(object sender, System.EventArgs e)
		{
			DirectoryInfo dir = new DirectoryInfo(m_RootPath);
			// With no parent, NewNode uses the full path and creates the root directory if
			// missing.
			m_RootNode = NewNode(null, dir.Name, dir.FullName);

			// The root has no parent for NewNode to add it to, so it is added to the tree here.
			treeViewFolders.Nodes.Add(m_RootNode);

			// Create the tree of nodes from the directory structure
			CreateAndExpandAll(m_RootNode, dir);

			// Needed because NewNode selected each folder as it was built, which would otherwise
			// leave the last one selected.
			treeViewFolders.SelectedNode = m_RootNode;
		
			m_RootNode.ExpandAll();		
		}

		private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TreeNode selectedNode = SelectedNode();
			DirectoryInfo selectedDir = selectedNode.Tag as DirectoryInfo;
			DirectoryInfo fromDir = m_FromNode == null ? null : m_FromNode.Tag as DirectoryInfo;
			// Paste needs a pending source, a different target folder, and a target that is not a
			// leak test.
			bool bPaste = (fromDir != null && selectedDir != fromDir && !IsLeakTest(selectedDir));

			bool bRootNode = (selectedNode == m_RootNode);

			toolStripMenuItemCopy.Visible = !bRootNode;	
			toolStripMenuItemDelete.Visible = !bRootNode;
			toolStripMenuItemRename.Visible = !bRootNode;		
			toolStripMenuItemCut.Visible = !bRootNode;
			toolStripSeparator1.Visible = !bRootNode;

			toolStripMenuItemPaste.Visible = bPaste;

			// On the root with nothing to paste every remaining item is hidden or offers nothing,
			// so the menu is not shown at all; New Leak Test and New Database stay visible
			// elsewhere.
			e.Cancel = (bRootNode && !bPaste);

		}
		
		/// <summary>
		/// Check for identical folder names
		/// </summary>
		/// <param name="node"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		public bool IsDuplicatefolderName(TreeNode node, string name)
		{
			// Compares only the node's direct children and only by displayed text, with exact
			// case.
			foreach (TreeNode n in node.Nodes)
			{
				if (n != node && n.Text == name)
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Get the node that is being dragged
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		private TreeNode GetDragingNode(System.Windows.Forms.DragEventArgs e)
		{
			// Converts the drop's screen coordinates to client coordinates and looks 8 pixels
			// above the pointer.
			TreeNode node = treeViewFolders.GetNodeAt(PointToClient(new Point(e.X, e.Y - 8)));            
			return node;
		}


		private void DeleteNode(TreeNode node)
		{
			try
			{
				DirectoryInfo di = node.Tag as DirectoryInfo;
				Directory.Delete(di.FullName, true);
				// Removed from the tree only after the disk delete succeeds; a failure is logged
				// and leaves both in place.
				node.Parent.Nodes.Remove(node);

				// A deleted source must not be pasted later.
				if (node == m_FromNode) m_FromNode = null;
			}
			catch (Exception exception)
			{
				ApplicationLog.Log(this, "Delete():", " exception: " + exception.ToString());
			}
		}

		private void MoveNodeTo(TreeNode fromNode, TreeNode toNode)
		{
			try
			{
				// Copy the sub nodes
				m_bCopyFailed = false;
				// A move is a copy followed by a delete, so the source survives unless every file
				// copied.
				CopyNodesTo(fromNode, toNode, 0);

				// Remove them from the source nodes, unless they were not all copied
				if (!m_bCopyFailed) DeleteNode(fromNode);

				// Cleared even when the copy failed, so a failed move must be redone with a new
				// cut.
				m_FromNode = null;
			}
			catch (Exception exception)
			{
				ApplicationLog.Log(this, "MoveNodeTo()", " exception: " + exception.ToString());
			}
		}

		private void CopyNodesTo(TreeNode fromNode, TreeNode toNode, int toIndex)
		{
			// A folder cannot be copied into itself or one of its own subfolders.
			for (TreeNode node = toNode; node != null; node = node.Parent)
			{
				// Walks up from the target; for example, copying A into A\B finds A among B's
				// ancestors and stops before anything is written.
				if (node == fromNode) { m_bCopyFailed = true; return; }
			}

			// Read before copying.
			bool bNoChilds = (fromNode.Nodes.Count == 0);

			// copy the node
			TreeNode copyToNode = CopyNodeTo(fromNode, toNode);

			// A folder without subfolders is finished once its own files are copied.
			if (bNoChilds) return;

			// The children go into the copy, which may be an existing folder with other children
			TreeNode targetNode = copyToNode;

			// Copy the sources nodes childs into the the target node
			{
				int idx = 0;
				foreach (TreeNode node in fromNode.Nodes)
				{
					// Recurses depth-first, so each subfolder's files are copied before its own
					// children.
					CopyNodesTo(node, targetNode, idx);
					idx++;
				}

				// Clears the pending source, so after copying a folder with subfolders the menu
				// offers no Paste until another Cut or Copy.
				m_FromNode = null;
			}
		}


		/// <summary>
		/// Create a new node or select a existing node
		/// </summary>
		/// <param name="fromNode"></param>
		/// <param name="toNode"></param>
		/// <returns></returns>
		private TreeNode CopyNodeTo(TreeNode fromNode, TreeNode toNode)
		{
			TreeNode copyToNode = null;

			DirectoryInfo fromDir = fromNode.Tag as DirectoryInfo;
			try
			{
				// Create the new node
				// or
				// return existing node (if the target node has duplicate name)
				if (toNode.Nodes.Count == 0 || !IsDuplicatefolderName(toNode, fromDir.Name))
				{
					// NewNode creates the directory and selects the new node, which fires
					// AfterSelect.
					copyToNode = NewNode(toNode, fromDir.Name, null);

				}
				else
				{
					// Find the existing node
					foreach (TreeNode node in toNode.Nodes)
					{
						// If several children match, the last one found is used.
						if ((node.Tag as DirectoryInfo).Name == fromDir.Name)
						{
							copyToNode = node;
						}
					}
				}
				// Copy the Directory
				DirectoryInfo toDir = copyToNode.Tag as DirectoryInfo;
				// Target files are deleted before the source files are copied, because
				// FileInfo.CopyTo without overwrite throws if the file exists. A failure here is
				// logged and kept in m_bCopyFailed, and copyToNode is still returned.
				FileInfo[] fis = toDir.GetFiles();
				foreach (var fi in fis)
				{
					// Only files are removed; subfolders of the target are left for the recursive
					// copy to merge into.
					fi.Delete();
				}
				
				FileInfo[] fis2 = fromDir.GetFiles();
				foreach (var fi in fis2)
				{
					// Files are copied from the source folder only, not its subfolders, which
					// CopyNodesTo handles.
					fi.CopyTo(toDir.FullName + "\\" + fi.Name);
				}
				// Refreshed because the copied files may have turned the target into a leak test.
				copyToNode.StateImageKey = IsLeakTest(toDir) ? "Signals folder" : "folder";

			}
			catch (Exception exception)
			{
				ApplicationLog.Log(this, "CopyNodeTo()", " exception: " + exception.ToString());
				m_bCopyFailed = true;
			}

			return copyToNode;
		}

		/// <summary>
		/// Returns true if the folder name is a valid
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static bool IsValidFolderName(string name)
		{
			foreach (string c in m_InvalidFolderNameChars)
			{
				// Matches anywhere in the name, so "A/B" is rejected; an empty name passes this
				// check.
				if (name.Contains(c))
				{
					return false;
				}
			}
			return true;
		}

		public static string GetInvalidCharacters()
		{
			StringBuilder sb = new StringBuilder();
			foreach (string c in m_InvalidFolderNameChars)
			{
				sb.Append(c);
				sb.Append(" ");
			}
			// Trim drops only the trailing space after the last character.
			return sb.ToString().Trim();
		}


		/// <summary>
		/// Ccreate the new node and expande all sub directories recursively
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="di"></param>
		private void CreateAndExpandAll(TreeNode parent, DirectoryInfo di)
		{
			// Get the sub directories
			var directoryInfos = new List<DirectoryInfo>(di.GetDirectories());

			// Clear all nodes first (if bRootNode, not parent node)
			if (parent == m_RootNode)
			{
				// Only the root is cleared; nodes below it are always new here, so they start
				// empty.
				while (parent.Nodes.Count > 0)
				{
					parent.Nodes.RemoveAt(0);
				}
			}

			// Add each folder and reurse
			foreach (DirectoryInfo dir in directoryInfos)
			{
				// Creates one node per subdirectory and descends into it before the next sibling.
				TreeNode node = NewNode(parent, dir.Name, null);
				CreateAndExpandAll(node, dir);
			}
		}

		/// <summary>
		/// Create a new node, if the folder path doesn't exit then it will be created
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		private TreeNode NewNode(TreeNode parent, string name, string fullName)
		{
			// The path is built from the parent's folder with a backslash; fullName is used only
			// for the root.
			string strPath = parent != null ? (parent.Tag as DirectoryInfo).FullName + "\\" + name : fullName;
			DirectoryInfo di = new DirectoryInfo(strPath);
			if (!di.Exists)
			{
				// Existing folders are reused as they are, so this also serves Load and
				// overwrites.
				di.Create();
			}
			TreeNode ret = new TreeNode(di.Name);

			ret.StateImageKey = IsLeakTest(di) ? "Signals folder" : "folder";
			ret.ToolTipText = di.LastWriteTime.ToString();
			ret.Tag = di;
			if (parent != null) parent.Nodes.Add(ret);

			// Selecting the new node is what lets Save and New Leak Test finish on it.
			treeViewFolders.SelectedNode = ret;

			return ret;
		}

		public TreeNode SelectedNode()
		{
			return treeViewFolders.SelectedNode;
		}

        private bool IsLeakTest(DirectoryInfo di)
        {
            // A null folder counts as an ordinary folder.
            if (di == null) return (false);

            FileInfo[] infos = di.GetFiles();

            bool bRed = false;
            bool bBlue = false;
            bool bYellow = false;

            foreach (FileInfo fi in infos)
            {
                // Comparisons ignore case, so RED.WAV also counts.
                bRed = bRed || (fi.Name.ToLower() == "Red.wav".ToLower());
                bBlue = bBlue || (fi.Name.ToLower() == "Blue.wav".ToLower());
                bYellow = bYellow || (fi.Name.ToLower() == "Yellow.wav".ToLower());
            }

            // Any one of the three files is enough to make a leak test.
            return (bRed || bBlue || bYellow);
		}

		private void RefreshButtons()
		{
			TreeNode node = SelectedNode();
			
			buttonOpen.Enabled = (node != null && node != m_RootNode && IsLeakTest(node.Tag as DirectoryInfo));
		}

		private void Finish()
		{
			// Must be read before Close, while the tree still reports its selection.
			m_FinishedPath = SelectedPath();
			this.DialogResult = DialogResult.OK;
			Close();
		}

		private TreeNode CreateNewFolder(bool bLeakTest)
		{
            NewFolder newFolderDialog = new NewFolder(this, bLeakTest);
			TreeNode node = null;
            // Blocks until the NewFolder dialog closes; only its m_Name is read afterwards.
            newFolderDialog.ShowDialog(this);
            if ((!string.IsNullOrEmpty(newFolderDialog.m_Name)) && (SelectedNode() != null))
			{
				if (IsLeakTest(SelectedPath()) == true)
				{
                    // As in Save, a selected leak test gets the new folder beside it rather than
                    // inside it.
                    node = NewNode(treeViewFolders.SelectedNode.Parent, newFolderDialog.m_Name, null);
				}
				else
				{
                    node = NewNode(SelectedNode(), newFolderDialog.m_Name, null);
				}
			}

			return node;
		}

		private void Initialise()
		{
			buttonOpen.Visible = m_bRead;
			buttonNewDatabase.Visible = !m_bRead;
			buttonSave.Visible = !m_bRead;
			m_lblName.Visible = !m_bRead;
			m_tbLeakTestName.Visible = !m_bRead;
			if (m_bRead)
			{
				// move buttons up
				buttonOpen.Location = buttonSave.Location;
				buttonCancel.Location = buttonNewDatabase.Location;
				// Reclaims the space left by the hidden name box and label.
				treeViewFolders.Height += m_tbLeakTestName.Size.Height + 15;
			}
			else
			{
				buttonCancel.Location = buttonOpen.Location;
			}
			this.Text = (m_bRead ? Language.LeakTestBrowser_Open : Language.LeakTestBrowser_Save_As);

            // Makes any close other than Finish report Cancel to the caller.
            DialogResult = DialogResult.Cancel;
            RefreshButtons();
		}
    }
}
