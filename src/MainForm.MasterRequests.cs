using System;
using System.Windows.Forms;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Management;
using System.IO;


namespace DNPStack
{
    public partial class MainForm : Form
    {
		private DialogResult GetAddresses(ref string OutAdrs, ref bool UseClassData, ref bool AddFrozenCounters, ref bool AddControls)
		{
			int tl, rt, wd;
			Form form = new Form();
			GroupBox Pollgroup = new GroupBox();
			RadioButton rbPollClass = new RadioButton();
			RadioButton rbPollGroupsVariations = new RadioButton();
			CheckBox cbFrozen = new CheckBox();
			CheckBox cbControls = new CheckBox();
			Label lblAdrs = new Label();
			TextBox tbAdrs = new TextBox();
			Button OkButton = new Button();
			Button CancelButton = new Button();
			form.Controls.AddRange(new Control[] { lblAdrs, tbAdrs, Pollgroup, cbFrozen, cbControls, OkButton, CancelButton });

			lblAdrs.Text = "Outstation Address"; lblAdrs.AutoSize = true;
			tbAdrs.Text = "1"; 
			lblAdrs.Location = new Point(10, 10);
			tbAdrs.Location = new Point(lblAdrs.Width + 20, 10);
			tl = tbAdrs.Height + 20;

			Pollgroup.Location = new Point(10, tl); 
			cbFrozen.Text = "Add Frozen Accumulators";
			cbControls.Text = "Add Binary and Analog Commands";
			cbControls.AutoSize = cbFrozen.AutoSize = true;
			Pollgroup.Text = "Poll Using:";
			rbPollClass.Checked = true; 
			rbPollClass.Location = new Point(10, 20); rbPollClass.Text = "Class Data"; rbPollClass.AutoSize = true;
			Pollgroup.Controls.Add(rbPollClass);
			rbPollGroupsVariations.Location = new Point(10, 30 + rbPollClass.Height); rbPollGroupsVariations.Text = "Object Groups";
			rbPollGroupsVariations.AutoSize = true;
			Pollgroup.Controls.Add(rbPollGroupsVariations);
			rt = 20 + rbPollGroupsVariations.Width;
			Pollgroup.Size = new Size(rt, 40 + rbPollClass.Height * 2);

			tl = 10 + Pollgroup.Location.Y;
			wd = 10 + Pollgroup.Width + Pollgroup.Location.X;
			cbFrozen.Location = new Point(wd, tl);
			cbControls.Location = new Point(wd, tl + 10 + cbFrozen.Height);

			form.Text = "Configure Master Station Commands";
			OkButton.Text = "OK"; CancelButton.Text = "Cancel";
			OkButton.DialogResult = DialogResult.OK;
			CancelButton.DialogResult = DialogResult.Cancel;
			tl = 20 + Pollgroup.Height + Pollgroup.Location.Y;
			OkButton.Location = new Point(10, tl);
			CancelButton.Location = new Point(100, tl);
			tl += 20 + OkButton.Height;

			rt = 20 + cbControls.Width + cbControls.Location.X; 
			form.ClientSize = new Size(rt, tl);
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.StartPosition = FormStartPosition.CenterParent;
			form.MinimizeBox = false;
			form.MaximizeBox = false;
			form.AcceptButton = OkButton;
			form.CancelButton = CancelButton;
			DialogResult dialogResult = form.ShowDialog();

			UseClassData = rbPollClass.Checked;
			AddFrozenCounters = cbFrozen.Checked; 
			AddControls = cbControls.Checked; 
			OutAdrs = tbAdrs.Text;
			form.Dispose();

			return dialogResult;   
		}

		private void Config_Sample_Master_click(object sender, EventArgs e)
		{
			string adr = "1";
			bool ForClass = true;
			bool Frozen = false; 
			bool Controls = true;

			if (dnp.operationalMode != onlineMode.Inactive_mode)
			{
				MessageBox.Show("Must stop communication in order to create a new configuration");
				return;
			}

			if (GetAddresses(ref adr, ref ForClass, ref Frozen, ref Controls) == DialogResult.OK)
			{
				OutstationDNPAdrs.Text = adr; 
				try
				{
					MessagesToSend.Rows.Clear(); 
				}
				catch { }

				if (ForClass)
				{
					CreateNewMessage(MessagesToSendRequestType.Class1230,0, "Once",QualifierStructures_e.All,0);
					CreateNewMessage(MessagesToSendRequestType.Class123, 2, "Periodic",QualifierStructures_e.All,0);
					CreateNewMessage(MessagesToSendRequestType.Class1230, 60, "Periodic",QualifierStructures_e.All,0);
				}
				else
				{
					CreateNewMessage(MessagesToSendRequestType.ReadAnalogs, 0, "Once",QualifierStructures_e.All,0); 
					CreateNewMessage(MessagesToSendRequestType.ReadBinary, 0, "Once",QualifierStructures_e.All,0); 
					CreateNewMessage(MessagesToSendRequestType.ReadCounter, 0, "Once",QualifierStructures_e.All,0);
					CreateNewMessage(MessagesToSendRequestType.ReadBinaryEvents, 2, "Periodic",QualifierStructures_e.All,0); 
					CreateNewMessage(MessagesToSendRequestType.ReadAnalogEvents, 10, "Periodic",QualifierStructures_e.All,0);
					CreateNewMessage(MessagesToSendRequestType.ReadAnalogs, 60, "Periodic",QualifierStructures_e.All,0); 
					CreateNewMessage(MessagesToSendRequestType.ReadBinary, 60, "Periodic",QualifierStructures_e.All,0); 
					CreateNewMessage(MessagesToSendRequestType.ReadCounter, 60, "Periodic",QualifierStructures_e.All,0);
				}
				if (Frozen)
				{
					CreateNewMessage(MessagesToSendRequestType.ReadFrozenCounter, 0, "Once",QualifierStructures_e.All,0);
					CreateNewMessage(MessagesToSendRequestType.Freeze, 0, "Periodic",QualifierStructures_e.All,0);
					CreateNewMessage(MessagesToSendRequestType.ReadFrozenCounter, 60, "Periodic",QualifierStructures_e.All,0);
				}
				if (Controls)
				{
					CreateNewMessage(MessagesToSendRequestType.BinarySBO, 0, "On Demand",QualifierStructures_e.PointIndex, 1); 
					CreateNewMessage(MessagesToSendRequestType.AnalogSBO, 0, "On Demand",QualifierStructures_e.PointIndex, 1);
				}
				if (OutstationIPAddress.Text == "127.0.0.1")
				{   // only try to configure LAN addresses if a LAN address is not already specified
					OutstationIPAddress.Text = getLocalIpAddress();
				}
				ShowMasterForm(true);
				setVariation();
			}
		}

		private void FindMessagesToSendColumns()
		{
			SendColumnIndex = FindMessagesToSendColumn("Send");
			PeriodColumnIndex = FindMessagesToSendColumn("Period");
			DestColumnIndex = FindMessagesToSendColumn("Dest");
			RequestTypeColumnIndex = FindMessagesToSendColumn("RequestType");
			RequestDetailColumnIndex = FindMessagesToSendColumn("RequestDetail");
			VarColumnIndex = FindMessagesToSendColumn("Var");
			QualifierColumnIndex = FindMessagesToSendColumn("Qualifier");
			Range1ColumnIndex = FindMessagesToSendColumn("Range1");
			Range2ColumnIndex = FindMessagesToSendColumn("Range2");
			IndexColumnIndex = FindMessagesToSendColumn("Index");
			CROBColumnIndex = FindMessagesToSendColumn("CROB");
			ValColumnIndex = FindMessagesToSendColumn("Value");
			AgainColumnIndex = FindMessagesToSendColumn("Again");
			ContinuationColumnIndex = FindMessagesToSendColumn("Continuation");
		}

		public void SetMessagesToSendColumnWidth()
		{
			int totalWidth, RequestWidth, desiredColumnWidth, minWidthOfStretchableColumns;
			int colCount = 0;

			totalWidth = MasterForm.ClientRectangle.Width - MasterForm.AutoScrollMargin.Width - 3; // there's a 3 pixel boundry at leaft and right so adjust in advance
			RequestWidth = 0;
			minWidthOfStretchableColumns = 0;
			for (int i = 0; i < MessagesToSend.Columns.Count; i++)
			{
				if (i != ContinuationColumnIndex)
				{
					colCount++;
					minWidthOfStretchableColumns += MessagesToSend.Columns[i].MinimumWidth;
				}
			}
			MessagesToSend.Height = MasterForm.Height;
			if (totalWidth < minWidthOfStretchableColumns)
			{   // Lets see if we can sacrafice non-critical columns to enlarge those that are critical
				minWidthOfStretchableColumns = MessagesToSend.Columns[AgainColumnIndex].MinimumWidth 	
					+ MessagesToSend.Columns[RequestTypeColumnIndex].MinimumWidth
					+ MessagesToSend.Columns[RequestDetailColumnIndex].MinimumWidth;

				if (totalWidth < minWidthOfStretchableColumns)
				{   // We've hit the brick wall and there's nothing left to do. 
					return;
				}

				if (totalWidth > (minWidthOfStretchableColumns * 2))
				{   // Since we have lots of room, we can handle all columns. We're just slightly compromising their minimum widths//
					for (int i = 0; i < MessagesToSend.ColumnCount; i++)
					{
						MessagesToSend.Columns[i].Visible = (i != ContinuationColumnIndex);
						MessagesToSend.Width = totalWidth + 3;
					}
					return;
				}
				else
				{   // Column minimum widths will need to be increased in order to recover proper message format.
					for (int i = 0; i < MessagesToSend.ColumnCount; i++)
					{
						MessagesToSend.Columns[i].Visible = false;
					}
					MessagesToSend.Columns[AgainColumnIndex].Visible = MessagesToSend.Columns[RequestTypeColumnIndex].Visible = MessagesToSend.Columns[RequestDetailColumnIndex].Visible = true;
				}
			}
			else
			{   // We don't need to sacrafive any columns for the sake of readability, so set them all to visible//
				for (int i = 0; i < MessagesToSend.ColumnCount; ++i)
				{
					if (i != ContinuationColumnIndex)
					{
						MessagesToSend.Columns[i].Visible = true;
					}
				}
			}

			// Window has been resized//
			MessagesToSend.Width = totalWidth + 3;
			desiredColumnWidth = (totalWidth - minWidthOfStretchableColumns) / colCount;
			for (int i = 0; i < MessagesToSend.Columns.Count; i++)
			{
				if (MessagesToSend.Columns[i].Visible)
				{
					MessagesToSend.Columns[i].Width = MessagesToSend.Columns[i].MinimumWidth + desiredColumnWidth;
					RequestWidth += MessagesToSend.Columns[i].Width;
				}
			}
			MessagesToSend.Columns[RequestDetailColumnIndex].Width += totalWidth - RequestWidth;
		}

		private void MessageToSendDirtyEvent(object sender, EventArgs e)
		{
			int row  ;

			if ((MessagesToSend.CurrentCell.GetType() == typeof(DataGridViewComboBoxCell)) && MessagesToSend.IsCurrentCellDirty)
			{
				MessagesToSend.CommitEdit(DataGridViewDataErrorContexts.Commit);
				row = MessagesToSend.CurrentCell.RowIndex;
				MessagesToSend[VarColumnIndex, row].Value = "";
				setVariation();
				int msgIndex = MessagesToSendRequestIndex(RebuildRequestName(row));
				if(MessagesToSend[QualifierColumnIndex, row].Value == null) return;
				int qualifierIndex = FindQualifierIndexByName(MessagesToSend[QualifierColumnIndex, row].Value.ToString());
				if ((msgIndex >= 0) && (qualifierIndex >= 0))
				{
					// check to see if qualifier is legal for this Request type
					// if not, then automatically change it to AllObjects. 
					int codes = MessagesToSendInfo[msgIndex].PermissibleQualifierCodes;
					if (!dnp.AreSet(codes, 1 << (qualifierIndex - 1)))
					{   // this is an illegal qualifier selection for this Request Type, so
						// revert it to "all objects"
						int val = 0;
						if (codes != 0)
						{
							val++;
							while (((codes) & 1) == 0)
							{
								codes = codes >> 1; val++;
							}
						}
						MessagesToSend[QualifierColumnIndex, row].Value = QualifierSelections[val];
						qualifierIndex = val;
					}
					FixRangeFields(row, qualifierIndex, msgIndex);
				}
			}
		}


