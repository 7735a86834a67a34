// SCAFFOLD: compile-only placeholders generated from shared/GAPS.md; each group is removed as its real code lands.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DNPStack
{
    // ---- group (a) types ----
    public enum PointQuality_e
    {
        POINT_ONLINE = 1,
        RESTART = 2,
        COMM_LOST = 4,
        REMOTE_FORCED = 8,
        LOCAL_FORCED = 16,
        CHATTER_FILTER = 32,
        ROLLOVER = 32,
        REFERENCE_ERROR = 64,
    }
    // ---- end (a) types ----

    // ---- group (b) types ----
    // ---- end (b) types ----

    // ---- group (c) types ----
    public enum SearchDirection
    {
        Up,
        Down,
    }
    // ---- end (c) types ----

    // ---- group (d) types ----
    public struct TrendLinkage_t
    {
        public bool Attempted;
        public int index;
        public long PointSortKey;
        public Color TrendColor;
        public int LastValue;
        public int Cycle;
        public int ScriptValue;
    }
    // ---- end (d) types ----

    // ---- group (e) types ----
    // ---- end (e) types ----

    // ---- group (f) types ----
    // ---- end (f) types ----

    // ---- group (g) types ----
    // ---- end (g) types ----

    // ---- group (h) types ----
    public struct Script_s
    {
        public int NextToProcess;
        public int ScriptEntries;
        public ScriptCommand_s[] ScriptCommands;
    }
    public struct ScriptCommand_s
    {
        public ScriptType_e ScriptType;
        public int Value;
        public int CROBValue;
        public int CROBIndex;
        public int Index;
        public int Variation;
        public int Range1;
        public int Range2;
        public DataLinkFunctionCodes DLFuncCode;
        public ApplicationFunction ApFuncCode;
        public ApplicationQualifierCodes Qualifier;
        public ObjectTypes ObjectType;
        public ObjectTypes OtherAllowedObjectType;
        public int OutstationAddress;
        public int IINMask;
        public int FCBState;
        public bool SuccessDefined;
        public bool FailureDefined;
        public bool IndexIsVariable;
        public bool ValueIsVariable;
        public bool InThisMessage;
        public bool TimeoutOK;
        public bool TimeoutRequired;
        public bool ConfirmedUserData;
        public bool ChangeUserData;
        public bool ChangeFCBBit;
        public VariableComparisons_e VariableComparison;
        public VariableActions_e VariableAction;
        public int VariableIndex;
        public string AlternateLogMessage;
        public string LogMessage;
        public ScriptIINCheck_e ScriptIINCheck;
        public SetOrReset_e DIR;
        public SetOrReset_e PRM;
        public SetOrReset_e FCV;
        public SetOrReset_e FCB;
    }
    public enum ScriptType_e
    {
        Verify,
    }
    public enum ScriptIINCheck_e
    {
        Ignore,
    }
    public enum SetOrReset_e
    {
        Undefined,
    }
    public enum VariableActions_e
    {
        Undefined,
    }
    public enum VariableComparisons_e
    {
        Undefined,
    }
    // ---- end (h) types ----

    // ---- group (i) types ----
    // ---- end (i) types ----

    public partial class MainForm
    {
        // ---- group (a) ----
        private DNP3 dnp;
        private ParseObjects po;
        private OutstationPointInformation[] PointInfo;
        private ObjectTypes[] StaticDNPObjectType;
        private ObjectTypes[] EventDNPObjectType;
        private string[] OutstationSimulationPointNames;
        private int EverySoOften;
        private int CopiedRow;
        private const byte ACK = 0x00;
        private const byte NACK = 0x01;
        private const byte RESETLINK = 0x40;
        private const byte TESTLINK = 0x42;
        private const byte CONFIRMED_USERDATA = 0x43;
        private const byte USERDATA = 0x44;
        private const byte TRANSMIT = 0x80;
        private bool determineCRCError() { return false; }
        private int RealFloatToInt(float val) { return 0; }
        private void ProcessForcedConfirmAckErrors(bool FromOutstation) { }
        // ---- end (a) ----

        // ---- group (b) ----
        private int ActiveMessageIndex;
        private TransmitStructure_s[] TransmitInfo;
        private OutstationsForMaster_t[] OutstationsForMaster;
        private MessagesToSendInfo_t[] MessagesToSendInfo;
        private string[] OldMessagesToSendRequestName;
        private string[] QualifierSelections;
        private string LinkedText;
        private int TimeoutPeriod;
        private void BreakApartRequest(string RequestName, int Row) { }
        private void CheckForContinuation(ref byte[] ApplicationMessage, int ApplicationLength, short Source, int IIN) { }
        private void CreateNewMessage(MessagesToSendRequestType RequestType, int Period, string SendText, QualifierStructures_e Qualifier, int Value) { }
        private void DataLinkOnlyResponse(int DLFunction, short Source) { }
        private int FindQualifierIndexByName(string Name) { return 0; }
        private void FixRangeFields(int Row, int QualifierIndex, int MsgIndex) { }
        private void GotSomeOutstationMessage(short Source) { }
        private void InitBottomRow(int Row) { }
        private int MessagesToSendRequestIndex(string RequestName) { return 0; }
        private int OutstationIndexForAddress(short Address) { return 0; }
        private string RebuildRequestName(int Row) { return ""; }
        private void SendApplicationConfirm(ref MsgReturn_t mr) { }
        private void setVariation(bool Recalculate = false) { }
        private void MasterOneSecondTimer() { } // TEMPORARY (issue 5): OneSecondTimer_Tick calls it; issue 6 writes it in simulator/dnp_sm.cs
        // ---- end (b) ----

        // ---- group (c) ----
        private SavedMessages_t[] SavedMessages;
        private string newLine;
        private string SeparatorString;
        private bool ShowDLChecked;
        private bool APointWasShown;
        private int LeftDown;
        private string broadcastAddressOrNot(short Address) { return ""; }
        private void DisplayHeaderString(string Text, int Width, Color Back, Color Fore) { }
        private void IncrementMessagesHead(bool FromMessagesFile) { }
        private void ResetStatistics() { }
        private void SetTextColor(Color Back, Color Fore, int Start, bool Bold) { }
        private int ShowRawData(ref byte[] Data, int Start, int End) { return 0; }
        private void UpdateMessageCounts() { }
        private void WriteToCommView(string Text) { }
        private void WriteToCommView(ref string Text) { }
        private void WriteToCommView(ref string Text, int Width) { }
        // ---- end (c) ----

        // ---- group (d) ----
        private PointNameInfo_t[] PointNameInfo;
        private TrendLinkage_t[] Trendlinkage;
        private ObjectTypes[] PointObjectTypes;
        private string[] PointTypeNames;
        private string NameForAnalogs;
        private string NameForBinaries;
        private string NameForCounters;
        private string NameForDoubles;
        private string NameForUnused;
        private int LastAddedOutstationAddress;
        private int LastAddedPointIndex;
        private Color[] TrendColor;
        private int SamplesUntilPlot;
        private const int SecondsPerSample = 5;
        private int xAdjustment;
        private Label[] NameLabel;
        private Label[] OutstationLabel;
        private Label[] IndexLabel;
        private Label[] PointTypeLabel;
        private Label[] HighValueLabel;
        private Label[] LowValueLabel;
        private Label TimeDurationLabel;
        private TextBox[] TrendNameText;
        private TextBox[] TrendOutstationText;
        private TextBox[] TrendIndexText;
        private ComboBox[] TrendPointTypeCombo;
        private void OCPEH(object sender, PaintEventArgs e) { }
        // ---- end (d) ----

        // ---- group (e) ----
        private string MessagesFileShortName;
        private void SaveRememberedFiles(ref string FileName) { }
        private void WriteToMessagesSaveFile(StreamWriter Writer, ref SavedMessages_t Message) { }
        private void loadCMSGFile(string FileName) { }
        // ---- end (e) ----

        // ---- group (f) ----
        private string DocumentsFolderName;
        private string LicenseFileName;
        private string RevisionHistoryFileName;
        private string LicenseFile1;
        private string LicenseFile2;
        private string LicenseFilePath1;
        private string LicenseFilePath2;
        private string USBDeviceID;
        private string USBDriveLetter;
        private string USBModel;
        private string USBSerialNumber;
        private string USBSignature;
        private string USBUUID;
        private byte[] USBMacAddress;
        private DateTime ValidStartDate;
        private DateTime ValidEndDate;
        private void CalculateAFakeMacAddress(ref byte[] MacAdrs, string Seed) { }
        private void CalculateEncryptionKey(byte[] MacAdrs) { }
        private int GetNthUSBFlashDriver(int Index) { return 0; }
        private string getSysInfo() { return ""; }
        private bool IsUSBStillThere() { return false; }
        private int LoadLicenseOnUSB(int Index) { return 0; }
        private string MacToString(byte[] MacAdrs) { return ""; }
        private int ShowAdapters(ref byte[] MacAdrs, int AdapterIndex) { return 0; }
        private bool VirtualAdapter(string Description) { return false; }
        // ---- end (f) ----

        // ---- group (g) ----
        private void SetPointSizes(int PointSize) { }
        private void SetTimeCoordinates() { }
        private void SetTimeZoneName() { }
        // ---- end (g) ----

        // ---- group (h) ----
        private string ScriptMessage;
        private bool ScriptSuccess;
        private void ResponseForScript(ref MsgReturn_t mr, int ExpansionCount, bool TimedOut, int IIN, int Caller) { }
        // ---- end (h) ----

        // ---- group (i) ----
        private string DNSAdapter;
        private DateTime SomeNow() { return DateTime.Now; }
        // ---- end (i) ----

    }
}
