/*
 * Lets the user move a folder, device or sequence into another folder. The caller sets Item and
 * CurrentLocation, then calls ShowDialog, which starts the destination at the current folder and
 * puts the item's name into the description. Clicking the path link opens SelectFolderForm to
 * change the destination. On Move, the Closing handler calls the library move that matches the
 * item's type. If that move fails, it shows an error and cancels the close, so the user can choose
 * again or cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using MobileMonitor.Data;
using MobileMonitor.Process;

namespace MobileMonitor.UI
{
    /// <summary>
    /// Move Item form.  Allows the user to move Sequences, Folders and Devices to any valid folder
    /// </summary>
    public class MoveItemForm : Form
    {
        /// <summary>
        /// Item to move.  Required.  Item.Contents cannot be null.
        /// </summary>
        public Item Item { get; set; }

        /// <summary>
        /// Folder the Device or Sequence is currently in.  Required.
        /// </summary>
        public Folder CurrentLocation { get; set; }

        /// <summary>
        /// Folder in which to place the Device or Folder.
        /// </summary>
        public Folder Destination { get; set; }


        /// <summary>
        /// Folder in which to place the Device or Sequence.
        /// </summary>
        private Folder destinationFolder;

        private IContainer components;
        private MainMenu mainMenu;
        private MenuItem menuItemMove;
        private MenuItem menuItemCancel;
        private Label labelDescription;
        private LinkLabel linkLabelFolderPath;
        private Label labelFolderPath;

        /// <summary>
        /// Default ctor.
        /// </summary>
        public MoveItemForm()
        {
            InitializeComponent();

            // indent for white border on ce, does nothing on desktop
            WinCE.IndentResize(this, false, false);
        }

        /// <summary>
        /// Declared with new, so it runs only through a MoveItemForm reference; Item and
        /// CurrentLocation must be non-null, and the destination is reset to CurrentLocation on
        /// each call.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            // set controls
            destinationFolder = CurrentLocation;
            linkLabelFolderPath.Text = Utils.FormatPathString(destinationFolder.Path);

            // if this is a Device, we need to cast it, get the LocalName and insert that
            string contentName = String.Empty;
            // Each cast assumes Contents really is the type that SelectedType names; if it is not,
            // the cast throws InvalidCastException.
            switch (Item.SelectedType)
            {
                case SelectedType.Folder:
                    contentName = ((Folder)Item.Contents).Name;
                    break;
                case SelectedType.Device:
                    contentName = ((Device)Item.Contents).LocalName;
                    break;
                case SelectedType.Sequence:
                    contentName = ((Sequence)Item.Contents).Name;
                    break;
                default:
                    // Any other type is described with a generic resource string instead of a
                    // name.
                    contentName = Properties.Resources.MoveItemForm_SelectedItem;
                    break;
            }
            // The designer text "Select a destination for {0}:" is the format; once it is
            // replaced, the label no longer holds a placeholder for a later call.
            labelDescription.Text = String.Format(CultureInfo.CurrentCulture, labelDescription.Text, contentName);

            // open dialog
            return base.ShowDialog();
        }

        #region Private Event Handlers

        private void linkLabelFolderPath_Click(object sender, EventArgs e)
        {
            // The picker starts on the current destination and is disposed on exit; only an OK
            // result changes the destination and the shown path.
            using (SelectFolderForm form = new SelectFolderForm())
            {
                form.SelectedFolder = destinationFolder;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    destinationFolder = form.SelectedFolder;
                    linkLabelFolderPath.Text = Utils.FormatPathString(destinationFolder.Path);

                }
            }

        }

        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void menuItemMove_Click(object sender, EventArgs e)
        {
            // Closing the form with OK runs the move in MoveItemForm_Closing.
            DialogResult = DialogResult.OK;
        }

        private void MoveItemForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancel does nothing, and choosing the folder the item is already in returns before
            // any library call.
            if (DialogResult != DialogResult.OK)
                return;

            // if no movement, just exit
            if (CurrentLocation == destinationFolder)
                return;

            // call the library method and show a messagebox on failure
            string errorString = null;
            // Each branch returns on success; otherwise it picks the error text. A folder move
            // passes only the destination, while device and sequence moves also pass
            // CurrentLocation.
            switch (Item.SelectedType)
            {
                case SelectedType.Folder:
                    if (ServiceMgr.Instance.Library.MoveFolder(((Folder)Item.Contents), destinationFolder))
                        return;
                    errorString = Properties.Resources.MoveItemForm_Error_Move;
                    break;
                case SelectedType.Device:
                    if (ServiceMgr.Instance.Library.MoveDevice((Device)Item.Contents, CurrentLocation, destinationFolder))
                        return;
                    errorString = Properties.Resources.Database_Device_DontExist;
                    break;
                case SelectedType.Sequence:
                    if (ServiceMgr.Instance.Library.MoveSequence(((Sequence)Item.Contents), CurrentLocation, destinationFolder))
                        return;
                    errorString = Properties.Resources.Database_Sequence_DontExist;
                    break;
            }
            MessageBox.Show(errorString, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            // Cancelling the close keeps the dialog open after the error, so the user can choose
            // another folder or press Cancel.
            e.Cancel = true;
        }

        #endregion

        #region Designer Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the layout, including the {0} description template, the link's Click handler and
        /// the Closing handler.
        /// </summary>
        private void InitializeComponent()
        {
            mainMenu = new MainMenu();
            menuItemMove = new MenuItem();
            menuItemCancel = new MenuItem();
            labelDescription = new Label();
            linkLabelFolderPath = new LinkLabel();
            labelFolderPath = new Label();
            SuspendLayout();
            //
            // mainMenu
            //
            mainMenu.MenuItems.Add(menuItemMove);
            mainMenu.MenuItems.Add(menuItemCancel);
            //
            // menuItemMove
            //
            menuItemMove.Text = "Move";
            menuItemMove.Click += new EventHandler(menuItemMove_Click);
            //
            // menuItemCancel
            //
            menuItemCancel.Text = "Cancel";
            menuItemCancel.Click += new EventHandler(menuItemCancel_Click);
            //
            // labelDescription
            //
            labelDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelDescription.Location = new Point(3, 3);
            labelDescription.Name = "labelDescription";
            labelDescription.Size = new Size(234, 21);
            labelDescription.Text = "Select a destination for {0}:";
            //
            // linkLabelFolderPath
            //
            linkLabelFolderPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            linkLabelFolderPath.Location = new Point(3, 38);
            linkLabelFolderPath.Name = "linkLabelFolderPath";
            linkLabelFolderPath.Size = new Size(210, 30);
            linkLabelFolderPath.TabIndex = 0;
            linkLabelFolderPath.Text = "/all/devices/";
            linkLabelFolderPath.Click += new EventHandler(linkLabelFolderPath_Click);
            //
            // labelFolderPath
            //
            labelFolderPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelFolderPath.Location = new Point(3, 24);
            labelFolderPath.Name = "labelFolderPath";
            labelFolderPath.Size = new Size(234, 14);
            labelFolderPath.Text = "Folder path:";
            //
            // MoveItemForm
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            ClientSize = new Size(240, 268);
            Controls.Add(linkLabelFolderPath);
            Controls.Add(labelFolderPath);
            Controls.Add(labelDescription);
            Menu = mainMenu;
            Name = "MoveItemForm";
            Text = "Move";
            Closing += new CancelEventHandler(MoveItemForm_Closing);
            ResumeLayout(false);
        }

        #endregion

    }
}
