using System;
using System.Windows.Forms;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Management;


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
						MessagesToSend.Columns[i].Visible = true;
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
					if (!dnp.AreSet(codes, 1 << qualifierIndex))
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
					EverySoOften = 6;  // processes RIN one out of every n times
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
					EverySoOften = 6;  // processes RIN one out of every n times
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







		///////////////////// OUTSTATION /////////////////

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
			InitEventQueue(ref OutstationDevice[DeviceIndex].AnalogEvents, 100, Allocate, ConvertTextToInt32(AnalogClass.Text));
			InitEventQueue(ref OutstationDevice[DeviceIndex].AnalogOutputEvents, 2, Allocate, ConvertTextToInt32(AnalogClass.Text));
			InitEventQueue(ref OutstationDevice[DeviceIndex].BinaryOutputStatusEvents, 2, Allocate, ConvertTextToInt32(BinaryClass.Text));
			InitEventQueue(ref OutstationDevice[DeviceIndex].BinaryEvents, 1000, Allocate, ConvertTextToInt32(BinaryClass.Text));
			InitEventQueue(ref OutstationDevice[DeviceIndex].Binary2BitEvents, 100, Allocate, ConvertTextToInt32(BinaryClass.Text));
			InitEventQueue(ref OutstationDevice[DeviceIndex].FrozenCounterEvents, 50, Allocate, ConvertTextToInt32(CounterClass.Text));
			InitEventQueue(ref OutstationDevice[DeviceIndex].RunningCounterEvents, 20, Allocate, ConvertTextToInt32(CounterClass.Text));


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


			for (int deviceNum = 0; deviceNum < 10; deviceNum++)
			{
				OutstationDevice[deviceNum].UnsolicitedSequence = 0;
				OutstationDevice[deviceNum].HighestIndexIntoPointArray = new int[8]  ;
				OutstationDevice[deviceNum].LowestIndexIntoPointArray = new int[8]  ;
				OutstationDevice[deviceNum].HighestDNPIndex = new int[8] ;
				OutstationDevice[deviceNum].LowestDNPIndex = new int[8] ;
				OutstationDevice[deviceNum].StaticVariation = new int[8] ;
				OutstationDevice[deviceNum].EventVariation = new int[8] ;
				OutstationDevice[deviceNum].LastApplicationMessage = new Byte[2051];
				OutstationDevice[deviceNum].LastUnsolicitedMessage =  new Byte[2051];
				OutstationDevice[deviceNum].FirstDNPPointIndexThisResponse = new int[8] ;
				OutstationDevice[deviceNum].LastDNPPointIndexThisResponse = new int[8] ;
				OutstationDevice[deviceNum].DeferredReadApplicationMessage = new Byte[2051];
				OutstationDevice[deviceNum].ClassEvents = new int[3];
				OutstationDevice[deviceNum].TimeOFRecordCurrentTime = SomeNow();
				InitAllEventQueues(deviceNum, true);
			}
			for (int i = 0; i < (int)OutstationSimulationPointTypes.OutSimPointTypes; i++)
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
			TextBox startAddrTextBox = new TextBox();
			Button OkButton = new Button();
			Button CancelButton = new Button();
			ComboBox pointTypeCtrl = new ComboBox();

			for (i = 0; i < (int)OutstationSimulationPointTypes.OutSimPointTypes; i++)
			{
				pointTypeCtrl.Items.Add(OutstationSimulationPointNames[i]);
			}
			form.Text = title; outstationLabel.Text = "Outstation";
			numToaddLabel.Text = "Point Count"; pointTypeLabel.Text = "Point Type";
			numToAddTextBox.Text = ""; startAddrTextBox.Text = "";
			OkButton.Text = "OK"; CancelButton.Text = "Cancel";
			OkButton.DialogResult = DialogResult.OK;
			CancelButton.DialogResult = DialogResult.Cancel;
			outstationLabel.SetBounds(15, 20, 75, 20); numToaddLabel.SetBounds(15, 50, 75, 20);
			pointTypeLabel.SetBounds(15, 80, 75, 20); numToAddTextBox.SetBounds(100, 50, 250, 20);
			startAddrTextBox.SetBounds(100, 20, 250, 20); pointTypeCtrl.SetBounds(100, 80, 150, 20);
			OkButton.SetBounds(228, 115, 75, 23); CancelButton.SetBounds(309, 115, 75, 23);
			pointTypeCtrl.SelectedIndex = 0;pointTypeCtrl.Enabled = true;
			//// Fixed anchors etc to force resize
			outstationLabel.AutoSize = true; numToaddLabel.AutoSize = true;
			numToAddTextBox.Anchor = numToAddTextBox.Anchor | AnchorStyles.Right;
			startAddrTextBox.Anchor = startAddrTextBox.Anchor | AnchorStyles.Right;
			OkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			form.ClientSize = new Size(396, 157);
			form.Controls.AddRange(new Control[] { outstationLabel, numToaddLabel, pointTypeLabel, numToAddTextBox, OkButton, startAddrTextBox, pointTypeCtrl, CancelButton });
			form.ClientSize = new Size(Math.Max(300, outstationLabel.Right + 10), form.ClientSize.Height);
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.StartPosition = FormStartPosition.CenterParent;
			form.MinimizeBox = false;
			form.MaximizeBox = false;
			form.AcceptButton = OkButton;
			form.CancelButton = CancelButton;
			DialogResult dialogResult = form.ShowDialog();
			numToaddText = numToAddTextBox.Text;
			addrText = startAddrTextBox.Text;
			outPointType = pointTypeCtrl.SelectedIndex;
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
			if (DeviceCount == 10)
			{
				MessageBox.Show("The maximum number of outstations allowed is " + DeviceCount.ToString() + ". Please delete a device before continuing.");
				return -1;
			}
			int ind = DeviceCount++;
			OutstationDevice[ind].address = deviceID;
			for (i = 0; i < 8; ++i)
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
					if (DeviceCount == 10)
					{
						MessageBox.Show("The maximum number of outstations allowed is " + DeviceCount.ToString() + ". Please delete a device before continuing.");
						return;
					}
					RTU = DeviceCount++;
					OutstationDevice[RTU].address = LastAddress = PointInfo[i].address;
					for (ind = 0; ind < 8; ++ind)
					{
						OutstationDevice[RTU].LowestIndexIntoPointArray[ind] = OutstationDevice[RTU].LowestDNPIndex[ind] = 65536;
						OutstationDevice[RTU].HighestIndexIntoPointArray[ind] = OutstationDevice[RTU].HighestDNPIndex[ind] = -1;
					}
					OutstationDevice[RTU].LowestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimPointTypes - 1] = i;  // initialize with first point of each RTU
					LastType = -1;
				}
				OutstationDevice[RTU].HighestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimPointTypes - 1] = i;  // initialize with final point of each RTU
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

			for (i = 0; i < (int)OutstationSimulationPointTypes.OutSimPointTypes; ++i)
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
					if (PointCount >= 2500)
					{
						MessageBox.Show("Maximum points supported are " + 2500.ToString());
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
