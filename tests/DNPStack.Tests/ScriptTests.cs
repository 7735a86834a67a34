using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using R = DNPStack.MainForm.MessagesToSendRequestType;

namespace DNPStack.Tests
{
    // A Script row of the Master window runs its file through the master's own sending; the outstation's answers are
    // frames of the program's link layer fed to dnp.ProcessInputStream and GotAMessage.
    public class ScriptTests
    {
        const string ReadBinaries = "{Send}[ApFuncCode=Read][ObjectType=1][Qualifier=All]\n";
        // binary inputs 0 and 1 with flags, input 1 on
        static readonly byte[] Binaries = { 0xC0, 0x81, 0x00, 0x00, 0x01, 0x02, 0x00, 0x00, 0x01, 0x81, 0x81 };

        static Form Start(params string[] scripts)
        {
            Form main = Harness.NewMainForm();
            main.Show();
            Application.DoEvents();
            Harness.Get<DNP3>(main, "dnp").operationalMode = onlineMode.Master_Mode;
            string folder = Path.Combine(Path.GetTempPath(), "ScriptTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Harness.Get<TextBox>(main, "FileReadWriteLocationtextBox").Text = folder;
            for (int i = 0; i < scripts.Length; i++)
            {
                File.WriteAllText(Path.Combine(folder, "s" + i + ".txt"), scripts[i]);
            }
            return main;
        }

        static void Row(Form main, R type, string value)
        {
            Harness.Call(main, "CreateNewMessage", type, 0, "Once", MainForm.QualifierStructures_e.All, 0);
            DataGridView grid = Harness.Get<DataGridView>(main, "MessagesToSend");
            grid["Value", grid.Rows.Count - 1].Value = value;
        }

        static void Tick(Form main, int times = 1)
        {
            while (times-- > 0)
                Harness.Call(main, "MasterOneSecondTimer");
        }

        static void Feed(Form main, byte[] frame)
        {
            DNP3 dnp = Harness.Get<DNP3>(main, "dnp");
            if (frame != null)
                dnp.ProcessInputStream(Messages_enum.ReceiveA, ref frame, frame.Length, "", MessageOrigination_e.TCP);
            while (dnp.IncomingMsgReturnHead != dnp.IncomingMsgReturnTail)
                Harness.Call(main, "GotAMessage", dnp.GetLastMessage(), false);
            Application.DoEvents();
        }

        // the frames the master sent since the last call: the data link control octet, then the application layer octets
        static byte[][] Sent(Form main)
        {
            DNP3 dnp = Harness.Get<DNP3>(main, "dnp");
            var frames = new System.Collections.Generic.List<byte[]>();
            while (dnp.IsThereATransmitMessage())
            {
                MessagesToTransmit_t tm = dnp.GetMasterTransmitMessage();
                byte[] frame = tm.Data.Take(tm.length).ToArray();
                DNP3 link = new DNP3();
                link.ProcessInputStream(Messages_enum.ReceiveA, ref frame, frame.Length, "", MessageOrigination_e.TCP);
                MsgReturn_t mr = link.GetLastMessage();
                frames.Add(new[] { frame[3] }.Concat(mr.ApplicationMessage.Take(Math.Max(0, mr.ApplicationLength))).ToArray());
            }
            Feed(main, null);
            return frames.ToArray();
        }

        static void Reply(Form main, byte[] app)
        {
            DNP3 link = new DNP3();
            link.CreateDNPHeader(TransmitMessageIndex.User, 0x44, 1, 2);
            link.AddApplicationData(TransmitMessageIndex.User, ref app, app.Length);
            link.TransmitMessage(TransmitMessageIndex.User, false, MessageOrigination_e.TCP);
            MessagesToTransmit_t tm = link.GetMasterTransmitMessage();
            Feed(main, tm.Data.Take(tm.length).ToArray());
        }

        static string[] Lines(Form main) => Harness.Get<RichTextBox>(main, "ChangeEvents").Lines.Where(l => l.Length > 0).ToArray();

        [Fact]
        public void AScriptRowSendsItsEntriesAndShowsEachVerifyYellowOrPink()
        {
            using (Form main = Start(ReadBinaries
                + "{Verify}[ApFuncCode=Response][ObjectType=1][ScriptIINCheck=Clear][IINMask=1792][LogMessage=Binary inputs read]\n"
                + "{Verify}[ObjectType=1][Index=9][VariableComparison=Equal][Value=1][AlternateLogMessage=Binary input 9 is not on]\n"))
            {
                Row(main, R.Script, "s0.txt");
                Row(main, R.ReadAnalogs, "0");
                Tick(main);
                Assert.Equal(new byte[] { 0xC4, 0xC0, 0x01, 0x01, 0x00, 0x06 }, Assert.Single(Sent(main)));
                Reply(main, Binaries);
                Assert.Equal(new[] { "Binary inputs read" }, Lines(main));

                Tick(main, 3);                                    // the last verify gets no response
                Assert.Equal(new[] { "Binary inputs read", "Error: Binary input 9 is not on" }, Lines(main));
                Assert.Contains("Error: Binary input 9 is not on", Harness.Get<RichTextBox>(main, "M").Text);
                Assert.Equal(0x1E, Assert.Single(Sent(main))[3]);     // then the next row
            }
        }

        [Fact]
        public void TokensSetTheFieldsOfTheirNameAndAMissingFileIsReported()
        {
            using (Form main = Start("{send}[ApFuncCode=Direct_Operate][ObjectType=12][Variation=1][Qualifier=List1Octet][Index=3][CROBIndex=3][CROBValue=100]"
                + "[ChangeUserData][ConfirmedUserData=false][FCB=Set]\n{Send}[DLFuncCode=PRM1_TestLink]\n"))
            {
                Row(main, R.Script, "missing.txt");
                Row(main, R.Script, "s0.txt");
                Tick(main, 2);
                Assert.StartsWith("Error: Script missing.txt: ", Lines(main).Single());
                Assert.Equal(new byte[] { 0xE4, 0xC0, 0x05, 0x0C, 0x01, 0x17, 0x01, 0x03, 0x03, 0x01, 100, 0, 0, 0, 0, 0, 0, 0, 0 }, Assert.Single(Sent(main)));
                Reply(main, new byte[] { 0xC0, 0x81, 0x00, 0x00 });
                Assert.Equal(new byte[] { 0xD2 }, Assert.Single(Sent(main)));
            }
        }

        // a binary output Send that leaves out the CROB index and value sends the null control code
        [Fact]
        public void ABinaryOutputSendWithoutACrobIndexSendsTheNullCode()
        {
            using (Form main = Start("{Send}[ApFuncCode=Direct_Operate][ObjectType=12][Variation=1][Qualifier=List1Octet][Index=3]\n"))
            {
                Row(main, R.Script, "s0.txt");
                Tick(main);
                Assert.Equal(new byte[] { 0xC4, 0xC0, 0x05, 0x0C, 0x01, 0x17, 0x01, 0x03, 0x00, 0x01, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, Assert.Single(Sent(main)));
            }
        }

        [Fact]
        public void AVerifyFailsOnAValueOrAnIinBitAndKeepsAValueToCompareWith()
        {
            using (Form main = Start(ReadBinaries
                + "{Verify}[ObjectType=1][Index=1][VariableComparison=Equal][Value=0][VariableAction=Store][VariableIndex=2][AlternateLogMessage=BI 1 is not 0]\n"
                + ReadBinaries
                + "{Verify}[ObjectType=1][Index=1][InThisMessage][VariableComparison=Equal][ValueIsVariable][Value=2][LogMessage=BI 1 unchanged]\n"
                + ReadBinaries
                + "{Verify}[ObjectType=1][ScriptIINCheck=Clear][IINMask=1792][LogMessage=no IIN error][AlternateLogMessage=IIN error]\n"))
            {
                Row(main, R.Script, "s0.txt");
                Tick(main);
                Reply(main, Binaries);
                Reply(main, Binaries);
                Reply(main, new byte[] { 0xC0, 0x81, 0x00, 0x02 });    // object unknown
                Assert.Equal(new[] { "Error: BI 1 is not 0", "BI 1 unchanged", "Error: IIN error" }, Lines(main));
                Assert.Equal(3, Sent(main).Length);
            }
        }

        // the outstation's first answer reports its restart: the master queues a clear restart, the verify still takes the answer
        [Fact]
        public void AVerifyTakesAResponseThatReportsARestart()
        {
            using (Form main = Start(ReadBinaries + "{Verify}[ObjectType=1][LogMessage=read after restart]\n"))
            {
                Row(main, R.Script, "s0.txt");
                Tick(main);
                Reply(main, new byte[] { 0xC0, 0x81, 0x80, 0x00, 0x01, 0x02, 0x00, 0x00, 0x01, 0x81, 0x81 });
                Assert.Equal(new[] { "read after restart" }, Lines(main));
            }
        }

        [Fact]
        public void ATimeoutThatTimeoutOkAllowsPassesAndTheScriptGoesOn()
        {
            using (Form main = Start(ReadBinaries + "{Verify}[TimeoutOK][LogMessage=no answer is fine]\n{Send}[ApFuncCode=Read][ObjectType=30]\n"))
            {
                Row(main, R.Script, "s0.txt");
                Tick(main, 4);
                Assert.Equal(new[] { "no answer is fine" }, Lines(main));
                Assert.Equal(new[] { 0x01, 0x1E }, Sent(main).Select(f => (int)f[3]));
            }
        }
    }
}
