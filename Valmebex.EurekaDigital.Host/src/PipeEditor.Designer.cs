namespace Valmebex.EurekaDigital.Host
{
    partial class PipeEditor
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PipeEditor));
            this.buttonImages = new System.Windows.Forms.ImageList(this.components);
            this.lvPipeSections = new System.Windows.Forms.ListView();
            this.clmMaterial = new System.Windows.Forms.ColumnHeader();
            this.clmDiameter = new System.Windows.Forms.ColumnHeader();
            this.clmLength = new System.Windows.Forms.ColumnHeader();
            this.clmVelocity = new System.Windows.Forms.ColumnHeader();
            this.pnlPipeEditor = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.valmebexButtonAdd = new ValmebexButton();
            this.valmebexButtonCut = new ValmebexButton();
            this.valmebexButtonMoveUp = new ValmebexButton();
            this.valmebexButtonMoveDown = new ValmebexButton();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblTotalPipeLength = new System.Windows.Forms.Label();
            this.labelPipeLength = new System.Windows.Forms.Label();
            this.m_cbxReverse = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.textBoxDiameter = new ValmebexNumericEntryField();
            this.textBoxVelocity = new ValmebexNumericEntryField();
            this.textBoxLength = new ValmebexNumericEntryField();
            this.comboBoxVelocityMode = new System.Windows.Forms.ComboBox();
            this.m_lblLength = new System.Windows.Forms.Label();
            this.buttonCalculateVelocity = new System.Windows.Forms.Button();
            this.m_lblVelocity = new System.Windows.Forms.Label();
            this.m_lblDiameter = new System.Windows.Forms.Label();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxMaterial = new System.Windows.Forms.ComboBox();
            this.buttonApply = new System.Windows.Forms.Button();
            this.comboBoxLeft = new System.Windows.Forms.ComboBox();
            this.transducerGroupBox = new System.Windows.Forms.GroupBox();
            this.textBoxMiddleDistance = new ValmebexNumericEntryField();
            this.checkBoxHydrophones = new System.Windows.Forms.CheckBox();
            this.pipeSpan1 = new Valmebex.Correlators.Controls.PipeSpan();
            this.comboBoxRight = new System.Windows.Forms.ComboBox();
            this.comboBoxMiddle = new System.Windows.Forms.ComboBox();
            this.labelMiddleDistance = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.pnlPipeEditor.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.transducerGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonImages
            // 
            this.buttonImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("buttonImages.ImageStream")));
            this.buttonImages.TransparentColor = System.Drawing.Color.Transparent;
            this.buttonImages.Images.SetKeyName(0, "");
            this.buttonImages.Images.SetKeyName(1, "");
            this.buttonImages.Images.SetKeyName(2, "");
            this.buttonImages.Images.SetKeyName(3, "");
            this.buttonImages.Images.SetKeyName(4, "Blue");
            this.buttonImages.Images.SetKeyName(5, "Red");
            this.buttonImages.Images.SetKeyName(6, "Yellow");
            // 
            // lvPipeSections
            // 
            this.lvPipeSections.AccessibleDescription = null;
            this.lvPipeSections.AccessibleName = null;
            resources.ApplyResources(this.lvPipeSections, "lvPipeSections");
            this.lvPipeSections.BackgroundImage = null;
            this.lvPipeSections.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvPipeSections.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clmMaterial,
            this.clmDiameter,
            this.clmLength,
            this.clmVelocity});
            this.lvPipeSections.Font = null;
            this.lvPipeSections.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvPipeSections.HideSelection = false;
            this.lvPipeSections.LargeImageList = this.buttonImages;
            this.lvPipeSections.MultiSelect = false;
            this.lvPipeSections.Name = "lvPipeSections";
            this.lvPipeSections.SmallImageList = this.buttonImages;
            this.lvPipeSections.UseCompatibleStateImageBehavior = false;
            this.lvPipeSections.View = System.Windows.Forms.View.Details;
            this.lvPipeSections.SelectedIndexChanged += new System.EventHandler(this.lvPipeSections_SelectedIndexChanged);
            // 
            // clmMaterial
            // 
            resources.ApplyResources(this.clmMaterial, "clmMaterial");
            // 
            // clmDiameter
            // 
            resources.ApplyResources(this.clmDiameter, "clmDiameter");
            // 
            // clmLength
            // 
            resources.ApplyResources(this.clmLength, "clmLength");
            // 
            // clmVelocity
            // 
            resources.ApplyResources(this.clmVelocity, "clmVelocity");
            // 
            // pnlPipeEditor
            // 
            this.pnlPipeEditor.AccessibleDescription = null;
            this.pnlPipeEditor.AccessibleName = null;
            resources.ApplyResources(this.pnlPipeEditor, "pnlPipeEditor");
            this.pnlPipeEditor.BackgroundImage = null;
            this.pnlPipeEditor.Controls.Add(this.tableLayoutPanel1);
            this.pnlPipeEditor.Controls.Add(this.lvPipeSections);
            this.pnlPipeEditor.Font = null;
            this.pnlPipeEditor.Name = "pnlPipeEditor";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AccessibleDescription = null;
            this.tableLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackgroundImage = null;
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 0);
            this.tableLayoutPanel1.Font = null;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AccessibleDescription = null;
            this.flowLayoutPanel2.AccessibleName = null;
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.BackgroundImage = null;
            this.flowLayoutPanel2.Controls.Add(this.valmebexButtonAdd);
            this.flowLayoutPanel2.Controls.Add(this.valmebexButtonCut);
            this.flowLayoutPanel2.Controls.Add(this.valmebexButtonMoveUp);
            this.flowLayoutPanel2.Controls.Add(this.valmebexButtonMoveDown);
            this.flowLayoutPanel2.Font = null;
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // valmebexButtonAdd
            // 
            this.valmebexButtonAdd.AccessibleDescription = null;
            this.valmebexButtonAdd.AccessibleName = null;
            resources.ApplyResources(this.valmebexButtonAdd, "valmebexButtonAdd");
            this.valmebexButtonAdd.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonAdd.BackgroundImage = null;
            this.valmebexButtonAdd.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonAdd.FlatAppearance.BorderSize = 0;
            this.valmebexButtonAdd.Font = null;
            this.valmebexButtonAdd.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.addpipe_16x16;
            this.valmebexButtonAdd.Name = "valmebexButtonAdd";
            this.valmebexButtonAdd.UseVisualStyleBackColor = false;
            this.valmebexButtonAdd.Click += new System.EventHandler(this.valmebexButtonAdd_Click);
            // 
            // valmebexButtonCut
            // 
            this.valmebexButtonCut.AccessibleDescription = null;
            this.valmebexButtonCut.AccessibleName = null;
            resources.ApplyResources(this.valmebexButtonCut, "valmebexButtonCut");
            this.valmebexButtonCut.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonCut.BackgroundImage = null;
            this.valmebexButtonCut.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonCut.FlatAppearance.BorderSize = 0;
            this.valmebexButtonCut.Font = null;
            this.valmebexButtonCut.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.cut_16x16;
            this.valmebexButtonCut.Name = "valmebexButtonCut";
            this.valmebexButtonCut.UseVisualStyleBackColor = false;
            this.valmebexButtonCut.Click += new System.EventHandler(this.valmebexButtonCut_Click);
            // 
            // valmebexButtonMoveUp
            // 
            this.valmebexButtonMoveUp.AccessibleDescription = null;
            this.valmebexButtonMoveUp.AccessibleName = null;
            resources.ApplyResources(this.valmebexButtonMoveUp, "valmebexButtonMoveUp");
            this.valmebexButtonMoveUp.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonMoveUp.BackgroundImage = null;
            this.valmebexButtonMoveUp.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonMoveUp.FlatAppearance.BorderSize = 0;
            this.valmebexButtonMoveUp.Font = null;
            this.valmebexButtonMoveUp.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Blue_Up_Arrow_16x16;
            this.valmebexButtonMoveUp.Name = "valmebexButtonMoveUp";
            this.valmebexButtonMoveUp.UseVisualStyleBackColor = false;
            this.valmebexButtonMoveUp.Click += new System.EventHandler(this.valmebexButtonMoveUp_Click);
            // 
            // valmebexButtonMoveDown
            // 
            this.valmebexButtonMoveDown.AccessibleDescription = null;
            this.valmebexButtonMoveDown.AccessibleName = null;
            resources.ApplyResources(this.valmebexButtonMoveDown, "valmebexButtonMoveDown");
            this.valmebexButtonMoveDown.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonMoveDown.BackgroundImage = null;
            this.valmebexButtonMoveDown.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonMoveDown.FlatAppearance.BorderSize = 0;
            this.valmebexButtonMoveDown.Font = null;
            this.valmebexButtonMoveDown.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Blue_Down_Arrow_16x16;
            this.valmebexButtonMoveDown.Name = "valmebexButtonMoveDown";
            this.valmebexButtonMoveDown.UseVisualStyleBackColor = false;
            this.valmebexButtonMoveDown.Click += new System.EventHandler(this.valmebexButtonMoveDown_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AccessibleDescription = null;
            this.flowLayoutPanel1.AccessibleName = null;
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackgroundImage = null;
            this.flowLayoutPanel1.Controls.Add(this.lblTotalPipeLength);
            this.flowLayoutPanel1.Controls.Add(this.labelPipeLength);
            this.flowLayoutPanel1.Controls.Add(this.m_cbxReverse);
            this.flowLayoutPanel1.Font = null;
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // lblTotalPipeLength
            // 
            this.lblTotalPipeLength.AccessibleDescription = null;
            this.lblTotalPipeLength.AccessibleName = null;
            resources.ApplyResources(this.lblTotalPipeLength, "lblTotalPipeLength");
            this.lblTotalPipeLength.Name = "lblTotalPipeLength";
            // 
            // labelPipeLength
            // 
            this.labelPipeLength.AccessibleDescription = null;
            this.labelPipeLength.AccessibleName = null;
            resources.ApplyResources(this.labelPipeLength, "labelPipeLength");
            this.labelPipeLength.Name = "labelPipeLength";
            // 
            // m_cbxReverse
            // 
            this.m_cbxReverse.AccessibleDescription = null;
            this.m_cbxReverse.AccessibleName = null;
            resources.ApplyResources(this.m_cbxReverse, "m_cbxReverse");
            this.m_cbxReverse.BackgroundImage = null;
            this.m_cbxReverse.Font = null;
            this.m_cbxReverse.Name = "m_cbxReverse";
            this.m_cbxReverse.UseVisualStyleBackColor = true;
            this.m_cbxReverse.CheckedChanged += new System.EventHandler(this.m_cbxReverse_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleDescription = null;
            this.groupBox2.AccessibleName = null;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackgroundImage = null;
            this.groupBox2.Controls.Add(this.textBoxDiameter);
            this.groupBox2.Controls.Add(this.textBoxVelocity);
            this.groupBox2.Controls.Add(this.textBoxLength);
            this.groupBox2.Controls.Add(this.comboBoxVelocityMode);
            this.groupBox2.Controls.Add(this.m_lblLength);
            this.groupBox2.Controls.Add(this.buttonCalculateVelocity);
            this.groupBox2.Controls.Add(this.m_lblVelocity);
            this.groupBox2.Controls.Add(this.m_lblDiameter);
            this.groupBox2.Controls.Add(this.buttonEdit);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.comboBoxMaterial);
            this.groupBox2.Font = null;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // textBoxDiameter
            // 
            this.textBoxDiameter.AccessibleDescription = null;
            this.textBoxDiameter.AccessibleName = null;
            resources.ApplyResources(this.textBoxDiameter, "textBoxDiameter");
            this.textBoxDiameter.BackgroundImage = null;
            this.textBoxDiameter.Font = null;
            this.textBoxDiameter.Max = 0D;
            this.textBoxDiameter.Min = 0D;
            this.textBoxDiameter.Name = "textBoxDiameter";
            this.textBoxDiameter.TextChanged += new System.EventHandler(this.textBoxDiameter_TextChanged);
            this.textBoxDiameter.Leave += new System.EventHandler(this.textBoxDiameter_Leave);
            this.textBoxDiameter.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDiameter_KeyPress);
            // 
            // textBoxVelocity
            // 
            this.textBoxVelocity.AccessibleDescription = null;
            this.textBoxVelocity.AccessibleName = null;
            resources.ApplyResources(this.textBoxVelocity, "textBoxVelocity");
            this.textBoxVelocity.BackgroundImage = null;
            this.textBoxVelocity.Font = null;
            this.textBoxVelocity.Max = 0D;
            this.textBoxVelocity.Min = 0D;
            this.textBoxVelocity.Name = "textBoxVelocity";
            this.textBoxVelocity.TextChanged += new System.EventHandler(this.textBoxVelocity_TextChanged);
            this.textBoxVelocity.Leave += new System.EventHandler(this.textBoxVelocity_Leave);
            this.textBoxVelocity.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxVelocity_KeyPress);
            // 
            // textBoxLength
            // 
            this.textBoxLength.AccessibleDescription = null;
            this.textBoxLength.AccessibleName = null;
            resources.ApplyResources(this.textBoxLength, "textBoxLength");
            this.textBoxLength.BackgroundImage = null;
            this.textBoxLength.Font = null;
            this.textBoxLength.Max = 0D;
            this.textBoxLength.Min = 0D;
            this.textBoxLength.Name = "textBoxLength";
            this.textBoxLength.TextChanged += new System.EventHandler(this.textBoxLength_TextChanged);
            this.textBoxLength.Leave += new System.EventHandler(this.textBoxLength_Leave);
            this.textBoxLength.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxLength_KeyPress);
            // 
            // comboBoxVelocityMode
            // 
            this.comboBoxVelocityMode.AccessibleDescription = null;
            this.comboBoxVelocityMode.AccessibleName = null;
            resources.ApplyResources(this.comboBoxVelocityMode, "comboBoxVelocityMode");
            this.comboBoxVelocityMode.BackgroundImage = null;
            this.comboBoxVelocityMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVelocityMode.Font = null;
            this.comboBoxVelocityMode.FormattingEnabled = true;
            this.comboBoxVelocityMode.Items.AddRange(new object[] {
            resources.GetString("comboBoxVelocityMode.Items"),
            resources.GetString("comboBoxVelocityMode.Items1"),
            resources.GetString("comboBoxVelocityMode.Items2")});
            this.comboBoxVelocityMode.Name = "comboBoxVelocityMode";
            this.comboBoxVelocityMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxVelocityMode_SelectedIndexChanged);
            // 
            // m_lblLength
            // 
            this.m_lblLength.AccessibleDescription = null;
            this.m_lblLength.AccessibleName = null;
            resources.ApplyResources(this.m_lblLength, "m_lblLength");
            this.m_lblLength.Font = null;
            this.m_lblLength.Name = "m_lblLength";
            // 
            // buttonCalculateVelocity
            // 
            this.buttonCalculateVelocity.AccessibleDescription = null;
            this.buttonCalculateVelocity.AccessibleName = null;
            resources.ApplyResources(this.buttonCalculateVelocity, "buttonCalculateVelocity");
            this.buttonCalculateVelocity.BackgroundImage = null;
            this.buttonCalculateVelocity.Font = null;
            this.buttonCalculateVelocity.Name = "buttonCalculateVelocity";
            this.buttonCalculateVelocity.UseVisualStyleBackColor = true;
            this.buttonCalculateVelocity.Click += new System.EventHandler(this.buttonCalculateVelocity_Click);
            // 
            // m_lblVelocity
            // 
            this.m_lblVelocity.AccessibleDescription = null;
            this.m_lblVelocity.AccessibleName = null;
            resources.ApplyResources(this.m_lblVelocity, "m_lblVelocity");
            this.m_lblVelocity.Font = null;
            this.m_lblVelocity.Name = "m_lblVelocity";
            // 
            // m_lblDiameter
            // 
            this.m_lblDiameter.AccessibleDescription = null;
            this.m_lblDiameter.AccessibleName = null;
            resources.ApplyResources(this.m_lblDiameter, "m_lblDiameter");
            this.m_lblDiameter.Font = null;
            this.m_lblDiameter.Name = "m_lblDiameter";
            this.m_lblDiameter.Click += new System.EventHandler(this.label4_Click);
            // 
            // buttonEdit
            // 
            this.buttonEdit.AccessibleDescription = null;
            this.buttonEdit.AccessibleName = null;
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.BackgroundImage = null;
            this.buttonEdit.Font = null;
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            // 
            // comboBoxMaterial
            // 
            this.comboBoxMaterial.AccessibleDescription = null;
            this.comboBoxMaterial.AccessibleName = null;
            resources.ApplyResources(this.comboBoxMaterial, "comboBoxMaterial");
            this.comboBoxMaterial.BackgroundImage = null;
            this.comboBoxMaterial.Font = null;
            this.comboBoxMaterial.FormattingEnabled = true;
            this.comboBoxMaterial.Name = "comboBoxMaterial";
            this.comboBoxMaterial.SelectedIndexChanged += new System.EventHandler(this.comboBoxMaterials_SelectedIndexChanged);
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
            // comboBoxLeft
            // 
            this.comboBoxLeft.AccessibleDescription = null;
            this.comboBoxLeft.AccessibleName = null;
            resources.ApplyResources(this.comboBoxLeft, "comboBoxLeft");
            this.comboBoxLeft.BackgroundImage = null;
            this.comboBoxLeft.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxLeft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLeft.Font = null;
            this.comboBoxLeft.FormattingEnabled = true;
            this.comboBoxLeft.Name = "comboBoxLeft";
            this.comboBoxLeft.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox1_DrawItem);
            this.comboBoxLeft.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.comboBox1_MeasureItem);
            this.comboBoxLeft.SelectedIndexChanged += new System.EventHandler(this.comboBoxLeft_SelectedIndexChanged);
            // 
            // transducerGroupBox
            // 
            this.transducerGroupBox.AccessibleDescription = null;
            this.transducerGroupBox.AccessibleName = null;
            resources.ApplyResources(this.transducerGroupBox, "transducerGroupBox");
            this.transducerGroupBox.BackColor = System.Drawing.SystemColors.Control;
            this.transducerGroupBox.BackgroundImage = null;
            this.transducerGroupBox.Controls.Add(this.textBoxMiddleDistance);
            this.transducerGroupBox.Controls.Add(this.checkBoxHydrophones);
            this.transducerGroupBox.Controls.Add(this.pipeSpan1);
            this.transducerGroupBox.Controls.Add(this.comboBoxRight);
            this.transducerGroupBox.Controls.Add(this.comboBoxMiddle);
            this.transducerGroupBox.Controls.Add(this.labelMiddleDistance);
            this.transducerGroupBox.Controls.Add(this.comboBoxLeft);
            this.transducerGroupBox.Font = null;
            this.transducerGroupBox.Name = "transducerGroupBox";
            this.transducerGroupBox.TabStop = false;
            // 
            // textBoxMiddleDistance
            // 
            this.textBoxMiddleDistance.AccessibleDescription = null;
            this.textBoxMiddleDistance.AccessibleName = null;
            resources.ApplyResources(this.textBoxMiddleDistance, "textBoxMiddleDistance");
            this.textBoxMiddleDistance.BackgroundImage = null;
            this.textBoxMiddleDistance.Font = null;
            this.textBoxMiddleDistance.Max = 0D;
            this.textBoxMiddleDistance.Min = 0D;
            this.textBoxMiddleDistance.Name = "textBoxMiddleDistance";
            this.textBoxMiddleDistance.TextChanged += new System.EventHandler(this.textBoxMiddleDistance_TextChanged);
            this.textBoxMiddleDistance.Leave += new System.EventHandler(this.textBoxMiddleDistance_Leave);
            this.textBoxMiddleDistance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxMiddleDistance_KeyPress);
            // 
            // checkBoxHydrophones
            // 
            this.checkBoxHydrophones.AccessibleDescription = null;
            this.checkBoxHydrophones.AccessibleName = null;
            resources.ApplyResources(this.checkBoxHydrophones, "checkBoxHydrophones");
            this.checkBoxHydrophones.BackgroundImage = null;
            this.checkBoxHydrophones.Font = null;
            this.checkBoxHydrophones.Name = "checkBoxHydrophones";
            this.checkBoxHydrophones.UseVisualStyleBackColor = true;
            this.checkBoxHydrophones.CheckedChanged += new System.EventHandler(this.checkBoxHydrophones_CheckedChanged);
            // 
            // pipeSpan1
            // 
            this.pipeSpan1.AccessibleDescription = null;
            this.pipeSpan1.AccessibleName = null;
            resources.ApplyResources(this.pipeSpan1, "pipeSpan1");
            this.pipeSpan1.BackgroundImage = null;
            this.pipeSpan1.ForeColor = System.Drawing.Color.Black;
            this.pipeSpan1.Hue = 150;
            this.pipeSpan1.LabelText = null;
            this.pipeSpan1.Name = "pipeSpan1";
            this.pipeSpan1.PipeSection = null;
            this.pipeSpan1.Saturation = 180;
            // 
            // comboBoxRight
            // 
            this.comboBoxRight.AccessibleDescription = null;
            this.comboBoxRight.AccessibleName = null;
            resources.ApplyResources(this.comboBoxRight, "comboBoxRight");
            this.comboBoxRight.BackgroundImage = null;
            this.comboBoxRight.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxRight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRight.Font = null;
            this.comboBoxRight.FormattingEnabled = true;
            this.comboBoxRight.Name = "comboBoxRight";
            this.comboBoxRight.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox1_DrawItem);
            this.comboBoxRight.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.comboBox1_MeasureItem);
            this.comboBoxRight.SelectedIndexChanged += new System.EventHandler(this.comboBoxRight_SelectedIndexChanged);
            // 
            // comboBoxMiddle
            // 
            this.comboBoxMiddle.AccessibleDescription = null;
            this.comboBoxMiddle.AccessibleName = null;
            resources.ApplyResources(this.comboBoxMiddle, "comboBoxMiddle");
            this.comboBoxMiddle.BackgroundImage = null;
            this.comboBoxMiddle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboBoxMiddle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMiddle.Font = null;
            this.comboBoxMiddle.FormattingEnabled = true;
            this.comboBoxMiddle.Name = "comboBoxMiddle";
            this.comboBoxMiddle.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox1_DrawItem);
            this.comboBoxMiddle.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.comboBox1_MeasureItem);
            this.comboBoxMiddle.SelectedIndexChanged += new System.EventHandler(this.comboBoxMiddle_SelectedIndexChanged);
            // 
            // labelMiddleDistance
            // 
            this.labelMiddleDistance.AccessibleDescription = null;
            this.labelMiddleDistance.AccessibleName = null;
            resources.ApplyResources(this.labelMiddleDistance, "labelMiddleDistance");
            this.labelMiddleDistance.Font = null;
            this.labelMiddleDistance.Name = "labelMiddleDistance";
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
            // PipeEditor
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.transducerGroupBox);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.pnlPipeEditor);
            this.Font = null;
            this.Name = "PipeEditor";
            this.Load += new System.EventHandler(this.PipeEditorControl_Load);
            this.pnlPipeEditor.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.transducerGroupBox.ResumeLayout(false);
            this.transducerGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList buttonImages;
        private System.Windows.Forms.ListView lvPipeSections;
        private System.Windows.Forms.ColumnHeader clmMaterial;
        private System.Windows.Forms.ColumnHeader clmDiameter;
        private System.Windows.Forms.ColumnHeader clmLength;
        private System.Windows.Forms.ColumnHeader clmVelocity;
        private System.Windows.Forms.Panel pnlPipeEditor;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label m_lblDiameter;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Label m_lblVelocity;
        private System.Windows.Forms.Label m_lblLength;
        private System.Windows.Forms.ComboBox comboBoxMaterial;
        private System.Windows.Forms.ComboBox comboBoxLeft;
        private System.Windows.Forms.GroupBox transducerGroupBox;
        private System.Windows.Forms.Button buttonEdit;
        private System.Windows.Forms.Label labelMiddleDistance;
        private System.Windows.Forms.ComboBox comboBoxRight;
        private System.Windows.Forms.ComboBox comboBoxMiddle;
        private Valmebex.Correlators.Controls.PipeSpan pipeSpan1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label lblTotalPipeLength;
        private System.Windows.Forms.Button buttonCalculateVelocity;
        private System.Windows.Forms.CheckBox m_cbxReverse;
        private System.Windows.Forms.ComboBox comboBoxVelocityMode;
        private ValmebexButton valmebexButtonAdd;
        private ValmebexButton valmebexButtonCut;
        private ValmebexButton valmebexButtonMoveUp;
        private ValmebexButton valmebexButtonMoveDown;
        private System.Windows.Forms.Label labelPipeLength;
        private System.Windows.Forms.CheckBox checkBoxHydrophones;
        private ValmebexNumericEntryField textBoxLength;
        private ValmebexNumericEntryField textBoxVelocity;
        private ValmebexNumericEntryField textBoxMiddleDistance;
        private ValmebexNumericEntryField textBoxDiameter;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
    }
}
