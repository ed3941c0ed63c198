using System.Reflection;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.UI;
using Xunit;
using static MobileMonitor.Tests.FormDriver;

namespace MobileMonitor.Tests
{
    public class SequenceTests
    {
        [Fact]
        public void EditShowsTheSequencesCamerasAndKeepsTheirNewOrder()
        {
            Device first = LibraryCamera(1), second = LibraryCamera(2);
            Sequence sequence = new Sequence { Name = "Edited", Interval = 5 };
            sequence.Devices.AddRange(new[] { first.DatabaseId, second.DatabaseId });
            using (AddEditSequenceForm form = new AddEditSequenceForm { Sequence = sequence })
            {
                SequenceListControl list = Get<SequenceListControl>(form, "sequenceList");
                RunModal(form, form.ShowDialog, delegate
                {
                    int drawn = (int)typeof(OwnerDrawnListBox).GetProperty("DrawCount", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
                    Assert.Equal(2, drawn);
                    list.SelectedIndex = 1;
                    Click(form, "menuItemMoveUp_Click");
                    Click(form, "menuItemOk_Click");
                });
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.Equal(new[] { second.DatabaseId, first.DatabaseId }, sequence.Devices);
        }

        [Fact]
        public void SequenceShowsEachCameraInTurnAndHoldsThroughNextAndPrevious()
        {
            Device first = LibraryCamera(1), second = LibraryCamera(2);
            Sequence sequence = new Sequence { Name = "Run", Interval = 2 };
            sequence.Devices.AddRange(new[] { first.DatabaseId, second.DatabaseId });
            using (SequenceForm form = new SequenceForm { Sequence = sequence })
            {
                CameraControl camera = Get<CameraControl>(form, "cameraControl");
                MenuItem menu = Get<MenuItem>(form, "menuItemMenu");
                RunModal(form, form.ShowDialog, delegate
                {
                    Timer timer = Get<Timer>(form, "sequenceTimer");
                    Assert.True(Until(() => camera.IsRunning && menu.Enabled));
                    Assert.Equal(first.LocalName, form.Text);
                    Assert.True(Until(() => form.Text == second.LocalName && camera.IsRunning && menu.Enabled, 5000));
                    Assert.True(Get<MenuItem>(form, "menuItemPtz").Enabled);

                    Click(form, "menuItemHold_Click");
                    Assert.False(timer.Enabled);
                    Click(form, "menuItemNext_Click");
                    Assert.True(Until(() => menu.Enabled));
                    Assert.Equal(first.LocalName, form.Text);
                    Assert.False(Get<MenuItem>(form, "menuItemPtz").Enabled);
                    Assert.False(timer.Enabled);
                    Click(form, "menuItemPrevious_Click");
                    Assert.True(Until(() => menu.Enabled));
                    Assert.Equal(second.LocalName, form.Text);
                    Assert.False(timer.Enabled);

                    Click(form, "menuItemHold_Click");
                    Assert.True(Until(() => menu.Enabled));
                    Assert.Equal(first.LocalName, form.Text);
                    Assert.True(timer.Enabled);
                });
            }
        }
    }
}
