/*
 * Lays out the main form's child windows as they are resized, docked inside it or undocked into
 * their own windows. It also imports a file of DNP3 link frames so that each frame is decoded as
 * if it had been received. A file is first read as raw bytes and then as text of one- or two-digit
 * hex tokens. In each reading the code looks for a 0x05 0x64 start whose ten-octet header passes
 * the CRC, and records Delta, the spacing between frame octets. RunConverter then reopens the
 * file, clears the views and pulls frames one at a time through GetOctetFromInputFile,
 * GetNextNonBRAVIRAFileMessage and AddValue, handing each to dnp and GotAMessage. The rest builds
 * the point and point-name grids and packs each point into a 64-bit sort key (outstation, object
 * type, index) used for binary searches of Trendlinkage and PointNameInfo, which must be ordered
 * by that key.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Management;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DNPStack
{
    public partial class MainForm : Form
    {
        // This is for the ChangeEvents window
        //*******************************************

        private void ChangeEventsFormSizeChanged(object sender, EventArgs e)
        {
            // bug num 34 - change event isn't resizing when undocked
            AdjustMaximizedForm(ref ChangeEventsForm);
            // The ChangeEvents control is kept 25 pixels narrower and 50 pixels shorter than its
            // window and pinned 50 pixels from the top, so it follows every resize of
            // ChangeEventsForm, docked or not.
            ChangeEvents.Size = new Size(ChangeEventsForm.Width - 25, ChangeEventsForm.Height - 50);
            ChangeEvents.Location = new Point(0, 50);
        }
        private void ConfigFormSizeChanged(object sender, EventArgs e)
        {
            // bug num 36 - DNP3 master configuration window doesn't resize properly
            AdjustMaximizedForm(ref ConfigForm);
        }
        private void MasterFormSizeChanged(object sender, EventArgs e)
        {
            AdjustMaximizedForm(ref MasterForm);
            SetMessagesToSendColumnWidth();
        }
        private void MessagesFormSizeChanged(object sender, EventArgs e)
        {
            AdjustMaximizedForm(ref MessagesForm);
            SetMWidth();
            // M keeps the width SetMWidth just gave it; its height is the window height less 110
            // pixels, with its top 50 pixels down.
            M.Size = new Size(M.Size.Width, MessagesForm.Size.Height - (50 + 60));
            M.Location = new Point(0, 50);
        }
        private void OutstationFormSizeChanged(object sender, EventArgs e)
        {
            AdjustMaximizedForm(ref OutstationForm);
            SetRTUSimulationColumnWidth();
        }
        private void tileToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            LastSelectionWasTile = true;
            TileOrCascade();
        }
        private void MasterStatusLabel_Click(object sender, EventArgs e)
        {
            ShowMasterForm(true);
        }

        private void masterConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clicking toggles: a checked menu item hides the Master form and an unchecked one
            // shows it, while the status-label click above always shows it.
            ShowMasterForm(!masterConfigToolStripMenuItem.Checked);
        }


        private void cascadeToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            LastSelectionWasTile = false;
            TileOrCascade();
        }
        private void PointViewFormSizeChanged(object sender, EventArgs e)
        {
            AdjustMaximizedForm(ref PointViewForm);

            // PointView fills its window less 25 pixels in width and 75 in height, 5 pixels from
            // the top; the column widths are recomputed only after the new size is applied.
            PointView.Size = new Size(PointViewForm.Size.Width - 25, PointViewForm.Size.Height - 75);
            PointView.Location = new Point(0, 5);

            SetPointViewColumnWidths();
        }
        private void TrendFormSizeChanged(object sender, EventArgs e)
        {
            AdjustMaximizedForm(ref TrendForm);
            NewTrendSize();
        }
        private void SetMaximumSize(ref Form frm)
        {
            // Only a docked form (not top level) is limited to CalculatedMaximumSize; an undocked
            // window keeps the zero maximum UndockOneForm gave it.
            if (!frm.TopLevel)
            {
                frm.MaximumSize = CalculatedMaximumSize;
            }
        }
        private void MainFormSizeChanged(object sender, EventArgs e)
        {
            SetRegions();

            // Each child form's limit is set again on every resize of the main window, so the
            // docked ones follow its new size.
            SetMaximumSize(ref ConfigForm);
            SetMaximumSize(ref DNPForm);
            SetMaximumSize(ref MasterForm);
            SetMaximumSize(ref ChangeEventsForm);
            SetMaximumSize(ref OutstationForm);
            SetMaximumSize(ref MessagesForm);
            SetMaximumSize(ref PointViewForm);
            SetMaximumSize(ref TrendForm);
            SetTimeCoordinates();
            // use this one so that the lines will update with the main form
            DrawDNPPanelBorders();
        }

        // the time of day and its zone stay at the main window's top right corner
        private void SetTimeCoordinates()
        {
            // TimeOfDay's right edge sits 10 pixels inside the client area, with LocalOrUTCLabel 5
            // pixels to its left on the same row; e.g. with an 800-pixel client width and a
            // 100-pixel TimeOfDay, its X is 690.
            TimeOfDay.Location = new Point(ClientSize.Width - TimeOfDay.Width - 10, TimeOfDay.Location.Y);
            LocalOrUTCLabel.Location = new Point(TimeOfDay.Location.X - LocalOrUTCLabel.Width - 5, TimeOfDay.Location.Y);
        }

        private void OutstationStatusLabel_Click(object sender, EventArgs e)
        {
            ShowOutstationForm(true);
        }

        private void PointDataStatusLabel_Click(object sender, EventArgs e)
        {
            ShowPointViewForm(true);
        }

        private void TrendStatusLabel_Click(object sender, EventArgs e)
        {
            ShowTrendForm(true);
        }

        private void ChangeEventsStatusLabel_Click(object sender, EventArgs e)
        {
            ShowChangeEventsForm(true);
        }

        private void outstationConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowOutstationForm(!outstationConfigToolStripMenuItem.Checked);
        }

        private void pointDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowPointViewForm(!pointDataToolStripMenuItem.Checked);
        }

        private void TrendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowTrendForm(!TrendToolStripMenuItem.Checked);
        }

        private void UndockMasterConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UndockOneForm(ref MasterForm, ref MasterStatusLabel, ref DockMasterConfigToolStripMenuItem, ref UndockMasterConfigToolStripMenuItem);
        }

        private void UndockOutstationConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UndockOneForm(ref OutstationForm, ref OutstationStatusLabel, ref DockOutstationConfigToolStripMenuItem, ref UndockOutstationConfigToolStripMenuItem);
        }

        private void UndockCommunicationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UndockOneForm(ref MessagesForm, ref MessagesStatusLabel, ref DockCommunicationToolStripMenuItem, ref UndockCommunicationToolStripMenuItem);
        }

        private void UndockPointDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UndockOneForm(ref PointViewForm, ref PointDataStatusLabel, ref DockPointDataToolStripMenuItem, ref UndockPointDataToolStripMenuItem);
        }

        private void UndockTrendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UndockOneForm(ref TrendForm, ref TrendStatusLabel, ref DockTrendToolStripMenuItem, ref UndockTrendToolStripMenuItem);
        }

        private void DockMasterConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // DockOneForm returns false when the form was already docked, so the windows are
            // cascaded only when a form has just moved inside.
            if (DockOneForm(ref MasterForm, ref DockMasterConfigToolStripMenuItem, ref UndockMasterConfigToolStripMenuItem))
            {
                CascadeWindows();
            }
        }

        private void DockOutstationConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DockOneForm(ref OutstationForm, ref DockOutstationConfigToolStripMenuItem, ref UndockOutstationConfigToolStripMenuItem))
            {
                CascadeWindows();
            }
        }

        private void DockCommunicationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DockOneForm(ref MessagesForm, ref DockCommunicationToolStripMenuItem, ref UndockCommunicationToolStripMenuItem))
            {
                CascadeWindows();
            }
        }

        private void DockPointDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DockOneForm(ref PointViewForm, ref DockPointDataToolStripMenuItem, ref UndockPointDataToolStripMenuItem))
            {
                CascadeWindows();
            }
        }

        private void DockTrendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DockOneForm(ref TrendForm, ref DockTrendToolStripMenuItem, ref UndockTrendToolStripMenuItem))
            {
                CascadeWindows();
            }
        }

        /// <summary>
        /// Moves a top-level form inside the main form and swaps the two menu items, hiding Dock
        /// and showing Undock. A form that is already docked is left untouched and false is
        /// returned; true means it moved.
        /// </summary>
        public bool DockOneForm(ref Form frm, ref ToolStripMenuItem ForDocking, ref ToolStripMenuItem ForUndocking)
        {
            // sets the form to be inside the BRAVIRA-DNP GUI
            if (frm.TopLevel)
            {
                bool WasVisible = frm.Visible;
                frm.TopLevel = false; // nust be done before Controls.add
                Controls.Add(frm);
                frm.Visible = WasVisible; // Mono hides a form that stops being top level
                // Docked forms get the same limit that MainFormSizeChanged reapplies on each
                // resize.
                frm.MaximumSize = CalculatedMaximumSize;
                ForDocking.Visible = false;
                ForUndocking.Visible = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Does the reverse of DockOneForm: takes a docked form out of the main form's controls
        /// into its own window, shows it and its status label, and swaps the menu items. Either
        /// menu item may be null and is then skipped. Returns false, with no change, when the form
        /// is already top level.
        /// </summary>
        public bool UndockOneForm(ref Form frm, ref ToolStripStatusLabel MainToolStringItem, ref ToolStripMenuItem ForDocking, ref ToolStripMenuItem ForUndocking)
        {
            // un-docks from inside the main GUI to its own window
            if (!frm.TopLevel)
            {
                Controls.Remove(frm);
                frm.TopLevel = true; // most be done after Controls.Remove
                frm.ShowInTaskbar = !frm.ShowInTaskbar; // Mono makes the window anew, now as a top-level one, only when this changes
                frm.ShowInTaskbar = !frm.ShowInTaskbar;
                // A zero size removes the maximum, so the undocked window can grow beyond the main
                // form's area.
                frm.MaximumSize = new Size(0, 0);
                // The chained assignment makes the status label visible first and then the form.
                frm.Visible = MainToolStringItem.Visible = true;
                if (ForUndocking != null)
                {
                    ForUndocking.Visible = false;
                }

                if (ForDocking != null)
                {
                    ForDocking.Visible = true;
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Docks each child form in turn; the results are ignored, so forms already docked are
        /// skipped without error, and unlike the single Dock menu handlers no cascade follows.
        /// </summary>
        public void DockAll()
        {
            DockOneForm(ref MasterForm, ref DockMasterConfigToolStripMenuItem, ref UndockMasterConfigToolStripMenuItem);
            DockOneForm(ref OutstationForm, ref DockOutstationConfigToolStripMenuItem, ref UndockOutstationConfigToolStripMenuItem);
            DockOneForm(ref MessagesForm, ref DockCommunicationToolStripMenuItem, ref UndockCommunicationToolStripMenuItem);
            DockOneForm(ref PointViewForm, ref DockPointDataToolStripMenuItem, ref UndockPointDataToolStripMenuItem);
            DockOneForm(ref ChangeEventsForm, ref DockChangeEventsToolStripMenuItem, ref UndockChangeEventsToolStripMenuItem);
            DockOneForm(ref TrendForm, ref DockTrendToolStripMenuItem, ref UndockTrendToolStripMenuItem);
        }



        /// <summary>
        /// Returns the next octet of InputFile (0 to 255), or -1 when the file runs out. BinaryFile
        /// takes one raw byte. TextFile reads hex tokens: any non-hex byte ends a token, and a
        /// token of one or two digits is returned, while longer tokens and runs of separators are
        /// dropped. For example the text "05 64 123 0a" yields 0x05, 0x64 and then 0x0a, skipping
        /// 123. The stream position carries over between calls, so repeated calls read the file in
        /// order.
        /// </summary>
        private int GetOctetFromInputFile(FileStream InputFile, BRAVIRAFileType_e OtherFileType)
        {
            int Value;
            int NumberOfHexDigits;
            byte[] OneByteBuffer;
            OneByteBuffer = new byte[1];

            switch (OtherFileType)
            {
                case BRAVIRAFileType_e.BinaryFile:
                    // works with file open for byte I/o
                    if (InputFile.Read(OneByteBuffer, 0, 1) == 1)
                    {
                        return OneByteBuffer[0];
                    }
                    break;

                case BRAVIRAFileType_e.TextFile:
                    NumberOfHexDigits = Value = 0;
                    // works with file opened for text I/o
                    while (InputFile.Read(OneByteBuffer, 0, 1) == 1)
                    {
                        switch ((char)OneByteBuffer[0])
                        {
                            case '0':
                            case '1':
                            case '2':
                            case '3':
                            case '4':
                            case '5':
                            case '6':
                            case '7':
                            case '8':
                            case '9':
                                // Each digit shifts the value left four bits; e.g. '6' then '4'
                                // give (6 << 4) | 4 = 0x64.
                                Value = (Value << 4) | (OneByteBuffer[0] - (byte)'0');
                                NumberOfHexDigits++;
                                break;

                            case 'a':
                            case 'b':
                            case 'c':
                            case 'd':
                            case 'e':
                            case 'f':
                                Value = (Value << 4) | (10 + OneByteBuffer[0] - (byte)'a');
                                NumberOfHexDigits++;
                                break;

                            case 'A':
                            case 'B':
                                Value = (Value << 4) | (10 + OneByteBuffer[0] - (byte)'A');
                                NumberOfHexDigits++;
                                break;

                            case 'C':
                            case 'D':
                            case 'E':
                            case 'F':
                                Value = (Value << 4) | (10 + OneByteBuffer[0] - (byte)'A');
                                NumberOfHexDigits++;
                                break;

                            default:
                                // A separator closes the token; one or two digits make an octet,
                                // and anything else (no digits, or three or more) is thrown away
                                // before scanning starts over.
                                if (NumberOfHexDigits == 1 || NumberOfHexDigits == 2)
                                {
                                    return Value;
                                }
                                else
                                {
                                    NumberOfHexDigits = Value = 0;
                                }
                                break;
                        }
                    }
                    // the last octet of a file that ends without a separator
                    if (NumberOfHexDigits == 1 || NumberOfHexDigits == 2)
                    {
                        return Value;
                    }
                    break;
            }
            // -1 also covers a failed binary read and any file type other than BinaryFile or
            // TextFile.
            return -1;
        }

        /// <summary>
        /// Scans the file for a 0x05 and then looks up to four octets ahead for 0x64. The distance
        /// found becomes Delta, the step between frame octets: Delta 1 means adjacent octets, and
        /// Delta 2 means one other octet between each. The remaining eight header octets are then
        /// taken every Delta octets. After a CRC failure or a missing 0x64 it keeps scanning. It
        /// returns true at the first valid header, and false at end of file or when the file can't
        /// be opened.
        /// </summary>
        private bool IsThisADNP3FIle(string FileName, ref int Delta, BRAVIRAFileType_e BRAVIRAFileType)
        {
            byte[] DNP3LinkLayerHeader = new byte[10];
            int i;
            int b;
            FileStream InputFile;
            try
            {
                InputFile = new FileStream(FileName, FileMode.Open, FileAccess.Read);
            }
            catch
            {
                // A file that cannot be opened counts as not holding DNP3 frames.
                return false;
            }
            while (true)
            {
                b = GetOctetFromInputFile(InputFile, BRAVIRAFileType);
                if (b == -1)
                {
                    InputFile.Close();
                    return false;
                }
                else if (b != 0x05)
                {
                    continue;
                }
                // When no 0x64 turns up within four octets, Delta ends at 5 and no header is
                // tried.
                for (Delta = 1; Delta <= 4; Delta++)
                {
                    b = GetOctetFromInputFile(InputFile, BRAVIRAFileType);
                    if (b < 0)
                    {
                        InputFile.Close();
                        return false;
                    }
                    if (b == 0x64)
                    {
                        break;
                    }
                }
                if (Delta <= 4)
                {
                    DNP3LinkLayerHeader[0] = 0x05;
                    DNP3LinkLayerHeader[1] = 0x64;

                    for (i = 2; i < 10; i++)
                    {
                        // Reads Delta octets and keeps only the last, skipping the Delta-1 octets
                        // between frame octets; e.g. with Delta 2 each header octet is the second
                        // of each pair.
                        for (int j = Delta; j-- > 0;)
                        {
                            b = GetOctetFromInputFile(InputFile, BRAVIRAFileType);
                            if (b < 0)
                            {
                                InputFile.Close();
                                return false;
                            }
                        }
                        DNP3LinkLayerHeader[i] = (byte)b;
                    }
                    // Octets 0 to 7 are checked against the CRC held low byte first in octets 8
                    // and 9.
                    if (ValidateCRC(ref DNP3LinkLayerHeader, 0, 8))
                    {
                        break;
                    }
                }
            }
            // The loop is left this way only through the break after a valid CRC, so reaching here
            // means a header was found.
            InputFile.Close();
            return true;
        }

        /// <summary>
        /// Tries the raw byte reading first and hex text second; Delta ends up as found by
        /// whichever succeeds, and NotDNPFile means neither reading held a header with a valid CRC.
        /// </summary>
        private BRAVIRAFileType_e NonBRAVIRAFileType(string FileName, ref int Delta)
        {
            if (IsThisADNP3FIle(FileName, ref Delta, BRAVIRAFileType_e.BinaryFile))
            {
                return BRAVIRAFileType_e.BinaryFile;
            }
            else if (IsThisADNP3FIle(FileName, ref Delta, BRAVIRAFileType_e.TextFile))
            {
                return BRAVIRAFileType_e.TextFile;
            }
            else
            {
                return BRAVIRAFileType_e.NotDNPFile;
            }
        }

        // section B.2 crc.cs of the Draft IEEE 1815-2010.  This is a 16 bit CRC with polynomial 
        // x^16 + x^13 + x^12 + x^11 + x^10 + x^8 + x^6 + x^5 + x^2 + 1 
        // Least significant bit first
        private int DNPCrc(ref byte[] Message, int StartIndex, int Count)
        {
            // Processes each byte bit by bit, lowest bit first. When the register's low bit
            // differs from the data bit, the right-shifted register is XORed with 0xA6BC, the
            // bit-reversed form of the polynomial above; otherwise it is only shifted. The
            // register starts at zero and the result is complemented, so it always lies in 0 to
            // 0xFFFF.
            int i, j, LSB;
            int TXByte;
            int Xor = 0x0000;
            // Indexed by the low bit, this gives either 0 (no XOR) or the polynomial constant,
            // without a branch.
            int[] CCITT = new int[2] { 0x0000, 0xA6BC };
            int EndIndex = StartIndex + Count;
            for (i = StartIndex; i < EndIndex; i++)
            {
                TXByte = Message[i] & 0x00FF;
                for (j = 0; j < 8; j++)
                {
                    LSB = (Xor ^ TXByte) & 0x0001;
                    Xor = (Xor >> 1) & 0x7FFF;
                    TXByte = (TXByte >> 1) & 0x007F;
                    Xor ^= CCITT[LSB];
                }
            }
            return Xor ^ 0xFFFF;
        }

        private bool ValidateCRC(ref byte[] msg, int startIndex, int Count)
        {
            // The CRC check function returns true if the CRC matches the crc in the passed buffer at index + Count

            int ComputedCRC;
            int EndIndex = startIndex + Count;
            int MessageCRC;
            ComputedCRC = DNPCrc(ref msg, startIndex, Count);
            // The stored CRC is low byte first, so msg must hold two octets past startIndex +
            // Count.
            MessageCRC = msg[EndIndex] | (msg[EndIndex + 1] << 8);
            return ComputedCRC == MessageCRC;
        }

        // returns true when at a message end
        private bool AddValue(int val, ref int PacketIndex, ref int ToGo, ref byte[] Packet)
        {
            // This is the mainline processing function for input streams.  It inputs integers and determines
            // when a whole message is present.
            switch (PacketIndex)
            {
                // PacketIndex is the state: 0 waits for 0x05, 1 needs 0x64, 2 takes the length,
                // and beyond that octets are counted down in ToGo. The method returns true once
                // ToGo reaches zero, when Packet holds a whole frame of PacketIndex octets.
                case 0:
                    // expecting a 05 to start a message
                    if (val == 0x05)
                    {
                        Packet[PacketIndex++] = (byte)val;
                    }
                    break;

                case 1:
                    // expecting a 64 in packetIndex 1 to start a message
                    if (val == 0x64)
                    {
                        Packet[PacketIndex++] = (byte)val;
                    }
                    else
                    {
                        // Anything but 0x64 after 0x05 drops the partial frame, and the octet
                        // itself is not looked at again as a new 0x05.
                        PacketIndex = 0;
                    }
                    break;

                case 2:
                    // the count includes the 5 bytes above.  These incude the 0x05, 0x64, count, and two control bytes.
                    // The rest of the bytes have a crc appended every 16 bytes.  The length count gets rid of that.
                    // The +1 is for extra data discard that is sometimes included at the end.
                    Packet[PacketIndex++] = (byte)val;
                    // The 7 counts the header octets after the length, CRC included. Each block of
                    // up to 16 user octets beyond the 5 counted by the length adds its size plus a
                    // 2-octet CRC. E.g. length 0x0A gives 5 user octets and ToGo 7 + 7 = 14, a
                    // frame of 3 + 14 = 17 octets. Length 0x20 gives 27 user octets, ToGo 7 + 18 +
                    // 13 = 38, a frame of 41. A length of 5 or less leaves ToGo at 7, a 10-octet
                    // frame.
                    ToGo = 7;
                    for (val -= 5; val > 0; val -= 16)
                    {
                        if (val > 16)
                        {
                            ToGo += 16 + 2;
                        }
                        else
                        {
                            ToGo += val + 2;
                        }
                    }
                    break;

                default:
                    Packet[PacketIndex++] = (byte)val;
                    if (--ToGo <= 0)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Puts the next frame into Packet and returns its length, or 0 when the file ends first,
        /// including partway through a frame. Until a 0x05 is seen every octet is skipped; after
        /// that only every Delta-th octet goes to AddValue, matching the spacing IsThisADNP3FIle
        /// found. The counters are local, so each call starts unsynchronised but continues from
        /// where the previous call left the stream.
        /// </summary>
        private int GetNextNonBRAVIRAFileMessage(ref FileStream OtherFileStream, int Delta, ref byte[] Packet, BRAVIRAFileType_e OtherFileType)
        {
            bool SyncUp = false;
            bool EndOfMessage = false;
            int InputCount = 0;
            int OctetsToGo = 0;
            int PacketIndex = 0;
            int val = 0;

            while (!EndOfMessage)
            {
                val = GetOctetFromInputFile(OtherFileStream, OtherFileType);

                if (val < 0)
                {
                    return 0;
                }

                // Once synchronised, it stays so for this call even if AddValue drops a partial
                // frame, so the search for the next 0x05 goes on over the Delta-spaced octets
                // only.
                if (SyncUp)
                {
                    // With Delta 1 every octet passes. With Delta 2 InputCount first falls to 1
                    // and that octet is skipped, then falls to 0 and the next octet is fed.
                    if (--InputCount <= 0)
                    {
                        EndOfMessage = AddValue(val, ref PacketIndex, ref OctetsToGo, ref Packet);
                        InputCount = Delta;
                    }
                }
                else if (val == 0x05)
                {
                    AddValue(val, ref PacketIndex, ref OctetsToGo, ref Packet);
                    SyncUp = true;
                    InputCount = Delta;
                }
            }
            return PacketIndex;
        }

        /// <summary>
        /// Returns the chosen path, or null when the dialog is not confirmed; no filter or
        /// extension is applied, so any file can be picked.
        /// </summary>
        private string AskForNonBRAVIRAFile()
        {
            OpenFileDialog FileDialog = new OpenFileDialog();
            FileDialog.FileName = "";
            FileDialog.DefaultExt = "";
            FileDialog.AddExtension = false;
            FileDialog.Filter = "";
            if (FileDialog.ShowDialog() == DialogResult.OK)
            {
                return FileDialog.FileName;
            }
            return null;
        }



        /// <summary>
        /// Imports a chosen file of DNP3 frames. It requires a valid license, finds the file's
        /// format and Delta, reopens the file from the start and clears all views. It then decodes
        /// frame after frame until GetNextNonBRAVIRAFileMessage returns 0.
        /// </summary>
        private void RunConverter(object sender, EventArgs e)
        {
            string FileName;
            int Delta = 0;
            int Count;

            BRAVIRAFileType_e FileType;
            FileStream InputFile = null;

            // 65536 octets is far more than one frame can take: the largest length, 255, gives 3 +
            // 7 + 270 + 12 = 292 octets.
            byte[] msg = new byte[65536];
            MsgReturn_t Rtn = new MsgReturn_t();

            if (!LicenseValid())
            {
                MessageBox.Show("No valid license found. Request a license from the \"File and Configuration\" menu");
                return;
            }

            FileName = AskForNonBRAVIRAFile();
            if (FileName != null)
            {
                // Delta comes back from the probe and sets the octet spacing used by the reading
                // loop.
                FileType = NonBRAVIRAFileType(FileName, ref Delta);
                if (FileType == BRAVIRAFileType_e.NotDNPFile)
                {
                    MessageBox.Show(FileName + " does not contain and DNP3 messages");
                    return;
                }
                else
                {
                    try
                    {
                        // The probe's stream was closed, so this fresh stream reads again from the
                        // first octet of the file.
                        InputFile = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                    }
                    catch
                    {
                        return;
                    }
                }
                ClearViewsForNewMessages();

                while (true)
                {
                    Count = GetNextNonBRAVIRAFileMessage(ref InputFile, Delta, ref msg, FileType);
                    if (Count <= 0)
                    {
                        break;
                    }
                    // Each frame is passed to dnp as ReceiveA with Serial origin, and the message
                    // dnp then reports as its last is handed to GotAMessage.
                    dnp.ProcessInputStream(Messages_enum.ReceiveA, ref msg, Count, "", MessageOrigination_e.Serial);
                    Rtn = dnp.GetLastMessage();
                    GotAMessage(ref Rtn, true);
                }
                InputFile.Close();
            }
        }
        // messages read from a file start from a clean view: no messages, change events, points, trend points or counts
        private void ClearViewsForNewMessages()
        {
            dnp.Reinitialize();

            M.ReadOnly = false;
            ChangeEvents.Clear();
            PointsShownInTabular = 0;
            // Rows are removed from the end. A removal that throws ends the loop, since otherwise
            // the row count would stop falling and the loop would never end.
            while (PointView.Rows.Count > 0)
            {
                try
                {
                    PointView.Rows.RemoveAt(PointView.Rows.Count - 1);
                }
                catch
                {
                    break;
                }
            }
            SetupTrendPoints(true);
            ResetStatistics();
            UpdateMessageCounts();
            APointWasShown = true;
            M.Clear();
            ShowMessagesForm(true);
        }
        /// <summary>
        /// Reverses ComputeSortKey: the outstation comes from bits 32 to 47, the object type from
        /// bits 16 to 31 and the index from bits 0 to 15.
        /// </summary>
        private void ParseSortKey(Int64 sortkey, ref int outstation, ref int index, ref ObjectTypes objType)
        {
            outstation = (int)(sortkey >> 32) & 0xffff;
            index = (int)sortkey & 0xffff;
            objType = (ObjectTypes)((int)(sortkey >> 16) & 0xffff);
        }
        /// <summary>
        /// Resets every entry below MaxPoints to not attempted, white (which SetPointViewColor
        /// pairs with black text) and cycle -1.
        /// </summary>
        public void ClearTrendLinkage()
        {
            int index;

            for (index = 0; index < (int)PointTabularEquates.MaxPoints; index++)
            {
                Trendlinkage[index].Attempted = false;
                Trendlinkage[index].TrendColor = Color.White;
                Trendlinkage[index].Cycle = -1;
            }
        }
        /// <summary>
        /// Copies entry from into entry to field by field, overwriting to and leaving from as it
        /// was.
        /// </summary>
        private void CopyTrendLinkage(int to, int from)
        {
            Trendlinkage[to].Attempted = Trendlinkage[from].Attempted;
            Trendlinkage[to].index = Trendlinkage[from].index;
            Trendlinkage[to].PointSortKey = Trendlinkage[from].PointSortKey;
            Trendlinkage[to].TrendColor = Trendlinkage[from].TrendColor;
            Trendlinkage[to].LastValue = Trendlinkage[from].LastValue;
            Trendlinkage[to].Cycle = Trendlinkage[from].Cycle;
            Trendlinkage[to].ScriptValue = Trendlinkage[from].ScriptValue;
        }
        /// <summary>
        /// Repaints a PointView row only when its trend colour changes, keeping Trendlinkage and
        /// the row in step. The text is black on white and white on any other colour, so it stays
        /// readable.
        /// </summary>
        private void SetPointViewColor(int RowIndex, Color thisColor)
        {
            if (Trendlinkage[RowIndex].TrendColor != thisColor)
            {
                Trendlinkage[RowIndex].TrendColor = thisColor;
                PointView.Rows[RowIndex].DefaultCellStyle.BackColor = thisColor;
                PointView.Rows[RowIndex].DefaultCellStyle.ForeColor = thisColor == Color.White ? Color.Black : Color.White;
            }
        }
        /// <summary>
        /// Empties PointView and the trend entries, then caches the column positions of PointView
        /// and PointNameDataGrid by name so that other code can address cells by index. It also
        /// places the four point-type buttons, hooks the grid events, and builds one label and one
        /// combo box per point-name column for mapping CSV fields.
        /// </summary>
        public void InitPointView()
        {
            ClearTrendLinkage();
            PointsShownInTabular = 0;
            while (PointView.Rows.Count > 0)
            {
                try
                {
                    PointView.Rows.RemoveAt(PointView.Rows.Count - 1);
                }
                catch
                {
                    break;
                }
            }
            PointTabularAdrsIndex = PointView.Columns["Adrs"].Index;
            PointTabularPointIndex = PointView.Columns["PointIndex"].Index;
            PointTabularPointTypeIndex = PointView.Columns["PointType"].Index;
            PointTabularPointValueIndex = PointView.Columns["PointValue"].Index;
            PointTabularPointFlagsIndex = PointView.Columns["PointFlags"].Index;
            PointTabularEventTimeIndex = PointView.Columns["EventTime"].Index;
            PointTabularNameIndex = PointView.Columns["PointName"].Index;
            PointTypeAnalog.Text = NameForAnalogs;
            PointTypeBinary.Text = NameForBinaries;
            PointTypeCounter.Text = NameForCounters;
            PointTypeDouble.Text = NameForDoubles;
            PointTypeDouble.AutoSize = PointTypeCounter.AutoSize = PointTypeBinary.AutoSize = PointTypeAnalog.AutoSize = true;

            // Analog and Binary form the left column at X 10 and Counter and Double the right at X
            // 110, in rows at Y 20 and 40; Analog starts selected.
            PointTypeDouble.Location = new Point(110, 40);
            PointTypeCounter.Location = new Point(110, 20);
            PointTypeBinary.Location = new Point(10, 40);
            PointTypeAnalog.Location = new Point(10, 20);
            PointTypeAnalog.Checked = true;
            PointTypeGroupBox.Controls.Add(PointTypeAnalog);
            PointTypeGroupBox.Controls.Add(PointTypeBinary);
            PointTypeGroupBox.Controls.Add(PointTypeCounter);
            PointTypeGroupBox.Controls.Add(PointTypeDouble);
            PointTypeGroupBox.Size = new Size(220, 65);
            PointTypeGroupBox.Text = "Point Type";
            PointView.CellMouseUp += new DataGridViewCellMouseEventHandler(PVMouseUp);

            // PointName datagrid

            PointNameDataGrid.Columns.Add("Outstation", "Outstation");
            PointNameDataGrid.Columns.Add("PointType", "Point Type");
            PointNameDataGrid.Columns.Add("Index", "Index");
            PointNameDataGrid.Columns.Add("Name", "Name");
            PointNameDataGrid.Columns.Add("EngMin", "Eng Min");
            PointNameDataGrid.Columns.Add("EngMax", "Eng Max");
            PointNameDataGrid.Columns.Add("EU", "EU");
            PointNameDataGrid.Columns.Add("NameOff", "Name Off");
            PointNameDataGrid.Columns.Add("NameOn", "Name On");
            PointNameDataGridOutstationIndex = PointNameDataGrid.Columns["Outstation"].Index;
            PointNameDataGridPointTypeIndex = PointNameDataGrid.Columns["PointType"].Index;
            PointNameDataGridIndexIndex = PointNameDataGrid.Columns["Index"].Index;
            PointNameDataGridNameIndex = PointNameDataGrid.Columns["Name"].Index;
            PointNameDataGridEngMaxIndex = PointNameDataGrid.Columns["EngMax"].Index;
            PointNameDataGridEngMinIndex = PointNameDataGrid.Columns["EngMin"].Index;
            PointNameDataGridEUIndex = PointNameDataGrid.Columns["EU"].Index;
            PointNameDataGridNameOffIndex = PointNameDataGrid.Columns["NameOff"].Index;
            PointNameDataGridNameOnIndex = PointNameDataGrid.Columns["NameOn"].Index;
            PointNameDataGrid.AllowUserToAddRows = false;
            ///******************************************************************************
            ///  This is for Point Name data grid
            ///*************************************************************************
            PointNameDataGrid.CellLeave += new DataGridViewCellEventHandler(LeavePointNameDataGridCell);
            PointNameDataGrid.RowLeave += new DataGridViewCellEventHandler(LeavePointNameDataGridRow);
            PointNameDataGrid.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            PointNameDataGrid.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            CSVColumnHeaders = new Label[PointNameDataGrid.Columns.Count];
            CSVColumnChoice = new ComboBox[PointNameDataGrid.Columns.Count];

            // Each combo box offers every column name plus NameForUnused and starts at
            // NameForUnused. The next loop then maps fields 1 to 4 to the first four columns:
            // Outstation, PointType, Index and Name.
            for (int i = 0; i < PointNameDataGrid.Columns.Count; i++)
            {
                CSVColumnHeaders[i] = new Label();
                CSVColumnHeaders[i].Text = "Field " + (i + 1).ToString();
                CSVColumnHeaders[i].AutoSize = true;
                CSVColumnChoice[i] = new ComboBox();
                for (int j = 0; j < PointNameDataGrid.Columns.Count; j++)
                {
                    CSVColumnChoice[i].Items.Add(PointNameDataGrid.Columns[j].Name);
                }
                CSVColumnChoice[i].Items.Add(NameForUnused);
                CSVColumnChoice[i].SelectedItem = NameForUnused;
            }
            for (int i = 0; i < 4; i++)
            {
                CSVColumnChoice[i].SelectedItem = CSVColumnChoice[i].Items[i];
            }
        }
        /// <summary>
        /// Rebuilds PointNameInfo[Row], including its sort key, from the text of grid row Row; a
        /// number that fails to parse becomes 0. StateValueInfoPresent is set for an analog input
        /// only with a unit and max above min. It is never set for a running counter, and for other
        /// types only when both the on and off names are filled in.
        /// </summary>
        private void FillInPointNameInfo(int Row)
        {
            int ObjType = ConvertObjectTypeToDNPObject(PointNameDataGrid[PointNameDataGridPointTypeIndex, Row].Value.ToString());
            int.TryParse(PointNameDataGrid[PointNameDataGridOutstationIndex, Row].Value.ToString(), out PointNameInfo[Row].OutstationAddress);
            int.TryParse(PointNameDataGrid[PointNameDataGridIndexIndex, Row].Value.ToString(), out PointNameInfo[Row].PointAddress);
            double.TryParse(PointNameDataGrid[PointNameDataGridEngMaxIndex, Row].Value.ToString(), out PointNameInfo[Row].max);
            double.TryParse(PointNameDataGrid[PointNameDataGridEngMinIndex, Row].Value.ToString(), out PointNameInfo[Row].min);
            PointNameInfo[Row].SortKey = ComputeSortKey(PointNameInfo[Row].OutstationAddress, (ObjectTypes)ObjType, PointNameInfo[Row].PointAddress);
            if (ObjType == (int)ObjectTypes.Analog_input)
            {
                PointNameInfo[Row].StateValueInfoPresent = PointNameDataGrid[PointNameDataGridEUIndex, Row].Value.ToString() != ""
                        && (PointNameInfo[Row].max > PointNameInfo[Row].min);
            }
            else if (ObjType == (int)ObjectTypes.Running_counter)
            {
                PointNameInfo[Row].StateValueInfoPresent = false;
            }
            else
            {
                PointNameInfo[Row].StateValueInfoPresent = (PointNameDataGrid[PointNameDataGridNameOnIndex, Row].Value.ToString() != "")
                        && (PointNameDataGrid[PointNameDataGridNameOffIndex, Row].Value.ToString() != "");
            }
        }


        /// <summary>
        /// A right click on a valid PointView row opens a popup that copies the text and name of
        /// each item under PointViewEditToolStripMenuItem, all wired to one Click handler,
        /// PointViewEventsEditClick_handler.
        /// </summary>
        private void PVMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            ContextMenuStrip PointViewPopup;
            ToolStripMenuItem PopupEvents;
            int SelectedRow;

            SelectedRow = SelectedPointViewRow(e.RowIndex);

            if ((e.Button == MouseButtons.Right) && (SelectedRow >= 0 && SelectedRow < PointView.Rows.Count))
            {
                // disposed once closed and its clicked item has run
                PointViewPopup = new ContextMenuStrip();
                PointViewPopup.Closed += (s, a) => BeginInvoke(new Action(PointViewPopup.Dispose));
                foreach (ToolStripItem theEvent in PointViewEditToolStripMenuItem.DropDownItems)
                {
                    PopupEvents = new ToolStripMenuItem(theEvent.Text);
                    PopupEvents.Name = theEvent.Name;
                    PopupEvents.Click += new System.EventHandler(PointViewEventsEditClick_handler);
                    PointViewPopup.Items.Add(PopupEvents);
                }
                PointViewPopup.Show(MousePosition);
            }
        }
        /// <summary>
        /// Packs the outstation into bits 32 and up, the object type into bits 16 to 31 and the
        /// point index into bits 0 to 15, so comparing keys orders by outstation, then type, then
        /// index. E.g. outstation 3, type value 1 and index 7 give 0x300010007. The fields stay
        /// apart only when the type and index each fit in 16 bits.
        /// </summary>
        public Int64 ComputeSortKey(int OutstationAddress, ObjectTypes PointObject, int PointIndex)
        {
            Int64 ThisSortKey = OutstationAddress;
            ThisSortKey <<= 32;
            ThisSortKey |= ((Int64)PointObject) << 16;
            ThisSortKey |= (Int64)PointIndex;
            return ThisSortKey;
        }
        /// <summary>
        /// Binary search of PointNameInfo for an exact key; PointNameInfo must be in ascending
        /// SortKey order, with one entry per PointNameDataGrid row. Returns the matching row, or
        /// -1. PointNameInsertHere is kept between calls, and the search first probes the entry
        /// after it, so keys looked up in ascending order are often found on the first probe. A
        /// hint out of range falls back to the middle.
        /// </summary>
        private int PointNameIndex(Int64 SortKey)
        {
            int Begin = 0;
            int End = PointNameDataGrid.Rows.Count - 1;
            PointNameInsertHere++;
            if (PointNameInsertHere < Begin || PointNameInsertHere > End)
            {
                PointNameInsertHere = (End + Begin + 1) / 2;
            }
            while (Begin <= End)
            {
                if (SortKey == PointNameInfo[PointNameInsertHere].SortKey)
                {
                    return PointNameInsertHere;
                }
                else if (SortKey > PointNameInfo[PointNameInsertHere].SortKey)
                {
                    Begin = PointNameInsertHere + 1;
                }
                else
                {
                    End = PointNameInsertHere - 1;
                }
                // The midpoint rounds up. When the search fails, Begin passes End by one and
                // PointNameInsertHere is left at Begin, where the key would go to keep the order;
                // e.g. for keys 10, 20, 30 a search for 25 ends at 2.
                PointNameInsertHere = (End + Begin + 1) / 2;
            }
            return -1;
        }
        /// <summary>
        /// Runs the same search over the first PointsShownInTabular entries of Trendlinkage, with
        /// Index as the caller's hint. On true, Index is the matching row; on false, it is where
        /// the key would be inserted, and with no rows shown it is 0.
        /// </summary>
        private bool FindPointInPointView(Int64 SortKey, ref int Index)
        {
            int Begin = 0;
            int End = PointsShownInTabular - 1;
            Index++;
            if (Index < Begin || Index > End)
            {
                Index = (End + Begin + 1) / 2;
            }
            while (Begin <= End)
            {
                if (SortKey == Trendlinkage[Index].PointSortKey)
                {
                    return true; // found it
                }
                else if (SortKey > Trendlinkage[Index].PointSortKey)
                {
                    Begin = Index + 1;
                }
                else
                {
                    End = Index - 1;
                }
                Index = (End + Begin + 1) / 2;
            }
            return false;
        }
    }
}
