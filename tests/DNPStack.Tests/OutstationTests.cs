using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using IIN_ = ApplicationIIN;

namespace DNPStack.Tests
{
    // requests made by the program's own link layer go to processMasterMessage as the program hands them on
    public class OutstationTests : System.IDisposable
    {
        Form main = Harness.NewMainForm();
        DNP3 dnp;
        int seq;

        public OutstationTests()
        {
            main.Show();
            dnp = C<DNP3>("dnp");
            dnp.operationalMode = onlineMode.Inactive_mode;
            SampleOutstation();  // address 1: 8 binary, 8 analog, 8 counter, 2 binary and 2 analog outputs
            foreach (string b in new[] { "BinaryInClass0", "AnalogInClass0", "CounterInClass0", "BinaryStatusInGroup0", "AnalogStatusInGroup0", "AnalogEventEnabled", "BinaryEventEnabled", "AllowBinarySBO" })
                C<CheckBox>(b).Checked = true;
            C<TextBox>("SBOTimeout").Text = "2";
        }
        public void Dispose() { main.Dispose(); }

        T C<T>(string name) { return Harness.Get<T>(main, name); }
        DataGridView Grid { get { return C<DataGridView>("RTUSimulation"); } }

        static void WhenDialogShows(System.Action<Form> act)
        {
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
                if (d == null) return;
                t.Dispose();
                act(d);
            };
            t.Start();
        }

        string SampleOutstation()
        {
            string shown = null;
            WhenDialogShows(d => { shown = d.Text; d.AcceptButton.PerformClick(); });
            Harness.Call(main, "Config_Sample_Outstation_click", C<Button>("ConfigSampleOutstation"), System.EventArgs.Empty);
            return shown;
        }

        // as communication starts as outstation
        void Start()
        {
            dnp.operationalMode = onlineMode.Outstation_Mode;
            Harness.Call(main, "InitRTUDevices");
            Harness.Call(main, "RTUStarting");
        }

        List<MsgReturn_t> Send(byte control, short dest, params byte[] app)
        {
            DNP3 master = new DNP3();
            master.CreateDNPHeader(TransmitMessageIndex.User, control, 2, dest);
            master.AddApplicationData(TransmitMessageIndex.User, ref app, app.Length);
            master.TransmitMessage(TransmitMessageIndex.User, false, MessageOrigination_e.TCP);
            MessagesToTransmit_t request = master.GetMasterTransmitMessage();
            dnp.ProcessInputStream(Messages_enum.ReceiveA, ref request.Data, request.length, "", MessageOrigination_e.TCP);
            return Frames();
        }

        // the outstation's frames, parsed back
        List<MsgReturn_t> Frames()
        {
            DNP3 parser = new DNP3();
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

        byte[] App(byte function, params byte[] objects) { return new byte[] { (byte)(0xC0 | (seq++ & 0xF)), function }.Concat(objects).ToArray(); }
        MsgReturn_t Request(byte function, params byte[] objects) { return Send(0xC4, 1, App(function, objects)).Single(); }
        static int IIN(MsgReturn_t r, IIN_ bit) { return (r.ApplicationMessage[2] | (r.ApplicationMessage[3] << 8)) & (int)bit; }
        void Seconds(int n) { while (n-- > 0) Harness.Call(main, "OutstationSimulationOneSecondTimer"); }
        static byte[] Crob(byte index) { return new byte[] { 12, 1, 0x17, 1, index, 3, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 }; }  // latch on
        static int Status(MsgReturn_t r) { return r.ApplicationMessage[r.ApplicationLength - 1]; }

        // object headers of a response: group, first index, data
        static List<(int group, int start, byte[] data)> Walk(MsgReturn_t r)
        {
            var found = new List<(int, int, byte[])>();
            for (int i = 4; i < r.ApplicationLength;)
            {
                ObjectAndRange_t o = new ObjectAndRange_t();
                int at = new ParseObjects().GetObjectAndRangeBinaryValues(ref r.ApplicationMessage, i, r.ApplicationLength, ref o, r.AppFunction);
                bool range = o.qualifier <= ApplicationQualifierCodes.StartStop4Octets;
                int count = range ? o.range2 - o.range1 + 1 : o.range1, n = count;
                int size = new DNP3().OctetsPerObject(o.DNPObject, o.variation, ref n) * n + (range ? 0 : count);  // events: an index each
                found.Add(((int)o.DNPObject, range ? o.range1 : r.ApplicationMessage[at], r.ApplicationMessage.Skip(at).Take(size).ToArray()));
                i = at + size;
            }
            return found;
        }

        void SetCell(string column, int row, string value)
        {
            Grid[column, row].Value = value;
            Harness.Call(main, "RTUSimulation_CellContentClick", Grid, new DataGridViewCellEventArgs(Grid.Columns[column].Index, row));
        }
        int Row(string type, int index)
        {
            return Enumerable.Range(0, Grid.Rows.Count).First(r => (string)Grid["RTUPointType", r].Value == type && (string)Grid["RTUPointIndex", r].Value == index.ToString());
        }
        void Menu(string item) { C<ToolStripMenuItem>("Outstation" + item + "PointsToolStripMenuItem").PerformClick(); }

        [Fact]
        public void SampleOutstationFillsTheOutstationWindowAndIsRefusedWhileCommunicating()
        {
            Assert.Equal("Sample Outstation", SampleOutstation());  // again: the points of address 1 are replaced
            var rows = Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["OutstationAdrs"].Value + " " + r.Cells["RTUPointType"].Value).ToArray();
            Assert.Equal(new[] { 8, 8, 8, 2, 2 }, new[] { "Binary Input", "Counter", "Analog Input", "Binary Output", "Analog Output" }.Select(t => rows.Count(x => x == "1 " + t)));

            dnp.operationalMode = onlineMode.Outstation_Mode;
            Grid.Rows.Clear();
            Assert.NotEqual("Sample Outstation", SampleOutstation());  // the message instead
            Assert.Equal(0, Grid.Rows.Count);
        }

