/*
 * Shows the user's device library as a browsable folder list and runs every job on its items from
 * the Menu soft key. The library is the one database held by the ServiceMgr singleton. Opening an
 * item, whether by Enter, double-click or the Open key, goes through OpenSelected: a folder is
 * entered, a device gets a monitor window and a sequence gets a sequence window. Menu handlers
 * that add or change items do so in a modal dialog, then write through Library and call
 * SaveAndReload. While an item is being renamed the form swaps to a second menu with Save and
 * Cancel. Closing the form disposes ServiceMgr.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.Process;
using MobileMonitor.Properties;

namespace MobileMonitor.UI
{
    /// <summary>
    /// The main window: the user's library, with the jobs on its items behind the Menu soft key.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// InitializeComponent must run first, because it creates libraryBox and labelPath, which
        /// the following lines use.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            Text = Resources.App_Title;
            Icon = Resources.AMMiconPolished;
            libraryBox.View = ViewMode.All;
            // The list opens at the library's root folder.
            libraryBox.SetDirectory(ServiceMgr.Instance.Library.Root);
            WinCE.MaximizeFixMenu(this);
        }

        /// <summary>
        /// Read from the singleton on each use, so every handler works on the same database that
        /// ServiceMgr owns and disposes on close.
        /// </summary>
        private DeviceDatabase Library
        {
            get { return ServiceMgr.Instance.Library; }
        }

        private bool HasSelection
        {
            get { return libraryBox.SelectedItem != null; }
        }

        /// <summary>
        /// Every change to the library is saved at once, and the list is rebuilt from it.
        /// </summary>
        private void SaveAndReload()
        {
            // Called after each change that goes through Library. Rename, move and delete go to
            // libraryBox directly and do not call this.
            Library.Save();
            libraryBox.ReloadFolder();
        }

        /// <summary>
        /// A folder is entered, a device is monitored and a sequence is run.
        /// </summary>
        private void OpenSelected()
        {
            // With nothing selected, Enter, double-click and Open do nothing.
            if (!HasSelection)
            {
                return;
            }

            // A selected type not listed below does nothing.
            switch (libraryBox.SelectedItem.SelectedType)
            {
                case SelectedType.Folder:
                    libraryBox.SetDirectory(libraryBox.SelectedFolder);
                    break;
                case SelectedType.Device:
                    // The monitor window is modal, and the using block disposes it once it closes.
                    using (MonitorForm form = new MonitorForm(libraryBox.SelectedDevice, MonitorMode.Monitor))
                    {
                        form.ShowDialog();
                    }
                    break;
                case SelectedType.Sequence:
                    using (SequenceForm form = new SequenceForm())
                    {
                        // The sequence must be set before ShowDialog so the window has it when it
                        // opens.
                        form.Sequence = libraryBox.SelectedSequence;
                        form.ShowDialog();
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds each device to the folder on show, then saves and reloads once for the whole batch.
        /// An empty set still saves and reloads.
        /// </summary>
        private void AddDevices(IEnumerable<Device> theDevices)
        {
            foreach (Device device in theDevices)
            {
                libraryBox.AddDevice(device, libraryBox.CurrentFolder);
            }
            SaveAndReload();
        }

        #region Library box events

        private void libraryBox_PathChanged(object sender, EventArgs e)
        {
            // The label follows the list's current path, formatted for display.
            labelPath.Text = Utils.FormatPathString(libraryBox.CurrentPath);
        }

        private void libraryBox_RenameEnabled(object sender, EventArgs e)
        {
            // During a rename the soft keys become Save and Cancel. Otherwise the normal Open and
            // Menu keys are shown.
            Menu = libraryBox.Renaming ? mainMenuRename : mainMenu;
        }

        private void libraryBox_DoubleClick(object sender, EventArgs e)
        {
            OpenSelected();
        }

        /// <summary>
        /// Enter opens the selection, the same as double-click and the Open key.
        /// </summary>
        private void libraryBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                OpenSelected();
            }
        }

        #endregion

        #region Menu handlers

        private void menuItemOpen_Click(object sender, EventArgs e)
        {
            OpenSelected();
        }

        /// <summary>
        /// Items that need a selection, a device or a sequence are offered only when one is
        /// selected.
        /// </summary>
        private void menuItemMenu_Popup(object sender, EventArgs e)
        {
            // HasSelection is tested first, so SelectedItem is never read while it is null.
            bool isDevice = HasSelection && libraryBox.SelectedItem.SelectedType == SelectedType.Device;

            // Up is disabled at the root, whose folder has no parent.
            menuItemUp.Enabled = libraryBox.CurrentFolder.Parent != null;
            menuItemEditSequence.Enabled = HasSelection && libraryBox.SelectedItem.SelectedType == SelectedType.Sequence;
            menuItemRename.Enabled = HasSelection;
            menuItemMove.Enabled = HasSelection;
            menuItemDelete.Enabled = HasSelection;
            // Disabling the Device submenu disables its four items together. Their handlers read
            // SelectedDevice without checking it, so they depend on this.
            menuItemDevice.Enabled = isDevice;
        }

        private void menuItemUp_Click(object sender, EventArgs e)
        {
            libraryBox.GoUp();
        }

        private void menuItemNewFolder_Click(object sender, EventArgs e)
        {
            using (AddFolderForm dialog = new AddFolderForm())
            {
                // AddFolder below reads the folder back from the dialog, not from the list.
                dialog.CurrentFolder = libraryBox.CurrentFolder;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // If the folder cannot be created, a message is shown, but the save and reload
                    // still run.
                    if (!Library.AddFolder(dialog.NewFolderName, dialog.CurrentFolder))
                    {
                        MessageBox.Show(Resources.MainForm_CreateFolderFail, Resources.MainForm_CreateFolderTitle,
                            MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    SaveAndReload();
                }
            }
        }

        private void menuItemNewDevice_Click(object sender, EventArgs e)
        {
            using (AddDeviceForm dialog = new AddDeviceForm())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // A single device is wrapped in an array so that it goes through the same add,
                    // save and reload path as found devices.
                    AddDevices(new Device[] { dialog.DeviceToAdd });
                }
            }
        }

        private void menuItemFindDevices_Click(object sender, EventArgs e)
        {
            using (FindDevicesForm dialog = new FindDevicesForm())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Every device the search dialog returns is added to the current folder.
                    AddDevices(dialog.Devices);
                }
            }
        }

        private void menuItemNewSequence_Click(object sender, EventArgs e)
        {
            using (AddEditSequenceForm dialog = new AddEditSequenceForm())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The new sequence goes into the folder on show, not into the selected item.
                    Library.AddSequence(dialog.Sequence, libraryBox.CurrentFolder);
                    SaveAndReload();
                }
            }
        }

        private void menuItemEditSequence_Click(object sender, EventArgs e)
        {
            using (AddEditSequenceForm dialog = new AddEditSequenceForm())
            {
                // The selected sequence is handed to the dialog, and whatever sequence the dialog
                // holds on OK is written back.
                dialog.Sequence = libraryBox.SelectedSequence;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Library.UpdateSequence(dialog.Sequence);
                    SaveAndReload();
                }
            }
        }

        private void menuItemRename_Click(object sender, EventArgs e)
        {
            // The menu swap to Save and Cancel happens in libraryBox_RenameEnabled, not here.
            libraryBox.ShowRename();
        }

        private void menuItemSave_Click(object sender, EventArgs e)
        {
            // Ends the rename and then rebuilds the list. This handler does not call Library.Save.
            libraryBox.HideRename(true);
            libraryBox.ReloadFolder();
        }

        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            libraryBox.CancelRename();
        }

        private void menuItemMove_Click(object sender, EventArgs e)
        {
            libraryBox.Move();
        }

        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            libraryBox.DeleteSelected();
        }

        private void menuItemProperties_Click(object sender, EventArgs e)
        {
            using (DevicePropertiesForm dialog = new DevicePropertiesForm())
            {
                // The dialog's result is ignored and nothing is saved afterwards.
                dialog.Device = libraryBox.SelectedDevice;
                dialog.ShowDialog();
            }
        }

        private void menuItemIO_Click(object sender, EventArgs e)
        {
            using (IOForm dialog = new IOForm())
            {
                // As with Properties, nothing is saved when this dialog closes.
                dialog.Device = libraryBox.SelectedDevice;
                dialog.ShowDialog();
            }
        }

        private void menuItemVideoSettings_Click(object sender, EventArgs e)
        {
            using (MonitorSettingsForm dialog = new MonitorSettingsForm())
            {
                dialog.Device = libraryBox.SelectedDevice;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Video settings are written back and saved only when the dialog returns OK.
                    Library.UpdateDevice(dialog.Device);
                    SaveAndReload();
                }
            }
        }

        private void menuItemCredentials_Click(object sender, EventArgs e)
        {
            Device device = libraryBox.SelectedDevice;
            string name = device.LocalName;
            using (DeviceCredentialsForm dialog = new DeviceCredentialsForm())
            {
                // The dialog takes a list of devices; here it gets just the selected one.
                dialog.Devices = new List<Device> { device };
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The check reads the camera again, which names it after the product; the
                    // library keeps the user's name.
                    device.LocalName = name;
                    Library.UpdateDevice(device);
                    SaveAndReload();
                }
            }
        }

        private void menuItemSettings_Click(object sender, EventArgs e)
        {
            using (ApplicationSettingsForm dialog = new ApplicationSettingsForm())
            {
                // The shared settings object is handed in, and SaveSettings runs only on OK.
                dialog.Settings = ServiceMgr.Instance.ApplicationSettings;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    dialog.Settings.SaveSettings();
                }
            }
        }

        private void menuItemInformation_Click(object sender, EventArgs e)
        {
            using (InformationForm dialog = new InformationForm())
            {
                dialog.ShowDialog();
            }
        }

        private void menuItemHelp_Click(object sender, EventArgs e)
        {
            // The help topic is the help file name joined with the main form's keyword.
            HelpFile.ShowHelp(this, HelpFile.FileName + HelpFile.Keyword.MainForm);
        }

        private void menuItemAbout_Click(object sender, EventArgs e)
        {
            using (AboutForm dialog = new AboutForm())
            {
                dialog.ShowDialog();
            }
        }

        private void menuItemExit_Click(object sender, EventArgs e)
        {
            // Close raises Closed, which runs MainForm_Closed below.
            Close();
        }

        #endregion

        private void MainForm_Closed(object sender, EventArgs e)
        {
            // Disposing the singleton here ends the services the library and dialogs use, so this
            // must stay the last step of the form's life.
            ServiceMgr.Instance.Dispose();
        }
    }
}
