/*
 * Dialog that lets the user browse the device library, mark devices and folders, and get the marks
 * back as a flat device list after closing with OK. ShowDialog opens the box at the library root.
 * Up, double-click and Enter on a folder move between folders, and Enter on a device toggles its
 * mark. The Closing handler reads the marked items in order. It expands folders recursively only
 * if the user agrees when the first folder is reached, and it stores the result in
 * SelectedDevices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.Properties;

namespace MobileMonitor.UI
{
    public partial class SelectDevicesForm : Form
    {
        /// <summary>
        /// Set only when the dialog closes with OK; after Cancel it keeps its earlier value, which
        /// is null on a fresh form.
        /// </summary>
        public IList<Device> SelectedDevices { get; private set; }

        public SelectDevicesForm()
        {
            InitializeComponent();
            libraryBox.View = ViewMode.Devices;
            WinCE.IndentResize(this, false, false);
        }

        /// <summary>
        /// Hides Form.ShowDialog so that each showing starts at the library root; this version runs
        /// only when the call is made through a reference typed as SelectDevicesForm.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            libraryBox.SetDirectory(ServiceMgr.Instance.Library.Root);
            return base.ShowDialog();
        }

        void menuItemUp_Click(object sender, EventArgs e)
        {
            libraryBox.GoUp();
        }

        void menuItemOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        void libraryBox_PathChanged(object sender, EventArgs e)
        {
            labelCurrentPath.Text = libraryBox.CurrentPath;
        }

        void libraryBox_DoubleClick(object sender, EventArgs e)
        {
            if (libraryBox.SelectedItem != null)
            {
                if (libraryBox.SelectedItem.SelectedType == SelectedType.Folder)
                {
                    libraryBox.SetDirectory(libraryBox.SelectedFolder);
                }
            }
        }

        void libraryBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    if (libraryBox.SelectedItem != null)
                    {
                        if (libraryBox.SelectedItem.SelectedType == SelectedType.Folder)
                        {
                            libraryBox.SetDirectory(libraryBox.SelectedFolder);
                        }
                        else if (libraryBox.SelectedItem.SelectedType == SelectedType.Device)
                        {
                            // Enter toggles the mark on the focused device: a marked device is
                            // unmarked, and an unmarked one is marked.
                            if (libraryBox.SelectedItems.Contains(libraryBox.Items[libraryBox.SelectedIndex]))
                            {
                                libraryBox.SelectedItems.Remove(libraryBox.Items[libraryBox.SelectedIndex]);
                            }
                            else
                            {
                                libraryBox.SelectedItems.Add(libraryBox.Items[libraryBox.SelectedIndex]);
                            }
                        }
                    }
                    break;
            }
        }

        void SelectDevicesForm_Closing(object sender, CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                List<Device> newselected = new List<Device>();
                bool includeFolders = false;
                // Only the first folder triggers the question; if the user answers No, that folder
                // and every later folder are skipped, while marked devices are still added.
                bool isFirstFolder = true;
                foreach (Item item in libraryBox.SelectedItems)
                {
                    if (item.SelectedType == SelectedType.Folder)
                    {
                        if (includeFolders)
                        {
                            newselected.AddRange(GetDevicesFromFolderRecursively((Folder)item.Contents));
                        }
                        else
                        {
                            if (isFirstFolder)
                            {
                                if (MessageBox.Show(Resources.SelectDevicesForm_IncludeFolders, Text, MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                                {
                                    includeFolders = true;
                                    newselected.AddRange(GetDevicesFromFolderRecursively((Folder)item.Contents));
                                }
                            }
                        }
                        isFirstFolder = false;
                    }
                    else if (item.SelectedType == SelectedType.Device)
                    {
                        // Devices are added as they are found, with no duplicate check, so a
                        // device that is marked directly and also reached through a marked folder
                        // appears twice.
                        newselected.Add((Device)item.Contents);
                    }
                }
                SelectedDevices = newselected;
            }
        }

        /// <summary>
        /// Depth first: the devices of all subfolders come before the folder's own devices, and
        /// each one is looked up by key in the library. For example, a folder holding device A and
        /// a subfolder holding B yields B, then A.
        /// </summary>
        List<Device> GetDevicesFromFolderRecursively(Folder folder)
        {
            List<Device> devices = new List<Device>();
            foreach (Folder subfolder in folder.Subfolders)
            {
                devices.AddRange(GetDevicesFromFolderRecursively(subfolder));
            }
            foreach (string key in folder.Devices)
            {
                devices.Add(ServiceMgr.Instance.Library.FindDevice(key));
            }
            return devices;
        }
    }
}
