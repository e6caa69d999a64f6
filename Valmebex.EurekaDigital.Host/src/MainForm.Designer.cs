namespace Valmebex.EurekaDigital.Host
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TabControl tabControlDetails;
        private System.Windows.Forms.TabPage tabPagePipe;
        private System.Windows.Forms.TabPage tabPageFilters;
        private System.Windows.Forms.TabControl tabControlCorrelation;
        private System.Windows.Forms.TabPage tabPageRedBlue;
        private System.Windows.Forms.TabPage tabPageRedYellow;
        private System.Windows.Forms.TabPage tabPageSound;
        private System.Windows.Forms.TabPage tabPageYellowBlue;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem runToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem delayedRecordingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStrip toolStripDetailsRight;
        private System.Windows.Forms.ToolStripButton toolStripButtonPipe;
        private System.Windows.Forms.ToolStripButton toolStripButtonFilter;
        private System.Windows.Forms.ToolStripButton toolStripButtonSound;
        private System.Windows.Forms.ToolStripProgressBar toolStripStatusProgressBar;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusBaseStation;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusText;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusSpacer;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusSpacer4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNew;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOpen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSave;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSaveAs;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExit;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemStart;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemStop;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemParentOfReanalyse;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReanalyse;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPlayback;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFindPeak;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReverse;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemProgram;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReadback;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemVelocityWizard;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAboutValmebex;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripToolstripVisibility;
        private System.Windows.Forms.ToolStripMenuItem contextToolStripMenuItemHideToolstrip;
        private System.Windows.Forms.ToolStripMenuItem contextToolStripMenuItemShowToolstrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemZoomOut;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAdjustSound;
        private System.Windows.Forms.ToolStripMenuItem toolbarToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHideToolbar;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShowToolbar;
        private PipeEditor pipeEditor;
        private FilterForm filterForm1;
        private CorrelationView correlationViewRedBlue;
        private CorrelationView correlationViewRedYelow;
        private CorrelationView correlationViewYelowBlue;
        private AudioSignalsForm audioSignalsForm1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelConnection;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemViewReport;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelfTest;
        private System.Windows.Forms.ToolStripMenuItem correlationModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDetail;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFixDetailsTab;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSlideDetailsTab;
        private System.Windows.Forms.ContextMenuStrip contextToolStripMenuDetailTabs;
        private System.Windows.Forms.ToolStripMenuItem contextToolStripMenuItemFixDetailTabs;
        private System.Windows.Forms.ToolStripMenuItem contextToolStripMenuItemSlideDetailTabs;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMagnifyCorrelation;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHelpManual;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLocateLeaksTwoChannel;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLocateLeaksThreeChannel;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMagnifySpectrum;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMagnifyTracker;
        private System.Windows.Forms.Panel panelToolbar;
        private ValmebexButton valmebexButtonSoundAdjust;
        private ValmebexButton valmebexButtonZoomOut;
        private ValmebexButton valmebexButtonGotToPeak;
        private ValmebexButton valmebexButtonReadback;
        private ValmebexButton valmebexButtonProgram;
        private ValmebexButton valmebexButtonStop;
        private ValmebexButton valmebexButtonReanalyse;
        private ValmebexButton valmebexButtonStart;
        private ValmebexButton valmebexButtonSave;
        private ValmebexButton valmebexButtonOpen;
        private MenuSeparator menuSeparator1;
        private MenuSeparator menuSeparator3;
        private MenuSeparator menuSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemBasestation;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRedTransmitter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemBlueTransmitter;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemBaseStationNoiseFloorTest;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelBatteryMeter;
        private System.Windows.Forms.Timer timerBattery;
        private System.Windows.Forms.Timer timerExitRealtime;
        private System.Windows.Forms.Timer timerOnStartupWaitComplete;
        private System.Windows.Forms.TabPage tabPageNotes;
        private System.Windows.Forms.ToolStripMenuItem m_mniOptions;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusText = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusSpacer = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelConnection = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusBaseStation = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusSpacer4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelBatteryMeter = new System.Windows.Forms.ToolStripStatusLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tabControlCorrelation = new System.Windows.Forms.TabControl();
            this.tabPageRedBlue = new System.Windows.Forms.TabPage();
            this.tabPageRedYellow = new System.Windows.Forms.TabPage();
            this.tabPageYellowBlue = new System.Windows.Forms.TabPage();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabControlDetails = new System.Windows.Forms.TabControl();
            this.contextToolStripMenuDetailTabs = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextToolStripMenuItemFixDetailTabs = new System.Windows.Forms.ToolStripMenuItem();
            this.contextToolStripMenuItemSlideDetailTabs = new System.Windows.Forms.ToolStripMenuItem();
            this.tabPagePipe = new System.Windows.Forms.TabPage();
            this.tabPageFilters = new System.Windows.Forms.TabPage();
            this.tabPageSound = new System.Windows.Forms.TabPage();
            this.tabPageNotes = new System.Windows.Forms.TabPage();
            this.panelToolbar = new System.Windows.Forms.Panel();
            this.contextMenuStripToolstripVisibility = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextToolStripMenuItemShowToolstrip = new System.Windows.Forms.ToolStripMenuItem();
            this.contextToolStripMenuItemHideToolstrip = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator3 = new MenuSeparator();
            this.menuSeparator2 = new MenuSeparator();
            this.menuSeparator1 = new MenuSeparator();
            this.valmebexButtonSoundAdjust = new ValmebexButton();
            this.valmebexButtonZoomOut = new ValmebexButton();
            this.valmebexButtonGotToPeak = new ValmebexButton();
            this.valmebexButtonReadback = new ValmebexButton();
            this.valmebexButtonProgram = new ValmebexButton();
            this.valmebexButtonStop = new ValmebexButton();
            this.valmebexButtonReanalyse = new ValmebexButton();
            this.valmebexButtonStart = new ValmebexButton();
            this.valmebexButtonSave = new ValmebexButton();
            this.valmebexButtonOpen = new ValmebexButton();
            this.toolStripDetailsRight = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonPipe = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFilter = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSound = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNew = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemViewReport = new System.Windows.Forms.ToolStripMenuItem();
            this.m_mniOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.runToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemStart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemStop = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemParentOfReanalyse = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemReanalyse = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemPlayback = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemFindPeak = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAdjustSound = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSelfTest = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemBasestation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRedTransmitter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemBlueTransmitter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemBaseStationNoiseFloorTest = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemReverse = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemShowToolbar = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemHideToolbar = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDetail = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemFixDetailsTab = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSlideDetailsTab = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemMagnifyCorrelation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemMagnifySpectrum = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemMagnifyTracker = new System.Windows.Forms.ToolStripMenuItem();
            this.delayedRecordingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemProgram = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemReadback = new System.Windows.Forms.ToolStripMenuItem();
            this.correlationModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemLocateLeaksTwoChannel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemLocateLeaksThreeChannel = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAboutValmebex = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemHelpManual = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemVelocityWizard = new System.Windows.Forms.ToolStripMenuItem();
            this.timerBattery = new System.Windows.Forms.Timer(this.components);
            this.timerExitRealtime = new System.Windows.Forms.Timer(this.components);
            this.timerOnStartupWaitComplete = new System.Windows.Forms.Timer(this.components);
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.RightToolStripPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabControlCorrelation.SuspendLayout();
            this.tabControlDetails.SuspendLayout();
            this.contextToolStripMenuDetailTabs.SuspendLayout();
            this.panelToolbar.SuspendLayout();
            this.contextMenuStripToolstripVisibility.SuspendLayout();
            this.toolStripDetailsRight.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            resources.ApplyResources(this.toolStripContainer1.BottomToolStripPanel, "toolStripContainer1.BottomToolStripPanel");
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
            this.toolStripContainer1.BottomToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripContainer1.ContentPanel
            // 
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            this.toolStripContainer1.ContentPanel.Controls.Add(this.tableLayoutPanel1);
            // 
            // toolStripContainer1.LeftToolStripPanel
            // 
            resources.ApplyResources(this.toolStripContainer1.LeftToolStripPanel, "toolStripContainer1.LeftToolStripPanel");
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Name = "toolStripContainer1";
            // 
            // toolStripContainer1.RightToolStripPanel
            // 
            this.toolStripContainer1.RightToolStripPanel.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.toolStripContainer1.RightToolStripPanel, "toolStripContainer1.RightToolStripPanel");
            this.toolStripContainer1.RightToolStripPanel.ContextMenuStrip = this.contextToolStripMenuDetailTabs;
            this.toolStripContainer1.RightToolStripPanel.Controls.Add(this.toolStripDetailsRight);
            this.toolStripContainer1.RightToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.toolStripContainer1.TopToolStripPanel, "toolStripContainer1.TopToolStripPanel");
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
            // 
            // statusStrip1
            // 
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusText,
            this.toolStripStatusProgressBar,
            this.toolStripStatusSpacer,
            this.toolStripStatusLabelConnection,
            this.toolStripStatusBaseStation,
            this.toolStripStatusSpacer4,
            this.toolStripStatusLabelBatteryMeter});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.ShowItemToolTips = true;
            // 
            // toolStripStatusText
            // 
            resources.ApplyResources(this.toolStripStatusText, "toolStripStatusText");
            this.toolStripStatusText.Name = "toolStripStatusText";
            // 
            // toolStripStatusProgressBar
            // 
            resources.ApplyResources(this.toolStripStatusProgressBar, "toolStripStatusProgressBar");
            this.toolStripStatusProgressBar.Name = "toolStripStatusProgressBar";
            // 
            // toolStripStatusSpacer
            // 
            resources.ApplyResources(this.toolStripStatusSpacer, "toolStripStatusSpacer");
            this.toolStripStatusSpacer.Name = "toolStripStatusSpacer";
            this.toolStripStatusSpacer.Spring = true;
            // 
            // toolStripStatusLabelConnection
            // 
            resources.ApplyResources(this.toolStripStatusLabelConnection, "toolStripStatusLabelConnection");
            this.toolStripStatusLabelConnection.Name = "toolStripStatusLabelConnection";
            // 
            // toolStripStatusBaseStation
            // 
            resources.ApplyResources(this.toolStripStatusBaseStation, "toolStripStatusBaseStation");
            this.toolStripStatusBaseStation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripStatusBaseStation.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.BaseStation_NotFound;
            this.toolStripStatusBaseStation.Name = "toolStripStatusBaseStation";
            // 
            // toolStripStatusSpacer4
            // 
            resources.ApplyResources(this.toolStripStatusSpacer4, "toolStripStatusSpacer4");
            this.toolStripStatusSpacer4.Name = "toolStripStatusSpacer4";
            // 
            // toolStripStatusLabelBatteryMeter
            // 
            resources.ApplyResources(this.toolStripStatusLabelBatteryMeter, "toolStripStatusLabelBatteryMeter");
            this.toolStripStatusLabelBatteryMeter.AutoToolTip = true;
            this.toolStripStatusLabelBatteryMeter.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.BatteryHigh;
            this.toolStripStatusLabelBatteryMeter.Name = "toolStripStatusLabelBatteryMeter";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.Controls.Add(this.tabControlCorrelation, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tabControlDetails, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panelToolbar, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tabControlCorrelation
            // 
            resources.ApplyResources(this.tabControlCorrelation, "tabControlCorrelation");
            this.tabControlCorrelation.Controls.Add(this.tabPageRedBlue);
            this.tabControlCorrelation.Controls.Add(this.tabPageRedYellow);
            this.tabControlCorrelation.Controls.Add(this.tabPageYellowBlue);
            this.tabControlCorrelation.ImageList = this.imageList1;
            this.tabControlCorrelation.Name = "tabControlCorrelation";
            this.tabControlCorrelation.SelectedIndex = 0;
            this.tabControlCorrelation.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControlCorrelation_Selecting);
            this.tabControlCorrelation.SelectedIndexChanged += new System.EventHandler(this.tabControlCorrelation_SelectedIndexChanged);
            // 
            // tabPageRedBlue
            // 
            resources.ApplyResources(this.tabPageRedBlue, "tabPageRedBlue");
            this.tabPageRedBlue.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageRedBlue.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageRedBlue.Name = "tabPageRedBlue";
            this.tabPageRedBlue.UseVisualStyleBackColor = true;
            // 
            // tabPageRedYellow
            // 
            resources.ApplyResources(this.tabPageRedYellow, "tabPageRedYellow");
            this.tabPageRedYellow.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageRedYellow.Name = "tabPageRedYellow";
            this.tabPageRedYellow.UseVisualStyleBackColor = true;
            // 
            // tabPageYellowBlue
            // 
            resources.ApplyResources(this.tabPageYellowBlue, "tabPageYellowBlue");
            this.tabPageYellowBlue.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageYellowBlue.Name = "tabPageYellowBlue";
            this.tabPageYellowBlue.UseVisualStyleBackColor = true;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "BlueRed");
            this.imageList1.Images.SetKeyName(1, "RedBlue");
            this.imageList1.Images.SetKeyName(2, "BlueYellow");
            this.imageList1.Images.SetKeyName(3, "YellowBlue");
            this.imageList1.Images.SetKeyName(4, "YellowRed");
            this.imageList1.Images.SetKeyName(5, "RedYellow");
            this.imageList1.Images.SetKeyName(6, "pipe");
            this.imageList1.Images.SetKeyName(7, "filters");
            this.imageList1.Images.SetKeyName(8, "sounds");
            this.imageList1.Images.SetKeyName(9, "Note.ico");
            // 
            // tabControlDetails
            // 
            resources.ApplyResources(this.tabControlDetails, "tabControlDetails");
            this.tabControlDetails.ContextMenuStrip = this.contextToolStripMenuDetailTabs;
            this.tabControlDetails.Controls.Add(this.tabPagePipe);
            this.tabControlDetails.Controls.Add(this.tabPageFilters);
            this.tabControlDetails.Controls.Add(this.tabPageSound);
            this.tabControlDetails.Controls.Add(this.tabPageNotes);
            this.tabControlDetails.ImageList = this.imageList1;
            this.tabControlDetails.Name = "tabControlDetails";
            this.tabControlDetails.SelectedIndex = 0;
            // 
            // contextToolStripMenuDetailTabs
            // 
            resources.ApplyResources(this.contextToolStripMenuDetailTabs, "contextToolStripMenuDetailTabs");
            this.contextToolStripMenuDetailTabs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextToolStripMenuItemFixDetailTabs,
            this.contextToolStripMenuItemSlideDetailTabs});
            this.contextToolStripMenuDetailTabs.Name = "contextMenuStrip1";
            this.contextToolStripMenuDetailTabs.ShowImageMargin = false;
            // 
            // contextToolStripMenuItemFixDetailTabs
            // 
            resources.ApplyResources(this.contextToolStripMenuItemFixDetailTabs, "contextToolStripMenuItemFixDetailTabs");
            this.contextToolStripMenuItemFixDetailTabs.Name = "contextToolStripMenuItemFixDetailTabs";
            this.contextToolStripMenuItemFixDetailTabs.Click += new System.EventHandler(this.contextToolStripMenuItemFixDetailTabs_Click);
            // 
            // contextToolStripMenuItemSlideDetailTabs
            // 
            resources.ApplyResources(this.contextToolStripMenuItemSlideDetailTabs, "contextToolStripMenuItemSlideDetailTabs");
            this.contextToolStripMenuItemSlideDetailTabs.Name = "contextToolStripMenuItemSlideDetailTabs";
            this.contextToolStripMenuItemSlideDetailTabs.Click += new System.EventHandler(this.contextToolStripMenuItemSlideDetailTabs_Click_1);
            // 
            // tabPagePipe
            // 
            resources.ApplyResources(this.tabPagePipe, "tabPagePipe");
            this.tabPagePipe.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPagePipe.Name = "tabPagePipe";
            this.tabPagePipe.UseVisualStyleBackColor = true;
            // 
            // tabPageFilters
            // 
            resources.ApplyResources(this.tabPageFilters, "tabPageFilters");
            this.tabPageFilters.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPageFilters.Name = "tabPageFilters";
            // 
            // tabPageSound
            // 
            resources.ApplyResources(this.tabPageSound, "tabPageSound");
            this.tabPageSound.BackColor = System.Drawing.SystemColors.Control;
            this.tabPageSound.Name = "tabPageSound";
            // 
            // tabPageNotes
            // 
            resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
            this.tabPageNotes.Name = "tabPageNotes";
            this.tabPageNotes.UseVisualStyleBackColor = true;
            // 
            // panelToolbar
            // 
            resources.ApplyResources(this.panelToolbar, "panelToolbar");
            this.panelToolbar.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.SetColumnSpan(this.panelToolbar, 2);
            this.panelToolbar.ContextMenuStrip = this.contextMenuStripToolstripVisibility;
            this.panelToolbar.Controls.Add(this.menuSeparator3);
            this.panelToolbar.Controls.Add(this.menuSeparator2);
            this.panelToolbar.Controls.Add(this.menuSeparator1);
            this.panelToolbar.Controls.Add(this.valmebexButtonSoundAdjust);
            this.panelToolbar.Controls.Add(this.valmebexButtonZoomOut);
            this.panelToolbar.Controls.Add(this.valmebexButtonGotToPeak);
            this.panelToolbar.Controls.Add(this.valmebexButtonReadback);
            this.panelToolbar.Controls.Add(this.valmebexButtonProgram);
            this.panelToolbar.Controls.Add(this.valmebexButtonStop);
            this.panelToolbar.Controls.Add(this.valmebexButtonReanalyse);
            this.panelToolbar.Controls.Add(this.valmebexButtonStart);
            this.panelToolbar.Controls.Add(this.valmebexButtonSave);
            this.panelToolbar.Controls.Add(this.valmebexButtonOpen);
            this.panelToolbar.Name = "panelToolbar";
            // 
            // contextMenuStripToolstripVisibility
            // 
            resources.ApplyResources(this.contextMenuStripToolstripVisibility, "contextMenuStripToolstripVisibility");
            this.contextMenuStripToolstripVisibility.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextToolStripMenuItemShowToolstrip,
            this.contextToolStripMenuItemHideToolstrip});
            this.contextMenuStripToolstripVisibility.Name = "contextMenuStrip1";
            this.contextMenuStripToolstripVisibility.ShowImageMargin = false;
            // 
            // contextToolStripMenuItemShowToolstrip
            // 
            resources.ApplyResources(this.contextToolStripMenuItemShowToolstrip, "contextToolStripMenuItemShowToolstrip");
            this.contextToolStripMenuItemShowToolstrip.Name = "contextToolStripMenuItemShowToolstrip";
            this.contextToolStripMenuItemShowToolstrip.Click += new System.EventHandler(this.contextToolStripMenuItemShowToolbar_Click);
            // 
            // contextToolStripMenuItemHideToolstrip
            // 
            resources.ApplyResources(this.contextToolStripMenuItemHideToolstrip, "contextToolStripMenuItemHideToolstrip");
            this.contextToolStripMenuItemHideToolstrip.Name = "contextToolStripMenuItemHideToolstrip";
            this.contextToolStripMenuItemHideToolstrip.Click += new System.EventHandler(this.contextToolStripMenuItemHideToolbar_Click);
            // 
            // menuSeparator3
            // 
            resources.ApplyResources(this.menuSeparator3, "menuSeparator3");
            this.menuSeparator3.Name = "menuSeparator3";
            // 
            // menuSeparator2
            // 
            resources.ApplyResources(this.menuSeparator2, "menuSeparator2");
            this.menuSeparator2.Name = "menuSeparator2";
            // 
            // menuSeparator1
            // 
            resources.ApplyResources(this.menuSeparator1, "menuSeparator1");
            this.menuSeparator1.Name = "menuSeparator1";
            // 
            // valmebexButtonSoundAdjust
            // 
            resources.ApplyResources(this.valmebexButtonSoundAdjust, "valmebexButtonSoundAdjust");
            this.valmebexButtonSoundAdjust.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonSoundAdjust.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonSoundAdjust.FlatAppearance.BorderSize = 0;
            this.valmebexButtonSoundAdjust.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.sound_32x321;
            this.valmebexButtonSoundAdjust.Name = "valmebexButtonSoundAdjust";
            this.valmebexButtonSoundAdjust.UseVisualStyleBackColor = false;
            this.valmebexButtonSoundAdjust.Click += new System.EventHandler(this.valmebexButtonAdjustSound_Click);
            // 
            // valmebexButtonZoomOut
            // 
            resources.ApplyResources(this.valmebexButtonZoomOut, "valmebexButtonZoomOut");
            this.valmebexButtonZoomOut.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonZoomOut.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonZoomOut.FlatAppearance.BorderSize = 0;
            this.valmebexButtonZoomOut.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Cancel_Zoom_32x32;
            this.valmebexButtonZoomOut.Name = "valmebexButtonZoomOut";
            this.valmebexButtonZoomOut.UseVisualStyleBackColor = false;
            this.valmebexButtonZoomOut.Click += new System.EventHandler(this.valmebexButtonZoomOut_Click);
            // 
            // valmebexButtonGotToPeak
            // 
            resources.ApplyResources(this.valmebexButtonGotToPeak, "valmebexButtonGotToPeak");
            this.valmebexButtonGotToPeak.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonGotToPeak.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonGotToPeak.FlatAppearance.BorderSize = 0;
            this.valmebexButtonGotToPeak.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.find_Peak_32x32;
            this.valmebexButtonGotToPeak.Name = "valmebexButtonGotToPeak";
            this.valmebexButtonGotToPeak.UseVisualStyleBackColor = false;
            this.valmebexButtonGotToPeak.Click += new System.EventHandler(this.valmebexButtonGotToPeak_Click);
            // 
            // valmebexButtonReadback
            // 
            resources.ApplyResources(this.valmebexButtonReadback, "valmebexButtonReadback");
            this.valmebexButtonReadback.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonReadback.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonReadback.FlatAppearance.BorderSize = 0;
            this.valmebexButtonReadback.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Readback_32x32;
            this.valmebexButtonReadback.Name = "valmebexButtonReadback";
            this.valmebexButtonReadback.UseVisualStyleBackColor = false;
            this.valmebexButtonReadback.Click += new System.EventHandler(this.valmebexButtonReadback_Click);
            // 
            // valmebexButtonProgram
            // 
            resources.ApplyResources(this.valmebexButtonProgram, "valmebexButtonProgram");
            this.valmebexButtonProgram.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonProgram.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonProgram.FlatAppearance.BorderSize = 0;
            this.valmebexButtonProgram.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Program_32x321;
            this.valmebexButtonProgram.Name = "valmebexButtonProgram";
            this.valmebexButtonProgram.UseVisualStyleBackColor = false;
            this.valmebexButtonProgram.Click += new System.EventHandler(this.valmebexButtonProgram_Click);
            // 
            // valmebexButtonStop
            // 
            resources.ApplyResources(this.valmebexButtonStop, "valmebexButtonStop");
            this.valmebexButtonStop.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonStop.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonStop.FlatAppearance.BorderSize = 0;
            this.valmebexButtonStop.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Stop_32x32;
            this.valmebexButtonStop.Name = "valmebexButtonStop";
            this.valmebexButtonStop.UseVisualStyleBackColor = false;
            this.valmebexButtonStop.Click += new System.EventHandler(this.valmebexButtonStop_Click);
            // 
            // valmebexButtonReanalyse
            // 
            resources.ApplyResources(this.valmebexButtonReanalyse, "valmebexButtonReanalyse");
            this.valmebexButtonReanalyse.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonReanalyse.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonReanalyse.FlatAppearance.BorderSize = 0;
            this.valmebexButtonReanalyse.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Reanalyse_32x32;
            this.valmebexButtonReanalyse.Name = "valmebexButtonReanalyse";
            this.valmebexButtonReanalyse.UseVisualStyleBackColor = false;
            this.valmebexButtonReanalyse.Click += new System.EventHandler(this.valmebexButtonReanalyse_Click);
            // 
            // valmebexButtonStart
            // 
            resources.ApplyResources(this.valmebexButtonStart, "valmebexButtonStart");
            this.valmebexButtonStart.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonStart.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonStart.FlatAppearance.BorderSize = 0;
            this.valmebexButtonStart.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Start_32x32;
            this.valmebexButtonStart.Name = "valmebexButtonStart";
            this.valmebexButtonStart.UseVisualStyleBackColor = false;
            this.valmebexButtonStart.Click += new System.EventHandler(this.valmebexButtonStart_Click);
            // 
            // valmebexButtonSave
            // 
            resources.ApplyResources(this.valmebexButtonSave, "valmebexButtonSave");
            this.valmebexButtonSave.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonSave.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonSave.FlatAppearance.BorderSize = 0;
            this.valmebexButtonSave.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Save_32x32;
            this.valmebexButtonSave.Name = "valmebexButtonSave";
            this.valmebexButtonSave.UseVisualStyleBackColor = false;
            this.valmebexButtonSave.Click += new System.EventHandler(this.valmebexButtonSave_Click);
            // 
            // valmebexButtonOpen
            // 
            resources.ApplyResources(this.valmebexButtonOpen, "valmebexButtonOpen");
            this.valmebexButtonOpen.BackColor = System.Drawing.Color.Transparent;
            this.valmebexButtonOpen.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.valmebexButtonOpen.FlatAppearance.BorderSize = 0;
            this.valmebexButtonOpen.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Open_Folder_32x32;
            this.valmebexButtonOpen.Name = "valmebexButtonOpen";
            this.valmebexButtonOpen.UseVisualStyleBackColor = false;
            this.valmebexButtonOpen.Click += new System.EventHandler(this.valmebexButtonOpen_Click);
            // 
            // toolStripDetailsRight
            // 
            resources.ApplyResources(this.toolStripDetailsRight, "toolStripDetailsRight");
            this.toolStripDetailsRight.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripDetailsRight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonPipe,
            this.toolStripButtonFilter,
            this.toolStripButtonSound});
            this.toolStripDetailsRight.Name = "toolStripDetailsRight";
            this.toolStripDetailsRight.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButtonPipe
            // 
            resources.ApplyResources(this.toolStripButtonPipe, "toolStripButtonPipe");
            this.toolStripButtonPipe.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.pipe;
            this.toolStripButtonPipe.Name = "toolStripButtonPipe";
            this.toolStripButtonPipe.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical90;
            this.toolStripButtonPipe.MouseHover += new System.EventHandler(this.toolStripButtonPipe_MouseHover);
            // 
            // toolStripButtonFilter
            // 
            resources.ApplyResources(this.toolStripButtonFilter, "toolStripButtonFilter");
            this.toolStripButtonFilter.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.filters_16x16;
            this.toolStripButtonFilter.Name = "toolStripButtonFilter";
            this.toolStripButtonFilter.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical90;
            this.toolStripButtonFilter.MouseHover += new System.EventHandler(this.toolStripButtonFilter_MouseHover);
            // 
            // toolStripButtonSound
            // 
            resources.ApplyResources(this.toolStripButtonSound, "toolStripButtonSound");
            this.toolStripButtonSound.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.sounds;
            this.toolStripButtonSound.Name = "toolStripButtonSound";
            this.toolStripButtonSound.TextDirection = System.Windows.Forms.ToolStripTextDirection.Vertical90;
            this.toolStripButtonSound.MouseHover += new System.EventHandler(this.toolStripButtonSound_MouseHover);
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip1.ContextMenuStrip = this.contextMenuStripToolstripVisibility;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.runToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.delayedRecordingToolStripMenuItem,
            this.correlationModeToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            // 
            // fileToolStripMenuItem
            // 
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemNew,
            this.toolStripMenuItemOpen,
            this.toolStripSeparator4,
            this.toolStripMenuItemSave,
            this.toolStripMenuItemSaveAs,
            this.toolStripSeparator2,
            this.toolStripMenuItemViewReport,
            this.m_mniOptions,
            this.toolStripSeparator1,
            this.toolStripMenuItemExit});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            // 
            // toolStripMenuItemNew
            // 
            resources.ApplyResources(this.toolStripMenuItemNew, "toolStripMenuItemNew");
            this.toolStripMenuItemNew.Name = "toolStripMenuItemNew";
            this.toolStripMenuItemNew.Click += new System.EventHandler(this.toolStripMenuItemNew_Click);
            // 
            // toolStripMenuItemOpen
            // 
            resources.ApplyResources(this.toolStripMenuItemOpen, "toolStripMenuItemOpen");
            this.toolStripMenuItemOpen.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Open_Folder_16x16;
            this.toolStripMenuItemOpen.Name = "toolStripMenuItemOpen";
            this.toolStripMenuItemOpen.Click += new System.EventHandler(this.toolStripMenuItemOpen_Click);
            // 
            // toolStripSeparator4
            // 
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // toolStripMenuItemSave
            // 
            resources.ApplyResources(this.toolStripMenuItemSave, "toolStripMenuItemSave");
            this.toolStripMenuItemSave.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Save_16;
            this.toolStripMenuItemSave.Name = "toolStripMenuItemSave";
            this.toolStripMenuItemSave.Click += new System.EventHandler(this.toolStripMenuItemSave_Click);
            // 
            // toolStripMenuItemSaveAs
            // 
            resources.ApplyResources(this.toolStripMenuItemSaveAs, "toolStripMenuItemSaveAs");
            this.toolStripMenuItemSaveAs.Name = "toolStripMenuItemSaveAs";
            this.toolStripMenuItemSaveAs.Click += new System.EventHandler(this.toolStripMenuItemSaveAs_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // toolStripMenuItemViewReport
            // 
            resources.ApplyResources(this.toolStripMenuItemViewReport, "toolStripMenuItemViewReport");
            this.toolStripMenuItemViewReport.Name = "toolStripMenuItemViewReport";
            this.toolStripMenuItemViewReport.Click += new System.EventHandler(this.toolStripMenuItemViewReport_Click);
            // 
            // m_mniOptions
            // 
            resources.ApplyResources(this.m_mniOptions, "m_mniOptions");
            this.m_mniOptions.Name = "m_mniOptions";
            this.m_mniOptions.Click += new System.EventHandler(this.m_mniOptions_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // toolStripMenuItemExit
            // 
            resources.ApplyResources(this.toolStripMenuItemExit, "toolStripMenuItemExit");
            this.toolStripMenuItemExit.Name = "toolStripMenuItemExit";
            this.toolStripMenuItemExit.Click += new System.EventHandler(this.toolStripMenuItemExit_Click);
            // 
            // runToolStripMenuItem
            // 
            resources.ApplyResources(this.runToolStripMenuItem, "runToolStripMenuItem");
            this.runToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemStart,
            this.toolStripMenuItemStop,
            this.toolStripMenuItemParentOfReanalyse,
            this.toolStripMenuItemFindPeak,
            this.toolStripMenuItemZoomOut,
            this.toolStripMenuItemAdjustSound,
            this.toolStripMenuItemSelfTest,
            this.toolStripMenuItemBaseStationNoiseFloorTest});
            this.runToolStripMenuItem.Name = "runToolStripMenuItem";
            // 
            // toolStripMenuItemStart
            // 
            resources.ApplyResources(this.toolStripMenuItemStart, "toolStripMenuItemStart");
            this.toolStripMenuItemStart.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Start_16;
            this.toolStripMenuItemStart.Name = "toolStripMenuItemStart";
            this.toolStripMenuItemStart.Click += new System.EventHandler(this.toolStripMenuItemStart_Click);
            // 
            // toolStripMenuItemStop
            // 
            resources.ApplyResources(this.toolStripMenuItemStop, "toolStripMenuItemStop");
            this.toolStripMenuItemStop.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Stop_32x321;
            this.toolStripMenuItemStop.Name = "toolStripMenuItemStop";
            this.toolStripMenuItemStop.Click += new System.EventHandler(this.toolStripMenuItemStop_Click);
            // 
            // toolStripMenuItemParentOfReanalyse
            // 
            resources.ApplyResources(this.toolStripMenuItemParentOfReanalyse, "toolStripMenuItemParentOfReanalyse");
            this.toolStripMenuItemParentOfReanalyse.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemReanalyse,
            this.toolStripMenuItemPlayback});
            this.toolStripMenuItemParentOfReanalyse.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Re_Analyse_16;
            this.toolStripMenuItemParentOfReanalyse.Name = "toolStripMenuItemParentOfReanalyse";
            // 
            // toolStripMenuItemReanalyse
            // 
            resources.ApplyResources(this.toolStripMenuItemReanalyse, "toolStripMenuItemReanalyse");
            this.toolStripMenuItemReanalyse.Name = "toolStripMenuItemReanalyse";
            this.toolStripMenuItemReanalyse.Click += new System.EventHandler(this.toolStripMenuItemParentOfReanalyse_Click);
            // 
            // toolStripMenuItemPlayback
            // 
            resources.ApplyResources(this.toolStripMenuItemPlayback, "toolStripMenuItemPlayback");
            this.toolStripMenuItemPlayback.Name = "toolStripMenuItemPlayback";
            this.toolStripMenuItemPlayback.Click += new System.EventHandler(this.toolStripMenuItemPlayback_Click);
            // 
            // toolStripMenuItemFindPeak
            // 
            resources.ApplyResources(this.toolStripMenuItemFindPeak, "toolStripMenuItemFindPeak");
            this.toolStripMenuItemFindPeak.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.find_Peak_32x321;
            this.toolStripMenuItemFindPeak.Name = "toolStripMenuItemFindPeak";
            this.toolStripMenuItemFindPeak.Click += new System.EventHandler(this.toolStripMenuItemFindPeak_Click);
            // 
            // toolStripMenuItemZoomOut
            // 
            resources.ApplyResources(this.toolStripMenuItemZoomOut, "toolStripMenuItemZoomOut");
            this.toolStripMenuItemZoomOut.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Zoom_32x321;
            this.toolStripMenuItemZoomOut.Name = "toolStripMenuItemZoomOut";
            this.toolStripMenuItemZoomOut.Click += new System.EventHandler(this.toolStripMenuItemZoomOut_Click);
            // 
            // toolStripMenuItemAdjustSound
            // 
            resources.ApplyResources(this.toolStripMenuItemAdjustSound, "toolStripMenuItemAdjustSound");
            this.toolStripMenuItemAdjustSound.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.sound_32x321;
            this.toolStripMenuItemAdjustSound.Name = "toolStripMenuItemAdjustSound";
            this.toolStripMenuItemAdjustSound.Click += new System.EventHandler(this.toolStripMenuItemAdjustSound_Click);
            // 
            // toolStripMenuItemSelfTest
            // 
            resources.ApplyResources(this.toolStripMenuItemSelfTest, "toolStripMenuItemSelfTest");
            this.toolStripMenuItemSelfTest.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemBasestation,
            this.toolStripMenuItemRedTransmitter,
            this.toolStripMenuItemBlueTransmitter});
            this.toolStripMenuItemSelfTest.Name = "toolStripMenuItemSelfTest";
            // 
            // toolStripMenuItemBasestation
            // 
            resources.ApplyResources(this.toolStripMenuItemBasestation, "toolStripMenuItemBasestation");
            this.toolStripMenuItemBasestation.Name = "toolStripMenuItemBasestation";
            this.toolStripMenuItemBasestation.Click += new System.EventHandler(this.toolStripMenuItemBasestation_Click);
            // 
            // toolStripMenuItemRedTransmitter
            // 
            resources.ApplyResources(this.toolStripMenuItemRedTransmitter, "toolStripMenuItemRedTransmitter");
            this.toolStripMenuItemRedTransmitter.Name = "toolStripMenuItemRedTransmitter";
            this.toolStripMenuItemRedTransmitter.Click += new System.EventHandler(this.toolStripMenuItemRedTransmitter_Click);
            // 
            // toolStripMenuItemBlueTransmitter
            // 
            resources.ApplyResources(this.toolStripMenuItemBlueTransmitter, "toolStripMenuItemBlueTransmitter");
            this.toolStripMenuItemBlueTransmitter.Name = "toolStripMenuItemBlueTransmitter";
            this.toolStripMenuItemBlueTransmitter.Click += new System.EventHandler(this.toolStripMenuItemBlueTransmitter_Click);
            // 
            // toolStripMenuItemBaseStationNoiseFloorTest
            // 
            resources.ApplyResources(this.toolStripMenuItemBaseStationNoiseFloorTest, "toolStripMenuItemBaseStationNoiseFloorTest");
            this.toolStripMenuItemBaseStationNoiseFloorTest.Name = "toolStripMenuItemBaseStationNoiseFloorTest";
            this.toolStripMenuItemBaseStationNoiseFloorTest.Click += new System.EventHandler(this.toolStripMenuItemBaseStationNoiseFloorTest_Click);
            // 
            // viewToolStripMenuItem
            // 
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemReverse,
            this.toolbarToolStripMenuItem,
            this.toolStripMenuItemDetail,
            this.toolStripMenuItemMagnifyCorrelation,
            this.toolStripMenuItemMagnifySpectrum,
            this.toolStripMenuItemMagnifyTracker});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            // 
            // toolStripMenuItemReverse
            // 
            resources.ApplyResources(this.toolStripMenuItemReverse, "toolStripMenuItemReverse");
            this.toolStripMenuItemReverse.Name = "toolStripMenuItemReverse";
            this.toolStripMenuItemReverse.Click += new System.EventHandler(this.toolStripMenuItemReverse_Click);
            // 
            // toolbarToolStripMenuItem
            // 
            resources.ApplyResources(this.toolbarToolStripMenuItem, "toolbarToolStripMenuItem");
            this.toolbarToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemShowToolbar,
            this.toolStripMenuItemHideToolbar});
            this.toolbarToolStripMenuItem.Name = "toolbarToolStripMenuItem";
            // 
            // toolStripMenuItemShowToolbar
            // 
            resources.ApplyResources(this.toolStripMenuItemShowToolbar, "toolStripMenuItemShowToolbar");
            this.toolStripMenuItemShowToolbar.Name = "toolStripMenuItemShowToolbar";
            this.toolStripMenuItemShowToolbar.Click += new System.EventHandler(this.toolStripMenuItemShowToolbar_Click);
            // 
            // toolStripMenuItemHideToolbar
            // 
            resources.ApplyResources(this.toolStripMenuItemHideToolbar, "toolStripMenuItemHideToolbar");
            this.toolStripMenuItemHideToolbar.Name = "toolStripMenuItemHideToolbar";
            this.toolStripMenuItemHideToolbar.Click += new System.EventHandler(this.toolStripMenuItemHideToolbar_Click);
            // 
            // toolStripMenuItemDetail
            // 
            resources.ApplyResources(this.toolStripMenuItemDetail, "toolStripMenuItemDetail");
            this.toolStripMenuItemDetail.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFixDetailsTab,
            this.toolStripMenuItemSlideDetailsTab});
            this.toolStripMenuItemDetail.Name = "toolStripMenuItemDetail";
            // 
            // toolStripMenuItemFixDetailsTab
            // 
            resources.ApplyResources(this.toolStripMenuItemFixDetailsTab, "toolStripMenuItemFixDetailsTab");
            this.toolStripMenuItemFixDetailsTab.Name = "toolStripMenuItemFixDetailsTab";
            this.toolStripMenuItemFixDetailsTab.Click += new System.EventHandler(this.toolStripMenuItemFixDetailsTab_Click);
            // 
            // toolStripMenuItemSlideDetailsTab
            // 
            resources.ApplyResources(this.toolStripMenuItemSlideDetailsTab, "toolStripMenuItemSlideDetailsTab");
            this.toolStripMenuItemSlideDetailsTab.Name = "toolStripMenuItemSlideDetailsTab";
            this.toolStripMenuItemSlideDetailsTab.Click += new System.EventHandler(this.toolStripMenuItemSlideDetailsTab_Click);
            // 
            // toolStripMenuItemMagnifyCorrelation
            // 
            resources.ApplyResources(this.toolStripMenuItemMagnifyCorrelation, "toolStripMenuItemMagnifyCorrelation");
            this.toolStripMenuItemMagnifyCorrelation.Name = "toolStripMenuItemMagnifyCorrelation";
            this.toolStripMenuItemMagnifyCorrelation.Click += new System.EventHandler(this.toolStripMenuItemMagnifyCorrelation_Click);
            // 
            // toolStripMenuItemMagnifySpectrum
            // 
            resources.ApplyResources(this.toolStripMenuItemMagnifySpectrum, "toolStripMenuItemMagnifySpectrum");
            this.toolStripMenuItemMagnifySpectrum.Name = "toolStripMenuItemMagnifySpectrum";
            this.toolStripMenuItemMagnifySpectrum.Click += new System.EventHandler(this.toolStripMenuItemMagnifySpectrum_Click);
            // 
            // toolStripMenuItemMagnifyTracker
            // 
            resources.ApplyResources(this.toolStripMenuItemMagnifyTracker, "toolStripMenuItemMagnifyTracker");
            this.toolStripMenuItemMagnifyTracker.Name = "toolStripMenuItemMagnifyTracker";
            this.toolStripMenuItemMagnifyTracker.Click += new System.EventHandler(this.toolStripMenuItemMagnifyTracker_Click);
            // 
            // delayedRecordingToolStripMenuItem
            // 
            resources.ApplyResources(this.delayedRecordingToolStripMenuItem, "delayedRecordingToolStripMenuItem");
            this.delayedRecordingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemProgram,
            this.toolStripMenuItemReadback});
            this.delayedRecordingToolStripMenuItem.Name = "delayedRecordingToolStripMenuItem";
            // 
            // toolStripMenuItemProgram
            // 
            resources.ApplyResources(this.toolStripMenuItemProgram, "toolStripMenuItemProgram");
            this.toolStripMenuItemProgram.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Program_32x321;
            this.toolStripMenuItemProgram.Name = "toolStripMenuItemProgram";
            this.toolStripMenuItemProgram.Click += new System.EventHandler(this.toolStripMenuItemProgram_Click);
            // 
            // toolStripMenuItemReadback
            // 
            resources.ApplyResources(this.toolStripMenuItemReadback, "toolStripMenuItemReadback");
            this.toolStripMenuItemReadback.Image = global::Valmebex.EurekaDigital.Host.Properties.Resources.Readback_32x321;
            this.toolStripMenuItemReadback.Name = "toolStripMenuItemReadback";
            this.toolStripMenuItemReadback.Click += new System.EventHandler(this.toolStripMenuItemReadback_Click);
            // 
            // correlationModeToolStripMenuItem
            // 
            resources.ApplyResources(this.correlationModeToolStripMenuItem, "correlationModeToolStripMenuItem");
            this.correlationModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemLocateLeaksTwoChannel,
            this.toolStripMenuItemLocateLeaksThreeChannel});
            this.correlationModeToolStripMenuItem.Name = "correlationModeToolStripMenuItem";
            // 
            // toolStripMenuItemLocateLeaksTwoChannel
            // 
            resources.ApplyResources(this.toolStripMenuItemLocateLeaksTwoChannel, "toolStripMenuItemLocateLeaksTwoChannel");
            this.toolStripMenuItemLocateLeaksTwoChannel.Name = "toolStripMenuItemLocateLeaksTwoChannel";
            this.toolStripMenuItemLocateLeaksTwoChannel.Click += new System.EventHandler(this.toolStripMenuItemLocateLeaksTwoChannel_Click);
            // 
            // toolStripMenuItemLocateLeaksThreeChannel
            // 
            resources.ApplyResources(this.toolStripMenuItemLocateLeaksThreeChannel, "toolStripMenuItemLocateLeaksThreeChannel");
            this.toolStripMenuItemLocateLeaksThreeChannel.Name = "toolStripMenuItemLocateLeaksThreeChannel";
            this.toolStripMenuItemLocateLeaksThreeChannel.Click += new System.EventHandler(this.toolStripMenuItemLocateLeaksThreeChannel_Click);
            // 
            // helpToolStripMenuItem
            // 
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAboutValmebex,
            this.toolStripMenuItemHelpManual});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            // 
            // toolStripMenuItemAboutValmebex
            // 
            resources.ApplyResources(this.toolStripMenuItemAboutValmebex, "toolStripMenuItemAboutValmebex");
            this.toolStripMenuItemAboutValmebex.Name = "toolStripMenuItemAboutValmebex";
            this.toolStripMenuItemAboutValmebex.Click += new System.EventHandler(this.toolStripMenuItemAbout_Click);
            // 
            // toolStripMenuItemHelpManual
            // 
            resources.ApplyResources(this.toolStripMenuItemHelpManual, "toolStripMenuItemHelpManual");
            this.toolStripMenuItemHelpManual.Name = "toolStripMenuItemHelpManual";
            this.toolStripMenuItemHelpManual.Click += new System.EventHandler(this.toolStripMenuItemHelpManual_Click);
            // 
            // toolStripMenuItemVelocityWizard
            // 
            resources.ApplyResources(this.toolStripMenuItemVelocityWizard, "toolStripMenuItemVelocityWizard");
            this.toolStripMenuItemVelocityWizard.Name = "toolStripMenuItemVelocityWizard";
            // 
            // timerBattery
            // 
            this.timerBattery.Interval = 10000;
            this.timerBattery.Tick += new System.EventHandler(this.timerBattery_Tick);
            // 
            // timerExitRealtime
            // 
            this.timerExitRealtime.Interval = 5000;
            this.timerExitRealtime.Tick += new System.EventHandler(this.timerExitRealtime_Tick);
            // 
            // timerOnStartupWaitComplete
            // 
            this.timerOnStartupWaitComplete.Tick += new System.EventHandler(this.timerOnStartupWaitComplete_Tick);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.RightToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.RightToolStripPanel.PerformLayout();
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tabControlCorrelation.ResumeLayout(false);
            this.tabControlDetails.ResumeLayout(false);
            this.contextToolStripMenuDetailTabs.ResumeLayout(false);
            this.panelToolbar.ResumeLayout(false);
            this.contextMenuStripToolstripVisibility.ResumeLayout(false);
            this.toolStripDetailsRight.ResumeLayout(false);
            this.toolStripDetailsRight.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
