using Valmebex.Correlators.Entities;
namespace Valmebex.EurekaDigital.Host
{
    partial class MaterialEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaterialEditor));
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxMaterial = new System.Windows.Forms.GroupBox();
            this.valmebexButtonMaterialDelete = new ValmebexButton();
            this.valmebexButtonMaterialAdd = new ValmebexButton();
            this.textBoxAbbreviation = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.listBoxMaterials = new System.Windows.Forms.ListBox();
            this.groupBoxVelocities = new System.Windows.Forms.GroupBox();
            this.valmebexNumericEntryVelocity = new ValmebexNumericEntryField();
            this.textBoxDiameter = new ValmebexNumericEntryField();
            this.valmebexButtonVelocityDelete = new ValmebexButton();
            this.valmebexButtonVelocityAdd = new ValmebexButton();
            this.labelMaterial = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.listViewVelocities = new System.Windows.Forms.ListView();
            this.columnHeaderDiameter = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderVelocity = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderRange = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonReset = new System.Windows.Forms.Button();
            this.groupBoxMaterial.SuspendLayout();
            this.groupBoxVelocities.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click_1);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupBoxMaterial
            // 
            resources.ApplyResources(this.groupBoxMaterial, "groupBoxMaterial");
            this.groupBoxMaterial.Controls.Add(this.valmebexButtonMaterialDelete);
            this.groupBoxMaterial.Controls.Add(this.valmebexButtonMaterialAdd);
            this.groupBoxMaterial.Controls.Add(this.textBoxAbbreviation);
            this.groupBoxMaterial.Controls.Add(this.label4);
            this.groupBoxMaterial.Controls.Add(this.textBoxName);
            this.groupBoxMaterial.Controls.Add(this.label3);
            this.groupBoxMaterial.Controls.Add(this.listBoxMaterials);
            this.groupBoxMaterial.Name = "groupBoxMaterial";
            this.groupBoxMaterial.TabStop = false;
            // 
            // valmebexButtonMaterialDelete
            // 
            resources.ApplyResources(this.valmebexButtonMaterialDelete, "valmebexButtonMaterialDelete");
            this.valmebexButtonMaterialDelete.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonMaterialDelete.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonMaterialDelete.FlatAppearance.BorderSize = 0;
            this.valmebexButtonMaterialDelete.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.cut_16x16;
            this.valmebexButtonMaterialDelete.Name = "valmebexButtonMaterialDelete";
            this.valmebexButtonMaterialDelete.UseVisualStyleBackColor = false;
            this.valmebexButtonMaterialDelete.Click += new System.EventHandler(this.valmebexButtonMaterialCut_Click);
            // 
            // valmebexButtonMaterialAdd
            // 
            resources.ApplyResources(this.valmebexButtonMaterialAdd, "valmebexButtonMaterialAdd");
            this.valmebexButtonMaterialAdd.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonMaterialAdd.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonMaterialAdd.FlatAppearance.BorderSize = 0;
            this.valmebexButtonMaterialAdd.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.addpipe_16x16;
            this.valmebexButtonMaterialAdd.Name = "valmebexButtonMaterialAdd";
            this.valmebexButtonMaterialAdd.UseVisualStyleBackColor = false;
            this.valmebexButtonMaterialAdd.Click += new System.EventHandler(this.valmebexButtonMaterialAdd_Click);
            // 
            // textBoxAbbreviation
            // 
            resources.ApplyResources(this.textBoxAbbreviation, "textBoxAbbreviation");
            this.textBoxAbbreviation.Name = "textBoxAbbreviation";
            this.textBoxAbbreviation.Leave += new System.EventHandler(this.textBoxAbbreviation_Leave);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Leave += new System.EventHandler(this.textBoxName_Leave);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // listBoxMaterials
            // 
            resources.ApplyResources(this.listBoxMaterials, "listBoxMaterials");
            this.listBoxMaterials.FormattingEnabled = true;
            this.listBoxMaterials.Name = "listBoxMaterials";
            this.listBoxMaterials.SelectedIndexChanged += new System.EventHandler(this.listBoxMaterials_SelectedIndexChanged);
            // 
            // groupBoxVelocities
            // 
            resources.ApplyResources(this.groupBoxVelocities, "groupBoxVelocities");
            this.groupBoxVelocities.Controls.Add(this.valmebexNumericEntryVelocity);
            this.groupBoxVelocities.Controls.Add(this.textBoxDiameter);
            this.groupBoxVelocities.Controls.Add(this.valmebexButtonVelocityDelete);
            this.groupBoxVelocities.Controls.Add(this.valmebexButtonVelocityAdd);
            this.groupBoxVelocities.Controls.Add(this.labelMaterial);
            this.groupBoxVelocities.Controls.Add(this.label5);
            this.groupBoxVelocities.Controls.Add(this.listViewVelocities);
            this.groupBoxVelocities.Controls.Add(this.label1);
            this.groupBoxVelocities.Controls.Add(this.label2);
            this.groupBoxVelocities.Name = "groupBoxVelocities";
            this.groupBoxVelocities.TabStop = false;
            // 
            // valmebexNumericEntryVelocity
            // 
            resources.ApplyResources(this.valmebexNumericEntryVelocity, "valmebexNumericEntryVelocity");
            this.valmebexNumericEntryVelocity.Max = 0;
            this.valmebexNumericEntryVelocity.Min = 0;
            this.valmebexNumericEntryVelocity.Name = "valmebexNumericEntryVelocity";
            this.valmebexNumericEntryVelocity.TextChanged += new System.EventHandler(this.valmebexNumericEntryVelocity_TextChanged);
            this.valmebexNumericEntryVelocity.Leave += new System.EventHandler(this.valmebexNumericEntryVelocity_Leave);
            this.valmebexNumericEntryVelocity.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.valmebexNumericEntryVelocity_KeyPress);
            // 
            // textBoxDiameter
            // 
            resources.ApplyResources(this.textBoxDiameter, "textBoxDiameter");
            this.textBoxDiameter.Max = 0;
            this.textBoxDiameter.Min = 0;
            this.textBoxDiameter.Name = "textBoxDiameter";
            this.textBoxDiameter.TextChanged += new System.EventHandler(this.textBoxDiameter_TextChanged);
            this.textBoxDiameter.Leave += new System.EventHandler(this.textBoxDiameter_Leave);
            this.textBoxDiameter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDiameter_KeyPress);
            // 
            // valmebexButtonVelocityDelete
            // 
            resources.ApplyResources(this.valmebexButtonVelocityDelete, "valmebexButtonVelocityDelete");
            this.valmebexButtonVelocityDelete.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonVelocityDelete.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonVelocityDelete.FlatAppearance.BorderSize = 0;
            this.valmebexButtonVelocityDelete.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.cut_16x16;
            this.valmebexButtonVelocityDelete.Name = "valmebexButtonVelocityDelete";
            this.valmebexButtonVelocityDelete.UseVisualStyleBackColor = false;
            this.valmebexButtonVelocityDelete.Click += new System.EventHandler(this.valmebexButtonVelocityDelete_Click);
            // 
            // valmebexButtonVelocityAdd
            // 
            resources.ApplyResources(this.valmebexButtonVelocityAdd, "valmebexButtonVelocityAdd");
            this.valmebexButtonVelocityAdd.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonVelocityAdd.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonVelocityAdd.FlatAppearance.BorderSize = 0;
            this.valmebexButtonVelocityAdd.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.addpipe_16x16;
            this.valmebexButtonVelocityAdd.Name = "valmebexButtonVelocityAdd";
            this.valmebexButtonVelocityAdd.UseVisualStyleBackColor = false;
            this.valmebexButtonVelocityAdd.Click += new System.EventHandler(this.valmebexButtonVelocityAdd_Click);
            // 
            // labelMaterial
            // 
            resources.ApplyResources(this.labelMaterial, "labelMaterial");
            this.labelMaterial.Name = "labelMaterial";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // listViewVelocities
            // 
            resources.ApplyResources(this.listViewVelocities, "listViewVelocities");
            this.listViewVelocities.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listViewVelocities.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderDiameter,
            this.columnHeaderVelocity,
            this.columnHeaderRange});
            this.listViewVelocities.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewVelocities.HideSelection = false;
            this.listViewVelocities.MultiSelect = false;
            this.listViewVelocities.Name = "listViewVelocities";
            this.listViewVelocities.UseCompatibleStateImageBehavior = false;
            this.listViewVelocities.View = System.Windows.Forms.View.Details;
            this.listViewVelocities.SelectedIndexChanged += new System.EventHandler(this.listViewVelocities_SelectedIndexChanged);
            // 
            // columnHeaderDiameter
            // 
            resources.ApplyResources(this.columnHeaderDiameter, "columnHeaderDiameter");
            // 
            // columnHeaderVelocity
            // 
            resources.ApplyResources(this.columnHeaderVelocity, "columnHeaderVelocity");
            // 
            // columnHeaderRange
            // 
            resources.ApplyResources(this.columnHeaderRange, "columnHeaderRange");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // MaterialEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.groupBoxVelocities);
            this.Controls.Add(this.groupBoxMaterial);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonApply);
            this.Name = "MaterialEditor";
            this.groupBoxMaterial.ResumeLayout(false);
            this.groupBoxMaterial.PerformLayout();
            this.groupBoxVelocities.ResumeLayout(false);
            this.groupBoxVelocities.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBoxMaterial;
        private System.Windows.Forms.ListBox listBoxMaterials;
        private System.Windows.Forms.GroupBox groupBoxVelocities;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.TextBox textBoxAbbreviation;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ListView listViewVelocities;
        private System.Windows.Forms.ColumnHeader columnHeaderVelocity;
        private System.Windows.Forms.ColumnHeader columnHeaderRange;
        private System.Windows.Forms.Label labelMaterial;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ColumnHeader columnHeaderDiameter;
        private ValmebexButton valmebexButtonMaterialAdd;
        private ValmebexButton valmebexButtonMaterialDelete;
        private ValmebexButton valmebexButtonVelocityAdd;
        private ValmebexButton valmebexButtonVelocityDelete;
        private ValmebexNumericEntryField textBoxDiameter;
        private ValmebexNumericEntryField valmebexNumericEntryVelocity;
    }
}
