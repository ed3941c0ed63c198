/*
 * Drives the Add Device dialog opened from the main form's New Device menu. Fill types the name,
 * address, HTTP and video ports and credentials into the dialog's controls. Modal.Answer then
 * hands each dialog or message box the next step, so fill, Add, OK on the message and retry play
 * out a user correcting mistakes. One test adds a camera with its own account after a wrong
 * password; the other walks through the validation messages one by one and then cancels.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.Properties;
using MobileMonitor.UI;
using Xunit;

namespace MobileMonitor.Tests
{
    public class NewDeviceTests
    {
        /// <summary>Fills the Add Device dialog; a null user keeps the master credentials.</summary>
        internal static void Fill(Form dialog, string name, string address, int port, int videoPort, string user, string password)
        {
            FormDriver.Get<TextBox>(dialog, "textBoxName").Text = name;
            FormDriver.Get<TextBox>(dialog, "textBoxAddress").Text = address;
            FormDriver.Get<NumericTextBox>(dialog, "numericTextBoxHttpPort").Text = port.ToString();
            FormDriver.Get<NumericTextBox>(dialog, "numericTextBoxVideoPort").Text = videoPort.ToString();
            // The master-credentials box is ticked exactly when user is null; the user and
            // password boxes still get empty strings, so text from an earlier step is cleared.
            FormDriver.Get<CheckBox>(dialog, "checkBoxUseMasterCredentials").Checked = user == null;
            FormDriver.Get<TextBox>(dialog, "textBoxUsername").Text = user ?? string.Empty;
            FormDriver.Get<TextBox>(dialog, "textBoxPassword").Text = password ?? string.Empty;
        }

        [Fact]
        public void NewDeviceWithItsOwnCredentialsLandsInTheCurrentFolderOnceTheRightPasswordIsGiven()
        {
            DeviceDatabase library = ServiceMgr.Instance.Library;
            // The device is added to this new folder, so folder.Devices.Single checks that exactly
            // one device was added.
            string folderName = FoldersTests.Unique("Devices");
            library.AddFolder(folderName, library.Root);
            Folder folder = library.Root.Subfolders.Single(f => f.Name == folderName);
            Device camera = Cameras.Second;

            using (MainForm form = new MainForm())
            {

                // The dialog adds to the box's current folder, which is set here.
                FormDriver.Get<LibraryBox>(form, "libraryBox").SetDirectory(folder);
                Modal.Answer(() => FormDriver.Click(form, "menuItemNewDevice_Click"),
                    dialog =>
                    {
                        // The wrong password makes Add show the credentials mismatch message,
                        // which leaves the dialog open for the retry step.
                        Fill(dialog, "Gate", camera.Address, camera.Port, 2, Cameras.Credential(2).UserName, "wrong");
                        FormDriver.Click(dialog, "menuItemAdd_Click");
                    },
                    Modal.Ok(Resources.DeviceCredentialsForm_CredentialsMismatch),
                    dialog =>
                    {
                        // Only the password is changed; the other fields keep what was typed.
                        FormDriver.Get<TextBox>(dialog, "textBoxPassword").Text = Cameras.Credential(2).Password;
                        FormDriver.Click(dialog, "menuItemAdd_Click");
                    });

                Device added = library.FindDevice(folder.Devices.Single());
                Assert.Equal("Gate", added.LocalName);
                // No serial number is typed, so a match shows that it was read from the camera.
                Assert.Equal(Cameras.Serial(2), added.SerialNumber);
                Assert.Equal(Cameras.Credential(2).Password, added.Password);
                Assert.Contains(FormDriver.Get<LibraryBox>(form, "libraryBox").Items, item => item.Contents is Device && ((Device)item.Contents).LocalName == "Gate");
            }
        }

        [Fact]
        public void NewDeviceKeepsTheDialogOpenWithItsMessageForEachMistake()
        {
            Device camera = Cameras.First;
            // mistake builds two steps: fill the dialog with master credentials and press Add,
            // then expect the given message and press OK, which leaves the dialog open for the
            // next step.
            Func<string, string, int, string, Action<Form>[]> mistake = (name, address, videoPort, expected) => new Action<Form>[]
            {
                dialog =>
                {
                    Fill(dialog, name, address, camera.Port, videoPort, null, null);
                    FormDriver.Click(dialog, "menuItemAdd_Click");
                },
                Modal.Ok(expected)
            };

            using (MainForm form = new MainForm())
            {

                // The steps are an empty name, an empty address, video port 2 with camera 1's
                // address (the port message), then an address that cannot be reached; Cancel then
                // closes the dialog. Modal.Answer throws if any step is never reached.
                Modal.Answer(() => FormDriver.Click(form, "menuItemNewDevice_Click"), new Action<Form>[0]
                    .Concat(mistake("", camera.Address, 1, Resources.AddDeviceForm_Validation_Name))
                    .Concat(mistake("Door", "", 1, Resources.AddDeviceForm_Validation_Address))
                    .Concat(mistake("Door", camera.Address, 2, Resources.AddDeviceForm_Validation_Result_Port))
                    .Concat(mistake("Door", "10.77.0.99", 1, Resources.AddDeviceForm_Validation_Result_NotAccessible))
                    .Concat(new Action<Form>[] { dialog => FormDriver.Click(dialog, "menuItemCancel_Click") })
                    .ToArray());
            }
        }
    }
}
