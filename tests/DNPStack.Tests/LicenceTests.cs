using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DNPStack.Tests
{
    public class LicenceTests : IDisposable
    {
        const BindingFlags NonPublic = BindingFlags.Instance | BindingFlags.NonPublic;
        readonly string Temp = Path.Combine(Path.GetTempPath(), "LicenceTests" + Guid.NewGuid().ToString("N"));
        readonly Form Main;

        public LicenceTests()
        {
            Main = Harness.NewMainForm();
            Main.Show();
            Application.DoEvents();
            Directory.CreateDirectory(Temp);
        }

        public void Dispose()
        {
            Main.Dispose();
            Directory.Delete(Temp, true);
        }

        string Text(string control) { return Harness.Get<Control>(Main, control).Text; }
        LicenseStatus_e Status { get { return Harness.Get<LicenseStatus_e>(Main, "LStatus"); } }

        void SetCodes(string a, string b, string c, string d)
        {
            Harness.Get<TextBox>(Main, "SecurityA").Text = a;
            Harness.Get<TextBox>(Main, "SecurityB").Text = b;
            Harness.Get<TextBox>(Main, "SecurityC").Text = c;
            Harness.Get<TextBox>(Main, "SecurityD").Text = d;
        }

        // Runs a job while a timer answers the modal dialogs it opens: each message box is noted and closed,
        // every other dialog is handed, in turn, to the next answer. Returns the message box texts.
        static List<string> Answering(Action job, params Action<Form>[] answers)
        {
            List<string> messages = new List<string>();
            int next = 0;
            Form answered = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (dialog == null || dialog == answered)
                    return;
                answered = dialog;
                if (dialog.GetType().Name == "MessageBoxForm")
                {
                    messages.Add((string)dialog.GetType().GetField("msgbox_text", NonPublic).GetValue(dialog));
                    dialog.Close();
                }
                else
                    answers[next++](dialog);
            };
            timer.Start();
            try
            {
                job();
            }
            finally
            {
                timer.Dispose();
            }
            return messages;
        }

        // Mono's common dialogs: the dialog form's owner is the OpenFileDialog / FolderBrowserDialog
        static object Owner(Form dialog) { return dialog.GetType().GetField("owner", NonPublic).GetValue(dialog); }

        static Action<Form> ChooseFile(string path)
        {
            return dialog =>
            {
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", NonPublic).GetValue(Owner(dialog))).Text = path;
                ((Button)typeof(FileDialog).GetField("openSaveButton", NonPublic).GetValue(Owner(dialog))).PerformClick();
            };
        }

        static Action<Form> ChooseFolder(string path)
        {
            return dialog =>
            {
                typeof(FolderBrowserDialog).GetField("selectedPath", NonPublic).SetValue(Owner(dialog), path);
                ((Button)typeof(FolderBrowserDialog).GetField("okButton", NonPublic).GetValue(Owner(dialog))).PerformClick();
            };
        }

        // the request dialog's enabled boxes in their order: name, company, email, phone
        static Action<Form> FillRequest(params string[] fields)
        {
            return dialog =>
            {
                TextBox[] boxes = dialog.Controls.OfType<TextBox>().Where(t => t.Enabled).ToArray();
                for (int i = 0; i < boxes.Length; i++)
                    boxes[i].Text = fields[i];
                dialog.DialogResult = DialogResult.OK;
            };
        }

        [Fact]
        public void StartSaysThatNoLicenceFileWasFound()
        {
            LicenseStatus_e expected = NetworkInterface.GetAllNetworkInterfaces().Any(a => a.NetworkInterfaceType == NetworkInterfaceType.Ethernet &&
                a.GetPhysicalAddress().GetAddressBytes().Length == 6) ? LicenseStatus_e.NoLicenseCodeFile : LicenseStatus_e.NeedAnEthernetAdapter;

            Assert.Equal(expected, Status);
            Assert.Equal(Harness.Call(Main, "LicenseStatusToString"), Text("LicenseValidUntil"));
            Assert.False((bool)Harness.Call(Main, "LicenseValid"));
        }

        [Fact]
        public void LoadLicenseFileWithMadeUpCodesIsRefusedAsInvalid()
        {
            string file = Path.Combine(Temp, "codes.txt");
            File.WriteAllLines(file, new[] { "12345678", "9ABCDEF0", "0F1E2D3C", "4B5A6978" });

            Answering(() => Harness.Call(Main, "LoadLicenseFile_Click", null, EventArgs.Empty), ChooseFile(file));

            Assert.Equal(LicenseStatus_e.InvalidLicenseCode, Status);
            Assert.Equal("No valid license found", Text("LicenseValidUntil"));
            Assert.Equal("FFFFFFFF", Text("SecurityA"));
            Assert.False((bool)Harness.Call(Main, "LicenseValid"));
        }

        [Fact]
        public void SaveLicenseWithMadeUpCodesIsNotSaved()
        {
            foreach (string name in new[] { "LicenseFilePath1", "LicenseFilePath2" })
                Harness.Set(Main, name, Path.Combine(Temp, name));
            Harness.Set(Main, "LicenseFile1", Path.Combine(Temp, "LicenseFilePath1", "licence.txt"));
            Harness.Set(Main, "LicenseFile2", Path.Combine(Temp, "LicenseFilePath2", "licence.txt"));
            SetCodes("12345678", "9ABCDEF0", "0F1E2D3C", "4B5A6978");

            List<string> messages = Answering(() => Harness.Call(Main, "SaveLicense_Click", null, EventArgs.Empty));

            Assert.Equal(new[] { "Inconsistent license information not saved" }, messages);
            Assert.Empty(Directory.GetFileSystemEntries(Temp));
            Assert.False((bool)Harness.Call(Main, "LicenseValid"));
        }

        [Fact]
        public void RequestLicenseWantsEveryFieldThenWritesTheRequestFile()
        {
            List<string> messages = Answering(() => Harness.Call(Main, "RequestLicense_Click", null, EventArgs.Empty),
                FillRequest("Ann Example", "Example Ltd", "ann@example.com", " "),
                FillRequest("Ann Example", "Example Ltd", "ann@example.com", "555 0100"),
                ChooseFolder(Temp));

            string file = Path.Combine(Temp, Text("SecurityBase") + "-Info.txt");
            Assert.Equal(new[] { "All fields must be entered", "Send request file to licensing@vendor.example" }, messages);
            Assert.Equal(new[] { "<User:Ann Example>", "<Company:Example Ltd>", "<Phone:555 0100>", "<Email:ann@example.com>", "<DNP3>", "<Trial>" },
                File.ReadAllLines(file));
        }

        [Fact]
        public void ShowAllMacListsTheAdaptersInTheMessagesWindow()
        {
            Harness.Call(Main, "ShowAllMac_Click", null, EventArgs.Empty);

            string m = Text("M");
            Assert.Contains("PHYSICAL ADAPTERS", m);
            Assert.Contains("ADAPTERS with no MAC Address", m);
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                byte[] mac = adapter.GetPhysicalAddress().GetAddressBytes();
                Assert.Contains("{" + adapter.Description + "} [" + adapter.Name + (mac.Length == 0 ? "\n" : "] MAC:" + BitConverter.ToString(mac)), m);
            }
            Assert.True(Harness.Get<Form>(Main, "MessagesForm").Visible);
        }

        [Fact]
        public void RevisionHistoryShowsTheFileBesideTheProgram()
        {
            string file = Path.Combine(Path.GetDirectoryName(new Uri(typeof(DNP3).Assembly.CodeBase).LocalPath), "RevisionHistory.txt");
            Harness.Get<RichTextBox>(Main, "M").Clear();

            Harness.Call(Main, "RevisionHistory_Click", null, EventArgs.Empty);

            Assert.Equal(File.ReadAllText(file).Replace("\r", ""), Text("M"));
            Assert.True(Harness.Get<Form>(Main, "MessagesForm").Visible);
        }

        [Fact]
        public void ChecksumRefusesAnyChangedCode()
        {
            uint a = 0x12345678, b = 0x9ABCDEF0, c = 0x0F1E2D3C;
            uint d = (uint)Harness.Call(Main, "GenerateChecksum", a, b, c);

            Assert.True((bool)Harness.Call(Main, "CheckConsistency", a, b, c, d));
            Assert.False((bool)Harness.Call(Main, "CheckConsistency", a ^ 1u, b, c, d));
            Assert.False((bool)Harness.Call(Main, "CheckConsistency", a, b ^ 0x100u, c, d));
            Assert.False((bool)Harness.Call(Main, "CheckConsistency", a, b, c ^ 0x10000u, d));
            Assert.False((bool)Harness.Call(Main, "CheckConsistency", a, b, c, d + 1));
        }

        [Fact]
        public void LicenceIsRefusedOutsideItsDateWindow()
        {
            Harness.Set(Main, "LStatus", LicenseStatus_e.LicenseValid);
            Harness.Set(Main, "ValidStartDate", DateTime.UtcNow.AddDays(1));
            Harness.Set(Main, "ValidEndDate", DateTime.UtcNow.AddDays(30));
            Assert.False((bool)Harness.Call(Main, "LicenseValid"));

            Harness.Set(Main, "LStatus", LicenseStatus_e.LicenseValid);
            Harness.Set(Main, "ValidStartDate", DateTime.UtcNow.AddDays(-30));
            Harness.Set(Main, "ValidEndDate", DateTime.UtcNow.AddDays(-1));
            Assert.False((bool)Harness.Call(Main, "LicenseValid"));
            Assert.Equal(LicenseStatus_e.LicenseExpired, Status);
            Assert.StartsWith("License expired on ", (string)Harness.Call(Main, "LicenseStatusToString"));
        }

        [Fact]
        public void StartDateInTheFutureIsAnInvalidDateChange()
        {
            Harness.Set(Main, "ValidStartDate", DateTime.UtcNow.AddDays(2));

            Assert.False((bool)Harness.Call(Main, "CheckStartDateConsistency"));
            Assert.Equal(LicenseStatus_e.InvalidChangeOfDate, Status);
            Assert.Equal("FFFFFFFF", Text("SecurityD"));
            Assert.Equal("Invalid manual date-change event detected", Harness.Call(Main, "LicenseStatusToString"));
        }
    }
}
