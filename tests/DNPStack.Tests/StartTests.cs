using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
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

        // each item of the File and Messages menus opens more items or has a Click handler (Mono keeps it under ToolStripItem.ClickEvent)
        [Fact]
        public void FileAndMessagesMenusHoldOnlyItemsThatAct()
        {
            using (Form main = Harness.NewMainForm())
            {
                object click = typeof(ToolStripItem).GetField("ClickEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                PropertyInfo events = typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic);
                Func<ToolStripMenuItem, ToolStripMenuItem[]> items = null;
                items = menu => menu.DropDownItems.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(items(i))).ToArray();
                foreach (string menu in new[] { "fileToolStripMenuItem", "MessagesEditToolStripMenuItem" })
                    foreach (ToolStripMenuItem item in items(Harness.Get<ToolStripMenuItem>(main, menu)))
                        Assert.True(item.HasDropDownItems || ((EventHandlerList)events.GetValue(item))[click] != null, item.Text);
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
