/*
 * Parses and builds DNP3 link and transport layer frames, tracking link state for up to ten
 * outstations. Raw bytes fed to ProcessInputStream are framed per channel in Messages and checked
 * for header and block CRCs, FCB state and transport sequence. Complete frames are reassembled
 * into application fragments and pushed as MsgReturn_t entries onto a circular incoming queue that
 * callers drain with GetLastMessage. Outgoing traffic is built with CreateDNPHeader,
 * AddApplicationData and TransmitMessage, which splits the fragment into CRC-protected frames on a
 * second circular queue. GetMasterTransmitMessage dequeues a frame and also copies it into the
 * incoming queue, so sent and received traffic appear in one stream. The remaining public methods
 * turn stored header octets into display text.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

public class DNP3
    {
    // last index of the circular queues; the entry after it holds an empty dummy
    private const int queueSize = 10;
    /// <summary>
    /// Mask applied to the control octet (index 3 of a frame) to test the frame count bit. It is
    /// also stored as an outstation's expected FCB state after registration or a reset link.
    /// </summary>
    private const int FCBmask = 32;
    /// <summary>
    /// Capacity of each Errors array; InsertError ignores further errors once a message holds this
    /// many.
    /// </summary>
    private const int MaximumErrorCount = 10;
    /// <summary>
    /// Number of frame buffers per receive channel. ProcessMessageForReturn restarts accumulation
    /// when FrameIndex reaches this count, so a fragment spanning more frames is not reassembled.
    /// </summary>
    private const int MaximumNumberOfMessages = 13;

    /// <summary>
    /// One frame-assembly state per receive channel, indexed by Messages_enum. Each holds
    /// MaximumNumberOfMessages frame buffers so a multi-frame fragment can be reassembled.
    /// </summary>
    private Messages_t[] Messages = new Messages_t[(int)Messages_enum.Number];
    /// <summary>
    /// Incoming queue shared by received frames and by transmitted frames copied in by
    /// ProcessTransmitMessageForReturn; both kinds are written at IncomingMsgReturnHead.
    /// </summary>
    private MsgReturn_t[] MsgReturn = new MsgReturn_t[12];
    /// <summary>
    /// Outgoing queue with the same slot layout. QueueMessageForTransmission refuses an entry when
    /// the advanced head would equal the tail, so at most queueSize frames wait at once.
    /// </summary>
    private MessagesToTransmit_t[] MessagesToTransmit = new MessagesToTransmit_t[12];
    /// <summary>
    /// Build areas, one per TransmitMessageIndex. CreateDNPHeader writes the 8-octet link header at
    /// Fragment[0..7], AddApplicationData appends after it, and TransmitMessage cuts Fragment into
    /// link frames in Frame.
    /// </summary>
    private ApplicationMessageToTransmit_t[] ApplicationMessageToTransmit = new ApplicationMessageToTransmit_t[(int)TransmitMessageIndex.Number];
    /// <summary>
    /// Display names indexed directly by application function code; HighAPFunctionCodeNames is
    /// indexed by the code minus ApplicationFunction.Response.
    /// </summary>
    private string[] LowAPFunctionCodeNames = new string[34];
    private string[] HighAPFunctionCodeNames = new string[2];

    // DNP time is milliseconds since Jan. 1, 1970 stored in 6 bytes (48 bits).
    // In this code, I've simply simulated DNPtime using a DateTime construct
    private DateTime DNPBase = new DateTime(1970, 1, 1, 0, 0, 0);

    /// <summary>
    /// Per-outstation link state found through GetOutstationIndex: the address and the FCB value
    /// that the next confirmed frame from that outstation must carry.
    /// </summary>
    private FCB_t[] FCB = new FCB_t[10];

    // Return the number of Dnp outstations thus far identified
    public int DNPOutStationCount { get; set; } = 0;
    /// <summary>
    /// When true, master-side processing in ProcessCompleteFrame skips the automatic ACK to a
    /// confirmed frame but still checks its FCB.
    /// </summary>
    public bool NoAckConfirmedUserDataFlag { get; set; } = false;

    // controls indexes into these two circular buffers.  In the case of a receive buffer, it  contains
    // a DNP3 message and the times at which the message was received.  One is filled by the application software
    // and removed by the device simulation.  In the case of TransmitMessges it contains properties of the message and 
    // DNP3 message data.  The application fills this buffer with data to be returned by the slave devices.
    public int IncomingMsgReturnHead { get; set; }
    public int IncomingMsgReturnTail { get; set; }
    /// <summary>
    /// Head is where QueueMessageForTransmission writes next and tail is where
    /// GetMasterTransmitMessage reads next; equal values mean the queue is empty.
    /// </summary>
    private int MasterOutgoingMsgReturnHead = 0;
    private int MasterOutgoingMsgReturnTail = 0;
    // Controls maximum application message size
    public int MaximumApplicationSize { get; set; } = (int)ApplicationFragments_enum.MaxApplFragmentSize;
    /// <summary>
    /// Set through SetMonitorMode. When true, TransmitMessage queues nothing, and a confirmed frame
    /// arriving before any reset link marks the link as reset instead of drawing a NACK.
    /// </summary>
    private bool MonitorOnly = false;

    // save the mode of operation once in a while
    public onlineMode operationalMode { get; set; }

    public MessageOrigination_e TransmitOrigination { get; set; }

    /// <summary>
    /// First object type of the last request parsed by FinalizeReturnMessage; responses that follow
    /// are labeled with it through SentObjType.
    /// </summary>
    private ObjectTypes LastSentObject;

    /// <summary>
    /// Finds the FCB slot for an outstation address, registering unknown addresses in arrival
    /// order. A failed search leaves i equal to DNPOutStationCount. While fewer than 10 are known,
    /// the address takes that slot with its expected FCB state set to FCBmask. Otherwise -1 is
    /// returned and the caller skips FCB handling.
    /// </summary>
    private int GetOutstationIndex(int address)
        {
        int i;
        for (i = 0; i < DNPOutStationCount; ++i)
            {
            if (FCB[i].Address == address)
                {
                return i;
                }
            }
        if (i < 10)
            {
            i = DNPOutStationCount++;
            FCB[i].Address = address;
            FCB[i].State = FCBmask;
            return i;
            }
        return -1;
        }

    /// <summary>
    /// Reads count octets starting at index as a little-endian value. For example, octets 0x34,
    /// 0x12 with count 2 give 0x1234, which is 4660. Callers pass 2 or 4.
    /// </summary>
    private int GetRange(byte[] data, int index, int count)
        {
        int ret = 0;

        for (int i = 0, muliplier = 1; i < count; ++i, muliplier *= 256)
            {
            ret += data[index++] * muliplier;
            }
        return ret;
        }


    /// <summary>
    /// Returns the octets that each object of a group and variation occupies, so
    /// OctetsToNextObjectHeader can find the next object header. For packed bit variations,
    /// objectCount is rewritten to the number of octets holding the bits, so ObjSize 1 times the
    /// new count gives the body size. Unknown variations return 1000, so the computed offset
    /// overshoots the message length and the caller's scan stops.
    /// </summary>
    public int OctetsPerObject(ObjectTypes Obj, int variation, ref int objectCount)
        {
        int ObjSize = 1;

        switch (Obj)
            {
            case ObjectTypes.Binary_output_command:
            ObjSize = 11;
            break;
            case ObjectTypes.Analog_output:
            switch ((Analog_output_status_variations)variation)
                {
                case Analog_output_status_variations.Flag_16_bit:
                ObjSize = 3;
                break;
                case Analog_output_status_variations.Flag_32_bit:
                case Analog_output_status_variations.Flag_float:
                ObjSize = 5;
                break;
                case Analog_output_status_variations.Flag_double_float:
                ObjSize = 9;
                break;
                }
            break;
            // Bit fields count
            case ObjectTypes.Binary_input:
            case ObjectTypes.Binary_output_status:
            case ObjectTypes.Internal_indications:
            switch ((Binary_input_variations)variation)
                {
                case Binary_input_variations.Packed:
                ObjSize = 1;
                // Eight single-bit points per octet, rounded up: 10 points become (10 + 7) / 8 = 2
                // octets.
                objectCount = (objectCount + 7) / 8;
                break;
                case Binary_input_variations.With_flags:
                ObjSize = 1;
                break;
                default:
                ObjSize = 1000; // to ensure index >= size later
                break;
                }
            break;
            case ObjectTypes.Double_input:
            switch ((Binary_input_variations)variation)
                {
                case Binary_input_variations.Packed:
                ObjSize = 1;
                // Two bits per point, four points per octet: 10 points become (10 + 3) / 4 = 3
                // octets.
                objectCount = (objectCount + 3) / 4;
                break;
                case Binary_input_variations.With_flags:
                ObjSize = 1;
                break;
                default:
                ObjSize = 1000; // to ensure index >= size later
                break;
                }
            break;
            // All the following input event types have key byte sizes
            case ObjectTypes.Binary_input_event:
            case ObjectTypes.Double_input_event:
            case ObjectTypes.Binary_output_status_event:
            case ObjectTypes.Binary_output_command_event:
            switch ((Binary_input_event_variations)variation)
                {
                case Binary_input_event_variations.With_flags:
                ObjSize = 1;
                break;
                case Binary_input_event_variations.With_time:
                ObjSize = 7;
                break;
                case Binary_input_event_variations.With_relative_time:
                ObjSize = 3;
                break;
                default:
                ObjSize = 1000; // to ensure index >= size later
                break;
                }
            break;
            // Counters
            case ObjectTypes.Running_counter:
            switch ((Counter_variations)variation)
                {
                case Counter_variations.Flag_32_bit:
                case Counter_variations.Flag_32_bit_delta:
                ObjSize = 5;
                break;
                case Counter_variations.Flag_16_bit:
                case Counter_variations.Flag_16_bit_delta:
                ObjSize = 3;
                break;
                case Counter_variations.NoFlag_32_bit:
                case Counter_variations.NoFlag_32_bit_delta:
                ObjSize = 4;
                break;
                case Counter_variations.NoFlag_16_bit:
                case Counter_variations.NoFlag_16_bit_delta:
                ObjSize = 2;
                break;
                default:
                ObjSize = 1000; // to ensure index >= size later
                break;
                }
            break;
            case ObjectTypes.Frozen_counter:
            case ObjectTypes.Running_counter_event:
            case ObjectTypes.Frozen_counter_event:
            switch ((Frozen_counter_variations)variation)
                {
                case Frozen_counter_variations.Flag_32_bit:
                case Frozen_counter_variations.Flag_32_bit_delta:
                ObjSize = 5;
                break;
                case Frozen_counter_variations.Flag_16_bit:
                case Frozen_counter_variations.Flag_16_bit_delta:
                ObjSize = 3;
                break;
                case Frozen_counter_variations.Flag_32_bit_time:
                case Frozen_counter_variations.Flag_32_bit_time_delta:
                ObjSize = 11;
                break;
                case Frozen_counter_variations.Flag_16_bit_time:
                case Frozen_counter_variations.Flag_16_bit_time_delta:
                ObjSize = 9;
                break;
                case Frozen_counter_variations.NoFlag_32_bit:
                case Frozen_counter_variations.NoFlag_32_bit_delta:
                ObjSize = 4;
                break;
                case Frozen_counter_variations.NoFlag_16_bit:
                case Frozen_counter_variations.NoFlag_16_bit_delta:
                ObjSize = 2;
                break;
                default:
                ObjSize = 1000; // to ensure index >= size later
                break;
                }
            break;
            case ObjectTypes.Analog_input:
            switch ((Analog_input_variations)variation)
                {
                case Analog_input_variations.Flag_32_bit:
                case Analog_input_variations.Flag_float:
                ObjSize = 5;
                break;
                case  Analog_input_variations.Flag_16_bit:
                ObjSize = 3;
                break;
                case Analog_input_variations.NoFlag_32_bit:
                ObjSize = 4;
                break;
                case Analog_input_variations.NoFlag_16_bit:
                ObjSize = 2;
                break;
                case Analog_input_variations.Flag_double_float:
                ObjSize = 9;
                break;
                default:
                ObjSize = 1000; // to ensure index >= size later
                break;
                }
            break;
            case ObjectTypes.Analog_input_event:
            case ObjectTypes.Analog_output_event:
            case ObjectTypes.Analog_output_command_event:
            switch ((Analog_input_event_variations)variation)
                {
                case Analog_input_event_variations.No_time_32_bit:
                case Analog_input_event_variations.No_Time_float:
                ObjSize = 5;
                break;
                case Analog_input_event_variations.No_time_16_bit:
                ObjSize = 3;
                break;
                case Analog_input_event_variations.Time_32_bit:
                case Analog_input_event_variations.Time_float:
                ObjSize = 11;
                break;
                case Analog_input_event_variations.Time_16_bit:
                case Analog_input_event_variations.No_time_double:
                ObjSize = 9;
                break;
                case Analog_input_event_variations.Time_double:
                ObjSize = 15;
                break;
                default:
                ObjSize = 1000; // to ensure index >= size later
                break;
                }
            break;
            case ObjectTypes.Analog_deadband:
            switch ((Analog_deadband_variations)variation)
                {
                case Analog_deadband_variations.NoFlag_16_bit:
                ObjSize = 2;
                break;
                case Analog_deadband_variations.NoFlag_32_bit:
                case Analog_deadband_variations.NoFlag_float:
                ObjSize = 4;
                break;
                default:
                ObjSize = 1000; // to ensure index >= size later
                break;
                }
            break;
            case ObjectTypes.Analog_output_status:
            switch ((Analog_output_status_variations)variation)
                {
                case Analog_output_status_variations.Flag_16_bit:
                ObjSize = 3;
                break;
                case Analog_output_status_variations.Flag_32_bit:
                case Analog_output_status_variations.Flag_float:
                ObjSize = 5;
                break;
                case Analog_output_status_variations.Flag_double_float:
                ObjSize = 9;
                break;
                default:
                ObjSize = 1000; // to ensure index >= size later
                break;
                }
            break;
        }
        return ObjSize;
        }

    /// <summary>
    /// Returns how many octets lie between the object header at index and the next header, covering
    /// the header, its range field and its objects. The qualifier octet decides how the range or
    /// count is read and whether each object carries an index prefix. The group and variation then
    /// give the per-object size. For the start/stop qualifiers and unknown qualifiers, a truncated
    /// header returns 65535 or 65536, which moves the caller's index past size and ends its scan.
    /// </summary>
    private int OctetsToNextObjectHeader(ref byte[] ApMsg, int index, int size, bool Isrequest, ApplicationFunction ApFunc)
        {
        int ObjNumber, Variation;
        int Start_id = index;
        int count;
        int IndexSize = 0;
        int ExtraBytes = 0;

        // Group, variation, qualifier and at least one range octet must lie before size.
        if (size <= index + 3)
            {
            return 65536;
            }

        ObjectTypes Obj = (ObjectTypes)ApMsg[index++];
        Variation = ApMsg[index++];

        ApplicationQualifierCodes QualifierCode = (ApplicationQualifierCodes)ApMsg[index++];
        switch (QualifierCode)
            {
            case ApplicationQualifierCodes.StartStop1Octet:
            if (size <= index + 2)
                {
                return 65536;
                }
            else
                {
                ObjNumber = ApMsg[index++];
                int EndObjNumber = ApMsg[index++];
                // Start and stop are both inclusive: start 2 and stop 6 give count 5.
                count = EndObjNumber - ObjNumber + 1;
                }
            break;
            case ApplicationQualifierCodes.StartStop2Octets:
            if (size <= index + 4)
                {
                return 65535;
                }
            else
                {
                ObjNumber = GetRange(ApMsg, index, 2);  // object start
                index += 2;
                int EndObjNumber = GetRange(ApMsg, index, 2);  // object end
                index += 2;
                count = EndObjNumber - ObjNumber + 1;
                }
            break;
            case ApplicationQualifierCodes.StartStop4Octets:
            if (size <= index + 8)
                {
                return -1;
                }
            else
                {
                ObjNumber = GetRange(ApMsg, index, 4);
                // object start
                index += 4;
                int EndObjNumber = GetRange(ApMsg, index, 4);  // object end
                index += 4;
                count = EndObjNumber - ObjNumber + 1;
                }
            break;
            // The all-points qualifier has no range field, so only the 3 header octets are
            // skipped.
            case ApplicationQualifierCodes.All: // all
            return 3;
            case ApplicationQualifierCodes.Count1Octet:
            if (size <= index)
                {
                return -1;
                }
            else
                {
                count = ApMsg[index++];  // count
                }
            break;
            case ApplicationQualifierCodes.Count2Octets:
            if (size <= index + 1)
                {
                return -1;
                }
            else
                {
                count = GetRange(ApMsg, index, 2);  // count
                index += 2;
                }
            break;
            case ApplicationQualifierCodes.Count4Octets:
            if (size <= index + 3)
                {
                return -1;
                }
            else
                {
                count = GetRange(ApMsg, index, 4);     // count
                index += 4;
                }
            break;
            case ApplicationQualifierCodes.List1Octet:
            if (size <= index + 1)
                {
                return -1;
                }
            else
                {
                count = ApMsg[index];  // count
                // With list qualifiers, each object is preceded by an index of IndexSize octets,
                // which is added to the per-object size in the final sum.
                IndexSize = 1; // object count will be wrong
                index++;
                }
            break;
            case ApplicationQualifierCodes.List2Octets:
            if (size <= index + 2)
                {
                return -1;
                }
            else
                {
                count = GetRange(ApMsg, index, 2);  // count
                index += 2;
                IndexSize = 2; // object count computation will be wrong if included
                }
            break;
            // Returns the 3 header octets plus a 2-octet value read just after the count octet;
            // the count itself is not used further.
            case ApplicationQualifierCodes.CountOfObjects:
            if (size <= index)
                {
                return -1;
                }
            else
                {
                count = ApMsg[index++];
                return (3 + GetRange(ApMsg, index, 2));
                }
            default:
            return 65536;
            }
        // ExtraBytes becomes the octets per object for the group and variation. Values of 1000 or
        // 65535 mark unknown or variable-sized objects and push the result past the message end.
        switch (Obj)
            {
            case ObjectTypes.Octet_string:
            case ObjectTypes.Octet_string_event:
            case ObjectTypes.Virtual_terminal:
            case ObjectTypes.Virtual_terminal_event:
            // For these groups, the variation number is the object length in octets.
            ExtraBytes = Variation;
            break;
            case ObjectTypes.Authentication:
            switch ((Authentication_variations)Variation)
                {
                case Authentication_variations.Challenge:
                case Authentication_variations.Update_key_change_request:
                ExtraBytes = 13;
                break;
                case Authentication_variations.Update_key_change_signature:
                case Authentication_variations.Update_key_change_confirmation:
                ExtraBytes = 5;
                break;
                case Authentication_variations.Update_key_change_reply:
                case Authentication_variations.Update_key:
                ExtraBytes = 12;
                break;
                case Authentication_variations.Reply:
                case Authentication_variations.Session_key_change:
                ExtraBytes = 11;
                break;
                case Authentication_variations.Aggressive_request:
                case Authentication_variations.User_certificate:
                case Authentication_variations.Mac:
                ExtraBytes = 6;
                break;
                case Authentication_variations.Session_key_status_request:
                ExtraBytes = 2;
                break;
                case Authentication_variations.Session_key_status:
                case Authentication_variations.Error:
                case Authentication_variations.User_status_change:
                ExtraBytes = 65535;
                break;
                }
            break;
            case ObjectTypes.Security_statistics:
            ExtraBytes = 7;
            break;
            case ObjectTypes.Security_statistics_event:
            switch ((Security_statistics_events_variations)Variation)
                {
                case Security_statistics_events_variations.Flag_32_bit:
                ExtraBytes = 7;
                break;
                case Security_statistics_events_variations.Time_32_bit:
                ExtraBytes = 13;
                break;
                default:
                ExtraBytes = 1000;
                break;
                }
            break;
            case ObjectTypes.Binary_input:
            case ObjectTypes.Binary_input_event:
            case ObjectTypes.Double_input:
            case ObjectTypes.Double_input_event:
            case ObjectTypes.Binary_output_status:
            case ObjectTypes.Binary_output_status_event:
            case ObjectTypes.Binary_output_command_event:
            case ObjectTypes.Running_counter:
            case ObjectTypes.Frozen_counter:
            case ObjectTypes.Running_counter_event:
            case ObjectTypes.Frozen_counter_event:
            case ObjectTypes.Analog_input:
            case ObjectTypes.Analog_input_event:
            case ObjectTypes.Analog_deadband:
            case ObjectTypes.Analog_output_status:
            case ObjectTypes.Analog_output_event:
            case ObjectTypes.Analog_output_command_event:
            case ObjectTypes.Internal_indications:
            // Packed variations also shrink count here through the ref parameter.
            ExtraBytes = OctetsPerObject(Obj, Variation, ref count);
            break;
            case ObjectTypes.Binary_output_command:
            // Clearing Isrequest makes even a read request count the command bodies that follow
            // this header.
            Isrequest = false;
            switch ((CROB_variations)Variation)
                {
                case CROB_variations.Command:
                case CROB_variations.Pattern_control_block:
                ExtraBytes = 11;
                break;
                case CROB_variations.Pattern_mask:
                ExtraBytes = 1;
                // A pattern mask carries one bit per point, rounded up to whole octets.
                count = (count + 7) / 8;
                break;
                default:
                ExtraBytes = 1000;
                break;
                }
            break;
            case ObjectTypes.Analog_output:
            switch ((Analog_output_status_variations)Variation)
                {
                case Analog_output_status_variations.Flag_32_bit:
                case Analog_output_status_variations.Flag_float:
                ExtraBytes = 5;
                break;
                case Analog_output_status_variations.Flag_16_bit:
                ExtraBytes = 3;
                break;
                case Analog_output_status_variations.Flag_double_float:
                ExtraBytes = 9;
                break;
                default:
                ExtraBytes = 1000;
                break;
                }
            break;
            case ObjectTypes.Time_and_date:
            switch ((Time_and_date_variations)Variation)
                {
                case Time_and_date_variations.Absolute_time:
                case Time_and_date_variations.Absolute_time_at_last_recorded_time:
                ExtraBytes = 6;
                break;
                case Time_and_date_variations.Absolute_time_and_interval:
                ExtraBytes = 10;
                break;
                case Time_and_date_variations.Absolute_time_and_long_interval:
                ExtraBytes = 11;
                break;
                default:
                ExtraBytes = 1000;
                break;
                }
            break;
            case ObjectTypes.Common_time_of_occurrence:
            ExtraBytes = 6;
            break;
            case ObjectTypes.Time_delay:
            ExtraBytes = 2;
            break;
            case ObjectTypes.Class_data:
            ExtraBytes = 0;
            break;
            default:
            ExtraBytes = 1000;
            break;
            }
        // Read requests name objects without carrying their values, so only the header and range
        // are skipped.
        if (Isrequest && ApFunc == ApplicationFunction.Read)
            {
            return (index - Start_id);
            }
        else
            {
            // Otherwise the body size is added. Example: an analog input header with a one-octet
            // start/stop range of 0 to 4 and the flagged 16-bit variation gives 5 + 3 * 5 = 20.
            return (index - Start_id + (ExtraBytes + IndexSize) * count);
            }
        }

    /// <summary>
    /// Dequeues the oldest entry from the incoming queue, wrapping the tail from queueSize back to
    /// 0. When head equals tail, the dummy slot at queueSize + 1 is returned instead; the
    /// constructor set its DataLinkLength to 0.
    /// </summary>
    public MsgReturn_t GetLastMessage()
        {
        int index = IncomingMsgReturnTail;

        if (IncomingMsgReturnHead != IncomingMsgReturnTail)
            {
            // there is data in the queue.  Get it and return it.
            if (IncomingMsgReturnTail == queueSize)
                {
                IncomingMsgReturnTail = 0;
                }
            else
                {
                IncomingMsgReturnTail++;
                }
            return MsgReturn[index];
            }
        else
            {
            // No data.  return a dummy
            return MsgReturn[queueSize + 1];
            }
        }

    /// <summary>
    /// Both queue predicates compare only head and tail and are exact opposites.
    /// </summary>
    public bool TransmitQueueEmpty()
        {
        return MasterOutgoingMsgReturnHead == MasterOutgoingMsgReturnTail;
        }

    public bool IsThereATransmitMessage()
        {
        return MasterOutgoingMsgReturnHead != MasterOutgoingMsgReturnTail;
        }

    /// <summary>
    /// Dequeues the oldest outgoing frame. Before returning it, ProcessTransmitMessageForReturn
    /// records it in the incoming queue so transmitted frames show up alongside received ones. An
    /// empty queue returns the dummy slot, whose length the constructor set to 0.
    /// </summary>
    public MessagesToTransmit_t GetMasterTransmitMessage()
        {
        int index = MasterOutgoingMsgReturnTail;

        if (MasterOutgoingMsgReturnHead != MasterOutgoingMsgReturnTail)
            {
            // there is data in the queue.  Get it and return it.
            if (MasterOutgoingMsgReturnTail == queueSize)
                {
                MasterOutgoingMsgReturnTail = 0;
                }
            else
                {
                MasterOutgoingMsgReturnTail++;
                }
            ProcessTransmitMessageForReturn(ref MessagesToTransmit[index].ApplicationMessageToTransmit);
            return MessagesToTransmit[index];
            }
        else
            {
            // No data.  return a dummy
            return MessagesToTransmit[queueSize + 1];
            }
        }

    /// <summary>
    /// Copies the frame and application fragment prepared in AMsg into the slot at the outgoing
    /// head. The frame goes into Data, which a consumer of GetMasterTransmitMessage reads together
    /// with length. It also goes into the nested ApplicationMessageToTransmit, which
    /// ProcessTransmitMessageForReturn later decodes.
    /// </summary>
    private void QueueMessageForTransmission(ref ApplicationMessageToTransmit_t AMsg)
        {
        int newHead;
        int i;
        if (MasterOutgoingMsgReturnHead == queueSize)
            {
            newHead = 0;
            }
        else
            {
            newHead = MasterOutgoingMsgReturnHead + 1;
            }
        // One slot always stays unused so a full queue can be told apart from an empty one.
        if (newHead == MasterOutgoingMsgReturnTail)
            {
            return;
            } // the queue is full.  Drop data
        // FrameIndex is the count of frame octets that TransmitMessage wrote.
        MessagesToTransmit[MasterOutgoingMsgReturnHead].length = AMsg.FrameIndex;
        // store the frame
        for (i = 0; i < AMsg.FrameIndex; i++)
            {
            MessagesToTransmit[MasterOutgoingMsgReturnHead].Data[i] = MessagesToTransmit[MasterOutgoingMsgReturnHead].ApplicationMessageToTransmit.Frame[i] = AMsg.Frame[i];
            }
        // store the message properties
        MessagesToTransmit[MasterOutgoingMsgReturnHead].ApplicationMessageToTransmit.orig = AMsg.orig;
        MessagesToTransmit[MasterOutgoingMsgReturnHead].ApplicationMessageToTransmit.Source = AMsg.Source;
        MessagesToTransmit[MasterOutgoingMsgReturnHead].ApplicationMessageToTransmit.Destination = AMsg.Destination;
        MessagesToTransmit[MasterOutgoingMsgReturnHead].ApplicationMessageToTransmit.FrameIndex = AMsg.FrameIndex;
        MessagesToTransmit[MasterOutgoingMsgReturnHead].ApplicationMessageToTransmit.FragmentIndex = AMsg.FragmentIndex;

        // store the Application layer fragment
        for (i = 0; i < AMsg.FragmentIndex; i++)
            {
            MessagesToTransmit[MasterOutgoingMsgReturnHead].ApplicationMessageToTransmit.Fragment[i] = AMsg.Fragment[i];
            }
        // Let others know that an entry is ready for them
        MasterOutgoingMsgReturnHead = newHead;
        }

    /// <summary>
    /// Moving the head back to the tail discards every queued frame without touching their buffers.
    /// </summary>
    public void ClearTransmitQueue()
        {
        MasterOutgoingMsgReturnHead = MasterOutgoingMsgReturnTail;
        }

    /// <summary>
    /// Queues the current Frame of one build area; TransmitMessage calls this once per link frame.
    /// </summary>
    private void AddMessageToTransmitQueue(TransmitMessageIndex index)
        {
        QueueMessageForTransmission(ref ApplicationMessageToTransmit[(int)index]);
        }

    public void SetMonitorMode(bool monitor)
        {
        MonitorOnly = monitor;
        }

    // Routines beyond this point are replication of processing based upon requirements
    // of the DNP3 standard at the link and transport layers.  This is language specific for C#
    public DNP3()
        {
        // Allocates every frame, fragment and error buffer once: the frame buffers per channel,
        // queue slots 0 to queueSize, and the build areas. The dummy slots at queueSize + 1 get
        // only a zero length, plus the nested frame and fragment buffers from the last loop for
        // the outgoing queue.
        int i, j;
        for (i = 0; i < (int)Messages_enum.Number; i++)
            {
            Messages[i].Data = new byte[MaximumNumberOfMessages][];
            for (j = 0; j < MaximumNumberOfMessages; j++)
                {
                Messages[i].Data[j] = new byte[(int)TransportFrames_enum.MaxSize];
                }
            Messages[i].Errors = new DNPError[MaximumErrorCount];
            }

        for (i = 0; i < queueSize + 1; i++)
            {
            MsgReturn[i].ApplicationMessage = new byte[(int)ApplicationFragments_enum.MaxSize];
            MsgReturn[i].DataLinkMessage = new byte[(int)TransportFrames_enum.MaxSize];
            MsgReturn[i].Errors = new DNPError[MaximumErrorCount];
            MsgReturn[i].RecObjType = new ObjectTypes[(int)Messages_enum.MaxNumberOfObjects];
            MsgReturn[i].RecObjVariation = new short[(int)Messages_enum.MaxNumberOfObjects];
            MsgReturn[i].MessageOrigination = MessageOrigination_e.Unknown;
            MessagesToTransmit[i].Data = new byte[(int)TransportFrames_enum.MaxSize];
            }

        MsgReturn[queueSize + 1].DataLinkLength = 0;
        MessagesToTransmit[queueSize + 1].length = 0;

        for (i = 0; i < (int)TransmitMessageIndex.Number; i++)
            {
            ApplicationMessageToTransmit[i].Fragment = new byte[(int)ApplicationFragments_enum.MaxSize];
            ApplicationMessageToTransmit[i].Frame = new byte[(int)TransportFrames_enum.MaxSize];
            }

        for (i = 0; i <= queueSize + 1; i++)
            {
            MessagesToTransmit[i].ApplicationMessageToTransmit = new ApplicationMessageToTransmit_t();
            MessagesToTransmit[i].ApplicationMessageToTransmit.Frame = new byte[(int)TransportFrames_enum.MaxSize];
            MessagesToTransmit[i].ApplicationMessageToTransmit.Fragment = new byte[(int)ApplicationFragments_enum.MaxSize];
            }
        // Initialization of function operators
        LowAPFunctionCodeNames[0] = "Confirm";
        LowAPFunctionCodeNames[1] = "Read";
        LowAPFunctionCodeNames[2] = "Write";
        LowAPFunctionCodeNames[3] = "Select";
        LowAPFunctionCodeNames[4] = "Operate";
        LowAPFunctionCodeNames[5] = "Direct Operate";
        LowAPFunctionCodeNames[6] = "Direct Operate NR";
        LowAPFunctionCodeNames[7] = "Freeze";
        LowAPFunctionCodeNames[8] = "Freeze NR";
        LowAPFunctionCodeNames[9] = "Freeze and Clear";
        LowAPFunctionCodeNames[10] = "Freeze & Clear NR";
        LowAPFunctionCodeNames[11] = "Freeze at Time";
        LowAPFunctionCodeNames[12] = "Freeze at Time NR";
        LowAPFunctionCodeNames[13] = "Cold Restart";
        LowAPFunctionCodeNames[14] = "Warm Restart";
        LowAPFunctionCodeNames[15] = "Init Data";
        LowAPFunctionCodeNames[16] = "Init Appl";
        LowAPFunctionCodeNames[17] = "Start Appl";
        LowAPFunctionCodeNames[18] = "Stop Appl";
        LowAPFunctionCodeNames[19] = "Save Config";
        LowAPFunctionCodeNames[20] = "Enable Unsol\'ed";
        LowAPFunctionCodeNames[21] = "Disable Unsol\'ted";
        LowAPFunctionCodeNames[22] = "Assign Class";
        LowAPFunctionCodeNames[23] = "Delay Measurement";
        LowAPFunctionCodeNames[24] = "Record Current Time";
        LowAPFunctionCodeNames[25] = "Open File";
        LowAPFunctionCodeNames[26] = "Close File";
        LowAPFunctionCodeNames[27] = "Delete File";
        LowAPFunctionCodeNames[28] = "Get File Info";
        LowAPFunctionCodeNames[29] = "Authenticate File";
        LowAPFunctionCodeNames[30] = "Abort File";
        LowAPFunctionCodeNames[31] = "Activate Config";
        LowAPFunctionCodeNames[32] = "Authenticate Req";
        LowAPFunctionCodeNames[33] = "Authenticate Req NR";

        HighAPFunctionCodeNames[0] = "Response";
        HighAPFunctionCodeNames[1] = "Unsolicited";

        // Clears the link flags and empties both queues.
        Reinitialize();
        }

    /// <summary>
    /// Converts a time to the 6-octet DNP3 form: whole milliseconds since DNPBase, written least
    /// significant octet first, with any fraction truncated. For example, 1000 ms after the base
    /// gives E8 03 00 00 00 00. Only the low 48 bits are kept, and the DateTime Kind is not
    /// considered.
    /// </summary>
    public byte[] TimeToDNPTIme(ref DateTime thisTime)
        { // DNP time - 6 bytes, lsb first, of milliseconds after the base time
        byte[] DNPTime = new byte[6];

        TimeSpan ts = thisTime - DNPBase;

        long ms = (long)ts.TotalMilliseconds;
        for (int i = 0; i < 6; i++)
            {
            DNPTime[i] = (byte)(ms & 0xFF);
            ms >>= 8;
            }
        return DNPTime;
        }

    /// <summary>
    /// By-value overload for callers that do not hold a ref variable.
    /// </summary>
    public byte[] TimeToDNPTime(DateTime ThisTime)
        { // DNP time - 6 bytes, lsb first, of milliseconds after the base time
        return TimeToDNPTIme(ref ThisTime);
        }

    /// <summary>
    /// Clears only the per-fragment counters and keeps the link flags, so the link stays reset
    /// after a fragment finishes.
    /// </summary>
    private void PartiallyReinitializeOneMessage(ref Messages_t mp)
            {
            mp.FrameIndex = mp.FrameOctetIndex = mp.ErrorIndex = 0;
            }

    /// <summary>
    /// Full reset of a channel. With ResetLinkProcessed false, confirmed frames are reported with
    /// ConfirmBeforeReset until a reset link arrives.
    /// </summary>
    private void ReinitializeOneMessage(ref Messages_t mp)
        {
        mp.PriorMessageProcessed = mp.ResetLinkProcessed = mp.ExpectingACK = mp.ExpectingLinkStatus = false;
        mp.FrameIndex = mp.FrameOctetIndex = mp.ErrorIndex = 0;
        mp.MessageOrigination = MessageOrigination_e.Unknown;
        }

    // Initialize when the program first starts.  (The DNP3 standard requires the reset link function)
    public void Reinitialize()
        {
        // Only channel entries 0 to 2 are reset here.
        int i;
        for (i = 0; i < 3; i++)
            ReinitializeOneMessage(ref Messages[i]);

        IncomingMsgReturnHead = IncomingMsgReturnTail = 0;
        MasterOutgoingMsgReturnHead = MasterOutgoingMsgReturnTail = 0;
        // Until a request is parsed, responses without objects are labeled Device_profile.
        LastSentObject = ObjectTypes.Device_profile;
        }

    // A total message in DNP3 consists of 1 byte of synchronization, one byte of length, an 8 byte header (start, control, dest, source, CRC LSB, CRC MSB)
    // blocks of up to 16 bytes are followed by a 16 bit CRC (LSB, MSB)
    // The length includes the header and the CRC, but excludes the 2 synchronization bytes.  The byte count as declared by 'length'
    // therefore excludes 1 or 2 bytes that might be there if all data is synchronized correctly.  The formula is
    // length+5 is the Application layer length, length+1 is the transport layer length.,total size is application layer length+2 length+1+2
    private int TotalBytesInMessage(int length)
        {
        // Maps the link length octet to the number of octets on the wire, including the start
        // octets and all CRCs. Example: length 68 leaves 63 user octets; three full blocks add 3 *
        // 18 = 54 and the 15 left over add 17, so the total is 10 + 54 + 17 = 81. A length of 5 or
        // less means a header-only frame of 10 octets.
        int Sum = 10; // 5 bytes for application length and header crc; 2 bytes at start of message
        length -= 5;  // length of transport segment
        while (length > 16) // A 16 byte data body, plus 2 bytes of crc is next
            {
            Sum += 18; // includes 2 CRC bytes
            length -= 16;
            }
        // Exactly 16 remaining octets land here and add 18, the same as a full block.
        if (length > 0) // lower than 16 byte message gets an additional CRC in the message and length is the number of data bytes
            {
            Sum += length + 2;
            }
        return Sum;
        }

    //  provides a DNP3 polynomial based cyclic redundancy check insuring no synchronization error in the communications pipe or channel
    private int DNPCrc(ref byte[] Message, int StartIndex, int Count)
        {
        // Processes each octet least significant bit first. It shifts right and XORs with 0xA6BC
        // whenever the outgoing bit differs from the register bit, then complements the result. It
        // starts from 0 and covers Count octets from StartIndex. Callers store or read the result
        // low octet first, right after the covered range.
        int DNPCRC = 0;
        int EndIndex = StartIndex + Count;

        for (int idx = StartIndex; idx < EndIndex; idx++)
            {
            int octet = Message[idx] & 0xFF;
            for (int index = 0; index < 8; index++)
                {
                int crcCompare = (DNPCRC ^ octet) & 1;
                DNPCRC >>= 1;
                octet >>= 1;
                if (crcCompare == 1)
                    {
                    DNPCRC ^= 0xA6BC;
                    }
                }
            }
        return DNPCRC ^ 0xFFFF;
        }

    // ValidateCrc inspects both a calculated crc using the DNPCrc function and a crc that was
    // part of the message.  They match or the crc error bit is set and will return a false
    private bool ValidateCRC(ref Messages_t mp, int startIndex, int Count)
        {
        // Checks the Count octets from startIndex of the frame being assembled (Data[FrameIndex])
        // against the two CRC octets that follow them, low octet first. This only sets CRCError on
        // failure; ProcessCompleteFrame clears it at the start of each frame.
        int rc, errCrc;
        int crrcOffset = startIndex + Count;
        rc = DNPCrc(ref mp.Data[mp.FrameIndex], startIndex, Count);
        errCrc = (mp.Data[mp.FrameIndex][crrcOffset]) | (mp.Data[mp.FrameIndex][crrcOffset + 1] << 8);
        if (rc == errCrc)
            {
            return true;
            }
        else
            {
            mp.CRCError = true;
            return false;
            }
        }

    // fetch an integer from data usually to extract the destination and source
    private int IntFromByteArray(ref byte[] Data, int start, int count)
        {
        // Little-endian assembly, as in GetRange, using shifts. Callers cast the result to short,
        // so address 0xFFFD arrives as -3, and FinalizeReturnMessage casts it back to ushort 65533
        // for its broadcast test.
        int Sum = 0;
        int multiplier = 0;
        for (int i = 0; i < count; i++)
            {
            Sum |= (Data[start++] << multiplier);
            multiplier += 8;
            }
        return Sum;
        }

    // determine if the funciton field has a flag that's also set i.e. (80 and 80) is TRUE;   (00 and 80) is FALSE
    public bool AreSet(int data, int mask)
        {
        // Every bit of mask must be present: AreSet(0xC4, 0xC0) is true and AreSet(0x44, 0xC0) is
        // false.
        return (data & mask) == mask;
        }

    // Insert an error in the messages field.  The errors array is ordered by offset where the error was detected.
    // nth the DNP standard, a message can have many errors as long as it doesn't impede communication.  
    // Most often these are CRC errors.
    private void InsertError(ref Messages_t mp, DNPErrorCode ErrorCode, int offset)
        {
        // Keeps Errors sorted by offset using insertion sort; a new error with an equal offset
        // goes after the existing ones. Example: offsets 3 and 10 plus a new 8 give i = 1, 10
        // shifts right, and the result is 3, 8, 10. Once MaximumErrorCount errors are held, new
        // ones are dropped.
        if (mp.ErrorIndex < MaximumErrorCount)
            {
            int i;
            for (i = 0; i < mp.ErrorIndex; i++)
                {
                if (offset < mp.Errors[i].offset)
                    {
                    break;
                    }
                }
            mp.ErrorIndex++;
            for (int j = mp.ErrorIndex - 1; j > i; j--)
                {
                mp.Errors[j] = mp.Errors[j - 1];
                }
            mp.Errors[i].code = ErrorCode;
            mp.Errors[i].offset = offset;
            }
        }

    // Each transport segment (Data[x][10]) of DNP3 has a layer of CRC bytes.  Many messages are segmented into transport segments. 
    // The crc from each 16 byte segment is squeezed out and the data merged into an array for decoding the message.
    private void CompileApplicationMessage(ref MsgReturn_t MsgToReturn, ref Messages_t mp)
        {
        // Strips link headers, transport octets and block CRCs from every frame assembled so far
        // and concatenates the application bytes. ProcessMessageForReturn has already advanced
        // mp.FrameIndex, so the frame just completed is included.
        int Start;
        int StopDNP;
        int i;

        // Initialize Application length counter - number of data bytes from the start of Fragment[0] or Data[1]
        MsgToReturn.ApplicationLength = 0;

        // Reassembly happens only when frame 0 is header-only or carries FIR; otherwise
        // ApplicationLength stays 0.
        if (mp.Data[0][2] <= 5 || AreSet(mp.Data[0][10], (int)TransportHeader_e.FIR))
            {
            for (int nthSegment = 0; nthSegment < mp.FrameIndex; nthSegment++)
                {
                // The length octet minus control and addresses gives the user data size, including
                // the transport octet.
                int Length = mp.Data[nthSegment][2] - 5;
                int DNPStop = 10; // 8 byte header plus two byte CRC at the begining.  The 10th byte has TR/TFIR/TFIN
                // The first block starts after the transport octet at 10, so it yields at most 15
                // application bytes; later blocks yield up to 16.
                Start = (DNPStop + 1); // skip the transport header
                do
                    {
                    if (Length >= 16) // 16 bytes per block of data (no crc from the header)
                        {
                        StopDNP = DNPStop + 16;            // 10 byte message header plus 16 for data
                        Length -= 16;
                        }
                    else
                        {
                        // Example: a length octet of 20 gives Length 15 and StopDNP 25, so octets
                        // 11 to 24 are copied, which is 14 application bytes.
                        StopDNP = DNPStop + Length;
                        Length = 0;
                        }

                    for (i = Start; i < StopDNP; ++i)
                        {
                        MsgToReturn.ApplicationMessage[MsgToReturn.ApplicationLength++] = mp.Data[nthSegment][i];
                        }
                    // The next block starts past the 2 CRC octets; the first full block ends at
                    // 26, so the second block copies 28 through 43.
                    DNPStop = Start = StopDNP + 2; // skip crc found at end of above message
                    } while (Length > 0);  // if Length is left over, continue the mesage block from the previous messages
                }
            }
        }

    /// <summary>
    /// Completes an entry in the incoming queue. It derives the direction and broadcast flags,
    /// advances IncomingMsgReturnHead, and, when application bytes exist, parses the application
    /// header and object list. Msg is a ref to the slot written before the head moved, so parsing
    /// after the advance still fills the right entry.
    /// </summary>
    private void FinalizeReturnMessage(ref MsgReturn_t Msg)
        {
        Msg.DLFunction = Msg.DataLinkMessage[3];
        Msg.IsRequest = AreSet(Msg.DLFunction, (int)DataLinkControls.DIR);
        // Destination addresses 0xFFFD to 0xFFFF count as broadcast.
        Msg.IsToBroadcastAddress = ((ushort)Msg.Destination >= 0xFFFD);

        // Finalize pushing the messages onto the queue at index head
        if (IncomingMsgReturnHead == queueSize)
            {
            IncomingMsgReturnHead = 0;
            }
        else
            {
            IncomingMsgReturnHead++;
            }

        if (Msg.ApplicationLength > 0)
            {
            // Octet 0 is the application control and octet 1 the function code.
            Msg.ApplicationHeader = Msg.ApplicationMessage[0];
            int index = 1;
            Msg.AppFunction = (ApplicationFunction)Msg.ApplicationMessage[index];

            // The initial value must be set in the case of a slave message where the break is first.
            Msg.RecObjectTypeCount = 0;
            index += Msg.IsRequest ? 1 : 3; // Slave's don't have IIN field
                                            // The object type is optional in the case of a slave message
            if (index >= Msg.ApplicationLength)
                {
                // With no objects, requests are labeled Device_attribute and responses inherit the
                // object of the last request.
                Msg.SentObjType = Msg.IsRequest ? ObjectTypes.Device_attribute : LastSentObject;
                }
            else // At least one object type and variation follow
                {
                do
                    {
                    ObjectTypes TempObj = (ObjectTypes)Msg.ApplicationMessage[index];
                    int knownObj;
                    // Each object group is recorded once, with the variation of its first
                    // occurrence.
                    for (knownObj = 0; knownObj < Msg.RecObjectTypeCount; knownObj++)
                        if (Msg.RecObjType[knownObj] == TempObj) break;
                    if (knownObj == Msg.RecObjectTypeCount)
                        {
                        Msg.RecObjType[Msg.RecObjectTypeCount] = TempObj;
                        Msg.RecObjVariation[Msg.RecObjectTypeCount] = Msg.ApplicationMessage[index + 1];
                        Msg.RecObjectTypeCount++;
                        }
                    // Advances past the whole header and body. The loop ends when fewer than 4
                    // octets remain or MaxNumberOfObjects groups are stored. Example: a 5-octet
                    // read request with one all-points header moves index from 2 to 5, and the
                    // loop stops.
                    index += (OctetsToNextObjectHeader(ref Msg.ApplicationMessage, index, Msg.ApplicationLength, Msg.IsRequest, Msg.AppFunction));
                    } while ((index + 3 < Msg.ApplicationLength) && Msg.RecObjectTypeCount < (int)Messages_enum.MaxNumberOfObjects);
                // A request's first group is remembered so the response that follows gets the same
                // label.
                if (Msg.IsRequest)
                    LastSentObject = Msg.RecObjType[0];
                Msg.SentObjType = LastSentObject;
                }
            }
        }

    // This routine uses the same MsgReturn queue as messages received from the devices.  It essentially disassembles the output of
    // AddMessageToTransmitQueue() so the transmitted commands can be viewed.
    private static readonly Object TransmitQueueInsertionLock = new Object();

    /// <summary>
    /// Copies an outgoing frame into the incoming queue so it can be displayed like received
    /// traffic. Application bytes are taken from Fragment, skipping its 8-octet link header, and
    /// only on the frame marked FIN, which covers the whole fragment. The header CRC is recomputed,
    /// so a frame sent with an injected CRC error is shown with a crc error at offset 8.
    /// </summary>
    private void ProcessTransmitMessageForReturn(ref ApplicationMessageToTransmit_t TMsg)
            {
            // The lock object is static, so these insertions are serialized across all DNP3
            // instances.
            System.Threading.Monitor.Enter(TransmitQueueInsertionLock);
            // Process into the receive Queue
            MsgReturn[IncomingMsgReturnHead].MessageTime = "";
            MsgReturn[IncomingMsgReturnHead].MessageOrigination = TMsg.orig;
            MsgReturn[IncomingMsgReturnHead].ErrorCount = 0;
            MsgReturn[IncomingMsgReturnHead].Source = TMsg.Source;
            MsgReturn[IncomingMsgReturnHead].Destination = TMsg.Destination;
            for (int j = 0; j < TMsg.FrameIndex; j++)
                {
                MsgReturn[IncomingMsgReturnHead].DataLinkMessage[j] = TMsg.Frame[j];
                }
            // With DIR set, the frame is from the master, so the outstation is the destination;
            // otherwise it is the source.
            if (AreSet(MsgReturn[IncomingMsgReturnHead].DataLinkMessage[3], (int)DataLinkControls.DIR))
                {
                MsgReturn[IncomingMsgReturnHead].Outstation = MsgReturn[IncomingMsgReturnHead].Destination;
                }
            else
                {
                MsgReturn[IncomingMsgReturnHead].Outstation = MsgReturn[IncomingMsgReturnHead].Source;
                }

            MsgReturn[IncomingMsgReturnHead].DataLinkLength = TMsg.FrameIndex;
            // Ten octets is a header-only frame: start, length, control, two addresses and the
            // header CRC.
            if (TMsg.FrameIndex <= 10)
                {
                //** The app length is just the fragment length 
                // This is just a data link layer function
                MsgReturn[IncomingMsgReturnHead].TransportLength = MsgReturn[IncomingMsgReturnHead].ApplicationLength = 0;
                }
            else
                {
                MsgReturn[IncomingMsgReturnHead].TransportLength = 1;
                int transportHeader = MsgReturn[IncomingMsgReturnHead].TransportHeader = TMsg.Frame[10];
                if (AreSet(transportHeader, (int)TransportHeader_e.FIN))
                    {
                    // the fragment length has the header removed because it's being added automatically at transmission time
                    MsgReturn[IncomingMsgReturnHead].ApplicationLength = TMsg.FragmentIndex - 8;
                    System.Buffer.BlockCopy(TMsg.Fragment, 8, MsgReturn[IncomingMsgReturnHead].ApplicationMessage, 0, MsgReturn[IncomingMsgReturnHead].ApplicationLength);
                    }
                else
                    {
                    MsgReturn[IncomingMsgReturnHead].ApplicationLength = 0;
                    }
                }
            MsgReturn[IncomingMsgReturnHead].ErrorCount = 0;
            int CRC = DNPCrc(ref TMsg.Frame, 0, 8);
            int receivedCrc = TMsg.Frame[8] | (TMsg.Frame[9] << 8);
            if (CRC != receivedCrc)
                {
                MsgReturn[IncomingMsgReturnHead].ErrorCount = 1;
                MsgReturn[IncomingMsgReturnHead].Errors[0].code = DNPErrorCode.crc;
                MsgReturn[IncomingMsgReturnHead].Errors[0].offset = 8;
                }
            FinalizeReturnMessage(ref MsgReturn[IncomingMsgReturnHead]);
            System.Threading.Monitor.Exit(TransmitQueueInsertionLock);
            // Done with the message transfer
            }
        

    // Process the incoming buffer to perform error correction, store error information, etc., and return a sensible
    // exchange buffer without the crc's and diagnostic info
    private void ProcessMessageForReturn(ref Messages_t mp)
        {
        // Turns a completed frame into a queue entry. It copies the raw link frame, picks the
        // outstation, reassembles the application fragment when FIN is set, and copies the errors
        // gathered so far. It then rewinds the channel for the next frame.
        int i;
        int CurrentIndex;
        // Process into the Return Queue
        CurrentIndex = mp.FrameIndex++;
        // FrameIndex was just advanced past the completed frame at CurrentIndex, which
        // CompileApplicationMessage relies on to include that frame.
        MsgReturn[IncomingMsgReturnHead].MessageOrigination = mp.MessageOrigination;
        MsgReturn[IncomingMsgReturnHead].MessageTime = mp.MessageTime;
        MsgReturn[IncomingMsgReturnHead].Source = mp.Source;
        MsgReturn[IncomingMsgReturnHead].Destination = mp.Destination;
        MsgReturn[IncomingMsgReturnHead].CRCError = mp.CRCError;
        for (i = 0; i < mp.FrameOctetIndex; i++)
            {
            MsgReturn[IncomingMsgReturnHead].DataLinkMessage[i] = mp.Data[CurrentIndex][i];
            }
        if (AreSet(MsgReturn[IncomingMsgReturnHead].DataLinkMessage[3], (int)DataLinkControls.DIR))
            {
            MsgReturn[IncomingMsgReturnHead].Outstation = mp.Destination;
            }
        else
            {
            MsgReturn[IncomingMsgReturnHead].Outstation = mp.Source;
            }

        MsgReturn[IncomingMsgReturnHead].DataLinkLength = mp.FrameOctetIndex;
        if (mp.FrameOctetIndex <= 10)
            {
            //** The app length is just the fragment length
            // This is just a data link layer function
            MsgReturn[IncomingMsgReturnHead].TransportLength = MsgReturn[IncomingMsgReturnHead].ApplicationLength = 0;
            }
        else
            {
            MsgReturn[IncomingMsgReturnHead].TransportLength = 1;
            // Every caller already set mp.TransportHeader to this frame's octet 10, so both
            // assignments hold the same value.
            MsgReturn[IncomingMsgReturnHead].TransportHeader = mp.TransportHeader;
            mp.TransportHeader = mp.Data[CurrentIndex][10];
            // Frame 0 without FIR is recorded as a TransportFIR error at offset 10, before the
            // errors are copied below.
            if (!AreSet(mp.TransportHeader, (int)TransportHeader_e.FIR))
                {
                if (CurrentIndex == 0)
                    {
                    InsertError(ref mp, DNPErrorCode.TransportFIR, 10);
                    }
                }
            // Only the FIN frame reassembles the fragment; intermediate frames are reported with
            // no application bytes.
            if (AreSet(mp.TransportHeader, (int)TransportHeader_e.FIN))
                {
                CompileApplicationMessage(ref MsgReturn[IncomingMsgReturnHead], ref mp);
                }
            else
                {
                MsgReturn[IncomingMsgReturnHead].ApplicationLength = 0;
                }
            }
        // Errors accumulate across the frames of one fragment, so each entry carries every error
        // found since the fragment began.
        MsgReturn[IncomingMsgReturnHead].ErrorCount = mp.ErrorIndex;
        for (i = 0; i < mp.ErrorIndex; i++)
            {
            MsgReturn[IncomingMsgReturnHead].Errors[i] = mp.Errors[i];
            }

        FinalizeReturnMessage(ref MsgReturn[IncomingMsgReturnHead]);
        // Finishing a fragment, a header-only frame, or running out of frame buffers clears the
        // frame and error counters. Otherwise only the octet index rewinds, so the next frame is
        // assembled in Data[FrameIndex] and joins the same fragment.
        if (mp.FrameIndex >= MaximumNumberOfMessages || AreSet(mp.TransportHeader, (int)TransportHeader_e.FIN) || mp.FrameOctetIndex <= 10)
            PartiallyReinitializeOneMessage(ref mp);
        else
            mp.FrameOctetIndex = 0;
        }

    // Process a complete frame received from either device.
    // Includes processing link layer bits and horizontal parity bits
    // Stores all information in a return entry that will later by processed into a window display.
    private void ProcessCompleteFrame(ref Messages_t mp)
        {
        // Validates a fully received frame and applies the link rules before handing it to
        // ProcessMessageForReturn. Frames with both bits of 0x50 set are checked against the
        // reset-link state and the outstation's expected FCB, and master-side modes answer with
        // ACK or NACK through the Worker build area. Header-only frames update the link flags, and
        // longer frames get their block CRCs and transport sequence checked. Every path ends in
        // ProcessMessageForReturn, which rewinds FrameOctetIndex so ProcessInputStream starts a
        // new frame search.
        int i, j, k, Crcindex, subIndex;
        bool SendContinue = false;
        // CRCError is only ever set by ValidateCRC, so it must be cleared for each frame.
        mp.CRCError = false;
        // Can't ensure that the first message was directed here because the address hasn't been set
        if (!ValidateCRC(ref mp, 0, 8))
            {
            InsertError(ref mp, DNPErrorCode.crc, 8);
            }
        // Addresses are little-endian: the destination is at octets 4-5 and the source at 6-7.
        mp.Source = (short)IntFromByteArray(ref mp.Data[mp.FrameIndex], 6, 2);
        mp.Destination = (short)IntFromByteArray(ref mp.Data[mp.FrameIndex], 4, 2);
        // Registers the source as an outstation on first sight; the result is -1 when ten are
        // already known.
        int source = GetOutstationIndex(mp.Source);
        i = mp.Data[mp.FrameIndex][3];

        if (AreSet(i, 0x50)) // primary message with confirmed data or unconfirmed data
            {
            if (mp.ResetLinkProcessed) // Confirmation was send before the outstation address was recorded
                {
                // The value of NoAckConfirmedUserDataFlag is selected in outstation configuration.  Interoperability labs have differing perspectives
                // as to how to respond to this function.
                j = (int)DataLinkFunctionCodes.PRM0_Ack;
                if (operationalMode == onlineMode.Master_Mode
                    || operationalMode == onlineMode.Connect_Mode
                    || operationalMode == onlineMode.DualEndpointAsMaster_Mode)
                    {
                    if (!AreSet(i, (int)DataLinkControls.DIR) && (!NoAckConfirmedUserDataFlag)) // copy message and change direction bit
                        {
                        j |= (int)DataLinkControls.DIR;
                        // The reply swaps the addresses, going back from this frame's destination
                        // to its source; CreateDNPHeader takes source before destination.
                        CreateDNPHeader(TransmitMessageIndex.Worker, (byte)j, mp.Destination, mp.Source);
                        TransmitMessage(TransmitMessageIndex.Worker, false, mp.MessageOrigination);
                        }
                    }
                // The ACK above is already queued when the FCB is checked, so a frame with a
                // repeated FCB is acknowledged but recorded with BadFCB.
                if (source >= 0)
                    {
                    // Example: after registration or a reset, the expected state is FCBmask. A
                    // frame with FCB set matches and flips the expectation to 0, so the next frame
                    // must have FCB clear.
                    if ((i & FCBmask) == FCB[source].State) // the state bit is correct
                        {
                        FCB[source].State ^= FCBmask;
                        }
                    else
                        {
                        // The frame is recorded with this error, but its block CRCs and transport
                        // sequence are not checked.
                        InsertError(ref mp, DNPErrorCode.BadFCB, 3);
                        mp.TransportHeader = mp.Data[mp.FrameIndex][10];
                        ProcessMessageForReturn(ref mp);
                        return;
                        }
                    }
                }
            else
                {
                // Reset the link from an incoming message perspective:  signal to an application that a reset link query should be sent
                InsertError(ref mp, DNPErrorCode.ConfirmBeforeReset, 3);
                mp.TransportHeader = mp.Data[mp.FrameIndex][10];
                ProcessMessageForReturn(ref mp);
                // mp has been reinitialized don't process any more or the source address wont' be valid yet
                if (MonitorOnly)
                    {
                    // In monitor mode the link is marked reset, so later confirmed frames go
                    // through the FCB check instead of raising this error.
                    mp.ResetLinkProcessed = true;
                    }
                else
                    {
                    // process
                    if (AreSet(mp.TransportHeader, (int)TransportHeader_e.FIR))
                        {
                        // A NACK goes out only for the first frame of a fragment (FIR set), only
                        // in master-side modes, and only to frames with DIR clear.
                        if (operationalMode == onlineMode.Master_Mode
                            || operationalMode == onlineMode.Connect_Mode
                            || operationalMode == onlineMode.DualEndpointAsMaster_Mode)
                            {
                            j = (int)DataLinkFunctionCodes.PRM0_Nack;
                            if (!AreSet(i, (int)DataLinkControls.DIR)) // this is a message ack
                                {
                                j |= (int)DataLinkControls.DIR;
                                CreateDNPHeader(TransmitMessageIndex.Worker, (byte)j, mp.Destination, mp.Source);
                                TransmitMessage(TransmitMessageIndex.Worker, false, mp.MessageOrigination);
                                }
                            }
                        }
                    }
                return;
                }
            }
        // An ExpectedLength of 10 means a header-only link frame.
        if (mp.ExpectedLength <= 10) // This is a data link layer function
            {
            // The control octet is masked with FunctionCodeAndPRM, so only those bits select the
            // case.
            switch (i & (int)DataLinkControls.FunctionCodeAndPRM)
                {
                case (int)DataLinkFunctionCodes.PRM1_ResetLink:
                mp.ResetLinkProcessed = true;
                if (source >= 0)
                    {
                    // A reset link means the next confirmed frame from this outstation is expected
                    // with FCB set.
                    FCB[source].State = FCBmask;
                    }
                if (operationalMode == onlineMode.Master_Mode
                        || operationalMode == onlineMode.Connect_Mode
                        || operationalMode == onlineMode.DualEndpointAsMaster_Mode) // this is a message ack
                    {
                    j = (int)DataLinkFunctionCodes.PRM0_Ack;
                    if (!AreSet(i, (int)DataLinkControls.DIR))
                        {
                        j |= (int)DataLinkControls.DIR;
                        CreateDNPHeader(TransmitMessageIndex.Worker, (byte)j, mp.Destination, mp.Source);
                        // The ACK is built now but queued only after the reset frame itself has
                        // been recorded.
                        SendContinue = true;
                        }
                    }
                break;
                case (int)DataLinkFunctionCodes.PRM1_Request_Link_Status:
                mp.ExpectingLinkStatus = true;
                break;
                case (int)DataLinkFunctionCodes.PRM1_TestLink:
                mp.ExpectingACK = true;
                break;
                case (int)DataLinkFunctionCodes.PRM0_Ack:
                mp.ExpectingACK = false;
                break;
                case (int)DataLinkFunctionCodes.PRM0_Nack:
                InsertError(ref mp, DNPErrorCode.DataLinkNACK, 3);
                break;
                case (int)DataLinkFunctionCodes.PRM0_link_status:
                mp.ExpectingLinkStatus = false;
                break;
                case (int)DataLinkFunctionCodes.PRM0_Not_Supported:
                InsertError(ref mp, DNPErrorCode.DataLinkNotSupported, 3);
                break;
                }
            ProcessMessageForReturn(ref mp);
            if (SendContinue)
                {
                TransmitMessage(TransmitMessageIndex.Worker, false, mp.MessageOrigination);
                }
            return;
            }
        else // This is an application message
             // The following routine accumulates data form 
             // muliple incoming messages until it reaches the END transport layer bit or the 
             // processing routine runs off the end of the data segment.
            {
            // Checks each data block's CRC. Blocks start at 10 and span 16 data octets plus 2 CRC
            // octets, with the last block shorter. For an 81-octet frame the blocks are 10-25,
            // 28-43, 46-61 and 64-78, with the CRCs ending at 80.
            Crcindex = 10;
            while (Crcindex < mp.FrameOctetIndex)
                {
                subIndex = Crcindex + 16; // The end of the 16 byte block
                // When the block would reach the last two octets, it is shortened so that its CRC
                // is exactly the final pair.
                if (subIndex >= (mp.FrameOctetIndex - 1))
                    {
                    subIndex = mp.FrameOctetIndex - 2;
                    }
                if (!ValidateCRC(ref mp, Crcindex, subIndex - Crcindex))
                    {
                    InsertError(ref mp, DNPErrorCode.crc, subIndex);
                    }
                // A bad block is logged at its CRC offset, and checking continues with the next
                // block.
                Crcindex = subIndex + 2; // skip to next crc.  Truncate data and continue.
                }
            i = mp.Data[mp.FrameIndex][10];
            // Continuation frames must not carry FIR and must carry the previous frame's sequence
            // plus one, masked by SEQ so it wraps. mp.TransportHeader still holds the previous
            // frame's transport octet here and is overwritten just below.
            if (mp.FrameIndex > 0)
                {
                if (AreSet(i, (int)TransportHeader_e.FIR))
                    {
                    // FIR bit shouldn't be set off the first block
                    InsertError(ref mp, DNPErrorCode.TransportFIR, 10);
                    }
                k = (mp.TransportHeader + 1) & (int)TransportHeader_e.SEQ;
                if (k != (i & (int)TransportHeader_e.SEQ))
                    {
                    InsertError(ref mp, DNPErrorCode.TransportSEQ, 10);
                    }
                }
            mp.TransportHeader = (byte)i;
            ProcessMessageForReturn(ref mp);
            if (SendContinue)
                {
                TransmitMessage(TransmitMessageIndex.Worker, false, mp.MessageOrigination);
                }
            }
        }

    // The synchronous serial forms in the device turns the receive communications buffer off at the device if
    // the message exceeds a time length.  Clear out the partial message.
    public void Timeout(Messages_enum index)
        {
        // Drops a partially received frame and the errors gathered so far. Link flags and FCB
        // states are kept, and frames already stored for the fragment are overwritten from
        // Data[0].
        int I = (int)index;
        Messages[I].FrameIndex = 0;
        Messages[I].FrameOctetIndex = 0;
        Messages[I].ErrorIndex = 0;
        }

    /// <summary>
    /// Feeds raw bytes from one channel through a state machine driven by FrameOctetIndex. Octet 0
    /// must be 0x05 and octet 1 must be 0x64; octet 2 fixes the expected frame length, and the
    /// remaining octets accumulate until that length is reached and the frame is processed. Several
    /// frames in one call, or one frame split across calls, are both handled because processing
    /// rewinds FrameOctetIndex. Returns true if at least one frame completed during this call.
    /// </summary>
    public bool ProcessInputStream(Messages_enum index, ref byte[] msg, int length, string MessageTime, MessageOrigination_e Origin)
        {
        bool CompleteMessageReceived = false;
        int i = (int)index;
        for (int j = 0; j < length; j++)
            {
            switch (Messages[i].FrameOctetIndex)
                {
                case 0:
                // Bytes before a start octet are discarded, and Origin is recorded when a frame
                // starts.
                if (msg[j] == 0x05)
                    {
                    Messages[i].Data[Messages[i].FrameIndex][Messages[i].FrameOctetIndex++] = msg[j];
                    Messages[i].MessageOrigination = Origin;
                    }
                break;
                case 1:
                if (msg[j] == 0x64)
                    {
                    Messages[i].Data[Messages[i].FrameIndex][Messages[i].FrameOctetIndex++] = msg[j];
                    }
                else
                    {
                    // A wrong second octet drops the candidate, and searching resumes with the
                    // next byte.
                    Messages[i].FrameOctetIndex = 0;
                    }
                break;
                case 2:
                // The length octet is converted to the total wire length including CRCs; for
                // example, 5 becomes 10.
                Messages[i].ExpectedLength = TotalBytesInMessage(msg[j]);
                Messages[i].Data[Messages[i].FrameIndex][Messages[i].FrameOctetIndex++] = msg[j];
                break;
                default:
                Messages[i].Data[Messages[i].FrameIndex][Messages[i].FrameOctetIndex++] = msg[j];
                if (Messages[i].FrameOctetIndex >= Messages[i].ExpectedLength)
                    {
                    Messages[i].MessageTime = MessageTime;
                    ProcessCompleteFrame(ref Messages[i]);
                    CompleteMessageReceived = true;
                    }
                break;
                }
            }
        return CompleteMessageReceived;
        }

    /// <summary>
    /// Starts a message in a build area by writing the start octets, the control octet and the
    /// little-endian addresses into Fragment[0..7]. Octet 2, the length, is left for
    /// TransmitMessage. Setting FragmentIndex to 8 makes AddApplicationData append after the
    /// header, so the call order is CreateDNPHeader, any AddApplicationData calls, then
    /// TransmitMessage.
    /// </summary>
    public void CreateDNPHeader(TransmitMessageIndex index, byte DataLinkFunction, short source, short destination)
        {
        ApplicationMessageToTransmit[(int)index].FragmentIndex = 0;
        ApplicationMessageToTransmit[(int)index].Fragment[0] = 0x05;
        ApplicationMessageToTransmit[(int)index].Fragment[1] = 0x64;
        ApplicationMessageToTransmit[(int)index].Fragment[3] = DataLinkFunction;
        ApplicationMessageToTransmit[(int)index].Fragment[6] = (byte)(source & 0xFF);
        ApplicationMessageToTransmit[(int)index].Fragment[7] = (byte)((source >> 8) & 0xFF);
        ApplicationMessageToTransmit[(int)index].Fragment[4] = (byte)(destination & 0xFF);
        ApplicationMessageToTransmit[(int)index].Fragment[5] = (byte)((destination >> 8) & 0xFF);
        ApplicationMessageToTransmit[(int)index].Source = source;
        ApplicationMessageToTransmit[(int)index].Destination = destination;
        ApplicationMessageToTransmit[(int)index].FragmentIndex = 8;
        }

    /// <summary>
    /// Appends application bytes after the header. The limit also counts the 8 header octets: with
    /// FragmentIndex 8 and 100 bytes, MaximumApplicationSize must be at least 108. A rejected call
    /// appends nothing.
    /// </summary>
    public bool AddApplicationData(TransmitMessageIndex index, ref byte[] Data, int length)
        {
        if ((length + ApplicationMessageToTransmit[(int)index].FragmentIndex) > MaximumApplicationSize)
            return false;

        for (int i = 0; i < length; i++)
            {
            ApplicationMessageToTransmit[(int)index].Fragment[ApplicationMessageToTransmit[(int)index].FragmentIndex++] = Data[i];
            }
        return true;
        }

    /// <summary>
    /// Cuts the build area's fragment into link frames and queues each one. Each frame repeats the
    /// 8-octet header from Fragment with its own length octet and header CRC, then carries a
    /// transport octet and up to 249 application bytes in CRC-protected blocks of 16. CRCError
    /// flips one bit of each header CRC to produce frames that fail verification. Nothing is sent
    /// in monitor mode, and a build area without a full header is cleared and skipped.
    /// </summary>
    public byte TransmitMessage(TransmitMessageIndex index, bool CRCError, MessageOrigination_e FromWhere)
        {
        int BlockRemaining;
        int DNPStart = 8; // DNP message begins at fragment index of 8
        int Crcindex, ExpectedCRC, subIndex;
        int TransportHeader = 0;
        byte RetVal = 0;

        if (MonitorOnly)
            {
            // do nothing
            return 0;
            }
        // Don't bother queuing bad lengths
        if (ApplicationMessageToTransmit[(int)index].FragmentIndex < 8)
            {
            ApplicationMessageToTransmit[(int)index].FragmentIndex = 0;
            return 0;
            }

        ApplicationMessageToTransmit[(int)index].orig = FromWhere;
        // frameLength counts the application bytes still to send and drives the outer loop.
        int frameLength = ApplicationMessageToTransmit[(int)index].FragmentIndex - 8;
        do
            {
            ApplicationMessageToTransmit[(int)index].FrameIndex = 0;
            while (ApplicationMessageToTransmit[(int)index].FrameIndex < 8)
                {
                ApplicationMessageToTransmit[(int)index].Frame[ApplicationMessageToTransmit[(int)index].FrameIndex] =
                ApplicationMessageToTransmit[(int)index].Fragment[ApplicationMessageToTransmit[(int)index].FrameIndex];
                ApplicationMessageToTransmit[(int)index].FrameIndex++;
                }
            // The length octet covers control, addresses, the transport octet and the data, capped
            // at 255. For example, 300 application bytes give a first frame of length 255 carrying
            // 249 bytes, then a second of length 6 + 51 = 57.
            if (frameLength > 0)
                {
                subIndex = 6 + frameLength;
                if (subIndex > 255)
                    {
                    subIndex = 255;
                    }
                ApplicationMessageToTransmit[(int)index].Frame[2] = (byte)subIndex;
                subIndex -= 6;
                }
            else
                {
                subIndex = 0;
                // A header-only frame has length 5 and no transport octet or data blocks.
                ApplicationMessageToTransmit[(int)index].Frame[2] = 0x05;
                }

            // Each frame after the first of a confirmed user data message toggles the FCB bit.
            if ((DNPStart != 8) && ((ApplicationMessageToTransmit[(int)index].Frame[3] & (int)DataLinkControls.FunctionCodeAndPRM) == (int)DataLinkFunctionCodes.PRM1_Confirmed_User_Data))
                {
                ApplicationMessageToTransmit[(int)index].Frame[3] ^= (int)DataLinkControls.FCB; // toggle the FCB bit
                }


            // Crc Processing
            ExpectedCRC = DNPCrc(ref ApplicationMessageToTransmit[(int)index].Frame, 0, 8);
            // Flipping bit 0 gives a header CRC that fails every check, including the one in
            // ProcessTransmitMessageForReturn.
            if (CRCError)
                ExpectedCRC ^= 1;
            ApplicationMessageToTransmit[(int)index].Frame[ApplicationMessageToTransmit[(int)index].FrameIndex++] = (byte)(ExpectedCRC & 0xFF);
            ApplicationMessageToTransmit[(int)index].Frame[ApplicationMessageToTransmit[(int)index].FrameIndex++] = (byte)((ExpectedCRC >> 8) & 0xFF);
            if (frameLength > 0)
                {
                // The first frame carries FIR; each later frame derives its transport octet from
                // the previous one by masking with 0xBF and adding one.
                if (DNPStart == 8)
                    {
                    TransportHeader = (int)TransportHeader_e.FIR;
                    }
                else
                    {
                    TransportHeader &= 0xBF;
                    TransportHeader++;
                    }
                // FIN goes on the frame whose remaining application bytes all fit, which means 249
                // or fewer.
                if (frameLength <= 249)
                    {
                    TransportHeader |= (int)TransportHeader_e.FIN;
                    }
                Crcindex = ApplicationMessageToTransmit[(int)index].FrameIndex;
                ApplicationMessageToTransmit[(int)index].Frame[ApplicationMessageToTransmit[(int)index].FrameIndex++] = (byte)TransportHeader;
                // The first block shares its 16 octets with the transport octet, leaving 15
                // application bytes; later blocks take 16.
                BlockRemaining = 15;
                while (subIndex-- > 0)
                    {
                    frameLength--;
                    ApplicationMessageToTransmit[(int)index].Frame[ApplicationMessageToTransmit[(int)index].FrameIndex++] = ApplicationMessageToTransmit[(int)index].Fragment[DNPStart++];
                    if (--BlockRemaining <= 0)
                        {
                        ExpectedCRC = DNPCrc(ref ApplicationMessageToTransmit[(int)index].Frame, Crcindex, ApplicationMessageToTransmit[(int)index].FrameIndex - Crcindex);
                        ApplicationMessageToTransmit[(int)index].Frame[ApplicationMessageToTransmit[(int)index].FrameIndex++] = (byte)(ExpectedCRC & 0xFF);
                        ApplicationMessageToTransmit[(int)index].Frame[ApplicationMessageToTransmit[(int)index].FrameIndex++] = (byte)((ExpectedCRC >> 8) & 0xFF);
                        Crcindex = ApplicationMessageToTransmit[(int)index].FrameIndex;
                        BlockRemaining = 16;
                        }
                    }
                // A trailing partial block gets its own CRC. Example: 20 application bytes put the
                // transport octet and 15 bytes in 10-25, a CRC at 26-27, 5 bytes at 28-32 and a
                // CRC at 33-34. That is 35 octets in all, matching TotalBytesInMessage(26).
                if (Crcindex != ApplicationMessageToTransmit[(int)index].FrameIndex)
                    {
                    ExpectedCRC = DNPCrc(ref ApplicationMessageToTransmit[(int)index].Frame, Crcindex, ApplicationMessageToTransmit[(int)index].FrameIndex - Crcindex);
                    ApplicationMessageToTransmit[(int)index].Frame[ApplicationMessageToTransmit[(int)index].FrameIndex++] = (byte)(ExpectedCRC & 0xFF);
                    ApplicationMessageToTransmit[(int)index].Frame[ApplicationMessageToTransmit[(int)index].FrameIndex++] = (byte)((ExpectedCRC >> 8) & 0xFF);
                    }
                }

            // Now that the data has been loaded, queue the frame
            AddMessageToTransmitQueue(index);
            } while (frameLength > 0);
        return RetVal;
        }

    /// <summary>
    /// Names the link function from the control octet masked with FunctionCodeAndPRM; unlisted
    /// codes are shown as two hex digits.
    /// </summary>
    public string DataLinkFunctionName(ref MsgReturn_t mr)
        {
        int DataLinkFunction = mr.DataLinkMessage[3];
        DataLinkFunction &= (int)DataLinkControls.FunctionCodeAndPRM;

        switch (DataLinkFunction)
            {
            case (int)DataLinkFunctionCodes.PRM1_ResetLink:
            return "Reset Link";
            case (int)DataLinkFunctionCodes.PRM1_TestLink:
            return "Test Link";
            case (int)DataLinkFunctionCodes.PRM1_Confirmed_User_Data:
            return "Confirmed User Data";
            case (int)DataLinkFunctionCodes.PRM1_Unconfirmed_User_Data:
            return "Unconfirmed User Data";
            case (int)DataLinkFunctionCodes.PRM1_Request_Link_Status:
            return "Request Link Status";
            case (int)DataLinkFunctionCodes.PRM0_Ack:
            return "ACK";
            case (int)DataLinkFunctionCodes.PRM0_Nack:
            return "NACK";
            case (int)DataLinkFunctionCodes.PRM0_link_status:
            return "Link Status";
            case (int)DataLinkFunctionCodes.PRM0_Not_Supported:
            return "Not Supported";
            default:
            return ("Unknown [" + DataLinkFunction.ToString("X2") + "]");
            }
        }

    public string DataLinkControlText(ref MsgReturn_t mr)
        {
        int datalinkcontrol = mr.DataLinkMessage[3];
        string displayMessage = "DIR:" + (AreSet(datalinkcontrol, (int)DataLinkControls.DIR) ? "1" : "0") + " PRM:" + (AreSet(datalinkcontrol, (int)DataLinkControls.PRM) ? "1" : "0") +
                                " FCV:" + (AreSet(datalinkcontrol, (int)DataLinkControls.FCV) ? "1" : "0");
        // FCB is shown only when FCV is set.
        if (AreSet(datalinkcontrol, (int)DataLinkControls.FCV))
            {
            displayMessage += (" FCB:" + (AreSet(datalinkcontrol, (int)DataLinkControls.FCB) ? "1" : "0"));
            }
        return displayMessage;
        }

    /// <summary>
    /// SEQ is shown as the masked number rather than as bits.
    /// </summary>
    public string TransportHeadertext(int th)
        {
        return ("FIN:" + (AreSet(th, (int)TransportHeader_e.FIN) ? "1" : "0") + " FIR:" + (AreSet(th, (int)TransportHeader_e.FIR) ? "1" : "0") + " SEQ:" + ((th & (int)TransportHeader_e.SEQ).ToString()));
        }

    /// <summary>
    /// Maps the four freeze codes to Local or Global; any other function returns NotAFreeze.
    /// </summary>
    public FreezeType isFreeze(ApplicationFunction apFunc)
        {
        switch (apFunc)
            {
            case ApplicationFunction.Freeze:
            case ApplicationFunction.Freeze_Clear:
            return FreezeType.Local;

            case ApplicationFunction.Freeze_NR:
            case ApplicationFunction.Freeze_Clear_NR:
            return FreezeType.Global;
            }
        return FreezeType.NotAFreeze;
        }

    /// <summary>
    /// Low codes index LowAPFunctionCodeNames directly, and the range from Response up indexes
    /// HighAPFunctionCodeNames from 0. Codes between the two ranges are shown as Unassigned with
    /// their number.
    /// </summary>
    public string ApplicationFuntionCodeName(int func)
        {
        if (func <= (int)ApplicationFunction.Highest_Function_Under_129)
            {
            return LowAPFunctionCodeNames[func];
            }
        else if (func >= (int)ApplicationFunction.Response && func <= (int)ApplicationFunction.Highest_Function)
            {
            return (HighAPFunctionCodeNames[func - (int)ApplicationFunction.Response]);
            }
        else
            {
            return ("Unassigned (" + func.ToString() + ")");
            }
        }

    public string ApplicationControlOctettext(int ah)
        {
        return ("FIR:" + (AreSet(ah, (int)ApplicationHeader_enum.FIR) ? "1" : "0") + " FIN:" + (AreSet(ah, (int)ApplicationHeader_enum.FIN) ? "1" : "0") + " CON:" + (AreSet(ah, (int)ApplicationHeader_enum.CON) ? "1" : "0") +
                 " UNS:" + (AreSet(ah, (int)ApplicationHeader_enum.UNS) ? "1" : "0") + " SEQ:" + ((ah & (int)ApplicationHeader_enum.SEQ).ToString()));
        }

    // Return a string for the operation of the packet for message labeling demo purposes
    public string DeduceMessageName(MsgReturn_t mr)
        {
        // Builds a label from the deepest layer the entry has. Entries without application bytes
        // get the link function name, and non-final frames get a fixed text. Otherwise the label
        // is the application function name, followed by the object groups found unless the message
        // is unsolicited.
        string retVal;

        if (mr.ApplicationLength <= 0)
            {
            // there is not a DNP3 application layer so display the data link layer function
            return DataLinkFunctionName(ref mr);
            }
        else
            {
            // This is an application message
            if (!AreSet(mr.TransportHeader, (int)TransportHeader_e.FIN))
                {
                return "Not final transport block";
                }
            else
                {
                retVal = mr.AppFunction.ToString();
                if (!AreSet(mr.ApplicationHeader, (int)ApplicationHeader_enum.UNS))
                    {
                    if (mr.RecObjectTypeCount > 0)
                        {
                        retVal = retVal + ": " + mr.RecObjType[0].ToString();
                        int i;
                        // The middle groups are joined with commas, and the last is joined with "
                        // and ": three groups A, B and C give "F: A, B and C". When the loop ends
                        // with i equal to 3, " and more" is appended instead.
                        for (i = 1; i < mr.RecObjectTypeCount - 1; i++)
                            {
                            retVal = retVal + ", " + mr.RecObjType[i].ToString();
                            }
                        if (i == 3)
                            {
                            retVal += " and more";
                            }
                        else if (mr.RecObjectTypeCount > 1)
                            {
                            retVal = retVal + " and " + mr.RecObjType[i].ToString();
                            }
                        }
                    }
                }
            }
        return retVal;
        }

    /// <summary>
    /// A message counts as unsolicited when DIR is clear, the transport frame is final, and UNS is
    /// set in the application control octet.
    /// </summary>
    public bool IsUnsolicitedMessage(ref MsgReturn_t mr)
        {
        if (AreSet(mr.DataLinkMessage[3], (int)DataLinkControls.DIR))
            return false;
        else if (!AreSet(mr.TransportHeader, (int)TransportHeader_e.FIN))
            return false;
        else
            return AreSet(mr.ApplicationHeader, (int)ApplicationHeader_enum.UNS);
        }
    }
