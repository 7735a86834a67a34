/*
 * Decodes DNP3 application-layer object headers and their data points from a raw byte buffer into
 * display strings plus a few numeric values. GetObjectAndRange parses one object header through
 * GetObjectAndRangeBinaryValues and labels it. It leaves the start index, object count and
 * qualifier in an ObjectAndRange_t. GetPointInfo is then called once per point, or once per packed
 * octet, against that same ObjectAndRange_t, consuming bytes and counting ObjectCount down until
 * it reaches zero or below. Every multi-byte field is read little-endian by GetInt, which returns
 * -1 when the read would pass the given length. Timestamps go through DNPTimeFromMessage, which
 * also sets LicenseViolation.
 */
using System;
using System.Collections.Generic;

namespace DNPStack
{
    /// <summary>
    /// Per-message state is not kept in fields: it lives in the ObjectAndRange_t and pointInfo_t
    /// structures passed by ref. The only instance state is the two name tables filled by the
    /// constructor and the two license properties. Because the parse position travels in
    /// obj.nextpointIndex and obj.ObjectCount, the same ObjectAndRange_t must be handed to
    /// GetObjectAndRange first and then to each following GetPointInfo call for that object.
    /// </summary>
    public class ParseObjects
    {
        /// <summary>
        /// Indexed by the operation-type bits of a control code after CROBOPTypeName masks the code
        /// and caps it. Slot 5 stands for every masked code above 4, so the array needs exactly six
        /// entries.
        /// </summary>
        string[] CROB_OP_type_names = new string[6];
        /// <summary>
        /// Indexed directly by a control status octet. GetPointInfo checks the octet against
        /// ControlStatusCodes.Maximum_value before indexing, so this length must stay above that
        /// maximum. Each name ends in a space because it is appended after "n:" as the last part of
        /// a text field.
        /// </summary>
        string[] ControlStatusNames = new string[13];

        /// <summary>
        /// Only the slot numbers matter here, not the order of the assignments. Slots for status
        /// codes are matched to the status octet values that GetPointInfo reads from the wire.
        /// </summary>
        public ParseObjects()
        {
            CROB_OP_type_names[0] = "NUL";
            CROB_OP_type_names[1] = "Pulse On";
            CROB_OP_type_names[2] = "Pulse Off";
            CROB_OP_type_names[3] = "Latch On";
            CROB_OP_type_names[4] = "Latch Off";
            CROB_OP_type_names[5] = "Bad OP code";
            ControlStatusNames[5] = "Already Active ";
            ControlStatusNames[10] = "Automation Inhibited ";
            ControlStatusNames[3] = "Format error ";
            ControlStatusNames[6] = "Hardware error ";
            ControlStatusNames[7] = "Local mode ";
            ControlStatusNames[12] = "Maximum value exceeeded ";
            ControlStatusNames[9] = "Not authorized ";
            ControlStatusNames[4] = "Not suported ";
            ControlStatusNames[2] = "No prior select ";
            ControlStatusNames[12] = "Out of range ";
            ControlStatusNames[11] = "Processig limited ";
            ControlStatusNames[0] = "Success ";
            ControlStatusNames[1] = "Timeout ";
            ControlStatusNames[8] = "Too many objects ";
        }
        /// <summary>
        /// Compared against every timestamp decoded by DNPTimeFromMessage. If it is never set, it
        /// keeps the default DateTime value, which is the earliest possible date, so any decoded
        /// time will set LicenseViolation.
        /// </summary>
        public DateTime LicenseExpirationDate { get; set; }
        /// <summary>
        /// Only ever set to true inside this class, by DNPTimeFromMessage. It is never cleared
        /// here, so once one timestamp is past the expiration date it stays true for the life of
        /// the instance unless something outside resets it.
        /// </summary>
        public bool LicenseViolation {get; set;}
        /// <summary>
        /// True when any bit of mask is also set in val. For a multi-bit mask a single matching bit
        /// is enough. A val of -1, the GetInt short-data result, matches every mask.
        /// </summary>
        private bool IsSet(int val, int mask)
        {
            return ((val & mask) != 0);
        }
        /// <summary>
        /// Reinterprets the 32 bits of val as an IEEE-754 single without any numeric conversion.
        /// For example, 0x3F800000 becomes 1.0f, while a plain cast would give 1065353216.0f.
        /// Callers read the four wire bytes with GetInt and pass the raw int here to show float
        /// variations.
        /// </summary>
        public static unsafe float IntToFloat(int val)
        {
            return *(float*)&val;
        }
        /// <summary>
        /// Maps a device attribute variation to a short label. GetObjectAndRange uses it for the
        /// header variation text, and GetPointInfo uses it for each entry of a supported-attributes
        /// list. Any variation not listed returns an empty string rather than "Unknown", so
        /// unlisted attributes show blank text.
        /// </summary>
        private string DeviceAttributeNames(Device_Attribute_Variations variation)
       {
           switch(variation)
           {
               case Device_Attribute_Variations.SA_Version:        return "SA Version";
               case Device_Attribute_Variations.SS_per_association:return "SA Stats per assocaition";
               case Device_Attribute_Variations.All_Attributes:    return "All Attributes";
               case Device_Attribute_Variations.Users_Attributes:  return "User Attrubutes";
               case Device_Attribute_Variations.Master_DataSet_Prototypes: return "Master DS Prototypes";
               case Device_Attribute_Variations.Outstation_DataSet_Prototypes: return "Outstation DS Prototypes";
               case Device_Attribute_Variations.Master_Datasets:   return "Master Datasets";
               case Device_Attribute_Variations.Outstation_Datasets:   return "Outstation Datasets";
               case Device_Attribute_Variations.Max_CROB:          return "Max CROB per request";
               case Device_Attribute_Variations.Local_Timing_Accuracy: return "Timing accuracy";
               case Device_Attribute_Variations.Number_of_AOs:     return "Number of AO";
               case Device_Attribute_Variations.Number_of_CROBs:   return "Number of CROB";
               case Device_Attribute_Variations.Support_Frozen_Counters: return "Supports Frozen Counter";

               case Device_Attribute_Variations.Software_Version:  return "Software Version";
               case Device_Attribute_Variations.Hardware_Version:  return "Hardware Version";
               case Device_Attribute_Variations.Location:          return "Location";
               case Device_Attribute_Variations.Number:            return "ID Code/Number";
               case Device_Attribute_Variations.Device_Name:       return "Device Name";
               case Device_Attribute_Variations.Serial_Number:     return "Serial Number";
               case Device_Attribute_Variations.Subset_Level:      return "Subset Conformance Level";
               case Device_Attribute_Variations.Manufacturers_Name:return "Manufacturer Name";
               case Device_Attribute_Variations.Support_Counter_Events:return "Support Counter Events";
               case Device_Attribute_Variations.Max_Counter_Index:  return "Max Counter Index";
               case Device_Attribute_Variations.Number_of_Counters:return "Number of Counters";
               case Device_Attribute_Variations.Support_Frozen_Analogs:   return "Support Frozen Analog";
               case Device_Attribute_Variations.Support_Analog_Input_Events: return "Support Analog Events";
               case Device_Attribute_Variations.Max_Analog_Input_Index:  return "Max Analog Index";
               case Device_Attribute_Variations.Number_of_Analog_Inputs:return "Number of Analogs";
               case Device_Attribute_Variations.Support_Double_Events: return "Support Double Binary";
               case Device_Attribute_Variations.Maximum_Double_Index:return "Max Double Binary Index";
               case Device_Attribute_Variations.Number_of_Doubles: return "Number of Double Binaries";
               case Device_Attribute_Variations.Support_Binary_Events: return "Support Binary Events";
               case Device_Attribute_Variations.Maximum_Binary_Index: return "Max Binary Index";
               case Device_Attribute_Variations.Number_of_Binaries: return "Number of Binaries";
               case Device_Attribute_Variations.Max_Transmit_Fragment_size: return "Max Trans Fragment Size";
               case Device_Attribute_Variations.Max_Receive_Fragment_size: return "Max Rec Fragment Size";
               case Device_Attribute_Variations.Product_name_and_model: return "Product name/model";
               case Device_Attribute_Variations.Time_Accuracy_Duration: return "Time Duration Accuracy";
               case Device_Attribute_Variations.Support_Analog_Output_Events: return "Support Analog output events";
               case Device_Attribute_Variations.Max_AO_Index: return "Max analog output index";
               case Device_Attribute_Variations.Support_Binary_Output_Events: return "Support binary output events";
               case Device_Attribute_Variations.Max_CROB_Index: return "Max binary output index";
               case Device_Attribute_Variations.Support_Frozen_Counter_Events: return "Support frozen counter events";
               default: return "";

           }
       }
       /// <summary>
       /// Casts the header variation byte to the attribute enumeration and defers to the enum
       /// overload. DoesNotHaveTime is not changed, so attribute objects keep the false value set
       /// by GetObjectAndRange.
       /// </summary>
       private string DeviceAttributeNames(ref ObjectAndRange_t obj)
       {
            return DeviceAttributeNames((Device_Attribute_Variations)obj.variation);
          
       }

       /// <summary>
       /// Shared by binary input, double-bit input and binary output status headers, which all use
       /// the same variation numbering here. All of these variations are marked as carrying no
       /// timestamp before the switch, even for unknown variations.
       /// </summary>
       private string BinaryVariationName(ref ObjectAndRange_t obj)
       {
           obj.DoesNotHaveTime = true;
           switch ((Binary_input_variations)(obj.variation))
           {
               case Binary_input_variations.Packed: return "Packed";
               case Binary_input_variations.With_flags: return "With flag";
               case Binary_input_variations.Any_variation: return "Any";
               default: return "Unknown";
           }
       }

        /// <summary>
        /// Joins two 32-bit halves into one 64-bit pattern, with low32 as the low word and high32
        /// as the high word, and reinterprets it as an IEEE-754 double. The result is formatted
        /// with two decimals. For example, low32 = 0 and high32 = 0x3FF00000 gives 1.0, shown as
        /// "1.00". GetPointInfo passes the first four wire bytes as low32, matching little-endian
        /// order.
        /// </summary>
        public static unsafe string showDouble(int low32,int high32)
        {

            long l;
            l = low32;
            // Converting a negative int to long fills the upper 32 bits with ones. Masking keeps
            // only the original 32 bits, so the OR below does not spoil the high word.
            l = l & 0x00000000FFFFFFFF;

            long m;
            m = high32;
            m = m & 0x00000000FFFFFFFF;
            // Multiplying by 2^32 moves the masked high half into bits 32 to 63, the same as a
            // left shift by 32.
            m = m * 0x100000000;
            l = l | m;

            // Reads the eight bytes of l in place as a double. Only a bit reinterpretation happens
            // here, and requires the method to be compiled as unsafe.
            double* p1 = (double*)&l;
            double dubVal = *p1;

            return dubVal.ToString("0.00");
        }

        /// <summary>
        /// Builds a space-separated list of the names of every IIN bit set in data, in the order
        /// tested below. The text starts with a leading space in both branches, so it can be
        /// appended straight after a label. Bits that are not tested are silently ignored.
        /// </summary>
        public string IINText(int data)
        {
            string lStr;
            if (data == 0)
                lStr = " None set";
            else
            {
                lStr = " ";
                if (IsSet(data, (int)ApplicationIIN.Broadcast)) lStr += "Broadcast ";
                if (IsSet(data, (int)ApplicationIIN.Class_1)) lStr += "Class_1 ";
                if (IsSet(data, (int)ApplicationIIN.Class_2)) lStr += "Class_2 ";
                if (IsSet(data, (int)ApplicationIIN.Class_3)) lStr += "Class_3 ";
                if (IsSet(data, (int)ApplicationIIN.Need_time)) lStr += "Need_Time ";
                if (IsSet(data, (int)ApplicationIIN.Local_Control)) lStr += "Local_Control ";
                if (IsSet(data, (int)ApplicationIIN.Device_Trouble)) lStr += "Device_Trouble ";
                if (IsSet(data, (int)ApplicationIIN.Device_Restart)) lStr += "Restart ";
                if (IsSet(data, (int)ApplicationIIN.No_Func_Code_Support)) lStr += "Bad_Func_Code ";
                if (IsSet(data, (int)ApplicationIIN.Object_Unknown)) lStr += "Object_Unknown ";
                if (IsSet(data, (int)ApplicationIIN.Parameter_Error)) lStr += "Parm_Error ";
                if (IsSet(data, (int)ApplicationIIN.Buffer_Overflow)) lStr += "Buf_Overflow ";
                if (IsSet(data, (int)ApplicationIIN.Already_Executing)) lStr += "Already_Executing ";
                if (IsSet(data, (int)ApplicationIIN.Config_Corrupt)) lStr += "Config_Corrupt ";
            }
            return lStr;
        }