		public bool CanWeProcessDeviceRestart()
		{
			if (IIN_IgnoreDeviceRestart.Checked)
			{
				if (IgnoreIINsAlways.Checked)
					return false;
				if (IgnoreIINsOnce.Checked)
				{
					IgnoreIINsNever.Checked = true;
					IgnoreIINsOnce.Checked = false;
					return false;
				}
				if (IgnoreIINsOccasionally.Checked)
				{
					if (--EverySoOften > 0)
						return false;
					EverySoOften = (int)misc_parameters.OccasionalErrorFrequency;  // processes RIN one out of every n times
				}
			}
			return true;
		}
		// process the restart IIN bit, either by issuing the clear restart command
		// or by bypassing the process and ignoring the restart bit.
		public bool DetectedDeviceRestart(short source)
		{
			int outStation, messageIndex;

			outStation = OutstationIndexForAddress(source);
			if (outStation < 0)
				return false;
			if (!CanWeProcessDeviceRestart())
				return false;

			if (OutstationsForMaster[outStation].LastSentWasRestart)
			{
				OutstationsForMaster[outStation].LastSentWasRestart = false;
			}
			else
			{
				TransmitInfo[OutstationsForMaster[outStation].IndexForClearRestart].pending = true;
				ActiveMessageIndex = OutstationsForMaster[outStation].IndexForClearRestart - 1;
				if (Unsolicited.Checked)
				{
					for (messageIndex = 0; messageIndex < TransmitStructureActiveSize; messageIndex++)
					{
						if (TransmitInfo[messageIndex].once && TransmitInfo[messageIndex].OKToReinit)
						{
							TransmitInfo[messageIndex].countdown = TransmitInfo[messageIndex].period + 2;
						}

					}
					TransmitInfo[OutstationsForMaster[outStation].IndexForClearRestart].countdown = 0;
					TransmitInfo[OutstationsForMaster[outStation].IndexForClearRestart].pending = true;
					OutstationsForMaster[outStation].EnableUnsolicitedSent = false; 
					NumberOfStartupMessages = initialNumberOfStartupMessages; 

				}
			}

			return true;
		}
		public void DetectedNeedTime(short source)
		{
			int outStation;

			outStation = OutstationIndexForAddress(source);
			if (outStation < 0)
				return;
			if (IIN_IgnoreNeedTime.Checked)
			{
				if (IgnoreIINsAlways.Checked)
					return;
				if (IgnoreIINsOnce.Checked)
				{
					IgnoreIINsNever.Checked = true;
					IgnoreIINsOnce.Checked = false;
					return;
				}
				if (IgnoreIINsOccasionally.Checked)
				{
					if (--EverySoOften > 0)
						return;
					EverySoOften = (int)misc_parameters.OccasionalErrorFrequency;  // processes RIN one out of every n times
				}
			}
			if (UseSerial.Checked || AlwaysSyncSerial.Checked)
			{
				TransmitInfo[OutstationsForMaster[outStation].IndexForSerialTimeSync].pending = true;
			}
			else
			{
				TransmitInfo[OutstationsForMaster[outStation].IndexForLANTimeSync].pending = true;
			}
		}

		private void RecalculateVariations_EventHandler(object sender, EventArgs e)
		{
			setVariation(true); 
		}

		///////////////////// MASTER REQUESTS /////////////////

		private int ActiveMessageIndex = -1;
		private TransmitStructure_s[] TransmitInfo;
		private OutstationsForMaster_t[] OutstationsForMaster = new OutstationsForMaster_t[(int)Outstation_e.max];
		private MessagesToSendInfo_t[] MessagesToSendInfo = new MessagesToSendInfo_t[(int)MessagesToSendRequestType.DisplaySize];
		private string[] OldMessagesToSendRequestName = new string[(int)MessagesToSendRequestType.DisplaySize];
		private string[] QualifierSelections = { "N/A", "All Points", "Start-Stop", "Count", "Point Index", "Variable" };	// by QualifierStructures_e
		private string LinkedText = "Linked";
		private int TimeoutPeriod = (int)MasterConstants_e.timeout;
		private DateTime RequestSentTime;
		private byte[] CROBCodes = { (byte)CROB_Op_Type.Null, (byte)CROB_Op_Type.Pulse_on, (byte)CROB_Op_Type.Latch_off, (byte)CROB_Op_Type.Latch_on, (byte)CROB_Op_Type.Latch_on, (byte)CROB_Op_Type.Latch_off };	// by CROBIndex_e: Momentary pulses on, Trip latches off, Close latches on
		private const int FileBlockSize = 230;

		// the request types of the Master window, its edit menu, its right-click menu and its Again buttons
		public void initMasterStation()
		{
			int A = (int)QualifiersAllowed_e.All, SS = (int)QualifiersAllowed_e.StartStop, C = (int)QualifiersAllowed_e.Count;
			int P = (int)QualifiersAllowed_e.OnePoint, V = (int)QualifiersAllowed_e.Variable;

			SetMessageInfo(0, "", DisplayTypeClass_e.Other, MergeClass_e.DoNotShow, 0);
			SetMessageInfo(MessagesToSendRequestType.ResetLink, "LINK Reset Link", DisplayTypeClass_e.DataLink, MergeClass_e.None, 0);
			SetMessageInfo(MessagesToSendRequestType.TestLinkStates, "LINK Test Link States", DisplayTypeClass_e.DataLink, MergeClass_e.None, 0);
			SetMessageInfo(MessagesToSendRequestType.RequestLinkStatus, "LINK Request Link Status", DisplayTypeClass_e.DataLink, MergeClass_e.None, 0);
			SetMessageInfo(MessagesToSendRequestType.Class1230, "READ Class 1 2 3 0", DisplayTypeClass_e.Class, MergeClass_e.Read, A);
			SetMessageInfo(MessagesToSendRequestType.Class123, "READ Class 1 2 3", DisplayTypeClass_e.Class, MergeClass_e.Read, A | C);
			SetMessageInfo(MessagesToSendRequestType.Class0, "READ Class 0", DisplayTypeClass_e.Class, MergeClass_e.Read, A);
			SetMessageInfo(MessagesToSendRequestType.Class1, "READ Class 1", DisplayTypeClass_e.Class, MergeClass_e.Read, A | C);
			SetMessageInfo(MessagesToSendRequestType.Class2, "READ Class 2", DisplayTypeClass_e.Class, MergeClass_e.Read, A | C);
			SetMessageInfo(MessagesToSendRequestType.Class3, "READ Class 3", DisplayTypeClass_e.Class, MergeClass_e.Read, A | C);
			SetMessageInfo(MessagesToSendRequestType.ReadAnalogs, "READ Analog Inputs", DisplayTypeClass_e.Read, MergeClass_e.Read, A | SS | C | P);
			SetMessageInfo(MessagesToSendRequestType.ReadBinary, "READ Binary Inputs", DisplayTypeClass_e.Read, MergeClass_e.Read, A | SS | C | P);
			SetMessageInfo(MessagesToSendRequestType.ReadDoubleBinary, "READ Double Bit Inputs", DisplayTypeClass_e.Read, MergeClass_e.Read, A | SS | C | P);
			SetMessageInfo(MessagesToSendRequestType.ReadCounter, "READ Counters", DisplayTypeClass_e.Read, MergeClass_e.Read, A | SS | C | P);
			SetMessageInfo(MessagesToSendRequestType.ReadFrozenCounter, "READ Frozen Counters", DisplayTypeClass_e.Read, MergeClass_e.Read, A | SS | C | P);
			SetMessageInfo(MessagesToSendRequestType.ReadBinaryOutputStatus, "READ Binary Output Status", DisplayTypeClass_e.Read, MergeClass_e.Read, A | SS | C | P);
			SetMessageInfo(MessagesToSendRequestType.ReadAnalogOutputStatus, "READ Analog Output Status", DisplayTypeClass_e.Read, MergeClass_e.Read, A | SS | C | P);
			SetMessageInfo(MessagesToSendRequestType.ReadAnalogEvents, "READ Analog Events", DisplayTypeClass_e.Read, MergeClass_e.Read, A | C);
			SetMessageInfo(MessagesToSendRequestType.ReadBinaryEvents, "READ Binary Events", DisplayTypeClass_e.Read, MergeClass_e.Read, A | C);
			SetMessageInfo(MessagesToSendRequestType.ReadDoubleBinaryEvents, "READ Double Bit Events", DisplayTypeClass_e.Read, MergeClass_e.Read, A | C);
			SetMessageInfo(MessagesToSendRequestType.ReadCounterEvents, "READ Counter Events", DisplayTypeClass_e.Read, MergeClass_e.Read, A | C);
			SetMessageInfo(MessagesToSendRequestType.ReadFrozenCounterEvents, "READ Frozen Counter Events", DisplayTypeClass_e.Read, MergeClass_e.Read, A | C);
			SetMessageInfo(MessagesToSendRequestType.ReadAnalogDeadbands, "READ Analog Deadbands", DisplayTypeClass_e.Read, MergeClass_e.Read, A | SS | P);
			SetMessageInfo(MessagesToSendRequestType.ReadAllDeviceAttributes, "READ All Device Attributes", DisplayTypeClass_e.Read, MergeClass_e.Read, A);
			SetMessageInfo(MessagesToSendRequestType.ReadOctetString, "READ Octet Strings", DisplayTypeClass_e.Read, MergeClass_e.Read, A | SS);
			SetMessageInfo(MessagesToSendRequestType.WriteAnalogDeadbands, "WRITE Analog Deadband Values", DisplayTypeClass_e.Other, MergeClass_e.None, SS);
			SetMessageInfo(MessagesToSendRequestType.Freeze, "FREEZE Counters Now", DisplayTypeClass_e.Freeze, MergeClass_e.None, A | SS);
			SetMessageInfo(MessagesToSendRequestType.FreezeAndClear, "FREEZE Counters and Clear", DisplayTypeClass_e.Freeze, MergeClass_e.None, A | SS);
			SetMessageInfo(MessagesToSendRequestType.FreezeAtExactTime, "FREEZE Counters at Time", DisplayTypeClass_e.Freeze, MergeClass_e.None, A);
			SetMessageInfo(MessagesToSendRequestType.BroadcastFreeze, "FREEZE Broadcast Counters", DisplayTypeClass_e.Freeze, MergeClass_e.None, A);
			SetMessageInfo(MessagesToSendRequestType.BroadcastFreezeAndClear, "FREEZE Broadcast Counters and Clear", DisplayTypeClass_e.Freeze, MergeClass_e.None, A);
			SetMessageInfo(MessagesToSendRequestType.BroadcastFreezeAtExactTime, "FREEZE Broadcast Counters at Time", DisplayTypeClass_e.Freeze, MergeClass_e.None, A);
			SetMessageInfo(MessagesToSendRequestType.SerialTimeSync, "TIME Serial Sync", DisplayTypeClass_e.Time, MergeClass_e.None, 0);
			SetMessageInfo(MessagesToSendRequestType.LANTimeSync, "TIME LAN Sync", DisplayTypeClass_e.Time, MergeClass_e.None, 0);
			SetMessageInfo(MessagesToSendRequestType.BinarySBO, "CONTROL Binary SBO", DisplayTypeClass_e.Control, MergeClass_e.SBO, P);
			SetMessageInfo(MessagesToSendRequestType.BinaryDirect, "CONTROL Binary Direct Operate", DisplayTypeClass_e.Control, MergeClass_e.Direct, P);
			SetMessageInfo(MessagesToSendRequestType.BinaryDirectNoAck, "CONTROL Binary Direct Operate No Ack", DisplayTypeClass_e.Control, MergeClass_e.DirectNoack, P);
			SetMessageInfo(MessagesToSendRequestType.BinarySelect, "CONTROL Binary Select", DisplayTypeClass_e.Control, MergeClass_e.SelectOnly, P);
			SetMessageInfo(MessagesToSendRequestType.BinaryOperate, "CONTROL Binary Operate", DisplayTypeClass_e.Control, MergeClass_e.OperateOnly, P);
			SetMessageInfo(MessagesToSendRequestType.AnalogSBO, "CONTROL Analog SBO", DisplayTypeClass_e.Control, MergeClass_e.SBO, P);
			SetMessageInfo(MessagesToSendRequestType.AnalogDirect, "CONTROL Analog Direct Operate", DisplayTypeClass_e.Control, MergeClass_e.Direct, P);
			SetMessageInfo(MessagesToSendRequestType.AnalogDirectNoAck, "CONTROL Analog Direct Operate No Ack", DisplayTypeClass_e.Control, MergeClass_e.DirectNoack, P);
			SetMessageInfo(MessagesToSendRequestType.AnalogSelect, "CONTROL Analog Select", DisplayTypeClass_e.Control, MergeClass_e.SelectOnly, P);
			SetMessageInfo(MessagesToSendRequestType.AnalogOperate, "CONTROL Analog Operate", DisplayTypeClass_e.Control, MergeClass_e.OperateOnly, P);
			SetMessageInfo(MessagesToSendRequestType.EnableUnsolicited, "UNSOLICITED Enable", DisplayTypeClass_e.Other, MergeClass_e.None, 0);
			SetMessageInfo(MessagesToSendRequestType.DisableUnsolicited, "UNSOLICITED Disable", DisplayTypeClass_e.Other, MergeClass_e.None, 0);
			SetMessageInfo(MessagesToSendRequestType.ClearIIN, "WRITE Clear Restart IIN", DisplayTypeClass_e.Other, MergeClass_e.None, 0);
			SetMessageInfo(MessagesToSendRequestType.ReadFile, "FILE Read", DisplayTypeClass_e.File, MergeClass_e.None, V);
			SetMessageInfo(MessagesToSendRequestType.WriteFile, "FILE Write", DisplayTypeClass_e.File, MergeClass_e.None, V);
			SetMessageInfo(MessagesToSendRequestType.AppendFile, "FILE Append", DisplayTypeClass_e.File, MergeClass_e.None, V);
			SetMessageInfo(MessagesToSendRequestType.DeleteFile, "FILE Delete", DisplayTypeClass_e.File, MergeClass_e.None, V);
			SetMessageInfo(MessagesToSendRequestType.ReadDirectory, "FILE Read Directory", DisplayTypeClass_e.File, MergeClass_e.None, V);
			SetMessageInfo(MessagesToSendRequestType.GetFileInformation, "FILE Get Information", DisplayTypeClass_e.File, MergeClass_e.None, V);
			SetMessageInfo(MessagesToSendRequestType.ColdRestart, "RESTART Cold", DisplayTypeClass_e.Other, MergeClass_e.None, 0);
			SetMessageInfo(MessagesToSendRequestType.ColdRestartBroadcast, "RESTART Cold Broadcast", DisplayTypeClass_e.Other, MergeClass_e.None, 0);
			SetMessageInfo(MessagesToSendRequestType.AssignClass, "ASSIGN Class", DisplayTypeClass_e.Other, MergeClass_e.None, A | SS);
			SetMessageInfo(MessagesToSendRequestType.Script, "SCRIPT Run Script", DisplayTypeClass_e.Script, MergeClass_e.None, 0);

			insertMessageAboveToolStripMenuItem.Click += new EventHandler(insertMessageAboveToolStripMenuItem_Click);
			insertMessageBelowToolStripMenuItem.Click += new EventHandler(insertMessageBelowToolStripMenuItem_Click);
			copyMessageToolStripMenuItem.Click += new EventHandler(copyMessageToolStripMenuItem_Click);
			pasteMessageToolStripMenuItem.Click += new EventHandler(pasteMessageToolStripMenuItem_Click);
			deleteMessageToolStripMenuItem.Click += new EventHandler(deleteMessageToolStripMenuItem_Click);
			newRequestTypeToolStripMenuItem.Click += new EventHandler(newRequestTypeToolStripMenuItem_Click);
			ChangeVariationToolStripMenuItem.Click += new EventHandler(ChangeVariationToolStripMenuItem_Click);
			ChangeQualifierToolStripMenuItem.Click += new EventHandler(ChangeQualifierToolStripMenuItem_Click);
			linkMessageToolStripMenuItem.Click += new EventHandler(linkMessageToolStripMenuItem_Click);
			unlinkMessageToolStripMenuItem.Click += new EventHandler(unlinkMessageToolStripMenuItem_Click);
			MessagesToSend.CellMouseUp += MessagesToSendMouseUp;
			MessagesToSend.CellContentClick += MessagesToSendAgainClick;
			// a changed request list, or a new start as master, makes the next second rebuild TransmitInfo
			MessagesToSend.CellValueChanged += MessagesToSendChanged;
			MessagesToSend.RowsAdded += MessagesToSendChanged;
			MessagesToSend.RowsRemoved += MessagesToSendChanged;
			masterToolStripMenuItem.Click += MessagesToSendChanged;
			connectToolStripMenuItem.Click += MessagesToSendChanged;
		}

