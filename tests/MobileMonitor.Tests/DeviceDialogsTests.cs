/*
 * Tests of the Properties and Credentials dialogs, opened from MainForm menu handlers or from a
 * DeviceCredentialsForm created directly. Each modal sequence goes through Modal.Answer, given the
 * action that opens it and one handler per window in the order they appear. Modal.Ok takes the
 * place of the credentials-mismatch message. The library is the shared ServiceMgr instance, so
 * each test works in a uniquely named folder.
 */
using System.Linq;
using System.Net;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.Properties;
using MobileMonitor.UI;
using Xunit;

namespace MobileMonitor.Tests
{
    public class DeviceDialogsTests
    {
        /// <summary>A new folder holding camera 2 as read from the camera, with its own credentials.</summary>
        private static Folder FolderWithSecondCamera(MainForm form, out Device device)
        {
            // The library is shared across tests, so each call makes its own uniquely named folder
            // and adds camera 2 to it.
            DeviceDatabase library = ServiceMgr.Instance.Library;
            string name = FoldersTests.Unique("Device");
            library.AddFolder(name, library.Root);
            Folder folder = library.Root.Subfolders.Single(f => f.Name == name);
            device = Cameras.Second;
            // Update fills in the serial, firmware and product fields read from the camera, using
            // camera 2's own credentials.
            Assert.True(ServiceMgr.Instance.DeviceActions.Update(ref device, Cameras.Credential(2)));
            // The credentials are set on the device after Update, so the stored device carries its
            // own credentials into the dialogs.
            device.UserName = Cameras.Credential(2).UserName;
            device.Password = Cameras.Credential(2).Password;
            device.LocalName = name;
            library.AddDevice(device, folder);

            // The folder is opened in the main form's library box and its device selected, so the
            // menu handlers act on that device.
            LibraryBox box = FormDriver.Get<LibraryBox>(form, "libraryBox");
            box.SetDirectory(folder);
            FoldersTests.Select(box, c => c is Device);
            return folder;
        }

        [Fact]
        public void PropertiesListWhatTheCameraReported()
        {
            using (MainForm form = new MainForm())
            {
                Device device;
                FolderWithSecondCamera(form, out device);
                string[] values = null;
                Modal.Answer(() => FormDriver.Click(form, "menuItemProperties_Click"),
                    dialog =>
                    {
                        // Takes the second column, the value, of each row in the properties list.
                        values = FormDriver.Get<ListView>(dialog, "listViewProperties").Items.Cast<ListViewItem>()
                            .Select(item => item.SubItems[1].Text).ToArray();
                        FormDriver.Click(dialog, "menuItemOk_Click");
                    });

                // Twelve rows in this order. The fifth is compared with its own value, so any
                // value passes there.
                Assert.Equal(new[]
                {
                    device.LocalName, device.Address, device.Port.ToString(), Cameras.Serial(2), values[4],
                    device.FirmwareVersion, device.ProdShortName, device.ProdType, Resources.Yes, Resources.Yes, "2", Resources.Yes
                }, values);
            }
        }