        /// <summary>
        /// Gives only the label of an authentication variation. Unlike most namers, it leaves
        /// DoesNotHaveTime untouched, so authentication headers keep the false value set by
        /// GetObjectAndRange.
        /// </summary>
        public string AuthenticationVariationName(ref ObjectAndRange_t obj)
        {
            switch ((Authentication_variations)(obj.variation))
            {
                case Authentication_variations.Challenge: return "Challenge";
                case Authentication_variations.Update_key_change_request: return "Update Key Change Request";
                case Authentication_variations.Update_key_change_signature: return "Update Key Change Signature";
                case Authentication_variations.Update_key_change_confirmation: return "Update Key Change Confirmn";
                case Authentication_variations.Update_key_change_reply: return "Update key Change reply";
                case Authentication_variations.Update_key: return "Update key";
                case Authentication_variations.Session_key_change: return "Session key change";
                case Authentication_variations.Reply: return "Reply";
                case Authentication_variations.Aggressive_request: return "Agressive request";
                case Authentication_variations.User_certificate: return "User certificate";
                case Authentication_variations.Mac: return "Mac";
                case Authentication_variations.Session_key_status_request: return "Session key status request";
                case Authentication_variations.Session_key_status: return "Session key status";
                case Authentication_variations.Error: return "Error";
                case Authentication_variations.User_status_change: return "User status change";
                case Authentication_variations.Any_variation: return "Any";
                default: return "Unknown";
            }
        }

        /// <summary>
        /// Only variation 1 has a name. Any other value is shown with its number, for example
        /// variation 3 gives "Unknown (3)", so the raw variation can still be seen.
        /// </summary>
        private string SecurityStatisticVariationNames(ref ObjectAndRange_t obj)
        {
            if (obj.variation == 1)
                return "32-bit with flag";
            else
                return "Unknown (" + obj.variation.ToString() + ")";
        }

        /// <summary>
        /// Unknown variations carry their number in the text, as in the statistics namer above.
        /// DoesNotHaveTime is left false here even for the flag-only variation. In GetPointInfo a
        /// timestamp is read only when the variation is Time_32_bit.
        /// </summary>
        private string SecurityStatisticEventVariationNames(ref ObjectAndRange_t obj)
        {
            switch ((Security_statistics_events_variations)(obj.variation))
            {
                case Security_statistics_events_variations.Flag_32_bit: return "32-bit with flag";
                case Security_statistics_events_variations.Time_32_bit: return "32-bit with time";
                default: return "Unknown (" + obj.variation.ToString() + ")";
            }
        }

        /// <summary>
        /// Shared by binary input events, double-bit input events and binary output status events.
        /// Only the With_flags variation marks the object as having no timestamp. The time
        /// variations and unknown values keep the false value set earlier by GetObjectAndRange.
        /// </summary>
        private string BinaryEventVariationName(ref ObjectAndRange_t obj)
       {
           switch ((Binary_input_event_variations)(obj.variation))
           {
               // The label says "Without time" although the enum member is With_flags. This
               // variation carries only the flag octet, with no time field after it.
               case Binary_input_event_variations.With_flags: obj.DoesNotHaveTime = true; return "Without time";
               case Binary_input_event_variations.With_time: return "With time";
               case Binary_input_event_variations.With_relative_time: return "With relative time";
               case Binary_input_event_variations.Any_variation: return "Any";
               default: return "Unknown";
           }
       }

       /// <summary>
       /// Names control relay output block variations. It sets no DoesNotHaveTime value.
       /// GetPointInfo gives Command and Pattern_control_block the same 11-byte layout, and gives
       /// Pattern_mask a packed 8-points-per-octet layout.
       /// </summary>
       private string CROBVariationNames(ref ObjectAndRange_t obj)
       {
           switch ((CROB_variations)(obj.variation))
           {
               case CROB_variations.Command: return "Command";
               case CROB_variations.Pattern_control_block: return "Pattern control block";
               case CROB_variations.Pattern_mask: return "Pattern control mask";
               case CROB_variations.Any_variation: return "Any";
               default: return "Unknown";
           }
       }

        /// <summary>
        /// Used for frozen counters and also for running and frozen counter events. GetPointInfo
        /// decodes all three groups with this same variation enumeration. Every variation without a
        /// time field sets DoesNotHaveTime. The four time variations leave it false.
        /// </summary>
        public string FrozenCounterVariationName(ref ObjectAndRange_t obj)
       {
           switch ((Frozen_counter_variations)(obj.variation))
           {
               case Frozen_counter_variations.Flag_16_bit: obj.DoesNotHaveTime = true; return "16 bit with flag";
               case Frozen_counter_variations.Flag_16_bit_delta: obj.DoesNotHaveTime = true; return "16 bit delta with flag";
               case Frozen_counter_variations.Flag_32_bit: obj.DoesNotHaveTime = true; return "32 bit with flag";
               case Frozen_counter_variations.Flag_32_bit_delta: obj.DoesNotHaveTime = true; return "32 bit delta with flag";
               case Frozen_counter_variations.NoFlag_16_bit: obj.DoesNotHaveTime = true; return "16 bit, no flag";
               case Frozen_counter_variations.NoFlag_16_bit_delta: obj.DoesNotHaveTime = true; return "16 bit delta, no flag";
               case Frozen_counter_variations.NoFlag_32_bit: obj.DoesNotHaveTime = true; return "32 bit, no flag";
               case Frozen_counter_variations.NoFlag_32_bit_delta: obj.DoesNotHaveTime = true; return "32 bit delta, no flag";
               case Frozen_counter_variations.Flag_16_bit_time: return "16 bit with time";
               case Frozen_counter_variations.Flag_32_bit_time: return "32 bit with time";
               case Frozen_counter_variations.Flag_32_bit_time_delta: return "32 bit delta with time";
               case Frozen_counter_variations.Flag_16_bit_time_delta: return "16 bit delta with time";
               case Frozen_counter_variations.Any_variation: return "Any";
               default: return "Unknown";
           }
       }
       /// <summary>
       /// Running counter variations never carry a timestamp, so the flag is set before the switch,
       /// including for unknown variations.
       /// </summary>
       private string CounterVariationName(ref ObjectAndRange_t obj)
       {
           obj.DoesNotHaveTime = true;
           switch ((Counter_variations)(obj.variation))
           {
               case Counter_variations.Flag_16_bit: return "16 bit with flag";
               case Counter_variations.Flag_16_bit_delta: return "16 bit delta with flag";
               case Counter_variations.Flag_32_bit: return "32 bit with flag";
               case Counter_variations.Flag_32_bit_delta: return "32 bit delta with flag";
               case Counter_variations.NoFlag_16_bit: return "16 bit, no flag";
               case Counter_variations.NoFlag_16_bit_delta: return "16 bit delta, no flag";
               case Counter_variations.NoFlag_32_bit: return "32 bit, no flag";
               case Counter_variations.NoFlag_32_bit_delta: return "32 bit delta, no flag";
               case Counter_variations.Any_variation: return "Any";
               default: return "Unknown";
           }
       }

       /// <summary>
       /// Static analog input variations are all marked as having no timestamp, including unknown
       /// ones. The 16-bit values named here are sign-extended by GetPointInfo, while 32-bit values
       /// are already signed as read.
       /// </summary>
       private string AnalogVariationName(ref ObjectAndRange_t obj)
       {
           obj.DoesNotHaveTime = true;
           switch ((Analog_input_variations)(obj.variation))
           {
               case Analog_input_variations.Flag_32_bit: return "32 bit with flag";
               case Analog_input_variations.Flag_16_bit: return "16 bit with flag";
               case Analog_input_variations.NoFlag_32_bit: return "32 bit, No flag";
               case Analog_input_variations.NoFlag_16_bit: return "16 bit, No flag";
               case Analog_input_variations.Flag_float: return "Float";
               case Analog_input_variations.Flag_double_float: return "Double float";
               case Analog_input_variations.Any_variation: return "Any";
               default: return "Unknown";
           }
       }

       /// <summary>
       /// Shared by analog input events and analog output events. The four No_time variations set
       /// DoesNotHaveTime. The Time variations, "Any" and unknown values leave it false.
       /// </summary>
       private string AnalogEventVariationName(ref ObjectAndRange_t obj)
       {
           switch ((Analog_input_event_variations)(obj.variation))
           {
               case Analog_input_event_variations.No_time_32_bit: obj.DoesNotHaveTime = true; return "32 bit";
               case Analog_input_event_variations.No_time_16_bit: obj.DoesNotHaveTime = true; return "16 bit";
               case Analog_input_event_variations.Time_32_bit: return "32 bit with time";
               case Analog_input_event_variations.Time_16_bit: return "16 bit with time";
               case Analog_input_event_variations.No_Time_float: obj.DoesNotHaveTime = true; return "float";
               case Analog_input_event_variations.No_time_double: obj.DoesNotHaveTime = true; return "double float";
               case Analog_input_event_variations.Time_float: return "float with time";
               case Analog_input_event_variations.Time_double: return "double float with time";
               case Analog_input_event_variations.Any_variation: return "Any";
               default: return "Unknown";
           }
       }

       /// <summary>
       /// Deadband variations carry no flag octet and no time, so DoesNotHaveTime is set for every
       /// value.
       /// </summary>
       private string AnalogDeadbandVariationName(ref ObjectAndRange_t obj)
       {
           obj.DoesNotHaveTime = true;
           switch ((Analog_deadband_variations)(obj.variation))
           {
               case Analog_deadband_variations.NoFlag_16_bit: return "16 bit";
               case Analog_deadband_variations.NoFlag_32_bit: return "32 bit";
               case Analog_deadband_variations.NoFlag_float: return "Float";
               case Analog_deadband_variations.Any_variation: return "Any";
               default: return "Unknown";
           }
       }

       /// <summary>
       /// Also used for analog output command headers. GetPointInfo decodes both groups with this
       /// enumeration, but only the status group reads a leading flag octet.
       /// </summary>
       private string AnalogOutputStatusVariationName(ref ObjectAndRange_t obj)
       {
           obj.DoesNotHaveTime = true;
           switch ((Analog_output_status_variations)(obj.variation))
           {
               case Analog_output_status_variations.Flag_16_bit: return "16-bit";
               case Analog_output_status_variations.Flag_32_bit: return "32 bit";
               case Analog_output_status_variations.Flag_float: return "Float";
               case Analog_output_status_variations.Flag_double_float: return "Double float";
               case Analog_output_status_variations.Any_variation: return "Any";
               default: return "Unknown";
           }
       }

       /// <summary>
       /// Leaves DoesNotHaveTime false: the time-and-date object itself is the timestamp.
       /// </summary>
       private string Time_and_date_variation_name(ref ObjectAndRange_t obj)
       {
           switch ((Time_and_date_variations)(obj.variation))
           {
               case Time_and_date_variations.Absolute_time: return "Absolute time";
               case Time_and_date_variations.Absolute_time_and_interval: return "Time and interval";
               case Time_and_date_variations.Absolute_time_at_last_recorded_time: return "Time at last recorded time";
               case Time_and_date_variations.Absolute_time_and_long_interval: return "Indexed time and long interval";
               case Time_and_date_variations.Any_variation: return "Any";
               default: return "Unknown";
           }
       }

       /// <summary>
       /// Known variations return their enumeration member name through ToString. Renaming a
       /// File_Variations member therefore changes the text shown to the user.
       /// </summary>
       private string FileVariationName(ref ObjectAndRange_t obj)
       {
           switch ((File_Variations)(obj.variation))
           {
               case File_Variations.Any_variation:return "Any";
               case File_Variations.Command:
               case File_Variations.Command_Status:
               case File_Variations.Transport:
               case File_Variations.Transport_Status:
               case File_Variations.Descriptor:
               case File_Variations.Specification_string:
               case File_Variations.Text_String:
               // The cast is repeated here so the label comes from the enum member name, including
               // its underscores.
               case File_Variations.Text_String_with_Time: return ((File_Variations)(obj.variation)).ToString();
               default: return "Unknown";
           }
       }
        
        
       /// <summary>
       /// Common time of occurrence headers keep DoesNotHaveTime false, since the object itself is
       /// a time value.
       /// </summary>
       private string CTOVariationName(ref ObjectAndRange_t obj)
       {
           switch ((common_time_of_occurence_variations)(obj.variation))
           {
               case common_time_of_occurence_variations.Synchronized: return "Synchronized";
               case common_time_of_occurence_variations.Unsynchronized: return "Unsynchronized";
               case common_time_of_occurence_variations.Any_variation: return "Any";
               default: return "Unknown";
           }
       }

