/*
 * List box that draws each device of a sequence as a camera icon followed by its local name, and
 * lets the caller add, remove and reorder devices. Each change edits Items and then goes through
 * ReloadView to rebuild and repaint the list. SelectedItem mirrors the item at SelectedIndex and
 * is kept in step by the SelectedIndexChanged handler; the remove and move methods read it.
 * Painting goes into an off-screen image, which is copied inside the one-pixel border drawn by
 * OnPaintBackground.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MobileMonitor.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using MobileMonitor.Settings;
using System.Resources;
using MobileMonitor.Process;

namespace MobileMonitor.UI
{
    public class SequenceListControl : OwnerDrawnListBox
    {
        /// <summary>
        /// Icon picked for the current dpi; it is replaced on each paint and released in Dispose.
        /// </summary>
        private Bitmap deviceBmp;
        private IContainer components;

        /// <summary>
        /// Item at SelectedIndex, or null when nothing is selected; only
        /// SequenceList_SelectedIndexChanged sets it.
        /// </summary>
        public Item SelectedItem { get; private set; }

        /// <summary>
        /// Starts with no selection. The handler is attached after SelectedIndex is set to -1, so
        /// SelectedItem keeps its null default.
        /// </summary>
        public SequenceListControl()
        {
            this.InitializeComponent();
            this.ItemHeight = Utils.MeasureFontHeight(this, 1.3);
            this.SelectedIndex = -1;
            this.SelectedIndexChanged += new EventHandler(this.SequenceList_SelectedIndexChanged);
        }

        /// <summary>
        /// Appends the device at the end and redraws, leaving the selection as it was.
        /// </summary>
        public void AddDevice(Device device)
        {
            Items.Add(new Item(device));
            ReloadView();
        }

        /// <summary>
        /// Does nothing when no item is selected. The index stays, so SelectedItem is taken again
        /// from the items that are left.
        /// </summary>
        public void RemoveSelectedDevice()
        {
            if (this.SelectedItem != null)
            {
                Items.Remove(this.SelectedItem);
                // With [A, B, C] and B at index 1, removing B leaves the index at 1, so
                // SelectedItem becomes C. Removing the last item leaves the index past the end, so
                // SelectedItem becomes null.
                this.SequenceList_SelectedIndexChanged(this, EventArgs.Empty);
                this.ReloadView();
            }
        }

        /// <summary>
        /// Swaps the selected item with the one above it and moves the index along. With [A, B, C]
        /// and B selected, the list becomes [B, A, C] with index 0. The top item stays where it is.
        /// </summary>
        public void MoveSelectedDeviceUp()
        {
            if (this.SelectedItem != null && this.SelectedIndex > 0)
            {
                Items[this.SelectedIndex] = Items[this.SelectedIndex - 1];
                Items[this.SelectedIndex - 1] = this.SelectedItem;
                this.SelectedIndex--;
                this.ReloadView();
            }
        }

        /// <summary>
        /// Mirror of MoveSelectedDeviceUp; the bottom item stays where it is.
        /// </summary>
        public void MoveSelectedDeviceDown()
        {
            if (this.SelectedItem != null && this.SelectedIndex < Items.Count - 1)
            {
                Items[this.SelectedIndex] = Items[this.SelectedIndex + 1];
                Items[this.SelectedIndex + 1] = this.SelectedItem;
                this.SelectedIndex++;
                this.ReloadView();
            }
        }

        /// <summary>
        /// Any index outside the list, such as -1, clears SelectedItem.
        /// </summary>
        private void SequenceList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.SelectedIndex < 0 || this.SelectedIndex >= Items.Count)
            {
                this.SelectedItem = null;
            }
            else
            {
                this.SelectedItem = Items[this.SelectedIndex];
            }
        }

        #region PaintEvent

        /// <summary>
        /// Draws only a one-pixel frame in the fore colour; OnPaint fills the inside.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (Pen aPen = new Pen(this.ForeColor))
            {
                e.Graphics.DrawRectangle(aPen, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
            }
        }

        /// <summary>
        /// Paints the visible rows, DrawCount of them from the scroll bar's value, into the
        /// off-screen image and copies it in at (1, 1) inside the frame. A row counts as selected
        /// by its place in SelectedItems when SelectMultiple is set, and by SelectedIndex
        /// otherwise.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (Graphics offScreen = Graphics.FromImage(this.OffScreen))
            using (ImageAttributes ia = new ImageAttributes())
            {
                // The text starts 23 pixels in at 96 dpi and scales with the dpi: 131 dpi gives 31,
                // past the 24-pixel icon, and 192 dpi gives 46.
                int x = (int)(23 * this.AutoScaleDimensions.Width / 96);
                int y = 0;

                using (SolidBrush aBrush = new SolidBrush(this.BackColor))
                {
                    offScreen.FillRectangle(aBrush, this.ClientRectangle);
                }
                // Pixels in the window colour are skipped when icons are drawn, so the row's
                // background shows through.
                ia.SetColorKey(SystemColors.Window, SystemColors.Window);

                // The icon is loaded again on each paint, so the one loaded before is released.
                if (this.deviceBmp != null)
                {
                    this.deviceBmp.Dispose();
                }

                // The icon size follows the dpi: 16 pixels at 96, 24 at 131, 32 at 192, and 16 at
                // any other value.
                if (this.AutoScaleDimensions.Height == 96)
                {
                    this.deviceBmp = MobileMonitor.Properties.Resources.AMM_camera16x16;
                }
                else if (this.AutoScaleDimensions.Height == 131)
                {
                    this.deviceBmp = MobileMonitor.Properties.Resources.AMM_camera24x24;
                }
                else if (this.AutoScaleDimensions.Height == 192)
                {
                    // 32x32 icons
                    this.deviceBmp = MobileMonitor.Properties.Resources.AMM_camera32x32;
                }
                else
                {
                    // default
                    this.deviceBmp = MobileMonitor.Properties.Resources.AMM_camera16x16;
                }

                for (int itemIndex = this.VerticalScrollBar.Value; itemIndex < this.VerticalScrollBar.Value + this.DrawCount; itemIndex++)
                {
                    Color brushColor;

                    if ((this.SelectedItems.Contains(this.Items[itemIndex]) && this.SelectMultiple) || (this.SelectedIndex == itemIndex && !SelectMultiple))
                    {
                        //Paint Background
                        this.PaintSelectedItem(offScreen, y);
                        using (Pen aPen = new Pen(SystemColors.Window, 3.0F))
                        {
                            // A 3-pixel line in the window colour along the row's lower edge
                            // separates the highlighted row from the next.
                            offScreen.DrawLine(aPen, 0, y + this.ItemHeight, this.ClientSize.Width - (this.VerticalScrollBar.Visible ? this.VerticalScrollBar.Width : 1) - 1, y + this.ItemHeight);
                        }
                        brushColor = SystemColors.HighlightText;
                    }
                    else
                    {
                        brushColor = this.ForeColor;
                    }

                    // Paint Icon
                    DrawIcon(offScreen, y, this.deviceBmp, ia);

                    // Paint Text
                    using (SolidBrush aBrush = new SolidBrush(brushColor))
                    {
                        // Each item's Contents is cast to Device to get the name shown.
                        offScreen.DrawString(((Device)this.Items[itemIndex].Contents).LocalName, this.Font, aBrush, x, y + 3);
                    }

                    y += this.ItemHeight;
                }
                e.Graphics.DrawImage(this.OffScreen, 1, 1);
            }
        }
        /// <summary>
        /// Draws the whole bitmap at its own size, 5 pixels from the left and 2 below the row's
        /// top, with the colour key applied.
        /// </summary>
        private static void DrawIcon(Graphics offScreen, int itemTop, Bitmap bitmapToDraw, ImageAttributes ia)
        {
            Rectangle rcDest = new Rectangle(5, itemTop + 2, bitmapToDraw.Width, bitmapToDraw.Height);
            Rectangle rcSrc = new Rectangle(0, 0, bitmapToDraw.Width, bitmapToDraw.Height);

            offScreen.DrawImage(bitmapToDraw, rcDest, rcSrc.X, rcSrc.Y, rcSrc.Width, rcSrc.Height, GraphicsUnit.Pixel, ia);
        }

        /// <summary>
        /// Highlights the row's full height and stops short of the scroll bar when it is shown.
        /// </summary>
        private void PaintSelectedItem(Graphics offScreen, int itemTop)
        {
            using (SolidBrush aBrush = new SolidBrush(SystemColors.Highlight))
            {
                offScreen.FillRectangle(aBrush, 0, itemTop, this.ClientSize.Width - (this.VerticalScrollBar.Visible ? this.VerticalScrollBar.Width : 2), this.ItemHeight);
            }
        }


        #endregion
        #region Private methods

        /// <summary>
        /// Calls the base list's UpdateItemList, then repaints at once.
        /// </summary>
        private void ReloadView()
        {
            this.UpdateItemList();
            this.Refresh();
        }

        /// <summary>
        /// Also releases the last icon that OnPaint loaded.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            if (disposing && this.deviceBmp != null)
            {
                this.deviceBmp.Dispose();
                this.deviceBmp = null;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.Dpi;
        }

        #endregion
    }
}
