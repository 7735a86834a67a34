using System;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Drawing;

namespace DNPStack
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        // paints the box around the outstation address to use when the CSV file has none
        private void PaintDefaultOutstationBox(object sender, PaintEventArgs e)
        {
            GroupBox GB = sender as GroupBox;
            e.Graphics.Clear(GB.BackColor);
            ControlPaint.DrawBorder(e.Graphics, GB.ClientRectangle, Color.Blue, ButtonBorderStyle.Solid);
        }

        private void ButtonImportClicked(object sender, EventArgs e)
        {
            int x, x0, x1;
            int y;
            int i;
            int j;
            double d;

            Form ImportForm = new Form();
            TextBox OCP = new TextBox();
            GroupBox GB1 = new GroupBox();
            GroupBox GB2 = new GroupBox();
            Label OCL = new Label();
            Button IB = new Button();
            Button CB = new Button();

            RichTextBox Info = new RichTextBox();
            Info.ReadOnly = true;
            Info.Font = ImportForm.Font = PointView.Font;
            Info.AppendText("FIELD MEANINGS\n\n");
            Info.AppendText("  Outstation is the DNP3 2-octet outstation address\n\n");
            Info.AppendText("  Point Type is the DNP3 point type\n");
            Info.AppendText("    Analog is assumed for any word beginning with 'a', or the numbers 30 or 32 (DNP3 object groups)\n");
            Info.AppendText("    Binary is assumed for any word beginning with 'b', or the numbers 1 or 2 (DNP3 object groups)\n");
            Info.AppendText("    Counter is assumed for any word beginning with 'c', or the numbers 20 through 23 (DNP3 object groups)\n");
            Info.AppendText("    - One entry is used for both current and frozen counter values\n");
            Info.AppendText("    Double-bit binary is assumed for any word beginning with 'd', or the numbers 3 or 4 (DNP3 object groups)\n\n");
            Info.AppendText("  Index is the point index\n\n");
            Info.AppendText("  Name is the point name\n");
            Info.AppendText("    <, >, and : are reserved characters and will be removed. All others are valid\n\n");
            Info.AppendText("  EngMax is valid for analog points and defines the engineering value correspodning to an input value of 32767\n\n");
            Info.AppendText("  EngMin is valid for analog points and defines the engineering value correspodning to an input value of -32768\n\n");
            Info.AppendText("  EU is valid for analogs and defined the engineering units name, such as MW\n\n");
            Info.AppendText("  NameOn is valid for binary and double binary inputs\n");
            Info.AppendText("    For binary, it defines the state name coresponding to a state value of 1\n");
            Info.AppendText("    For double binary, it defines the state name coresponding to a state value of 2\n\n");
            Info.AppendText("  NameOff is valid for binary and double binary inputs\n");
            Info.AppendText("    For binary, it defines the state name coresponding to a state value of 0\n");
            Info.AppendText("    For double binary, it defines the state name coresponding to a state value of 1\n\n");
            Info.AppendText("  The only required fields are \"POINT TYPE\", \"INDEX\", and \"NAME\"\n\n");

            ImportForm.Text = "Import CSV File of Point Names and State/Value Information";
            GB1.Size = new Size(800, 50);
            GB1.Location = new Point(10, 10);
            GB1.Paint += new PaintEventHandler(PaintDefaultOutstationBox);
           
            OCL.AutoSize = true;
            OCL.Text = "If the outstation address is not in the CSV file, use this value";
            OCL.Location = new Point(10, 20);
            OCP.Text = OutstationDNPAdrs.Text;
            OCP.Anchor = AnchorStyles.Right;
            OCP.Location = new Point(500, 20);
            GB1.Controls.AddRange(new Control[] { OCL, OCP });
            y = 10 + 50 + 10;

            GB2.Text = "Order of fields in CSV File";
            x1 = 10;
            for (x0 = 0; x0 < PointNameDataGrid.Columns.Count; x0++)
            {
                CSVColumnHeaders[x0].Location = new Point(x1, 25);
                
                GB2.Controls.Add(CSVColumnHeaders[x0]);
                CSVColumnChoice[x0].Location = new Point(x1, 25 + 30);
                GB2.Controls.Add(CSVColumnChoice[x0]);
                x1 += (int)PTCon.ImportChoiceColumnWidth;
            }
            GB2.Size = new Size(x1 + 20, 100);
            GB2.Location = new Point(10, y);
            y += 100 + 10;

            IB.Text = "Import";
            IB.Location = new Point(15, y);
            IB.DialogResult = DialogResult.OK;
            CB.Text = "Cancel";
            CB.Location = new Point(15, y + 40);
            CB.DialogResult = DialogResult.Cancel;
            
            Info.Location = new Point(110, y);
            Info.BackColor = Color.White;
            Info.BorderStyle = BorderStyle.Fixed3D;
            ImportForm.Size = new Size((int)PTCon.ImportFormWidth, (int)PTCon.ImportFormHeight);
            Info.Size = new Size(GB2.Width-110, ImportForm.Height - y - 50);

            ImportForm.Controls.AddRange(new Control[] { GB1, GB2,Info, CB, IB });

            if (ImportForm.ShowDialog() == DialogResult.OK)
            {
                int[] FieldOrder = new int[PointNameDataGrid.Columns.Count];
                int LineNo = 0;
                StreamReader f;
                string Line;
                string[] Fields = new string[PointNameDataGrid.Columns.Count];

                for (x = 0; x < PointNameDataGrid.Columns.Count; x++)
                {
                    FieldOrder[x] = -1;
                }

                Fields[0] = "X";
                for (x = 0; x < PointNameDataGrid.Columns.Count; x++)
                {
                    if(CSVColumnChoice[x].SelectedItem.ToString() != NameForUnused)
                    {
                        i = CSVColumnChoice[x].SelectedIndex;
                        if (FieldOrder[i] != -1)
                        {
                            MessageBox.Show(CSVColumnChoice[x].SelectedItem.ToString() + " was specified in two entries");
                            return;
                        }
                        FieldOrder[i] = x;
                    }
                }
                x = PointNameDataGrid.Columns[PointNameDataGridIndexIndex].Index;
                if (FieldOrder[x] == -1)
                {
                    MessageBox.Show("No column specified for required field \"Index\"");
                    return;
                }

                x = PointNameDataGrid.Columns[PointNameDataGridPointTypeIndex].Index;
                if (FieldOrder[x] == -1)
                {
                    MessageBox.Show("No column specified for required field \"PointType\"");
                    return;
                }

                x = PointNameDataGrid.Columns[PointNameDataGridNameIndex].Index;
                if (FieldOrder[x] == -1)
                {
                    MessageBox.Show("No column specified for required field \"Name\"");
                    return;
                }

                ImportErrors.Clear();
                ImportErrors.Visible = true;

                openFileDialog1.DefaultExt = "csv";
                openFileDialog1.AddExtension = true;
                openFileDialog1.Filter = "csv Files | *.csv";
                openFileDialog1.AddExtension = true;

                if (openFileDialog1.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                try
                {
                    f = File.OpenText(openFileDialog1.FileName);
                }
                catch
                {
                    MessageBox.Show("Cannot open " + openFileDialog1.FileName);
                    return;
                }
                while (!f.EndOfStream)
                {
                    try
                    {
                        Line = f.ReadLine();
                    }
                    catch
                    {
                        break;
                    }

                    LineNo++;

                    for (x = 0; x < Fields.Length; Fields[x++] = "") ;   // a field the line leaves out is empty
                    for (x = x0 = 0; x < PointNameDataGrid.Columns.Count && x0 < Line.Length; )
                    {
                        while (x0 < Line.Length)
                        {
                            if (Line[x0] > ' ')
                            {
                                break;
                            }
                            x0++;
                        }
                        for(x1 = x0; x1 < Line.Length; x1++)
                        {
                            if(Line[x1] == ',')
                            {
                                break;
                            }
                        }
                        Fields[x] = Line.Substring(x0, x1 - x0).Trim();
                        x++;
                        x0 = x1 + 1;
                    }
                    
                    if (PointNameDataGrid.Rows.Count >= (int)PointTabularEquates.MaxPoints)
                    {
                        ImportErrors.AppendText("Too many point, maximum is " + ((int)PointTabularEquates.MaxPoints).ToString() + "\n");
                        break;
                    }
                    int NewRow = PointNameDataGrid.Rows.Add();

                    bool Broken = false;

                    for (x = 0; x < PointNameDataGrid.Columns.Count; x++)
                    {
                        PointNameDataGrid[x, NewRow].Value = "";
                    }
                    PointNameDataGrid[PointNameDataGridOutstationIndex, NewRow].Value = OCP.Text;
                    for (x = 0; x < PointNameDataGrid.Columns.Count; x++)
                    {
                        i = FieldOrder[x];
                        if (i >= 0)
                        {
                            switch (PointNameDataGrid.Columns[x].Name)
                            {
                                case "Outstation":
                                case "Index":
                                    if (!int.TryParse(Fields[i], out j))
                                    {
                                        ImportErrors.AppendText(PointNameDataGrid.Columns[x].Name + " is not an integer\n");
                                        Broken = true;
                                        break;
                                    }
                                    break;

                                case "PointType":
                                    if (!FixPointTypeDataGrid(ref Fields[i]))
                                    {
                                        ImportErrors.AppendText("Bad point type\n");
                                        Broken = true;
                                        break;
                                    }
                                    break;

                                case "EngMax":
                                case "EngMin":
                                    if (!double.TryParse(Fields[i], out d))
                                    {
                                        ImportErrors.AppendText(PointNameDataGrid.Columns[x].Name + " is not a a valid flaoting point number\n");
                                        Broken = true;
                                        break;
                                    }
                                    break;

                                default:
                                    break;
                            }
                            PointNameDataGrid[x, NewRow].Value = Fields[i];
                        }
                    }

                    if (Broken)
                    {
                        PointNameDataGrid.Rows.RemoveAt(NewRow);
                        ImportErrors.AppendText("    In Line " + LineNo.ToString() + " <" + Line + ">\n");
                        continue;
                    }

                    PointNameDataGrid[PointNameDataGridNameIndex, NewRow].Value = FixUpName(PointNameDataGrid[PointNameDataGridNameIndex, NewRow].Value.ToString());

                    PointNameInfo[NewRow].max = PointNameInfo[NewRow].min = 0;

                    FillInPointNameInfo(NewRow);
                    RemoveDuplicate(NewRow);
                }
                f.Close();
                SortPointNames();
                FixColumnsBasedOnPointType();
                ImportErrors.Visible = (ImportErrors.TextLength > 0);
            }
        }
        void RemoveDuplicates()
        {
            int x;
            for (x = 0; x < PointNameDataGrid.Rows.Count; RemoveDuplicate(x++)) ;
        }
        
        void CalculateSortKey()
        {
            int x;
            for (x = 0; x < PointNameDataGrid.Rows.Count; CalculateSortKey(x++)) ;
        }

        void CalculateSortKey(int Row)
        {
            string TypeText;

            TypeText = PointNameDataGrid[PointNameDataGridPointTypeIndex, Row].Value.ToString();

            FixPointTypeDataGrid(ref TypeText);
            PointNameDataGrid[PointNameDataGridPointTypeIndex, Row].Value = TypeText;
            
            PointNameInfo[Row].OutstationAddress = ConvertTextToInt32(PointNameDataGrid[PointNameDataGridOutstationIndex, Row].Value.ToString());

            PointNameInfo[Row].PointAddress = ConvertTextToInt32(PointNameDataGrid[PointNameDataGridIndexIndex, Row].Value.ToString());

            PointNameInfo[Row].SortKey = ComputeSortKey(PointNameInfo[Row].OutstationAddress, (ObjectTypes)ConvertObjectTypeToDNPObject(TypeText), PointNameInfo[Row].PointAddress);
            FillInPointNameInfo(Row);   // a deleted or edited row leaves the scaling and state names of the rows out of step
        }

        void RemoveDuplicate(int Row)
        {
            CalculateSortKey(Row);
            for (int x = 0; x < PointNameDataGrid.Rows.Count; x++)
            {
                if (Row != x && PointNameInfo[Row].SortKey == PointNameInfo[x].SortKey)
                {
                    for(int y = 0; y < PointNameDataGrid.Columns.Count; y++)
                    {
                        PointNameDataGrid[y, x].Value = PointNameDataGrid[y, Row].Value;
                    }
                    PointNameInfo[x] = PointNameInfo[Row];
                    PointNameDataGrid.Rows.RemoveAt(Row);
                    Array.Copy(PointNameInfo, Row + 1, PointNameInfo, Row, PointNameDataGrid.Rows.Count - Row);
                    break;
                }
            }
        }

        public void SavePointViewCSVToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            saveFileDialog1.DefaultExt = "csv";
            saveFileDialog1.AddExtension = true;
            saveFileDialog1.Filter = "Change Events csv | *.csv";
            if ( saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                int Row, Column;
                StreamWriter sw;
                try
                {
                    sw = File.CreateText(saveFileDialog1.FileName);
                    sw.WriteLine("Adrs, Type, Index, Name, Value, Time, Flags");
                }
                catch
                {
                    MessageBox.Show("Cannot create file " + saveFileDialog1.FileName);
                    return;
                }

                for (Row = 0; Row < PointView.Rows.Count; Row++)
                {
                    for (Column = 0; Column < PointView.Columns.Count; Column++)
                    {
                        if (Column != 0)
                        {
                            sw.Write(", ");
                        }
                        if (PointView[Column, Row].Value != null)
                        {
                            sw.Write(PointView[Column, Row].Value.ToString().Replace(',', ' '));
                        }
                    }
                    sw.WriteLine();
                }
                sw.Close();
            }
        }
        public void ConfigurePointViewToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            int y = 10;
            int x;
            int x0 = 10;
            int Width = 0;
            Form Form = new Form();
            GroupBox[] GBArray = new GroupBox[PointView.Columns.Count];
            GroupBox GB = new GroupBox();
            RadioButton[] RBShowArray = new RadioButton[PointView.Columns.Count];
            RadioButton[] RBHideArray = new RadioButton[PointView.Columns.Count];
            Button B1 = new Button();
            Button B2 = new Button();
            Button B3 = new Button();
            Button B4 = new Button();
            Button B5 = new Button();
            Button B6 = new Button();


            GB.Text = "Which Point Tabular Columns To Show";
            GB.Location = new Point(10, 10);            
            ImportErrors = new RichTextBox();
            ImportErrors.Font = GB.Font = PointView.Font;
            y = 20;
            for (x = 0; x < PointView.Columns.Count; x++)
            {
                GBArray[x] = new GroupBox();
                GBArray[x].Font = PointView.Font;
                GBArray[x].Text = PointView.Columns[x].HeaderText;
                GBArray[x].Location = new Point(x0, y);
                RBShowArray[x] = new RadioButton();
                RBHideArray[x] = new RadioButton();

                RBShowArray[x].Text = "Show";
                RBHideArray[x].Text = "Hide";
                RBHideArray[x].Font = PointView.Font;
                RBShowArray[x].Font = PointView.Font;
                
                RBHideArray[x].Name = RBShowArray[x].Name = PointView.Columns[x].Name;

                RBShowArray[x].Size = new Size((int)PTCon.ShowHideWidth, 20);
                RBHideArray[x].Size = new Size((int)PTCon.ShowHideWidth, 20);
                RBShowArray[x].Location = new Point(10, 20);
                RBHideArray[x].Location = new Point(80, 20);
                RBShowArray[x].Click += new System.EventHandler(ShowColumnClicked);
                RBHideArray[x].Click += new System.EventHandler(HideColumnClicked);
                GBArray[x].Size = new Size(150, 50);
                x0 += GBArray[x].Width+10;

                if( PointView.Columns[x].Visible)
                {
                    RBShowArray[x].Checked = true;
                }
                else
                {
                    RBHideArray[x].Checked = true;
                }
                GBArray[x].Controls.Add(RBShowArray[x]);
                GBArray[x].Controls.Add(RBHideArray[x]);
                GB.Controls.Add(GBArray[x]);
            }
            Width = x0 - 100;

            PointNameDataGrid.Size = new Size(Width, 400);

            PointNameDataGrid.RowHeadersVisible = false;
            for (x=0; x< PointNameDataGrid.Columns.Count; x++)
            {
                Width -= PointNameDataGrid.Columns[x].Width;
            }
            PointNameDataGrid.Columns[PointNameDataGridNameIndex].Width += Width;

            GB.Size = new Size(x0, 80);
            y += GB.Height;
            PointNameDataGrid.Location = new Point(100, y);
            y += 10;
            x0 = 10;

            B1.Text = "Finished";
            B1.DialogResult = DialogResult.OK;
            B1.AutoSize = true;
            B1.Location = new Point(x0, y);
            y += 50;

            B6.Text = "Edit";
            B6.AutoSize = true;
            B6.Click +=new EventHandler(ButtonEditClicked);
            B6.Location = new Point(x0, y);

            y += 50;

            B2.Text = "Add";
            B2.AutoSize = true;
            B2.Click +=new System.EventHandler(ButtonAddClicked);

            B2.Location = new Point(x0, y);

            y += 50;

            B3.Text = "Import";
            B3.AutoSize = true;
            B3.Click +=new System.EventHandler(ButtonImportClicked);

            B3.Location = new Point(x0, y);

            y += 50;

            B4.Text = "Delete";
            B4.AutoSize = true;
            B4.Click +=new System.EventHandler(ButtonDeleteClicked);

            B4.Location = new Point(x0, y);

            y += 50;

            B5.Text = "Delete All";
            B5.AutoSize = true;
            B5.Click +=new System.EventHandler(ButtonDeleteAllClicked);
            B5.Location = new Point(x0, y);

            y+= 50;

            y += B5.Height;

            ImportErrors.Clear();
            ImportErrors.Visible = false;
            ImportErrors.Location = new Point(10, y+10);

            y = PointNameDataGrid.Location.Y + PointNameDataGrid.Height;
            ImportErrors.Location = new Point(10,y+10);

            
            Form.Controls.AddRange(new Control[] { GB, PointNameDataGrid, B1, B2, B6, B3, B5, B4, ImportErrors });
            x0 = PointNameDataGrid.Location.X * 2 + PointNameDataGrid.Width;

            ImportErrors.Size = new Size(x0, (int)PTCon.ImportErrorsHeight);
            Form.Size = new Size(x0 + 50, 50 + ImportErrors.Location.Y + ImportErrors.Height);
            Form.Location = System.Windows.Forms.Control.MousePosition;
            Form.MinimizeBox = false;
            Form.MaximizeBox = false;
            Form.ControlBox = false;
            Form.ShowDialog();
            CalculateSortKey();
            SortPointNames();
            RemoveDuplicates();
            FixColumnsBasedOnPointType();
            ImportErrors.Dispose();

        }

        bool FixPointTypeDataGrid(ref string name)
        {
            if (name.Length > 0)
            {
                if (name[0] == 'a' || name[0] == 'A' || name == "30" || name == "32")
                {
                    name = NameForAnalogs;
                }
                else if (name[0] == 'b' || name[0] == 'B' || name == "1" || name == "2")
                {
                    name = NameForBinaries;
                }
                else if (name[0] == 'd' || name[0] == 'D' || name == "3" || name == "4")
                {
                    name = NameForDoubles;
                }
                else if (name[0] == 'c' || name[0] == 'C' || name == "20" || name == "21" || name == "22" || name == "23")
                {
                    name = NameForCounters;
                }
                else
                {
                    ImportErrors.AppendText("Bad point type\n");
                    return false;
                }
                return true;
            }
            return false;
        }

        void LeavePointNameDataGridRow(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            FixColumnsBasedOnPointType(e.RowIndex);
        }
        void LeavePointNameDataGridCell(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            string Str;
            int Value;
            double d;

            if (PointNameDataGrid.IsCurrentCellDirty)
            {
                PointNameDataGrid.CommitEdit(DataGridViewDataErrorContexts.Commit); // the second way to commit data before datagrid check the data.
            }

            Str = PointNameDataGrid[e.ColumnIndex, e.RowIndex].Value.ToString();

            Str = Str.Trim();

            if (Str.Length > 0)
            {
                if (e.ColumnIndex == PointNameDataGridPointTypeIndex)
                {
                    FixPointTypeDataGrid(ref Str);
                    PointNameDataGrid[e.ColumnIndex, e.RowIndex].Value = Str;
                    return;
                }
                else if (e.ColumnIndex == PointNameDataGridEngMaxIndex || e.ColumnIndex == PointNameDataGridEngMinIndex)
                {
                    if (!double.TryParse(Str, out d))
                    {
                        PointNameDataGrid[e.ColumnIndex, e.RowIndex].Selected = true;
                        MessageBox.Show(PointNameDataGrid.Columns[e.ColumnIndex].HeaderText + "(" + Str + ") is not a valid floating point number");
                        PointNameDataGrid[e.ColumnIndex, e.RowIndex].Value = "";
                        return;
                    }
                }
                else if(e.ColumnIndex == PointNameDataGridIndexIndex || e.ColumnIndex == PointNameDataGridOutstationIndex)
                {
                    if (!int.TryParse(Str, out Value))
                    {
                        PointNameDataGrid[e.ColumnIndex, e.RowIndex].Selected = true;
                        MessageBox.Show(PointNameDataGrid.Columns[e.ColumnIndex].HeaderText + "(" + Str + ") is not a valid integer");
                        PointNameDataGrid[e.ColumnIndex, e.RowIndex].Value = "";
                        return;
                    }
                }
            }
        }
        public void InitScriptEntry(ref ScriptCommand_s CommandEntry, int OutstationAddress)
        {
            CommandEntry.Value = CommandEntry.CROBValue = CommandEntry.CROBIndex = CommandEntry.Index = CommandEntry.Variation = CommandEntry.Range1 = CommandEntry.Range2 = Int32.MaxValue;
            CommandEntry.DLFuncCode = DataLinkFunctionCodes.Undefined;
            CommandEntry.ApFuncCode = ApplicationFunction.Undefined;
            CommandEntry.Qualifier = ApplicationQualifierCodes.Invalid;
            CommandEntry.ObjectType = ObjectTypes.NoObject;
            CommandEntry.OtherAllowedObjectType = ObjectTypes.NoObject;
            CommandEntry.OutstationAddress = OutstationAddress;
            CommandEntry.IINMask = CommandEntry.FCBState = 0;
            CommandEntry.SuccessDefined = CommandEntry.FailureDefined = CommandEntry.IndexIsVariable = CommandEntry.ValueIsVariable = CommandEntry.InThisMessage = CommandEntry.TimeoutOK = CommandEntry.TimeoutRequired = CommandEntry.ConfirmedUserData = CommandEntry.ChangeUserData = CommandEntry.ChangeFCBBit = false;
            CommandEntry.VariableComparison = VariableComparisons_e.Undefined;
            CommandEntry.VariableAction = VariableActions_e.Undefined;
            CommandEntry.VariableIndex = -1;
            CommandEntry.AlternateLogMessage = CommandEntry.LogMessage = "";
            CommandEntry.ScriptIINCheck = ScriptIINCheck_e.Ignore;
            CommandEntry.DIR = CommandEntry.PRM = CommandEntry.FCV = CommandEntry.FCB = SetOrReset_e.Undefined;
        }
        public bool GetNextToken(ref string Str, ref int Index, ref string Token, ref string TokenValue, ref bool NewEntry)
        {
            int BBS, ES;
            NewEntry = false;
            Token = TokenValue = "";
            if (Index >= Str.Length)
            {
                return false;
            }

            if(Index == 0)
            {
                BBS = Str.IndexOf('{', Index);
                if(BBS == -1)
                {
                    return false;
                }
                Index = Str.IndexOf('}',BBS);
                if(Index == -1)
                {
                    return false;
                }
                Token = Str.Substring(BBS + 1, Index - BBS - 1);
                ++Index;
                NewEntry = true;

                return true;
            }

            BBS = Str.IndexOf('[', Index);
            if (BBS == -1)
            {
                return false;
            }
            ES = Str.IndexOf('=', BBS);
            Index = Str.IndexOf(']', BBS);
            if (Index == -1)
            {
                return false;
            }
            if (ES < 0 || ES > Index)
            {
                Token = Str.Substring(BBS + 1, Index - BBS - 1);
                ++Index;
                return true;
            }
            Token = Str.Substring(BBS + 1, ES - BBS - 1);
            TokenValue = Str.Substring(ES + 1, Index - ES - 1);
            ++Index;
            return true;
        }
        // reads the script file of a Script row into TransmitInfo[Index].Script: one "{Send}" or "{Verify}" entry a line,
        // followed by "[Field=Value]" items that set the ScriptCommand_s field of that name
        public bool LoadScript(int Index, string FileName)
        {
            string Token = "", TokenValue = "";
            bool NewEntry = false;
            int i, n = 0;
            try
            {
                string[] Lines = File.ReadAllLines(Path.Combine(FileReadWriteLocationtextBox.Text, FileName));
                TransmitInfo[Index].Script.ScriptCommands = new ScriptCommand_s[Lines.Length];
                TransmitInfo[Index].Script.Variables = new int[100];
                TransmitInfo[Index].Script.NextToProcess = TransmitInfo[Index].Script.ScriptEntries = 0;
                foreach (string Line in Lines)
                {
                    string Str = Line;
                    i = 0;
                    while (GetNextToken(ref Str, ref i, ref Token, ref TokenValue, ref NewEntry))
                    {
                        if (NewEntry)
                        {
                            n = TransmitInfo[Index].Script.ScriptEntries++;
                            InitScriptEntry(ref TransmitInfo[Index].Script.ScriptCommands[n], TransmitInfo[Index].OutstationAddress);
                            TransmitInfo[Index].Script.ScriptCommands[n].ScriptType = (ScriptType_e)Enum.Parse(typeof(ScriptType_e), Token.Trim(), true);
                        }
                        else
                        {
                            SetScriptField(ref TransmitInfo[Index].Script.ScriptCommands[n], Token.Trim(), TokenValue);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ScriptSuccess = false;
                ScriptMessage = "Script " + FileName + ": " + e.Message;
                InsertScriptMessage(false, true);
                return false;
            }
            return true;
        }
        private void SetScriptField(ref ScriptCommand_s CommandEntry, string Token, string TokenValue)
        {
            object Entry = CommandEntry;
            System.Reflection.FieldInfo Field = typeof(ScriptCommand_s).GetField(Token);
            if (Field == null)
            {
                throw new Exception("unknown token " + Token);
            }
            if (Field.FieldType == typeof(int))
                Field.SetValue(Entry, ConvertTextToInt32(TokenValue));
            else if (Field.FieldType == typeof(bool))
                Field.SetValue(Entry, bool.Parse((TokenValue.Length == 0) ? "true" : TokenValue.Trim()));
            else if (Field.FieldType == typeof(string))
                Field.SetValue(Entry, TokenValue);
            else
                Field.SetValue(Entry, Enum.Parse(Field.FieldType, TokenValue.Trim(), true));
            CommandEntry = (ScriptCommand_s)Entry;
        }
        // SendMasterRequest runs the next entry of the script of row Index: a Send entry is sent, a Verify entry waits
        // for the next response (ResponseForScript). Returns false when the script has no entry left.
        public bool RunScript(int Index)
        {
            int n = TransmitInfo[Index].Script.NextToProcess;
            if (n >= TransmitInfo[Index].Script.ScriptEntries)
            {
                return false;
            }
            TransmitInfo[Index].step++;
            if (TransmitInfo[Index].Script.ScriptCommands[n].ScriptType == ScriptType_e.Send)
            {
                SendScriptEntry(ref TransmitInfo[Index].Script.ScriptCommands[n], TransmitInfo[Index].Script.Variables);
                TransmitInfo[Index].Script.NextToProcess++;
            }
            return true;
        }
        // no response came in time: a Verify entry that waited for it has its outcome, and the script goes on
        public bool ScriptTimedOut(int Index)
        {
            MsgReturn_t mr = new MsgReturn_t();
            if (TransmitInfo[Index].RealType != MessagesToSendRequestType.Script)
            {
                return false;
            }
            ResponseForScript(ref mr, 0, true, 0, 102);
            SendMasterRequest(Index);
            return true;
        }
        private void SendScriptEntry(ref ScriptCommand_s sc, int[] Variables)
        {
            byte[] Ap = new byte[(int)ApplicationFragments_enum.MaxApplFragmentSize];
            int Length = 0;
            int Index = sc.IndexIsVariable ? Variables[sc.Index] : sc.Index;
            int Value = sc.ValueIsVariable ? Variables[sc.Value] : sc.Value;
            ApplicationQualifierCodes Qualifier = (sc.Qualifier == ApplicationQualifierCodes.Invalid) ? ApplicationQualifierCodes.All : sc.Qualifier;
            int Function = (sc.DLFuncCode != DataLinkFunctionCodes.Undefined) ? (int)sc.DLFuncCode
                : (int)((sc.ConfirmedUserData) ? DataLinkFunctionCodes.PRM1_Confirmed_User_Data : DataLinkFunctionCodes.PRM1_Unconfirmed_User_Data);
            int Control = (int)DataLinkControls.DIR | Function;

            if ((Function == (int)DataLinkFunctionCodes.PRM1_TestLink) || (Function == (int)DataLinkFunctionCodes.PRM1_Confirmed_User_Data))
                Control |= (int)DataLinkControls.FCV;
            if ((sc.DLFuncCode == DataLinkFunctionCodes.Undefined) && (sc.ChangeUserData == false))
                Control = MasterDataLinkFunction(OutstationIndexForAddress((short)sc.OutstationAddress), (int)DataLinkFunctionCodes.PRM1_Confirmed_User_Data);
            Control = ScriptBit(ScriptBit(Control, (int)DataLinkControls.DIR, sc.DIR), (int)DataLinkControls.PRM, sc.PRM);
            Control = ScriptBit(ScriptBit(Control, (int)DataLinkControls.FCV, sc.FCV), (int)DataLinkControls.FCB, sc.FCB);
            dnp.CreateDNPHeader(TransmitMessageIndex.User, (byte)Control, (short)ConvertTextToInt32(MasterDNPAdrs.Text), (short)sc.OutstationAddress);
            if (((Control & (int)DataLinkControls.Function_Code_Mask) == 3) || ((Control & (int)DataLinkControls.Function_Code_Mask) == 4))
            {
                Ap[Length++] = (byte)((int)ApplicationHeader_enum.FIR | (int)ApplicationHeader_enum.FIN | MasterApplicationSeqNumberToSend);
                Ap[Length++] = (byte)sc.ApFuncCode;
                if (!ForcedError(DoNotIncrementApplSeqAlways, DoNotIncrementApplSeqOnce, DoNotIncrementApplSeqOccasionally, DoNotIncrementApplSeqNever))
                    MasterApplicationSeqNumberToSend = (byte)((MasterApplicationSeqNumberToSend + 1) & (int)ApplicationHeader_enum.SEQ);
                if (sc.ObjectType != ObjectTypes.NoObject)
                {
                    AddObjectHeader(ref Ap, ref Length, sc.ObjectType, (sc.Variation == Int32.MaxValue) ? 0 : sc.Variation, Qualifier,
                        ((Qualifier == ApplicationQualifierCodes.List1Octet) || (Qualifier == ApplicationQualifierCodes.List2Octets)) ? Index : sc.Range1, sc.Range2);
                    if (sc.ObjectType == ObjectTypes.Binary_output_command)
                    {   // CROB: control code, count, on time, off time, status
                        Ap[Length++] = CROBCodes[(sc.CROBIndex == Int32.MaxValue) ? 0 : sc.CROBIndex];
                        Ap[Length++] = 1;
                        AddIntToAppMessage((sc.CROBValue == Int32.MaxValue) ? 0 : sc.CROBValue, 4, ref Ap, ref Length);
                        AddIntToAppMessage(0, 5, ref Ap, ref Length);
                    }
                    else if (sc.ObjectType == ObjectTypes.Analog_output)
                    {
                        AddIntToAppMessage(Value, (sc.Variation == 2) ? 2 : 4, ref Ap, ref Length);
                        Ap[Length++] = 0;
                    }
                }
                dnp.AddApplicationData(TransmitMessageIndex.User, ref Ap, Length);
            }
            dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), MessageOrigination_e.Unknown);
        }
        private int ScriptBit(int Control, int Bit, SetOrReset_e Setting)
        {
            if (Setting == SetOrReset_e.Set)
                return Control | Bit;
            if (Setting == SetOrReset_e.Reset)
                return Control & ~Bit;
            return Control;
        }

    }
}
