/*
 * Saves the form's settings to a tagged text configuration file, and keeps the recently used
 * configuration list in the File menu. It also loads, records and names the hex message files that
 * the message views replay. SaveConfigFile writes one tag per checked option and one <Name::value>
 * tag per text field, grid cell and form position, then moves the file to the top of the recent
 * list. loadCMSGFile reads the message file line by line and feeds each frame to dnp, while
 * WriteToMessagesSaveFile writes lines in that same layout. The SaveMessages check box owns
 * MessagesFileWriter: opening, closing and renaming all go through SaveMessagesCheckChanged.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace DNPStack
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The file-name part, without its folder, of the message file last loaded or named; both
		/// file dialogs use it as their default name. Empty means no default for the open dialog.
		/// </summary>
		private string MessagesFileShortName = "";

		/// <summary>
		/// Overwrites fname with the current settings. Each checked option is written as a bare
		/// &lt;Tag&gt;, and each value as &lt;Name::value&gt;. Line breaks only group the tags, so
		/// a reader has to find tags by name, not by line. After writing, the file is closed, the
		/// user is told where it went, and the name becomes the current configuration and moves to
		/// the top of the recent-files menu.
		/// </summary>
		public void SaveConfigFile(string fname)
		{
			using (System.IO.StreamWriter cfile = System.IO.File.CreateText(fname))
			{
				if (UseTCPOnly.Checked)  {
					cfile.Write("<UseTCPOnly>");
				}

				if (UseSerial.Checked)  {
					cfile.Write("<UseSerial>");
				}

				if (UseJustUDP.Checked)  {
					cfile.Write("<UseJustUDP>");
				}

				if (UseUDPandTCP.Checked)  {
					cfile.Write("<UseUDPandTCP>");
				}
				
				if (UseUDPForBroadcast.Checked)  {
					cfile.Write("<UseUDPForBroadcast>");
				}
				
				if (UseDualEndpoint.Checked)  {
					cfile.Write("<UseDualEndpoint>");
				}
				
				// IP addresses 
				
				cfile.WriteLine("<MasterIPAddress::" + MasterIPAddress.Text + "> <OutstationIPAddress::" + OutstationIPAddress.Text + "> <BaudRate::" + BaudRate.Text + ">");
				
				cfile.WriteLine("<FontSize::" + FontSize.Text + ">");
				cfile.Write("<ReadWriteFolder::");
				
				// Each ':' and '\' in the folder path is written with a backslash before it. For
				// example, C:\Data is written as C\:\\Data. A reader gets the path back by
				// dropping each backslash that comes before another character.
				string f = FileReadWriteLocationtextBox.Text;
				
				 for (int i = 0; i < f.Length; i++)	{
					char c = f[i];
					if ((c == ':')||(c == '\\'))	{
						cfile.Write("\\");
					}
					cfile.Write(c.ToString());
				}
				
				cfile.WriteLine(">");
				
				if (ss1.Checked)  {
					cfile.Write("<ss1>");
				}
				
				if (ss2.Checked)  {
					cfile.Write("<ss2>");
				}

				if (ss3.Checked)  {
					cfile.Write("<ss3>");
				}
				
				if (ssnone.Checked)  {
					cfile.Write("<ssnone>");
				}

				if (ssframe.Checked)  {
					cfile.Write("<ssframe>");
				}

				if (this.NoResetLinkAfterNACKNever.Checked)  {
					cfile.Write("<NoResetLinkAfterNACKNever>");
				}

				if (this.NoResetLinkAfterNACKOnce.Checked)  {
					cfile.Write("<NoResetLinkAfterNACKOnce>");
				}

				if (this.NoResetLinkAfterNACKAlways.Checked)  {
					cfile.Write("<NoResetLinkAfterNACKAlways>");
				}

				if (this.NoResetLinkAfterNACKOccasionally.Checked)  {
					cfile.Write("<NoResetLinkAfterNACKOccasionally>");
				}
				
				if (this.NoAckConfirmedUserDataNever.Checked)  {
					cfile.Write("<NoAckConfirmedUserDataNever>");
				}

				if (this.NoAckConfirmedUserDataOnce.Checked)  {
					cfile.Write("<NoAckConfirmedUserDataOnce>");
				}

				if (this.NoAckConfirmedUserDataAlways.Checked)  {
					cfile.Write("<NoAckConfirmedUserDataAlways>");
				}

				if (this.NoAckConfirmedUserDataOccasionally.Checked)  {
					cfile.Write("<NoAckConfirmedUserDataOccasionally>");
				}

				cfile.WriteLine(" ");

				if (CRCErrorAlways.Checked)  {
					cfile.Write("<CRCErrorAlways>");
				}
				if (CRCErrorNever.Checked)  {
					cfile.Write("<CRCErrorNever>");
				}
				if (CRCErrorOccasionally.Checked)  {
					cfile.Write("<CRCErrorOccasionally>");
				}
				if (CRCErrorOnce.Checked)  {
					cfile.Write("<CRCErrorOnce>");
				}

				if (DoNotIncrementApplSeqAlways.Checked)  {
					cfile.Write("<DoNotIncrementApplSeqAlways>");
				}
				if (DoNotIncrementApplSeqNever.Checked)  {
					cfile.Write("<DoNotIncrementApplSeqNever>");
				}
				if (DoNotIncrementApplSeqOccasionally.Checked)  {
					cfile.Write("<DoNotIncrementApplSeqOccasionally>");
				}
				if (DoNotIncrementApplSeqOnce.Checked)  {
					cfile.Write("<DoNotIncrementApplSeqOnce>");
				}

				if (SetExtraIINsNever.Checked)  {
					cfile.Write("<SetExtraIINsNever>");
				}
				if (SetExtraIINsAlways.Checked)  {
					cfile.Write("<SetExtraIINsAlways>");
				}
				if (SetExtraIINsOccasionally.Checked)  {
					cfile.Write("<SetExtraIINsOccasionally>");
				}
				if (SetExtraIINsOnce.Checked)  {
					cfile.Write("<SetExtraIINsOnce>");
				}

				if (IgnoreIINsNever.Checked)  {
					cfile.Write("<IgnoreIINsNever>");
				}
				if (IgnoreIINsAlways.Checked)  {
					cfile.Write("<IgnoreIINsAlways>");
				}
				if (IgnoreIINsOccasionally.Checked)  {
					cfile.Write("<IgnoreIINsOccasionally>");
				}
				if (IgnoreIINsOnce.Checked)  {
					cfile.Write("<IgnoreIINsOnce>");
				}

				if (NoApplConfirmErrorAlways.Checked)  {
					cfile.Write("<NoApplConfirmErrorAlways>");
				}
				if (NoApplConfirmErrorNever.Checked)  {
					cfile.Write("<NoApplConfirmErrorNever>");
				}
				if (NoApplConfirmErrorOccasionally.Checked)  {
					cfile.Write("<NoApplConfirmErrorOccasionally>");
				}
				if (NoApplConfirmErrorOnce.Checked)  {
					cfile.Write("<NoApplConfirmErrorOnce>");
				}

				if (NoApplConfirmErrorAlways.Checked)  {
					cfile.Write("<NoApplConfirmErrorAlways>");
				}
				if (NoApplConfirmErrorNever.Checked)  {
					cfile.Write("<NoApplConfirmErrorNever>");
				}
				if (NoApplConfirmErrorOccasionally.Checked)  {
					cfile.Write("<NoApplConfirmErrorOccasionally>");
				}
				if (NoApplConfirmErrorOnce.Checked)  {
					cfile.Write("<NoApplConfirmErrorOnce>");
				}
				
				cfile.WriteLine(" ");

				if (this.IIN_IgnoreNeedTime.Checked)  {
					cfile.Write("<IIN_IgnoreNeedTime>");
				}
				if (this.IIN_IgnoreDeviceRestart.Checked)  {
					cfile.Write("<IIN_IgnoreDeviceRestart>");
				}
				if (this.IIN_NeedTime.Checked)  {
					cfile.Write("<IIN_NeedTime>");
				}
				if (this.IIN_DeviceRestart.Checked)  {
					cfile.Write("<IIN_DeviceRestart>");
				}
				if (this.IIN_DeviceTrouble.Checked)  {
					cfile.Write("<IIN_DeviceTrouble>");
				}
				if (this.IIN_LocalControl.Checked)  {
					cfile.Write("<IIN_LocalControl>");
				}
				if (this.IIN_ConfigCorrupt.Checked)  {
					cfile.Write("<IIN_ConfigCorrupt>");
				}
				if (this.IIN_BufferOverflow.Checked)  {
					cfile.Write("<IIN_BufferOverflow>");
				}
				
				cfile.WriteLine(" ");
				
				if (BinaryEventEnabled.Checked)  {
					cfile.Write("<BinaryEventEnabled> ");
				}
				if (AnalogEventEnabled.Checked)  {
					cfile.Write("<AnalogEventEnabled> ");
				}
				if (FrozenEventEnabled.Checked)  {
					cfile.Write("<FrozenEventEnabled> ");
				}
				if (CounterEventEnabled.Checked)  {
					cfile.Write("<CounterEventEnabled> ");
				}
				
				if (BinaryEventsWithTime.Checked)  {
					cfile.Write("<BinaryEventsWithTime> ");
				}
				if (AnalogEventsWithTime.Checked)  {
					cfile.Write("<AnalogEventsWithTime> ");
				}
				if (FrozenEventsWithTime.Checked)  {
					cfile.Write("<FrozenEventsWithTime> ");
				}
				if (CounterEventsWithTime.Checked)  {
					cfile.Write("<CounterEventsWithTime> ");
				}
				
				cfile.WriteLine(" ");

				if (VAny.Checked)  {
					cfile.Write("<VAny>");
				}
				if (VWithFlags.Checked)  {
					cfile.Write("<VWithFlags>");
				}
				if (VNoFlags.Checked)  {
					cfile.Write("<VNoFlags>");
				}
				if (VWithTime.Checked)  {
					cfile.Write("<VWithTime>");
				}
				if (VWithRelativeTime.Checked)  {
					cfile.Write("<VWithRelativeTime>");
				}
				
				if (UseFloat.Checked)  {
					cfile.Write("<UseFloat>");
				}
				if (Use32Bit.Checked)  {
					cfile.Write("<Use32Bit>");
				}
				if (Use16Bit.Checked)  {
					cfile.Write("<Use16Bit>");
				}
				if (UseAny.Checked)  {
					cfile.Write("<UseAny>");
				}
				cfile.WriteLine(" ");

				cfile.WriteLine("<Master::" + MasterDNPAdrs.Text + "><Outstation::" + OutstationDNPAdrs.Text + ">");
				
				if (OutstationAnalog16Bit.Checked)  {
					cfile.Write("<OutstationAnalog16Bit>");
				}
				if (OutstationAnalog32Bit.Checked)  {
					cfile.Write("<OutstationAnalog32Bit>");
				}
				if (OutstationAnalogFloat.Checked)  {
					cfile.Write("<OutstationAnalogFloat>");
				}
				
				if (OutstationCounter16Bit.Checked)  {
					cfile.Write("<OutstationCounter16Bit>");
				}
				if (OutstationCounter32Bit.Checked)  {
					cfile.Write("<OutstationCounter32Bit>");
				}
				
				if (AllowBinarySBO.Checked)  {
					cfile.Write("<AllowBinarySBO>");
				}
				if (AllowBinaryDirect.Checked)  {
					cfile.Write("<AllowBinaryDirect>");
				}
				if (AllowAnalogSBO.Checked)  {
					cfile.Write("<AllowAnalogSBO>");
				}
				if (AllowAnalogDirect.Checked)  {
					cfile.Write("<AllowAnalogDirect>");
				}

				cfile.Write("\n");

				cfile.Write("<SBODelay::" + SBODelay.Text + ">");

				cfile.Write("<SBOTimeout::" + SBOTimeout.Text + ">");

				cfile.Write("<AnalogDeadbandText::" + AnalogDeadbandText.Text + ">");

				cfile.Write("<CounterDeadbandText::" + CounterDeadbandText.Text + ">");

				cfile.WriteLine("<ColdRestartTimeText::" + ColdRestartTimeText.Text + ">");
				
				cfile.WriteLine("<ApplSizeText::" + ApplSizeText.Text + ">");

				if (AnalogEventsWithTime.Checked)  {
					cfile.Write("<AnalogEventsWithTime>");
				}
				
				if (ConfirmedUserData.Checked)  {
					cfile.Write("<ConfirmedUserData>");
				}
				if (Unsolicited.Checked)  {
					cfile.Write("<Unsolicited>");
				}

				if (OutstationResetLinkAtStartup.Checked)  {
					cfile.Write("<OutstationResetLinkAtStartup>");
				}

				cfile.Write(" <KeepAliveTimer::" + KeepAliveTimer.Text + ">");
				cfile.Write("\n");

				if (AnalogInClass0.Checked)  {
					cfile.Write("<AnalogInClass0>");
				}
				if (BinaryInClass0.Checked)  {
					cfile.Write("<BinaryInClass0>");
				}
				if (CounterInClass0.Checked)  {
					cfile.Write("<CounterInClass0>");
				}
				if (FrozenInClass0.Checked)  {
					cfile.Write("<FrozenInClass0>");
				}

				if (UseLocalTime.Checked)  {
					cfile.Write("<UseLocalTime>");
				}
				if (UseUTCTime.Checked)  {
					cfile.Write("<UseUTCTime>");
				}
				if (AlwaysSyncSerial.Checked)  {
					cfile.Write("<AlwaysSyncSerial> ");
				}

				cfile.Write("\n");

				if (AnalogStatusInGroup0.Checked)  {
					cfile.Write("<AnalogStatusInGroup0> ");
				}
				if (BinaryStatusInGroup0.Checked)  {
					cfile.Write("<BinaryStatusInGroup0> ");
				}
				if (CounterWithFlags.Checked)  {
					cfile.Write("<CounterWithFlags> ");
				}
				if (FrozenWithFlags.Checked)  {
					cfile.Write("<FrozenWithFlags> ");
				}
				if (AnalogWithFlags.Checked)  {
					cfile.Write("<AnalogWithFlags> ");
				}
				if (BinaryWithFlags.Checked)  {
					cfile.Write("<BinaryWithFlags> ");
				}
				cfile.Write("\n");

				// The row count comes first. Then each row opens with <Row::index> and holds one
				// <ColumnName::value> tag per cell. Cells whose Value is null are left out, so a
				// reader must match cells by column name, not by position.
				cfile.WriteLine("<MessagesToSend::" + MessagesToSend.Rows.Count + ">");
				
				for (int i = 0; i < MessagesToSend.Rows.Count; i++)	{
					cfile.Write("<Row::" + i + ">");
					for (int j = 0; j < MessagesToSend.Columns.Count; j++)	{
						if (MessagesToSend[j, i].Value != null)
							cfile.Write("<" + MessagesToSend.Columns[j].Name + "::" + MessagesToSend[j, i].Value.ToString() + ">");
					}
					cfile.Write("\n");
				}

				// Uses the same layout as MessagesToSend, except that each row is marked
				// <RRow::index> so the two tables can be told apart.
				cfile.WriteLine("<RTUSimulation::" + RTUSimulation.Rows.Count + ">");
				
				for (int i = 0; i < RTUSimulation.Rows.Count; i++)	{
					cfile.Write("<RRow::" + i + ">");
					for (int j = 0; j < RTUSimulation.Columns.Count; j++)	{
						if (RTUSimulation[j, i].Value != null)
							cfile.Write("<" + RTUSimulation.Columns[j].Name + "::" + RTUSimulation[j, i].Value.ToString() + ">");
					}
					cfile.Write("\n");
				}

				if(ShowDL.Checked)
				{
					cfile.Write("<ShowDL>");
				}
				if (ShowApp.Checked)
				{
					cfile.Write("<ShowApp>");
				}
				if (ShowOctet.Checked)
				{
					cfile.Write("<ShowOctet>");
				}
				if (BlackWhite.Checked)
				{
					cfile.Write("<BlackWhite>");
				}
				
				// Each child form gets its location, its size and, when true, a Visible tag. The
				// forms other than ConfigForm and DNPForm also get a TopLevel tag.
				cfile.WriteLine("<ConfigFormX::" + ConfigForm.Location.X + "> <ConfigFormY::" + ConfigForm.Location.Y + ">");
				cfile.WriteLine("<ConfigFormHeight::" + ConfigForm.Size.Height + "> <ConfigFormWidth::" + ConfigForm.Size.Width + ">");
				if (ConfigForm.Visible)
				{
					cfile.Write("<ConfigFormVisible>");
				}

				cfile.WriteLine("\n");
				
				cfile.WriteLine("<DNPFormX::" + DNPForm.Location.X + "> <DNPFormY::" + DNPForm.Location.Y + ">");
				cfile.WriteLine("<DNPFormHeight::" + DNPForm.Size.Height + "> <DNPFormWidth::" + DNPForm.Size.Width + ">");
				if (DNPForm.Visible)
				{
					cfile.Write("<DNPFormVisible>");
				}

				cfile.WriteLine("\n");
				
				cfile.WriteLine("<MasterFormX::" + MasterForm.Location.X + "> <MasterFormY::" + MasterForm.Location.Y + ">");
				cfile.WriteLine("<MasterFormHeight::" + MasterForm.Size.Height + "> <MasterFormWidth::" + MasterForm.Size.Width + ">");
				if (MasterForm.Visible)
				{
					cfile.Write("<MasterFormVisible>");
				}
				if (MasterForm.TopLevel)
				{
					cfile.Write("<MasterFormTopLevel>");
				}

				cfile.WriteLine("\n");
				
				cfile.WriteLine("<OutstationFormX::" + OutstationForm.Location.X + "> <OutstationFormY::" + OutstationForm.Location.Y + ">");
				cfile.WriteLine("<OutstationFormHeight::" + OutstationForm.Size.Height + "> <OutstationFormWidth::" + OutstationForm.Size.Width + ">");
				if (OutstationForm.Visible)
				{
					cfile.Write("<OutstationFormVisible>");
				}
				if (OutstationForm.TopLevel)
				{
					cfile.Write("<OutstationFormTopLevel>");
				}

				cfile.WriteLine("\n");
				
				cfile.WriteLine("<MessagesFormX::" + MessagesForm.Location.X + "> <MessagesFormY::" + MessagesForm.Location.Y + ">");
				cfile.WriteLine("<MessagesFormHeight::" + MessagesForm.Size.Height + "> <MessagesFormWidth::" + MessagesForm.Size.Width + ">");
				if (MessagesForm.Visible)
				{
					cfile.Write("<MessagesFormVisible>");
				}
				if (MessagesForm.TopLevel)
				{
					cfile.Write("<MessagesFormTopLevel>");
				}

				cfile.WriteLine("\n");
				
				cfile.WriteLine("<ChangeEventsFormX::" + ChangeEventsForm.Location.X + "> <ChangeEventsFormY::" + ChangeEventsForm.Location.Y + ">");
				cfile.WriteLine("<ChangeEventsFormHeight::" + ChangeEventsForm.Size.Height + "> <ChangeEventsFormWidth::" + ChangeEventsForm.Size.Width + ">");
				if (ChangeEventsForm.Visible)
				{
					cfile.Write("<ChangeEventsFormVisible>");
				}
				if (ChangeEventsForm.TopLevel)
				{
					cfile.Write("<ChangeEventsFormTopLevel>");
				}

				cfile.WriteLine("\n");
				
				cfile.WriteLine("<TrendFormX::" + TrendForm.Location.X + "> <TrendFormY::" + TrendForm.Location.Y + ">");
				cfile.WriteLine("<TrendFormHeight::" + TrendForm.Size.Height + "> <TrendFormWidth::" + TrendForm.Size.Width + ">");
				if (TrendForm.Visible)
				{
					cfile.Write("<TrendFormVisible>");
				}
				if (TrendForm.TopLevel)
				{
					cfile.Write("<TrendFormTopLevel>");
				}

				cfile.WriteLine("\n");
				
				cfile.WriteLine("<PointViewFormX::" + PointViewForm.Location.X + "> <PointViewFormY::" + PointViewForm.Location.Y + ">");
				cfile.WriteLine("<PointViewFormHeight::" + PointViewForm.Size.Height + "> <PointViewFormWidth::" + PointViewForm.Size.Width + ">");
				if (PointViewForm.Visible)
				{
					cfile.Write("<PointViewFormVisible>");
				}
				if (PointViewForm.TopLevel)
				{
					cfile.Write("<PointViewFormTopLevel>");
				}

				cfile.WriteLine(" ");

				// Writes one line for each of the TrendEquates.number trend slots, reading the
				// four parallel control arrays at the same index.
				for (int i = 0; i < (int)TrendEquates.number; i++)
				{
					cfile.Write("<TrendIndex::" + i + "> ");
					cfile.Write("<TrendNameText::" + TrendNameText[i].Text + "> ");
					cfile.Write("<TrendIndexText::" + TrendIndexText[i].Text + "> ");
					cfile.Write("<TrendOutstationText::" + TrendOutstationText[i].Text + "> ");
					cfile.Write("<TrendPointTypeCombo::" + TrendPointTypeCombo[i].Text + "> ");
					cfile.WriteLine(" ");
				}
				// Unlike the other grids, this one writes every cell, one per line, with no row
				// index or column name. A null Value concatenates as empty text, giving
				// <PointNameDataGridColumn::>, so a reader must rely on the column order alone.
				for (int i = 0; i < PointNameDataGrid.Rows.Count; i++)
				{
					cfile.WriteLine("<PointNameDataGridRow>");
					for (int j = 0; j < PointNameDataGrid.Columns.Count; j++)
					{
						cfile.WriteLine("<PointNameDataGridColumn::" + PointNameDataGrid[j, i].Value + ">");
					}
				}

				cfile.Close();
				
				System.Windows.Forms.MessageBox.Show("Configuration saved to "+fname);
				// Runs only after the write has finished. An exception while creating or writing
				// the file skips both the message and the recent-files update.
				SaveRememberedFiles(ref fname);
			}

			return;
		}
		private void FileReadWriteLocationClick(object sender, System.EventArgs e)
		{
			System.Windows.Forms.FolderBrowserDialog fbf;
			fbf = new System.Windows.Forms.FolderBrowserDialog();
			// A cancelled dialog or a blank selection leaves the current folder text unchanged.
			if (fbf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				if (!string.IsNullOrWhiteSpace(fbf.SelectedPath))
				{
					FileReadWriteLocationtextBox.Text=fbf.SelectedPath;
				}
			}
		}
		
		/// <summary>
		/// Matches three-letter English month abbreviations exactly and case-sensitively. Any
		/// string that does not match one of the first eleven returns 12.
		/// </summary>
		int MonthString(string str)
		{
			if (str=="Jan") return 1;
			if (str=="Feb") return 2;
			if (str=="Mar") return 3;
			if (str=="Apr") return 4;
			if (str=="May") return 5;
			if (str=="Jun") return 6;
			if (str=="Jul") return 7;
			if (str=="Aug") return 8;
			if (str=="Sep") return 9;
			if (str=="Oct") return 10;
			if (str=="Nov") return 11;
			else return 12;
		}
		
		/// <summary>
		/// Parses the bracketed time at the start of a message-file line and skips index 0, the
		/// '['. It reads the day digits, skips one character, and takes the next three characters
		/// as the month. It then skips four characters (the month and one separator), reads the
		/// year, skips any non-digits, and reads hour, minute and second, each followed by one
		/// skipped separator. Digits build up as value*10+digit, so '1' then '5' gives 1*10+5 = 15.
		/// </summary>
		DateTime DTFromString(string line)
		{
			int j = 1;
			int day=0,month=0,year =0,hour=0,min=0,sec=0;
			
			while ((j<line.Length)&&((line[j]>='0')&&(line[j]<='9')))
			{
				day = day*10+(line[j++]-0x30);
			}
			++j;
			
			month = MonthString(line.Substring(j,3));
			j += 4;
			while ((j<line.Length)&&((line[j]>='0')&&(line[j]<='9')))	{
				year = year*10+(line[j++]-0x30);
			}
			
			while ((j<line.Length)&&((line[j] < '0') || (line[j] > '9')))	{
				j++;
			}
			
			while ((j<line.Length)&&((line[j]>='0')&&(line[j]<='9')))	{
				hour = hour*10+(line[j++]-0x30);
			}
			++j;

			while ((j<line.Length) && ((line[j] >= '0') && (line[j] <= '9')))	{
				min = min * 10 + (line[j++] - 0x30);
			}

			++j;
			while ((j < line.Length) && ((line[j] >= '0') && (line[j] <= '9')))	{
				sec = sec * 10 + (line[j++] - 0x30);
			}

			// If the parsed fields do not form a valid DateTime, for example month 12 with day 0,
			// the current time is returned instead of throwing.
			try {
				return new DateTime(year, month, day, hour, min, sec);
			}
			catch{
				return DateTime.Now;
			}
		}

		private void loadToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			loadCMSGFile();
		}
		
		/// <summary>
		/// Entry point from the menu. It asks for a message file and then hands it to the overload
		/// that reads it.
		/// </summary>
		private void loadCMSGFile()
		{
			System.Windows.Forms.Form progressForm = new System.Windows.Forms.Form();
			System.Windows.Forms.ProgressBar bar = new System.Windows.Forms.ProgressBar();
			DateRange.Text = "----";
			
			// Clears the flag before unchecking SaveMessages. The CheckedChanged handler that runs
			// then sees the writer already closed and does not close it a second time.
			if (MessagesFileOpenForWriting)	{
				MessagesFileOpenForWriting = false;
				MessagesFileWriter.Close();
				SaveMessages.Checked = false;
			}
			
			if (MessagesFileShortName != "")	{
				openFileDialog1.FileName = MessagesFileShortName;
			}
			
			openFileDialog1.DefaultExt = "cmsg";
			openFileDialog1.AddExtension = true;
			openFileDialog1.Filter = "BRAVIRA Messages | *.cmsg";

			if (openFileDialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				return;
			
			loadCMSGFile(openFileDialog1.FileName);
		}

		/// <summary>
		/// Replays a saved message file through the same decoding path as live traffic. Each
		/// accepted line is split at the first ']'. The time in front of it is passed on as the
		/// message's time text, and the rest is parsed as hex octets into a frame for
		/// dnp.ProcessInputStream. When that call reports a complete message, it is taken from dnp
		/// and shown through GotAMessage. Lines without a leading '[' and a ']' are skipped.
		/// </summary>
		private void loadCMSGFile(string FileName)
		{
			StreamReader Reader;
			string line, TimeString, FirstTime = "", LastTime = "";
			string[] Octets;
			byte[] msg;
			int i, ShownSize = 0;
			DateTime Time;
			MsgReturn_t Rtn;

			try
			{
				Reader = File.OpenText(FileName);
			}
			catch
			{
				MessageBox.Show("Cannot open " + FileName);
				return;
			}
			// Remembered, so that the next open or save dialog starts on this file.
			MessagesFileShortName = Path.GetFileName(FileName);
			MFTooLarge.Visible = false;
			ClearViewsForNewMessages();

			// each line: the time GotAMessage stamped, then the frame's octets in hex
			try
			{
				while ((line = Reader.ReadLine()) != null)
				{
					i = line.IndexOf(']');
					if (!line.StartsWith("[") || (i < 0))
						continue;
					TimeString = line.Substring(0, i + 1) + " ";
					// LastTime is set before the time filters and the size check. As a result,
					// DateRange shows the span of every bracketed line in the file, not only of
					// the lines that were shown.
					LastTime = line.Substring(1, i - 1);
					if (FirstTime == "")
						FirstTime = LastTime;
					Time = DTFromString(line);
					if ((ApplyStartTimeFilter.Checked && (Time < StartTimeFilter.Value)) || (ApplyEndTimeFilter.Checked && (Time > EndTimeFilter.Value)))
						continue;
					// ShownSize adds up the character length of each line that passes the filters.
					// Once it exceeds LargestSizeFromMessagesFile, the warning label appears and
					// every later line is read but dropped.
					ShownSize += line.Length;
					if (ShownSize > (int)misc_parameters.LargestSizeFromMessagesFile)
					{
						MFTooLarge.Visible = true;
						continue;
					}
					Octets = line.Substring(i + 1).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					msg = new byte[Octets.Length];
					// Reuses i, which no longer holds the ']' position once the substring is
					// taken. An entry that is not valid hex makes Convert.ToByte throw; the
					// finally block still closes the reader, and the exception leaves this method.
					for (i = 0; i < Octets.Length; i++)
						msg[i] = Convert.ToByte(Octets[i], 16);
					if (dnp.ProcessInputStream(Messages_enum.ReceiveA, ref msg, msg.Length, TimeString, MessageOrigination_e.Serial))
					{
						Rtn = dnp.GetLastMessage();
						GotAMessage(ref Rtn, true);
					}
				}
			}
			finally
			{
				Reader.Close();
			}
			DateRange.Text = FirstTime + " - " + LastTime;
		}

		/// <summary>
		/// Writes one line in the layout loadCMSGFile reads back. The stored time text comes first
		/// with trailing spaces trimmed, then each of the DataLinkSize bytes as a space and two
		/// uppercase hex digits. For example, the bytes 5 and 100 become " 05 64".
		/// </summary>
		private void WriteToMessagesSaveFile(StreamWriter Writer, ref SavedMessages_t Message)
		{
			Writer.Write(Message.TimeRecordedString.TrimEnd());
			for (int i = 0; i < Message.DataLinkSize; i++)
			{
				Writer.Write(" " + Message.DataLink[i].ToString("X2"));
			}
			Writer.WriteLine();
		}

		/// <summary>
		/// Picks the message file name. If a file is already open for writing, the handler is
		/// called again to close it and reopen the new name; SaveMessages is still checked, so
		/// recording carries on into the new file.
		/// </summary>
		private void specifyNameToolStripMenuItem_Click(object sender, EventArgs e)
		{
			saveFileDialog1.FileName = MessagesFileShortName;
			saveFileDialog1.DefaultExt = "cmsg";
			saveFileDialog1.AddExtension = true;
			saveFileDialog1.Filter = "BRAVIRA Messages | *.cmsg";
			if (saveFileDialog1.ShowDialog() != DialogResult.OK)
				return;
			MessagesFileName.Text = saveFileDialog1.FileName;
			MessagesFileShortName = Path.GetFileName(saveFileDialog1.FileName);
			if (MessagesFileOpenForWriting)
				SaveMessagesCheckChanged(sender, e);
		}

		/// <summary>
		/// Only flips the check box. The CheckedChanged handler then does the actual opening or
		/// closing.
		/// </summary>
		private void EnableSavedMessagesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			SaveMessages.Checked = !SaveMessages.Checked;
		}

		// the SaveMessages box opens and closes the messages file
		private void SaveMessagesCheckChanged(object sender, EventArgs e)
		{
			// Closes any open file first, so that a rename or an uncheck never leaves two writers
			// or a stale one.
			if (MessagesFileOpenForWriting)
			{
				MessagesFileOpenForWriting = false;
				MessagesFileWriter.Close();
			}
			if (SaveMessages.Checked)
			{
				// At this point MessagesFileOpenForWriting is already false, so the name dialog
				// cannot call this handler back. If the dialog is cancelled, the name stays empty
				// and the open below fails into the catch.
				if (MessagesFileName.Text == "")
					specifyNameToolStripMenuItem_Click(sender, e);
				try
				{
					// AppendText adds to an existing file rather than replacing it. AutoFlush puts
					// each message line on disk as it is written.
					MessagesFileWriter = File.AppendText(MessagesFileName.Text);
					MessagesFileWriter.AutoFlush = true;
					MessagesFileOpenForWriting = true;
				}
				catch
				{
					MessageBox.Show("Cannot open " + MessagesFileName.Text);
					// Unchecking raises CheckedChanged again. That nested call finds nothing open
					// and clears the menu check.
					SaveMessages.Checked = false;
				}
			}
			EnableSavedMessagesToolStripMenuItem.Checked = MessagesFileOpenForWriting;
		}

		private void newToolStripMenuItem_Click(object sender, EventArgs e)
		{
			InitEverything();
			ConfigFileName.Text = "";
		}

		private void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			openFileDialog1.FileName = "";
			openFileDialog1.DefaultExt = "cfg";
			openFileDialog1.AddExtension = true;
			openFileDialog1.Filter = "BRAVIRA Configuration | *.cfg";
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
				LoadConfFile(openFileDialog1.FileName);
		}

		private void saveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// With no current configuration name, Save acts as Save As.
			if (ConfigFileName.Text == "")
				saveAsToolStripMenuItem_Click(sender, e);
			else
				SaveConfigFile(ConfigFileName.Text);
		}

		private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			saveFileDialog1.FileName = ConfigFileName.Text;
			saveFileDialog1.DefaultExt = "cfg";
			saveFileDialog1.AddExtension = true;
			saveFileDialog1.Filter = "BRAVIRA Configuration | *.cfg";
			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
				SaveConfigFile(saveFileDialog1.FileName);
		}

		private void fileListNamesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Each recent-file menu item's text is the full path to load.
			LoadConfFile(((ToolStripMenuItem)sender).Text);
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		// The remembered files are kept, newest first, in RememberedFiles.txt in the Documents folder
		private void SaveRememberedFiles(ref string FileName)
		{
			string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), DocumentsFolderName);
			int i;

			ConfigFileName.Text = FileName;
			for (i = 0; i < fileListNamesToolStripMenuItem.Length - 1; i++)
			{
				if (fileListNamesToolStripMenuItem[i].Text == FileName)
					break;
			}
			for (; i > 0; i--)
			{
				fileListNamesToolStripMenuItem[i].Text = fileListNamesToolStripMenuItem[i - 1].Text;
			}
			fileListNamesToolStripMenuItem[0].Text = FileName;
			foreach (ToolStripMenuItem Item in fileListNamesToolStripMenuItem)
			{
				Item.Available = !string.IsNullOrEmpty(Item.Text);
			}
			try
			{
				Directory.CreateDirectory(Folder);
				File.WriteAllLines(Path.Combine(Folder, "RememberedFiles.txt"), Array.FindAll(Array.ConvertAll(fileListNamesToolStripMenuItem, Item => Item.Text), Name => !string.IsNullOrEmpty(Name)));
			}
			catch
			{
			}
		}

		/// <summary>
		/// A size outside MinPointSize..MaxPointSize, including a conversion result that is not a
		/// valid size, is replaced by the FontPointSize default. The text box is then rewritten so
		/// that it always shows the size actually in use.
		/// </summary>
		private void SetPointSizes(int PointSize)
		{
			if ((PointSize < (int)misc_parameters.MinPointSize) || (PointSize > (int)misc_parameters.MaxPointSize))
				PointSize = (int)misc_parameters.FontPointSize;
			FontSize.Text = PointSize.ToString();
			// Each view gets a new Font object in its own family; only the size changes.
			M.Font = new System.Drawing.Font(M.Font.FontFamily, PointSize);
			ChangeEvents.Font = new System.Drawing.Font(ChangeEvents.Font.FontFamily, PointSize);
			PointView.Font = new System.Drawing.Font(PointView.Font.FontFamily, PointSize);
		}

		private void FontSizeLeave(object sender, EventArgs e)
		{
			SetPointSizes(ConvertTextToInt32(FontSize.Text));
		}

		private void SetTimeZoneName()
		{
			// Uses the standard-time name even while daylight time is in effect.
			LocalOrUTCLabel.Text = UseUTCTime.Checked ? "UTC" : TimeZoneInfo.Local.StandardName;
		}

		// called by the constructor: the File menu's own items and the remembered files
		private void InitFileMenu()
		{
			newToolStripMenuItem.Click += new EventHandler(newToolStripMenuItem_Click);
			openToolStripMenuItem.Click += new EventHandler(openToolStripMenuItem_Click);
			saveToolStripMenuItem.Click += new EventHandler(saveToolStripMenuItem_Click);
			saveAsToolStripMenuItem.Click += new EventHandler(saveAsToolStripMenuItem_Click);
			exitToolStripMenuItem.Click += new EventHandler(exitToolStripMenuItem_Click);
			specifyNameToolStripMenuItem.Click += new EventHandler(specifyNameToolStripMenuItem_Click);
			EnableSavedMessagesToolStripMenuItem.Click += new EventHandler(EnableSavedMessagesToolStripMenuItem_Click);
			SaveMessages.CheckedChanged += new EventHandler(SaveMessagesCheckChanged);
			FontSize.Leave += new EventHandler(FontSizeLeave);
			// Every recent-file item shares one handler, which tells them apart by the sender's
			// text.
			foreach (ToolStripMenuItem Item in fileListNamesToolStripMenuItem)
			{
				Item.Click += new EventHandler(fileListNamesToolStripMenuItem_Click);
			}
			// Reads the same file that SaveRememberedFiles writes, so the menu keeps the
			// newest-first order. Names beyond the number of menu items are ignored, and a missing
			// file leaves the items as they are.
			string RememberedFiles = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), DocumentsFolderName, "RememberedFiles.txt");
			if (File.Exists(RememberedFiles))
			{
				string[] Names = File.ReadAllLines(RememberedFiles);
				for (int i = 0; (i < Names.Length) && (i < fileListNamesToolStripMenuItem.Length); i++)
				{
					fileListNamesToolStripMenuItem[i].Text = Names[i];
					fileListNamesToolStripMenuItem[i].Available = true;
				}
			}
		}
	}
}
