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
    }
}
