using System.Windows.Forms;
using Xunit;

namespace DNPStack.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainFormCanBeCreated()
        {
            using (Form form = Harness.NewMainForm())
            {
                Assert.NotNull(form);
            }
        }
    }
}
