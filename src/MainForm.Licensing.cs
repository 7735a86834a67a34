/*
 * Licensing for the main form: it ties a licence to this computer or to a USB drive and decides
 * what the program may do. It first builds a 32-bit EncryptionCode, either from the address of a
 * wired Ethernet adapter or from a hashed address made of USB drive identifiers. It then checks
 * four hex codes (start date, end date, feature flags, checksum) from a licence file against that
 * code. The resulting state sits in LStatus, which LicenseValid rechecks on later calls.
 * InitSecurity must run first because it sets the file paths, and CalculateEncryptionCode must run
 * before any read or decode, since EncryptionCode enters every date, flag and checksum
 * calculation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Management; // must include extra assembly

namespace DNPStack
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Folder created under both the Personal (Documents) folder and LocalApplicationData; the
        /// licence file lives in each of them.
        /// </summary>
        private string DocumentsFolderName = "BRAVIRA";
        private string LicenseFileName = "BRAVIRALicense.txt";
        private string RevisionHistoryFileName = "RevisionHistory.txt";
        /// <summary>
        /// Set by InitSecurity: file and folder 1 are under Personal, file and folder 2 under
        /// LocalApplicationData.
        /// </summary>
        private string LicenseFile1, LicenseFile2, LicenseFilePath1, LicenseFilePath2;
        /// <summary>
        /// Details of the USB drive last chosen by GetNthUSBFlashDriver; IsUSBStillThere later
        /// matches the serial number and signature against the connected drives.
        /// </summary>
        private string USBDeviceID, USBDriveLetter, USBModel, USBSerialNumber, USBSignature, USBUUID;
        /// <summary>
        /// Replaced by a fresh array each time CalculateFakeUSBMacAddress runs, so the initial six
        /// zero bytes are never used as a key once a drive is found.
        /// </summary>
        private byte[] USBMacAddress = new byte[6];
        /// <summary>
        /// Filled by DecryptLicense from codes A and B, or set by SetKeysInvalid to an end date
        /// that comes before the start date, so no time falls inside the window.
        /// </summary>
        private DateTime ValidStartDate, ValidEndDate;

        /// <summary>
        /// Compares lengths first, then walks from the last index down to 0; two empty arrays count
        /// as equal, and a null argument throws on the Length access.
        /// </summary>
        bool ByteArraysAreEqual(byte[] A, byte[] B)
        {
            int pos = A.Length;

            if (pos != B.Length)
                return false;

            while (pos-- > 0)
                if (A[pos] != B[pos])
                    return false;
            return true;
        }



        /// <summary>
        /// Builds a diagnostic report in three passes over the same adapter array: adapters with an
        /// address that are not virtual, adapters with an address that are virtual, and adapters
        /// without an address. The pass conditions split the adapters, so each adapter is listed in
        /// exactly one section.
        /// </summary>
        void ShowAllMac_Click(object sender, System.EventArgs e)
        {
            int i;
            byte[] MacAdrs = new byte[6];

            M.Clear();
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            NetworkInterface ni = adapters[0];

            string SysInfo = getSysInfo();
            if (SysInfo.Length > 0)
            {
                M.AppendText("System Info string <" + getSysInfo() + "> ");
                // Shows the address that hashing the machine UUID would give, using the same
                // routine that builds addresses for USB drives.
                CalculateAFakeMacAddress(ref MacAdrs, SysInfo);
                M.AppendText(MacToString(MacAdrs) + "\n");
            }


            M.AppendText("\nPHYSICAL ADAPTERS\n");
            for (i = 0; i < adapters.Length; i++)
            {
                MacAdrs = adapters[i].GetPhysicalAddress().GetAddressBytes();
                // VirtualAdapter matches only on the description text, so an adapter is sorted
                // into the physical or the virtual section by its name alone.
                if (MacAdrs.Length == 0 || VirtualAdapter(adapters[i].Description))
                    continue;

                M.AppendText("    {" + adapters[i].Description + "} [" + adapters[i].Name + "] MAC:" + MacToString(MacAdrs) + "\n");
                M.AppendText("          Interface type: " + adapters[i].NetworkInterfaceType.ToString() + ", Status: " + adapters[i].OperationalStatus.ToString() + "\n");
                foreach (UnicastIPAddressInformation ip in adapters[i].GetIPProperties().UnicastAddresses)
                {
                    M.AppendText("          " + ip.Address.AddressFamily.ToString() + ", " + ip.Address.ToString() + "\n");
                }
            }

            M.AppendText("\nVIRTUAL ADAPTERS\n");
            for (i = 0; i < adapters.Length; i++)
            {
                MacAdrs = adapters[i].GetPhysicalAddress().GetAddressBytes();
                if (MacAdrs.Length == 0 || !VirtualAdapter(adapters[i].Description))
                    continue;

                M.AppendText("    {" + adapters[i].Description + "} [" + adapters[i].Name + "] MAC:" + MacToString(MacAdrs) + "\n");
                M.AppendText("          Interface type: " + adapters[i].NetworkInterfaceType.ToString() + ", Status: " + adapters[i].OperationalStatus.ToString() + "\n");
                foreach (UnicastIPAddressInformation ip in adapters[i].GetIPProperties().UnicastAddresses)
                {
                    M.AppendText("          " + ip.Address.AddressFamily.ToString() + ", " + ip.Address.ToString() + "\n");
                }
            }

            M.AppendText("\nADAPTERS with no MAC Address\n");
            for (i = 0; i < adapters.Length; i++)
            {
                MacAdrs = adapters[i].GetPhysicalAddress().GetAddressBytes();
                // Only adapters with an empty address reach this section, which is why it prints
                // no MAC.
                if (MacAdrs.Length != 0)
                    continue;

                M.AppendText("    {" + adapters[i].Description + "} [" + adapters[i].Name + "\n");
                M.AppendText("          Interface type: " + adapters[i].NetworkInterfaceType.ToString() + ", Status: " + adapters[i].OperationalStatus.ToString() + "\n");
                foreach (UnicastIPAddressInformation ip in adapters[i].GetIPProperties().UnicastAddresses)
                {
                    M.AppendText("          " + ip.Address.AddressFamily.ToString() + ", " + ip.Address.ToString() + "\n");
                }
            }

            ShowMessagesForm(true);

        }

        // a machine identifier read through WMI; empty where the machine cannot answer
        string getSysInfo()
        {
            // Joins the UUID of every returned product row; if the WMI query or any conversion
            // throws, the exception is swallowed and whatever was collected (usually an empty
            // string) is returned.
            string Info = "";

            try
            {
                ManagementObjectSearcher products = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct");
                foreach (ManagementObject product in products.Get())
                    Info += Convert.ToString(product["UUID"]);
            }
            catch
            {
            }
            return Info;
        }

        // derive a 6 byte address from a text (FNV-1a hash), for licences not tied to an Ethernet adapter
        void CalculateAFakeMacAddress(ref byte[] MacAdrs, string Seed)
        {
            // Hash is not reset between the six rounds, so each round continues from the previous
            // one and gives a different byte. The uint multiply relies on wrapping modulo 2^32.
            uint Hash = 2166136261;

            MacAdrs = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                foreach (char c in Seed)
                    Hash = (Hash ^ c) * 16777619;
                // Each byte takes bits 8 to 15 of the running hash after a full pass over the
                // seed.
                MacAdrs[i] = (byte)(Hash >> 8);
            }
        }

        string MacToString(byte[] MacAdrs)
        {
            // BitConverter writes uppercase hex pairs joined by hyphens; for example {0x0A, 0xFF}
            // gives "0A-FF", the same format CalculateEncryptionCode puts in SecurityBase.
            return BitConverter.ToString(MacAdrs);
        }

        bool VirtualAdapter(string Description)
        {
            // Lower-casing makes the match case-insensitive. Contains matches inside longer words,
            // so "tap" or "tun" anywhere in a description marks the adapter as virtual.
            string D = Description.ToLower();

            foreach (string Word in new string[] { "virtual", "vmware", "vmnet", "vbox", "hyper-v", "tap", "tun", "loopback", "pseudo", "vpn", "docker", "veth" })
            {
                if (D.Contains(Word))
                    return true;
            }
            return false;
        }

        // find the first physical (non-wireless) Ethernet adapter from AdapterIndex on. Returns its index, or -1 if there is none
        int ShowAdapters(ref byte[] MacAdrs, int AdapterIndex)
        {
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

            // Starts at AdapterIndex so that callers can resume after the adapter they last tried;
            // the interfaces are fetched again on every call.
            for (int i = AdapterIndex; i < adapters.Length; i++)
            {
                byte[] Adrs = adapters[i].GetPhysicalAddress().GetAddressBytes();
                // An adapter is accepted only if it has exactly 6 address bytes, is not virtual by
                // description, and is of type Ethernet or GigabitEthernet. Wireless and other
                // types are skipped.
                if (Adrs.Length != 6 || VirtualAdapter(adapters[i].Description) ||
                    (adapters[i].NetworkInterfaceType != NetworkInterfaceType.Ethernet && adapters[i].NetworkInterfaceType != NetworkInterfaceType.GigabitEthernet))
                    continue;

                MacAdrs = Adrs;
                return i;
            }

            // Only a scan that starts at 0 reports that no adapter exists; when a later resumed
            // scan runs out, LStatus keeps the result of the last licence check.
            if (AdapterIndex == 0)
            {
                LStatus = LicenseStatus_e.NeedAnEthernetAdapter;
                LicenseValidUntil.Text = LicenseStatusToString();
            }
            return -1;
        }


        void FindAndOpenUSBLicense()
        {
            int i = 0;

            // Clears the drive identifiers so a failed scan does not leave details of an earlier
            // drive behind.
            USBSignature = USBDriveLetter = USBDeviceID = USBSerialNumber = USBUUID = "";

            // Set before reading so that ReadLicenseFile applies the USB trial rule and
            // CheckStartDateConsistency reports LicenseValidOnUSBDrive rather than LicenseValid.
            LicenseOnUSBDrive = true;
            // Tries drive 0, 1, 2 and so on until a drive holds a licence valid for that drive or
            // LoadLicenseOnUSB returns -1 because there are no more drives.
            while (LStatus != LicenseStatus_e.LicenseValidOnUSBDrive && i >= 0)
            {
                i = LoadLicenseOnUSB(i);
            }

            // Left true only when a USB licence was accepted; otherwise later saves and checks use
            // the Documents and AppData files.
            LicenseOnUSBDrive = (LStatus == LicenseStatus_e.LicenseValidOnUSBDrive);
        }

        // read the license on the Index'th USB flash drive. Returns the index of the next drive, or -1 if there is no such drive
        int LoadLicenseOnUSB(int Index)
        {
            // GetNthUSBFlashDriver fills the USB fields that the next two steps hash, so it must
            // succeed first.
            if (GetNthUSBFlashDriver(Index) < 0)
                return -1;

            // The order matters: drive identifiers, then hashed address, then EncryptionCode, then
            // the file, because the file's codes decode only under the code of that drive.
            CalculateFakeUSBMacAddress();
            CalculateEncryptionCode(ref USBMacAddress);
            // Reads the licence from the root of the drive, using the same file name as
            // LicenseFileName.
            ReadLicenseFile(USBDriveLetter + "BRAVIRALicense.txt");
            return Index + 1;
        }

        // find the Index'th drive letter on a USB disk and note its drive. Returns Index, or -1 if there is none (or no WMI)
        int GetNthUSBFlashDriver(int Index)
        {
            // n counts logical disks across every USB disk's partitions in the order WMI returns
            // them, so an Index above 0 can mean a second volume on the same physical drive.
            int n = 0;

            try
            {
                ManagementObjectSearcher drives = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive WHERE InterfaceType='USB'");
                foreach (ManagementObject drive in drives.Get())
                {
                    foreach (ManagementObject partition in drive.GetRelated("Win32_DiskPartition"))
                    {
                        foreach (ManagementObject disk in partition.GetRelated("Win32_LogicalDisk"))
                        {
                            // The post-increment compares the count before it advances; the first
                            // volume has number 0.
                            if (n++ != Index)
                                continue;

                            USBDeviceID = Convert.ToString(drive["PNPDeviceID"]);
                            USBModel = Convert.ToString(drive["Model"]);
                            // Trimmed so that the comparison in IsUSBStillThere, which trims the
                            // same way, can match.
                            USBSerialNumber = Convert.ToString(drive["SerialNumber"]).Trim();
                            USBSignature = Convert.ToString(drive["Signature"]);
                            USBUUID = Convert.ToString(disk["VolumeSerialNumber"]);
                            // DeviceID is a drive letter with a colon, e.g. "E:", which becomes
                            // "E:\" so file names can be added directly.
                            USBDriveLetter = Convert.ToString(disk["DeviceID"]) + @"\";
                            return Index;
                        }
                    }
                }
            }
            catch
            {
            }
            // Reached both when fewer than Index + 1 volumes exist and when WMI throws.
            return -1;
        }

        bool IsUSBStillThere()
        {
            try
            {
                ManagementObjectSearcher drives = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive WHERE InterfaceType='USB'");
                foreach (ManagementObject drive in drives.Get())
                {
                    // The recorded drive counts as present only if both its trimmed serial number
                    // and its signature match a connected USB disk.
                    if (Convert.ToString(drive["SerialNumber"]).Trim() == USBSerialNumber && Convert.ToString(drive["Signature"]) == USBSignature)
                        return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Entry point for licensing. It sets the paths and the uninitialised status, tries USB
        /// drives first, then each wired Ethernet adapter in turn, until one of them yields a valid
        /// licence.
        /// </summary>
        public void InitSecurity()
        {
            int adapterIndex = 0;
            byte[] MacAdrs = new byte[6];

            LicenseFilePath1 = System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), DocumentsFolderName);
            LicenseFilePath2 = System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), DocumentsFolderName);
            LicenseFile1 = System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), DocumentsFolderName, LicenseFileName);
            LicenseFile2 = System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), DocumentsFolderName, LicenseFileName);

            // The program folder comes from the assembly's CodeBase URI turned into a local path;
            // ReadRevsionHistory looks for its file there.
            ProgramLocation = System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            LStatus = LicenseStatus_e.Uniniitlaized;

            // See if you can find a license on a USB flash drive. If so, no need to check for an Ethernet adapter to generate a key
            FindAndOpenUSBLicense();

            if (LStatus != LicenseStatus_e.LicenseValidOnUSBDrive)
            {
                adapterIndex = 0;

                // Each pass tries the next adapter's address as the key for LicenseFile1. The loop
                // stops on the first adapter whose code makes the file valid, or when ShowAdapters
                // runs out.
                while (LStatus != LicenseStatus_e.LicenseValid)
                {
                    adapterIndex = ShowAdapters(ref MacAdrs, adapterIndex);
                    // ShowAdapters returns the index it found; the post-increment tests that value
                    // and then moves past it. For example, a hit at 2 makes the next search start
                    // at 3, while -1 ends the loop.
                    if (adapterIndex++ < 0)
                        break;

                    CalculateEncryptionCode(ref MacAdrs);

                    LoadLicense();
                    // The status text is refreshed after each attempt, so the last adapter tried
                    // decides the message if none succeeds.
                    LicenseValidUntil.Text = LicenseStatusToString();
                }
            }
        }

        /// <summary>
        /// Appends each line of the revision history file from the program folder, with a newline
        /// after each; a missing file is ignored silently, and a read error stops the loop early.
        /// </summary>
        public void ReadRevsionHistory()
        {
            StreamReader datain;
            string linein;

            string FullName = System.IO.Path.Combine(ProgramLocation, RevisionHistoryFileName);

            if (!System.IO.File.Exists(FullName))
                return;

            datain = System.IO.File.OpenText(FullName);
            while (!datain.EndOfStream)
            {
                try
                {
                    linein = datain.ReadLine();
                }
                catch
                {
                    datain.Close();
                    break;
                }
                M.AppendText(linein);
                M.AppendText("\n");
            }
            datain.Close();
            return;
        }

        void RevisionHistory_Click(object sender, System.EventArgs e)
        {
            ReadRevsionHistory();
            ShowMessagesForm(true);
        }

        /// <summary>
        /// Shows the flag value in hex followed by the name of each set bit; for example 5 gives
        /// "5: DNP3 Scripting".
        /// </summary>
        public string LicenseFlagsToText()
        {
            string Return = productKeyCodes.ToString("X") + ": ";
            if ((productKeyCodes & 0x01) == 0x01) Return += "DNP3";
            if ((productKeyCodes & 0x02) == 0x02) Return += " Master Station Test Procedures";
            if ((productKeyCodes & 0x04) == 0x04) Return += " Scripting";
            return Return;
        }

        // convert hex text input to an integer.
        uint ConvertHexTextToInt32(string str)
        {
            // Characters that are not hex digits are skipped, so "12-AB" reads as 0x12AB. More
            // than 8 digits push the earlier ones out of the 32-bit result, and null gives 0.
            uint Result = 0;
            if (str == null)
            {
                return 0;
            }
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] >= '0' && str[i] <= '9')
                    Result = (Result << 4) + (uint)(str[i] - '0');
                else if (str[i] >= 'A' && str[i] <= 'F')
                    Result = (Result << 4) + (uint)(str[i] - 'A' + 10);
                else if (str[i] >= 'a' && str[i] <= 'f')
                    Result = (Result << 4) + (uint)(str[i] - 'a' + 10);
            }
            return Result;
        }


        // make sure that the numbers are not tampered with
        bool CheckConsistency(uint A, uint B, uint C, uint D)
        {
            // D must equal the checksum that GenerateChecksum builds from A, B, C and the current
            // EncryptionCode, so codes made for another key fail here.
            return (GenerateChecksum(A, B, C) == D);
        }

        uint SumOfHexDigits(uint Value)
        {
            uint count = 0;

            // Adds the eight 4-bit digits, giving 0 to 120; for example 0x1F gives 1 + 15 = 16.
            for (int i = 0; i < 32; i += 4)
            {
                count += ((Value >> i) & 0xF);
            }
            return count;
        }


        // return true if successful. Will check for manual change of date warning for subsequent checks
        // Warning: may change SecCodeA
        bool DecryptLicense()
        {
            // Decodes code A into the start date, code B into the end date and code C into the
            // feature flags. Each code was built as ((value + K) ^ K ^ EncryptionCode); XORing
            // with K and EncryptionCode and then subtracting K undoes that, since uint addition
            // and subtraction wrap.
            uint Value;
            int Month, Day, Year;

            // first check the start date

            // decrypt the code A to get the start date.
            Value = ConvertHexTextToInt32(SecurityA.Text) ^ 0x4328BFE1 ^ EncryptionCode;
            Value -= 0x4328BFE1;

            // get the date
            Month = (int)Value / 1000000;
            // The date is packed as Month * 1000000 + Day * 10000 + Year; for example 7042030
            // splits into Month 7, remainder 42030, Day 4 and Year 2030.
            Value -= (uint)(Month * 1000000);
            Day = (int)Value / 10000;
            Year = (int)Value - Day * 10000;
            try
            {
                // Codes from the wrong key usually decode to impossible parts such as month 0 or
                // 13, and the DateTime constructor throws on them; the catch turns that into
                // invalid keys.
                ValidStartDate = new DateTime(Year, Month, Day);
            }
            catch
            {
                SetKeysInvalid();
                return false;
            }

            // then the end date
            Value = ConvertHexTextToInt32(SecurityB.Text) ^ 0xE43EA790 ^ EncryptionCode;
            // Same unpacking as the start date, using its own constant for code B.
            Value -= 0xE43EA790;

            // get the end date
            Month = (int)Value / 1000000;
            Value -= (uint)(Month * 1000000);
            Day = (int)Value / 10000;
            Year = (int)Value - Day * 10000;

            try
            {
                // The end time is 23:59:59, so the last day stays inside the window that
                // LicenseValid checks.
                ValidEndDate = new DateTime(Year, Month, Day, 23, 59, 59);    // end date is end of day
            }
            catch
            {
                SetKeysInvalid();
                return false;
            }
            ValidEndDate = new DateTime(Year, Month, Day, 23, 59, 59);    // end date is end of day

            // get the authorization flags
            Value = ConvertHexTextToInt32(SecurityC.Text) ^ 0x13679AAA ^ EncryptionCode;
            Value -= 0x13679AAA;
            // The decoded flags go straight to productKeyCodes; bit 0x01 enables the full licence
            // and 0x02 viewing only (see CheckStartDateConsistency).
            productKeyCodes = Value;
            return true;
        }


        /// <summary>
        /// A, B and C are copies passed by value. Each is folded into the result as many times as
        /// its hex digit sum (up to 120 rounds) and advanced by a constant after each round, so any
        /// change to a code alters both the number of rounds and their values.
        /// </summary>
        uint GenerateChecksum(uint A, uint B, uint C)
        {
            uint result = 0;
            uint digitSum;
            uint i;

            digitSum = SumOfHexDigits(A);
            for (i = 0; i < digitSum; i++)
            {
                result ^= (A ^ 0x4328BFE1);
                A += 0xE43EA790;
            }
            digitSum = SumOfHexDigits(B);
            for (i = 0; i < digitSum; i++)
            {
                result ^= (B ^ 0xE43EA790);
                B += 0x13679AAA;
            }

            digitSum = SumOfHexDigits(C);
            for (i = 0; i < digitSum; i++)
            {
                result ^= (C ^ 0x13679AAA);
                C += 0xD89EF27D;
            }

            // Since + binds tighter than ^, this is (result + EncryptionCode) ^ EncryptionCode,
            // which is the only step where the checksum depends on the key.
            return result + EncryptionCode ^ EncryptionCode;
        }

        void SaveLicense_Click(object sender, System.EventArgs e)
        {
            // A clock now earlier than the stored start date is flagged before the save;
            // SaveLicenseInformation then runs its own checks and sets the final status.
            if (DateTime.UtcNow < ValidStartDate)
            {    // warn of manual date change
                LStatus = LicenseStatus_e.InvalidChangeOfDate;
                LicenseValidUntil.Text = LicenseStatusToString();
            }
            SaveLicenseInformation(true);

        }


        /// <summary>
        /// Copies text line by line, deleting the target first. Lines are written back with
        /// WriteLine, so the copy ends with a line break even if the source did not.
        /// </summary>
        void CopyFromTo(string fromFileName, string toFileName)
        {

            if (System.IO.File.Exists(toFileName))
            {
                System.IO.File.Delete(toFileName);
            }

            StreamReader datain = System.IO.File.OpenText(fromFileName);
            StreamWriter dataout = System.IO.File.CreateText(toFileName);

            while (!datain.EndOfStream)
            {
                dataout.WriteLine(datain.ReadLine());
            }

            dataout.Close();
            datain.Close();
        }


        /// <summary>
        /// Keeps the two licence copies in step. It returns true when neither file exists or both
        /// existed (copying one over the other if they differ), and false when only one existed and
        /// it was copied to the missing place.
        /// </summary>
        bool CheckAllFileLocations()
        {
            bool Err1, Err2;
            string A, B;

            Err1 = System.IO.File.Exists(LicenseFile1);
            Err2 = System.IO.File.Exists(LicenseFile2);

            if (!Err1 && !Err2)
                return true;

            // The copy in Documents exists alone: the AppData folder is created if needed and then
            // filled from it.
            if (Err1 && !Err2)
            {
                if (!System.IO.Directory.Exists(LicenseFilePath2))
                {
                    System.IO.Directory.CreateDirectory(LicenseFilePath2);
                }
                CopyFromTo(LicenseFile1, LicenseFile2);
                return false;
            }

            if (Err2 && !Err1)
            {
                if (!System.IO.Directory.Exists(LicenseFilePath1))
                {
                    System.IO.Directory.CreateDirectory(LicenseFilePath1);
                }
                CopyFromTo(LicenseFile2, LicenseFile1);
                return false;
            }

            // Both files exist, so they are compared line by line until the first pair that
            // differs.
            StreamReader datain1 = System.IO.File.OpenText(LicenseFile1);
            StreamReader datain2 = System.IO.File.OpenText(LicenseFile2);

            while (!datain1.EndOfStream && !datain2.EndOfStream)
            {
                A = datain1.ReadLine();
                B = datain2.ReadLine();
                if (A != B)
                    break;
            }

            // Both readers at the end together means no copy is made.
            if (datain1.EndOfStream && datain2.EndOfStream)
            {
                datain1.Close();
                datain2.Close();
                return true;
            }

            // The readers are closed before CopyFromTo, because CopyFromTo deletes and recreates
            // the target file.
            datain1.Close();
            datain2.Close();

            // Files are different. Use the earlier file to update the more recent

            if (System.IO.File.GetCreationTime(LicenseFile1) < System.IO.File.GetCreationTime(LicenseFile2))
            {
                CopyFromTo(LicenseFile1, LicenseFile2);
            }
            else
            {
                CopyFromTo(LicenseFile2, LicenseFile1);
            }

            return true;

        }


        /// <summary>
        /// Checks the codes in the SecurityA to SecurityD fields, rejects a start date earlier than
        /// the one already held, writes the file and then decodes it again. SM controls whether
        /// message boxes are shown for success and for the file-sync problem.
        /// </summary>
        void SaveLicenseInformation(bool SM)
        {
            uint A, B, C, D;
            uint Value;
            int Month, Day, Year;
            StreamWriter dataout;
            string path;

            // USB licences skip the two-copy sync. When only one local copy existed, the message
            // is shown but the save still goes ahead.
            if (!LicenseOnUSBDrive && !CheckAllFileLocations())
            {
                if (SM)
                {
                    System.Windows.Forms.MessageBox.Show("New license information could not be saved. Old data restored.");
                }
            }

            // get and convert the text string
            A = ConvertHexTextToInt32(SecurityA.Text);
            B = ConvertHexTextToInt32(SecurityB.Text);
            C = ConvertHexTextToInt32(SecurityC.Text);
            D = ConvertHexTextToInt32(SecurityD.Text);

            // Codes are saved only when D matches the checksum under the current EncryptionCode.
            if (CheckConsistency(A, B, C, D))
            {
                Value = A ^ 0x4328BFE1 ^ EncryptionCode;
                Value -= 0x4328BFE1;

                // get the date
                Month = (int)Value / 1000000;
                Value -= (uint)(Month * 1000000);
                Day = (int)Value / 10000;
                Year = (int)Value - Day * 10000;

                // A new licence whose start is earlier than the one already in effect is treated
                // as an attempt to move the date back, and all keys are cleared.
                if (new DateTime(Year, Month, Day) < ValidStartDate)
                {   // warn of mannual date change
                    LStatus = LicenseStatus_e.InvalidChangeOfDate;
                    SetKeysInvalid();
                    return;
                }

                // save the license values
                SecCodeA = A;
                // The folders are created here so that the file write below and later syncs have a
                // place to go.
                SecCodeB = B;
                SecCodeC = C;
                SecCodeD = D;
                if (!System.IO.Directory.Exists(LicenseFilePath1))
                {
                    System.IO.Directory.CreateDirectory(LicenseFilePath1);
                }
                if (!System.IO.Directory.Exists(LicenseFilePath2))
                {
                    System.IO.Directory.CreateDirectory(LicenseFilePath2);
                }

                // A USB licence is written to the root of the drive; otherwise only the Documents
                // copy is written, and CheckAllFileLocations copies it to AppData on a later save.
                if (LicenseOnUSBDrive)
                    path = USBDriveLetter + "BRAVIRALicense.txt";
                else
                    path = System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
                        DocumentsFolderName, LicenseFileName);

                if (System.IO.File.Exists(path))
                    System.IO.File.Delete(path);
                // File layout: codes A, B, C, D and the configuration file name, one per line,
                // plus three drive identifier lines for USB licences. ReadLicenseFile reads the
                // first five lines.
                dataout = System.IO.File.CreateText(path);
                dataout.WriteLine(SecurityA.Text);
                dataout.WriteLine(SecurityB.Text);
                dataout.WriteLine(SecurityC.Text);
                dataout.WriteLine(SecurityD.Text);
                dataout.WriteLine(ConfigFileName.Text);
                if (LicenseOnUSBDrive)
                {
                    dataout.WriteLine(USBUUID);                     // UDID
                    dataout.WriteLine(USBSerialNumber);             // device serial number
                    dataout.WriteLine(USBSignature);                // partition signature
                }
                dataout.Close();

                if (SM)
                {
                    System.Windows.Forms.MessageBox.Show("License file information saved");
                }
                // Decodes the saved codes again so that the dates and flags match what was
                // written.
                DecryptLicense();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Inconsistent license information not saved");
            }

            // Runs even when the codes were rejected, so the status reflects whatever dates and
            // flags are currently held.
            CheckStartDateConsistency();
            LicenseValidUntil.Text = LicenseStatusToString();
        }

        /// <summary>
        /// Turns the decoded flags into a status after making sure the start date is not in the
        /// future. The end date is not checked here; LicenseValid does that. Bit 0x01 takes
        /// priority over 0x02, so 3 gives a full licence.
        /// </summary>
        bool CheckStartDateConsistency()
        {
            if (ValidStartDate > DateTime.UtcNow)
            {
                LStatus = LicenseStatus_e.InvalidChangeOfDate;
                SetKeysInvalid();
                return false;
            }
            if ((productKeyCodes & 0x01) == 0x01)
                LStatus = (LicenseOnUSBDrive) ? LicenseStatus_e.LicenseValidOnUSBDrive : LicenseStatus_e.LicenseValid;
            else if ((productKeyCodes & 0x02) == 0x02)
                LStatus = LicenseStatus_e.ValidForViewingOnly;
            else
                LStatus = LicenseStatus_e.ThisProductNotLicensed;
            return true;

        }

        bool ReadLicenseFile(string path)
        {
            uint A, B, C, D;
            string a = null, b = null, c = null, d = null;
            StreamReader datain;
            string other = "";


            try
            {
                // A file that is missing or cannot be opened gives NoLicenseCodeFile and clears
                // the keys.
                datain = System.IO.File.OpenText(path);
            }
            catch
            {
                LStatus = LicenseStatus_e.NoLicenseCodeFile;
                SetKeysInvalid();
                return false;
            }

            try
            {
                // ReadLine returns null at the end of the file rather than throwing, so a file
                // with fewer than four lines reaches the null check below instead of these
                // catches.
                a = datain.ReadLine();
            }
            catch
            {
                a = null;
                datain.Close();
                SetKeysInvalid();
                return false;
            }


            try
            {
                b = datain.ReadLine();
            }
            catch
            {
                b = null;
                datain.Close();
                SetKeysInvalid();
                return false;
            }


            try
            {
                c = datain.ReadLine();
            }
            catch
            {
                c = null;
                datain.Close();
                SetKeysInvalid();
                return false;
            }

            try
            {
                d = datain.ReadLine();
            }
            catch
            {
                d = null;
                datain.Close();
                SetKeysInvalid();
                return false;
            }

            // The optional fifth line is the configuration file name; extra USB lines after it are
            // not read.
            if (!datain.EndOfStream)
            {
                try
                {
                    other = datain.ReadLine();
                }
                catch
                {
                }
                if (other != null)
                    ConfigFileName.Text = other;
            }
            datain.Close();
            if (a == null || b == null || c == null || d == null)
            {
                LStatus = LicenseStatus_e.NoLicenseCodeFile;
                SetKeysInvalid();
                return false;
            }

            A = ConvertHexTextToInt32(a);
            B = ConvertHexTextToInt32(b);
            C = ConvertHexTextToInt32(c);
            D = ConvertHexTextToInt32(d);

            // The checksum is compared before anything is shown, so a code made for another
            // machine or drive leaves the fields untouched and clears the keys.
            if (D != GenerateChecksum(A, B, C))
            {
                LStatus = LicenseStatus_e.InvalidLicenseCode;
                SetKeysInvalid();
                return false;
            }

            // Both the text fields and the numeric SecCode values are set, because the later save
            // reads the text fields and UpdateLicenseForToday uses SecCodeB and SecCodeC.
            SecurityA.Text = a;
            SecurityB.Text = b;
            SecurityC.Text = c;
            SecurityD.Text = d;
            SecCodeA = A;
            SecCodeB = B;
            SecCodeC = C;
            SecCodeD = D;

            if (!DecryptLicense())
                return false;

            // do not allow license to be valid less than 16 days - trial licenses 
            if (LicenseOnUSBDrive && (ValidEndDate - ValidStartDate) < new TimeSpan(16, 0, 0, 0))
            {
                MessageBox.Show("Trial licenses not valid on USB Drive");
                // The status is set to invalid, but SetKeysInvalid is not called, so the fields
                // keep the codes that were read.
                LStatus = LicenseStatus_e.InvalidLicenseCode;
                return false;
            }

            // Once the start date has passed, code A is rewritten to today and saved. This moves
            // the stored start date forward, so a later clock set back before it is caught as a
            // date change.
            if (ValidStartDate < DateTime.UtcNow)
                UpdateLicenseForToday();        // and save it if it is valid

            return CheckStartDateConsistency();
        }

        public void EraseLicenseFile()
        {
            try
            {
                System.IO.File.Delete(LicenseFile1);
            }
            catch
            {
            };
            try
            {
                System.IO.File.Delete(LicenseFile2);
            }
            catch
            {
            };
        }


        /// <summary>
        /// Reads only the Documents copy; the AppData copy is kept in step by CheckAllFileLocations
        /// during saves.
        /// </summary>
        public void LoadLicense()
        {
            ReadLicenseFile(LicenseFile1);
        }

        void CalculateEncryptionCode(ref byte[] MacAdrs)
        {
            // Besides the key, this writes the address as hyphenated hex into SecurityBase, which
            // later serves as the default licence file name.
            SecurityBase.Text = "";
            EncryptionCode = 0;

            for (int i = 0; i < MacAdrs.Length; i++)
            {
                // Each byte is shifted by 5 more bits than the one before and ORed in, so
                // neighbouring bytes overlap. For example, bytes 01 and 02 give 0x01 | (0x02 << 5)
                // = 0x41. The sixth byte lands at bits 25 to 32, so its top bit does not fit in 32
                // bits.
                EncryptionCode |= (uint)((MacAdrs[i] & 0xFF) << i * 5);
                if (i != 0) SecurityBase.Text += "-";
                SecurityBase.Text += MacAdrs[i].ToString("X2");
            }
        }

        void LoadLicenseFile_Click(object sender, System.EventArgs e)
        {
            byte[] MacAdrs = new byte[6];
            int adapterIndex = 0;

            // Suggests a file named after the current address, e.g. "00-11-22-33-44-55.txt".
            openFileDialog1.FileName = SecurityBase.Text + ".txt";
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
                return;

            LStatus = LicenseStatus_e.Uniniitlaized;

            // Tries the chosen file under each wired adapter's key in turn; the first key that
            // reads it successfully is saved as the local licence.
            while (LStatus != LicenseStatus_e.LicenseValid)
            {
                adapterIndex = ShowAdapters(ref MacAdrs, adapterIndex);
                if (adapterIndex++ < 0)
                    break;

                CalculateEncryptionCode(ref MacAdrs);

                if (ReadLicenseFile(openFileDialog1.FileName))
                    SaveLicenseInformation(false);
            }

            // also try USB drives

            if (LStatus != LicenseStatus_e.LicenseValid)
            {
                // If no adapter fits, the same file is tried once for each USB volume index, and a
                // successful read is saved to the drive.
                adapterIndex = 0;

                while (LStatus != LicenseStatus_e.LicenseValidOnUSBDrive)
                {
                    adapterIndex = GetNthUSBFlashDriver(adapterIndex);
                    if (adapterIndex++ < 0)
                        break;

                    if (ReadLicenseFile(openFileDialog1.FileName))
                    {
                        // Set before saving so that SaveLicenseInformation writes to the drive and
                        // adds the drive identifier lines.
                        LicenseOnUSBDrive = true;
                        SaveLicenseInformation(false);
                    }
                }
            }

        }

        void SetKeysInvalid()
        {
            // All codes become FFFFFFFF, and the dates are set so the start lies after the end;
            // this leaves no valid window and no flags.
            SecCodeA = SecCodeB = SecCodeC = SecCodeD = 0xFFFFFFFF;
            SecurityA.Text = SecurityB.Text = SecurityC.Text = SecurityD.Text = "FFFFFFFF";
            LicenseValidUntil.Text = "No valid license found";

            ValidStartDate = new DateTime(2000, 1, 2);
            ValidEndDate = new DateTime(2000, 1, 1);
            productKeyCodes = 0;
        }

        // the start date is set from the UTC clock and the license code is saved
        void UpdateLicenseForToday()
        {
            // UTC, so that time-zone or daylight-saving changes do not move the stored date.
            DateTime D = System.DateTime.UtcNow;


            // Same packing and encoding as in CreateLicense_Click; only code A changes, while B
            // and C keep their values from the file.
            SecCodeA = (uint)(D.Month * 1000000);
            SecCodeA += (uint)(D.Day * 10000);
            SecCodeA += (uint)D.Year;
            SecCodeA += 0x4328BFE1;
            SecCodeA ^= 0x4328BFE1 ^ EncryptionCode;  // XOR with encoding

            SecurityA.Text = SecCodeA.ToString("X8");

            // The checksum is rebuilt because A changed; without this the saved file would fail
            // its next read.
            SecCodeD = GenerateChecksum(SecCodeA, SecCodeB, SecCodeC);
            SecurityD.Text = SecCodeD.ToString("X8");

            // Saves without messages; this goes through the start-date check, which passes because
            // today is not earlier than the old start date.
            SaveLicenseInformation(false);
        }


        // use this function to generate a license file with valid dates around the current date
        void CreateLicense_Click(object sender, System.EventArgs e)
        {
            uint A, B, C, D;
            DateTime D1 = System.DateTime.UtcNow;   // utc to avoid time change issues

            // The start is yesterday, so the current time is already after the start, which the
            // strict test in LicenseValid requires.
            D1 = D1.AddDays(-1);
            // For example, month 7, day 4 and year 2030 give 7042030 before encoding.
            A = (uint)(D1.Month * 1000000);
            A += (uint)(D1.Day * 10000);
            A += (uint)D1.Year;
            A += 0x4328BFE1;        // add encoding
            A ^= 0x4328BFE1 ^ EncryptionCode;
            SecurityA.Text = A.ToString("X8");

            D1 = D1.AddDays(1);
            // The end is today plus one year; DecryptLicense turns it into the end of that day.
            D1 = D1.AddYears(1);
            B = (uint)(D1.Month * 1000000);
            B += (uint)(D1.Day * 10000);
            B += (uint)D1.Year;
            B += 0xE43EA790;        //  add encoding
            B ^= 0xE43EA790 ^ EncryptionCode;
            SecurityB.Text = B.ToString("X8");

            // Flag 0x01 alone, the full licence, encoded the same way as DecryptLicense decodes
            // code C.
            C = 0x01;
            C += 0x13679AAA;     // add encoding
            C ^= 0x13679AAA ^ EncryptionCode;
            SecurityC.Text = C.ToString("X8");

            // Only fills the four fields; nothing is saved until the user saves.
            D = GenerateChecksum(A, B, C);
            SecurityD.Text = D.ToString("X8");
        }

        public bool LicenseValid()
        {
            // Same as LicenseValid(false), so a viewing-only licence does not count as valid.
            return LicenseValid(false);
        }

        public bool LicenseValid(bool OKForMSTP)  // OK to use if license is for view only
        {
            // For USB licences the drive is checked only once every 15 calls, since a WMI query is
            // slow. Pulling the drive sets USBRemoved, which later calls treat as not valid and
            // answer by scanning for a drive again.
            if (LStatus == LicenseStatus_e.LicenseValidOnUSBDrive && (--USBCheckCountdown) <= 0)
            {
                USBCheckCountdown = 15;         // only check  every N times so that the check does not slow updates
                if (!IsUSBStillThere())
                {
                    LStatus = LicenseStatus_e.USBRemoved;
                    return false;
                }
            }

            // if the value is not valid, see if a USB flash drive has been inserted
            if (LStatus != LicenseStatus_e.LicenseValid && LStatus != LicenseStatus_e.LicenseValidOnUSBDrive &&
                !(LStatus == LicenseStatus_e.ValidForViewingOnly && OKForMSTP))
            {
                // Any state that is not a valid licence triggers a new USB scan, so a drive
                // plugged in later can make the program valid without a restart.
                FindAndOpenUSBLicense();
                return (LStatus == LicenseStatus_e.LicenseValidOnUSBDrive);
            }

            DateTime D = DateTime.UtcNow;
            // Strict comparisons on both ends; the status is set to expired only here, while
            // CheckStartDateConsistency never looks at the end date.
            bool V = D > ValidStartDate && D < ValidEndDate;        // return valid while in the validity window

            if (!V)
                LStatus = LicenseStatus_e.LicenseExpired;

            return V;
        }


        /// <summary>
        /// Any character at or below a space counts as blank, so an empty string or one made only
        /// of spaces and tabs returns true.
        /// </summary>
        bool AllBlank(string str)
        {
            foreach (char c in str)
            {
                if (c > ' ')
                    return false;
            }
            return true;
        }

        void CalculateFakeUSBMacAddress()
        {
            // The hash seed is the volume serial, the signature and the serial number joined in
            // that order; changing the order changes the drive's key.
            CalculateAFakeMacAddress(ref USBMacAddress, USBUUID + USBSignature + USBSerialNumber);
        }

        string USBMacAddressString(ref byte[] MacAdrs)
        {
            int i;
            string s = "";

            // Writes exactly six bytes in the same hyphenated format as SecurityBase, so the text
            // shown for a drive looks like an adapter address.
            for (i = 0; i < 6; i++)
            {
                if (i != 0) s += '-';
                s += MacAdrs[i].ToString("X2");
            }
            return s;
        }

        /// <summary>
        /// Builds a dialog in code to collect user details. If a USB drive is found, it offers to
        /// tie the request to that drive. It then writes a "&lt;address&gt;-Info.txt" request file
        /// to a folder the user picks.
        /// </summary>
        public void RequestLicenseBox()
        {
            bool USB_Request = false;
            Form frmPopup = new Form();
            Label Label1 = new Label();
            Label Label2 = new Label();
            Label Label3 = new Label();
            Label Label4 = new Label();
            Label Label5 = new Label();
            Label Label6 = new Label();
            TextBox txtMac = new TextBox();
            TextBox txtName = new TextBox();
            TextBox txtEmail = new TextBox();
            TextBox txtPhone = new TextBox();
            TextBox txtCompany = new TextBox();
            FolderBrowserDialog SD = new FolderBrowserDialog();

            Button OkButton = new Button();
            Button CancelButton = new Button();
            string Info;
            RadioButton Trial = new RadioButton(), Permanent = new RadioButton();
            // Trial is the default; choosing a USB drive forces Permanent and disables Trial,
            // since trial licences are rejected on drives.
            Trial.Checked = true;
            Trial.Text = "Trial";
            Trial.SetBounds(100, 170, 50, 20);
            Permanent.Text = "Permanent";
            Permanent.SetBounds(155, 170, 80, 20);


            //Initialise Form
            frmPopup.Text = "Enter All Fields";
            Label1.Text = "MAC Address";
            Label2.Text = "Name";
            Label3.Text = "Email";
            Label4.Text = "Phone";
            Label5.Text = "Company";
            Label6.Text = "Duration";

            //Initialise Texboxs
            txtMac.Text = SecurityBase.Text;
            txtName.Text = "";
            txtEmail.Text = "";
            txtPhone.Text = "";
            txtCompany.Text = "";

            //Initialise Buttons
            OkButton.Text = "Save";
            CancelButton.Text = "Cancel";
            OkButton.DialogResult = DialogResult.OK;
            CancelButton.DialogResult = DialogResult.Cancel;

            //Position Controls
            Label1.SetBounds(15, 20, 75, 20);
            Label2.SetBounds(15, 50, 75, 20);
            Label5.SetBounds(15, 80, 75, 20);
            Label3.SetBounds(15, 110, 75, 20);
            Label4.SetBounds(15, 140, 75, 20);
            Label6.SetBounds(15, 170, 75, 20);

            txtMac.SetBounds(100, 20, 200, 20);
            // The address field is read-only; it shows the adapter address from SecurityBase, or
            // the drive's hashed address if the user accepts the USB offer.
            txtMac.Enabled = false;
            txtName.SetBounds(100, 50, 200, 20);
            txtCompany.SetBounds(100, 80, 200, 20);
            txtEmail.SetBounds(100, 110, 200, 20);
            txtPhone.SetBounds(100, 140, 200, 20);

            OkButton.SetBounds(50, 115, 75, 23);
            CancelButton.SetBounds(150, 115, 75, 23);

            OkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;


            //Add controls to form
            frmPopup.Controls.AddRange(new Control[]
               { Label1, Label2, Label5, Label3, Label4, Label6,
                   txtMac, txtName, txtCompany, txtEmail, txtPhone, Trial, Permanent,
                   OkButton, CancelButton});

            //Form Properties
            frmPopup.ClientSize = new Size(350, 350);
            frmPopup.FormBorderStyle = FormBorderStyle.FixedDialog;
            frmPopup.StartPosition = FormStartPosition.CenterParent;
            frmPopup.MinimizeBox = false;
            frmPopup.MaximizeBox = false;
            frmPopup.AcceptButton = OkButton;
            frmPopup.CancelButton = CancelButton;

            // Only the first USB volume is offered.
            if (GetNthUSBFlashDriver(0) >= 0)
            {
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                if (System.Windows.Forms.MessageBox.Show("Found USB Device [" + USBModel +
                    "] that can be used for permanent licenses. Do you want to use this Device?",
                    "Trial licenses not valid on USB Device", buttons) == DialogResult.Yes)
                {
                    USB_Request = true;
                    CalculateFakeUSBMacAddress();
                    txtMac.Text = USBMacAddressString(ref USBMacAddress);
                    Permanent.Checked = true;
                    Trial.Enabled = false;
                }
            }

            // The dialog is shown again until all four text fields contain something other than
            // whitespace; Cancel leaves without writing anything.
            while (true)
            {
                //"Call" the Dialog
                if (frmPopup.ShowDialog() == DialogResult.Cancel)
                    return;

                if (!AllBlank(txtName.Text) && !AllBlank(txtCompany.Text) && !AllBlank(txtEmail.Text) && !AllBlank(txtPhone.Text))
                    break;

                MessageBox.Show("All fields must be entered");
            }

            // A permanent licence tied to this computer needs a second confirmation; answering No
            // ends the request.
            if (Permanent.Checked && !USB_Request)
            {      // trial licenses no stick
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                if (System.Windows.Forms.MessageBox.Show("Permanent licenses can be installed on a USB flash drive " +
                    "to allow the application to run on multiple computers. Your request is linked " +
                    "to one computer only. " +
                    "Do you want to continue? (Note, this cannot be changed once the license is issued).",
                    "See www.vendor.example/getalicense for more information", buttons) == DialogResult.No)
                    return;
            }

            // The file name starts with the shown address, so the request names the machine or
            // drive that the licence must match.
            Info = txtMac.Text + "-Info.txt";
            SD.Description = "Select location to save file \"" + Info + "\"";
            SD.SelectedPath = System.IO.Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
            if (SD.ShowDialog() == DialogResult.OK)
            {
                Info = System.IO.Path.Combine(SD.SelectedPath, Info);
                // An existing file is replaced; if it cannot be deleted, the request stops with a
                // message.
                if (System.IO.File.Exists(Info))
                {
                    try
                    {
                        System.IO.File.Delete(Info);
                    }
                    catch
                    {
                        MessageBox.Show("Cannot acccess \"" + Info + "\"");
                        return;
                    }
                }
                System.IO.StreamWriter datafile;
                try
                {
                    datafile = new System.IO.StreamWriter(Info);
                }
                catch
                {
                    MessageBox.Show("Cannot create \"" + Info + "\"");
                    return;
                }
                try
                {
                    // Each field is written as a tagged line, followed by the product tag and the
                    // chosen duration.
                    datafile.WriteLine("<User:" + txtName.Text + ">");
                    datafile.WriteLine("<Company:" + txtCompany.Text + ">");
                    datafile.WriteLine("<Phone:" + txtPhone.Text + ">");
                    datafile.WriteLine("<Email:" + txtEmail.Text + ">");
                    datafile.WriteLine("<DNP3>");
                    if (Trial.Checked)
                        datafile.WriteLine("<Trial>");
                    if (Permanent.Checked)
                        datafile.WriteLine("<Permanent>");
                }
                catch
                {
                    MessageBox.Show("Cannot write \"" + Info + "\"");
                    datafile.Close();
                    return;
                }
                datafile.Close();
                // Tells the user where to send the file; the full file path is the message box
                // caption.
                MessageBox.Show("Send request file to licensing@vendor.example", Info);
            }
        }

        void RequestLicense_Click(object sender, System.EventArgs e)
        {
            RequestLicenseBox();
        }

        public string LicenseStatusToString()
        {
            // Each status maps to a fixed message; the two valid states add the end date and the
            // enabled features, and any value not listed shows its number.
            switch (LStatus)
            {
                case LicenseStatus_e.USBRemoved:
                    return "USB drive removed";
                case LicenseStatus_e.InvalidChangeOfDate:
                    return "Invalid manual date-change event detected";
                case LicenseStatus_e.InvalidLicenseCode:
                    return "Invalid license code (code for another computer may have been entered)";
                case LicenseStatus_e.LicenseExpired:
                    return "License expired on " + ValidEndDate.ToLongDateString();
                case LicenseStatus_e.LicenseValidOnUSBDrive:
                    return "USB license valid until " + ValidEndDate.ToLongDateString() + ". Enabled: " + LicenseFlagsToText();
                case LicenseStatus_e.LicenseValid:
                    return "License valid until " + ValidEndDate.ToLongDateString() + ". Enabled: " + LicenseFlagsToText();
                case LicenseStatus_e.NeedAnEthernetAdapter:
                    return "Program licensing requires a (non-wireless) Ethernet adapter and none was found";
                case LicenseStatus_e.NoLicenseCodeFile:
                    return "Cannot find license file";
                case LicenseStatus_e.ThisProductNotLicensed:
                    return "This product not licensed";
                case LicenseStatus_e.ValidForViewingOnly:
                    return "Valid only for viewing messages files";
                default:
                    return "License failure for unknown reason " + ((int)LStatus).ToString();
            }
        }

        void drawTrendline(int FromX, int FromY, int ToX, int ToY, int LineWidth, System.Drawing.Color LineColor)
        {
            // Draws only while TrendForm is shown; the pen and graphics are created and disposed
            // on every call.
            if (TrendForm.Visible)
            {
                using (System.Drawing.Pen LinePen = new System.Drawing.Pen(LineColor, LineWidth))
                using (System.Drawing.Graphics G = TrendPanel.CreateGraphics())
                    G.DrawLine(LinePen, FromX, FromY, ToX, ToY);
            }
        }
    }

}
