namespace DNPStack
{
    partial class MainForm
    {
        // view A controls
        private System.Windows.Forms.TextBox LastSearchString;
        private System.Windows.Forms.DataGridView PointNameDataGrid;
        private System.Windows.Forms.GroupBox PointTypeGroupBox;
        private System.Windows.Forms.RadioButton PointTypeAnalog;
        private System.Windows.Forms.RadioButton PointTypeBinary;
        private System.Windows.Forms.RadioButton PointTypeCounter;
        private System.Windows.Forms.RadioButton PointTypeDouble;
        private System.Windows.Forms.ToolTip tp;

        public MainForm()
        {
            InitializeComponent();
            // ---- start-up ----
            InitForms();
            InitTrend();
            InitPointView();
            InitChangeEvents();
            initOutstationSimulation();
            initConfiguration();
            InitSecurity();
            // ---- end start-up ----
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            // ---- view A: main window, menus, status strip, Messages, Change Events, Point Data, Trend, components ----
            this.BRAVIRAMenuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printMessagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printEventsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.saveMessagesFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.specifyNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EnableSavedMessagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveCurrentContents = new System.Windows.Forms.ToolStripMenuItem();
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OtherFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.fileListNamesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem[(int)misc_parameters.RememberedFiles];
            this.fileListNamesToolStripMenuItem[0] = new System.Windows.Forms.ToolStripMenuItem();
            this.fileListNamesToolStripMenuItem[1] = new System.Windows.Forms.ToolStripMenuItem();
            this.fileListNamesToolStripMenuItem[2] = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MasterEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertMessageAboveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertMessageBelowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newRequestTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChangeVariationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChangeQualifierToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unlinkMessageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OutstationEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OutstationAddPointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OutstationCopyPointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OutstationPastePointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OutstationDeletePointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChangeEventsEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChangeEventsDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChangeEventsSaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ChangeEventsSaveToCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.IncludeMillisecondsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RemoveMillisecondsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MessagesEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MessagesSearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MessagesSearchAgainToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MessagesSearchUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MessagesClearCountsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MessagesDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MessagesSaveCurrentContentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PointViewEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AddToTrendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ConfigurePointViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SavePointViewCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dNPParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.masterConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outstationConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.communicationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeEventLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pointDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TrendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.communicationToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.masterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outstationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.stop2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cascadeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.undockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UndockMasterConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UndockOutstationConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UndockCommunicationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UndockChangeEventsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UndockPointDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UndockTrendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DockMasterConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DockOutstationConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DockCommunicationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DockChangeEventsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DockPointDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DockTrendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PageTab = new System.Windows.Forms.StatusStrip();
            this.ConfigStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.DNPStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.MasterStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.OutstationStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.MessagesStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ChangeEventsStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.PointDataStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.TrendStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.TimeOfDay = new System.Windows.Forms.Label();
            this.LocalOrUTCLabel = new System.Windows.Forms.Label();
            this.M = new System.Windows.Forms.RichTextBox();
            this.ScrollGroupBox = new System.Windows.Forms.GroupBox();
            this.ScrollM = new System.Windows.Forms.RadioButton();
            this.DoNotScroll = new System.Windows.Forms.RadioButton();
            this.ShowDL = new System.Windows.Forms.CheckBox();
            this.ShowApp = new System.Windows.Forms.CheckBox();
            this.ShowOctet = new System.Windows.Forms.CheckBox();
            this.BlackWhite = new System.Windows.Forms.CheckBox();
            this.SaveMessages = new System.Windows.Forms.CheckBox();
            this.MasterDLLabel = new System.Windows.Forms.Label();
            this.MasterDLText = new System.Windows.Forms.TextBox();
            this.MasterAppLabel = new System.Windows.Forms.Label();
            this.MasterAppText = new System.Windows.Forms.TextBox();
            this.MasterErrorLabel = new System.Windows.Forms.Label();
            this.MasterErrorText = new System.Windows.Forms.TextBox();
            this.OutstationDLLabel = new System.Windows.Forms.Label();
            this.OutstationDLText = new System.Windows.Forms.TextBox();
            this.OutstationAppLabel = new System.Windows.Forms.Label();
            this.OutstationAppText = new System.Windows.Forms.TextBox();
            this.OutstationErrorLabel = new System.Windows.Forms.Label();
            this.OutstationErrorText = new System.Windows.Forms.TextBox();
            this.LastSearchString = new System.Windows.Forms.TextBox();
            this.ChangeEvents = new System.Windows.Forms.RichTextBox();
            this.PointView = new System.Windows.Forms.DataGridView();
            this.Adrs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PointType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PointIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PointName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PointValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EventTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PointFlags = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PointNameDataGrid = new System.Windows.Forms.DataGridView();
            this.PointTypeGroupBox = new System.Windows.Forms.GroupBox();
            this.PointTypeAnalog = new System.Windows.Forms.RadioButton();
            this.PointTypeBinary = new System.Windows.Forms.RadioButton();
            this.PointTypeCounter = new System.Windows.Forms.RadioButton();
            this.PointTypeDouble = new System.Windows.Forms.RadioButton();
            this.TrendPanel = new System.Windows.Forms.Panel();
            this.tp = new System.Windows.Forms.ToolTip(this.components);
            this.OneSecondTimer = new System.Windows.Forms.Timer(this.components);
            this.DNPScanner = new System.ComponentModel.BackgroundWorker();
            this.serialPort1 = new System.IO.Ports.SerialPort(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.BRAVIRAMenuStrip.SuspendLayout();
            this.PageTab.SuspendLayout();
            this.ScrollGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PointView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PointNameDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // BRAVIRAMenuStrip
            // 
            this.BRAVIRAMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.MasterEditToolStripMenuItem,
            this.OutstationEditToolStripMenuItem,
            this.ChangeEventsEditToolStripMenuItem,
            this.MessagesEditToolStripMenuItem,
            this.PointViewEditToolStripMenuItem,
            this.viewsToolStripMenuItem,
            this.communicationToolStripMenuItem1,
            this.windowToolStripMenuItem,
            this.stop2ToolStripMenuItem});
            this.BRAVIRAMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.BRAVIRAMenuStrip.Name = "BRAVIRAMenuStrip";
            this.BRAVIRAMenuStrip.Size = new System.Drawing.Size(1280, 24);
            this.BRAVIRAMenuStrip.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator2,
            this.printToolStripMenuItem,
            this.toolStripSeparator3,
            this.saveMessagesFileToolStripMenuItem,
            this.loadToolStripMenuItem,
            this.importToolStripMenuItem,
            this.toolStripSeparator4,
            this.fileListNamesToolStripMenuItem[0],
            this.fileListNamesToolStripMenuItem[1],
            this.fileListNamesToolStripMenuItem[2],
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Text = "New";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "Open...";
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Text = "Save";
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Text = "Save As...";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printMessagesToolStripMenuItem,
            this.printEventsToolStripMenuItem,
            this.printPointsToolStripMenuItem});
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Text = "Print";
            // 
            // printMessagesToolStripMenuItem
            // 
            this.printMessagesToolStripMenuItem.Name = "printMessagesToolStripMenuItem";
            this.printMessagesToolStripMenuItem.Text = "Communication Messages";
            // 
            // printEventsToolStripMenuItem
            // 
            this.printEventsToolStripMenuItem.Name = "printEventsToolStripMenuItem";
            this.printEventsToolStripMenuItem.Text = "Change Events";
            // 
            // printPointsToolStripMenuItem
            // 
            this.printPointsToolStripMenuItem.Name = "printPointsToolStripMenuItem";
            this.printPointsToolStripMenuItem.Text = "Point Data";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // saveMessagesFileToolStripMenuItem
            // 
            this.saveMessagesFileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.specifyNameToolStripMenuItem,
            this.EnableSavedMessagesToolStripMenuItem,
            this.SaveCurrentContents});
            this.saveMessagesFileToolStripMenuItem.Name = "saveMessagesFileToolStripMenuItem";
            this.saveMessagesFileToolStripMenuItem.Text = "Save Messages File";
            // 
            // specifyNameToolStripMenuItem
            // 
            this.specifyNameToolStripMenuItem.Name = "specifyNameToolStripMenuItem";
            this.specifyNameToolStripMenuItem.Text = "Specify Name...";
            // 
            // EnableSavedMessagesToolStripMenuItem
            // 
            this.EnableSavedMessagesToolStripMenuItem.Name = "EnableSavedMessagesToolStripMenuItem";
            this.EnableSavedMessagesToolStripMenuItem.Text = "Enable Saving Messages";
            // 
            // SaveCurrentContents
            // 
            this.SaveCurrentContents.Name = "SaveCurrentContents";
            this.SaveCurrentContents.Text = "Save Current Contents";
            // 
            // loadToolStripMenuItem
            // 
            this.loadToolStripMenuItem.Name = "loadToolStripMenuItem";
            this.loadToolStripMenuItem.Text = "Load Messages File...";
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OtherFileToolStripMenuItem});
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Text = "Import";
            // 
            // OtherFileToolStripMenuItem
            // 
            this.OtherFileToolStripMenuItem.Name = "OtherFileToolStripMenuItem";
            this.OtherFileToolStripMenuItem.Text = "Other File...";
            this.OtherFileToolStripMenuItem.Click += new System.EventHandler(this.RunConverter);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // fileListNamesToolStripMenuItem
            // 
            this.fileListNamesToolStripMenuItem[0].Name = "fileListNamesToolStripMenuItem0";
            this.fileListNamesToolStripMenuItem[0].Visible = false;
            this.fileListNamesToolStripMenuItem[1].Name = "fileListNamesToolStripMenuItem1";
            this.fileListNamesToolStripMenuItem[1].Visible = false;
            this.fileListNamesToolStripMenuItem[2].Name = "fileListNamesToolStripMenuItem2";
            this.fileListNamesToolStripMenuItem[2].Visible = false;
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "Exit";
            // 
            // MasterEditToolStripMenuItem
            // 
            this.MasterEditToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertMessageAboveToolStripMenuItem,
            this.insertMessageBelowToolStripMenuItem,
            this.copyMessageToolStripMenuItem,
            this.pasteMessageToolStripMenuItem,
            this.deleteMessageToolStripMenuItem,
            this.newRequestTypeToolStripMenuItem,
            this.ChangeVariationToolStripMenuItem,
            this.ChangeQualifierToolStripMenuItem,
            this.linkMessageToolStripMenuItem,
            this.unlinkMessageToolStripMenuItem});
            this.MasterEditToolStripMenuItem.Name = "MasterEditToolStripMenuItem";
            this.MasterEditToolStripMenuItem.Text = "Edit";
            // 
            // insertMessageAboveToolStripMenuItem
            // 
            this.insertMessageAboveToolStripMenuItem.Name = "insertMessageAboveToolStripMenuItem";
            this.insertMessageAboveToolStripMenuItem.Text = "Insert Message Above";
            // 
            // insertMessageBelowToolStripMenuItem
            // 
            this.insertMessageBelowToolStripMenuItem.Name = "insertMessageBelowToolStripMenuItem";
            this.insertMessageBelowToolStripMenuItem.Text = "Insert Message Below";
            // 
            // copyMessageToolStripMenuItem
            // 
            this.copyMessageToolStripMenuItem.Name = "copyMessageToolStripMenuItem";
            this.copyMessageToolStripMenuItem.Text = "Copy Message";
            // 
            // pasteMessageToolStripMenuItem
            // 
            this.pasteMessageToolStripMenuItem.Name = "pasteMessageToolStripMenuItem";
            this.pasteMessageToolStripMenuItem.Text = "Paste Message";
            // 
            // deleteMessageToolStripMenuItem
            // 
            this.deleteMessageToolStripMenuItem.Name = "deleteMessageToolStripMenuItem";
            this.deleteMessageToolStripMenuItem.Text = "Delete Message";
            // 
            // newRequestTypeToolStripMenuItem
            // 
            this.newRequestTypeToolStripMenuItem.Name = "newRequestTypeToolStripMenuItem";
            this.newRequestTypeToolStripMenuItem.Text = "New Request Type";
            // 
            // ChangeVariationToolStripMenuItem
            // 
            this.ChangeVariationToolStripMenuItem.Name = "ChangeVariationToolStripMenuItem";
            this.ChangeVariationToolStripMenuItem.Text = "Change Variation";
            // 
            // ChangeQualifierToolStripMenuItem
            // 
            this.ChangeQualifierToolStripMenuItem.Name = "ChangeQualifierToolStripMenuItem";
            this.ChangeQualifierToolStripMenuItem.Text = "Change Qualifier";
            // 
            // linkMessageToolStripMenuItem
            // 
            this.linkMessageToolStripMenuItem.Name = "linkMessageToolStripMenuItem";
            this.linkMessageToolStripMenuItem.Text = "Link Message";
            // 
            // unlinkMessageToolStripMenuItem
            // 
            this.unlinkMessageToolStripMenuItem.Name = "unlinkMessageToolStripMenuItem";
            this.unlinkMessageToolStripMenuItem.Text = "Unlink Message";
            // 
            // OutstationEditToolStripMenuItem
            // 
            this.OutstationEditToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OutstationAddPointsToolStripMenuItem,
            this.OutstationCopyPointsToolStripMenuItem,
            this.OutstationPastePointsToolStripMenuItem,
            this.OutstationDeletePointsToolStripMenuItem});
            this.OutstationEditToolStripMenuItem.Name = "OutstationEditToolStripMenuItem";
            this.OutstationEditToolStripMenuItem.Text = "Edit";
            // 
            // OutstationAddPointsToolStripMenuItem
            // 
            this.OutstationAddPointsToolStripMenuItem.Name = "OutstationAddPointsToolStripMenuItem";
            this.OutstationAddPointsToolStripMenuItem.Text = "Add Points";
            this.OutstationAddPointsToolStripMenuItem.Click += new System.EventHandler(this.AddOutstationPointsToolStripMenuItem_Click);
            // 
            // OutstationCopyPointsToolStripMenuItem
            // 
            this.OutstationCopyPointsToolStripMenuItem.Name = "OutstationCopyPointsToolStripMenuItem";
            this.OutstationCopyPointsToolStripMenuItem.Text = "Copy Points";
            this.OutstationCopyPointsToolStripMenuItem.Click += new System.EventHandler(this.CopyOutstationPointsToolStripMenuItem_Click);
            // 
            // OutstationPastePointsToolStripMenuItem
            // 
            this.OutstationPastePointsToolStripMenuItem.Name = "OutstationPastePointsToolStripMenuItem";
            this.OutstationPastePointsToolStripMenuItem.Text = "Paste Points";
            this.OutstationPastePointsToolStripMenuItem.Click += new System.EventHandler(this.PasteOutstationPointsToolStripMenuItem_Click);
            // 
            // OutstationDeletePointsToolStripMenuItem
            // 
            this.OutstationDeletePointsToolStripMenuItem.Name = "OutstationDeletePointsToolStripMenuItem";
            this.OutstationDeletePointsToolStripMenuItem.Text = "Delete Points";
            this.OutstationDeletePointsToolStripMenuItem.Click += new System.EventHandler(this.DeleteOutstationPointsToolStripMenuItem_Click);
            // 
            // ChangeEventsEditToolStripMenuItem
            // 
            this.ChangeEventsEditToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ChangeEventsDeleteToolStripMenuItem,
            this.ChangeEventsSaveToolStripMenuItem,
            this.ChangeEventsSaveToCSVToolStripMenuItem});
            this.ChangeEventsEditToolStripMenuItem.Name = "ChangeEventsEditToolStripMenuItem";
            this.ChangeEventsEditToolStripMenuItem.Text = "Edit";
            // 
            // ChangeEventsDeleteToolStripMenuItem
            // 
            this.ChangeEventsDeleteToolStripMenuItem.Name = "ChangeEventsDeleteToolStripMenuItem";
            this.ChangeEventsDeleteToolStripMenuItem.Text = "Delete";
            this.ChangeEventsDeleteToolStripMenuItem.Click += new System.EventHandler(this.DeleteChangeEventsToolStripMenuItem_Click);
            // 
            // ChangeEventsSaveToolStripMenuItem
            // 
            this.ChangeEventsSaveToolStripMenuItem.Name = "ChangeEventsSaveToolStripMenuItem";
            this.ChangeEventsSaveToolStripMenuItem.Text = "Save";
            this.ChangeEventsSaveToolStripMenuItem.Click += new System.EventHandler(this.SaveChangeEventsToolStripMenuItem_Click);
            // 
            // ChangeEventsSaveToCSVToolStripMenuItem
            // 
            this.ChangeEventsSaveToCSVToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.IncludeMillisecondsToolStripMenuItem,
            this.RemoveMillisecondsToolStripMenuItem});
            this.ChangeEventsSaveToCSVToolStripMenuItem.Name = "ChangeEventsSaveToCSVToolStripMenuItem";
            this.ChangeEventsSaveToCSVToolStripMenuItem.Text = "Save to CSV";
            // 
            // IncludeMillisecondsToolStripMenuItem
            // 
            this.IncludeMillisecondsToolStripMenuItem.Name = "IncludeMillisecondsToolStripMenuItem";
            this.IncludeMillisecondsToolStripMenuItem.Text = "Include Milliseconds";
            this.IncludeMillisecondsToolStripMenuItem.Click += new System.EventHandler(this.SaveCSVChangeEventsWithMillisecondsToolStripMenuItem_Click);
            // 
            // RemoveMillisecondsToolStripMenuItem
            // 
            this.RemoveMillisecondsToolStripMenuItem.Name = "RemoveMillisecondsToolStripMenuItem";
            this.RemoveMillisecondsToolStripMenuItem.Text = "Remove Milliseconds";
            this.RemoveMillisecondsToolStripMenuItem.Click += new System.EventHandler(this.SaveCSVChangeEventsWithoutMillisecondsToolStripMenuItem_Click);
            // 
            // MessagesEditToolStripMenuItem
            // 
            this.MessagesEditToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MessagesSearchToolStripMenuItem,
            this.MessagesSearchAgainToolStripMenuItem,
            this.MessagesSearchUpToolStripMenuItem,
            this.MessagesClearCountsToolStripMenuItem,
            this.MessagesDeleteToolStripMenuItem,
            this.MessagesSaveCurrentContentsToolStripMenuItem});
            this.MessagesEditToolStripMenuItem.Name = "MessagesEditToolStripMenuItem";
            this.MessagesEditToolStripMenuItem.Text = "Edit";
            // 
            // MessagesSearchToolStripMenuItem
            // 
            this.MessagesSearchToolStripMenuItem.Name = "MessagesSearchToolStripMenuItem";
            this.MessagesSearchToolStripMenuItem.Text = "Search...";
            this.MessagesSearchToolStripMenuItem.Click += new System.EventHandler(this.SearchMessagesToolStripMenuItem_Click);
            // 
            // MessagesSearchAgainToolStripMenuItem
            // 
            this.MessagesSearchAgainToolStripMenuItem.Name = "MessagesSearchAgainToolStripMenuItem";
            this.MessagesSearchAgainToolStripMenuItem.Text = "Search Again";
            this.MessagesSearchAgainToolStripMenuItem.Click += new System.EventHandler(this.SearchMessagesAgainToolStripMenuItem_Click);
            // 
            // MessagesSearchUpToolStripMenuItem
            // 
            this.MessagesSearchUpToolStripMenuItem.Name = "MessagesSearchUpToolStripMenuItem";
            this.MessagesSearchUpToolStripMenuItem.Text = "Search Up";
            this.MessagesSearchUpToolStripMenuItem.Click += new System.EventHandler(this.SearchMessagesUpToolStripMenuItem_Click);
            // 
            // MessagesClearCountsToolStripMenuItem
            // 
            this.MessagesClearCountsToolStripMenuItem.Name = "MessagesClearCountsToolStripMenuItem";
            this.MessagesClearCountsToolStripMenuItem.Text = "Clear Counts";
            this.MessagesClearCountsToolStripMenuItem.Click += new System.EventHandler(this.MessagesClearCountsToolStripMenuItemToolStripMenuItem_Click);
            // 
            // MessagesDeleteToolStripMenuItem
            // 
            this.MessagesDeleteToolStripMenuItem.Name = "MessagesDeleteToolStripMenuItem";
            this.MessagesDeleteToolStripMenuItem.Text = "Delete";
            this.MessagesDeleteToolStripMenuItem.Click += new System.EventHandler(this.DeleteMessagesToolStripMenuItem_Click);
            // 
            // MessagesSaveCurrentContentsToolStripMenuItem
            // 
            this.MessagesSaveCurrentContentsToolStripMenuItem.Name = "MessagesSaveCurrentContentsToolStripMenuItem";
            this.MessagesSaveCurrentContentsToolStripMenuItem.Text = "Save Current Contents";
            // 
            // PointViewEditToolStripMenuItem
            // 
            this.PointViewEditToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddToTrendToolStripMenuItem,
            this.ConfigurePointViewToolStripMenuItem,
            this.SavePointViewCSVToolStripMenuItem});
            this.PointViewEditToolStripMenuItem.Name = "PointViewEditToolStripMenuItem";
            this.PointViewEditToolStripMenuItem.Text = "Edit";
            // 
            // AddToTrendToolStripMenuItem
            // 
            this.AddToTrendToolStripMenuItem.Name = "AddToTrendToolStripMenuItem";
            this.AddToTrendToolStripMenuItem.Text = "Add to Trend";
            this.AddToTrendToolStripMenuItem.Click += new System.EventHandler(this.AddToTrendToolStripMenuItem_Click);
            // 
            // ConfigurePointViewToolStripMenuItem
            // 
            this.ConfigurePointViewToolStripMenuItem.Name = "ConfigurePointViewToolStripMenuItem";
            this.ConfigurePointViewToolStripMenuItem.Text = "Configure Point View...";
            this.ConfigurePointViewToolStripMenuItem.Click += new System.EventHandler(this.ConfigurePointViewToolStripMenuItem_Click);
            // 
            // SavePointViewCSVToolStripMenuItem
            // 
            this.SavePointViewCSVToolStripMenuItem.Name = "SavePointViewCSVToolStripMenuItem";
            this.SavePointViewCSVToolStripMenuItem.Text = "Save to CSV...";
            this.SavePointViewCSVToolStripMenuItem.Click += new System.EventHandler(this.SavePointViewCSVToolStripMenuItem_Click);
            // 
            // viewsToolStripMenuItem
            // 
            this.viewsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configSettingsToolStripMenuItem,
            this.dNPParametersToolStripMenuItem,
            this.masterConfigToolStripMenuItem,
            this.outstationConfigToolStripMenuItem,
            this.communicationToolStripMenuItem,
            this.changeEventLogToolStripMenuItem,
            this.pointDataToolStripMenuItem,
            this.TrendToolStripMenuItem});
            this.viewsToolStripMenuItem.Name = "viewsToolStripMenuItem";
            this.viewsToolStripMenuItem.Text = "View";
            // 
            // configSettingsToolStripMenuItem
            // 
            this.configSettingsToolStripMenuItem.Name = "configSettingsToolStripMenuItem";
            this.configSettingsToolStripMenuItem.Text = "Config";
            this.configSettingsToolStripMenuItem.Click += new System.EventHandler(this.configToolStripMenuItem_Click);
            // 
            // dNPParametersToolStripMenuItem
            // 
            this.dNPParametersToolStripMenuItem.Name = "dNPParametersToolStripMenuItem";
            this.dNPParametersToolStripMenuItem.Text = "DNP3 Parameters";
            this.dNPParametersToolStripMenuItem.Click += new System.EventHandler(this.dNPParametersToolStripMenuItem_Click);
            // 
            // masterConfigToolStripMenuItem
            // 
            this.masterConfigToolStripMenuItem.Name = "masterConfigToolStripMenuItem";
            this.masterConfigToolStripMenuItem.Text = "Master Station Configuration";
            this.masterConfigToolStripMenuItem.Click += new System.EventHandler(this.masterConfigToolStripMenuItem_Click);
            // 
            // outstationConfigToolStripMenuItem
            // 
            this.outstationConfigToolStripMenuItem.Name = "outstationConfigToolStripMenuItem";
            this.outstationConfigToolStripMenuItem.Text = "Outstation Configuration";
            this.outstationConfigToolStripMenuItem.Click += new System.EventHandler(this.outstationConfigToolStripMenuItem_Click);
            // 
            // communicationToolStripMenuItem
            // 
            this.communicationToolStripMenuItem.Name = "communicationToolStripMenuItem";
            this.communicationToolStripMenuItem.Text = "Communication Messages";
            this.communicationToolStripMenuItem.Click += new System.EventHandler(this.communicationToolStripMenuItem_Click);
            // 
            // changeEventLogToolStripMenuItem
            // 
            this.changeEventLogToolStripMenuItem.Name = "changeEventLogToolStripMenuItem";
            this.changeEventLogToolStripMenuItem.Text = "Change Events";
            this.changeEventLogToolStripMenuItem.Click += new System.EventHandler(this.changeEventLogToolStripMenuItem_Click);
            // 
            // pointDataToolStripMenuItem
            // 
            this.pointDataToolStripMenuItem.Name = "pointDataToolStripMenuItem";
            this.pointDataToolStripMenuItem.Text = "Point Data";
            this.pointDataToolStripMenuItem.Click += new System.EventHandler(this.pointDataToolStripMenuItem_Click);
            // 
            // TrendToolStripMenuItem
            // 
            this.TrendToolStripMenuItem.Name = "TrendToolStripMenuItem";
            this.TrendToolStripMenuItem.Text = "Trend";
            this.TrendToolStripMenuItem.Click += new System.EventHandler(this.TrendToolStripMenuItem_Click);
            // 
            // communicationToolStripMenuItem1
            // 
            this.communicationToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.masterToolStripMenuItem,
            this.outstationToolStripMenuItem,
            this.listenToolStripMenuItem,
            this.connectToolStripMenuItem,
            this.stopToolStripMenuItem1});
            this.communicationToolStripMenuItem1.Name = "communicationToolStripMenuItem1";
            this.communicationToolStripMenuItem1.Text = "Communication";
            // 
            // masterToolStripMenuItem
            // 
            this.masterToolStripMenuItem.Name = "masterToolStripMenuItem";
            this.masterToolStripMenuItem.Text = "Master";
            // 
            // outstationToolStripMenuItem
            // 
            this.outstationToolStripMenuItem.Name = "outstationToolStripMenuItem";
            this.outstationToolStripMenuItem.Text = "Outstation";
            // 
            // listenToolStripMenuItem
            // 
            this.listenToolStripMenuItem.Name = "listenToolStripMenuItem";
            this.listenToolStripMenuItem.Text = "Listen";
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            this.connectToolStripMenuItem.Text = "Connect";
            // 
            // stopToolStripMenuItem1
            // 
            this.stopToolStripMenuItem1.Name = "stopToolStripMenuItem1";
            this.stopToolStripMenuItem1.Text = "Stop";
            // 
            // stop2ToolStripMenuItem
            // 
            this.stop2ToolStripMenuItem.Name = "stop2ToolStripMenuItem";
            this.stop2ToolStripMenuItem.Text = "Stop";
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tileToolStripMenuItem1,
            this.cascadeToolStripMenuItem1,
            this.undockToolStripMenuItem,
            this.dockToolStripMenuItem});
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Text = "Window";
            // 
            // tileToolStripMenuItem1
            // 
            this.tileToolStripMenuItem1.Name = "tileToolStripMenuItem1";
            this.tileToolStripMenuItem1.Text = "Tile";
            this.tileToolStripMenuItem1.Click += new System.EventHandler(this.tileToolStripMenuItem1_Click);
            // 
            // cascadeToolStripMenuItem1
            // 
            this.cascadeToolStripMenuItem1.Name = "cascadeToolStripMenuItem1";
            this.cascadeToolStripMenuItem1.Text = "Cascade";
            this.cascadeToolStripMenuItem1.Click += new System.EventHandler(this.cascadeToolStripMenuItem1_Click);
            // 
            // undockToolStripMenuItem
            // 
            this.undockToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.UndockMasterConfigToolStripMenuItem,
            this.UndockOutstationConfigToolStripMenuItem,
            this.UndockCommunicationToolStripMenuItem,
            this.UndockChangeEventsToolStripMenuItem,
            this.UndockPointDataToolStripMenuItem,
            this.UndockTrendToolStripMenuItem});
            this.undockToolStripMenuItem.Name = "undockToolStripMenuItem";
            this.undockToolStripMenuItem.Text = "Undock";
            // 
            // UndockMasterConfigToolStripMenuItem
            // 
            this.UndockMasterConfigToolStripMenuItem.Name = "UndockMasterConfigToolStripMenuItem";
            this.UndockMasterConfigToolStripMenuItem.Text = "Master Station Configuration";
            this.UndockMasterConfigToolStripMenuItem.Click += new System.EventHandler(this.UndockMasterConfigToolStripMenuItem_Click);
            // 
            // UndockOutstationConfigToolStripMenuItem
            // 
            this.UndockOutstationConfigToolStripMenuItem.Name = "UndockOutstationConfigToolStripMenuItem";
            this.UndockOutstationConfigToolStripMenuItem.Text = "Outstation Configuration";
            this.UndockOutstationConfigToolStripMenuItem.Click += new System.EventHandler(this.UndockOutstationConfigToolStripMenuItem_Click);
            // 
            // UndockCommunicationToolStripMenuItem
            // 
            this.UndockCommunicationToolStripMenuItem.Name = "UndockCommunicationToolStripMenuItem";
            this.UndockCommunicationToolStripMenuItem.Text = "Communication Messages";
            this.UndockCommunicationToolStripMenuItem.Click += new System.EventHandler(this.UndockCommunicationToolStripMenuItem_Click);
            // 
            // UndockChangeEventsToolStripMenuItem
            // 
            this.UndockChangeEventsToolStripMenuItem.Name = "UndockChangeEventsToolStripMenuItem";
            this.UndockChangeEventsToolStripMenuItem.Text = "Change Events";
            this.UndockChangeEventsToolStripMenuItem.Click += new System.EventHandler(this.changeEventsToolStripMenuItem_Click);
            // 
            // UndockPointDataToolStripMenuItem
            // 
            this.UndockPointDataToolStripMenuItem.Name = "UndockPointDataToolStripMenuItem";
            this.UndockPointDataToolStripMenuItem.Text = "Point Data";
            this.UndockPointDataToolStripMenuItem.Click += new System.EventHandler(this.UndockPointDataToolStripMenuItem_Click);
            // 
            // UndockTrendToolStripMenuItem
            // 
            this.UndockTrendToolStripMenuItem.Name = "UndockTrendToolStripMenuItem";
            this.UndockTrendToolStripMenuItem.Text = "Trend";
            this.UndockTrendToolStripMenuItem.Click += new System.EventHandler(this.UndockTrendToolStripMenuItem_Click);
            // 
            // dockToolStripMenuItem
            // 
            this.dockToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DockMasterConfigToolStripMenuItem,
            this.DockOutstationConfigToolStripMenuItem,
            this.DockCommunicationToolStripMenuItem,
            this.DockChangeEventsToolStripMenuItem,
            this.DockPointDataToolStripMenuItem,
            this.DockTrendToolStripMenuItem});
            this.dockToolStripMenuItem.Name = "dockToolStripMenuItem";
            this.dockToolStripMenuItem.Text = "Dock";
            // 
            // DockMasterConfigToolStripMenuItem
            // 
            this.DockMasterConfigToolStripMenuItem.Name = "DockMasterConfigToolStripMenuItem";
            this.DockMasterConfigToolStripMenuItem.Text = "Master Station Configuration";
            this.DockMasterConfigToolStripMenuItem.Click += new System.EventHandler(this.DockMasterConfigToolStripMenuItem_Click);
            // 
            // DockOutstationConfigToolStripMenuItem
            // 
            this.DockOutstationConfigToolStripMenuItem.Name = "DockOutstationConfigToolStripMenuItem";
            this.DockOutstationConfigToolStripMenuItem.Text = "Outstation Configuration";
            this.DockOutstationConfigToolStripMenuItem.Click += new System.EventHandler(this.DockOutstationConfigToolStripMenuItem_Click);
            // 
            // DockCommunicationToolStripMenuItem
            // 
            this.DockCommunicationToolStripMenuItem.Name = "DockCommunicationToolStripMenuItem";
            this.DockCommunicationToolStripMenuItem.Text = "Communication Messages";
            this.DockCommunicationToolStripMenuItem.Click += new System.EventHandler(this.DockCommunicationToolStripMenuItem_Click);
            // 
            // DockChangeEventsToolStripMenuItem
            // 
            this.DockChangeEventsToolStripMenuItem.Name = "DockChangeEventsToolStripMenuItem";
            this.DockChangeEventsToolStripMenuItem.Text = "Change Events";
            this.DockChangeEventsToolStripMenuItem.Click += new System.EventHandler(this.changeEventsToolStripMenuItem1_Click);
            // 
            // DockPointDataToolStripMenuItem
            // 
            this.DockPointDataToolStripMenuItem.Name = "DockPointDataToolStripMenuItem";
            this.DockPointDataToolStripMenuItem.Text = "Point Data";
            this.DockPointDataToolStripMenuItem.Click += new System.EventHandler(this.DockPointDataToolStripMenuItem_Click);
            // 
            // DockTrendToolStripMenuItem
            // 
            this.DockTrendToolStripMenuItem.Name = "DockTrendToolStripMenuItem";
            this.DockTrendToolStripMenuItem.Text = "Trend";
            this.DockTrendToolStripMenuItem.Click += new System.EventHandler(this.DockTrendToolStripMenuItem_Click);
            // 
            // PageTab
            // 
            this.PageTab.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ConfigStatusLabel,
            this.DNPStatusLabel,
            this.MasterStatusLabel,
            this.OutstationStatusLabel,
            this.MessagesStatusLabel,
            this.ChangeEventsStatusLabel,
            this.PointDataStatusLabel,
            this.TrendStatusLabel,
            this.toolStripStatusLabel3});
            this.PageTab.Location = new System.Drawing.Point(0, 878);
            this.PageTab.Name = "PageTab";
            this.PageTab.Size = new System.Drawing.Size(1280, 22);
            this.PageTab.TabIndex = 1;
            // 
            // ConfigStatusLabel
            // 
            this.ConfigStatusLabel.Name = "ConfigStatusLabel";
            this.ConfigStatusLabel.Text = "Config";
            this.ConfigStatusLabel.Click += new System.EventHandler(this.ConfigStatusLabel_Click);
            // 
            // DNPStatusLabel
            // 
            this.DNPStatusLabel.Name = "DNPStatusLabel";
            this.DNPStatusLabel.Text = "DNP3 Parameters";
            this.DNPStatusLabel.Click += new System.EventHandler(this.DNPStatusLabel_Click);
            // 
            // MasterStatusLabel
            // 
            this.MasterStatusLabel.Name = "MasterStatusLabel";
            this.MasterStatusLabel.Text = "Master Station";
            this.MasterStatusLabel.Click += new System.EventHandler(this.MasterStatusLabel_Click);
            // 
            // OutstationStatusLabel
            // 
            this.OutstationStatusLabel.Name = "OutstationStatusLabel";
            this.OutstationStatusLabel.Text = "Outstation";
            this.OutstationStatusLabel.Click += new System.EventHandler(this.toolStripStatusLabel1_Click);
            // 
            // MessagesStatusLabel
            // 
            this.MessagesStatusLabel.Name = "MessagesStatusLabel";
            this.MessagesStatusLabel.Text = "Messages";
            this.MessagesStatusLabel.Click += new System.EventHandler(this.MessagesStatusLabel_Click);
            // 
            // ChangeEventsStatusLabel
            // 
            this.ChangeEventsStatusLabel.Name = "ChangeEventsStatusLabel";
            this.ChangeEventsStatusLabel.Text = "Change Events";
            this.ChangeEventsStatusLabel.Click += new System.EventHandler(this.ChangeEventsStatusLabel_Click);
            // 
            // PointDataStatusLabel
            // 
            this.PointDataStatusLabel.Name = "PointDataStatusLabel";
            this.PointDataStatusLabel.Text = "Point Data";
            this.PointDataStatusLabel.Click += new System.EventHandler(this.PointDataStatusLabel_Click);
            // 
            // TrendStatusLabel
            // 
            this.TrendStatusLabel.Name = "TrendStatusLabel";
            this.TrendStatusLabel.Text = "Trend";
            this.TrendStatusLabel.Click += new System.EventHandler(this.TrendStatusLabel_Click);
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Spring = true;
            // 
            // TimeOfDay
            // 
            this.TimeOfDay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TimeOfDay.AutoSize = true;
            this.TimeOfDay.Location = new System.Drawing.Point(1100, 5);
            this.TimeOfDay.Name = "TimeOfDay";
            this.TimeOfDay.Size = new System.Drawing.Size(0, 13);
            this.TimeOfDay.TabIndex = 2;
            // 
            // LocalOrUTCLabel
            // 
            this.LocalOrUTCLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LocalOrUTCLabel.AutoSize = true;
            this.LocalOrUTCLabel.Location = new System.Drawing.Point(1040, 5);
            this.LocalOrUTCLabel.Name = "LocalOrUTCLabel";
            this.LocalOrUTCLabel.Size = new System.Drawing.Size(0, 13);
            this.LocalOrUTCLabel.TabIndex = 3;
            // 
            // M
            // 
            this.M.Font = new System.Drawing.Font("Courier New", 9F);
            this.M.Location = new System.Drawing.Point(0, 50);
            this.M.Name = "M";
            this.M.Size = new System.Drawing.Size(900, 450);
            this.M.TabIndex = 0;
            this.M.Text = "";
            this.M.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MMouseDown);
            this.M.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MMouseUp);
            // 
            // ScrollGroupBox
            // 
            this.ScrollGroupBox.Controls.Add(this.ScrollM);
            this.ScrollGroupBox.Controls.Add(this.DoNotScroll);
            this.ScrollGroupBox.Location = new System.Drawing.Point(0, 0);
            this.ScrollGroupBox.Name = "ScrollGroupBox";
            this.ScrollGroupBox.Size = new System.Drawing.Size(200, 45);
            this.ScrollGroupBox.TabIndex = 1;
            this.ScrollGroupBox.TabStop = false;
            this.ScrollGroupBox.Text = "Messages";
            // 
            // ScrollM
            // 
            this.ScrollM.AutoSize = true;
            this.ScrollM.Checked = true;
            this.ScrollM.Location = new System.Drawing.Point(10, 18);
            this.ScrollM.Name = "ScrollM";
            this.ScrollM.Size = new System.Drawing.Size(51, 17);
            this.ScrollM.TabIndex = 0;
            this.ScrollM.TabStop = true;
            this.ScrollM.Text = "Scroll";
            // 
            // DoNotScroll
            // 
            this.DoNotScroll.AutoSize = true;
            this.DoNotScroll.Location = new System.Drawing.Point(90, 18);
            this.DoNotScroll.Name = "DoNotScroll";
            this.DoNotScroll.Size = new System.Drawing.Size(86, 17);
            this.DoNotScroll.TabIndex = 1;
            this.DoNotScroll.Text = "Do not scroll";
            // 
            // ShowDL
            // 
            this.ShowDL.AutoSize = true;
            this.ShowDL.Name = "ShowDL";
            this.ShowDL.Size = new System.Drawing.Size(74, 17);
            this.ShowDL.TabIndex = 2;
            this.ShowDL.Text = "Data Link";
            // 
            // ShowApp
            // 
            this.ShowApp.AutoSize = true;
            this.ShowApp.Name = "ShowApp";
            this.ShowApp.Size = new System.Drawing.Size(78, 17);
            this.ShowApp.TabIndex = 3;
            this.ShowApp.Text = "Application";
            // 
            // ShowOctet
            // 
            this.ShowOctet.AutoSize = true;
            this.ShowOctet.Name = "ShowOctet";
            this.ShowOctet.Size = new System.Drawing.Size(58, 17);
            this.ShowOctet.TabIndex = 4;
            this.ShowOctet.Text = "Octets";
            // 
            // BlackWhite
            // 
            this.BlackWhite.AutoSize = true;
            this.BlackWhite.Name = "BlackWhite";
            this.BlackWhite.Size = new System.Drawing.Size(85, 17);
            this.BlackWhite.TabIndex = 5;
            this.BlackWhite.Text = "Black/White";
            // 
            // SaveMessages
            // 
            this.SaveMessages.AutoSize = true;
            this.SaveMessages.Name = "SaveMessages";
            this.SaveMessages.Size = new System.Drawing.Size(100, 17);
            this.SaveMessages.TabIndex = 6;
            this.SaveMessages.Text = "Save Messages";
            // 
            // MasterDLLabel
            // 
            this.MasterDLLabel.AutoSize = true;
            this.MasterDLLabel.Name = "MasterDLLabel";
            this.MasterDLLabel.Size = new System.Drawing.Size(56, 13);
            this.MasterDLLabel.Text = "Master DL";
            // 
            // MasterDLText
            // 
            this.MasterDLText.Name = "MasterDLText";
            this.MasterDLText.ReadOnly = true;
            this.MasterDLText.Size = new System.Drawing.Size(80, 20);
            this.MasterDLText.Text = "0";
            // 
            // MasterAppLabel
            // 
            this.MasterAppLabel.AutoSize = true;
            this.MasterAppLabel.Name = "MasterAppLabel";
            this.MasterAppLabel.Size = new System.Drawing.Size(61, 13);
            this.MasterAppLabel.Text = "Master App";
            // 
            // MasterAppText
            // 
            this.MasterAppText.Name = "MasterAppText";
            this.MasterAppText.ReadOnly = true;
            this.MasterAppText.Size = new System.Drawing.Size(80, 20);
            this.MasterAppText.Text = "0";
            // 
            // MasterErrorLabel
            // 
            this.MasterErrorLabel.AutoSize = true;
            this.MasterErrorLabel.Name = "MasterErrorLabel";
            this.MasterErrorLabel.Size = new System.Drawing.Size(70, 13);
            this.MasterErrorLabel.Text = "Master Errors";
            // 
            // MasterErrorText
            // 
            this.MasterErrorText.Name = "MasterErrorText";
            this.MasterErrorText.ReadOnly = true;
            this.MasterErrorText.Size = new System.Drawing.Size(80, 20);
            this.MasterErrorText.Text = "0";
            // 
            // OutstationDLLabel
            // 
            this.OutstationDLLabel.AutoSize = true;
            this.OutstationDLLabel.Name = "OutstationDLLabel";
            this.OutstationDLLabel.Size = new System.Drawing.Size(73, 13);
            this.OutstationDLLabel.Text = "Outstation DL";
            // 
            // OutstationDLText
            // 
            this.OutstationDLText.Name = "OutstationDLText";
            this.OutstationDLText.ReadOnly = true;
            this.OutstationDLText.Size = new System.Drawing.Size(80, 20);
            this.OutstationDLText.Text = "0";
            // 
            // OutstationAppLabel
            // 
            this.OutstationAppLabel.AutoSize = true;
            this.OutstationAppLabel.Name = "OutstationAppLabel";
            this.OutstationAppLabel.Size = new System.Drawing.Size(78, 13);
            this.OutstationAppLabel.Text = "Outstation App";
            // 
            // OutstationAppText
            // 
            this.OutstationAppText.Name = "OutstationAppText";
            this.OutstationAppText.ReadOnly = true;
            this.OutstationAppText.Size = new System.Drawing.Size(80, 20);
            this.OutstationAppText.Text = "0";
            // 
            // OutstationErrorLabel
            // 
            this.OutstationErrorLabel.AutoSize = true;
            this.OutstationErrorLabel.Name = "OutstationErrorLabel";
            this.OutstationErrorLabel.Size = new System.Drawing.Size(87, 13);
            this.OutstationErrorLabel.Text = "Outstation Errors";
            // 
            // OutstationErrorText
            // 
            this.OutstationErrorText.Name = "OutstationErrorText";
            this.OutstationErrorText.ReadOnly = true;
            this.OutstationErrorText.Size = new System.Drawing.Size(80, 20);
            this.OutstationErrorText.Text = "0";
            // 
            // LastSearchString
            // 
            this.LastSearchString.Name = "LastSearchString";
            this.LastSearchString.Size = new System.Drawing.Size(200, 20);
            // 
            // ChangeEvents
            // 
            this.ChangeEvents.Font = new System.Drawing.Font("Courier New", 9F);
            this.ChangeEvents.Location = new System.Drawing.Point(0, 0);
            this.ChangeEvents.Name = "ChangeEvents";
            this.ChangeEvents.Size = new System.Drawing.Size(900, 400);
            this.ChangeEvents.TabIndex = 0;
            this.ChangeEvents.Text = "";
            // 
            // PointView
            // 
            this.PointView.AllowUserToAddRows = false;
            this.PointView.AllowUserToDeleteRows = false;
            this.PointView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Adrs,
            this.PointType,
            this.PointIndex,
            this.PointName,
            this.PointValue,
            this.EventTime,
            this.PointFlags});
            this.PointView.Location = new System.Drawing.Point(0, 0);
            this.PointView.Name = "PointView";
            this.PointView.ReadOnly = true;
            this.PointView.RowHeadersVisible = false;
            this.PointView.Size = new System.Drawing.Size(900, 400);
            this.PointView.TabIndex = 0;
            // 
            // Adrs
            // 
            this.Adrs.HeaderText = "Adrs";
            this.Adrs.MinimumWidth = 50;
            this.Adrs.Name = "Adrs";
            this.Adrs.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PointType
            // 
            this.PointType.HeaderText = "Type";
            this.PointType.MinimumWidth = 100;
            this.PointType.Name = "PointType";
            this.PointType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PointIndex
            // 
            this.PointIndex.HeaderText = "Index";
            this.PointIndex.MinimumWidth = 50;
            this.PointIndex.Name = "PointIndex";
            this.PointIndex.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PointName
            // 
            this.PointName.HeaderText = "Name";
            this.PointName.MinimumWidth = 100;
            this.PointName.Name = "PointName";
            this.PointName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PointValue
            // 
            this.PointValue.HeaderText = "Value";
            this.PointValue.MinimumWidth = 80;
            this.PointValue.Name = "PointValue";
            this.PointValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // EventTime
            // 
            this.EventTime.HeaderText = "Time";
            this.EventTime.MinimumWidth = 150;
            this.EventTime.Name = "EventTime";
            this.EventTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PointFlags
            // 
            this.PointFlags.HeaderText = "Flags";
            this.PointFlags.MinimumWidth = 100;
            this.PointFlags.Name = "PointFlags";
            this.PointFlags.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // PointNameDataGrid
            // 
            this.PointNameDataGrid.Name = "PointNameDataGrid";
            this.PointNameDataGrid.TabIndex = 0;
            // 
            // PointTypeGroupBox
            // 
            this.PointTypeGroupBox.Name = "PointTypeGroupBox";
            this.PointTypeGroupBox.TabStop = false;
            // 
            // PointTypeAnalog
            // 
            this.PointTypeAnalog.Name = "PointTypeAnalog";
            // 
            // PointTypeBinary
            // 
            this.PointTypeBinary.Name = "PointTypeBinary";
            // 
            // PointTypeCounter
            // 
            this.PointTypeCounter.Name = "PointTypeCounter";
            // 
            // PointTypeDouble
            // 
            this.PointTypeDouble.Name = "PointTypeDouble";
            // 
            // TrendPanel
            // 
            this.TrendPanel.BackColor = System.Drawing.Color.White;
            this.TrendPanel.Location = new System.Drawing.Point(0, 0);
            this.TrendPanel.Name = "TrendPanel";
            this.TrendPanel.Size = new System.Drawing.Size(900, 400);
            this.TrendPanel.TabIndex = 0;
            // 
            // OneSecondTimer
            // 
            this.OneSecondTimer.Interval = 1000;
            // 
            // DNPScanner
            // 
            this.DNPScanner.WorkerReportsProgress = true;
            this.DNPScanner.WorkerSupportsCancellation = true;
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(1280, 900);
            this.Controls.Add(this.TimeOfDay);
            this.Controls.Add(this.LocalOrUTCLabel);
            this.Controls.Add(this.PageTab);
            this.Controls.Add(this.BRAVIRAMenuStrip);
            this.MainMenuStrip = this.BRAVIRAMenuStrip;
            this.Name = "MainForm";
            this.Text = "BRAVIRA DNP3";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ThisFormIsClosing);
            this.SizeChanged += new System.EventHandler(this.MainFormSizeChanged);
            this.BRAVIRAMenuStrip.ResumeLayout(false);
            this.BRAVIRAMenuStrip.PerformLayout();
            this.PageTab.ResumeLayout(false);
            this.PageTab.PerformLayout();
            this.ScrollGroupBox.ResumeLayout(false);
            this.ScrollGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PointView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PointNameDataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
            // ---- end view A ----


            // ---- view B: Config, DNP3 Parameters, Master Station and Outstation grids ----


            // ---- end view B ----

        }

        #endregion
    }
}
