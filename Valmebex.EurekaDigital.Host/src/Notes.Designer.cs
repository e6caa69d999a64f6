namespace Valmebex.EurekaDigital.Host
{
    partial class Notes
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if].NET managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Notes));
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.richTextBoxNotes = new System.Windows.Forms.RichTextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemCut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.lbOperator = new System.Windows.Forms.Label();
            this.lbAddress = new System.Windows.Forms.Label();
            this.lbRedSensor = new System.Windows.Forms.Label();
            this.lbBlueSensor = new System.Windows.Forms.Label();
            this.lbYellowSensor = new System.Windows.Forms.Label();
            this.lbComments = new System.Windows.Forms.Label();
            this.tbOperator = new System.Windows.Forms.TextBox();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.tbRedSensor = new System.Windows.Forms.TextBox();
            this.tbBlueSensor = new System.Windows.Forms.TextBox();
            this.tbYellowSensor = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.contextMenuStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonApply
            // 
            this.buttonApply.AccessibleDescription = null;
            this.buttonApply.AccessibleName = null;
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.BackgroundImage = null;
            this.buttonApply.Font = null;
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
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
            // richTextBoxNotes
            // 
            this.richTextBoxNotes.AccessibleDescription = null;
            this.richTextBoxNotes.AccessibleName = null;
            resources.ApplyResources(this.richTextBoxNotes, "richTextBoxNotes");
            this.richTextBoxNotes.BackgroundImage = null;
            this.richTextBoxNotes.ContextMenuStrip = this.contextMenuStrip1;
            this.richTextBoxNotes.Font = null;
            this.richTextBoxNotes.Name = "richTextBoxNotes";
            this.richTextBoxNotes.Text = global::Valmebex.EurekaDigital.Host.Language.DRWReadbackPage1;
            this.richTextBoxNotes.TextChanged += new System.EventHandler(this.richTextBoxNotes_TextChanged);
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
            this.toolStripMenuItemSelectAll,
            this.toolStripSeparator2});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // toolStripMenuItemCut
            // 
            this.toolStripMenuItemCut.AccessibleDescription = null;
            this.toolStripMenuItemCut.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItemCut, "toolStripMenuItemCut");
            this.toolStripMenuItemCut.BackgroundImage = null;
            this.toolStripMenuItemCut.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.cut16x16;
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
            this.toolStripMenuItemCopy.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.copy16x16;
            this.toolStripMenuItemCopy.Name = "toolStripMenuItemCopy";
            this.toolStripMenuItemCopy.ShortcutKeyDisplayString = null;
            this.toolStripMenuItemCopy.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // toolStripMenuItemPaste
            // 
            this.toolStripMenuItemPaste.AccessibleDescription = null;
            this.toolStripMenuItemPaste.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItemPaste, "toolStripMenuItemPaste");
            this.toolStripMenuItemPaste.BackgroundImage = null;
            this.toolStripMenuItemPaste.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.paste;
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
            // toolStripMenuItemSelectAll
            // 
            this.toolStripMenuItemSelectAll.AccessibleDescription = null;
            this.toolStripMenuItemSelectAll.AccessibleName = null;
            resources.ApplyResources(this.toolStripMenuItemSelectAll, "toolStripMenuItemSelectAll");
            this.toolStripMenuItemSelectAll.BackgroundImage = null;
            this.toolStripMenuItemSelectAll.Name = "toolStripMenuItemSelectAll";
            this.toolStripMenuItemSelectAll.ShortcutKeyDisplayString = null;
            this.toolStripMenuItemSelectAll.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AccessibleDescription = null;
            this.toolStripSeparator2.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // lbOperator
            // 
            this.lbOperator.AccessibleDescription = null;
            this.lbOperator.AccessibleName = null;
            resources.ApplyResources(this.lbOperator, "lbOperator");
            this.lbOperator.Font = null;
            this.lbOperator.Name = "lbOperator";
            // 
            // lbAddress
            // 
            this.lbAddress.AccessibleDescription = null;
            this.lbAddress.AccessibleName = null;
            resources.ApplyResources(this.lbAddress, "lbAddress");
            this.lbAddress.Font = null;
            this.lbAddress.Name = "lbAddress";
            // 
            // lbRedSensor
            // 
            this.lbRedSensor.AccessibleDescription = null;
            this.lbRedSensor.AccessibleName = null;
            resources.ApplyResources(this.lbRedSensor, "lbRedSensor");
            this.lbRedSensor.Font = null;
            this.lbRedSensor.Name = "lbRedSensor";
            // 
            // lbBlueSensor
            // 
            this.lbBlueSensor.AccessibleDescription = null;
            this.lbBlueSensor.AccessibleName = null;
            resources.ApplyResources(this.lbBlueSensor, "lbBlueSensor");
            this.lbBlueSensor.Font = null;
            this.lbBlueSensor.Name = "lbBlueSensor";
            // 
            // lbYellowSensor
            // 
            this.lbYellowSensor.AccessibleDescription = null;
            this.lbYellowSensor.AccessibleName = null;
            resources.ApplyResources(this.lbYellowSensor, "lbYellowSensor");
            this.lbYellowSensor.Font = null;
            this.lbYellowSensor.Name = "lbYellowSensor";
            // 
            // lbComments
            // 
            this.lbComments.AccessibleDescription = null;
            this.lbComments.AccessibleName = null;
            resources.ApplyResources(this.lbComments, "lbComments");
            this.lbComments.Font = null;
            this.lbComments.Name = "lbComments";
            // 
            // tbOperator
            // 
            this.tbOperator.AccessibleDescription = null;
            this.tbOperator.AccessibleName = null;
            resources.ApplyResources(this.tbOperator, "tbOperator");
            this.tbOperator.BackgroundImage = null;
            this.tbOperator.Font = null;
            this.tbOperator.Name = "tbOperator";
            this.tbOperator.TextChanged += new System.EventHandler(this.tbOperator_TextChanged);
            // 
            // tbAddress
            // 
            this.tbAddress.AccessibleDescription = null;
            this.tbAddress.AccessibleName = null;
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.BackgroundImage = null;
            this.tbAddress.Font = null;
            this.tbAddress.Name = "tbAddress";
            this.tbAddress.TextChanged += new System.EventHandler(this.tbAddress_TextChanged);
            // 
            // tbRedSensor
            // 
            this.tbRedSensor.AccessibleDescription = null;
            this.tbRedSensor.AccessibleName = null;
            resources.ApplyResources(this.tbRedSensor, "tbRedSensor");
            this.tbRedSensor.BackgroundImage = null;
            this.tbRedSensor.Font = null;
            this.tbRedSensor.Name = "tbRedSensor";
            this.tbRedSensor.TextChanged += new System.EventHandler(this.tbRedSensor_TextChanged);
            // 
            // tbBlueSensor
            // 
            this.tbBlueSensor.AccessibleDescription = null;
            this.tbBlueSensor.AccessibleName = null;
            resources.ApplyResources(this.tbBlueSensor, "tbBlueSensor");
            this.tbBlueSensor.BackgroundImage = null;
            this.tbBlueSensor.Font = null;
            this.tbBlueSensor.Name = "tbBlueSensor";
            this.tbBlueSensor.TextChanged += new System.EventHandler(this.tbBlueSensor_TextChanged);
            // 
            // tbYellowSensor
            // 
            this.tbYellowSensor.AccessibleDescription = null;
            this.tbYellowSensor.AccessibleName = null;
            resources.ApplyResources(this.tbYellowSensor, "tbYellowSensor");
            this.tbYellowSensor.BackgroundImage = null;
            this.tbYellowSensor.Font = null;
            this.tbYellowSensor.Name = "tbYellowSensor";
            this.tbYellowSensor.TextChanged += new System.EventHandler(this.tbYellowSensor_TextChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AccessibleDescription = null;
            this.tableLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackgroundImage = null;
            this.tableLayoutPanel1.Controls.Add(this.lbOperator, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lbComments, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.tbYellowSensor, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.tbBlueSensor, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lbRedSensor, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tbRedSensor, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lbBlueSensor, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tbAddress, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lbYellowSensor, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.tbOperator, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lbAddress, 0, 1);
            this.tableLayoutPanel1.Font = null;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // Notes
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.richTextBoxNotes);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonApply);
            this.Font = null;
            this.Name = "Notes";
            this.Load += new System.EventHandler(this.Notes_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.RichTextBox richTextBoxNotes;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopy;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAll;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPaste;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCut;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        #endregion
        private System.Windows.Forms.Label lbOperator;
        private System.Windows.Forms.Label lbAddress;
        private System.Windows.Forms.Label lbRedSensor;
        private System.Windows.Forms.Label lbBlueSensor;
        private System.Windows.Forms.Label lbYellowSensor;
        private System.Windows.Forms.Label lbComments;
        private System.Windows.Forms.TextBox tbOperator;
        private System.Windows.Forms.TextBox tbAddress;
        private System.Windows.Forms.TextBox tbRedSensor;
        private System.Windows.Forms.TextBox tbBlueSensor;
        private System.Windows.Forms.TextBox tbYellowSensor;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