		private void SetMessageInfo(MessagesToSendRequestType Type, string Name, DisplayTypeClass_e DisplayTypeClass, MergeClass_e MergeClass, int PermissibleQualifierCodes)
		{
			MessagesToSendInfo[(int)Type].Name = Name;
			MessagesToSendInfo[(int)Type].DisplayTypeClass = DisplayTypeClass;
			MessagesToSendInfo[(int)Type].MergeClass = MergeClass;
			MessagesToSendInfo[(int)Type].PermissibleQualifierCodes = PermissibleQualifierCodes;
			OldMessagesToSendRequestName[(int)Type] = Name.Substring(Name.IndexOf(' ') + 1);	// older settings files kept the request without its type
		}

		private string MessageCell(int Row, int Column)
		{
			return (MessagesToSend[Column, Row].Value == null) ? "" : MessagesToSend[Column, Row].Value.ToString();
		}

		private int CurrentMessageRow()
		{
			return (MessagesToSend.CurrentCell == null) ? 0 : MessagesToSend.CurrentCell.RowIndex;
		}

		private void BreakApartRequest(string RequestName, int Row)
		{
			int space = RequestName.IndexOf(' ');

			if (MessageCell(Row, ContinuationColumnIndex) != "1")
				MessagesToSend[RequestTypeColumnIndex, Row].Value = (space < 0) ? RequestName : RequestName.Substring(0, space);
			MessagesToSend[RequestDetailColumnIndex, Row].Value = (space < 0) ? "" : RequestName.Substring(space + 1);
		}

		private string RebuildRequestName(int Row)
		{
			if (MessageCell(Row, RequestTypeColumnIndex) == LinkedText)
				return ConvertOldStringNames(MessageCell(Row, RequestDetailColumnIndex));
			return (MessageCell(Row, RequestTypeColumnIndex) + " " + MessageCell(Row, RequestDetailColumnIndex)).Trim();
		}

		private int MessagesToSendRequestIndex(string RequestName)
		{
			for (int i = 0; i < (int)MessagesToSendRequestType.DisplaySize; i++)
			{
				if (MessagesToSendInfo[i].Name == RequestName)
					return i;
			}
			return -1;
		}

		private int FindQualifierIndexByName(string Name)
		{
			return Array.IndexOf(QualifierSelections, Name);
		}

		private int FirstPermittedQualifier(int codes)
		{
			int val = 0;

			while ((codes != 0) && ((codes & (1 << val)) == 0))
				val++;
			return (codes == 0) ? 0 : val + 1;
		}

		private void SetRangeCell(int Row, int Column, bool Used, string Default)
		{
			if (!Used)
				MessagesToSend[Column, Row].Value = "";
			else if (MessageCell(Row, Column) == "")
				MessagesToSend[Column, Row].Value = Default;
		}

		private void FixRangeFields(int Row, int QualifierIndex, int MsgIndex)
		{
			QualifierStructures_e q = (QualifierStructures_e)QualifierIndex;

			SetRangeCell(Row, Range1ColumnIndex, (q == QualifierStructures_e.StartStop) || (q == QualifierStructures_e.Count), (q == QualifierStructures_e.Count) ? "1" : "0");
			SetRangeCell(Row, Range2ColumnIndex, q == QualifierStructures_e.StartStop, "0");
			SetRangeCell(Row, IndexColumnIndex, q == QualifierStructures_e.PointIndex, "0");
			if ((MsgIndex >= (int)MessagesToSendRequestType.BinarySBO) && (MsgIndex <= (int)MessagesToSendRequestType.BinaryOperate) && (MessageCell(Row, CROBColumnIndex) == ""))
				MessagesToSend[CROBColumnIndex, Row].Value = CROBIndex_e.Close.ToString();
		}

		private void InitBottomRow(int Row)
		{
			MessagesToSend[VarColumnIndex, Row].Value = "";
			MessagesToSend[DestColumnIndex, Row].Value = OutstationDNPAdrs.Text;
			MessagesToSend[RequestDetailColumnIndex, Row].Value = "";
			MessagesToSend[RequestTypeColumnIndex, Row].Value = "";
			MessagesToSend[PeriodColumnIndex, Row].Value = "2";
			MessagesToSend[SendColumnIndex, Row].Value = "Disabled";
			MessagesToSend[QualifierColumnIndex, Row].Value = QualifierSelections[0];
			MessagesToSend[Range1ColumnIndex, Row].Value = "";
			MessagesToSend[Range2ColumnIndex, Row].Value = "";
			MessagesToSend[ValColumnIndex, Row].Value = "";
			MessagesToSend[IndexColumnIndex, Row].Value = "";
			MessagesToSend[ContinuationColumnIndex, Row].Value = "0";
		}

		private void CreateNewMessage(MessagesToSendRequestType RequestType, int Period, string SendText, QualifierStructures_e Qualifier, int Value)
		{
			int row = MessagesToSend.Rows.Add();

			InitBottomRow(row);
			BreakApartRequest(MessagesToSendInfo[(int)RequestType].Name, row);
			MessagesToSend[PeriodColumnIndex, row].Value = Period.ToString();
			MessagesToSend[SendColumnIndex, row].Value = SendText;
			MessagesToSend[QualifierColumnIndex, row].Value = QualifierSelections[(int)Qualifier];
			MessagesToSend[(Qualifier == QualifierStructures_e.PointIndex) ? IndexColumnIndex : ValColumnIndex, row].Value = Value.ToString();
			FixRangeFields(row, (int)Qualifier, (int)RequestType);
		}

		private int SizedVariation(int v32, int v16, int vFloat)
		{
			return UseAny.Checked ? 0 : (Use16Bit.Checked ? v16 : (UseFloat.Checked ? vFloat : v32));
		}

		// the variation a request asks for, from the Request Variation and analog size choices; -1 where the request has none to choose
		private int RequestVariation(MessagesToSendRequestType Type)
		{
			bool time = VWithTime.Checked || VWithRelativeTime.Checked;

			if (VAny.Checked && (MessagesToSendInfo[(int)Type].DisplayTypeClass == DisplayTypeClass_e.Read) && (Type != MessagesToSendRequestType.ReadAllDeviceAttributes))
				return 0;
			switch (Type)
			{
				case MessagesToSendRequestType.ReadAnalogs:
					return VNoFlags.Checked ? SizedVariation(3, 4, 5) : SizedVariation(1, 2, 5);
				case MessagesToSendRequestType.ReadAnalogEvents:
					return time ? SizedVariation(3, 4, 7) : SizedVariation(1, 2, 5);
				case MessagesToSendRequestType.ReadAnalogOutputStatus:
					return SizedVariation(1, 2, 3);
				case MessagesToSendRequestType.ReadAnalogDeadbands:
					return SizedVariation(2, 1, 3);
				case MessagesToSendRequestType.ReadCounter:
					return VNoFlags.Checked ? SizedVariation(5, 6, 5) : SizedVariation(1, 2, 1);
				case MessagesToSendRequestType.ReadFrozenCounter:
					return VNoFlags.Checked ? SizedVariation(9, 10, 9) : (time ? SizedVariation(5, 6, 5) : SizedVariation(1, 2, 1));
				case MessagesToSendRequestType.ReadCounterEvents:
				case MessagesToSendRequestType.ReadFrozenCounterEvents:
					return time ? SizedVariation(5, 6, 5) : SizedVariation(1, 2, 1);
				case MessagesToSendRequestType.ReadBinary:
				case MessagesToSendRequestType.ReadDoubleBinary:
				case MessagesToSendRequestType.ReadBinaryOutputStatus:
					return VWithFlags.Checked ? 2 : 1;
				case MessagesToSendRequestType.ReadBinaryEvents:
				case MessagesToSendRequestType.ReadDoubleBinaryEvents:
					return VWithTime.Checked ? 2 : (VWithRelativeTime.Checked ? 3 : 1);
				case MessagesToSendRequestType.ReadAllDeviceAttributes:
					return (int)Device_Attribute_Variations.All_Attributes;
				case MessagesToSendRequestType.ReadOctetString:
					return 0;
				case MessagesToSendRequestType.WriteAnalogDeadbands:
					return UseFloat.Checked ? 3 : (Use16Bit.Checked ? 1 : 2);
			}
			if ((Type >= MessagesToSendRequestType.BinarySBO) && (Type <= MessagesToSendRequestType.BinaryOperate))
				return 1;
			if ((Type >= MessagesToSendRequestType.AnalogSBO) && (Type <= MessagesToSendRequestType.AnalogOperate))
				return UseFloat.Checked ? 3 : (Use16Bit.Checked ? 2 : 1);
			return -1;
		}

		private void setVariation(bool Recalculate = false)
		{
			int v;

			for (int row = 0; row < MessagesToSend.Rows.Count; row++)
			{
				if (Recalculate || (MessageCell(row, VarColumnIndex) == ""))
				{
					v = RequestVariation((MessagesToSendRequestType)Math.Max(0, MessagesToSendRequestIndex(RebuildRequestName(row))));
					MessagesToSend[VarColumnIndex, row].Value = (v < 0) ? "" : v.ToString();
				}
			}
		}

		private int OutstationIndexForAddress(short Address)
		{
			for (int i = 0; i < OutstationsInUse; i++)
			{
				if (OutstationsForMaster[i].Address == Address)
					return i;
			}
			return -1;
		}

		private void GotSomeOutstationMessage(short Source)
		{
			int outStation = OutstationIndexForAddress(Source);

			if (outStation >= 0)
				OutstationsForMaster[outStation].KeepAliveTimer = ConvertTextToInt32(KeepAliveTimer.Text);
		}

