using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using MobileMonitor.Data;
using MobileMonitor.Process;
using MobileMonitor.Properties;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace MobileMonitor.UI
{
    /// <summary>
    /// This class allows the navigagtion within the user database Library
    /// </summary>
    public class LibraryBox : OwnerDrawnListBox
    {
        /// <summary>
        /// Upper text length for folder and sequence names while renaming; device names are limited
        /// to 14 characters in ShowRename.
        /// </summary>
        private static readonly int maxLength = 250;

        private System.ComponentModel.IContainer components;
        #region Properties

        /// <summary>
        /// User Database Library
        /// </summary>
        public DeviceDatabase Library { get; set; }

        /// <summary>
        /// The folder in which the user is currently
        /// </summary>
        public Folder CurrentFolder { get; set; }

        public Item SelectedItem { get; private set; }

        /// <summary>
        /// These three dereference SelectedItem, so read them only after checking that SelectedItem
        /// is not null. Each returns null when the contents are of another type.
        /// </summary>
        public Device SelectedDevice { get { return SelectedItem.Contents as Device; } }
        public Sequence SelectedSequence { get { return SelectedItem.Contents as Sequence; } }
        public Folder SelectedFolder { get { return SelectedItem.Contents as Folder; } }

        public ViewMode View { get; set; }

        public bool Renaming { get; private set; }

        public string CurrentPath
        {
            get { return CurrentFolder.Path; }
        }


        #endregion

        #region Bitmaps used for drawing components icons
        private Bitmap folderBmp;
        private Bitmap deviceBmp;
        private Bitmap sequenceBmp;
        #endregion

        private string oldName;
        private TextBox textBoxChangeName;
        private InputPanel inputPanel;

        #region Events
        /// <summary>
        /// Occurs everytime the current path is changed
        /// </summary>
        public event EventHandler<EventArgs> PathChanged;

        /// <summary>
        /// Occurs everytime the rename mode is enabled or disabled
        /// </summary>
        public event EventHandler<EventArgs> RenameEnabled;
        #endregion

        #region Constructors [1]
        /// <summary>
        /// Initializes a new instance of the LibraryBox class.
        /// Set the default sort order to "name".
        /// Reinitialize the list and shows all the devices and sequence inside the singleton library (from the ServiceManager)
        /// Loads bitmaps.
        /// Sets the height of the Listbox items.
        /// Sets the scrollbar.
        /// </summary>
        public LibraryBox()
        {
            // Library must be set before SetDirectory, which reads it through FindDevice and
            // FindSequence.
            this.Library = ServiceMgr.Instance.Library;
            this.SortOrder = SortParameter.Name;

            this.ItemsComparer.CurrentSortParameter = SortParameter.Name;

            this.Renaming = false;
            this.oldName = string.Empty;

            // The SelectedIndexChanged handler is only attached in InitializeComponent, so this
            // does not update SelectedItem; it stays null.
            this.SelectedIndex = -1;

            // LoadBitmaps reads AutoScaleDimensions as it stands here; InitializeComponent assigns
            // it only afterwards.
            this.LoadBitmaps();

            this.InitializeComponent(); // Before SetDirectory, whose scroll handler reads textBoxChangeName

            // Listenning for scrollUp and scrollDown
            this.VerticalScrollBar.ValueChanged += new EventHandler(VScrollBar_ValueChanged);

            // Rows are about 1.3 font heights tall, so a 16-pixel font gives rows of roughly 21
            // pixels.
            this.ItemHeight = Utils.MeasureFontHeight(this, 1.3);

            // This runs after ItemHeight is set, which UpdateItemList divides by, and before any
            // PathChanged subscriber exists, so the PathChanged raised here reaches nobody.
            this.SetDirectory(this.Library.Root);

            // inputPanel stays null on other platforms, which is why ShowRename and HideRename
            // test it before use.
            if (PlatformInfo.IsPocketPC())
            {
                this.inputPanel = new InputPanel();
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Sorts the items within the current folder (according to the "SortOrder" property)
        /// </summary>
        public void Sort()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // The comparer is reassigned only when SortOrder differs from the parameter it already
            // uses.
            if (this.ItemsComparer.CurrentSortParameter != this.SortOrder)
            {
                this.ItemsComparer.CurrentSortParameter = this.SortOrder;
            }

            // Redraw is held off during the sort and released with EndUpdate and ResumeLayout in
            // reverse order.
            this.SuspendLayout();
            this.BeginUpdate();
            Items.Sort(this.ItemsComparer);
            this.EndUpdate();
            this.Refresh();
            this.ResumeLayout();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        /// <summary>
        /// Bring up the Move dialog box.
        /// If a move has been done, reload folder and save databse
        /// </summary>
        public void Move()
        {
            // With no selection the Move dialog is never shown.
            if (this.SelectedItem == null)
                return;

            using (MoveItemForm f = new MoveItemForm())
            {
                f.Item = this.SelectedItem;
                f.CurrentLocation = this.CurrentFolder;

                if (f.ShowDialog() == DialogResult.OK)
                {
                    // The list is rebuilt from the library only when the dialog reports OK; a
                    // cancelled dialog saves nothing.
                    this.ReloadFolder();
                    ServiceMgr.Instance.Library.Save();
                }
            }
        }

        /// <summary>
        /// Deletes the selected folder/device/sequence
        /// </summary>
        public void DeleteSelected()
        {
            DialogResult res;

            // With no selection nothing is asked or deleted.
            if (this.SelectedItem == null)
                return;

            res = MessageBox.Show(Properties.Resources.Delete_Confirm, Properties.Resources.Delete_Confirm_Title,
                // show message with "Yes" and "No" buttons, default button is "Yes"
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Question,
                System.Windows.Forms.MessageBoxDefaultButton.Button1);

            if (res == DialogResult.Yes)
            {
                // Devices and sequences are removed from CurrentFolder only, while a folder is
                // passed alone to DeleteFolder.
                switch (this.SelectedItem.SelectedType)
                {
                    case SelectedType.Folder:
                        this.Library.DeleteFolder(this.SelectedItem.Contents as Folder);
                        break;
                    case SelectedType.Device:
                        this.Library.RemoveDevice(this.SelectedItem.Contents as Device, this.CurrentFolder);
                        break;
                    case SelectedType.Sequence:
                        this.Library.RemoveSequence(this.SelectedItem.Contents as Sequence, this.CurrentFolder);
                        break;
                }
                // Save runs before ReloadFolder, so the rebuilt list reflects the library as
                // saved.
                this.Library.Save();
                this.ReloadFolder();
                this.Refresh();
            }
        }

        /// <summary>
        /// Shows the textbox containing the selected item name for edition
        /// The renaming mode is now on.
        /// </summary>
        public void ShowRename()
        {
            // With no selection rename mode is never entered.
            if (this.SelectedItem == null)
                return;

            if (inputPanel != null)
            {
                this.inputPanel.Enabled = true;
            }
            // EnsureVisible runs first so the box's vertical position is taken after any scroll
            // that brings the row into view.
            this.EnsureVisible(this.SelectedIndex); // If the selected item is not visible

            this.textBoxChangeName.Top = this.DrawIndex * ItemHeight;
            switch (this.SelectedItem.SelectedType)
            {
                case SelectedType.Folder:
                    this.textBoxChangeName.MaxLength = LibraryBox.maxLength;
                    this.textBoxChangeName.Text = this.SelectedFolder.Name;
                    break;
                case SelectedType.Device:
                    this.textBoxChangeName.MaxLength = 14;
                    this.textBoxChangeName.Text = this.SelectedDevice.LocalName;
                    break;
                case SelectedType.Sequence:
                    this.textBoxChangeName.MaxLength = LibraryBox.maxLength;
                    this.textBoxChangeName.Text = this.SelectedSequence.Name;
                    break;
                default: break;
            }
            this.oldName = this.textBoxChangeName.Text;


            // Width is 1.25 times the measured text, at least 100 and at most the control width
            // less 50. Text measuring 120 gives 150; on a 200-wide control the cap is 150.
            this.textBoxChangeName.Width = (int)Math.Min((Math.Max(1.25 * Utils.MeasureFontWidth(this, this.textBoxChangeName.Text), 100)), this.Width - 50);
            // Starts right of the icon column, which is drawn at x = 5.
            this.textBoxChangeName.Left = 35;

            this.textBoxChangeName.SelectAll();
            this.textBoxChangeName.Enabled = true;
            this.textBoxChangeName.Visible = true;
            this.textBoxChangeName.Focus();

            // Renaming is set before RenameEnabled is raised so handlers see the new state, and
            // OnPaint uses it to skip the highlight and the text under the box.
            this.Renaming = true; // FONDAMENTAL MEMBER VARIABLE
            this.OnRenameEnabled(this, System.EventArgs.Empty);
            Refresh();
        }
        /// <summary>
        /// Hides the textbox containing the selected item name for edition
        /// The renaming mode is now off.
        /// If the "Save" button has been pressed, renaming is done
        /// (depending of the slected item contents "SelectedType")
        /// </summary>
        /// <param name="isSaving">True if the renaming has to be done.</param>
        public void HideRename(bool isSaving)
        {
            // Empty text never saves; the box is still hidden and rename mode still ends below.
            if ((this.SelectedItem != null) && this.Renaming &&
                (this.textBoxChangeName.Text.Length > 0))
            {
                if (isSaving)
                {
                    // Cleared before any MessageBox can take focus: LostFocus calls
                    // HideRename(true) whenever Renaming is true, so leaving it set would commit
                    // the rename a second time.
                    this.Renaming = false;
                    switch (this.SelectedItem.SelectedType)
                    {
                        case SelectedType.Folder:
                            // EditFolder returning false means the name was rejected as not
                            // unique; the library is still saved afterwards.
                            if (!this.Library.EditFolder(this.SelectedFolder, this.textBoxChangeName.Text))
                            {
                                MessageBox.Show(Properties.Resources.LibraryBox_Rename_NotUniqueName,
                                    Properties.Resources.Rename,
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                            }
                            break;
                        case SelectedType.Device:
                            // Device and sequence names are changed on the object first, then
                            // pushed to the library.
                            this.SelectedDevice.LocalName = this.textBoxChangeName.Text;
                            this.Library.UpdateDevice(this.SelectedDevice);
                            break;
                        case SelectedType.Sequence:
                            this.SelectedSequence.Name = this.textBoxChangeName.Text;
                            this.Library.UpdateSequence(this.SelectedSequence);
                            break;
                    }
                    this.Library.Save();
                }
            }

            if (inputPanel != null)
            {
                this.inputPanel.Enabled = false;
            }
            this.textBoxChangeName.Visible = false;
            // Renaming is cleared before RenameEnabled is raised, as in ShowRename, so handlers
            // see the new state.
            this.Renaming = false; // FONDAMENTAL MEMBER VARIABLE
            // Under Mono a hidden box keeps the focus, and the list's Focus(), also after a tap or
            // a dialog, hands it on to the box while the box is enabled; so the box stays disabled
            // until ShowRename, and the list takes back the focus the box kept. Renaming is
            // already cleared, so the LostFocus this raises saves nothing.
            this.textBoxChangeName.Enabled = false;
            if (this.textBoxChangeName.Focused)
            {
                this.Focus();
            }
            this.OnRenameEnabled(this, System.EventArgs.Empty);
        }
        /// <summary>
        /// Restores the previous name and leaves the renaming mode without saving
        /// </summary>
        public void CancelRename()
        {
            if (this.Renaming)
            {
                // Restoring the old text first means a commit triggered while hiding, such as
                // LostFocus calling HideRename(true) while Renaming is still true, writes back the
                // unchanged name.
                this.textBoxChangeName.Text = this.oldName;
                this.HideRename(false);
            }
        }
        /// <summary>
        /// sets the current directory to the parent of the current folder
        /// </summary>
        /// <returns>true if the current folder has a parent</returns>
        public bool GoUp()
        {
            // A folder without a parent is treated as the root: nothing changes and false is
            // returned.
            if (this.CurrentFolder.Parent != null)
            {
                this.SetDirectory(this.CurrentFolder.Parent);
                return true;
            }
            return false;
        }
        /// <summary>
        /// sets the current directory to the current folder
        /// </summary>
        public void ReloadFolder()
        {
            this.SetDirectory(this.CurrentFolder);
        }
        /// <summary>
        /// changes the current directory to the specified one.
        /// Empties the Items list.
        /// Displays the folders and devices/sequences according to the "ViewMode"
        /// </summary>
        /// <param name="theSelectedFolder">the folder in which the user will be</param>
        public void SetDirectory(Folder theSelectedFolder)
        {
            // A null folder is ignored: list, path and selection stay as they were.
            if (theSelectedFolder != null)
            {
                this.CurrentFolder = theSelectedFolder;
                this.Items.Clear();
                // Directory shows subfolders only, Devices adds devices, All adds sequences as
                // well; any other view leaves the list empty.
                switch (this.View)
                {
                    case ViewMode.Directory:
                        theSelectedFolder.Subfolders.ForEach(
                            delegate(Folder folder)
                            {
                                this.Items.Add(new Item(folder));
                            });
                        break;
                    case ViewMode.Devices:

                        theSelectedFolder.Subfolders.ForEach(
                            delegate(Folder folder) { 
                                this.Items.Add(new Item(folder)); 
                            });
                        theSelectedFolder.Devices.ForEach(
                            delegate(string device) 
                            { 
                                // Folders hold device keys as strings and sequences as Guids; each
                                // item wraps whatever the library lookup returns.
                                this.Items.Add(new Item(this.Library.FindDevice(device))); 
                            });
                        break;
                    case ViewMode.All:

                        theSelectedFolder.Subfolders.ForEach(
                          delegate(Folder folder)
                          {
                              this.Items.Add(new Item(folder));
                          });
                        theSelectedFolder.Devices.ForEach(
                          delegate(string device)
                          {
                              this.Items.Add(new Item(this.Library.FindDevice(device)));
                          });
                        theSelectedFolder.Sequences.ForEach(
                          delegate(Guid sequence)
                          {
                              this.Items.Add(new Item(this.Library.FindSequence(sequence)));
                          });
                        break;
                    default: break;
                }
                this.UpdateItemList();
                // Clearing the selection after the rebuild resets SelectedItem to null through the
                // SelectedIndexChanged handler.
                this.SelectedIndex = -1;

                // Sort runs after the selection reset, so no selection follows an item to its new
                // position.
                this.Sort();
                this.Refresh();

                // Has path changed ?
                this.OnPathChanged(this, System.EventArgs.Empty);
            }
        }
        /// <summary>
        /// Add the specified device within the currentLocation folder
        /// </summary>
        /// <param name="theDevice">device to add.</param>
        /// <param name="currentFolder">the folder in which the user will be</param>
        public bool AddDevice(Device theDevice, Folder currentFolder)
        {
            // Only the library is changed; the shown list is not reloaded here.
            return Library.AddDevice(theDevice, currentFolder);
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Ensures that consistent behavior occurs
        /// </summary>
        private void VScrollBar_ValueChanged(object sender, EventArgs e)
        {
            // Only a rename whose box still has focus is committed; the check on Renaming avoids a
            // second HideRename.
            if (this.textBoxChangeName.Focused && this.Renaming)
            {
                this.HideRename(true);
            }
        }
        #endregion

        #region Handlers Overloading
        /// <summary>
        /// Ensures that consistent behavior occurs
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Mouse presses are swallowed while renaming, so the selection cannot move away from
            // the item being renamed.
            if (!this.Renaming)
            {
                base.OnMouseDown(e);
            }
        }
        /// <summary>
        /// Raises the OnPathChanged event
        /// </summary>
        protected virtual void OnPathChanged(object sender, EventArgs e)
        {
            if (this.PathChanged != null)
            {
                this.PathChanged(sender, e);
            }
        }
        /// <summary>
        /// Raises the OnRenameEnabled event
        /// </summary>
        protected virtual void OnRenameEnabled(object sender, EventArgs e)
        {
            if (this.RenameEnabled != null)
            {
                this.RenameEnabled(sender, e);
            }
        }
        /// <summary>
        /// Ensures that the SelectedItem is correctly initialized
        /// </summary>
        private void LibraryBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any index outside the item range, including -1, leaves SelectedItem null.
            if (this.SelectedIndex >= 0 && this.SelectedIndex < this.Items.Count)
            {
                this.SelectedItem = this.Items[this.SelectedIndex];
            }
            else
            {
                this.SelectedItem = null;
            }
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Only a one-pixel border is drawn here; the interior comes from OnPaint, which blits
            // the buffer at (1, 1) inside it.
            using (System.Drawing.Pen borderPen = new System.Drawing.Pen(this.ForeColor))
                e.Graphics.DrawRectangle(borderPen, 
                    0, 0, 
                    this.ClientSize.Width - 1, 
                    this.ClientSize.Height - 1);
        }

        /// <summary>
        /// Has to be overriden in order to draw items correctly
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (Graphics g = Graphics.FromImage(OffScreen))
            using (ImageAttributes ia = new ImageAttributes())
            {
                Color color;
                // The text starts 23 pixels in at 96 dpi and scales with the dpi: 131 gives 31, past
                // the 24-pixel icon, and 192 gives 46.
                int left = (int)(23 * this.AutoScaleDimensions.Width / 96f);
                int itemTop = 0;

                Bitmap bitmapToDraw;

                // First clear the buffer by drawing a filled rectangle
                // at the size of the client area
                using (SolidBrush backBrush = new SolidBrush(this.BackColor))
                    g.FillRectangle(backBrush, this.ClientRectangle);

                // Define transparent color
                ia.SetColorKey(SystemColors.Window, SystemColors.Window);

                // Only rows from the first visible index, the scroll bar value, through DrawCount
                // rows are drawn, each one ItemHeight below the last.
                for (int i = VerticalScrollBar.Value;
                    i < VerticalScrollBar.Value + DrawCount;
                    itemTop = itemTop + ItemHeight, i++)
                {
                    // && binds tighter than ||: a row is highlighted if it is in SelectedItems
                    // with SelectMultiple on, or if it is SelectedIndex. Rename mode shows no
                    // highlight.
                    if (!this.Renaming &&
                        (SelectedItems.Contains(Items[i]) && SelectMultiple || SelectedIndex == i))
                    {
                        PaintSelectedItem(g, itemTop);

                        // Add space between selected items and everything else.
                        using (System.Drawing.Pen gapPen = new System.Drawing.Pen(SystemColors.Window, 3))
                            g.DrawLine(
                                gapPen,
                                0,
                                itemTop + ItemHeight,
                                this.ClientSize.Width - (this.VerticalScrollBar.Visible ? this.VerticalScrollBar.Width : 1) - 1,
                                itemTop + ItemHeight);

                        color = SystemColors.HighlightText;
                    }
                    else
                    {
                        color = this.ForeColor;
                    }

                    // Now the item for folder, sequence or device
                    switch (this.Items[i].SelectedType)
                    {
                        case SelectedType.Folder:
                            bitmapToDraw = this.folderBmp;
                            break;
                        case SelectedType.Device:
                            bitmapToDraw = this.deviceBmp;
                            break;
                        case SelectedType.Sequence:
                            bitmapToDraw = this.sequenceBmp;
                            break;
                        default:
                            bitmapToDraw = this.deviceBmp;
                            break;
                    }
                    DrawIcon(g, itemTop, bitmapToDraw, ia);

                    // The renamed row's text is not drawn, so it does not show through behind the
                    // edit box.
                    if (!this.Renaming || this.SelectedIndex != i)
                    {
                        SolidBrush textBrush = new SolidBrush(color);
                        switch (this.Items[i].SelectedType)
                        {
                            case SelectedType.Folder:
                                g.DrawString(((Folder)this.Items[i].Contents).Name, // Draw the text string.
                                    this.Font, // Set the current font.
                                    textBrush, // Set the text color to the forecolor. 
                                    left, // Set the left-most position.
                                    itemTop + 3); // Center string vertically in the item.
                                break;
                            case SelectedType.Device:
                                g.DrawString(((Device)this.Items[i].Contents).LocalName, // Draw the text string.
                                    this.Font, // Set the current font.
                                    textBrush, // Set the text color to the forecolor. 
                                    left, // Set the left-most position.
                                    itemTop + 3); // Center string vertically in the item.
                                break;
                            case SelectedType.Sequence:
                                g.DrawString(((Sequence)this.Items[i].Contents).Name, // Draw the text string.
                                    this.Font, // Set the current font.
                                    textBrush, // Set the text color to the forecolor. 
                                    left, // Set the left-most position.
                                    itemTop + 3); // Center string vertically in the item.
                                break;
                            default: break;
                        }
                        textBrush.Dispose();
                    }
                }

                // Draw the entire buffer to the screen
                e.Graphics.DrawImage(OffScreen, 1, 1);
            }
        }
        #endregion
        #region Gui Events
            /// <summary>
        /// Ensures that renaming is disabled when the textbox loses the focus
        /// </summary>
        private void textBoxChangeName_LostFocus(object sender, System.EventArgs e)
        {
            if (this.Renaming)
            {
                this.HideRename(true);
            }
        }
        #endregion
        #region Drawing Private Methods
       private static void DrawIcon(Graphics offScreen, int itemTop, Bitmap bitmapToDraw, ImageAttributes ia)
        {
            // Icons are drawn at their own pixel size, 5 pixels from the left edge and 2 pixels
            // below the row top.
            Rectangle destRect = new Rectangle(5, itemTop + 2, 
                bitmapToDraw.Width, bitmapToDraw.Height);

            Rectangle r = new Rectangle(0, 0, bitmapToDraw.Width, bitmapToDraw.Height);

            offScreen.DrawImage(bitmapToDraw, destRect, r.X, r.Y, r.Width,
                r.Height, GraphicsUnit.Pixel, ia);
        }
        /// <summary>
        /// Paints selected item
        /// </summary>
        private void PaintSelectedItem(Graphics offScreen, int itemTop)
        {
            // Fill in the entire item for selected items in color Highlight
            using (SolidBrush highlightBrush = new SolidBrush(SystemColors.Highlight))
                offScreen.FillRectangle(
                    highlightBrush, 
                    0, // starts at the very left
                    itemTop, // top of the window + lastItemTop
                    ClientSize.Width - (this.VerticalScrollBar.Visible ? this.VerticalScrollBar.Width : 2),
                    ItemHeight);
        }
        /// <summary>
        /// Load Bitmaps used to represent devices, folders and sequences
        /// </summary>
        private void LoadBitmaps()
        {
            // Icon size follows AutoScaleDimensions: 96 gives 16-pixel icons, 131 gives 22 or 24,
            // 192 gives 32, and any other value falls back to 16.
            if (this.AutoScaleDimensions.Height == 96)
            {
                this.folderBmp = Properties.Resources.FolderClosed_16;
                this.deviceBmp = Properties.Resources.AMM_camera16x16;
                this.sequenceBmp = Properties.Resources.AMM_sequence16x16;
            }
            else
                if (this.AutoScaleDimensions.Height == 131)
                {
                    this.folderBmp = Properties.Resources.FolderClosed_22;
                    this.deviceBmp = Properties.Resources.AMM_camera24x24;
                    this.sequenceBmp = Properties.Resources.AMM_sequence24x24;
                }
                else
                    if (this.AutoScaleDimensions.Height == 192)
                    {
                        this.folderBmp = Properties.Resources.FolderClosed_32;
                        this.deviceBmp = Properties.Resources.AMM_camera32x32;
                        this.sequenceBmp = Properties.Resources.AMM_sequence32x32;
                    }
                    else
                    {
                        this.folderBmp = Properties.Resources.FolderClosed_16;
                        this.deviceBmp = Properties.Resources.AMM_camera16x16;
                        this.sequenceBmp = Properties.Resources.AMM_sequence16x16;
                    }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing && (this.folderBmp != null))
            {
                this.folderBmp.Dispose();
                this.folderBmp = null;
            }
            if (disposing && (this.deviceBmp != null))
            {
                this.deviceBmp.Dispose();
                this.deviceBmp = null;
            }
            if (disposing && (this.sequenceBmp != null))
            {
                this.sequenceBmp.Dispose();
                this.sequenceBmp = null;
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Initializes component used to edit a device name directly within the PocketPC device.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxChangeName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            //
            // textBoxChangeName
            // 
            this.textBoxChangeName.Location = new System.Drawing.Point(25, 67);
            this.textBoxChangeName.Name = "textBoxChangeName";
            this.textBoxChangeName.Size = new System.Drawing.Size(100, 21);
            this.textBoxChangeName.TabIndex = 0;
            this.textBoxChangeName.Visible = false;
            this.textBoxChangeName.LostFocus += new EventHandler(this.textBoxChangeName_LostFocus);
            //
            // LibraryBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.textBoxChangeName);
            this.Name = "LibraryBox";
            this.SelectedIndexChanged += new EventHandler(this.LibraryBox_SelectedIndexChanged);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
