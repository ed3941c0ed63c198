/*
 * Shows discovered devices as an owner-drawn list. Each row has the device's LocalName in bold
 * and, under it in a smaller font, one detail field chosen by InfoText, plus a padlock bitmap when
 * the device status is not Ok. The constructor sorts by name, sizes each row at 2.2 text lines
 * from the measured font height, and picks a padlock bitmap and text offset that match the screen
 * DPI. OnPaint draws the visible rows, starting at the scroll position, into the inherited
 * off-screen bitmap. The click and key-up handlers copy the selected row's device into
 * SelectedDevice, and Sort reorders Items with the inherited comparer.
 */
namespace MobileMonitor.UI
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;

	using System.Windows.Forms;

	using MobileMonitor.Data;
    using MobileMonitor.Process;
    using MobileMonitor.Settings;

    public class DevicesListControl : OwnerDrawnListBox
    {
        #region CONSTANT DATA
        /// <summary>
        /// Point size of the bold name font; the info line uses one point less.
        /// </summary>
        private static readonly int FONT_SIZE = 9;
        #endregion

        #region fields
        /// <summary>
        /// Left x of both text lines in each row, set by LoadBitmaps to leave room for the padlock:
        /// 17, 26 or 35 pixels depending on DPI.
        /// </summary>
        private int drawOffset;
        /// <summary>
        /// Height of one text line in pixels; the info line is drawn this far below the name line,
        /// and ItemHeight is derived from it.
        /// </summary>
        private int textHeight;
        /// <summary>
        /// Padlock drawn on rows whose device status is not Ok; sized for the DPI and disposed in
        /// Dispose.
        /// </summary>
        private Bitmap bmpLock;
        /// <summary>
        /// Chooses which device field GetInfoText returns for each row's second line during paint.
        /// </summary>
        private DeviceListDisplayInfo infoText;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region constructors
        public DevicesListControl()
        {
            InitializeComponent();
            SortOrder = SortParameter.Name;
            // Assigning the comparer's own parameter turns it to ascending, as LibraryBox does.
            ItemsComparer.CurrentSortParameter = SortParameter.Name;
            // Until a form assigns its own choice, the second line shows serial numbers.
            InfoText = Settings.DeviceListDisplayInfo.SerialNumber;
            // LoadBitmaps reads CurrentAutoScaleDimensions, which follows the Dpi AutoScaleMode
            // set in InitializeComponent, so it runs after it.
            LoadBitmaps();
            this.textHeight = Utils.MeasureFontHeight(this, 1);
            // Each row holds two text lines plus spacing: with a 13-pixel line, ItemHeight is
            // (int)(13 * 2.2) = 28.
            this.ItemHeight = (int)(this.textHeight * 2.2);
        }
        #endregion

        #region methods
        /// <summary>
        /// Reorders Items inside BeginUpdate/EndUpdate and then repaints once, with a wait cursor
        /// shown while it works.
        /// </summary>
        public void Sort()
        {
            Cursor.Current = Cursors.WaitCursor;

            // The comparer is reassigned only when SortOrder differs from the parameter it already
            // uses, since assigning the same one again reverses the order.
            if (ItemsComparer.CurrentSortParameter != SortOrder)
                ItemsComparer.CurrentSortParameter = SortOrder;

            this.SuspendLayout();
            BeginUpdate();
            Items.Sort(ItemsComparer);
            EndUpdate();
            // Refresh comes after EndUpdate so that the new order is painted.
            this.Refresh();
            this.ResumeLayout();
            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region event handlers

        /// <summary>
        /// Draws only the border in ForeColor; OnPaint fills the interior. Nothing is drawn while
        /// the list is updating.
        /// </summary>
        protected override void
        OnPaintBackground(PaintEventArgs e)
        {
            if(IsUpdating)
                return;

            using (Pen borderPen = new Pen(ForeColor))
                e.Graphics.DrawRectangle(borderPen, 0, 0, ClientSize.Width-2, ClientSize.Height-1 );
        }

        protected override
        void OnPaint(PaintEventArgs e)
        {
            if(IsUpdating)
                return;

            // Rows are drawn into the OffScreen bitmap first and copied to the screen in one call,
            // which avoids flicker. The two fonts serve every row of the paint.
            using (Graphics offScreen = Graphics.FromImage(OffScreen))
            using (Font nameFont = new Font("Arial", FONT_SIZE, FontStyle.Bold))
            using (Font infoFont = new Font("Arial", FONT_SIZE-1, FontStyle.Regular))
            using (ImageAttributes attributeImage = new ImageAttributes())
            {

                // itemTop is the y of the current row's top in the off-screen bitmap; nextItemtop
                // is the y of the next text line, which starts one pixel below the row top.
                int itemTop = 0;
                int nextItemtop = 1;

                using (SolidBrush backBrush = new SolidBrush(BackColor))
                    offScreen.FillRectangle(backBrush, ClientRectangle);
                // Pixels in the Window color become transparent when the padlock is drawn with
                // attributeImage.
                attributeImage.SetColorKey(SystemColors.Window, SystemColors.Window);

                if(Items.Count > 0)
                {
                    // Only the rows in view are drawn: DrawCount rows starting at the scroll bar's
                    // Value, each placed ItemHeight below the one before.
                    for(int itemIndex = VerticalScrollBar.Value; itemIndex < VerticalScrollBar.Value + DrawCount;
                        itemIndex++)
                    {

                        Color itemColor = ForeColor;
                        Color splitterLineColor = SystemColors.GrayText;

                        // A row counts as selected when it is in SelectedItems in multi-select
                        // mode, or when it is SelectedIndex in single-select mode;
                        // DrawSelectedItem repeats this test.
                        if((this.SelectedItems.Contains(Items[itemIndex])  && this.SelectMultiple) ||
                            (this.SelectedIndex == itemIndex && !this.SelectMultiple) )
                        {
                            itemColor = SystemColors.HighlightText;
                            DrawSelectedItem(offScreen, SystemColors.Highlight, itemTop, itemIndex);

                            // When the next row is selected too, the line between the two
                            // highlighted rows is drawn in the Window color instead of gray.
                            if(SelectMultiple && this.SelectedItems.Count > 1 &&
                                itemIndex + 1 < Items.Count &&
                                this.SelectedItems.Contains(Items[itemIndex+1]) )
                            {
                                splitterLineColor = SystemColors.Window;
                            }
                        }
                        else if(this.SelectedIndex == itemIndex && SelectMultiple)
                        {
                            // In multi-select mode, a focused row that is not in SelectedItems
                            // gets only the dashed focus rectangle, because DrawSelectedItem's
                            // fill test fails for it.
                            DrawSelectedItem(offScreen, SystemColors.Highlight, itemTop, itemIndex);
                            itemColor = ForeColor;
                        }
                        else
                            itemColor = ForeColor;

                        // Bottom line
                        using (Pen splitterPen = new Pen(splitterLineColor))
                            offScreen.DrawLine(splitterPen, 0, itemTop + ItemHeight,
							                      ClientSize.Width - (VerticalScrollBar.Visible ? VerticalScrollBar.Width : 1) - 1,
							                      itemTop + ItemHeight);

                        Font fontToUse = nameFont;
                        SolidBrush itemBrush = new SolidBrush(itemColor);

                        // First line: the device's LocalName in the bold font, at drawOffset.
                        string textToDraw = ((Device)(Items[itemIndex].Contents)).LocalName;

                        DrawDeviceInfoText(true, offScreen, textToDraw,
                                          itemBrush, fontToUse,
                                          nextItemtop);

                        // Moves down one text line so the info text sits directly below the name.
                        nextItemtop += this.textHeight;

                     
                        fontToUse = infoFont;
                        // Second line: the field chosen by InfoText, in the smaller regular font.
                        textToDraw = GetInfoText(this.InfoText,itemIndex);

                        DrawDeviceInfoText(true, offScreen, textToDraw,
                                          itemBrush, fontToUse,
                                          nextItemtop);
                        itemBrush.Dispose();

                        // The padlock is placed a quarter of the row height below the row top,
                        // drawOffset/10 pixels from the left; at 96 DPI that is 17/10 = 1 pixel.
                        if(((Device)Items[itemIndex].Contents).DeviceStatus != DeviceStatus.Ok)
                        {
                            Rectangle bmpLockRect = new Rectangle(this.drawOffset/10,
                                itemTop + ItemHeight/4,
                                bmpLock.Width,
                                bmpLock.Height);
                            offScreen.DrawImage(bmpLock, bmpLockRect, 0, 0, bmpLock.Width, bmpLock.Height,
                                GraphicsUnit.Pixel, attributeImage);

                        }

                        // Moves to the next row; its name line starts one pixel below its top.
                        itemTop += ItemHeight;
                        nextItemtop = itemTop + 1;
                    }
                }

				// Draw offscreen image to screen
				e.Graphics.DrawImage(OffScreen, 1 , 1);
            }
        }

        /// <summary>
        /// Copies the device of the row at SelectedIndex into SelectedDevice before the base
        /// handler runs. With no selection (-1), SelectedDevice keeps its previous device.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if(SelectedIndex > -1)
            {
                SelectedDevice = (Device)Items[SelectedIndex].Contents;
            }

            base.OnClick(e);
        }

        /// <summary>
        /// Does the same as OnClick for the keyboard, so moving the selection with keys also
        /// updates SelectedDevice.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (SelectedIndex > -1)
            {
				SelectedDevice = (Device)Items[SelectedIndex].Contents;
            }

            base.OnKeyUp(e);
        }

        #endregion

        #region helper functions

        /// <summary>
        /// Maps a DeviceListDisplayInfo value to the matching text of the device in row itemIndex.
        /// Any other value yields an empty string, which leaves the row's second line blank.
        /// </summary>
        private string GetInfoText(Settings.DeviceListDisplayInfo info, int itemIndex)
        {
            switch(info)
            {

            case Settings.DeviceListDisplayInfo.DeviceName:
                return ((Device)(Items[itemIndex].Contents)).FriendlyName;

            case Settings.DeviceListDisplayInfo.IPAddress:
                return ((Device)(Items[itemIndex].Contents)).Address;

            case Settings.DeviceListDisplayInfo.SerialNumber:
                return ((Device)(Items[itemIndex].Contents)).SerialNumber;

            case Settings.DeviceListDisplayInfo.Status:
                return Utils.DeviceStatusToString(((Device)(Items[itemIndex].Contents)).DeviceStatus);

            default:
                return String.Empty;
            }

        }

        /// <summary>
        /// Fills the row with color when it is selected, using the same test as OnPaint.
        /// Separately, it draws a dashed 2-pixel focus rectangle around the row at SelectedIndex,
        /// which in multi-select mode may be an unselected row.
        /// </summary>
        private void DrawSelectedItem(Graphics offScreen, Color color, int itemTop, int currentIndex)
        {
            if((this.SelectedItems.Contains(Items[currentIndex])  && this.SelectMultiple) ||
                (this.SelectedIndex == currentIndex && !this.SelectMultiple) )
            {
                // The fill runs from itemTop+1 to just above the splitter line at
                // itemTop+ItemHeight, and its width leaves out the scroll bar when that is shown.
                using (SolidBrush fillBrush = new SolidBrush(color))
                    offScreen.FillRectangle(fillBrush, 0,
					                            itemTop + 1,
					                            ClientSize.Width - (VerticalScrollBar.Visible ? VerticalScrollBar.Width - 1 : 1),
					                            ItemHeight - 1);
            }

            if(currentIndex == SelectedIndex)
            {
                Pen focusPen = new Pen(ForeColor, 2);
                focusPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

                   // An x of -2 places the left side of the rectangle outside the bitmap, so that
                   // side is not seen.
                   offScreen.DrawRectangle(focusPen, (-2),
                        itemTop + 1,
                        ClientSize.Width - (VerticalScrollBar.Visible ? VerticalScrollBar.Width : 0 ),
                        ItemHeight - 3);
                focusPen.Dispose();

            }
        }

        /// <summary>
        /// Picks the padlock bitmap and text offset for the current DPI: 96 gives the 16-pixel lock
        /// with offset 17, 131 the 24-pixel lock with 26, and 192 the 32-pixel lock with 35. Any
        /// other DPI falls back to the 96 DPI choice.
        /// </summary>
        private void LoadBitmaps()
        {
           
            if(CurrentAutoScaleDimensions.Height == 96)		// 96 DPI = 100% of normal size
            {
                bmpLock = MobileMonitor.Properties.Resources.AMM_padlock16x16;
                this.drawOffset = 17;
            }

            else if(CurrentAutoScaleDimensions.Height == 131)
            {
                bmpLock = MobileMonitor.Properties.Resources.AMM_padlock24x24;
                this.drawOffset = 26;
            }
            else if(CurrentAutoScaleDimensions.Height == 192)	// 192 DPI = 200% of normal size
            {
                bmpLock = MobileMonitor.Properties.Resources.AMM_padlock32x32;
                this.drawOffset = 35;
            }
            else
            {
                bmpLock = MobileMonitor.Properties.Resources.AMM_padlock16x16;
                this.drawOffset = 17;
            }
        }

		/// <summary>
		/// Draws text at drawOffset and yPos only when showInfo is true, and returns yPos
		/// unchanged; OnPaint passes true on both calls and advances the line itself.
		/// </summary>
		private int DrawDeviceInfoText(bool showInfo, Graphics g, string text,
			Brush aBrush, Font aFont, int yPos)
        {
            if(showInfo)
                g.DrawString(text, aFont, aBrush, this.drawOffset, yPos);

            return yPos;
        }

        #endregion

        #region dispose
        /// <summary>
        /// Disposes the designer container and also the padlock bitmap, setting the field to null
        /// so that a second Dispose skips it.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && this.components != null )
            {
                this.components.Dispose();
            }

            if(disposing && this.bmpLock != null)
            {
                this.bmpLock.Dispose();
                this.bmpLock = null;
            }

            base.Dispose( disposing );
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DevicesListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "DevicesListControl";
            this.ResumeLayout(false);
        }
		#endregion

        #region properties
        /// <summary>
        /// Device of the row last clicked or reached by key; only OnClick and OnKeyUp set it, so
        /// changing SelectedIndex from code leaves it as it was.
        /// </summary>
        public Device SelectedDevice
        {
            get;
            private set;
        }

        /// <summary>
        /// Plain backing property; setting it does not repaint, so callers refresh the list
        /// afterwards.
        /// </summary>
        public MobileMonitor.Settings.DeviceListDisplayInfo InfoText
        {
            get
            {
                return this.infoText;
            }
            set
            {
                infoText = value;
            }
        }

        #endregion
    }
}
