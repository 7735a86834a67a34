/*
 * Builds the device-attribute and octet-string objects of a simulated outstation's application
 * response. Each builder appends header and data bytes to the device's LastApplicationMessage
 * buffer and advances LastApplicationMessageLength as it writes. AddAllDeviceAttributes works out
 * each attribute value from the device's point counts per point type and from the subset-level
 * checkboxes, then hands it, with the requested variation, to AddDeviceAtttribute.
 * AddAttrubuteList advertises the variations held in Supported_Device_Attribute_Variations.
 * AddFakeOctetStrings fills a requested index range with counting byte patterns. Two helpers
 * reinterpret bits between int and float.
 */
namespace DNPStack {
    public partial class MainForm : System.Windows.Forms.Form {
        /// <summary>
        /// Holds one entry per simulated outstation. The methods below index it with deviceIndex
        /// and do no range check, so callers must pass an index below MaximumDevices.
        /// </summary>
        private OutstationDeviceInformation[] OutstationDevice = new OutstationDeviceInformation[(int)OutstationDeviceEquates.MaximumDevices];
        /// <summary>
        /// AddAttrubuteList writes these entries in this order. The array has 21 entries, which
        /// gives a length byte of 42 in that object.
        /// </summary>
        private Device_Attribute_Variations[] Supported_Device_Attribute_Variations = {
            Device_Attribute_Variations.Max_AO_Index, Device_Attribute_Variations.Number_of_AOs, Device_Attribute_Variations.Max_CROB_Index, Device_Attribute_Variations.Number_of_CROBs,
            Device_Attribute_Variations.Support_Frozen_Counter_Events, Device_Attribute_Variations.Support_Frozen_Counters, Device_Attribute_Variations.Support_Counter_Events,
            Device_Attribute_Variations.Max_Counter_Index, Device_Attribute_Variations.Number_of_Counters, Device_Attribute_Variations.Support_Frozen_Analogs,
            Device_Attribute_Variations.Support_Analog_Input_Events, Device_Attribute_Variations.Max_Analog_Input_Index, Device_Attribute_Variations.Number_of_Analog_Inputs,
            Device_Attribute_Variations.Support_Double_Events, Device_Attribute_Variations.Maximum_Double_Index, Device_Attribute_Variations.Number_of_Doubles,
            Device_Attribute_Variations.Support_Binary_Events, Device_Attribute_Variations.Maximum_Binary_Index, Device_Attribute_Variations.Number_of_Binaries,
            Device_Attribute_Variations.Subset_Level, Device_Attribute_Variations.Manufacturers_Name };

