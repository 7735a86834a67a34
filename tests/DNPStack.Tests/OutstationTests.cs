using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DNPStack.Tests
{
    public class OutstationTests
    {
        // ---- the program as a user drives it ----

        static T C<T>(Form f, string name) { return Harness.Get<T>(f, name); }
        static void Check(Form f, params string[] boxes) { foreach (string b in boxes) C<CheckBox>(f, b).Checked = true; }

        // answers the next modal dialog (the program's own) once it is shown
        static void WhenDialogShows(System.Action<Form> act)
        {
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
                if (d == null) return;
                t.Stop(); t.Dispose();
                act(d);
            };
            t.Start();
        }

        // Config > Sample Outstation at address 1 (8 binary, 8 analog, 8 counter, 2 binary out, 2 analog out), then communication starts as outstation
        static Form Outstation(bool start = true)
        {
            Form main = Harness.NewMainForm();
            main.Show();
            C<DNP3>(main, "dnp").operationalMode = onlineMode.Inactive_mode;
            SampleOutstation(main);
            Check(main, "BinaryInClass0", "AnalogInClass0", "CounterInClass0", "BinaryStatusInGroup0", "AnalogStatusInGroup0", "AnalogEventEnabled", "AllowBinarySBO");
            C<TextBox>(main, "SBOTimeout").Text = "2";
            if (start)
                Start(main);
            return main;
        }

        static string SampleOutstation(Form main)
        {
            string shown = null;
            WhenDialogShows(d => { shown = d.Text; d.AcceptButton.PerformClick(); });
            Harness.Call(main, "Config_Sample_Outstation_click", C<Button>(main, "ConfigSampleOutstation"), System.EventArgs.Empty);
            return shown;
        }

        static void Start(Form main)
        {
            C<DNP3>(main, "dnp").operationalMode = onlineMode.Outstation_Mode;
            Harness.Call(main, "InitRTUDevices");
            Harness.Call(main, "RTUStarting");
        }

        static DataGridView Grid(Form f) { return C<DataGridView>(f, "RTUSimulation"); }

        // a request frame made by the program's own link layer goes in as the program hands it on; the outstation's frames come back parsed
        static List<MsgReturn_t> Send(Form main, byte control, short dest, params byte[] app)
        {
            DNP3 dnp = C<DNP3>(main, "dnp"), master = new DNP3(), parser = new DNP3();
            master.CreateDNPHeader(TransmitMessageIndex.User, control, 2, dest);
            master.AddApplicationData(TransmitMessageIndex.User, ref app, app.Length);
            master.TransmitMessage(TransmitMessageIndex.User, false, MessageOrigination_e.TCP);
            MessagesToTransmit_t request = master.GetMasterTransmitMessage();
            dnp.ProcessInputStream(Messages_enum.ReceiveA, ref request.Data, request.length, "", MessageOrigination_e.TCP);
            while (dnp.IncomingMsgReturnHead != dnp.IncomingMsgReturnTail)
                Harness.Call(main, "processMasterMessage", dnp.GetLastMessage());
            List<MsgReturn_t> frames = new List<MsgReturn_t>();
            while (dnp.IsThereATransmitMessage())
            {
                MessagesToTransmit_t t = dnp.GetMasterTransmitMessage();
                if (parser.ProcessInputStream(Messages_enum.ReceiveA, ref t.Data, t.length, "", MessageOrigination_e.TCP))
                    frames.Add(parser.GetLastMessage());
            }
            return frames;
        }

        static int seq;
        static byte[] App(byte function, params byte[] objects)
        {
            return new byte[] { (byte)(0xC0 | (seq++ & 0xF)), function }.Concat(objects).ToArray();
        }
        static MsgReturn_t Request(Form main, byte function, params byte[] objects)
        {
            return Send(main, 0xC4, 1, App(function, objects)).Single();
        }
        static int IIN(MsgReturn_t r) { return r.ApplicationMessage[2] | (r.ApplicationMessage[3] << 8); }
        static byte[] Objects(MsgReturn_t r) { return r.ApplicationMessage.Skip(4).Take(r.ApplicationLength - 4).ToArray(); }
        static void Seconds(Form main, int n) { while (n-- > 0) Harness.Call(main, "OutstationSimulationOneSecondTimer"); }
        // object headers of a response, each group with its first point index and its data, walked with the program's parser
        static List<(int group, int start, byte[] data)> Walk(MsgReturn_t r)
        {
            List<(int, int, byte[])> found = new List<(int, int, byte[])>();
            int i = 4;
            while (i < r.ApplicationLength)
            {
                ObjectAndRange_t oar = new ObjectAndRange_t();
                int at = new ParseObjects().GetObjectAndRangeBinaryValues(ref r.ApplicationMessage, i, r.ApplicationLength, ref oar, r.AppFunction);
                int count = (oar.qualifier <= ApplicationQualifierCodes.StartStop4Octets) ? oar.range2 - oar.range1 + 1 : oar.range1;
                int index = (oar.qualifier <= ApplicationQualifierCodes.StartStop4Octets) ? oar.range1 : r.ApplicationMessage[at];
                int n = count, size = new DNP3().OctetsPerObject(oar.DNPObject, oar.variation, ref n) * n;
                if (oar.qualifier == ApplicationQualifierCodes.List1Octet) size += count;  // an index before each event
                found.Add(((int)oar.DNPObject, index, r.ApplicationMessage.Skip(at).Take(size).ToArray()));
                i = at + size;
            }
            return found;
        }

        static byte[] Crob(byte index, byte code) { return new byte[] { 12, 1, 0x17, 1, index, code, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 }; }
        static byte ControlStatus(MsgReturn_t r) { return r.ApplicationMessage[r.ApplicationLength - 1]; }
        static void SetCell(Form main, string column, int row, string value)
        {
            Grid(main)[column, row].Value = value;
            Harness.Call(main, "RTUSimulation_CellContentClick", Grid(main), new DataGridViewCellEventArgs(Grid(main).Columns[column].Index, row));
        }
        static int Row(Form main, string type, int index)
        {
            DataGridView g = Grid(main);
            return Enumerable.Range(0, g.Rows.Count).First(r => (string)g["RTUPointType", r].Value == type && (string)g["RTUPointIndex", r].Value == index.ToString());
        }

        // ---- job 1: Config > Sample Outstation ----
        [Fact]
        public void SampleOutstationFillsTheOutstationWindowWithTheChosenPoints()
        {
            using (Form main = Outstation(false))
            {
                DataGridView g = Grid(main);
                Assert.Equal("Sample Outstation", SampleOutstation(main));  // a second time: the points of address 1 are replaced
                Assert.Equal(28, g.Rows.Count);
                string[] types = Enumerable.Range(0, 28).Select(r => (string)g["RTUPointType", r].Value).ToArray();
                Assert.Equal(new[] { 8, 8, 8, 2, 2 }, new[] { "Binary Input", "Counter", "Analog Input", "Binary Output", "Analog Output" }.Select(t => types.Count(x => x == t)));
                Assert.All(Enumerable.Range(0, 28), r => Assert.Equal("1", g["OutstationAdrs", r].Value));
                Assert.Equal("7", g["RTUPointIndex", Row(main, "Counter", 7)].Value);

                // refused while communication runs
                C<DNP3>(main, "dnp").operationalMode = onlineMode.Outstation_Mode;
                g.Rows.Clear();
                Assert.NotEqual("Sample Outstation", SampleOutstation(main));  // the message box instead
                Assert.Equal(0, g.Rows.Count);
            }
        }

        // ---- job 3: answer a master ----
        [Fact]
        public void AnswersResetLinkClassZeroFreezeAndSelectOperateAndNothingForAnUnknownAddress()
        {
            using (Form main = Outstation(false))
            {
                SetCell(main, "RTUValue", Row(main, "Counter", 3), "7");
                SetCell(main, "RTUValue", Row(main, "Analog Input", 1), "300");
                Start(main);

                MsgReturn_t ack = Send(main, 0xC0, 1).Single();  // reset link
                Assert.Equal(0, ack.DLFunction & 0x4F);
                Assert.Empty(Send(main, 0xC4, 5, App(1, 60, 1, 6)));  // no points at address 5

                MsgReturn_t class0 = Request(main, 1, 60, 1, 6);
                Assert.Equal(129, (int)class0.AppFunction);
                Assert.Equal((int)(ApplicationIIN.Device_Restart | ApplicationIIN.Need_time), IIN(class0));
                var objects = Walk(class0);
                Assert.Equal(new[] { 1, 20, 30, 10, 40 }, objects.Select(o => o.group));
                Assert.Equal(new byte[] { 0x21, 7, 0 }, objects[1].data.Skip(9).Take(3));  // counter 3: 16 bits with its flags (on line, not yet sent)
                Assert.Equal(300, objects[2].data[2] | (objects[2].data[3] << 8)); // analog 1

                Request(main, 9, 20, 0, 6);  // freeze and clear
                Assert.Equal(7, Walk(Request(main, 1, 21, 0, 0, 3, 3)).Single().data.Reverse().ElementAt(1));
                Assert.Equal(0, Walk(Request(main, 1, 20, 0, 0, 3, 3)).Single().data.Reverse().ElementAt(1));

                Assert.Equal(0, ControlStatus(Request(main, 3, Crob(1, 3))));  // select binary output 1, latch on
                Assert.Equal(0, ControlStatus(Request(main, 4, Crob(1, 3))));  // operate
                Assert.Equal((int)ControlStatusCodes.No_Select, ControlStatus(Request(main, 4, Crob(1, 3))));

                Assert.Equal((int)ApplicationIIN.Object_Unknown, IIN(Request(main, 1, 50, 1, 7, 1)) & (int)ApplicationIIN.Object_Unknown);
            }
        }

        // ---- job 2: edit the simulated points ----
        [Fact]
        public void EditMenuAddsCopiesPastesAndDeletesPointsAndTheClassBoxMovesTheirEvents()
        {
            using (Form main = Outstation(false))
            {
                DataGridView g = Grid(main);
                WhenDialogShows(d => { d.Controls[3].Text = "2"; d.Controls[5].Text = "1"; ((ComboBox)d.Controls[6]).SelectedIndex = 1; d.AcceptButton.PerformClick(); });
                C<ToolStripMenuItem>(main, "OutstationAddPointsToolStripMenuItem").PerformClick();
                Assert.Equal(30, g.Rows.Count);
                Assert.Equal("1", g["RTUPointIndex", Row(main, "Double Bit Input", 1)].Value);

                SetCell(main, "RTUSimulationValue", Row(main, "Binary Input", 0), "1");
                g.CurrentCell = g["RTUSimulationValue", Row(main, "Binary Input", 0)];
                C<ToolStripMenuItem>(main, "OutstationCopyPointsToolStripMenuItem").PerformClick();
                g.ClearSelection();
                g["RTUSimulationValue", Row(main, "Binary Input", 5)].Selected = true;
                C<ToolStripMenuItem>(main, "OutstationPastePointsToolStripMenuItem").PerformClick();
                Assert.Equal("1", g["RTUSimulationValue", Row(main, "Binary Input", 5)].Value);

                g.ClearSelection();
                g["RTUValue", Row(main, "Analog Input", 2)].Selected = true;
                C<ToolStripMenuItem>(main, "OutstationDeletePointsToolStripMenuItem").PerformClick();
                Assert.Equal(29, g.Rows.Count);
                Assert.Equal("6", g["RTUPointIndex", Row(main, "Analog Input", 6)].Value);  // indices close up
                Assert.Throws<System.InvalidOperationException>(() => Row(main, "Analog Input", 7));

                TextBox binaryClass = C<TextBox>(main, "BinaryClass");
                WhenDialogShows(d => { ((RadioButton)d.Controls[3]).Checked = true; d.AcceptButton.PerformClick(); });
                Harness.Call(main, "ChangeObjectClass_Click", binaryClass, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.Equal("3", binaryClass.Text);

                Check(main, "BinaryEventEnabled");
                Start(main);
                Request(main, 1, 60, 1, 6);
                SetCell(main, "RTUValue", Row(main, "Binary Input", 4), "1");  // value A changed: an event of class 3
                MsgReturn_t events = Request(main, 1, 60, 4, 6);
                Assert.Equal((2, 4), Walk(events).Select(o => (o.group, o.start)).Single());
                Assert.Equal(0x81, Walk(events)[0].data[1]);  // on line, state 1
            }
        }

        [Fact]
        public void SimulatedValuesBecomeEventsThatARequestLimitsAndAConfirmRemoves()
        {
            using (Form main = Outstation(false))
            {
                foreach (int a in new[] { 0, 1 })
                {
                    SetCell(main, "RTUValue", Row(main, "Analog Input", a), "10");
                    SetCell(main, "RTUSimulationValue", Row(main, "Analog Input", a), "20");
                    SetCell(main, "RTUSimulationTime", Row(main, "Analog Input", a), "1");
                }
                Start(main);
                Request(main, 1, 60, 1, 6);
                Seconds(main, 1);  // both analogs go to value B: two events of class 2
                MsgReturn_t first = Request(main, 1, 60, 3, 7, 1);  // at most one event
                Assert.Equal((int)ApplicationIIN.Class_2, IIN(first) & (int)ApplicationIIN.Class_2);
                var e = Walk(first).Single();
                Assert.Equal((32, 0, 20), (e.group, e.start, (int)e.data[2]));  // index, flags, value
                Assert.Empty(Send(main, 0xC4, 1, (byte)(0xC0 | (first.ApplicationHeader & 0xF)), 0));  // application confirm
                MsgReturn_t second = Request(main, 1, 60, 3, 6);
                Assert.Equal(1, Walk(second).Single().start);  // the confirmed event is gone
                Assert.Equal(0, IIN(second) & (int)ApplicationIIN.Class_2);
            }
        }

        // ---- the rules the answers rest on ----
        [Fact]
        public void RangesAreCutToThePointsAndARangeBeyondThemIsAParameterError()
        {
            using (Form main = Outstation())
            {
                var analogs = Walk(Request(main, 1, 30, 0, 0, 2, 3)).Single();
                Assert.Equal((30, 2, 4), (analogs.group, analogs.start, analogs.data.Length));
                Assert.Equal(16, Walk(Request(main, 1, 30, 0, 1, 0, 0, 255, 0)).Single().data.Length);  // 0..255 holds the 8 analogs
                Assert.Equal((int)ApplicationIIN.Parameter_Error, IIN(Request(main, 1, 30, 0, 0, 9, 10)) & (int)ApplicationIIN.Parameter_Error);
            }
        }

        [Fact]
        public void OperateNeedsASelectThatHasNotTimedOutAndControlsNeedTheAllowBoxes()
        {
            using (Form main = Outstation())
            {
                Request(main, 1, 60, 1, 6);
                Request(main, 3, Crob(0, 3));
                Seconds(main, 2);  // the SBO timeout
                Assert.Equal((int)ControlStatusCodes.No_Select, ControlStatus(Request(main, 4, Crob(0, 3))));
                Request(main, 3, Crob(0, 3));
                Seconds(main, 1);
                Assert.Equal(0, ControlStatus(Request(main, 4, Crob(0, 3))));
                Assert.Equal((int)ControlStatusCodes.Not_supported, ControlStatus(Request(main, 5, Crob(0, 3))));  // direct operate not allowed
            }
        }

        [Fact]
        public void ConfirmedUserDataNeedsAResetLinkAndARepeatedFrameCountBitIsOnlyAcked()
        {
            using (Form main = Outstation())
            {
                byte[] read = App(1, 60, 1, 6);
                Assert.Equal(1, Send(main, 0xF3, 1, read).Single().DLFunction & 0x4F);  // NACK before reset link
                Send(main, 0xC0, 1);
                Assert.Equal(2, Send(main, 0xF3, 1, read).Count);  // ACK and the response
                Assert.Equal(0, Send(main, 0xF3, 1, read).Single().DLFunction & 0x4F);  // same FCB: a repeat, acked only
                Assert.Equal(2, Send(main, 0xD3, 1, App(1, 60, 1, 6)).Count);
            }
        }

        [Fact]
        public void ABroadcastIsNotAnsweredAndTheNextResponseCarriesTheBroadcastIIN()
        {
            using (Form main = Outstation())
            {
                Assert.Empty(Send(main, 0xC4, unchecked((short)0xFFFD), App(8, 20, 0, 6)));  // freeze, no confirm wanted
                Assert.Equal(1, IIN(Request(main, 1, 60, 1, 6)) & (int)ApplicationIIN.Broadcast);
                Assert.Equal(0, IIN(Request(main, 1, 60, 1, 6)) & (int)ApplicationIIN.Broadcast);
            }
        }

        // ---- job 4: forced errors ----
        [Fact]
        public void ForcedErrorsChangeTheOutstationsFrames()
        {
            using (Form main = Outstation())
            {
                C<RadioButton>(main, "CRCErrorOnce").Checked = true;
                Assert.NotEqual(0, Request(main, 1, 60, 1, 6).ErrorCount);
                Assert.True(C<RadioButton>(main, "CRCErrorNever").Checked);
                Assert.Equal(0, Request(main, 1, 60, 1, 6).ErrorCount);

                Check(main, "IIN_DeviceTrouble");
                C<RadioButton>(main, "SetExtraIINsAlways").Checked = true;
                Assert.Equal((int)ApplicationIIN.Device_Trouble, IIN(Request(main, 1, 60, 1, 6)) & (int)ApplicationIIN.Device_Trouble);

                C<RadioButton>(main, "NoResetLinkAfterNACKAlways").Checked = true;
                Assert.Empty(Send(main, 0x81, 1));  // the master's NACK
                C<RadioButton>(main, "NoResetLinkAfterNACKNever").Checked = true;
                Assert.Equal(0x40, Send(main, 0x81, 1).Single().DLFunction & 0x4F);
            }
        }
    }
}
