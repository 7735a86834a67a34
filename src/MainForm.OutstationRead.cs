/*
 * Answers one object-and-range entry of a DNP read request for a simulated outstation device. It
 * either appends event objects straight into the device's LastApplicationMessage buffer or marks
 * points for a later static response. ProcessRequestedQualifierAndRange is the entry point: it
 * first rebuilds the device's StaticVariation and EventVariation tables from the form's checkboxes
 * and radio buttons, then dispatches on the requested object. Event and class 1–3 requests go
 * through addEventData or InsertClassEvents with a count taken from EventLimit. Static and class 0
 * requests narrow a point range with FixFirstLast and pass it to AnalyzeStatics, which sets
 * per-point send flags and widens the per-type First/LastDNPPointIndexThisResponse bounds. The
 * remaining helpers write event qualifier headers and IIN bits into the message and cap relative
 * times in milliseconds.
 */
using System;
using System.IO.Ports;
using System.Management;
using System.Reflection;
using System.Windows.Forms;

namespace DNPStack
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Walks PointInfo entries firstPointArrayIndex..lastPointArrayIndex inclusive for one
        /// device and does three things per point: it records the flags byte it is about to report,
        /// widens that point type's DNP index bounds for this response, and promotes the type's
        /// static variation to a flagged one when the flags are not plain Online. Each OKToSend
        /// argument then decides whether points of its type get SendStatic, SendFrozenStatic or
        /// SendDeadband set. A point whose SendStatic is already true is skipped for that last
        /// step, so an earlier entry's choice is kept.
        /// </summary>
        private void AnalyzeStatics(int firstPointArrayIndex, int lastPointArrayIndex, int deviceIndex, bool OKToSendBinary, bool OKToSendAnalog, bool OKToSendRunningCounters, bool OKToSendFrozenCounters, bool OKToSendAnalogDeadband, bool OKToSendBinaryOutputStatus, bool OKToSendAnalogOutputStatus)
        {
            // Clamp the range to the PointInfo array. With PointCount 0 the last index becomes -1,
            // and the loop does not run.
            if (lastPointArrayIndex >= PointCount)
            {
                lastPointArrayIndex = PointCount - 1;
            }
            if (firstPointArrayIndex < 0)
            {
                firstPointArrayIndex = 0;
            }

            for (int i = firstPointArrayIndex; i <= lastPointArrayIndex; ++i)
            {
                // The flags are stored first so that the Online test below and any later
                // comparison work on the value actually being reported.
                PointInfo[i].lastFlagsSent = BuildFlagsByte(i);

                // The bounds only ever grow here. FixFirstLast or the class 0 loop seeds them, and
                // a point outside that seed, such as DNP index 12 when the seed is 0..9, pushes
                // LastDNPPointIndexThisResponse up to 12.
                int k = PointInfo[i].DNPIndex;
                OutstationSimulationPointTypes pt = PointInfo[i].pointType;
                if (k > OutstationDevice[deviceIndex].LastDNPPointIndexThisResponse[(int)pt])
                {
                    OutstationDevice[deviceIndex].LastDNPPointIndexThisResponse[(int)pt] = k;
                }
                if (k < OutstationDevice[deviceIndex].FirstDNPPointIndexThisResponse[(int)pt])
                {
                    OutstationDevice[deviceIndex].FirstDNPPointIndexThisResponse[(int)pt] = k;
                }

                // Any flags value other than exactly Online switches the variation for the point's
                // whole family on this device, not just for this point. One binary point reporting
                // an extra flag bit is enough to send every binary in the response With_flags, and
                // the change stays for the rest of the loop.
                if (PointInfo[i].lastFlagsSent != (int)Binary_flag_bits.Online)
                {  // in this case we have a point whose current flags are different from those last transmitted in a static poll response.
                    switch (pt)
                    {
                        case OutstationSimulationPointTypes.OutSim2BitBinary:
                        case OutstationSimulationPointTypes.OutSimCROB:
                            OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSim2BitBinary] = (int)Binary_input_variations.With_flags;
                            break;
                        case OutstationSimulationPointTypes.OutSimBinary:
                            OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimBinary] = (int)Binary_input_variations.With_flags;
                            break;
                        case OutstationSimulationPointTypes.OutSimAnalog:
                        case OutstationSimulationPointTypes.OutSimAnalogOutput:
                            // Only the two no-flag analog variations are promoted, each to the
                            // flagged variation of the same width. Any other stored value, such as
                            // a float variation, is left as it is.
                            Analog_input_variations a = (Analog_input_variations)OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimAnalog];
                            switch (a)
                            {
                                case Analog_input_variations.NoFlag_32_bit:
                                    OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimAnalog] = (int)Analog_input_variations.Flag_32_bit;
                                    break;
                                case Analog_input_variations.NoFlag_16_bit:
                                    OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimAnalog] = (int)Analog_input_variations.Flag_16_bit;
                                    break;
                            }
                            break;
                        case OutstationSimulationPointTypes.OutSimCounter:
                            // The running counter variation is promoted to the flagged one of the
                            // same width, again only when it is a no-flag 32- or 16-bit variation.
                            Counter_variations c = (Counter_variations)OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimCounter];
                            switch (c)
                            {
                                case Counter_variations.NoFlag_32_bit:
                                    OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimCounter] = (int)Counter_variations.Flag_32_bit;
                                    break;
                                case Counter_variations.NoFlag_16_bit:
                                    OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimCounter] = (int)Counter_variations.Flag_16_bit;
                                    break;
                            }
                            // Counter points also promote the frozen counter variation, because
                            // frozen counters are reported from the same counter points; no
                            // separate frozen point type is walked here.
                            Frozen_counter_variations fc = (Frozen_counter_variations)OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimFrozen];
                            switch (fc)
                            {
                                case Frozen_counter_variations.NoFlag_32_bit:
                                    OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimFrozen] = (int)Frozen_counter_variations.Flag_32_bit;
                                    break;
                                case Frozen_counter_variations.NoFlag_16_bit:
                                    OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimFrozen] = (int)Frozen_counter_variations.Flag_16_bit;
                                    break;
                            }
                            break;
                    }
                }
                if (PointInfo[i].SendStatic)  // already set to send
                {
                    continue;
                }
                // Each type takes only its own OK flag. A false flag leaves the point unsent
                // unless another entry already set it, and types not listed keep their flags.
                switch (pt)
                {
                    case OutstationSimulationPointTypes.OutSimCROB:
                        PointInfo[i].SendStatic = OKToSendBinaryOutputStatus;
                        break;
                    case OutstationSimulationPointTypes.OutSimAnalogOutput:
                        PointInfo[i].SendStatic = OKToSendAnalogOutputStatus;
                        PointInfo[i].SendDeadband = false;  // analog output status objects do not have a deadband.
                        break;
                    case OutstationSimulationPointTypes.OutSimAnalog:
                        PointInfo[i].SendStatic = OKToSendAnalog;
                        PointInfo[i].SendDeadband = OKToSendAnalogDeadband;
                        break;
                    case OutstationSimulationPointTypes.OutSimBinary:
                    case OutstationSimulationPointTypes.OutSim2BitBinary:
                        PointInfo[i].SendStatic = OKToSendBinary;
                        break;
                    case OutstationSimulationPointTypes.OutSimCounter:
                        PointInfo[i].SendStatic = OKToSendRunningCounters;
                        // A counter point can be marked for the running value, the frozen value,
                        // or both, depending on which counter objects the entry asked for.
                        PointInfo[i].SendFrozenStatic = OKToSendFrozenCounters;
                        break;
                }
            }

            // and make sure that the group 23 and group 21 indices are the same as 20 and 22.
            OutstationDevice[deviceIndex].FirstDNPPointIndexThisResponse[(int)OutstationSimulationPointTypes.OutSimFrozen] = OutstationDevice[deviceIndex].FirstDNPPointIndexThisResponse[(int)OutstationSimulationPointTypes.OutSimCounter];
            // Frozen counter bounds are copied from the counter bounds after the loop, because the
            // loop above only ever widens the counter type's bounds when it meets counter points.
            OutstationDevice[deviceIndex].LastDNPPointIndexThisResponse[(int)OutstationSimulationPointTypes.OutSimFrozen] = OutstationDevice[deviceIndex].LastDNPPointIndexThisResponse[(int)OutstationSimulationPointTypes.OutSimCounter];
        }

        /// <summary>
        /// Returns how many events an entry may ask for, derived from its qualifier. All gives
        /// 65535, a count qualifier gives range1 itself, and a start-stop qualifier gives the span:
        /// range1 3 and range2 7 yield 7 - 3 + 1 = 5.
        /// </summary>
        private int EventLimit(ref ObjectAndRange_t DNPObj)
        {
            switch (DNPObj.qualifier)
            {
                case ApplicationQualifierCodes.All:
                    return (65535);
                case ApplicationQualifierCodes.Count1Octet:
                case ApplicationQualifierCodes.Count2Octets:
                case ApplicationQualifierCodes.Count4Octets:
                    return (DNPObj.range1);
                case ApplicationQualifierCodes.StartStop1Octet:
                case ApplicationQualifierCodes.StartStop2Octets:
                case ApplicationQualifierCodes.StartStop4Octets:
                    return (DNPObj.range2 - DNPObj.range1 + 1);
                default:
                    // Any other qualifier yields -1, and callers pass that value straight on to
                    // addEventData as the limit.
                    return -1;
            }
        }

        /// <summary>
        /// Turns a request range into PointInfo array bounds for one point type and records the
        /// response's DNP index bounds. It starts from the device's whole configured span for that
        /// type. Only start-stop qualifiers narrow it; All and count qualifiers keep the full span.
        /// The offset arithmetic assumes the configured DNP indices map one-to-one, in order, onto
        /// consecutive array slots. Returns false when the request cannot be served, and the caller
        /// turns that into Parameter_Error.
        /// </summary>
        private bool FixFirstLast(ref int firstIndex, ref int lastIndex, ref ObjectAndRange_t DNPobj, int deviceIndex, OutstationSimulationPointTypes thisPT)
        {
            int pti = (int)thisPT;
            firstIndex = OutstationDevice[deviceIndex].LowestIndexIntoPointArray[pti];
            lastIndex = OutstationDevice[deviceIndex].HighestIndexIntoPointArray[pti];
            int lowIndex = OutstationDevice[deviceIndex].LowestDNPIndex[pti];
            int highIndex = OutstationDevice[deviceIndex].HighestDNPIndex[pti];

            if ((DNPobj.qualifier == ApplicationQualifierCodes.StartStop1Octet) || (DNPobj.qualifier == ApplicationQualifierCodes.StartStop2Octets) || (DNPobj.qualifier == ApplicationQualifierCodes.StartStop4Octets))
            {
                // Any of ss1, ss2 or ssframe being checked rejects every start-stop request for
                // static points.
                if (ss1.Checked || ss2.Checked || ssframe.Checked)
                {
                    return false;
                }
                if (DNPobj.range1 > highIndex)
                {
                    return false;
                }
                // Move the array start forward by as much as the DNP start moved. With DNP 0..9
                // stored at array 20..29, a request for 3..5 gives firstIndex 20 + (3 - 0) = 23
                // and lowIndex 3.
                if (DNPobj.range1 > lowIndex)
                {
                    firstIndex = firstIndex + (DNPobj.range1 - lowIndex);
                    lowIndex = DNPobj.range1;
                }
                // A stop below the (possibly raised) low index, or below the start, leaves nothing
                // valid to send.
                if ((DNPobj.range2 < lowIndex) || (DNPobj.range2 < DNPobj.range1))
                {
                    return false;
                }
                // Continuing the example, range2 5 is below highIndex 9, so lastIndex becomes 29 -
                // (9 - 5) = 25 and highIndex 5; the response covers array 23..25.
                if (DNPobj.range2 < highIndex)
                {
                    lastIndex = lastIndex - (highIndex - DNPobj.range2);
                    highIndex = DNPobj.range2;
                }
            }
            // Variation 0 keeps the default that ProcessRequestedQualifierAndRange set from the
            // form. Any other requested variation overrides it for this response.
            if (DNPobj.variation != 0)
            {
                // A Frozen_counter request arrives with the counter point type, so its variation
                // goes to the frozen slot and not the running counter slot.
                if ((pti == (int)OutstationSimulationPointTypes.OutSimCounter) && (DNPobj.DNPObject == ObjectTypes.Frozen_counter))
                {
                    OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimFrozen] = DNPobj.variation;
                }
                else
                {
                    OutstationDevice[deviceIndex].StaticVariation[pti] = DNPobj.variation;
                }
            }
            // These seed the response bounds that AnalyzeStatics can later widen. They are written
            // even when the qualifier is not start-stop, in which case they cover the type's full
            // configured DNP range.
            OutstationDevice[deviceIndex].FirstDNPPointIndexThisResponse[pti] = lowIndex;
            OutstationDevice[deviceIndex].LastDNPPointIndexThisResponse[pti] = highIndex;
            return true;
        }

        /// <summary>
        /// Chooses a binary event variation for one queue by looking only at events not yet sent,
        /// from index sent up to count. If any of them has bad date-time quality the result is
        /// 0x03, otherwise 0x02. An empty or fully sent queue returns 0x02.
        /// </summary>
        private int AbsoluteTimeOrRelativeTime(ref EventInfo_t EventInfo)
        {
            for (int i = EventInfo.sent; i < EventInfo.count; i++)
            {
                if (EventInfo.queue[i].DateTimeQualityIsBad)
                {
                    return 0x03;
                }
            }
            return 0x02;
        }

        /// <summary>
        /// Appends the events of one class to Message, starting at MIndex, in a fixed order: binary
        /// inputs, binary output status, double-bit inputs, analog inputs, analog outputs, then
        /// frozen and running counters. Whatever addEventData returns is subtracted from limit, and
        /// the walk stops as soon as limit is zero or below. For example, with limit 5 and binary
        /// inputs returning 3, the binary output status call gets 2.
        /// </summary>
        private void InsertClassEvents(int deviceIndex, int eventClass, int limit, ref byte[] Message, ref int MIndex)
        {
            if (OutstationDevice[deviceIndex].BinaryEvents.eventClass == eventClass)
            {
                limit = limit - addEventData(deviceIndex, ref OutstationDevice[deviceIndex].BinaryEvents, ObjectTypes.Binary_input_event, limit, ref Message, ref MIndex);
                if (limit <= 0)
                {
                    return;
                }
                // The binary output status queue is only reached when the binary input queue's
                // class matches, because it sits under that same eventClass test.
                limit = limit - addEventData(deviceIndex, ref OutstationDevice[deviceIndex].BinaryOutputStatusEvents, ObjectTypes.Binary_output_status_event, limit, ref Message, ref MIndex);
                if (limit <= 0)
                {
                    return;
                }
            }
            if (OutstationDevice[deviceIndex].Binary2BitEvents.eventClass == eventClass)
            {
                limit = limit - addEventData(deviceIndex, ref OutstationDevice[deviceIndex].Binary2BitEvents, ObjectTypes.Double_input_event, limit, ref Message, ref MIndex);
                if (limit <= 0)
                {
                    return;
                }
            }
            if (OutstationDevice[deviceIndex].AnalogEvents.eventClass == eventClass)
            {
                limit = limit - addEventData(deviceIndex, ref OutstationDevice[deviceIndex].AnalogEvents, ObjectTypes.Analog_input_event, limit, ref Message, ref MIndex);
                if (limit <= 0)
                {
                    return;
                }
                // Likewise, analog output events are gated by the analog input queue's class and
                // not by their own.
                limit = limit - addEventData(deviceIndex, ref OutstationDevice[deviceIndex].AnalogOutputEvents, ObjectTypes.Analog_output_event, limit, ref Message, ref MIndex);
                if (limit <= 0)
                {
                    return;
                }
            }
            // Counter queues take part only when their form checkbox enables them, which matches
            // the Object_Unknown answer for a direct frozen counter event request when disabled.
            if (FrozenEventEnabled.Checked)
            {
                if (OutstationDevice[deviceIndex].FrozenCounterEvents.eventClass == eventClass)
                {
                    limit = limit - addEventData(deviceIndex, ref OutstationDevice[deviceIndex].FrozenCounterEvents, ObjectTypes.Frozen_counter_event, limit, ref Message, ref MIndex);
                    if (limit <= 0)
                    {
                        return;
                    }
                }
            }
            if (CounterEventEnabled.Checked)
            {
                if (OutstationDevice[deviceIndex].RunningCounterEvents.eventClass == eventClass)
                {
                    limit = limit - addEventData(deviceIndex, ref OutstationDevice[deviceIndex].RunningCounterEvents, ObjectTypes.Running_counter_event, limit, ref Message, ref MIndex);
                }
            }
        }

        /// <summary>
        /// Handles one object-and-range entry of a read request. It first rebuilds the device's
        /// static and event variation tables from the form, then switches on the object. Event,
        /// class 1–3, octet string and attribute entries finish inside the switch and return the
        /// default IIN. Static and class 0 entries leave the switch with a PointInfo range and OK
        /// flags, pass the qualifier check at the end and go to AnalyzeStatics. Only that last path
        /// returns resultIIN, which carries the user-requested IINs.
        /// </summary>
        private ApplicationIIN ProcessRequestedQualifierAndRange(int deviceIndex, ref ObjectAndRange_t DNPobj)
        {
            int LIMIT;
            int firstPointArrayIndex = 0;
            int lastPointArrayIndex = 0;
            bool OKToSendRunningCounters = false;
            bool OKToSendFrozenCounters = false;
            bool OKToSendBinary = false;
            bool OKToSendAnalog = false;
            bool OKToSendAnalogDeadband = false;
            bool OKToSendAnalogOutputStatus = false;
            bool OKToSendBinaryOutputStatus = false;

            ApplicationIIN resultIIN = AddUserRequestedIINs();
            LIMIT = 65536;

            // in the very rare event that variation 0 is requested, we need to go back to default variation.
            OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimAnalogOutput] = 2;
            // These resets run on every entry, so a variation requested by an earlier entry never
            // carries over. The request-specific overrides in FixFirstLast and the event cases run
            // after this block and win over it.
            OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimCROB] = 2;
            OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimAnalog] = (AnalogWithFlags.Checked ? 2 : 4);

            // set the event sizes from the checkboxes and radio buttons.  Note the defaults are 16-bit events, so leave them like this, and just override.
            if (AnalogEventsWithTime.Checked && AnalogEventsWithTime.Visible)
            {
                // The analog event default depends on the time checkbox being both checked and
                // visible. The 32-bit and float branches below overwrite it using Checked alone.
                OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimAnalog] = 4;
            }
            else
            {
                OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimAnalog] = 2;
            }

            if (BinaryEventsWithTime.Checked)
            {
                // With time enabled, each binary queue gets its own variation from
                // AbsoluteTimeOrRelativeTime, so the binary and double-bit queues can differ
                // within one response.
                OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimBinary] = AbsoluteTimeOrRelativeTime(ref OutstationDevice[deviceIndex].BinaryEvents);
                OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSim2BitBinary] = AbsoluteTimeOrRelativeTime(ref OutstationDevice[deviceIndex].Binary2BitEvents);
            }
            else
            {
                OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimBinary] = 1;
                OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSim2BitBinary] = 1;
            }

            // Binary and double-bit inputs share one static choice from the form: 2 with flags, 1
            // without.
            OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimBinary] = (BinaryWithFlags.Checked ? 2 : 1);
            OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSim2BitBinary] = (BinaryWithFlags.Checked ? 2 : 1);

            // Both branches of the 32-bit counter test below rewrite the counter and frozen static
            // values, so the values set here never survive to a response.
            OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimCounter] = (CounterWithFlags.Checked ? 2 : 6);
            
            if (FrozenStaticWithTime.Checked)
            {
                OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimFrozen] = 6;
            }
            else
            {
                OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimFrozen] = FrozenWithFlags.Checked ? 2 : 10;
            }

            // then adjust the counters and analogs per the radiobuttons.
            if (OutstationCounter32Bit.Checked)
            {
                // With 32-bit counters the event variations are 5 or 1 depending on time, and in
                // the else branch they are 6 or 2. The frozen and running choices come from their
                // own time checkboxes.
                if (FrozenEventsWithTime.Checked)
                {
                    OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimFrozen] = 5;
                }
                else
                {
                    OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimFrozen] = 1;
                }
                if (CounterEventsWithTime.Checked)
                {
                    OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimCounter] = 5;
                }
                else
                {
                    OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimCounter] = 1;
                }

                OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimCounter] = (CounterWithFlags.Checked ? 1 : 5);
                // Frozen static variation: time checked gives 5, otherwise 1 with flags or 9
                // without. The 16-bit branch below uses 6, 2 and 10.
                OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimFrozen] = (FrozenStaticWithTime.Checked ? 5 : (FrozenWithFlags.Checked ? 1 : 9));
            }
            else
            {
                if (FrozenEventsWithTime.Checked)
                {
                    OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimFrozen] = 6;
                }
                else
                {
                    OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimFrozen] = 2;
                }
                if (CounterEventsWithTime.Checked)
                {
                    OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimCounter] = 6;
                }
                else
                {
                    OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimCounter] = 2;
                }

                OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimCounter] = (CounterWithFlags.Checked ? 2 : 6);
                OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimFrozen] = (FrozenStaticWithTime.Checked ? 6 : (FrozenWithFlags.Checked ? 2 : 10));
            }
            // If neither 32-bit nor float is selected, the analog values set earlier stay in
            // force, including analog output status at 2.
            if (OutstationAnalog32Bit.Checked)
            {
                if (AnalogEventsWithTime.Checked)
                {
                    OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimAnalog] = 3;
                }
                else
                {
                    OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimAnalog] = 1;
                }

                OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimAnalog] = (AnalogWithFlags.Checked ? 1 : 3);
                OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimAnalogOutput] = 1;
            }
            else if (OutstationAnalogFloat.Checked)
            {
                if (AnalogEventsWithTime.Checked)
                {
                    OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimAnalog] = 7;
                }
                else
                {
                    OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimAnalog] = 5;
                }

                // Float mode sets the analog input static variation to 5 whatever the flags
                // checkbox says.
                OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimAnalogOutput] = 3;
                OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimAnalog] = 5;
            }

            // then run and decode the requested message, and adapt it properly to the options selected via the checkboxes and radio buttons.
            switch (DNPobj.DNPObject)
            {
                case ObjectTypes.Octet_string:
                    {
                        // Octet strings and device attributes are only accepted while ssnone is
                        // checked; otherwise the object is reported as unknown.
                        if (!ssnone.Checked)
                        {
                            return ApplicationIIN.Object_Unknown;
                        }
                        // The entry is only recorded here, for later response building. Any
                        // qualifier other than All or start-stop leaves the stored indices and
                        // requested variation unchanged from an earlier request.
                        switch (DNPobj.qualifier)
                        {
                            case ApplicationQualifierCodes.All:
                                OutstationDevice[deviceIndex].OctetStringFirstIndex = OutstationDevice[deviceIndex].OctetStringLastIndex = 0;
                                OutstationDevice[deviceIndex].OctetStringRequestedVariation = DNPobj.variation;
                                break;
                            case ApplicationQualifierCodes.StartStop1Octet:
                            case ApplicationQualifierCodes.StartStop2Octets:
                            case ApplicationQualifierCodes.StartStop4Octets:
                                OutstationDevice[deviceIndex].OctetStringFirstIndex = DNPobj.range1;
                                OutstationDevice[deviceIndex].OctetStringLastIndex = DNPobj.range2;
                                OutstationDevice[deviceIndex].OctetStringRequestedVariation = DNPobj.variation;
                                break;
                        }
                        return default(ApplicationIIN);
                    }
                case ObjectTypes.Device_attribute:
                    {
                        if (!ssnone.Checked)
                        {
                            return ApplicationIIN.Object_Unknown;
                        }
                        // The variation is cast straight to Device_Attribute_Variations without a
                        // range check.
                        OutstationDevice[deviceIndex].AttributesRequestedVariation = (Device_Attribute_Variations)DNPobj.variation;
                        return default(ApplicationIIN);
                    }
                case ObjectTypes.Class_data:
                    {
                        // Class requests start each point type's response bounds at
                        // 0..HighestDNPIndex before deciding which class was asked for.
                        for (int i=(int)OutstationSimulationPointTypes.OutSimBinary;i<(int)OutstationSimulationPointTypes.OutSimPointTypes;i++)
                        {
                            OutstationDevice[deviceIndex].FirstDNPPointIndexThisResponse[i] = 0;
                            OutstationDevice[deviceIndex].LastDNPPointIndexThisResponse[i] = OutstationDevice[deviceIndex].HighestDNPIndex[i];
                        }

                        // LIMIT is only meaningful for classes 1–3; class 0 ignores it and uses
                        // the PointInfo range instead.
                        LIMIT = EventLimit(ref DNPobj);
                        switch (DNPobj.variation)
                        {
                            case 1:
                                // Class 0 takes its PointInfo array range from slot 6 of the
                                // device's lowest and highest index tables. The per-type OK flags
                                // below then choose which points in that range are reported.
                                firstPointArrayIndex = OutstationDevice[deviceIndex].LowestIndexIntoPointArray[6];
                                lastPointArrayIndex = OutstationDevice[deviceIndex].HighestIndexIntoPointArray[6];

                                OKToSendRunningCounters = CounterInClass0.Checked;
                                // Frozen counters join class 0 only when their checkbox is both
                                // checked and visible.
                                OKToSendFrozenCounters = (FrozenInClass0.Checked && FrozenInClass0.Visible);
                                OKToSendBinary = BinaryInClass0.Checked;
                                OKToSendAnalog = AnalogInClass0.Checked;
                                OKToSendAnalogOutputStatus = AnalogStatusInGroup0.Checked;
                                OKToSendBinaryOutputStatus = BinaryStatusInGroup0.Checked;
                                break;

                            case 2:
                                // Variations 2, 3 and 4 map to event classes 1, 2 and 3 and write
                                // events directly into the device's message buffer and length.
                                InsertClassEvents(deviceIndex, 1, LIMIT, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                return default(ApplicationIIN);
                            case 3:
                                InsertClassEvents(deviceIndex, 2, LIMIT, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                return default(ApplicationIIN);
                            case 4:
                                InsertClassEvents(deviceIndex, 3, LIMIT, ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                                return default(ApplicationIIN);
                            default:
                                return ApplicationIIN.Object_Unknown;
                        }
                        // Only class 0 (variation 1) reaches here, carrying its range and OK flags
                        // into the static path below.
                        break;
                    }
                case ObjectTypes.Analog_output_status:
                    {
                        // Output status objects use their own point types. A failed range check is
                        // reported as Parameter_Error.
                        if (!FixFirstLast(ref firstPointArrayIndex, ref lastPointArrayIndex, ref DNPobj, deviceIndex, OutstationSimulationPointTypes.OutSimAnalogOutput))
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        OKToSendAnalogOutputStatus = true;
                        break;
                    }
                case ObjectTypes.Binary_output_status:
                    {
                        if (!FixFirstLast(ref firstPointArrayIndex, ref lastPointArrayIndex, ref DNPobj, deviceIndex, OutstationSimulationPointTypes.OutSimCROB))
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        // By this point FixFirstLast has already recorded the variation and
                        // response bounds, and only variations 0 and 2 are then accepted.
                        if ((DNPobj.variation != 0) && (DNPobj.variation != 2)) 
                        {
                            return ApplicationIIN.Object_Unknown;
                        }
                        OKToSendBinaryOutputStatus = true;
                        break;
                    }
                case ObjectTypes.Analog_input:
                    {
                        // Analog inputs are refused outright under ss1 or ssframe. Under ss2, only
                        // variation 0 is allowed.
                        if (ss1.Checked || ssframe.Checked)
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        if (ss2.Checked && (DNPobj.variation != 0))
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        if (!FixFirstLast(ref firstPointArrayIndex, ref lastPointArrayIndex, ref DNPobj, deviceIndex, OutstationSimulationPointTypes.OutSimAnalog))
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        OKToSendAnalog = true;
                        break;
                    }
                case ObjectTypes.Analog_deadband:
                    {
                        // Deadband requests are served only while ssnone is checked and share the
                        // analog point range. AnalyzeStatics sets SendDeadband for analog input
                        // points only.
                        if (!ssnone.Checked)
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        if (!FixFirstLast(ref firstPointArrayIndex, ref lastPointArrayIndex, ref DNPobj, deviceIndex, OutstationSimulationPointTypes.OutSimAnalog))
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        OKToSendAnalogDeadband = true;
                        break;
                    }
                case ObjectTypes.Binary_input:
                    {
                        // Binary, double-bit and counter static requests are refused whenever ss1,
                        // ss2 or ssframe is checked.
                        if (ss1.Checked || ss2.Checked || ssframe.Checked)
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        if (ss2.Checked && (DNPobj.variation != 0))
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        if (!FixFirstLast(ref firstPointArrayIndex, ref lastPointArrayIndex, ref DNPobj, deviceIndex, OutstationSimulationPointTypes.OutSimBinary))
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        OKToSendBinary = true;
                        break;
                    }
                case ObjectTypes.Double_input:
                    {
                        if (ss1.Checked || ss2.Checked || ssframe.Checked)
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        if (ss2.Checked && (DNPobj.variation != 0))
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        if (!FixFirstLast(ref firstPointArrayIndex, ref lastPointArrayIndex, ref DNPobj, deviceIndex, OutstationSimulationPointTypes.OutSim2BitBinary))
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        OKToSendBinary = true;
                        break;
                    }
                case ObjectTypes.Running_counter:
                    {
                        if (ss1.Checked || ss2.Checked || ssframe.Checked)
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        if (ss2.Checked && (DNPobj.variation != 0))
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        if (!FixFirstLast(ref firstPointArrayIndex, ref lastPointArrayIndex, ref DNPobj, deviceIndex, OutstationSimulationPointTypes.OutSimCounter))
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        OKToSendRunningCounters = true;
                        break;
                    }
                case ObjectTypes.Frozen_counter:
                    {
                        if (ss1.Checked || ss2.Checked || ssframe.Checked)
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        if (ss2.Checked && (DNPobj.variation != 0))
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        // always use the counter index range
                        if (!FixFirstLast(ref firstPointArrayIndex, ref lastPointArrayIndex, ref DNPobj, deviceIndex, OutstationSimulationPointTypes.OutSimCounter))
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        // Only a specific variation replaces the frozen counter default; variation
                        // 0 keeps the form's choice.
                        if (DNPobj.variation != 0)
                        {
                            OutstationDevice[deviceIndex].StaticVariation[(int)OutstationSimulationPointTypes.OutSimFrozen] = DNPobj.variation;
                        }
                        OKToSendFrozenCounters = true;
                        break;
                    }
                case ObjectTypes.Analog_input_event:
                    {
                        // Analog events under ss2 are accepted only for variation 0, which keeps
                        // the form's choice. A specific variation is written to the event table
                        // only when ss2 is off.
                        if (ss1.Checked || ssframe.Checked)
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        if (DNPobj.variation != 0)
                        {
                            if (ss2.Checked)
                            {
                                return ApplicationIIN.Parameter_Error;
                            }
                            OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimAnalog] = DNPobj.variation;
                        }
                        // The event count comes from EventLimit, so a count or start-stop
                        // qualifier bounds how many events addEventData may append.
                        addEventData(deviceIndex, ref OutstationDevice[deviceIndex].AnalogEvents, ObjectTypes.Analog_input_event, EventLimit(ref DNPobj), ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        return default(ApplicationIIN);
                    }
                case ObjectTypes.Binary_input_event:
                    {
                        if (ss1.Checked || ssframe.Checked)
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        // Binary and double-bit event requests overwrite their own queue's
                        // variation, replacing the one AbsoluteTimeOrRelativeTime chose above.
                        // Unlike analog events, they are not restricted under ss2.
                        if (DNPobj.variation != 0)
                        {
                            OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimBinary] = DNPobj.variation;
                        }
                        addEventData(deviceIndex, ref OutstationDevice[deviceIndex].BinaryEvents, ObjectTypes.Binary_input_event, EventLimit(ref DNPobj), ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        return default(ApplicationIIN);
                    }
                case ObjectTypes.Double_input_event:
                    {
                        if (ss1.Checked || ssframe.Checked)
                        {
                            return ApplicationIIN.Parameter_Error;
                        }
                        if (DNPobj.variation != 0)
                        {
                            OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSim2BitBinary] = DNPobj.variation;
                        }
                        addEventData(deviceIndex, ref OutstationDevice[deviceIndex].Binary2BitEvents, ObjectTypes.Double_input_event, EventLimit(ref DNPobj), ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        return default(ApplicationIIN);
                    }
                case ObjectTypes.Running_counter_event:
                    {
                        // Running counter events are not subject to the ss1 or ssframe checks; ss2
                        // only blocks a specific variation.
                        if (DNPobj.variation != 0)
                        {
                            if (ss2.Checked)
                            {
                                return ApplicationIIN.Parameter_Error;
                            }
                            OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimCounter] = DNPobj.variation;
                        }
                        addEventData(deviceIndex, ref OutstationDevice[deviceIndex].RunningCounterEvents, ObjectTypes.Running_counter_event, EventLimit(ref DNPobj), ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        return default(ApplicationIIN);
                    }
                case ObjectTypes.Frozen_counter_event:
                    {
                        // Frozen counter events must be enabled on the form, matching the gate
                        // used by InsertClassEvents.
                        if (!FrozenEventEnabled.Checked)
                        {
                            return ApplicationIIN.Object_Unknown;
                        }
                        if (DNPobj.variation != 0)
                        {
                            if (ss2.Checked)
                            {
                                return ApplicationIIN.Parameter_Error;
                            }
                            OutstationDevice[deviceIndex].EventVariation[(int)OutstationSimulationPointTypes.OutSimFrozen] = DNPobj.variation;
                        }
                        addEventData(deviceIndex, ref OutstationDevice[deviceIndex].FrozenCounterEvents, ObjectTypes.Frozen_counter_event, EventLimit(ref DNPobj), ref OutstationDevice[deviceIndex].LastApplicationMessage, ref OutstationDevice[deviceIndex].LastApplicationMessageLength);
                        return default(ApplicationIIN);
                    }
                default:
                    // Objects not listed here are answered with Object_Unknown and nothing is
                    // marked or appended.
                    return ApplicationIIN.Object_Unknown;
            }
            // An empty range, for example from a class 0 request on a device with no points,
            // returns the default IIN rather than resultIIN.
            if (firstPointArrayIndex > lastPointArrayIndex)
            {
                return default(ApplicationIIN);
            }
            // Only range-type qualifiers reach AnalyzeStatics. Any other qualifier on a static or
            // class 0 entry ends as Parameter_Error, after FixFirstLast may already have updated
            // the variation and bounds.
            switch (DNPobj.qualifier)
            {
                case ApplicationQualifierCodes.StartStop1Octet:
                case ApplicationQualifierCodes.StartStop2Octets:
                case ApplicationQualifierCodes.StartStop4Octets:
                case ApplicationQualifierCodes.All:
                case ApplicationQualifierCodes.Count1Octet:
                case ApplicationQualifierCodes.Count2Octets:
                case ApplicationQualifierCodes.Count4Octets:
                    AnalyzeStatics(firstPointArrayIndex, lastPointArrayIndex, deviceIndex, OKToSendBinary, OKToSendAnalog, OKToSendRunningCounters, OKToSendFrozenCounters, OKToSendAnalogDeadband, OKToSendBinaryOutputStatus, OKToSendAnalogOutputStatus);
                    return resultIIN;
            }
            return ApplicationIIN.Parameter_Error;
        }

        /// <summary>
        /// Maps both static and event objects to the local point type they are stored under. The
        /// two output status types are reached only through their event objects; the static output
        /// status objects and anything else give OutSimUnassigned.
        /// </summary>
        private OutstationSimulationPointTypes ConvertDNPPointTypeToLocalPointType(ObjectTypes obj)
        {
            switch (obj)
            {
                case ObjectTypes.Analog_input:
                case ObjectTypes.Analog_input_event:
                                return OutstationSimulationPointTypes.OutSimAnalog;
                case ObjectTypes.Binary_input:
                case ObjectTypes.Binary_input_event:
                                return OutstationSimulationPointTypes.OutSimBinary;
                case ObjectTypes.Double_input:
                case ObjectTypes.Double_input_event:
                                return OutstationSimulationPointTypes.OutSim2BitBinary;
                case ObjectTypes.Running_counter:
                case ObjectTypes.Running_counter_event:
                                return OutstationSimulationPointTypes.OutSimCounter;
                case ObjectTypes.Frozen_counter:
                case ObjectTypes.Frozen_counter_event:
                                return OutstationSimulationPointTypes.OutSimFrozen;
                case ObjectTypes.Binary_output_status_event:
                            return OutstationSimulationPointTypes.OutSimCROB;
                case ObjectTypes.Analog_output_event:
                            return (OutstationSimulationPointTypes.OutSimAnalogOutput);
                default:
                            return (OutstationSimulationPointTypes.OutSimUnassigned);
            }
        }
 

        /// <summary>
        /// Writes the list qualifier and object count that precede a run of events. An indexSize of
        /// 2 gives a two-octet count; any other size gives a single octet. In that case numberSent
        /// must stay below 256, because the cast keeps only the low byte, so 300 would be written
        /// as 44.
        /// </summary>
        private void InsertEventQualifierheader(int indexSize, int deviceIndex, int numberSent, ref byte[] Message, ref int MLength)
        {
            if (indexSize == 2)
            {
                Message[MLength++] = (byte)ApplicationQualifierCodes.List2Octets;
                AddIntToAppMessage(numberSent, 2, ref Message, ref MLength);
                return;
            }
            Message[MLength++] = (byte)ApplicationQualifierCodes.List1Octet;
            Message[MLength++] = (byte)numberSent;
            return;
        }

        /// <summary>
        /// ORs one IIN bit into the device's message buffer, which holds the two IIN octets at
        /// offsets 2 and 3. Values of 256 and above go to offset 3 shifted down by 8, so 0x0100
        /// sets 0x01 there, while smaller values go to offset 2. Existing bits are kept, so several
        /// calls can combine bits.
        /// </summary>
        private void SetIINForTransmit(int deviceIndex, ApplicationIIN IINbit)
        {
            if ((int)IINbit >= 256)
            {
                OutstationDevice[deviceIndex].LastApplicationMessage[3] |= (byte)((int)IINbit >> 8);
                return;
            }
            OutstationDevice[deviceIndex].LastApplicationMessage[2] |= (byte)((int)IINbit);
        }

        /// <summary>
        /// Converts a relative time to whole milliseconds, dropping any fraction, so 1.5 s gives
        /// 1500. Anything above 65535 ms returns 65536 instead of the real value, so a caller can
        /// tell the span does not fit in two octets.
        /// </summary>
        private int MillisecondsForRelativeTime(System.TimeSpan relative)
        {
            if (relative.TotalMilliseconds > 65535)
            {
                return (65536);
            }
            return ((int)relative.TotalMilliseconds);
        }

    }

}
