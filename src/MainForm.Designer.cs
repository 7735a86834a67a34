namespace DNPStack
{
    partial class MainForm
    {
        // controls that MainForm.cs does not declare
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
            FindMessagesToSendColumns();
            initMasterStation();
            InitForms();
            InitTrend();
            InitPointView();
            InitChangeEvents();
            initOutstationSimulation();
            initConfiguration();
            InitSecurity();
            InitFileMenu();
            InitCommunication();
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

            // ---- main window, menus, status strip, Messages, Change Events, Point Data, Trend, components ----
            this.BRAVIRAMenuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.saveMessagesFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.specifyNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EnableSavedMessagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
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
            // saveMessagesFileToolStripMenuItem
            // 
            this.saveMessagesFileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.specifyNameToolStripMenuItem,
            this.EnableSavedMessagesToolStripMenuItem});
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
            this.MessagesDeleteToolStripMenuItem});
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
            this.UndockChangeEventsToolStripMenuItem.Click += new System.EventHandler(this.UndockChangeEventsToolStripMenuItem_Click);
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
            this.DockChangeEventsToolStripMenuItem.Click += new System.EventHandler(this.DockChangeEventsToolStripMenuItem_Click);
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
            this.OutstationStatusLabel.Click += new System.EventHandler(this.OutstationStatusLabel_Click);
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
            this.MasterDLText.Size = new System.Drawing.Size(100, 20);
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
            this.MasterAppText.Size = new System.Drawing.Size(100, 20);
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
            this.MasterErrorText.Size = new System.Drawing.Size(100, 20);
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
            this.OutstationDLText.Size = new System.Drawing.Size(100, 20);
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
            this.OutstationAppText.Size = new System.Drawing.Size(100, 20);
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
            this.OutstationErrorText.Size = new System.Drawing.Size(100, 20);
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
            // ---- end main window ----


            // ---- Config, DNP3 Parameters, Master Station and Outstation grids ----
            this.OpenConfig = new System.Windows.Forms.GroupBox();
            this.CommMediaGroupBox = new System.Windows.Forms.GroupBox();
            this.UseTCPOnly = new System.Windows.Forms.RadioButton();
            this.UseJustUDP = new System.Windows.Forms.RadioButton();
            this.UseUDPandTCP = new System.Windows.Forms.RadioButton();
            this.UseUDPForBroadcast = new System.Windows.Forms.RadioButton();
            this.UseSerial = new System.Windows.Forms.RadioButton();
            this.UseDualEndpoint = new System.Windows.Forms.RadioButton();
            this.IpAddressOrComPort = new System.Windows.Forms.Label();
            this.PortorBaud = new System.Windows.Forms.Label();
            this.labelMP = new System.Windows.Forms.Label();
            this.MasterIPAddress = new System.Windows.Forms.TextBox();
            this.BaudRate = new System.Windows.Forms.TextBox();
            this.labelOS = new System.Windows.Forms.Label();
            this.OutstationIPAddress = new System.Windows.Forms.TextBox();
            this.labelListen = new System.Windows.Forms.Label();
            this.ListenIPAddressComboBox = new System.Windows.Forms.ComboBox();
            this.RTSCTSControl = new System.Windows.Forms.CheckBox();
            this.CTSStatus = new System.Windows.Forms.Label();
            this.DCDControl = new System.Windows.Forms.CheckBox();
            this.DCDStatus = new System.Windows.Forms.Label();
            this.KeepAliveTimerLabel = new System.Windows.Forms.Label();
            this.KeepAliveTimer = new System.Windows.Forms.TextBox();
            this.OperationalModeText = new System.Windows.Forms.Label();
            this.ConnectedFrom = new System.Windows.Forms.Label();
            this.UseLocalTime = new System.Windows.Forms.RadioButton();
            this.UseUTCTime = new System.Windows.Forms.RadioButton();
            this.ConfigSampleMaster = new System.Windows.Forms.Button();
            this.ConfigSampleOutstation = new System.Windows.Forms.Button();
            this.DesiredFontSizeLabel = new System.Windows.Forms.Label();
            this.FontSize = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ConfigFileName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.MessagesFileName = new System.Windows.Forms.TextBox();
            this.FileReadWriteLocationGroupBox = new System.Windows.Forms.GroupBox();
            this.FileReadWriteLocationtextBox = new System.Windows.Forms.TextBox();
            this.ApplyStartTimeFilter = new System.Windows.Forms.CheckBox();
            this.StartTimeFilter = new System.Windows.Forms.DateTimePicker();
            this.ApplyEndTimeFilter = new System.Windows.Forms.CheckBox();
            this.EndTimeFilter = new System.Windows.Forms.DateTimePicker();
            this.DateRange = new System.Windows.Forms.Label();
            this.MFTooLarge = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.SecurityA = new System.Windows.Forms.TextBox();
            this.SecurityB = new System.Windows.Forms.TextBox();
            this.SecurityC = new System.Windows.Forms.TextBox();
            this.SecurityD = new System.Windows.Forms.TextBox();
            this.SaveLicense = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.SecurityBase = new System.Windows.Forms.TextBox();
            this.LoadLicenseFile = new System.Windows.Forms.Button();
            this.RequestLicense = new System.Windows.Forms.Button();
            this.ShowAllMac = new System.Windows.Forms.Button();
            this.RevisionHistory = new System.Windows.Forms.Button();
            this.LicenseValidUntil = new System.Windows.Forms.Label();
            this.DNPPanel = new System.Windows.Forms.Panel();
            this.TopLine = new System.Windows.Forms.Label();
            this.LabelEventsHeading = new System.Windows.Forms.Label();
            this.StaticLabel = new System.Windows.Forms.Label();
            this.BinaryEventEnabled = new System.Windows.Forms.CheckBox();
            this.BinaryEventsWithTime = new System.Windows.Forms.CheckBox();
            this.BinaryClass = new System.Windows.Forms.TextBox();
            this.BinaryInClass0 = new System.Windows.Forms.CheckBox();
            this.AnalogEventEnabled = new System.Windows.Forms.CheckBox();
            this.AnalogEventsWithTime = new System.Windows.Forms.CheckBox();
            this.AnalogClass = new System.Windows.Forms.TextBox();
            this.AnalogInClass0 = new System.Windows.Forms.CheckBox();
            this.CounterEventEnabled = new System.Windows.Forms.CheckBox();
            this.CounterEventsWithTime = new System.Windows.Forms.CheckBox();
            this.CounterClass = new System.Windows.Forms.TextBox();
            this.CounterInClass0 = new System.Windows.Forms.CheckBox();
            this.FrozenEventEnabled = new System.Windows.Forms.CheckBox();
            this.FrozenEventsWithTime = new System.Windows.Forms.CheckBox();
            this.FrozenInClass0 = new System.Windows.Forms.CheckBox();
            this.OutstationAnalogSizeGroupBox = new System.Windows.Forms.GroupBox();
            this.OutstationAnalog16Bit = new System.Windows.Forms.RadioButton();
            this.OutstationAnalog32Bit = new System.Windows.Forms.RadioButton();
            this.OutstationAnalogFloat = new System.Windows.Forms.RadioButton();
            this.OutstationCounterSizePanel = new System.Windows.Forms.Panel();
            this.OutstationCounter16Bit = new System.Windows.Forms.RadioButton();
            this.OutstationCounter32Bit = new System.Windows.Forms.RadioButton();
            this.BinaryWithFlags = new System.Windows.Forms.CheckBox();
            this.AnalogWithFlags = new System.Windows.Forms.CheckBox();
            this.CounterWithFlags = new System.Windows.Forms.CheckBox();
            this.FrozenWithFlags = new System.Windows.Forms.CheckBox();
            this.FrozenStaticWithTime = new System.Windows.Forms.CheckBox();
            this.BinaryStatusInGroup0 = new System.Windows.Forms.CheckBox();
            this.AnalogStatusInGroup0 = new System.Windows.Forms.CheckBox();
            this.MiddleLine = new System.Windows.Forms.Label();
            this.AnalogDeadbandLabel = new System.Windows.Forms.Label();
            this.AnalogDeadbandText = new System.Windows.Forms.TextBox();
            this.CounterDeadbandLabel = new System.Windows.Forms.Label();
            this.CounterDeadbandText = new System.Windows.Forms.TextBox();
            this.ColdRestartTimeLabel = new System.Windows.Forms.Label();
            this.ColdRestartTimeText = new System.Windows.Forms.TextBox();
            this.ApplSizeLabel = new System.Windows.Forms.Label();
            this.ApplSizeText = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.SBOTimeout = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.SBODelay = new System.Windows.Forms.TextBox();
            this.AllowBinarySBO = new System.Windows.Forms.CheckBox();
            this.AllowBinaryDirect = new System.Windows.Forms.CheckBox();
            this.AllowAnalogSBO = new System.Windows.Forms.CheckBox();
            this.AllowAnalogDirect = new System.Windows.Forms.CheckBox();
            this.SubsetLevels = new System.Windows.Forms.GroupBox();
            this.ssnone = new System.Windows.Forms.RadioButton();
            this.ss1 = new System.Windows.Forms.RadioButton();
            this.ss2 = new System.Windows.Forms.RadioButton();
            this.ss3 = new System.Windows.Forms.RadioButton();
            this.ssframe = new System.Windows.Forms.RadioButton();
            this.BottomLine = new System.Windows.Forms.Label();
            this.SourceDestGroupBox = new System.Windows.Forms.GroupBox();
            this.label25 = new System.Windows.Forms.Label();
            this.MasterDNPAdrs = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.OutstationDNPAdrs = new System.Windows.Forms.TextBox();
            this.OptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.AlwaysSyncSerial = new System.Windows.Forms.CheckBox();
            this.ConfirmedUserData = new System.Windows.Forms.CheckBox();
            this.Unsolicited = new System.Windows.Forms.CheckBox();
            this.OutstationResetLinkAtStartup = new System.Windows.Forms.CheckBox();
            this.MasterSettingsPanel = new System.Windows.Forms.Panel();
            this.RequestVariationGroupBox = new System.Windows.Forms.GroupBox();
            this.VAny = new System.Windows.Forms.RadioButton();
            this.VWithFlags = new System.Windows.Forms.RadioButton();
            this.VNoFlags = new System.Windows.Forms.RadioButton();
            this.VWithTime = new System.Windows.Forms.RadioButton();
            this.VWithRelativeTime = new System.Windows.Forms.RadioButton();
            this.MasterAnalogSizeGroupBox = new System.Windows.Forms.GroupBox();
            this.UseAny = new System.Windows.Forms.RadioButton();
            this.Use16Bit = new System.Windows.Forms.RadioButton();
            this.Use32Bit = new System.Windows.Forms.RadioButton();
            this.UseFloat = new System.Windows.Forms.RadioButton();
            this.BroadcastOptions = new System.Windows.Forms.GroupBox();
            this.BFFFD = new System.Windows.Forms.RadioButton();
            this.BFFFE = new System.Windows.Forms.RadioButton();
            this.BFFFF = new System.Windows.Forms.RadioButton();
            this.IgnoreIINsGroupBox = new System.Windows.Forms.GroupBox();
            this.IgnoreIINsNever = new System.Windows.Forms.RadioButton();
            this.IgnoreIINsOnce = new System.Windows.Forms.RadioButton();
            this.IgnoreIINsOccasionally = new System.Windows.Forms.RadioButton();
            this.IgnoreIINsAlways = new System.Windows.Forms.RadioButton();
            this.IIN_IgnoreNeedTime = new System.Windows.Forms.CheckBox();
            this.IIN_IgnoreDeviceRestart = new System.Windows.Forms.CheckBox();
            this.ForceCRCErrorGroupBox = new System.Windows.Forms.GroupBox();
            this.CRCErrorNever = new System.Windows.Forms.RadioButton();
            this.CRCErrorOnce = new System.Windows.Forms.RadioButton();
            this.CRCErrorOccasionally = new System.Windows.Forms.RadioButton();
            this.CRCErrorAlways = new System.Windows.Forms.RadioButton();
            this.ForceNoApplConfirmErrorGroupBox = new System.Windows.Forms.GroupBox();
            this.NoApplConfirmErrorNever = new System.Windows.Forms.RadioButton();
            this.NoApplConfirmErrorOnce = new System.Windows.Forms.RadioButton();
            this.NoApplConfirmErrorOccasionally = new System.Windows.Forms.RadioButton();
            this.NoApplConfirmErrorAlways = new System.Windows.Forms.RadioButton();
            this.NoAckConfirmedUserDataGroupBox = new System.Windows.Forms.GroupBox();
            this.NoAckConfirmedUserDataNever = new System.Windows.Forms.RadioButton();
            this.NoAckConfirmedUserDataOnce = new System.Windows.Forms.RadioButton();
            this.NoAckConfirmedUserDataOccasionally = new System.Windows.Forms.RadioButton();
            this.NoAckConfirmedUserDataAlways = new System.Windows.Forms.RadioButton();
            this.NoResetLinkAfterNACKGroupBox = new System.Windows.Forms.GroupBox();
            this.NoResetLinkAfterNACKNever = new System.Windows.Forms.RadioButton();
            this.NoResetLinkAfterNACKOnce = new System.Windows.Forms.RadioButton();
            this.NoResetLinkAfterNACKOccasionally = new System.Windows.Forms.RadioButton();
            this.NoResetLinkAfterNACKAlways = new System.Windows.Forms.RadioButton();
            this.DoNotIncrementApplSeqGroupBox = new System.Windows.Forms.GroupBox();
            this.DoNotIncrementApplSeqNever = new System.Windows.Forms.RadioButton();
            this.DoNotIncrementApplSeqOnce = new System.Windows.Forms.RadioButton();
            this.DoNotIncrementApplSeqOccasionally = new System.Windows.Forms.RadioButton();
            this.DoNotIncrementApplSeqAlways = new System.Windows.Forms.RadioButton();
            this.SetExtraIINsGroupBox = new System.Windows.Forms.GroupBox();
            this.SetExtraIINsNever = new System.Windows.Forms.RadioButton();
            this.SetExtraIINsOnce = new System.Windows.Forms.RadioButton();
            this.SetExtraIINsOccasionally = new System.Windows.Forms.RadioButton();
            this.SetExtraIINsAlways = new System.Windows.Forms.RadioButton();
            this.IIN_NeedTime = new System.Windows.Forms.CheckBox();
            this.IIN_DeviceRestart = new System.Windows.Forms.CheckBox();
            this.IIN_DeviceTrouble = new System.Windows.Forms.CheckBox();
            this.IIN_LocalControl = new System.Windows.Forms.CheckBox();
            this.IIN_ConfigCorrupt = new System.Windows.Forms.CheckBox();
            this.IIN_BufferOverflow = new System.Windows.Forms.CheckBox();
            this.MessagesToSend = new System.Windows.Forms.DataGridView();
            this.Send = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Period = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DestAdrs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RequestType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RequestDetail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Var = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Qualifier = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Range1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Range2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CROB = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Again = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Continuation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RTUSimulation = new System.Windows.Forms.DataGridView();
            this.OutstationAdrs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RTUPointType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.RTUPointIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RTUValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RTUSimulationValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RTUPointOnline = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RTUPointRestart = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RTUCommLost = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RTUSimulationTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RTUReferenceError = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RTUOverrange = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RTULocalForced = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RTURemoteForced = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RTUChatter = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RTUDiscontinuity = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.MessagesToSend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RTUSimulation)).BeginInit();
            this.OpenConfig.SuspendLayout();
            this.CommMediaGroupBox.SuspendLayout();
            this.FileReadWriteLocationGroupBox.SuspendLayout();
            this.DNPPanel.SuspendLayout();
            this.OutstationAnalogSizeGroupBox.SuspendLayout();
            this.OutstationCounterSizePanel.SuspendLayout();
            this.SubsetLevels.SuspendLayout();
            this.SourceDestGroupBox.SuspendLayout();
            this.OptionsGroupBox.SuspendLayout();
            this.MasterSettingsPanel.SuspendLayout();
            this.RequestVariationGroupBox.SuspendLayout();
            this.MasterAnalogSizeGroupBox.SuspendLayout();
            this.BroadcastOptions.SuspendLayout();
            this.IgnoreIINsGroupBox.SuspendLayout();
            this.ForceCRCErrorGroupBox.SuspendLayout();
            this.ForceNoApplConfirmErrorGroupBox.SuspendLayout();
            this.NoAckConfirmedUserDataGroupBox.SuspendLayout();
            this.NoResetLinkAfterNACKGroupBox.SuspendLayout();
            this.DoNotIncrementApplSeqGroupBox.SuspendLayout();
            this.SetExtraIINsGroupBox.SuspendLayout();
            // 
            // OpenConfig
            // 
            this.OpenConfig.Controls.Add(this.CommMediaGroupBox);
            this.OpenConfig.Controls.Add(this.IpAddressOrComPort);
            this.OpenConfig.Controls.Add(this.PortorBaud);
            this.OpenConfig.Controls.Add(this.labelMP);
            this.OpenConfig.Controls.Add(this.MasterIPAddress);
            this.OpenConfig.Controls.Add(this.BaudRate);
            this.OpenConfig.Controls.Add(this.labelOS);
            this.OpenConfig.Controls.Add(this.OutstationIPAddress);
            this.OpenConfig.Controls.Add(this.labelListen);
            this.OpenConfig.Controls.Add(this.ListenIPAddressComboBox);
            this.OpenConfig.Controls.Add(this.RTSCTSControl);
            this.OpenConfig.Controls.Add(this.CTSStatus);
            this.OpenConfig.Controls.Add(this.DCDControl);
            this.OpenConfig.Controls.Add(this.DCDStatus);
            this.OpenConfig.Controls.Add(this.KeepAliveTimerLabel);
            this.OpenConfig.Controls.Add(this.KeepAliveTimer);
            this.OpenConfig.Controls.Add(this.OperationalModeText);
            this.OpenConfig.Controls.Add(this.ConnectedFrom);
            this.OpenConfig.Controls.Add(this.UseLocalTime);
            this.OpenConfig.Controls.Add(this.UseUTCTime);
            this.OpenConfig.Controls.Add(this.ConfigSampleMaster);
            this.OpenConfig.Controls.Add(this.ConfigSampleOutstation);
            this.OpenConfig.Controls.Add(this.DesiredFontSizeLabel);
            this.OpenConfig.Controls.Add(this.FontSize);
            this.OpenConfig.Controls.Add(this.label3);
            this.OpenConfig.Controls.Add(this.ConfigFileName);
            this.OpenConfig.Controls.Add(this.label4);
            this.OpenConfig.Controls.Add(this.MessagesFileName);
            this.OpenConfig.Controls.Add(this.FileReadWriteLocationGroupBox);
            this.OpenConfig.Controls.Add(this.ApplyStartTimeFilter);
            this.OpenConfig.Controls.Add(this.StartTimeFilter);
            this.OpenConfig.Controls.Add(this.ApplyEndTimeFilter);
            this.OpenConfig.Controls.Add(this.EndTimeFilter);
            this.OpenConfig.Controls.Add(this.DateRange);
            this.OpenConfig.Controls.Add(this.MFTooLarge);
            this.OpenConfig.Controls.Add(this.label7);
            this.OpenConfig.Controls.Add(this.SecurityA);
            this.OpenConfig.Controls.Add(this.SecurityB);
            this.OpenConfig.Controls.Add(this.SecurityC);
            this.OpenConfig.Controls.Add(this.SecurityD);
            this.OpenConfig.Controls.Add(this.SaveLicense);
            this.OpenConfig.Controls.Add(this.label8);
            this.OpenConfig.Controls.Add(this.SecurityBase);
            this.OpenConfig.Controls.Add(this.LoadLicenseFile);
            this.OpenConfig.Controls.Add(this.RequestLicense);
            this.OpenConfig.Controls.Add(this.ShowAllMac);
            this.OpenConfig.Controls.Add(this.RevisionHistory);
            this.OpenConfig.Controls.Add(this.LicenseValidUntil);
            this.OpenConfig.Location = new System.Drawing.Point(0, 0);
            this.OpenConfig.Name = "OpenConfig";
            this.OpenConfig.Size = new System.Drawing.Size(760, 535);
            this.OpenConfig.Text = "Configuration";
            this.OpenConfig.TabStop = false;
            // 
            // CommMediaGroupBox
            // 
            this.CommMediaGroupBox.Controls.Add(this.UseTCPOnly);
            this.CommMediaGroupBox.Controls.Add(this.UseJustUDP);
            this.CommMediaGroupBox.Controls.Add(this.UseUDPandTCP);
            this.CommMediaGroupBox.Controls.Add(this.UseUDPForBroadcast);
            this.CommMediaGroupBox.Controls.Add(this.UseSerial);
            this.CommMediaGroupBox.Controls.Add(this.UseDualEndpoint);
            this.CommMediaGroupBox.Location = new System.Drawing.Point(10, 20);
            this.CommMediaGroupBox.Name = "CommMediaGroupBox";
            this.CommMediaGroupBox.Size = new System.Drawing.Size(190, 170);
            this.CommMediaGroupBox.Text = "Communication Media";
            this.CommMediaGroupBox.TabStop = false;
            // 
            // UseTCPOnly
            // 
            this.UseTCPOnly.AutoSize = true;
            this.UseTCPOnly.Checked = true;
            this.UseTCPOnly.Location = new System.Drawing.Point(10, 20);
            this.UseTCPOnly.Name = "UseTCPOnly";
            this.UseTCPOnly.Size = new System.Drawing.Size(76, 17);
            this.UseTCPOnly.Text = "TCP only";
            // 
            // UseJustUDP
            // 
            this.UseJustUDP.AutoSize = true;
            this.UseJustUDP.Location = new System.Drawing.Point(10, 45);
            this.UseJustUDP.Name = "UseJustUDP";
            this.UseJustUDP.Size = new System.Drawing.Size(76, 17);
            this.UseJustUDP.Text = "UDP only";
            // 
            // UseUDPandTCP
            // 
            this.UseUDPandTCP.AutoSize = true;
            this.UseUDPandTCP.Location = new System.Drawing.Point(10, 70);
            this.UseUDPandTCP.Name = "UseUDPandTCP";
            this.UseUDPandTCP.Size = new System.Drawing.Size(97, 17);
            this.UseUDPandTCP.Text = "UDP and TCP";
            // 
            // UseUDPForBroadcast
            // 
            this.UseUDPForBroadcast.AutoSize = true;
            this.UseUDPForBroadcast.Location = new System.Drawing.Point(10, 95);
            this.UseUDPForBroadcast.Name = "UseUDPForBroadcast";
            this.UseUDPForBroadcast.Size = new System.Drawing.Size(139, 17);
            this.UseUDPForBroadcast.Text = "UDP for broadcast";
            // 
            // UseSerial
            // 
            this.UseSerial.AutoSize = true;
            this.UseSerial.Location = new System.Drawing.Point(10, 120);
            this.UseSerial.Name = "UseSerial";
            this.UseSerial.Size = new System.Drawing.Size(62, 17);
            this.UseSerial.Text = "Serial";
            // 
            // UseDualEndpoint
            // 
            this.UseDualEndpoint.AutoSize = true;
            this.UseDualEndpoint.Location = new System.Drawing.Point(10, 145);
            this.UseDualEndpoint.Name = "UseDualEndpoint";
            this.UseDualEndpoint.Size = new System.Drawing.Size(111, 17);
            this.UseDualEndpoint.Text = "Dual endpoint";
            // 
            // IpAddressOrComPort
            // 
            this.IpAddressOrComPort.AutoSize = true;
            this.IpAddressOrComPort.Location = new System.Drawing.Point(320, 22);
            this.IpAddressOrComPort.Name = "IpAddressOrComPort";
            this.IpAddressOrComPort.Size = new System.Drawing.Size(70, 13);
            this.IpAddressOrComPort.Text = "IP Address";
            // 
            // PortorBaud
            // 
            this.PortorBaud.AutoSize = true;
            this.PortorBaud.Location = new System.Drawing.Point(460, 22);
            this.PortorBaud.Name = "PortorBaud";
            this.PortorBaud.Size = new System.Drawing.Size(28, 13);
            this.PortorBaud.Text = "Port";
            // 
            // labelMP
            // 
            this.labelMP.AutoSize = true;
            this.labelMP.Location = new System.Drawing.Point(215, 43);
            this.labelMP.Name = "labelMP";
            this.labelMP.Size = new System.Drawing.Size(42, 13);
            this.labelMP.Text = "Master";
            // 
            // MasterIPAddress
            // 
            this.MasterIPAddress.Location = new System.Drawing.Point(320, 40);
            this.MasterIPAddress.Name = "MasterIPAddress";
            this.MasterIPAddress.Size = new System.Drawing.Size(130, 20);
            this.MasterIPAddress.Text = "127.0.0.1";
            // 
            // BaudRate
            // 
            this.BaudRate.Location = new System.Drawing.Point(460, 40);
            this.BaudRate.Name = "BaudRate";
            this.BaudRate.Size = new System.Drawing.Size(70, 20);
            this.BaudRate.Text = "20000";
            // 
            // labelOS
            // 
            this.labelOS.AutoSize = true;
            this.labelOS.Location = new System.Drawing.Point(215, 68);
            this.labelOS.Name = "labelOS";
            this.labelOS.Size = new System.Drawing.Size(70, 13);
            this.labelOS.Text = "Outstation";
            // 
            // OutstationIPAddress
            // 
            this.OutstationIPAddress.Location = new System.Drawing.Point(320, 65);
            this.OutstationIPAddress.Name = "OutstationIPAddress";
            this.OutstationIPAddress.Size = new System.Drawing.Size(130, 20);
            this.OutstationIPAddress.Text = "127.0.0.1";
            // 
            // labelListen
            // 
            this.labelListen.AutoSize = true;
            this.labelListen.Location = new System.Drawing.Point(215, 93);
            this.labelListen.Name = "labelListen";
            this.labelListen.Size = new System.Drawing.Size(63, 13);
            this.labelListen.Text = "Listen on";
            // 
            // ListenIPAddressComboBox
            // 
            this.ListenIPAddressComboBox.Location = new System.Drawing.Point(320, 90);
            this.ListenIPAddressComboBox.Name = "ListenIPAddressComboBox";
            this.ListenIPAddressComboBox.Size = new System.Drawing.Size(130, 21);
            // 
            // RTSCTSControl
            // 
            this.RTSCTSControl.AutoSize = true;
            this.RTSCTSControl.Location = new System.Drawing.Point(215, 120);
            this.RTSCTSControl.Name = "RTSCTSControl";
            this.RTSCTSControl.Size = new System.Drawing.Size(110, 17);
            this.RTSCTSControl.Text = "RTS/CTS control";
            // 
            // CTSStatus
            // 
            this.CTSStatus.AutoSize = true;
            this.CTSStatus.Location = new System.Drawing.Point(335, 121);
            this.CTSStatus.Name = "CTSStatus";
            this.CTSStatus.Size = new System.Drawing.Size(21, 13);
            this.CTSStatus.Text = "CTS";
            // 
            // DCDControl
            // 
            this.DCDControl.AutoSize = true;
            this.DCDControl.Location = new System.Drawing.Point(215, 145);
            this.DCDControl.Name = "DCDControl";
            this.DCDControl.Size = new System.Drawing.Size(110, 17);
            this.DCDControl.Text = "DCD control";
            // 
            // DCDStatus
            // 
            this.DCDStatus.AutoSize = true;
            this.DCDStatus.Location = new System.Drawing.Point(335, 146);
            this.DCDStatus.Name = "DCDStatus";
            this.DCDStatus.Size = new System.Drawing.Size(21, 13);
            this.DCDStatus.Text = "DCD";
            // 
            // KeepAliveTimerLabel
            // 
            this.KeepAliveTimerLabel.AutoSize = true;
            this.KeepAliveTimerLabel.Location = new System.Drawing.Point(215, 173);
            this.KeepAliveTimerLabel.Name = "KeepAliveTimerLabel";
            this.KeepAliveTimerLabel.Size = new System.Drawing.Size(110, 13);
            this.KeepAliveTimerLabel.Text = "Keep alive timer (s)";
            // 
            // KeepAliveTimer
            // 
            this.KeepAliveTimer.Location = new System.Drawing.Point(335, 170);
            this.KeepAliveTimer.Name = "KeepAliveTimer";
            this.KeepAliveTimer.Size = new System.Drawing.Size(60, 20);
            // 
            // OperationalModeText
            // 
            this.OperationalModeText.AutoSize = true;
            this.OperationalModeText.Location = new System.Drawing.Point(560, 22);
            this.OperationalModeText.Name = "OperationalModeText";
            this.OperationalModeText.Size = new System.Drawing.Size(20, 13);
            this.OperationalModeText.Text = "";
            // 
            // ConnectedFrom
            // 
            this.ConnectedFrom.AutoSize = true;
            this.ConnectedFrom.Location = new System.Drawing.Point(560, 47);
            this.ConnectedFrom.Name = "ConnectedFrom";
            this.ConnectedFrom.Size = new System.Drawing.Size(20, 13);
            this.ConnectedFrom.Text = "";
            // 
            // UseLocalTime
            // 
            this.UseLocalTime.AutoSize = true;
            this.UseLocalTime.Checked = true;
            this.UseLocalTime.Location = new System.Drawing.Point(560, 75);
            this.UseLocalTime.Name = "UseLocalTime";
            this.UseLocalTime.Size = new System.Drawing.Size(90, 17);
            this.UseLocalTime.Text = "Local time";
            // 
            // UseUTCTime
            // 
            this.UseUTCTime.AutoSize = true;
            this.UseUTCTime.Location = new System.Drawing.Point(560, 100);
            this.UseUTCTime.Name = "UseUTCTime";
            this.UseUTCTime.Size = new System.Drawing.Size(76, 17);
            this.UseUTCTime.Text = "UTC time";
            // 
            // ConfigSampleMaster
            // 
            this.ConfigSampleMaster.Location = new System.Drawing.Point(10, 200);
            this.ConfigSampleMaster.Name = "ConfigSampleMaster";
            this.ConfigSampleMaster.Size = new System.Drawing.Size(120, 25);
            this.ConfigSampleMaster.Text = "Sample Master";
            this.ConfigSampleMaster.Click += new System.EventHandler(this.Config_Sample_Master_click);
            // 
            // ConfigSampleOutstation
            // 
            this.ConfigSampleOutstation.Location = new System.Drawing.Point(140, 200);
            this.ConfigSampleOutstation.Name = "ConfigSampleOutstation";
            this.ConfigSampleOutstation.Size = new System.Drawing.Size(120, 25);
            this.ConfigSampleOutstation.Text = "Sample Outstation";
            this.ConfigSampleOutstation.Click += new System.EventHandler(this.Config_Sample_Outstation_click);
            // 
            // DesiredFontSizeLabel
            // 
            this.DesiredFontSizeLabel.AutoSize = true;
            this.DesiredFontSizeLabel.Location = new System.Drawing.Point(290, 205);
            this.DesiredFontSizeLabel.Name = "DesiredFontSizeLabel";
            this.DesiredFontSizeLabel.Size = new System.Drawing.Size(63, 13);
            this.DesiredFontSizeLabel.Text = "Font size";
            // 
            // FontSize
            // 
            this.FontSize.Location = new System.Drawing.Point(360, 202);
            this.FontSize.Name = "FontSize";
            this.FontSize.Size = new System.Drawing.Size(50, 20);
            this.FontSize.Text = "9";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 238);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(126, 13);
            this.label3.Text = "Configuration file";
            // 
            // ConfigFileName
            // 
            this.ConfigFileName.Location = new System.Drawing.Point(130, 235);
            this.ConfigFileName.Name = "ConfigFileName";
            this.ConfigFileName.Size = new System.Drawing.Size(400, 20);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 263);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(91, 13);
            this.label4.Text = "Messages file";
            // 
            // MessagesFileName
            // 
            this.MessagesFileName.Location = new System.Drawing.Point(130, 260);
            this.MessagesFileName.Name = "MessagesFileName";
            this.MessagesFileName.Size = new System.Drawing.Size(400, 20);
            // 
            // FileReadWriteLocationGroupBox
            // 
            this.FileReadWriteLocationGroupBox.Controls.Add(this.FileReadWriteLocationtextBox);
            this.FileReadWriteLocationGroupBox.Location = new System.Drawing.Point(10, 290);
            this.FileReadWriteLocationGroupBox.Name = "FileReadWriteLocationGroupBox";
            this.FileReadWriteLocationGroupBox.Size = new System.Drawing.Size(520, 50);
            this.FileReadWriteLocationGroupBox.Text = "File read/write folder (click to choose)";
            this.FileReadWriteLocationGroupBox.TabStop = false;
            // 
            // FileReadWriteLocationtextBox
            // 
            this.FileReadWriteLocationtextBox.Location = new System.Drawing.Point(10, 20);
            this.FileReadWriteLocationtextBox.Name = "FileReadWriteLocationtextBox";
            this.FileReadWriteLocationtextBox.ReadOnly = true;
            this.FileReadWriteLocationtextBox.Size = new System.Drawing.Size(500, 20);
            this.FileReadWriteLocationtextBox.Click += new System.EventHandler(this.FileReadWriteLocationClick);
            // 
            // ApplyStartTimeFilter
            // 
            this.ApplyStartTimeFilter.AutoSize = true;
            this.ApplyStartTimeFilter.Location = new System.Drawing.Point(10, 352);
            this.ApplyStartTimeFilter.Name = "ApplyStartTimeFilter";
            this.ApplyStartTimeFilter.Size = new System.Drawing.Size(130, 17);
            this.ApplyStartTimeFilter.Text = "Start time filter";
            // 
            // StartTimeFilter
            // 
            this.StartTimeFilter.Location = new System.Drawing.Point(150, 350);
            this.StartTimeFilter.Name = "StartTimeFilter";
            this.StartTimeFilter.Size = new System.Drawing.Size(200, 20);
            // 
            // ApplyEndTimeFilter
            // 
            this.ApplyEndTimeFilter.AutoSize = true;
            this.ApplyEndTimeFilter.Location = new System.Drawing.Point(10, 377);
            this.ApplyEndTimeFilter.Name = "ApplyEndTimeFilter";
            this.ApplyEndTimeFilter.Size = new System.Drawing.Size(130, 17);
            this.ApplyEndTimeFilter.Text = "End time filter";
            // 
            // EndTimeFilter
            // 
            this.EndTimeFilter.Location = new System.Drawing.Point(150, 375);
            this.EndTimeFilter.Name = "EndTimeFilter";
            this.EndTimeFilter.Size = new System.Drawing.Size(200, 20);
            // 
            // DateRange
            // 
            this.DateRange.AutoSize = true;
            this.DateRange.Location = new System.Drawing.Point(370, 352);
            this.DateRange.Name = "DateRange";
            this.DateRange.Size = new System.Drawing.Size(28, 13);
            this.DateRange.Text = "----";
            // 
            // MFTooLarge
            // 
            this.MFTooLarge.AutoSize = true;
            this.MFTooLarge.Location = new System.Drawing.Point(370, 377);
            this.MFTooLarge.Name = "MFTooLarge";
            this.MFTooLarge.Size = new System.Drawing.Size(161, 13);
            this.MFTooLarge.Text = "Messages file too large";
            this.MFTooLarge.Visible = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 413);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(91, 13);
            this.label7.Text = "License codes";
            // 
            // SecurityA
            // 
            this.SecurityA.Location = new System.Drawing.Point(110, 410);
            this.SecurityA.Name = "SecurityA";
            this.SecurityA.Size = new System.Drawing.Size(75, 20);
            // 
            // SecurityB
            // 
            this.SecurityB.Location = new System.Drawing.Point(190, 410);
            this.SecurityB.Name = "SecurityB";
            this.SecurityB.Size = new System.Drawing.Size(75, 20);
            // 
            // SecurityC
            // 
            this.SecurityC.Location = new System.Drawing.Point(270, 410);
            this.SecurityC.Name = "SecurityC";
            this.SecurityC.Size = new System.Drawing.Size(75, 20);
            // 
            // SecurityD
            // 
            this.SecurityD.Location = new System.Drawing.Point(350, 410);
            this.SecurityD.Name = "SecurityD";
            this.SecurityD.Size = new System.Drawing.Size(75, 20);
            // 
            // SaveLicense
            // 
            this.SaveLicense.Location = new System.Drawing.Point(440, 408);
            this.SaveLicense.Name = "SaveLicense";
            this.SaveLicense.Size = new System.Drawing.Size(120, 25);
            this.SaveLicense.Text = "Save License";
            this.SaveLicense.Click += new System.EventHandler(this.SaveLicense_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 443);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(77, 13);
            this.label8.Text = "MAC address";
            // 
            // SecurityBase
            // 
            this.SecurityBase.Location = new System.Drawing.Point(110, 440);
            this.SecurityBase.Name = "SecurityBase";
            this.SecurityBase.ReadOnly = true;
            this.SecurityBase.Size = new System.Drawing.Size(155, 20);
            // 
            // LoadLicenseFile
            // 
            this.LoadLicenseFile.Location = new System.Drawing.Point(10, 470);
            this.LoadLicenseFile.Name = "LoadLicenseFile";
            this.LoadLicenseFile.Size = new System.Drawing.Size(120, 25);
            this.LoadLicenseFile.Text = "Load License File";
            this.LoadLicenseFile.Click += new System.EventHandler(this.LoadLicenseFile_Click);
            // 
            // RequestLicense
            // 
            this.RequestLicense.Location = new System.Drawing.Point(140, 470);
            this.RequestLicense.Name = "RequestLicense";
            this.RequestLicense.Size = new System.Drawing.Size(120, 25);
            this.RequestLicense.Text = "Request License";
            this.RequestLicense.Click += new System.EventHandler(this.RequestLicense_Click);
            // 
            // ShowAllMac
            // 
            this.ShowAllMac.Location = new System.Drawing.Point(270, 470);
            this.ShowAllMac.Name = "ShowAllMac";
            this.ShowAllMac.Size = new System.Drawing.Size(120, 25);
            this.ShowAllMac.Text = "Show All MAC";
            this.ShowAllMac.Click += new System.EventHandler(this.ShowAllMac_Click);
            // 
            // RevisionHistory
            // 
            this.RevisionHistory.Location = new System.Drawing.Point(400, 470);
            this.RevisionHistory.Name = "RevisionHistory";
            this.RevisionHistory.Size = new System.Drawing.Size(120, 25);
            this.RevisionHistory.Text = "Revision History";
            this.RevisionHistory.Click += new System.EventHandler(this.RevisionHistory_Click);
            // 
            // LicenseValidUntil
            // 
            this.LicenseValidUntil.AutoSize = true;
            this.LicenseValidUntil.Location = new System.Drawing.Point(10, 505);
            this.LicenseValidUntil.Name = "LicenseValidUntil";
            this.LicenseValidUntil.Size = new System.Drawing.Size(20, 13);
            this.LicenseValidUntil.Text = "";
            // 
            // DNPPanel
            // 
            this.DNPPanel.Controls.Add(this.TopLine);
            this.DNPPanel.Controls.Add(this.LabelEventsHeading);
            this.DNPPanel.Controls.Add(this.StaticLabel);
            this.DNPPanel.Controls.Add(this.BinaryEventEnabled);
            this.DNPPanel.Controls.Add(this.BinaryEventsWithTime);
            this.DNPPanel.Controls.Add(this.BinaryClass);
            this.DNPPanel.Controls.Add(this.BinaryInClass0);
            this.DNPPanel.Controls.Add(this.AnalogEventEnabled);
            this.DNPPanel.Controls.Add(this.AnalogEventsWithTime);
            this.DNPPanel.Controls.Add(this.AnalogClass);
            this.DNPPanel.Controls.Add(this.AnalogInClass0);
            this.DNPPanel.Controls.Add(this.CounterEventEnabled);
            this.DNPPanel.Controls.Add(this.CounterEventsWithTime);
            this.DNPPanel.Controls.Add(this.CounterClass);
            this.DNPPanel.Controls.Add(this.CounterInClass0);
            this.DNPPanel.Controls.Add(this.FrozenEventEnabled);
            this.DNPPanel.Controls.Add(this.FrozenEventsWithTime);
            this.DNPPanel.Controls.Add(this.FrozenInClass0);
            this.DNPPanel.Controls.Add(this.OutstationAnalogSizeGroupBox);
            this.DNPPanel.Controls.Add(this.OutstationCounterSizePanel);
            this.DNPPanel.Controls.Add(this.BinaryWithFlags);
            this.DNPPanel.Controls.Add(this.AnalogWithFlags);
            this.DNPPanel.Controls.Add(this.CounterWithFlags);
            this.DNPPanel.Controls.Add(this.FrozenWithFlags);
            this.DNPPanel.Controls.Add(this.FrozenStaticWithTime);
            this.DNPPanel.Controls.Add(this.BinaryStatusInGroup0);
            this.DNPPanel.Controls.Add(this.AnalogStatusInGroup0);
            this.DNPPanel.Controls.Add(this.MiddleLine);
            this.DNPPanel.Controls.Add(this.AnalogDeadbandLabel);
            this.DNPPanel.Controls.Add(this.AnalogDeadbandText);
            this.DNPPanel.Controls.Add(this.CounterDeadbandLabel);
            this.DNPPanel.Controls.Add(this.CounterDeadbandText);
            this.DNPPanel.Controls.Add(this.ColdRestartTimeLabel);
            this.DNPPanel.Controls.Add(this.ColdRestartTimeText);
            this.DNPPanel.Controls.Add(this.ApplSizeLabel);
            this.DNPPanel.Controls.Add(this.ApplSizeText);
            this.DNPPanel.Controls.Add(this.label35);
            this.DNPPanel.Controls.Add(this.SBOTimeout);
            this.DNPPanel.Controls.Add(this.label36);
            this.DNPPanel.Controls.Add(this.SBODelay);
            this.DNPPanel.Controls.Add(this.AllowBinarySBO);
            this.DNPPanel.Controls.Add(this.AllowBinaryDirect);
            this.DNPPanel.Controls.Add(this.AllowAnalogSBO);
            this.DNPPanel.Controls.Add(this.AllowAnalogDirect);
            this.DNPPanel.Controls.Add(this.SubsetLevels);
            this.DNPPanel.Controls.Add(this.BottomLine);
            this.DNPPanel.Controls.Add(this.SourceDestGroupBox);
            this.DNPPanel.Controls.Add(this.OptionsGroupBox);
            this.DNPPanel.Controls.Add(this.MasterSettingsPanel);
            this.DNPPanel.Controls.Add(this.ForceCRCErrorGroupBox);
            this.DNPPanel.Controls.Add(this.ForceNoApplConfirmErrorGroupBox);
            this.DNPPanel.Controls.Add(this.NoAckConfirmedUserDataGroupBox);
            this.DNPPanel.Controls.Add(this.NoResetLinkAfterNACKGroupBox);
            this.DNPPanel.Controls.Add(this.DoNotIncrementApplSeqGroupBox);
            this.DNPPanel.Controls.Add(this.SetExtraIINsGroupBox);
            this.DNPPanel.Location = new System.Drawing.Point(0, 0);
            this.DNPPanel.Name = "DNPPanel";
            this.DNPPanel.Size = new System.Drawing.Size(970, 575);
            // 
            // TopLine
            // 
            this.TopLine.Location = new System.Drawing.Point(10, 10);
            this.TopLine.Name = "TopLine";
            this.TopLine.Size = new System.Drawing.Size(440, 2);
            // 
            // LabelEventsHeading
            // 
            this.LabelEventsHeading.AutoSize = true;
            this.LabelEventsHeading.Location = new System.Drawing.Point(25, 20);
            this.LabelEventsHeading.Name = "LabelEventsHeading";
            this.LabelEventsHeading.Size = new System.Drawing.Size(238, 13);
            this.LabelEventsHeading.Text = "Events (enabled, with time, class)";
            // 
            // StaticLabel
            // 
            this.StaticLabel.AutoSize = true;
            this.StaticLabel.Location = new System.Drawing.Point(245, 20);
            this.StaticLabel.Name = "StaticLabel";
            this.StaticLabel.Size = new System.Drawing.Size(42, 13);
            this.StaticLabel.Text = "Static";
            // 
            // BinaryEventEnabled
            // 
            this.BinaryEventEnabled.AutoSize = true;
            this.BinaryEventEnabled.Location = new System.Drawing.Point(25, 45);
            this.BinaryEventEnabled.Name = "BinaryEventEnabled";
            this.BinaryEventEnabled.Size = new System.Drawing.Size(75, 17);
            this.BinaryEventEnabled.Text = "Binary";
            // 
            // BinaryEventsWithTime
            // 
            this.BinaryEventsWithTime.AutoSize = true;
            this.BinaryEventsWithTime.Location = new System.Drawing.Point(105, 45);
            this.BinaryEventsWithTime.Name = "BinaryEventsWithTime";
            this.BinaryEventsWithTime.Size = new System.Drawing.Size(75, 17);
            this.BinaryEventsWithTime.Text = "Time";
            // 
            // BinaryClass
            // 
            this.BinaryClass.Location = new System.Drawing.Point(185, 43);
            this.BinaryClass.Name = "BinaryClass";
            this.BinaryClass.ReadOnly = true;
            this.BinaryClass.Size = new System.Drawing.Size(30, 20);
            this.BinaryClass.Text = "1";
            this.BinaryClass.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ChangeObjectClass_Click);
            // 
            // BinaryInClass0
            // 
            this.BinaryInClass0.AutoSize = true;
            this.BinaryInClass0.Location = new System.Drawing.Point(245, 45);
            this.BinaryInClass0.Name = "BinaryInClass0";
            this.BinaryInClass0.Size = new System.Drawing.Size(200, 17);
            this.BinaryInClass0.Text = "Binary in class 0";
            // 
            // AnalogEventEnabled
            // 
            this.AnalogEventEnabled.AutoSize = true;
            this.AnalogEventEnabled.Location = new System.Drawing.Point(25, 70);
            this.AnalogEventEnabled.Name = "AnalogEventEnabled";
            this.AnalogEventEnabled.Size = new System.Drawing.Size(75, 17);
            this.AnalogEventEnabled.Text = "Analog";
            // 
            // AnalogEventsWithTime
            // 
            this.AnalogEventsWithTime.AutoSize = true;
            this.AnalogEventsWithTime.Location = new System.Drawing.Point(105, 70);
            this.AnalogEventsWithTime.Name = "AnalogEventsWithTime";
            this.AnalogEventsWithTime.Size = new System.Drawing.Size(75, 17);
            this.AnalogEventsWithTime.Text = "Time";
            // 
            // AnalogClass
            // 
            this.AnalogClass.Location = new System.Drawing.Point(185, 68);
            this.AnalogClass.Name = "AnalogClass";
            this.AnalogClass.ReadOnly = true;
            this.AnalogClass.Size = new System.Drawing.Size(30, 20);
            this.AnalogClass.Text = "2";
            this.AnalogClass.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ChangeObjectClass_Click);
            // 
            // AnalogInClass0
            // 
            this.AnalogInClass0.AutoSize = true;
            this.AnalogInClass0.Location = new System.Drawing.Point(245, 70);
            this.AnalogInClass0.Name = "AnalogInClass0";
            this.AnalogInClass0.Size = new System.Drawing.Size(200, 17);
            this.AnalogInClass0.Text = "Analog in class 0";
            // 
            // CounterEventEnabled
            // 
            this.CounterEventEnabled.AutoSize = true;
            this.CounterEventEnabled.Location = new System.Drawing.Point(25, 95);
            this.CounterEventEnabled.Name = "CounterEventEnabled";
            this.CounterEventEnabled.Size = new System.Drawing.Size(75, 17);
            this.CounterEventEnabled.Text = "Counter";
            // 
            // CounterEventsWithTime
            // 
            this.CounterEventsWithTime.AutoSize = true;
            this.CounterEventsWithTime.Location = new System.Drawing.Point(105, 95);
            this.CounterEventsWithTime.Name = "CounterEventsWithTime";
            this.CounterEventsWithTime.Size = new System.Drawing.Size(75, 17);
            this.CounterEventsWithTime.Text = "Time";
            // 
            // CounterClass
            // 
            this.CounterClass.Location = new System.Drawing.Point(185, 93);
            this.CounterClass.Name = "CounterClass";
            this.CounterClass.ReadOnly = true;
            this.CounterClass.Size = new System.Drawing.Size(30, 20);
            this.CounterClass.Text = "3";
            this.CounterClass.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ChangeObjectClass_Click);
            // 
            // CounterInClass0
            // 
            this.CounterInClass0.AutoSize = true;
            this.CounterInClass0.Location = new System.Drawing.Point(245, 95);
            this.CounterInClass0.Name = "CounterInClass0";
            this.CounterInClass0.Size = new System.Drawing.Size(200, 17);
            this.CounterInClass0.Text = "Counter in class 0";
            // 
            // FrozenEventEnabled
            // 
            this.FrozenEventEnabled.AutoSize = true;
            this.FrozenEventEnabled.Location = new System.Drawing.Point(25, 120);
            this.FrozenEventEnabled.Name = "FrozenEventEnabled";
            this.FrozenEventEnabled.Size = new System.Drawing.Size(75, 17);
            this.FrozenEventEnabled.Text = "Frozen";
            // 
            // FrozenEventsWithTime
            // 
            this.FrozenEventsWithTime.AutoSize = true;
            this.FrozenEventsWithTime.Location = new System.Drawing.Point(105, 120);
            this.FrozenEventsWithTime.Name = "FrozenEventsWithTime";
            this.FrozenEventsWithTime.Size = new System.Drawing.Size(75, 17);
            this.FrozenEventsWithTime.Text = "Time";
            // 
            // FrozenInClass0
            // 
            this.FrozenInClass0.AutoSize = true;
            this.FrozenInClass0.Location = new System.Drawing.Point(245, 120);
            this.FrozenInClass0.Name = "FrozenInClass0";
            this.FrozenInClass0.Size = new System.Drawing.Size(200, 17);
            this.FrozenInClass0.Text = "Frozen in class 0";
            // 
            // OutstationAnalogSizeGroupBox
            // 
            this.OutstationAnalogSizeGroupBox.Controls.Add(this.OutstationAnalog16Bit);
            this.OutstationAnalogSizeGroupBox.Controls.Add(this.OutstationAnalog32Bit);
            this.OutstationAnalogSizeGroupBox.Controls.Add(this.OutstationAnalogFloat);
            this.OutstationAnalogSizeGroupBox.Location = new System.Drawing.Point(25, 150);
            this.OutstationAnalogSizeGroupBox.Name = "OutstationAnalogSizeGroupBox";
            this.OutstationAnalogSizeGroupBox.Size = new System.Drawing.Size(200, 92);
            this.OutstationAnalogSizeGroupBox.Text = "Analog size";
            this.OutstationAnalogSizeGroupBox.TabStop = false;
            // 
            // OutstationAnalog16Bit
            // 
            this.OutstationAnalog16Bit.AutoSize = true;
            this.OutstationAnalog16Bit.Location = new System.Drawing.Point(10, 20);
            this.OutstationAnalog16Bit.Name = "OutstationAnalog16Bit";
            this.OutstationAnalog16Bit.Size = new System.Drawing.Size(62, 17);
            this.OutstationAnalog16Bit.Text = "16 bit";
            // 
            // OutstationAnalog32Bit
            // 
            this.OutstationAnalog32Bit.AutoSize = true;
            this.OutstationAnalog32Bit.Location = new System.Drawing.Point(10, 43);
            this.OutstationAnalog32Bit.Name = "OutstationAnalog32Bit";
            this.OutstationAnalog32Bit.Size = new System.Drawing.Size(62, 17);
            this.OutstationAnalog32Bit.Text = "32 bit";
            // 
            // OutstationAnalogFloat
            // 
            this.OutstationAnalogFloat.AutoSize = true;
            this.OutstationAnalogFloat.Location = new System.Drawing.Point(10, 66);
            this.OutstationAnalogFloat.Name = "OutstationAnalogFloat";
            this.OutstationAnalogFloat.Size = new System.Drawing.Size(55, 17);
            this.OutstationAnalogFloat.Text = "Float";
            // 
            // OutstationCounterSizePanel
            // 
            this.OutstationCounterSizePanel.Controls.Add(this.OutstationCounter16Bit);
            this.OutstationCounterSizePanel.Controls.Add(this.OutstationCounter32Bit);
            this.OutstationCounterSizePanel.Location = new System.Drawing.Point(25, 250);
            this.OutstationCounterSizePanel.Name = "OutstationCounterSizePanel";
            this.OutstationCounterSizePanel.Size = new System.Drawing.Size(200, 50);
            // 
            // OutstationCounter16Bit
            // 
            this.OutstationCounter16Bit.AutoSize = true;
            this.OutstationCounter16Bit.Location = new System.Drawing.Point(10, 5);
            this.OutstationCounter16Bit.Name = "OutstationCounter16Bit";
            this.OutstationCounter16Bit.Size = new System.Drawing.Size(118, 17);
            this.OutstationCounter16Bit.Text = "Counter 16 bit";
            // 
            // OutstationCounter32Bit
            // 
            this.OutstationCounter32Bit.AutoSize = true;
            this.OutstationCounter32Bit.Location = new System.Drawing.Point(10, 28);
            this.OutstationCounter32Bit.Name = "OutstationCounter32Bit";
            this.OutstationCounter32Bit.Size = new System.Drawing.Size(118, 17);
            this.OutstationCounter32Bit.Text = "Counter 32 bit";
            // 
            // BinaryWithFlags
            // 
            this.BinaryWithFlags.AutoSize = true;
            this.BinaryWithFlags.Location = new System.Drawing.Point(245, 150);
            this.BinaryWithFlags.Name = "BinaryWithFlags";
            this.BinaryWithFlags.Size = new System.Drawing.Size(200, 17);
            this.BinaryWithFlags.Text = "Binary with flags";
            // 
            // AnalogWithFlags
            // 
            this.AnalogWithFlags.AutoSize = true;
            this.AnalogWithFlags.Location = new System.Drawing.Point(245, 175);
            this.AnalogWithFlags.Name = "AnalogWithFlags";
            this.AnalogWithFlags.Size = new System.Drawing.Size(200, 17);
            this.AnalogWithFlags.Text = "Analog with flags";
            // 
            // CounterWithFlags
            // 
            this.CounterWithFlags.AutoSize = true;
            this.CounterWithFlags.Location = new System.Drawing.Point(245, 200);
            this.CounterWithFlags.Name = "CounterWithFlags";
            this.CounterWithFlags.Size = new System.Drawing.Size(200, 17);
            this.CounterWithFlags.Text = "Counter with flags";
            // 
            // FrozenWithFlags
            // 
            this.FrozenWithFlags.AutoSize = true;
            this.FrozenWithFlags.Location = new System.Drawing.Point(245, 225);
            this.FrozenWithFlags.Name = "FrozenWithFlags";
            this.FrozenWithFlags.Size = new System.Drawing.Size(200, 17);
            this.FrozenWithFlags.Text = "Frozen with flags";
            // 
            // FrozenStaticWithTime
            // 
            this.FrozenStaticWithTime.AutoSize = true;
            this.FrozenStaticWithTime.Location = new System.Drawing.Point(245, 250);
            this.FrozenStaticWithTime.Name = "FrozenStaticWithTime";
            this.FrozenStaticWithTime.Size = new System.Drawing.Size(200, 17);
            this.FrozenStaticWithTime.Text = "Frozen with time";
            // 
            // BinaryStatusInGroup0
            // 
            this.BinaryStatusInGroup0.AutoSize = true;
            this.BinaryStatusInGroup0.Location = new System.Drawing.Point(245, 275);
            this.BinaryStatusInGroup0.Name = "BinaryStatusInGroup0";
            this.BinaryStatusInGroup0.Size = new System.Drawing.Size(200, 17);
            this.BinaryStatusInGroup0.Text = "Binary output status in group 0";
            // 
            // AnalogStatusInGroup0
            // 
            this.AnalogStatusInGroup0.AutoSize = true;
            this.AnalogStatusInGroup0.Location = new System.Drawing.Point(245, 300);
            this.AnalogStatusInGroup0.Name = "AnalogStatusInGroup0";
            this.AnalogStatusInGroup0.Size = new System.Drawing.Size(200, 17);
            this.AnalogStatusInGroup0.Text = "Analog output status in group 0";
            // 
            // MiddleLine
            // 
            this.MiddleLine.Location = new System.Drawing.Point(10, 330);
            this.MiddleLine.Name = "MiddleLine";
            this.MiddleLine.Size = new System.Drawing.Size(440, 2);
            // 
            // AnalogDeadbandLabel
            // 
            this.AnalogDeadbandLabel.AutoSize = true;
            this.AnalogDeadbandLabel.Location = new System.Drawing.Point(25, 343);
            this.AnalogDeadbandLabel.Name = "AnalogDeadbandLabel";
            this.AnalogDeadbandLabel.Size = new System.Drawing.Size(100, 13);
            this.AnalogDeadbandLabel.Text = "Analog deadband";
            // 
            // AnalogDeadbandText
            // 
            this.AnalogDeadbandText.Location = new System.Drawing.Point(130, 340);
            this.AnalogDeadbandText.Name = "AnalogDeadbandText";
            this.AnalogDeadbandText.Size = new System.Drawing.Size(60, 20);
            this.AnalogDeadbandText.TextChanged += new System.EventHandler(this.AnalogDeadbandText_TextChanged);
            // 
            // CounterDeadbandLabel
            // 
            this.CounterDeadbandLabel.AutoSize = true;
            this.CounterDeadbandLabel.Location = new System.Drawing.Point(245, 343);
            this.CounterDeadbandLabel.Name = "CounterDeadbandLabel";
            this.CounterDeadbandLabel.Size = new System.Drawing.Size(110, 13);
            this.CounterDeadbandLabel.Text = "Counter deadband";
            // 
            // CounterDeadbandText
            // 
            this.CounterDeadbandText.Location = new System.Drawing.Point(360, 340);
            this.CounterDeadbandText.Name = "CounterDeadbandText";
            this.CounterDeadbandText.Size = new System.Drawing.Size(60, 20);
            this.CounterDeadbandText.TextChanged += new System.EventHandler(this.CounterDeadbandText_TextChanged);
            // 
            // ColdRestartTimeLabel
            // 
            this.ColdRestartTimeLabel.AutoSize = true;
            this.ColdRestartTimeLabel.Location = new System.Drawing.Point(25, 383);
            this.ColdRestartTimeLabel.Name = "ColdRestartTimeLabel";
            this.ColdRestartTimeLabel.Size = new System.Drawing.Size(100, 13);
            this.ColdRestartTimeLabel.Text = "Cold restart time";
            // 
            // ColdRestartTimeText
            // 
            this.ColdRestartTimeText.Location = new System.Drawing.Point(130, 380);
            this.ColdRestartTimeText.Name = "ColdRestartTimeText";
            this.ColdRestartTimeText.Size = new System.Drawing.Size(60, 20);
            // 
            // ApplSizeLabel
            // 
            this.ApplSizeLabel.AutoSize = true;
            this.ApplSizeLabel.Location = new System.Drawing.Point(245, 383);
            this.ApplSizeLabel.Name = "ApplSizeLabel";
            this.ApplSizeLabel.Size = new System.Drawing.Size(110, 13);
            this.ApplSizeLabel.Text = "Max. appl. size";
            // 
            // ApplSizeText
            // 
            this.ApplSizeText.Location = new System.Drawing.Point(360, 380);
            this.ApplSizeText.Name = "ApplSizeText";
            this.ApplSizeText.Size = new System.Drawing.Size(60, 20);
            this.ApplSizeText.Text = "2048";
            this.ApplSizeText.Leave += new System.EventHandler(this.ApplSizeLeave);
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(25, 408);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(100, 13);
            this.label35.Text = "SBO timeout (s)";
            // 
            // SBOTimeout
            // 
            this.SBOTimeout.Location = new System.Drawing.Point(130, 405);
            this.SBOTimeout.Name = "SBOTimeout";
            this.SBOTimeout.Size = new System.Drawing.Size(60, 20);
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(245, 408);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(110, 13);
            this.label36.Text = "SBO delay";
            // 
            // SBODelay
            // 
            this.SBODelay.Location = new System.Drawing.Point(360, 405);
            this.SBODelay.Name = "SBODelay";
            this.SBODelay.Size = new System.Drawing.Size(60, 20);
            // 
            // AllowBinarySBO
            // 
            this.AllowBinarySBO.AutoSize = true;
            this.AllowBinarySBO.Location = new System.Drawing.Point(25, 435);
            this.AllowBinarySBO.Name = "AllowBinarySBO";
            this.AllowBinarySBO.Size = new System.Drawing.Size(200, 17);
            this.AllowBinarySBO.Text = "Allow binary SBO";
            // 
            // AllowBinaryDirect
            // 
            this.AllowBinaryDirect.AutoSize = true;
            this.AllowBinaryDirect.Location = new System.Drawing.Point(245, 435);
            this.AllowBinaryDirect.Name = "AllowBinaryDirect";
            this.AllowBinaryDirect.Size = new System.Drawing.Size(200, 17);
            this.AllowBinaryDirect.Text = "Allow binary direct";
            // 
            // AllowAnalogSBO
            // 
            this.AllowAnalogSBO.AutoSize = true;
            this.AllowAnalogSBO.Location = new System.Drawing.Point(25, 460);
            this.AllowAnalogSBO.Name = "AllowAnalogSBO";
            this.AllowAnalogSBO.Size = new System.Drawing.Size(200, 17);
            this.AllowAnalogSBO.Text = "Allow analog SBO";
            // 
            // AllowAnalogDirect
            // 
            this.AllowAnalogDirect.AutoSize = true;
            this.AllowAnalogDirect.Location = new System.Drawing.Point(245, 460);
            this.AllowAnalogDirect.Name = "AllowAnalogDirect";
            this.AllowAnalogDirect.Size = new System.Drawing.Size(200, 17);
            this.AllowAnalogDirect.Text = "Allow analog direct";
            // 
            // SubsetLevels
            // 
            this.SubsetLevels.Controls.Add(this.ssnone);
            this.SubsetLevels.Controls.Add(this.ss1);
            this.SubsetLevels.Controls.Add(this.ss2);
            this.SubsetLevels.Controls.Add(this.ss3);
            this.SubsetLevels.Controls.Add(this.ssframe);
            this.SubsetLevels.Location = new System.Drawing.Point(25, 490);
            this.SubsetLevels.Name = "SubsetLevels";
            this.SubsetLevels.Size = new System.Drawing.Size(410, 45);
            this.SubsetLevels.Text = "Subset level";
            this.SubsetLevels.TabStop = false;
            // 
            // ssnone
            // 
            this.ssnone.AutoSize = true;
            this.ssnone.Checked = true;
            this.ssnone.Location = new System.Drawing.Point(10, 18);
            this.ssnone.Name = "ssnone";
            this.ssnone.Size = new System.Drawing.Size(60, 17);
            this.ssnone.Text = "None";
            this.ssnone.CheckedChanged += new System.EventHandler(this.ssnoneCheckChanged);
            // 
            // ss1
            // 
            this.ss1.AutoSize = true;
            this.ss1.Location = new System.Drawing.Point(80, 18);
            this.ss1.Name = "ss1";
            this.ss1.Size = new System.Drawing.Size(60, 17);
            this.ss1.Text = "Level 1";
            this.ss1.CheckedChanged += new System.EventHandler(this.ss1CheckChanged);
            // 
            // ss2
            // 
            this.ss2.AutoSize = true;
            this.ss2.Location = new System.Drawing.Point(150, 18);
            this.ss2.Name = "ss2";
            this.ss2.Size = new System.Drawing.Size(60, 17);
            this.ss2.Text = "Level 2";
            this.ss2.CheckedChanged += new System.EventHandler(this.ss2CheckChanged);
            // 
            // ss3
            // 
            this.ss3.AutoSize = true;
            this.ss3.Location = new System.Drawing.Point(220, 18);
            this.ss3.Name = "ss3";
            this.ss3.Size = new System.Drawing.Size(60, 17);
            this.ss3.Text = "Level 3";
            this.ss3.CheckedChanged += new System.EventHandler(this.ss3CheckChanged);
            // 
            // ssframe
            // 
            this.ssframe.AutoSize = true;
            this.ssframe.Location = new System.Drawing.Point(290, 18);
            this.ssframe.Name = "ssframe";
            this.ssframe.Size = new System.Drawing.Size(60, 17);
            this.ssframe.Text = "Frame";
            this.ssframe.CheckedChanged += new System.EventHandler(this.ssframeCheckChanged);
            // 
            // BottomLine
            // 
            this.BottomLine.Location = new System.Drawing.Point(10, 545);
            this.BottomLine.Name = "BottomLine";
            this.BottomLine.Size = new System.Drawing.Size(440, 2);
            // 
            // SourceDestGroupBox
            // 
            this.SourceDestGroupBox.Controls.Add(this.label25);
            this.SourceDestGroupBox.Controls.Add(this.MasterDNPAdrs);
            this.SourceDestGroupBox.Controls.Add(this.label26);
            this.SourceDestGroupBox.Controls.Add(this.OutstationDNPAdrs);
            this.SourceDestGroupBox.Location = new System.Drawing.Point(465, 10);
            this.SourceDestGroupBox.Name = "SourceDestGroupBox";
            this.SourceDestGroupBox.Size = new System.Drawing.Size(235, 75);
            this.SourceDestGroupBox.Text = "DNP3 addresses";
            this.SourceDestGroupBox.TabStop = false;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(10, 23);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(42, 13);
            this.label25.Text = "Master";
            // 
            // MasterDNPAdrs
            // 
            this.MasterDNPAdrs.Location = new System.Drawing.Point(100, 20);
            this.MasterDNPAdrs.Name = "MasterDNPAdrs";
            this.MasterDNPAdrs.Size = new System.Drawing.Size(60, 20);
            this.MasterDNPAdrs.Text = "2";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(10, 48);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(70, 13);
            this.label26.Text = "Outstation";
            // 
            // OutstationDNPAdrs
            // 
            this.OutstationDNPAdrs.Location = new System.Drawing.Point(100, 45);
            this.OutstationDNPAdrs.Name = "OutstationDNPAdrs";
            this.OutstationDNPAdrs.Size = new System.Drawing.Size(60, 20);
            this.OutstationDNPAdrs.Text = "1";
            // 
            // OptionsGroupBox
            // 
            this.OptionsGroupBox.Controls.Add(this.AlwaysSyncSerial);
            this.OptionsGroupBox.Controls.Add(this.ConfirmedUserData);
            this.OptionsGroupBox.Controls.Add(this.Unsolicited);
            this.OptionsGroupBox.Controls.Add(this.OutstationResetLinkAtStartup);
            this.OptionsGroupBox.Location = new System.Drawing.Point(465, 90);
            this.OptionsGroupBox.Name = "OptionsGroupBox";
            this.OptionsGroupBox.Size = new System.Drawing.Size(235, 120);
            this.OptionsGroupBox.Text = "Options";
            this.OptionsGroupBox.TabStop = false;
            // 
            // AlwaysSyncSerial
            // 
            this.AlwaysSyncSerial.AutoSize = true;
            this.AlwaysSyncSerial.Location = new System.Drawing.Point(10, 20);
            this.AlwaysSyncSerial.Name = "AlwaysSyncSerial";
            this.AlwaysSyncSerial.Size = new System.Drawing.Size(200, 17);
            this.AlwaysSyncSerial.Text = "Always serial time sync";
            // 
            // ConfirmedUserData
            // 
            this.ConfirmedUserData.AutoSize = true;
            this.ConfirmedUserData.Location = new System.Drawing.Point(10, 45);
            this.ConfirmedUserData.Name = "ConfirmedUserData";
            this.ConfirmedUserData.Size = new System.Drawing.Size(200, 17);
            this.ConfirmedUserData.Text = "Confirmed user data";
            // 
            // Unsolicited
            // 
            this.Unsolicited.AutoSize = true;
            this.Unsolicited.Location = new System.Drawing.Point(10, 70);
            this.Unsolicited.Name = "Unsolicited";
            this.Unsolicited.Size = new System.Drawing.Size(200, 17);
            this.Unsolicited.Text = "Unsolicited";
            // 
            // OutstationResetLinkAtStartup
            // 
            this.OutstationResetLinkAtStartup.AutoSize = true;
            this.OutstationResetLinkAtStartup.Location = new System.Drawing.Point(10, 95);
            this.OutstationResetLinkAtStartup.Name = "OutstationResetLinkAtStartup";
            this.OutstationResetLinkAtStartup.Size = new System.Drawing.Size(215, 17);
            this.OutstationResetLinkAtStartup.Text = "Outstation reset link at startup";
            // 
            // MasterSettingsPanel
            // 
            this.MasterSettingsPanel.Controls.Add(this.RequestVariationGroupBox);
            this.MasterSettingsPanel.Controls.Add(this.MasterAnalogSizeGroupBox);
            this.MasterSettingsPanel.Controls.Add(this.BroadcastOptions);
            this.MasterSettingsPanel.Controls.Add(this.IgnoreIINsGroupBox);
            this.MasterSettingsPanel.Location = new System.Drawing.Point(465, 220);
            this.MasterSettingsPanel.Name = "MasterSettingsPanel";
            this.MasterSettingsPanel.Size = new System.Drawing.Size(235, 345);
            // 
            // RequestVariationGroupBox
            // 
            this.RequestVariationGroupBox.Controls.Add(this.VAny);
            this.RequestVariationGroupBox.Controls.Add(this.VWithFlags);
            this.RequestVariationGroupBox.Controls.Add(this.VNoFlags);
            this.RequestVariationGroupBox.Controls.Add(this.VWithTime);
            this.RequestVariationGroupBox.Controls.Add(this.VWithRelativeTime);
            this.RequestVariationGroupBox.Location = new System.Drawing.Point(5, 5);
            this.RequestVariationGroupBox.Name = "RequestVariationGroupBox";
            this.RequestVariationGroupBox.Size = new System.Drawing.Size(225, 90);
            this.RequestVariationGroupBox.Text = "Master request variation";
            this.RequestVariationGroupBox.TabStop = false;
            // 
            // VAny
            // 
            this.VAny.AutoSize = true;
            this.VAny.Checked = true;
            this.VAny.Location = new System.Drawing.Point(10, 20);
            this.VAny.Name = "VAny";
            this.VAny.Size = new System.Drawing.Size(90, 17);
            this.VAny.Text = "Any";
            this.VAny.CheckedChanged += new System.EventHandler(this.RecalculateVariations_EventHandler);
            // 
            // VWithFlags
            // 
            this.VWithFlags.AutoSize = true;
            this.VWithFlags.Location = new System.Drawing.Point(110, 20);
            this.VWithFlags.Name = "VWithFlags";
            this.VWithFlags.Size = new System.Drawing.Size(100, 17);
            this.VWithFlags.Text = "With flags";
            this.VWithFlags.CheckedChanged += new System.EventHandler(this.RecalculateVariations_EventHandler);
            // 
            // VNoFlags
            // 
            this.VNoFlags.AutoSize = true;
            this.VNoFlags.Location = new System.Drawing.Point(10, 43);
            this.VNoFlags.Name = "VNoFlags";
            this.VNoFlags.Size = new System.Drawing.Size(90, 17);
            this.VNoFlags.Text = "No flags";
            this.VNoFlags.CheckedChanged += new System.EventHandler(this.RecalculateVariations_EventHandler);
            // 
            // VWithTime
            // 
            this.VWithTime.AutoSize = true;
            this.VWithTime.Location = new System.Drawing.Point(110, 43);
            this.VWithTime.Name = "VWithTime";
            this.VWithTime.Size = new System.Drawing.Size(100, 17);
            this.VWithTime.Text = "With time";
            this.VWithTime.CheckedChanged += new System.EventHandler(this.RecalculateVariations_EventHandler);
            // 
            // VWithRelativeTime
            // 
            this.VWithRelativeTime.AutoSize = true;
            this.VWithRelativeTime.Location = new System.Drawing.Point(10, 66);
            this.VWithRelativeTime.Name = "VWithRelativeTime";
            this.VWithRelativeTime.Size = new System.Drawing.Size(150, 17);
            this.VWithRelativeTime.Text = "With relative time";
            this.VWithRelativeTime.CheckedChanged += new System.EventHandler(this.RecalculateVariations_EventHandler);
            // 
            // MasterAnalogSizeGroupBox
            // 
            this.MasterAnalogSizeGroupBox.Controls.Add(this.UseAny);
            this.MasterAnalogSizeGroupBox.Controls.Add(this.Use16Bit);
            this.MasterAnalogSizeGroupBox.Controls.Add(this.Use32Bit);
            this.MasterAnalogSizeGroupBox.Controls.Add(this.UseFloat);
            this.MasterAnalogSizeGroupBox.Location = new System.Drawing.Point(5, 100);
            this.MasterAnalogSizeGroupBox.Name = "MasterAnalogSizeGroupBox";
            this.MasterAnalogSizeGroupBox.Size = new System.Drawing.Size(225, 65);
            this.MasterAnalogSizeGroupBox.Text = "Master analog size";
            this.MasterAnalogSizeGroupBox.TabStop = false;
            // 
            // UseAny
            // 
            this.UseAny.AutoSize = true;
            this.UseAny.Checked = true;
            this.UseAny.Location = new System.Drawing.Point(10, 20);
            this.UseAny.Name = "UseAny";
            this.UseAny.Size = new System.Drawing.Size(90, 17);
            this.UseAny.Text = "Any";
            this.UseAny.CheckedChanged += new System.EventHandler(this.RecalculateVariations_EventHandler);
            // 
            // Use16Bit
            // 
            this.Use16Bit.AutoSize = true;
            this.Use16Bit.Location = new System.Drawing.Point(110, 20);
            this.Use16Bit.Name = "Use16Bit";
            this.Use16Bit.Size = new System.Drawing.Size(100, 17);
            this.Use16Bit.Text = "16 bit";
            this.Use16Bit.CheckedChanged += new System.EventHandler(this.RecalculateVariations_EventHandler);
            // 
            // Use32Bit
            // 
            this.Use32Bit.AutoSize = true;
            this.Use32Bit.Location = new System.Drawing.Point(10, 43);
            this.Use32Bit.Name = "Use32Bit";
            this.Use32Bit.Size = new System.Drawing.Size(90, 17);
            this.Use32Bit.Text = "32 bit";
            this.Use32Bit.CheckedChanged += new System.EventHandler(this.RecalculateVariations_EventHandler);
            // 
            // UseFloat
            // 
            this.UseFloat.AutoSize = true;
            this.UseFloat.Location = new System.Drawing.Point(110, 43);
            this.UseFloat.Name = "UseFloat";
            this.UseFloat.Size = new System.Drawing.Size(100, 17);
            this.UseFloat.Text = "Float";
            this.UseFloat.CheckedChanged += new System.EventHandler(this.RecalculateVariations_EventHandler);
            // 
            // BroadcastOptions
            // 
            this.BroadcastOptions.Controls.Add(this.BFFFD);
            this.BroadcastOptions.Controls.Add(this.BFFFE);
            this.BroadcastOptions.Controls.Add(this.BFFFF);
            this.BroadcastOptions.Location = new System.Drawing.Point(5, 170);
            this.BroadcastOptions.Name = "BroadcastOptions";
            this.BroadcastOptions.Size = new System.Drawing.Size(225, 45);
            this.BroadcastOptions.Text = "Broadcast address";
            this.BroadcastOptions.TabStop = false;
            // 
            // BFFFD
            // 
            this.BFFFD.AutoSize = true;
            this.BFFFD.Location = new System.Drawing.Point(10, 20);
            this.BFFFD.Name = "BFFFD";
            this.BFFFD.Size = new System.Drawing.Size(60, 17);
            this.BFFFD.Text = "FFFD";
            // 
            // BFFFE
            // 
            this.BFFFE.AutoSize = true;
            this.BFFFE.Location = new System.Drawing.Point(75, 20);
            this.BFFFE.Name = "BFFFE";
            this.BFFFE.Size = new System.Drawing.Size(60, 17);
            this.BFFFE.Text = "FFFE";
            // 
            // BFFFF
            // 
            this.BFFFF.AutoSize = true;
            this.BFFFF.Location = new System.Drawing.Point(140, 20);
            this.BFFFF.Name = "BFFFF";
            this.BFFFF.Size = new System.Drawing.Size(60, 17);
            this.BFFFF.Text = "FFFF";
            // 
            // IgnoreIINsGroupBox
            // 
            this.IgnoreIINsGroupBox.Controls.Add(this.IgnoreIINsNever);
            this.IgnoreIINsGroupBox.Controls.Add(this.IgnoreIINsOnce);
            this.IgnoreIINsGroupBox.Controls.Add(this.IgnoreIINsOccasionally);
            this.IgnoreIINsGroupBox.Controls.Add(this.IgnoreIINsAlways);
            this.IgnoreIINsGroupBox.Controls.Add(this.IIN_IgnoreNeedTime);
            this.IgnoreIINsGroupBox.Controls.Add(this.IIN_IgnoreDeviceRestart);
            this.IgnoreIINsGroupBox.Location = new System.Drawing.Point(5, 220);
            this.IgnoreIINsGroupBox.Name = "IgnoreIINsGroupBox";
            this.IgnoreIINsGroupBox.Size = new System.Drawing.Size(225, 115);
            this.IgnoreIINsGroupBox.Text = "Ignore IINs";
            this.IgnoreIINsGroupBox.TabStop = false;
            // 
            // IgnoreIINsNever
            // 
            this.IgnoreIINsNever.AutoSize = true;
            this.IgnoreIINsNever.Checked = true;
            this.IgnoreIINsNever.Location = new System.Drawing.Point(10, 20);
            this.IgnoreIINsNever.Name = "IgnoreIINsNever";
            this.IgnoreIINsNever.Size = new System.Drawing.Size(90, 17);
            this.IgnoreIINsNever.Text = "Never";
            // 
            // IgnoreIINsOnce
            // 
            this.IgnoreIINsOnce.AutoSize = true;
            this.IgnoreIINsOnce.Location = new System.Drawing.Point(110, 20);
            this.IgnoreIINsOnce.Name = "IgnoreIINsOnce";
            this.IgnoreIINsOnce.Size = new System.Drawing.Size(90, 17);
            this.IgnoreIINsOnce.Text = "Once";
            // 
            // IgnoreIINsOccasionally
            // 
            this.IgnoreIINsOccasionally.AutoSize = true;
            this.IgnoreIINsOccasionally.Location = new System.Drawing.Point(10, 43);
            this.IgnoreIINsOccasionally.Name = "IgnoreIINsOccasionally";
            this.IgnoreIINsOccasionally.Size = new System.Drawing.Size(95, 17);
            this.IgnoreIINsOccasionally.Text = "Occasionally";
            // 
            // IgnoreIINsAlways
            // 
            this.IgnoreIINsAlways.AutoSize = true;
            this.IgnoreIINsAlways.Location = new System.Drawing.Point(110, 43);
            this.IgnoreIINsAlways.Name = "IgnoreIINsAlways";
            this.IgnoreIINsAlways.Size = new System.Drawing.Size(90, 17);
            this.IgnoreIINsAlways.Text = "Always";
            // 
            // IIN_IgnoreNeedTime
            // 
            this.IIN_IgnoreNeedTime.AutoSize = true;
            this.IIN_IgnoreNeedTime.Location = new System.Drawing.Point(10, 68);
            this.IIN_IgnoreNeedTime.Name = "IIN_IgnoreNeedTime";
            this.IIN_IgnoreNeedTime.Size = new System.Drawing.Size(150, 17);
            this.IIN_IgnoreNeedTime.Text = "Need time";
            // 
            // IIN_IgnoreDeviceRestart
            // 
            this.IIN_IgnoreDeviceRestart.AutoSize = true;
            this.IIN_IgnoreDeviceRestart.Location = new System.Drawing.Point(10, 91);
            this.IIN_IgnoreDeviceRestart.Name = "IIN_IgnoreDeviceRestart";
            this.IIN_IgnoreDeviceRestart.Size = new System.Drawing.Size(150, 17);
            this.IIN_IgnoreDeviceRestart.Text = "Device restart";
            // 
            // ForceCRCErrorGroupBox
            // 
            this.ForceCRCErrorGroupBox.Controls.Add(this.CRCErrorNever);
            this.ForceCRCErrorGroupBox.Controls.Add(this.CRCErrorOnce);
            this.ForceCRCErrorGroupBox.Controls.Add(this.CRCErrorOccasionally);
            this.ForceCRCErrorGroupBox.Controls.Add(this.CRCErrorAlways);
            this.ForceCRCErrorGroupBox.Location = new System.Drawing.Point(715, 10);
            this.ForceCRCErrorGroupBox.Name = "ForceCRCErrorGroupBox";
            this.ForceCRCErrorGroupBox.Size = new System.Drawing.Size(245, 65);
            this.ForceCRCErrorGroupBox.Text = "Force CRC error";
            this.ForceCRCErrorGroupBox.TabStop = false;
            // 
            // CRCErrorNever
            // 
            this.CRCErrorNever.AutoSize = true;
            this.CRCErrorNever.Checked = true;
            this.CRCErrorNever.Location = new System.Drawing.Point(10, 20);
            this.CRCErrorNever.Name = "CRCErrorNever";
            this.CRCErrorNever.Size = new System.Drawing.Size(90, 17);
            this.CRCErrorNever.Text = "Never";
            // 
            // CRCErrorOnce
            // 
            this.CRCErrorOnce.AutoSize = true;
            this.CRCErrorOnce.Location = new System.Drawing.Point(110, 20);
            this.CRCErrorOnce.Name = "CRCErrorOnce";
            this.CRCErrorOnce.Size = new System.Drawing.Size(90, 17);
            this.CRCErrorOnce.Text = "Once";
            // 
            // CRCErrorOccasionally
            // 
            this.CRCErrorOccasionally.AutoSize = true;
            this.CRCErrorOccasionally.Location = new System.Drawing.Point(10, 43);
            this.CRCErrorOccasionally.Name = "CRCErrorOccasionally";
            this.CRCErrorOccasionally.Size = new System.Drawing.Size(95, 17);
            this.CRCErrorOccasionally.Text = "Occasionally";
            // 
            // CRCErrorAlways
            // 
            this.CRCErrorAlways.AutoSize = true;
            this.CRCErrorAlways.Location = new System.Drawing.Point(110, 43);
            this.CRCErrorAlways.Name = "CRCErrorAlways";
            this.CRCErrorAlways.Size = new System.Drawing.Size(90, 17);
            this.CRCErrorAlways.Text = "Always";
            // 
            // ForceNoApplConfirmErrorGroupBox
            // 
            this.ForceNoApplConfirmErrorGroupBox.Controls.Add(this.NoApplConfirmErrorNever);
            this.ForceNoApplConfirmErrorGroupBox.Controls.Add(this.NoApplConfirmErrorOnce);
            this.ForceNoApplConfirmErrorGroupBox.Controls.Add(this.NoApplConfirmErrorOccasionally);
            this.ForceNoApplConfirmErrorGroupBox.Controls.Add(this.NoApplConfirmErrorAlways);
            this.ForceNoApplConfirmErrorGroupBox.Location = new System.Drawing.Point(715, 80);
            this.ForceNoApplConfirmErrorGroupBox.Name = "ForceNoApplConfirmErrorGroupBox";
            this.ForceNoApplConfirmErrorGroupBox.Size = new System.Drawing.Size(245, 65);
            this.ForceNoApplConfirmErrorGroupBox.Text = "No application confirm";
            this.ForceNoApplConfirmErrorGroupBox.TabStop = false;
            // 
            // NoApplConfirmErrorNever
            // 
            this.NoApplConfirmErrorNever.AutoSize = true;
            this.NoApplConfirmErrorNever.Checked = true;
            this.NoApplConfirmErrorNever.Location = new System.Drawing.Point(10, 20);
            this.NoApplConfirmErrorNever.Name = "NoApplConfirmErrorNever";
            this.NoApplConfirmErrorNever.Size = new System.Drawing.Size(90, 17);
            this.NoApplConfirmErrorNever.Text = "Never";
            // 
            // NoApplConfirmErrorOnce
            // 
            this.NoApplConfirmErrorOnce.AutoSize = true;
            this.NoApplConfirmErrorOnce.Location = new System.Drawing.Point(110, 20);
            this.NoApplConfirmErrorOnce.Name = "NoApplConfirmErrorOnce";
            this.NoApplConfirmErrorOnce.Size = new System.Drawing.Size(90, 17);
            this.NoApplConfirmErrorOnce.Text = "Once";
            // 
            // NoApplConfirmErrorOccasionally
            // 
            this.NoApplConfirmErrorOccasionally.AutoSize = true;
            this.NoApplConfirmErrorOccasionally.Location = new System.Drawing.Point(10, 43);
            this.NoApplConfirmErrorOccasionally.Name = "NoApplConfirmErrorOccasionally";
            this.NoApplConfirmErrorOccasionally.Size = new System.Drawing.Size(95, 17);
            this.NoApplConfirmErrorOccasionally.Text = "Occasionally";
            // 
            // NoApplConfirmErrorAlways
            // 
            this.NoApplConfirmErrorAlways.AutoSize = true;
            this.NoApplConfirmErrorAlways.Location = new System.Drawing.Point(110, 43);
            this.NoApplConfirmErrorAlways.Name = "NoApplConfirmErrorAlways";
            this.NoApplConfirmErrorAlways.Size = new System.Drawing.Size(90, 17);
            this.NoApplConfirmErrorAlways.Text = "Always";
            // 
            // NoAckConfirmedUserDataGroupBox
            // 
            this.NoAckConfirmedUserDataGroupBox.Controls.Add(this.NoAckConfirmedUserDataNever);
            this.NoAckConfirmedUserDataGroupBox.Controls.Add(this.NoAckConfirmedUserDataOnce);
            this.NoAckConfirmedUserDataGroupBox.Controls.Add(this.NoAckConfirmedUserDataOccasionally);
            this.NoAckConfirmedUserDataGroupBox.Controls.Add(this.NoAckConfirmedUserDataAlways);
            this.NoAckConfirmedUserDataGroupBox.Location = new System.Drawing.Point(715, 150);
            this.NoAckConfirmedUserDataGroupBox.Name = "NoAckConfirmedUserDataGroupBox";
            this.NoAckConfirmedUserDataGroupBox.Size = new System.Drawing.Size(245, 65);
            this.NoAckConfirmedUserDataGroupBox.Text = "No ack for confirmed user data";
            this.NoAckConfirmedUserDataGroupBox.TabStop = false;
            // 
            // NoAckConfirmedUserDataNever
            // 
            this.NoAckConfirmedUserDataNever.AutoSize = true;
            this.NoAckConfirmedUserDataNever.Checked = true;
            this.NoAckConfirmedUserDataNever.Location = new System.Drawing.Point(10, 20);
            this.NoAckConfirmedUserDataNever.Name = "NoAckConfirmedUserDataNever";
            this.NoAckConfirmedUserDataNever.Size = new System.Drawing.Size(90, 17);
            this.NoAckConfirmedUserDataNever.Text = "Never";
            // 
            // NoAckConfirmedUserDataOnce
            // 
            this.NoAckConfirmedUserDataOnce.AutoSize = true;
            this.NoAckConfirmedUserDataOnce.Location = new System.Drawing.Point(110, 20);
            this.NoAckConfirmedUserDataOnce.Name = "NoAckConfirmedUserDataOnce";
            this.NoAckConfirmedUserDataOnce.Size = new System.Drawing.Size(90, 17);
            this.NoAckConfirmedUserDataOnce.Text = "Once";
            // 
            // NoAckConfirmedUserDataOccasionally
            // 
            this.NoAckConfirmedUserDataOccasionally.AutoSize = true;
            this.NoAckConfirmedUserDataOccasionally.Location = new System.Drawing.Point(10, 43);
            this.NoAckConfirmedUserDataOccasionally.Name = "NoAckConfirmedUserDataOccasionally";
            this.NoAckConfirmedUserDataOccasionally.Size = new System.Drawing.Size(95, 17);
            this.NoAckConfirmedUserDataOccasionally.Text = "Occasionally";
            // 
            // NoAckConfirmedUserDataAlways
            // 
            this.NoAckConfirmedUserDataAlways.AutoSize = true;
            this.NoAckConfirmedUserDataAlways.Location = new System.Drawing.Point(110, 43);
            this.NoAckConfirmedUserDataAlways.Name = "NoAckConfirmedUserDataAlways";
            this.NoAckConfirmedUserDataAlways.Size = new System.Drawing.Size(90, 17);
            this.NoAckConfirmedUserDataAlways.Text = "Always";
            // 
            // NoResetLinkAfterNACKGroupBox
            // 
            this.NoResetLinkAfterNACKGroupBox.Controls.Add(this.NoResetLinkAfterNACKNever);
            this.NoResetLinkAfterNACKGroupBox.Controls.Add(this.NoResetLinkAfterNACKOnce);
            this.NoResetLinkAfterNACKGroupBox.Controls.Add(this.NoResetLinkAfterNACKOccasionally);
            this.NoResetLinkAfterNACKGroupBox.Controls.Add(this.NoResetLinkAfterNACKAlways);
            this.NoResetLinkAfterNACKGroupBox.Location = new System.Drawing.Point(715, 220);
            this.NoResetLinkAfterNACKGroupBox.Name = "NoResetLinkAfterNACKGroupBox";
            this.NoResetLinkAfterNACKGroupBox.Size = new System.Drawing.Size(245, 65);
            this.NoResetLinkAfterNACKGroupBox.Text = "No reset link after NACK";
            this.NoResetLinkAfterNACKGroupBox.TabStop = false;
            // 
            // NoResetLinkAfterNACKNever
            // 
            this.NoResetLinkAfterNACKNever.AutoSize = true;
            this.NoResetLinkAfterNACKNever.Checked = true;
            this.NoResetLinkAfterNACKNever.Location = new System.Drawing.Point(10, 20);
            this.NoResetLinkAfterNACKNever.Name = "NoResetLinkAfterNACKNever";
            this.NoResetLinkAfterNACKNever.Size = new System.Drawing.Size(90, 17);
            this.NoResetLinkAfterNACKNever.Text = "Never";
            // 
            // NoResetLinkAfterNACKOnce
            // 
            this.NoResetLinkAfterNACKOnce.AutoSize = true;
            this.NoResetLinkAfterNACKOnce.Location = new System.Drawing.Point(110, 20);
            this.NoResetLinkAfterNACKOnce.Name = "NoResetLinkAfterNACKOnce";
            this.NoResetLinkAfterNACKOnce.Size = new System.Drawing.Size(90, 17);
            this.NoResetLinkAfterNACKOnce.Text = "Once";
            // 
            // NoResetLinkAfterNACKOccasionally
            // 
            this.NoResetLinkAfterNACKOccasionally.AutoSize = true;
            this.NoResetLinkAfterNACKOccasionally.Location = new System.Drawing.Point(10, 43);
            this.NoResetLinkAfterNACKOccasionally.Name = "NoResetLinkAfterNACKOccasionally";
            this.NoResetLinkAfterNACKOccasionally.Size = new System.Drawing.Size(95, 17);
            this.NoResetLinkAfterNACKOccasionally.Text = "Occasionally";
            // 
            // NoResetLinkAfterNACKAlways
            // 
            this.NoResetLinkAfterNACKAlways.AutoSize = true;
            this.NoResetLinkAfterNACKAlways.Location = new System.Drawing.Point(110, 43);
            this.NoResetLinkAfterNACKAlways.Name = "NoResetLinkAfterNACKAlways";
            this.NoResetLinkAfterNACKAlways.Size = new System.Drawing.Size(90, 17);
            this.NoResetLinkAfterNACKAlways.Text = "Always";
            // 
            // DoNotIncrementApplSeqGroupBox
            // 
            this.DoNotIncrementApplSeqGroupBox.Controls.Add(this.DoNotIncrementApplSeqNever);
            this.DoNotIncrementApplSeqGroupBox.Controls.Add(this.DoNotIncrementApplSeqOnce);
            this.DoNotIncrementApplSeqGroupBox.Controls.Add(this.DoNotIncrementApplSeqOccasionally);
            this.DoNotIncrementApplSeqGroupBox.Controls.Add(this.DoNotIncrementApplSeqAlways);
            this.DoNotIncrementApplSeqGroupBox.Location = new System.Drawing.Point(715, 290);
            this.DoNotIncrementApplSeqGroupBox.Name = "DoNotIncrementApplSeqGroupBox";
            this.DoNotIncrementApplSeqGroupBox.Size = new System.Drawing.Size(245, 65);
            this.DoNotIncrementApplSeqGroupBox.Text = "Do not increment application sequence";
            this.DoNotIncrementApplSeqGroupBox.TabStop = false;
            // 
            // DoNotIncrementApplSeqNever
            // 
            this.DoNotIncrementApplSeqNever.AutoSize = true;
            this.DoNotIncrementApplSeqNever.Checked = true;
            this.DoNotIncrementApplSeqNever.Location = new System.Drawing.Point(10, 20);
            this.DoNotIncrementApplSeqNever.Name = "DoNotIncrementApplSeqNever";
            this.DoNotIncrementApplSeqNever.Size = new System.Drawing.Size(90, 17);
            this.DoNotIncrementApplSeqNever.Text = "Never";
            // 
            // DoNotIncrementApplSeqOnce
            // 
            this.DoNotIncrementApplSeqOnce.AutoSize = true;
            this.DoNotIncrementApplSeqOnce.Location = new System.Drawing.Point(110, 20);
            this.DoNotIncrementApplSeqOnce.Name = "DoNotIncrementApplSeqOnce";
            this.DoNotIncrementApplSeqOnce.Size = new System.Drawing.Size(90, 17);
            this.DoNotIncrementApplSeqOnce.Text = "Once";
            // 
            // DoNotIncrementApplSeqOccasionally
            // 
            this.DoNotIncrementApplSeqOccasionally.AutoSize = true;
            this.DoNotIncrementApplSeqOccasionally.Location = new System.Drawing.Point(10, 43);
            this.DoNotIncrementApplSeqOccasionally.Name = "DoNotIncrementApplSeqOccasionally";
            this.DoNotIncrementApplSeqOccasionally.Size = new System.Drawing.Size(95, 17);
            this.DoNotIncrementApplSeqOccasionally.Text = "Occasionally";
            // 
            // DoNotIncrementApplSeqAlways
            // 
            this.DoNotIncrementApplSeqAlways.AutoSize = true;
            this.DoNotIncrementApplSeqAlways.Location = new System.Drawing.Point(110, 43);
            this.DoNotIncrementApplSeqAlways.Name = "DoNotIncrementApplSeqAlways";
            this.DoNotIncrementApplSeqAlways.Size = new System.Drawing.Size(90, 17);
            this.DoNotIncrementApplSeqAlways.Text = "Always";
            // 
            // SetExtraIINsGroupBox
            // 
            this.SetExtraIINsGroupBox.Controls.Add(this.SetExtraIINsNever);
            this.SetExtraIINsGroupBox.Controls.Add(this.SetExtraIINsOnce);
            this.SetExtraIINsGroupBox.Controls.Add(this.SetExtraIINsOccasionally);
            this.SetExtraIINsGroupBox.Controls.Add(this.SetExtraIINsAlways);
            this.SetExtraIINsGroupBox.Controls.Add(this.IIN_NeedTime);
            this.SetExtraIINsGroupBox.Controls.Add(this.IIN_DeviceRestart);
            this.SetExtraIINsGroupBox.Controls.Add(this.IIN_DeviceTrouble);
            this.SetExtraIINsGroupBox.Controls.Add(this.IIN_LocalControl);
            this.SetExtraIINsGroupBox.Controls.Add(this.IIN_ConfigCorrupt);
            this.SetExtraIINsGroupBox.Controls.Add(this.IIN_BufferOverflow);
            this.SetExtraIINsGroupBox.Location = new System.Drawing.Point(715, 360);
            this.SetExtraIINsGroupBox.Name = "SetExtraIINsGroupBox";
            this.SetExtraIINsGroupBox.Size = new System.Drawing.Size(245, 140);
            this.SetExtraIINsGroupBox.Text = "Set extra IINs";
            this.SetExtraIINsGroupBox.TabStop = false;
            // 
            // SetExtraIINsNever
            // 
            this.SetExtraIINsNever.AutoSize = true;
            this.SetExtraIINsNever.Checked = true;
            this.SetExtraIINsNever.Location = new System.Drawing.Point(10, 20);
            this.SetExtraIINsNever.Name = "SetExtraIINsNever";
            this.SetExtraIINsNever.Size = new System.Drawing.Size(90, 17);
            this.SetExtraIINsNever.Text = "Never";
            // 
            // SetExtraIINsOnce
            // 
            this.SetExtraIINsOnce.AutoSize = true;
            this.SetExtraIINsOnce.Location = new System.Drawing.Point(110, 20);
            this.SetExtraIINsOnce.Name = "SetExtraIINsOnce";
            this.SetExtraIINsOnce.Size = new System.Drawing.Size(90, 17);
            this.SetExtraIINsOnce.Text = "Once";
            // 
            // SetExtraIINsOccasionally
            // 
            this.SetExtraIINsOccasionally.AutoSize = true;
            this.SetExtraIINsOccasionally.Location = new System.Drawing.Point(10, 43);
            this.SetExtraIINsOccasionally.Name = "SetExtraIINsOccasionally";
            this.SetExtraIINsOccasionally.Size = new System.Drawing.Size(95, 17);
            this.SetExtraIINsOccasionally.Text = "Occasionally";
            // 
            // SetExtraIINsAlways
            // 
            this.SetExtraIINsAlways.AutoSize = true;
            this.SetExtraIINsAlways.Location = new System.Drawing.Point(110, 43);
            this.SetExtraIINsAlways.Name = "SetExtraIINsAlways";
            this.SetExtraIINsAlways.Size = new System.Drawing.Size(90, 17);
            this.SetExtraIINsAlways.Text = "Always";
            // 
            // IIN_NeedTime
            // 
            this.IIN_NeedTime.AutoSize = true;
            this.IIN_NeedTime.Location = new System.Drawing.Point(10, 68);
            this.IIN_NeedTime.Name = "IIN_NeedTime";
            this.IIN_NeedTime.Size = new System.Drawing.Size(105, 17);
            this.IIN_NeedTime.Text = "Need time";
            // 
            // IIN_DeviceRestart
            // 
            this.IIN_DeviceRestart.AutoSize = true;
            this.IIN_DeviceRestart.Location = new System.Drawing.Point(120, 68);
            this.IIN_DeviceRestart.Name = "IIN_DeviceRestart";
            this.IIN_DeviceRestart.Size = new System.Drawing.Size(105, 17);
            this.IIN_DeviceRestart.Text = "Device restart";
            // 
            // IIN_DeviceTrouble
            // 
            this.IIN_DeviceTrouble.AutoSize = true;
            this.IIN_DeviceTrouble.Location = new System.Drawing.Point(10, 91);
            this.IIN_DeviceTrouble.Name = "IIN_DeviceTrouble";
            this.IIN_DeviceTrouble.Size = new System.Drawing.Size(105, 17);
            this.IIN_DeviceTrouble.Text = "Device trouble";
            // 
            // IIN_LocalControl
            // 
            this.IIN_LocalControl.AutoSize = true;
            this.IIN_LocalControl.Location = new System.Drawing.Point(120, 91);
            this.IIN_LocalControl.Name = "IIN_LocalControl";
            this.IIN_LocalControl.Size = new System.Drawing.Size(105, 17);
            this.IIN_LocalControl.Text = "Local control";
            // 
            // IIN_ConfigCorrupt
            // 
            this.IIN_ConfigCorrupt.AutoSize = true;
            this.IIN_ConfigCorrupt.Location = new System.Drawing.Point(10, 114);
            this.IIN_ConfigCorrupt.Name = "IIN_ConfigCorrupt";
            this.IIN_ConfigCorrupt.Size = new System.Drawing.Size(105, 17);
            this.IIN_ConfigCorrupt.Text = "Config corrupt";
            // 
            // IIN_BufferOverflow
            // 
            this.IIN_BufferOverflow.AutoSize = true;
            this.IIN_BufferOverflow.Location = new System.Drawing.Point(120, 114);
            this.IIN_BufferOverflow.Name = "IIN_BufferOverflow";
            this.IIN_BufferOverflow.Size = new System.Drawing.Size(105, 17);
            this.IIN_BufferOverflow.Text = "Buffer overflow";
            // 
            // MessagesToSend
            // 
            this.MessagesToSend.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Send,
            this.Period,
            this.DestAdrs,
            this.RequestType,
            this.RequestDetail,
            this.Var,
            this.Qualifier,
            this.Range1,
            this.Range2,
            this.Index,
            this.CROB,
            this.Value,
            this.Again,
            this.Continuation});
            this.MessagesToSend.AllowUserToAddRows = false;
            this.MessagesToSend.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.MessagesToSend.Location = new System.Drawing.Point(0, 0);
            this.MessagesToSend.Name = "MessagesToSend";
            this.MessagesToSend.Size = new System.Drawing.Size(900, 300);
            this.MessagesToSend.CurrentCellDirtyStateChanged += new System.EventHandler(this.MessageToSendDirtyEvent);
            // 
            // Send
            // 
            this.Send.HeaderText = "Send";
            this.Send.Items.AddRange(new object[] {
            "Disabled",
            "Once",
            "Periodic",
            "On Demand"});
            this.Send.MinimumWidth = 75;
            this.Send.Name = "Send";
            // 
            // Period
            // 
            this.Period.HeaderText = "Period";
            this.Period.MinimumWidth = 45;
            this.Period.Name = "Period";
            this.Period.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DestAdrs
            // 
            this.DestAdrs.HeaderText = "Dest";
            this.DestAdrs.MinimumWidth = 40;
            this.DestAdrs.Name = "Dest";
            this.DestAdrs.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // RequestType
            // 
            this.RequestType.HeaderText = "Request";
            this.RequestType.MinimumWidth = 150;
            this.RequestType.Name = "RequestType";
            this.RequestType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // RequestDetail
            // 
            this.RequestDetail.HeaderText = "Detail";
            this.RequestDetail.MinimumWidth = 120;
            this.RequestDetail.Name = "RequestDetail";
            this.RequestDetail.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Var
            // 
            this.Var.HeaderText = "Var";
            this.Var.MinimumWidth = 35;
            this.Var.Name = "Var";
            this.Var.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Qualifier
            // 
            this.Qualifier.HeaderText = "Qualifier";
            this.Qualifier.MinimumWidth = 90;
            this.Qualifier.Name = "Qualifier";
            this.Qualifier.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Range1
            // 
            this.Range1.HeaderText = "Range 1";
            this.Range1.MinimumWidth = 50;
            this.Range1.Name = "Range1";
            this.Range1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Range2
            // 
            this.Range2.HeaderText = "Range 2";
            this.Range2.MinimumWidth = 50;
            this.Range2.Name = "Range2";
            this.Range2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Index
            // 
            this.Index.HeaderText = "Index";
            this.Index.MinimumWidth = 45;
            this.Index.Name = "Index";
            this.Index.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CROB
            // 
            this.CROB.HeaderText = "CROB";
            this.CROB.Items.AddRange(new object[] {
            "Momentary",
            "Trip",
            "Close",
            "LatchOn",
            "LatchOff"});
            this.CROB.MinimumWidth = 80;
            this.CROB.Name = "CROB";
            // 
            // Value
            // 
            this.Value.HeaderText = "Value";
            this.Value.MinimumWidth = 50;
            this.Value.Name = "Value";
            this.Value.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Again
            // 
            this.Again.HeaderText = "Again";
            this.Again.MinimumWidth = 50;
            this.Again.Name = "Again";
            this.Again.Text = "Again";
            this.Again.UseColumnTextForButtonValue = true;
            // 
            // Continuation
            // 
            this.Continuation.HeaderText = "Continuation";
            this.Continuation.MinimumWidth = 5;
            this.Continuation.Name = "Continuation";
            this.Continuation.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Continuation.Visible = false;
            // 
            // RTUSimulation
            // 
            this.RTUSimulation.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.OutstationAdrs,
            this.RTUPointType,
            this.RTUPointIndex,
            this.RTUValue,
            this.RTUSimulationValue,
            this.RTUPointOnline,
            this.RTUPointRestart,
            this.RTUCommLost,
            this.RTUSimulationTime,
            this.RTUReferenceError,
            this.RTUOverrange,
            this.RTULocalForced,
            this.RTURemoteForced,
            this.RTUChatter,
            this.RTUDiscontinuity});
            this.RTUSimulation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.RTUSimulation.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.RTUSimulation.Location = new System.Drawing.Point(0, 0);
            this.RTUSimulation.Name = "RTUSimulation";
            this.RTUSimulation.Size = new System.Drawing.Size(900, 300);
            // 
            // OutstationAdrs
            // 
            this.OutstationAdrs.HeaderText = "Outstation";
            this.OutstationAdrs.MinimumWidth = 60;
            this.OutstationAdrs.Name = "OutstationAdrs";
            this.OutstationAdrs.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // RTUPointType
            // 
            this.RTUPointType.HeaderText = "Point Type";
            this.RTUPointType.MinimumWidth = 100;
            this.RTUPointType.Name = "RTUPointType";
            // 
            // RTUPointIndex
            // 
            this.RTUPointIndex.HeaderText = "Index";
            this.RTUPointIndex.MinimumWidth = 45;
            this.RTUPointIndex.Name = "RTUPointIndex";
            this.RTUPointIndex.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // RTUValue
            // 
            this.RTUValue.HeaderText = "Value A";
            this.RTUValue.MinimumWidth = 60;
            this.RTUValue.Name = "RTUValue";
            this.RTUValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // RTUSimulationValue
            // 
            this.RTUSimulationValue.HeaderText = "Value B";
            this.RTUSimulationValue.MinimumWidth = 60;
            this.RTUSimulationValue.Name = "RTUSimulationValue";
            this.RTUSimulationValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // RTUPointOnline
            // 
            this.RTUPointOnline.HeaderText = "Online";
            this.RTUPointOnline.MinimumWidth = 45;
            this.RTUPointOnline.Name = "RTUPointOnline";
            // 
            // RTUPointRestart
            // 
            this.RTUPointRestart.HeaderText = "Restart";
            this.RTUPointRestart.MinimumWidth = 45;
            this.RTUPointRestart.Name = "RTUPointRestart";
            // 
            // RTUCommLost
            // 
            this.RTUCommLost.HeaderText = "Comm Lost";
            this.RTUCommLost.MinimumWidth = 45;
            this.RTUCommLost.Name = "RTUCommLost";
            // 
            // RTUSimulationTime
            // 
            this.RTUSimulationTime.HeaderText = "Period";
            this.RTUSimulationTime.MinimumWidth = 45;
            this.RTUSimulationTime.Name = "RTUSimulationTime";
            this.RTUSimulationTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // RTUReferenceError
            // 
            this.RTUReferenceError.HeaderText = "Ref Error";
            this.RTUReferenceError.MinimumWidth = 45;
            this.RTUReferenceError.Name = "RTUReferenceError";
            // 
            // RTUOverrange
            // 
            this.RTUOverrange.HeaderText = "Overrange";
            this.RTUOverrange.MinimumWidth = 45;
            this.RTUOverrange.Name = "RTUOverrange";
            // 
            // RTULocalForced
            // 
            this.RTULocalForced.HeaderText = "Local Forced";
            this.RTULocalForced.MinimumWidth = 45;
            this.RTULocalForced.Name = "RTULocalForced";
            // 
            // RTURemoteForced
            // 
            this.RTURemoteForced.HeaderText = "Remote Forced";
            this.RTURemoteForced.MinimumWidth = 45;
            this.RTURemoteForced.Name = "RTURemoteForced";
            // 
            // RTUChatter
            // 
            this.RTUChatter.HeaderText = "Chatter";
            this.RTUChatter.MinimumWidth = 45;
            this.RTUChatter.Name = "RTUChatter";
            // 
            // RTUDiscontinuity
            // 
            this.RTUDiscontinuity.HeaderText = "Discontinuity";
            this.RTUDiscontinuity.MinimumWidth = 45;
            this.RTUDiscontinuity.Name = "RTUDiscontinuity";
            // 
            ((System.ComponentModel.ISupportInitialize)(this.MessagesToSend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RTUSimulation)).EndInit();
            this.SetExtraIINsGroupBox.ResumeLayout(false);
            this.SetExtraIINsGroupBox.PerformLayout();
            this.DoNotIncrementApplSeqGroupBox.ResumeLayout(false);
            this.DoNotIncrementApplSeqGroupBox.PerformLayout();
            this.NoResetLinkAfterNACKGroupBox.ResumeLayout(false);
            this.NoResetLinkAfterNACKGroupBox.PerformLayout();
            this.NoAckConfirmedUserDataGroupBox.ResumeLayout(false);
            this.NoAckConfirmedUserDataGroupBox.PerformLayout();
            this.ForceNoApplConfirmErrorGroupBox.ResumeLayout(false);
            this.ForceNoApplConfirmErrorGroupBox.PerformLayout();
            this.ForceCRCErrorGroupBox.ResumeLayout(false);
            this.ForceCRCErrorGroupBox.PerformLayout();
            this.IgnoreIINsGroupBox.ResumeLayout(false);
            this.IgnoreIINsGroupBox.PerformLayout();
            this.BroadcastOptions.ResumeLayout(false);
            this.BroadcastOptions.PerformLayout();
            this.MasterAnalogSizeGroupBox.ResumeLayout(false);
            this.MasterAnalogSizeGroupBox.PerformLayout();
            this.RequestVariationGroupBox.ResumeLayout(false);
            this.RequestVariationGroupBox.PerformLayout();
            this.MasterSettingsPanel.ResumeLayout(false);
            this.MasterSettingsPanel.PerformLayout();
            this.OptionsGroupBox.ResumeLayout(false);
            this.OptionsGroupBox.PerformLayout();
            this.SourceDestGroupBox.ResumeLayout(false);
            this.SourceDestGroupBox.PerformLayout();
            this.SubsetLevels.ResumeLayout(false);
            this.SubsetLevels.PerformLayout();
            this.OutstationCounterSizePanel.ResumeLayout(false);
            this.OutstationCounterSizePanel.PerformLayout();
            this.OutstationAnalogSizeGroupBox.ResumeLayout(false);
            this.OutstationAnalogSizeGroupBox.PerformLayout();
            this.DNPPanel.ResumeLayout(false);
            this.DNPPanel.PerformLayout();
            this.FileReadWriteLocationGroupBox.ResumeLayout(false);
            this.FileReadWriteLocationGroupBox.PerformLayout();
            this.CommMediaGroupBox.ResumeLayout(false);
            this.CommMediaGroupBox.PerformLayout();
            this.OpenConfig.ResumeLayout(false);
            this.OpenConfig.PerformLayout();
            // ---- end Config, DNP3 Parameters, Master Station and Outstation grids ----

        }

        #endregion
    }
}