       /// <summary>
       /// Only the label differs between Coarse and Fine. GetPointInfo reads a two-byte value for
       /// either one and labels it as milliseconds.
       /// </summary>
       public string TimeDelayVariationNames (ref ObjectAndRange_t obj)
       {
           switch ((time_delay_variations)(obj.variation))
           {
               case time_delay_variations.Coarse: return "Coarse";
               case time_delay_variations.Fine: return "Fine";
               case time_delay_variations.Any_variation: return "Any";
               default: return "Unknown";
           }
        }

        /// <summary>
        /// Treats the low 16 bits of val as a two's-complement number. When bit 15 is set, the
        /// magnitude is rebuilt by inverting the low 15 bits and adding one. For example, 0xFFFE
        /// gives (0x7FFE ^ 0x7FFF) + 1 = 2, so the result is -2. 0x8000 gives -32768. The GetInt
        /// short-data value of -1 stays -1.
        /// </summary>
        public int signExtend(int val)
        {
            // Only bit 15 is tested. Values up to 0x7FFF come back unchanged, including any higher
            // bits they carry.
            if ((val & 0x8000) != 0)
                val = -(((val & 0x7fff) ^ 0x7fff) + 1);
            return (val);
        }

        /// <summary>
        /// Takes the index by value, so the caller's own position does not move. This suits reading
        /// a field at a known offset without consuming it.
        /// </summary>
        public int GetInt(ref byte[] data, int index, int length, int size)
        {
            return GetInt(ref data, ref index, length, size);
        }

        /// <summary>
        /// Assembles size bytes little-endian, with the first byte lowest. For example, the bytes
        /// 0x34 0x12 give 0x1234 = 4660. The index advances past every byte read, even when the
        /// method later returns -1. With size 4 and a last byte of 0x80 or more, the result is
        /// negative. All ones in four bytes also reads as -1.
        /// </summary>
        public int GetInt(ref byte[] data, ref int index, int length, int size)
        {
            int lVal = 0;
            int i;
            int b;
            int shift = 0;
            for (i = 0; i < size; i++)
            {
                // Bounds are checked against length, not the array size, so length must not exceed
                // data.Length. The -1 result is tested by callers, for example through the
                // negative-index check in GetPointInfo and the -1 case in AnalogFlagText.
                if (index >= length) return (-1);
                b = data[index++];
                // Each byte is shifted into place by eight more bits than the previous one. With a
                // size of 4 the fourth byte reaches bits 24 to 31, which sets the sign of the int.
                lVal += (b << shift);
                shift += 8;
            }
            return lVal;
        }

        /// <summary>
        /// Parses the fixed header of one object: the group octet, the variation octet, the
        /// qualifier octet, then the range or count field the qualifier calls for. Everything is
        /// stored in obj. The return value is the index just past the header, or -1 when fewer than
        /// two octets remain.
        /// </summary>
        public int GetObjectAndRangeBinaryValues(ref byte[] data, int index, int length, ref ObjectAndRange_t obj, ApplicationFunction ApFUnc)
        {
            // At least the group and variation octets must be present. For example, with length 10
            // any index above 8 fails with -1.
            if (index > (length - 2)) return (-1);
            int lInt;
            try
            {
                // The catch only fires when index lies outside the array. A group of 0 is then
                // used, so the result depends on the check above.
                lInt = data[index++];
            }
            catch { lInt = 0; }
            obj.DNPObject = (ObjectTypes)lInt;

            // No check is needed here because the length test above guarantees a second octet.
            obj.variation = data[index++];
            // If no qualifier octet remains, obj.qualifier keeps whatever value it held from a
            // previous header, and the switch below works from that value.
            if (index < length)
                try
                {
                    // An enum cast does not validate the value, so the catch covers only an index
                    // past the array end. Any qualifier byte is accepted, and unknown ones fall to
                    // the default case.
                    obj.qualifier = ((ApplicationQualifierCodes)data[index++]);
                }
                catch { return -1; }

            // Start-stop qualifiers set an inclusive range and start point numbering at the range
            // start. Count and list qualifiers store the count in range1 and number points from 0
            // or from per-point prefixes.
            switch (obj.qualifier)
            {
                case ApplicationQualifierCodes.StartStop1Octet:
                    obj.range1 = GetInt(ref data, ref index, length, 1);
                    obj.range2 = GetInt(ref data, ref index, length, 1);
                    // The range is inclusive: start 3 and stop 10 give 10 - 3 + 1 = 8 objects.
                    // nextpointIndex begins at the start so GetPointInfo can hand out consecutive
                    // point numbers.
                    obj.ObjectCount = (obj.range2 - obj.range1) + 1;
                    obj.nextpointIndex = obj.range1;
                    break;
                case ApplicationQualifierCodes.StartStop2Octets:
                    obj.range1 = GetInt(ref data, ref index, length, 2);
                    obj.range2 = GetInt(ref data, ref index, length, 2);
                    obj.ObjectCount = (obj.range2 - obj.range1) + 1;
                    obj.nextpointIndex = obj.range1;
                    break;
                case ApplicationQualifierCodes.StartStop4Octets:
                    obj.range1 = GetInt(ref data, ref index, length, 4);
                    obj.range2 = GetInt(ref data, ref index, length, 4);
                    obj.ObjectCount = (obj.range2 - obj.range1) + 1;
                    obj.nextpointIndex = obj.range1;
                    break;
                // The "All" qualifier carries no range bytes. The count is zero, so no point data
                // follows this header.
                case ApplicationQualifierCodes.All:
                    obj.ObjectCount = 0;
                    obj.nextpointIndex = 0;
                    break;
                // range1 holds the count so the qualifier text can show it. Points are numbered
                // from zero because no start index is carried.
                case ApplicationQualifierCodes.Count1Octet:
                    obj.range1 = GetInt(ref data, ref index, length, 1);
                    obj.ObjectCount = obj.range1;
                    obj.nextpointIndex = 0;
                    break;
                case ApplicationQualifierCodes.Count2Octets:
                    obj.range1 = GetInt(ref data, ref index, length, 2);
                    obj.ObjectCount = obj.range1;
                    obj.nextpointIndex = 0;
                    break;
                case ApplicationQualifierCodes.Count4Octets:
                    obj.range1 = GetInt(ref data, ref index, length, 4);
                    obj.ObjectCount = obj.range1;
                    obj.nextpointIndex = 0;
                    break;
                // For list qualifiers, range1 is the number of objects, each of which GetPointInfo
                // prefixes with its own index. The NoObject header with variation 0xFF is read
                // differently: two octets are skipped, the next octet halved gives the count, and
                // the qualifier is rewritten as Count1Octet.
                case ApplicationQualifierCodes.List1Octet:

                    obj.range1 = GetInt(ref data, ref index, length, 1);
                    obj.ObjectCount = obj.range1;
                    // Example: an octet of 10 after the two skipped octets gives ObjectCount 5.
                    // Because the qualifier is rewritten, GetPointInfo numbers the points from
                    // nextpointIndex rather than reading index prefixes. The indexing here does
                    // not go through GetInt, so it is not checked against length.
                    if (obj.DNPObject == ObjectTypes.NoObject && obj.variation == 0xFF)
                    {
                        index += 2;
                        obj.ObjectCount = data[index++] / 2;
                        obj.qualifier = ApplicationQualifierCodes.Count1Octet;
                    }
                    break;
                // Two-byte list count. nextpointIndex is not reset because list points carry their
                // own indexes.
                case ApplicationQualifierCodes.List2Octets:
                    obj.range1 = GetInt(ref data, ref index, length, 2);
                    obj.ObjectCount = obj.range1;
                    break;
                // A one-byte object count followed by a two-byte value stored in
                // countOfObjectsSize. That field otherwise keeps the default of 1 set by
                // GetObjectAndRange.
                case ApplicationQualifierCodes.CountOfObjects:
                    obj.ObjectCount = GetInt(ref data, ref index, length, 1);
                    obj.countOfObjectsSize = GetInt(ref data, ref index, length, 2);
                    break;
                default:
                    obj.ObjectCount = 0;
                    break;
            }
            // The CountOfObjects qualifier keeps its count even on a read. range1 and range2 are
            // not cleared, so the qualifier text still shows the parsed range.
            if (ApFUnc == ApplicationFunction.Read && obj.qualifier != ApplicationQualifierCodes.CountOfObjects)
                obj.ObjectCount = 0; // if its a read it shouldn't have a count
            return (index);

        }

