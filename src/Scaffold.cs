// SCAFFOLD: compile-only placeholders generated from shared/GAPS.md; each group is removed as its real code lands.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DNPStack
{
    // ---- group (a) types ----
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
        // ---- end (a) ----

        // ---- group (b) ----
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
