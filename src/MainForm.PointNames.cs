/*
 * Two grids are kept here: a live point view that AddPoint keeps ordered by a key built from
 * outstation address, object type and point index, and a point name grid of user-entered names,
 * engineering-unit ranges and on/off labels. AddPoint folds event object variants into their
 * static type, finds or inserts the row, adds a readable suffix to the value from a matching name
 * entry, and starts or feeds a trend through the parallel Trendlinkage array, which moves row for
 * row with PointView. Name grid rows are edited in a modal dialog. After an accepted edit the
 * row's PointNameInfo is refilled, RemoveDuplicate is called and the rows are re-sorted, with grid
 * cells and PointNameInfo entries swapped together. Other handlers fit column widths, hide or show
 * columns, and format view rows as text lines.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace DNPStack
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Entry n holds the sort key, trend index, attempted flag, cycle and script value for
        /// PointView row n. AddPoint shifts these entries together with the grid cells when it
        /// inserts a row.
        /// </summary>
        private TrendLinkage_t[] Trendlinkage = new TrendLinkage_t[(int)PointTabularEquates.MaxPoints]; // one per point view row
        /// <summary>
        /// Indexed by the same row number as PointNameDataGrid, both in AddPoint and in
        /// SwitchPointNameGrid, so the two must be reordered together.
        /// </summary>
        private PointNameInfo_t[] PointNameInfo = new PointNameInfo_t[(int)PointTabularEquates.MaxPoints]; // one per point name row

        // add a point to the point view
        // if the point name is in the list, we insert the name.  the column is originally
        // not there so we must add it with a minimum size
        public bool AddPoint(
            Int16 adrs,
            ObjectTypes obj,
            Int32 index,
            ref string val,
            ref string flags,
            ref string time,
            Int32 ThisValue, // the same as val but assumes an integer, no error checking but showing trends does use it
            Int32 UpdateCycle,
            Int32 IntegerValue

            )
        {
            // VChanged becomes the return value. It is true only for binary and double inputs
            // already in the view whose new value text starts with a different character from the
            // displayed one, e.g. "0" replacing "1 (On)". Unknown object types return false before
            // the view is touched.
            bool VChanged = false;
            bool ShowInTrend = false;
           

            string PType;
            string PIndex = index.ToString();

            // val is a ref argument that gets a " (name)" suffix further down, so the raw text is
            // kept here. The trend is fed from this copy.
            string ValBeforeNameChange = val.ToString();
            
            
            Int32 r, i, j, k;
            double d;
            
            Int64 SortKey;

            // Op is the type that goes into the sort key. Input event variants are folded into
            // their static type, so an event and a static read of the same point share one row.
            // Analog output, deadband and binary output command keep obj.
            ObjectTypes Op = obj;

            // Set only for binary output commands, whose value and flags columns are exchanged
            // when the row is written.
            bool SwapValAndFlags = false;

            switch (obj)
            {
                case ObjectTypes.Analog_input:
                case ObjectTypes.Analog_input_event:
                    Op = ObjectTypes.Analog_input;
                    PType = "Analog";
                    break;

                case ObjectTypes.Analog_output_status:
                case ObjectTypes.Analog_output_event:
                    PType = "Analog Output Sts";
                    Op = ObjectTypes.Analog_output_status;
                    break;

                case ObjectTypes.Analog_output:
                    PType = "Analog Output";
                    time = CurrentTime().ToString("dd-MMM-yyyy HH:mm:ss.fff"); // our time stamp on commands is different
                    break;

                case ObjectTypes.Analog_deadband:
                    PType = "Analog deadband";
                    break;

                case ObjectTypes.Binary_input:
                case ObjectTypes.Binary_input_event:
                    Op = ObjectTypes.Binary_input;
                    PType = "Binary Input";
                    ShowInTrend = true;
                    break;

                case ObjectTypes.Binary_output_status:
                case ObjectTypes.Binary_output_status_event:
                    PType = "Binary Output Sts";
                    Op = ObjectTypes.Binary_output_status;
                    break;

                case ObjectTypes.Double_input:
                case ObjectTypes.Double_input_event:
                    Op = ObjectTypes.Double_input;
                    PType = "2-Bit Binary Input";
                    ShowInTrend = true;
                    break;

                case ObjectTypes.Frozen_counter:
                case ObjectTypes.Frozen_counter_event:
                    Op = ObjectTypes.Frozen_counter;
                    PType = "Counter (Frozen)";
                    break;

                case ObjectTypes.Running_counter:
                case ObjectTypes.Running_counter_event:
                    Op = ObjectTypes.Running_counter;
                    PType = "Counter (Running)";
                    break;

                case ObjectTypes.Binary_output_command:
                    PType = "Binary Output";
                    // The incoming time is kept by appending it to flags before the next line
                    // overwrites time. Since time is a ref argument, the caller also sees the
                    // local clock value.
                    flags = flags + " " + time;
                    time = CurrentTime().ToString("dd-MMM-yyyy HH:mm:ss.fff"); // our time stamp on commands is different
                    SwapValAndFlags = true;
                    break;

                default:
                    return false;
            }

            // insertion point is returned in "insertHere"

            SortKey = ComputeSortKey(adrs, Op, index);
            // True when the key is already shown. insertHere then names the matching row,
            // otherwise the position the key belongs at.
            if (FindPointInPointView(SortKey, ref insertHere))
            {
                if (ShowInTrend)
                {
                    // Only the first character is compared, so a change in the suffix alone does
                    // not count as a change.
                    VChanged = val[0] != PointView[PointTabularPointValueIndex, insertHere].Value.ToString()[0];
                }
            }

            // Refuses when the position is past the arrays, or when the table is full and the
            // position holds a different point. With PointsShownInTabular at MaxPoints, an update
            // to an existing row passes because the keys match, but a new point returns false.
            if (insertHere >= (int)PointTabularEquates.MaxPoints || (PointsShownInTabular >= (int)PointTabularEquates.MaxPoints && Trendlinkage[insertHere].PointSortKey != SortKey))
            {
                return(false);
            }

            // For an append the key is written here, so the mismatch test below sees a match and
            // skips the shifting.
            if (insertHere >= PointsShownInTabular)
            {
                // append a new row at the end of the view
                Trendlinkage[insertHere].PointSortKey = SortKey;
                Trendlinkage[insertHere].Attempted = false;
                PointsShownInTabular++;

                // if we have gone over the number of existing view rows we have to add one
                r = PointsShownInTabular - PointView.Rows.Count;
                if (r > 0)
                {
                    PointView.Rows.Add(r);
                }
            }
            
            // Insertion moves every row from the end down to insertHere+1, copying it from the row
            // above. Inserting at row 2 with rows 0..4 copies 4 to 5, 3 to 4 and 2 to 3, then row
            // 2 is reused for the new point.
            if (Trendlinkage[insertHere].PointSortKey != SortKey)
            {
                // do an insert at this point

                // inserting a new row in the display area
                PointsShownInTabular++;
                PointView.Rows.Add();
                r = PointsShownInTabular - 1;
                for (; r > insertHere; r--)
                {
                    for (i = 0; i < PointView.Columns.Count; i++)
                    {
                        PointView[i, r].Value = PointView[i, r - 1].Value;
                    }
                    CopyTrendLinkage(r, r - 1);
                }

                Trendlinkage[insertHere].PointSortKey = SortKey;
                Trendlinkage[insertHere].Attempted = false;
            }

            // now use row insertHere to get the data into

            Trendlinkage[insertHere].Cycle = UpdateCycle;
            Trendlinkage[insertHere].ScriptValue= IntegerValue;
            // do we have a name / state value ?

            r = PointNameIndex(SortKey);
            if (r>=0)
            { 
                // yes we have a name
                PointView[PointTabularNameIndex, insertHere].Value = PointNameDataGrid[PointNameDataGridNameIndex, r].Value.ToString();
                if (PointNameInfo[r].StateValueInfoPresent)
                {
                    // we have the name + value adjustmnts
                    switch(obj)
                    {   
                        case ObjectTypes.Analog_input:
                        case ObjectTypes.Analog_input_event:

                            // The raw value is mapped onto min..max as
                            // (raw+32768)/65535*(max-min)+min. With min -100, max 100 and units
                            // "kPa": raw 32767 gives 100, raw -32768 gives -100, and raw 0 gives
                            // 0.0015, shown as "0 (0 kPa)".
                            j = ConvertTextToInt32(val);
                            d = j;
                            d += 32768;
                            d /= 65535;
                            d *= (PointNameInfo[r].max - PointNameInfo[r].min) ;
                            d += PointNameInfo[r].min;
             
                                val = val + " (" + d.ToString("0.##") + " " + PointNameDataGrid[PointNameDataGridEUIndex, r].Value.ToString() + ")";
                            break;

                        case ObjectTypes.Binary_input:
                        case ObjectTypes.Binary_input_event:
                            j = ConvertTextToInt32(val);
                            // Any non-zero value takes the On label, e.g. "1" becomes "1 (On)"
                            // with the default labels.
                            if (j == 0)
                            {
                                val = val + " (" + PointNameDataGrid[PointNameDataGridNameOffIndex, r].Value.ToString() + ")";
                            }
                            else
                            {
                                val = val + " (" + PointNameDataGrid[PointNameDataGridNameOnIndex, r].Value.ToString() + ")";
                            }
                            break;

                        case ObjectTypes.Double_input:
                        case ObjectTypes.Double_input_event:
                            j = ConvertTextToInt32(val);
                            // For 2-bit inputs, 1 takes the Off label and 2 takes the On label.
                            // Values 0 and 3 get no suffix.
                            if (j == 1)
                            {
                                val = val + " (" + PointNameDataGrid[PointNameDataGridNameOffIndex, r].Value.ToString() + ")";
                            }
                            else if (j == 2)
                            {
                                val = val + " (" + PointNameDataGrid[PointNameDataGridNameOnIndex, r].Value.ToString() + ")";
                            }
                            break;
                    }
                }                
            }
      
            // The identity columns are rewritten on every update, which also fills a freshly
            // inserted row.
            PointView[PointTabularAdrsIndex, insertHere].Value = adrs.ToString();
            PointView[PointTabularPointIndex, insertHere].Value = PIndex;
            PointView[PointTabularPointTypeIndex, insertHere].Value = PType;
            // it's better to have a debounced value in the trend form, KISS
    
            PointView[PointTabularPointValueIndex, insertHere].Value = SwapValAndFlags ? flags : val;
            PointView[PointTabularPointFlagsIndex, insertHere].Value = SwapValAndFlags ? val: flags;
            PointView[PointTabularEventTimeIndex, insertHere].Value = time;
           

            // allow to try again if we don't ge a good connect and need to try again when a value change comes in
            if (!Trendlinkage[insertHere].Attempted || (Trendlinkage[insertHere].index >= 0))  
            {
                // see if we need to activate the trend
                Int32 TrendAdrs = 0;
                Int32 TrendPoint = 0;
                Int32 r2;
                ObjectTypes TrendOp = ObjectTypes.Device_attribute;
                
                
                Color TrendForeColor = Color.White;

                // The row's key is decoded back into address, point and type, so TrendValue gets
                // the folded static type rather than the event variant.
                ParseSortKey(Trendlinkage[insertHere].PointSortKey, ref TrendAdrs, ref TrendPoint, ref TrendOp);
                r2 = ConvertTextToInt32(ValBeforeNameChange); // just to get the value as an int32

                if (!Trendlinkage[insertHere].Attempted)
                {
                    // On the first try the index argument is -1 and the result is stored as the
                    // row's trend index. Because Attempted is now set, later calls reach the else
                    // branch only while that stored index is non-negative.
                    Trendlinkage[insertHere].index = TrendValue(-1, TrendAdrs, TrendPoint, TrendOp, r2, ref TrendForeColor);
                    Trendlinkage[insertHere].Attempted = true;
                }
                else
                {
                    // A negative result on an update clears Attempted. The next update then goes
                    // through the first-try branch again with -1.
                    if (TrendValue(Trendlinkage[insertHere].index, TrendAdrs, TrendPoint, TrendOp, r2, ref TrendForeColor) < 0)
                    {
                        Trendlinkage[insertHere].Attempted = false;
                    }
                }

                // TrendForeColor stays white unless TrendValue changes it through the ref
                // argument.
                SetPointViewColor(insertHere, TrendForeColor);
            }



            return( VChanged );
        }


        /// <summary>
        /// Each visible column gets its MinimumWidth plus an equal share of the spare width, and
        /// the last visible column takes what is left. For 600 px, six columns of which four are
        /// visible at 75 px minimum: share = (600-300)/6 = 50, each visible column is 125, k = 500,
        /// and the last visible column grows by 100.
        /// </summary>
        public void SetPointViewColumnWidths()
        {
            // laods from point view item
            int TotalWidth = PointViewForm.ClientRectangle.Width - PointViewForm.AutoScrollMargin.Width - 3;
            int j = 0;
            int k = 0;
            int Mins = 0;
            int IndWidth;
            int i;

            // add up the columns width
            for (i = 0; i < PointView.Columns.Count; i++)
            {
                if (PointView.Columns[i].Visible == true)
                {
                    Mins += PointView.Columns[i].MinimumWidth;
                }
            }

            // When the client area is narrower than the visible minimums, the widths are left
            // unchanged.
            if (TotalWidth < Mins)
            {
                return;
            }
            // we need to extend out view as some columns are hidden
            PointView.Width = TotalWidth + 3;
            // The spare width is divided by the count of all columns, hidden ones included. The
            // remainder step below gives the unused part to the last visible column.
            IndWidth = (TotalWidth - Mins) / PointView.Columns.Count;
            for (i = 0; i < PointView.Columns.Count; i++)
            {
                if (PointView.Columns[i].Visible == true)
                {
                    PointView.Columns[i].Width = PointView.Columns[i].MinimumWidth + IndWidth;
                    k += PointView.Columns[i].Width;
                    j = i;
                }
            }
            // force it to fit even better
            PointView.Columns[j].Width += (TotalWidth - k);
        }

        /// <summary>
        /// Returns -1 when nothing is selected.
        /// </summary>
        private int SelectedPointViewRow()
        {
            return ( SelectedPointViewRow(-1)) ;
        }
        /// <summary>
        /// With -1 the row of the first selected cell is used. The selection is then reduced to
        /// that whole row. An out-of-range row leaves nothing selected but is still returned, and
        /// with no selection the argument comes back unchanged.
        /// </summary>
        private int SelectedPointViewRow(int row)
        {
            if (PointView.SelectedCells.Count > 0)
            {
                if (row == -1)
                {
                    row = PointView.SelectedCells[0].RowIndex;
                }

                // Only SelectedCells[0] is cleared on each pass, and the loop runs until the
                // selected-cell count reaches zero.
                while (PointView.GetCellCount(DataGridViewElementStates.Selected) > 0)
                {
                    PointView.SelectedCells[0].Selected = false;
                }

                if (row >= 0 && row < PointView.Rows.Count)
                {
                    PointView.Rows[row].Selected = true;
                }
            }

            return ( row );
        }

        public void AddToTrendToolStripMenuItem_Click(object sender, EventArgs e)
        {
         
            // add to trend.  we get here by right clickling the point view and selecting "Add to trend"

            TrendActivationErrorCodes erc = TrendActivationErrorCodes.Ok;
            ObjectTypes TrendOp = ObjectTypes.Device_attribute;
            Int32 TrendPoint = 0;
            Int32 TrendAdrs = 0;
            Int32 trendIndex;
            Color TrendForeColor = Color.White;



            // The row comes from the right-click selection, which also reduces the selection to
            // that row.
            int row = SelectedPointViewRow();


            if (row >= 0)
            {
                ParseSortKey(Trendlinkage[row].PointSortKey, ref TrendAdrs, ref TrendPoint, ref TrendOp);
                trendIndex = SelectTrendPoint(TrendAdrs, TrendPoint, TrendOp,ref erc);

                // Attempted is set whatever the outcome. On success AddPoint keeps feeding the
                // trend through the stored index. On failure the index is -1, so AddPoint skips
                // trending for this row.
                Trendlinkage[row].Attempted = true; // so we don't try to repeatetadly
                if (erc == TrendActivationErrorCodes.Ok)
                {
                    // Split(' ')[0] drops the suffix AddPoint appended, so "1 (On)" is read as 1.
                    TrendValue(trendIndex, TrendAdrs, TrendPoint, TrendOp, ConvertTextToInt32(PointView[PointTabularPointValueIndex, row].Value.ToString().Split(' ')[0]), ref TrendForeColor); // get the last value there, without its name

                    Trendlinkage[row].index = trendIndex;
                    SetPointViewColor(row, TrendForeColor);                                           // and the forecolor attribute
                    PointView.Rows[row].Selected = false;
                }
                else
                {
                    MessageBox.Show("Cannot activate this point: " + erc.ToString());
                    Trendlinkage[row].index = -1;
                }

                // Toolmenu closes on its own
            }
        }
        /// <summary>
        /// The click is forwarded to the item with the same Name in the Edit drop-down, so the item
        /// names in both menus must match.
        /// </summary>
        private void PointViewEventsEditClick_handler(object sender, EventArgs e)
        {
                string n = (sender as ToolStripMenuItem).Name;
                
                PointViewEditToolStripMenuItem.DropDownItems[n].PerformClick();  

        }





        /// <summary>
        /// Returns one line per grid row and advances index through the ref argument. It returns
        /// null once index reaches Rows.Count, so callers loop until null.
        /// </summary>
        public string GetLineFromPointsView(ref int index)
        {
            string s;
            string d;

            if (index >= PointView.Rows.Count)
            { 
                return ( null );
            }

            s = "Adrs:" + PointView[PointTabularAdrsIndex, index].Value.ToString().PadRight(6);
            d = "[" + PointView[PointTabularPointTypeIndex, index].Value.ToString() + " " + PointView[PointTabularPointIndex, index].Value.ToString() + "]";
            // The bracketed part is padded to 21 characters, e.g. "[Analog 5]" (10 characters)
            // gets 11 spaces, so the Value fields line up.
            s += d.PadRight(21);

            s += " Value:" + PointView[PointTabularPointValueIndex, index].Value.ToString().PadRight(6);
            s += " " + PointView[PointTabularPointFlagsIndex, index].Value.ToString();
            s += " " + PointView[PointTabularEventTimeIndex, index].Value.ToString();
            // Each line ends with '\n' only.
            s += '\n';

            index = index + 1;
            return (s);
        }


   








        // ##### point name events  ##### 

        // the point types in the point name grid; FixPointTypeDataGrid knows each by its first letter
        private string NameForAnalogs = "Analog";
        private string NameForBinaries = "Binary";
        private string NameForCounters = "Counter";
        private string NameForDoubles = "Double Binary";
        private string NameForUnused = "Unused";
        /// <summary>
        /// Set only when the edit dialog is accepted. ButtonAddClicked pre-fills a new row with
        /// this address and the stored index plus one.
        /// </summary>
        private int LastAddedOutstationAddress;
        private int LastAddedPointIndex;

        private void HideColumnClicked(object sender, EventArgs e)
        {
            // The column is found by the radio button's Name, so each button's Name must equal a
            // PointView column name.
            RadioButton R = sender as RadioButton;

            PointView.Columns[R.Name].Visible = false;
            // Widths are recomputed because the count of visible columns has changed.
            SetPointViewColumnWidths();
        }

        private void ShowColumnClicked(object sender, EventArgs e)
        {
            RadioButton R = sender as RadioButton;

            PointView.Columns[R.Name].Visible = true;
            SetPointViewColumnWidths();
        }


        // ==========  button functions

        private void ButtonEditClicked(object sender, EventArgs e)
        {
            int i;

            // With no current cell, reading RowIndex throws and the handler returns without
            // opening the dialog.
            try
            {
                i = PointNameDataGrid.CurrentCell.RowIndex;
            }
            catch
            {
                return;
            }


            // The radio button matching the row's type is checked before the dialog opens. Any
            // other text, "Unused" included, selects Analog, so accepting the dialog would save
            // the row as Analog.
            if (PointNameDataGrid[PointNameDataGridPointTypeIndex, i].Value.ToString() == NameForBinaries)
            {
                PointTypeBinary.Checked = true;
            }
            else
            {
                if (PointNameDataGrid[PointNameDataGridPointTypeIndex, i].Value.ToString() == NameForCounters)
                {
                    PointTypeCounter.Checked = true;
                }
                else if (PointNameDataGrid[PointNameDataGridPointTypeIndex, i].Value.ToString() == NameForDoubles)
                {
                    PointTypeDouble.Checked = true;
                }
                else
                {
                    PointTypeAnalog.Checked = true;
                }
            }

            EditThisPointNameDataGridRow(i);
        }

        private void ButtonAddClicked(object sender, EventArgs e)
        {
            // the default on adding a row is "add points" so we start on outstation x...
            // we take the lst adrs, add one.. if we have that one already, pick the first one, preserving state
            
            int row;
            int i;
            string n = "";

            // Rows are capped at MaxPoints, the same limit as the PointNameInfo array.
            if (PointNameDataGrid.Rows.Count >= (int)PointTabularEquates.MaxPoints)
            {
                MessageBox.Show("Cannot add another point name, maximum points are " + ((int)PointTabularEquates.MaxPoints).ToString());
                return; 
            }

            row = PointNameDataGrid.Rows.Add();

            // Every cell is given a string, because the dialog and FixColumnsBasedOnPointType call
            // Value.ToString() on these cells.
            for (i = 0; i < PointNameDataGrid.Columns.Count; i++) // add empty strings to the new row
            {
                PointNameDataGrid[i, row].Value = "";
            }
            
            PointNameDataGrid[PointNameDataGridOutstationIndex, row].Value = LastAddedOutstationAddress.ToString();
            // The index is pre-filled as the last accepted index plus one, e.g. 7 gives "8".
            PointNameDataGrid[PointNameDataGridIndexIndex, row].Value = (LastAddedPointIndex +1 ).ToString();
           
            PointNameDataGrid[PointNameDataGridNameIndex, row].Value = "";
            PointNameDataGrid[PointNameDataGridNameOnIndex, row].Value = "On";
            PointNameDataGrid[PointNameDataGridNameOffIndex, row].Value = "Off";
            PointNameDataGrid[PointNameDataGridEUIndex, row].Value = PointNameDataGrid[PointNameDataGridEngMaxIndex, row].Value = PointNameDataGrid[PointNameDataGridEngMinIndex, row].Value = n;

            if (PointTypeBinary.Checked)
            {
                PointNameDataGrid[PointNameDataGridPointTypeIndex, row].Value = NameForBinaries;
            }
            else
            {
                if (PointTypeCounter.Checked)
                {
                    PointNameDataGrid[PointNameDataGridPointTypeIndex, row].Value = NameForCounters;
                }
                else
                {
                    if (PointTypeDouble.Checked)
                    {
                        PointNameDataGrid[PointNameDataGridPointTypeIndex, row].Value = NameForDoubles;
                    }
                    else
                    {
                        PointNameDataGrid[PointNameDataGridPointTypeIndex, row].Value = NameForAnalogs;
                    }
                }
            }
                
            // The dialog also returns Cancel when validation fails, so a rejected entry removes
            // the new row as well.
            if ( EditThisPointNameDataGridRow(row) == DialogResult.Cancel) // allow the operator to edit the row.  if he cancells, delete the line.. the name works  
            {
                PointNameDataGrid.Rows.RemoveAt(row);
            }
        }

        // converts from our text back to a DNP object for file input
        private int ConvertObjectTypeToDNPObject(string PointType)
        {
            // Counters map to the running counter type.
            if (PointType == NameForBinaries)
            {
                return (int)ObjectTypes.Binary_input;
            }
            if (PointType == NameForCounters)
            {
                return (int)ObjectTypes.Running_counter;
            }
             if (PointType == NameForDoubles)
            {
                return (int)ObjectTypes.Double_input;
            }

             if (PointType == NameForAnalogs)

            {
                return (int)ObjectTypes.Analog_input;
            }

            // "Unused" and any unrecognised text return 0.
            return ( 0 );
        }



            
        

        /// <summary>
        /// Every cell value is swapped, and then the PointNameInfo entries, so row n of the grid
        /// and entry n of the array keep describing the same point.
        /// </summary>
        private void SwitchPointNameGrid(int first, int second)
        {

            int i;
            object a;

            for (i = 0; i < PointNameDataGrid.Columns.Count; i++)
            {
                a = PointNameDataGrid[i, first].Value;                                 
                PointNameDataGrid[i, first].Value = PointNameDataGrid[i,second].Value;  
                PointNameDataGrid[i, second].Value = a;
            }

            PointNameInfo_t PNItmp;
            PNItmp = PointNameInfo[first];
            PointNameInfo[first] = PointNameInfo[second];
            PointNameInfo[second] = PNItmp;
        }

        /// <summary>
        /// A bubble sort on PointNameInfo SortKey. cnt records the position of the last swap, so
        /// the next pass stops there, and a pass with no swap leaves cnt at 0 and ends the loop.
        /// Keys 3,1,2: the first pass swaps at i=1 and i=2, giving 1,2,3 with cnt=2. The second
        /// pass checks only i=1, finds no swap, and ends.
        /// </summary>
        private void SortPointNames()
        {
            int cnt;
            int i;
            int n;

           
            cnt = PointNameDataGrid.Rows.Count;
            while (cnt > 0)
            {
                n = cnt;
                cnt = 0;
                for (i = 1; i < n; i++)
                {
                    if (PointNameInfo[i-1].SortKey > PointNameInfo[i].SortKey)
                    {
                        SwitchPointNameGrid(i,i-1);             
                        cnt = i;
                    }
                }
            }     
        }

        /// <summary>
        /// "  Pump:1 &lt;A&gt; " becomes "Pump1 A".
        /// </summary>
        private string FixUpName(string str)
        {
            StringBuilder sb = new StringBuilder();
            str = str.Trim();
            // colon and less-than / greater-than   .. used to parse the file so must not appear in the strings
            foreach (char c in str)
            {
                if (c != '>' && c != '<' && c != ':')
                {
                    sb.Append(c);
                }
            }

            return(sb.ToString());
        }

        /// <summary>
        /// Builds a modal dialog pre-filled from the row. On OK it validates, writes the row,
        /// refreshes PointNameInfo, calls RemoveDuplicate and re-sorts. It returns Cancel without
        /// touching the row when the user cancels or a field is invalid. After an accepted edit,
        /// Row may hold a different entry because of the sort.
        /// </summary>
        private DialogResult EditThisPointNameDataGridRow(int Row)
        {
            // tp is the vertical layout position in pixels. It steps 25 between fields and 35
            // between groups.
            int tp = 10;
            using Form PFF = new Form();
            TextBox AdrsTB = new TextBox();
            TextBox IndexTB = new TextBox();
            TextBox NameTB = new TextBox();
            TextBox EUTB = new TextBox();
            TextBox EngMaxTB = new TextBox();
            TextBox EngMinTB = new TextBox();
            TextBox NameOnTB = new TextBox();
            TextBox NameOffTB = new TextBox();


            Label AdrsL = new Label();
            Label IndexL = new Label();
            Label NameL = new Label();
            Label EUL = new Label();
            Label EngMaxL = new Label();
            Label EngMinL = new Label();
            Label NameOnL = new Label();
            Label NameOffL = new Label();

            Button OK = new Button();
            Button Cancel = new Button();

            DialogResult r;

            double da;
            double db;

            PFF.Text = "Point Name and State/Value Descriptions";
            // The edited row is highlighted while the dialog is open. The selection is cleared
            // before returning.
            PointNameDataGrid.Rows[Row].Selected = true;

            OK.Text = "OK";
            Cancel.Text = "Cancel";
            OK.DialogResult = DialogResult.OK;
            Cancel.DialogResult = DialogResult.Cancel;

            PFF.Font = PointView.Font;
            PFF.Size = new Size(600, 275);
          
            // OK prepare the dialog and implement it.  if the user pushes cancel we will exit
            IndexL.Text = "Index";
            IndexL.AutoSize = true;

            AdrsL.Text = "Outstation";
            AdrsL.AutoSize = true;

            NameL.Text = "Name";
            NameL.AutoSize = true;

            EUL.AutoSize = true;
            EngMaxL.AutoSize = true;
            EngMinL.AutoSize = true;
            EUL.Text = "For Analogs - Eng Units:";
            EngMaxL.Text = "     Units for 32767:";
            EngMinL.Text = "     Units for -32768: ";

            NameOnL.AutoSize = true;
            NameOffL.AutoSize = true;
            NameOffL.Text = "For Binaries - name when Off";
            NameOnL.Text = "     Name when on";

            // The On/Off boxes are filled again further down from the same cells.
            NameOnTB.Text = PointNameDataGrid[PointNameDataGridNameOnIndex, Row].Value.ToString();
            NameOffTB.Text = PointNameDataGrid[PointNameDataGridNameOffIndex, Row].Value.ToString();
  
            AdrsL.Location = new Point((int)PTCon.FirstColumnLabel, tp);
            AdrsTB.Location = new Point((int)PTCon.FirstColumnText, tp);
            AdrsTB.Text = PointNameDataGrid[PointNameDataGridOutstationIndex, Row].Value.ToString();

            EUL.Location = new Point((int)PTCon.SecondColumnLabel, tp);
            EUTB.Location = new Point((int)PTCon.SecondColumnText, tp);
            EUTB.Text = PointNameDataGrid[PointNameDataGridEUIndex, Row].Value.ToString();
            
            tp += 25;

            IndexL.Location = new Point((int)PTCon.FirstColumnLabel, tp);
            IndexTB.Location = new Point((int)PTCon.FirstColumnText, tp);
            IndexTB.Text = PointNameDataGrid[PointNameDataGridIndexIndex, Row].Value.ToString();

            EngMinL.Location = new Point((int)PTCon.SecondColumnLabel, tp);
            EngMinTB.Location = new Point((int)PTCon.SecondColumnText, tp);
            EngMinTB.Text = PointNameDataGrid[PointNameDataGridEngMinIndex, Row].Value.ToString();
            
            tp += 25;

            EngMaxL.Location = new Point((int)PTCon.SecondColumnLabel, tp);
            EngMaxTB.Location = new Point((int)PTCon.SecondColumnText, tp);
            EngMaxTB.Text = PointNameDataGrid[PointNameDataGridEngMaxIndex, Row].Value.ToString();

            // PointTypeGroupBox holds the form's type radio buttons. Whichever one is checked
            // after the dialog closes decides the saved type.
            PointTypeGroupBox.Location = new Point(10, tp);

            tp += 35;
            NameOffL.Location = new Point((int)PTCon.SecondColumnLabel, tp);
            NameOffTB.Location = new Point((int)PTCon.SecondColumnText, tp);
            NameOffTB.Text = PointNameDataGrid[PointNameDataGridNameOffIndex, Row].Value.ToString();

            tp += 25;
            NameOnL.Location = new Point((int)PTCon.SecondColumnLabel, tp);
            NameOnTB.Location = new Point((int)PTCon.SecondColumnText, tp);
            NameOnTB.Text = PointNameDataGrid[PointNameDataGridNameOnIndex, Row].Value.ToString();

            tp += 35;
           
            NameL.Location = new Point((int)PTCon.FirstColumnLabel, tp);
            NameTB.Location = new Point((int)PTCon.FirstColumnText, tp);
            NameTB.Text = PointNameDataGrid[PointNameDataGridNameIndex, Row].Value.ToString();
            NameTB.Width = (int)PTCon.NameTextBoxWidth;
            tp += 35;

            OK.Location = new Point(10, tp);
            Cancel.Location = new Point(90, tp);

            PFF.Controls.Add(AdrsL);
            PFF.Controls.Add(AdrsTB);
            PFF.Controls.Add(NameL);
            PFF.Controls.Add(EUL);
            PFF.Controls.Add(EngMinL);
            PFF.Controls.Add(EngMaxL);
            PFF.Controls.Add(EUTB);
            PFF.Controls.Add(EngMinTB);
            PFF.Controls.Add(EngMaxTB);
            PFF.Controls.Add(NameOnL);
            PFF.Controls.Add(NameOnTB);
            PFF.Controls.Add(NameOffL);
            PFF.Controls.Add(NameOffTB);
            PFF.Controls.Add(NameTB);
            PFF.Controls.Add(IndexL);
            PFF.Controls.Add(IndexTB);
            PFF.Controls.Add(PointTypeGroupBox);
            PFF.Controls.Add(OK);
            PFF.Controls.Add(Cancel);

            // The dialog opens at the mouse position.
            PFF.Location = Control.MousePosition;

            r = PFF.ShowDialog();  // so now
            PFF.Controls.Remove(PointTypeGroupBox);  // kept for the next use when PFF is disposed
            if (r == DialogResult.OK)
            {
                int Adrs = 0;
                int Ind = 0;



                //  now validate the entries; the outstation and index must be numbers
                if (Int32.TryParse(AdrsTB.Text, out Adrs) == false)
                {
                    MessageBox.Show("Outstation address is not a valid integer");
                    return(DialogResult.Cancel);
                }
              
                if (Int32.TryParse(IndexTB.Text, out Ind) == false)
                {
                    MessageBox.Show("Point index is not a valid integer");
                    return (DialogResult.Cancel);
                }

                // if we are in analog mode and have any values non-empty, they must be valid
                if (PointTypeAnalog.Checked == true)
                {
                    if (EngMaxTB.Text.Length > 0)
                    {
                        if (Double.TryParse(EngMaxTB.Text, out da) == false)
                        {
                            MessageBox.Show("Maximum EU value is not a valid floating point number");
                            return (DialogResult.Cancel);
                        }
                    }

                    if (EngMinTB.Text.Length > 0)
                    {
                        if (Double.TryParse(EngMinTB.Text, out db) == false)
                        {
                            MessageBox.Show("Minimum EU value is not a valid floating point number");
                            return (DialogResult.Cancel);
                        }
                    }
                }



                // ok good; write the line
                PointNameDataGrid[PointNameDataGridNameOnIndex, Row].Value = PointNameDataGrid[PointNameDataGridNameOffIndex, Row].Value = PointNameDataGrid[PointNameDataGridEUIndex, Row].Value = PointNameDataGrid[PointNameDataGridEngMaxIndex, Row].Value = PointNameDataGrid[PointNameDataGridEngMinIndex, Row].Value = "";

                PointNameDataGrid[PointNameDataGridOutstationIndex, Row].Value = AdrsTB.Text;
                // Remembered for the next Add.
                LastAddedOutstationAddress = ConvertTextToInt32(AdrsTB.Text);

                PointNameDataGrid[PointNameDataGridIndexIndex, Row].Value = IndexTB.Text;
                LastAddedPointIndex = ConvertTextToInt32(IndexTB.Text);

                // the name cannot contain a colon or a "<" or ">" 
                PointNameDataGrid[PointNameDataGridNameIndex, Row].Value = FixUpName(NameTB.Text);

                if (PointTypeBinary.Checked)
                {
                    PointNameDataGrid[PointNameDataGridPointTypeIndex, Row].Value = NameForBinaries;
                    PointNameDataGrid[PointNameDataGridNameOnIndex, Row].Value = NameOnTB.Text;
                    PointNameDataGrid[PointNameDataGridNameOffIndex, Row].Value = NameOffTB.Text;
                }
                else
                {
                    if (PointTypeCounter.Checked)
                    {
                        PointNameDataGrid[PointNameDataGridPointTypeIndex, Row].Value = NameForCounters;
                    }
                    else
                    {
                        if (PointTypeAnalog.Checked)
                        {
                            PointNameDataGrid[PointNameDataGridPointTypeIndex, Row].Value = NameForAnalogs;
                            PointNameDataGrid[PointNameDataGridEngMaxIndex, Row].Value = EngMaxTB.Text;
                            PointNameDataGrid[PointNameDataGridEUIndex, Row].Value = EUTB.Text;
                            PointNameDataGrid[PointNameDataGridEngMinIndex, Row].Value = EngMinTB.Text;
                        }
                        else
                        {
                            PointNameDataGrid[PointNameDataGridPointTypeIndex, Row].Value = NameForDoubles;
                            PointNameDataGrid[PointNameDataGridNameOnIndex, Row].Value = NameOnTB.Text;
                            PointNameDataGrid[PointNameDataGridNameOffIndex, Row].Value = NameOffTB.Text;
                        }
                    }
                }

           

                // PointNameInfo[Row] must be filled before SortPointNames, which orders by
                // PointNameInfo SortKey. FixColumnsBasedOnPointType runs last, over every row.
                FillInPointNameInfo(Row);
                RemoveDuplicate(Row);       // if we have a duplicate name / address entry, delete the old one.  
                SortPointNames();
                FixColumnsBasedOnPointType();   // the column must match the pointtype or we won't take them on a save
            }

            // Cells selected at the start of the dialog are deselected whatever the result.
            foreach (DataGridViewCell D in PointNameDataGrid.SelectedCells)
            {
                D.Selected = false;
            }
           
            return(r);
        }

 
        /// <summary>
        /// Applies the per-row clean-up to every row of the name grid.
        /// </summary>
        private void FixColumnsBasedOnPointType()
        {
            int Row;

            for (Row = 0; Row < PointNameDataGrid.Rows.Count; Row++)
            {
                FixColumnsBasedOnPointType(Row);
            }
        }
     
        private void FixColumnsBasedOnPointType(int Row)
        { 
            string A = PointNameDataGrid[PointNameDataGridPointTypeIndex, Row].Value.ToString();

            // Only analogs keep EU, max and min. Binaries and doubles keep the On/Off labels, and
            // counters keep neither, e.g. a counter row loses an "On" label.
            if (A != NameForAnalogs)
            {
                PointNameDataGrid[PointNameDataGridEngMaxIndex, Row].Value = PointNameDataGrid[PointNameDataGridEUIndex, Row].Value
                    = PointNameDataGrid[PointNameDataGridEngMinIndex, Row].Value = "";
            }

            if (A != NameForBinaries && A != NameForDoubles)
            {
                PointNameDataGrid[PointNameDataGridNameOnIndex, Row].Value = PointNameDataGrid[PointNameDataGridNameOffIndex, Row].Value = "";
            }
        }

        private void ButtonDeleteClicked(object sender, EventArgs e)
        {
            bool Selected = false;

            // make sure we select and entire row

            foreach (DataGridViewCell c in PointNameDataGrid.SelectedCells)
            {
                PointNameDataGrid.Rows[c.RowIndex].Selected = true;
                Selected=true;
            }

            if (Selected == true)
            {
                if (MessageBox.Show( "Confirm delete of selected rows","DELETE",MessageBoxButtons.OKCancel , MessageBoxIcon.Warning) ==  DialogResult.OK)
                {
                    foreach (DataGridViewRow c in  PointNameDataGrid.SelectedRows)
                    {
                        PointNameDataGrid.Rows.RemoveAt(c.Index);
                    }
                }
            }
            else
            {
              MessageBox.Show("No entry selected to delete");
            }
        }

        private void ButtonDeleteAllClicked(object sender, EventArgs e)
        {
            // The confirmation appears only when there are rows to clear.
            if (PointNameDataGrid.Rows.Count > 0)
            {
                if (MessageBox.Show("Confirm delete all", "DELETE", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    PointNameDataGrid.Rows.Clear();
                }
            }
        }



    }
}
