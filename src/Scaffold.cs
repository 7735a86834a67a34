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
    // ---- end (c) types ----

    // ---- group (d) types ----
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
        // ---- end (c) ----

        // ---- group (d) ----
        // ---- end (d) ----

        // ---- group (e) ----
        private string MessagesFileShortName;
        private void SaveRememberedFiles(ref string FileName) { }
        private void WriteToMessagesSaveFile(StreamWriter Writer, ref SavedMessages_t Message) { }
        private void loadCMSGFile(string FileName) { }
        // ---- end (e) ----

        // ---- group (f) ----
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
        // ---- end (i) ----

    }
}
