/*
 * Serializes queued outstation events of one DNP3 object type into the application message buffer
 * of a response. addEventData reads the event queue in an EventInfo_t and caps how many events it
 * will send by the caller's limit and by the room left in Message. It then writes the object
 * header (object, variation, qualifier and count), followed by each event's point index and its
 * flags, value and time in the layout the configured variation requires. It holds
 * EventInsertionLock while walking the queue, records the planned count in EventInfo.sent, and
 * returns how many events it actually wrote. Message and MLength are shared with the other
 * message-building helpers, each of which appends bytes and advances MLength.
 */
namespace DNPStack
{
    using System;
    using System.Drawing.Imaging;
    using Microsoft.Win32;
    using System.Management;
    using System.Net.Sockets;
    using System.Threading;
    using System.Windows.Forms;

    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Appends up to limit events of type DNPObj from EventInfo to Message at MLength and
        /// returns the count written. Message[0] must already hold the application control byte,
        /// because the CON bit is ORed into it. Returns 0 without writing object data when the
        /// queue is empty or DNPObj maps to no local point type.
        /// </summary>
        int addEventData(int deviceIndex, ref EventInfo_t EventInfo, ObjectTypes DNPObj, int limit, ref byte[] Message, ref int MLength)
        {
            int variation = 0;
            int cnt;
            int k = 0;
            OutstationSimulationPointTypes pointType;
            int minRequired = 1;
            // Origin for the 16-bit relative times of the binary With_relative_time variation. A
            // fixed starting value far from real event times makes a qualifying first event emit a
            // common-time-of-occurrence object, which resets this origin.
            DateTime relativeTimeOrigin = new DateTime(2000, 1, 1);
            TimeSpan ts;
            int i;
            // Time quality of the current relative-time block. A change in an event's
            // DateTimeQualityIsBad starts a new block, so good and bad timestamps never share an
            // origin.
            bool firstBadTimestampRecord = false;

            // With an empty queue nothing is added, and the CON bit and the overflow flag are left
            // untouched.
            if (EventInfo.count <= 0)
                return (0);

            // Event responses ask the master to confirm, so the confirm bit is set in the
            // application control byte at index 0.
            Message[0] |= (byte)ApplicationHeader_enum.CON;

            // Overflow is reported once. The IIN bit is queued for this transmission and the flag
            // is cleared, so later responses do not repeat it unless a new overflow is recorded.
            if (EventInfo.overflow)
            {
                SetIINForTransmit(deviceIndex, ApplicationIIN.Buffer_Overflow);
                EventInfo.overflow = false;
            }

            //
            // By adding the line below, we now have better thread protection for the event buffer and it will not
            // get munged by separate threads that use it.
            //
            Monitor.Enter(EventInsertionLock);

            // cnt ends up as the smallest of the queue count, limit and the number of events that
            // fit.
            cnt = EventInfo.count;

            // Restrict to max of limit events unless this is because it was a 27-06 with flags this the
            // original count is already less than 255.  Handled below.
            if (cnt > limit)
                cnt = limit;

            // Restrict to as many events as fit into the remaining application buffer.
            i = (dnp.MaximumApplicationSize - MLength) / (int)ApplicationFragments_enum.MinimumSpaceForAnEvent;
            // Example: with 100 bytes left and a minimum of 10 bytes per event, i is 10, so cnt is
            // at most 10. This is only an estimate and is checked again for each event in the loop
            // below.
            if (cnt > i)
                cnt = i;

            // sent holds the planned count cnt, not the count returned, which can be smaller if
            // the loop stops early.
            EventInfo.sent = cnt;

            pointType = ConvertDNPPointTypeToLocalPointType(DNPObj);

            // The lock has to be released on this early return, because the Monitor.Exit at the
            // end is not reached.
            if (pointType == OutstationSimulationPointTypes.OutSimUnassigned)
            {
                Monitor.Exit(EventInsertionLock);
                return (0);
            }

            // The variation comes from the per-device setting for this point type. The
            // binary-output and analog-output cases below overwrite it with their single supported
            // variation.
            variation = OutstationDevice[deviceIndex].EventVariation[(int)pointType];

            // Need to decide if we are going to use 2 bytes for point addresses
            if (cnt < 255)
            {
                // Point indexes are written in one byte unless some index among the first cnt
                // queue entries exceeds 255, or cnt is 255 or more. Example: indexes 4, 300 and 9
                // give minRequired 2, so every index in this response takes two bytes.
                minRequired = 1;

                for (i = 0; i < cnt; i++)
                {
                    if (PointInfo[EventInfo.queue[i].IndexIntoPointArray].DNPIndex > 255)
                    {
                        minRequired = 2;
                        break;
                    }
                }
            }
            else
                minRequired = 2;

            // Each pass writes the queue entry at position i. When the loop ends, i is the number
            // of events written and becomes the return value.
            for (i = 0; i < cnt; i++)
            {
                // Before each event the remaining room is checked again, because headers, CTO
                // objects and time stamps can use more than the estimate above. A break here
                // leaves i at the count already written.
                int indexIntoPointArray;
                sbyte secondLevelFlags;
                //
                // Need to ensure enough space for cnt points to be added otherwise we cannot finish writing the last event to the packet
                // Message buffer and we end up with buffer overflow issues.
                //
                if (dnp.MaximumApplicationSize - MLength < (int)ApplicationFragments_enum.MinimumSpaceForAnEvent)
                    break;

                indexIntoPointArray = EventInfo.queue[i].IndexIntoPointArray;
                // Decrements the device's pending count for this event's class, never below zero.
                // Class 1 maps to slot 0, and eventClass 0 skips the decrement.
                if (EventInfo.eventClass > 0 && OutstationDevice[deviceIndex].ClassEvents[EventInfo.eventClass - 1] > 0)
                    OutstationDevice[deviceIndex].ClassEvents[EventInfo.eventClass - 1]--;

                // Most branches write the object header only before the first event (i == 0), so
                // all events share one header whose count is cnt. Relative-time binary events
                // instead write a header for each time block.
                switch (DNPObj)
                {
                    case ObjectTypes.Analog_input_event:        // Object 32
                        if (i == 0)
                        {
                            Message[MLength++] = (byte)DNPObj;
                            Message[MLength++] = (byte)variation;
                            InsertEventQualifierheader(minRequired, deviceIndex, cnt, ref Message, ref MLength);
                        }

                        AddIntToAppMessage(PointInfo[indexIntoPointArray].DNPIndex, minRequired, ref Message, ref MLength);

                        // Analog input layout is a flag byte, then the value in 2 or 4 bytes, with
                        // floats passed through RealFloatToInt into 4 bytes. Time variations add a
                        // 6-byte DNP time after the value. A variation not listed writes only the
                        // index.
                        switch ((Analog_input_event_variations)variation)
                        {
                            case Analog_input_event_variations.No_time_16_bit:
                                Message[MLength++] = (byte)EventInfo.queue[i].flags;
                                AddIntToAppMessage(EventInfo.queue[i].val, 2, ref Message, ref MLength);
                                break;
                            case Analog_input_event_variations.No_time_32_bit:
                                Message[MLength++] = (byte)EventInfo.queue[i].flags;
                                AddIntToAppMessage(EventInfo.queue[i].val, 4, ref Message, ref MLength);
                                break;
                            case Analog_input_event_variations.No_Time_float:
                                Message[MLength++] = (byte)EventInfo.queue[i].flags;
                                AddIntToAppMessage(RealFloatToInt(EventInfo.queue[i].floatval), 4, ref Message, ref MLength);
                                break;
                            case Analog_input_event_variations.Time_16_bit:
                                Message[MLength++] = (byte)EventInfo.queue[i].flags;
                                AddIntToAppMessage(EventInfo.queue[i].val, 2, ref Message, ref MLength);
                                AddBytesToAppMessage(dnp.TimeToDNPTIme(ref EventInfo.queue[i].EventTime), 6, ref Message, ref MLength);
                                break;
                            case Analog_input_event_variations.Time_32_bit:
                                Message[MLength++] = (byte)EventInfo.queue[i].flags;
                                AddIntToAppMessage(EventInfo.queue[i].val, 4, ref Message, ref MLength);
                                AddBytesToAppMessage(dnp.TimeToDNPTIme(ref EventInfo.queue[i].EventTime), 6, ref Message, ref MLength);
                                break;
                            case Analog_input_event_variations.Time_float:
                                Message[MLength++] = (byte)EventInfo.queue[i].flags;
                                AddIntToAppMessage(RealFloatToInt(EventInfo.queue[i].floatval), 4, ref Message, ref MLength);
                                AddBytesToAppMessage(dnp.TimeToDNPTIme(ref EventInfo.queue[i].EventTime), 6, ref Message, ref MLength);
                                break;
                        }
                        break;
                    case ObjectTypes.Running_counter_event:     // Object 22
                    case ObjectTypes.Frozen_counter_event:      // Object 23
                        if (i == 0)
                        {
                            Message[MLength++] = (byte)DNPObj;
                            Message[MLength++] = (byte)variation;
                            InsertEventQualifierheader(minRequired, deviceIndex, cnt, ref Message, ref MLength);
                        }

                        AddIntToAppMessage(PointInfo[indexIntoPointArray].DNPIndex, minRequired, ref Message, ref MLength);

                        // Plain and delta counter variations share the same byte layout. NoFlag
                        // variations omit the flag byte and write only the value.
                        switch ((Frozen_counter_variations)variation)
                        {
                            case Frozen_counter_variations.Flag_16_bit:
                                // falls through
                            case Frozen_counter_variations.Flag_16_bit_delta:
                                Message[MLength++] = (byte)EventInfo.queue[i].flags;
                                AddIntToAppMessage(EventInfo.queue[i].val, 2, ref Message, ref MLength);
                                break;
                            case Frozen_counter_variations.Flag_16_bit_time:
                                // falls through
                            case Frozen_counter_variations.Flag_16_bit_time_delta:
                                Message[MLength++] = (byte)EventInfo.queue[i].flags;
                                AddIntToAppMessage(EventInfo.queue[i].val, 2, ref Message, ref MLength);
                                AddBytesToAppMessage(dnp.TimeToDNPTIme(ref EventInfo.queue[i].EventTime), 6, ref Message, ref MLength);
                                break;
                            case Frozen_counter_variations.Flag_32_bit:
                                // falls through
                            case Frozen_counter_variations.Flag_32_bit_delta:
                                Message[MLength++] = (byte)EventInfo.queue[i].flags;
                                AddIntToAppMessage(EventInfo.queue[i].val, 4, ref Message, ref MLength);
                                break;
                            case Frozen_counter_variations.Flag_32_bit_time:
                                // falls through
                            case Frozen_counter_variations.Flag_32_bit_time_delta:
                                Message[MLength++] = (byte)EventInfo.queue[i].flags;
                                AddIntToAppMessage(EventInfo.queue[i].val, 4, ref Message, ref MLength);
                                AddBytesToAppMessage(dnp.TimeToDNPTIme(ref EventInfo.queue[i].EventTime), 6, ref Message, ref MLength);
                                break;
                            case Frozen_counter_variations.NoFlag_16_bit:
                                // falls through
                            case Frozen_counter_variations.NoFlag_16_bit_delta:
                                AddIntToAppMessage(EventInfo.queue[i].val, 2, ref Message, ref MLength);
                                break;
                            case Frozen_counter_variations.NoFlag_32_bit:
                                // falls through
                            case Frozen_counter_variations.NoFlag_32_bit_delta:
                                AddIntToAppMessage(EventInfo.queue[i].val, 4, ref Message, ref MLength);
                                break;
                        }
                        // On the first counter event sent for a point, the point is marked as sent
                        // and its current flags byte from BuildFlagsByte is stored in
                        // lastFlagsSent.
                        if (PointInfo[indexIntoPointArray].HasNotBeenSentYet)
                        {
                            PointInfo[indexIntoPointArray].HasNotBeenSentYet = false;
                            PointInfo[indexIntoPointArray].lastFlagsSent = BuildFlagsByte(indexIntoPointArray);
                        }
                        break;
                    case ObjectTypes.Binary_input_event:        // Object 2
                    case ObjectTypes.Double_input_event:        // Object 4
                        // Binary state goes into bit 7 of the flags byte, double-bit state into
                        // bits 6 and 7. Example: flags 0x01 with val 1 gives 0x81 for a binary
                        // input, and with val 3 gives 0xC1 for a double-bit input.
                        if (DNPObj == ObjectTypes.Binary_input_event)
                            secondLevelFlags = (sbyte)((EventInfo.queue[i].flags) | ((EventInfo.queue[i].val & 1) << 7));
                        else
                            secondLevelFlags = (sbyte)((EventInfo.queue[i].flags) | ((EventInfo.queue[i].val & 3) << 6));

                        // Double-bit input events are also matched against the binary input
                        // variation values.
                        switch ((Binary_input_event_variations)variation)
                        {
                            case Binary_input_event_variations.With_flags:
                                if (i == 0)
                                {
                                    Message[MLength++] = (byte)DNPObj;
                                    Message[MLength++] = (byte)variation;
                                    InsertEventQualifierheader(minRequired, deviceIndex, cnt, ref Message, ref MLength);
                                }

                                AddIntToAppMessage(PointInfo[indexIntoPointArray].DNPIndex, minRequired, ref Message, ref MLength);
                                Message[MLength++] = (byte)secondLevelFlags;
                                break;
                            case Binary_input_event_variations.With_time:
                                if (i == 0)
                                {
                                    Message[MLength++] = (byte)DNPObj;
                                    Message[MLength++] = (byte)variation;
                                    InsertEventQualifierheader(minRequired, deviceIndex, cnt, ref Message, ref MLength);
                                }

                                AddIntToAppMessage(PointInfo[indexIntoPointArray].DNPIndex, minRequired, ref Message, ref MLength);
                                Message[MLength++] = (byte)secondLevelFlags;
                                AddBytesToAppMessage(dnp.TimeToDNPTIme(ref EventInfo.queue[i].EventTime), 6, ref Message, ref MLength);
                                break;
                            case Binary_input_event_variations.With_relative_time:
                                ts = EventInfo.queue[i].EventTime.Subtract(relativeTimeOrigin);

                                // A new block starts when the offset from the current origin
                                // exceeds 65535 ms, the most two bytes can hold, or when the time
                                // quality differs from the current block.
                                if (MillisecondsForRelativeTime(ts) > 65535 || firstBadTimestampRecord != EventInfo.queue[i].DateTimeQualityIsBad)
                                {
                                    firstBadTimestampRecord = EventInfo.queue[i].DateTimeQualityIsBad;
                                    //
                                    // Write a common time of occurrence object (51-01 or 51-02) to set a new origin
                                    //
                                    Message[MLength++] = (byte)ObjectTypes.Common_time_of_occurrence;
                                    // Events with bad time quality get the unsynchronized CTO
                                    // variation, and all other events get the synchronized one.
                                    Message[MLength++] = (byte)(firstBadTimestampRecord ? common_time_of_occurence_variations.Unsynchronized : common_time_of_occurence_variations.Synchronized);
                                    relativeTimeOrigin = EventInfo.queue[i].EventTime;

                                    //
                                    // Qualifier 0x07 with a count of one, followed by the origin time
                                    //
                                    Message[MLength++] = (byte)ApplicationQualifierCodes.Count1Octet;
                                    Message[MLength++] = 0x01;
                                    AddBytesToAppMessage(dnp.TimeToDNPTIme(ref relativeTimeOrigin), 6, ref Message, ref MLength);

                                    //
                                    // See how many of the following records can also use the 16 bit relative time against this origin
                                    //
                                    for (k = 1; (k + i) < cnt; k++)
                                    {
                                        // k counts the current event plus the following events
                                        // that lie within 65535 ms of the new origin and have the
                                        // same quality. Example: events at the origin, +30 s and
                                        // +70 s give k = 2, and the third event later opens its
                                        // own block.
                                        ts = EventInfo.queue[k + i].EventTime.Subtract(relativeTimeOrigin);
                                        if ((MillisecondsForRelativeTime(ts) > 65535 || firstBadTimestampRecord != EventInfo.queue[k + i].DateTimeQualityIsBad))
                                            break;
                                    }
                                    //
                                    // Insert two bytes into the application message that are the object and variation
                                    // types and then insert the qualification field.
                                    //

                                    Message[MLength++] = (byte)DNPObj;
                                    Message[MLength++] = (byte)variation;
                                    // The header count is k rather than cnt, so this block ends
                                    // exactly where the next CTO object begins.
                                    InsertEventQualifierheader(minRequired, deviceIndex, k, ref Message, ref MLength);
                                }

                                //
                                // Insert the point index
                                //
                                AddIntToAppMessage(PointInfo[indexIntoPointArray].DNPIndex, minRequired, ref Message, ref MLength);

                                // Insert the actual data
                                Message[MLength++] = (byte)secondLevelFlags;

                                // The offset is zero for the event that opened the block. Example:
                                // the second event at +30 s writes 30000.
                                ts = EventInfo.queue[i].EventTime.Subtract(relativeTimeOrigin);
                                AddIntToAppMessage(MillisecondsForRelativeTime(ts), 2, ref Message, ref MLength);
                                break;
                        }
                        break;
                    case ObjectTypes.Binary_output_status_event:
                        // Binary Output events.
                        secondLevelFlags = (sbyte)((EventInfo.queue[i].flags) | ((EventInfo.queue[i].val & 1) << 7));

                        // This overwrite also holds for later passes, which is consistent because
                        // DNPObj does not change within a call.
                        variation = 2; // Only one available

                        if (i == 0)
                        {
                            Message[MLength++] = (byte)DNPObj;
                            Message[MLength++] = (byte)variation;
                            InsertEventQualifierheader(minRequired, deviceIndex, cnt, ref Message, ref MLength);
                        }
                        //
                        // Insert the point index
                        //
                        AddIntToAppMessage(PointInfo[indexIntoPointArray].DNPIndex, minRequired, ref Message, ref MLength);

                        // Insert the actual data
                        Message[MLength++] = (byte)secondLevelFlags;
                        // Binary output status events carry the index, the flags with the state in
                        // bit 7, and a 6-byte time.
                        AddBytesToAppMessage(dnp.TimeToDNPTIme(ref EventInfo.queue[i].EventTime), 6, ref Message, ref MLength);
                        break;
                    case ObjectTypes.Analog_output_event:       // Object 42
                                                                // Analog Output events
                        variation = 4; // Only one available

                        if (i == 0)
                        {
                            Message[MLength++] = (byte)DNPObj;
                            Message[MLength++] = (byte)variation;
                            InsertEventQualifierheader(minRequired, deviceIndex, cnt, ref Message, ref MLength);
                        }
                        //
                        // Insert the point index
                        //
                        AddIntToAppMessage(PointInfo[indexIntoPointArray].DNPIndex, minRequired, ref Message, ref MLength);
                        // Analog output events carry a 1-byte flag, a 2-byte value and a 6-byte
                        // time after the index.
                        AddIntToAppMessage(EventInfo.queue[i].flags, 1, ref Message, ref MLength);
                        AddIntToAppMessage(EventInfo.queue[i].val, 2, ref Message, ref MLength); // Not supported for now - fine with master if they read it as a signed value.  Doesn't seem to matter so...
                        AddBytesToAppMessage(dnp.TimeToDNPTIme(ref EventInfo.queue[i].EventTime), 6, ref Message, ref MLength);
                        break;
                }
            }
            // The lock is released before returning i, the number of events written, which can be
            // less than EventInfo.sent if the space check stopped the loop.
            Monitor.Exit(EventInsertionLock);
            return (i);
        }
    }
}
