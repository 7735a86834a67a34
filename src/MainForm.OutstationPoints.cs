/*
 * Manages the outstation simulation point table. Rows of the RTUSimulation grid are mirrored into
 * the PointInfo array, kept sorted by address, point type and DNP index, and renumbered so that
 * each address/type group uses DNP indexes counting from zero. The add, copy, paste and delete
 * menu handlers edit grid rows, and most of them then call AlignRTUTableToDataGrid, which resorts
 * the grid and PointInfo together so that PointInfo[i] describes grid row i. Cell edits are read
 * back into PointInfo, and when flags or values differ from what was last recorded they become
 * events on the owning device's queues, inserted under EventInsertionLock. InitRTUDevices resets
 * per-device link and application state and per-point values, RTUStarting then sends startup
 * frames, and the remaining helpers pack IIN bits least significant byte first into each device's
 * message buffers before handing them to the dnp stack.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.IO.Ports;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Drawing;
namespace DNPStack
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// One record per grid row, sized to the maximum point count. After
        /// AlignRTUTableToDataGrid, entry i describes grid row i for every i below PointCount, and
        /// entries past PointCount keep whatever they last held.
        /// </summary>
        private OutstationPointInformation[] PointInfo = new OutstationPointInformation[(int)OutstationSimulationPointTypes.MaxSimulationPoints];
        /// <summary>
        /// Grid row chosen by Copy for a later Paste, with -1 meaning nothing is copied. Add and
        /// Delete reset it to -1 because realigning can move rows, so an old index could name a
        /// different point.
        /// </summary>
        private int CopiedRow = -1;

        #region Local Methods (Not Called from DNP3Stack)

        // Pass in FirstIndex, SecondIndex
        private bool IdenticalEntries(int FirstIndex, int SecondIndex)
        {
            // True only when all three sort keys match: address, point type and DNP index. Values,
            // flags and countdowns are not compared, so two rows with different values still count
            // as identical.
            return PointInfo[FirstIndex].address == PointInfo[SecondIndex].address 
                && PointInfo[FirstIndex].pointType == PointInfo[SecondIndex].pointType
                && PointInfo[FirstIndex].DNPIndex == PointInfo[SecondIndex].DNPIndex; 
        }

        // Pass in FirstIndex, SecondIndex
        private bool InSortOrder(int FirstIndex, int SecondIndex)
        {
            // Compares address first, then point type, then DNP index. Because the final test is a
            // strict less-than, two entries with equal keys return false, so callers treat an
            // identical pair as out of order.
            if (PointInfo[FirstIndex].address < PointInfo[SecondIndex].address)
                return true;
            if (PointInfo[FirstIndex].address > PointInfo[SecondIndex].address)
                return false;
            //At this point I know the addresses are the same
            if (PointInfo[FirstIndex].pointType < PointInfo[SecondIndex].pointType)
                return true;
            if (PointInfo[FirstIndex].pointType > PointInfo[SecondIndex].pointType)
                return false;
            //And now we are down to comparing points!
            return (PointInfo[FirstIndex].DNPIndex < PointInfo[SecondIndex].DNPIndex);
        }

        /// <summary>
        /// Swaps only the three sort keys between two entries. DataGridIndex and all value fields
        /// stay where they are, which is why the bubble sort swaps DataGridIndex itself right after
        /// calling this.
        /// </summary>
        private void switchPointInfoAdrs(int first, int second)
        {
            int tmpA = PointInfo[first].address;
            PointInfo[first].address = PointInfo[second].address;
            PointInfo[second].address = tmpA;

            tmpA = PointInfo[first].DNPIndex;
            PointInfo[first].DNPIndex = PointInfo[second].DNPIndex;
            PointInfo[second].DNPIndex = tmpA;

            OutstationSimulationPointTypes ts = PointInfo[first].pointType;
            PointInfo[first].pointType = PointInfo[second].pointType;
            PointInfo[second].pointType = ts;
        }

        /// <summary>
        /// Swaps every column's Value between two grid rows, so the rows trade contents while the
        /// DataGridView row objects themselves stay in place.
        /// </summary>
        private void switchRTUSImRows(int firstIndex, int secondIndex)
        {
            object tmp;
            for (int i = 0; i < RTUSimulation.Columns.Count; i++)
            {
                tmp = RTUSimulation[i, firstIndex].Value;
                RTUSimulation[i, firstIndex].Value = RTUSimulation[i, secondIndex].Value;
                RTUSimulation[i, secondIndex].Value = tmp;
            }
        }



        #endregion Local Methods (Not Called from DNP3Stack)

        #region Invoked Methods (Callbacks)

        // bubble sort.  Use PointCount; returns the row that row followRow has moved to
        private int AlignRTUTableToDataGrid(int followRow = -1)
        {
            int swapRow, swap, i, n = 0, newn;
            // Counts rows whose address cell is non-null. The next loop then reads rows 0 to
            // PointCount-1, so the filled rows are expected to come first in the grid.
            PointCount = 0;
            for (i = 0; i < RTUSimulation.Rows.Count; i++)
            {
                if (RTUSimulation[addressColumnIndex, i].Value != null)
                    PointCount++;
            }
            for (i = 0; i < PointCount; i++)
            {
                // The address cell is read with Value.ToString and so must be non-null here. The
                // index and type cells go through Convert.ToString, so an empty cell reads as an
                // empty string instead of throwing.
                PointInfo[i].address = ConvertTextToInt32(RTUSimulation[addressColumnIndex, i].Value.ToString());
                PointInfo[i].DNPIndex = ConvertTextToInt32(Convert.ToString(RTUSimulation[pointIndexColumnIndex, i].Value));
                PointInfo[i].initialized = true;
                PointInfo[i].pointType = FindPointTypeIndexByName(Convert.ToString(RTUSimulation[pointTypeColumnIndex, i].Value));
                // Records the grid row each entry came from. The sort moves keys between entries
                // and carries DataGridIndex along with them, so the grid can be permuted to match
                // afterwards.
                PointInfo[i].DataGridIndex = i;
            }

            // Sort Data
            newn = PointCount;
            // Runs a bubble sort in which newn records where the last swap of a pass happened.
            // Everything from that position upward is already in place, so the next pass stops
            // there, and the loop ends after a pass with no swaps, when newn stays 0.
            do
            {
                n = newn;
                newn = 0;
                for(i = 1; i<n; i++)
                {
                   if (!InSortOrder(i-1,i))
                   {
                       // Keys and DataGridIndex are swapped as a pair, so each entry still
                       // remembers which grid row its keys came from.
                       switchPointInfoAdrs(i, i - 1);
                       //, swap into Point Info
                        swapRow = PointInfo[i].DataGridIndex;
                        PointInfo[i].DataGridIndex = PointInfo[i - 1].DataGridIndex;
                        PointInfo[i - 1].DataGridIndex = swapRow;
                        newn = i;
                   }
                }
            } while (newn > 0);
            
            //newest... swap actual datagrid position
            for (i = 0; i < PointCount; i++)
            {
                // Applies the sorted order to the grid, where swap is the grid row that belongs at
                // position i. For example, grid rows B,C,A sort to A,B,C and the entries hold
                // DataGridIndex 2,0,1. At i=0, rows 0 and 2 swap to give A,C,B, and the entry
                // waiting for row 0 (B) is told it now lives at row 2. At i=1, rows 1 and 2 swap
                // to give A,B,C.
                swap = PointInfo[i].DataGridIndex;
                if (swap != i)
                {
                    switchRTUSImRows(i, swap);
                    // Keeps followRow pointing at the same content. If it was the row moved into i
                    // it becomes i, if it was row i (now moved to swap) it becomes swap, and
                    // otherwise it is unchanged.
                    followRow = followRow == swap ? i : followRow == i ? swap : followRow;

                    PointInfo[i].DataGridIndex = i;
                    // Only entries after i can still refer to grid row i, since earlier positions
                    // are already fixed. The first one found had its content at row i, and after
                    // the swap that content sits at row swap.
                    for (n = i + 1; n < PointCount; n++)
                    {
                        if (PointInfo[n].DataGridIndex == i)
                        {
                            PointInfo[n].DataGridIndex = swap;
                            break;
                        }
                    }
                }
            }
            //Set DNPIndex and Grid
            for (i = 0; i < PointCount; i++)
            {
                // Renumbers DNP indexes so each run of equal address and point type counts 0,1,2
                // in sorted order; for example, indexes 3 and 7 at the same address and type
                // become 0 and 1. n restarts at 0 on the first entry and whenever the address or
                // type changes.
                if (i == 0)
                    n = 0;
                else
                           if (PointInfo[i].address != PointInfo[i - 1].address || PointInfo[i].pointType != PointInfo[i - 1].pointType)
                    n = 0;
                else
                    n++;
                if (PointInfo[i].DNPIndex != n)
                {
                    PointInfo[i].DNPIndex = n;
                    // The grid cell is rewritten only when the number actually changes, so rows
                    // already numbered correctly get no cell update.
                    RTUSimulation[pointIndexColumnIndex, i].Value = n.ToString();
                }
            }
            // After renumbering, every adjacent pair should compare strictly in order, so this
            // message appears only if sorting and renumbering disagree.
            for (i = 1; i < PointCount; i++)
            {
                if (!InSortOrder(i - 1, i))
                    MessageBox.Show("Out of order at index " + i.ToString());
            }
            CalcPointRanges();
            // Returns the caller's row at its new position, or -1 when no row was passed in.
            return followRow;
        }
        private void AddOutstationPointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
           
            string count="", inAdrs="";
            int addCount,deviceIndex,highestIndex, inAdrsI, inTypeI;

            // get point type to start with.
            if (LastSelectedCell == null)
                inTypeI = (int)OutstationSimulationPointTypes.OutSimCounter;
            else
            {
                try
                {
                    // Starts the dialog on the point type of the last selected row. Any failure
                    // reading it, such as an empty type cell, falls back to counters.
                    inTypeI = (int)FindPointTypeIndexByName(RTUSimulation[pointTypeColumnIndex, LastSelectedCell.RowIndex].Value.ToString());
                }
                catch
                {
                    inTypeI = (int)OutstationSimulationPointTypes.OutSimCounter;
                }
            }
           
            // InputBox fills count, address and type through its ref arguments. A cancel leaves
            // the table untouched but still clears the selection and the copied row below.
            if (InputBox("Add points", ref count, ref inAdrs, ref inTypeI) == DialogResult.OK)
            {
                addCount = ConvertTextToInt32(count);
                if (addCount > 0)
                {
                    int index, newRow;
                    // The limit is checked against all existing grid rows plus the new ones, so a
                    // request that would exceed MaxSimulationPoints adds nothing at all.
                    if ((addCount + RTUSimulation.Rows.Count) > (int)OutstationSimulationPointTypes.MaxSimulationPoints)
                        MessageBox.Show("Maximum number of points is "+ ((int)OutstationSimulationPointTypes.MaxSimulationPoints).ToString());
                    else 
                    {
                        inAdrsI = ConvertTextToInt32(inAdrs);
                        deviceIndex = FindDeviceIndex(inAdrsI, true);
                        if (deviceIndex >= 0)
                        {
                            // New points are numbered upward from the device's highest DNP index
                            // for that type; for example, a highest index of 4 and a count of 3
                            // give rows 5, 6 and 7. The realign below renumbers each address/type
                            // group from zero anyway.
                            highestIndex = OutstationDevice[deviceIndex].HighestDNPIndex[inTypeI];
                            for (index = 0; index < addCount; index++)
                            {
                                newRow = RTUSimulation.Rows.Add();
                                InitRTURow(newRow, (OutstationSimulationPointTypes)inTypeI, inAdrsI, ++highestIndex);
                            }
                        }
                        // The realign runs even when no device index was found and no rows were
                        // added, so PointInfo is rebuilt from the grid either way.
                        AlignRTUTableToDataGrid();
                    }
                }
            }
            RTUSimulation.ClearSelection();
            CopiedRow = -1;
        }

       private void PasteOutstationPointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int theRow;
            int theCol;
            // Paste needs a copied row that still exists in the grid and at least one selected
            // cell to receive values.
            if (CopiedRow < 0 || CopiedRow >= RTUSimulation.Rows.Count)
            {
                MessageBox.Show("Nothing selected to copy");
            }
            else 
            {
                if (RTUSimulation.SelectedCells.Count <= 0)
                {
                    MessageBox.Show("Nothing selected to paste");
                }
                else
                {
                    foreach (DataGridViewCell cell in RTUSimulation.SelectedCells)
                    {
                        theRow = cell.RowIndex;
                        // Only rows whose point type cell matches the copied row's receive values,
                        // since the same columns hold different settings for different types.
                        if (RTUSimulation[pointTypeColumnIndex, theRow].Value == RTUSimulation[pointTypeColumnIndex, CopiedRow].Value)
                        {
                            theCol = cell.ColumnIndex;
                            // Address, DNP index and point type are never pasted, so a paste
                            // cannot change which point a row is or where it sorts, and no realign
                            // is needed afterwards.
                            if (theCol != pointTypeColumnIndex && theCol != pointIndexColumnIndex && theCol != addressColumnIndex)
                            {
                                RTUSimulation[theCol, theRow].Value = RTUSimulation[theCol, CopiedRow].Value;
                                // Moving CurrentCell onto each pasted cell means the dirty check
                                // below commits the last cell written.
                                RTUSimulation.CurrentCell = RTUSimulation[theCol, theRow];
                            }
                        }
                    }
                }
                if (RTUSimulation.IsCurrentCellDirty)
                {
                    RTUSimulation.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }
        private void CopyOutstationPointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the first fully selected row if there is one, otherwise the current cell's row,
            // and -1 when there is no current cell.
            CopiedRow = RTUSimulation.SelectedRows.Count > 0 ? RTUSimulation.SelectedRows[0].Index : RTUSimulation.CurrentCell?.RowIndex ?? -1;
            if (CopiedRow >= 0)
                RTUSimulation.Rows[CopiedRow].Selected = true;
        }
        private void DeleteOutstationPointsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (RTUSimulation.SelectedCells.Count <= 0)
            {
                MessageBox.Show("Nothing selected to delete");
                return;
            }
            // Turns every partly selected row into a full row selection, so deleting a single cell
            // removes its whole row.
            foreach (DataGridViewCell cell in RTUSimulation.SelectedCells)
            {
                RTUSimulation.Rows[cell.RowIndex].Selected = true;
            }
            foreach (DataGridViewRow row in RTUSimulation.SelectedRows)
            {
                RTUSimulation.Rows.RemoveAt(row.Index);
            }
            // The realign recounts PointCount and renumbers the surviving points of each
            // address/type group from zero, so deleting a middle point shifts the indexes above it
            // down by one.
            AlignRTUTableToDataGrid();
            CopiedRow = -1;
        }
       private void CancelPointsEventHandler(object sender, MouseEventArgs e)
        {
            RTUSimulation.ClearSelection();
        }

        /// <summary>
        /// Copies one row's identity (address, DNP index and point type) into the matching
        /// PointInfo entry. Missing cells become 0, 0 and OutSimUnassigned, and parsed numbers are
        /// written back as text so each cell shows the number actually used.
        /// </summary>
        private void PopulateLocalPointInfoFromTable(int RowIndex)
        {
            if (RTUSimulation[addressColumnIndex, RowIndex].Value != null)
            {
                PointInfo[RowIndex].address = ConvertTextToInt32(RTUSimulation[addressColumnIndex, RowIndex].Value.ToString());
                RTUSimulation[addressColumnIndex, RowIndex].Value = PointInfo[RowIndex].address.ToString();
            }
            else
            {
                PointInfo[RowIndex].address = 0;
            }
            if (RTUSimulation[pointIndexColumnIndex, RowIndex].Value != null)
            {
                PointInfo[RowIndex].DNPIndex = ConvertTextToInt32(RTUSimulation[pointIndexColumnIndex, RowIndex].Value.ToString());
                RTUSimulation[pointIndexColumnIndex, RowIndex].Value = PointInfo[RowIndex].DNPIndex.ToString();
            }
            else
            {
                PointInfo[RowIndex].DNPIndex = 0;
            }
            if (RTUSimulation[pointTypeColumnIndex, RowIndex].Value != null)
            {
                PointInfo[RowIndex].pointType = FindPointTypeIndexByName(RTUSimulation[pointTypeColumnIndex, RowIndex].Value.ToString());
            }
            else
            {
                PointInfo[RowIndex].pointType = OutstationSimulationPointTypes.OutSimUnassigned;
            }
            PointInfo[RowIndex].initialized = true;
        }

        /// <summary>
        /// Queues one event record for point PointIndex on the given queue, or refreshes an unsent
        /// one for the same point. EventInfo is passed by ref, so the changes to count, overflow
        /// and the queue land in the device's own record.
        /// </summary>
        private void AddEventToQueue(ref EventInfo_t EventInfo, int PointIndex, bool RemoveDuplicates, int FromWhere)
        {
            int index;
            int deviceIndex;
            // Nothing is queued while ssframe is checked. Each event object is then gated by its
            // own enable checkbox, and any object type not listed returns without queuing.
            if (ssframe.Checked)
                return;
            switch (EventInfo.DNPEventObj)
            {
                case ObjectTypes.Analog_input_event:
                    if (!AnalogEventEnabled.Checked)
                        return;
                    break;
                case ObjectTypes.Binary_output_status_event:
                    // Binary output status and analog output events need ssnone checked as well as
                    // their own group checkbox.
                    if (!ssnone.Checked || !BinaryStatusInGroup0.Checked) return;
                    break;
                case ObjectTypes.Analog_output_event:
                    if (!ssnone.Checked || !AnalogStatusInGroup0.Checked) return;
                    break;
                case ObjectTypes.Binary_input_event:
                case ObjectTypes.Double_input_event:
                    if (!BinaryEventEnabled.Checked) return;
                    break;
                case ObjectTypes.Running_counter_event:
                    if (!CounterEventEnabled.Checked) return;
                    break;
                case ObjectTypes.Frozen_counter_event:
                    // Frozen counter events are dropped when ss1 or ss2 is checked, before the
                    // enable box is even consulted.
                    if (ss1.Checked || ss2.Checked) return;
                    if (!FrozenEventEnabled.Checked) return;
                    break;
                default:
                    return;
            }
           
            // The device comes from the point. A class of 1 to 3 increments ClassEvents[class-1],
            // which buildNullResponse turns into class IIN bits, while class 0 adds nothing. This
            // count is taken before the lock and the duplicate search, so a call that only
            // refreshes an existing entry still increments it.
            deviceIndex = PointInfo[PointIndex].OutstationDeviceIndex;
            
            //Class Events
            if (EventInfo.eventClass > 0)
                OutstationDevice[deviceIndex].ClassEvents[EventInfo.eventClass - 1]++;     // Point class

            // The lock covers the duplicate search, the overflow shift and the insertion, and both
            // return paths below release it.
            Monitor.Enter(EventInsertionLock);
            if (RemoveDuplicates)
            {

                // Only entries from sent up to count are searched, so an event already sent is
                // never altered. The first unsent entry for this point is overwritten with the
                // latest time, flags and values, and no new entry is added.
                for (index = EventInfo.sent; index < EventInfo.count; index++)
                    if (EventInfo.queue[index].IndexIntoPointArray == PointIndex)
                    {
                        EventInfo.queue[index].EventTime = CurrentTime() + OutstationDevice[deviceIndex].TimeSyncOffset;
                        EventInfo.queue[index].flags = PointInfo[PointIndex].lastFlagsSent;
                        EventInfo.queue[index].val = PointInfo[PointIndex].LastValueSent;
                        EventInfo.queue[index].floatval = PointInfo[PointIndex].lastFloatValueSent;
                        // DateTimeQualityIsBad copies the device's TimeSync flag, which
                        // InitRTUDevices sets to true, so events carry bad time quality until
                        // TimeSync is cleared.
                        EventInfo.queue[index].DateTimeQualityIsBad = OutstationDevice[deviceIndex].TimeSync;

                        Monitor.Exit(EventInsertionLock);
                        return;
                    }
            }
            // When the queue is full, the entry at position 0 is dropped, the rest shift down by
            // one, and overflow is set. For example, with size 100 and count 100, entries 1 to 99
            // move to 0 to 98 and the new event lands at 99.
            if (EventInfo.count >= EventInfo.size)
            {
                EventInfo.overflow = true;
                for (index = 1; index < EventInfo.size; index++)
                {
                    EventInfo.queue[index - 1] = EventInfo.queue[index];
                }
                EventInfo.count--;
            }

            // Takes the next free slot and then advances count.
            index = EventInfo.count++;
            // The timestamp is the local clock plus the device's time-sync offset, which
            // InitRTUDevices resets to zero.
            EventInfo.queue[index].EventTime = CurrentTime() + OutstationDevice[deviceIndex].TimeSyncOffset;
            EventInfo.queue[index].flags = PointInfo[PointIndex].lastFlagsSent;
            EventInfo.queue[index].val = PointInfo[PointIndex].LastValueSent;
            EventInfo.queue[index].floatval = PointInfo[PointIndex].lastFloatValueSent;
            EventInfo.queue[index].DateTimeQualityIsBad = OutstationDevice[deviceIndex].TimeSync;
            EventInfo.queue[index].IndexIntoPointArray = PointIndex;
            
            
            Monitor.Exit(EventInsertionLock);
        }
        private void RTUSimulation_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            int RowIndex = e.RowIndex;
            int integralValue, deviceIndex;
            bool DataHasChanged = false;
            // Header clicks arrive with a negative row index and are ignored.
            if (e.RowIndex < 0)
                return; // we get a bunch of these.

            if (RTUSimulation[e.ColumnIndex, RowIndex].Value == null)
                return;

            // Because Address and point index and type may have been changed, this is potentially creating a new point,
            // or may have overwritten an existing point.
            PopulateLocalPointInfoFromTable(RowIndex);

            // Up/Down arrows are not checkbox cells, so need to rebuild; the row may move
            RowIndex = AlignRTUTableToDataGrid(RowIndex);

            // Now see if the cell contents are different than what's in the PointInfo
            integralValue = BuildFlagsByte(RowIndex);
            // A change in the checkbox flags counts as new data. BuildFlagsByte reads the row
            // after realignment, so RowIndex must already hold the row's new position.
            if (integralValue != PointInfo[RowIndex].lastFlagsSent)
            {
                PointInfo[RowIndex].lastFlagsSent = integralValue;
                DataHasChanged = true;
            }

            // Value A is compared as an integer. Its float copy is parsed from the same text and
            // falls back to the integer when Convert.ToSingle rejects the text.
            integralValue = ConvertTextToInt32(RTUSimulation[RTUValueColumnIndex, RowIndex].Value.ToString());
            if (integralValue != PointInfo[RowIndex].valueA)
            {
                PointInfo[RowIndex].LastValueSent = PointInfo[RowIndex].valueA = integralValue;
                try
                {
                    PointInfo[RowIndex].floatValueA = Convert.ToSingle(RTUSimulation[RTUValueColumnIndex, RowIndex].Value.ToString());
                }
                catch
                {
                    PointInfo[RowIndex].floatValueA = integralValue;
                }
                PointInfo[RowIndex].lastFloatValueSent = PointInfo[RowIndex].floatValueA;
                DataHasChanged = true;
            }

            // Value B follows the same pattern. Because it runs after value A, when both changed,
            // LastValueSent and lastFloatValueSent end up holding B.
            integralValue = ConvertTextToInt32(RTUSimulation[RTUAlternateValueColumnIndex, RowIndex].Value.ToString());
            if (integralValue != PointInfo[RowIndex].valueB)
            {
                PointInfo[RowIndex].LastValueSent = PointInfo[RowIndex].valueB = integralValue;
                try
                {
                    PointInfo[RowIndex].floatValueB = Convert.ToSingle(RTUSimulation[RTUAlternateValueColumnIndex, RowIndex].Value.ToString());
                }
                catch
                {
                    PointInfo[RowIndex].floatValueB = integralValue;
                }
                PointInfo[RowIndex].lastFloatValueSent = PointInfo[RowIndex].floatValueB;
                DataHasChanged = true;
            }

            // A new simulation time restarts both countdowns but does not on its own count as
            // changed data, so no event is queued for it.
            integralValue = ConvertTextToInt32(RTUSimulation[RTUSimulationTimeColumnIndex, RowIndex].Value.ToString());
            if (integralValue != PointInfo[RowIndex].InitialCountdown)
            {
                PointInfo[RowIndex].InitialCountdown = PointInfo[RowIndex].ActiveCountdown = integralValue;
            }

            // An event is built only if flags or a value changed. Frozen and unassigned points
            // have no branch here, so a click never queues an event for them.
            if (DataHasChanged)
            {
                deviceIndex = PointInfo[RowIndex].OutstationDeviceIndex;

               // Each type goes to its own device queue with duplicate removal on. When events
               // cannot be processed yet, only the row is stored in BadlyTimedEventIndex,
               // replacing any earlier row, and nothing is queued.
               if (PointInfo[RowIndex].pointType == OutstationSimulationPointTypes.OutSimAnalog)
                {
                    if (OKToProcessEvents)
                    {
                       AddEventToQueue(ref OutstationDevice[deviceIndex].AnalogEvents, RowIndex, true, 1);
                    }
                    else
                    {
                      OutstationDevice[deviceIndex].AnalogEvents.BadlyTimedEventIndex = RowIndex;
                    }
                }

                else if (PointInfo[RowIndex].pointType == OutstationSimulationPointTypes.OutSim2BitBinary)
                {
                    if (OKToProcessEvents)
                    {
                       AddEventToQueue(ref OutstationDevice[deviceIndex].Binary2BitEvents, RowIndex, true, 2);
                    }
                    else
                    {
                       OutstationDevice[deviceIndex].Binary2BitEvents.BadlyTimedEventIndex = RowIndex;
                    }
                }

                else if (PointInfo[RowIndex].pointType == OutstationSimulationPointTypes.OutSimAnalogOutput)
                {
                    if (OKToProcessEvents)
                    {
                       AddEventToQueue(ref OutstationDevice[deviceIndex].AnalogOutputEvents, RowIndex, true, 33);
                    }
                    else
                    {
                       OutstationDevice[deviceIndex].AnalogOutputEvents.BadlyTimedEventIndex = RowIndex;
                    }
                }

                else if (PointInfo[RowIndex].pointType == OutstationSimulationPointTypes.OutSimCROB)
                {
                    if (OKToProcessEvents)
                    {
                        AddEventToQueue(ref OutstationDevice[deviceIndex].BinaryOutputStatusEvents, RowIndex, true, 33);
                    }
                    else
                    {
                        OutstationDevice[deviceIndex].BinaryOutputStatusEvents.BadlyTimedEventIndex = RowIndex;
                    }
                }
                else if (PointInfo[RowIndex].pointType == OutstationSimulationPointTypes.OutSimBinary)
                {
                    if (OKToProcessEvents)
                    {
                       AddEventToQueue(ref OutstationDevice[deviceIndex].BinaryEvents, RowIndex, true, 3);
                    }
                    else
                    {
                       OutstationDevice[deviceIndex].BinaryEvents.BadlyTimedEventIndex = RowIndex;
                    }
                }
                else if (PointInfo[RowIndex].pointType == OutstationSimulationPointTypes.OutSimCounter)
                {
                    if (OKToProcessEvents)
                    {
                        // Counters report their running value rather than the edited cell value,
                        // so LastValueSent is replaced just before queuing.
                        PointInfo[RowIndex].LastValueSent = PointInfo[RowIndex].RunningValue;
                        AddEventToQueue(ref OutstationDevice[deviceIndex].RunningCounterEvents, RowIndex, true, 4);
                    }
                    else
                    {
                        OutstationDevice[deviceIndex].RunningCounterEvents.BadlyTimedEventIndex = RowIndex;
                    }
                }

            }

        }
        /// <summary>
        /// Builds a point's quality flags from the row's checkbox cells, where a checkbox counts as
        /// set only when its Value prints as "True". The five common flags apply to every type;
        /// binaries add chatter, analogs add reference error and over range, and counters add
        /// rollover. For example, Online and LocalForced ticked on an analog give Online |
        /// LocalForced.
        /// </summary>
        private int BuildFlagsByte(int index)
        {
            int flagsAsInt = 0;
            if (RTUSimulation[RTUPointOnlineColumnIndex, index].Value != null
                    && RTUSimulation[RTUPointOnlineColumnIndex, index].Value.ToString() == "True")
                flagsAsInt = flagsAsInt | (int)Binary_flag_bits.Online;
            if (RTUSimulation[RTURestartColumnIndex, index].Value != null
                    && RTUSimulation[RTURestartColumnIndex, index].Value.ToString() == "True")
                flagsAsInt = flagsAsInt | (int)Binary_flag_bits.Restart;
            if (RTUSimulation[RTUCommLostColumnIndex, index].Value != null
                    && RTUSimulation[RTUCommLostColumnIndex, index].Value.ToString() == "True")
                flagsAsInt = flagsAsInt | (int)Binary_flag_bits.CommLost;
            if (RTUSimulation[RTURemoteForcedColumnIndex, index].Value != null
                    && RTUSimulation[RTURemoteForcedColumnIndex, index].Value.ToString() == "True")
                flagsAsInt = flagsAsInt | (int)Binary_flag_bits.RemoteForced;
            if (RTUSimulation[RTULocalForcedColumnIndex, index].Value != null
                    && RTUSimulation[RTULocalForcedColumnIndex, index].Value.ToString() == "True")
                flagsAsInt = flagsAsInt | (int)Binary_flag_bits.LocalForced;
            // The type-specific bits rely on PointInfo[index].pointType already being filled in,
            // as PopulateLocalPointInfoFromTable and AlignRTUTableToDataGrid do.
            if (PointInfo[index].pointType == OutstationSimulationPointTypes.OutSimBinary
                || PointInfo[index].pointType == OutstationSimulationPointTypes.OutSim2BitBinary)
            {
                if (RTUSimulation[RTUChatterColumnIndex, index].Value != null
                    && RTUSimulation[RTUChatterColumnIndex, index].Value.ToString() == "True")
                    flagsAsInt = flagsAsInt | (int)Binary_flag_bits.ChatterFilter;
            }
            else if (PointInfo[index].pointType == OutstationSimulationPointTypes.OutSimAnalog
                || PointInfo[index].pointType == OutstationSimulationPointTypes.OutSimAnalogOutput)
            {
                if (RTUSimulation[RTUReferenceErrorColumnIndex, index].Value != null
                    && RTUSimulation[RTUReferenceErrorColumnIndex, index].Value.ToString() == "True")
                    flagsAsInt = flagsAsInt | (int)Analog_flag_bits.ReferenceError;
                if (RTUSimulation[RTUOverrangeColumnIndex, index].Value != null
                    && RTUSimulation[RTUOverrangeColumnIndex, index].Value.ToString() == "True")
                    flagsAsInt = flagsAsInt | (int)Analog_flag_bits.OverRange;
            } 
            else if (PointInfo[index].pointType == OutstationSimulationPointTypes.OutSimCounter
                || PointInfo[index].pointType == OutstationSimulationPointTypes.OutSimFrozen)
            {
                // A counter or frozen point not yet sent always gets the rollover bit, whatever
                // its discontinuity checkbox says. InitRTUDevices sets HasNotBeenSentYet before
                // calling this, so every such point starts with rollover set.
                if (PointInfo[index].HasNotBeenSentYet)
                    flagsAsInt = flagsAsInt | (int)Counter_flag_bits.Rollover;
                else if (RTUSimulation[RTURTUDiscontinuityColumnIndex, index].Value != null
                        && RTUSimulation[RTURTUDiscontinuityColumnIndex, index].Value.ToString() == "True")
                    flagsAsInt = flagsAsInt | (int)Counter_flag_bits.Rollover;
            }
            return flagsAsInt;
        }

        /// <summary>
        /// Returns true only for an exact match with reset link or confirmed user data. The whole
        /// byte is compared, so a control byte carrying any other bits returns false.
        /// </summary>
        public bool ShouldWeWaitForMaster(int controlByte)
        {
            if (controlByte == (int)DataLinkFunctionCodes.PRM1_ResetLink
                    || controlByte == (int)DataLinkFunctionCodes.PRM1_Confirmed_User_Data)
                return true;
            return false;
        }
        
        public void RTUStarting()
        {
            int i;
            // The master address text is parsed as hex and kept in masterDestination for every
            // startup and unsolicited frame.
            masterDestination = (short)ConvertHexTextToInt32(MasterDNPAdrs.Text);

            // first send reset link.
            if (OutstationResetLinkAtStartup.Checked)
            {
                // Each device sends one reset-link frame from its own address to the master, and
                // its FCB to send is cleared.
                for (i = 0; i < DeviceCount; i++)
                {
                    dnp.CreateDNPHeader(TransmitMessageIndex.User,
                        (byte)DataLinkFunctionCodes.PRM1_ResetLink,
                        (short)OutstationDevice[i].address, masterDestination);
                    dnp.TransmitMessage(TransmitMessageIndex.User,
                            determineCRCError(), MessageOrigination_e.Unknown);
                    OutstationDevice[i].FCBToSend = 0;
                }
            }
                
            //Send unsolicited
            if (Unsolicited.Checked && ssframe.Checked == false)
            {
                // With unsolicited enabled and ssframe unchecked, each device sends an unsolicited
                // response carrying only IIN bits. It then arms its unsolicited timeout and clears
                // its retry count.
                for (i = 0; i < DeviceCount; i++)
                {
                    buildUnsolicitedResponse(i);
                    dnp.AddApplicationData(TransmitMessageIndex.User,
                            ref OutstationDevice[i].LastUnsolicitedMessage,
                            OutstationDevice[i].LastUnsolicitedMessageLength);
                    dnp.TransmitMessage(TransmitMessageIndex.User,
                            determineCRCError(), MessageOrigination_e.Unknown);
                    OutstationDevice[i].FCBToSend = 0;
                    // We need to wait for a response....
                    OutstationDevice[i].UnsolicitedCountdown = (int)OutstationDeviceEquates.UnsolicitedResponseTimeout;
                    OutstationDevice[i].UnsolicitedRetryCount = 0;
                }
            }
        }

        // this is done when something may have changed...
        public void InitRTUDevices()
        {
            // Deadbands are read first because PropagateNewDeadband at the end uses the analog
            // value.
            AnalogDeadband = ConvertTextToInt32(AnalogDeadbandText.Text);
            CounterDeadband = ConvertTextToInt32(CounterDeadbandText.Text);
            AlignRTUTableToDataGrid();  // Gets PointCount and PointInfo[index].any*Counter

            // Before anything looks for it!
            int index =1;
            // Removes a row whose keys equal the previous row's, shifting the later PointInfo
            // entries down by one so they stay in step with the grid. index is not advanced after
            // a removal, so a run of three identical rows collapses to one.
            while(index < PointCount)
            {
                if (IdenticalEntries(index, index - 1))
                {
                    PointCount--;
                    RTUSimulation.Rows.Remove(RTUSimulation.Rows[index]);
                    for (int j = index; j < PointCount; j++)
                        PointInfo[j] = PointInfo[j + 1];
                }
                else
                    index++;
            }

            // Every device returns to its startup state: restart and need-time are set,
            // unsolicited classes are disabled, link and broadcast flags are cleared, and event
            // queues and class counts are emptied.
            for (index = 0; index < DeviceCount; index++)
            {
                OutstationDevice[index].KeepAliveTimer = ConvertTextToInt32(KeepAliveTimer.Text);
                OutstationDevice[index].TimeSyncOffset = new TimeSpan(0);
                OutstationDevice[index].Restart = true;
                OutstationDevice[index].UnsolicitedClass1Enabled = false;
                OutstationDevice[index].UnsolicitedClass2Enabled = false;
                OutstationDevice[index].UnsolicitedClass3Enabled = false;
                OutstationDevice[index].UnsolicitedStartupAckReceived = false;
                OutstationDevice[index].TimeSync = true;

                OutstationDevice[index].WaitingForApplicationConfirmForSolicitedEvents = false;
                OutstationDevice[index].WaitingForApplicationConfirmForUnsolicitedEvents = false;
                OutstationDevice[index].TimeSyncCountdown = (int)OutstationDeviceEquates.TimeSyncRefreshPeriod;
                OutstationDevice[index].UnsolicitedCountdown = OutstationDevice[index].ColdRestartCountdown = 0;

                OutstationDevice[index].GotResetLink = false;
                OutstationDevice[index].SentResetLink = false;
                // Both FCB fields start as the FCB bit itself, and ConfirmOrNotDLFunctionCode ORs
                // FCBToSend into confirmed frames.
                OutstationDevice[index].FCBToSend = OutstationDevice[index].ExpectedFCB = (int)DataLinkControls.FCB;
                OutstationDevice[index].GotBroadcast = false;
                OutstationDevice[index].NeedConfirmForBroadcast = false;
                OutstationDevice[index].SentBroadcastIIN = false;
                OutstationDevice[index].MoreStaticToSend = false;
                OutstationDevice[index].ProcessingSolicitedRequest = false;
                OutstationDevice[index].GotADeferredReadRequest = false;
                OutstationDevice[index].FileIsOpen = false;
                OutstationDevice[index].AttributesRequestedVariation = Device_Attribute_Variations.Nothing;
                OutstationDevice[index].OctetStringRequestedVariation = -1;
                InitAllEventQueues(index,false);

                for (int i = 0; i < OutstationDevice[index].ClassEvents.Length; i++)
                    OutstationDevice[index].ClassEvents[i] = 0;
            }


            // PointInfo is indexed by grid row here, which relies on the realign and duplicate
            // removal above having aligned the two.
            for (index = 0; index < PointCount; index++)
            {
                // Because of the potential inconsistency in the cells, only take the deviceIndex, and assume everything else is correct
                if (PointInfo[index].initialized)   // skip if it's the top line of cells
                {
                    // Only the device index is looked up again; address, type and DNP index come
                    // from the realign above.
                    PointInfo[index].OutstationDeviceIndex =FindDeviceIndex(PointInfo[index].address,false);
                    PointInfo[index].InitialCountdown = ConvertTextToInt32(RTUSimulation[RTUSimulationTimeColumnIndex, index].Value.ToString());
                    // Analog outputs and CROB points start with no active countdown, while every
                    // other type starts counting from the simulation time column.
                    if (PointInfo[index].pointType != OutstationSimulationPointTypes.OutSimAnalogOutput && PointInfo[index].pointType != OutstationSimulationPointTypes.OutSimCROB)
                    {
                        PointInfo[index].ActiveCountdown = PointInfo[index].InitialCountdown;
                    }
                    else
                    {
                        PointInfo[index].ActiveCountdown = 0;
                    }

                    PointInfo[index].valueA = ConvertTextToInt32(RTUSimulation[RTUValueColumnIndex, index].Value.ToString());
                    try
                    {
                        PointInfo[index].floatValueA = Convert.ToSingle(RTUSimulation[RTUValueColumnIndex, index].Value.ToString());
                    }
                    catch
                    {
                        // Unlike a cell click, a value that Convert.ToSingle rejects becomes 0
                        // here instead of the integer value.
                        PointInfo[index].floatValueA = (Single)0.0;
                    }
                    PointInfo[index].valueB = ConvertTextToInt32(RTUSimulation[RTUAlternateValueColumnIndex, index].Value.ToString());
                    try
                    {
                        PointInfo[index].floatValueB = Convert.ToSingle(RTUSimulation[RTUAlternateValueColumnIndex, index].Value.ToString());
                    }
                    catch
                    {
                        PointInfo[index].floatValueB = (Single)0.0;
                    }
                    // this is the initial value...sent!
                    PointInfo[index].LastValueSent = PointInfo[index].RunningValue = PointInfo[index].FrozenValue = PointInfo[index].valueA;
                    PointInfo[index].lastFloatValueSent = PointInfo[index].floatValueA;

                    // Set it up so that the value that was sent the most recently is valueA, although that isn't possible.
                    PointInfo[index].LastValueSentWasA = true;
                    // HasNotBeenSentYet is set before BuildFlagsByte below, which is what gives
                    // every counter's first flags the rollover bit.
                    PointInfo[index].HasNotBeenSentYet = true;

                    PointInfo[index].lastFlagsSent = BuildFlagsByte(index);
                    PointInfo[index].SendStatic = false;
                    PointInfo[index].SendDeadband = PointInfo[index].SendFrozenStatic = false;

                    
                }
            }
            PropagateNewDeadband(AnalogDeadband); 
        }

        /// <summary>
        /// Confirmed user data carries the device's current FCB bit ORed into the function code,
        /// while unconfirmed data carries no FCB.
        /// </summary>
        private byte ConfirmOrNotDLFunctionCode(int deviceIndex)
        {
            byte dlFunctionCode;
            if(ConfirmedUserData.Checked == true)
                dlFunctionCode = (byte)((int)DataLinkFunctionCodes.PRM1_Confirmed_User_Data | OutstationDevice[deviceIndex].FCBToSend);
            else
                dlFunctionCode = (int)DataLinkFunctionCodes.PRM1_Unconfirmed_User_Data;// not confirmed user data. just octets
            return dlFunctionCode;
        }
        /// <summary>
        /// Rebuilds the device's LastApplicationMessage from zero as a header byte, the Response
        /// function code and two IIN bytes with no objects, then creates the data link header.
        /// Nothing is sent here; SendNullResponse adds the bytes and transmits them.
        /// </summary>
        public void buildNullResponse(ref MsgReturn_t mr, ApplicationIIN ErrorIIN, int deviceIndex)
        {
            int iin = (int)AddUserRequestedIINs();
            OutstationDevice[deviceIndex].LastApplicationMessageLength = 0;
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] =
                (byte)mr.ApplicationHeader;
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] =
                (byte)ApplicationFunction.Response;

            if (OutstationDevice[deviceIndex].Restart)
                iin |= (int)ApplicationIIN.Device_Restart;
            if (OutstationDevice[deviceIndex].TimeSync)
                iin |= (int)ApplicationIIN.Need_time;
            // A pending broadcast is reported through the Broadcast IIN and marked in
            // SentBroadcastIIN. When it needs a confirm, the CON bit is ORed into the header byte
            // already stored at position 0.
            if (OutstationDevice[deviceIndex].GotBroadcast)
            {
                OutstationDevice[deviceIndex].SentBroadcastIIN = true;
                iin |= (int)ApplicationIIN.Broadcast;
                if (OutstationDevice[deviceIndex].NeedConfirmForBroadcast)
                   OutstationDevice[deviceIndex].LastApplicationMessage[0] |= (byte)ApplicationHeader_enum.CON;
            }
            iin |= (int)ErrorIIN;
            // Each class IIN is set while that class's event count is above zero. AddEventToQueue
            // increments these counts and InitRTUDevices zeroes them.
            if (OutstationDevice[deviceIndex].ClassEvents[0] > 0)
                iin |= (int)ApplicationIIN.Class_1;
            if (OutstationDevice[deviceIndex].ClassEvents[1] > 0)
                iin |= (int)ApplicationIIN.Class_2;
            if (OutstationDevice[deviceIndex].ClassEvents[2] > 0)
                iin |= (int)ApplicationIIN.Class_3;
                
            // Writes the two IIN bytes, low byte first.
            AddIntToAppMessage(iin, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, 
                    ref OutstationDevice[deviceIndex].LastApplicationMessageLength);

            dnp.CreateDNPHeader(TransmitMessageIndex.User, ConfirmOrNotDLFunctionCode(deviceIndex), mr.Destination, mr.Source);
        }
        /// <summary>
        /// Returns the IIN bits ticked by the user. Never returns none. Occasionally counts
        /// EverySoOften down and returns bits only when it reaches zero, then reloads it, so with a
        /// frequency of N the bits go out on one call in N. Once returns them on this call and
        /// switches the setting to Never. Any other setting returns them on every call.
        /// </summary>
        private ApplicationIIN AddUserRequestedIINs()
        {
            ApplicationIIN extraIINs = 0;
            if (SetExtraIINsNever.Checked)
            {
                return extraIINs;
            }
            else if (SetExtraIINsOccasionally.Checked)
            {
                if (--EverySoOften <= 0)
                    EverySoOften = (int)misc_parameters.OccasionalErrorFrequency;
                else
                {
                    return 0;
                }
            }
            if (SetExtraIINsOnce.Checked)
                SetExtraIINsNever.Checked = true;
            if (IIN_BufferOverflow.Checked)
                extraIINs |= ApplicationIIN.Buffer_Overflow;
            if (IIN_ConfigCorrupt.Checked)
                extraIINs |= ApplicationIIN.Config_Corrupt;
            if (IIN_DeviceRestart.Checked)
                extraIINs |= ApplicationIIN.Device_Restart;
            if (IIN_DeviceTrouble.Checked)
                extraIINs |= ApplicationIIN.Device_Trouble;
            if (IIN_LocalControl.Checked)
                extraIINs |= ApplicationIIN.Local_Control;
            if (IIN_NeedTime.Checked)
                extraIINs |= ApplicationIIN.Need_time;


            return extraIINs;
        }
        /// <summary>
        /// Builds a fresh LastUnsolicitedMessage from one header byte with FIR, FIN, CON and UNS
        /// set, ORed with the device's unsolicited sequence, followed by the Unsolicited_Response
        /// code and two IIN bytes.
        /// </summary>
        public void buildUnsolicitedResponse(int deviceIndex)
        {
            int iin = 0;
            OutstationDevice[deviceIndex].LastUnsolicitedMessageLength = 0;
            OutstationDevice[deviceIndex].LastUnsolicitedMessage[OutstationDevice[deviceIndex].LastUnsolicitedMessageLength++] =
                    (byte)((int)(ApplicationHeader_enum.FIR | ApplicationHeader_enum.FIN | ApplicationHeader_enum.CON | ApplicationHeader_enum.UNS) | OutstationDevice[deviceIndex].UnsolicitedSequence);
            OutstationDevice[deviceIndex].LastUnsolicitedMessage[OutstationDevice[deviceIndex].LastUnsolicitedMessageLength++] =
                (byte)ApplicationFunction.Unsolicited_Response;
            if (OutstationDevice[deviceIndex].Restart)
                iin |= (int)ApplicationIIN.Device_Restart;
            if (OutstationDevice[deviceIndex].TimeSync)
                iin |= (int)ApplicationIIN.Need_time;
            // The user-requested IINs are merged last, so an Occasionally or Once setting advances
            // its count here too.
            iin |= (int)AddUserRequestedIINs();

            AddIntToAppMessage(iin, 2, ref OutstationDevice[deviceIndex].LastUnsolicitedMessage, ref OutstationDevice[deviceIndex].LastUnsolicitedMessageLength);
            // The data link header always uses unconfirmed user data, from the device's address to
            // masterDestination, whatever the ConfirmedUserData checkbox says.
            dnp.CreateDNPHeader(TransmitMessageIndex.User, (byte)DataLinkFunctionCodes.PRM1_Unconfirmed_User_Data, (short)OutstationDevice[deviceIndex].address, masterDestination);
        }

        /// <summary>
        /// Appends count bytes from val starting at position MLength and leaves MLength just past
        /// them. Message must have room for all of them.
        /// </summary>
        public void AddBytesToAppMessage(byte[] val, int count, ref byte[] Message, ref int MLength)
        {
            for (int i = 0; i < count; i++)
            {
                Message[MLength++] = val[i];
            }
        }

        /// <summary>
        /// Writes the low count bytes of val, least significant first. For example, val 0x1234 with
        /// count 2 writes 0x34 then 0x12 and advances MLength by 2.
        /// </summary>
        public void AddIntToAppMessage(int val, int count, ref byte[] Message, ref int MLength)
        {
            while (count-- > 0)
            {
                Message[MLength++] = (byte)(val & 0x00FF);
                val = val >> 8;
            }
        }
        
        public void SendNullResponse(ref MsgReturn_t mr, ApplicationIIN ErrorIIN, int deviceIndex)
        {
            // The message and data link header must be built first, because AddApplicationData
            // copies the bytes as they stand and the transmit uses the origination recorded in mr.
            buildNullResponse(ref mr, ErrorIIN, deviceIndex);
            dnp.AddApplicationData(TransmitMessageIndex.User, ref OutstationDevice[deviceIndex].LastApplicationMessage,
                    OutstationDevice[deviceIndex].LastApplicationMessageLength);
            //Sending null should be ok at anytime..it won't break anything for the master
            dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
        }
        #endregion Invoked Methods (Callbacks)
    }
}
