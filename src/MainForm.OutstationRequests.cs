/*
 * Answers one decoded master request for one simulated outstation by branching on its application
 * function: restart, freeze, write, file operations, time recording, delay measurement, class
 * assignment, unsolicited control, select and operate, confirm and read. Most branches build the
 * reply in the device's LastApplicationMessage from buildNullResponse plus appended objects, then
 * pass it to dnp.AddApplicationData and dnp.TransmitMessage. Others reply through SendNullResponse
 * or, for several broadcast cases and Direct_Operate_NR, send nothing. State kept in
 * OutstationDevice and PointInfo links requests: a file must be opened before block transfer,
 * Operate needs an earlier Select, and the last-recorded-time write relies on Record_Current_Time.
 * FileInReadWriteLocation confines file names, and OperatePoint applies controls to the grid.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace DNPStack
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// mr is passed by ref because the control branch rewrites its ApplicationLength and a
        /// count octet before echoing it back. deviceIndex picks the OutstationDevice entry whose
        /// state and reply buffer are used, except that broadcast freezes walk every device.
        /// </summary>
        public void RequestUserData(ref MsgReturn_t mr, Int32 deviceIndex)
        {
            // Request fragments carry no IIN octets, so the first object header follows the
            // control octet at 0 and the function code at 1.
            Int32 appDatIndex = 2;
            Int32 value, i, j;
            StringBuilder fileName = new StringBuilder();
            String fileNamePath;
            Int32 iTemp, recordLength;
            Int32 address = 0;
            Int32 pointIndex = 0;

            ControlStatusCodes cs;
            ObjectAndRange_t oar = new ObjectAndRange_t();
            // Starting at Parameter_Error means any write, freeze or control path that never
            // clears iin answers with a parameter error.
            ApplicationIIN iin = ApplicationIIN.Parameter_Error;
            OutstationSimulationPointTypes type = OutstationSimulationPointTypes.OutSimUnassigned;
            File_Status_Code retStatus;
            DateTime time;
            File_Group_70_Variation_3 fileVariation3;
            File_Group_70_Variation_4 fileVariation4;
            File_Operational_Mode oMode;
            Analog_deadband_variations dbv;

            // is this a different request than we got the broadcast IIN bit for?
            if ((!mr.IsToBroadcastAddress) && OutstationDevice[deviceIndex].SentBroadcastIIN && (!OutstationDevice[deviceIndex].NeedConfirmForBroadcast))
            {
                // A fresh unicast request arriving after the broadcast IIN bit has been reported,
                // with no broadcast confirm outstanding, clears both flags so the bit is not
                // reported again.
                OutstationDevice[deviceIndex].SentBroadcastIIN = OutstationDevice[deviceIndex].GotBroadcast = false;
            }

            switch (mr.AppFunction)
            {
                case ApplicationFunction.Cold_Restart:
                    // The text may hold seconds or milliseconds: above 1000 it is taken as
                    // milliseconds and cut to seconds, so "5000" and "5" both give iTemp 5 and
                    // recordLength 5000. Integer division drops remainders, so "2500" gives iTemp
                    // 2 and recordLength 2000.
                    iTemp = ConvertTextToInt32(ColdRestartTimeText.Text);
                    if (iTemp > 1000)
                    {
                        iTemp /= 1000;
                    }
                    // Zero or negative input falls back to the ColdRestartTime equate, and iTemp
                    // is then derived as that equate divided by 1000.
                    if (iTemp < 1)
                    {                       
                        recordLength = (int)OutstationDeviceEquates.ColdRestartTime;                   
                        iTemp = (recordLength / 1000);
                    }
                    else
                    {
                        recordLength = iTemp * 1000;
                    }

                    // The reply header comes from buildNullResponse with no IIN errors, and the
                    // time-delay object is appended after it by advancing
                    // LastApplicationMessageLength.
                    buildNullResponse(ref mr, 0, deviceIndex);
                    // Appended object: a coarse time delay with a one-octet count qualifier, a
                    // count of 1, then recordLength as a 2-octet value.
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ObjectTypes.Time_delay;
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)time_delay_variations.Coarse;
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ApplicationQualifierCodes.Count1Octet;
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 0x01;
                    AddIntToAppMessage(recordLength, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    dnp.AddApplicationData(TransmitMessageIndex.User, ref OutstationDevice[deviceIndex].LastApplicationMessage, OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
                    // The countdown is armed only after the reply has gone out, and it takes
                    // iTemp, the value divided by 1000, not recordLength.
                    OutstationDevice[deviceIndex].ColdRestartCountdown = iTemp;
                break;

                case ApplicationFunction.Freeze:
                case ApplicationFunction.Freeze_NR:
                case ApplicationFunction.Freeze_Clear:
                case ApplicationFunction.Freeze_Clear_NR:
                    #region freeze counters
                    // A broadcast freeze picks a device range [i, j) for the loop below and never
                    // sends a response.
                    if (mr.IsToBroadcastAddress)
                    {
                        // if broadcast, freeze all counters with index in DNPMap
                        if (ss1.Checked || ssframe.Checked)
                        {
                            // With ss1 or ssframe checked, i = 1 and j = 0 make the freeze loop
                            // run zero times, yet the broadcast flags below are still set.
                            i = 1;
                            j = 0;
                        }
                        else
                        {
                            i = 0;
                            // Otherwise every device from 0 to DeviceCount - 1 is frozen.
                            j = DeviceCount;
                        }
                    }
                    else
                    {
                        if (ss1.Checked || ssframe.Checked)
                        {
                            // Under ss1 or ssframe an addressed freeze is refused with
                            // No_Func_Code_Support.
                            iin = ApplicationIIN.No_Func_Code_Support;
                            SendNullResponse(ref mr, iin, deviceIndex);
                            return;
                        }
                        // it is not broadcast, just do addressed device
                        i = deviceIndex;
                        j = i + 1;
                        // A highest counter row below the lowest means the device has no counter
                        // points, which is answered with Object_Unknown. For example, lowest 0 and
                        // highest -1 gives -1.
                        if ((OutstationDevice[deviceIndex].HighestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimCounter] - OutstationDevice[deviceIndex].LowestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimCounter]) < 0)
                        {
                            iin = ApplicationIIN.Object_Unknown;
                            SendNullResponse(ref mr, iin, deviceIndex);
                            return;
                        }
                    }
                    for (; i < j; i++)
                    {
                        // value here is a row in PointInfo, running inclusively from the device's
                        // lowest to its highest counter row; it is not a DNP point index.
                        for (value = OutstationDevice[i].LowestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimCounter]; value <= OutstationDevice[i].HighestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimCounter]; value++)
                        {
                            // The running count is copied into both FrozenValue and LastValueSent,
                            // and FreezeTime stamps the moment of freezing.
                            PointInfo[value].LastValueSent = PointInfo[value].FrozenValue = PointInfo[value].RunningValue;
                            PointInfo[value].FreezeTime = CurrentTime();
                            PointInfo[value].HasNotBeenSentYet = false;
                            if (FrozenEventEnabled.Checked)
                            {
                                // A frozen-counter event is queued for each frozen counter only
                                // when FrozenEventEnabled is checked, and this happens before any
                                // clear.
                                AddEventToQueue(ref OutstationDevice[i].FrozenCounterEvents, value, false, 6);
                            }
                            if ((mr.AppFunction == ApplicationFunction.Freeze_Clear) || (mr.AppFunction == ApplicationFunction.Freeze_Clear_NR))
                            {
                                // The clear runs after the copy above, so the frozen value keeps
                                // the count from before the clear. For example, a running value of
                                // 42 leaves FrozenValue 42 and RunningValue 0.
                                PointInfo[value].RunningValue = PointInfo[value].LastValueSent = 0;
                            }
                        }
                    }
                    if (mr.IsToBroadcastAddress)
                    {
                        // set got broadcast for all devices that actually are mapped
                        for (i = 0; i < DeviceCount; i++)
                        {
                            // Only devices that have at least one counter row are marked as having
                            // received the broadcast.
                            if (OutstationDevice[i].HighestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimCounter] >= 0)
                            {
                                OutstationDevice[i].GotBroadcast = true;
                                OutstationDevice[i].SentBroadcastIIN = false;
                                // Every destination other than 0xFFFD also sets
                                // NeedConfirmForBroadcast; for 0xFFFD that flag is left as it was.
                                if ((ushort)mr.Destination != 0xFFFD)
                                {
                                    OutstationDevice[i].NeedConfirmForBroadcast = true;
                                }
                            }
                        }
                        return;
                    }
                    else
                    {

                        // iin started as Parameter_Error and becomes 0 only when the device has a
                        // counter row, so only then does the reply carry no error flags.
                        if (OutstationDevice[deviceIndex].HighestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimCounter] >= 0)
                        {  iin = 0;
                      }
                        SendNullResponse(ref mr, iin, deviceIndex);
                        return;
                    }
                #endregion freeze counters
                case ApplicationFunction.Write:
                    #region write

                    // Only the first object header of a write is parsed; any further headers in
                    // the same request are not looked at.
                    if (appDatIndex < mr.ApplicationLength)
                    {
                        // GetObjectAndRangeBinaryValues fills oar from the header at appDatIndex
                        // and returns the position just past the header and range, where the
                        // object data starts.
                        appDatIndex = po.GetObjectAndRangeBinaryValues(ref mr.ApplicationMessage, appDatIndex, mr.ApplicationLength, ref oar, mr.AppFunction);
                        // Object types not listed here leave iin at Parameter_Error, which the
                        // null response below then reports.
                        switch (mr.RecObjType[0])
                        {
                            case ObjectTypes.File_control:
                                // Only the transport variation is handled here; any other file
                                // variation breaks out and gets the parameter-error null response.
                                if (oar.variation == (byte)File_Variations.Transport)
                                {
                                    // just echo back what they say
                                    buildNullResponse(ref mr, 0, deviceIndex);
                                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)ObjectTypes.File_control;
                                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)File_Variations.Transport_Status;
                                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)ApplicationQualifierCodes.CountOfObjects;
                                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 1;
                                    // The echoed status object has a 2-octet size field ahead of
                                    // its contents: the handle and block copied from the request,
                                    // then one status octet.
                                    AddIntToAppMessage((int)File_Variations.SizeOfVariation6, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                    // The 8 octets after the object header are the request's file
                                    // handle and block number, copied verbatim. This copy does not
                                    // move appDatIndex.
                                    for (value = 0; value < 8; value++)
                                    {
                                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = mr.ApplicationMessage[appDatIndex + value];
                                    }

                                    // write out data if file is open
                                    if (OutstationDevice[deviceIndex].FileIsOpen && OutstationDevice[deviceIndex].FileMode == File_Operational_Mode.Write)
                                    {
                                        UInt32 blockNumber = 0;
                                        retStatus = File_Status_Code.Success;
                                        // GetInt advances appDatIndex past each field it reads, so
                                        // the handle and then the block number come from the same
                                        // 8 octets just echoed.
                                        if (po.GetInt(ref mr.ApplicationMessage, ref appDatIndex, mr.ApplicationLength, 4) != (int)File_Variations.FileHandle)
                                        {
                                            retStatus = File_Status_Code.Invalid_Handle;
                                        }
                                        else
                                        {
                                            // The cast keeps all 32 bits, so bit 31 can still be
                                            // tested after the write.
                                            blockNumber = (UInt32)po.GetInt(ref mr.ApplicationMessage, ref appDatIndex, mr.ApplicationLength, 4);
                                            // Bit 31 is masked off before the block number is
                                            // compared with the expected block.
                                            iTemp = (Int32)blockNumber & Int32.MaxValue;
                                            // NextBlock is compared and then incremented whether
                                            // or not the two match. With NextBlock 3, block 3 is
                                            // accepted and NextBlock becomes 4, while block 5
                                            // reports Comm_Lost and NextBlock still becomes 4.
                                            if (iTemp != OutstationDevice[deviceIndex].NextBlock++)
                                            {
                                                retStatus = File_Status_Code.Comm_Lost;
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    // Everything after the handle and block, up to the
                                                    // end of the application data, is the block's
                                                    // payload and is written to the open stream.
                                                    recordLength = (mr.ApplicationLength - appDatIndex);
                                                    OutstationDevice[deviceIndex].OutstationFileStream.Write(mr.ApplicationMessage, appDatIndex, recordLength);
                                                }
                                                catch
                                                {
                                                    // Any exception from the write is reported as
                                                    // Permission_Denied.
                                                    retStatus = File_Status_Code.Permission_Denied;
                                                }
                                            }
                                        }
                                        // last block closes the file
                                        if ((blockNumber & 0x80000000) != 0)
                                        {
                                            OutstationDevice[deviceIndex].FileIsOpen = false;
                                            OutstationDevice[deviceIndex].OutstationFileStream.Close();
                                        }
                                    }
                                    else
                                    {
                                        retStatus = File_Status_Code.Not_Opened;
                                    }
                                    // The status octet closes the echoed object: Success, or the
                                    // code from whichever check above failed.
                                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)retStatus;


                                    dnp.AddApplicationData(TransmitMessageIndex.User, ref OutstationDevice[deviceIndex].LastApplicationMessage, OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                    // The reply is sent whether or not the request was broadcast,
                                    // and the method then returns so the null response below is
                                    // skipped.
                                    dnp.TransmitMessage(TransmitMessageIndex.User, false, mr.MessageOrigination);
                                    return;
                                }
                                break;
                            case ObjectTypes.Internal_indications:
                                // Only a one-octet start-stop write of value 0 to the single
                                // Device_Restart bit with variation 1 clears Restart and the
                                // error. The value octet is read only if the earlier conditions
                                // hold; anything else keeps Parameter_Error.
                                if ((oar.qualifier == ApplicationQualifierCodes.StartStop1Octet) &&
                                    (oar.range1 == (int)ApplicationIINIndex.Device_Restart_index) &&
                                    (oar.range2 == (int)ApplicationIINIndex.Device_Restart_index) &&
                                    (oar.variation == 1) &&
                                    (po.GetInt(ref mr.ApplicationMessage, ref appDatIndex, mr.ApplicationLength, 1) == 0))
                                {
                                    iin = 0;
                                    OutstationDevice[deviceIndex].Restart = false;
                                }
                                break;
                            case ObjectTypes.Time_and_date:
                                // Exactly one time object with a one- or two-octet count qualifier
                                // is accepted.
                                if (((oar.qualifier == ApplicationQualifierCodes.Count1Octet) || (oar.qualifier == ApplicationQualifierCodes.Count2Octets)) && (oar.range1 == 1))
                                {
                                    // A DNP time is 48 bits of milliseconds. It is read here as 4
                                    // octets then 2 octets, and po.DNPTimeFromMessage combines the
                                    // two parts.
                                    value = po.GetInt(ref mr.ApplicationMessage, ref appDatIndex, mr.ApplicationLength, 4);
                                    iTemp = po.GetInt(ref mr.ApplicationMessage, ref appDatIndex, mr.ApplicationLength, 2);
                                    time = po.DNPTimeFromMessage(value, iTemp);
                                    switch ((Time_and_date_variations)oar.variation)
                                    {
                                        case Time_and_date_variations.Absolute_time:
                                            iin = 0;
                                            OutstationDevice[deviceIndex].TimeSync = false;
                                            OutstationDevice[deviceIndex].TimeSyncCountdown = (int)OutstationDeviceEquates.TimeSyncRefreshPeriod;
                                            // The difference between the master's time and local
                                            // CurrentTime() is stored instead of changing the
                                            // clock. TimeSync is cleared and the refresh countdown
                                            // restarts.
                                            OutstationDevice[deviceIndex].TimeSyncOffset = (time - CurrentTime());
                                            break;
                                        case Time_and_date_variations.Absolute_time_at_last_recorded_time:
                                            // Over serial this variation is not accepted: breaking
                                            // here leaves iin at Parameter_Error.
                                            if (UseSerial.Checked)
                                            {
                                                break;
                                            }
                                            // The master's time refers to the moment of
                                            // Record_Current_Time, so the time elapsed since then
                                            // is added. A master time of 12:00:00.000 recorded 2.5
                                            // seconds ago becomes 12:00:02.500.
                                            time = time + (CurrentTime() - OutstationDevice[deviceIndex].TimeOFRecordCurrentTime);
                                            OutstationDevice[deviceIndex].TimeSyncOffset = (time - CurrentTime());
                                            OutstationDevice[deviceIndex].TimeSyncCountdown = (int)OutstationDeviceEquates.TimeSyncRefreshPeriod;
                                            OutstationDevice[deviceIndex].TimeSync = false;
                                            iin = 0;
                                            break;
                                    }
                                }
                                break;
                            case ObjectTypes.Analog_deadband:
                                // Deadband writes are accepted only with ssnone checked; otherwise
                                // the reply is Object_Unknown.
                                if (ssnone.Checked)
                                {
                                    // Only start-stop ranges are accepted.
                                    if ((oar.qualifier == ApplicationQualifierCodes.StartStop1Octet) || (oar.qualifier == ApplicationQualifierCodes.StartStop2Octets))
                                    {
                                        iin = 0;
                                        dbv = (Analog_deadband_variations)oar.variation;
                                        ChangeEvents.AppendText("Set deabdands from index " + oar.range1.ToString() + " to " + oar.range2.ToString() + "  ");
                                        ChangeEvents.AppendText("Variation " + dbv.ToString() + "\n");
                                        // range1 to range2 inclusive are DNP indexes whose values
                                        // follow in order; a range of 3 to 5 reads three values.
                                        for (value = oar.range1; value <= oar.range2; value++)
                                        {
                                            // Processing stops at the first error, and deadbands
                                            // already set for earlier indexes stay in effect.
                                            if (iin != 0)
                                            {
                                                break;
                                            }
                                            switch (dbv)
                                            {
                                                case Analog_deadband_variations.NoFlag_16_bit:
                                                    iTemp = po.GetInt(ref mr.ApplicationMessage, ref appDatIndex, mr.ApplicationLength, 2);
                                                    break;
                                                case Analog_deadband_variations.NoFlag_32_bit:
                                                    iTemp = po.GetInt(ref mr.ApplicationMessage, ref appDatIndex, mr.ApplicationLength, 4);
                                                    break;
                                                case Analog_deadband_variations.NoFlag_float:
                                                    iTemp = po.GetInt(ref mr.ApplicationMessage, ref appDatIndex, mr.ApplicationLength, 4);
                                                    // The 4 octets hold a float's bit pattern. I2F turns
                                                    // them into a float, and the cast truncates toward
                                                    // zero, so 2.9 is stored as 2.
                                                    iTemp = (Int32)I2F(iTemp);
                                                    break;
                                                default:
                                                    iin = ApplicationIIN.Parameter_Error;
                                                    // An unknown variation sets the error without
                                                    // reading any value, and the check at the top of the
                                                    // next pass ends the loop.
                                                    continue;
                                            }
                                            // findPointIndex maps the DNP index to a PointInfo row
                                            // and gives a negative value when the device has no
                                            // analog at that index.
                                            pointIndex = findPointIndex(deviceIndex, value, OutstationSimulationPointTypes.OutSimAnalog);
                                            if (pointIndex >= 0)
                                            {
                                                // The deadband is stored as an integer whatever the
                                                // variation.
                                                PointInfo[pointIndex].Deadband = iTemp;
                                            }
                                            else
                                            {
                                                iin = ApplicationIIN.Parameter_Error;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        iin = ApplicationIIN.Parameter_Error;
                                    }
                                }
                                else
                                {
                                    iin = ApplicationIIN.Object_Unknown;
                                }
                                break;
                        }
                    }
                    // Broadcast writes get no reply, apart from file transport, which has already
                    // returned.
                    if (!mr.IsToBroadcastAddress)
                    {
                        SendNullResponse(ref mr, iin, deviceIndex);
                    }
                    #endregion write
                    break;
                case ApplicationFunction.Close_file:
                #region Close
                    // Close needs a file-control command-status object as the first object.
                    if (!((mr.RecObjType[0] == ObjectTypes.File_control) && (mr.RecObjVariation[0] == (byte)File_Variations.Command_Status)))
                    {
                        SendNullResponse(ref mr, ApplicationIIN.Parameter_Error, deviceIndex);
                        return;
                    }

                    // Offset 8 skips control and function (2 octets), group, variation and
                    // qualifier (3), the one-octet count (1) and the 2-octet object size (2).
                    fileVariation4 = po.ConvertByteToFileVar4(mr.ApplicationMessage, 8, (int)File_Variations.SizeOfVariation4);
                    buildNullResponse(ref mr, 0, deviceIndex);
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)ObjectTypes.File_control;
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)File_Variations.Command_Status;
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)ApplicationQualifierCodes.CountOfObjects;
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 1;
                    AddIntToAppMessage((int)File_Variations.SizeOfVariation4, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    // The reply echoes the request's file handle here and its request ID below, so
                    // the master can match the two.
                    AddIntToAppMessage(fileVariation4.FileHandle, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    AddIntToAppMessage(0, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength); // option field set to zero for request - not used
                    AddIntToAppMessage(0, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    AddIntToAppMessage(fileVariation4.RequestID, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    retStatus = File_Status_Code.Success;
                    // Close succeeds only when a file is open; otherwise Not_Opened is reported
                    // and no stream is touched.
                    if (OutstationDevice[deviceIndex].FileIsOpen)
                    {
                        OutstationDevice[deviceIndex].OutstationFileStream.Close();
                        OutstationDevice[deviceIndex].FileIsOpen = false;
                    }
                    else
                    {
                        retStatus = File_Status_Code.Not_Opened;
                    }
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)retStatus;
                    dnp.AddApplicationData(TransmitMessageIndex.User, ref OutstationDevice[deviceIndex].LastApplicationMessage, OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    dnp.TransmitMessage(TransmitMessageIndex.User, false, mr.MessageOrigination);
                #endregion Close
                    break;
                case ApplicationFunction.Get_File_Info:
                    // File information is offered only in ssnone mode.
                    if (!ssnone.Checked)
                    {
                        SendNullResponse(ref mr, ApplicationIIN.No_Func_Code_Support, deviceIndex);
                        return;
                    }
                    if (!((mr.RecObjType[0] == ObjectTypes.File_control) && (mr.RecObjVariation[0] == (byte)File_Variations.Descriptor)))
                    {
                        SendNullResponse(ref mr, ApplicationIIN.Parameter_Error, deviceIndex);
                        return;
                    }

                    #region fileinfo
                    File_Group_70_Variation_7 fileVariation7;
                    buildNullResponse(ref mr, 0, deviceIndex);
                    // Reads the fixed part of the descriptor, which gives the name's offset and
                    // size inside the object.
                    fileVariation7 = po.ConvertByteToFileVar7(mr.ApplicationMessage, 8, (int)File_Variations.SizeOfVariation7WithoutFileName);
                    for (value = 0; value < fileVariation7.FileNameStringSize; value++)
                    {
                        // Each name octet becomes one char. The name starts at the object data
                        // (offset 8) plus FileNameStringOffset.
                        fileName.Append((char)mr.ApplicationMessage[value + (8 + fileVariation7.FileNameStringOffset)]);
                    }
                    // Path.Combine returns the name alone when it is rooted, and
                    // FileInReadWriteLocation then rejects it unless it resolves inside the
                    // configured folder. The file must also exist.
                    fileNamePath = Path.Combine(FileReadWriteLocationtextBox.Text, fileName.ToString());
                    if (FileInReadWriteLocation(fileNamePath) && File.Exists(fileNamePath))
                    {
                        // The attributes are read once and used for both the file type and the
                        // read-only test.
                        FileAttributes attr = File.GetAttributes(fileNamePath);
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)ObjectTypes.File_control;
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)File_Variations.Descriptor;
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)ApplicationQualifierCodes.CountOfObjects;
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 1;
                        // The object size field is FileNameStringOffset plus FileNameStringSize,
                        // which is where the name ends.
                        AddIntToAppMessage(fileVariation7.FileNameStringOffset + fileVariation7.FileNameStringSize, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        AddIntToAppMessage(fileVariation7.FileNameStringOffset, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        AddIntToAppMessage(fileVariation7.FileNameStringSize, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        // The file type is Directory when the attribute flag says so, and Simple
                        // otherwise.
                        AddIntToAppMessage((attr.HasFlag(FileAttributes.Directory) == false) ? (int)File_Type.Simple : (int)File_Type.Directory, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        try
                        {
                            // The file is opened only to read its length, which is sent as a
                            // 4-octet size. If opening fails, the size is sent as 0.
                            FileStream fileStream = File.OpenRead(fileNamePath);
                            AddIntToAppMessage((int)fileStream.Length, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                            fileStream.Close();
                        }
                        catch
                        {
                            AddIntToAppMessage(0, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        }
                        // The creation time, in UTC, is converted to a 6-octet DNP time.
                        time = File.GetCreationTimeUtc(fileNamePath);
                        AddBytesToAppMessage(dnp.TimeToDNPTIme(ref time), 6, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        // Permissions start from a fixed bit set, and more bits are added when the
                        // file is not read-only. The 2-octet result follows the time.
                        value = 0x124;
                        if (!attr.HasFlag(FileAttributes.ReadOnly))
                        {
                            value |= 0x092;
                        }
                        AddIntToAppMessage(value, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);                      
                        AddIntToAppMessage(fileVariation7.RequestID, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);

                        // The returned name is the tail of the combined path with the requested
                        // name's length, which is the requested name itself. Folder C:\f and name
                        // a.txt give C:\f\a.txt, of length 10, so copying starts at 10 - 5 = 5.
                        iTemp = (fileNamePath.Length) - fileVariation7.FileNameStringSize;
                        for (value = 0; value < fileVariation7.FileNameStringSize; value++)
                        {
                            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)fileNamePath[iTemp++];
                        }
                    }
                    else
                    {                      
                        // An unknown, missing or out-of-folder file is answered with a
                        // command-status object instead of a descriptor.
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)ObjectTypes.File_control;
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)File_Variations.Command_Status;
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)ApplicationQualifierCodes.CountOfObjects;
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 1;
                        AddIntToAppMessage((int)File_Variations.SizeOfVariation4, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        // Ten zero octets fill the same handle, 4-octet and 2-octet fields that
                        // the Close reply carries.
                        for (value = 0; value < 10; value++)
                        {
                            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 0;
                        }
                        AddIntToAppMessage(fileVariation7.RequestID, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)File_Status_Code.File_Not_Found;
                    }
                    dnp.AddApplicationData(TransmitMessageIndex.User, ref OutstationDevice[deviceIndex].LastApplicationMessage, OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    dnp.TransmitMessage(TransmitMessageIndex.User, false, mr.MessageOrigination);
                    #endregion fileinfo
                    break;
                case ApplicationFunction.Open_File:
                case ApplicationFunction.Delete_file:
                case ApplicationFunction.Abort_File:
                    #region Create/open/delete/abort           
                    // Open, delete and abort are offered only in ssnone mode.
                    if (!ssnone.Checked)
                    {
                        SendNullResponse(ref mr, ApplicationIIN.No_Func_Code_Support, deviceIndex);
                        return;
                    }

                    // The first object must be a file-control command.
                    if (!((mr.RecObjType[0] == ObjectTypes.File_control) && (mr.RecObjVariation[0] == (byte)File_Variations.Command)))
                    {
                        SendNullResponse(ref mr, ApplicationIIN.Parameter_Error, deviceIndex);
                        return;
                    }

                    // echo back like it says to
                    fileVariation3 = po.ConvertByteToFileVar3(mr.ApplicationMessage, 8, (int)File_Variations.SizeOfVariation3WithoutFileName);
                    // The name is collected before the reply is built; offset 8 plus
                    // FileNameStringOffset points at its first octet, as in file information.
                    for (value = 0; value < fileVariation3.FileNameStringSize; value++)
                    {
                        fileName.Append((char)mr.ApplicationMessage[value + (8 + fileVariation3.FileNameStringOffset)]);
                    }
                    buildNullResponse(ref mr, 0, deviceIndex);
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)ObjectTypes.File_control;
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)File_Variations.Command_Status;
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)ApplicationQualifierCodes.CountOfObjects;
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 1;
                    AddIntToAppMessage((int)File_Variations.SizeOfVariation4, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    // Every reply carries the same fixed handle value, so a device holds at most
                    // one open file, and later block requests are checked against this value.
                    AddIntToAppMessage((int)File_Variations.FileHandle, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    AddIntToAppMessage(0, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength); // option field set to zero for request - not used
                    AddIntToAppMessage(0, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    AddIntToAppMessage(fileVariation3.RequestID, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    // Each operation below can only change retStatus from Success to a failure
                    // code.
                    retStatus = File_Status_Code.Success;
                    switch (mr.AppFunction)
                    {
                        case ApplicationFunction.Delete_file:
                            retStatus = File_Status_Code.Success;
                            // Any open file is closed first, and close errors are ignored.
                            if (OutstationDevice[deviceIndex].FileIsOpen)
                            {
                                OutstationDevice[deviceIndex].FileIsOpen = false;
                                try
                                {
                                    OutstationDevice[deviceIndex].OutstationFileStream.Close();
                                }
                                catch { }

                            }
                            fileNamePath = Path.Combine(FileReadWriteLocationtextBox.Text, fileName.ToString());
                            // Names that resolve outside the folder are refused without touching
                            // the disk.
                            if (!FileInReadWriteLocation(fileNamePath))
                            {
                                retStatus = File_Status_Code.Permission_Denied;
                                break;
                            }
                            try
                            {
                                // File.Delete raises no error for a missing file, so that case
                                // reports Success. Any other failure reports File_Not_Found.
                                File.Delete(fileNamePath);
                            }
                            catch
                            {
                                retStatus = File_Status_Code.File_Not_Found;
                            }
                            break;

                        case ApplicationFunction.Abort_File:
                            // Abort closes whatever file is open, whether for read or write; with
                            // none open it reports Not_Opened.
                            if (OutstationDevice[deviceIndex].FileIsOpen)
                            {
                                OutstationDevice[deviceIndex].FileIsOpen = false;
                                try
                                {
                                    OutstationDevice[deviceIndex].OutstationFileStream.Close();
                                }
                                catch { }
                            }
                            else
                            {
                                retStatus = File_Status_Code.Not_Opened;
                                break;
                            }
                            break;

                        case ApplicationFunction.Open_File:
                            // The previous file is marked closed and its stream closed before
                            // anything else, so a failed open leaves no file open. Close errors
                            // are ignored.
                            OutstationDevice[deviceIndex].FileIsOpen = false;
                            try
                            {
                                OutstationDevice[deviceIndex].OutstationFileStream.Close();
                            }
                            catch { }                           
                            fileNamePath = Path.Combine(FileReadWriteLocationtextBox.Text, fileName.ToString());
                            if (!FileInReadWriteLocation(fileNamePath))
                            {
                                retStatus = File_Status_Code.Permission_Denied;
                                break;
                            }
                            // The operational mode from the request picks read or write; any other
                            // value gives Invalid_Mode.
                            oMode = (File_Operational_Mode)(fileVariation3.OperationalMode);
                            {

                                switch (oMode)
                                {
                                    case File_Operational_Mode.Read:
                                        try
                                        {
                                            // Opening for read leaves the file's content as it is.
                                            OutstationDevice[deviceIndex].OutstationFileStream = File.OpenRead(fileNamePath);
                                        }
                                        catch
                                        {
                                            // The catch breaks out of the mode switch, which skips
                                            // the lines that mark the file open.
                                            retStatus = File_Status_Code.Permission_Denied;                                            
                                            break;
                                        }
                                        OutstationDevice[deviceIndex].FileIsOpen = true;
                                        OutstationDevice[deviceIndex].FileMode = File_Operational_Mode.Read;
                                        // Block numbering restarts at 0 after each successful
                                        // open.
                                        OutstationDevice[deviceIndex].NextBlock = 0;
                                        break;

                                    case File_Operational_Mode.Write:
                                        try
                                        {
                                            // File.Create makes a new file or truncates an
                                            // existing one to zero length.
                                            OutstationDevice[deviceIndex].OutstationFileStream = File.Create(fileNamePath);
                                        }
                                        catch
                                        {
                                            retStatus = File_Status_Code.Permission_Denied;                                            
                                            break;
                                        }
                                        OutstationDevice[deviceIndex].FileIsOpen = true;
                                        OutstationDevice[deviceIndex].FileMode = File_Operational_Mode.Write;
                                        OutstationDevice[deviceIndex].NextBlock = 0;
                                        break;

                                    default:
                                        retStatus = File_Status_Code.Invalid_Mode;
                                        break;
                                }
                            }
                            break;

                    }
                    #region send_status
                    // The status octet completes the command-status object begun above, for all
                    // three operations.
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)retStatus;
                    dnp.AddApplicationData(TransmitMessageIndex.User, ref OutstationDevice[deviceIndex].LastApplicationMessage, OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    dnp.TransmitMessage(TransmitMessageIndex.User, false, mr.MessageOrigination);
                    #endregion send_status
                    #endregion Create/open/delete/abort
                    break;
                case ApplicationFunction.Record_Current_Time:
                    // This time stamp is used by a later Absolute_time_at_last_recorded_time
                    // write.
                    OutstationDevice[deviceIndex].TimeOFRecordCurrentTime = (CurrentTime());
                    if (!mr.IsToBroadcastAddress)
                    {
                        SendNullResponse(ref mr, 0, deviceIndex);
                    }
                    break;

                case ApplicationFunction.Delay_Measure:
                    #region Measure_Delay
                    buildNullResponse(ref mr, 0, deviceIndex);
                    // Answers with a fine time-delay object holding the DelayMeasurementTimeDelay
                    // equate as a 2-octet value.
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ObjectTypes.Time_delay;
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)time_delay_variations.Fine;
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ApplicationQualifierCodes.Count1Octet;
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 0x01;
                    AddIntToAppMessage((int)OutstationDeviceEquates.DelayMeasurementTimeDelay, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    dnp.AddApplicationData(TransmitMessageIndex.User, ref OutstationDevice[deviceIndex].LastApplicationMessage, OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
                    break;
                    #endregion Measure_Delay

                case ApplicationFunction.Assign_Class:
                    #region assign class
                    // class_value stays -1 until a class-data header is seen, so data-type headers
                    // that come before one are errors.
                    Int32 class_value = -1;
                    ApplicationIIN assignClassReturnCode = 0;
                    Boolean AssignClassChange = false;

                    if (ssnone.Checked || ss3.Checked)
                    {
                        // Headers are applied in order, so each data type takes its class from the
                        // nearest class-data header before it.
                        while (appDatIndex < mr.ApplicationLength)
                        {
                            // Each pass consumes one header and moves appDatIndex past it.
                            appDatIndex = po.GetObjectAndRangeBinaryValues(ref mr.ApplicationMessage, appDatIndex, mr.ApplicationLength, ref oar, mr.AppFunction);
                            switch (oar.DNPObject)
                            {
                                case ObjectTypes.Class_data:
                                    if (oar.variation <= 4)
                                    {
                                        // Variations 1 to 4 give class_value 0 to 3; for example,
                                        // variation 3 assigns 2. Variation 0 gives -1, which makes
                                        // the following data headers errors while still counting
                                        // as a change.
                                        class_value = oar.variation - 1;
                                        AssignClassChange = true;
                                    }
                                    else
                                    {
                                        // A class variation above 4 is flagged but leaves
                                        // class_value as it was, so later headers still use the
                                        // previous class.
                                        assignClassReturnCode |= ApplicationIIN.Parameter_Error;
                                    }
                                    break;
                                case ObjectTypes.Analog_input:
                                    if (class_value >= 0)
                                    {
                                        // Analog inputs and analog outputs share one class
                                        // setting.
                                        OutstationDevice[deviceIndex].AnalogEvents.eventClass = class_value;
                                        OutstationDevice[deviceIndex].AnalogOutputEvents.eventClass = class_value;
                                        AssignClassChange = true;
                                    }
                                    else
                                    {
                                        assignClassReturnCode |= ApplicationIIN.Parameter_Error;
                                    }
                                    break;
                                case ObjectTypes.Binary_input:
                                    if (class_value >= 0)
                                    {
                                        // Binary inputs and binary output status share one class
                                        // setting.
                                        OutstationDevice[deviceIndex].BinaryEvents.eventClass = class_value;
                                        OutstationDevice[deviceIndex].BinaryOutputStatusEvents.eventClass = class_value;
                                        AssignClassChange = true;
                                    }
                                    else
                                    {
                                        assignClassReturnCode |= ApplicationIIN.Parameter_Error;
                                    }
                                    break;
                                case ObjectTypes.Double_input:
                                    if (class_value >= 0)
                                    {
                                        OutstationDevice[deviceIndex].Binary2BitEvents.eventClass = class_value;
                                        AssignClassChange = true;
                                    }
                                    else
                                    {
                                        assignClassReturnCode |= ApplicationIIN.Parameter_Error;
                                    }
                                    break;
                                case ObjectTypes.Running_counter:
                                    if (class_value >= 0)
                                    {
                                        OutstationDevice[deviceIndex].RunningCounterEvents.eventClass = class_value;
                                        AssignClassChange = true;
                                    }
                                    else
                                    {
                                        assignClassReturnCode |= ApplicationIIN.Parameter_Error;
                                    }
                                    break;
                                case ObjectTypes.Frozen_counter:
                                    if (class_value >= 0)
                                    {
                                        OutstationDevice[deviceIndex].FrozenCounterEvents.eventClass = class_value;
                                        AssignClassChange = true;
                                    }
                                    else
                                    {
                                        assignClassReturnCode |= ApplicationIIN.Parameter_Error;
                                    }
                                    break;

                                // Other object types are skipped without an error.
                                default:
                                    break;

                            }
                        }
                        // A request that changed nothing is a parameter error; otherwise the class
                        // event counts are recalculated.
                        if (!AssignClassChange)
                        {
                            assignClassReturnCode |= ApplicationIIN.Parameter_Error;
                        }
                        else
                        {
                            AdjustClassEventCounts(deviceIndex);
                        }
                    }
                    else
                    {
                        // Class assignment needs ssnone or ss3.
                        assignClassReturnCode |= ApplicationIIN.No_Func_Code_Support;
                    }

                    // The reply is sent even when some headers were applied and others failed, and
                    // the applied changes are kept.
                    SendNullResponse(ref mr, assignClassReturnCode, deviceIndex);
                    #endregion AssignClass
                    break;

                case ApplicationFunction.Enable_Unsolicited:
                case ApplicationFunction.Disable_Unsolicited:
                    #region UnsolicitedSetting
                    // iin starts clear and errors are collected with |=, so one bad header does
                    // not hide another.
                    iin = 0;
                    if (Unsolicited.Checked)
                    {
                        // One flag serves both functions: true for enable, false for disable.
                        Boolean unsolState = mr.AppFunction == ApplicationFunction.Enable_Unsolicited;
                        while (appDatIndex < mr.ApplicationLength)
                        {
                            appDatIndex = po.GetObjectAndRangeBinaryValues(ref mr.ApplicationMessage, appDatIndex, mr.ApplicationLength, ref oar, mr.AppFunction);
                            if (oar.DNPObject == ObjectTypes.Class_data)
                            {
                                switch (oar.variation)
                                {
                                    // Class-data variations 2, 3 and 4 select classes 1, 2 and 3;
                                    // variation 1 and any other value are errors.
                                    case 2:
                                        OutstationDevice[deviceIndex].UnsolicitedClass1Enabled = unsolState;
                                        break;
                                    case 3:
                                        OutstationDevice[deviceIndex].UnsolicitedClass2Enabled = unsolState;
                                        break;
                                    case 4:
                                        OutstationDevice[deviceIndex].UnsolicitedClass3Enabled = unsolState;
                                        break;
                                    default:
                                        iin |= ApplicationIIN.Parameter_Error;
                                        break;
                                }
                                // Skips the error below, which applies only to headers other than
                                // class data.
                                continue;
                            }
                            iin |= ApplicationIIN.Parameter_Error;
                        }
                        // After an enable, NowItsOKToProcessEvents is called for this device; a
                        // disable calls nothing further.
                        if (unsolState)
                        {
                            NowItsOKToProcessEvents(deviceIndex);
                        }
                    }
                    else
                    {
                        iin |= ApplicationIIN.No_Func_Code_Support;
                    }
                    // With no headers at all, the reply carries no error bits.
                    SendNullResponse(ref mr, iin, deviceIndex);
                    break;
                #endregion UnsolicitedSetting

                case ApplicationFunction.Select:
                case ApplicationFunction.Operate:
                case ApplicationFunction.Direct_Operate:
                case ApplicationFunction.Direct_Operate_NR:
                    #region control
                    Int32 objectCount;
                    // completeCount totals objects over all headers, so the
                    // max_points_in_a_control limit spans the whole request.
                    Int32 completeCount = 0;
                    // nextBlockCount survives the loop and becomes the count octet of the echoed
                    // last header.
                    Int32 nextBlockCount;
                    Int32 countOctetIndex = 0;
                    do
                    {
                        nextBlockCount = 0;
                        // The count octet sits after the group, variation and qualifier of the
                        // header about to be parsed.
                        countOctetIndex = appDatIndex + 3;
                        appDatIndex = po.GetObjectAndRangeBinaryValues(ref mr.ApplicationMessage, appDatIndex, mr.ApplicationLength, ref oar, mr.AppFunction);
                        cs = ControlStatusCodes.Success;
                        // For list qualifiers, range1 is the object count. Each pass reads one
                        // point index and steps over that object's control data.
                        for (nextBlockCount = 0; nextBlockCount < oar.range1; nextBlockCount++)
                        {
                            // A failure ends this header, and the outer loop then stops too, since
                            // it requires Success.
                            if (cs != ControlStatusCodes.Success)
                            {
                                break;
                            }
                            // Exceeding the limit sets the status, but the object's octets are
                            // still skipped below.
                            if (++completeCount > (int)Outstation_e.max_points_in_a_control)
                            {
                                cs = ControlStatusCodes.Too_many_objs;
                            }
                            // Only 1- and 2-octet index lists are accepted; reading the index
                            // moves appDatIndex onto the object data.
                            switch (oar.qualifier)
                            {
                                case ApplicationQualifierCodes.List1Octet:
                                    address = po.GetInt(ref mr.ApplicationMessage, ref appDatIndex, mr.ApplicationLength, 1);
                                    break;
                                case ApplicationQualifierCodes.List2Octets:
                                    address = po.GetInt(ref mr.ApplicationMessage, ref appDatIndex, mr.ApplicationLength, 2);
                                    break;
                                default:
                                    cs = ControlStatusCodes.Format_error;
                                    break;
                            }
                            if (cs == ControlStatusCodes.Success)
                            {
                                // CROB and analog output are the only controllable types. An index
                                // above the device's highest DNP index for that type is out of
                                // range.
                                if (oar.DNPObject == ObjectTypes.Binary_output_command)
                                {
                                    type = OutstationSimulationPointTypes.OutSimCROB;
                                    if (address > OutstationDevice[deviceIndex].HighestDNPIndex[(int)OutstationSimulationPointTypes.OutSimCROB])
                                    {
                                        cs = ControlStatusCodes.Out_of_range;
                                    }
                                }
                                else if (oar.DNPObject == ObjectTypes.Analog_output)
                                {
                                    type = OutstationSimulationPointTypes.OutSimAnalogOutput;
                                    if (address > OutstationDevice[deviceIndex].HighestDNPIndex[(int)OutstationSimulationPointTypes.OutSimAnalogOutput])
                                    {
                                        cs = ControlStatusCodes.Out_of_range;
                                    }
                                }
                                else
                                {
                                    cs = ControlStatusCodes.Format_error;
                                    // Other object types also raise No_Func_Code_Support in the
                                    // reply IIN.
                                    iin = ApplicationIIN.No_Func_Code_Support;
                                }
                            }
                            if (cs == ControlStatusCodes.Success)
                            {
                                // A negative row means this device has no point with that index
                                // and type.
                                pointIndex = findPointIndex(deviceIndex, address, type);
                                if (pointIndex < 0)
                                {
                                    cs = ControlStatusCodes.Out_of_range;
                                }
                                else
                                {
                                    switch (mr.AppFunction)
                                    {
                                        case ApplicationFunction.Select:
                                            // Select calls ControlAllowedForThisPointType with its
                                            // second argument true, and the direct operates call
                                            // it with false.
                                            if (!ControlAllowedForThisPointType(ref oar, true))
                                            {
                                                cs = ControlStatusCodes.Not_supported;
                                            }
                                            else
                                            {
                                                // write may be rejected later, depending on what has happened so far
                                                iin = 0;
                                                // A positive InitialCountdown from the point's own
                                                // setting wins. Otherwise the SBOTimeout text is
                                                // used, raised to 1 if zero or less, so a successful
                                                // select always leaves ActiveCountdown above 0.
                                                if (PointInfo[pointIndex].InitialCountdown > 0)
                                                {
                                                    // controlled from console
                                                    PointInfo[pointIndex].ActiveCountdown = PointInfo[pointIndex].InitialCountdown;
                                                }
                                                else
                                                {
                                                    // select from device
                                                    PointInfo[pointIndex].ActiveCountdown = ConvertTextToInt32(SBOTimeout.Text);
                                                    if (PointInfo[pointIndex].ActiveCountdown <= 0)
                                                    {
                                                        PointInfo[pointIndex].ActiveCountdown = 1;
                                                    }
                                                }
                                            }
                                            break;
                                        case ApplicationFunction.Operate:
                                            // Operate needs a live select, meaning ActiveCountdown
                                            // above 0. The countdown is zeroed on use, so a second
                                            // Operate without a new Select gets No_Select.
                                            if (PointInfo[pointIndex].ActiveCountdown <= 0)
                                            {
                                                cs = ControlStatusCodes.No_Select;
                                            }
                                            else
                                            {
                                                PointInfo[pointIndex].ActiveCountdown = 0;
                                                iin = 0;
                                                // appDatIndex now points at this object's control
                                                // data, just past its index.
                                                OperatePoint(pointIndex, ref mr.ApplicationMessage, appDatIndex, oar.variation);
                                            }
                                            break;
                                        case ApplicationFunction.Direct_Operate_NR:
                                            // Direct_Operate_NR applies the control when it is
                                            // allowed and sets no status either way.
                                            if (ControlAllowedForThisPointType(ref oar, false))
                                                OperatePoint(pointIndex, ref mr.ApplicationMessage, appDatIndex, oar.variation);
                                            break;

                                        case ApplicationFunction.Direct_Operate:
                                            if (!ControlAllowedForThisPointType(ref oar, false))
                                            {
                                                cs = ControlStatusCodes.Not_supported;
                                                break;
                                            }
                                            // write may be rejected later, depending on what has happened so far
                                            iin = 0;
                                            OperatePoint(pointIndex, ref mr.ApplicationMessage, appDatIndex, oar.variation);
                                            break;
                                        default:
                                            cs = ControlStatusCodes.Not_supported;
                                            break;
                                    }
                                }
                            }
                            objectCount = 1;
                            // OctetsPerObject gives the size of one object of this group and
                            // variation, which moves appDatIndex to the next index or header.
                            appDatIndex += dnp.OctetsPerObject(oar.DNPObject, oar.variation, ref objectCount);
                        }
                    } while ((appDatIndex < mr.ApplicationLength) && (cs == ControlStatusCodes.Success));
                    // Direct_Operate_NR gets no reply.
                    if (mr.AppFunction == ApplicationFunction.Direct_Operate_NR)
                    {
                        return;
                    }

                    #region response
                    buildNullResponse(ref mr, iin, deviceIndex); // first command has picked dest and source fields

                    // start building response
                    mr.ApplicationLength = appDatIndex;
                    mr.ApplicationMessage[countOctetIndex] = (byte)nextBlockCount;
                    // Request octets from index 2 go to response offset 4, after the two IIN
                    // octets. Copying ApplicationLength - 3 octets leaves out the request's final
                    // octet, whose place cs takes below. With ApplicationLength 15, 12 octets land
                    // at 4 to 15, the length becomes 16 and cs becomes octet 16.
                    Buffer.BlockCopy(mr.ApplicationMessage, 2, OutstationDevice[deviceIndex].LastApplicationMessage, 4, mr.ApplicationLength - 3);
                    OutstationDevice[deviceIndex].LastApplicationMessageLength = (mr.ApplicationLength + 1);
                    // The response reuses the request's control octet and then overwrites the
                    // function code with Response.
                    OutstationDevice[deviceIndex].LastApplicationMessage[0] = mr.ApplicationMessage[0];
                    OutstationDevice[deviceIndex].LastApplicationMessage[1] = (Byte)ApplicationFunction.Response;
                    // Only the final object's status octet is replaced by cs; earlier objects keep
                    // the status octets the master sent.
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)cs;

                    dnp.AddApplicationData(TransmitMessageIndex.User, ref OutstationDevice[deviceIndex].LastApplicationMessage, OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
                    #endregion response
                    break;
                #endregion control

                case ApplicationFunction.Confirm:
                    #region confirm
                    iin = 0;
                    // A set UNS bit marks a confirm of an unsolicited response; otherwise the
                    // confirm is for the last solicited response.
                    if (dnp.AreSet(mr.ApplicationHeader, (int)ApplicationHeader_enum.UNS))
                    {
                        #region incoming_confirm
                        // Only the SEQ bits are compared, and a confirm with any other sequence is
                        // ignored.
                        if ((OutstationDevice[deviceIndex].LastUnsolicitedMessage[0] & (int)ApplicationHeader_enum.SEQ) == (mr.ApplicationHeader & (int)ApplicationHeader_enum.SEQ)) // right sequence number confirmed
                        {
                            // The matching confirm also counts as the startup acknowledgment and
                            // stops unsolicited retries.
                            OutstationDevice[deviceIndex].UnsolicitedStartupAckReceived = true;
                            OutstationDevice[deviceIndex].UnsolicitedCountdown = OutstationDevice[deviceIndex].UnsolicitedRetryCount = 0;

                            // The sequence advances unless a forced-error option says not to, and
                            // it wraps in 4 bits, so 15 becomes 0.
                            if (!ForcedError(DoNotIncrementApplSeqAlways, DoNotIncrementApplSeqOnce, DoNotIncrementApplSeqOccasionally, DoNotIncrementApplSeqNever))
                                OutstationDevice[deviceIndex].UnsolicitedSequence++;
                            OutstationDevice[deviceIndex].UnsolicitedSequence &= 0xF;

                            if (OutstationDevice[deviceIndex].WaitingForApplicationConfirmForUnsolicitedEvents)
                            {
                                // Event processing is switched off while the confirmed events are
                                // dropped from all seven queues, then switched back on for this
                                // device.
                                OKToProcessEvents = false;
                                RemoveSentEvents(ref OutstationDevice[deviceIndex].AnalogEvents);
                                RemoveSentEvents(ref OutstationDevice[deviceIndex].Binary2BitEvents);
                                RemoveSentEvents(ref OutstationDevice[deviceIndex].BinaryEvents);
                                RemoveSentEvents(ref OutstationDevice[deviceIndex].RunningCounterEvents);
                                RemoveSentEvents(ref OutstationDevice[deviceIndex].FrozenCounterEvents);
                                RemoveSentEvents(ref OutstationDevice[deviceIndex].BinaryOutputStatusEvents);
                                RemoveSentEvents(ref OutstationDevice[deviceIndex].AnalogOutputEvents);
                                OutstationDevice[deviceIndex].WaitingForApplicationConfirmForUnsolicitedEvents = false;
                                NowItsOKToProcessEvents(deviceIndex);

                                // If there is deferred read, processed it now before we go to slave idle
                                if (OutstationDevice[deviceIndex].GotADeferredReadRequest)
                                {
                                    // A read deferred while this confirm was awaited is served
                                    // now.
                                    processDeferredRead(deviceIndex);
                                }
                            }
                        }
                        #endregion incoming_confirm
                    }
                    else
                    {
                        #region outgoing_confirm
                        // Solicited confirms are compared against the sequence of the last
                        // response in LastApplicationMessage.
                        if ((OutstationDevice[deviceIndex].LastApplicationMessage[0] & (int)ApplicationHeader_enum.SEQ) == (mr.ApplicationHeader & (int)ApplicationHeader_enum.SEQ))
                        {
                            OKToProcessEvents = false;
                            RemoveSentEvents(ref OutstationDevice[deviceIndex].AnalogEvents);
                            RemoveSentEvents(ref OutstationDevice[deviceIndex].Binary2BitEvents);
                            RemoveSentEvents(ref OutstationDevice[deviceIndex].BinaryEvents);
                            RemoveSentEvents(ref OutstationDevice[deviceIndex].RunningCounterEvents);
                            RemoveSentEvents(ref OutstationDevice[deviceIndex].FrozenCounterEvents);
                            RemoveSentEvents(ref OutstationDevice[deviceIndex].BinaryOutputStatusEvents);
                            RemoveSentEvents(ref OutstationDevice[deviceIndex].AnalogOutputEvents);
                            NowItsOKToProcessEvents(deviceIndex);
                            // if we have sent broadcast IIN bit, no longer need confirm.  set the flags to indicate that
                            if (OutstationDevice[deviceIndex].SentBroadcastIIN)
                            {
                                // A confirm after the broadcast IIN was sent ends that broadcast
                                // cycle by clearing all three flags.
                                OutstationDevice[deviceIndex].GotBroadcast = OutstationDevice[deviceIndex].SentBroadcastIIN = OutstationDevice[deviceIndex].NeedConfirmForBroadcast = false;
                            }
                            // More static data still waiting from a multi-fragment read goes out
                            // as the next fragment.
                            if (OutstationDevice[deviceIndex].MoreStaticToSend)
                            {
                                // re-build the initial response
                                buildNullResponse(ref mr, iin, deviceIndex);
                                // increment sequence number of confirm app header
                                value = OutstationDevice[deviceIndex].LastApplicationMessage[0] + 1;
                                // Masking with 0xF keeps only the incremented sequence and drops
                                // the other control bits of the rebuilt header: 0xC3 becomes 0xC4,
                                // then 0x04, and 0xCF wraps to 0x00.
                                value &= 0xF;
                                value &= 0x7F;
                                OutstationDevice[deviceIndex].LastApplicationMessage[0] = (byte)value;
                                // add in more static requested data
                                addStaticData(deviceIndex);
                                dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
                            }
                        }
                        #endregion outgoing_confirm
                    }
                    break;
                #endregion confirm

                case ApplicationFunction.Read:
                    #region read
                    // While an unsolicited response awaits its confirm, a read is saved here and
                    // answered later from the confirm branch.
                    if (OutstationDevice[deviceIndex].WaitingForApplicationConfirmForUnsolicitedEvents)
                    {
                        SaveDeferredReadInformation(deviceIndex, ref mr);
                        break;
                    }
                    // A read whose first object is file control is a file block read, answered
                    // separately from normal data.
                    if (mr.ApplicationMessage[appDatIndex] == (Byte)ObjectTypes.File_control)
                    {
                        // standard file operation request
                        Byte[] fileVarBytes = new Byte[(int)File_Variations.ReadFileBlockSize];
                        UInt32 blockNumber, fileHandle;
                        UInt32 bytesRead = 0;
                        Boolean lastRead = false;

                        // This parse is used only for the checks below; its returned index is
                        // discarded, and the header is skipped by hand further down.
                        po.GetObjectAndRangeBinaryValues(ref mr.ApplicationMessage, appDatIndex, mr.ApplicationLength, ref oar, mr.AppFunction);
                        // Requires a count-of-objects qualifier, an object size of at least 8 to
                        // hold the handle and block number, and the transport variation.
                        if ((oar.qualifier != ApplicationQualifierCodes.CountOfObjects) || (oar.countOfObjectsSize < 8) || (oar.variation != (byte)File_Variations.Transport))
                        {
                            SendNullResponse(ref mr, ApplicationIIN.Parameter_Error, deviceIndex);
                            return;
                        }
                        // build null response
                        buildNullResponse(ref mr, 0, deviceIndex);
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (Byte)ObjectTypes.File_control;
                        // The six octets are group, variation, qualifier, the one-octet count and
                        // the 2-octet size, which leaves appDatIndex on the handle.
                        appDatIndex += 6;
                        fileHandle = (UInt32)po.GetInt(ref mr.ApplicationMessage, ref appDatIndex, mr.ApplicationLength, 4);
                        // block number from request ... need to break up file depending on block size value there
                        blockNumber = (UInt32)po.GetInt(ref mr.ApplicationMessage, ref appDatIndex, mr.ApplicationLength, 4);
                        retStatus = File_Status_Code.Success;
                        // The checks run in order, and later ones can replace the Not_Opened
                        // status: a wrong handle gives Invalid_Handle, and otherwise a block other
                        // than the expected one gives Permission_Denied.
                        if ((!OutstationDevice[deviceIndex].FileIsOpen) || (OutstationDevice[deviceIndex].FileMode != File_Operational_Mode.Read))
                        {
                            retStatus = File_Status_Code.Not_Opened;
                        }
                        if (fileHandle != (int)File_Variations.FileHandle)
                        {
                            retStatus = File_Status_Code.Invalid_Handle;
                        }
                        else
                        {
                            // As with writes, NextBlock is incremented whether or not the block
                            // matches, and the comparison uses all 32 bits of the requested
                            // number.
                            if (blockNumber != OutstationDevice[deviceIndex].NextBlock++)
                            {
                                retStatus = File_Status_Code.Permission_Denied;
                            }
                            else
                            {
                                try
                                {
                                    // At most ReadFileBlockSize octets are read; fewer come back
                                    // near the end of the file.
                                    bytesRead = (UInt32)OutstationDevice[deviceIndex].OutstationFileStream.Read(fileVarBytes, 0, (int)File_Variations.ReadFileBlockSize);
                                    // lastRead is set once the stream has reached its end, so a
                                    // file exactly one block long marks block 0 as last straight
                                    // away. An empty file gives 0 octets and is also marked last.
                                    lastRead = OutstationDevice[deviceIndex].OutstationFileStream.Position == OutstationDevice[deviceIndex].OutstationFileStream.Length;
                                }
                                catch
                                {
                                    // A read error goes out as an empty final block with Success
                                    // status.
                                    bytesRead = 0;
                                    lastRead = true;
                                }
                            }
                        }
                        if (retStatus == File_Status_Code.Success)
                        {
                            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)File_Variations.Transport;
                            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ApplicationQualifierCodes.CountOfObjects;
                            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 1;
                            // The object size is the fixed transport part plus the octets actually
                            // read.
                            AddIntToAppMessage((int)File_Variations.SizeOfVariation5WithoutData + (int)bytesRead, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                            AddIntToAppMessage((int)fileHandle, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                            if (lastRead)
                            {
                                // Setting bit 31 of the echoed block number tells the master this
                                // is the last block.
                                blockNumber |= 0x80000000;
                            }
                            AddIntToAppMessage((int)blockNumber, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                            AddBytesToAppMessage(fileVarBytes, (int)bytesRead, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        }
                        else
                        {
                            // Failures are answered with a transport-status object that echoes the
                            // handle and block, followed by the status octet.
                            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)File_Variations.Transport_Status;
                            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ApplicationQualifierCodes.CountOfObjects;
                            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 1;
                            AddIntToAppMessage((int)File_Variations.SizeOfVariation6, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                            AddIntToAppMessage((int)fileHandle, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                            AddIntToAppMessage((int)blockNumber, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)retStatus;
                        }
                        dnp.AddApplicationData(TransmitMessageIndex.User, ref OutstationDevice[deviceIndex].LastApplicationMessage, OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        dnp.TransmitMessage(TransmitMessageIndex.User, false, mr.MessageOrigination);
                        break;
                    }
                    // From here the request is a normal data read, and OKToProcessEvents stays off
                    // while the response is assembled.
                    iin = 0;
                    OKToProcessEvents = false;
                    // The per-type first and last DNP index trackers are reset to 0xFFFF and -1
                    // before this response is filled.
                    for (Int32 pointTypeIndex = 0; pointTypeIndex < (int)OutstationSimulationPointTypes.OutSimPointTypes; pointTypeIndex++)
                    {
                        OutstationDevice[deviceIndex].FirstDNPPointIndexThisResponse[pointTypeIndex] = 0xFFFF;
                        OutstationDevice[deviceIndex].LastDNPPointIndexThisResponse[pointTypeIndex] = -1;
                    }
                    buildNullResponse(ref mr, iin, deviceIndex); // first encounteder device read request creates outstationStatus.lastMsg
                    // Each requested header is passed to ProcessRequestedQualifierAndRange, and
                    // the IIN bits it returns are merged.
                    while (appDatIndex < mr.ApplicationLength)
                    {
                        appDatIndex = po.GetObjectAndRangeBinaryValues(ref mr.ApplicationMessage, appDatIndex, mr.ApplicationLength, ref oar, mr.AppFunction);
                        iin |= ProcessRequestedQualifierAndRange(deviceIndex, ref oar);
                    }
                    Int32 iinByteIndex = 2;
                    // The collected IIN is ORed into octets 2 and 3, low byte first, so any bits
                    // already in them are kept.
                    OutstationDevice[deviceIndex].LastApplicationMessage[iinByteIndex] |= (Byte)((Int32)iin & 0xFF);
                    OutstationDevice[deviceIndex].LastApplicationMessage[iinByteIndex + 1] |= (Byte)(((Int32)iin >> 8) & 0xFF);
                    // clear class bits based on the fact we may not have sent everything
                    Int32 iinResponse = OutstationDevice[deviceIndex].LastApplicationMessage[iinByteIndex];

                    // ClassEvents[0] to [2] count classes 1 to 3, and a class bit is cleared from
                    // the first IIN octet when that class's count is zero.
                    if (OutstationDevice[deviceIndex].ClassEvents[0] == 0) // indicate Class 1 data not available
                    {
                        iinResponse &= ~(int)ApplicationIIN.Class_1;
                    }
                    if (OutstationDevice[deviceIndex].ClassEvents[1] == 0) // indicate Class 2 data not available
                    {
                        iinResponse &= ~(int)ApplicationIIN.Class_2;
                    }
                    if (OutstationDevice[deviceIndex].ClassEvents[2] == 0) // indicate Class 3 data not available
                    {
                        iinResponse &= ~(int)ApplicationIIN.Class_3;
                    }
                    // The adjusted first IIN octet replaces the original.
                    OutstationDevice[deviceIndex].LastApplicationMessage[iinByteIndex] = (byte)iinResponse;

                    OutstationDevice[deviceIndex].MoreStaticToSend = false; //clear multi fragment read flag
                    // A negative requested variation means no octet strings were asked for. After
                    // they are added, the variation is reset so the next read starts clean.
                    if (OutstationDevice[deviceIndex].OctetStringRequestedVariation >= 0)
                    {
                        AddFakeOctetStrings(ref mr, deviceIndex);
                        OutstationDevice[deviceIndex].OctetStringRequestedVariation = -1;
                    }
                    // An attribute request is answered with either the list of supported
                    // attributes or all attributes of the requested variation, and an unsupported
                    // one sets Object_Unknown. Either way the request is reset.
                    if (OutstationDevice[deviceIndex].AttributesRequestedVariation == Device_Attribute_Variations.List_of_supported_attributes)
                    {
                        AddAttrubuteList(ref mr, deviceIndex);
                        OutstationDevice[deviceIndex].AttributesRequestedVariation = Device_Attribute_Variations.Nothing;
                    }
                    else if (OutstationDevice[deviceIndex].AttributesRequestedVariation != Device_Attribute_Variations.Nothing)
                    {
                        if (!AddAllDeviceAttributes(ref mr, deviceIndex, OutstationDevice[deviceIndex].AttributesRequestedVariation))
                        {
                            AdjustInternalIndications(ref OutstationDevice[deviceIndex].LastApplicationMessage, ApplicationIIN.Object_Unknown); // no support for requested attribute
                        }
                        OutstationDevice[deviceIndex].AttributesRequestedVariation = Device_Attribute_Variations.Nothing;
                    }
                    // Static data is appended last; event processing is then re-enabled and the
                    // response is sent.
                    addStaticData(deviceIndex);
                    NowItsOKToProcessEvents(deviceIndex);

                    dnp.TransmitMessage(TransmitMessageIndex.User, determineCRCError(), mr.MessageOrigination);
                    #endregion read
                    break;

                default:
                    // Functions not handled above are refused with No_Func_Code_Support.
                    SendNullResponse(ref mr, ApplicationIIN.No_Func_Code_Support, deviceIndex);
                    break;
            }

            return;
        }

        // a file the master names is taken only inside the read/write folder
        private Boolean FileInReadWriteLocation(String fileNamePath)
        {
            try
            {
                // The folder is resolved to a full path and given exactly one trailing separator,
                // so C:\data matches C:\data\a.txt but not C:\data2\a.txt.
                String folder = Path.GetFullPath(Path.Combine(FileReadWriteLocationtextBox.Text, ".")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // The candidate is also resolved, which collapses .. segments, and then compared
                // by ordinal prefix, so C:\data\..\x.txt resolves to C:\x.txt and is rejected. The
                // ordinal comparison is case-sensitive.
                return Path.GetFullPath(fileNamePath).StartsWith(folder, StringComparison.Ordinal);
            }
            catch
            {
                // Any exception while resolving either path counts as outside the folder.
                return false;
            }
        }

        // an operated output takes the commanded state (latch on or close: 1) or value, as if typed in its Value cell
        private void OperatePoint(Int32 pointIndex, ref byte[] msg, Int32 at, Int32 variation)
        {
            // A CROB gets 1 when the control code's operation type is Latch_on or its top two bits
            // equal Close, and 0 otherwise. Analog outputs read a float for variation 3, a double
            // for 4, a signed 16-bit value for 2 and 32 bits for anything else, all starting at
            // 'at'.
            if (PointInfo[pointIndex].pointType == OutstationSimulationPointTypes.OutSimCROB)
                RTUSimulation[RTUValueColumnIndex, pointIndex].Value = ((((msg[at] & (int)CROB_mask_bits.Op_type) == (int)CROB_Op_Type.Latch_on) || ((msg[at] & 0xC0) == (int)CROB_mask_bits.Close)) ? 1 : 0).ToString();
            else if (variation == 3)
                RTUSimulation[RTUValueColumnIndex, pointIndex].Value = BitConverter.ToSingle(msg, at).ToString();
            else if (variation == 4)
                RTUSimulation[RTUValueColumnIndex, pointIndex].Value = BitConverter.ToDouble(msg, at).ToString();
            else
                RTUSimulation[RTUValueColumnIndex, pointIndex].Value = ((variation == 2) ? (Int16)po.GetInt(ref msg, at, msg.Length, 2) : po.GetInt(ref msg, at, msg.Length, 4)).ToString();
            // Calling the grid's click handler directly on the value cell lets the grid's own
            // handling act on the value just written.
            RTUSimulation_CellContentClick(RTUSimulation, new DataGridViewCellEventArgs(RTUValueColumnIndex, pointIndex));
        }
    }
}
