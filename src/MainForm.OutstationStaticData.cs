/*
 * Builds the static part of a DNP3 outstation response in each device's LastApplicationMessage
 * buffer, and maintains the per-device event queues and class counts kept alongside it.
 * addStaticData walks the PointInfo array in three passes: flagged frozen counters, then flagged
 * analog deadbands, then flagged static points. It writes an object header whenever the point type
 * changes, encodes each point, then sets the FIR, FIN and CON bits and hands the buffer to
 * dnp.AddApplicationData. When the room left is too small, it shortens the range and sets
 * MoreStaticToSend so the next call carries on from the first point still flagged.
 * RemoveSentEvents and ReturnUnconfirmedEvents edit queues under EventInsertionLock, and
 * AdjustClassEventCounts rebuilds the per-class totals from them. The AddDeviceAtttribute
 * overloads append single device-attribute objects and write nothing for attributes that were not
 * requested.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace DNPStack
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        //----------------------------------------------------------------------
        //--
        //-- Function: addStaticData
        //--
        //----------------------------------------------------------------------
        //--
        //-- Add fixed data to this response.
        //--
        //----------------------------------------------------------------------
        private void addStaticData(int deviceIndex)
        {
            // Holds the type whose object header was written last. A new header is emitted
            // whenever the point about to be encoded has a different type, so consecutive points
            // of one type share one header.
            OutstationSimulationPointTypes LastPointTypeUsed = OutstationSimulationPointTypes.OutSimUnassigned;
            int i;
            int NumCompletedThisTime;
            int NumPointsInWholeObject;
            // One budget shared by all three passes. Every loop pass pre-decrements it, including
            // passes over points whose send flag is clear, and the pass that brings it to zero
            // stops that loop. Once it is spent, each later loop stops on its first pass. The
            // static pass may lower it to the number of objects that still fit.
            int MaximumObjectsThisTime = 10000;
            int StartIndex, StopIndex;
            // Stays true unless the static pass has to shorten a range. It then decides between
            // FIN and CON at the end, and its inverse becomes MoreStaticToSend.
            bool WholeObjectSent = true;



            //--
            //-- First do Frozen Counters
            //--
            i = OutstationDevice[deviceIndex].LowestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimFrozen];
            // Walks this device's slice of PointInfo for frozen counters. The inclusive bounds
            // come from LowestIndexIntoPointArray and HighestIndexIntoPointArray for that type.
            while (i <= OutstationDevice[deviceIndex].HighestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimFrozen])
            {                

                if (--MaximumObjectsThisTime <= 0)
                {
                    break;
                }
                // Only points flagged for a frozen static report are written. The flag is cleared
                // as the point is encoded, so a later call does not repeat it.
                if (!PointInfo[i].SendFrozenStatic)
                {
                    i = i + 1;
                    continue;
                }
                PointInfo[i].SendFrozenStatic = false;
                // The header is written only for the first flagged frozen counter. The whole pass
                // therefore shares one object whose range starts at that point.
                if (LastPointTypeUsed != OutstationSimulationPointTypes.OutSimFrozen)
                {
                    LastPointTypeUsed = OutstationSimulationPointTypes.OutSimFrozen;
                    // Add the header
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)StaticDNPObjectType[(int)OutstationSimulationPointTypes.OutSimFrozen];
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimFrozen];
                    // The range starts at the DNP index of the first flagged point, not the first
                    // frozen counter, so unflagged points ahead of it are outside the range.
                    StartIndex = PointInfo[i].DNPIndex;
                    // The stop index comes from the per-response last index kept for the type, not
                    // from the last flagged point found by this loop.
                    StopIndex = OutstationDevice[deviceIndex].LastDNPPointIndexThisResponse[(int)OutstationSimulationPointTypes.OutSimFrozen];
                    NumPointsInWholeObject = 0;
                    NumCompletedThisTime = dnp.OctetsPerObject(StaticDNPObjectType[(int)OutstationSimulationPointTypes.OutSimFrozen], OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimFrozen], ref NumPointsInWholeObject);
                    // A stop index above 255 needs the two-octet start/stop qualifier, with each
                    // index written as two octets. Otherwise the one-octet qualifier and one byte
                    // per index are used. For example, start 3 and stop 300 take the two-octet
                    // form, while start 3 and stop 40 take the one-octet form.
                    if (StopIndex > 255)
                    {
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ApplicationQualifierCodes.StartStop2Octets;
                        AddIntToAppMessage(StartIndex, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        AddIntToAppMessage(StopIndex, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    }
                    else
                    {
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ApplicationQualifierCodes.StartStop1Octet;
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)StartIndex;
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)StopIndex;
                    }
                    // Under EventInsertionLock, if no frozen counter events are marked sent, the
                    // frozen counter event queue is emptied and its overflow flag cleared as the
                    // static frozen values go out. While some events are marked sent, the queue is
                    // left unchanged.
                    Monitor.Enter(EventInsertionLock);
                    try
                    {
                        if (OutstationDevice[deviceIndex].FrozenCounterEvents.sent == 0)
                        {
                            OutstationDevice[deviceIndex].FrozenCounterEvents.count = 0;
                            OutstationDevice[deviceIndex].FrozenCounterEvents.overflow = false;
                        }
                    }
                    finally
                    {
                        Monitor.Exit(EventInsertionLock);
                    }
                }

                // Encodes one frozen counter by the device's static variation. Flag variations
                // start with lastFlagsSent, and the FrozenValue takes 2 or 4 octets. Time
                // variations then append a 6-octet time made by dnp.TimeToDNPTIme from FreezeTime.
                // A variation with no case writes nothing for the point, but the index still
                // advances.
                switch ((Frozen_counter_variations)OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimFrozen])
                {
                    case Frozen_counter_variations.Flag_16_bit_time:
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)PointInfo[i].lastFlagsSent;
                        AddIntToAppMessage(PointInfo[i].FrozenValue, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        AddBytesToAppMessage(dnp.TimeToDNPTIme(ref PointInfo[i].FreezeTime), 6, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        break;
                    case Frozen_counter_variations.Flag_32_bit_time:
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)PointInfo[i].lastFlagsSent;
                        AddIntToAppMessage(PointInfo[i].FrozenValue, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        AddBytesToAppMessage(dnp.TimeToDNPTIme(ref PointInfo[i].FreezeTime), 6, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);

                        break;
                    // Delta variations are encoded exactly like their non-delta counterparts, with
                    // the same flag octet and value width.
                    case Frozen_counter_variations.Flag_16_bit:
                    case Frozen_counter_variations.Flag_16_bit_delta:
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)PointInfo[i].lastFlagsSent;
                        AddIntToAppMessage(PointInfo[i].FrozenValue, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        break;
                    case Frozen_counter_variations.NoFlag_16_bit:
                    case Frozen_counter_variations.NoFlag_16_bit_delta:
                        AddIntToAppMessage(PointInfo[i].FrozenValue, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        break;
                    case Frozen_counter_variations.Flag_32_bit:
                    case Frozen_counter_variations.Flag_32_bit_delta:
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)PointInfo[i].lastFlagsSent;
                        AddIntToAppMessage(PointInfo[i].FrozenValue, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        break;
                    case Frozen_counter_variations.NoFlag_32_bit:
                    case Frozen_counter_variations.NoFlag_32_bit_delta:
                        AddIntToAppMessage(PointInfo[i].FrozenValue, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        break;
                }
                i = i + 1;
            }

            //--
            //--   Do Analog/Counter Deadbands
            //--
            i = OutstationDevice[deviceIndex].LowestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimAnalog];
            // Second pass, over this device's analog slice, writing deadband objects for points
            // whose SendDeadband flag is set.
            while (i <= OutstationDevice[deviceIndex].HighestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimAnalog])
            {

                if (--MaximumObjectsThisTime <= 0)
                {
                    break;
                }

                if (!PointInfo[i].SendDeadband)
                {
                    i = i + 1;
                    continue;
                }
                //--
                //--  If this point is of the correct point type:
                //--
                PointInfo[i].SendDeadband = false;
                // After the first pass, LastPointTypeUsed is either OutSimFrozen or still
                // unassigned, so the first flagged analog point always opens a new deadband
                // header.
                if (PointInfo[i].pointType != LastPointTypeUsed)
                {
                    LastPointTypeUsed = PointInfo[i].pointType;
                    // Add the header
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ObjectTypes.Analog_deadband;
                    // Deadbands always use the 16-bit deadband variation, whatever static
                    // variation the analogs use, and each point's Deadband is then written as a
                    // two-octet value.
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)Analog_deadband_variations.NoFlag_16_bit;
                    StartIndex = PointInfo[i].DNPIndex;
                    StopIndex = OutstationDevice[deviceIndex].LastDNPPointIndexThisResponse[(int)OutstationSimulationPointTypes.OutSimAnalog];
                    NumPointsInWholeObject = 0;
                    NumCompletedThisTime = 2;
                    if (StopIndex > 255)
                    {
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ApplicationQualifierCodes.StartStop2Octets;
                        AddIntToAppMessage(StartIndex, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        AddIntToAppMessage(StopIndex, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    }
                    else
                    {
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ApplicationQualifierCodes.StartStop1Octet;
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)StartIndex;
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)StopIndex;
                    }
                }

                AddIntToAppMessage(PointInfo[i].Deadband, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                i = i + 1;
            }

            //--
            //--  Then we do the statics
            //--
            i = OutstationDevice[deviceIndex].LowestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimPointTypesToDisplay - 1];
            // Resetting here makes the first flagged static point open a fresh header even if the
            // deadband pass ended on the same point type.
            LastPointTypeUsed = OutstationSimulationPointTypes.OutSimUnassigned;
            // The static pass scans the index range stored for the type slot just below
            // OutSimPointTypesToDisplay. The switch below then handles each point by its own
            // pointType.
            while (i <= OutstationDevice[deviceIndex].HighestIndexIntoPointArray[(int)OutstationSimulationPointTypes.OutSimPointTypesToDisplay - 1])
            {
                if (--MaximumObjectsThisTime <= 0)
                {
                    break;
                }

                // Points without SendStatic are skipped, but they still used one unit of
                // MaximumObjectsThisTime on the way.
                if (!PointInfo[i].SendStatic)
                {
                    i = i + 1;
                    continue;
                }

                //--
                //--   Send this point if it's not been sent
                //--
                PointInfo[i].SendStatic = false;

                // A change of point type within the range opens a new header using the new type's
                // object code, static variation and last DNP index for this response.
                if (PointInfo[i].pointType != LastPointTypeUsed)
                {
                    LastPointTypeUsed = PointInfo[i].pointType;

                    // Add the header
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)StaticDNPObjectType[(int)LastPointTypeUsed];
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)OutstationDevice[deviceIndex].StaticVariation[(int)LastPointTypeUsed];
                    StartIndex = PointInfo[i].DNPIndex;
                    StopIndex = OutstationDevice[deviceIndex].LastDNPPointIndexThisResponse[(int)LastPointTypeUsed];
                    NumPointsInWholeObject = 8;  // becomes the objects that 8 points take: packed binaries take 8 to an octet, double bits 4
                    NumCompletedThisTime = dnp.OctetsPerObject(StaticDNPObjectType[(int)LastPointTypeUsed], OutstationDevice[deviceIndex].StaticVariation[(int)LastPointTypeUsed], ref NumPointsInWholeObject);

                    // Subtracts the octets already written and a 20-octet reserve from
                    // dnp.MaximumApplicationSize, then divides by the octets per object from
                    // OctetsPerObject.
                    NumCompletedThisTime = (dnp.MaximumApplicationSize - 20 - OutstationDevice[deviceIndex].LastApplicationMessageLength) / NumCompletedThisTime;  // objects that fit
                    // Converts objects into points. With 100 objects of packed binaries, where 8
                    // points fill one object, this gives 100 * 8 / 1 = 800 points. Double bits put
                    // 8 points in two objects, giving 400. A type that returns 8 gets as many
                    // points as objects.
                    NumPointsInWholeObject = NumCompletedThisTime * 8 / NumPointsInWholeObject;
                    // The range holds StopIndex - StartIndex + 1 points, so this is true when not
                    // all of them fit. The range is then cut to what fits, the loop budget becomes
                    // the object count, CON is set and the response is marked incomplete. For
                    // example, start 0, stop 999 and 403 fitting points cut the stop to 402.
                    if (NumPointsInWholeObject <= StopIndex - StartIndex)
                    {
                        MaximumObjectsThisTime = NumCompletedThisTime;
                        StopIndex = StartIndex + NumPointsInWholeObject - 1;
                        OutstationDevice[deviceIndex].LastApplicationMessage[0] |= (byte)ApplicationHeader_enum.CON;
                        WholeObjectSent = false;
                    }

                    // The qualifier is chosen after any shortening, so a range cut below 256 can
                    // drop to the one-octet form.
                    if (StopIndex > 255)
                    {
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ApplicationQualifierCodes.StartStop2Octets;
                        AddIntToAppMessage(StartIndex, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        AddIntToAppMessage(StopIndex, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                    }
                    else
                    {
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ApplicationQualifierCodes.StartStop1Octet;
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)StartIndex;
                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)StopIndex;
                    }
                }
                //--
                //--  Now output this point
                //--
                switch (PointInfo[i].pointType)
                {
                    // Analog outputs write a flag octet, then LastValueSent in 2 or 4 octets. For
                    // the float variation they write lastFloatValueSent converted by
                    // RealFloatToInt into four octets. The index advances even if no case matches.
                    case OutstationSimulationPointTypes.OutSimAnalogOutput:
                        switch ((Analog_output_status_variations)OutstationDevice[deviceIndex].StaticVariation[(int)LastPointTypeUsed])
                        {
                            case Analog_output_status_variations.Flag_16_bit:
                                OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)PointInfo[i].lastFlagsSent;
                                AddIntToAppMessage(PointInfo[i].LastValueSent, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                break;
                            case Analog_output_status_variations.Flag_32_bit:
                                OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)PointInfo[i].lastFlagsSent;
                                AddIntToAppMessage(PointInfo[i].LastValueSent, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                break;
                            case Analog_output_status_variations.Flag_float:
                                {
                                    // An exception while writing the flag octet is caught and
                                    // discarded, and the float value is appended regardless.
                                    try
                                    {
                                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)PointInfo[i].lastFlagsSent;
                                    }
                                    catch
                                    {
                                    }

                                    AddIntToAppMessage(RealFloatToInt(PointInfo[i].lastFloatValueSent), 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);

                                }
                                break;

                        }
                        i = i + 1;
                        break;

                    // Analog inputs follow the same layout as analog outputs, except that the
                    // no-flag variations leave out the flag octet. The float variation uses the
                    // same guarded flag write.
                    case OutstationSimulationPointTypes.OutSimAnalog:
                        switch ((Analog_input_variations)OutstationDevice[deviceIndex].StaticVariation[(int)LastPointTypeUsed])
                        {
                            case Analog_input_variations.Flag_16_bit:
                                OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)PointInfo[i].lastFlagsSent;
                                AddIntToAppMessage(PointInfo[i].LastValueSent, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                break;
                            case Analog_input_variations.NoFlag_16_bit:
                                AddIntToAppMessage(PointInfo[i].LastValueSent, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                break;
                            case Analog_input_variations.Flag_32_bit:
                                OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)PointInfo[i].lastFlagsSent;
                                AddIntToAppMessage(PointInfo[i].LastValueSent, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                break;
                            case Analog_input_variations.NoFlag_32_bit:
                                AddIntToAppMessage(PointInfo[i].LastValueSent, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                break;

                            case Analog_input_variations.Flag_float:
                                {
                                    try
                                    {
                                        OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)PointInfo[i].lastFlagsSent;
                                    }
                                    catch
                                    {
                                    }
                                    AddIntToAppMessage(RealFloatToInt(PointInfo[i].lastFloatValueSent), 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);

                                }
                                break;
                        }
                        i = i + 1;
                        break;

                    case OutstationSimulationPointTypes.OutSimCounter:
                        // Counters report RunningValue, and LastValueSent is brought up to it
                        // first so that it matches what is encoded.
                        PointInfo[i].LastValueSent = PointInfo[i].RunningValue;
                        switch ((Counter_variations)OutstationDevice[deviceIndex].StaticVariation[(int)LastPointTypeUsed])
                        {
                            case Counter_variations.Flag_16_bit:
                            case Counter_variations.Flag_16_bit_delta:
                                OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)PointInfo[i].lastFlagsSent;
                                AddIntToAppMessage(PointInfo[i].RunningValue, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                break;
                            case Counter_variations.NoFlag_16_bit:
                            case Counter_variations.NoFlag_16_bit_delta:
                                AddIntToAppMessage(PointInfo[i].RunningValue, 2, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                break;
                            case Counter_variations.Flag_32_bit:
                            case Counter_variations.Flag_32_bit_delta:
                                OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)PointInfo[i].lastFlagsSent;
                                AddIntToAppMessage(PointInfo[i].RunningValue, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                break;
                            case Counter_variations.NoFlag_32_bit:
                            case Counter_variations.NoFlag_32_bit_delta:
                                AddIntToAppMessage(PointInfo[i].RunningValue, 4, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                break;
                        }
                        // On a counter's first report, the flag octet just written is the stored
                        // lastFlagsSent. The result of BuildFlagsByte replaces it only afterwards,
                        // so that result appears from the next report on.
                        if (PointInfo[i].HasNotBeenSentYet)
                        {
                            PointInfo[i].HasNotBeenSentYet = false;
                            PointInfo[i].lastFlagsSent = BuildFlagsByte(i);
                        }
                        i = i + 1;
                        break;


                    //--
                    //--   The two basic binary types (binary inputs and CROBs)
                    //--
                    case OutstationSimulationPointTypes.OutSimBinary:
                    case OutstationSimulationPointTypes.OutSimCROB:

                        // Binary inputs and CROB points share this encoding, which is chosen
                        // through the binary input variation enum.
                        switch ((Binary_input_variations)OutstationDevice[deviceIndex].StaticVariation[(int)LastPointTypeUsed])
                        {
                            case Binary_input_variations.Packed: // Pack 8 to a byte
                                {
                                    // Packs up to eight consecutive points into one octet, with
                                    // point k in bit k. A point of another type ends the octet
                                    // early, leaving the remaining bits zero. For example, values
                                    // 1, 0, 1, 1 followed by a type change give 0x0D. Each packed
                                    // point has SendStatic cleared and advances i, so one outer
                                    // pass consumes several points.
                                    NumCompletedThisTime = 0;
                                    int BytesToSend = 0;
                                    while (NumCompletedThisTime < 8)
                                    {
                                        if (PointInfo[i].pointType != LastPointTypeUsed)
                                        {
                                            break;   //-- Can't pack different types, so finish
                                        }
                                        PointInfo[i].SendStatic = false;
                                        //--
                                        //--  Or in the next point and shift it all up
                                        //--
                                        BytesToSend |= ((PointInfo[i].LastValueSent & 0x1) << NumCompletedThisTime);
                                        i = i + 1;
                                        NumCompletedThisTime = NumCompletedThisTime + 1;
                                    }
                                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = ((byte)BytesToSend);
                                }
                                break;
                            case Binary_input_variations.With_flags: // Each one gets a byte
                                {
                                    // Builds one octet per point: lastFlagsSent with the state in
                                    // bit 7. Flags 0x01 and state 1 give 0x81.
                                    byte BytesToSend = (byte)(PointInfo[i].lastFlagsSent | ((PointInfo[i].LastValueSent & 0x1) << 7));
                                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = BytesToSend;
                                    i = i + 1;
                                }
                                break;

                        }
                        break;

                    case OutstationSimulationPointTypes.OutSim2BitBinary:

                        switch ((Binary_input_variations)OutstationDevice[deviceIndex].StaticVariation[(int)LastPointTypeUsed])
                        {
                            case Binary_input_variations.Packed: // Pack 4 to a byte
                                {
                                    // Double-bit points pack four to an octet, two bits each, with
                                    // point k in bits 2k and 2k+1. Values 1, 2, 3, 0 give 0x01 |
                                    // 0x08 | 0x30 = 0x39. A type change ends the octet early, as
                                    // for single bits.
                                    NumCompletedThisTime = 0;
                                    int BytesToSend = 0;
                                    while (NumCompletedThisTime < 4)
                                    {
                                        if (PointInfo[i].pointType != LastPointTypeUsed)
                                        {
                                            break;   //-- Can't pack different types, so finish
                                        }
                                        PointInfo[i].SendStatic = false;
                                        //--
                                        //--  Or in the next point and shift it all up
                                        //--
                                        BytesToSend |= ((PointInfo[i].LastValueSent & 0x3) << (NumCompletedThisTime * 2));
                                        i = i + 1;
                                        NumCompletedThisTime = NumCompletedThisTime + 1;
                                    }
                                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = ((byte)BytesToSend);
                                }
                                break;

                            case Binary_input_variations.With_flags: // Each one gets a byte
                                {
                                    // The two-bit state goes in bits 6 and 7 above the flags.
                                    // Flags 0x01 with state 2 give 0x81, and with state 1 give
                                    // 0x41.
                                    byte BytesToSend = (byte)(PointInfo[i].lastFlagsSent | ((PointInfo[i].LastValueSent & 0x3) << 6));
                                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = BytesToSend;
                                    i = i + 1;
                                }

                                break;

                        }
                        break;
                }
            }

            // When the previous call left static data pending, FIR (bit 0x80) is cleared because
            // this fragment continues that response. Otherwise FIR marks it as the first fragment.
            if (OutstationDevice[deviceIndex].MoreStaticToSend)
            {
                OutstationDevice[deviceIndex].LastApplicationMessage[0] &= 0x7F; // Not 1st
            }
            else
            {
                OutstationDevice[deviceIndex].LastApplicationMessage[0] |= (byte)ApplicationHeader_enum.FIR;
            }

            // Carries the split state into the next call, where the FIR test above reads it.
            OutstationDevice[deviceIndex].MoreStaticToSend = !WholeObjectSent;

            // A complete response ends with FIN. A split one clears bit 0x40, the FIN position in
            // the DNP3 application control octet, and sets CON.
            if (WholeObjectSent)
            {
                OutstationDevice[deviceIndex].LastApplicationMessage[0] |= (byte)ApplicationHeader_enum.FIN;
            }
            else
            {
                OutstationDevice[deviceIndex].LastApplicationMessage[0] &= 0xBF;
                OutstationDevice[deviceIndex].LastApplicationMessage[0] |= (byte)ApplicationHeader_enum.CON;
            }

            // Passes the finished buffer and its length to the DNP layer as user application data.
            dnp.AddApplicationData(TransmitMessageIndex.User, ref OutstationDevice[deviceIndex].LastApplicationMessage, OutstationDevice[deviceIndex].LastApplicationMessageLength);
        }

        //----------------------------------------------------------------------
        //--
        //-- Function: CheckBadlyTimedEvent
        //--
        //----------------------------------------------------------------------
        //--
        //-- Point has changed with timestamp before it is totally ready to be processed.
        //--
        //----------------------------------------------------------------------
        private void CheckBadlyTimedEvent(ref EventInfo_t EventInfo)
        {
            // A BadlyTimedEventIndex below zero means nothing is held back. Otherwise that point's
            // event goes to AddEventToQueue, and the marker is reset to -1 so it is queued only
            // once.
            if (EventInfo.BadlyTimedEventIndex >= 0)
            {
                AddEventToQueue(ref EventInfo, EventInfo.BadlyTimedEventIndex, false, 5);
                EventInfo.BadlyTimedEventIndex = -1;
            }
            return;
        }


        //----------------------------------------------------------------------
        //--
        //-- Function: NowItsOKToProcessEvents
        //--
        //----------------------------------------------------------------------
        //--
        //-- Make sure no events were missed because we were starting up.
        //--
        //----------------------------------------------------------------------
        private void NowItsOKToProcessEvents(int deviceIndex)
        {
            // Queues any held-back event for five queues (analog, double-bit binary, binary,
            // running counter and frozen counter) before OKToProcessEvents is set. The binary
            // output status and analog output queues are not checked here.
            CheckBadlyTimedEvent(ref OutstationDevice[deviceIndex].AnalogEvents);
            CheckBadlyTimedEvent(ref OutstationDevice[deviceIndex].Binary2BitEvents);
            CheckBadlyTimedEvent(ref OutstationDevice[deviceIndex].BinaryEvents);
            CheckBadlyTimedEvent(ref OutstationDevice[deviceIndex].RunningCounterEvents);
            CheckBadlyTimedEvent(ref OutstationDevice[deviceIndex].FrozenCounterEvents);
            OKToProcessEvents = true;

        }

        /// <summary>
        /// The body is empty, so a call to it changes no state.
        /// </summary>
        private void breakpoint(int here)
        {
        }


        //----------------------------------------------------------------------
        //--
        //-- Function: RemoveSentEvents
        //--
        //----------------------------------------------------------------------
        //--
        //-- Remove all events we've sent.
        //--
        //----------------------------------------------------------------------
        private void RemoveSentEvents(ref EventInfo_t EventQueue)
        {
            int from;

            // The lock is held across the whole compaction, so other code taking
            // EventInsertionLock does not see a half-moved queue.
            Monitor.Enter(EventInsertionLock);
            try
            {
                // sent counts the events at the head of the queue already transmitted. A value of
                // zero leaves the queue unchanged.
                if (EventQueue.sent > 0)
                {
                    if (EventQueue.sent > EventQueue.count)
                    {
                        breakpoint(1);
                    }
                    // Moves the unsent tail to the head. For example, count 5 and sent 2 move
                    // entries 2, 3 and 4 into slots 0, 1 and 2, leaving count 3. Slots past the
                    // new count keep their old entries.
                    for (from = EventQueue.sent; from < EventQueue.count; from++)
                    {
                        EventQueue.queue[from - EventQueue.sent] = EventQueue.queue[from];
                    }
                    EventQueue.count = EventQueue.count - EventQueue.sent;
                    EventQueue.sent = 0;
                }
            }
            finally
            {
                Monitor.Exit(EventInsertionLock);
            }
        }


        //----------------------------------------------------------------------
        //--
        //-- Function: ControlAllowedForThisPointType
        //--
        //----------------------------------------------------------------------
        //--
        //-- Can we control this type of point?
        //--
        //----------------------------------------------------------------------
        private bool ControlAllowedForThisPointType(ref ObjectAndRange_t thisObj, bool isSBO)
        {

            // Only binary output commands and analog outputs can be allowed. Each is gated by a
            // form check box, with isSBO choosing between the select-before-operate box and the
            // direct-operate box. Every other object type is refused.
            switch (thisObj.DNPObject)
            {
                case ObjectTypes.Binary_output_command:
                    if (isSBO)
                    {
                        return AllowBinarySBO.Checked;
                    }
                    else
                    {
                        return AllowBinaryDirect.Checked;
                    }
                case ObjectTypes.Analog_output:
                    if (isSBO)
                    {
                        return AllowAnalogSBO.Checked;
                    }
                    else
                    {
                        return AllowAnalogDirect.Checked;
                    }
                default:
                    return false;
            }

        }

        //----------------------------------------------------------------------
        //--
        //-- Function: AddEventsCounts
        //--
        //----------------------------------------------------------------------
        //--
        //-- Add the events of this queue to the count of its class.
        //--
        //----------------------------------------------------------------------
        private void AddEventsCounts(int deviceIndex,ref EventInfo_t EventInfo)
        {
            // Event classes 1 to 3 map to ClassEvents slots 0 to 2, and a queue with class 0 or
            // below is not counted. For example, class 2 with 7 queued events adds 7 to
            // ClassEvents[1].
            int EventClass = EventInfo.eventClass - 1;
            if (EventClass >= 0)
            {
                OutstationDevice[deviceIndex].ClassEvents[EventClass] += EventInfo.count;
            }
        }

        //----------------------------------------------------------------------
        //--
        //-- Function: AdjustClassEventCounts
        //--
        //----------------------------------------------------------------------
        //--
        //-- Update the counts of events by class.
        //--
        //----------------------------------------------------------------------
        private void AdjustClassEventCounts(int deviceIndex)
        {
            int i = 0;

            // Rebuilds the three class totals from zero, then adds the count of each of the seven
            // queues. That count still includes events marked sent but not yet removed.
            for (i = 0; i < 3; i++)
            {
                OutstationDevice[deviceIndex].ClassEvents[i] = 0;
            }

            AddEventsCounts(deviceIndex, ref OutstationDevice[deviceIndex].AnalogEvents);
            AddEventsCounts(deviceIndex, ref OutstationDevice[deviceIndex].Binary2BitEvents);
            AddEventsCounts(deviceIndex, ref OutstationDevice[deviceIndex].BinaryEvents);
            AddEventsCounts(deviceIndex, ref OutstationDevice[deviceIndex].RunningCounterEvents);
            AddEventsCounts(deviceIndex, ref OutstationDevice[deviceIndex].FrozenCounterEvents);
            AddEventsCounts(deviceIndex, ref OutstationDevice[deviceIndex].BinaryOutputStatusEvents);
            AddEventsCounts(deviceIndex, ref OutstationDevice[deviceIndex].AnalogOutputEvents);

        }


        //----------------------------------------------------------------------
        //--
        //-- Function: ReturnUnconfirmedEvents
        //--
        //----------------------------------------------------------------------
        //--
        //-- Event transmit wasn't confirmed so we return them.
        //--
        //----------------------------------------------------------------------
        private void ReturnUnconfirmedEvents(int deviceIndex)
        {
            // Setting sent to zero leaves the events in their queues, so they are offered again
            // from the head of each queue next time.
            OutstationDevice[deviceIndex].AnalogEvents.sent = 0;
            OutstationDevice[deviceIndex].Binary2BitEvents.sent = 0;
            OutstationDevice[deviceIndex].BinaryEvents.sent = 0;
            OutstationDevice[deviceIndex].RunningCounterEvents.sent = 0;
            OutstationDevice[deviceIndex].FrozenCounterEvents.sent = 0;
            OutstationDevice[deviceIndex].BinaryOutputStatusEvents.sent = 0;
            OutstationDevice[deviceIndex].AnalogOutputEvents.sent = 0;

            // Class totals are recomputed after the rewind so they agree with the queue counts.
            AdjustClassEventCounts(deviceIndex);
        }

        //----------------------------------------------------------------------
        //--
        //-- Function: AddDeviceAttributeStart
        //--
        //----------------------------------------------------------------------
        //--
        //-- Start a new attribute
        //--
        //----------------------------------------------------------------------
        private void AddDeviceAttributeStart(int deviceIndex, Device_Attribute_Variations Attribute)
        {
            // Writes five octets: the object code, the attribute as the variation, the one-octet
            // start/stop qualifier, and a range of 0 to 0, meaning a single object at index 0. The
            // caller then appends the data type, length and value.
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ObjectTypes.Device_attribute;
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)Attribute;
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ApplicationQualifierCodes.StartStop1Octet;
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 0x00;
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 0x00;

        }


        //----------------------------------------------------------------------
        //--
        //-- Function: AddDeviceAtttribute
        //--
        //----------------------------------------------------------------------
        //--
        //-- Add an attribute where the value is an ASCII string.
        //--
        //----------------------------------------------------------------------
        private bool AddDeviceAtttribute(int deviceIndex, Device_Attribute_Variations Attribute, Device_Attribute_Variations RequestedVar, string text)
        {
            // Returns false without writing when a specific attribute was requested and it is not
            // this one. All_Attributes lets every attribute through.
            if ((RequestedVar != Device_Attribute_Variations.All_Attributes) && (RequestedVar != Attribute))
            {
                return false;
            }
            AddDeviceAttributeStart(deviceIndex, Attribute);
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)Device_Attribute_type.ASCII_Attribute;
            // The length octet is the character count, and each character then adds one octet
            // holding its low eight bits, so the length matches the bytes written.
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)text.Length;
            foreach (char c in text)
            {
                OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = ((byte)c);
            }
            return true;
        }

        //----------------------------------------------------------------------
        //--
        //-- Function: AddDeviceAtttribute
        //--
        //----------------------------------------------------------------------
        //--
        //-- Add a boolean attribute.
        //--
        //----------------------------------------------------------------------
        private bool AddDeviceAtttribute(int deviceIndex, Device_Attribute_Variations Attribute, Device_Attribute_Variations RequestedVar, bool state)
        {
            // Booleans go out as unsigned integer attributes of value 1 or 0, which the integer
            // overload sizes to one octet.
            return AddDeviceAtttribute(deviceIndex, Attribute, RequestedVar, state ? 1 : 0);
        }


        //----------------------------------------------------------------------
        //--
        //-- Function: AddDeviceAtttribute
        //--
        //----------------------------------------------------------------------
        //--
        //-- Add an integer attribute of the smallest suitable size.
        //--
        //----------------------------------------------------------------------
        private bool AddDeviceAtttribute(int deviceIndex, Device_Attribute_Variations Attribute, Device_Attribute_Variations RequestedVar, int value)
        {
            // Same request filter as the string overload: nothing is written unless this attribute
            // or All_Attributes was asked for.
            if ((RequestedVar != Device_Attribute_Variations.All_Attributes) && (RequestedVar != Attribute))
            {
                return false;
            }

            AddDeviceAttributeStart(deviceIndex, Attribute);
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)Device_Attribute_type.UINT_Attribute;

            byte numOctets = 0;
            // Picks the smallest of 1, 2 or 4 octets that holds the value: 200 takes one, 300
            // takes two and 70000 takes four. Negative values also satisfy value <= 255 and get
            // one octet.
            if (value <= 255)
            {
                numOctets = 1;
            }
            else if (value <= 65535)
            {
                numOctets = 2;
            }
            else
            {
                numOctets = 4;
            }

            // The chosen size is written as the length octet before the value, so a reader can
            // tell how many octets follow.
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = numOctets;
            AddIntToAppMessage(value, numOctets, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
            return true;

        }

        //----------------------------------------------------------------------
        //--
        //-- Function: NumberOfPointsButNotLessThan0
        //--
        //----------------------------------------------------------------------
        //--
        //-- Number of points of this type, never less than zero.
        //--
        //----------------------------------------------------------------------
        private int NumberOfPointsButNotLessThan0(int deviceIndex,OutstationSimulationPointTypes PointType)
        {
            // The indices are inclusive, so a low of 10 and a high of 14 give 5 points. When the
            // high index lies more than one below the low index, the negative result is clamped to
            // 0.
            int Number = OutstationDevice[deviceIndex].HighestIndexIntoPointArray[(int)PointType]
                                       - OutstationDevice[deviceIndex].LowestIndexIntoPointArray[(int)PointType] + 1;
            if (Number < 0)
            {
                Number = 0;
            }
            return Number;

        }
    }
}
