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
        // ---- end (h) ----

        // ---- group (i) ----
        // ---- end (i) ----

    }
}