        /// <summary>
        /// Entry point for one object header. It resets the per-header flags, parses the binary
        /// header, then sets ObjectText and VariationText from the group and ChangeEventObject for
        /// event groups. It also builds QualifierAndRangeText. The return value is the index after
        /// the header, or -1 for a short header or an unknown group.
        /// </summary>
        public int GetObjectAndRange(ref byte[] data, int index, int length, ref ObjectAndRange_t obj, ApplicationFunction ApFUnc, ref bool ChangeEventObject)
        {
            // Both flags are reset first because the variation namers only ever set
            // DoesNotHaveTime to true. A reused structure would otherwise keep a stale value.
            ChangeEventObject = false;
            obj.DoesNotHaveTime = false;
            // Only the CountOfObjects qualifier overwrites this default.
            obj.countOfObjectsSize = 1;
            index = GetObjectAndRangeBinaryValues(ref data, index, length, ref obj, ApFUnc);
            // On a short header nothing below runs, so the text fields keep whatever a previous
            // header left in obj.
            if (index < 0) return index;
            // Groups that have no variation namer get a single-space VariationText.
            // DoesNotHaveTime then stays false for them.
            switch (obj.DNPObject)
            {
                case ObjectTypes.Device_attribute:
                    obj.ObjectText = "Device Attributes";
                    obj.VariationText = DeviceAttributeNames(ref obj);
                    break;
                case ObjectTypes.Binary_input:
                    obj.ObjectText = "Binary input";
                    obj.VariationText = BinaryVariationName(ref obj);
                    break;
                case ObjectTypes.Binary_input_event:
                    obj.ObjectText = "Binary input event";
                    obj.VariationText = BinaryEventVariationName(ref obj);
                    ChangeEventObject = true;
                    break;
                case ObjectTypes.Double_input:
                    obj.ObjectText = "Double bit input";
                    obj.VariationText = BinaryVariationName(ref obj);
                    break;
                case ObjectTypes.Double_input_event:
                    obj.ObjectText = "Double bit input event";
                    obj.VariationText = BinaryEventVariationName(ref obj);
                    ChangeEventObject = true;
                    break;
                case ObjectTypes.Binary_output_status:
                    obj.ObjectText = "Binary output status";
                    obj.VariationText = BinaryVariationName(ref obj);
                    break;
                case ObjectTypes.Binary_output_status_event:
                    obj.ObjectText = "Binary output status event";
                    obj.VariationText = BinaryEventVariationName(ref obj);
                    ChangeEventObject = true;
                    break;
                case ObjectTypes.Binary_output_command:
                    obj.ObjectText = "Binary output command";
                    obj.VariationText = CROBVariationNames(ref obj);
                    break;
                case ObjectTypes.Binary_output_command_event:
                    obj.ObjectText = "Binary output command event";
                    // A single space rather than an empty string is used for groups whose
                    // variations are not named.
                    obj.VariationText = " ";
                    ChangeEventObject = true;
                    break;
                case ObjectTypes.Running_counter:
                    obj.ObjectText = "Counter (running)";
                    obj.VariationText = CounterVariationName(ref obj);
                    break;
                case ObjectTypes.Frozen_counter:
                    obj.ObjectText = "Counter (frozen)";
                    obj.VariationText = FrozenCounterVariationName(ref obj);
                    break;
                case ObjectTypes.Running_counter_event:
                    obj.ObjectText = "Counter event (running)";
                    // Running counter events are named with the frozen counter enumeration.
                    // GetPointInfo decodes them with the same variation layout.
                    obj.VariationText = FrozenCounterVariationName(ref obj);
                    ChangeEventObject = true;
                    break;
                case ObjectTypes.Frozen_counter_event:
                    obj.ObjectText = "Counter event (frozen)";
                    obj.VariationText = FrozenCounterVariationName(ref obj);
                    ChangeEventObject = true;
                    break;
                case ObjectTypes.Analog_input:
                    obj.ObjectText = "Analog input";
                    obj.VariationText = AnalogVariationName(ref obj);
                    break;
                // No namer is called, so DoesNotHaveTime stays false. GetPointInfo has no case for
                // this group and stops decoding it by zeroing the count.
                case ObjectTypes.Frozen_analog_input:
                    obj.ObjectText = "Frozen analog input";
                    obj.VariationText = " ";
                    break;
                // Analog output events share the analog input event variation numbering, both here
                // and in GetPointInfo.
                case ObjectTypes.Analog_output_event:
                    obj.ObjectText = "Analog Output event";
                    obj.VariationText = AnalogEventVariationName(ref obj);
                    ChangeEventObject = true;
                    break;
                case ObjectTypes.Analog_input_event:
                    obj.ObjectText = "Analog input event";
                    obj.VariationText = AnalogEventVariationName(ref obj);
                    ChangeEventObject = true;
                    break;
                case ObjectTypes.Frozen_analog_input_event:
                    obj.ObjectText = "Frozen analog input event";
                    obj.VariationText = " ";
                    ChangeEventObject = true;
                    break;
                case ObjectTypes.Analog_deadband:
                    obj.ObjectText = "Analog deadband";
                    obj.VariationText = AnalogDeadbandVariationName(ref obj);
                    break;
                case ObjectTypes.Analog_output_status:
                    obj.ObjectText = "Analog output status";
                    obj.VariationText = AnalogOutputStatusVariationName(ref obj);
                    break;
                // Analog output commands reuse the output status variation names. In GetPointInfo
                // they lack the leading flag octet and carry a status octet after the value.
                case ObjectTypes.Analog_output:
                    obj.ObjectText = "Analog output";
                    obj.VariationText = AnalogOutputStatusVariationName(ref obj);
                    break;
                case ObjectTypes.Analog_output_command_event:
                    obj.ObjectText = "Analog output command event";
                    obj.VariationText = " ";
                    ChangeEventObject = true;
                    break;
                case ObjectTypes.Time_and_date:
                    obj.ObjectText = "Time and Date";
                    obj.VariationText = Time_and_date_variation_name(ref obj);
                    break;
                case ObjectTypes.Common_time_of_occurrence:
                    obj.ObjectText = "Common time of occurrence";
                    obj.VariationText = CTOVariationName(ref obj);
                    break;
                case ObjectTypes.Time_delay:
                    obj.ObjectText = "Time Delay";
                    obj.VariationText = TimeDelayVariationNames(ref obj);
                    break;
                case ObjectTypes.Class_data:
                    obj.ObjectText = "Class data";
                    // The class number is one less than the variation, so variation 1 shows "Class
                    // 0" and variation 4 shows "Class 3".
                    obj.VariationText = "Class " + (obj.variation - 1).ToString();
                    obj.DoesNotHaveTime = true;
                    break;
                case ObjectTypes.File_control:
                    obj.ObjectText = "File control";
                    obj.VariationText = FileVariationName(ref obj);
                    break;
                 case ObjectTypes.Internal_indications:
                    obj.ObjectText = "Internal Indications";
                    obj.VariationText = "Packed";
                    break;
                case ObjectTypes.Device_storage:
                    obj.ObjectText = "Device storage";
                    obj.VariationText = " ";
                    break;
                case ObjectTypes.Device_profile:
                    obj.ObjectText = "Device profile";
                    obj.VariationText = " ";
                    break;
                case ObjectTypes.Private_registration:
                    obj.ObjectText = "Private registration";
                    obj.VariationText = " ";
                    break;
                case ObjectTypes.Data_set_prototype:
                    obj.ObjectText = "Data set prototype";
                    obj.VariationText = " ";
                    break;
                case ObjectTypes.Data_set_descriptor:
                    obj.ObjectText = "Data set descriptor";
                    obj.VariationText = " ";
                    break;
                case ObjectTypes.Data_set_present_value:
                    obj.ObjectText = "Data set present value";
                    obj.VariationText = " ";
                    break;
                case ObjectTypes.Data_set_events:
                    obj.ObjectText = "Data set event";
                    obj.VariationText = " ";
                    ChangeEventObject = true;
                    break;
                case ObjectTypes.Application_identifier:
                    obj.ObjectText = "Application ID";
                    obj.VariationText = " ";
                    break;
                case ObjectTypes.Status_of_requested_operation:
                    obj.ObjectText = "Status of registration object";
                    obj.VariationText = " ";
                    break;
                case ObjectTypes.Floating_point_obsolete:
                    obj.ObjectText = "Floating point";
                    obj.VariationText = " ";
                    break;
                case ObjectTypes.BCD:
                    obj.ObjectText = "BCD";
                    obj.VariationText = " ";
                    break;
                case ObjectTypes.Unsigned_integer:
                    obj.ObjectText = "Unsigned integer";
                    obj.VariationText = " ";
                    break;
                case ObjectTypes.Virtual_terminal:
                    obj.ObjectText = "Virtual terminal";
                    // Virtual terminal variations are shown as their raw number.
                    obj.VariationText = obj.variation.ToString();
                    break;
                case ObjectTypes.Virtual_terminal_event:
                    obj.ObjectText = "Virtual terminal event";
                    obj.VariationText = obj.variation.ToString();
                    ChangeEventObject = true;
                    break;
                case ObjectTypes.Authentication:
                    obj.ObjectText = "Authentication";
                    obj.VariationText = AuthenticationVariationName(ref obj);
                    break;
                case ObjectTypes.Security_statistics:
                    obj.ObjectText = "Security statistics";
                    obj.VariationText = SecurityStatisticVariationNames(ref obj);
                    break;
                case ObjectTypes.Security_statistics_event:
                    obj.ObjectText = "Security statistics Event";
                    obj.VariationText = SecurityStatisticEventVariationNames(ref obj);
                    ChangeEventObject = true;
                    break;
                // The variation number is shown as is. GetPointInfo also reads exactly that many
                // bytes as the string of each octet-string object.
                case ObjectTypes.Octet_string:
                    obj.ObjectText = "Octet String";
                    obj.VariationText = obj.variation.ToString();
                    break;
                 case ObjectTypes.Octet_string_event:
                    obj.ObjectText = "Octet String Event";
                    obj.VariationText = obj.variation.ToString();
                   ChangeEventObject = true;
                    break;
                // An unknown group still gets its qualifier text below, but the -1 return tells
                // the caller that the object's data cannot be walked.
                default:
                    obj.ObjectText = "Unknown";
                    obj.VariationText = "Unknown";
                    // The parsed header fields stay in obj even though the index is discarded.
                    index = -1;
                    break;
            }
            // Count and list qualifiers show range1, which holds the count after
            // GetObjectAndRangeBinaryValues. CountOfObjects shows ObjectCount instead, because
            // range1 is not set for it.
            switch (obj.qualifier)
            {
                case ApplicationQualifierCodes.StartStop1Octet:
                    obj.QualifierAndRangeText = "Start " + obj.range1.ToString() +
                                              ", Stop " + obj.range2.ToString();
                    break;
                case ApplicationQualifierCodes.StartStop2Octets:
                    obj.QualifierAndRangeText = "Start " + obj.range1.ToString() +
                                              ", Stop " + obj.range2.ToString();
                    break;
                case ApplicationQualifierCodes.StartStop4Octets:
                    obj.QualifierAndRangeText = "Start " + obj.range1.ToString() +
                                              ", Stop " + obj.range2.ToString();
                    break;
                case ApplicationQualifierCodes.All:
                    obj.QualifierAndRangeText = "All";
                    break;
                case ApplicationQualifierCodes.Count1Octet:
                    obj.QualifierAndRangeText = "Count " + obj.range1.ToString();
                    break;
                case ApplicationQualifierCodes.Count2Octets:
                    obj.QualifierAndRangeText = "Count " + obj.range1.ToString();
                    break;
                case ApplicationQualifierCodes.Count4Octets:
                    obj.QualifierAndRangeText = "Count " + obj.range1.ToString();
                    break;
                // The plural "s" is added only above 1, so a count of 0 reads "List of 0 point".
                case ApplicationQualifierCodes.List1Octet:
                    obj.QualifierAndRangeText = "List of " + obj.range1.ToString() + " point";
                    if (obj.range1 > 1)
                        obj.QualifierAndRangeText += "s";
                    break;
                case ApplicationQualifierCodes.List2Octets:
                    obj.QualifierAndRangeText = "List of " + obj.range1.ToString() + " point";
                    if (obj.range1 > 1)
                        obj.QualifierAndRangeText += "s";
                    break;
                // The word "object" stays singular whatever the count is.
                case ApplicationQualifierCodes.CountOfObjects:
                    obj.QualifierAndRangeText = "Count of " + obj.ObjectCount.ToString() + " object";
                    break;
                default:
                    obj.QualifierAndRangeText = "Unknown";
                    break;
            }
            return index;
        }
        /// <summary>
        /// Turns an analog flag octet into text: "Online" or "*Offline" comes first, then each
        /// other set bit as ", Name". For example, a flag with the online and over-range bits set
        /// gives "Online, Overrange".
        /// </summary>
        private string AnalogFlagText(int flag)
        {
            string lStr = "";

            // GetInt returns -1 when the flag octet lies past the data, and -1 would otherwise
            // match every bit.
            if (flag == -1)
                return "?";
            // The online state is always reported, with a leading asterisk when offline.
            if (IsSet(flag, (int)Analog_flag_bits.Online))
                lStr += "Online";
            else
                lStr += "*Offline";
            if (IsSet(flag, (int)Analog_flag_bits.Restart))
                lStr += ", Restart";
            if (IsSet(flag, (int)Analog_flag_bits.CommLost))
                lStr += ", Comm Lost";
            if (IsSet(flag, (int)Analog_flag_bits.RemoteForced))
                lStr += ", Remote Forced";
            if (IsSet(flag, (int)Analog_flag_bits.LocalForced))
                lStr += ", Local Forced";
            if (IsSet(flag, (int)Analog_flag_bits.OverRange))
                lStr += ", Overrange";
            if (IsSet(flag, (int)Analog_flag_bits.ReferenceError))
                lStr += ", Ref Error";
            return lStr;
        }
        /// <summary>
        /// Same layout as AnalogFlagText but with counter bits, which add rollover and
        /// discontinuity. It is also used for security statistics flags. There is no -1 check here.
        /// </summary>
        private string CounterFlagText(int flag)
        {
            string lStr = "";
            if (IsSet(flag, (int)Counter_flag_bits.Online))
                lStr += "Online";
            else
                lStr += "*Offline";
            if (IsSet(flag, (int)Counter_flag_bits.Restart))
                lStr += ", Restart";
            if (IsSet(flag, (int)Counter_flag_bits.CommLost))
                lStr += ", Comm Lost";
            if (IsSet(flag, (int)Counter_flag_bits.RemoteForced))
                lStr += ", Remote Forced";
            if (IsSet(flag, (int)Counter_flag_bits.LocalForced))
                lStr += ", Local Forced";
            if (IsSet(flag, (int)Counter_flag_bits.Rollover))
                lStr += ",Rollover";
            if (IsSet(flag, (int)Counter_flag_bits.Discontinuity))
                lStr += ", Discontinuity";
            return lStr;
        }

        /// <summary>
        /// Splits a millisecond count into seconds and a three-digit remainder. For example, 12345
        /// gives "12.345 secs" and 5 gives "0.005 secs".
        /// </summary>
        private string SecondsAndMilliseconds(int val)
        {
            int s;
            int ms;
            s = val / 1000;
            ms = val - (s * 1000);
            return s.ToString() + "." + ms.ToString("D3") + " secs";
        }

        /// <summary>
        /// Turns a 48-bit DNP3 time, milliseconds since the Unix epoch, into a DateTime. Low32
        /// supplies the low 32 bits and High16 the top 16. For example, Low32 = 1500 and High16 = 0
        /// gives one second and 500 milliseconds past the epoch. The resulting DateTime has an
        /// unspecified Kind.
        /// </summary>
        public DateTime DNPTimeFromMessage(int Low32, int High16)
        {
            long l;
            int msec;
            int secs;

            // The date is built without a DateTimeKind, so no time-zone conversion is applied to
            // the wire value.
            DateTime date = new DateTime(1970, 1, 1, 0, 0, 0); ;

            // Masking treats Low32 as unsigned. Without it, a time with bit 31 set would
            // sign-extend and subtract from the high part.
            long ll2 = ((long)Low32 & 0x00000000FFFFFFFF);
            l = (long)High16;
            l = l & 0x0000FFFF;
            l = l * 0x100000000;
            long ltime = ll2 + l;
            // The total is split into whole seconds and leftover milliseconds, which are added
            // separately below.
            l = ltime / 1000;
            msec = (int)(ltime - (l * 1000));
            secs = (int)l;
            date = date.AddMilliseconds(msec);
            date = date.AddSeconds(secs);

            // Every decoded timestamp is checked, whether it came from events, time objects, file
            // commands or authentication objects.
            if (date > this.LicenseExpirationDate)
                LicenseViolation=true;


            return (date);
        }