        [Fact]
        public void EditMenuAddsCopiesPastesAndDeletesPointsAndTheClassBoxMovesTheirEvents()
        {
            WhenDialogShows(d => { d.Controls[3].Text = "2"; d.Controls[5].Text = "1"; ((ComboBox)d.Controls[6]).SelectedIndex = 1; d.AcceptButton.PerformClick(); });
            Menu("Add");
            Assert.Equal("1", Grid["RTUPointIndex", Row("Double Bit Input", 1)].Value);

            SetCell("RTUSimulationValue", Row("Binary Input", 0), "1");
            Grid.CurrentCell = Grid["RTUSimulationValue", Row("Binary Input", 1)];
            Grid.Rows[Row("Binary Input", 0)].Selected = true;  // by its header: under Mono the current cell stays where it was
            Menu("Copy");
            Grid.ClearSelection();
            Grid.Rows[Row("Binary Input", 5)].Selected = true;
            Menu("Paste");
            Assert.Equal("1", Grid["RTUSimulationValue", Row("Binary Input", 5)].Value);

            Grid.ClearSelection();
            Grid.Rows[Row("Analog Input", 2)].Selected = true;
            Menu("Delete");
            Assert.Equal(29, Grid.Rows.Count);
            Assert.Throws<System.InvalidOperationException>(() => Row("Analog Input", 7));  // indices close up

            WhenDialogShows(d => { ((RadioButton)d.Controls[3]).Checked = true; d.AcceptButton.PerformClick(); });
            Harness.Call(main, "ChangeObjectClass_Click", C<TextBox>("BinaryClass"), new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.Equal("3", C<TextBox>("BinaryClass").Text);

            Start();
            Request(1, 60, 1, 6);
            SetCell("RTUValue", Row("Binary Input", 4), "1");  // value A changed: an event, now of class 3
            var e = Walk(Request(1, 60, 4, 6)).Single();
            Assert.Equal((2, 4, 0x81), (e.group, e.start, (int)e.data[1]));  // on line, state 1
        }

        [Fact]
        public void ARowWithEmptyCellsIsTakenAndSortedWithItsCells()
        {
            Grid["RTUPointRestart", Row("Analog Input", 0)].Value = null;  // an unset flag box
            int counter = Row("Counter", 2);
            Grid["RTUPointIndex", counter].Value = Grid["RTUPointType", counter].Value = null;
            SetCell("RTUValue", counter, "5");  // no type: the row sorts after the outputs
            int last = Grid.Rows.Count - 1;
            Assert.Equal(new object[] { null, "5" }, new[] { Grid["RTUPointType", last].Value, Grid["RTUValue", last].Value });
            Assert.Null(Grid["RTUPointRestart", Row("Analog Input", 0)].Value);
            Assert.Throws<System.InvalidOperationException>(() => Row("Counter", 7));  // the counters close up
        }

        [Fact]
        public void AnEditThatMovesTheRowTakesTheValuesOfThatRow()
        {
            Start();
            Request(1, 60, 1, 6);
            int row = Row("Analog Input", 0);
            Grid["RTUValue", row].Value = "10";  // as Paste leaves it, not yet taken
            SetCell("RTUPointIndex", row, "9");  // the row moves to the end of the analogs, as index 7
            var e = Walk(Request(1, 60, 3, 6)).Single();
            Assert.Equal((32, 7, 10), (e.group, e.start, (int)e.data[2]));
        }

        [Fact]
        public void AnswersLinkRequestsClassZeroFreezeControlsAndUnsolicitedButNotAnUnknownAddress()
        {
            SetCell("RTUValue", Row("Counter", 3), "7");
            C<CheckBox>("Unsolicited").Checked = true;
            Start();
            MsgReturn_t unsolicited = Frames().Single();
            Assert.Equal((0xF0, 130), (unsolicited.ApplicationHeader & 0xF0, (int)unsolicited.AppFunction));  // FIR FIN CON UNS
            Assert.Empty(Send(0xC4, 1, 0xD0, 0));  // its confirm
            Seconds(3);
            Assert.Empty(Frames());  // not repeated

            Assert.Equal(0, Send(0xC0, 1).Single().DLFunction & 0x4F);  // reset link: ACK
            Assert.Equal(11, Send(0xC9, 1).Single().DLFunction & 0x4F);  // link status
            Assert.Empty(Send(0xC4, 5, App(1, 60, 1, 6)));  // no points at address 5

            MsgReturn_t class0 = Request(1, 60, 1, 6);
            Assert.Equal(IIN_.Device_Restart | IIN_.Need_time, (IIN_)IIN(class0, (IIN_)0xFFFF));
            var objects = Walk(class0);
            Assert.Equal(new[] { 1, 20, 30, 10, 40 }, objects.Select(o => o.group));
            Assert.Equal(new byte[] { 0x21, 7, 0 }, objects[1].data.Skip(9).Take(3));  // counter 3: flags (on line, not sent yet), value

            Request(9, 20, 0, 6);  // freeze and clear
            Assert.Equal(7, Walk(Request(1, 21, 0, 0, 3, 3)).Single().data.Reverse().ElementAt(1));
            Assert.Equal(0, Walk(Request(1, 20, 0, 0, 3, 3)).Single().data.Reverse().ElementAt(1));

            Assert.Equal(0, Status(Request(3, Crob(1))));  // select binary output 1
            Assert.Equal(0, Status(Request(4, Crob(1))));  // operate
            Assert.Equal("1", Grid["RTUValue", Row("Binary Output", 1)].Value);  // latched on
            Assert.Equal((int)ControlStatusCodes.No_Select, Status(Request(4, Crob(1))));
            Request(3, Crob(1));
            Seconds(2);  // the select times out
            Assert.Equal((int)ControlStatusCodes.No_Select, Status(Request(4, Crob(1))));
            Assert.Equal((int)ControlStatusCodes.Not_supported, Status(Request(5, Crob(1))));  // direct operate is not allowed

            Assert.NotEqual(0, IIN(Request(1, 50, 1, 7, 1), IIN_.Object_Unknown));
        }

        [Fact]
        public void ADirectOperateWithoutReplyOperatesEachOfItsPoints()
        {
            C<CheckBox>("AllowBinaryDirect").Checked = true;
            Start();
            Assert.Empty(Send(0xC4, 1, App(6, 12, 1, 0x17, 2, 0, 3, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 3, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0)));  // latch on 0 and 1
            Assert.Equal(new object[] { "1", "1" }, new[] { 0, 1 }.Select(i => Grid["RTUValue", Row("Binary Output", i)].Value));
        }

        [Fact]
        public void SimulatedValuesBecomeEventsThatARequestLimitsAndAConfirmRemoves()
        {
            foreach (int a in new[] { 0, 1 })
            {
                SetCell("RTUValue", Row("Analog Input", a), "10");
                SetCell("RTUSimulationValue", Row("Analog Input", a), "20");
                SetCell("RTUSimulationTime", Row("Analog Input", a), "1");
            }
            Start();
            Request(1, 60, 1, 6);
            Seconds(1);  // both analogs go to value B: two events of class 2
            MsgReturn_t first = Request(1, 60, 3, 7, 1);  // at most one event
            Assert.NotEqual(0, IIN(first, IIN_.Class_2));
            var e = Walk(first).Single();
            Assert.Equal((32, 0, 20), (e.group, e.start, (int)e.data[2]));  // index, flags, value
            Assert.Empty(Send(0xC4, 1, (byte)(0xC0 | (first.ApplicationHeader & 0xF)), 0));  // application confirm
            MsgReturn_t second = Request(1, 60, 3, 6);
            Assert.Equal(1, Walk(second).Single().start);  // the confirmed event is gone
            Assert.Equal(0, IIN(second, IIN_.Class_2));
        }

        [Fact]
        public void RangesAreCutToThePointsAndARangeBeyondThemIsAParameterError()
        {
            Start();
            Assert.Equal((30, 2, 4), Walk(Request(1, 30, 0, 0, 2, 3)).Select(o => (o.group, o.start, o.data.Length)).Single());
            Assert.NotEqual(0, IIN(Request(1, 30, 0, 0, 9, 10), IIN_.Parameter_Error));
        }

        [Fact]
        public void PackedBinariesFillAFragmentEightToAnOctetAndAnEmptyOctetStringRangeAddsNoObject()
        {
            WhenDialogShows(d => { d.Controls[3].Text = "300"; d.Controls[5].Text = "1"; d.AcceptButton.PerformClick(); });
            Menu("Add");  // binary inputs 8 to 307
            C<TextBox>("ApplSizeText").Text = "256";
            Harness.Call(main, "ApplSizeLeave", null, System.EventArgs.Empty);
            Start();
            MsgReturn_t r = Request(1, 1, 1, 6);  // packed: 39 octets fit in one fragment
            Assert.Equal((0xC0, 1, 0, 39), (r.ApplicationHeader & 0xC0, Walk(r).Single().group, Walk(r).Single().start, Walk(r).Single().data.Length));
            Assert.Equal(4, Request(1, 110, 4, 0, 3, 2).ApplicationLength);  // octet strings 3 to 2: none
        }

        [Fact]
        public void FrozenCountersTakeTheTimeOptionAndTheRequestedEventVariation()
        {
            C<CheckBox>("FrozenStaticWithTime").Checked = C<CheckBox>("FrozenEventEnabled").Checked = true;
            Start();
            Assert.Equal(6, Request(1, 21, 0, 0, 3, 3).ApplicationMessage[5]);  // 16 bits with flag and time
            Request(9, 20, 0, 6);  // freeze: frozen counter events
            Assert.Equal(1, Request(1, 23, 1, 6).ApplicationMessage[5]);  // 32 bits with flag, as asked
        }

        [Fact]
        public void ConfirmedUserDataNeedsAResetLinkAndARepeatedFrameCountBitIsOnlyAcked()
        {
            Start();
            byte[] read = App(1, 60, 1, 6);
            Assert.Equal(1, Send(0xF3, 1, read).Single().DLFunction & 0x4F);  // NACK before reset link
            Send(0xC0, 1);
            Assert.Equal(2, Send(0xF3, 1, read).Count);  // ACK and the response
            Assert.Equal(0, Send(0xF3, 1, read).Single().DLFunction & 0x4F);  // same FCB: a repeat, acked only
            Assert.Equal(2, Send(0xD3, 1, App(1, 60, 1, 6)).Count);
        }

        [Fact]
        public void ABroadcastIsNotAnsweredAndTheNextResponseCarriesTheBroadcastIIN()
        {
            Start();
            Assert.Empty(Send(0xC4, unchecked((short)0xFFFD), App(8, 20, 0, 6)));  // freeze, no confirm wanted
            Assert.NotEqual(0, IIN(Request(1, 60, 1, 6), IIN_.Broadcast));
            Assert.Equal(0, IIN(Request(1, 60, 1, 6), IIN_.Broadcast));
        }

        [Fact]
        public void ForcedErrorsChangeTheOutstationsFrames()
        {
            Start();
            C<RadioButton>("CRCErrorOnce").Checked = true;
            Assert.NotEqual(0, Request(1, 60, 1, 6).ErrorCount);
            Assert.True(C<RadioButton>("CRCErrorNever").Checked);
            Assert.Equal(0, Request(1, 60, 1, 6).ErrorCount);

            C<CheckBox>("IIN_DeviceTrouble").Checked = C<RadioButton>("SetExtraIINsAlways").Checked = true;
            Assert.NotEqual(0, IIN(Request(1, 60, 1, 6), IIN_.Device_Trouble));

            C<RadioButton>("NoResetLinkAfterNACKAlways").Checked = true;
            Assert.Empty(Send(0x81, 1));  // the master's NACK
            C<RadioButton>("NoResetLinkAfterNACKNever").Checked = true;
            Assert.Equal(0x40, Send(0x81, 1).Single().DLFunction & 0x4F);
        }
    }
}
