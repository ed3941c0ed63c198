/*
 * Asks for a new folder name and a parent folder. ShowDialog shows the path of CurrentFolder, and
 * clicking that path opens SelectFolderForm to choose another parent. Closing with Add needs a
 * non-empty name, which the caller reads back through NewFolderName.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using MobileMonitor.Data;
using MobileMonitor.Properties;
using MobileMonitor.Process;

namespace MobileMonitor.UI
{
    public partial class AddFolderForm : Form
    {
        private InputPanel inputPanel;

        /// <summary>
        /// Must be set before ShowDialog, which reads its Path; after the dialog it holds the
        /// chosen parent.
        /// </summary>
        public Folder CurrentFolder { get; set; }

        public string NewFolderName
        {
            get { return textBoxFolderName.Text; }
        }

        public AddFolderForm()
        {
            InitializeComponent();
            WinCE.IndentResize(this, false, false);

            if (PlatformInfo.IsPocketPC())
            {
                // Left disabled until the name box gets focus.
                inputPanel = new InputPanel();
            }
        }

        public new DialogResult ShowDialog()
        {
            linkLabelFolderPath.Text = Utils.FormatPathString(CurrentFolder.Path);
            return base.ShowDialog();
        }

        private void textBoxFolderName_GotFocus(object sender, EventArgs e)
        {
            // The keyboard shows only while the name box has focus; on other platforms inputPanel
            // is null and nothing happens.
            if (inputPanel != null)
            {
                inputPanel.Enabled = true;
            }
        }
        private void textBoxFolderName_LostFocus(object sender, EventArgs e)
        {
            if (inputPanel != null)
            {
                inputPanel.Enabled = false;
            }
        }

        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        private void menuItemAdd_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void linkLabelFolderPath_Click(object sender, EventArgs e)
        {
            using (var dialog = new SelectFolderForm())
            {
                // The picker starts at the current parent, and a cancelled pick keeps that parent.
                dialog.SelectedFolder = CurrentFolder;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    CurrentFolder = dialog.SelectedFolder;
                    linkLabelFolderPath.Text = Utils.FormatPathString(CurrentFolder.Path);
                }
            }
        }

        private void AddFolderForm_Closing(object sender, CancelEventArgs e)
        {
            // Cancel closes without checks.
            if (DialogResult != DialogResult.OK) return;
            
            if (string.IsNullOrEmpty(NewFolderName))
            {
                MessageBox.Show(Resources.AddFolderForm_Validation_Name, Text, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                // Cancelling the close keeps the dialog open so that a name can be entered.
                e.Cancel = true;
            }
        }
    }
}
