namespace MobileMonitor.UI
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	public class OwnerDrawnListBox : System.Windows.Forms.UserControl
	{
        // A list to hold all our items.
        internal System.Collections.Generic.List<Item> Items { get; private set; }
        internal System.Collections.Generic.List<Item> SelectedItems { get; private set; }

        public bool SelectMultiple { get; set; }
        /// <summary>
        /// Off screen bitmap.
        /// </summary>
        protected Bitmap OffScreen { get; private set; }
        /// <summary>
        /// The scroll bar whose ValueChanged event we subscribe to, in order to know when our control need updating.
        /// </summary>
		protected VScrollBar VerticalScrollBar { get; private set; }
        /// <summary>
        /// The height of the items in the list.
        /// </summary>
        protected virtual int ItemHeight { get; set; }
        /// <summary>
        /// The number of items drawn onscreen. Internal use only.
        /// </summary>
        protected int DrawCount
        {
            get
            {
                // Scroll bar Value is the index of the top visible row and Maximum is Items.Count
                // - 1, so near the end only the rows left from Value to Maximum are drawn. With 20
                // items, 6 rows per page and Value 17, 19 - 17 + 1 = 3 rows are drawn.
                if (VerticalScrollBar.Value + VerticalScrollBar.LargeChange > VerticalScrollBar.Maximum)
                    return VerticalScrollBar.Maximum - VerticalScrollBar.Value + 1;
                else return VerticalScrollBar.LargeChange;
            }
        }

        private int scrollWidth;

        private System.ComponentModel.IContainer components;

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e) 
		{
			mouseMoveStart = 0;
			mouseMoveDistance = 0;
			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e) {
			// Drag scrolling only moves up one row per move event, and only after the finger has
			// gone more than half a row below where it was pressed.
			if(mouseMoveDistance > ItemHeight / 2 && VerticalScrollBar.Value > VerticalScrollBar.Minimum)
			{
				--VerticalScrollBar.Value;
			}

			// Only downward movement is tracked, so an upward drag never scrolls.
			if(e.Y > mouseMoveStart)
				mouseMoveDistance = e.Y - mouseMoveStart;

            UpdateItemList();
            Refresh();
            base.OnMouseMove(e);
		}

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // The row under the touch is its offset within the view plus the first visible row.
            // DrawIndex keeps the row's position on screen for subclasses.
            SelectedIndex = VerticalScrollBar.Value + e.Y / ItemHeight;
            DrawIndex = e.Y / ItemHeight;
            
            // A touch below the last item clears the selection to -1, and the change notification
            // still fires.
            if (selectedIndex >= Items.Count)
                SelectedIndex = -1;
            
            if (SelectMultiple)
                DoMultipleSelect(SelectedIndex);
            
            Refresh();
            mouseMoveDistance = 0;
            mouseMoveStart = e.Y;
        }

		protected override void OnClick(System.EventArgs e) 
		{
			Focus ();
			base.OnClick(e);
		}

		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e) 
		{
			switch(e.KeyCode)
			{
				case Keys.Down:
					// The key steps are bounded by the scroll bar range, which matches the item
					// index range 0 to Items.Count - 1.
					if (SelectedIndex < VerticalScrollBar.Maximum)
					{
						SelectedIndex++;
						EnsureVisible(SelectedIndex);
						Refresh();
					}
					break;
				case Keys.Up:
					if (SelectedIndex > VerticalScrollBar.Minimum) 
					{
						SelectedIndex--;
						EnsureVisible(SelectedIndex);
						Refresh();
					}
					break;
				case Keys.PageDown:
					// A page step moves the selection by the number of rows on screen, clamped to
					// the list's ends.
					SelectedIndex = Math.Min(VerticalScrollBar.Maximum, SelectedIndex + DrawCount);
					EnsureVisible(SelectedIndex);
					Refresh();
					break;
				case Keys.PageUp:
					SelectedIndex = Math.Max(VerticalScrollBar.Minimum, SelectedIndex - DrawCount);
					EnsureVisible(SelectedIndex);
					Refresh();
					break;
				case Keys.Home:
					SelectedIndex = 0;
					EnsureVisible(SelectedIndex);
					Refresh();
					break;
				case Keys.End:
					SelectedIndex = Items.Count - 1;
					EnsureVisible(SelectedIndex);
					Refresh();
					break;
			}
			base.OnKeyDown(e);
		}

		protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
		{
			// The desktop framework would spend the arrow keys on moving the focus; here they
			// reach OnKeyDown and the form's KeyDown, as on the Compact Framework.
			Keys key = keyData & Keys.KeyCode;
			return key == Keys.Up || key == Keys.Down || key == Keys.Left || key == Keys.Right || base.IsInputKey(keyData);
		}

		protected override void OnResize(System.EventArgs e)
		{
			UpdateItemList();
            Refresh();
            base.OnResize(e);
		}
        

		private void ScrollValueChanged(object sender, System.EventArgs e) {
			Refresh();
		}

		protected virtual void OnSelectedIndexChanged(object sender, System.EventArgs e ) 
		{
			if( SelectedIndexChanged!=null )
			{
				SelectedIndexChanged(sender,e);
			}
		}
		
        /// <summary>
        /// Removes all items from the list.
        /// </summary>
		public void Clear()
		{
			Items.Clear();
			SelectedItems.Clear();
			// The field is set directly, so clearing does not raise SelectedIndexChanged.
			selectedIndex = -1;
		}

        /// <summary>
        /// Suspends updates to the list for performance while performing bulk item additions.
        /// </summary>
        public void BeginUpdate()
        {
            // While this flag is set, UpdateItemList does nothing. Call UpdateItemList after
            // EndUpdate so the scroll bar and buffer catch up with the items that were added.
            IsUpdating = true;
        }

        /// <summary>
        /// Resumes updates to the list.
        /// </summary>
        public void EndUpdate()
        {
            IsUpdating = false;
        }

        /// <summary>
        /// Called when we are updating the list, prevents operations that would normally 
        /// require us to repaint or change visibility to cancel.
        /// </summary>
        public bool IsUpdating { get; private set; }

        /// <summary>
        /// Performs multiple select, adds or removes items from the selection based on whether it was previously selected.
        /// </summary>
        /// <param name="index"></param>
        public void DoMultipleSelect(int index)
        {
            if (SelectMultiple && index > -1 && index < Items.Count)
            {
                // A second press on an item removes it from the selection, so multiple selection
                // toggles.
                if (SelectedItems.Contains(Items[index]) && SelectedItems.Count > 0)
                    SelectedItems.Remove(Items[index]);
                else if (!SelectedItems.Contains(Items[index]))
                    SelectedItems.Add(Items[index]);

                Refresh();
            }
        }

        /// <summary>
        /// Selects all items in the list.
        /// </summary>
        /// <returns></returns>
        public bool SelectAll()
        {
            if (SelectMultiple)
            {
                SelectedItems.Clear();
                SelectedItems.AddRange(Items);
                Refresh();

                return true;
            }

            return false;
        }

        public ItemComparer ItemsComparer { get; private set; }
        public SortParameter SortOrder { get; set; }
        /// <summary>
        /// Ensures that the given index of the item is visible onscreen.
        /// </summary>
        /// <param name="index"></param>
        public void EnsureVisible(int index)
        {
            if(index < VerticalScrollBar.Value)
            {
                // Scrolling up puts the target row at the top of the view.
                VerticalScrollBar.Value = Math.Max(VerticalScrollBar.Minimum, index);
                Refresh();
            }
            else
            {
                if (index >= VerticalScrollBar.Value + DrawCount)
                {
                    // Scrolling down puts the target row at the bottom. With 6 rows drawn, index
                    // 10 gives Value 10 - 6 + 1 = 5.
                    VerticalScrollBar.Value = index - DrawCount + 1;
                    Refresh();
                }
            }

        }

        public OwnerDrawnListBox()
		{
            using (var g = Graphics.FromHwnd(IntPtr.Zero))
            {
                // The cast truncates the DPI ratio before multiplying, so 96 DPI gives 15 pixels,
                // 192 DPI gives 30, and 144 DPI gives 15 rather than 22.
                scrollWidth = 15 * (int)(g.DpiX / 96.0f);
            }
            IsUpdating = false;

            // ItemHeight starts at -1, so a subclass must set a positive height before a resize,
            // mouse press or UpdateItemList divides by it.
            ItemHeight = -1;
			// Initialize a list for our rows
			Items = new System.Collections.Generic.List<Item>();
            SelectedItems = new System.Collections.Generic.List<Item>();

			VerticalScrollBar = new VScrollBar();
			VerticalScrollBar.Parent = this;
			VerticalScrollBar.Visible = false;
			VerticalScrollBar.SmallChange = 1;
			VerticalScrollBar.ValueChanged += new EventHandler(ScrollValueChanged);

            ItemsComparer = new ItemComparer();

			InitializeComponent();
		}

        // Occurs when the selected index changes.
        public event System.EventHandler SelectedIndexChanged;

        private int selectedIndex = -1;
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                // The event only fires on a real change of the index.
                if (selectedIndex == value)
                    return;

                selectedIndex = value;
                OnSelectedIndexChanged(this, EventArgs.Empty);
            }
        }



        private int mouseMoveDistance;
        private int mouseMoveStart;

        /// <summary>
        /// Called when the client size has changed or its items are changed, causes the scrollbar to be repositioned
        /// and determines whether a new offScreen buffer bitmap should be created. Use sparingly as this takes a fair 
        /// amount of processor time.
        /// </summary>
        public void UpdateItemList()
        {
            if (!IsUpdating)
            {
				if (!base.IsDisposed)
            	{
	                // Whole rows that fit in the client area. A partly visible last row is not
	                // counted.
	                int drawCount = ClientSize.Height / ItemHeight;

	                // An empty list's Maximum of -1 pulls Minimum and Value down to -1 with it, so
	                // the range starts at 0 again before the rows are counted.
	                VerticalScrollBar.Minimum = 0;

	                VerticalScrollBar.Bounds = new Rectangle(ClientSize.Width - scrollWidth, 0, scrollWidth, ClientSize.Height);

	                // The scroll bar only shows when the items outnumber the rows that fit. The
	                // buffer then leaves the scroll bar's width free, and when it is hidden the
	                // buffer spans the full width.
	                if (Items.Count > drawCount && Items.Count > 0)
	                {
	                    VerticalScrollBar.Visible = true;
	                    VerticalScrollBar.LargeChange = drawCount;

	                    // The buffer is only replaced when its size no longer matches the client
	                    // area less a 2-pixel margin, and the old bitmap is disposed first so it
	                    // does not hold on to memory. Each side is kept at least 1 pixel, since a
	                    // Bitmap cannot have a zero or negative size.
	                    if (OffScreen == null || (OffScreen.Width != ClientSize.Width - scrollWidth - 2 || OffScreen.Height != this.ClientSize.Height - 2))
	                    {
	                        if (OffScreen != null)
	                            OffScreen.Dispose();
	                        OffScreen = new Bitmap(Math.Max(ClientSize.Width - scrollWidth - 2, 1), Math.Max(this.ClientSize.Height - 2, 1));
	                    }
	                }
	                else
	                {
	                    // With no scrolling, one page holds every item. This keeps DrawCount equal
	                    // to Items.Count while Value stays at 0.
	                    VerticalScrollBar.LargeChange = Items.Count;

	                    if (OffScreen == null || (OffScreen.Width != ClientSize.Width - 2 || OffScreen.Height != this.ClientSize.Height - 2))
	                    {
	                        if (OffScreen != null)
	                            OffScreen.Dispose();
	                        OffScreen = new Bitmap(Math.Max(ClientSize.Width - 2, 1), Math.Max(this.ClientSize.Height - 2, 1));
	                    }

	                    // The buffer, LargeChange and Maximum are ready before the scroll bar is
	                    // hidden, since Mono paints the list at once then.
	                    VerticalScrollBar.Maximum = Items.Count - 1;
	                    VerticalScrollBar.Visible = false;
	                }

	                // Maximum is the last item index, so an empty list gives -1. DrawCount and the
	                // key handling both assume this.
	                VerticalScrollBar.Maximum = Items.Count - 1;
                }
            }
        }

        public int DrawIndex { get; private set; }
		
        /// <summary>
        /// Selects the given item in the list. Use DoMultipleSelect for user selection.
        /// </summary>
        /// <param name="index"></param>
        public void SelectItem(int index)
        {
            if (!SelectMultiple)
                SelectedItems.Clear();
            // The item is added without checking whether it is already selected, so calling this
            // twice with the same index can list that item twice.
            SelectedItems.Add(Items[index]);
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The off-screen bitmap is only released on an explicit dispose, and the reference is
			// set to null so a later UpdateItemList would create a new one.
			if( disposing )
			{
				if (OffScreen != null)
				{
					OffScreen.Dispose();
					OffScreen = null;
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// OwnerDrawnListBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.Name = "OwnerDrawnListBox";
			this.ResumeLayout(false);
		}
		#endregion	
	}
}