        /// <summary>
        /// Formats a DNP3 time as a two-digit day, abbreviated month name, four-digit year and
        /// 24-hour time with milliseconds. The month abbreviation follows the current culture.
        /// </summary>
        private string DnpTimeText(int Low32, int High16)
        {
            DateTime date = DNPTimeFromMessage(Low32, High16);
            // The date text depends on DNPTimeFromMessage, so calling this also updates
            // LicenseViolation.
            return date.ToString("dd-MMM-yyyy HH:mm:ss.fff");
        }

        /// <summary>
        /// Takes a raw control code octet and returns the name of its operation-type bits. Other
        /// bits such as trip, close, queue and clear are added by GetPointInfo itself.
        /// </summary>
        private string CROBOPTypeName(int code)
        {
            // Masking drops every bit outside the operation-type field before the lookup.
            code = code & (int)CROB_mask_bits.Op_type;
            // Any masked value above 4 maps to slot 5, so the index stays inside the six-entry
            // table.
            if (code > 5) code = 5;
            return CROB_OP_type_names[code];
        }

        /// <summary>
        /// Builds text from a binary flag octet in the same way as AnalogFlagText. It has no -1
        /// check, and the state bits 6 and 7 are never tested here. Callers read the state from
        /// those bits themselves.
        /// </summary>
        private string BinaryFlagText(int data)
        {
            string lStr;

            if (IsSet(data, (int)Binary_flag_bits.Online))
                lStr = "Online";
            else
                lStr = "*Offline";
            if (IsSet(data, (int)Binary_flag_bits.Restart))
                lStr += ", Restart";
            if (IsSet(data, (int)Binary_flag_bits.CommLost))
                lStr += ", Comm Lost";
            if (IsSet(data, (int)Binary_flag_bits.RemoteForced))
                lStr += ", Remote Forced";
            if (IsSet(data, (int)Binary_flag_bits.LocalForced))
                lStr += ", Local Forced";
            if (IsSet(data, (int)Binary_flag_bits.ChatterFilter))
                lStr += ", Chatter";

            return lStr;
        }
        /// <summary>
        /// Writes the lowest bitCount bits of value as 0s and 1s, most significant first. A space
        /// follows each bit whose remaining position, ANDed with spaceMask, is zero. With mask
        /// 0x03, value 0xA5 and 8 bits, the result is "1010 0101 ". With mask 0x01, pairs result,
        /// as in "00 01 10 11 ".
        /// </summary>
        private string BinaryValueText(int value, int bitCount, int spaceMask)
        {
            string rStr = "";
            // The post-decrement makes bitCount the position of the bit being printed, so the
            // first pass prints bit 7 when bitCount starts at 8.
            while (bitCount-- > 0)
            {
                if ((((value >> bitCount) & 1) == 1))
                    rStr += "1";
                else
                    rStr += "0";
                // The space test uses the position just printed. A group ends after bit 4 and
                // after bit 0, which gives a trailing space.
                if ((bitCount & spaceMask) == 0) rStr += " ";

            }
            return rStr;
        }

        /// <summary>
        /// Decodes one data point of the current object, or for packed variations one octet holding
        /// several points, starting at dataIndex. It fills pInfo.pText with index, value, flag and
        /// time strings and pInfo.pBinary with numeric values. It lowers objInfo.ObjectCount and
        /// moves nextpointIndex on, then returns the index after the consumed bytes. Cases that
        /// cannot be walked set ObjectCount to 0.
        /// </summary>
        public int GetPointInfo(byte[] data, int dataIndex, int dataLength, ref ObjectAndRange_t objInfo, ref pointInfo_t pInfo)
        {
            int lInt;
            int HighIndex;
            int value;
            char c;

            // List qualifiers prefix each point with its own index. Every other qualifier takes
            // the next sequential number and advances it by one.
            switch (objInfo.qualifier)
            {
                case ApplicationQualifierCodes.List1Octet:
                    pInfo.pBinary[0].index = GetInt(ref data, ref dataIndex, dataLength, 1);
                    break;
                case ApplicationQualifierCodes.List2Octets:
                    pInfo.pBinary[0].index = GetInt(ref data, ref dataIndex, dataLength, 2);
                    break;
                default:
                    // The post-increment moves nextpointIndex on by one here. The packed cases
                    // below add the rest of the octet's span.
                    pInfo.pBinary[0].index = objInfo.nextpointIndex++;
                    break;
            }
            // Text and value are reset for every point, so nothing from the previous point leaks
            // through. Only the fields set by a case below differ from these defaults.
            pInfo.pText.PointCount = 1;
            pInfo.pText.indexText = pInfo.pBinary[0].index.ToString();
            pInfo.pText.valueText = "?";
            pInfo.pBinary[0].value = 0;
            pInfo.pText.flagText = pInfo.pText.timeText = "";
            // A negative index means GetInt ran out of data while reading the list prefix. Zeroing
            // the count ends the object without reading further.
            if (pInfo.pBinary[0].index < 0)
            {
                objInfo.ObjectCount = 0;
                return (dataIndex);
            }
            // Each case reads fields in wire order, so the order of the GetInt calls inside a case
            // must not change.
            switch (objInfo.DNPObject)
            {
                case ObjectTypes.Binary_input:
                case ObjectTypes.Binary_output_status:
                case ObjectTypes.Internal_indications:
                    switch ((Binary_input_variations)(objInfo.variation))
                    {
                        // One octet carries up to eight single-bit points. With a range of 0 to 9
                        // (count 10), the first call covers points 0 to 7 and leaves the count at
                        // 2 with next index 8. The second call covers points 8 and 9 and drives
                        // the count to -6, which ends the object.
                        case Binary_input_variations.Packed:
                            // Eight or more points remaining means the whole octet is used. The
                            // extra 7 added to nextpointIndex, plus the 1 added earlier, moves
                            // numbering on by 8.
                            if (objInfo.ObjectCount >= 8)
                            {
                                HighIndex = pInfo.pBinary[0].index + 7;
                                objInfo.nextpointIndex += 7;
                            }
                            else
                            {
                                // A partial last octet covers only the points still remaining.
                                // nextpointIndex is reset because this is the last octet of the
                                // object.
                                HighIndex = pInfo.pBinary[0].index + objInfo.ObjectCount - 1;
                                objInfo.nextpointIndex = 0;
                            }
                            pInfo.pText.PointCount = (HighIndex - pInfo.pBinary[0].index) + 1;
                            // The count drops by a full octet even for a partial one, so it can go
                            // negative. That is how the last octet ends the object.
                            objInfo.ObjectCount -= 8;
                            pInfo.pText.flagText = "No flag (Online implied)";
                            value = GetInt(ref data, ref dataIndex, dataLength, 1);
                            // Only as many bits as there are points are printed, grouped in fours,
                            // highest point first.
                            pInfo.pText.valueText = BinaryValueText(value, (HighIndex - pInfo.pBinary[0].index) + 1, 0x03);
                            // The index text runs from high to low, such as "7-0 ", so it lines up
                            // with the bit string, which is also printed highest bit first.
                            if (pInfo.pText.PointCount == 1)
                                pInfo.pText.indexText = HighIndex.ToString();
                            else
                                pInfo.pText.indexText = HighIndex.ToString() + "-" + pInfo.pBinary[0].index.ToString() + " ";
                            // pBinary must hold at least eight entries. Values are stored lowest
                            // bit first, so entry n is point index + n.
                            for (lInt = 0; lInt < pInfo.pText.PointCount; lInt++)
                            {
                                pInfo.pBinary[lInt].index = pInfo.pBinary[0].index + lInt;
                                pInfo.pBinary[lInt].value = (value & 1);
                                value = value >> 1;
                            }
                            break;
                        // The flag octet carries the point state in bit 7. For example, 0x81 gives
                        // state 1 with the online bit set.
                        case Binary_input_variations.With_flags:
                            objInfo.ObjectCount--;
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 1);
                            // HighIndex is used here as a temporary for the flag octet, not as an
                            // index.
                            pInfo.pText.valueText = (((HighIndex >> 7) & 1)).ToString();
                            pInfo.pText.flagText = BinaryFlagText(HighIndex);
                            pInfo.pBinary[0].value = ((HighIndex >> 7) & 1);
                            break;
                        // Unknown variations give no way to size a point, so decoding of the
                        // object stops.
                        default:
                            objInfo.ObjectCount = 0;
                            break;
                    }
                    break;
                case ObjectTypes.Double_input:
                    switch ((Binary_input_variations)(objInfo.variation))
                    {
                        // One octet carries up to four two-bit points. For example, octet 0x1B
                        // gives points 3, 2, 1, 0 for index, index+1, index+2 and index+3, because
                        // entry n takes bits 2n and 2n+1.
                        case Binary_input_variations.Packed:
                            if (objInfo.ObjectCount >= 4)
                            {
                                HighIndex = pInfo.pBinary[0].index + 3;
                                objInfo.nextpointIndex += 3;
                            }
                            else
                            {
                                HighIndex = pInfo.pBinary[0].index + objInfo.ObjectCount - 1;
                                objInfo.nextpointIndex = 0;
                            }
                            pInfo.pText.PointCount = (HighIndex - pInfo.pBinary[0].index) + 1;
                            objInfo.ObjectCount -= 4;
                            pInfo.pText.flagText = "No flag (Online implied)";
                            value = GetInt(ref data, ref dataIndex, dataLength, 1);
                            // Two bits are printed per point with a space after each pair, so 0x1B
                            // prints as "00 01 10 11 ".
                            pInfo.pText.valueText = BinaryValueText(value, ((HighIndex - pInfo.pBinary[0].index) + 1) * 2, 0x01);
                            if (pInfo.pText.PointCount == 1)
                                pInfo.pText.indexText = HighIndex.ToString();
                            else
                                pInfo.pText.indexText = HighIndex.ToString() + "-" + pInfo.pBinary[0].index.ToString();
                            // pBinary needs at least four entries here. Each value is a two-bit
                            // state from 0 to 3.
                            for (lInt = 0; lInt < pInfo.pText.PointCount; lInt++)
                            {
                                pInfo.pBinary[lInt].index = pInfo.pBinary[0].index + lInt;
                                pInfo.pBinary[lInt].value = (value & 3);
                                value = value >> 2;
                            }
                            break;
                        // The double-bit state sits in bits 7 and 6 of the flag octet. For
                        // example, 0x81 gives state 2 ("10").
                        case Binary_input_variations.With_flags:
                            objInfo.ObjectCount--;
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 1);
                            // The shifted value still holds only the top two bits because the flag
                            // octet is a single byte.
                            pInfo.pText.valueText = BinaryValueText(HighIndex >> 6, 2, 0x01);
                            pInfo.pText.flagText = BinaryFlagText(HighIndex);
                            pInfo.pBinary[0].value = (HighIndex >> 6) & 3;
                            break;
                        default:
                            objInfo.ObjectCount = 0;
                            break;
                    }
                    break;
                // Events start with a flag octet whose bit 7 is the state. With_time then adds a
                // six-byte absolute time, and With_relative_time adds a two-byte millisecond
                // offset.
                case ObjectTypes.Binary_input_event:
                case ObjectTypes.Binary_output_status_event:
                    objInfo.ObjectCount--;
                    HighIndex = GetInt(ref data, ref dataIndex, dataLength, 1);
                    pInfo.pText.flagText = BinaryFlagText(HighIndex);
                    // The single bit is printed with a trailing space, since position 0 ANDed with
                    // 3 is zero.
                    pInfo.pText.valueText = BinaryValueText(HighIndex >> 7, 1, 3);
                    pInfo.pBinary[0].value = (HighIndex >> 7) & 1;
                    // With_flags reads nothing more. The other cases only add time bytes after the
                    // flag octet.
                    switch ((Binary_input_event_variations)(objInfo.variation))
                    {
                        case Binary_input_event_variations.With_flags:
                            break;
                        case Binary_input_event_variations.With_time:
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            // The four-byte low part and two-byte high part form the 48-bit time.
                            pInfo.pText.timeText = DnpTimeText(HighIndex, value);
                            break;
                        case Binary_input_event_variations.With_relative_time:
                            // A relative time is shown as seconds and milliseconds, not as a date.
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.timeText = SecondsAndMilliseconds(HighIndex);
                            break;
                        default:
                            objInfo.ObjectCount = 0;
                            break;
                    }
                    break;
                // Double-bit events carry their two-bit state in bits 7 and 6. Only the two time
                // variations read extra bytes. Any other variation consumes just the flag octet
                // and keeps the normal count decrement.
                case ObjectTypes.Double_input_event:
                    objInfo.ObjectCount--;
                    HighIndex = GetInt(ref data, ref dataIndex, dataLength, 1);
                    pInfo.pText.flagText = BinaryFlagText(HighIndex);
                    pInfo.pText.valueText = BinaryValueText(HighIndex >> 6, 2, 0x03);
                    pInfo.pBinary[0].value = (HighIndex >> 6) & 3;
                    // There is no default here, unlike the binary event case above.
                    switch ((Binary_input_event_variations)(objInfo.variation))
                    {
                        case Binary_input_event_variations.With_time:
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.timeText = DnpTimeText(HighIndex, value);
                            break;
                        case Binary_input_event_variations.With_relative_time:
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.timeText = SecondsAndMilliseconds(HighIndex);
                            break;
                    }
                    break;
                // Analog inputs other than the no-flag variations start with a flag octet,
                // followed by the value. The count is lowered once before the variation switch,
                // and unknown variations then zero it.
                case ObjectTypes.Analog_input:
                    objInfo.ObjectCount--;
                    switch ((Analog_input_variations)(objInfo.variation))
                    {
                        case Analog_input_variations.Flag_32_bit:
                            pInfo.pText.flagText = AnalogFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            // A 32-bit value needs no sign extension because the fourth byte
                            // already fills the int's sign bit.
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Analog_input_variations.Flag_16_bit:
                            pInfo.pText.flagText = AnalogFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            // The 16-bit reading is widened with signExtend, so 0xFFFF is stored
                            // and shown as -1.
                            pInfo.pBinary[0].value = signExtend(GetInt(ref data, ref dataIndex, dataLength, 2));
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Analog_input_variations.NoFlag_32_bit:
                            pInfo.pText.flagText = "No flag (Online implied)";
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Analog_input_variations.NoFlag_16_bit:
                            pInfo.pText.flagText = "No flag: (Online implied)";
                            pInfo.pBinary[0].value = signExtend(GetInt(ref data, ref dataIndex, dataLength, 2));
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Analog_input_variations.Flag_float:
                            pInfo.pText.flagText = AnalogFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            // The stored value stays the raw bit pattern. Only the text is
                            // converted to a float.
                            pInfo.pText.valueText = IntToFloat(pInfo.pBinary[0].value).ToString();
                            break;
                        // A double does not fit pBinary's int, so the stored value is 0 and only
                        // the text holds the reading. The first four bytes read are the low half
                        // passed to showDouble.
                        case Analog_input_variations.Flag_double_float:
                            pInfo.pText.flagText = AnalogFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pBinary[0].value = 0;
                            pInfo.pText.valueText = showDouble(HighIndex, value);

                            break;
                        default:
                            objInfo.ObjectCount = 0;
                            break;
                    }
                    break;
                // Frozen counters and both counter event groups share this layout: an optional
                // flag octet, a 16- or 32-bit value, and for time variations a trailing six-byte
                // time. Each delta variation is decoded like its plain twin.
                case ObjectTypes.Frozen_counter:
                case ObjectTypes.Running_counter_event:
                case ObjectTypes.Frozen_counter_event:
                    objInfo.ObjectCount--;
                    switch ((Frozen_counter_variations)(objInfo.variation))
                    {
                        case Frozen_counter_variations.Flag_32_bit:
                        case Frozen_counter_variations.Flag_32_bit_delta:
                            pInfo.pText.flagText = CounterFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Frozen_counter_variations.Flag_16_bit:
                        case Frozen_counter_variations.Flag_16_bit_delta:
                            pInfo.pText.flagText = CounterFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            // 16-bit counter values are not sign-extended, so 0xFFFF stays 65535.
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Frozen_counter_variations.NoFlag_32_bit:
                        case Frozen_counter_variations.NoFlag_32_bit_delta:
                            pInfo.pText.flagText = "No flag (Online implied)";
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Frozen_counter_variations.NoFlag_16_bit:
                        case Frozen_counter_variations.NoFlag_16_bit_delta:
                            pInfo.pText.flagText = "No flag (Online implied)";
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        // The time comes after the value, so the value must be read first.
                        case Frozen_counter_variations.Flag_16_bit_time:
                        case Frozen_counter_variations.Flag_16_bit_time_delta:
                            pInfo.pText.flagText = CounterFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.timeText = DnpTimeText(HighIndex, value);

                            break;
                        case Frozen_counter_variations.Flag_32_bit_time:
                        case Frozen_counter_variations.Flag_32_bit_time_delta:
                            pInfo.pText.flagText = CounterFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.timeText = DnpTimeText(HighIndex, value);
                            break;
                        default:
                            objInfo.ObjectCount = 0;
                            break;
                    }
                    break;
                // Running counters have no time variations. Otherwise they match the frozen
                // counter decoding above, including the unsigned 16-bit values.
                case ObjectTypes.Running_counter:
                    objInfo.ObjectCount--;
                    switch ((Counter_variations)(objInfo.variation))
                    {
                        case Counter_variations.Flag_32_bit:
                        case Counter_variations.Flag_32_bit_delta:
                            pInfo.pText.flagText = CounterFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Counter_variations.Flag_16_bit:
                        case Counter_variations.Flag_16_bit_delta:
                            pInfo.pText.flagText = CounterFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Counter_variations.NoFlag_32_bit:
                        case Counter_variations.NoFlag_32_bit_delta:
                            pInfo.pText.flagText = "No flag (Online implied)";
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Counter_variations.NoFlag_16_bit:
                        case Counter_variations.NoFlag_16_bit_delta:
                            pInfo.pText.flagText = "No flag (Online implied)";
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        default:
                            objInfo.ObjectCount = 0;
                            break;
                    }
                    break;
                // A time-and-date object has no point index, so indexText is cleared. Every
                // variation starts with a six-byte time. The interval variations add a four-byte
                // millisecond interval, and the long-interval variation then adds a one-byte units
                // value shown as a raw number.
                case ObjectTypes.Time_and_date:
                    objInfo.ObjectCount--;
                    // This overrides the index filled in at the top of the method.
                    pInfo.pText.indexText = "";
                    switch ((Time_and_date_variations)(objInfo.variation))
                    {
                        case Time_and_date_variations.Absolute_time:
                        case Time_and_date_variations.Absolute_time_at_last_recorded_time:
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.timeText = DnpTimeText(HighIndex, value);
                            pInfo.pText.valueText = "";
                            pInfo.pText.flagText = "";
                            break;
                        case Time_and_date_variations.Absolute_time_and_interval:
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.timeText = DnpTimeText(HighIndex, value);
                            pInfo.pText.valueText = "";
                            // The interval goes into flagText so it shows next to the time.
                            pInfo.pText.flagText = "Interval: " +
                                SecondsAndMilliseconds(GetInt(ref data, ref dataIndex, dataLength, 4));
                            break;
                        // The units octet is shown as a number without interpretation.
                        case Time_and_date_variations.Absolute_time_and_long_interval:
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.timeText = DnpTimeText(HighIndex, value);
                            pInfo.pText.valueText = "";
                            pInfo.pText.flagText = "Interval: " +
                                SecondsAndMilliseconds(GetInt(ref data, ref dataIndex, dataLength, 4));
                            // This is read after the interval, matching the field order on the
                            // wire.
                            pInfo.pText.flagText += ", units: " + GetInt(ref data, ref dataIndex, dataLength, 1).ToString();
                            break;
                        default:
                            objInfo.ObjectCount = 0;
                            break;
                    }

