using System;
using System.Windows.Forms;
using Xunit;

namespace DNPStack.Tests
{
    public class StartTests
    {
        private static readonly string[] ChildWindows = { "ConfigForm", "DNPForm", "MasterForm", "OutstationForm", "MessagesForm", "ChangeEventsForm", "PointViewForm", "TrendForm" };

        [Fact]
        public void StartShowsTheMainWindowWithItsChildWindowsAndTheViewMenuShowsOne()
        {
            using (Form main = Harness.NewMainForm())
            {
                main.Show();
                Application.DoEvents();
                foreach (string name in ChildWindows)
                {
                    Assert.NotNull(Harness.Get<Form>(main, name));
                }
                Form master = Harness.Get<Form>(main, "MasterForm");
                Assert.False(master.Visible);

                Harness.Get<ToolStripMenuItem>(main, "masterConfigToolStripMenuItem").PerformClick();
                Assert.True(master.Visible);
                Assert.True(Harness.Get<ToolStripStatusLabel>(main, "MasterStatusLabel").Visible);

                Harness.Get<ToolStripMenuItem>(main, "masterConfigToolStripMenuItem").PerformClick();
                Assert.False(master.Visible);
            }
        }

        [Fact]
        public void ChildWindowsShowTheirWholeContentAndAWindowUndockedAndDockedAgainComesBack()
        {
            using (Form main = Harness.NewMainForm())
            {
                main.Show();
                Application.DoEvents();
                // the trend's point selectors stand above its plot, the message counters beside the messages
                Assert.True(Harness.Get<Panel>(main, "TrendPanel").Top > Harness.Get<ComboBox[]>(main, "TrendPointTypeCombo")[0].Bottom);
                Assert.True(Harness.Get<Control>(main, "M").Right < Harness.Get<TextBox>(main, "MasterDLText").Left);

                Form master = Harness.Get<Form>(main, "MasterForm");
                Harness.Get<ToolStripMenuItem>(main, "masterConfigToolStripMenuItem").PerformClick();
                IntPtr docked = master.Handle;
                Harness.Get<ToolStripMenuItem>(main, "UndockMasterConfigToolStripMenuItem").PerformClick();
                Application.DoEvents();
                Assert.True(master.TopLevel && master.Visible);
                Assert.NotEqual(docked, master.Handle); // Mono shows a form made top level only in a window made anew

                Harness.Get<ToolStripMenuItem>(main, "DockMasterConfigToolStripMenuItem").PerformClick();
                Application.DoEvents();
                Assert.True(!master.TopLevel && master.Visible);
            }
        }
    }
}
