using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DNPStack.Tests
{
    public class FilesTests : IDisposable
    {
        const BindingFlags NonPublic = BindingFlags.Instance | BindingFlags.NonPublic;
        readonly string folder = Path.Combine(Path.GetTempPath(), "FilesTests" + Guid.NewGuid().ToString("N"));

        public FilesTests() { Directory.CreateDirectory(folder); }
        public void Dispose() { Directory.Delete(folder, true); }

        // a main window whose remembered files go to the temp folder
        Form NewForm()
        {
            Form form = Harness.NewMainForm();
            Harness.Set(form, "DocumentsFolderName", folder);
            form.Show();
            Application.DoEvents();
            return form;
        }

        static T C<T>(Form form, string name) => Harness.Get<T>(form, name);

        // runs job, closing each message box it shows; returns their texts; any other dialog fails the test
        static List<string> Answering(Action job)
        {
            var messages = new List<string>();
            Form answered = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (dialog == null || dialog == answered)
                    return;
                answered = dialog;
                FieldInfo text = dialog.GetType().GetField("msgbox_text", NonPublic);
                messages.Add(text == null ? "unexpected dialog " + dialog.Text : (string)text.GetValue(dialog));
                dialog.Close();
            };
            timer.Start();
            try { job(); }
            finally { timer.Dispose(); }
            return messages;
        }

        // frames made by the program's own link layer: a master's read, an outstation's response, a reset link
        static List<byte[]> Frames()
        {
            var frames = new List<byte[]>();
            var link = new DNP3();
            foreach (var f in new[] { new { c = 0xC4, s = 1, d = 4, app = new byte[] { 0xC0, 0x01, 0x3C, 0x01, 0x06 } },
                                      new { c = 0x44, s = 4, d = 1, app = new byte[] { 0xC0, 0x81, 0x00, 0x00, 0x01, 0x02, 0x00, 0x00, 0x01, 0x01, 0x81, 0x02, 0x01, 0x17, 0x01, 0x01, 0x81 } },
                                      new { c = 0xC0, s = 1, d = 4, app = new byte[0] } })
            {
                byte[] app = f.app;
                link.CreateDNPHeader(TransmitMessageIndex.User, (byte)f.c, (short)f.s, (short)f.d);
                link.AddApplicationData(TransmitMessageIndex.User, ref app, app.Length);
                link.TransmitMessage(TransmitMessageIndex.User, false, MessageOrigination_e.TCP);
                MessagesToTransmit_t t = link.GetMasterTransmitMessage();
                frames.Add(t.Data.Take(t.length).ToArray());
            }
            return frames;
        }

        static Dictionary<string, string> Snapshot(Form form)
        {
            var values = new Dictionary<string, string>();
            foreach (string name in new[] { "OpenConfig", "DNPPanel" })
                foreach (Control c in All(C<Control>(form, name)))
                    if (c is CheckBox || c is RadioButton || c is TextBox)
                        values[name + "." + c.Name] = c is CheckBox ? ((CheckBox)c).Checked.ToString() : c is RadioButton ? ((RadioButton)c).Checked.ToString() : c.Text;
            foreach (string name in new[] { "MessagesToSend", "RTUSimulation", "PointNameDataGrid" })
            {
                DataGridView grid = C<DataGridView>(form, name);
                values[name] = string.Join("|", grid.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>().Select(c => "" + c.Value)));
            }
            foreach (string name in new[] { "MasterForm", "OutstationForm", "MessagesForm", "TrendForm" })
            {
                Form w = C<Form>(form, name);
                values[name] = w.Bounds + " " + w.Visible;
            }
            values["Trend"] = string.Join("|", C<TextBox[]>(form, "TrendNameText").Select(t => t.Text));
            return values;
        }

        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        [Fact]
        public void SavedSetUpComesBackAfterNewThroughTheRememberedFile()
        {
            string file = Path.Combine(folder, "setup.cfg");
            using (Form form = NewForm())
            {
                Assert.Equal(C<RichTextBox>(form, "M").Font.Size.ToString(), C<TextBox>(form, "FontSize").Text);   // a set-up reopened keeps the font
                C<TextBox>(form, "MasterIPAddress").Text = "127.0.0.1";
                C<TextBox>(form, "OutstationDNPAdrs").Text = "7";
                C<RadioButton>(form, "UseAny").Checked = true;
                C<CheckBox>(form, "Unsolicited").Checked = true;
                C<TextBox>(form, "FileReadWriteLocationtextBox").Text = @"C:\Data\DNP";
                C<TextBox>(form, "FontSize").Text = "11";
                Harness.Call(form, "FontSizeLeave", null, EventArgs.Empty);
                Harness.Call(form, "CreateNewMessage", MainForm.MessagesToSendRequestType.Class0, 10, "Periodic", MainForm.QualifierStructures_e.All, 0);
                Harness.Call(form, "CreateNewMessage", MainForm.MessagesToSendRequestType.ReadBinary, 2, "Once", MainForm.QualifierStructures_e.PointIndex, 1);
                Harness.Call(form, "setVariation", false);
                Harness.Call(form, "configurePoints", 2, OutstationSimulationPointTypes.OutSimBinary);
                Harness.Call(form, "configurePoints", 1, OutstationSimulationPointTypes.OutSimAnalog);
                Harness.Call(form, "AlignRTUTableToDataGrid", -1);
                C<DataGridView>(form, "PointNameDataGrid").Rows.Add("7", "Binary", "3", "Breaker", "", "", "", "Open", "Closed");
                C<DataGridView>(form, "PointNameDataGrid").Rows.Add("7", "Binary", "4", "Trip");   // the other cells left empty
                C<TextBox[]>(form, "TrendNameText")[0].Text = "Breaker";
                C<Form>(form, "MasterForm").Visible = true;
                C<Form>(form, "MasterForm").Location = new System.Drawing.Point(30, 40);
                C<TextBox>(form, "ConfigFileName").Text = file;
                Dictionary<string, string> saved = Snapshot(form);
                Assert.Equal(new[] { "Configuration saved to " + file }, Answering(() => C<ToolStripMenuItem>(form, "saveToolStripMenuItem").PerformClick()));
                Assert.Equal(file, File.ReadAllLines(Path.Combine(folder, "RememberedFiles.txt"))[0]);

                C<ToolStripMenuItem>(form, "newToolStripMenuItem").PerformClick();
                Assert.Equal("", C<TextBox>(form, "ConfigFileName").Text);
                Assert.Equal(0, C<DataGridView>(form, "RTUSimulation").Rows.Count);

                ToolStripMenuItem remembered = C<ToolStripMenuItem[]>(form, "fileListNamesToolStripMenuItem")[0];
                Assert.Equal(file, remembered.Text);
                Assert.Empty(Answering(() => remembered.PerformClick()));
                Dictionary<string, string> loaded = Snapshot(form);
                Assert.Equal(saved.Where(kv => loaded[kv.Key] != kv.Value), new KeyValuePair<string, string>[0]);
                Assert.Equal(11f, C<RichTextBox>(form, "M").Font.Size);
                Assert.Equal(file, C<TextBox>(form, "ConfigFileName").Text);
            }
        }

        [Fact]
        public void SetUpThatCannotBeOpenedSaysSoAndAFontSizeOutOfRangeGoesBackToTheDefault()
        {
            using (Form form = NewForm())
            {
                string missing = Path.Combine(folder, "missing.cfg");
                Assert.Equal(new[] { "Cannot open " + missing }, Answering(() => Harness.Call(form, "LoadConfFile", missing)));
                Harness.Call(form, "SetPointSizes", 20);
                Assert.Equal("10", C<TextBox>(form, "FontSize").Text);
                Assert.Equal(10f, C<RichTextBox>(form, "M").Font.Size);
            }
        }

        // an unassigned request or simulation row is dropped, and the rows after it load into their own places
        [Fact]
        public void SetUpRowsAfterAnUnassignedRequestOrPointTypeLoadIntoTheirOwnRows()
        {
            string file = Path.Combine(folder, "unassigned.cfg");
            File.WriteAllText(file, "<MessagesToSend::3>\n<Row::0><Send::Once><Request::Unassigned><RequestDetail::[Unassigned]>\n"
                + "<Row::1><Send::Periodic><Period::10><Dest::4><RequestType::READ><RequestDetail::Class 0>\n"
                + "<Row::2><Send::Once><Period::2><Dest::4><RequestType::READ><RequestDetail::Binary Inputs>\n"
                + "<RTUSimulation::3>\n<RRow::0><OutstationAdrs::4><RTUPointType::Unassigned><RTUPointIndex::0>\n"
                + "<RRow::1><OutstationAdrs::4><RTUPointType::Binary Input><RTUPointIndex::0><RTUValue::1>\n"
                + "<RRow::2><OutstationAdrs::4><RTUPointType::Analog Input><RTUPointIndex::0><RTUValue::5>\n");
            using (Form form = NewForm())
            {
                Assert.Empty(Answering(() => Harness.Call(form, "LoadConfFile", file)));
                Assert.Equal(new[] { "Class 0", "Binary Inputs" }, C<DataGridView>(form, "MessagesToSend").Rows.Cast<DataGridViewRow>().Select(r => "" + r.Cells["RequestDetail"].Value));
                Assert.Equal(new[] { "Binary Input 1", "Analog Input 5" }, C<DataGridView>(form, "RTUSimulation").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["RTUPointType"].Value + " " + r.Cells["RTUValue"].Value));
            }
        }

        // the point names dialog: a CSV line takes only its own fields; on closing, a duplicate goes and the rows after it stay
        [Fact]
        public void ImportedPointNamesTakeOnlyTheirOwnLineAndADuplicateLeavesTheRowsAfterIt()
        {
            string csv = Path.Combine(folder, "names.csv");
            File.WriteAllLines(csv, new[] { "4,Binary,1,Breaker,Open,Closed", "4,Binary,2,Pump" });
            using (Form form = NewForm())
            {
                DataGridView names = C<DataGridView>(form, "PointNameDataGrid");
                C<ComboBox[]>(form, "CSVColumnChoice")[4].SelectedItem = "NameOff";
                C<ComboBox[]>(form, "CSVColumnChoice")[5].SelectedItem = "NameOn";
                Harness.Set(form, "ImportErrors", new RichTextBox());
                FileDialog open = C<FileDialog>(form, "openFileDialog1");
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (dialog != null && dialog == typeof(FileDialog).GetField("form", NonPublic).GetValue(open))
                    {
                        ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", NonPublic).GetValue(open)).Text = csv;
                        ((Button)typeof(FileDialog).GetField("openSaveButton", NonPublic).GetValue(open)).PerformClick();
                    }
                    else if (dialog != null)
                        dialog.DialogResult = DialogResult.OK;    // the import form's Import
                };
                timer.Start();
                try { Harness.Call(form, "ButtonImportClicked", null, EventArgs.Empty); }
                finally { timer.Dispose(); }
                string Rows() => string.Join("|", names.Rows.Cast<DataGridViewRow>().Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))));
                Assert.Equal("4,Binary,1,Breaker,,,,Open,Closed|4,Binary,2,Pump,,,,,", Rows());

                names.Rows.Add("4", "Binary", "2", "Pump", "", "", "", "Off", "On");
                names.Rows.Add("4", "Binary", "3", "Fan", "", "", "", "", "");
                names.Rows.Add("4", "Binary", "4", "Valve", "", "", "", "", "");
                Harness.Call(form, "CalculateSortKey");
                Harness.Call(form, "SortPointNames");
                Harness.Call(form, "RemoveDuplicates");
                Assert.Equal("4,Binary,1,Breaker,,,,Open,Closed|4,Binary,2,Pump,,,,,|4,Binary,3,Fan,,,,,|4,Binary,4,Valve,,,,,", Rows());
            }
        }

        static void Receive(Form form, byte[] frame, string time)
        {
            DNP3 dnp = C<DNP3>(form, "dnp");
            Assert.True(dnp.ProcessInputStream(Messages_enum.ReceiveA, ref frame, frame.Length, time, MessageOrigination_e.TCP));
            Harness.Call(form, "GotAMessage", dnp.GetLastMessage(), false);
        }

        [Fact]
        public void MessagesFileKeepsEachFrameWithItsTimeAndLoadsBackWholeOrFromAStartTime()
        {
            string file = Path.Combine(folder, "frames.cmsg");
            string[] times = { "[10-Dec-2026 10:00:00.000]", "[10-Dec-2026 10:00:10.000]", "[10-Dec-2026 10:00:20.000]" };
            List<byte[]> frames = Frames();
            using (Form form = NewForm())
            {
                C<TextBox>(form, "MessagesFileName").Text = file;
                C<ToolStripMenuItem>(form, "EnableSavedMessagesToolStripMenuItem").PerformClick();
                Assert.True(C<CheckBox>(form, "SaveMessages").Checked);
                for (int i = 0; i < 3; i++)
                    Receive(form, frames[i], times[i] + " ");
                C<ToolStripMenuItem>(form, "EnableSavedMessagesToolStripMenuItem").PerformClick();
                Assert.False((bool)form.GetType().GetField("MessagesFileOpenForWriting").GetValue(form));
                Receive(form, frames[0], times[0] + " ");
            }
            string[] lines = File.ReadAllLines(file);
            Assert.Equal(3, lines.Length);
            Assert.Equal(times[1] + " " + BitConverter.ToString(frames[1]).Replace('-', ' '), lines[1]);

            using (Form form = NewForm())
            {
                RichTextBox m = C<RichTextBox>(form, "M");
                Harness.Call(form, "loadCMSGFile", file);
                Assert.All(times, t => Assert.Contains(t, m.Text));
                Assert.Equal("10-Dec-2026 10:00:00.000 - 10-Dec-2026 10:00:20.000", C<Label>(form, "DateRange").Text);
                Assert.False(C<Label>(form, "MFTooLarge").Visible);

                C<CheckBox>(form, "ApplyStartTimeFilter").Checked = true;
                C<DateTimePicker>(form, "StartTimeFilter").Value = new DateTime(2026, 12, 10, 10, 0, 5);
                Harness.Call(form, "loadCMSGFile", file);
                Assert.DoesNotContain(times[0], m.Text);
                Assert.Contains(times[1], m.Text);
                Assert.Contains(times[2], m.Text);
                Assert.Single(C<RichTextBox>(form, "ChangeEvents").Lines, l => l.Contains("Binary input event"));  // the first load's event is gone
                Assert.Equal("1", C<TextBox>(form, "OutstationAppText").Text);
            }
        }

        // loading a messages file ends the saving, and says so: the next Enable Saving Messages saves again
        [Fact]
        public void LoadingAMessagesFileWhileSavingTurnsSavingOffAndItCanBeTurnedOnAgain()
        {
            string file = Path.Combine(folder, "saved.cmsg");
            using (Form form = NewForm())
            {
                C<TextBox>(form, "MessagesFileName").Text = file;
                C<ToolStripMenuItem>(form, "EnableSavedMessagesToolStripMenuItem").PerformClick();
                Answering(() => Harness.Call(form, "loadCMSGFile"));      // the file dialog is cancelled
                Assert.False(C<CheckBox>(form, "SaveMessages").Checked);
                Assert.False(C<ToolStripMenuItem>(form, "EnableSavedMessagesToolStripMenuItem").Checked);
                C<ToolStripMenuItem>(form, "EnableSavedMessagesToolStripMenuItem").PerformClick();
                Receive(form, Frames()[0], "[10-Dec-2026 10:00:00.000] ");
                C<ToolStripMenuItem>(form, "EnableSavedMessagesToolStripMenuItem").PerformClick();
            }
            Assert.Single(File.ReadAllLines(file));
        }

        [Fact]
        public void ConverterReadsBinaryAndHexTextCapturesAndRefusesAFileWithoutFrames()
        {
            List<byte[]> frames = Frames();
            string binary = Path.Combine(folder, "capture.bin"), text = Path.Combine(folder, "capture.txt"), none = Path.Combine(folder, "none.txt");
            File.WriteAllBytes(binary, new byte[] { 0x00, 0x05, 0x17 }.Concat(frames.SelectMany(f => f)).ToArray());
            File.WriteAllLines(text, new[] { "capture of 3 frames" }.Concat(frames.Select(f => "rx: " + BitConverter.ToString(f).Replace('-', ' '))));
            File.WriteAllText(none, "no frames here\n05 63 00\n");
            using (Form form = NewForm())
            {
                foreach (var capture in new[] { new { file = binary, type = "BinaryFile" }, new { file = text, type = "TextFile" } })
                {
                    object[] args = { capture.file, 0 };
                    object type = Harness.Call(form, "NonBRAVIRAFileType", args);
                    Assert.Equal(capture.type, type.ToString());
                    Assert.Equal(1, args[1]);
                    using (FileStream stream = new FileStream(capture.file, FileMode.Open, FileAccess.Read))
                    {
                        var read = new List<byte[]>();
                        object[] next = { stream, 1, new byte[65536], type };
                        int count;
                        while ((count = (int)Harness.Call(form, "GetNextNonBRAVIRAFileMessage", next)) > 0)
                            read.Add(((byte[])next[2]).Take(count).ToArray());
                        Assert.Equal(frames, read);
                    }
                }
                Assert.Equal("NotDNPFile", Harness.Call(form, "NonBRAVIRAFileType", none, 0).ToString());
            }
        }

        [Fact]
        public void ImportOtherFileRefusesWithoutALicence()
        {
            using (Form form = NewForm())
            {
                Assert.Equal(new[] { "No valid license found. Request a license from the \"File and Configuration\" menu" },
                    Answering(() => C<ToolStripMenuItem>(form, "OtherFileToolStripMenuItem").PerformClick()));
            }
        }
    }
}
