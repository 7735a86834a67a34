/*
 * Keeps a scrolling log of DNP change events in the ChangeEvents rich text box and handles the
 * menus for that pane and for the Messages pane M. Log lines built by ShowChangeEvents are later
 * read back, one character at a time, by a parser that writes CSV rows, using the shared fields Ps
 * and Lw as its state. Right-click menus are built on the fly from the matching Edit drop-down,
 * and each copied item forwards its click to the original item by Name. Search reuses one
 * LastSearchString text box across prompts. Helpers for reading strings from a file, resetting the
 * form and looking up Messages To Send columns complete the part.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.Management;

namespace DNPStack {
	public partial class MainForm : System.Windows.Forms.Form {
#region Change Events Menu, and Right-Click context menu for sending messages in Messages window
		public void InitChangeEvents() {
			// Every subscription adds another handler, so a second call would open two menus on
			// each right click.
			ChangeEvents.MouseUp += ChangeEventsClicked;
		}

		private void UndockChangeEventsToolStripMenuItem_Click(object sender, EventArgs e) {
			UndockOneForm(ref ChangeEventsForm, ref ChangeEventsStatusLabel, ref DockChangeEventsToolStripMenuItem, ref UndockChangeEventsToolStripMenuItem);
		}
		private void DockChangeEventsToolStripMenuItem_Click(object sender, EventArgs e) {
			// CascadeWindows runs only when DockOneForm reports success.
			if (DockOneForm(ref ChangeEventsForm, ref DockChangeEventsToolStripMenuItem, ref UndockChangeEventsToolStripMenuItem)) {
				CascadeWindows();
			}
		}

		private void DeleteChangeEventsToolStripMenuItem_Click(object sender, EventArgs e) {
			ChangeEvents.Clear();
		}

		private void SaveCSVChangeEventsWithMillisecondsToolStripMenuItem_Click(object sender, EventArgs e) {
			SaveToCSVChangeEvents(true);
		}

		private void SaveCSVChangeEventsWithoutMillisecondsToolStripMenuItem_Click(object sender, EventArgs e) {
			SaveToCSVChangeEvents(false);
		}

		/// <summary>
		/// The outer loop handles one log line per pass, and the inner loop breaks at '\n'. A line
		/// is written only if it held "input" or "Counter". A line holding "Common" writes no row;
		/// its Time instead becomes the base time for later relative times. Keywords such as Adrs,
		/// Index and Value set Lw, and the next word that is not a keyword is stored in that field.
		/// </summary>
		private void SaveToCSVChangeEvents(bool WithMilliseconds) {
			char NextChar;
			int Index = 0;
			StreamWriter CSVSw;
			bool SawInput;
			bool SawCommon;
			string Adrs;
			string Value;
			string Type;
			string IndexText;
			string Flags;
			string Time;
			string TimeStampCell;
			string LongWord;
			DateTime CommonDateTime;

			CommonDateTime = DateTime.Now;
			saveFileDialog1.DefaultExt = "csv";
			saveFileDialog1.AddExtension = true;
			saveFileDialog1.Filter = "Change Events csv | *.csv";
			if (saveFileDialog1.ShowDialog() != DialogResult.OK) {
				return;
			}
			try {
				CSVSw = File.CreateText(saveFileDialog1.FileName);
				CSVSw.WriteLine("Time, Adrs, Object, Index, Value, Flags, Event TimeStamp");
			} catch {
				MessageBox.Show("Cannot create file " + saveFileDialog1.FileName);
				return;
			}

			// Ps and Lw are form fields, so they must be reset before every export. Lw is not
			// reset at the end of a line, so a Flags or Time state carries on into the next line
			// until a keyword changes it.
			Ps = CSVParseState.Starting;
			Lw = CSVLastWord.NotSignificant;
			using (CSVSw)	// closed also when a line fails to parse
			while (Index < ChangeEvents.TextLength) {
				Adrs = Value = Type = IndexText = Flags = Time = TimeStampCell = "";
				SawInput = SawCommon = false;
				LongWord = "";

				while (Index < ChangeEvents.TextLength) {
					NextChar = ChangeEvents.Text[Index++];
					switch (Ps) {
					case CSVParseState.Starting:
						// Whitespace and control characters between words are skipped. A word's
						// first character is taken here, and the GotNonBlank state appends the
						// rest.
						if (NextChar <= ' ') continue;
						if (NextChar == '[') Ps = CSVParseState.CollectingTimeStamp;
						else {
							LongWord = NextChar.ToString();
							Ps = CSVParseState.GotNonBlank;
						}
					break;
					case CSVParseState.CollectingTimeStamp:
						// All text between '[' and ']' becomes the Time column, for example
						// "[10:00:12.345]" gives "10:00:12.345".
						if (NextChar == ']') {
							TimeStampCell = LongWord;
							LongWord = "";
							Ps = CSVParseState.Starting;
						} else {
							LongWord += NextChar.ToString();
						}
					break;
					case CSVParseState.GotNonBlank:
						// Commas are dropped anywhere inside a word, so "3," yields "3", and
						// "1,000" would yield "1000".
						if (NextChar == ',') continue;
						// Any character up to and including space ends the word, '\n' too. The
						// last field on a line is therefore stored before the newline test below
						// writes the row.
						if (NextChar <= ' ') {
							switch (LongWord) {
							case "input": SawInput = true; break;
							case "Common": SawCommon = true; break;
							case "Adrs": Lw = CSVLastWord.WasAdrs; break;
							case "Index": Lw = CSVLastWord.WasIndex; break;
							case "Flags": Lw = CSVLastWord.WasFlags; break;
							case "Value": Lw = CSVLastWord.WasValue; break;
							case "Analog": case "Binary": case "Double": 
								Type = LongWord;
								break;
							case "Time": Lw = CSVLastWord.WasTime; break;
							case "Counter": Type = LongWord; SawInput = true;  break;
							// This replaces Type only when "(frozen)" comes after "Counter" on the
							// same line.
							case "(frozen)": Type = "Frozen Counter"; break;
							default:
								switch (Lw) {
								case CSVLastWord.WasAdrs:
									Adrs = LongWord;
									Lw = CSVLastWord.NotSignificant;  // We may think we got flags on the next line
								break;
								case CSVLastWord.WasIndex:
									IndexText = LongWord;
									Lw = CSVLastWord.NotSignificant;
								break;
								case CSVLastWord.WasFlags:
									// Lw stays WasFlags, so every following word is added until a
									// keyword comes. "Flags Online Restart, Time" gives "Online
									// Restart".
									if (Flags.Length <= 0)
										Flags = LongWord;
									else
										Flags += " " + LongWord;
								break;
								case CSVLastWord.WasValue:
									Value = LongWord;
									Lw = CSVLastWord.NotSignificant;
								break;
								case CSVLastWord.WasTime:
									// Unit words such as "sec" are ignored, and the last other
									// word after "Time" wins.
									if (!LongWord.Contains("sec")) Time = LongWord;
								break;
								case CSVLastWord.NotSignificant:
								break;
								}
							break;
							}
							Ps = CSVParseState.Starting;
						} else {
							LongWord += NextChar.ToString();
						}
					break;
					}

					if (NextChar == '\n') {
						if (SawCommon) {
							CommonDateTime = DateTime.Parse(Time);
							SawCommon = false;
						}
						// Dump current line as CSV
						else if (SawInput) {
							// A bare number is taken as seconds after CommonDateTime. With a base
							// of 10:00:00.000, "12.345" becomes 12345 ms, which gives
							// "10:00:12.345".
							if (Time.Contains(".") && !Time.Contains(":")) {
								Time = CommonDateTime.AddMilliseconds(Double.Parse(Time) * 1000).ToString("HH:mm:ss.fff");
							}
							// Only a text with a colon is cut at its first '.', so "10:00:12.345"
							// becomes "10:00:12". A bare seconds value is left as it is.
							if (!WithMilliseconds) {
								int DotIndex;
								if (TimeStampCell.IndexOf(':') > 0) {
									DotIndex = TimeStampCell.IndexOf('.');
									if (DotIndex > 0) TimeStampCell = TimeStampCell.Substring(0, DotIndex);
								}
								if (Time.IndexOf(':') > 0) {
									DotIndex = Time.IndexOf('.');
									if (DotIndex > 0) Time = Time.Substring(0, DotIndex);
								}
							}
							// Column order follows the header: the bracketed stamp goes under
							// Time, and the parsed Time goes under Event TimeStamp.
							CSVSw.WriteLine(TimeStampCell + "," + Adrs + "," + Type + "," + IndexText + "," + Value + "," + Flags + "," + Time);
						}
						Adrs = Value = Type = IndexText = Flags = TimeStampCell = Time = "";
						SawInput = false;
						Ps = CSVParseState.Starting;
						break;
					}
				}
			}
		}

		private void SaveChangeEventsToolStripMenuItem_Click(object sender, EventArgs e) {
			StreamWriter Sw;

			saveFileDialog1.DefaultExt = "txt";
			saveFileDialog1.AddExtension = true;
			saveFileDialog1.Filter = "Change Events | *.txt";
			if (saveFileDialog1.ShowDialog() == DialogResult.OK) {
				try {
					Sw = File.CreateText(saveFileDialog1.FileName);
				} catch {
					MessageBox.Show("Cannot create file " + saveFileDialog1.FileName);
					return;
				}
				// The raw text is written with no formatting, so the static-change colours are
				// lost.
				Sw.Write(ChangeEvents.Text);
				Sw.Close();
			}
		}

		private void ChangeEventsEditClick_handler(object sender, EventArgs e) {
			// The indexer finds the Edit drop-down item whose Name matches the copied item, and
			// its PerformClick runs the real menu handler.
			ChangeEventsEditToolStripMenuItem.DropDownItems[(sender as ToolStripMenuItem).Name].PerformClick();
		}

		private void ChangeEventsClicked(object sender, MouseEventArgs e) {
			ContextMenuStrip CM;
			if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				// Create dynamic context menu, disposed once closed and its clicked item has run
				CM = new ContextMenuStrip();
				CM.Closed += (s, a) => BeginInvoke(new Action(CM.Dispose));
				// Every Edit item is copied here, disabled ones included. MMouseUp, by contrast,
				// copies only enabled items.
				foreach (var it in ChangeEventsEditToolStripMenuItem.DropDownItems) {
					ToolStripMenuItem it2 = new ToolStripMenuItem((it as ToolStripItem).Text);
					it2.Name = (it as ToolStripItem).Name;
					it2.Click += ChangeEventsEditClick_handler;
					CM.Items.Add(it2);
				}
				CM.Show(Control.MousePosition);
			}
		}
		#endregion Change Events Menu

#region Messages Menu
		/// <summary>
		/// Event objects are logged as plain lines. Static changes get a "[Change in static]"
		/// prefix and error colours. start records the text length before the append so that only
		/// the new line is coloured.
		/// </summary>
		void ShowChangeEvents(short OutstationAdrs, ref string NowTimeString, ref ObjectAndRange_t ObjInfo, int index, ref string timeText, ref string flagText, ref string ValueText, bool EventObject) {
			int start = 0;

			if (EventObject) ChangeEvents.AppendText(NowTimeString);
			else start = ChangeEvents.Text.Length;

			if (!EventObject) ChangeEvents.AppendText(NowTimeString + "[Change in static] ");

			ChangeEvents.AppendText("Adrs " + broadcastAddressOrNot(OutstationAdrs) + ", " + ObjInfo.ObjectText + " " + ObjInfo.VariationText + ", Index " + index.ToString() + ", Value " + ValueText);
			// The test is Length > 1, so an empty or one-character flag or time text is left out.
			if (flagText.Length > 1) ChangeEvents.AppendText(", Flags " + flagText);
			if (timeText.Length > 1) ChangeEvents.AppendText(", Time " + timeText);
			ChangeEvents.AppendText("\n");

			// The view jumps to the newest line only while the Change Events form is shown.
			if (ChangeEventsForm.Visible) {
				ChangeEvents.Select(ChangeEvents.Text.Length, 0);
				ChangeEvents.ScrollToCaret();
			}

			if (!EventObject) {
				ChangeEvents.Select(start, ChangeEvents.Text.Length - start);
				ChangeEvents.SelectionColor = ErrorFore;
				ChangeEvents.SelectionBackColor = ErrorBack;

				// Setting colours on an empty selection at the end makes later appended text black
				// on white again.
				ChangeEvents.Select(ChangeEvents.Text.Length, 0);
				ChangeEvents.SelectionBackColor = Color.White;
				ChangeEvents.SelectionColor = Color.Black;
			}

			// Once the text passes LargestSize, the first Adjustment characters are cut. The cut
			// can fall in the middle of a line.
			if (ChangeEvents.TextLength > LargestSize) {
				ChangeEvents.Select(0, Adjustment);
				ChangeEvents.SelectedText = "";
			}
		}

		private void SearchAgain(SearchDirection Direction) { 
			// A downward search starts just past the current selection so that a repeat finds the
			// next match. Within ten characters of the end it wraps to 0: with 100 characters and
			// a selection ending at 95, it restarts at 0.
			int Loc = M.SelectionStart + M.SelectionLength;
			if (Loc > M.Text.Length -10) Loc = 0;
			int Result;
			if (Direction == SearchDirection.Down) 
				 Result = M.Find(LastSearchString.Text, Loc, RichTextBoxFinds.None);
			else 
				Result = M.Find(LastSearchString.Text, 0, M.SelectionStart, RichTextBoxFinds.Reverse);

			if (Result >= 0) {
				M.Select(Result, LastSearchString.Text.Length);
				M.Focus();
				M.ScrollToCaret();
			} else {
				MessageBox.Show("<" + LastSearchString.Text + "> not found");
			}
		}

		private void SearchMessagesToolStripMenuItem_Click(object sender, EventArgs e) {
			Form Prompt = new Form();
			Button SearchButton = new Button();
			Button CancelButton = new Button();

			Prompt.Text = "Search Messages";
			// The shared LastSearchString box is placed in a new modal form each time, so it still
			// shows the previous term.
			Prompt.Controls.AddRange(new Control[] { LastSearchString, SearchButton, CancelButton });
			Prompt.ClientSize = new System.Drawing.Size(300, 80);

			SearchButton.SetBounds(20, 50, 75, 23);
			CancelButton.SetBounds(100, 50, 75, 23);
			LastSearchString.SetBounds(20, 20, 200, 23);

			SearchButton.Text = "Search";
			CancelButton.Text = "Cancel";

			SearchButton.DialogResult = DialogResult.OK;
			CancelButton.DialogResult = DialogResult.Cancel;

			Prompt.FormBorderStyle = FormBorderStyle.FixedDialog;
			Prompt.StartPosition = FormStartPosition.CenterParent;
			Prompt.MinimizeBox = false;
			Prompt.MaximizeBox = false;
			// Enter acts as Search and Escape as Cancel, through AcceptButton and CancelButton.
			Prompt.AcceptButton = SearchButton;      
			Prompt.CancelButton = CancelButton;

			if (Prompt.ShowDialog() == DialogResult.OK) SearchAgain(SearchDirection.Down);
			// Disposing a form also disposes its child controls, so the shared box must be taken
			// out first.
			Prompt.Controls.Remove(LastSearchString);	// kept for the next search
			Prompt.Dispose();
		}

		private void SearchMessagesAgainToolStripMenuItem_Click(object sender, EventArgs e) {
			SearchAgain(SearchDirection.Down);
		}

		private void SearchMessagesUpToolStripMenuItem_Click(object sender, EventArgs e) {
			SearchAgain(SearchDirection.Up);
		}

		private void MessagesClearCountsToolStripMenuItemToolStripMenuItem_Click(object sender, EventArgs e) {
			// The counters are cleared first, then the display is redrawn from the zeroed values.
			ResetStatistics();
			UpdateMessageCounts();
		}

		private void DeleteMessagesToolStripMenuItem_Click(object sender, EventArgs e) {
			M.Clear();
		}
		private void MEditClick_handler(object sender, EventArgs e) {
			MessagesEditToolStripMenuItem.DropDownItems[(sender as ToolStripMenuItem).Name].PerformClick();
		}
		private void MMouseUp(object sender, MouseEventArgs e) {
			ContextMenuStrip CM;
			if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				// Create dynamic context menu, disposed once closed and its clicked item has run
				CM = new ContextMenuStrip();
				CM.Closed += (s, a) => BeginInvoke(new Action(CM.Dispose));
				foreach (var it in MessagesEditToolStripMenuItem.DropDownItems) {
					// Disabled Edit items are left out of the right-click menu.
					if ((it as ToolStripItem).Enabled) {
						ToolStripMenuItem it2 = new ToolStripMenuItem((it as ToolStripItem).Text);
						it2.Name = (it as ToolStripItem).Name;
						it2.Click += MEditClick_handler;
						CM.Items.Add(it2);
					}
				}
				CM.Show(Control.MousePosition);
			}
		}
		private int LeftDown;
		private void MMouseDown(object sender, MouseEventArgs e) {
			if (e.Button == System.Windows.Forms.MouseButtons.Left) {
				// Holds the Y position of the last left-button press, or -1 when another button
				// was pressed.
				LeftDown = e.Y;
			} else {
				LeftDown = -1;
			}
		}
#endregion Messages Menu

		public void initConfiguration() {
			MessagesFileOpenForWriting = false;

			StartTimeFilter.Format = DateTimePickerFormat.Custom;
			StartTimeFilter.CustomFormat = "dd-MMM-yyyy   HH:mm:ss";
			EndTimeFilter.Format = DateTimePickerFormat.Custom;
			EndTimeFilter.CustomFormat = "dd-MMM-yyyy   HH:mm:ss";
		}

#region File Handling
		/// <summary>
		/// Only the ASCII space is removed and only A–Z are lowered, so "Analog Input" gives
		/// "analoginput", while tabs and accented letters are kept.
		/// </summary>
		string RemoveBlanksAndConvertToLower(string InputString) {
			StringBuilder sb = new StringBuilder();
			foreach (char c in InputString) {
				if (c != ' ') {
					char L = c;
					if (L >= 'A' && L <= 'Z') L = (Char)(L - 'A' + 'a');
					sb.Append(L);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Every character below space, tab and newline included, is dropped. Spaces are counted
		/// and written only before a later non-space, so "  a  b \t" gives "a  b".
		/// </summary>
		string TrimLeadingandTrailingBlanks(string str) { 
			int batchedUpSpaces = 0;
			bool sawNotSpace = false;
			StringBuilder newStr = new StringBuilder();
			foreach (char c in str) {
				if (c >= ' ') {
					if (c == ' ') {
						if (sawNotSpace) {
							++batchedUpSpaces;
						}
					} else {
						while (batchedUpSpaces > 0) {
							newStr.Append(' ');
							batchedUpSpaces--;
						}
						newStr.Append(c);
						sawNotSpace = true;
					}
				}
			}
			return newStr.ToString();
		}

		/// <summary>
		/// Text before the first ':' or '&lt;' is skipped. After '&lt;', the next ':' or '&gt;'
		/// ends the value, so "&lt;x:y&gt;" returns "x" and leaves "y&gt;" unread. After a ':'
		/// start, later colons are literal and only '&gt;' ends the value. A '&gt;' before any
		/// start returns an empty string. At end of stream it returns false and leaves str
		/// unchanged.
		/// </summary>
		private bool getString(StreamReader sr, ref string str) {
			char c;
			bool doingString;
			bool sawColon;
			StringBuilder newStr = new StringBuilder();

			sawColon = doingString = false;
			while (!sr.EndOfStream) {
				c = (char)sr.Read();
				switch (c) {
					case ':':
						if (doingString) {
							if (sawColon) {
								newStr.Append(c);
								continue;
							} else {
								str = newStr.ToString();
								return true;
							}
						} else {
							sawColon = doingString = true;
						}
						continue;
					case '<':
						doingString = true;
						continue;
					case '>':
						str = newStr.ToString();
						return true;

					case '\\':
						// Inside a value, "\\" gives one backslash and "\:" gives ':'. Any other
						// escape keeps its backslash, so "\>" stays "\>" and does not end the
						// value. For example ":a\:b>" gives "a:b".
						if (!sr.EndOfStream) c = (char)sr.Read();
						if (doingString) {
							if (c != '\\' && c != ':') newStr.Append('\\');
							newStr.Append(c);
						}
						continue;

					default:
						if (doingString) {
							newStr.Append(c);
						}
						continue;
				}
			}
			return false;
		}
#endregion File Handling

		public void InitEverything() {
			AnalogStatusInGroup0.Checked = false;
			BinaryStatusInGroup0.Checked = false;
			FrozenWithFlags.Checked = false;
			CounterWithFlags.Checked = false;
			AnalogWithFlags.Checked = false;
			BinaryWithFlags.Checked = false;

			AllowBinarySBO.Checked = false;
			AllowBinaryDirect.Checked = false;
			AllowAnalogSBO.Checked = false;
			AllowAnalogDirect.Checked = false;

			AnalogEventEnabled.Checked = false;
			CounterEventEnabled.Checked = false;
			FrozenEventEnabled.Checked = false;
			BinaryEventEnabled.Checked = false;
			AnalogEventsWithTime.Checked = false;
			CounterEventsWithTime.Checked = false;
			FrozenEventsWithTime.Checked = false;
			BinaryEventsWithTime.Checked = false;

			AnalogInClass0.Checked = false;
			CounterInClass0.Checked = false;
			FrozenInClass0.Checked = false;
			BinaryInClass0.Checked = false;

			AlwaysSyncSerial.Checked = false;
			FrozenStaticWithTime.Checked = false;
			ConfirmedUserData.Checked = false;

			Unsolicited.Checked = false;
			OutstationResetLinkAtStartup.Checked = false;

			IIN_IgnoreNeedTime.Checked = false;
			IIN_IgnoreDeviceRestart.Checked = false;
			IIN_NeedTime.Checked = false;
			IIN_DeviceRestart.Checked = false;
			IIN_DeviceTrouble.Checked = false;
			IIN_LocalControl.Checked = false;
			IIN_ConfigCorrupt.Checked = false;
			IIN_BufferOverflow.Checked = false;

			ShowDL.Checked = false;
			ShowApp.Checked = false;
			ShowOctet.Checked = false;
			BlackWhite.Checked = false;

			DockAll();
			
			ConfigForm.Visible = false;
			ShowConfigForm(false);
			ShowDNPForm(false);
			ShowMasterForm(false);
			ShowOutstationForm(false);
			ShowChangeEventsForm(false);
			ShowTrendForm(false);
			ShowPointViewForm(false);
			ShowMessagesForm(false);

			// RTUSimulation is emptied fully, while MessagesToSend and PointView are trimmed from
			// the front down to their last row.
			while (RTUSimulation.Rows.Count > 0) {
				RTUSimulation.Rows.RemoveAt(0);
			}
			while (MessagesToSend.Rows.Count > 1) {
				MessagesToSend.Rows.RemoveAt(0);
			}
			// Makes sure row 0 exists before InitBottomRow(0) runs.
			if (MessagesToSend.Rows.Count <= 0) {
				MessagesToSend.Rows.Add();
			}

			InitBottomRow(0);

			while (PointView.Rows.Count > 1) {
				PointView.Rows.RemoveAt(0);
			}
			AlignRTUTableToDataGrid();

			PointNameDataGrid.Rows.Clear();
		}

#region Headers in the Messages To Send window and Value Editor
		/// <summary>
		/// Compares exact, case-sensitive column Names in order and returns the first match, or -1.
		/// </summary>
		private int FindMessagesToSendColumn(string str) {
			for (int i = 0; i < MessagesToSend.Columns.Count; i++) {
				if (str == MessagesToSend.Columns[i].Name) {
					return i;
				}
			}
			return -1;
		}
		// The next function is for backwards compatibility after changing names of commands
		private string ConvertOldStringNames(string name) {
			for (int i = 0; i < (int)MessagesToSendRequestType.DisplaySize; i++) {
				// Position i in the old-name table maps to entry i of MessagesToSendInfo. Names
				// that are not found come back unchanged.
				if (OldMessagesToSendRequestName[i] == name) return MessagesToSendInfo[i].Name;
			}
			return name;
		}
		#endregion Headers in the Messages To Send window
	}
}