		// a forced error of the DNP3 Parameters window: always, once (then never again), or once in a while
		private bool ForcedError(RadioButton Always, RadioButton Once, RadioButton Occasionally, RadioButton Never)
		{
			if (Always.Checked)
				return true;
			if (Once.Checked)
			{
				Never.Checked = true;
				Once.Checked = false;
				return true;
			}
			if (Occasionally.Checked && (--EverySoOften <= 0))
			{
				EverySoOften = (int)misc_parameters.OccasionalErrorFrequency;
				return true;
			}
			return false;
		}

		// confirmed user data carries FCV and the FCB that alternates for each outstation
		private byte MasterDataLinkFunction(int outStation, int Function)
		{
			byte dl;

			if ((outStation < 0) || ((Function == (int)DataLinkFunctionCodes.PRM1_Confirmed_User_Data) && !ConfirmedUserData.Checked))
				return (byte)((int)DataLinkControls.DIR | (int)DataLinkFunctionCodes.PRM1_Unconfirmed_User_Data);
			dl = (byte)((int)DataLinkControls.DIR | (int)DataLinkControls.FCV | Function | OutstationsForMaster[outStation].FCBState);
			OutstationsForMaster[outStation].FCBState ^= (int)DataLinkControls.FCB;
			return dl;
		}

		private void SendApplicationConfirm(ref MsgReturn_t mr)
		{
			byte[] confirm = new byte[2];

			if (ForcedError(NoApplConfirmErrorAlways, NoApplConfirmErrorOnce, NoApplConfirmErrorOccasionally, NoApplConfirmErrorNever))
				return;
			confirm[0] = (byte)(0xC0 | (mr.ApplicationHeader & 0x1F));	// the response's sequence, and UNS for an unsolicited response
			confirm[1] = (byte)ApplicationFunction.Confirm;
			dnp.CreateDNPHeader(TransmitMessageIndex.User, MasterDataLinkFunction(OutstationIndexForAddress(mr.Source), (int)DataLinkFunctionCodes.PRM1_Confirmed_User_Data), mr.Destination, mr.Source);
			dnp.AddApplicationData(TransmitMessageIndex.User, ref confirm, 2);
			dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
		}