                    break;
                // Analog output status values carry a leading flag octet like analog inputs. For
                // 16-bit values, pBinary keeps the raw unsigned reading while the text is
                // sign-extended. For example, 0xFFFF is stored as 65535 but shown as -1.
                case ObjectTypes.Analog_output_status:
                    objInfo.ObjectCount--;
                    switch ((Analog_output_status_variations)(objInfo.variation))
                    {
                        case Analog_output_status_variations.Flag_16_bit:
                            pInfo.pText.flagText = AnalogFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            // Only the text is sign-extended here. The stored value stays
                            // unsigned, unlike the analog input cases.
                            pInfo.pText.valueText = signExtend(pInfo.pBinary[0].value).ToString();
                            break;
                        case Analog_output_status_variations.Flag_32_bit:
                            pInfo.pText.flagText = AnalogFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Analog_output_status_variations.Flag_float:
                            pInfo.pText.flagText = AnalogFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = IntToFloat(pInfo.pBinary[0].value).ToString();
                            break;
                        case Analog_output_status_variations.Flag_double_float:
                            pInfo.pText.flagText = AnalogFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = showDouble(HighIndex, value);
                            pInfo.pBinary[0].value = 0;
                            break;
                        default:
                            objInfo.ObjectCount = 0;
                            break;
                    }
                    break;
                // Analog output commands have no leading flag octet. The value comes first and a
                // status octet follows it. The status octet is read even for unknown variations.
                case ObjectTypes.Analog_output:
                    objInfo.ObjectCount--;
                    switch ((Analog_output_status_variations)(objInfo.variation))
                    {
                        case Analog_output_status_variations.Flag_16_bit:
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.valueText = signExtend(pInfo.pBinary[0].value).ToString();
                            break;
                        case Analog_output_status_variations.Flag_32_bit:
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Analog_output_status_variations.Flag_float:
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = IntToFloat(pInfo.pBinary[0].value).ToString();
                            break;
                        case Analog_output_status_variations.Flag_double_float:
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = showDouble(HighIndex, value);
                            pInfo.pBinary[0].value = 0;
                            break;
                        default:
                            objInfo.ObjectCount = 0;
                            break;
                    }
                    // The status octet comes after the value, so it is read after the variation
                    // switch.
                    HighIndex = GetInt(ref data, ref dataIndex, dataLength, 1);
                    // The range check keeps the index inside ControlStatusNames only while
                    // ControlStatusCodes.Maximum_value is at most 12. Out-of-range codes leave
                    // flagText empty.
                    if (HighIndex >= 0 && HighIndex <= (int)ControlStatusCodes.Maximum_value)
                        pInfo.pText.flagText = HighIndex.ToString() + ":" + ControlStatusNames[HighIndex];
                    break;
                // Deadbands carry no flag octet, only the value. As with output status, 16-bit
                // readings keep the raw value in pBinary and show a sign-extended text.
                case ObjectTypes.Analog_deadband:
                    objInfo.ObjectCount--;
                    switch ((Analog_deadband_variations)(objInfo.variation))
                    {
                        case Analog_deadband_variations.NoFlag_32_bit:
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Analog_deadband_variations.NoFlag_16_bit:
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.valueText = signExtend(pInfo.pBinary[0].value).ToString();
                            break;
                        case Analog_deadband_variations.NoFlag_float:
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = IntToFloat(pInfo.pBinary[0].value).ToString();
                            break;
                        default:
                            objInfo.ObjectCount = 0;
                            break;
                    }
                    break;
                // Analog input and output events share one layout: a flag octet, then the value,
                // then six time bytes for the time variations. The flag octet is read before the
                // variation is checked, so even unknown variations consume it.
                case ObjectTypes.Analog_input_event:
                case ObjectTypes.Analog_output_event:
                    objInfo.ObjectCount--;
                    // The flag octet is read once here for all variations.
                    pInfo.pText.flagText = AnalogFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                    switch ((Analog_input_event_variations)(objInfo.variation))
                    {
                        case Analog_input_event_variations.No_time_16_bit:
                            pInfo.pBinary[0].value = signExtend(GetInt(ref data, ref dataIndex, dataLength, 2));
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Analog_input_event_variations.No_time_32_bit:
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            break;
                        case Analog_input_event_variations.Time_16_bit:
                            pInfo.pBinary[0].value = signExtend(GetInt(ref data, ref dataIndex, dataLength, 2));
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.timeText = DnpTimeText(HighIndex, value);
                            break;
                        case Analog_input_event_variations.Time_32_bit:
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = pInfo.pBinary[0].value.ToString();
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.timeText = DnpTimeText(HighIndex, value);
                            break;
                        case Analog_input_event_variations.No_Time_float:
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = IntToFloat(pInfo.pBinary[0].value).ToString();
                            break;
                        case Analog_input_event_variations.No_time_double:
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = showDouble(HighIndex, value);
                            pInfo.pBinary[0].value = 0;
                            break;
                        case Analog_input_event_variations.Time_float:
                            pInfo.pBinary[0].value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = IntToFloat(pInfo.pBinary[0].value).ToString();
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.timeText = DnpTimeText(HighIndex, value);
                            break;
                        // Eight value bytes come before the six time bytes. Reusing HighIndex and
                        // value for both parts is only correct because the double text is built
                        // before the time is read.
                        case Analog_input_event_variations.Time_double:
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 4);
                            pInfo.pText.valueText = showDouble(HighIndex, value);
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.timeText = DnpTimeText(HighIndex, value);
                            pInfo.pBinary[0].value = 0;
                            break;
                        default:
                            objInfo.ObjectCount = 0;
                            break;
                    }
                    break;
                // Command and pattern-control-block variations share an 11-byte layout: control
                // code, count, four-byte on time, four-byte off time, and status. Pattern_mask is
                // instead packed like a binary input.
                case ObjectTypes.Binary_output_command:
                    switch ((CROB_variations)(objInfo.variation))
                    {
                        case CROB_variations.Command:
                        case CROB_variations.Pattern_control_block:
                            objInfo.ObjectCount--;
                            // The raw control code is kept in pBinary, and its decoded names go
                            // into flagText.
                            pInfo.pBinary[0].value = HighIndex = GetInt(ref data, ref dataIndex, dataLength, 1);
                            pInfo.pText.flagText = CROBOPTypeName(HighIndex);
                            if (IsSet(HighIndex, (int)CROB_mask_bits.QU))
                                pInfo.pText.flagText += ", QU";
                            if (IsSet(HighIndex, (int)CROB_mask_bits.CR))
                                pInfo.pText.flagText += ", CR";
                            if (IsSet(HighIndex, (int)CROB_mask_bits.Close))
                                pInfo.pText.flagText += ", Close";
                            if (IsSet(HighIndex, (int)CROB_mask_bits.Trip))
                                pInfo.pText.flagText += ", Trip";
                            // The count is shown only when it is not 1, so the usual single
                            // operation adds no text.
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 1);
                            if (HighIndex != 1)
                                pInfo.pText.flagText += ", Count:" + HighIndex.ToString();
                            // The on and off times are shown as raw numbers. The off time is added
                            // only when it is not zero.
                            pInfo.pText.timeText = "On:" + GetInt(ref data, ref dataIndex, dataLength, 4).ToString();
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            if (HighIndex != 0)
                                pInfo.pText.timeText += ", Off:" + HighIndex.ToString();

