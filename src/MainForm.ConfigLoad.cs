namespace DNPStack {
    using System;
    
    
    /// <summary>
    ///Class representing MainForm
    ///</summary>
    public partial class MainForm : System.Windows.Forms.Form {
        public void LoadConfFile(string fname) {
            System.IO.StreamReader jdsfileDescriptor;
            string file = "";
            string savedMessage = "";
            int rowsLeftToRemove;
            //initialize to an improbable value
            int curRow = -1;
            //initialize to an improbable value
            int curTrendIndex = -1;
            int column;
            //initialize to an improbable value
            int curPointNameColumn = -1;
            //legacy settings file support
            bool binaryControlSBODirect = false;
            bool ignoreReadingMessages = false;
            int msgRowOffset = 0;
            int simRowOffset = 0;
            
            try {
                
                // The file has to be there
                jdsfileDescriptor = System.IO.File.OpenText(fname);
            } catch (Exception ) {
                System.Windows.Forms.MessageBox.Show(("Cannot open " + fname));
                return;
            }

            // first, gotta clean up the mess left by previous
            // crappy settings files, in case the new one is crappy to
            while (MessagesToSend.Rows.Count > 1) {
                try {
                    MessagesToSend.Rows.RemoveAt(0);
                } catch (Exception ) {
                    break;
                }
            }
            while (RTUSimulation.Rows.Count > 1) {
                try {
                    RTUSimulation.Rows.RemoveAt(0);
                } catch (Exception ) {
                    break;
                }
            }
            InitEverything();

            try {
            while (getString(jdsfileDescriptor, ref file)) {
                switch (file) {
                case "KeepAliveTimer":
                    getString(jdsfileDescriptor, ref file);
                    KeepAliveTimer.Text = file;
                    break;
                case "FontSize":
                    getString(jdsfileDescriptor, ref file);
                    FontSize.Text = file;
                    SetPointSizes(ConvertTextToInt32(FontSize.Text));
                    break;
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
                    getString(jdsfileDescriptor, ref file);
                    MasterIPAddress.Text = file;
                    break;
                case "OutstationIPAddress":
                    getString(jdsfileDescriptor, ref file);
                    OutstationIPAddress.Text = file;
                    break;
                case "BaudRate":
                    getString(jdsfileDescriptor, ref file);
                    BaudRate.Text = file;
                    break;
                case "ReadWriteFolder":
                    getString(jdsfileDescriptor, ref file);
                    FileReadWriteLocationtextBox.Text = file;
                    break;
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
                case "Master":
                    getString(jdsfileDescriptor, ref file);
                    MasterDNPAdrs.Text = file;
                    break;
                case "Outstation":
                    getString(jdsfileDescriptor, ref file);
                    OutstationDNPAdrs.Text = file;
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
                    getString(jdsfileDescriptor, ref file);
                    SBODelay.Text = file;
                    break;
                case "SBOTimeout":
                    getString(jdsfileDescriptor, ref file);
                    SBOTimeout.Text = file;
                    break;
                case "ApplSizeText":
                    getString(jdsfileDescriptor, ref file);
                    ApplSizeText.Text = file;
                    break;
                case "AnalogDeadbandText":
                    getString(jdsfileDescriptor, ref file);
                    AnalogDeadbandText.Text = file;
                    break;
                case "CounterDeadbandText":
                    getString(jdsfileDescriptor, ref file);
                    CounterDeadbandText.Text = file;
                    break;
                case "ColdRestartTimeText":
                    getString(jdsfileDescriptor, ref file);
                    ColdRestartTimeText.Text = file;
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
                case "MHeight":
                    getString(jdsfileDescriptor, ref file);
                    M.Size = new System.Drawing.Size(M.Size.Width, ConvertTextToInt32(file));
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
                case "MessagesToSend":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    while (MessagesToSend.Rows.Count > rowsLeftToRemove) {
                        try {
                            MessagesToSend.Rows.Remove(MessagesToSend.Rows[MessagesToSend.Rows.Count - 1]);
                            MessagesToSend.Rows.RemoveAt(MessagesToSend.Rows.Count - 1);
                        } catch (Exception ) {
                            break;
                        }
                    }
                    if (MessagesToSend.Rows.Count < rowsLeftToRemove) {
                        MessagesToSend.Rows.Add(rowsLeftToRemove - MessagesToSend.Rows.Count);
                    }
                    break;
                case "Row":
                    getString(jdsfileDescriptor, ref file);
                    ignoreReadingMessages = false;
                    curRow = ConvertTextToInt32(file) + msgRowOffset;
                    if (curRow < 0 || curRow >= MessagesToSend.Rows.Count) {
                        curRow = -1;
                        break;
                    }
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
                    if (curRow < 0) {
                        break;
                    }
                    getString(jdsfileDescriptor, ref savedMessage);
                    savedMessage = ConvertOldStringNames(savedMessage);
                    savedMessage = RemoveBlanksAndConvertToLower(savedMessage);
                    if ((savedMessage.Length > 0 && savedMessage[0] == '[') || savedMessage == "unassigned") {
                        ignoreReadingMessages = true;
                        msgRowOffset = msgRowOffset - 1;
                        if (curRow >= 0) {
                            MessagesToSend.Rows.RemoveAt(curRow);
                            curRow = -1;
                        }
                    }
                    if (savedMessage == RemoveBlanksAndConvertToLower("CONTROL Binary and Analog SBO")) {
                        binaryControlSBODirect = true;
                    }
                    for (int messageInfoIndex = 0; messageInfoIndex < 57; messageInfoIndex++) {
                        if (savedMessage == RemoveBlanksAndConvertToLower(MessagesToSendInfo[messageInfoIndex].Name)) {
                            BreakApartRequest(MessagesToSendInfo[messageInfoIndex].Name, curRow);
                        }
                    }
                    break;
                case "RequestDetail":
                    getString(jdsfileDescriptor, ref savedMessage);
                    if (curRow >= 0 && savedMessage.Length > 0 && savedMessage[0] == '[') {
                        ignoreReadingMessages = true;
                        msgRowOffset = msgRowOffset - 1;
                        if (curRow >= 0) {
                            MessagesToSend.Rows.RemoveAt(curRow);
                        }
                        break;
                    }
                    if (curRow >= 0) {
                        MessagesToSend[file, curRow].Value = savedMessage;
                    }
                    break;
                case "Val":
                    getString(jdsfileDescriptor, ref savedMessage);
                    if (!ignoreReadingMessages && curRow >= 0) {
                        MessagesToSend["Value", curRow].Value = savedMessage;
                    }
                    break;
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
                    getString(jdsfileDescriptor, ref savedMessage);
                    if (!ignoreReadingMessages && curRow >= 0) {
                        MessagesToSend[file, curRow].Value = savedMessage;
                    }
                    break;
                case "Continuation":
                    getString(jdsfileDescriptor, ref savedMessage);
                    if (ignoreReadingMessages || curRow < 0) {
                        break;
                    }
                    MessagesToSend[file, curRow].Value = savedMessage;
                    MessagesToSend["RequestType", curRow].Style.Alignment = savedMessage == "1"
                        ? System.Windows.Forms.DataGridViewContentAlignment.MiddleRight
                        : System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
                    break;
                case "Again":
                    getString(jdsfileDescriptor, ref savedMessage);
                    if (!binaryControlSBODirect || ignoreReadingMessages) {
                        break;
                    }
                    int requestInfoIndex = 34;
                    BreakApartRequest(MessagesToSendInfo[requestInfoIndex].Name, curRow);
                    MessagesToSend.Rows.Add();
                    msgRowOffset = msgRowOffset + 1;
                    curRow = curRow + 1;
                    for (column = 0; column < MessagesToSend.Columns.Count; column++) {
                        if (MessagesToSend[column, curRow - 1].Value != null) {
                            MessagesToSend[column, curRow].Value = MessagesToSend[column, curRow - 1].Value;
                        }
                    }
                    requestInfoIndex = 39;
                    BreakApartRequest(MessagesToSendInfo[requestInfoIndex].Name, curRow);
                    MessagesToSend["Var", curRow].Value = "";
                    MessagesToSend["Var", curRow - 1].Value = "";
                    MessagesToSend["Continuation", curRow].Value = "1";
                    MessagesToSend["RequestType", curRow].Value = LinkedText;
                    MessagesToSend["RequestType", curRow].Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
                    binaryControlSBODirect = false;
                    break;
                case "Send":
                    getString(jdsfileDescriptor, ref file);
                    if (ignoreReadingMessages) {
                        break;
                    }
                    column = FindMessagesToSendColumn("Send");
                    if (column >= 0 && curRow >= 0) {
                        MessagesToSend[column, curRow].Value = file;
                    }
                    break;
                case "RTUSimulation":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    while (RTUSimulation.Rows.Count > rowsLeftToRemove) {
                        try {
                            RTUSimulation.Rows.Remove(RTUSimulation.Rows[RTUSimulation.Rows.Count - 1]);
                            RTUSimulation.Rows.RemoveAt(RTUSimulation.Rows.Count - 1);
                        } catch (Exception ) {
                            break;
                        }
                    }
                    if (RTUSimulation.Rows.Count < rowsLeftToRemove) {
                        RTUSimulation.Rows.Add(rowsLeftToRemove - RTUSimulation.Rows.Count);
                    }
                    break;
                case "RRow":
                    getString(jdsfileDescriptor, ref file);
                    curRow = ConvertTextToInt32(file) + simRowOffset;
                    if (curRow < 0 || curRow >= RTUSimulation.Rows.Count) {
                        curRow = -1;
                        break;
                    }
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
                case "RTUPointType":
                    getString(jdsfileDescriptor, ref file);
                    if (RemoveBlanksAndConvertToLower(file) == "unassigned" && curRow >= 0) {
                        RTUSimulation.Rows.RemoveAt(curRow);
                        simRowOffset = simRowOffset - 1;
                        curRow = -1;
                    }
                    if (curRow >= 0) {
                        RTUSimulation["RTUPointType", curRow].Value = file;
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
                    string columnName = file;
                    getString(jdsfileDescriptor, ref file);
                    if (curRow >= 0) {
                        RTUSimulation[columnName, curRow].Value = file;
                    }
                    break;
                }
                case "TrendIndex":
                    getString(jdsfileDescriptor, ref file);
                    curTrendIndex = ConvertTextToInt32(file);
                    break;
                case "TrendNameText":
                    getString(jdsfileDescriptor, ref file);
                    if (curTrendIndex >= 0 && curTrendIndex < 4) {
                        TrendNameText[curTrendIndex].Text = file;
                    }
                    break;
                case "TrendIndexText":
                    getString(jdsfileDescriptor, ref file);
                    if (curTrendIndex >= 0 && curTrendIndex < 4) {
                        TrendIndexText[curTrendIndex].Text = file;
                    }
                    break;
                case "TrendOutstationText":
                    getString(jdsfileDescriptor, ref file);
                    if (curTrendIndex >= 0 && curTrendIndex < 4) {
                        TrendOutstationText[curTrendIndex].Text = file;
                    }
                    break;
                case "TrendPointTypeCombo":
                    getString(jdsfileDescriptor, ref file);
                    if (curTrendIndex >= 0 && curTrendIndex < 4) {
                        TrendPointTypeCombo[curTrendIndex].Text = file;
                    }
                    break;
                case "ConfigFormX":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    ConfigForm.Location = new System.Drawing.Point(rowsLeftToRemove, ConfigForm.Location.Y);
                    break;
                case "ConfigFormY":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    ConfigForm.Location = new System.Drawing.Point(ConfigForm.Location.X, rowsLeftToRemove);
                    break;
                case "ConfigFormHeight":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    ConfigForm.Size = new System.Drawing.Size(ConfigForm.Size.Width, rowsLeftToRemove);
                    break;
                case "ConfigFormWidth":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    ConfigForm.Size = new System.Drawing.Size(rowsLeftToRemove, ConfigForm.Size.Height);
                    break;
                case "ConfigFormVisible":
                    ShowConfigForm(true);
                    break;
                case "DNPFormX":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    DNPForm.Location = new System.Drawing.Point(rowsLeftToRemove, DNPForm.Location.Y);
                    break;
                case "DNPFormY":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    DNPForm.Location = new System.Drawing.Point(DNPForm.Location.X, rowsLeftToRemove);
                    break;
                case "DNPFormHeight":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    DNPForm.Size = new System.Drawing.Size(DNPForm.Size.Width, rowsLeftToRemove);
                    break;
                case "DNPFormWidth":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    DNPForm.Size = new System.Drawing.Size(rowsLeftToRemove, DNPForm.Size.Height);
                    break;
                case "DNPFormVisible":
                    ShowDNPForm(true);
                    break;
                case "MasterFormX":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    MasterForm.Location = new System.Drawing.Point(rowsLeftToRemove, MasterForm.Location.Y);
                    break;
                case "MasterFormY":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    MasterForm.Location = new System.Drawing.Point(MasterForm.Location.X, rowsLeftToRemove);
                    break;
                case "MasterFormHeight":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    MasterForm.Size = new System.Drawing.Size(MasterForm.Size.Width, rowsLeftToRemove);
                    break;
                case "MasterFormWidth":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    MasterForm.Size = new System.Drawing.Size(rowsLeftToRemove, MasterForm.Size.Height);
                    break;
                case "MasterFormVisible":
                    ShowMasterForm(true);
                    break;
                case "MasterFormTopLevel":
                    UndockOneForm(ref MasterForm, ref MasterStatusLabel, ref DockMasterConfigToolStripMenuItem, ref UndockMasterConfigToolStripMenuItem);
                    break;
                case "OutstationFormX":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    OutstationForm.Location = new System.Drawing.Point(rowsLeftToRemove, OutstationForm.Location.Y);
                    break;
                case "OutstationFormY":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    OutstationForm.Location = new System.Drawing.Point(OutstationForm.Location.X, rowsLeftToRemove);
                    break;
                case "OutstationFormHeight":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    OutstationForm.Size = new System.Drawing.Size(OutstationForm.Size.Width, rowsLeftToRemove);
                    break;
                case "OutstationFormWidth":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    OutstationForm.Size = new System.Drawing.Size(rowsLeftToRemove, OutstationForm.Size.Height);
                    break;
                case "OutstationFormVisible":
                    ShowOutstationForm(true);
                    break;
                case "OutstationFormTopLevel":
                    UndockOneForm(ref OutstationForm, ref OutstationStatusLabel, ref DockOutstationConfigToolStripMenuItem, ref UndockOutstationConfigToolStripMenuItem);
                    break;
                case "MessagesFormX":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    MessagesForm.Location = new System.Drawing.Point(rowsLeftToRemove, MessagesForm.Location.Y);
                    break;
                case "MessagesFormY":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    MessagesForm.Location = new System.Drawing.Point(MessagesForm.Location.X, rowsLeftToRemove);
                    break;
                case "MessagesFormHeight":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    MessagesForm.Size = new System.Drawing.Size(MessagesForm.Size.Width, rowsLeftToRemove);
                    break;
                case "MessagesFormWidth":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    MessagesForm.Size = new System.Drawing.Size(rowsLeftToRemove, MessagesForm.Size.Height);
                    break;
                case "MessagesFormVisible":
                    ShowMessagesForm(true);
                    break;
                case "MessagesFormTopLevel":
                    UndockOneForm(ref MessagesForm, ref MessagesStatusLabel, ref DockCommunicationToolStripMenuItem, ref UndockCommunicationToolStripMenuItem);
                    break;
                case "PointViewFormX":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    PointViewForm.Location = new System.Drawing.Point(rowsLeftToRemove, PointViewForm.Location.Y);
                    break;
                case "PointViewFormY":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    PointViewForm.Location = new System.Drawing.Point(PointViewForm.Location.X, rowsLeftToRemove);
                    break;
                case "PointViewFormHeight":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    PointViewForm.Size = new System.Drawing.Size(PointViewForm.Size.Width, rowsLeftToRemove);
                    break;
                case "PointViewFormWidth":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    PointViewForm.Size = new System.Drawing.Size(rowsLeftToRemove, PointViewForm.Size.Height);
                    break;
                case "PointViewFormVisible":
                    ShowPointViewForm(true);
                    break;
                case "PointViewFormTopLevel":
                    UndockOneForm(ref PointViewForm, ref PointDataStatusLabel, ref DockPointDataToolStripMenuItem, ref UndockPointDataToolStripMenuItem);
                    break;
                case "ChangeEventsFormX":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    ChangeEventsForm.Location = new System.Drawing.Point(rowsLeftToRemove, ChangeEventsForm.Location.Y);
                    break;
                case "ChangeEventsFormY":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    ChangeEventsForm.Location = new System.Drawing.Point(ChangeEventsForm.Location.X, rowsLeftToRemove);
                    break;
                case "ChangeEventsFormHeight":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    ChangeEventsForm.Size = new System.Drawing.Size(ChangeEventsForm.Size.Width, rowsLeftToRemove);
                    break;
                case "ChangeEventsFormWidth":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    ChangeEventsForm.Size = new System.Drawing.Size(rowsLeftToRemove, ChangeEventsForm.Size.Height);
                    break;
                case "ChangeEventsFormVisible":
                    ShowChangeEventsForm(true);
                    break;
                case "ChangeEventsFormTopLevel":
                    UndockOneForm(ref ChangeEventsForm, ref ChangeEventsStatusLabel, ref DockChangeEventsToolStripMenuItem, ref UndockChangeEventsToolStripMenuItem);
                    break;
                case "TrendFormX":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    TrendForm.Location = new System.Drawing.Point(rowsLeftToRemove, TrendForm.Location.Y);
                    break;
                case "TrendFormY":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    TrendForm.Location = new System.Drawing.Point(TrendForm.Location.X, rowsLeftToRemove);
                    break;
                case "TrendFormHeight":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    TrendForm.Size = new System.Drawing.Size(TrendForm.Size.Width, rowsLeftToRemove);
                    break;
                case "TrendFormWidth":
                    getString(jdsfileDescriptor, ref file);
                    rowsLeftToRemove = ConvertTextToInt32(file);
                    TrendForm.Size = new System.Drawing.Size(rowsLeftToRemove, TrendForm.Size.Height);
                    break;
                case "TrendFormVisible":
                    ShowTrendForm(true);
                    break;
                case "TrendFormTopLevel":
                    UndockOneForm(ref TrendForm, ref TrendStatusLabel, ref DockTrendToolStripMenuItem, ref UndockTrendToolStripMenuItem);
                    break;
                case "PointNameDataGridRow":
                    curRow = PointNameDataGrid.Rows.Add();
                    curPointNameColumn = 0;
                    break;
                case "PointNameDataGridColumn":
                    getString(jdsfileDescriptor, ref file);
                    PointNameDataGrid[curPointNameColumn++, curRow].Value = file;
                    break;
                default:
                    break;
                }
            }

            for (column = 0; column < PointNameDataGrid.Rows.Count; column++) {
                PointNameInfo[column].OutstationAddress = ConvertTextToInt32(PointNameDataGrid["Outstation", column].Value.ToString());
                PointNameInfo[column].PointAddress = ConvertTextToInt32(PointNameDataGrid["Index", column].Value.ToString());
                rowsLeftToRemove = ConvertObjectTypeToDNPObject(PointNameDataGrid["PointType", column].Value.ToString());
                PointNameInfo[column].SortKey = (long)PointNameInfo[column].OutstationAddress << 32 | (long)rowsLeftToRemove << 16 | PointNameInfo[column].PointAddress;
                PointNameInfo[column].StateValueInfoPresent = false;
                string pointType = PointNameDataGrid["PointType", column].Value.ToString();
                if (pointType == "Analog") {
                    double.TryParse(PointNameDataGrid["EngMax", column].Value.ToString(), out PointNameInfo[column].max);
                    double.TryParse(PointNameDataGrid["EngMin", column].Value.ToString(), out PointNameInfo[column].min);
                    PointNameInfo[column].StateValueInfoPresent = PointNameDataGrid["EU", column].Value.ToString() != ""
                        && PointNameInfo[column].max > PointNameInfo[column].min;
                } else if (pointType == "Binary" || pointType == "Double") {
                    PointNameInfo[column].StateValueInfoPresent = PointNameDataGrid["NameOn", column].Value.ToString() != ""
                        && PointNameDataGrid["NameOff", column].Value.ToString() != "";
                }
            }
            RTUSimulationTableLoadedFromDisk();
            setVariation();
            } finally {
                jdsfileDescriptor.Close();
            }
            SetTimeZoneName();
            SaveRememberedFiles(ref fname);
        }
    }
}
