/*
 * Declares the shared vocabulary of a DNP3 protocol tool as enums and plain structs, with no
 * methods of its own. Several enums give byte offsets into a received frame (data-link fields,
 * then the transport header, application header, function code and IIN). Others give bit masks for
 * the control, header, flag and IIN octets, which callers apply with bitwise AND. Further enums
 * number DNP3 object groups, variations, qualifiers and function codes, and the structs carry
 * frames, parsed results, file-transfer objects and per-outstation simulation state. The remaining
 * constants size buffers, event queues, trend plots and layout; most types sit in the global
 * namespace, the simulation and import types inside DNPStack.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

using DNPStack;

/// <summary>
/// Variations of object group 34 (ObjectTypes.Analog_deadband). As in most variation enums here, 0
/// is Any_variation, the DNP3 value a request uses to let the responder pick the variation.
/// </summary>
public enum Analog_deadband_variations
{
    Any_variation = 0,
    NoFlag_16_bit = 1,
    NoFlag_32_bit = 2,
    NoFlag_float = 3
}

/// <summary>
/// Flag octet masks for analog points. Bits 1 to 16 match Binary_flag_bits and Counter_flag_bits;
/// only 32 and 64 differ by point type. Example: flags 0x21 mean Online and OverRange.
/// </summary>
public enum Analog_flag_bits
{
    Online = 1,
    Restart = 2,
    CommLost = 4,
    RemoteForced = 8,
    LocalForced = 16,
    OverRange = 32,
    ReferenceError = 64
}

public enum Analog_input_event_variations
{
    Any_variation = 0,
    No_time_32_bit = 1,
    No_time_16_bit = 2,
    Time_32_bit = 3,
    Time_16_bit = 4,
    No_Time_float = 5,
    No_time_double = 6,
    Time_float = 7,
    Time_double = 8
}

public enum Analog_input_variations
{
    Any_variation = 0,
    Flag_32_bit = 1,
    Flag_16_bit = 2,
    NoFlag_32_bit = 3,
    NoFlag_16_bit = 4,
    Flag_float = 5,
    Flag_double_float = 6
}

public enum Analog_output_status_variations
{
    Any_variation = 0,
    Flag_32_bit = 1,
    Flag_16_bit = 2,
    Flag_float = 3,
    Flag_double_float = 4
}

/// <summary>
/// MaxSize is three octets larger than MaxApplFragmentSize (2051 against 2048). Number (10) and
/// MinimumSpaceForAnEvent (20) are unrelated constants sharing this enum, so cast each to int on
/// its own.
/// </summary>
public enum ApplicationFragments_enum
{
    MaxApplFragmentSize = 2048,
    MaxSize = 2051,
    MinimumSpaceForAnEvent = 20,
    Number = 10
}

/// <summary>
/// Codes 0 to 33 are requests and 129 and 130 are responses; nothing is defined from 34 to 128.
/// Highest_Function_Under_129 aliases Authenticate_Req_NR and Highest_Function aliases
/// Unsolicited_Response. A listed code therefore satisfies value &lt;= 33 or 129 &lt;= value &lt;=
/// 130, and Undefined (131) sits just past the top. Because two names share each of 33 and 130,
/// ToString on those values may return either name.
/// </summary>
public enum ApplicationFunction
{
    Confirm = 0,
    Read = 1,
    Write = 2,
    Select = 3,
    Operate = 4,
    Direct_Operate = 5,
    Direct_Operate_NR = 6,
    Freeze = 7,
    Freeze_NR = 8,
    Freeze_Clear = 9,
    Freeze_Clear_NR = 10,
    Freeze_At_Time = 11,
    Freeze_at_Time_NR = 12,
    Cold_Restart = 13,
    Warm_Restart = 14,
    Init_Data = 15,
    Init_Appl = 16,
    Start_Appl = 17,
    Stop_Appl = 18,
    Save_Config = 19,
    Enable_Unsolicited = 20,
    Disable_Unsolicited = 21,
    Assign_Class = 22,
    Delay_Measure = 23,
    Record_Current_Time = 24,
    Open_File = 25,
    Close_file = 26,
    Delete_file = 27,
    Get_File_Info = 28,
    Authenticate_File = 29,
    Abort_File = 30,
    Activate_Config = 31,
    Authenticate_Req = 32,
    Authenticate_Req_NR = 33,
    Highest_Function_Under_129 = 33,
    Response = 129,
    Unsolicited_Response = 130,
    Highest_Function = 130,
    Undefined = 131
}

/// <summary>
/// Masks for the application control octet plus positions in a frame. Example: 0xC3 has FIR and FIN
/// set, CON and UNS clear, and sequence 0xC3 &amp; SEQ = 3. HeaderIndex, FunctionCodeIndex and
/// IINIndex (11, 12, 13) follow TransportHeader_e.HeaderIndex (10). In DNP3 only responses carry
/// the IIN octets at IINIndex.
/// </summary>
public enum ApplicationHeader_enum
{
    FIR = 0x80,
    FIN = 0x40,
    CON = 0x20,
    UNS = 0x10,
    SEQ = 0x0F,
    HeaderIndex = 11,
    FunctionCodeIndex = 12,
    IINIndex = 13
}

/// <summary>
/// IIN flags as one 16-bit value: bits 0 to 7 form its low octet and bits 8 to 13 its high octet.
/// Example: 0x0090 is Device_Restart | Need_time.
/// </summary>
public enum ApplicationIIN
{
    Broadcast = 1 << 0,
    Class_1 = 1 << 1,
    Class_2 = 1 << 2,
    Class_3 = 1 << 3,
    Need_time = 1 << 4,
    Local_Control = 1 << 5,
    Device_Trouble = 1 << 6,
    Device_Restart = 1 << 7,
    No_Func_Code_Support = 1 << 8,
    Object_Unknown = 1 << 9,
    Parameter_Error = 1 << 10,
    Buffer_Overflow = 1 << 11,
    Already_Executing = 1 << 12,
    Config_Corrupt = 1 << 13
}

/// <summary>
/// Device_Restart_index (7) is the bit number of ApplicationIIN.Device_Restart, so 1 &lt;&lt; 7
/// equals that flag.
/// </summary>
public enum ApplicationIINIndex
{
    Device_Restart_index = 7
}

/// <summary>
/// Assigning this struct copies Source, Destination, the indices and orig. Frame and Fragment stay
/// references, so both copies write into the same buffers. In a default instance both arrays are
/// null until allocated.
/// </summary>
public struct ApplicationMessageToTransmit_t
{
    public byte[] Frame;
    public byte[] Fragment;
    public short Source;
    public short Destination;
    public int FrameIndex;
    public int FragmentIndex;
    public MessageOrigination_e orig;
}

/// <summary>
/// Values of the DNP3 qualifier octet; each name gives the width of the start/stop, count or index
/// fields that follow. Example: 0x01 with start 0 and stop 9 addresses the inclusive range 0 to 9,
/// ten points. Invalid (0xff) lies outside the listed codes.
/// </summary>
public enum ApplicationQualifierCodes
{
    StartStop1Octet = 0x00,
    StartStop2Octets = 0x01,
    StartStop4Octets = 0x02,
    All = 0x06,
    Count1Octet = 0x07,
    Count2Octets = 0x08,
    Count4Octets = 0x09,
    List1Octet = 0x17,
    List2Octets = 0x28,
    CountOfObjects = 0x5b,
    Invalid = 0xff
}

public enum Authentication_variations
{
    Any_variation = 0,
    Challenge = 1,
    Reply = 2,
    Aggressive_request = 3,
    Session_key_status_request = 4,
    Session_key_status = 5,
    Session_key_change = 6,
    Error = 7,
    User_certificate = 8,
    Mac = 9,
    User_status_change = 10,
    Update_key_change_request = 11,
    Update_key_change_reply = 12,
    Update_key = 13,
    Update_key_change_signature = 14,
    Update_key_change_confirmation = 15
}

/// <summary>
/// State (192 = 0xC0) covers the two top bits rather than one flag. Example: flags 0x81 give
/// Online, and 0x81 &amp; State = 0x80.
/// </summary>
public enum Binary_flag_bits
{
    Online = 1,
    Restart = 2,
    CommLost = 4,
    RemoteForced = 8,
    LocalForced = 16,
    ChatterFilter = 32,
    State = 192
}

public enum Binary_input_event_variations
{
    Any_variation = 0,
    With_flags = 1,
    With_time = 2,
    With_relative_time = 3
}

public enum Binary_input_variations
{
    Any_variation = 0,
    Packed = 1,
    With_flags = 2
}

public enum CROB_Op_Type
{
    Null = 0,
    Pulse_on = 1,
    Pulse_off = 2,
    Latch_on = 3,
    Latch_off = 4
}

/// <summary>
/// The control-code octet holds a CROB_Op_Type in its low nibble (Op_type), with the higher bits as
/// flags. Example: 0x41 gives 0x41 &amp; Op_type = 1 (Pulse_on) with Close; 0x83 is Latch_on with
/// Trip. CROB_Op_Type values 0 to 4 all fit in the nibble.
/// </summary>
public enum CROB_mask_bits
{
    Op_type = 0x0F,
    QU = 0x10,
    CR = 0x20,
    Close = 0x40,
    Trip = 0x80
}

public enum CROB_variations
{
    Any_variation = 0,
    Command = 1,
    Pattern_control_block = 2,
    Pattern_mask = 3
}

enum ConnectionListeningState
{
    Inactive = 0,
    Active = 1,
    Waiting = 2
}

/// <summary>
/// Maximum_value aliases Out_of_range (12), so the check status &lt;= Maximum_value accepts every
/// listed code.
/// </summary>
public enum ControlStatusCodes
{
    Success = 0,
    Timeout = 1,
    No_Select = 2,
    Format_error = 3,
    Not_supported = 4,
    Already_active = 5,
    Hardware_error = 6,
    Local = 7,
    Too_many_objs = 8,
    Not_authorized = 9,
    Automation_inhibited = 10,
    Processing_limited = 11,
    Out_of_range = 12,
    Maximum_value = 12
}

public enum Counter_flag_bits
{
    Online = 1,
    Restart = 2,
    CommLost = 4,
    RemoteForced = 8,
    LocalForced = 16,
    Rollover = 32,
    Discontinuity = 64
}

/// <summary>
/// Each NoFlag variation is its Flag counterpart plus 4: Flag_32_bit (1) pairs with NoFlag_32_bit
/// (5), and Flag_16_bit_delta (4) with NoFlag_16_bit_delta (8).
/// </summary>
public enum Counter_variations
{
    Any_variation = 0,
    Flag_32_bit = 1,
    Flag_16_bit = 2,
    Flag_32_bit_delta = 3,
    Flag_16_bit_delta = 4,
    NoFlag_32_bit = 5,
    NoFlag_16_bit = 6,
    NoFlag_32_bit_delta = 7,
    NoFlag_16_bit_delta = 8
}

public struct DNPError
{
    public DNPErrorCode code;
    public int offset;
}

/// <summary>
/// MaxErrorsinStructure (10) is a separate limit, not an error kind; no code uses 7 to 9.
/// </summary>
public enum DNPErrorCode
{
    crc = 0,
    ConfirmBeforeReset = 1,
    BadFCB = 2,
    DataLinkNotSupported = 3,
    DataLinkNACK = 4,
    TransportFIR = 5,
    TransportSEQ = 6,
    MaxErrorsinStructure = 10
}

/// <summary>
/// Masks for the data-link control octet. FunctionCodeAndPRM is PRM | Function_Code_Mask (0x40 |
/// 0x0F), which keeps DIR, FCB and FCV out of a function-code comparison. Example: control 0xC4
/// &amp; 0x4F = 0x44, which is DataLinkFunctionCodes.PRM1_Unconfirmed_User_Data.
/// </summary>
public enum DataLinkControls
{
    DIR = 0x80,
    PRM = 0x40,
    FCB = 0x20,
    FCV = 0x10,
    Function_Code_Mask = 0x0F,
    FunctionCodeAndPRM = 0x4F
}

/// <summary>
/// The PRM1 codes include the PRM bit (0x40) and the PRM0 codes do not. Compare them against
/// control &amp; FunctionCodeAndPRM rather than the bare low nibble; the secondary codes 0, 1, 11
/// and 15 then cannot collide with the primary ones.
/// </summary>
public enum DataLinkFunctionCodes
{
    PRM1_ResetLink = 0x40,
    PRM1_TestLink = 0x42,
    PRM1_Confirmed_User_Data = 0x43,
    PRM1_Unconfirmed_User_Data = 0x44,
    PRM1_Request_Link_Status = 0x49,
    PRM0_Ack = 0,
    PRM0_Nack = 1,
    PRM0_link_status = 11,
    PRM0_Not_Supported = 15,
    Undefined = 63
}

/// <summary>
/// Offsets into a data-link frame: one-octet fields at 0 to 3, then the two-octet Destination and
/// Source at 4 and 6, with the header ending at HeaderLength (8). The transport header at index 10
/// leaves two octets after that, the header CRC in DNP3 framing. DNP3 addresses are little-endian,
/// so octets 0x04 0x00 at index 4 give destination 4. MaxFrameSize (292) equals
/// TransportFrames_enum.MaxSize and TransportHeader_e.MaximumSize.
/// </summary>
public enum DataLink_enum
{
    Start0x05 = 0,
    Start0x64 = 1,
    Length = 2,
    Control = 3,
    Destination = 4,
    Source = 6,
    HeaderLength = 8,
    MaxFrameSize = 292
}

/// <summary>
/// Variations of group 0 (ObjectTypes.Device_attribute). The declaration order is not numeric, and
/// 244, 251 and 253 are absent, so treat the values as a sparse set rather than a contiguous range.
/// </summary>
public enum Device_Attribute_Variations
{
    Nothing = 0,
    SA_Version = 209,
    SS_per_association = 210,
    Users_Attributes = 211,
    Master_DataSet_Prototypes = 212,
    Outstation_DataSet_Prototypes = 213,
    Master_Datasets = 214,
    Outstation_Datasets = 215,
    Max_CROB = 216,
    Local_Timing_Accuracy = 217,
    Time_Accuracy_Duration = 218,
    Support_Analog_Output_Events = 219,
    Max_AO_Index = 220,
    Support_Binary_Output_Events = 222,
    Max_CROB_Index = 223,
    Support_Frozen_Counter_Events = 225,
    Number_of_AOs = 221,
    Number_of_CROBs = 224,
    Support_Frozen_Counters = 226,
    Support_Counter_Events = 227,
    Max_Counter_Index = 228,
    Number_of_Counters = 229,
    Support_Frozen_Analogs = 230,
    Support_Analog_Input_Events = 231,
    Max_Analog_Input_Index = 232,
    Number_of_Analog_Inputs = 233,
    Support_Double_Events = 234,
    Maximum_Double_Index = 235,
    Number_of_Doubles = 236,
    Support_Binary_Events = 237,
    Maximum_Binary_Index = 238,
    Number_of_Binaries = 239,
    Max_Transmit_Fragment_size = 240,
    Max_Receive_Fragment_size = 241,
    Software_Version = 242,
    Hardware_Version = 243,
    Location = 245,
    Number = 246,
    Device_Name = 247,
    Serial_Number = 248,
    Subset_Level = 249,
    Product_name_and_model = 250,
    Manufacturers_Name = 252,
    All_Attributes = 254,
    List_of_supported_attributes = 255
}

public enum Device_Attribute_type
{
    ASCII_Attribute = 1,
    UINT_Attribute = 2
}

enum DualEndpointState_e
{
    Disconnected = 0,
    Connected = 1,
    Communicating = 2
}

public struct FCB_t
{
    public int State;
    public int Address;
}

/// <summary>
/// Creation time is split into 32 low and 16 high bits. Rebuild it as
/// ((long)(ushort)TimeOfCreationHigh16Bits &lt;&lt; 32) | (uint)TimeOfCreationLow32Bits so the
/// signed field types do not sign-extend. The field widths sum to 2+2+4+2+2+4+4+2+2+2 = 26, which
/// is File_Variations.SizeOfVariation3WithoutFileName. The runtime may pad the struct in memory, so
/// serialize field by field.
/// </summary>
public struct File_Group_70_Variation_3
{
    public short FileNameStringOffset;
    public short FileNameStringSize;
    public int TimeOfCreationLow32Bits;
    public short TimeOfCreationHigh16Bits;
    public short Permissions;
    public int AuthenticationKey;
    public int FileSize;
    public short OperationalMode;
    public short MaximumBlockSize;
    public short RequestID;
}

/// <summary>
/// Field widths 4+4+2+2+1 = 13, matching File_Variations.SizeOfVariation4.
/// </summary>
public struct File_Group_70_Variation_4
{
    public int FileHandle;
    public int FileSize;
    public short MaximumBlockSize;
    public short RequestID;
    public byte StatusCode;
}

/// <summary>
/// The two ints give SizeOfVariation5WithoutData (8); any block data follows them on the wire.
/// </summary>
public struct File_Group_70_Variation_5
{
    public int FileHandle;
    public int BlockNumber;
}

/// <summary>
/// Adds a status octet to the variation 5 header: 4+4+1 = 9, matching SizeOfVariation6.
/// </summary>
public struct File_Group_70_Variation_6
{
    public int FileHandle;
    public int BlockNumber;
    public byte StatusCode;
}

/// <summary>
/// Field widths 2+2+2+4+4+2+2+2 = 20, matching SizeOfVariation7WithoutFileName; the file name
/// follows.
/// </summary>
public struct File_Group_70_Variation_7
{
    public short FileNameStringOffset;
    public short FileNameStringSize;
    public short FileType;
    public int FileSize;
    public int TimeOfCreationLow32Bits;
    public short TimeOfCreationHigh16Bits;
    public short Permissions;
    public short RequestID;
}

public enum File_Operational_Mode
{
    Null = 0,
    Read = 1,
    Write = 2,
    Append = 3
}

public enum File_Status_Code
{
    Success = 0,
    Permission_Denied = 1,
    Invalid_Mode = 2,
    File_Not_Found = 3,
    File_Locked = 4,
    Too_Many_Open = 5,
    Invalid_Handle = 6,
    Write_Block_size = 7,
    Comm_Lost = 8,
    Cannot_Abort = 9,
    Not_Opened = 16,
    Handle_Expired = 17,
    Buffer_Overrun = 18,
    Fatal = 19,
    Block_Seq = 20
}

public enum File_Type
{
    Directory = 0,
    Simple = 1
}

/// <summary>
/// Values from 0 to 11 are variations; the rest are sizes and limits sharing the enum. FileHandle
/// (1) aliases Identifier and SizeOfVariation5WithoutData (8) aliases Specification_string. A
/// switch on this enum cannot list both names of a pair as separate cases.
/// </summary>
public enum File_Variations
{
    Any_variation = 0,
    Identifier = 1,
    Authentication = 2,
    Command = 3,
    Command_Status = 4,
    Transport = 5,
    Transport_Status = 6,
    Descriptor = 7,
    Specification_string = 8,
    Text_String = 10,
    Text_String_with_Time = 11,
    SizeOfVariation3WithoutFileName = 26,
    SizeOfVariation4 = 13,
    SizeOfVariation5WithoutData = 8,
    SizeOfVariation6 = 9,
    SizeOfVariation7WithoutFileName = 20,
    ReadFileBlockSize = 230,
    FileHandle = 1
}

public enum FreezeType
{
    NotAFreeze = 0,
    Global = 1,
    Local = 2
}

/// <summary>
/// Each NoFlag variation is its Flag counterpart plus 8: Flag_32_bit (1) pairs with NoFlag_32_bit
/// (9), and Flag_16_bit_delta (4) with NoFlag_16_bit_delta (12).
/// </summary>
public enum Frozen_counter_variations
{
    Any_variation = 0,
    Flag_32_bit = 1,
    Flag_16_bit = 2,
    Flag_32_bit_delta = 3,
    Flag_16_bit_delta = 4,
    Flag_32_bit_time = 5,
    Flag_16_bit_time = 6,
    Flag_32_bit_time_delta = 7,
    Flag_16_bit_time_delta = 8,
    NoFlag_32_bit = 9,
    NoFlag_16_bit = 10,
    NoFlag_32_bit_delta = 11,
    NoFlag_16_bit_delta = 12
}

/// <summary>
/// Bit flags, combined with OR. Example: DNP | Script = 5, and (flags &amp; MSTP) == 0 means MSTP
/// is not set.
/// </summary>
public enum LicenseFlags_e
{
    DNP = 1,
    MSTP = 2,
    Script = 4
}

public enum LicenseStatus_e
{
    Uniniitlaized = 0,
    LicenseValid = 1,
    LicenseValidOnUSBDrive = 2,
    NoLicenseCodeFile = 3,
    InvalidLicenseCode = 4,
    LicenseExpired = 5,
    InvalidChangeOfDate = 6,
    NeedAnEthernetAdapter = 7,
    ThisProductNotLicensed = 8,
    ValidForViewingOnly = 9,
    USBRemoved = 10
}

public enum MessageOrigination_e
{
    TCP = 0,
    UDP = 1,
    Serial = 2,
    Unknown = 3
}

public struct MessagesToTransmit_t
{
    public byte[] Data;
    public int length;
    public ApplicationMessageToTransmit_t ApplicationMessageToTransmit;
}

/// <summary>
/// ReceiveA, ReceiveB and Transmit are slots 0 to 2, and Number (3) is their count.
/// NumberReturnBuffers and MaxNumberOfObjects are unrelated sizes sharing this enum.
/// </summary>
public enum Messages_enum
{
    ReceiveA = 0,
    ReceiveB = 1,
    Transmit = 2,
    Number = 3,
    NumberReturnBuffers = 11,
    MaxNumberOfObjects = 4
}

public struct Messages_t
{
    /// <summary>
    /// A jagged array: the outer array and each inner byte array need their own allocation. Copying
    /// Messages_t copies the references to Data and Errors, not the octets.
    /// </summary>
    public byte[][] Data;
    public int FrameIndex;
    public int FrameOctetIndex;
    public int ExpectedLength;
    public short Source;
    public short Destination;
    public byte TransportHeader;
    public short ErrorIndex;
    public MessageOrigination_e MessageOrigination;
    public bool PriorMessageProcessed;
    public bool ResetLinkProcessed;
    public bool ExpectingACK;
    public bool ExpectingLinkStatus;
    public bool CRCError;
    public DNPError[] Errors;
    public string MessageTime;
}

public enum MiscLicenseInfo_e
{
    USBCheckTimer = 15
}

public struct MsgReturn_t
{
    public int DataLinkLength;
    public int TransportLength;
    public int ApplicationLength;
    public short TransportHeader;
    public short ApplicationHeader;
    public short ErrorCount;
    public short Source;
    public short Destination;
    public short Outstation;
    public byte[] DataLinkMessage;
    public byte[] ApplicationMessage;
    public DNPError[] Errors;
    public ApplicationFunction AppFunction;
    public int DLFunction;
    public int RecObjectTypeCount;
    public ObjectTypes SentObjType;
    public ObjectTypes[] RecObjType;
    public short[] RecObjVariation;
    public bool IsRequest;
    public bool IsToBroadcastAddress;
    public bool CRCError;
    public MessageOrigination_e MessageOrigination;
    public string MessageTime;
}

/// <summary>
/// ProtocolTCP (6) and ProtocolUDP (17) are the IP protocol numbers read at ProtocolOffset (9) of
/// an IPv4 header. The TCP offsets (ports at 0 and 2, flags at 12) count from the start of the TCP
/// header, not the packet.
/// </summary>
enum NetworkEquates
{
    MinimumIPHeaderLength = 60,
    MaxReceivePacketSize = 4096,
    IPHeaderLengthOffset = 0,
    IPHeaderLengthlength = 1,
    TotalLengthOffset = 2,
    TotalLengthSize = 2,
    SourceIPOffset = 16,
    SourceIPLength = 4,
    DestIPOffset = 20,
    DestIPLength = 4,
    ProtocolOffset = 9,
    ProtocolLength = 1,
    SourcePortTCPOffset = 0,
    SourcePortTCPLength = 2,
    DestPortTCPOffset = 2,
    DestPortTCPLength = 2,
    FlagsTCPOffset = 12,
    FlagsTCPLength = 2,
    EthernetHeaderSize = 8,
    ProtocolTCP = 6,
    ProtocolUDP = 17
}

public struct ObjectAndRange_t
{
    public string ObjectText;
    public string VariationText;
    public string QualifierAndRangeText;
    public ObjectTypes DNPObject;
    public ApplicationQualifierCodes qualifier;
    public int variation;
    public int range1;
    public int range2;
    public int ObjectCount;
    public int nextpointIndex;
    public int countOfObjectsSize;
    public bool DoesNotHaveTime;
}

/// <summary>
/// Values are DNP3 object group numbers. Nothing (-1) and NoObject (255) lie outside the group
/// numbers listed; -1 is possible because the underlying type is int.
/// </summary>
public enum ObjectTypes
{
    Nothing = -1,
    Device_attribute = 0,
    Binary_input = 1,
    Binary_input_event = 2,
    Double_input = 3,
    Double_input_event = 4,
    Binary_output_status = 10,
    Binary_output_status_event = 11,
    Binary_output_command = 12,
    Binary_output_command_event = 13,
    Running_counter = 20,
    Frozen_counter = 21,
    Running_counter_event = 22,
    Frozen_counter_event = 23,
    Analog_input = 30,
    Frozen_analog_input = 31,
    Analog_input_event = 32,
    Frozen_analog_input_event = 33,
    Analog_deadband = 34,
    Analog_output_status = 40,
    Analog_output = 41,
    Analog_output_event = 42,
    Analog_output_command_event = 43,
    Time_and_date = 50,
    Common_time_of_occurrence = 51,
    Time_delay = 52,
    Class_data = 60,
    File_control = 70,
    Internal_indications = 80,
    Device_storage = 81,
    Device_profile = 82,
    Private_registration = 83,
    Data_set_prototype = 85,
    Data_set_descriptor = 86,
    Data_set_present_value = 87,
    Data_set_events = 88,
    Application_identifier = 90,
    Status_of_requested_operation = 91,
    Floating_point_obsolete = 100,
    BCD = 101,
    Unsigned_integer = 102,
    Octet_string = 110,
    Octet_string_event = 111,
    Virtual_terminal = 112,
    Virtual_terminal_event = 113,
    Authentication = 120,
    Security_statistics = 121,
    Security_statistics_event = 122,
    NoObject = 255
}

public enum Outstation_e
{
    max = 10,
    max_points_in_a_control = 20
}

enum PrintableViews_e
{
    MessagesView = 0,
    ChangeEventsView = 1,
    PointsListView = 2
}

/// <summary>
/// The enum is uint-based, so B and D fit even though they exceed int.MaxValue; casting either to
/// int gives a negative number.
/// </summary>
public enum RandomKeys : uint
{
    A = 1126744033u,
    B = 3829311376u,
    C = 325556906u,
    D = 3634295421u
}

struct SavedMessages_t
{
    public bool Shown;
    public int FirstIndexIntoRichTextBox;
    public int LastIndexIntoRichTextBox;
    public int DataLinkSize;
    public RichTextBox Rtb;
    public string TimeRecordedString;
    public byte[] DataLink;
}

public enum SearchDirection
{
    Up,
    Down
}

public enum Security_statistics_events_variations
{
    Flag_32_bit = 1,
    Time_32_bit = 2
}

/// <summary>
/// int.MaxValue (2147483647) marks a value as undefined. Since no int is larger, value &lt;
/// UndefinedValue separates real values from it, and adding to it overflows.
/// </summary>
public enum SpecialValues_e
{
    UndefinedValue = int.MaxValue
}

public enum Time_and_date_variations
{
    Any_variation = 0,
    Absolute_time = 1,
    Absolute_time_and_interval = 2,
    Absolute_time_at_last_recorded_time = 3,
    Absolute_time_and_long_interval = 4
}

/// <summary>
/// Worker and User are indices 0 and 1, and Number (2) is their count, so an array of Number
/// elements has one slot per index.
/// </summary>
public enum TransmitMessageIndex
{
    Worker,
    User,
    Number
};

public enum TransportFrames_enum
{
    Number = 13,
    MaxSize = 292
}

public enum TransportHeader_e
{
    /// <summary>
    /// Unlike ApplicationHeader_enum, FIN is the top bit here, FIR the next, and SEQ takes six
    /// bits. Example: 0xC5 is a single-frame segment with FIN and FIR set and sequence 0xC5 &amp;
    /// 0x3F = 5. Masking with SEQ keeps the sequence in 0 to 63.
    /// </summary>
    FIN = 0x80,
    FIR = 0x40,
    SEQ = 0x3F,
    HeaderIndex = 10,
    MaximumSize = 292
}

public enum TrendActivationErrorCodes
{
    Ok = 0,
    AlreadyActive = 1,
    NoAvailableSlots = 2,
    CannotTrendThisPointType = 3
}

public enum TrendEquates
{
    number = 4,
    height = 25,
    LabelWidth = 75,
    TextWidth = 100,
    Samples = 800,
    SupportedPointTypes = 5,
    SecondsPerSample = 5,
    SamplesPerPlot = 3,
    PlotWidth = 1
}

public struct TrendPoint_t
{
    public int Outstation;
    public int PointIndex;
    public int LowValue;
    public int CurrentValue;
    public int HighValue;
    public int LastValue;
    public int ValueIndex;
    public int ValueCount;
    public int x;
    public int y;
    public int AccumulatedValue;
    public int AccumulatedValueTimer;
    public ObjectTypes objType;
    public bool Enabled;
    public bool SomethingWritten;
    public bool OKToPlot;
    public bool ForceChange;
    public int[] Values;
}

public struct TrendLinkage_t
{
    public bool Attempted;
    public int index;
    public long PointSortKey;
    public System.Drawing.Color TrendColor;
    public int LastValue;
    public int Cycle;
    public int ScriptValue;
}

public enum USBUseCode_e
{
    NoneFound = 0,
    OK = 1,
    NotUsable = 2
}

enum WorkerProgressCodes
{
    GotAMessage = 1,
    Timer = 2,
    DualEndpointMasterConnected = 3,
    DualEndpointMasterDisconnect = 4,
    OutstationDisconnect = 5,
    CTSOn = 6,
    CTSOff = 7,
    DCDOn = 8,
    DCDOff = 9,
    Exiting = 100
}

public struct binaryPointInfo_t
{
    public int index;
    public int value;
}

public enum common_time_of_occurence_variations
{
    Any_variation = 0,
    Synchronized = 1,
    Unsynchronized = 2
}

/// <summary>
/// FontPointSize (10) lies between MinPointSize (8) and MaxPointSize (12), and MinMessages (15) is
/// half of MaxMessages (30).
/// </summary>
enum misc_parameters
{
    MaxSleepMessages = 25,
    MaxSleepMessagesWhenWaitingForAck = 5,
    OccasionalErrorFrequency = 6,
    FontPointSize = 10,
    MaxPointSize = 12,
    MinPointSize = 8,
    RememberedFiles = 3,
    NumberOfSavedMessages = 100,
    LargestSizeFromMessagesFile = 5000000,
    MaxMessages =		30,
    MinMessages =		15,
};

public enum onlineMode
{
    Listening_Mode = 0,
    Master_Mode = 1,
    Outstation_Mode = 2,
    Connect_Mode = 3,
    Inactive_mode = 4,
    DualEndpointAsMaster_Mode = 5,
    DualEndpointAsOutstation_Mode = 6
}

public struct pointInfo_t
{
    public textPointInfo_t pText;
    public binaryPointInfo_t[] pBinary;
}

public struct textPointInfo_t
{
    public string flagText;
    public string valueText;
    public string timeText;
    public string indexText;
    public string byteText;
    public int PointCount;
    public byte[] RawData;
    public int RawDataCount;
}

public enum time_delay_variations
{
    Any_variation = 0,
    Coarse = 1,
    Fine = 2
}

namespace DNPStack
{
    /// <summary>
    /// MaxPoints (2500) equals OutstationSimulationPointTypes.MaxSimulationPoints.
    /// </summary>
    public enum PointTabularEquates
    {
        MaxPoints = 2500,
        PointViewRefreshPeriod = 5
    };

    public enum MasterConstants_e
    {
        timeout = 3,
        StepToCloseFile = 0xFFFFFD,
    };

    public enum BRAVIRAFileType_e
    {
	    BinaryFile,
	    TextFile,
	    NotDNPFile
    };

    /// <summary>
    /// Test with (allowed &amp; (int)Count) != 0. Example: All | OnePoint = 9 permits 0x06, 0x17
    /// and 0x28. TotalTypes is the number of flags (5), not a flag; its value equals All | Count,
    /// so keep it out of masks.
    /// </summary>
    public enum QualifiersAllowed_e
    {
	    All = 1 << 0, /* permits qualifier 0x06 */
	    StartStop = 1 << 1, /* permits qualifiers 0x00, 0x01, and 0x02 */
	    Count = 1 << 2,	/* permits qualifiers 0x07, 0x08, 0x09 */
	    OnePoint = 1 << 3, /* permits qualifiers 0x17, 0x28 */
	    Variable = 1 << 4, /* permits qualifier 0x5b */
	    TotalTypes = 5
    };

    public enum ForceErrorOption_e
    {
        Do_Not_Change_Setting,
        Always_Do_This,
        Never_Do_This,
        Once,
        Randomly
    };
    public enum ForceErrorType_e
    {
        CRCError,
        NoApplicationConfirm,
        DoNotIncrementApplicationSequenceNumber,
        IgnoreTimeSync,
        IgnoreRestartIIN,
        IgnoreNACK,
        NoAckConfirmedUserData
    };

    public enum CROBIndex_e
    {
        Trip = 2,
        Close = 3,
        LatchOn = 4,
        LatchOff = 5,
        Momentary = 1
    }

    public enum CSVLastWord
    {
        WasAdrs,
        WasIndex,
        WasValue,
        WasFlags,
        WasTime,
        NotSignificant
    }

    public enum CSVParseState
    {
        CollectingTimeStamp,
        GotNonBlank,
        Starting
    }

    /// <summary>
    /// Copies of this struct share queue. An EventInfo_t taken by value out of
    /// OutstationDeviceInformation still edits the same EventQueue_t entries, but changes to count,
    /// sent or overflow on the copy do not reach the original.
    /// </summary>
    public struct EventInfo_t
    {
        public bool overflow;
        public int count;
        public int size;
        public int sent;
        public int eventClass;
        public ObjectTypes DNPEventObj;
        public EventQueue_t[] queue;
        public int BadlyTimedEventIndex;
    }

    public struct EventQueue_t
    {
        public DateTime EventTime;
        public bool DateTimeQualityIsBad;
        public int IndexIntoPointArray;
        public int val;
        public float floatval;
        public int flags;
    }

    public enum OutstationDeviceEquates
    {
        MaximumDevices = 10,
        TimeSyncRefreshPeriod = 300,
        UnsolicitedResponseTimeout = 3,
        UnsolicitedResponseDegradedTimeout = 10,
        UnsolicitedResponseDegradedLimit = 3,
        MaximumSolicitedEvents = 170,
        MaximumObjectsPerRequest = 5,
        DelayMeasurementTimeDelay = 10,
        ColdRestartTime = 5000,
        EventQueueSize_Analog = 100,
        EventQueueSize_RunningCounter = 20,
        EventQueueSize_Binary = 1000,
        EventQueueSize_2BitBinary = 100,
        EventQueueSize_FrozenCounter = 50,
        EventQueueSize_BinaryOutputStatus = 2,
        EventQueueSize_AnalogOutput = 2,
        InitialEventQueueClass_Binary = 1,
        InitialEventQueueClass_Analog = 2,
        InitialEventQueueClass_Counter = 3
    }

    /// <summary>
    /// A value type holding many arrays, several EventInfo_t and a FileStream, so change it in
    /// place, for example through an array element. A copy changes only its own scalar fields,
    /// while its arrays and OutstationFileStream stay shared with the original. Arrays are null in
    /// a default instance until allocated.
    /// </summary>
    public struct OutstationDeviceInformation
    {
        public int address;
        public int TimeSyncCountdown;
        public int UnsolicitedSequence;
        public int UnsolicitedCountdown;
        public int UnsolicitedRetryCount;
        public int ColdRestartCountdown;
        public TimeSpan TimeSyncOffset;
        public DateTime TimeOFRecordCurrentTime;
        public int[] LowestDNPIndex;
        public int[] HighestDNPIndex;
        public int[] LowestIndexIntoPointArray;
        public int[] HighestIndexIntoPointArray;
        public int[] FirstDNPPointIndexThisResponse;
        public int[] LastDNPPointIndexThisResponse;
        public int[] StaticVariation;
        public int[] EventVariation;
        public bool Restart;
        public bool TimeSync;
        public bool WaitingForApplicationConfirmForSolicitedEvents;
        public bool WaitingForApplicationConfirmForUnsolicitedEvents;
        public bool GotResetLink;
        public bool GotBroadcast;
        public bool UnsolicitedStartupAckReceived;
        public bool SentResetLink;
        public bool NeedConfirmForBroadcast;
        public bool SentBroadcastIIN;
        public bool MoreStaticToSend;
        public bool UnsolicitedClass1Enabled;
        public bool UnsolicitedClass2Enabled;
        public bool UnsolicitedClass3Enabled;
        public bool ProcessingSolicitedRequest;
        public bool GotADeferredReadRequest;
        public Device_Attribute_Variations AttributesRequestedVariation;
        public int OctetStringRequestedVariation;
        public int OctetStringFirstIndex;
        public int OctetStringLastIndex;
        public int[] ClassEvents;
        public short DeferredReadApplicationHeader;
        public short DeferredReadDestination;
        public short DeferredReadSource;
        public ApplicationFunction DeferredReadAppFunction;
        public int DeferredReadApplicationLength;
        public byte[] DeferredReadApplicationMessage;
        public byte ExpectedFCB;
        public byte FCBToSend;
        public byte[] LastApplicationMessage;
        public byte[] LastUnsolicitedMessage;
        public int LastApplicationMessageLength;
        public int KeepAliveTimer;
        public int LastUnsolicitedMessageLength;
        public EventInfo_t AnalogEvents;
        public EventInfo_t BinaryEvents;
        public EventInfo_t Binary2BitEvents;
        public EventInfo_t RunningCounterEvents;
        public EventInfo_t FrozenCounterEvents;
        public EventInfo_t BinaryOutputStatusEvents;
        public EventInfo_t AnalogOutputEvents;
        public FileStream OutstationFileStream;
        public bool FileIsOpen;
        public File_Operational_Mode FileMode;
        public int NextBlock;
    }

    public struct OutstationPointInformation
    {
        public int address;
        public int DNPIndex;
        public int ActiveCountdown;
        public int InitialCountdown;
        public int LastValueSent;
        public int lastFlagsSent;
        public int valueA;
        public int valueB;
        public int PreferrredVariation;
        public float lastFloatValueSent;
        public float floatValueA;
        public float floatValueB;
        public int RunningValue;
        public int FrozenValue;
        public int Deadband;
        public DateTime FreezeTime;
        public OutstationSimulationPointTypes pointType;
        public bool initialized;
        public bool SendStatic;
        public bool SendFrozenStatic;
        public bool LastValueSentWasA;
        public bool HasNotBeenSentYet;
        public bool EventPostPending;
        public bool SendDeadband;
        public int DataGridIndex;
        public int OutstationDeviceIndex;
    }

    /// <summary>
    /// OutSimFrozen and OutSimPointTypesToDisplay share 7. Used as a count,
    /// OutSimPointTypesToDisplay covers 0 to 6, while OutSimPointTypes (8) also covers
    /// OutSimFrozen. MaxSimulationPoints (2500) is a limit, not a type.
    /// </summary>
    public enum OutstationSimulationPointTypes
    {
        OutSimBinary = 0,
        OutSim2BitBinary = 1,
        OutSimCounter = 2,
        OutSimAnalog = 3,
        OutSimCROB = 4,
        OutSimAnalogOutput = 5,
        OutSimUnassigned = 6,
        OutSimPointTypesToDisplay = 7,
        OutSimFrozen = 7,
        OutSimPointTypes = 8,
        MaxSimulationPoints = 2500
    }

    public enum PTCon
    {
        ShowHideWidth = 70,
        RtbHeight = 400,
        RtbLeftEdge = 100,
        NameTextBoxWidth = 400,
        FirstColumnLabel = 10,
        SecondColumnLabel = 250,
        FirstColumnText = 100,
        SecondColumnText = 450,
        ImportFormHeight = 600,
        ImportFormWidth = 1300,
        ImportChoiceColumnWidth = 130,
        ConfHelpHeight = 200,
        ImportErrorsHeight = 200
    }

    public struct PointNameInfo_t
    {
        public long SortKey;
        public double max;
        public double min;
        public int OutstationAddress;
        public int PointAddress;
        public bool StateValueInfoPresent;
    }
}