		private void DataLinkOnlyResponse(int DLFunction, short Source)
		{
			int outStation = OutstationIndexForAddress(Source);

			if (outStation < 0)
				return;
			switch (DLFunction)
			{
				case (int)DataLinkFunctionCodes.PRM0_Nack:	// the outstation wants the link reset before more confirmed user data
					TransmitInfo[OutstationsForMaster[outStation].IndexForResetLink].pending = true;
					break;
				case (int)DataLinkFunctionCodes.PRM1_Request_Link_Status:
					dnp.CreateDNPHeader(TransmitMessageIndex.User, (byte)((int)DataLinkControls.DIR | (int)DataLinkFunctionCodes.PRM0_link_status), (short)ConvertTextToInt32(MasterDNPAdrs.Text), Source);
					dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), MessageOrigination_e.Unknown);
					break;
			}
		}

		private ApplicationQualifierCodes QualifierCode(QualifierStructures_e Qualifier, int Range1, int Range2)
		{
			switch (Qualifier)
			{
				case QualifierStructures_e.StartStop:
					return (Range2 > 255) ? ApplicationQualifierCodes.StartStop2Octets : ApplicationQualifierCodes.StartStop1Octet;
				case QualifierStructures_e.Count:
					return (Range1 > 255) ? ApplicationQualifierCodes.Count2Octets : ApplicationQualifierCodes.Count1Octet;
				case QualifierStructures_e.PointIndex:
					return (Range1 > 255) ? ApplicationQualifierCodes.List2Octets : ApplicationQualifierCodes.List1Octet;
				case QualifierStructures_e.Variable:
					return ApplicationQualifierCodes.CountOfObjects;
			}
			return ApplicationQualifierCodes.All;
		}

		// object header: group, variation, qualifier and its range (a point index is one object of a list, Range1 is the size of a 0x5B object)
		private void AddObjectHeader(ref byte[] Data, ref int Length, ObjectTypes Obj, int Variation, ApplicationQualifierCodes Qualifier, int Range1, int Range2)
		{
			Data[Length++] = (byte)Obj;
			Data[Length++] = (byte)Variation;
			Data[Length++] = (byte)Qualifier;
			switch (Qualifier)
			{
				case ApplicationQualifierCodes.StartStop1Octet:
				case ApplicationQualifierCodes.StartStop2Octets:
					AddIntToAppMessage(Range1, (int)Qualifier + 1, ref Data, ref Length);
					AddIntToAppMessage(Range2, (int)Qualifier + 1, ref Data, ref Length);
					break;
				case ApplicationQualifierCodes.Count1Octet:
				case ApplicationQualifierCodes.Count2Octets:
					AddIntToAppMessage(Range1, (int)Qualifier - 6, ref Data, ref Length);
					break;
				case ApplicationQualifierCodes.List1Octet:
					AddIntToAppMessage(1, 1, ref Data, ref Length);
					AddIntToAppMessage(Range1, 1, ref Data, ref Length);
					break;
				case ApplicationQualifierCodes.List2Octets:
					AddIntToAppMessage(1, 2, ref Data, ref Length);
					AddIntToAppMessage(Range1, 2, ref Data, ref Length);
					break;
				case ApplicationQualifierCodes.CountOfObjects:
					AddIntToAppMessage(1, 1, ref Data, ref Length);
					AddIntToAppMessage(Range1, 2, ref Data, ref Length);
					break;
			}
		}

		private void AddTime(ref byte[] Data, ref int Length, DateTime Time)
		{
			AddBytesToAppMessage(dnp.TimeToDNPTIme(ref Time), 6, ref Data, ref Length);
		}

		// file command (g70v3: open or delete) or file information (g70v7) naming a file of the outstation's read/write folder
		private void AddFileCommand(ref byte[] Data, ref int Length, string Name, int Variation, int Mode, int Size)
		{
			int header = (Variation == (int)File_Variations.Descriptor) ? (int)File_Variations.SizeOfVariation7WithoutFileName : (int)File_Variations.SizeOfVariation3WithoutFileName;

			AddObjectHeader(ref Data, ref Length, ObjectTypes.File_control, Variation, ApplicationQualifierCodes.CountOfObjects, header + Name.Length, 0);
			AddIntToAppMessage(header, 2, ref Data, ref Length);
			AddIntToAppMessage(Name.Length, 2, ref Data, ref Length);
			if (Variation == (int)File_Variations.Descriptor)
			{
				AddIntToAppMessage((int)File_Type.Simple, 16, ref Data, ref Length);
			}
			else
			{
				AddIntToAppMessage(0, 12, ref Data, ref Length);	// time of creation, permissions, authentication key
				AddIntToAppMessage(Size, 4, ref Data, ref Length);
				AddIntToAppMessage(Mode, 2, ref Data, ref Length);
				AddIntToAppMessage(FileBlockSize, 2, ref Data, ref Length);
				AddIntToAppMessage(1, 2, ref Data, ref Length);
			}
			foreach (char c in Name)
				Data[Length++] = (byte)c;
		}

		private void CloseMasterFile(int outStation)
		{
			if ((outStation >= 0) && (OutstationsForMaster[outStation].fs != null))
			{
				OutstationsForMaster[outStation].fs.Close();
				OutstationsForMaster[outStation].fs = null;
			}
		}

		// rebuilds the requests from the Master window: per outstation the requests the program makes itself, then one per row
		private void InitTransmitInfo()
		{
			int row, i, o, q, rows = MessagesToSend.Rows.Count;
			short adrs;
			string send;
			MessagesToSendRequestType[] own = { MessagesToSendRequestType.ResetLink, MessagesToSendRequestType.ClearIIN, MessagesToSendRequestType.SerialTimeSync,
				MessagesToSendRequestType.LANTimeSync, MessagesToSendRequestType.DisableUnsolicited, MessagesToSendRequestType.EnableUnsolicited, MessagesToSendRequestType.StatusOfLink };

			OutstationsInUse = 0;
			for (row = -1; row < rows; row++)
			{
				adrs = (short)ConvertTextToInt32((row < 0) ? OutstationDNPAdrs.Text : MessageCell(row, DestColumnIndex));
				if ((OutstationIndexForAddress(adrs) < 0) && (OutstationsInUse < (int)Outstation_e.max))
				{
					OutstationsForMaster[OutstationsInUse] = new OutstationsForMaster_t();
					OutstationsForMaster[OutstationsInUse].KeepAliveTimer = ConvertTextToInt32(KeepAliveTimer.Text);
					OutstationsForMaster[OutstationsInUse++].Address = adrs;
				}
			}
			TransmitStructureActiveSize = OutstationsInUse * own.Length + rows;
			TransmitInfo = new TransmitStructure_s[TransmitStructureActiveSize];
			for (i = 0; i < OutstationsInUse * own.Length; i++)
			{
				TransmitInfo[i].RealType = TransmitInfo[i].TransmitType = own[i % own.Length];
				TransmitInfo[i].OutstationAddress = OutstationsForMaster[i / own.Length].Address;
				TransmitInfo[i].MessagesToSendRow = -1;
			}
			for (o = 0; o < OutstationsInUse; o++)
			{
				i = o * own.Length;
				OutstationsForMaster[o].IndexForResetLink = i;
				OutstationsForMaster[o].IndexForClearRestart = i + 1;
				OutstationsForMaster[o].IndexForSerialTimeSync = i + 2;
				OutstationsForMaster[o].IndexForLANTimeSync = i + 3;
				OutstationsForMaster[o].IndexForDisableUnsolicited = i + 4;
				OutstationsForMaster[o].IndexForEnableUnsolicited = i + 5;
				OutstationsForMaster[o].IndexForStatusOfLink = i + 6;
				TransmitInfo[i].pending = ConfirmedUserData.Checked;
				TransmitInfo[i + 4].pending = Unsolicited.Checked;
			}
			NumberOfStartupMessages = 0;
			for (row = 0; row < rows; row++)
			{
				i = OutstationsInUse * own.Length + row;
				send = MessageCell(row, SendColumnIndex);
				TransmitInfo[i].RealType = TransmitInfo[i].TransmitType = (MessagesToSendRequestType)Math.Max(0, MessagesToSendRequestIndex(RebuildRequestName(row)));
				TransmitInfo[i].MessagesToSendRow = row;
				TransmitInfo[i].OutstationAddress = (short)ConvertTextToInt32(MessageCell(row, DestColumnIndex));
				TransmitInfo[i].period = ConvertTextToInt32(MessageCell(row, PeriodColumnIndex));
				TransmitInfo[i].enabled = (send != "Disabled") && (TransmitInfo[i].RealType != 0);
				TransmitInfo[i].once = (send == "Once");
				TransmitInfo[i].OnDemand = (send == "On Demand");
				TransmitInfo[i].pending = TransmitInfo[i].enabled && TransmitInfo[i].once;
				TransmitInfo[i].countdown = (TransmitInfo[i].once) ? 0 : Math.Max(TransmitInfo[i].period, 1);
				TransmitInfo[i].Continuation = (MessageCell(row, ContinuationColumnIndex) == "1");
				TransmitInfo[i].OKToReinit = TransmitInfo[i].pending && (MessagesToSendInfo[(int)TransmitInfo[i].RealType].MergeClass == MergeClass_e.Read);
				TransmitInfo[i].broadcast = MessagesToSendInfo[(int)TransmitInfo[i].RealType].Name.Contains("Broadcast");
				TransmitInfo[i].responseExpected = !TransmitInfo[i].broadcast && (MessagesToSendInfo[(int)TransmitInfo[i].RealType].MergeClass != MergeClass_e.DirectNoack);
				TransmitInfo[i].index = ConvertTextToInt32(MessageCell(row, IndexColumnIndex));
				q = Math.Max(0, FindQualifierIndexByName(MessageCell(row, QualifierColumnIndex)));
				TransmitInfo[i].range1 = (q == (int)QualifierStructures_e.PointIndex) ? TransmitInfo[i].index : ConvertTextToInt32(MessageCell(row, Range1ColumnIndex));
				TransmitInfo[i].range2 = ConvertTextToInt32(MessageCell(row, Range2ColumnIndex));
				TransmitInfo[i].qualifier = QualifierCode((QualifierStructures_e)q, TransmitInfo[i].range1, TransmitInfo[i].range2);
				TransmitInfo[i].value = ConvertTextToInt32(MessageCell(row, ValColumnIndex));
				float.TryParse(MessageCell(row, ValColumnIndex), out TransmitInfo[i].FloatValue);
				foreach (CROBIndex_e c in Enum.GetValues(typeof(CROBIndex_e)))
				{
					if (RemoveBlanksAndConvertToLower(c.ToString()) == RemoveBlanksAndConvertToLower(MessageCell(row, CROBColumnIndex)))
						TransmitInfo[i].CROB = (int)c;
				}
				if (TransmitInfo[i].OKToReinit)
					NumberOfStartupMessages++;
			}
			initialNumberOfStartupMessages = NumberOfStartupMessages;
			ActiveMessageIndex = -1;
			MessageActive = false;
			RequestResponseTimer = 0;
		}

		// builds and queues the frame of a request, or of the next step of a request made of several
		private void SendMasterRequest(int Index)
		{
			byte[] ad = new byte[(int)ApplicationFragments_enum.MaxApplFragmentSize];
			int n = 2, i, v = 0, step = TransmitInfo[Index].step;
			short master = (short)ConvertTextToInt32(MasterDNPAdrs.Text), dest = (short)TransmitInfo[Index].OutstationAddress;
			int o = OutstationIndexForAddress(dest);
			string name = "";
			ApplicationFunction func = ApplicationFunction.Read;
			MessagesToSendRequestType rt = TransmitInfo[Index].RealType;

			ActiveMessageIndex = Index;
			TransmitInfo[Index].pending = false;
			TransmitInfo[Index].active = MessageActive = true;
			RequestIsOnlyDataLink = false;
			RequestResponseTimer = TimeoutPeriod;
			if (step == 0)
				RequestSentTime = CurrentTime();
			if (TransmitInfo[Index].MessagesToSendRow >= 0)
			{
				v = ConvertTextToInt32(MessageCell(TransmitInfo[Index].MessagesToSendRow, VarColumnIndex));
				name = MessageCell(TransmitInfo[Index].MessagesToSendRow, ValColumnIndex);
			}
			if (TransmitInfo[Index].broadcast)
				dest = (short)(BFFFD.Checked ? 0xFFFD : (BFFFE.Checked ? 0xFFFE : 0xFFFF));

			switch (rt)
			{
				case MessagesToSendRequestType.ResetLink:
				case MessagesToSendRequestType.TestLinkStates:
				case MessagesToSendRequestType.RequestLinkStatus:
				case MessagesToSendRequestType.StatusOfLink:
					RequestIsOnlyDataLink = true;
					i = (int)DataLinkControls.DIR | (int)DataLinkFunctionCodes.PRM1_Request_Link_Status;
					if (rt == MessagesToSendRequestType.ResetLink)
					{
						i = (int)DataLinkControls.DIR | (int)DataLinkFunctionCodes.PRM1_ResetLink;
						if (o >= 0)
							OutstationsForMaster[o].FCBState = (int)DataLinkControls.FCB;
					}
					if (rt == MessagesToSendRequestType.TestLinkStates)
						i = MasterDataLinkFunction(o, (int)DataLinkFunctionCodes.PRM1_TestLink);
					dnp.CreateDNPHeader(TransmitMessageIndex.User, (byte)i, master, dest);
					dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), MessageOrigination_e.Unknown);
					return;
				case MessagesToSendRequestType.Script:
					if (((step > 0) || LoadScript(Index, name)) && RunScript(Index))
						return;
					MasterRequestDone(Index);
					return;
			}

			switch (MessagesToSendInfo[(int)rt].DisplayTypeClass)
			{
				case DisplayTypeClass_e.Class:
					name = (rt == MessagesToSendRequestType.Class1230) ? "2341" : ((rt == MessagesToSendRequestType.Class123) ? "234" : (rt - MessagesToSendRequestType.Class0 + 1).ToString());
					foreach (char c in name)
						AddObjectHeader(ref ad, ref n, ObjectTypes.Class_data, c - '0', TransmitInfo[Index].qualifier, TransmitInfo[Index].range1, TransmitInfo[Index].range2);
					break;

				case DisplayTypeClass_e.Read:
					ObjectTypes[] readObjects = { ObjectTypes.Analog_input, ObjectTypes.Binary_input, ObjectTypes.Double_input, ObjectTypes.Running_counter, ObjectTypes.Frozen_counter,
						ObjectTypes.Binary_output_status, ObjectTypes.Analog_output_status, ObjectTypes.Analog_input_event, ObjectTypes.Binary_input_event, ObjectTypes.Double_input_event,
						ObjectTypes.Running_counter_event, ObjectTypes.Frozen_counter_event, ObjectTypes.Analog_deadband, ObjectTypes.Device_attribute, ObjectTypes.Octet_string };
					TransmitInfo[Index].obj = readObjects[rt - MessagesToSendRequestType.ReadAnalogs];
					AddObjectHeader(ref ad, ref n, TransmitInfo[Index].obj, v, TransmitInfo[Index].qualifier, TransmitInfo[Index].range1, TransmitInfo[Index].range2);
					break;

				case DisplayTypeClass_e.Control:
					switch (MessagesToSendInfo[(int)rt].MergeClass)
					{
						case MergeClass_e.SBO:
							func = (step == 0) ? ApplicationFunction.Select : ApplicationFunction.Operate;
							break;
						case MergeClass_e.Direct:
							func = ApplicationFunction.Direct_Operate;
							break;
						case MergeClass_e.DirectNoack:
							func = ApplicationFunction.Direct_Operate_NR;
							break;
						case MergeClass_e.SelectOnly:
							func = ApplicationFunction.Select;
							break;
						default:
							func = ApplicationFunction.Operate;
							break;
					}
					if (rt <= MessagesToSendRequestType.BinaryOperate)
					{	// CROB: control code, count, on time (the Value column, ms), off time, status
						AddObjectHeader(ref ad, ref n, ObjectTypes.Binary_output_command, (int)CROB_variations.Command, TransmitInfo[Index].qualifier, TransmitInfo[Index].index, 0);
						ad[n++] = CROBCodes[TransmitInfo[Index].CROB];
						ad[n++] = 1;
						AddIntToAppMessage(TransmitInfo[Index].value, 4, ref ad, ref n);
						AddIntToAppMessage(0, 5, ref ad, ref n);
					}
					else
					{
						AddObjectHeader(ref ad, ref n, ObjectTypes.Analog_output, v, TransmitInfo[Index].qualifier, TransmitInfo[Index].index, 0);
						AddIntToAppMessage((v == 3) ? RealFloatToInt(TransmitInfo[Index].FloatValue) : TransmitInfo[Index].value, (v == 2) ? 2 : 4, ref ad, ref n);
						ad[n++] = 0;
					}
					break;

				case DisplayTypeClass_e.Freeze:
					ApplicationFunction[] freezes = { ApplicationFunction.Freeze, ApplicationFunction.Freeze_Clear, ApplicationFunction.Freeze_At_Time,
						ApplicationFunction.Freeze_NR, ApplicationFunction.Freeze_Clear_NR, ApplicationFunction.Freeze_at_Time_NR };
					func = freezes[rt - MessagesToSendRequestType.Freeze];
					if ((func == ApplicationFunction.Freeze_At_Time) || (func == ApplicationFunction.Freeze_at_Time_NR))
					{	// freeze the Value column's seconds from now, once
						AddObjectHeader(ref ad, ref n, ObjectTypes.Time_and_date, (int)Time_and_date_variations.Absolute_time_and_interval, ApplicationQualifierCodes.Count1Octet, 1, 0);
						AddTime(ref ad, ref n, CurrentTime().AddSeconds(TransmitInfo[Index].value));
						AddIntToAppMessage(0, 4, ref ad, ref n);
					}
					AddObjectHeader(ref ad, ref n, ObjectTypes.Running_counter, 0, TransmitInfo[Index].qualifier, TransmitInfo[Index].range1, TransmitInfo[Index].range2);
					break;

				case DisplayTypeClass_e.Time:
					if (step == 0)
					{	// serial: measure the delay; LAN: have the outstation record the time this request leaves
						func = (rt == MessagesToSendRequestType.SerialTimeSync) ? ApplicationFunction.Delay_Measure : ApplicationFunction.Record_Current_Time;
					}
					else
					{
						func = ApplicationFunction.Write;
						AddObjectHeader(ref ad, ref n, ObjectTypes.Time_and_date, (rt == MessagesToSendRequestType.SerialTimeSync) ? (int)Time_and_date_variations.Absolute_time : (int)Time_and_date_variations.Absolute_time_at_last_recorded_time, ApplicationQualifierCodes.Count1Octet, 1, 0);
						AddTime(ref ad, ref n, (rt == MessagesToSendRequestType.SerialTimeSync) ? CurrentTime().AddMilliseconds(TransmitInfo[Index].value) : RequestSentTime);
					}
					break;

				case DisplayTypeClass_e.File:
					if ((rt == MessagesToSendRequestType.DeleteFile) || (rt == MessagesToSendRequestType.GetFileInformation))
					{
						func = (rt == MessagesToSendRequestType.DeleteFile) ? ApplicationFunction.Delete_file : ApplicationFunction.Get_File_Info;
						AddFileCommand(ref ad, ref n, name, (rt == MessagesToSendRequestType.DeleteFile) ? (int)File_Variations.Command : (int)File_Variations.Descriptor, 0, 0);
					}
					else if (step == 0)
					{	// open the outstation's file, and the local one in the read/write folder
						OutstationsForMaster[o].ReadingDirectory = (rt == MessagesToSendRequestType.ReadDirectory);
						OutstationsForMaster[o].fm = (rt == MessagesToSendRequestType.WriteFile) ? File_Operational_Mode.Write :
							((rt == MessagesToSendRequestType.AppendFile) ? File_Operational_Mode.Append : File_Operational_Mode.Read);
						CloseMasterFile(o);
						try
						{
							if (!OutstationsForMaster[o].ReadingDirectory)
								OutstationsForMaster[o].fs = (OutstationsForMaster[o].fm == File_Operational_Mode.Read) ?
									File.Create(Path.Combine(FileReadWriteLocationtextBox.Text, name)) : File.OpenRead(Path.Combine(FileReadWriteLocationtextBox.Text, name));
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message);
							MasterRequestDone(Index);
							return;
						}
						func = ApplicationFunction.Open_File;
						AddFileCommand(ref ad, ref n, name, (int)File_Variations.Command, (int)OutstationsForMaster[o].fm,
							(OutstationsForMaster[o].fs == null || OutstationsForMaster[o].fm == File_Operational_Mode.Read) ? 0 : (int)OutstationsForMaster[o].fs.Length);
					}
					else if (step == (int)MasterConstants_e.StepToCloseFile)
					{
						func = ApplicationFunction.Close_file;
						AddObjectHeader(ref ad, ref n, ObjectTypes.File_control, (int)File_Variations.Command_Status, ApplicationQualifierCodes.CountOfObjects, (int)File_Variations.SizeOfVariation4, 0);
						AddIntToAppMessage(OutstationsForMaster[o].FileHandle, 4, ref ad, ref n);
						AddIntToAppMessage(0, 9, ref ad, ref n);
					}
					else if (OutstationsForMaster[o].fm == File_Operational_Mode.Read)
					{
						AddObjectHeader(ref ad, ref n, ObjectTypes.File_control, (int)File_Variations.Transport, ApplicationQualifierCodes.CountOfObjects, (int)File_Variations.SizeOfVariation5WithoutData, 0);
						AddIntToAppMessage(OutstationsForMaster[o].FileHandle, 4, ref ad, ref n);
						AddIntToAppMessage(step - 1, 4, ref ad, ref n);
					}
					else
					{	// the next block of the local file; the last one says so
						byte[] block = new byte[FileBlockSize];
						func = ApplicationFunction.Write;
						i = OutstationsForMaster[o].fs.Read(block, 0, FileBlockSize);
						AddObjectHeader(ref ad, ref n, ObjectTypes.File_control, (int)File_Variations.Transport, ApplicationQualifierCodes.CountOfObjects, (int)File_Variations.SizeOfVariation5WithoutData + i, 0);
						AddIntToAppMessage(OutstationsForMaster[o].FileHandle, 4, ref ad, ref n);
						AddIntToAppMessage((step - 1) | ((OutstationsForMaster[o].fs.Position == OutstationsForMaster[o].fs.Length) ? int.MinValue : 0), 4, ref ad, ref n);
						AddBytesToAppMessage(block, i, ref ad, ref n);
					}
					break;

				default:
					switch (rt)
					{
						case MessagesToSendRequestType.WriteAnalogDeadbands:
							func = ApplicationFunction.Write;
							AddObjectHeader(ref ad, ref n, ObjectTypes.Analog_deadband, v, TransmitInfo[Index].qualifier, TransmitInfo[Index].range1, TransmitInfo[Index].range2);
							for (i = TransmitInfo[Index].range1; i <= TransmitInfo[Index].range2; i++)
								AddIntToAppMessage((v == 3) ? RealFloatToInt(TransmitInfo[Index].FloatValue) : TransmitInfo[Index].value, (v == 1) ? 2 : 4, ref ad, ref n);
							break;
						case MessagesToSendRequestType.EnableUnsolicited:
						case MessagesToSendRequestType.DisableUnsolicited:
							func = (rt == MessagesToSendRequestType.EnableUnsolicited) ? ApplicationFunction.Enable_Unsolicited : ApplicationFunction.Disable_Unsolicited;
							for (i = 2; i <= 4; i++)
								AddObjectHeader(ref ad, ref n, ObjectTypes.Class_data, i, ApplicationQualifierCodes.All, 0, 0);
							if ((o >= 0) && (func == ApplicationFunction.Enable_Unsolicited))
								OutstationsForMaster[o].EnableUnsolicitedSent = true;
							break;
						case MessagesToSendRequestType.ClearIIN:
							func = ApplicationFunction.Write;
							AddObjectHeader(ref ad, ref n, ObjectTypes.Internal_indications, 1, ApplicationQualifierCodes.StartStop1Octet, (int)ApplicationIINIndex.Device_Restart_index, (int)ApplicationIINIndex.Device_Restart_index);
							ad[n++] = 0;
							break;
						case MessagesToSendRequestType.ColdRestart:
						case MessagesToSendRequestType.ColdRestartBroadcast:
							func = ApplicationFunction.Cold_Restart;
							if (o >= 0)
								OutstationsForMaster[o].LastSentWasRestart = true;
							break;
						case MessagesToSendRequestType.AssignClass:
							// the Value column's class to the inputs of the row's range
							func = ApplicationFunction.Assign_Class;
							AddObjectHeader(ref ad, ref n, ObjectTypes.Class_data, TransmitInfo[Index].value + 1, ApplicationQualifierCodes.All, 0, 0);
							foreach (ObjectTypes ot in new ObjectTypes[] { ObjectTypes.Binary_input, ObjectTypes.Double_input, ObjectTypes.Running_counter, ObjectTypes.Analog_input })
								AddObjectHeader(ref ad, ref n, ot, 0, TransmitInfo[Index].qualifier, TransmitInfo[Index].range1, TransmitInfo[Index].range2);
							break;
					}
					break;
			}

			ad[0] = (byte)((int)ApplicationHeader_enum.FIR | (int)ApplicationHeader_enum.FIN | MasterApplicationSeqNumberToSend);
			ad[1] = (byte)func;
			if (!ForcedError(DoNotIncrementApplSeqAlways, DoNotIncrementApplSeqOnce, DoNotIncrementApplSeqOccasionally, DoNotIncrementApplSeqNever))
				MasterApplicationSeqNumberToSend = (byte)((MasterApplicationSeqNumberToSend + 1) & (int)ApplicationHeader_enum.SEQ);
			TransmitInfo[Index].ApFuncCode = func;
			TransmitInfo[Index].DLFuncCode = (TransmitInfo[Index].broadcast) ? MasterDataLinkFunction(-1, 0) : MasterDataLinkFunction(o, (int)DataLinkFunctionCodes.PRM1_Confirmed_User_Data);
			dnp.CreateDNPHeader(TransmitMessageIndex.User, (byte)TransmitInfo[Index].DLFuncCode, master, dest);
			dnp.AddApplicationData(TransmitMessageIndex.User, ref ad, n);
			dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), MessageOrigination_e.Unknown);
			if (!TransmitInfo[Index].responseExpected && (TransmitInfo[Index].MessagesToSendRow >= 0))
				MasterRequestDone(Index);
		}

		// the request has ended; a row linked to it goes at once
		private void MasterRequestDone(int Index)
		{
			TransmitInfo[Index].active = MessageActive = false;
			TransmitInfo[Index].step = 0;
			RequestResponseTimer = 0;
			if ((Index + 1 < TransmitStructureActiveSize) && TransmitInfo[Index + 1].Continuation)
				SendMasterRequest(Index + 1);
		}

		private int ActiveRequest()
		{
			for (int i = 0; i < TransmitStructureActiveSize; i++)
			{
				if (TransmitInfo[i].active)
					return i;
			}
			return -1;
		}

		// a file transfer answered: true when it has a next step (the next block, or the close after the last block)
		private bool FileTransferContinues(ref byte[] Msg, int Length, int Index, int outStation)
		{
			int status = -1, step = TransmitInfo[Index].step;
			bool last = false;

			if ((Length >= 19) && (Msg[4] == (byte)ObjectTypes.File_control))
			{
				switch ((File_Variations)Msg[5])
				{
					case File_Variations.Command_Status:
						OutstationsForMaster[outStation].FileHandle = Msg[10] | (Msg[11] << 8) | (Msg[12] << 16) | (Msg[13] << 24);
						status = Msg[22];
						break;
					case File_Variations.Transport_Status:
						status = Msg[18];
						break;
					case File_Variations.Transport:
						status = 0;
						last = dnp.AreSet(Msg[17], 0x80);
						if (OutstationsForMaster[outStation].fs != null)
							OutstationsForMaster[outStation].fs.Write(Msg, 18, Length - 18);
						break;
				}
			}
			if (OutstationsForMaster[outStation].fm != File_Operational_Mode.Read)
				last = (OutstationsForMaster[outStation].fs.Position == OutstationsForMaster[outStation].fs.Length);
			if ((status == 0) && (step != (int)MasterConstants_e.StepToCloseFile))
			{
				TransmitInfo[Index].step = (step > 0 && last) ? (int)MasterConstants_e.StepToCloseFile : step + 1;
				return true;
			}
			CloseMasterFile(outStation);
			return false;
		}

		private void CheckForContinuation(ref byte[] ApplicationMessage, int ApplicationLength, short Source, int IIN)
		{
			int a = ActiveRequest(), outStation = OutstationIndexForAddress(Source);
			bool ok = (IIN & (int)(ApplicationIIN.No_Func_Code_Support | ApplicationIIN.Object_Unknown | ApplicationIIN.Parameter_Error)) == 0;

			if (!MessageActive || (a < 0) || (outStation < 0))
				return;
			switch (TransmitInfo[a].RealType)
			{
				case MessagesToSendRequestType.BinarySBO:
				case MessagesToSendRequestType.AnalogSBO:
					if (ok && (TransmitInfo[a].step == 0) && (ApplicationLength > 4) && (ApplicationMessage[ApplicationLength - 1] == (byte)ControlStatusCodes.Success))
					{
						TransmitInfo[a].step = 1;
						SendMasterRequest(a);
						return;
					}
					break;
				case MessagesToSendRequestType.SerialTimeSync:
				case MessagesToSendRequestType.LANTimeSync:
					if (ok && (TransmitInfo[a].step == 0))
					{
						if ((ApplicationLength >= 10) && (ApplicationMessage[4] == (byte)ObjectTypes.Time_delay))
						{	// half the round trip, less the outstation's own delay
							TransmitInfo[a].value = ((int)(CurrentTime() - RequestSentTime).TotalMilliseconds - (ApplicationMessage[8] | (ApplicationMessage[9] << 8))) / 2;
						}
						TransmitInfo[a].step = 1;
						SendMasterRequest(a);
						return;
					}
					break;
				case MessagesToSendRequestType.ReadFile:
				case MessagesToSendRequestType.WriteFile:
				case MessagesToSendRequestType.AppendFile:
				case MessagesToSendRequestType.ReadDirectory:
					if (ok && FileTransferContinues(ref ApplicationMessage, ApplicationLength, a, outStation))
					{
						SendMasterRequest(a);
						return;
					}
					CloseMasterFile(outStation);
					break;
				case MessagesToSendRequestType.Script:
					SendMasterRequest(a);
					return;
			}
			MasterRequestDone(a);
		}

		// called each second while the program is master: periodic requests, keep-alive, timeout, and the next request
		public void MasterOneSecondTimer()
		{
			int i, n;

			if (TransmitStructureActiveSize == 0)
				InitTransmitInfo();
			for (i = 0; i < OutstationsInUse; i++)
			{
				if ((OutstationsForMaster[i].KeepAliveTimer > 0) && (--OutstationsForMaster[i].KeepAliveTimer == 0))
					TransmitInfo[OutstationsForMaster[i].IndexForStatusOfLink].pending = true;
				if (Unsolicited.Checked && (NumberOfStartupMessages <= 0) && !OutstationsForMaster[i].EnableUnsolicitedSent)
					TransmitInfo[OutstationsForMaster[i].IndexForEnableUnsolicited].pending = true;
			}
			for (i = 0; i < TransmitStructureActiveSize; i++)
			{
				if (TransmitInfo[i].enabled && !TransmitInfo[i].OnDemand && (TransmitInfo[i].countdown > 0) && (--TransmitInfo[i].countdown == 0))
				{
					TransmitInfo[i].pending = true;
					if (!TransmitInfo[i].once)
						TransmitInfo[i].countdown = Math.Max(TransmitInfo[i].period, 1);
				}
			}
			if (MessageActive && (--RequestResponseTimer <= 0))
			{
				i = ActiveRequest();
				MessageActive = false;
				if ((i >= 0) && !ScriptTimedOut(i))
				{
					ScriptSuccess = false;
					ScriptMessage = "Timeout: outstation " + ((ushort)TransmitInfo[i].OutstationAddress).ToString() + " did not answer " + TransmitInfo[i].RealType.ToString();
					InsertScriptMessage(false, true);
					CloseMasterFile(OutstationIndexForAddress((short)TransmitInfo[i].OutstationAddress));
					TransmitInfo[i].active = false;
					TransmitInfo[i].step = 0;
				}
			}
			for (n = 1; !MessageActive && (n <= TransmitStructureActiveSize); n++)
			{
				i = (ActiveMessageIndex + n) % TransmitStructureActiveSize;
				if (TransmitInfo[i].pending && !TransmitInfo[i].Continuation)
				{
					if (TransmitInfo[i].OKToReinit)
						NumberOfStartupMessages--;
					SendMasterRequest(i);
				}
			}
		}

		private void MessagesToSendChanged(object sender, EventArgs e)
		{
			TransmitStructureActiveSize = 0;
		}

		private void MessagesToSendAgainClick(object sender, DataGridViewCellEventArgs e)
		{
			if ((e.ColumnIndex == AgainColumnIndex) && (e.RowIndex >= 0) && (TransmitStructureActiveSize > 0))
				TransmitInfo[TransmitStructureActiveSize - MessagesToSend.Rows.Count + e.RowIndex].pending = true;
		}

		///////////////////// MASTER EDIT MENU /////////////////

		private DialogResult ChooseMessageSetting(string Title, string[] Choices, ref string Choice)
		{
			Form form = new Form();
			ComboBox cbChoice = new ComboBox();
			Button OkButton = new Button();
			Button CancelButton = new Button();

			cbChoice.Items.AddRange(Choices);
			cbChoice.Text = Choice;
			cbChoice.SetBounds(10, 10, 300, 20);
			OkButton.Text = "OK"; CancelButton.Text = "Cancel";
			OkButton.DialogResult = DialogResult.OK;
			CancelButton.DialogResult = DialogResult.Cancel;
			OkButton.SetBounds(154, 45, 75, 23); CancelButton.SetBounds(235, 45, 75, 23);
			form.Text = Title;
			form.ClientSize = new Size(320, 78);
			form.Controls.AddRange(new Control[] { cbChoice, OkButton, CancelButton });
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.StartPosition = FormStartPosition.CenterParent;
			form.MinimizeBox = false;
			form.MaximizeBox = false;
			form.AcceptButton = OkButton;
			form.CancelButton = CancelButton;
			DialogResult dialogResult = form.ShowDialog();
			Choice = cbChoice.Text;
			form.Dispose();
			return dialogResult;
		}

		private void insertMessageAboveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int row = CurrentMessageRow();

			MessagesToSend.Rows.Insert(row, 1);
			InitBottomRow(row);
		}

		private void insertMessageBelowToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int row = Math.Min(CurrentMessageRow() + 1, MessagesToSend.Rows.Count);

			MessagesToSend.Rows.Insert(row, 1);
			InitBottomRow(row);
		}

		private void copyMessageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int row = CurrentMessageRow();

			if (row >= MessagesToSend.Rows.Count)
				return;
			SavedMessagesToSend = new object[MessagesToSend.Columns.Count];
			for (int column = 0; column < MessagesToSend.Columns.Count; column++)
				SavedMessagesToSend[column] = MessagesToSend[column, row].Value;
		}

		private void pasteMessageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int row = CurrentMessageRow();

			if ((SavedMessagesToSend == null) || (row >= MessagesToSend.Rows.Count))
				return;
			for (int column = 0; column < MessagesToSend.Columns.Count; column++)
				MessagesToSend[column, row].Value = SavedMessagesToSend[column];
		}

		private void deleteMessageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (MessagesToSend.Rows.Count > 0)
				MessagesToSend.Rows.RemoveAt(CurrentMessageRow());
			if (MessagesToSend.Rows.Count == 0)
			{
				MessagesToSend.Rows.Add();
				InitBottomRow(0);
			}
		}

		private void newRequestTypeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int row = CurrentMessageRow(), msgIndex;
			string choice = RebuildRequestName(row);
			string[] names = new string[(int)MessagesToSendRequestType.DisplaySize - 1];

			for (msgIndex = 1; msgIndex < (int)MessagesToSendRequestType.DisplaySize; msgIndex++)
				names[msgIndex - 1] = MessagesToSendInfo[msgIndex].Name;
			if (ChooseMessageSetting("New Request Type", names, ref choice) != DialogResult.OK)
				return;
			msgIndex = MessagesToSendRequestIndex(choice);
			if (msgIndex <= 0)
				return;
			BreakApartRequest(choice, row);
			MessagesToSend[QualifierColumnIndex, row].Value = QualifierSelections[FirstPermittedQualifier(MessagesToSendInfo[msgIndex].PermissibleQualifierCodes)];
			FixRangeFields(row, FindQualifierIndexByName(MessageCell(row, QualifierColumnIndex)), msgIndex);
			MessagesToSend[VarColumnIndex, row].Value = "";
			setVariation();
		}

		private void ChangeVariationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int row = CurrentMessageRow();
			string choice = MessageCell(row, VarColumnIndex);

			if (ChooseMessageSetting("Change Variation", new string[0], ref choice) == DialogResult.OK)
				MessagesToSend[VarColumnIndex, row].Value = ConvertTextToInt32(choice).ToString();
		}

		private void ChangeQualifierToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int row = CurrentMessageRow();
			int codes = MessagesToSendInfo[Math.Max(0, MessagesToSendRequestIndex(RebuildRequestName(row)))].PermissibleQualifierCodes;
			string choice = MessageCell(row, QualifierColumnIndex);
			System.Collections.Generic.List<string> permitted = new System.Collections.Generic.List<string>();

			for (int q = 0; q < QualifierSelections.Length; q++)
			{
				if ((codes == 0) ? (q == 0) : ((q > 0) && dnp.AreSet(codes, 1 << (q - 1))))
					permitted.Add(QualifierSelections[q]);
			}
			if ((ChooseMessageSetting("Change Qualifier", permitted.ToArray(), ref choice) == DialogResult.OK) && permitted.Contains(choice))
			{
				MessagesToSend[QualifierColumnIndex, row].Value = choice;
				FixRangeFields(row, FindQualifierIndexByName(choice), MessagesToSendRequestIndex(RebuildRequestName(row)));
			}
		}

		private void linkMessageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int row = CurrentMessageRow();

			if ((row <= 0) || (row >= MessagesToSend.Rows.Count))
				return;
			MessagesToSend[ContinuationColumnIndex, row].Value = "1";
			MessagesToSend[RequestTypeColumnIndex, row].Value = LinkedText;
			MessagesToSend[RequestTypeColumnIndex, row].Style.Alignment = DataGridViewContentAlignment.MiddleRight;
		}

		private void unlinkMessageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int row = CurrentMessageRow();
			string name;

			if (row >= MessagesToSend.Rows.Count)
				return;
			name = RebuildRequestName(row);
			MessagesToSend[ContinuationColumnIndex, row].Value = "0";
			BreakApartRequest(name, row);
			MessagesToSend[RequestTypeColumnIndex, row].Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
		}

		private void MasterEditClick_handler(object sender, EventArgs e)
		{
			MasterEditToolStripMenuItem.DropDownItems[(sender as ToolStripMenuItem).Name].PerformClick();
		}

		private void MessagesToSendMouseUp(object sender, DataGridViewCellMouseEventArgs e)
		{
			ContextMenuStrip MasterContextMenu;

			if (e.Button == MouseButtons.Right)
			{
				// disposed once closed and its clicked item has run
				MasterContextMenu = new ContextMenuStrip();
				MasterContextMenu.Closed += (s, a) => BeginInvoke(new Action(MasterContextMenu.Dispose));
				if ((e.RowIndex >= 0) && (e.ColumnIndex >= 0))
					MessagesToSend.CurrentCell = MessagesToSend[e.ColumnIndex, e.RowIndex];
				foreach (ToolStripItem t in MasterEditToolStripMenuItem.DropDownItems)
				{
					ToolStripMenuItem m = new ToolStripMenuItem(t.Text);
					m.Name = t.Name; m.Click += new EventHandler(MasterEditClick_handler);
					MasterContextMenu.Items.Add(m);
				}
				MasterContextMenu.Show(MousePosition);
			}
		}







		///////////////////// OUTSTATION /////////////////

		private ObjectTypes[] StaticDNPObjectType = new ObjectTypes[(int)OutstationSimulationPointTypes.OutSimPointTypes];
		private ObjectTypes[] EventDNPObjectType = new ObjectTypes[(int)OutstationSimulationPointTypes.OutSimPointTypes];
		private string[] OutstationSimulationPointNames = { "Binary Input", "Double Bit Input", "Counter", "Analog Input", "Binary Output", "Analog Output", "Unassigned" };

		public void InitEventQueue(ref EventInfo_t EventInfo, int size, bool Allocate, int eventClass)
		{
			EventInfo.count = 0; EventInfo.sent = 0; EventInfo.overflow = false; EventInfo.size = size; EventInfo.BadlyTimedEventIndex = -1; EventInfo.eventClass = eventClass;
			if (Allocate)
			{   // this is only done once
				EventInfo.queue = new EventQueue_t[size];
			}
		}
		public void InitAllEventQueues(int DeviceIndex, bool Allocate)
		{
			InitEventQueue(ref OutstationDevice[DeviceIndex].AnalogEvents, (int)OutstationDeviceEquates.EventQueueSize_Analog, Allocate, ConvertTextToInt32(AnalogClass.Text));
			InitEventQueue(ref OutstationDevice[DeviceIndex].AnalogOutputEvents, (int)OutstationDeviceEquates.EventQueueSize_AnalogOutput, Allocate, ConvertTextToInt32(AnalogClass.Text));
			InitEventQueue(ref OutstationDevice[DeviceIndex].BinaryOutputStatusEvents, (int)OutstationDeviceEquates.EventQueueSize_BinaryOutputStatus, Allocate, ConvertTextToInt32(BinaryClass.Text));
			InitEventQueue(ref OutstationDevice[DeviceIndex].BinaryEvents, (int)OutstationDeviceEquates.EventQueueSize_Binary, Allocate, ConvertTextToInt32(BinaryClass.Text));
			InitEventQueue(ref OutstationDevice[DeviceIndex].Binary2BitEvents, (int)OutstationDeviceEquates.EventQueueSize_2BitBinary, Allocate, ConvertTextToInt32(BinaryClass.Text));
			InitEventQueue(ref OutstationDevice[DeviceIndex].FrozenCounterEvents, (int)OutstationDeviceEquates.EventQueueSize_FrozenCounter, Allocate, ConvertTextToInt32(CounterClass.Text));
			InitEventQueue(ref OutstationDevice[DeviceIndex].RunningCounterEvents, (int)OutstationDeviceEquates.EventQueueSize_RunningCounter, Allocate, ConvertTextToInt32(CounterClass.Text));


			OutstationDevice[DeviceIndex].AnalogEvents.DNPEventObj = ObjectTypes.Analog_input_event;
			OutstationDevice[DeviceIndex].BinaryEvents.DNPEventObj = ObjectTypes.Binary_input_event;
			OutstationDevice[DeviceIndex].Binary2BitEvents.DNPEventObj = ObjectTypes.Double_input_event;
			OutstationDevice[DeviceIndex].RunningCounterEvents.DNPEventObj = ObjectTypes.Running_counter_event;
			OutstationDevice[DeviceIndex].FrozenCounterEvents.DNPEventObj = ObjectTypes.Frozen_counter_event;
			OutstationDevice[DeviceIndex].BinaryOutputStatusEvents.DNPEventObj = ObjectTypes.Binary_output_status_event;
			OutstationDevice[DeviceIndex].AnalogOutputEvents.DNPEventObj = ObjectTypes.Analog_output_event;
		}

		public void initOutstationSimulation()
		{
			if (RTUInitialized)
				return;
			RTUSimulation.AllowUserToAddRows = false; RTUInitialized = true;
			PointCount = 0;

			OutstationAnalog16Bit.Checked = true; // set defaults...must be eady before PointCount changes to non-zero
			OutstationCounter16Bit.Checked = true;
			StaticDNPObjectType[(int)OutstationSimulationPointTypes.OutSimAnalog] = ObjectTypes.Analog_input;
			StaticDNPObjectType[(int)OutstationSimulationPointTypes.OutSimBinary] = ObjectTypes.Binary_input;
			StaticDNPObjectType[(int)OutstationSimulationPointTypes.OutSim2BitBinary] = ObjectTypes.Double_input;
			StaticDNPObjectType[(int)OutstationSimulationPointTypes.OutSimCounter] = ObjectTypes.Running_counter;
			StaticDNPObjectType[(int)OutstationSimulationPointTypes.OutSimFrozen] = ObjectTypes.Frozen_counter;
			StaticDNPObjectType[(int)OutstationSimulationPointTypes.OutSimAnalogOutput] = ObjectTypes.Analog_output_status;
			StaticDNPObjectType[(int)OutstationSimulationPointTypes.OutSimCROB] = ObjectTypes.Binary_output_status;

			EventDNPObjectType[(int)OutstationSimulationPointTypes.OutSimAnalog] = ObjectTypes.Analog_input_event;
			EventDNPObjectType[(int)OutstationSimulationPointTypes.OutSimBinary] = ObjectTypes.Binary_input_event;
			EventDNPObjectType[(int)OutstationSimulationPointTypes.OutSim2BitBinary] = ObjectTypes.Double_input_event;
			EventDNPObjectType[(int)OutstationSimulationPointTypes.OutSimCounter] = ObjectTypes.Running_counter_event;
			EventDNPObjectType[(int)OutstationSimulationPointTypes.OutSimFrozen] = ObjectTypes.Frozen_counter_event;
			EventDNPObjectType[(int)OutstationSimulationPointTypes.OutSimAnalogOutput] = ObjectTypes.Analog_output_event;
			EventDNPObjectType[(int)OutstationSimulationPointTypes.OutSimCROB] = ObjectTypes.Binary_output_status_event;


			for (int deviceNum = 0; deviceNum < (int)OutstationDeviceEquates.MaximumDevices; deviceNum++)
			{
				OutstationDevice[deviceNum].UnsolicitedSequence = 0;
				OutstationDevice[deviceNum].HighestIndexIntoPointArray = new int[(int)OutstationSimulationPointTypes.OutSimPointTypes]  ;
				OutstationDevice[deviceNum].LowestIndexIntoPointArray = new int[(int)OutstationSimulationPointTypes.OutSimPointTypes]  ;
				OutstationDevice[deviceNum].HighestDNPIndex = new int[(int)OutstationSimulationPointTypes.OutSimPointTypes] ;
				OutstationDevice[deviceNum].LowestDNPIndex = new int[(int)OutstationSimulationPointTypes.OutSimPointTypes] ;
				OutstationDevice[deviceNum].StaticVariation = new int[(int)OutstationSimulationPointTypes.OutSimPointTypes] ;
				OutstationDevice[deviceNum].EventVariation = new int[(int)OutstationSimulationPointTypes.OutSimPointTypes] ;
				OutstationDevice[deviceNum].LastApplicationMessage = new Byte[(int)ApplicationFragments_enum.MaxSize];
				OutstationDevice[deviceNum].LastUnsolicitedMessage =  new Byte[(int)ApplicationFragments_enum.MaxSize];
				OutstationDevice[deviceNum].FirstDNPPointIndexThisResponse = new int[(int)OutstationSimulationPointTypes.OutSimPointTypes] ;
				OutstationDevice[deviceNum].LastDNPPointIndexThisResponse = new int[(int)OutstationSimulationPointTypes.OutSimPointTypes] ;
				OutstationDevice[deviceNum].DeferredReadApplicationMessage = new Byte[(int)ApplicationFragments_enum.MaxSize];
				OutstationDevice[deviceNum].ClassEvents = new int[3];
				OutstationDevice[deviceNum].TimeOFRecordCurrentTime = CurrentTime();
				InitAllEventQueues(deviceNum, true);
			}
			for (int i = 0; i < (int)OutstationSimulationPointTypes.OutSimPointTypesToDisplay; i++)
				RTUPointType.Items.Add(OutstationSimulationPointNames[i]);
			RTUSimulation.RowsAdded += Outstation_RowsAdded;
			RTUSimulation.CurrentCellDirtyStateChanged += RTUSimulationDirtyEvent;
			RTUSimulation.CellMouseUp += RTUMouseUp;
			RTUSimulation.CellEndEdit += RTUSimulation_CellContentClick;
			RTUSimulation.DataError += RTUSimDataError;

			addressColumnIndex = RTUSimulation.Columns["OutstationAdrs"].Index;
			pointIndexColumnIndex = RTUSimulation.Columns["RTUPointIndex"].Index;
			pointTypeColumnIndex = RTUSimulation.Columns["RTUPointType"].Index;
			RTUValueColumnIndex = RTUSimulation.Columns["RTUValue"].Index;
			RTUAlternateValueColumnIndex = RTUSimulation.Columns["RTUSimulationValue"].Index;
			RTUPointOnlineColumnIndex = RTUSimulation.Columns["RTUPointOnline"].Index;
			RTURestartColumnIndex = RTUSimulation.Columns["RTUPointRestart"].Index;
			RTUCommLostColumnIndex = RTUSimulation.Columns["RTUCommLost"].Index;
			RTULocalForcedColumnIndex = RTUSimulation.Columns["RTULocalForced"].Index;
			RTURemoteForcedColumnIndex = RTUSimulation.Columns["RTURemoteForced"].Index;
			RTUChatterColumnIndex = RTUSimulation.Columns["RTUChatter"].Index;
			RTUSimulationTimeColumnIndex = RTUSimulation.Columns["RTUSimulationTime"].Index;
			RTURTUDiscontinuityColumnIndex = RTUSimulation.Columns["RTUDiscontinuity"].Index;
			RTUReferenceErrorColumnIndex = RTUSimulation.Columns["RTUReferenceError"].Index;
			RTUOverrangeColumnIndex = RTUSimulation.Columns["RTUOverrange"].Index;
		}
		private void RTUSimDataError(object sender, DataGridViewDataErrorEventArgs anError)
		{
			int col = anError.ColumnIndex, row = anError.RowIndex;
			MessageBox.Show("Error trying to write to [\"" + RTUSimulation.Columns[col].HeaderText + "\"," + row.ToString() + "]: <" + anError.Context.ToString() + ">");
		}

		public void RTUSimulationTableLoadedFromDisk()
		{
			PointCount = RTUSimulation.Rows.Count;
			for (int i = 0; i < PointCount; ++i)
				PopulateLocalPointInfoFromTable(i);
			AlignRTUTableToDataGrid();  
		}
		public DialogResult InputBox(string title, ref string numToaddText, ref string addrText, ref int outPointType)
		{
			int i;
			Form form = new Form();
			Label outstationLabel = new Label();
			Label numToaddLabel = new Label();
			Label pointTypeLabel = new Label();
			TextBox numToAddTextBox = new TextBox();
			TextBox outstationTextBox = new TextBox();
			Button OkButton = new Button();
			Button CancelButton = new Button();
			ComboBox pointTypeCtrl = new ComboBox();

			for (i = 0; i < (int)OutstationSimulationPointTypes.OutSimPointTypesToDisplay; i++)
			{
				pointTypeCtrl.Items.Add(OutstationSimulationPointNames[i]);
			}
			form.Text = title; outstationLabel.Text = "Outstation";
			numToaddLabel.Text = "Point Count"; pointTypeLabel.Text = "Point Type";
			numToAddTextBox.Text = ""; outstationTextBox.Text = "";
			OkButton.Text = "OK"; CancelButton.Text = "Cancel";
			OkButton.DialogResult = DialogResult.OK;
			CancelButton.DialogResult = DialogResult.Cancel;
			outstationLabel.SetBounds(15, 20, 75, 20); numToaddLabel.SetBounds(15, 50, 75, 20);
			pointTypeLabel.SetBounds(15, 80, 75, 20); numToAddTextBox.SetBounds(100, 50, 250, 20);
			outstationTextBox.SetBounds(100, 20, 250, 20); pointTypeCtrl.SetBounds(100, 80, 150, 20);
			OkButton.SetBounds(228, 115, 75, 23); CancelButton.SetBounds(309, 115, 75, 23);
			pointTypeCtrl.SelectedIndex = 0;pointTypeCtrl.Enabled = true;
			//// Fixed anchors etc to force resize
			outstationLabel.AutoSize = true; numToaddLabel.AutoSize = true;
			numToAddTextBox.Anchor = numToAddTextBox.Anchor | AnchorStyles.Right;
			outstationTextBox.Anchor = outstationTextBox.Anchor | AnchorStyles.Right;
			OkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			form.ClientSize = new Size(396, 157);
			form.Controls.AddRange(new Control[] { outstationLabel, numToaddLabel, pointTypeLabel, numToAddTextBox, OkButton, outstationTextBox, pointTypeCtrl, CancelButton });
			form.ClientSize = new Size(Math.Max(300, outstationLabel.Right + 10), form.ClientSize.Height);
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.StartPosition = FormStartPosition.CenterParent;
			form.MinimizeBox = false;
			form.MaximizeBox = false;
			form.AcceptButton = OkButton;
			form.CancelButton = CancelButton;
			DialogResult dialogResult = form.ShowDialog();
			numToaddText = numToAddTextBox.Text;
			addrText = outstationTextBox.Text;
			outPointType = pointTypeCtrl.SelectedIndex;
			form.Dispose();
			return dialogResult;
		}



		/* adds the device entry if it is not already there, and returns its index*/
		private int FindDeviceIndex(int deviceID, bool CreateIfNotFound)
		{
			int i;

			for (i = 0; i < DeviceCount; ++i)
			{
				if (OutstationDevice[i].address == deviceID) return i;
			}
			if (!CreateIfNotFound) return -1;
			if (DeviceCount == (int)OutstationDeviceEquates.MaximumDevices)
			{
				MessageBox.Show("The maximum number of outstations allowed is " + DeviceCount.ToString() + ". Please delete a device before continuing.");
				return -1;
			}
			int ind = DeviceCount++;
			OutstationDevice[ind].address = deviceID;
			for (i = 0; i < (int)OutstationSimulationPointTypes.OutSimPointTypes; ++i)
			{
				OutstationDevice[ind].LowestDNPIndex[i] = PointCount;
				OutstationDevice[ind].HighestDNPIndex[i] = -1;
			}
			return ind;
		}

			/* populates the structures that contain point-ranges for each device, type, and variation */
			private void CalcPointRanges()
		{
			int i;
			int LastType = -1, NewType, ind, RTU = 0;
			int LastAddress = -1;

			DeviceCount = 0;
			for (i = 0; i < PointCount; i++)  /* go through them all */
			{
				if (PointInfo[i].address != LastAddress)
				{   // then this is a new device, so initialize the data fields for it
					if (DeviceCount == (int)OutstationDeviceEquates.MaximumDevices)
					{
						MessageBox.Show("The maximum number of outstations allowed is " + DeviceCount.ToString() + ". Please delete a device before continuing.");
						return;
					}
					RTU = DeviceCount++;
					OutstationDevice[RTU].address = LastAddress = PointInfo[i].address;
					for (ind = 0; ind < (int)OutstationSimulationPointTypes.OutSimPointTypes; ++ind)
					{
						OutstationDevice[RTU].LowestIndexIntoPointArray[ind] = OutstationDevice[RTU].LowestDNPIndex[ind] = 65536;
						OutstationDevice[RTU].HighestIndexIntoPointArray[ind] = OutstationDevice[RTU].HighestDNPIndex[ind] = -1;
					}
					OutstationDevice[RTU].LowestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimPointTypesToDisplay - 1] = i;  // initialize with first point of each RTU
					LastType = -1;
				}
				OutstationDevice[RTU].HighestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimPointTypesToDisplay - 1] = i;  // initialize with final point of each RTU
				NewType = (int)PointInfo[i].pointType;
				if (LastType != NewType)
				{   // then this is a new type, so initialize the data fields for it
					LastType = NewType;
					OutstationDevice[RTU].LowestIndexIntoPointArray[NewType] = i;
				}
				OutstationDevice[RTU].HighestIndexIntoPointArray[NewType] = i;  // this assures that the high-point had higher index
				if (PointInfo[i].DNPIndex < OutstationDevice[RTU].LowestDNPIndex[NewType])
					OutstationDevice[RTU].LowestDNPIndex[NewType] = PointInfo[i].DNPIndex;
				if (PointInfo[i].DNPIndex > OutstationDevice[RTU].HighestDNPIndex[NewType])
					OutstationDevice[RTU].HighestDNPIndex[NewType] = PointInfo[i].DNPIndex;
			}
			for (RTU = 0; RTU < DeviceCount; ++RTU)
			{
				OutstationDevice[RTU].LowestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimFrozen] = OutstationDevice[RTU].LowestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimCounter];
				OutstationDevice[RTU].HighestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimFrozen] = OutstationDevice[RTU].HighestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimCounter];
				OutstationDevice[RTU].LowestDNPIndex[(int)OutstationSimulationPointTypes.OutSimFrozen] = OutstationDevice[RTU].LowestDNPIndex[(int)OutstationSimulationPointTypes.OutSimCounter];
				OutstationDevice[RTU].HighestDNPIndex[(int)OutstationSimulationPointTypes.OutSimFrozen] = OutstationDevice[RTU].HighestDNPIndex[(int)OutstationSimulationPointTypes.OutSimCounter];
			}
		}
		private void Outstation_RowsAdded(object sender, System.EventArgs e)
		{
			while (PointCount < RTUSimulation.Rows.Count)
			{
				PointInfo[PointCount].initialized = false;
				PointCount++;
			}
		}
		private int findPointIndex(int deviceIndex, int DNPPointIndex, OutstationSimulationPointTypes outstationPointType)
		{
			int start, end, i, target ;
			/* this just does a linear search over the range established out of the XML ordering */

			if (deviceIndex < 0) return -1;
			start = OutstationDevice[deviceIndex].LowestIndexIntoPointArray[(int)outstationPointType];
			end = OutstationDevice[deviceIndex].HighestIndexIntoPointArray[(int)outstationPointType];
			target = DNPPointIndex;
			for (i = start; i <= end; i++)
			{
				if (PointInfo[i].DNPIndex == target)
					return i;
			}
			return -1;
		}
		private OutstationSimulationPointTypes FindPointTypeIndexByName(string name)
		{
			int i;

			for (i = 0; i < (int)OutstationSimulationPointTypes.OutSimPointTypesToDisplay; ++i)
			{
				if (name == (OutstationSimulationPointNames[i]))
				{
					return (OutstationSimulationPointTypes)i;
				}
			}
			return OutstationSimulationPointTypes.OutSimUnassigned;
		}
		private void InitRTURow(int rowIndex, OutstationSimulationPointTypes pt, int address, int index)
		{
			if (rowIndex >= 0)
			{
				RTUSimulation[pointTypeColumnIndex, rowIndex].Value = OutstationSimulationPointNames[(int)pt];
				RTUSimulation[addressColumnIndex, rowIndex].Value = address.ToString();
				RTUSimulation[pointIndexColumnIndex, rowIndex].Value = index.ToString();
				RTUSimulation[RTUValueColumnIndex, rowIndex].Value = "0";
				RTUSimulation[RTUAlternateValueColumnIndex, rowIndex].Value = "0";
				RTUSimulation[RTUSimulationTimeColumnIndex, rowIndex].Value = "0";
				RTUSimulation[RTUPointOnlineColumnIndex, rowIndex].Value = (true); // this is boolean
				RTUSimulation[RTURestartColumnIndex, rowIndex].Value = (false);
				RTUSimulation[RTUCommLostColumnIndex, rowIndex].Value = (false);
				RTUSimulation[RTULocalForcedColumnIndex, rowIndex].Value = (false);
				RTUSimulation[RTURemoteForcedColumnIndex, rowIndex].Value = (false);
				RTUSimulation[RTUChatterColumnIndex, rowIndex].Value = (false);
				RTUSimulation[RTURTUDiscontinuityColumnIndex, rowIndex].Value = (false);
				RTUSimulation[RTUReferenceErrorColumnIndex, rowIndex].Value = (false);
				RTUSimulation[RTUOverrangeColumnIndex, rowIndex].Value = (false);
				if (PointCount < RTUSimulation.Rows.Count)
				{
					if (PointCount >= (int)OutstationSimulationPointTypes.MaxSimulationPoints)
					{
						MessageBox.Show("Maximum points supported are " + ((int)OutstationSimulationPointTypes.MaxSimulationPoints).ToString());
						RTUSimulation.Rows.Remove(RTUSimulation.Rows[rowIndex]);
						return; // skip the following increment
					}
					else
						PointCount++;
				}
				PointInfo[rowIndex].address = address;
				PointInfo[rowIndex].DNPIndex = index;
				PointInfo[rowIndex].pointType = pt;
			}
		}

		private void OutstationEditClick_handler(object sender, EventArgs e)
		{
			OutstationEditToolStripMenuItem.DropDownItems[(sender as ToolStripMenuItem).Name].PerformClick(); 
		}
		private void RTUMouseUp(object sender, DataGridViewCellMouseEventArgs e)
		{
			ContextMenuStrip DNP3ContextMenu = new System.Windows.Forms.ContextMenuStrip();

			if (e.Button == MouseButtons.Right)
			{   // need to create new each time because buttons may not be available - for instance the compile-out of the daemon/DLL build
				foreach (ToolStripItem t in OutstationEditToolStripMenuItem.DropDownItems)
				{
					ToolStripMenuItem m = new ToolStripMenuItem(t.Text);
					m.Name = t.Name; m.Click += new EventHandler(OutstationEditClick_handler);
					DNP3ContextMenu.Items.Add(m);
				}
				DNP3ContextMenu.Show(MousePosition);
			}
		}
	}
}
