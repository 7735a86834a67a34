/*
 * Turns each received DNP3 frame into a formatted, coloured entry in the message view and runs the
 * link that carries those frames. The DNPScanner background worker opens a serial port, a UDP
 * client and/or a TCP socket, reads incoming octets and hands them to dnp.ProcessInputStream. It
 * also sends whatever dnp has queued for transmission. Each complete frame is reported to the
 * window's thread, where GotAMessage decodes the data link, transport and application layers into
 * the slot at SavedMessagesHead, updates point values and script checks, and copies the result
 * into M. OneSecondTimer counts down the data link acknowledgement wait and drives the per-role
 * timers. Both threads share dnp, stm, WaitingForDataLinkAck and the connection text.
 */
using System;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Media;
using System.Resources;
using System.Threading;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;

namespace DNPStack
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Protocol engine used by both the worker thread (input parsing, transmit queue) and the
        /// window's thread (message naming, operational mode checks).
        /// </summary>
        private DNP3 dnp = new DNP3();
        private ParseObjects po = new ParseObjects();
        /// <summary>
        /// Ring of saved messages indexed by SavedMessagesHead and SavedMessagesTail modulo
        /// NumberOfSavedMessages. Each slot builds its message in its own RichTextBox before the
        /// result is copied into M, and keeps a copy of the data link frame in a buffer of
        /// TransportFrames_enum.MaxSize octets.
        /// </summary>
        private SavedMessages_t[] SavedMessages = Enumerable.Range(0, (int)misc_parameters.NumberOfSavedMessages)
            .Select(i => new SavedMessages_t { Rtb = new RichTextBox(), DataLink = new byte[(int)TransportFrames_enum.MaxSize] }).ToArray();
        /// <summary>
        /// Every line break written through WriteToCommView uses this, so each body line after the
        /// break starts indented by two spaces.
        /// </summary>
        private string newLine = "\n  ";
        /// <summary>
        /// Leading gap written before each point cell and each point column heading, so adjacent
        /// cells on a line stay visibly apart.
        /// </summary>
        private string SeparatorString = "  ";
        /// <summary>
        /// When true, GotAMessage prints every data link octet, with each CRC pair wrapped in
        /// braces and error octets in the error colours.
        /// </summary>
        private bool ShowDLChecked = false;
        /// <summary>
        /// True when the next decoded object header must be preceded by the
        /// Object/Variation/Qualifier column heading; set after the application header and after
        /// each object's point table, cleared once the heading is printed.
        /// </summary>
        private bool APointWasShown;

        /// <summary>
        /// The UseUTCTime check box chooses between UTC and local time for message stamps, script
        /// messages and the clock shown on each timer tick.
        /// </summary>
        private DateTime CurrentTime()
        {
            return UseUTCTime.Checked ? DateTime.UtcNow : DateTime.Now;
        }

        /// <summary>
        /// Renders one frame into SavedMessages[SavedMessagesHead].Rtb and acts on it: counters,
        /// link acknowledgements, application confirms, point updates, freezes, restart and
        /// need-time handling, and script verification. It ends by copying the slot into M,
        /// advancing the ring and trimming old text. FromMessagesFile is true for frames replayed
        /// from a saved file; it stops them being saved again and changes how M is scrolled and
        /// trimmed.
        /// </summary>
        private void GotAMessage(ref MsgReturn_t mr, bool FromMessagesFile)
        {
            int i, j, k, n, index, n1, n2;
            int IIN = 0;
            int p1, len, width;
            // XCycle is captured before the transport header of an outstation frame can advance
            // it, so every point in this frame and the script check are tagged with the cycle
            // value on entry.
            int ExpansionCount = XCycle;
            bool MasterWasUsed;
            bool CRCInError = false;
            String s1, s2;
            String TimeString;
            string OctetSpace = " ";
            string NotApplicable = "";
            DateTime currentTime = CurrentTime();

            // With octet details shown, the decoded text gets three quarters of the line and the
            // raw octets the rest less one. For example, 120 characters gives mWidth 90 and
            // CharactersForRawData 29. Without details, mWidth is 119 and CharactersForRawData is
            // 10.
            int TotalMessageWidth = CharactersPerMLine();
            if (showOctetDetailsChecked)
            {
                mWidth = TotalMessageWidth * 3 / 4;
                CharactersForRawData = TotalMessageWidth - mWidth - 1;
            }
            else
            {
                mWidth = TotalMessageWidth - 1;
                CharactersForRawData = 10;
            }
            // An empty MessageTime marks a live frame, which is stamped now in brackets; a
            // replayed frame keeps the stamp it was recorded with.
            TimeString = (mr.MessageTime.Length == 0) ?
                ("[" + currentTime.ToString("dd-MMM-yyyy HH:mm:ss.fff") + "] ") :
                mr.MessageTime;
            SavedMessages[SavedMessagesHead].TimeRecordedString = TimeString;
            SavedMessages[SavedMessagesHead].Rtb.Clear();
            // The position in M where this message will begin. FinalizeMessageDisplay uses it to
            // delete whole messages once too many are shown.
            SavedMessages[SavedMessagesHead].FirstIndexIntoRichTextBox = M.TextLength;

            // Octet 3 is the data link control octet; a clear DIR bit marks a frame sent by an
            // outstation. That chooses the blue palette, the outstation counters and the
            // OUTSTATION title, while a set bit chooses the green palette and master counters.
            if ((mr.DataLinkMessage[3] & (int)DataLinkControls.DIR) == 0)
            {
                newLine = "\n  ";
                MasterWasUsed = false;
                s2 = " OUTSTATION " + TimeString;
                HeaderFore = MainTitleBack = Color.Black;
                HeaderBack = Color.LightBlue;
                MainTitleFore = Color.White;
                MainTitleBack = Color.Blue;

                // An outstation frame carrying confirmed user data is passed to
                // ProcessForcedConfirmAckErrors before it is displayed.
                if ((mr.DLFunction & (int)DataLinkControls.FunctionCodeAndPRM) == (int)DataLinkFunctionCodes.PRM1_Confirmed_User_Data)
                {
                    ProcessForcedConfirmAckErrors(true);
                }
            }
            else
            {
                newLine = "\n  ";
                MasterWasUsed = true;
                s2 = " MASTER " + TimeString;
                HeaderFore = Color.Black;
                HeaderBack = Color.LightGreen;
                MainTitleFore = Color.White;
                MainTitleBack = Color.Green;
            }
            // Only TCP and UDP frames get a tag after the time; serial frames get none.
            switch (mr.MessageOrigination)
            {
                case MessageOrigination_e.TCP:
                    s2 = s2 + "[TCP]";
                    break;
                case MessageOrigination_e.UDP:
                    s2 = s2 + "[UDP]";
                    break;
            }

            // The black-and-white option replaces the header and title colours with grey and
            // black, keeping the title darker for outstation frames than for master frames.
            if (BlackWhite.Checked)
            {
                HeaderBack = Color.LightGray;
                HeaderFore = Color.Black;
                MainTitleBack = ((mr.DataLinkMessage[3] & (int)DataLinkControls.DIR) == 0) ?
                    Color.DarkGray : Color.Black;
                MainTitleFore = Color.White;
                BodyFore = Color.Black;
                BodyBack = Color.White;
                PlainTextFore = Color.Black;
                PlainTextBack = Color.White;
            }

            // Body and plain text are black on white, and errors red on light grey, whatever
            // palette was chosen above; the secondary headers reuse the header colours.
            BodyFore = PlainTextFore = Color.Black;
            BodyBack = PlainTextBack = Color.White;
            SecondaryHeaderFore = HeaderFore;
            SecondaryHeaderBack = HeaderBack;
            ErrorFore = Color.Red;
            ErrorBack = Color.LightGray;
            s2 += ": " + dnp.DeduceMessageName(mr);

            // n marks where the title starts, so the SetTextColor call that follows turns exactly
            // the title bold in the title colours.
            n = SavedMessages[SavedMessagesHead].Rtb.Text.Length;
            DisplayHeaderString(s2, mWidth, MainTitleBack, MainTitleFore);
            SetTextColor(MainTitleBack, MainTitleFore, n, true);

            DisplayHeaderString(" DATA LINK Frame Octets (" + mr.DataLinkLength.ToString() + ")",
                mWidth, HeaderBack, HeaderFore);

            // Counts only change here; UpdateMessageCounts later writes the text boxes that differ
            // from their last shown value.
            if (MasterWasUsed)
                MDLCount++;
            else
                ODLCount++;

            if (mr.ErrorCount > 0)
            {
                if (MasterWasUsed)
                    MERRCount++;
                else
                    OERRCount++;
            }

            if (mr.ApplicationLength > 0)
            {
                if (MasterWasUsed)
                    MAPPCount++;
                else
                    OAPPCount++;
            }

            // The slot keeps its own copy of the frame for saving to file. A length beyond the
            // slot's MaxSize buffer makes BlockCopy throw.
            SavedMessages[SavedMessagesHead].DataLinkSize = mr.DataLinkLength;
            Buffer.BlockCopy(mr.DataLinkMessage, 0, SavedMessages[SavedMessagesHead].DataLink, 0,
                             mr.DataLinkLength);

            // Live frames are written to the save file only while it is open and SaveMessages is
            // checked; replayed frames are never written back.
            if (MessagesFileOpenForWriting && SaveMessages.Checked && (FromMessagesFile == false))
            {
                WriteToMessagesSaveFile(MessagesFileWriter, ref SavedMessages[SavedMessagesHead]);
            }

            // Runs once. Its breaks end decoding early: link-only frames and frames without
            // application octets jump straight to the error list and the shared ending steps.
            while (true)
            {
                if (ShowDLChecked)
                {
                    // The mask sets octets per printed line: 31 starts a line every 32 octets, and
                    // 63 every 64 once mWidth exceeds 196 plus the newLine length, that is 199
                    // characters.
                    index = 31;
                    if (mWidth > 196 + newLine.Length) // screen is wider than default
                        index = 63;
                    n = SavedMessages[SavedMessagesHead].Rtb.Text.Length;
                    n1 = 0;
                    // n1 walks mr.Errors and n2 is the offset of the next error to highlight, or
                    // -1 when none remain. The next error is looked up only after octet n2 is
                    // reached, so error offsets are consumed in ascending order.
                    if (n1 < mr.ErrorCount)
                        n2 = mr.Errors[n1++].offset;
                    else
                        n2 = -1;

                    // j counts down through each CRC block. The 10-octet header has octets 0 to 7
                    // and then CRC octets 8 and 9. At i = 8, j reaches 0 and writes "{". At i =
                    // 10, j reaches -2, the saved "}" closes the pair, and j becomes 15 for the
                    // next 16 data octets. When 17 or fewer octets remain, j becomes the remaining
                    // count minus 3. For a 15-octet frame that is 2 at i = 10, so data octets 10
                    // to 12 are followed by CRC octets 13 and 14 in braces.
                    j = 8;
                    i = 0;
                    for (; i < mr.DataLinkLength; i++)
                    {
                        if ((i & index) == 0)
                        {
                            if (i != 0)
                            {
                                WriteToCommView(ref OctetSpace);
                                OctetSpace = " ";
                            }

                            WriteToCommView(ref newLine);
                            CurrentColumn = 0;
                        }

                        switch (j--)
                        {
                            case 0:
                                WriteToCommView("{");
                                // An error at the first CRC octet of a block marks both CRC octets
                                // as in error until the closing brace clears CRCInError.
                                if (i == n2)
                                    CRCInError = true;
                                OctetSpace = "}";
                                break;
                            case -2:
                                j = 15;
                                if (mr.DataLinkLength - i <= 17)
                                    j = mr.DataLinkLength - i - 3;
                                WriteToCommView(ref OctetSpace);
                                OctetSpace = " ";
                                CRCInError = false;
                                break;
                            default:
                                WriteToCommView(" ");
                                break;
                        }
                        // The text so far is first recoloured as body text, then the octet is
                        // written and recoloured in the error colours; n moves past each piece so
                        // colouring never overlaps.
                        if ((i == n2)  || (CRCInError))
                        {
                            SetTextColor(BodyBack, BodyFore, n, false);
                            n = SavedMessages[SavedMessagesHead].Rtb.Text.Length;
                            WriteToCommView(mr.DataLinkMessage[i].ToString("X2"));
                            SetTextColor(ErrorBack, ErrorFore, n, false);
                            n = SavedMessages[SavedMessagesHead].Rtb.Text.Length;
                            if (i == n2)
                            {
                                if (n1 < mr.ErrorCount)
                                    n2 = mr.Errors[n1++].offset;
                                else
                                    n2 = -1;
                            }
                        }
                        else
                        {
                            WriteToCommView(mr.DataLinkMessage[i].ToString("X2"));
                        }
                    }
                    // Pads the closing brace so a partial last line is as wide as a full one, at 3
                    // characters per octet. For example, with mask 31 and 40 octets, 40 & 31 is 8,
                    // so the brace is padded to (32 - 8) * 3 + 1 = 73 characters.
                    if ((i & index) == 0)
                        WriteToCommView("}");
                    else
                        WriteToCommView("}".PadRight((index + 1 - (i & index)) * 3 + 1));
                    SetTextColor(BodyBack, BodyFore, n, false);
                }
                s2 = " " + "Function".PadRight(25)
                + "Length".PadRight(8)
                + "Control".PadRight(30)
                + "Source".PadRight(8)
                + "Destination".PadRight(8);

                DisplayHeaderString(s2, mWidth, SecondaryHeaderBack, SecondaryHeaderFore);
                // Octet 2 of the frame is the link length octet; addresses from 0xFFFD up show as
                // "Broadcast".
                s2 = " " + dnp.DataLinkFunctionName(ref mr).PadRight(25)
                + mr.DataLinkMessage[2].ToString().PadRight(8)
                + dnp.DataLinkControlText(ref mr).PadRight(30)
                + broadcastAddressOrNot(mr.Source).PadRight(8)
                + broadcastAddressOrNot(mr.Destination).PadRight(8);

                DisplayHeaderString(s2, mWidth, BodyBack, BodyFore);
                // A destination of 0xFFFC with exactly one simulated device is replaced by that
                // device's address. Later uses of mr.Destination in this method, such as a local
                // freeze, then see a real address.
                i = mr.Destination & 0xFFFF;
                if (i == 0xFFFC && DeviceCount == 1)
                    mr.Destination = (short)OutstationDevice[0].address;
                j = mr.DataLinkMessage[3];
                GotSomeOutstationMessage(mr.Source);

                // A frame without transport octets is link-only: its function code is acted on
                // here and the break skips the transport and application display.
                if (mr.TransportLength <= 0)
                {
                    switch ((DataLinkFunctionCodes)(j & (int)DataLinkControls.FunctionCodeAndPRM))
                    {
                        // A NACK stops the request timer and the acknowledgement wait. If a
                        // request was active and the NACK came from an outstation, a link-only
                        // reply is sent before the active transmit entry is marked inactive.
                        case DataLinkFunctionCodes.PRM0_Nack:
                            bool wasActive = MessageActive;
                            RequestResponseTimer = WaitingForDataLinkAck = 0;
                            if (wasActive && ((j & (int)DataLinkControls.DIR) == 0))
                                DataLinkOnlyResponse((int)DataLinkFunctionCodes.PRM0_Nack, mr.Source);
                            MessageActive = false;
                            if ((MessageActive == false) && (ActiveMessageIndex >= 0))
                                TransmitInfo[ActiveMessageIndex].active = false;
                            break;

                        // An ACK ends the wait only when it comes from the other side: master
                        // roles need DIR clear (sent by an outstation), outstation roles need DIR
                        // set. Any other mode, such as listening, leaves the wait untouched.
                        case DataLinkFunctionCodes.PRM0_Ack:
                            switch (dnp.operationalMode)
                            {
                                case onlineMode.Master_Mode:
                                case onlineMode.Connect_Mode:
                                case onlineMode.DualEndpointAsMaster_Mode:
                                    if ((j & (int)DataLinkControls.DIR) == 0)
                                        WaitingForDataLinkAck = 0;
                                    break;

                                case onlineMode.Outstation_Mode:
                                case onlineMode.DualEndpointAsOutstation_Mode:
                                    if ((j & (int)DataLinkControls.DIR) > 0)
                                        WaitingForDataLinkAck = 0;
                                    break;

                            }
                            break;

                        // A link status request is answered with DataLinkOnlyResponse, passing the
                        // received function code and the sender's address.
                        case DataLinkFunctionCodes.PRM1_Request_Link_Status:
                            DataLinkOnlyResponse(j & (int)DataLinkControls.FunctionCodeAndPRM, mr.Source);
                            break;


                    }

                    // Any link-only frame other than a NACK that an outstation sends while a
                    // request is active gets a link-only reply. If the pending request was itself
                    // link-only, this frame completes it first: the timer stops and the entry
                    // becomes inactive.
                    if ((mr.DataLinkMessage[3] & (int)DataLinkControls.FunctionCodeAndPRM) != (byte)DataLinkFunctionCodes.PRM0_Nack)
                    {
                        if (MessageActive && ((j & (int)DataLinkControls.DIR) == 0))
                        {
                            if (RequestIsOnlyDataLink)
                            {
                                RequestResponseTimer = 0;
                                MessageActive = false;
                                if (ActiveMessageIndex >= 0)
                                    TransmitInfo[ActiveMessageIndex].active = false;
                            }
                            DataLinkOnlyResponse(j & (int)DataLinkControls.FunctionCodeAndPRM, mr.Source);
                        }
                    }

                    // Caller 100 tells ResponseForScript there is no application layer, so a
                    // verify step that expects an application function or object fails.
                    if (mr.IsRequest == false)
                    {
                        ResponseForScript(ref mr, ExpansionCount, false, -1, 100);
                    }

                    break;
                }

                // The explicit column reset is needed because newLine ends in spaces, and
                // WriteToCommView resets CurrentColumn only for text ending in a newline.
                WriteToCommView(ref newLine);
                CurrentColumn = 0;
                n = SavedMessages[SavedMessagesHead].Rtb.Text.Length;
                s2 = " Transport: " + dnp.TransportHeadertext(mr.TransportHeader);
                WriteToCommView(ref s2, mWidth);
                SetTextColor(BodyBack, BodyFore, n, false);
                
                // only the Outstation should increment the transport counter
                if (MasterWasUsed == false)
                {
                    // The FIR bit starts a new fragment; XCycle is masked to 30 bits, so
                    // 0x3FFFFFFF wraps to 0 instead of going negative.
                    if ((mr.TransportHeader & (int)TransportHeader_e.FIR) != 0)
                        XCycle = (XCycle + 1) & (0x40000000 - 1);
                }

                if (mr.ApplicationLength <= 0)
                    break;
                
                if (ShowAPChecked)
                {
                    // Application octets use the same 32- or 64-octet line mask. Each line starts
                    // with newLine plus one space, and the last partial line is padded to full
                    // width with 3 characters per missing octet plus 2.
                    index = 31;
                    if (mWidth > 196 + newLine.Length) // screen is wider than default
                        index = 63;
                    s2 = " APPLICATION Layer Octets (" + mr.ApplicationLength.ToString() + ") - CRCs Removed";
                    DisplayHeaderString(s2, mWidth, HeaderBack, HeaderFore);
                    n = SavedMessages[SavedMessagesHead].Rtb.Text.Length;
                    i = 0;
                    for (; i < mr.ApplicationLength; i++)
                    {
                        if ((i & index) == 0)
                        {
                            if (i == 0)
                                WriteToCommView(newLine + " ");
                            else
                                WriteToCommView("  " + newLine + " ");
                            CurrentColumn = 0;
                        }
                        WriteToCommView(" " + mr.ApplicationMessage[i].ToString("X2"));
                    }
                    if ((i & index) != 0)
                        WriteToCommView(" ".PadRight((index + 1 - (i & index)) * 3 + 2));
                    else
                        WriteToCommView("  ");
                    SetTextColor(BodyBack, BodyFore, n, false);
                }
                else
                {
                    s2 = " APPLICATION Layer";
                    DisplayHeaderString(s2, mWidth, HeaderBack, HeaderFore);
                }

                n = SavedMessages[SavedMessagesHead].Rtb.Text.Length;
                s2 = " Function".PadRight(20);
                s2 += "Control".PadRight(21);
                // Only outstation frames (DIR clear) carry internal indications, so only they get
                // that column.
                if (!dnp.AreSet(mr.DataLinkMessage[3], (int)DataLinkControls.DIR))
                    s2 += "Internal Indications";

                DisplayHeaderString(s2, mWidth, SecondaryHeaderBack, SecondaryHeaderFore);
                n = SavedMessages[SavedMessagesHead].Rtb.Text.Length;
                n1 = 0;

                // Octet 1 is the application function code. A global freeze triggers
                // TrendFreeze(-1), while a local freeze triggers TrendFreeze for the destination
                // only when the link function octet has DIR set.
                switch (dnp.isFreeze((ApplicationFunction)mr.ApplicationMessage[1]))
                {
                    case FreezeType.Global:
                        TrendFreeze(-1);
                        break;

                    case FreezeType.Local:
                        if (dnp.AreSet(mr.DLFunction, (int)DataLinkControls.DIR))
                            TrendFreeze(mr.Destination);
                        break;
                }

                // The control text is padded to 20 and cut at the last space at or before position
                // 19. The part before the space stays in the column and the rest goes on a
                // continuation line. A short text such as "FIR FIN" padded to 20 has a space at
                // 19, so the remainder is empty and no second line is written.
                s2 = (" " + dnp.ApplicationFuntionCodeName(mr.ApplicationMessage[1])).PadRight(20);
                s1 = dnp.ApplicationControlOctettext(mr.ApplicationMessage[0]).PadRight(20);
                if (s1.Length >= 20)
                {
                    for ( i = 19; i >=0; i--)
                        if ( s1.Substring(i, 1).CompareTo(" ") == 0)
                            break;
                    s2 += s1.Substring(0, i).PadRight(20);
                    s1 = s1.Substring(i+1, s1.Length-i-1);
                }
                else
                {
                    s2 += s1.PadRight(20);
                    s1 = "";
                }

                if ((mr.DataLinkMessage[3] & (int)DataLinkControls.DIR) == 0)
                {
                    bool skipDecoding = false;

                    // Responses carry the two IIN octets at offsets 2 and 3, low octet first, and
                    // their objects start at offset 4. Requests start their objects at offset 2.
                    IIN = mr.ApplicationMessage[2] & 0xFF | ((mr.ApplicationMessage[3] & 0xFF) << 8);
                    s2 += po.IINText(IIN);
                    k = 4;
                    // DetectedDeviceRestart returns whether to skip further handling. Need-time is
                    // acted on only if neither the LAN nor the serial time sync entry for that
                    // outstation is already active, so a second sync is not queued while one is
                    // running.
                    if (dnp.AreSet(IIN, (int)ApplicationIIN.Device_Restart))          // Restart detected
                    {
                        skipDecoding = DetectedDeviceRestart(mr.Source);
                    }
                    if (skipDecoding == false && dnp.AreSet(IIN, (int)ApplicationIIN.Need_time)) // need time
                    {
                        int MasterIndex = OutstationIndexForAddress(mr.Source);
                        if (MasterIndex >= 0)
                        {
                            if ((TransmitInfo[OutstationsForMaster[MasterIndex].IndexForLANTimeSync].active == false)
                                && (TransmitInfo[OutstationsForMaster[MasterIndex].IndexForSerialTimeSync].active == false))
                            {
                                DetectedNeedTime(mr.Source);
                            }
                        }
                    }
                }
                else
                {
                    k = 2;
                }
                DisplayHeaderString(s2, mWidth, BodyBack, BodyFore);
                if (s1.Length > 0)
                {
                    s2 = " ".PadRight(20) + s1.PadRight(20);
                    DisplayHeaderString(s2, mWidth, BodyBack, BodyFore);
                }
                // ShowRawData prints the octets from n1 up to k beside the decoded text and
                // returns k, so n1 always marks the first octet not yet shown.
                n1 = ShowRawData(ref mr.ApplicationMessage, n1, k);

                APointWasShown = true;
                // Objects are decoded only from error-free frames. len holds the offset before
                // each step; the loop stops at the end of the data, on a negative offset, or when
                // an object header fails to advance k. Starting len at k - 1 lets the first pass
                // run.
                if (mr.ErrorCount == 0)
                {
                    len = k - 1;

                    while ((k < mr.ApplicationLength) && (k > len))
                    {
                        bool DoAllObjectAtOnce = false;
                        len = k;
                        // GetObjectAndRange fills ObjInfo and returns the offset after the object
                        // header, or a negative value. It also decides whether the object's points
                        // go to ShowChangeEvents all at once.
                        k = po.GetObjectAndRange(ref mr.ApplicationMessage, k, mr.ApplicationLength,
                                                    ref ObjInfo, mr.AppFunction, ref DoAllObjectAtOnce);
                        if ( k >= 0 )
                        {
                            if (APointWasShown)
                            {
                                s2 = " " + "Object".PadRight(29)
                                + "Variation".PadRight(30)
                                + "Qualifier".PadRight(30);

                                DisplayHeaderString(s2, mWidth, HeaderBack, HeaderFore);
                                APointWasShown = false;
                            }
                            // Each column shows the numeric code, a colon and the text: object,
                            // variation, and the qualifier in two hex digits followed by its range
                            // text.
                            s2 = " " + (((int)(ObjInfo.DNPObject)).ToString() + ":" + ObjInfo.ObjectText).PadRight(29);
                            s2 += (ObjInfo.variation.ToString() + ":" + ObjInfo.VariationText).PadRight(30);
                            s2 = s2 + "0x" + (((int)ObjInfo.qualifier).ToString("X2")) + ":" + ObjInfo.QualifierAndRangeText;
                            DisplayHeaderString(s2, mWidth, BodyBack, BodyFore);
                            n1 = ShowRawData(ref mr.ApplicationMessage, n1, k);
                        }

                        // An object without points has no table; continue goes back to the loop
                        // test with k already past its header.
                        if (ObjInfo.ObjectCount <= 0)
                            continue;

                        bool TimeDisplayed = true;
                        bool EvenLine = true;
                        APointWasShown = true;
                        // Authentication objects label their first column "Seq" rather than
                        // "Index".
                        if (ObjInfo.DNPObject == ObjectTypes.Authentication)
                            s2 = SeparatorString + "Seq".PadRight(6)
                            + "Value".PadRight(15)
                            + "Flags".PadRight(25);
                        else
                            s2 = SeparatorString + "Index".PadRight(6)
                            + "Value".PadRight(15)
                            + "Flags".PadRight(25);

                        if (!ObjInfo.DoesNotHaveTime)
                        {
                            s2 += "Time".PadRight(27);
                        }
                        // The heading is repeated as many times as fits in mWidth. A cell is 2 + 6
                        // + 15 + 25 = 48 characters, or 75 with time, so mWidth 119 gives one
                        // timed cell per line or two untimed ones.
                        width = s2.Length;
                        index = mWidth / width;
                        if (index <= 0)
                            index = 1;
                        if (index > 1)
                        {
                            s1 = s2;
                            i = 1;
                            for (; i < index; i++)
                                s2 += s1;
                        }
                        DisplayHeaderString(s2, mWidth, SecondaryHeaderBack, SecondaryHeaderFore);
                        p1 = 0;
                        WriteToCommView(ref newLine);
                        CurrentColumn = 0;

                        while (ObjInfo.ObjectCount > 0)
                        {
                            // GetPointInfo returns the offset after the point. For a
                            // count-of-objects qualifier, k advances by countOfObjectsSize
                            // instead, or jumps to the end when that size is 0, so the rest of the
                            // message is consumed.
                            i = po.GetPointInfo(mr.ApplicationMessage, k, mr.ApplicationLength, ref ObjInfo, ref PInfo);
                            if (ObjInfo.qualifier == ApplicationQualifierCodes.CountOfObjects)
                            {
                                if (ObjInfo.countOfObjectsSize > 0)
                                    k += ObjInfo.countOfObjectsSize;
                                else
                                    k = mr.ApplicationLength;
                            }
                            else
                                k = i;
                            if (k < 0)
                                break;
                            // A common-time-of-occurrence object passes its time text to
                            // ShowChangeEvents with NotApplicable for flags and value.
                            if (ObjInfo.DNPObject == ObjectTypes.Common_time_of_occurrence)
                            {
                                ShowChangeEvents(mr.Outstation, ref TimeString, ref ObjInfo, PInfo.pBinary[0].index, ref PInfo.pText.timeText, ref NotApplicable, ref NotApplicable, true);
                            }
                            // When the object is shown all at once, every point goes to
                            // ShowChangeEvents here, and the calls made when AddPoint returns true
                            // are suppressed below.
                            if (DoAllObjectAtOnce)
                            {
                                ShowChangeEvents(mr.Outstation, ref TimeString, ref ObjInfo, 
                                    PInfo.pBinary[0].index, 
                                    ref PInfo.pText.timeText,
                                    ref PInfo.pText.flagText,
                                    ref PInfo.pText.valueText,
                                    DoAllObjectAtOnce);
                            }
                            s2 = SeparatorString + PInfo.pText.indexText.PadRight(6) + PInfo.pText.valueText.PadRight(15)
                                + PInfo.pText.flagText.PadRight(25);
                            if (!ObjInfo.DoesNotHaveTime)
                            {
                                s2 += PInfo.pText.timeText.PadRight(27);
                            }
                            n = SavedMessages[SavedMessagesHead].Rtb.Text.Length;
                            // Each cell is padded to the heading width so columns line up. p1
                            // counts the cells on the current line; once it reaches the per-line
                            // count, the raw octets consumed so far are appended and a new line
                            // starts.
                            WriteToCommView(ref s2, width);

                            EvenLine = !EvenLine;

                            SavedMessages[SavedMessagesHead].Rtb.BackColor = Color.White;
                            
                            if ((++p1) >= index)
                            {
                                if (showOctetDetailsChecked)
                                    n1 = ShowRawData(ref mr.ApplicationMessage, n1, k);
                                WriteToCommView(ref newLine);
                                EvenLine = TimeDisplayed = !TimeDisplayed;
                                CurrentColumn = 0;
                                p1 = 0;
                            }
                            // A single point per entry. For operate, direct operate and direct
                            // operate without response, the value is recorded as last sent on the
                            // matching simulated point: a CROB records 1 only for Latch_on and 0
                            // otherwise, while an analog output records its value.
                            if (PInfo.pText.PointCount <= 1)
                            {
                                if ((mr.AppFunction == ApplicationFunction.Operate) ||
                                    (mr.AppFunction == ApplicationFunction.Direct_Operate) ||
                                    (mr.AppFunction == ApplicationFunction.Direct_Operate_NR))
                                {
                                    int pointIndex;
                                    switch (ObjInfo.DNPObject)
                                    {
                                        case ObjectTypes.Binary_output_command:
                                            pointIndex = findPointIndex(FindDeviceIndex(mr.Outstation, false), PInfo.pBinary[0].index, OutstationSimulationPointTypes.OutSimCROB);
                                            if (pointIndex >= 0)
                                            {
                                                int newValue = 0;
                                                if (PInfo.pBinary[0].value == (int)CROB_Op_Type.Latch_on)
                                                    newValue = 1;
                                                PointInfo[pointIndex].LastValueSent = newValue;
                                            }
                                            break;
                                        case ObjectTypes.Analog_output:
                                            pointIndex = findPointIndex(FindDeviceIndex(mr.Outstation, false), PInfo.pBinary[0].index, OutstationSimulationPointTypes.OutSimAnalogOutput);
                                            if (pointIndex >= 0)
                                            {
                                                PointInfo[pointIndex].LastValueSent = PInfo.pBinary[0].value;
                                            }
                                            break;
                                    }
                                }
                                // When AddPoint returns true and points are not shown all at once,
                                // the point is reported through ShowChangeEvents with its time,
                                // flag and value text.
                                if ((AddPoint(mr.Outstation, ObjInfo.DNPObject, PInfo.pBinary[0].index,
                                    ref PInfo.pText.valueText, ref PInfo.pText.flagText, ref PInfo.pText.timeText,
                                    PInfo.pBinary[0].value,
                                    ExpansionCount, PInfo.pBinary[0].value)) && (DoAllObjectAtOnce == false))
                                {
                                    ShowChangeEvents(mr.Outstation, ref TimeString, ref ObjInfo, PInfo.pBinary[0].index, 
                                        ref PInfo.pText.timeText,
                                        ref PInfo.pText.flagText,
                                        ref PInfo.pText.valueText,
                                        DoAllObjectAtOnce);
                                }
                            }
                            else
                            {
                                // An entry holding several points adds each value separately as
                                // text. They share one flag and time text, and ShowChangeEvents
                                // gets NotApplicable for time and flags.
                                for (i = 0; i < PInfo.pText.PointCount; i++)
                                {
                                    s1 = PInfo.pBinary[i].value.ToString();
                                    if ((AddPoint(mr.Outstation, ObjInfo.DNPObject, PInfo.pBinary[i].index,
                                        ref s1, ref PInfo.pText.flagText, ref PInfo.pText.timeText,
                                            PInfo.pBinary[i].value,
                                            ExpansionCount, PInfo.pBinary[i].value)) && (DoAllObjectAtOnce == false))
                                    {
                                        ShowChangeEvents(mr.Outstation, ref TimeString, ref ObjInfo, 
                                            PInfo.pBinary[i].index, ref NotApplicable, ref NotApplicable, ref s1,
                                            DoAllObjectAtOnce);
                                    }
                                }
                            }
                        }

                        // A partly filled last line still gets the raw octets of the points on it.
                        if (showOctetDetailsChecked && p1 >= 1)
                        {
                            n1 = ShowRawData(ref mr.ApplicationMessage, n1, k);
                        }
                    }

                }
                // In master roles, an unsolicited response is confirmed only when its application
                // CON bit is set and no errors were found.
                if (dnp.IsUnsolicitedMessage(ref mr))
                {
                    if ((((dnp.operationalMode == onlineMode.Master_Mode)
                             || (dnp.operationalMode == onlineMode.Connect_Mode)
                             || (dnp.operationalMode == onlineMode.DualEndpointAsMaster_Mode)))
                        && (dnp.AreSet(mr.ApplicationHeader, (int)ApplicationHeader_enum.CON) && (mr.ErrorCount <= 0)))
                        SendApplicationConfirm(ref mr);
                }
                else if (RequestResponseTimer > 0)
                {
                    if (((mr.DataLinkMessage[3] & (int)DataLinkControls.DIR) == 0))   // only if awaiting a request
                    {
                        if (dnp.AreSet(mr.TransportHeader, (int)TransportHeader_e.FIN))
                        {
                            if (dnp.AreSet(mr.ApplicationHeader, (int)ApplicationHeader_enum.CON) && (mr.ErrorCount <= 0))
                                SendApplicationConfirm(ref mr);
                            if (dnp.AreSet(mr.ApplicationHeader, (int)ApplicationHeader_enum.FIN))
                            {
                                RequestResponseTimer = 0;
                                if (mr.IsRequest == false)
                                {
                                    ResponseForScript(ref mr, ExpansionCount, false, IIN, 101);
                                }
                                CheckForContinuation(ref mr.ApplicationMessage, mr.ApplicationLength, mr.Source, IIN);
                                PossiblyExpandTimeoutForScript();
                            }
                            else
                            {
                                RequestResponseTimer = TimeoutPeriod;
                            }
                        }
                        else
                        {
                            RequestResponseTimer = TimeoutPeriod;
                        }
                    }
                }

                break;      // need the while here for a convenient break
            }

            // Error offsets are shown counting from 1, so an error at offset 0 reads "at octet 1".
            if (mr.ErrorCount != 0)
            {
                s2 = " Errors Detected: " + mr.ErrorCount.ToString();
                DisplayHeaderString(s2, mWidth, PlainTextBack, ErrorFore);
                s1 = "     ";
                i = 0;
                for (; i < mr.ErrorCount; i++)
                {
                    WriteToCommView(ref newLine);
                    CurrentColumn = 0;
                    s2 = s1 + mr.Errors[i].code.ToString()
                        + " at octet " + (mr.Errors[i].offset + 1).ToString();
                    DisplayHeaderString(s2, mWidth, PlainTextBack, ErrorFore);
                }
            }

            WriteToCommView("\n");

            // With scrolling on, the slot's RTF is appended to M and its last character index
            // recorded. Shown and SavedMessagesShown drive the trimming in FinalizeMessageDisplay;
            // with scrolling off, the message stays only in its slot.
            if (ScrollM.Checked)
            {
                M.Select(M.TextLength, 0);
                SavedMessages[SavedMessagesHead].Rtb.Select(0, SavedMessages[SavedMessagesHead].Rtb.TextLength);
                M.SelectedRtf = SavedMessages[SavedMessagesHead].Rtb.SelectedRtf;
                SavedMessages[SavedMessagesHead].LastIndexIntoRichTextBox = M.TextLength - 1;
                SavedMessages[SavedMessagesHead].Shown = true;
                SavedMessagesShown++;
            }

            // The head advances before FinalizeMessageDisplay, which counts back from the new
            // head. A script result then takes its own slot after the frame.
            IncrementMessagesHead(FromMessagesFile);

            UpdateMessageCounts();

            FinalizeMessageDisplay(FromMessagesFile);

            if (ScriptMessage.Length > 0)
                InsertScriptMessage(false, true);

            PossiblyExpandTimeoutForScript();

            Thread.Sleep(1);
        }

        /// <summary>
        /// When no request is active but the active entry is a script whose next command is a
        /// verify step, the request is reactivated with a fresh timeout. The verify then waits for
        /// a frame instead of being skipped.
        /// </summary>
        public void PossiblyExpandTimeoutForScript()
        {
            if ((ActiveMessageIndex >= 0) && (MessageActive == false)
                && (TransmitInfo[ActiveMessageIndex].RealType == MessagesToSendRequestType.Script))
            {
                int n = TransmitInfo[ActiveMessageIndex].Script.NextToProcess;
                if (TransmitInfo[ActiveMessageIndex].Script.NextToProcess < TransmitInfo[ActiveMessageIndex].Script.ScriptEntries)
                {
                    if (TransmitInfo[ActiveMessageIndex].Script.ScriptCommands[n].ScriptType == ScriptType_e.Verify)
                    {
                        MessageActive = true;
                        RequestResponseTimer = TimeoutPeriod;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the next script command against this frame. It runs only when the request chosen
        /// by ActiveRequest is a script whose next command is a verify step, and it consumes that
        /// step whatever the outcome. TimedOut succeeds only if a timeout is allowed or required.
        /// Otherwise every condition set in the command must hold: link function, application
        /// function and received object type (or the alternate). Caller 100 fails any application
        /// or object condition.
        /// </summary>
        private void ResponseForScript(ref MsgReturn_t mr, int ExpansionCount, bool TimedOut, int IIN, int Caller)
        {
            int Row = 0;
            int requestIndex = ActiveRequest();   // the request waiting: a restart or need time IIN moves the field to the request it queues
            if ((requestIndex < 0) || (TransmitInfo[requestIndex].RealType != MessagesToSendRequestType.Script))
                return;
            int n = TransmitInfo[requestIndex].Script.NextToProcess;
            if ((n >= TransmitInfo[requestIndex].Script.ScriptEntries)
                || (TransmitInfo[requestIndex].Script.ScriptCommands[n].ScriptType != ScriptType_e.Verify))
                return;
            ScriptCommand_s sc = TransmitInfo[requestIndex].Script.ScriptCommands[n];
            int[] Variables = TransmitInfo[requestIndex].Script.Variables;
            TransmitInfo[requestIndex].Script.NextToProcess++;

            if (TimedOut)
                ScriptSuccess = sc.TimeoutOK || sc.TimeoutRequired;
            else
            {
                // Caller 100 is a data link only response: it has no application layer
                ScriptSuccess = !sc.TimeoutRequired
                    && ((sc.DLFuncCode == DataLinkFunctionCodes.Undefined) || ((mr.DataLinkMessage[3] & (int)DataLinkControls.FunctionCodeAndPRM) == (int)sc.DLFuncCode))
                    && ((sc.ApFuncCode == ApplicationFunction.Undefined) || ((Caller != 100) && (mr.AppFunction == sc.ApFuncCode)))
                    && ((sc.ObjectType == ObjectTypes.NoObject) || ((Caller != 100)
                        && ((Array.IndexOf(mr.RecObjType, sc.ObjectType, 0, mr.RecObjectTypeCount) >= 0)
                            || (Array.IndexOf(mr.RecObjType, sc.OtherAllowedObjectType, 0, mr.RecObjectTypeCount) >= 0))));
                // A Set check needs every mask bit set and a Clear check needs none; an IIN of -1,
                // as passed for link-only frames, fails both.
                if (sc.ScriptIINCheck == ScriptIINCheck_e.Set)
                    ScriptSuccess &= (IIN >= 0) && ((IIN & sc.IINMask) == sc.IINMask);
                else if (sc.ScriptIINCheck == ScriptIINCheck_e.Clear)
                    ScriptSuccess &= (IIN >= 0) && ((IIN & sc.IINMask) == 0);

                if ((sc.VariableComparison != VariableComparisons_e.Undefined) || (sc.VariableAction != VariableActions_e.Undefined))
                {
                    // the point's value as the point view last saw it
                    bool Found = FindPointInPointView(ComputeSortKey(sc.OutstationAddress, sc.ObjectType,
                        sc.IndexIsVariable ? Variables[sc.Index] : sc.Index), ref Row)
                        && ((sc.InThisMessage == false) || (Trendlinkage[Row].Cycle == ExpansionCount));
                    int Value = sc.ValueIsVariable ? Variables[sc.Value] : sc.Value;
                    switch (sc.VariableComparison)
                    {
                        case VariableComparisons_e.Equal:
                            ScriptSuccess &= Found && (Trendlinkage[Row].ScriptValue == Value);
                            break;
                        case VariableComparisons_e.NotEqual:
                            ScriptSuccess &= Found && (Trendlinkage[Row].ScriptValue != Value);
                            break;
                        case VariableComparisons_e.Greater:
                            ScriptSuccess &= Found && (Trendlinkage[Row].ScriptValue > Value);
                            break;
                        case VariableComparisons_e.Less:
                            ScriptSuccess &= Found && (Trendlinkage[Row].ScriptValue < Value);
                            break;
                    }
                    // Variables refers to the script's own array, so a stored value is seen by
                    // later script steps.
                    if (Found && (sc.VariableAction == VariableActions_e.Store))
                        Variables[sc.VariableIndex] = Trendlinkage[Row].ScriptValue;
                }
            }
            // A failure with no message gets a default naming the step from 1: step index 4 gives
            // "Script entry 5 failed". Timed-out results are shown at once, while frame results
            // are shown by GotAMessage after the frame.
            ScriptMessage = (ScriptSuccess) ? sc.LogMessage : sc.AlternateLogMessage;
            if ((ScriptSuccess == false) && (ScriptMessage.Length == 0))
                ScriptMessage = "Script entry " + (n + 1).ToString() + " failed";
            if (TimedOut && (ScriptMessage.Length > 0))
                InsertScriptMessage(false, true);
        }

        /// <summary>
        /// Writes ScriptMessage as its own saved-message slot with no frame (DataLinkSize 0). It is
        /// shown yellow for success and pink for failure, or white when ChangeColor is false, and
        /// prefixed "Error: " for live failures. It is also logged to ChangeEvents and then cleared
        /// so it is not inserted twice.
        /// </summary>
        private void InsertScriptMessage(bool FromMessagesFile, bool ChangeColor)
        {
            Color MessageColor;
            if (ChangeColor)
                MessageColor = (ScriptSuccess) ? Color.Yellow : Color.Pink;
            else
                MessageColor = Color.White;

            DateTime currentTime = CurrentTime();
            SavedMessages[SavedMessagesHead].TimeRecordedString =
                "[" + currentTime.ToString("dd-MMM-yyyy HH:mm:ss.fff") + "] ";
            SavedMessages[SavedMessagesHead].Rtb.Clear();
            SavedMessages[SavedMessagesHead].FirstIndexIntoRichTextBox = M.TextLength;

            CurrentColumn = 1;
            SavedMessages[SavedMessagesHead].DataLinkSize = 0;
            WriteToCommView("\n");

            if ((FromMessagesFile == false) && (ScriptSuccess == false))
                ScriptMessage = "Error: " + ScriptMessage;
            DisplayHeaderString(ScriptMessage, ScriptMessage.Length, MessageColor, Color.Black);
            WriteToCommView("\n");

            if (ScrollM.Checked)
            {
                M.Select(M.TextLength, 0);
                SavedMessages[SavedMessagesHead].Rtb.Select(0, SavedMessages[SavedMessagesHead].Rtb.TextLength);
                M.SelectedRtf = SavedMessages[SavedMessagesHead].Rtb.SelectedRtf;
                SavedMessages[SavedMessagesHead].LastIndexIntoRichTextBox = M.TextLength - 1;
                SavedMessages[SavedMessagesHead].Shown = true;
                SavedMessagesShown++;
            }

            IncrementMessagesHead(false);

            FinalizeMessageDisplay(FromMessagesFile);
            ChangeEvents.AppendText(ScriptMessage + '\n');

            ScriptMessage = "";

        }

        /// <summary>
        /// Keeps M to a bounded size while scrolling live messages. Once more than MaxMessages are
        /// shown, it starts at the slot MinMessages + 1 behind the head and walks back, clearing
        /// Shown up to the oldest shown slot or the tail. It deletes that span of text from M and
        /// shifts the recorded indices of the newer shown slots down by the deleted length.
        /// </summary>
        private void FinalizeMessageDisplay(bool FromMessagesFile)
        {
            int n, kt1;
            int lastIndex = 0, firstIndex = 0;
            if (ScrollM.Checked && (FromMessagesFile == false))
            {
                if (MessagesForm.Visible)
                {
                    M.Select(M.Text.Length, 0);
                    M.ScrollToCaret();
                }

                if (M.Focused)
                    MasterDLLabel.Focus();

                if (SavedMessagesShown > (int)misc_parameters.MaxMessages)
                {
                    // For example, with MinMessages 5 and head 20, n is 14; with head 3, n is -3
                    // plus NumberOfSavedMessages.
                    n = SavedMessagesHead - 1 - (int)misc_parameters.MinMessages;
                    if (n < 0)
                        n += (int)misc_parameters.NumberOfSavedMessages;
                    if (SavedMessages[n].Shown)
                    {
                        lastIndex = SavedMessages[n].LastIndexIntoRichTextBox;
                        while (true)
                        {
                            SavedMessages[n].Shown = false;
                            SavedMessagesShown--;
                            if (n == 0)
                                kt1 = (int)misc_parameters.NumberOfSavedMessages - 1;
                            else
                                kt1 = n - 1;
                            if ((SavedMessages[kt1].Shown == false) || (n == SavedMessagesTail))
                                break;
                            n = kt1;
                        }
                        firstIndex = SavedMessages[n].FirstIndexIntoRichTextBox;
                        // The span runs from the oldest cleared slot's first character to the
                        // starting slot's last character, both inclusive, hence the added 1.
                        kt1 = lastIndex - firstIndex + 1;
                        M.Select(firstIndex, kt1);
                        M.SelectedText = "";
                        n = SavedMessagesHead - 1;
                        if (n < 0)
                            n += (int)misc_parameters.NumberOfSavedMessages;
                        // The walk back from the newest slot stops at the first slot not shown,
                        // which the clearing loop above guarantees, so only the surviving messages
                        // are shifted.
                        while (SavedMessages[n].Shown)
                        {
                            SavedMessages[n].FirstIndexIntoRichTextBox -= kt1;
                            SavedMessages[n].LastIndexIntoRichTextBox -= kt1;
                            if (n == 0)
                                n = (int)misc_parameters.NumberOfSavedMessages - 1;
                            else
                                n--;
                        }
                        if (ScrollM.Checked)
                        {
                            M.Select(M.Text.Length, 0);
                            M.ScrollToCaret();
                        }
                    }
                }

            }
            // Replayed messages are never trimmed; M is simply scrolled to its end.
            if (FromMessagesFile == true)
            {
                M.Select(M.Text.Length, 0);
                M.ScrollToCaret();
            }

        }

        private void WriteToCommView(string Text)
        {
            WriteToCommView(ref Text);
        }

        /// <summary>
        /// The first text written into an empty slot gives it M's font, so the RTF copied into M
        /// matches. CurrentColumn resets only when the text ends in "\n"; newLine ends in spaces,
        /// which is why callers reset the column themselves after writing it.
        /// </summary>
        private void WriteToCommView(ref string Text)
        {
            if (SavedMessages[SavedMessagesHead].Rtb.TextLength == 0)
                SavedMessages[SavedMessagesHead].Rtb.Font = M.Font;
            SavedMessages[SavedMessagesHead].Rtb.AppendText(Text);
            CurrentColumn = Text.EndsWith("\n") ? 0 : CurrentColumn + Text.Length;
        }

        private void WriteToCommView(ref string Text, int Width)
        {
            // Text longer than Width is not cut, so a long line pushes CurrentColumn past Width.
            string s = Text.PadRight(Width);
            WriteToCommView(ref s);
        }

        // a header line: starts a new line unless at its start, the text padded to Width, in its colours
        private void DisplayHeaderString(string Text, int Width, Color Back, Color Fore)
        {
            if (CurrentColumn > 0)
            {
                WriteToCommView(ref newLine);
                CurrentColumn = 0;
            }
            // n is taken after any line break, so the indent stays uncoloured and only this line
            // gets the colours.
            int n = SavedMessages[SavedMessagesHead].Rtb.TextLength;
            WriteToCommView(ref Text, Width);
            SetTextColor(Back, Fore, n, false);
        }

        /// <summary>
        /// Recolours everything from Start to the end of the slot, setting bold or regular on the
        /// slot's font. It then leaves an empty selection at the end.
        /// </summary>
        private void SetTextColor(Color Back, Color Fore, int Start, bool Bold)
        {
            RichTextBox Rtb = SavedMessages[SavedMessagesHead].Rtb;
            Rtb.Select(Start, Rtb.TextLength - Start);
            Rtb.SelectionBackColor = Back;
            Rtb.SelectionColor = Fore;
            Rtb.SelectionFont = new Font(Rtb.Font, Bold ? FontStyle.Bold : FontStyle.Regular);
            Rtb.Select(Rtb.TextLength, 0);
        }

        // the octets Data[Start..End) to the right of the decoded text, when octet details are shown
        private int ShowRawData(ref byte[] Data, int Start, int End)
        {
            // Without octet details nothing is written, but End is still returned so callers'
            // position in the data keeps advancing.
            if (!showOctetDetailsChecked)
                return End;
            int n = SavedMessages[SavedMessagesHead].Rtb.TextLength;
            for (; Start < End; Start++)
            {
                // Octets are placed from column mWidth onwards, 3 characters each, wrapping when
                // the next would pass mWidth + CharactersForRawData. With 90 and 29, nine octets
                // reach column 117, and the tenth wraps to a new line padded back to column 90.
                if (CurrentColumn + 3 > mWidth + CharactersForRawData)
                {
                    WriteToCommView(ref newLine);
                    CurrentColumn = 0;
                }
                if (CurrentColumn < mWidth)
                    WriteToCommView("".PadRight(mWidth - CurrentColumn));
                WriteToCommView(" " + Data[Start].ToString("X2"));
            }
            SetTextColor(PlainTextBack, PlainTextFore, n, false);
            return End;
        }

        /// <summary>
        /// Advances the ring head; when it meets the tail, the tail moves on so the oldest slot is
        /// reused. Head equal to tail therefore never means full, and at most NumberOfSavedMessages
        /// - 1 messages lie between them.
        /// </summary>
        private void IncrementMessagesHead(bool FromMessagesFile)
        {
            SavedMessagesHead = (SavedMessagesHead + 1) % (int)misc_parameters.NumberOfSavedMessages;
            if (SavedMessagesHead == SavedMessagesTail)
                SavedMessagesTail = (SavedMessagesTail + 1) % (int)misc_parameters.NumberOfSavedMessages;
            if (FromMessagesFile && SavedMessages[SavedMessagesHead].Shown)
            {
                // messages read from a file are never trimmed from M, so the one overwritten here stops being tracked
                SavedMessages[SavedMessagesHead].Shown = false;
                SavedMessagesShown--;
            }
        }

        /// <summary>
        /// Each Old value holds what its text box shows, so only changed counts are written.
        /// </summary>
        private void UpdateMessageCounts()
        {
            if (OldMDLCount != MDLCount)
                MasterDLText.Text = (OldMDLCount = MDLCount).ToString();
            if (OldMAPPCount != MAPPCount)
                MasterAppText.Text = (OldMAPPCount = MAPPCount).ToString();
            if (OldMERRCount != MERRCount)
                MasterErrorText.Text = (OldMERRCount = MERRCount).ToString();
            if (OldODLCount != ODLCount)
                OutstationDLText.Text = (OldODLCount = ODLCount).ToString();
            if (OldOAPPCount != OAPPCount)
                OutstationAppText.Text = (OldOAPPCount = OAPPCount).ToString();
            if (OldOERRCount != OERRCount)
                OutstationErrorText.Text = (OldOERRCount = OERRCount).ToString();
        }

        /// <summary>
        /// The Old values are left alone, so the next UpdateMessageCounts writes 0 to every box
        /// that showed a non-zero count.
        /// </summary>
        private void ResetStatistics()
        {
            MDLCount = MAPPCount = MERRCount = ODLCount = OAPPCount = OERRCount = 0;
        }

        /// <summary>
        /// Compared as unsigned, so 0xFFFD, 0xFFFE and 0xFFFF, which are -3, -2 and -1 as shorts,
        /// all show as broadcast.
        /// </summary>
        private string broadcastAddressOrNot(short Address)
        {
            if ((ushort)Address >= 0xFFFD)
                return "Broadcast";
            return ((ushort)Address).ToString();
        }

        /// <summary>
        /// Digits are accumulated until the first '.', other characters are skipped, and a '-'
        /// anywhere makes the result negative. For example, "1,200.7" gives 1200, "20000-" gives
        /// -20000, and an empty string gives 0.
        /// </summary>
        private int ConvertTextToInt32(String str)
        {
            int n = 0;
            char c;
            int i = 0;
            bool IsNegative = false;

            for (i=0; i < str.Length; i++)
            {
                c = str[i];
                if (c       == '-')
                    IsNegative = true;
                else if ( ( c >= '0' ) && ( c <= '9' ) )
                {
                    n = n*10 + (c-'0');
                }
                else if ( c == '.')
                    break;
            }

            if (IsNegative)
                return(0-n);

            return n;
            
        }

        /// <summary>
        /// Reads length octets from msg[index] as a big-endian value: octets 0x12 then 0x34 with
        /// length 2 give 0x1234.
        /// </summary>
        private int GetPacketValue(ref byte[] msg, int index, int length)
        {
            int n = 0;
            int j, k, i;
            i = length * 8;
            for (j = 0; j < length; j++)
            {
                i -= 8;
                k = msg[j + index] << i;
                n |= k;
            }
            return n;
        }

        /// <summary>
        /// Builds an integer from dotted decimal text, first part most significant: a.b.c.d gives
        /// a&lt;&lt;24 | b&lt;&lt;16 | c&lt;&lt;8 | d. Characters other than digits and dots are
        /// ignored, and a part above 255 spills into the next part's bits.
        /// </summary>
        private int ipaddressFromString( String PortText)
        {
            int addr = 0;
            int accumulator = 0;

            for (int i = 0; i < PortText.Length; i++)
            {
                if ((PortText[i] >= '0') && (PortText[i] <= '9'))
                {
                    accumulator = accumulator * 10 + PortText[i] - '0';
                    continue;
                }

                if (PortText[i] == '.')
                {
                    addr = (addr << 8) + accumulator;
                    accumulator = 0;
                }
            }

            return (addr << 8) + accumulator;
        }

        /// <summary>
        /// Removes the first ThisPacketLength octets by shifting the rest down and returns how many
        /// remain. With 10 octets and a 4-octet packet, octets 4 to 9 move to 0 to 5 and 6 is
        /// returned; with nothing left, 0 is returned without shifting.
        /// </summary>
        private int discardPacket( ref byte [] Msg, int ThisPacketLength, int bytesInMsg)
        {
            int newBytesInMsg = bytesInMsg - ThisPacketLength;

            if (newBytesInMsg <= 0)
                return 0;

            for (int i = ThisPacketLength; i < bytesInMsg; i++)
                Msg[i - ThisPacketLength] = Msg[i];

            return newBytesInMsg;
        }

        /// <summary>
        /// Listens on the given address, or on the host's own addresses when it does not parse. The
        /// first IPv4 address found gets a non-blocking socket with a backlog of 1, and the state
        /// becomes Waiting. With no IPv4 address it returns false and the state becomes Inactive; a
        /// bind failure throws to the caller.
        /// </summary>
        private bool SetupListen(ref Socket listenSocket, int ListenPort, string ListenAddress)
        {
            IPAddress[] ipHostInfo;
            IPAddress thisOne;
            int i;
            thisOne = GetIPAddressStructureForIp4(ListenAddress);
            ipHostInfo = (thisOne != null) ? new IPAddress[] { thisOne } : Dns.GetHostEntry(Dns.GetHostName()).AddressList;

            for (i = 0; i < ipHostInfo.Length; i++)
            {
                if (ipHostInfo[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    thisOne = ipHostInfo[i];
                    listenSocket = new Socket(thisOne.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                    listenSocket.Blocking = false;
                    IPEndPoint ipLocalEndPoint = new IPEndPoint(ipHostInfo[i], ListenPort);
                    listenSocket.Bind(ipLocalEndPoint);
                    listenSocket.Listen(1);
                    ConnectionListeningMode = ConnectionListeningState.Waiting;
                    return true;
                }
            }
            ConnectionListeningMode = ConnectionListeningState.Inactive;
            return false;
        }

        /// <summary>
        /// Decides whether the worker waits for a link acknowledgement after sending msg. Frames of
        /// 3 octets or fewer never wait. In outstation roles ShouldWeWaitForMaster decides; in
        /// every other mode only confirmed user data waits.
        /// </summary>
        private bool IsDataLinkConfirm(ref MessagesToTransmit_t msg)
        {
            if (msg.length <= 3)
                return false;

            int n = msg.Data[3] & (int)DataLinkControls.FunctionCodeAndPRM;
            switch (dnp.operationalMode)
            {
                case onlineMode.Outstation_Mode:
                case onlineMode.DualEndpointAsOutstation_Mode:
                    return ShouldWeWaitForMaster(n);

                case onlineMode.Master_Mode:
                default:
                    break;
            }
            return (n == (int)DataLinkFunctionCodes.PRM1_Confirmed_User_Data);

        }

 #region Windows
 
        /// <summary>
        /// Returns the host's first IPv4 address as text, or an empty string when it has none.
        /// </summary>
        private string getLocalIpAddress()
        {
            IPAddress[] ipHostInfo;
            int i;
            ipHostInfo = Dns.GetHostEntry(Dns.GetHostName()).AddressList;

            for (i = 0; i < ipHostInfo.Length; i++)
            {
                if (ipHostInfo[i].AddressFamily == AddressFamily.InterNetwork)
                {
                    return ipHostInfo[i].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// The address to connect to for each role. Every role not listed, including dual endpoint
        /// master, outstation and listening, gets null, and the worker treats null as "listen for a
        /// connection".
        /// </summary>
        private String WhoShouldIConnectTo()
        {
            switch (dnp.operationalMode)
            {
                case onlineMode.Master_Mode:
                case onlineMode.Connect_Mode:
                    return OutstationIPAddress.Text;

                case onlineMode.DualEndpointAsOutstation_Mode:
                    return MasterIPAddress.Text;
               
            }
            return null;
        }

        #endregion

        // Communication: the Communication menu starts a role, DNPScanner runs the link and OneSecondTimer the timers
        private void InitCommunication()
        {
            // Both stop items share one handler, and the engine starts inactive until a role is
            // chosen.
            masterToolStripMenuItem.Click += new EventHandler(masterToolStripMenuItem_Click);
            outstationToolStripMenuItem.Click += new EventHandler(outstationToolStripMenuItem_Click);
            listenToolStripMenuItem.Click += new EventHandler(listenToolStripMenuItem_Click);
            connectToolStripMenuItem.Click += new EventHandler(connectToolStripMenuItem_Click);
            stopToolStripMenuItem1.Click += new EventHandler(stopToolStripMenuItem1_Click);
            stop2ToolStripMenuItem.Click += new EventHandler(stopToolStripMenuItem1_Click);
            UseSerial.CheckedChanged += new EventHandler(CommMediaChanged);
            DNPScanner.DoWork += new System.ComponentModel.DoWorkEventHandler(DNPScanner_DoWork);
            DNPScanner.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(DNPScanner_ProgressChanged);
            DNPScanner.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(DNPScanner_RunWorkerCompleted);
            OneSecondTimer.Tick += new EventHandler(OneSecondTimer_Tick);
            FillAdapterComboBox(ref ListenIPAddressComboBox);
            dnp.operationalMode = onlineMode.Inactive_mode;
        }

        private void masterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StartCommunication(UseDualEndpoint.Checked ? onlineMode.DualEndpointAsMaster_Mode : onlineMode.Master_Mode);
        }

        private void outstationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StartCommunication(UseDualEndpoint.Checked ? onlineMode.DualEndpointAsOutstation_Mode : onlineMode.Outstation_Mode);
        }

        private void listenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StartCommunication(onlineMode.Listening_Mode);
        }

        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StartCommunication(onlineMode.Connect_Mode);
        }

        /// <summary>
        /// Stopping only requests cancellation; the worker's loop notices it, its finally closes
        /// the link, and DNPScanner_RunWorkerCompleted resets the role.
        /// </summary>
        private void stopToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (WorkerRunning)
                DNPScanner.CancelAsync();
        }

        private void CommMediaChanged(object sender, EventArgs e)
        {
            IpAddressOrComPort.Text = UseSerial.Checked ? "Serial Port" : "IP Address";
            PortorBaud.Text = UseSerial.Checked ? "Baud Rate" : "Port";
        }

        /// <summary>
        /// WorkerRunning blocks a second start until DNPScanner_RunWorkerCompleted clears it. The
        /// role is displayed as the text before its first underscore, so DualEndpointAsMaster_Mode
        /// shows as "DualEndpointAsMaster".
        /// </summary>
        private void StartCommunication(onlineMode Mode)
        {
            if (WorkerRunning)
                return;
            WorkerRunning = true;
            dnp.Reinitialize();
            dnp.operationalMode = Mode;
            dnp.SetMonitorMode(Mode == onlineMode.Listening_Mode);
            // a master that connects ends when its connection drops; the others wait for the next connection
            AutomaticallyReconnect = (Mode != onlineMode.Master_Mode) && (Mode != onlineMode.Connect_Mode);
            if ((Mode == onlineMode.Outstation_Mode) || (Mode == onlineMode.DualEndpointAsOutstation_Mode))
            {
                InitRTUDevices();
                RTUStarting();
            }
            OperationalModeText.Text = Mode.ToString().Split('_')[0];
            ConnectedFrom.Text = ConnectedFromString = "";
            OneSecondTimer.Start();
            // the worker gets the text boxes' values read here, on the window's thread
            DNPScanner.RunWorkerAsync(new string[] { WhoShouldIConnectTo(), MasterIPAddress.Text, BaudRate.Text, ListenIPAddressComboBox.Text });
        }

        /// <summary>
        /// Called from the worker, so it only stores the text and raises a flag; ShowConnectedFrom
        /// copies the text into ConnectedFrom from the window's thread.
        /// </summary>
        private void ConnectionChanged(string Text)
        {
            ConnectedFromString = Text;
            ConnectedFromStringHasChanged = true;
        }

        private void ShowConnectedFrom()
        {
            ConnectedFromStringHasChanged = false;
            ConnectedFrom.Text = ConnectedFromString;
        }

        /// <summary>
        /// On a failed connect the socket is closed and the exception passed on. On success stm
        /// owns the socket, so closing stm closes it too. IPAddress.Parse accepts only a literal
        /// address, so a host name throws.
        /// </summary>
        private Socket ConnectTo(string OtherEnd, int Port)
        {
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                s.Connect(IPAddress.Parse(OtherEnd), Port);
            }
            catch
            {
                s.Close();
                throw;
            }
            stm = new NetworkStream(s, true);
            ConnectionChanged("Connected to " + OtherEnd + ":" + Port.ToString());
            return s;
        }

        // each complete frame goes to the window's thread
        private void ReportMessages()
        {
            // Drains the incoming queue until head meets tail, passing each frame to the window's
            // thread as the progress report's UserState.
            while (dnp.IncomingMsgReturnHead != dnp.IncomingMsgReturnTail)
                DNPScanner.ReportProgress((int)WorkerProgressCodes.GotAMessage, dnp.GetLastMessage());
        }

        private void LinkReceive(ref byte[] Msg, int Length, MessageOrigination_e Origin, Messages_enum Index)
        {
            // When ProcessInputStream returns true, every frame it has queued is reported.
            if (dnp.ProcessInputStream(Index, ref Msg, Length, "", Origin))
                ReportMessages();
        }

        /// <summary>
        /// Runs the link on the worker thread until cancelled. A null first argument makes it a
        /// listener, and the master address becomes the far end. The third argument is the baud
        /// rate for serial and the port otherwise. NeedsTCP holds transmissions until a TCP stream
        /// exists. Setup failures are reported as connection text and end the worker, with the
        /// finally block closing whatever was opened.
        /// </summary>
        private void DNPScanner_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            byte[] Msg = new byte[2048];
            byte[] Datagram;
            int n;
            bool Idle, CTS = false, DCD = false;
            string[] Texts = (string[])e.Argument;
            bool Listener = (Texts[0] == null);
            bool NeedsTCP = UseTCPOnly.Checked || UseUDPForBroadcast.Checked || UseDualEndpoint.Checked;
            string OtherEnd = Texts[0] ?? Texts[1];
            int Port = ConvertTextToInt32(Texts[2]);
            IPAddress OtherAddress;
            Socket listenSocket = null;
            Socket tcpSocket = null;
            MessagesToTransmit_t tm;

            try
            {
                try
                {
                    if (UseSerial.Checked)
                    {
                        serialPort1.PortName = OtherEnd;
                        serialPort1.BaudRate = Port;
                        serialPort1.Handshake = RTSCTSControl.Checked ? Handshake.RequestToSend : Handshake.None;
                        serialPort1.Open();
                        ConnectionChanged("Serial port " + OtherEnd);
                    }
                    else
                    {
                        if (!UseTCPOnly.Checked && !UseDualEndpoint.Checked)
                        {
                            // Unless the role uses TCP only or dual endpoint, a listener binds UDP
                            // to the listen address (or any address) on the port, while a
                            // connecting side binds an ephemeral port. Replies go to
                            // OtherComputerEndPoint, set only when the far end parses as an
                            // address.
                            UDPClient = new UdpClient(Listener ?
                                new IPEndPoint(GetIPAddressStructureForIp4(Texts[3]) ?? IPAddress.Any, Port) :
                                new IPEndPoint(IPAddress.Any, 0));
                            if (IPAddress.TryParse(OtherEnd, out OtherAddress))
                                OtherComputerEndPoint = new IPEndPoint(OtherAddress, Port);
                            ConnectionChanged("UDP port " + Port.ToString());
                        }
                        if (!UseJustUDP.Checked)
                        {
                            if (Listener)
                            {
                                if (!SetupListen(ref listenSocket, Port, Texts[3]))
                                    throw new SocketException((int)SocketError.AddressNotAvailable);
                                ConnectionChanged("Waiting for connection on port " + Port.ToString());
                            }
                            else if (dnp.operationalMode != onlineMode.DualEndpointAsOutstation_Mode)
                                tcpSocket = ConnectTo(OtherEnd, Port);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ConnectionChanged("Unable to communicate with " + OtherEnd + ":" + Port.ToString() + ": " + ex.Message);
                    return;
                }

                while (!DNPScanner.CancellationPending)
                {
                    Idle = true;
                    // Only one TCP connection is served at a time: a pending connection is
                    // accepted only while none is open, and the accepted socket is made blocking
                    // for stream reads.
                    if ((listenSocket != null) && (tcpSocket == null) && listenSocket.Poll(0, SelectMode.SelectRead))
                    {
                        tcpSocket = listenSocket.Accept();
                        tcpSocket.Blocking = true;
                        stm = new NetworkStream(tcpSocket, true);
                        ConnectionListeningMode = ConnectionListeningState.Active;
                        ConnectionChanged("Connected from " + tcpSocket.RemoteEndPoint.ToString());
                    }
                    if (serialPort1.IsOpen)
                    {
                        if (serialPort1.BytesToRead > 0)
                        {
                            Idle = false;
                            n = serialPort1.Read(Msg, 0, Math.Min(Msg.Length, serialPort1.BytesToRead));
                            LinkReceive(ref Msg, n, MessageOrigination_e.Serial, Messages_enum.ReceiveA);
                        }
                        // CTS and DCD changes are reported only while their check boxes are
                        // ticked, and only on a change, as CTS and DCD keep the last reported
                        // state.
                        if (RTSCTSControl.Checked && (serialPort1.CtsHolding != CTS))
                        {
                            CTS = !CTS;
                            DNPScanner.ReportProgress((int)(CTS ? WorkerProgressCodes.CTSOn : WorkerProgressCodes.CTSOff));
                        }
                        if (DCDControl.Checked && (serialPort1.CDHolding != DCD))
                        {
                            DCD = !DCD;
                            DNPScanner.ReportProgress((int)(DCD ? WorkerProgressCodes.DCDOn : WorkerProgressCodes.DCDOff));
                        }
                    }
                    if ((UDPClient != null) && (UDPClient.Available > 0))
                    {
                        Idle = false;
                        Datagram = UDPClient.Receive(ref UDPEphemeralEndpoint);
                        // A UDP listener replies to whoever sent the latest datagram.
                        if (Listener)
                            OtherComputerEndPoint = UDPEphemeralEndpoint;
                        LinkReceive(ref Datagram, Datagram.Length, MessageOrigination_e.UDP, Messages_enum.ReceiveB);
                    }
                    if ((tcpSocket != null) && tcpSocket.Poll(0, SelectMode.SelectRead))
                    {
                        Idle = false;
                        try
                        {
                            // A read of 0 octets, or an IOException counted as 0, means the
                            // connection closed. LinkDropped then decides whether the loop
                            // continues.
                            n = stm.Read(Msg, 0, Msg.Length);
                        }
                        catch (System.IO.IOException)
                        {
                            n = 0;
                        }
                        if (n > 0)
                        {
                            if (DualEndpointState == DualEndpointState_e.Connected)
                                DualEndpointState = DualEndpointState_e.Communicating;
                            LinkReceive(ref Msg, n, MessageOrigination_e.TCP, Messages_enum.ReceiveA);
                        }
                        else if (!LinkDropped(ref tcpSocket))
                            break;
                    }

                    // a dual endpoint outstation connects to its master when it has something to send
                    if ((dnp.operationalMode == onlineMode.DualEndpointAsOutstation_Mode) && (tcpSocket == null) && dnp.IsThereATransmitMessage())
                    {
                        try
                        {
                            tcpSocket = ConnectTo(OtherEnd, Port);
                            DualEndpointState = DualEndpointState_e.Connected;
                            DNPScanner.ReportProgress((int)WorkerProgressCodes.DualEndpointMasterConnected);
                        }
                        catch (SocketException ex)
                        {
                            dnp.ClearTransmitQueue();
                            ConnectionChanged("Unable to connect to master " + OtherEnd + ":" + Port.ToString() + ": " + ex.Message);
                        }
                    }

                    // Sending stops while a link acknowledgement is awaited. Frames go to the
                    // serial port when it is open, otherwise by UDP when there is no stream, when
                    // a UDP/TCP role answers a UDP message, or for broadcasts with UDP broadcast
                    // on. Otherwise they go on the TCP stream. A UDP frame is dropped when no far
                    // end is known.
                    while ((WaitingForDataLinkAck <= 0) && dnp.IsThereATransmitMessage() && (!NeedsTCP || (stm != null)))
                    {
                        Idle = false;
                        tm = dnp.GetMasterTransmitMessage();
                        try
                        {
                            if (serialPort1.IsOpen)
                                serialPort1.Write(tm.Data, 0, tm.length);
                            else if ((stm == null)
                                || (UseUDPandTCP.Checked && (tm.ApplicationMessageToTransmit.orig == MessageOrigination_e.UDP))
                                || (UseUDPForBroadcast.Checked && ((ushort)tm.ApplicationMessageToTransmit.Destination >= 0xFFFD)))
                            {
                                if (OtherComputerEndPoint != null)
                                    UDPClient.Send(tm.Data, tm.length, OtherComputerEndPoint);
                            }
                            else
                                stm.Write(tm.Data, 0, tm.length);
                        }
                        catch (System.IO.IOException)
                        {
                            // A write failure is treated as a dropped link; when the role ends
                            // with it, the worker returns and the finally block closes everything.
                            if (!LinkDropped(ref tcpSocket))
                                return;
                        }
                        if (IsDataLinkConfirm(ref tm))
                            WaitingForDataLinkAck = (int)misc_parameters.MaxSleepMessagesWhenWaitingForAck;
                        ReportMessages();
                    }

                    if (Idle)
                        Thread.Sleep(10);
                }
                if (DNPScanner.CancellationPending)
                    ConnectionChanged("");
            }
            finally
            {
                // Closing stm also closes the TCP socket it owns, whether that socket was
                // connected or accepted.
                if (stm != null)
                    stm.Close();
                if (listenSocket != null)
                    listenSocket.Close();
                if (UDPClient != null)
                    UDPClient.Close();
                if (serialPort1.IsOpen)
                    serialPort1.Close();
                stm = null;
                UDPClient = null;
                OtherComputerEndPoint = null;
            }
        }

        // returns false when the role ends with the connection
        private bool LinkDropped(ref Socket tcpSocket)
        {
            if (stm != null)
                stm.Close();
            stm = null;
            tcpSocket = null;
            // A dual endpoint outstation always carries on: with tcpSocket null, the worker
            // reconnects the next time it has something to send.
            if (dnp.operationalMode == onlineMode.DualEndpointAsOutstation_Mode)
            {
                DualEndpointState = DualEndpointState_e.Disconnected;
                ConnectionChanged("Master disconnected");
                DNPScanner.ReportProgress((int)WorkerProgressCodes.DualEndpointMasterDisconnect);
                return true;
            }
            // An accepting listener goes back to Waiting, and with tcpSocket null the loop accepts
            // the next connection.
            if (ConnectionListeningMode == ConnectionListeningState.Active)
                ConnectionListeningMode = ConnectionListeningState.Waiting;
            ConnectionChanged(AutomaticallyReconnect ? "Disconnected: waiting for connection" : "Disconnected");
            DNPScanner.ReportProgress((int)WorkerProgressCodes.OutstationDisconnect);
            return AutomaticallyReconnect;
        }

        /// <summary>
        /// Runs on the window's thread. Frames are displayed first and then, in outstation roles,
        /// answered through processMasterMessage. Every code not named, such as disconnects or a
        /// dual endpoint connect, only refreshes the connection text.
        /// </summary>
        private void DNPScanner_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            MsgReturn_t mr;

            switch ((WorkerProgressCodes)e.ProgressPercentage)
            {
                case WorkerProgressCodes.GotAMessage:
                    mr = (MsgReturn_t)e.UserState;
                    GotAMessage(ref mr, false);
                    if ((dnp.operationalMode == onlineMode.Outstation_Mode) || (dnp.operationalMode == onlineMode.DualEndpointAsOutstation_Mode))
                        processMasterMessage(ref mr);
                    break;

                case WorkerProgressCodes.CTSOn:
                case WorkerProgressCodes.CTSOff:
                    CTSStatus.Text = (e.ProgressPercentage == (int)WorkerProgressCodes.CTSOn) ? "CTS On" : "CTS Off";
                    break;

                case WorkerProgressCodes.DCDOn:
                case WorkerProgressCodes.DCDOff:
                    DCDStatus.Text = (e.ProgressPercentage == (int)WorkerProgressCodes.DCDOn) ? "DCD On" : "DCD Off";
                    break;

                default:
                    ShowConnectedFrom();
                    break;
            }
        }

        /// <summary>
        /// Returns every piece of role state to inactive so a new role can start, showing the
        /// worker's exception message if it ended with one.
        /// </summary>
        private void DNPScanner_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            OneSecondTimer.Stop();
            dnp.operationalMode = onlineMode.Inactive_mode;
            dnp.SetMonitorMode(false);
            ConnectionListeningMode = ConnectionListeningState.Inactive;
            DualEndpointState = DualEndpointState_e.Disconnected;
            WaitingForDataLinkAck = 0;
            WorkerRunning = false;
            OperationalModeText.Text = onlineMode.Inactive_mode.ToString().Split('_')[0];
            if (e.Error != null)
                ConnectionChanged(e.Error.Message);
            ShowConnectedFrom();
        }

        /// <summary>
        /// Runs only while a role is active, as StartCommunication starts the timer and
        /// DNPScanner_RunWorkerCompleted stops it. Each tick refreshes the clock, shortens the
        /// acknowledgement wait by one, shows any new connection text, and runs the current role's
        /// timer and the trend tick.
        /// </summary>
        private void OneSecondTimer_Tick(object sender, EventArgs e)
        {
            TimeOfDay.Text = CurrentTime().ToString("dd-MMM-yyyy HH:mm:ss");
            SetTimeZoneName();
            if (WaitingForDataLinkAck > 0)
                WaitingForDataLinkAck--;
            if (ConnectedFromStringHasChanged)
                ShowConnectedFrom();
            switch (dnp.operationalMode)
            {
                case onlineMode.Master_Mode:
                case onlineMode.Connect_Mode:
                case onlineMode.DualEndpointAsMaster_Mode:
                    MasterOneSecondTimer();
                    break;

                case onlineMode.Outstation_Mode:
                case onlineMode.DualEndpointAsOutstation_Mode:
                    OutstationSimulationOneSecondTimer();
                    break;
            }
            TrendOneSecondTick();
        }
    }
}
