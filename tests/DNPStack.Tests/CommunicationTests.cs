using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace DNPStack.Tests
{
    public class CommunicationTests
    {
        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static bool PumpUntil(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 15000)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return done();
        }

        static Form NewForm(string medium, string port)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Form f = Harness.NewMainForm();
            Harness.Get<RadioButton>(f, medium).Checked = true;
            Harness.Get<TextBox>(f, "BaudRate").Text = port;
            return f;
        }

        static void Click(Form f, string item)
        {
            Harness.Get<ToolStripMenuItem>(f, item).PerformClick();
        }

        static void StopAndWait(Form f)
        {
            Click(f, "stopToolStripMenuItem1");
            Assert.True(PumpUntil(() => !Harness.Get<bool>(f, "WorkerRunning")));
        }

        // an outstation at address 1 and a master on the given link; the master sends reset link and gets the ACK
        static void OutstationAnswersMaster(string medium, string port, string outstationEnd, string masterEnd, Action<Form, Form> after)
        {
            using (Form outstation = NewForm(medium, port))
            using (Form master = NewForm(medium, port))
            {
                ComboBox listen = Harness.Get<ComboBox>(outstation, "ListenIPAddressComboBox");
                listen.Items.Add("127.0.0.1");
                listen.SelectedItem = "127.0.0.1";
                Harness.Get<TextBox>(outstation, "MasterIPAddress").Text = outstationEnd;
                Harness.Get<TextBox>(master, "OutstationIPAddress").Text = masterEnd;
                Harness.Get<TextBox>(outstation, "OutstationDNPAdrs").Text = "1";
                Harness.Call(outstation, "configurePoints", 2, OutstationSimulationPointTypes.OutSimBinary);
                Harness.Get<CheckBox>(outstation, "OutstationResetLinkAtStartup").Checked = false;
                Harness.Get<CheckBox>(outstation, "Unsolicited").Checked = false;

                Click(outstation, "outstationToolStripMenuItem");
                Assert.True(PumpUntil(() => Harness.Get<string>(outstation, "ConnectedFromString") != ""));
                Click(master, "masterToolStripMenuItem");
                DNP3 dnp = Harness.Get<DNP3>(master, "dnp");
                Assert.Equal(onlineMode.Master_Mode, dnp.operationalMode);
                dnp.CreateDNPHeader(TransmitMessageIndex.User, 0xC0, 2, 1);
                dnp.TransmitMessage(TransmitMessageIndex.User, false, MessageOrigination_e.Unknown);

                Assert.True(PumpUntil(() => Harness.Get<int>(master, "ODLCount") > 0), Harness.Get<string>(master, "ConnectedFromString"));
                Assert.True(Harness.Get<int>(outstation, "MDLCount") > 0);
                after(outstation, master);
                StopAndWait(outstation);
                StopAndWait(master);
            }
        }

        [Fact]
        public void OverTcpTheMasterGetsTheOutstationsAnswerAndSeesTheDropWhenTheOutstationStops()
        {
            OutstationAnswersMaster("UseTCPOnly", FreePort().ToString(), "", "127.0.0.1", (outstation, master) =>
            {
                StopAndWait(outstation);
                Assert.True(PumpUntil(() => !Harness.Get<bool>(master, "WorkerRunning")));
                Assert.Equal(onlineMode.Inactive_mode, Harness.Get<DNP3>(master, "dnp").operationalMode);
                Assert.StartsWith("Disconnected", Harness.Get<Label>(master, "ConnectedFrom").Text);
            });
        }

        [Fact]
        public void OverUdpTheMasterGetsTheOutstationsAnswerAndTheTimerTicks()
        {
            OutstationAnswersMaster("UseJustUDP", FreePort().ToString(), "", "127.0.0.1", (outstation, master) =>
            {
                string today = DateTime.Now.ToString("dd-MMM-yyyy");
                Assert.True(PumpUntil(() => Harness.Get<Label>(master, "TimeOfDay").Text.StartsWith(today)));
            });
        }

        // a socat pty pair; Mono's SerialPort sets DTR on open, which a pty refuses: stubs/ptymodem.so, preloaded, answers it
        [Fact]
        public void OverASerialLineTheMasterGetsTheOutstationsAnswer()
        {
            ProcessStartInfo psi = new ProcessStartInfo("socat", "-d -d pty,raw,echo=0 pty,raw,echo=0");
            psi.UseShellExecute = false;
            psi.RedirectStandardError = true;
            using (Process socat = Process.Start(psi))
            {
                string[] ptys = new string[2];
                for (int i = 0; i < 2; )
                {
                    string line = socat.StandardError.ReadLine();
                    if (line.Contains("PTY is "))
                        ptys[i++] = line.Substring(line.IndexOf("PTY is ") + 7).Trim();
                }
                try
                {
                    OutstationAnswersMaster("UseSerial", "9600", ptys[0], ptys[1], (outstation, master) => { });
                }
                finally
                {
                    socat.Kill();
                }
            }
        }

        [Fact]
        public void AMasterWithNoOutstationListeningSaysItCannotConnectAndStops()
        {
            using (Form master = NewForm("UseTCPOnly", FreePort().ToString()))
            {
                Harness.Get<TextBox>(master, "OutstationIPAddress").Text = "127.0.0.1";
                Click(master, "masterToolStripMenuItem");
                Assert.True(PumpUntil(() => !Harness.Get<bool>(master, "WorkerRunning")));
                Assert.StartsWith("Unable", Harness.Get<Label>(master, "ConnectedFrom").Text);
                Assert.Equal(onlineMode.Inactive_mode, Harness.Get<DNP3>(master, "dnp").operationalMode);
            }
        }

        // the link layer's framing as the receive path feeds it: each complete frame is shown once
        [Fact]
        public void FramesAreFoundAcrossReadsTogetherInOneReadAndAfterNoise()
        {
            DNP3 link = new DNP3();
            link.CreateDNPHeader(TransmitMessageIndex.User, 0x00, 1, 2);
            link.TransmitMessage(TransmitMessageIndex.User, false, MessageOrigination_e.Unknown);
            MessagesToTransmit_t t = link.GetMasterTransmitMessage();
            byte[] ack = t.Data.Take(t.length).ToArray();

            using (Form f = NewForm("UseTCPOnly", "20000"))
            {
                Func<byte[], int> feed = bytes =>
                {
                    Harness.Call(f, "LinkReceive", bytes, bytes.Length, MessageOrigination_e.TCP, Messages_enum.ReceiveA);
                    return Harness.Get<int>(f, "ODLCount");
                };
                Assert.Equal(0, feed(ack.Take(4).ToArray()));
                Assert.Equal(1, feed(ack.Skip(4).ToArray()));
                Assert.Equal(3, feed(ack.Concat(ack).ToArray()));
                Assert.Equal(4, feed(new byte[] { 0x00, 0x64, 0x05, 0x00 }.Concat(ack).ToArray()));
            }
        }
    }
}
