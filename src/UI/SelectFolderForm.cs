/*
 * Dialog for choosing a folder by browsing the library in directory view, starting from the folder
 * the caller puts in SelectedFolder. Enter, double-click and Up move the box between folders.
 * Closing with OK replaces SelectedFolder with the box's current folder, not the highlighted one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using MobileMonitor.Data;

namespace MobileMonitor.UI
{
    public partial class SelectFolderForm : Form
    {
        /// <summary>
        /// Serves as both input and output: the caller sets the start folder before ShowDialog and
        /// reads the chosen folder after OK.
        /// </summary>
        public Folder SelectedFolder { get; set; }

        public SelectFolderForm()
        {
            InitializeComponent();
            libraryBox.View = ViewMode.Directory;
            WinCE.IndentResize(this, false, false);
        }

        /// <summary>
        /// With no starting folder the dialog is not shown, and Cancel is returned at once.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            if (SelectedFolder == null)
            {
                return DialogResult.Cancel;
            }
            libraryBox.SetDirectory(SelectedFolder);
            return base.ShowDialog();
        }

        void libraryBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    // The index check ignores Enter when nothing is highlighted or the list is
                    // empty.
                    if (libraryBox.SelectedIndex > -1 && libraryBox.SelectedIndex < libraryBox.Items.Count)
                    {
                        libraryBox.SetDirectory((Folder)libraryBox.SelectedItem.Contents);
                    }
                    break;
            }
        }

        void libraryBox_DoubleClick(object sender, EventArgs e)
        {
            if (libraryBox.SelectedIndex > -1 && libraryBox.SelectedIndex < libraryBox.Items.Count)
            {
                libraryBox.SetDirectory((Folder)libraryBox.SelectedItem.Contents);
            }
        }

        void libraryBox_PathChanged(object sender, EventArgs e)
        {
            labelDirPath.Text = libraryBox.CurrentPath;
        }

        void menuItemUp_Click(object sender, EventArgs e)
        {
            libraryBox.GoUp();
        }

        void menuItemCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        void menuItemOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        void SelectFolderForm_Closing(object sender, CancelEventArgs e)
        {
            // After Cancel, SelectedFolder keeps the value the caller set.
            if (DialogResult == DialogResult.OK)
            {
                SelectedFolder = libraryBox.CurrentFolder;
            }
        }
    }
}
