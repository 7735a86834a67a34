/*
 * Runs a strip-chart trend view that follows a small fixed set of points (binary, double binary,
 * frozen counter or analog) from one or more outstations. It also declares the enums and structs
 * that the rest of the form shares for outstation state, transmit requests and scripts. InitTrend
 * has to run first: it builds the per-slot controls, adds them, lays out the columns, sizes the
 * panel and clears every slot. Readings come in through TrendValue, which finds the slot, scales
 * or turns the reading into a delta, and keeps a time-weighted value. Each TrendOneSecondTick
 * counts a second; after SecondsPerSample of them it stores one averaged sample per slot in a ring
 * buffer, and every SamplesPerPlot samples UpdateTrendView redraws the history with the newest
 * sample at the top. Editing a column's outstation, index or type text turns that slot off, and a
 * right-click or SelectTrendPoint turns it back on through SetupTrendPoint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;

namespace DNPStack
{
	public partial class MainForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Category that a message-to-send entry is grouped under, held in
        /// MessagesToSendInfo_t.DisplayTypeClass.
        /// </summary>
        public enum DisplayTypeClass_e { DataLink, Other, Class, Read, Control, Freeze, Time, File, Script };

		/// <summary>
		/// An enum used as a table of pixel coordinates and sizes, so each member must be cast to
		/// int before use; rows start at secondLine_y and are lineYDelta apart.
		/// </summary>
		public enum ErrorPosition {title_x=850, never_x=900, once_x=950, always_x=990, occasionally_x=1050, title_y=20, secondLine_y=50, lineYDelta=35, errorTypeTitle_x=800,Width=350};

		/// <summary>
		/// Bookkeeping that a master keeps for each outstation: flags for exchanges still in
		/// progress, integer counters and indexes, and the open file stream with its mode.
		/// </summary>
		public struct OutstationsForMaster_t
		{
			public bool ACK_For_FCB_Expected;
			public bool FileIsOpen;
			public bool EnableUnsolicitedSent;
			public bool LastSentWasRestart;
			public bool ReadingDirectory;
			public bool KeepAliveGenerated;
			public int IndexForResetLink,IndexForClearRestart, IndexForSerialTimeSync, IndexForLANTimeSync, 
				       IndexForLinkStatus,IndexForEnableUnsolicited, IndexForDisableUnsolicited, 
				       IndexForStatusOfLink, ApplicationSeq, Address, FileHandle,FCBState,KeepAliveTimer;
			public FileStream fs;
			public File_Operational_Mode fm;
		}

		public enum MergeClass_e	{ None, Read, SBO, Direct, DirectNoack, SelectOnly, OperateOnly, DoNotShow};
		public enum QualifierStructures_e { NA, All, StartStop, Count, PointIndex, Variable};


			public struct MessagesToSendInfo_t 
			{
				public int PermissibleQualifierCodes;
				public MergeClass_e MergeClass;
				public DisplayTypeClass_e DisplayTypeClass;
				public string Name;
			};

        /// <summary>
        /// Members count up from ResetLink = 1, so Script ends up as 56. ACK is pinned at 57 and
        /// DisplaySize is also 57, so the two compare equal. StatusOfLink follows ACK at 58.
        /// </summary>
        public enum MessagesToSendRequestType
        {
            ResetLink=1, TestLinkStates, RequestLinkStatus, Class1230, Class123, Class0, Class1, Class2, Class3, ReadAnalogs, ReadBinary, ReadDoubleBinary,
            ReadCounter, ReadFrozenCounter, ReadBinaryOutputStatus,  ReadAnalogOutputStatus, ReadAnalogEvents, ReadBinaryEvents, ReadDoubleBinaryEvents,ReadCounterEvents,
            ReadFrozenCounterEvents, ReadAnalogDeadbands, ReadAllDeviceAttributes, ReadOctetString, WriteAnalogDeadbands,Freeze,FreezeAndClear, FreezeAtExactTime, BroadcastFreeze,
            BroadcastFreezeAndClear,BroadcastFreezeAtExactTime, SerialTimeSync,LANTimeSync,
            BinarySBO,BinaryDirect,BinaryDirectNoAck,BinarySelect,BinaryOperate,AnalogSBO,AnalogDirect,AnalogDirectNoAck,AnalogSelect,AnalogOperate,
            EnableUnsolicited,DisableUnsolicited,ClearIIN,ReadFile,WriteFile,AppendFile,DeleteFile,ReadDirectory,GetFileInformation,
            ColdRestart, ColdRestartBroadcast,AssignClass, Script, ACK=57,StatusOfLink, DisplaySize=57, MaxEntries=100
        };
        /// <summary>
        /// One transmit request: its request kinds, data-link and application-layer codes, object,
        /// qualifier, point range and values, status flags, and an attached script.
        /// </summary>
        public struct TransmitStructure_s
        {
            public MessagesToSendRequestType TransmitType;
            public MessagesToSendRequestType RealType;

            public int range1,range2,OutstationAddress,MessagesToSendRow, value,CROB,index,period,countdown,step,VariationFromScript;
            public float FloatValue;
            public bool Continuation;

            public ObjectTypes obj;
            public ApplicationFunction ApFuncCode;
            public short DLFuncCode;
            public ApplicationQualifierCodes qualifier;

            public bool active, pending, once, responseExpected, broadcast, enabled, OKToReinit, OnDemand;
            public Script_s Script;
        }
        public enum ScriptType_e { Send, Verify };
        public enum ScriptIINCheck_e { Ignore, Set, Clear };
        public enum SetOrReset_e { Undefined, Set, Reset };
        public enum VariableActions_e { Undefined, Store };
        public enum VariableComparisons_e { Undefined, Equal, NotEqual, Greater, Less };
        /// <summary>
        /// Each of DIR, PRM, FCV and FCB can be Undefined, Set or Reset, so a command can leave a
        /// control bit unspecified as a third state beside the two bit values.
        /// </summary>
        public struct ScriptCommand_s
        {
            public ScriptType_e ScriptType;
            public int Value, CROBValue, CROBIndex, Index, Variation, Range1, Range2, OutstationAddress, IINMask, FCBState, VariableIndex;
            public DataLinkFunctionCodes DLFuncCode;
            public ApplicationFunction ApFuncCode;
            public ApplicationQualifierCodes Qualifier;
            public ObjectTypes ObjectType, OtherAllowedObjectType;
            public bool SuccessDefined, FailureDefined, IndexIsVariable, ValueIsVariable, InThisMessage, TimeoutOK, TimeoutRequired, ConfirmedUserData, ChangeUserData, ChangeFCBBit;
            public VariableComparisons_e VariableComparison;
            public VariableActions_e VariableAction;
            public string AlternateLogMessage, LogMessage;
            public ScriptIINCheck_e ScriptIINCheck;
            public SetOrReset_e DIR, PRM, FCV, FCB;
        }
        /// <summary>
        /// The arrays are reference fields, so a default Script_s has ScriptCommands and Variables
        /// null until they are allocated.
        /// </summary>
        public struct Script_s
        {
            public int NextToProcess, ScriptEntries;
            public ScriptCommand_s[] ScriptCommands;
            public int[] Variables;
        }
        /// <summary>
        /// Sets ForceChange on enabled frozen-counter slots for one outstation, or for all
        /// outstations when outstation is -1. On the next TrendValue for such a slot the delta is
        /// recomputed even if the count has not moved. An unchanged count then records an increase
        /// of 0 instead of repeating the previous delta.
        /// </summary>
        public void TrendFreeze(int outstation)
		{
			for (int i = 0; i < (int)TrendEquates.number; i++)
			{
				if (TrendPointInfo[i].Enabled && TrendPointInfo[i].objType == ObjectTypes.Frozen_counter)
				{
					if (outstation == (-1) || TrendPointInfo[i].Outstation == outstation)
					{
						TrendPointInfo[i].ForceChange = true;
					}
				}
			}
		}
        /// <summary>
        /// The name, outstation, index and type controls go on TrendForm. The low/high labels and
        /// the duration label go on TrendPanel so they sit over the plot. The controls must already
        /// exist, so this runs after InitTrend has built them.
        /// </summary>
        private void ConfigureTrendPanel()
		{
			for (int w = 0; w < (int)TrendEquates.number; w++)
			{
				TrendForm.Controls.Add(NameLabel[w]);
				TrendForm.Controls.Add(TrendNameText[w]);
				TrendForm.Controls.Add(OutstationLabel[w]);
				TrendForm.Controls.Add(TrendOutstationText[w]);
				TrendForm.Controls.Add(IndexLabel[w]);
				TrendForm.Controls.Add(TrendIndexText[w]);
                TrendForm.Controls.Add(PointTypeLabel[w]);
                TrendForm.Controls.Add(TrendPointTypeCombo[w]);

				TrendPanel.Controls.Add(LowValueLabel[w]);
				TrendPanel.Controls.Add(HighValueLabel[w]);
			}
			TrendPanel.Controls.Add(TimeDurationLabel);
		}
		/// <summary>
		/// Each sample takes one pixel row in UpdateTrendView, so the panel height less 5 rows,
		/// times SecondsPerSample, gives the span shown. With 2 seconds per sample and a 305-pixel
		/// panel that is 600 s, which formats as "0:10:00".
		/// </summary>
		private string TimeOfBottomPlot()
		{
			TimeSpan LastTime = new TimeSpan(0,0,(int)TrendEquates.SecondsPerSample*(TrendPanel.Height-5));
			return LastTime.ToString("g");
		}
		/// <summary>
		/// The column pitch is label width + 20 + combo width, but never less than an equal share
		/// of the panel width less 20. For example, an 820-pixel panel split 4 ways gives 200; a
		/// 100-pixel label with a 121-pixel combo gives 241, which is used. Columns start at x = 10
		/// and step by that pitch.
		/// </summary>
		public void PositionTopOfTrendForm()
		{
			int w;
			int y = 0;
			int minx = (TrendPanel.Width-20)/(int)TrendEquates.number;
      
			xAdjustment = IndexLabel[0].Size.Width + 20 + TrendPointTypeCombo[0].Width;
			if (xAdjustment < minx)
                xAdjustment = minx;
			int width = IndexLabel[0].Size.Width;
			int x = 10;
			for (w = 0; w < (int)TrendEquates.number; w++)
            {
                // The column's left edge is also the plot's left edge in UpdateTrendView.
                TrendPointInfo[w].x = x;
                /* set up form */
                y = 5;
                NameLabel[w].Location = new Point(x, y);
                TrendNameText[w].Width = TrendPointTypeCombo[0].Width;
                // Every text box and the combo in a column sit at x + width, which is what
                // findEntryBasedOnX relies on to map an edited control back to its slot.
                TrendNameText[w].Location = new Point(x + width, y);
                y += (int)TrendEquates.height;
                OutstationLabel[w].Location = new Point(x, y);
                TrendOutstationText[w].Width = TrendPointTypeCombo[0].Width;
                TrendOutstationText[w].Location = new Point(x + width, y);
                y += (int)TrendEquates.height;
                IndexLabel[w].Location = new Point(x, y);
                TrendIndexText[w].Width = TrendPointTypeCombo[0].Width;
                TrendIndexText[w].Location = new Point(x + width, y);
                y += (int)TrendEquates.height;
                PointTypeLabel[w].Location = new Point(x, y);
                TrendPointTypeCombo[w].Location = new Point(x + width, y);

                /* set up panel */
                HighValueLabel[w].Location = LowValueLabel[w].Location = new Point(x, 1);
                x += xAdjustment;
            }
				// y is still the row of the point-type combo here. topY, one row below it, is
				// where NewTrendSize puts the top of TrendPanel.
				TimeDurationLabel.Location = new Point(x+width/2,y);
				topY = y + (int)TrendEquates.height;
				for (w = 0; w < (int)TrendEquates.number; w++)
				{
					TrendPointInfo[w].y = topY+10;
				}
		}
		/// <summary>
		/// These control arrays are indexed by trend slot, the same as TrendPointInfo and
		/// TrendColor.
		/// </summary>
		private Label[] NameLabel = new Label[(int)TrendEquates.number];
		private Label[] OutstationLabel = new Label[(int)TrendEquates.number];
		private Label[] IndexLabel = new Label[(int)TrendEquates.number];
		private Label[] PointTypeLabel = new Label[(int)TrendEquates.number];
		private Label[] HighValueLabel = new Label[(int)TrendEquates.number];
		private Label[] LowValueLabel = new Label[(int)TrendEquates.number];
		private Label TimeDurationLabel = new Label();
		private TextBox[] TrendNameText = new TextBox[(int)TrendEquates.number];
		private TextBox[] TrendOutstationText = new TextBox[(int)TrendEquates.number];
		private TextBox[] TrendIndexText = new TextBox[(int)TrendEquates.number];
		private ComboBox[] TrendPointTypeCombo = new ComboBox[(int)TrendEquates.number];
		private Color[] TrendColor = new Color[(int)TrendEquates.number];
		/// <summary>
		/// Samples left before the next redraw; UpdateTrendView sets it back to SamplesPerPlot.
		/// </summary>
		private int SamplesUntilPlot;
		/// <summary>
		/// Column pitch in pixels, set by PositionTopOfTrendForm; UpdateTrendView also uses it to
		/// find each plot's right edge.
		/// </summary>
		private int xAdjustment;
		/* the trend point type combo: entry 0 is no point, then the types TrendValue plots */
		private ObjectTypes[] PointObjectTypes = { ObjectTypes.Nothing, ObjectTypes.Binary_input, ObjectTypes.Double_input, ObjectTypes.Frozen_counter, ObjectTypes.Analog_input };
		/// <summary>
		/// Runs parallel to PointObjectTypes: a combo's SelectedIndex picks from both, so the two
		/// must keep the same order and length.
		/// </summary>
		private string[] PointTypeNames = { "None", "Binary", "Double Binary", "Frozen Counter", "Analog" };
		/// <summary>
		/// Order matters here. The controls must exist before ConfigureTrendPanel adds them, and
		/// the layout has to set topY before NewTrendSize. SetupTrendPoints(true) then finds every
		/// combo at None and leaves all slots off and grayed.
		/// </summary>
		public void InitTrend()
		{
			int i,w;
			TrendPointInfo = new TrendPoint_t[(int)TrendEquates.number];
			TrendSecond = 0;
			SamplesUntilPlot = (int)TrendEquates.SamplesPerPlot;
			TrendColor[0] = Color.Red;
			TrendColor[1] = Color.Blue;
			TrendColor[2] = Color.Green;
			TrendColor[3] = Color.Purple;
			for (w = 0; w < (int)TrendEquates.number; w++)
			{
				// One-based number for the index label; i is reused below as the combo loop
				// counter.
				i = w + 1;
				// Values is a ring buffer: ValueIndex is the next slot to write and ValueCount is
				// how many entries are filled, capped at Samples.
				TrendPointInfo[w].Values = new int[(int)TrendEquates.Samples];/* maximum values on one plot is 200 x 4 */
				TrendPointInfo[w].Enabled = TrendPointInfo[w].ForceChange = TrendPointInfo[w].OKToPlot = false;
				TrendPointInfo[w].ValueIndex = TrendPointInfo[w].ValueCount = 0;
				/* The following are labels, mostly for initial position reasons */
				NameLabel[w] = new Label();
				NameLabel[w].Text = "Name";
				NameLabel[w].ForeColor = TrendColor[w];
				NameLabel[w].Width = (int)TrendEquates.LabelWidth; /* Name is short, so will not mess up the difference in column widths */
				OutstationLabel[w] = new Label();
				OutstationLabel[w].Text = "Outstation";
				OutstationLabel[w].ForeColor = TrendColor[w];
				OutstationLabel[w].Width = (int)TrendEquates.LabelWidth; /* Name is short, so will not mess up the difference in column widths */
				IndexLabel[w] = new Label();
				IndexLabel[w].Text = "Point Index " + i.ToString();
				IndexLabel[w].ForeColor = TrendColor[w];
				IndexLabel[w].Width = (int)TrendEquates.LabelWidth; /* Name is short, so will not mess up the difference in column widths */
				PointTypeLabel[w] = new Label();
				PointTypeLabel[w].Width = (int)TrendEquates.LabelWidth; /* Name is short, so will not mess up the difference in column widths */
				PointTypeLabel[w].ForeColor = TrendColor[w];
                PointTypeLabel[w].Text = "Point Type";
				/****************************/
				TrendOutstationText[w] = new TextBox(); /* Destination for trending info */
				TrendOutstationText[w].Width = (int)TrendEquates.TextWidth;
				TrendOutstationText[w].ForeColor = TrendColor[w];
                TrendOutstationText[w].TextChanged += new EventHandler(TrendTextChanged);
				TrendOutstationText[w].MouseUp += new MouseEventHandler(TrendTextMouseUp);
				//Many events possible, but the main one is to turn off the trend for the point.
				/*****************************/
				TrendNameText[w] = new TextBox();/* Destination for trending info */
				TrendNameText[w].ForeColor = TrendColor[w];
				TrendNameText[w].Width = (int)TrendEquates.TextWidth;
                TrendNameText[w].MouseUp += new MouseEventHandler(TrendTextMouseUp);
                this.tp.SetToolTip(this.TrendNameText[w], "Trend point name, for display only");

                TrendIndexText[w] = new TextBox();/* Destination for trending info  */
				TrendIndexText[w].Width = (int)TrendEquates.TextWidth;
				TrendIndexText[w].ForeColor = TrendColor[w];
                TrendIndexText[w].TextChanged += new EventHandler(TrendTextChanged);
				TrendIndexText[w].MouseUp += new MouseEventHandler(TrendTextMouseUp);

				TrendPointTypeCombo[w] = new ComboBox();  /* Destination for trending info  */
                for (i=0;i<(int)TrendEquates.SupportedPointTypes;i++)
                    TrendPointTypeCombo[w].Items.Add(PointTypeNames[i]);
                TrendPointTypeCombo[w].Width = (int)TrendEquates.TextWidth;
                // The index is set before TrendComboChanged is attached, so this first selection
                // does not turn the slot off.
                TrendPointTypeCombo[w].SelectedIndex = 0;
				TrendPointTypeCombo[w].ForeColor = TrendColor[w];
                TrendPointTypeCombo[w].TextChanged += new EventHandler(TrendComboChanged);
                /****************************/
                HighValueLabel[w] = new Label();
				LowValueLabel[w] = new Label();
                HighValueLabel[w].Text = LowValueLabel[w].Text = "";
				HighValueLabel[w].BackColor = LowValueLabel[w].BackColor = TrendColor[w];
				HighValueLabel[w].ForeColor = LowValueLabel[w].ForeColor = Color.White;
				HighValueLabel[w].AutoSize = LowValueLabel[w].AutoSize = true;
                this.tp.SetToolTip(this.LowValueLabel[w], "Lowest value recorded for this point");
                this.tp.SetToolTip(this.HighValueLabel[w], "Largest value recorded for this point");

            }
			TimeDurationLabel.Text = "";
			TimeDurationLabel.BackColor = Color.Black;
			TimeDurationLabel.ForeColor = Color.White;
			TimeDurationLabel.AutoSize = true;
            this.tp.SetToolTip(this.TimeDurationLabel, "Time duration between first and last plotted point");

            TrendPanel.BorderStyle = BorderStyle.FixedSingle;
			ConfigureTrendPanel();
			PositionTopOfTrendForm(); /* sets topY, which NewTrendSize places the panel below */
			NewTrendSize();
			TrendPanel.Visible = true;
			SetupTrendPoints(true);
		}
        /// <summary>
        /// Compares against the name box X, which all text boxes and the combo in a column share.
        /// Returns the first matching slot, or -1.
        /// </summary>
        private int findEntryBasedOnX(int x)
        {
            for (int i = 0; i < (int)TrendEquates.number; i++)
            {
                if (this.TrendNameText[i].Location.X == x) return i;
            }
            return -1;
        }
        /// <summary>
        /// Clears the slot's flags but leaves its Values and counts as they are; UpdateTrendView
        /// skips it while Enabled is false. SetupTrendPoint later clears the history, because a
        /// disabled slot always counts as changed there.
        /// </summary>
        private void DisableTrendColumnBasedOnX(int X)
        {
            int EntryNum = findEntryBasedOnX(X);
            if (EntryNum != (-1))
            {
                TrendPointInfo[EntryNum].Enabled = TrendPointInfo[EntryNum].ForceChange = TrendPointInfo[EntryNum].OKToPlot = false;
                this.HighValueLabel[EntryNum].Text = this.LowValueLabel[EntryNum].Text = "";
            }
        }
        /// <summary>
        /// Only a right button release acts. Math.Max turns SelectedIndex -1, which typed combo
        /// text can leave, into 0 (None), so no prompt is shown. Answering Yes reads the column's
        /// texts again through SetupTrendPoint.
        /// </summary>
        private void TrendTextMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int EntryNum;
            TextBox text = sender as TextBox;
            if (e.Button == MouseButtons.Right)
            {
                EntryNum = findEntryBasedOnX(text.Location.X);
                if (EntryNum == (-1)) return;/* ignore if barked due to X position not found */
                /* if it is a new scan type then activate */
                if (PointObjectTypes[Math.Max(TrendPointTypeCombo[EntryNum].SelectedIndex, 0)] != ObjectTypes.Nothing)
                {
                    if (DialogResult.Yes == MessageBox.Show("Activate", this.TrendNameText[EntryNum].Text,
                                              MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        SetupTrendPoint(EntryNum);
                    }
                }
            }
        }
        /// <summary>
        /// The gray background marks an edit not yet applied; SetupTrendPoint sets it back to
        /// white, or to light gray if the slot stays off.
        /// </summary>
        private void TrendComboChanged(object Sender, EventArgs e)
        {
            ComboBox combo = Sender as ComboBox;
            combo.BackColor = Color.LightGray;
            DisableTrendColumnBasedOnX(combo.Location.X);
        }
        private void TrendTextChanged(object Sender, EventArgs e)
        {
            TextBox text = Sender as TextBox;
            text.BackColor = Color.LightGray;
            DisableTrendColumnBasedOnX(text.Location.X);
        }
        /// <summary>
        /// Fills the form less 25 pixels of width, and less topY plus 40 of height, then lays out
        /// again, since the minimum column pitch depends on the panel width.
        /// </summary>
        public void NewTrendSize()
        {
            TrendPanel.Size = new Size((this.TrendForm.Width - 25), (this.TrendForm.Height - topY - 40));
            TrendPanel.Location = new Point(1, topY);
            PositionTopOfTrendForm();
        }
        /// <summary>
        /// Returns the slot used, or -1 with terr saying why. The type search starts at 1, so
        /// Nothing can never be chosen. The whole table is scanned before a slot is taken, so a
        /// duplicate anywhere gives AlreadyActive. For example, with slots 0 and 2 on and no
        /// duplicate, slot 1 is filled.
        /// </summary>
        public int SelectTrendPoint(int outstation, int index, ObjectTypes objType, ref TrendActivationErrorCodes terr)
        {
            int i;
            int firstAvailable = -1;
            /* find point type, must be one of the supported vars */
            int w;
            for (w = 1; w < (int)TrendEquates.SupportedPointTypes; w++)
            {
                if (PointObjectTypes[w] == objType) break;
            }
            if (w == (int)TrendEquates.SupportedPointTypes)
            {
                terr = TrendActivationErrorCodes.CannotTrendThisPointType;
                return -1;
            }
            /* first see if already active */
            for (i = 0; i < (int)TrendEquates.number; i++)
            {
                if (TrendPointInfo[i].Enabled)
                {
                    if (TrendPointInfo[i].Outstation == outstation && TrendPointInfo[i].PointIndex == index && TrendPointInfo[i].objType == objType)
                    {
                        terr = TrendActivationErrorCodes.AlreadyActive;
                        return -1;
                    }
                }
                else
                {
                    if (firstAvailable == (-1)) firstAvailable = i;
                }
            }
            /* find empty spot */
            if (firstAvailable == (-1))
            {
                terr = TrendActivationErrorCodes.NoAvailableSlots;
                return -1;
            }
            /* Looks like we now have an inactive slot */
            TrendPointInfo[firstAvailable].Outstation = outstation;
            TrendPointInfo[firstAvailable].PointIndex = index;
            TrendPointInfo[firstAvailable].objType = objType;
            // Each of these writes can raise the change handlers, which turn the slot off, so
            // SetupTrendPoint has to come after all three.
            TrendOutstationText[firstAvailable].Text = outstation.ToString();
            TrendIndexText[firstAvailable].Text = index.ToString();
            TrendPointTypeCombo[firstAvailable].SelectedIndex = w;
            SetupTrendPoint(firstAvailable);
            terr = TrendActivationErrorCodes.Ok;
            return firstAvailable;
        }
        /// <summary>
        /// Reads the column's texts and combo. The slot is reset only when it was off or its type,
        /// outstation or index differ, so re-activating the same settings keeps the history. High
        /// starts at -100000 and low at 100000 until real values replace them. Frozen counters
        /// start with OKToPlot false until TrendValue has worked out a first delta.
        /// </summary>
        public void SetupTrendPoint(int i)
        {
            int outstation = ConvertTextToInt32(TrendOutstationText[i].Text);
            int PointIndex = ConvertTextToInt32(TrendIndexText[i].Text);
            ObjectTypes objType = PointObjectTypes[Math.Max(TrendPointTypeCombo[i].SelectedIndex, 0)];/* text typed in selects nothing: None */
            if (objType != ObjectTypes.Nothing)
            {
                if (TrendPointInfo[i].Enabled == false || TrendPointInfo[i].objType != objType ||
                    TrendPointInfo[i].Outstation != outstation || TrendPointInfo[i].PointIndex != PointIndex)
                {
                    TrendPointInfo[i].Enabled = true;
                    TrendPointInfo[i].SomethingWritten = TrendPointInfo[i].ForceChange = false;
                    TrendPointInfo[i].objType = objType;
                    TrendPointInfo[i].Outstation = outstation;
                    TrendPointInfo[i].PointIndex = PointIndex;
                    TrendPointInfo[i].ValueCount = TrendPointInfo[i].ValueIndex = 0;/* clear out old values */
                    TrendPointInfo[i].HighValue = (-100000);
                    TrendPointInfo[i].LowValue = 100000;
                    TrendPointInfo[i].OKToPlot = (objType == ObjectTypes.Frozen_counter) ? false : true;
                    ClearTrendLinkage();
                }
            }
            else
                TrendPointInfo[i].OKToPlot = TrendPointInfo[i].ForceChange = TrendPointInfo[i].Enabled = false;

            Color ColorOK = (TrendPointInfo[i].Enabled ? Color.White : Color.LightGray);
            HighValueLabel[i].Text = LowValueLabel[i].Text = "";
            TrendIndexText[i].BackColor = TrendPointTypeCombo[i].BackColor = TrendOutstationText[i].BackColor = TrendNameText[i].BackColor = ColorOK;
        }
        /// <summary>
        /// With Restart, every slot is first marked off, so each slot whose type is not None is
        /// reset with an empty history.
        /// </summary>
        public void SetupTrendPoints(bool Restart)
        {
            for (int i = 0; i < (int)TrendEquates.number; i++)
            {
                if (Restart) TrendPointInfo[i].OKToPlot = TrendPointInfo[i].ForceChange = TrendPointInfo[i].Enabled = false;
                SetupTrendPoint(i);
            }
        }
        /* Here we get a trend value (from GUI window) 
           index tells us which of the 4 points it applies to.
           Either physical point rep or virtual.

        */
        public int TrendValue(int index, int Outstation, int PointIndex, ObjectTypes objType, int PointValue, ref Color ThisColor)
        {
            ThisColor = Color.White;
            if (index < 0)
            {
                for (int i = 0; i < (int)TrendEquates.number; i++)
                {
                    if (TrendPointInfo[i].Enabled && TrendPointInfo[i].objType == objType && TrendPointInfo[i].Outstation == Outstation && TrendPointInfo[i].PointIndex == PointIndex)
                    {
                        index = i;
                        break;
                    }
                }
                if (index < 0) return -1;/* not found */
            }
            else
            {
                if (TrendPointInfo[index].Enabled == false) return -1;/* not active */
            }
            /* Enable if there has been a new/changed value */
            /* shift back by 7 if binary since we want to include the flags 
               in the value for plot purposes.  So if 128 is the minimum acceptable
               reading now, shift it to 8192 internally. This way records of
               the highest and lowest recordings for this plot will go
               beyond just the value and include the os flags
            */
            switch (TrendPointInfo[index].objType)
            {
                case ObjectTypes.Binary_input:
                case ObjectTypes.Double_input:
                    // For example, a binary reading of 1 is kept as 128; ValueBasedOnPointType
                    // shifts it back for the labels.
                    PointValue <<= 7;
                    break;
                case ObjectTypes.Frozen_counter:
                    // The count is kept to 16 bits, and the delta wraps at 65536. From 65530 to 4,
                    // for example, the delta is 65536 + 4 - 65530 = 10.
                    PointValue &= 0xffff;
                    if (TrendPointInfo[index].SomethingWritten == false)/* initialize to something that goes nowhere if this is the first instance */
                    {
                        TrendPointInfo[index].CurrentValue = TrendPointInfo[index].LastValue = TrendPointInfo[index].AccumulatedValue = PointValue;
                        TrendPointInfo[index].SomethingWritten = true;
                    }
                    if (TrendPointInfo[index].CurrentValue != PointValue || TrendPointInfo[index].ForceChange == true)
                    {
                        TrendPointInfo[index].ForceChange = false;
                        if (PointValue >= TrendPointInfo[index].CurrentValue)
                            TrendPointInfo[index].AccumulatedValue = PointValue - TrendPointInfo[index].CurrentValue;
                        else
                            TrendPointInfo[index].AccumulatedValue = 65536 + PointValue - TrendPointInfo[index].CurrentValue;
                        TrendPointInfo[index].CurrentValue = PointValue;
                        TrendPointInfo[index].OKToPlot = true;
                    }
                    // From here on the counter trends its latest delta, not the raw count.
                    PointValue = TrendPointInfo[index].AccumulatedValue;
                    break;
                case ObjectTypes.Analog_input:
                    break;
            }
            /* Restart count if change of value */
            if (TrendPointInfo[index].LastValue != PointValue || TrendPointInfo[index].SomethingWritten == false)
            {
                TrendPointInfo[index].LastValue = PointValue;
                /* If this is not the first time since the last save, then re-average the Accumulated value */
                if (TrendPointInfo[index].SomethingWritten)
                    TrendPointInfo[index].AccumulatedValue = (TrendPointInfo[index].AccumulatedValue * TrendSecond + PointValue) / (TrendSecond + 1);
                else/* this is the first, so no averaging needed */
                {
                    TrendPointInfo[index].SomethingWritten = true;
                    /* just these accesses count for high and low.  Doing any more makes them appear to hide behind other stuff */
                    TrendPointInfo[index].LastValue = TrendPointInfo[index].AccumulatedValue = PointValue;
                    TrendPointInfo[index].HighValue = TrendPointInfo[index].LowValue = PointValue;
                }
                // Records the second of the change for the time weighting in TrendOneSecondTick.
                // For example, a change at TrendSecond 3 stores 4; at a 10-second sample the
                // result is (Accumulated*4 + LastValue*6)/10, truncated.
                TrendPointInfo[index].AccumulatedValueTimer = TrendSecond + 1;/* +1, so zero doesn't count as a trigger for writing to the queue */
            }
            ThisColor = TrendColor[index];/* send back the color to Binary or Analogs, so the source point of this plot may be displayed
                                     as the same color */
            return index;
        }
        /// <summary>
        /// Maps a value straight across the range from LeftEdge to RightEdge. For example, with low
        /// 0, high 100 and edges 10 and 209, value 50 gives 50*200/100 + 10 = 110. If high is not
        /// above low, the middle is returned. The long cast keeps the product from overflowing for
        /// shifted binaries.
        /// </summary>
        private int HorizontalPlotPosition(int value, int TrendIndex, int LeftEdge, int RightEdge)
        {
            int usable_pixels = RightEdge - LeftEdge + 1;
            int usable_value = TrendPointInfo[TrendIndex].HighValue - TrendPointInfo[TrendIndex].LowValue;
            if (usable_value <= 0) return (LeftEdge + RightEdge) / 2;
            return (int)((long)(value - TrendPointInfo[TrendIndex].LowValue) * usable_pixels / usable_value) + LeftEdge;
        }
        /// <summary>
        /// Undoes the 7-bit shift that TrendValue applies to binary and double-binary readings.
        /// </summary>
        private string ValueBasedOnPointType(int Value, ObjectTypes objType)
        {
            if (objType == ObjectTypes.Double_input || objType == ObjectTypes.Binary_input)
                Value = Value >> 7;
            return Value.ToString();
        }
        /// <summary>
        /// Invalidate followed by Update repaints the panel at once, clearing the old lines before
        /// new ones are drawn over it.
        /// </summary>
        public void UpdateTrendView()
        {
            int TrendIndex;
            int LeftEdge, RightEdge;
            int x, x0, xinc, y, y0, yinc, v, nextV;
            int bottom = TrendPanel.Height - 2;
            int leftx;
            TrendPanel.Invalidate();
            TrendPanel.Update();
            this.TimeDurationLabel.Text = TimeOfBottomPlot();
            TimeDurationLabel.Location = new Point((TrendPanel.Width - this.TimeDurationLabel.Width) / 2, TrendPanel.Height - 10 - this.TimeDurationLabel.Height);

            SamplesUntilPlot = (int)TrendEquates.SamplesPerPlot;/*  reinitialize back to where it was */
            for (TrendIndex = 0; TrendIndex < (int)TrendEquates.number; TrendIndex++)
            {
                if (TrendPointInfo[TrendIndex].Enabled && TrendPointInfo[TrendIndex].ValueCount > 0)
                {
                    LeftEdge = TrendPointInfo[TrendIndex].x;
                    RightEdge = LeftEdge + xAdjustment - 10;/* fits between where the next one starts - some elbow room */
                    // Starts at the newest sample, just behind ValueIndex, wrapping to Samples - 1
                    // when ValueIndex is 0.
                    xinc = TrendPointInfo[TrendIndex].ValueIndex - 1;
                    if (xinc < 0) xinc = (int)TrendEquates.Samples - 1;
                    y0 = yinc = 1;
                    v = TrendPointInfo[TrendIndex].Values[xinc];/* initial x on line */
                    leftx = x0 = x = HorizontalPlotPosition(v, TrendIndex, LeftEdge, RightEdge);
                    LowValueLabel[TrendIndex].Text = ValueBasedOnPointType(TrendPointInfo[TrendIndex].LowValue, TrendPointInfo[TrendIndex].objType);
                    HighValueLabel[TrendIndex].Text = ValueBasedOnPointType(TrendPointInfo[TrendIndex].HighValue, TrendPointInfo[TrendIndex].objType);

                    LowValueLabel[TrendIndex].Location = new Point(LeftEdge, TrendPanel.Height / 2);
                    HighValueLabel[TrendIndex].Location = new Point(RightEdge - HighValueLabel[TrendIndex].Width, TrendPanel.Height / 2);
                    // Walks back through the history one pixel row per sample, stopping at
                    // ValueCount samples or at the bottom of the panel.
                    for (y = 1; y < TrendPointInfo[TrendIndex].ValueCount && yinc < bottom; y++)
                    {
                        xinc--;
                        yinc++;
                        if (xinc < 0) xinc = (int)TrendEquates.Samples - 1;
                        nextV = TrendPointInfo[TrendIndex].Values[xinc];
                        // While the value holds, the line stays at x0; on a change, a vertical run
                        // is drawn to the row above, then a slanted step to the new x.
                        if (nextV != v)/* write line */
                        {
                            v = nextV;
                            drawTrendline(x0, y0, x0, yinc - 1, 1, TrendColor[TrendIndex]);
                            /* draw horizontal to next position */
                            leftx = x = HorizontalPlotPosition(v, TrendIndex, LeftEdge, RightEdge);
                            drawTrendline(x0, yinc - 1, x, yinc, 1, TrendColor[TrendIndex]);
                            x0 = x;
                            y0 = yinc;
                        }
                    }
                    // Finishes the last run down to the final row reached.
                    drawTrendline(x0, y0, leftx, yinc, 1, TrendColor[TrendIndex]);
                }
            }
        }
        /// <summary>
        /// Each call counts one second. Once SecondsPerSample is reached, each slot that is on, has
        /// a value and may plot stores one time-weighted sample, then TrendSecond goes back to 0.
        /// </summary>
        public void TrendOneSecondTick()
        {
            int i, TrendSample;
            if (++TrendSecond >= (int)TrendEquates.SecondsPerSample)
            {
                for (i = 0; i < (int)TrendEquates.number; i++)
                {
                    if (TrendPointInfo[i].Enabled && TrendPointInfo[i].SomethingWritten && TrendPointInfo[i].OKToPlot)
                    {
                        TrendPointInfo[i].AccumulatedValue = (TrendPointInfo[i].AccumulatedValue * TrendPointInfo[i].AccumulatedValueTimer +
                                                                  TrendPointInfo[i].LastValue * (TrendSecond - TrendPointInfo[i].AccumulatedValueTimer)) / TrendSecond;
                        // ValueIndex moves on and wraps to 0 at Samples; ValueCount grows until it
                        // is full.
                        TrendSample = TrendPointInfo[i].ValueIndex++;
                        if (TrendPointInfo[i].ValueIndex >= (int)TrendEquates.Samples) TrendPointInfo[i].ValueIndex = 0;
                        if (TrendPointInfo[i].ValueCount < (int)TrendEquates.Samples)
                            TrendPointInfo[i].ValueCount++;
                        TrendPointInfo[i].Values[TrendSample] = TrendPointInfo[i].AccumulatedValue;
                        // The next period starts from the value currently held, with the timer at
                        // 0 so the weighting counts the whole period.
                        TrendPointInfo[i].AccumulatedValue = TrendPointInfo[i].LastValue;
                        TrendPointInfo[i].AccumulatedValueTimer = 0;
                        // The check uses the held value just copied in above, not the averaged
                        // sample stored in Values.
                        if (TrendPointInfo[i].LowValue > TrendPointInfo[i].AccumulatedValue) TrendPointInfo[i].LowValue = TrendPointInfo[i].AccumulatedValue;
                        if (TrendPointInfo[i].HighValue < TrendPointInfo[i].AccumulatedValue) TrendPointInfo[i].HighValue = TrendPointInfo[i].AccumulatedValue;
                    }
                }
                /* time to update Trending Display */
                if (--SamplesUntilPlot <= 0)
                {
                    UpdateTrendView();
                }
                TrendSecond = 0;
            }
        }
        /// <summary>
        /// Static, so shared by every MainForm instance.
        /// </summary>
        private static readonly Object EventInsertionLock = new Object();
        private static readonly Object ShowMessageLock = new Object();
        /// <summary>
        /// Pixel constants for the form layout, cast to int where they are used.
        /// </summary>
        private enum FormRegion { margin = 5, adjutmentForBorder = 15, minimumSize = 500 }
	}
}