        /// <summary>
        /// Returns the OR of every AddDeviceAtttribute result. The plain | is not short-circuiting,
        /// so every attribute call still runs after one returns true.
        /// </summary>
        private bool AddAllDeviceAttributes(ref MsgReturn_t mrr, int deviceIndex, Device_Attribute_Variations DA_Var) {
            bool ap = false;
            // A maximum index is the point count minus one. For example, 8 analog outputs give
            // index 7, and a device with no analog outputs gives -1.
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Max_AO_Index, DA_Var, (NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimAnalogOutput) - 1));
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Number_of_AOs, DA_Var, NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimAnalogOutput));
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Max_CROB_Index, DA_Var, (NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimCROB) - 1));
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Number_of_CROBs, DA_Var, NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimCROB));
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Support_Frozen_Counter_Events, DA_Var, (NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimCounter) > 0) && (ss3.Checked || ssnone.Checked));
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Support_Frozen_Counters, DA_Var, (NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimCounter) > 0) && (ss2.Checked || ss3.Checked || ssnone.Checked));
            // When ssframe is checked, counter, analog, double and binary events are all reported
            // as unsupported, whatever the point counts.
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Support_Counter_Events, DA_Var, (NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimCounter) > 0) && !ssframe.Checked);
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Max_Counter_Index, DA_Var, (NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimCounter) - 1));
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Number_of_Counters, DA_Var, NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimCounter));
            // Frozen analogs are always reported as unsupported.
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Support_Frozen_Analogs, DA_Var, false);
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Support_Analog_Input_Events, DA_Var, (NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimAnalog) > 0) && !ssframe.Checked);
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Max_Analog_Input_Index, DA_Var, (NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimAnalog) - 1));
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Number_of_Analog_Inputs, DA_Var, NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimAnalog));
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Support_Double_Events, DA_Var, (NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSim2BitBinary) > 0) && !ssframe.Checked);
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Maximum_Double_Index, DA_Var, (NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSim2BitBinary) - 1));
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Number_of_Doubles, DA_Var, NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSim2BitBinary));
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Support_Binary_Events, DA_Var, (NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimBinary) > 0) && !ssframe.Checked);
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Maximum_Binary_Index, DA_Var, (NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimBinary) - 1));
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Number_of_Binaries, DA_Var, NumberOfPointsButNotLessThan0(deviceIndex, OutstationSimulationPointTypes.OutSimBinary));
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Subset_Level, DA_Var, 0);
            // The manufacturer name is a constant string, so it is the same for every device
            // index.
            ap = ap | AddDeviceAtttribute(deviceIndex, Device_Attribute_Variations.Manufacturers_Name, DA_Var, "BRAVIRA");
            return ap;
        }

        /// <summary>
        /// Returns without writing anything if the range is empty (first greater than last) or the
        /// whole object would not fit in the buffer.
        /// </summary>
        private void AddFakeOctetStrings(ref MsgReturn_t mrr, int deviceIndex) {
            int varToUse;
            int first = OutstationDevice[deviceIndex].OctetStringFirstIndex;
            int last = OutstationDevice[deviceIndex].OctetStringLastIndex;
            if (first > last)
                return;
            varToUse = OutstationDevice[deviceIndex].OctetStringRequestedVariation;
            // A requested variation of zero or less falls back to strings of 10 bytes each.
            if (varToUse <= 0)
                varToUse = 10;
            // Computed as a long so that a large range times the length cannot overflow int. For
            // example, first 2, last 4 and variation 10 give 5 + 3 × 10 = 35 bytes.
            long needed = 5 + ((long)last - first + 1) * varToUse;
            // The object is skipped entirely rather than cut short, so the buffer never holds a
            // partial octet-string object.
            if (OutstationDevice[deviceIndex].LastApplicationMessageLength + needed > OutstationDevice[deviceIndex].LastApplicationMessage.Length)
                return;
            // The header is five bytes: object type, variation (the string length), qualifier,
            // start index and stop index.
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ObjectTypes.Octet_string;
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)varToUse;
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ApplicationQualifierCodes.StartStop1Octet;
            // These casts keep only the low eight bits of each index.
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)first;
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)last;
            // The post-increment compares before it increments, so the loop runs last − first + 1
            // times. After the loop, first no longer holds the start index.
            while (first++ <= last) {
                // Each string is the byte sequence 1, 2, …, varToUse. With variation 3 the bytes
                // are 01 02 03.
                for (int j = 1; j <= varToUse; j++)
                    OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)j;
            }
        }

        /// <summary>
        /// Writes a device-attribute object whose variation is the supported-attribute list. It
        /// does not check remaining space, so the caller must leave 7 + 2 × 21 = 49 bytes free.
        /// </summary>
        private void AddAttrubuteList(ref MsgReturn_t mrr, int deviceIndex) {
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ObjectTypes.Device_attribute;
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)Device_Attribute_Variations.List_of_supported_attributes;
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)ApplicationQualifierCodes.List1Octet;
            // One-octet list qualifier data: a count of one, followed by a zero byte.
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 1;
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 0;
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 0xFE; // deviceAttributeType
            // Two bytes per listed attribute, so 21 entries give 42.
            OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)(Supported_Device_Attribute_Variations.Length * 2);
            foreach (Device_Attribute_Variations Val in Supported_Device_Attribute_Variations) {
                // Each entry is the variation number followed by a zero byte.
                OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = (byte)Val;
                OutstationDevice[deviceIndex].LastApplicationMessage[OutstationDevice[deviceIndex].LastApplicationMessageLength++] = 0;
            }
        }

        // Convert a 4 byte binary integer to IEEE float
        public static unsafe float I2F(int val) {
            // Reinterprets the same 32 bits without numeric conversion. For example, 0x3F800000
            // becomes 1.0f. The unsafe pointer cast needs the project compiled with unsafe code
            // enabled.
            return *(float*)&val;
        }

        // Convert an IEEE float to its 4 byte binary integer
        private static unsafe int RealFloatToInt(float val) {
            // This is the inverse of I2F. 1.0f returns 0x3F800000 (1065353216), and passing the
            // result to I2F gives back the original float.
            return *(int*)&val;
        }
    }
}