                            // The status octet is the last field, and its text goes into
                            // valueText, unlike the analog output case.
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 1);
                            // An out-of-range status leaves valueText at the default "?" and
                            // avoids indexing past the names table.
                            if (HighIndex < 0 || HighIndex > (int)ControlStatusCodes.Maximum_value) break;
                            pInfo.pText.valueText = HighIndex.ToString() + ":" + ControlStatusNames[HighIndex];
                            break;
                        // Eight mask bits per octet, counted like the packed binary case above.
                        // pBinary values are not filled, and the index text has no trailing space.
                        case CROB_variations.Pattern_mask:
                            if (objInfo.ObjectCount >= 8)
                            {
                                HighIndex = pInfo.pBinary[0].index + 7;
                                objInfo.nextpointIndex += 7;
                            }
                            else
                            {
                                HighIndex = pInfo.pBinary[0].index + objInfo.ObjectCount - 1;
                                objInfo.nextpointIndex = 0;
                            }

                            objInfo.ObjectCount -= 8;
                            // The mask octet is read inside the argument list, so it is consumed
                            // whether or not the text is used.
                            pInfo.pText.valueText = BinaryValueText(GetInt(ref data, ref dataIndex, dataLength, 1),
                                                (HighIndex - pInfo.pBinary[0].index) + 1, 0x03);
                            if (pInfo.pBinary[0].index == HighIndex)
                                pInfo.pText.indexText = HighIndex.ToString();
                            else
                                pInfo.pText.indexText = HighIndex.ToString() + "-" + pInfo.pBinary[0].index.ToString();
                            break;

                        default:
                            objInfo.ObjectCount = 0;
                            break;
                    }
                    break;
                // The variation number is the length of each string. That many bytes are read and
                // shown as two-digit hex. For example, variation 3 with bytes 01 AB FF gives "01
                // AB FF ".
                case ObjectTypes.Octet_string:
                    objInfo.ObjectCount--;

                    // A zero-length string shows "?". Otherwise the text starts empty so the hex
                    // bytes can be appended.
                    pInfo.pText.valueText = objInfo.variation > 0 ? "" : "?";
                        for (lInt = 0; lInt < objInfo.variation; lInt++)
                        {
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 1);
                            pInfo.pText.valueText += HighIndex.ToString("X2") + " ";
                        }
                    break;
                // Both coarse and fine delays are read as two bytes and labelled milliseconds. The
                // value goes into timeText and valueText is cleared.
                case ObjectTypes.Time_delay:
                    objInfo.ObjectCount--;
                    pInfo.pText.valueText = "";
                    pInfo.pText.timeText = GetInt(ref data, ref dataIndex, dataLength, 2).ToString() + " milliseconds";
                    break;

                // A common time of occurrence is a bare six-byte time. The index text is fixed,
                // since this object carries no point index.
                case ObjectTypes.Common_time_of_occurrence:
                    objInfo.ObjectCount--;
                    // This fixed "1" replaces the index filled in at the top of the method.
                    pInfo.pText.indexText = "1";
                    HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                    value = GetInt(ref data, ref dataIndex, dataLength, 2);
                    pInfo.pText.timeText = DnpTimeText(HighIndex, value);
                    pInfo.pText.valueText = "";
                    pInfo.pText.flagText = "Common Time";

                    break;

                // Authentication objects are decoded one object per call. The count is zeroed
                // first, so only the fields read below are consumed and no further calls happen
                // for this header. The index, flag and value texts are emptied so that each
                // variation shows only its own fields.
                case ObjectTypes.Authentication:
                    pInfo.pText.valueText = "";
                    pInfo.pText.indexText = "";
                    pInfo.pText.flagText = "";
                    // Zeroing before the switch holds for every variation, including ones with no
                    // case below.
                    objInfo.ObjectCount = 0;
                    switch ((Authentication_variations)(objInfo.variation))
                    {
                        // Reads a four-byte sequence number, two-byte user number, one-byte MAC
                        // code and one-byte reason, then five further bytes shown as hex.
                        case Authentication_variations.Challenge:
                            pInfo.pText.indexText = GetInt(ref data, ref dataIndex, dataLength, 4).ToString();
                            pInfo.pText.flagText = "User:" + GetInt(ref data, ref dataIndex, dataLength, 2).ToString();
                            pInfo.pText.flagText += ", Mac:" + GetInt(ref data, ref dataIndex, dataLength, 1).ToString();
                            pInfo.pText.flagText += ", Reason:" + GetInt(ref data, ref dataIndex, dataLength, 1).ToString();
                            // The five bytes are read as three and then two, and printed high part
                            // first. Bytes b0 to b4 therefore show as b4 b3 b2 b1 b0 in ten hex
                            // digits.
                            value = GetInt(ref data, ref dataIndex, dataLength, 3);
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 2);
                            // "X4" and "X6" pad to the field widths. A -1 from a short read would
                            // instead print as eight hex digits.
                            pInfo.pText.valueText = HighIndex.ToString("X4") + value.ToString("X6");
                            break;
                        case Authentication_variations.Reply:
                            pInfo.pText.indexText = GetInt(ref data, ref dataIndex, dataLength, 4).ToString();
                            pInfo.pText.flagText = "User:" + GetInt(ref data, ref dataIndex, dataLength, 2).ToString();
                            break;
                        case Authentication_variations.Aggressive_request:
                            pInfo.pText.indexText = GetInt(ref data, ref dataIndex, dataLength, 4).ToString();
                            pInfo.pText.flagText = "User:" + GetInt(ref data, ref dataIndex, dataLength, 2).ToString();
                            break;
                        case Authentication_variations.Session_key_status_request:
                            pInfo.pText.valueText = "User:" + GetInt(ref data, ref dataIndex, dataLength, 2).ToString();
                            break;
                        // The fixed fields are followed by a two-byte length and that many data
                        // bytes. Every byte is consumed so dataIndex ends after the object, but
                        // only the first eight appear in valueText.
                        case Authentication_variations.Session_key_status:
                            pInfo.pText.indexText = GetInt(ref data, ref dataIndex, dataLength, 4).ToString();
                            pInfo.pText.flagText = "User:" + GetInt(ref data, ref dataIndex, dataLength, 2).ToString();
                            pInfo.pText.flagText += ", Alg:" + GetInt(ref data, ref dataIndex, dataLength, 1).ToString();
                            pInfo.pText.flagText += ", Sts:" + GetInt(ref data, ref dataIndex, dataLength, 1).ToString();
                            pInfo.pText.flagText += ", Mac:" + GetInt(ref data, ref dataIndex, dataLength, 1).ToString();
                            // For example, a length of 20 consumes 20 bytes and shows 8 of them.
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 2);
                            value = 0;
                            while (HighIndex-- > 0)
                            {
                                lInt = GetInt(ref data, ref dataIndex, dataLength, 1);
                                if (value++ < 8)
                                    pInfo.pText.valueText += lInt.ToString("X2") + " ";
                            }
                            break;
                        case Authentication_variations.Session_key_change:
                            pInfo.pText.indexText = GetInt(ref data, ref dataIndex, dataLength, 4).ToString();
                            pInfo.pText.flagText = "User:" + GetInt(ref data, ref dataIndex, dataLength, 2).ToString();
                            value = GetInt(ref data, ref dataIndex, dataLength, 3);
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.valueText = HighIndex.ToString("X4") + value.ToString("X6");
                            break;
                        case Authentication_variations.Error:
                            pInfo.pText.indexText = GetInt(ref data, ref dataIndex, dataLength, 4).ToString();
                            pInfo.pText.flagText = "User:" + GetInt(ref data, ref dataIndex, dataLength, 2).ToString();
                            pInfo.pText.flagText += ", ID:" + GetInt(ref data, ref dataIndex, dataLength, 2).ToString();
                            pInfo.pText.flagText += ", EC:" + GetInt(ref data, ref dataIndex, dataLength, 1).ToString();
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.timeText = DnpTimeText(HighIndex, value);

                            break;
                        case Authentication_variations.User_certificate:
                            pInfo.pText.flagText = "Method:" + GetInt(ref data, ref dataIndex, dataLength, 1).ToString();
                            pInfo.pText.flagText += ", Cert Type:" + GetInt(ref data, ref dataIndex, dataLength, 1).ToString();
                            break;
                        // For these three variations the first six bytes are decoded as a DNP3
                        // time and shown in valueText.
                        case Authentication_variations.Mac:
                        case Authentication_variations.Update_key_change_signature:
                        case Authentication_variations.Update_key_change_confirmation:
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            value = GetInt(ref data, ref dataIndex, dataLength, 2);
                            pInfo.pText.valueText = DnpTimeText(HighIndex, value);
                            break;
                        // Two one-byte codes come before the four-byte value that is shown as the
                        // index.
                        case Authentication_variations.User_status_change:
                            pInfo.pText.flagText = "Method:" + GetInt(ref data, ref dataIndex, dataLength, 1).ToString();
                            pInfo.pText.flagText += ", Operation:" + GetInt(ref data, ref dataIndex, dataLength, 1).ToString();
                            pInfo.pText.indexText = GetInt(ref data, ref dataIndex, dataLength, 4).ToString();
                            break;
                        case Authentication_variations.Update_key_change_request:
                            pInfo.pText.flagText = "Method:" + GetInt(ref data, ref dataIndex, dataLength, 1).ToString();
                            break;
                        // Same pattern as the session key status above: the length-prefixed data
                        // is consumed in full, but only its first eight bytes are shown.
                        case Authentication_variations.Update_key_change_reply:
                        case Authentication_variations.Update_key:
                            pInfo.pText.indexText = GetInt(ref data, ref dataIndex, dataLength, 4).ToString();
                            pInfo.pText.flagText = "User:" + GetInt(ref data, ref dataIndex, dataLength, 2).ToString();
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 2);
                            value = 0;
                            while (HighIndex-- > 0)
                            {
                                lInt = GetInt(ref data, ref dataIndex, dataLength, 1);
                                if (value++ < 8)
                                    pInfo.pText.valueText += lInt.ToString("X2") + " ";
                            }
                            break;
                    }
                    break;
                // File objects are decoded one per call. The count is decremented here and then
                // zeroed after the switch, so no further calls happen for this header.
                case ObjectTypes.File_control:
                    objInfo.ObjectCount--;
                    pInfo.pText.indexText = "";
                    switch ((File_Variations)(objInfo.variation))
                    {
                        // Reads a two-byte offset, a two-byte name length and a six-byte time,
                        // then jumps to the name. The offset is counted from the start of the
                        // object.
                        case File_Variations.Command:
                             HighIndex = GetInt(ref data, ref dataIndex, dataLength, 2);
                            int fileNameSize = GetInt(ref data, ref dataIndex, dataLength, 2);
                            int timeLow32 = GetInt(ref data, ref dataIndex, dataLength, 4);
                            int timeHigh16 = GetInt(ref data, ref dataIndex, dataLength, 2);
                            // A time of zero means no time is shown.
                            if (timeLow32 != 0 || timeHigh16 != 0)
                                pInfo.pText.timeText = DnpTimeText(timeLow32, timeHigh16);
                            pInfo.pText.indexText = "File";
                            pInfo.pText.valueText = "";
                            // Ten bytes were read since the object start, so subtracting 10 puts
                            // dataIndex at object start plus the offset. For example, an offset of
                            // 26 skips the 16 bytes between the fixed fields and the name.
                            dataIndex += HighIndex- 10;
                            // Name bytes are copied one per char until the length runs out. The
                            // bound is the array end, caught by the catch, not dataLength.
                            while (fileNameSize-- > 0)
                                try
                                {
                                    pInfo.pText.valueText += ((char)data[dataIndex++]).ToString();
                                }
                                catch { break; }
                            break;

                         // Twelve bytes are skipped to the status octet, which is shown by its
                         // File_Status_Code name, or by its number if no member matches.
                         case File_Variations.Command_Status:
                            dataIndex += 12;
                            // This read is indexed directly, not through GetInt, so it is not
                            // checked against dataLength.
                            HighIndex = data[dataIndex++];
                            pInfo.pText.indexText = "Sts";
                            pInfo.pText.valueText = ((File_Status_Code)HighIndex).ToString();
                            break;
                          // After four skipped bytes, a four-byte block number follows. Its top
                          // bit marks the final block, and the remaining 31 bits are the number
                          // shown. The data after it is consumed and its printable characters are
                          // shown.
                          case File_Variations.Transport:
                            dataIndex += 4;
                            HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                            // The test is done on a widened value, so the top bit is found whether
                            // HighIndex is positive or negative.
                            value = ((HighIndex & 0x80000000) != 0) ? 1 : 0;
                            HighIndex = HighIndex & 0x7FFFFFFF;
                            pInfo.pText.valueText =  HighIndex.ToString();
                            pInfo.pText.indexText = "Block";
                            if (value == 1)
                                pInfo.pText.flagText = "Final Block ";
                     
                            // The octet count is the number of bytes left up to dataLength after
                            // the block number.
                            HighIndex = dataLength - dataIndex;
                            if (HighIndex > 0)
                                pInfo.pText.flagText += "(" + HighIndex.ToString() + " octets)";

                            // The loop consumes bytes up to dataLength, also bounded by a counter
                            // that starts at dataIndex + 50. Only characters from 32 to 127 are
                            // added to timeText, but every byte is consumed.
                            HighIndex = dataIndex + 50;
                            pInfo.pText.timeText = "";
                              while (dataIndex < dataLength && HighIndex-- > 0)
                              {
                                  if (data[dataIndex] <= 127 && data[dataIndex] >= 32)
                                      pInfo.pText.timeText += ((char)data[dataIndex]).ToString();
                                  dataIndex++;
                              }
 
                            break;

                         // Eight bytes are skipped before the status octet, which is shown as in
                         // Command_Status and read without a length check.
                         case File_Variations.Transport_Status:
                            dataIndex += 8;
                            HighIndex = data[dataIndex++];
                            pInfo.pText.indexText = "Sts";
                            pInfo.pText.valueText = ((File_Status_Code)HighIndex).ToString();
                            break;
                          // The fixed descriptor fields are read at dataIndex without moving it.
                          // The name is then located with FileNameStringOffset, counted from the
                          // object start.
                          case File_Variations.Descriptor:
                            // The copy size passed bounds each field read, so fields past it come
                            // back as -1.
                            File_Group_70_Variation_7 fileVar7 = ConvertByteToFileVar7(data, dataIndex, (int)File_Variations.SizeOfVariation7WithoutFileName);
                            // Time, type and size are shown only when the high 16 bits of the
                            // creation time are not zero.
                            if (fileVar7.TimeOfCreationHigh16Bits != 0)
                            {
                                pInfo.pText.timeText =DnpTimeText(fileVar7.TimeOfCreationLow32Bits, fileVar7.TimeOfCreationHigh16Bits);
                                if (fileVar7.FileType == (int)File_Type.Directory)
                                    pInfo.pText.flagText = "Directory";
                                else
                                    pInfo.pText.flagText = "Size " + fileVar7.FileSize.ToString();
                            }
                            pInfo.pText.indexText = "File";
                            pInfo.pText.valueText = "";
                            // dataIndex still points at the object start, because
                            // ConvertByteToFileVar7 works on its own copy of the index.
                            dataIndex += fileVar7.FileNameStringOffset;
                            for (lInt = 0; lInt < fileVar7.FileNameStringSize; lInt++)
                                try
                                {
                                    pInfo.pText.valueText += ((char)data[dataIndex++]).ToString();
                                }
                                catch { break; }

                            break;
                        // For other file variations only the variation number is shown, and no
                        // bytes are consumed.
                        default:
                            pInfo.pText.indexText = "Var";
                            pInfo.pText.valueText = objInfo.variation.ToString();
                            break;
                    }
                     // Zeroing after the switch ends the object after one call for every file
                     // variation.
                     objInfo.ObjectCount = 0;
                        break;
                // Reads a counter-style flag octet, a two-byte ID and a four-byte value.
                // ObjectCount is not changed in this case.
                case ObjectTypes.Security_statistics:
                    pInfo.pText.flagText = CounterFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                    pInfo.pText.flagText += " ID" + GetInt(ref data, ref dataIndex, dataLength, 2).ToString();
                    pInfo.pText.valueText = GetInt(ref data, ref dataIndex, dataLength, 4).ToString();
                    break;
                // Laid out like security statistics, with a six-byte time after the value for the
                // Time_32_bit variation.
                case ObjectTypes.Security_statistics_event:
                    pInfo.pText.flagText = CounterFlagText(GetInt(ref data, ref dataIndex, dataLength, 1));
                    pInfo.pText.flagText += " ID" + GetInt(ref data, ref dataIndex, dataLength, 2).ToString();
                    pInfo.pText.valueText = GetInt(ref data, ref dataIndex, dataLength, 4).ToString();
                    if (objInfo.variation == (int)Security_statistics_events_variations.Time_32_bit)
                    {
                        HighIndex = GetInt(ref data, ref dataIndex, dataLength, 4);
                        value = GetInt(ref data, ref dataIndex, dataLength, 2);
                        pInfo.pText.timeText = DnpTimeText(HighIndex, value);
                    }
                    break;
                // Device attributes are read in two ways. The supported-attributes list yields one
                // (attribute, property) pair per call. Every other variation is one value: a type
                // code octet, a length octet and that many bytes.
                case ObjectTypes.Device_attribute:
                    // In the list, each pair names an attribute through DeviceAttributeNames. A
                    // second octet of zero means read-only and anything else means writeable.
                    if (objInfo.variation == (int)Device_Attribute_Variations.List_of_supported_attributes)
                    {
                        // The count is decremented inside the test. When it is already zero or
                        // below, no bytes are read and the texts are cleared.
                        if (objInfo.ObjectCount-- > 0)
                        {
                            lInt = data[dataIndex++];
                            pInfo.pText.flagText = DeviceAttributeNames((Device_Attribute_Variations)lInt);
                            // These two reads index the array directly, without a dataLength
                            // check.
                            pInfo.pText.valueText = (data[dataIndex++] == 0 ? "Read-Only" : "Writeable");
                        }
                        else
                            pInfo.pText.valueText = pInfo.pText.flagText = "";
                    }
                    else
                    {

                        // indexText is replaced by the type code.
                        HighIndex = GetInt(ref data, ref dataIndex, dataLength, 1);
                        value = GetInt(ref data, ref dataIndex, dataLength, 1);
                        pInfo.pText.indexText = HighIndex.ToString();
                        pInfo.pText.valueText = "";
                        pInfo.pText.flagText = "";
                        pInfo.pText.timeText = "";
                        // Type code 1 is shown as printable characters. Codes 2 and 3 are built as
                        // a little-endian integer. Other codes consume their bytes but show
                        // nothing.
                        bool textRead = (HighIndex == 1);
                        bool counterRead = (HighIndex == 2 || HighIndex == 3);
                        int counterAccum = 0;
                        int counterMulitple = 1;
                        // For example, an integer attribute of length 2 with bytes 0x10 0x27 gives
                        // 0x10 + 0x27 * 256 = 10000.
                        while (value-- > 0)
                        {
                            lInt = data[dataIndex++];
                            if (textRead && (lInt >= 32) && (lInt <= 127))
                            {
                                c = (char)lInt;
                                pInfo.pText.valueText += c.ToString();
                            }
                            else if (counterRead)
                            {
                                // The multiplier grows by 256 per byte, so a value longer than
                                // four bytes overflows the int.
                                counterAccum += lInt * counterMulitple;
                                counterMulitple *= 256;
                            }
                        }
                        // One value per call, so the count drops by one regardless of its length.
                        objInfo.ObjectCount--;
                        if (!textRead)
                            if (counterRead)
                                pInfo.pText.valueText = counterAccum.ToString();
                    }
                    break;
                // Unhandled groups cannot be sized, so decoding stops. The texts keep the defaults
                // set at the top, with "?" as the value.
                default:
                    objInfo.ObjectCount = 0;
                    break;
            }
            // This is the index after the last consumed byte. The file and list paths may move it
            // past dataLength.
            return (dataIndex);
        }
        /// <summary>
        /// Reads the fixed descriptor fields in wire order: name offset, name length and type (two
        /// bytes each), size (four bytes), a six-byte creation time, then permissions and request
        /// ID (two bytes each). That is 20 bytes. StartIndex is a local copy, so the caller's index
        /// does not move.
        /// </summary>
        public File_Group_70_Variation_7 ConvertByteToFileVar7(byte[] buffer,int StartIndex, int CopySize)
        {
            File_Group_70_Variation_7 entries;
            entries = new File_Group_70_Variation_7();
            // The copy size becomes an absolute end bound for GetInt. A field past it reads as -1,
            // which the short casts keep as -1.
            CopySize += StartIndex;
            entries.FileNameStringOffset = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);
            entries.FileNameStringSize = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);
            entries.FileType = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);
            entries.FileSize = GetInt(ref buffer, ref StartIndex, CopySize, 4);
            entries.TimeOfCreationLow32Bits = GetInt(ref buffer, ref StartIndex, CopySize, 4);
            entries.TimeOfCreationHigh16Bits = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);
            entries.Permissions = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);
            entries.RequestID = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);

            return entries;
        }

        /// <summary>
        /// Same approach as ConvertByteToFileVar7 for the 26-byte command layout: name offset and
        /// length, a six-byte time, permissions, a four-byte authentication key, a four-byte file
        /// size, operational mode, maximum block size and request ID.
        /// </summary>
        public File_Group_70_Variation_3 ConvertByteToFileVar3(byte[] buffer, int StartIndex, int CopySize)
        {
            File_Group_70_Variation_3 entries;
            entries = new File_Group_70_Variation_3();
            CopySize += StartIndex;
            entries.FileNameStringOffset = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);
            entries.FileNameStringSize = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);
            entries.TimeOfCreationLow32Bits = GetInt(ref buffer, ref StartIndex, CopySize, 4);
            entries.TimeOfCreationHigh16Bits = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);
            entries.Permissions = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);
            entries.AuthenticationKey = GetInt(ref buffer, ref StartIndex, CopySize, 4);
            entries.FileSize = GetInt(ref buffer, ref StartIndex, CopySize, 4);
            entries.OperationalMode = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);
            entries.MaximumBlockSize = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);
            entries.RequestID = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);

            return entries;
        }

        /// <summary>
        /// Reads the status layout: a four-byte handle, a four-byte size, a two-byte maximum block
        /// size and a two-byte request ID, then one status octet. That is 13 bytes in all.
        /// </summary>
        public File_Group_70_Variation_4 ConvertByteToFileVar4(byte[] buffer, int StartIndex, int CopySize)
        {
            File_Group_70_Variation_4 entries;
            entries = new File_Group_70_Variation_4();
            CopySize += StartIndex;
            entries.FileHandle = GetInt(ref buffer, ref StartIndex, CopySize, 4);
            entries.FileSize = GetInt(ref buffer, ref StartIndex, CopySize, 4);
            entries.MaximumBlockSize = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);
            entries.RequestID = (short)GetInt(ref buffer, ref StartIndex, CopySize, 2);
            // The status octet is optional: when the copy size ends before it, StatusCode is 0
            // rather than -1.
            if (StartIndex < CopySize)
                entries.StatusCode = buffer[StartIndex++];
            else
                entries.StatusCode = 0;
            return entries;
        }

    }
}
