/*
 * Sets a library device's video options through MonitorSettingsForm, stores and reloads the
 * device, then opens a MonitorForm for it and checks what its camera control reports. RunModal
 * shows each form modally and runs the delegate while the form is open.
 */
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.UI;
using Xunit;
using static MobileMonitor.Tests.FormDriver;

namespace MobileMonitor.Tests
{
    public class VideoSettingsTests
    {
        [Fact]
        public void VideoSettingsAreKeptForTheDeviceAndAskedOfTheCameraByTheNextMonitor()
        {
            Device device = LibraryCamera(2);
            using (MonitorSettingsForm settings = new MonitorSettingsForm { Device = device })
            {
                RunModal(settings, settings.ShowDialog, delegate
                {
                    Get<ComboBox>(settings, "comboBoxResolution").SelectedItem = "320x240";
                    Get<ComboBox>(settings, "comboBoxRotation").SelectedItem = "90";
                    Get<ComboBox>(settings, "comboBoxFrameRate").SelectedItem = "10";
                    Get<ComboBox>(settings, "comboBoxCompression").SelectedItem = "70";
                    Get<ComboBox>(settings, "comboBoxChannel").SelectedItem = "2";
                    // Text typed into a box is not taken: the boxes only offer their lists.
                    Type(Get<ComboBox>(settings, "comboBoxFrameRate"), "ab");
                    Click(settings, "menuItemOk_Click");
                });
                // OK must close the dialog with DialogResult.OK; the chosen values are checked
                // only after the device is stored.
                Assert.Equal(DialogResult.OK, settings.DialogResult);
            }
            // Writing the device and reading it back by DatabaseId checks the stored values rather
            // than the object the dialog changed.
            ServiceMgr.Instance.Library.UpdateDevice(device);
            device = ServiceMgr.Instance.Library.FindDevice(device.DatabaseId);
            Assert.Equal(new[] { "320x240", "90", "10", "70", "2" }, new[] { device.SelectedResolution,
                device.SelectedRotation, device.SelectedFrameRate, device.SelectedCompression, device.SelectedChannel });

            using (MonitorForm form = new MonitorForm(device, MonitorMode.Monitor))
            {
                CameraControl camera = Get<CameraControl>(form, "cameraControl");
                RunModal(form, form.ShowDialog, delegate
                {
                    // The stand-in sends the asked resolution, turned by the asked rotation.
                    Assert.True(Until(() => camera.ImageWidth == 240 && camera.ImageHeight == 320));
                    // The frame rate comes back as the number 10, and the channel as the string
                    // "2" that was selected.
                    Assert.Equal(10, camera.Fps);
                    Assert.Equal("2", camera.Channel);
                });
            }
        }
    }
}
