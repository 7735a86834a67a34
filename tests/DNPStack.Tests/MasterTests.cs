using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Q = DNPStack.MainForm.QualifierStructures_e;
using R = DNPStack.MainForm.MessagesToSendRequestType;

namespace DNPStack.Tests
{
    // Requests are read back from dnp's transmit queue and parsed by the program's own link layer;
    // the outstation's answers are frames of that link layer fed to dnp.ProcessInputStream and GotAMessage.
    public class MasterTests
    {
        static readonly byte[] Null = { 0xC0, 0x81, 0x00, 0x00 };

        static Form Start(onlineMode mode = onlineMode.Master_Mode)
        {
            Form main = Harness.NewMainForm();
            main.Show();
            Application.DoEvents();
            Dnp(main).operationalMode = mode;
            return main;
        }

        static DNP3 Dnp(Form main) => Harness.Get<DNP3>(main, "dnp");
        static DataGridView Grid(Form main) => Harness.Get<DataGridView>(main, "MessagesToSend");
        static T Get<T>(Form main, string name) => Harness.Get<T>(main, name);
        static string[] Cells(DataGridView grid, int row, params string[] columns) => columns.Select(c => grid[c, row].Value as string).ToArray();
        static void Tick(Form main) => Harness.Call(main, "MasterOneSecondTimer");

        static int Row(Form main, R type, string send, Q qualifier = Q.All, int value = 0)
        {
            Harness.Call(main, "CreateNewMessage", type, 0, send, qualifier, value);
            return Grid(main).Rows.Count - 1;
        }

        static void Feed(Form main, byte[] frame)
        {
            DNP3 dnp = Dnp(main);
            if (frame != null)
                dnp.ProcessInputStream(Messages_enum.ReceiveA, ref frame, frame.Length, "", MessageOrigination_e.TCP);
            while (dnp.IncomingMsgReturnHead != dnp.IncomingMsgReturnTail)
                Harness.Call(main, "GotAMessage", dnp.GetLastMessage(), false);
        }

        static byte[] Frame(DNP3 dnp)
        {
            MessagesToTransmit_t tm = dnp.GetMasterTransmitMessage();
            return tm.Data.Take(tm.length).ToArray();
        }

        static List<byte[]> Sent(Form main)
        {
            List<byte[]> frames = new List<byte[]>();
            while (Dnp(main).IsThereATransmitMessage())
                frames.Add(Frame(Dnp(main)));
            Feed(main, null);               // the master shows its own frames
            return frames;
        }

        static byte[] App(byte[] frame)
        {
            DNP3 link = new DNP3();
            link.ProcessInputStream(Messages_enum.ReceiveA, ref frame, frame.Length, "", MessageOrigination_e.TCP);
            MsgReturn_t mr = link.GetLastMessage();
            return mr.ApplicationMessage.Take(mr.ApplicationLength).ToArray();
        }

        static byte[] One(Form main) => App(Assert.Single(Sent(main)));

        static void Reply(Form main, byte[] app, byte control = 0x44)
        {
            DNP3 link = new DNP3();
            link.CreateDNPHeader(TransmitMessageIndex.User, control, 1, 2);
            link.AddApplicationData(TransmitMessageIndex.User, ref app, app.Length);
            link.TransmitMessage(TransmitMessageIndex.User, false, MessageOrigination_e.TCP);
            Feed(main, Frame(link));
        }

