/*
 * Checks the sequence editor, its SequenceListControl on its own, and SequenceForm, which shows a
 * sequence's cameras one after another. The edit test shows AddEditSequenceForm modally, reads
 * private drawing state by reflection, reorders the cameras and presses OK, then checks the
 * Sequence it was given. The run test uses a short interval and waits with Until for each switch.
 * It then checks that Hold, Next and Previous leave the sequence timer off, and that the D-pad
 * mode lasts through a camera change.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.Settings;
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
                    // DrawCount is not public, so it is read by reflection; it must equal the
                    // sequence's two cameras.
                    int drawn = (int)typeof(OwnerDrawnListBox).GetProperty("DrawCount", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list);
                    Assert.Equal(2, drawn);
                    // Each paint loads the icon again and releases the one before.
                    Bitmap icon = Get<Bitmap>(list, "deviceBmp");
                    list.Refresh();
                    Assert.NotSame(icon, Get<Bitmap>(list, "deviceBmp"));
                    // Width on a disposed Bitmap throws ArgumentException, which shows the old
                    // icon was released.
                    Assert.Throws<ArgumentException>(() => icon.Width);
                    // Selecting the second camera and moving it up swaps the two; OK writes the
                    // new order back into sequence.Devices.
                    list.SelectedIndex = 1;
                    Click(form, "menuItemMoveUp_Click");
                    Click(form, "menuItemOk_Click");
                });
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Assert.Equal(new[] { second.DatabaseId, first.DatabaseId }, sequence.Devices);
        }

        [Fact]
        public void RemovingACameraThenMovingTheNextOneDownKeepsTheOthers()
        {
            // Three devices that are not in the library, used by the list on its own.
            Device[] devices = { new Device { LocalName = "A" }, new Device { LocalName = "B" }, new Device { LocalName = "C" } };
            using (SequenceListControl list = new SequenceListControl())
            {
                foreach (Device device in devices) list.AddDevice(device);
                list.SelectedIndex = 0;
                // After A is removed the selection rests on B at index 0, so moving it down gives
                // C, B.
                list.RemoveSelectedDevice();
                list.MoveSelectedDeviceDown();
                Assert.Equal(new object[] { devices[2], devices[1] }, list.Items.Select(item => item.Contents));
            }
        }

        [Fact]
        public void SequenceShowsEachCameraInTurnAndHoldsThroughNextAndPrevious()
        {
            Device first = LibraryCamera(1), second = LibraryCamera(2);
            Sequence sequence = new Sequence { Name = "Run", Interval = 2 };
            sequence.Devices.AddRange(new[] { first.DatabaseId, second.DatabaseId });
            // Starting from DigitalPtz, the Enter pressed later moves the D-pad to Ptz.
            ServiceMgr.Instance.ApplicationSettings.DPadState = DPadState.DigitalPtz;
            using (SequenceForm form = new SequenceForm { Sequence = sequence })
            {
                CameraControl camera = Get<CameraControl>(form, "cameraControl");
                MenuItem menu = Get<MenuItem>(form, "menuItemMenu");
                RunModal(form, form.ShowDialog, delegate
                {
                    Timer timer = Get<Timer>(form, "sequenceTimer");
                    Assert.True(Until(() => camera.IsRunning && menu.Enabled));
                    Assert.Equal(first.LocalName, form.Text);
                    // The interval alone moves the form to the second camera within the 5000 given
                    // to Until.
                    Assert.True(Until(() => form.Text == second.LocalName && camera.IsRunning && menu.Enabled, 5000));
                    // Camera 2 offers PTZ; after Next, back on camera 1, the item is disabled.
                    Assert.True(Get<MenuItem>(form, "menuItemPtz").Enabled);

                    // Hold stops the timer; Next and Previous then change camera by hand while the
                    // timer stays off.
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
                    Press(camera, Keys.Enter);
                    Assert.Equal(DPadState.Ptz, camera.DPadState);

                    // Continue switches at once; the timer waits for the new camera's start.
                    Click(form, "menuItemHold_Click");
                    Assert.False(timer.Enabled);
                    Assert.True(Until(() => menu.Enabled));
                    Assert.Equal(first.LocalName, form.Text);
                    Assert.True(timer.Enabled);
                    // The D-pad mode chosen with Enter lasts through the camera switch.
                    Assert.Equal(DPadState.Ptz, camera.DPadState);
                });
            }
        }
    }
}
