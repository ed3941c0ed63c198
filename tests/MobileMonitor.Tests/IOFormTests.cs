using System.Linq;
using System.Windows.Forms;
using MobileMonitor.Properties;
using MobileMonitor.UI;
using Xunit;
using static MobileMonitor.Tests.FormDriver;

namespace MobileMonitor.Tests
{
    public class IOFormTests
    {
        /// <summary>Camera 1 answers HTTP API 2 (input.cgi, output.cgi), camera 2 API 3 (port.cgi).</summary>
        [Theory]
        [InlineData(1, 1, 1)]
        [InlineData(2, 2, 2)]
        public void ListsPortsAndTogglesAnOutputButNotAnInput(int number, int inputs, int outputs)
        {
            using (IOForm form = new IOForm { Device = LibraryCamera(number) })
            {
                ListView list = Get<ListView>(form, "listViewIO");
                MenuItem menu = Get<MenuItem>(form, "menuItemMenu");
                string[] State(int row) => list.Items.Cast<ListViewItem>().Select(item => item.SubItems[row].Text).ToArray();
                RunModal(form, form.ShowDialog, delegate
                {
                    Assert.True(Until(() => list.Items.Count == inputs + outputs && menu.Enabled));
                    Assert.Equal(Enumerable.Repeat(Resources.Input, inputs).Concat(Enumerable.Repeat(Resources.Output, outputs)), State(0));
                    Assert.All(State(2), state => Assert.Equal(Resources.Inactive, state));

                    list.Items[0].Selected = true;
                    Click(form, "menuItemToggleOutput_Click");
                    Assert.True(menu.Enabled);

                    int last = inputs + outputs - 1;
                    list.Items[0].Selected = false;
                    list.Items[last].Selected = true;
                    Click(form, "menuItemToggleOutput_Click");
                    Assert.True(Until(() => menu.Enabled));
                    Assert.Equal(Resources.Active, State(2)[last]);
                    Click(form, "menuItemToggleOutput_Click");
                    Assert.True(Until(() => menu.Enabled));
                    Click(form, "menuItemRefresh_Click");
                    Assert.True(Until(() => menu.Enabled));
                    Assert.All(State(2), state => Assert.Equal(Resources.Inactive, state));
                });
            }
        }
    }
}