        [Fact]
        public void CredentialsKeepARightPasswordRefuseAWrongOneAndMasterOnesClearTheDevicesOwn()
        {
            DeviceDatabase library = ServiceMgr.Instance.Library;
            using (MainForm form = new MainForm())
            {
                Device device;
                FolderWithSecondCamera(form, out device);
                Modal.Answer(() => FormDriver.Click(form, "menuItemCredentials_Click"),
                    dialog =>
                    {
                        Assert.Equal(Cameras.Credential(2).UserName, FormDriver.Get<TextBox>(dialog, "textBoxUsername").Text);
                        // A wrong password first: the mismatch message follows and the dialog is
                        // shown again, where the right password is then entered.
                        FormDriver.Get<TextBox>(dialog, "textBoxPassword").Text = "wrong";
                        FormDriver.Click(dialog, "menuItemOk_Click");
                    },
                    Modal.Ok(Resources.DeviceCredentialsForm_CredentialsMismatch),
                    dialog =>
                    {
                        FormDriver.Get<TextBox>(dialog, "textBoxPassword").Text = Cameras.Credential(2).Password;
                        FormDriver.Click(dialog, "menuItemOk_Click");
                    });
                // The library copy keeps the right password, and its local name is unchanged.
                Assert.Equal(Cameras.Credential(2).Password, library.FindDevice(device.DatabaseId).Password);
                Assert.Equal(device.LocalName, library.FindDevice(device.DatabaseId).LocalName);

                // Camera 1 takes the master credentials (its own are the same), which clear the
                // device's own.
                Device first = Cameras.First;
                // Camera 1 gets its own credentials before it is added to the folder shown in the
                // library box.
                first.UserName = Cameras.Credential(1).UserName;
                first.Password = Cameras.Credential(1).Password;
                library.AddDevice(first, FormDriver.Get<LibraryBox>(form, "libraryBox").CurrentFolder);
                // This reloads the folder so camera 1 is listed and can be selected by its
                // database id.
                FormDriver.Get<LibraryBox>(form, "libraryBox").ReloadFolder();
                FoldersTests.Select(FormDriver.Get<LibraryBox>(form, "libraryBox"), c => c is Device && ((Device)c).DatabaseId == first.DatabaseId);
                Modal.Answer(() => FormDriver.Click(form, "menuItemCredentials_Click"),
                    dialog =>
                    {
                        FormDriver.Get<CheckBox>(dialog, "checkBoxUseMasterCredentials").Checked = true;
                        FormDriver.Click(dialog, "menuItemOk_Click");
                    });
                // With master credentials, both the device's user name and the library's stored
                // credentials for it are cleared.
                Assert.Null(library.FindDevice(first.DatabaseId).UserName);
                Assert.Null(library.GetDeviceCredentials(first.DatabaseId));
            }
        }

        [Fact]
        public void CredentialsShownAgainStartFromTheDevicesNewOnesAndCheckAgain()
        {
            Device device = Cameras.Second;
            NetworkCredential right = Cameras.Credential(2);
            // One dialog is shown twice, so the second showing starts from what the first one
            // wrote onto the device.
            using (DeviceCredentialsForm dialog = new DeviceCredentialsForm())
            {
                dialog.Devices.Add(device);
                Modal.Answer(() => dialog.ShowDialog(),
                    form =>
                    {
                        // A device with no credentials of its own opens on the master ones, its
                        // boxes closed until the box is unticked.
                        CheckBox master = FormDriver.Get<CheckBox>(form, "checkBoxUseMasterCredentials");
                        Assert.True(master.Checked);
                        Assert.False(FormDriver.Get<TextBox>(form, "textBoxUsername").Enabled);
                        // Unticking the master box opens the user name box.
                        master.CheckState = CheckState.Unchecked;
                        Assert.True(FormDriver.Get<TextBox>(form, "textBoxUsername").Enabled);
                        FormDriver.Get<TextBox>(form, "textBoxUsername").Text = right.UserName;
                        FormDriver.Get<TextBox>(form, "textBoxPassword").Text = right.Password;
                        FormDriver.Click(form, "menuItemOk_Click");
                    });
                // OK with the right credentials writes them onto the Device object itself.
                Assert.Equal(right.Password, device.Password);

                // Second showing: it opens on the device's own credentials with the master box
                // unticked.
                Modal.Answer(() => dialog.ShowDialog(),
                    form =>
                    {
                        Assert.Equal(right.UserName, FormDriver.Get<TextBox>(form, "textBoxUsername").Text);
                        Assert.False(FormDriver.Get<CheckBox>(form, "checkBoxUseMasterCredentials").Checked);
                        Assert.True(FormDriver.Get<TextBox>(form, "textBoxUsername").Enabled);
                        FormDriver.Get<TextBox>(form, "textBoxPassword").Text = "wrong";
                        FormDriver.Click(form, "menuItemOk_Click");
                    },
                    Modal.Ok(Resources.DeviceCredentialsForm_CredentialsMismatch),
                    form => FormDriver.Click(form, "menuItemCancel_Click"));
                // After a wrong password and Cancel, the device still holds the right credentials
                // from the first showing.
                Assert.Equal(right.UserName, device.UserName);
                Assert.Equal(right.Password, device.Password);
            }
        }
    }
}
