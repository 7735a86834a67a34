using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DNPStack.Tests
{
    // Frames made by the program's own link layer, fed to dnp.ProcessInputStream and GotAMessage as the program does.
    public class MessagesViewTests
    {
        const short Outstation = 1, Master = 3;
        static readonly byte[] ReadClass0 = { 0xC0, 0x01, 0x3C, 0x01, 0x06 };

        // binaries 0..1 with flags, analog 0 (16 bit with flag), counter 0 (32 bit without flag)
        static byte[] StaticResponse(byte binary1, byte analogLow) => new byte[] { 0xC0, 0x81, 0x00, 0x00,
            0x01, 0x02, 0x00, 0x00, 0x01, 0x81, binary1,
            0x1E, 0x02, 0x00, 0x00, 0x00, 0x01, analogLow, 0x12,
            0x14, 0x05, 0x00, 0x00, 0x00, 0x64, 0x00, 0x00, 0x00 };

        // one binary input event without time: index 1, online, state 1
        static readonly byte[] EventResponse = { 0xE0, 0x81, 0x00, 0x00, 0x02, 0x01, 0x17, 0x01, 0x01, 0x81 };

        static byte[] Frame(byte control, short source, short destination, byte[] app, bool crcError = false)
        {
            DNP3 link = new DNP3();
            link.CreateDNPHeader(TransmitMessageIndex.User, control, source, destination);
            link.AddApplicationData(TransmitMessageIndex.User, ref app, app.Length);
            link.TransmitMessage(TransmitMessageIndex.User, crcError, MessageOrigination_e.TCP);
            MessagesToTransmit_t sent = link.GetMasterTransmitMessage();
            return sent.Data.Take(sent.length).ToArray();
        }

        static void Feed(Form main, byte[] frame)
        {
            DNP3 dnp = Harness.Get<DNP3>(main, "dnp");
            Assert.True(dnp.ProcessInputStream(Messages_enum.ReceiveA, ref frame, frame.Length, "", MessageOrigination_e.TCP));
            Harness.Call(main, "GotAMessage", dnp.GetLastMessage(), false);
            Application.DoEvents();
        }

        static Form Start()
        {
            Form main = Harness.NewMainForm();
            main.Show();
            Application.DoEvents();
            return main;
        }

        static string Text(Form main, string box) => Harness.Get<RichTextBox>(main, box).Text;
        static string Count(Form main, string box) => Harness.Get<TextBox>(main, box).Text;

        [Fact]
        public void MessagesWindowShowsEachFrameDecodedAndCountsIt()
        {
            using (Form main = Start())
            {
                Feed(main, Frame(0xC4, Master, Outstation, ReadClass0));
                Feed(main, Frame(0x44, Outstation, Master, StaticResponse(0x01, 0x34)));

                string m = Text(main, "M");
                Assert.Contains(" MASTER [", m);
                Assert.Contains(" OUTSTATION [", m);
                Assert.Contains("[TCP]", m);
                Assert.Contains("Transport: ", m);
                Assert.Contains("60:", m);
                Assert.Contains("1:Binary input", m);
                Assert.Contains("30:Analog", m);
                Assert.Contains("4660", m);                 // analog 0x1234
                Assert.DoesNotContain("05 64", m);          // data link octets hidden
                Assert.Equal("1", Count(main, "MasterDLText"));
                Assert.Equal("1", Count(main, "MasterAppText"));
                Assert.Equal("1", Count(main, "OutstationAppText"));
                Assert.Equal("0", Count(main, "OutstationErrorText"));
                Assert.True(Harness.Get<RichTextBox>(main, "M").Right <= Harness.Get<TextBox>(main, "MasterDLText").Left);

                Harness.Get<CheckBox>(main, "ShowDL").Checked = true;
                Harness.Get<CheckBox>(main, "ShowApp").Checked = true;
                Feed(main, Frame(0x44, Outstation, Master, StaticResponse(0x01, 0x34)));
                m = Text(main, "M");
                Assert.Contains("05 64", m);
                Assert.Contains("APPLICATION Layer Octets", m);
                Assert.Equal("2", Count(main, "OutstationDLText"));

                Harness.Get<TextBox>(main, "LastSearchString").Text = "OUTSTATION";
                Harness.Call(main, "SearchMessagesAgainToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal("OUTSTATION", Harness.Get<RichTextBox>(main, "M").SelectedText);

                Harness.Call(main, "MessagesClearCountsToolStripMenuItemToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal("0", Count(main, "OutstationDLText"));
            }
        }

        [Fact]
        public void AFileBlockShowsItsTextPastALineBreak()
        {
            using (Form main = Start())
            {
                Feed(main, Frame(0xC4, Master, Outstation, new byte[] { 0xC0, 0x02, 0x46, 0x05, 0x5B, 0x01, 13, 0, 1, 0, 0, 0, 0, 0, 0, 0x80, 0x61, 0x62, 0x0A, 0x63, 0x64 }));
                Assert.Contains("abcd", Text(main, "M"));
            }
        }

        [Fact]
        public void ChangeEventsWindowLogsEachEventObject()
        {
            using (Form main = Start())
            {
                Feed(main, Frame(0x44, Outstation, Master, EventResponse));
                string[] lines = Text(main, "ChangeEvents").Split('\n').Where(l => l.Length > 0).ToArray();
                Assert.Single(lines);
                Assert.Contains("Adrs 1, Binary input event", lines[0]);
                Assert.Contains("Index 1, Value 1", lines[0]);
                Assert.DoesNotContain("[Change in static]", lines[0]);
            }
        }

        [Fact]
        public void PointDataListsEachPointOnceAndUpdatesItInPlace()
        {
            using (Form main = Start())
            {
                DataGridView view = Harness.Get<DataGridView>(main, "PointView");
                Feed(main, Frame(0x44, Outstation, Master, StaticResponse(0x01, 0x34)));
                Assert.Equal(4, Harness.Get<int>(main, "PointsShownInTabular"));
                Assert.Equal("", Text(main, "ChangeEvents"));      // a first static value is no change

                Feed(main, Frame(0x44, Outstation, Master, StaticResponse(0x81, 0x35)));
                Assert.Equal(4, Harness.Get<int>(main, "PointsShownInTabular"));
                string[] rows = Enumerable.Range(0, 4).Select(r => string.Join("|",
                    Enumerable.Range(0, view.ColumnCount).Select(c => view[c, r].Value))).ToArray();
                Assert.Contains(rows, r => r.StartsWith("1|") && r.Contains("Analog") && r.Contains("4661"));
                Assert.Contains(rows, r => r.Contains("Counter (Running)") && r.Contains("100"));
                Assert.Contains("[Change in static] Adrs 1, Binary input", Text(main, "ChangeEvents"));
            }
        }

        [Fact]
        public void PointDataShowsNoMoreThan2500PointsWhereverANewOneSorts()
        {
            using (Form main = Start())
            {
                DataGridView view = Harness.Get<DataGridView>(main, "PointView");
                TrendLinkage_t[] shown = Harness.Get<TrendLinkage_t[]>(main, "Trendlinkage");
                for (int i = 0; i < 2500; i++)  // analogs 1..2500 shown
                    shown[i].PointSortKey = (long)Harness.Call(main, "ComputeSortKey", (int)Outstation, ObjectTypes.Analog_input, i + 1);
                Harness.Set(main, "PointsShownInTabular", 2500);
                view.Rows.Add(2500);
                Harness.Call(main, "AddPoint", Outstation, ObjectTypes.Analog_input, 0, "7", "", "", 7, 0, 7);
                Assert.Equal((2500, 2500), (Harness.Get<int>(main, "PointsShownInTabular"), view.Rows.Count));
                Assert.Equal(1, shown[0].PointSortKey & 0xFFFF);  // analog 1 stays first: analog 0 is not shown
            }
        }

        [Fact]
        public void TrendPlotsAPointAddedFromThePointData()
        {
            using (Form main = Start())
            {
                Feed(main, Frame(0x44, Outstation, Master, StaticResponse(0x01, 0x34)));
                DataGridView view = Harness.Get<DataGridView>(main, "PointView");
                int row = Enumerable.Range(0, 4).First(r => view[Harness.Get<int>(main, "PointTabularPointTypeIndex"), r].Value.ToString() == "Analog");
                view.Rows[row].Selected = true;
                Harness.Call(main, "AddToTrendToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal("1", Harness.Get<TextBox[]>(main, "TrendOutstationText")[0].Text);

                Feed(main, Frame(0x44, Outstation, Master, StaticResponse(0x01, 0x40)));
                for (int second = 0; second < 3 * 5; second++)
                    Harness.Call(main, "TrendOneSecondTick");

                TrendPoint_t trend = Harness.Get<TrendPoint_t[]>(main, "TrendPointInfo")[0];
                Assert.True(trend.ValueCount >= 3);
                Assert.Equal(0x1240, trend.Values[trend.ValueIndex - 1]);
                Assert.Equal("4660", Harness.Get<Label[]>(main, "LowValueLabel")[0].Text);
                Assert.Equal("4672", Harness.Get<Label[]>(main, "HighValueLabel")[0].Text);
            }
        }

        // 100 for four seconds, then 600 for the last second of the five-second sample
        [Fact]
        public void ATrendSampleWeighsEachValueByTheSecondsItHeld()
        {
            using (Form main = Start())
            {
                Assert.Equal(0, Harness.Call(main, "SelectTrendPoint", 1, 0, ObjectTypes.Analog_input, TrendActivationErrorCodes.Ok));
                Harness.Call(main, "TrendValue", 0, 1, 0, ObjectTypes.Analog_input, 100, System.Drawing.Color.White);
                for (int second = 0; second < 4; second++)
                    Harness.Call(main, "TrendOneSecondTick");
                Harness.Call(main, "TrendValue", 0, 1, 0, ObjectTypes.Analog_input, 600, System.Drawing.Color.White);
                Harness.Call(main, "TrendOneSecondTick");
                Assert.Equal(200, Harness.Get<TrendPoint_t[]>(main, "TrendPointInfo")[0].Values[0]);
            }
        }

        // a point type typed in, not picked from the list, leaves no selection (as typing does under Windows) and trends nothing
        [Fact]
        public void ATypedPointTypeTrendsNothing()
        {
            using (Form main = Start())
            {
                ComboBox type = Harness.Get<ComboBox[]>(main, "TrendPointTypeCombo")[0];
                type.SelectedIndex = -1;
                type.Text = "Analogue";
                Harness.Call(main, "SetupTrendPoints", false);
                Assert.False(Harness.Get<TrendPoint_t[]>(main, "TrendPointInfo")[0].Enabled);
            }
        }

        // the point-names dialog: a name deleted, the dialog closed (CalculateSortKey); the trend takes the value, not its scaled text
        [Fact]
        public void ANamedAnalogIsShownScaledAfterAnotherNameIsDeletedAndTrendedByItsValue()
        {
            using (Form main = Start())
            {
                DataGridView names = Harness.Get<DataGridView>(main, "PointNameDataGrid");
                names.Rows.Add("1", "Counter", "0", "Energy", "", "", "", "", "");
                names.Rows.Add("1", "Analog", "0", "Pump", "-100", "100", "A", "", "");
                Harness.Call(main, "CalculateSortKey");
                names.Rows.RemoveAt(0);
                Harness.Call(main, "CalculateSortKey");
                Feed(main, Frame(0x44, Outstation, Master, StaticResponse(0x01, 0x34)));
                DataGridView view = Harness.Get<DataGridView>(main, "PointView");
                int row = Enumerable.Range(0, 4).First(r => view[Harness.Get<int>(main, "PointTabularPointTypeIndex"), r].Value.ToString() == "Analog");
                Assert.Equal("4660 (14.22 A)", view[Harness.Get<int>(main, "PointTabularPointValueIndex"), row].Value);
                view.Rows[row].Selected = true;
                Harness.Call(main, "AddToTrendToolStripMenuItem_Click", null, EventArgs.Empty);
                Feed(main, Frame(0x44, Outstation, Master, StaticResponse(0x01, 0x40)));
                for (int second = 0; second < 3 * 5; second++)
                    Harness.Call(main, "TrendOneSecondTick");
                Assert.Equal("4660", Harness.Get<Label[]>(main, "LowValueLabel")[0].Text);
                Assert.Equal("4672", Harness.Get<Label[]>(main, "HighValueLabel")[0].Text);
                Assert.True(Harness.Get<Panel>(main, "TrendPanel").Top > Harness.Get<ComboBox[]>(main, "TrendPointTypeCombo")[0].Bottom);
            }
        }

        [Fact]
        public void ACrcErrorIsShownAndCountedAndItsObjectsAreNotTaken()
        {
            using (Form main = Start())
            {
                Feed(main, Frame(0x44, Outstation, Master, StaticResponse(0x01, 0x34), true));
                string m = Text(main, "M");
                Assert.Contains("Errors Detected: 1", m);
                Assert.Contains("crc at octet 9", m);
                Assert.Equal("1", Count(main, "OutstationErrorText"));
                Assert.Equal(0, Harness.Get<int>(main, "PointsShownInTabular"));
            }
        }
    }
}