        // answers the next modal window
        static void Answer(Action<Form> answer)
        {
            Timer t = new Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Modal);
                if (f != null) { t.Stop(); answer(f); }
            };
            t.Start();
        }

        static void Choose(Form main, string menu, string choice, Action<string[]> offered = null)
        {
            Answer(f =>
            {
                ComboBox c = f.Controls.OfType<ComboBox>().Single();
                offered?.Invoke(c.Items.Cast<string>().ToArray());
                c.Text = choice;
                ((Button)f.AcceptButton).PerformClick();
            });
            Get<ToolStripMenuItem>(main, menu).PerformClick();
        }

        [Fact]
        public void SampleMasterFillsTheMasterWindowAndIsRefusedWhileCommunicating()
        {
            using (Form main = Start(onlineMode.Inactive_mode))
            {
                DataGridView grid = Grid(main);
                Answer(f => { f.Controls.OfType<CheckBox>().First(c => c.Text.Contains("Commands")).Checked = true; ((Button)f.AcceptButton).PerformClick(); });
                Harness.Call(main, "Config_Sample_Master_click", null, EventArgs.Empty);
                Assert.Equal(5, grid.Rows.Count);
                Assert.Equal(new[] { "READ", "Class 1 2 3 0", "Once", "All Points" }, Cells(grid, 0, "RequestType", "RequestDetail", "Send", "Qualifier"));
                Assert.Equal(new[] { "CONTROL", "Binary SBO", "On Demand", "1", "Close", "1" }, Cells(grid, 3, "RequestType", "RequestDetail", "Send", "Index", "CROB", "Var"));

                string title = null;
                Dnp(main).operationalMode = onlineMode.Master_Mode;
                Answer(f => { title = f.Text; f.Close(); });
                Harness.Call(main, "Config_Sample_Master_click", null, EventArgs.Empty);
                Assert.NotEqual("Configure Master Station Commands", title);
                Assert.Equal(5, grid.Rows.Count);
            }
        }

        [Fact]
        public void MasterEditMenuAndVariationChoicesEditTheRows()
        {
            using (Form main = Start())
            {
                DataGridView grid = Grid(main);
                Row(main, R.ReadBinary, "Once");
                Row(main, R.ReadAnalogs, "Once");
                Action<int, string> menu = (row, name) => { grid.CurrentCell = grid[0, row]; Get<ToolStripMenuItem>(main, name).PerformClick(); };

                menu(1, "insertMessageAboveToolStripMenuItem");
                Assert.Equal("Disabled", grid["Send", 1].Value);
                menu(0, "copyMessageToolStripMenuItem");
                menu(1, "pasteMessageToolStripMenuItem");
                menu(1, "linkMessageToolStripMenuItem");
                Assert.Equal(new[] { "Linked", "Binary Inputs", "1" }, Cells(grid, 1, "RequestType", "RequestDetail", "Continuation"));
                menu(1, "unlinkMessageToolStripMenuItem");
                Assert.Equal(new[] { "READ", "0" }, Cells(grid, 1, "RequestType", "Continuation"));
                menu(1, "deleteMessageToolStripMenuItem");
                Assert.Equal(new[] { "Binary Inputs", "Analog Inputs" }, new[] { 0, 1 }.Select(r => grid["RequestDetail", r].Value as string));

                Get<RadioButton>(main, "VWithFlags").Checked = true;
                Assert.Equal("2", grid["Var", 0].Value);
                Get<RadioButton>(main, "VNoFlags").Checked = true;
                Assert.Equal("1", grid["Var", 0].Value);
                grid.CurrentCell = grid[0, 0];
                Choose(main, "ChangeVariationToolStripMenuItem", "3");
                Assert.Equal("3", grid["Var", 0].Value);
            }
        }

        [Fact]
        public void RowsGoOneAtATimeAsTheFramesOfTheirRequestsAndAgainSendsNow()
        {
            using (Form main = Start())
            {
                DataGridView grid = Grid(main);
                int read = Row(main, R.ReadAnalogs, "Once", Q.StartStop);
                grid["Var", read].Value = "2";
                grid["Range2", read].Value = "3";
                Row(main, R.Class123, "Periodic");
                int sbo = Row(main, R.BinarySBO, "On Demand", Q.PointIndex, 1);

                Tick(main);
                byte[] frame = Assert.Single(Sent(main));
                Assert.Equal(new byte[] { 0xC4, 1, 0, 2, 0 }, frame.Skip(3).Take(5));
                Assert.Equal(new byte[] { 0xC0, 0x01, 0x1E, 0x02, 0x00, 0x00, 0x03 }, App(frame));
                Reply(main, Null);
                Tick(main);
                Assert.Equal(new byte[] { 0xC1, 0x01, 0x3C, 0x02, 0x06, 0x3C, 0x03, 0x06, 0x3C, 0x04, 0x06 }, One(main));
                Reply(main, Null);

                Harness.Call(main, "MessagesToSendAgainClick", grid, new DataGridViewCellEventArgs(grid.Columns["Again"].Index, sbo));
                Tick(main);
                Assert.Equal(new byte[] { 0xC2, 0x03, 0x0C, 0x01, 0x17, 0x01, 0x01, 0x03, 0x01, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, One(main));
            }
        }

        [Fact]
        public void ResponsesContinueSelectWithOperateAnswerRestartAndNeedTimeAndConfirmUnsolicited()
        {
            using (Form main = Start())
            {
                int sbo = Row(main, R.AnalogSBO, "Once", Q.PointIndex, 1);
                Grid(main)["Value", sbo].Value = "7";
                Grid(main)["Var", sbo].Value = "1";
                Tick(main);
                byte[] select = One(main);
                Assert.Equal(new byte[] { 0x03, 0x29, 0x01, 0x17, 0x01, 0x01, 0x07, 0, 0, 0, 0 }, select.Skip(1));
                Reply(main, new byte[] { 0xC0, 0x81, 0, 0 }.Concat(select.Skip(2)).ToArray());
                Assert.Equal(0x04, One(main)[1]);               // operate at once

                Reply(main, new byte[] { 0xC1, 0x81, 0x80, 0x00 });     // device restart
                Tick(main);
                Assert.Equal(new byte[] { 0x02, 0x50, 0x01, 0x00, 0x07, 0x07, 0x00 }, One(main).Skip(1));
                Reply(main, new byte[] { 0xC2, 0x81, 0x10, 0x00 });     // need time: LAN time sync
                Tick(main);
                Assert.Equal(new byte[] { 0x18 }, One(main).Skip(1));
                Reply(main, Null);
                Assert.Equal(new byte[] { 0x02, 0x32, 0x03, 0x07, 0x01 }, One(main).Skip(1).Take(5));
                Reply(main, Null);

                Reply(main, new byte[] { 0xF5, 0x82, 0x00, 0x00 });
                Assert.Equal(new byte[] { 0xD5, 0x00 }, One(main));
            }
        }

        [Fact]
        public void AFileWriteSendsItsBlockAndThenClosesTheFile()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dnpstack-write-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "w.txt"), "abc");
            using (Form main = Start())
            {
                Get<TextBox>(main, "FileReadWriteLocationtextBox").Text = folder;
                Grid(main)["Value", Row(main, R.WriteFile, "Once")].Value = "w.txt";
                Tick(main);
                Assert.Equal(new byte[] { 0x19, 0x46, 0x03 }, One(main).Skip(1).Take(3));    // open
                Reply(main, new byte[] { 0xC0, 0x81, 0, 0, 0x46, 0x04, 0x5B, 1, 13, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0 });
                byte[] block = One(main);
                Assert.Equal(new byte[] { 0x02, 0x46, 0x05 }, block.Skip(1).Take(3));
                Assert.Equal(new byte[] { 0, 0, 0, 0x80, 0x61, 0x62, 0x63 }, block.Skip(12));  // block 0, the last
                Reply(main, new byte[] { 0xC1, 0x81, 0, 0, 0x46, 0x06, 0x5B, 1, 9, 0, 1, 0, 0, 0, 0, 0, 0, 0x80, 0 });
                Assert.Equal(new byte[] { 0x1A, 0x46, 0x04 }, One(main).Skip(1).Take(3));    // close
                Reply(main, new byte[] { 0xC2, 0x81, 0, 0, 0x46, 0x04, 0x5B, 1, 13, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0 });
                Tick(main);
                Assert.Empty(Sent(main));
            }
            System.IO.Directory.Delete(folder, true);
        }

        [Fact]
        public void QualifierAndRangeTakeOneOrTwoOctetsAsTheRangeNeeds()
        {
            using (Form main = Start())
            {
                Grid(main)["Range2", Row(main, R.ReadBinary, "Once", Q.StartStop)].Value = "300";
                Grid(main)["Range1", Row(main, R.ReadBinary, "Once", Q.Count)].Value = "5";
                Row(main, R.ReadBinary, "Once", Q.PointIndex, 300);
                foreach (byte[] range in new[] { new byte[] { 0x01, 0x00, 0x00, 0x2C, 0x01 }, new byte[] { 0x07, 0x05 }, new byte[] { 0x28, 0x01, 0x00, 0x2C, 0x01 } })
                {
                    Tick(main);
                    Assert.Equal(range, One(main).Skip(4));
                    Reply(main, Null);
                }
            }
        }

        [Fact]
        public void OnlyTheQualifiersARequestPermitsAreOfferedOrPut()
        {
            using (Form main = Start())
            {
                DataGridView grid = Grid(main);
                int row = Row(main, R.ReadAnalogEvents, "Once");
                grid["Qualifier", row].Value = "Start-Stop";
                grid["Range2", row].Value = "9";
                string[] offered = null;
                Choose(main, "ChangeQualifierToolStripMenuItem", "Count", o => offered = o);
                Assert.Equal(new[] { "All Points", "Count" }, offered);
                Assert.Equal(new[] { "Count", "1", "" }, Cells(grid, row, "Qualifier", "Range1", "Range2"));

                Choose(main, "newRequestTypeToolStripMenuItem", "CONTROL Binary Direct Operate");
                Assert.Equal(new[] { "Point Index", "0", "Close", "" }, Cells(grid, row, "Qualifier", "Index", "CROB", "Range1"));
            }
        }

        [Fact]
        public void ALinkedRowGoesAsSoonAsTheRowAboveIsAnswered()
        {
            using (Form main = Start())
            {
                Row(main, R.ReadBinary, "Once");
                Grid(main).CurrentCell = Grid(main)[0, Row(main, R.ReadAnalogs, "Disabled")];
                Get<ToolStripMenuItem>(main, "linkMessageToolStripMenuItem").PerformClick();
                Tick(main);
                Assert.Equal(0x01, One(main)[2]);
                Reply(main, Null);
                Assert.Equal(0x1E, One(main)[2]);
                Reply(main, Null);
                Tick(main);
                Assert.Empty(Sent(main));
            }
        }

        [Fact]
        public void ConfirmedUserDataResetsTheLinkAlternatesTheFcbAndTheSequenceFollowsTheForcedError()
        {
            using (Form main = Start())
            {
                Get<CheckBox>(main, "ConfirmedUserData").Checked = true;
                Get<RadioButton>(main, "DoNotIncrementApplSeqAlways").Checked = true;
                Row(main, R.ReadBinary, "Once");
                Row(main, R.ReadAnalogs, "Once");
                Tick(main);
                Assert.Equal(new byte[] { 0x05, 0xC0 }, Assert.Single(Sent(main)).Skip(2).Take(2));   // reset link
                Reply(main, new byte[0], 0x00);
                Tick(main);
                byte[] first = Assert.Single(Sent(main));
                Reply(main, Null);
                Tick(main);
                byte[] second = Assert.Single(Sent(main));
                Assert.Equal(new[] { 0xF3, 0xD3, 0xC0, 0xC0 }, new[] { first[3], second[3], App(first)[0], App(second)[0] }.Select(b => (int)b));
            }
        }

        [Fact]
        public void AnUnansweredRequestTimesOutIsShownAndTheNextOneGoes()
        {
            using (Form main = Start())
            {
                Grid(main)["Dest", Row(main, R.ReadBinary, "Once")].Value = "5";
                Row(main, R.ReadAnalogs, "Once");
                Tick(main);
                Assert.Equal(5, Assert.Single(Sent(main))[4]);
                Tick(main);
                Tick(main);
                Assert.Empty(Sent(main));
                Tick(main);
                Assert.Equal(0x1E, One(main)[2]);
                Assert.Contains("Timeout", Get<RichTextBox>(main, "M").Text);
            }
        }
    }
}
