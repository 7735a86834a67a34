/*
 * Rebuilds the main window's settings from a keyword-based text file. LoadConfFile opens the file,
 * trims the message and outstation-simulation grids to one row and calls InitEverything. It then
 * reads tokens with getString and acts on each keyword: a flag keyword checks a control, a value
 * keyword reads the following token into a control, and Row, RRow, TrendIndex and
 * PointNameDataGridRow pick the grid row or trend slot that later keywords write into. Running
 * offsets keep file row numbers in line with grid rows as empty entries are dropped or legacy
 * entries are split. After the last token, the point-name grid is turned into PointNameInfo lookup
 * data, dependent views are refreshed and the file is recorded among the remembered files.
 */
namespace DNPStack {
    using System;
    
    
    /// <summary>
    ///Class representing MainForm
    ///</summary>
    public partial class MainForm : System.Windows.Forms.Form {
        /// <summary>
        /// Reads the file named by fname and applies each setting to the form's controls, grids and
        /// child windows. The file is a flat stream of tokens, so order matters: a row-scoped
        /// keyword applies to the most recent Row, RRow or PointNameDataGridRow, and a trend
        /// keyword applies to the most recent TrendIndex. Exceptions thrown while parsing are not
        /// caught here. The reader is still closed, but the time zone name and the remembered-file
        /// list are then left unchanged.
        /// </summary>
        public void LoadConfFile(string fname) {
            System.IO.StreamReader reader;
            // Holds the current keyword. Value-bearing keywords overwrite it with their value
            // through the same getString call, so any case that still needs the keyword name after
            // reading must read the value into another variable.
            string token = "";
            // Receives values in the message-grid cases where token must keep naming the target
            // column.
            string savedMessage = "";
            // Scratch integer reused for row counts and window coordinates parsed from the
            // following token.
            int number;
            //initialize to an improbable value
            int curRow = -1;
            //initialize to an improbable value
            int curTrendIndex = -1;
            // Column index for the legacy Again copy and the Send lookup; the point-name pass
            // after the loop reuses it as a row index.
            int column;
            //initialize to an improbable value
            int curPointNameColumn = -1;
            //legacy settings file support
            bool binaryControlSBODirect = false;
            // Set when a message entry turns out to be unassigned or a bracketed placeholder, so
            // the entry's remaining fields are dropped until the next Row keyword clears it.
            bool ignoreReadingMessages = false;
            // Shift from a file Row number to a grid row index: it drops by one for each message
            // row removed during this load and rises by one for each legacy row split in two.
            // Example: with file rows 0, 1 and 2 where row 1 is unassigned, row 1 is deleted and
            // the offset becomes -1, so file row 2 lands in grid row 1.
            int msgRowOffset = 0;
            // Same shift for RRow numbers in the RTUSimulation grid, lowered each time an
            // unassigned point row is removed.
            int simRowOffset = 0;
            
            // The file is opened before any cleanup, so a file that cannot be opened leaves the
            // current settings and grids untouched.
            try {
                
                // The file has to be there
                reader = System.IO.File.OpenText(fname);
            } catch (Exception ) {
                // The user is told, and the load stops without touching the form or the
                // remembered-file list.
                System.Windows.Forms.MessageBox.Show(("Cannot open " + fname));
                return;
            }

            // first, gotta clean up the mess left by previous
            // crappy settings files, in case the new one is crappy to
            while (MessagesToSend.Rows.Count > 1) {
                // A removal that throws ends the trim instead of aborting the load, and whatever
                // rows remain are kept.
                try {
                    MessagesToSend.Rows.RemoveAt(0);
                } catch (Exception ) {
                    break;
                }
            }
            // Same trim for the outstation simulation grid, removing from the top until one row is
            // left.
            while (RTUSimulation.Rows.Count > 1) {
                try {
                    RTUSimulation.Rows.RemoveAt(0);
                } catch (Exception ) {
                    break;
                }
            }
            // Called after the trims and before parsing, so every keyword in the file is applied
            // on top of the state InitEverything leaves. A flag keyword missing from the file
            // keeps that state.
            InitEverything();

            // The finally at the end closes the reader whether parsing completes or throws.
            try {
            // Runs until getString returns false. A case that takes a value reads it with
            // getString too, so the next pass starts at the following keyword.
            while (getString(reader, ref token)) {
                // Keywords are matched exactly by the switch; one that matches no case falls to
                // default and is skipped.
                switch (token) {
                case "KeepAliveTimer":
                    getString(reader, ref token);
                    KeepAliveTimer.Text = token;
                    break;
                // The size takes effect at once through SetPointSizes, while the text box keeps
                // the raw token.
                case "FontSize":
                    getString(reader, ref token);
                    FontSize.Text = token;
                    SetPointSizes(ConvertTextToInt32(FontSize.Text));
                    break;
                // The transport radio buttons share one group box, so checking one clears the
                // others. The file names only the chosen medium, and if several are named the last
                // one wins.
                case "UseJustUDP":
                    UseJustUDP.Checked = true;
                    break;
                case "UseUDPandTCP":
                    UseUDPandTCP.Checked = true;
                    break;
                case "UseUDPForBroadcast":
                    UseUDPForBroadcast.Checked = true;
                    break;
                case "UseTCPOnly":
                    UseTCPOnly.Checked = true;
                    break;
                case "UseDualEndpoint":
                    UseDualEndpoint.Checked = true;
                    break;
                case "UseSerial":
                    UseSerial.Checked = true;
                    break;
                case "MasterIPAddress":
                    getString(reader, ref token);
                    MasterIPAddress.Text = token;
                    break;
                case "OutstationIPAddress":
                    getString(reader, ref token);
                    OutstationIPAddress.Text = token;
                    break;
                case "BaudRate":
                    getString(reader, ref token);
                    BaudRate.Text = token;
                    break;
                case "ReadWriteFolder":
                    getString(reader, ref token);
                    FileReadWriteLocationtextBox.Text = token;
                    break;
                // Each subset-level radio has a CheckedChanged handler, so checking one here runs
                // that handler during the load.
                case "ss1":
                    ss1.Checked = true;
                    break;
                case "ss2":
                    ss2.Checked = true;
                    break;
                case "ss3":
                    ss3.Checked = true;
                    break;
                case "ssnone":
                    ssnone.Checked = true;
                    break;
                case "ssframe":
                    ssframe.Checked = true;
                    break;
                // IIN check boxes are only ever turned on here; a box that should stay clear is
                // saved by leaving its keyword out.
                case "IIN_IgnoreNeedTime":
                    IIN_IgnoreNeedTime.Checked = true;
                    break;
                case "IIN_IgnoreDeviceRestart":
                    IIN_IgnoreDeviceRestart.Checked = true;
                    break;
                case "IIN_NeedTime":
                    IIN_NeedTime.Checked = true;
                    break;
                case "IIN_DeviceRestart":
                    IIN_DeviceRestart.Checked = true;
                    break;
                case "IIN_DeviceTrouble":
                    IIN_DeviceTrouble.Checked = true;
                    break;
                case "IIN_LocalControl":
                    IIN_LocalControl.Checked = true;
                    break;
                case "IIN_ConfigCorrupt":
                    IIN_ConfigCorrupt.Checked = true;
                    break;
                case "IIN_BufferOverflow":
                    IIN_BufferOverflow.Checked = true;
                    break;
                // Each error-forcing group box (CRC error, no reset link, no ack, extra IINs,
                // ignore IINs, application sequence, no application confirm) holds
                // Never/Once/Occasionally/Always radios, so one keyword selects the mode for its
                // group.
                case "CRCErrorAlways":
                    CRCErrorAlways.Checked = true;
                    break;
                case "CRCErrorNever":
                    CRCErrorNever.Checked = true;
                    break;
                case "CRCErrorOccasionally":
                    CRCErrorOccasionally.Checked = true;
                    break;
                case "CRCErrorOnce":
                    CRCErrorOnce.Checked = true;
                    break;
                case "NoResetLinkAfterNACKNever":
                    NoResetLinkAfterNACKNever.Checked = true;
                    break;
                case "NoResetLinkAfterNACKOnce":
                    NoResetLinkAfterNACKOnce.Checked = true;
                    break;
                case "NoResetLinkAfterNACKAlways":
                    NoResetLinkAfterNACKAlways.Checked = true;
                    break;
                case "NoResetLinkAfterNACKOccasionally":
                    NoResetLinkAfterNACKOccasionally.Checked = true;
                    break;
                case "NoAckConfirmedUserDataNever":
                    NoAckConfirmedUserDataNever.Checked = true;
                    break;
                case "NoAckConfirmedUserDataOnce":
                    NoAckConfirmedUserDataOnce.Checked = true;
                    break;
                case "NoAckConfirmedUserDataAlways":
                    NoAckConfirmedUserDataAlways.Checked = true;
                    break;
                case "NoAckConfirmedUserDataOccasionally":
                    NoAckConfirmedUserDataOccasionally.Checked = true;
                    break;
                case "SetExtraIINsNever":
                    SetExtraIINsNever.Checked = true;
                    break;
                case "SetExtraIINsAlways":
                    SetExtraIINsAlways.Checked = true;
                    break;
                case "SetExtraIINsOccasionally":
                    SetExtraIINsOccasionally.Checked = true;
                    break;
                case "SetExtraIINsOnce":
                    SetExtraIINsOnce.Checked = true;
                    break;
                case "IgnoreIINsNever":
                    IgnoreIINsNever.Checked = true;
                    break;
                case "IgnoreIINsAlways":
                    IgnoreIINsAlways.Checked = true;
                    break;
                case "IgnoreIINsOccasionally":
                    IgnoreIINsOccasionally.Checked = true;
                    break;
                case "IgnoreIINsOnce":
                    IgnoreIINsOnce.Checked = true;
                    break;
                case "DoNotIncrementApplSeqAlways":
                    DoNotIncrementApplSeqAlways.Checked = true;
                    break;
                case "DoNotIncrementApplSeqNever":
                    DoNotIncrementApplSeqNever.Checked = true;
                    break;
                case "DoNotIncrementApplSeqOccasionally":
                    DoNotIncrementApplSeqOccasionally.Checked = true;
                    break;
                case "DoNotIncrementApplSeqOnce":
                    DoNotIncrementApplSeqOnce.Checked = true;
                    break;
                case "NoApplConfirmErrorAlways":
                    NoApplConfirmErrorAlways.Checked = true;
                    break;
                case "NoApplConfirmErrorNever":
                    NoApplConfirmErrorNever.Checked = true;
                    break;
                case "NoApplConfirmErrorOccasionally":
                    NoApplConfirmErrorOccasionally.Checked = true;
                    break;
                case "NoApplConfirmErrorOnce":
                    NoApplConfirmErrorOnce.Checked = true;
                    break;
                case "ConfirmedUserData":
                    ConfirmedUserData.Checked = true;
                    break;
                case "Unsolicited":
                    Unsolicited.Checked = true;
                    break;
                case "OutstationResetLinkAtStartup":
                    OutstationResetLinkAtStartup.Checked = true;
                    break;
                case "BinaryEventsWithTime":
                    BinaryEventsWithTime.Checked = true;
                    break;
                case "AnalogEventsWithTime":
                    AnalogEventsWithTime.Checked = true;
                    break;
                case "CounterEventsWithTime":
                    CounterEventsWithTime.Checked = true;
                    break;
                case "FrozenEventsWithTime":
                    FrozenEventsWithTime.Checked = true;
                    break;
                case "BinaryEventEnabled":
                    BinaryEventEnabled.Checked = true;
                    break;
                case "AnalogEventEnabled":
                    AnalogEventEnabled.Checked = true;
                    break;
                case "CounterEventEnabled":
                    CounterEventEnabled.Checked = true;
                    break;
                case "FrozenEventEnabled":
                    FrozenEventEnabled.Checked = true;
                    break;
                // The request variation and master analog size radios are wired to
                // RecalculateVariations_EventHandler, which therefore runs as each one is checked;
                // setVariation is still called after the loop.
                case "VAny":
                    VAny.Checked = true;
                    break;
                case "VWithFlags":
                    VWithFlags.Checked = true;
                    break;
                case "VWithTime":
                    VWithTime.Checked = true;
                    break;
                case "AnalogStatusInGroup0":
                    AnalogStatusInGroup0.Checked = true;
                    break;
                case "BinaryStatusInGroup0":
                    BinaryStatusInGroup0.Checked = true;
                    break;
                case "FrozenWithFlags":
                    FrozenWithFlags.Checked = true;
                    break;
                case "CounterWithFlags":
                    CounterWithFlags.Checked = true;
                    break;
                case "AnalogWithFlags":
                    AnalogWithFlags.Checked = true;
                    break;
                case "BinaryWithFlags":
                    BinaryWithFlags.Checked = true;
                    break;
                case "VWithRelativeTime":
                    VWithRelativeTime.Checked = true;
                    break;
                case "VNoFlags":
                    VNoFlags.Checked = true;
                    break;
                case "UseFloat":
                    UseFloat.Checked = true;
                    break;
                case "Use32Bit":
                    Use32Bit.Checked = true;
                    break;
                case "Use16Bit":
                    Use16Bit.Checked = true;
                    break;
                case "UseAny":
                    UseAny.Checked = true;
                    break;
                // Master and Outstation set the DNP3 link addresses. The outstation address has to
                // come before any Row keyword, because each Row copies OutstationDNPAdrs.Text into
                // its Dest cell as the default.
                case "Master":
                    getString(reader, ref token);
                    MasterDNPAdrs.Text = token;
                    break;
                case "Outstation":
                    getString(reader, ref token);
                    OutstationDNPAdrs.Text = token;
                    break;
                case "OutstationAnalog16Bit":
                    OutstationAnalog16Bit.Checked = true;
                    break;
                case "OutstationAnalog32Bit":
                    OutstationAnalog32Bit.Checked = true;
                    break;
                case "OutstationAnalogFloat":
                    OutstationAnalogFloat.Checked = true;
                    break;
                case "OutstationCounter16Bit":
                    OutstationCounter16Bit.Checked = true;
                    break;
                case "OutstationCounter32Bit":
                    OutstationCounter32Bit.Checked = true;
                    break;
                case "AllowBinarySBO":
                    AllowBinarySBO.Checked = true;
                    break;
                case "AllowBinaryDirect":
                    AllowBinaryDirect.Checked = true;
                    break;
                case "AllowAnalogSBO":
                    AllowAnalogSBO.Checked = true;
                    break;
                case "AllowAnalogDirect":
                    AllowAnalogDirect.Checked = true;
                    break;
                case "SBODelay":
                    getString(reader, ref token);
                    SBODelay.Text = token;
                    break;
                case "SBOTimeout":
                    getString(reader, ref token);
                    SBOTimeout.Text = token;
                    break;
                case "ApplSizeText":
                    getString(reader, ref token);
                    ApplSizeText.Text = token;
                    break;
                // Setting this text raises the box's TextChanged handler during the load, and the
                // same happens for CounterDeadbandText.
                case "AnalogDeadbandText":
                    getString(reader, ref token);
                    AnalogDeadbandText.Text = token;
                    break;
                case "CounterDeadbandText":
                    getString(reader, ref token);
                    CounterDeadbandText.Text = token;
                    break;
                case "ColdRestartTimeText":
                    getString(reader, ref token);
                    ColdRestartTimeText.Text = token;
                    break;
                case "AnalogInClass0":
                    AnalogInClass0.Checked = true;
                    break;
                case "BinaryInClass0":
                    BinaryInClass0.Checked = true;
                    break;
                case "CounterInClass0":
                    CounterInClass0.Checked = true;
                    break;
                case "FrozenInClass0":
                    FrozenInClass0.Checked = true;
                    break;
                case "UseLocalTime":
                    UseLocalTime.Checked = true;
                    break;
                case "UseUTCTime":
                    UseUTCTime.Checked = true;
                    break;
                case "AlwaysSyncSerial":
                    AlwaysSyncSerial.Checked = true;
                    break;
                // Only the message pane's height is stored; its width is kept.
                case "MHeight":
                    getString(reader, ref token);
                    M.Size = new System.Drawing.Size(M.Size.Width, ConvertTextToInt32(token));
                    break;
                case "ShowDL":
                    ShowDL.Checked = true;
                    break;
                case "ShowApp":
                    ShowApp.Checked = true;
                    break;
                case "ShowOctet":
                    ShowOctet.Checked = true;
                    break;
                case "BlackWhite":
                    BlackWhite.Checked = true;
                    break;
                // Gives the total message row count that later Row numbers index into.
                case "MessagesToSend":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    // Each pass removes rows from the end, and the try ends the trim early if a
                    // removal throws.
                    while (MessagesToSend.Rows.Count > number) {
                        try {
                            MessagesToSend.Rows.Remove(MessagesToSend.Rows[MessagesToSend.Rows.Count - 1]);
                            MessagesToSend.Rows.RemoveAt(MessagesToSend.Rows.Count - 1);
                        } catch (Exception ) {
                            break;
                        }
                    }
                    // Rows.Add with a count appends that many blank rows. Example: with 1 row
                    // present and a count of 5, it adds 4.
                    if (MessagesToSend.Rows.Count < number) {
                        MessagesToSend.Rows.Add(number - MessagesToSend.Rows.Count);
                    }
                    break;
                // Starts a message entry: it selects the entry's grid row and resets every cell to
                // defaults, so values from earlier entries cannot carry over.
                case "Row":
                    getString(reader, ref token);
                    ignoreReadingMessages = false;
                    // Example: after one unassigned row was dropped the offset is -1, so Row 4
                    // selects grid row 3.
                    curRow = ConvertTextToInt32(token) + msgRowOffset;
                    // An index outside the grid sets curRow to -1. Every later row-scoped case
                    // checks curRow, so that entry's fields are skipped.
                    if (curRow < 0 || curRow >= MessagesToSend.Rows.Count) {
                        curRow = -1;
                        break;
                    }
                    // Defaults are Send Disabled, Period 2, Qualifier N/A, Again false and
                    // Continuation 0 (not linked), with the text cells empty; Dest takes the
                    // current outstation address.
                    MessagesToSend["Var", curRow].Value = "";
                    MessagesToSend["Dest", curRow].Value = OutstationDNPAdrs.Text;
                    MessagesToSend["RequestDetail", curRow].Value = "";
                    MessagesToSend["RequestType", curRow].Value = "";
                    MessagesToSend["Period", curRow].Value = "2";
                    MessagesToSend["Send", curRow].Value = "Disabled";
                    MessagesToSend["Qualifier", curRow].Value = "N/A";
                    MessagesToSend["Range1", curRow].Value = "";
                    MessagesToSend["Range2", curRow].Value = "";
                    MessagesToSend["Again", curRow].Value = false;
                    MessagesToSend["CROB", curRow].Value = "";
                    MessagesToSend["Value", curRow].Value = "";
                    MessagesToSend["Index", curRow].Value = "";
                    MessagesToSend["Continuation", curRow].Value = "0";
                    break;
                case "Request":
                    // With no valid row the value token is not read here. It comes back as the
                    // next keyword and, unless it matches a case, default skips it.
                    if (curRow < 0) {
                        break;
                    }
                    getString(reader, ref savedMessage);
                    // Old request names are mapped to current ones first. Both sides of each
                    // comparison below pass through RemoveBlanksAndConvertToLower, so the stored
                    // text and the MessagesToSendInfo names are compared in the same form.
                    savedMessage = ConvertOldStringNames(savedMessage);
                    savedMessage = RemoveBlanksAndConvertToLower(savedMessage);
                    // Bracketed text or unassigned marks an empty entry. Its grid row is deleted,
                    // the offset is lowered so later file rows still land correctly, and the
                    // entry's following fields are ignored.
                    if ((savedMessage.Length > 0 && savedMessage[0] == '[') || savedMessage == "unassigned") {
                        ignoreReadingMessages = true;
                        msgRowOffset = msgRowOffset - 1;
                        if (curRow >= 0) {
                            MessagesToSend.Rows.RemoveAt(curRow);
                            curRow = -1;
                        }
                    }
                    // A legacy combined binary-and-analog SBO request is only flagged here; the
                    // split into two rows happens when its Again keyword is read.
                    if (savedMessage == RemoveBlanksAndConvertToLower("CONTROL Binary and Analog SBO")) {
                        binaryControlSBODirect = true;
                    }
                    // Scans the display range of MessagesToSendInfo; when a name matches,
                    // BreakApartRequest is called with that request name and the current row.
                    for (int messageInfoIndex = 0; messageInfoIndex < (int)MessagesToSendRequestType.DisplaySize; messageInfoIndex++) {
                        if (savedMessage == RemoveBlanksAndConvertToLower(MessagesToSendInfo[messageInfoIndex].Name)) {
                            BreakApartRequest(MessagesToSendInfo[messageInfoIndex].Name, curRow);
                        }
                    }
                    break;
                // The detail is stored in the RequestDetail column, which token itself names. A
                // bracketed detail deletes the row like a bracketed Request and sets the ignore
                // flag, so the entry's later value fields are skipped.
                case "RequestDetail":
                    getString(reader, ref savedMessage);
                    if (curRow >= 0 && savedMessage.Length > 0 && savedMessage[0] == '[') {
                        ignoreReadingMessages = true;
                        msgRowOffset = msgRowOffset - 1;
                        if (curRow >= 0) {
                            MessagesToSend.Rows.RemoveAt(curRow);
                        }
                        break;
                    }
                    if (curRow >= 0) {
                        MessagesToSend[token, curRow].Value = savedMessage;
                    }
                    break;
                // Val fills the Value column.
                case "Val":
                    getString(reader, ref savedMessage);
                    if (!ignoreReadingMessages && curRow >= 0) {
                        MessagesToSend["Value", curRow].Value = savedMessage;
                    }
                    break;
                // These keywords are also the grid column names, so token serves as the column
                // key, and the value goes into savedMessage so that token is kept.
                case "Qualifier":
                case "Range1":
                case "Range2":
                case "Period":
                case "RequestType":
                case "Dest":
                case "CROB":
                case "Index":
                case "Value":
                case "Var":
                    getString(reader, ref savedMessage);
                    if (!ignoreReadingMessages && curRow >= 0) {
                        MessagesToSend[token, curRow].Value = savedMessage;
                    }
                    break;
                // A Continuation of 1 marks a row linked to the one above, and its request text is
                // right-aligned to show the link; any other value left-aligns it.
                case "Continuation":
                    getString(reader, ref savedMessage);
                    if (ignoreReadingMessages || curRow < 0) {
                        break;
                    }
                    MessagesToSend[token, curRow].Value = savedMessage;
                    MessagesToSend["RequestType", curRow].Style.Alignment = savedMessage == "1"
                        ? System.Windows.Forms.DataGridViewContentAlignment.MiddleRight
                        : System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
                    break;
                // The Again value is read and discarded. The keyword matters only as the trigger
                // for splitting a flagged legacy binary-and-analog SBO row.
                case "Again":
                    getString(reader, ref savedMessage);
                    if (!binaryControlSBODirect || ignoreReadingMessages) {
                        break;
                    }
                    // The current row becomes the binary SBO half.
                    BreakApartRequest(MessagesToSendInfo[(int)MessagesToSendRequestType.BinarySBO].Name, curRow);
                    // One row is appended at the end and the offset rises by one. This shifts
                    // every later file row down a slot, so grid row curRow + 1 is free for the
                    // analog half and the last file row still fits.
                    MessagesToSend.Rows.Add();
                    msgRowOffset = msgRowOffset + 1;
                    curRow = curRow + 1;
                    // Copies every non-null cell, so fields read before Again, such as
                    // destination, send mode and period, apply to both halves.
                    for (column = 0; column < MessagesToSend.Columns.Count; column++) {
                        if (MessagesToSend[column, curRow - 1].Value != null) {
                            MessagesToSend[column, curRow].Value = MessagesToSend[column, curRow - 1].Value;
                        }
                    }
                    // The copy becomes the analog SBO half, linked to the row above through
                    // Continuation 1 and LinkedText, and Var is cleared on both rows. Fields read
                    // after Again go to this second row, since curRow now points at it.
                    BreakApartRequest(MessagesToSendInfo[(int)MessagesToSendRequestType.AnalogSBO].Name, curRow);
                    MessagesToSend["Var", curRow].Value = "";
                    MessagesToSend["Var", curRow - 1].Value = "";
                    MessagesToSend["Continuation", curRow].Value = "1";
                    MessagesToSend["RequestType", curRow].Value = LinkedText;
                    MessagesToSend["RequestType", curRow].Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
                    // Cleared so that a later Again splits a row only if another legacy request
                    // sets the flag again.
                    binaryControlSBODirect = false;
                    break;
                // The value is read into token because the column is found by name through
                // FindMessagesToSendColumn; a negative result means no such column, and the value
                // is dropped.
                case "Send":
                    getString(reader, ref token);
                    if (ignoreReadingMessages) {
                        break;
                    }
                    column = FindMessagesToSendColumn("Send");
                    if (column >= 0 && curRow >= 0) {
                        MessagesToSend[column, curRow].Value = token;
                    }
                    break;
                // Sets the simulation grid's row count the same way MessagesToSend does.
                case "RTUSimulation":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    while (RTUSimulation.Rows.Count > number) {
                        try {
                            RTUSimulation.Rows.Remove(RTUSimulation.Rows[RTUSimulation.Rows.Count - 1]);
                            RTUSimulation.Rows.RemoveAt(RTUSimulation.Rows.Count - 1);
                        } catch (Exception ) {
                            break;
                        }
                    }
                    if (RTUSimulation.Rows.Count < number) {
                        RTUSimulation.Rows.Add(number - RTUSimulation.Rows.Count);
                    }
                    break;
                // Starts a simulated point entry. curRow is shared with the message grid, so
                // row-scoped keywords for either grid apply to whichever of Row, RRow or
                // PointNameDataGridRow came last.
                case "RRow":
                    getString(reader, ref token);
                    curRow = ConvertTextToInt32(token) + simRowOffset;
                    if (curRow < 0 || curRow >= RTUSimulation.Rows.Count) {
                        curRow = -1;
                        break;
                    }
                    // Defaults are type Unassigned, online true, every other status flag false and
                    // the text cells empty.
                    RTUSimulation["OutstationAdrs", curRow].Value = "";
                    RTUSimulation["RTUPointType", curRow].Value = "Unassigned";
                    RTUSimulation["RTUPointIndex", curRow].Value = "";
                    RTUSimulation["RTUValue", curRow].Value = "";
                    RTUSimulation["RTUSimulationValue", curRow].Value = "";
                    RTUSimulation["RTUSimulationTime", curRow].Value = "";
                    RTUSimulation["RTUPointOnline", curRow].Value = true;
                    RTUSimulation["RTUPointRestart", curRow].Value = false;
                    RTUSimulation["RTUCommLost", curRow].Value = false;
                    RTUSimulation["RTURemoteForced", curRow].Value = false;
                    RTUSimulation["RTULocalForced", curRow].Value = false;
                    RTUSimulation["RTUChatter", curRow].Value = false;
                    RTUSimulation["RTUDiscontinuity", curRow].Value = false;
                    RTUSimulation["RTUReferenceError", curRow].Value = false;
                    RTUSimulation["RTUOverrange", curRow].Value = false;
                    break;
                // An unassigned type removes the row and lowers simRowOffset. Example: for RRow 0,
                // 1 and 2 with row 1 unassigned, the grid keeps rows 0 and 1, and RRow 2 maps to 2
                // - 1 = 1.
                case "RTUPointType":
                    getString(reader, ref token);
                    if (RemoveBlanksAndConvertToLower(token) == "unassigned" && curRow >= 0) {
                        RTUSimulation.Rows.RemoveAt(curRow);
                        simRowOffset = simRowOffset - 1;
                        curRow = -1;
                    }
                    // Otherwise the type is stored exactly as spelled in the file.
                    if (curRow >= 0) {
                        RTUSimulation["RTUPointType", curRow].Value = token;
                    }
                    break;
                case "OutstationAdrs":
                case "RTUPointIndex":
                case "RTUValue":
                case "RTUSimulationValue":
                case "RTUSimulationTime":
                case "RTUPointOnline":
                case "RTUPointRestart":
                case "RTUCommLost":
                case "RTURemoteForced":
                case "RTULocalForced":
                case "RTUChatter":
                case "RTUDiscontinuity":
                case "RTUReferenceError":
                case "RTUOverrange": {
                    // The keyword is saved as the column name before getString overwrites token
                    // with the value, and the braces limit columnName to this case. Check-box
                    // columns receive the text as read.
                    string columnName = token;
                    getString(reader, ref token);
                    if (curRow >= 0) {
                        RTUSimulation[columnName, curRow].Value = token;
                    }
                    break;
                }
                // Selects which trend slot the next Trend keywords fill. Those cases ignore slots
                // outside 0 to TrendEquates.number - 1, and also everything before the first
                // TrendIndex, since the index starts below 0.
                case "TrendIndex":
                    getString(reader, ref token);
                    curTrendIndex = ConvertTextToInt32(token);
                    break;
                case "TrendNameText":
                    getString(reader, ref token);
                    if (curTrendIndex >= 0 && curTrendIndex < (int)TrendEquates.number) {
                        TrendNameText[curTrendIndex].Text = token;
                    }
                    break;
                case "TrendIndexText":
                    getString(reader, ref token);
                    if (curTrendIndex >= 0 && curTrendIndex < (int)TrendEquates.number) {
                        TrendIndexText[curTrendIndex].Text = token;
                    }
                    break;
                case "TrendOutstationText":
                    getString(reader, ref token);
                    if (curTrendIndex >= 0 && curTrendIndex < (int)TrendEquates.number) {
                        TrendOutstationText[curTrendIndex].Text = token;
                    }
                    break;
                case "TrendPointTypeCombo":
                    getString(reader, ref token);
                    if (curTrendIndex >= 0 && curTrendIndex < (int)TrendEquates.number) {
                        TrendPointTypeCombo[curTrendIndex].Text = token;
                    }
                    break;
                // Each child window's position and size arrive as four separate keywords. Each one
                // replaces one coordinate and keeps the other, so any subset may appear in any
                // order.
                case "ConfigFormX":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    ConfigForm.Location = new System.Drawing.Point(number, ConfigForm.Location.Y);
                    break;
                case "ConfigFormY":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    ConfigForm.Location = new System.Drawing.Point(ConfigForm.Location.X, number);
                    break;
                case "ConfigFormHeight":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    ConfigForm.Size = new System.Drawing.Size(ConfigForm.Size.Width, number);
                    break;
                case "ConfigFormWidth":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    ConfigForm.Size = new System.Drawing.Size(number, ConfigForm.Size.Height);
                    break;
                // A Visible keyword shows the window through its Show method; without one, the
                // window keeps the visibility left by initialization.
                case "ConfigFormVisible":
                    ShowConfigForm(true);
                    break;
                case "DNPFormX":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    DNPForm.Location = new System.Drawing.Point(number, DNPForm.Location.Y);
                    break;
                case "DNPFormY":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    DNPForm.Location = new System.Drawing.Point(DNPForm.Location.X, number);
                    break;
                case "DNPFormHeight":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    DNPForm.Size = new System.Drawing.Size(DNPForm.Size.Width, number);
                    break;
                case "DNPFormWidth":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    DNPForm.Size = new System.Drawing.Size(number, DNPForm.Size.Height);
                    break;
                case "DNPFormVisible":
                    ShowDNPForm(true);
                    break;
                case "MasterFormX":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    MasterForm.Location = new System.Drawing.Point(number, MasterForm.Location.Y);
                    break;
                case "MasterFormY":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    MasterForm.Location = new System.Drawing.Point(MasterForm.Location.X, number);
                    break;
                case "MasterFormHeight":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    MasterForm.Size = new System.Drawing.Size(MasterForm.Size.Width, number);
                    break;
                case "MasterFormWidth":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    MasterForm.Size = new System.Drawing.Size(number, MasterForm.Size.Height);
                    break;
                case "MasterFormVisible":
                    ShowMasterForm(true);
                    break;
                // TopLevel undocks the window, passing UndockOneForm the form, its status label
                // and its dock and undock menu items by reference.
                case "MasterFormTopLevel":
                    UndockOneForm(ref MasterForm, ref MasterStatusLabel, ref DockMasterConfigToolStripMenuItem, ref UndockMasterConfigToolStripMenuItem);
                    break;
                case "OutstationFormX":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    OutstationForm.Location = new System.Drawing.Point(number, OutstationForm.Location.Y);
                    break;
                case "OutstationFormY":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    OutstationForm.Location = new System.Drawing.Point(OutstationForm.Location.X, number);
                    break;
                case "OutstationFormHeight":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    OutstationForm.Size = new System.Drawing.Size(OutstationForm.Size.Width, number);
                    break;
                case "OutstationFormWidth":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    OutstationForm.Size = new System.Drawing.Size(number, OutstationForm.Size.Height);
                    break;
                case "OutstationFormVisible":
                    ShowOutstationForm(true);
                    break;
                case "OutstationFormTopLevel":
                    UndockOneForm(ref OutstationForm, ref OutstationStatusLabel, ref DockOutstationConfigToolStripMenuItem, ref UndockOutstationConfigToolStripMenuItem);
                    break;
                case "MessagesFormX":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    MessagesForm.Location = new System.Drawing.Point(number, MessagesForm.Location.Y);
                    break;
                case "MessagesFormY":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    MessagesForm.Location = new System.Drawing.Point(MessagesForm.Location.X, number);
                    break;
                case "MessagesFormHeight":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    MessagesForm.Size = new System.Drawing.Size(MessagesForm.Size.Width, number);
                    break;
                case "MessagesFormWidth":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    MessagesForm.Size = new System.Drawing.Size(number, MessagesForm.Size.Height);
                    break;
                case "MessagesFormVisible":
                    ShowMessagesForm(true);
                    break;
                case "MessagesFormTopLevel":
                    UndockOneForm(ref MessagesForm, ref MessagesStatusLabel, ref DockCommunicationToolStripMenuItem, ref UndockCommunicationToolStripMenuItem);
                    break;
                case "PointViewFormX":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    PointViewForm.Location = new System.Drawing.Point(number, PointViewForm.Location.Y);
                    break;
                case "PointViewFormY":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    PointViewForm.Location = new System.Drawing.Point(PointViewForm.Location.X, number);
                    break;
                case "PointViewFormHeight":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    PointViewForm.Size = new System.Drawing.Size(PointViewForm.Size.Width, number);
                    break;
                case "PointViewFormWidth":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    PointViewForm.Size = new System.Drawing.Size(number, PointViewForm.Size.Height);
                    break;
                case "PointViewFormVisible":
                    ShowPointViewForm(true);
                    break;
                case "PointViewFormTopLevel":
                    UndockOneForm(ref PointViewForm, ref PointDataStatusLabel, ref DockPointDataToolStripMenuItem, ref UndockPointDataToolStripMenuItem);
                    break;
                case "ChangeEventsFormX":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    ChangeEventsForm.Location = new System.Drawing.Point(number, ChangeEventsForm.Location.Y);
                    break;
                case "ChangeEventsFormY":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    ChangeEventsForm.Location = new System.Drawing.Point(ChangeEventsForm.Location.X, number);
                    break;
                case "ChangeEventsFormHeight":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    ChangeEventsForm.Size = new System.Drawing.Size(ChangeEventsForm.Size.Width, number);
                    break;
                case "ChangeEventsFormWidth":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    ChangeEventsForm.Size = new System.Drawing.Size(number, ChangeEventsForm.Size.Height);
                    break;
                case "ChangeEventsFormVisible":
                    ShowChangeEventsForm(true);
                    break;
                case "ChangeEventsFormTopLevel":
                    UndockOneForm(ref ChangeEventsForm, ref ChangeEventsStatusLabel, ref DockChangeEventsToolStripMenuItem, ref UndockChangeEventsToolStripMenuItem);
                    break;
                case "TrendFormX":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    TrendForm.Location = new System.Drawing.Point(number, TrendForm.Location.Y);
                    break;
                case "TrendFormY":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    TrendForm.Location = new System.Drawing.Point(TrendForm.Location.X, number);
                    break;
                case "TrendFormHeight":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    TrendForm.Size = new System.Drawing.Size(TrendForm.Size.Width, number);
                    break;
                case "TrendFormWidth":
                    getString(reader, ref token);
                    number = ConvertTextToInt32(token);
                    TrendForm.Size = new System.Drawing.Size(number, TrendForm.Size.Height);
                    break;
                case "TrendFormVisible":
                    ShowTrendForm(true);
                    break;
                case "TrendFormTopLevel":
                    UndockOneForm(ref TrendForm, ref TrendStatusLabel, ref DockTrendToolStripMenuItem, ref UndockTrendToolStripMenuItem);
                    break;
                // Each point-name row begins with this keyword: a new row is appended, curRow
                // points at it and the column counter restarts at 0.
                case "PointNameDataGridRow":
                    curRow = PointNameDataGrid.Rows.Add();
                    curPointNameColumn = 0;
                    break;
                case "PointNameDataGridColumn":
                    getString(reader, ref token);
                    // Values fill the row's columns left to right in the order they appear in the
                    // file, so that order must match the grid's column order.
                    PointNameDataGrid[curPointNameColumn++, curRow].Value = token;
                    break;
                // Unknown keywords, and stray value tokens read as keywords, are skipped without
                // error.
                default:
                    break;
                }
            }

            // Builds PointNameInfo from every point-name row; the loop variable is a row index,
            // and each entry is written at the same index as its row. The array therefore needs at
            // least as many entries as the grid has rows, and every cell read here must hold a
            // value because each is converted with ToString.
            for (column = 0; column < PointNameDataGrid.Rows.Count; column++) {
                PointNameInfo[column].OutstationAddress = ConvertTextToInt32(PointNameDataGrid["Outstation", column].Value.ToString());
                PointNameInfo[column].PointAddress = ConvertTextToInt32(PointNameDataGrid["Index", column].Value.ToString());
                // number holds the DNP3 object number for the row's point type.
                number = ConvertObjectTypeToDNPObject(PointNameDataGrid["PointType", column].Value.ToString());
                // The sort key packs the outstation address, object number and point index into
                // one long, so keys order by outstation, then type, then index. Example:
                // outstation 5, object 30 and index 7 give 5<<32 | 30<<16 | 7 = 21476802567. The
                // fields stay apart only while the type number and the index are below 65536.
                PointNameInfo[column].SortKey = (long)PointNameInfo[column].OutstationAddress << 32 | (long)number << 16 | PointNameInfo[column].PointAddress;
                // Cleared first, so point types other than Analog, Binary and Double end up with
                // no state or value info.
                PointNameInfo[column].StateValueInfoPresent = false;
                string pointType = PointNameDataGrid["PointType", column].Value.ToString();
                if (pointType == "Analog") {
                    // TryParse sets the output to 0 when the text does not parse.
                    double.TryParse(PointNameDataGrid["EngMax", column].Value.ToString(), out PointNameInfo[column].max);
                    double.TryParse(PointNameDataGrid["EngMin", column].Value.ToString(), out PointNameInfo[column].min);
                    // Analog info counts as present only with a non-empty EU and a max greater
                    // than min. Example: EngMin 0, EngMax 100 and EU set give true, while two
                    // unparsable limits both become 0 and give false.
                    PointNameInfo[column].StateValueInfoPresent = PointNameDataGrid["EU", column].Value.ToString() != ""
                        && PointNameInfo[column].max > PointNameInfo[column].min;
                } else if (pointType == "Binary" || pointType == "Double") {
                    PointNameInfo[column].StateValueInfoPresent = PointNameDataGrid["NameOn", column].Value.ToString() != ""
                        && PointNameDataGrid["NameOff", column].Value.ToString() != "";
                }
            }
            // These run inside the try once all keywords are applied, so the simulation table and
            // the request variations are derived from the final settings.
            RTUSimulationTableLoadedFromDisk();
            setVariation();
            } finally {
                // Closing here covers both normal completion and an exception thrown while
                // parsing.
                reader.Close();
            }
            // Reached only when parsing finished without an exception, so a failed load does not
            // update the time zone name or add the file to the remembered list.
            SetTimeZoneName();
            SaveRememberedFiles(ref fname);
        }
    }
}
