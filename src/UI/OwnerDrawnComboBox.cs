using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MobileMonitor.UI
{
	/// <summary>
	/// <para>This is an owner-drawn combo box class.</para>
	/// </summary>
	public class OwnerDrawnComboBox : UserControl
	{
		#region Constructors

		public OwnerDrawnComboBox()
		{
			// Create & config the scrollbar
			this.VScrollBar = new VScrollBar();
			// Parenting the scroll bar to this control makes it a child that is disposed along
			// with the control.
			this.VScrollBar.Parent = this;
			this.VScrollBar.Visible = false;
			this.VScrollBar.SmallChange = 1;
			this.VScrollBar.ValueChanged += new EventHandler( ScrollValueChanged );

			// Create the collection that contains the items for this listbox.
			this.Items = new List<string>();

			// Create the off screen image for flicker free rendering
			this.MaxDropDownItems = 6;
			this.OffScreen = new Bitmap( this.Width - 2, this.Height - 2 );
			this.SelectedIndex = -1;
			this.ShowDropDown = false;
			this.IsUpdating = false;
			InitializeComponent();

		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the maximum height in pixels of the drop down list.
		/// </summary>
		public int MaxDropDownHeight
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the maximum width in pixels of the drop down list.
		/// </summary>
		public int MaxDropDownWidth
		{
			get;
			set;
		}
		/// <summary>
		/// Gets or sets the maximum number of items that can be displayed at one time.
		/// </summary>
		public int MaxDropDownItems
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the index of the item that should be drawn
		/// </summary>
		public int DrawIndex
		{
			get;
			private set;
		}
		/// <summary>
		/// Gets the collection that contains the Items for this OwnerDrawnComboBox
		/// </summary>
		public IList<string> Items
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets or sets the index
		/// </summary>
		public int SelectedIndex
		{
			get { return this.selectedIndex; }
			set
			{
				// Assigning the current value again returns early, so SelectedIndexChanged fires
				// only on a real change.
				if (this.selectedIndex == value)
				{
					return;
				}
				this.selectedIndex = value;
				// The event is raised with this control as the sender.
				this.OnSelectedIndexChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when the selected index changes
		/// </summary>
		public event EventHandler SelectedIndexChanged;

		/// <summary>
		/// Width of the control
		/// </summary>
		protected int ControlWidth
		{
			get;
			set;
		}
		/// <summary>
		/// Height of the control
		/// </summary>
		protected int ControlHeight
		{
			get;
			set;
		}
		/// <summary>
		/// Gets a Boolean value that determines whether or not the
		/// drop down area is visible
		/// </summary>
		protected bool ShowDropDown
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a Boolean value reflecting a boolean value reflecting
		/// whether or not the list is updating
		/// </summary>
		protected bool IsUpdating
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets height, in pixels, of each item in the list
		/// </summary>
		protected virtual int ItemHeight
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the image we will draw into
		/// </summary>
		protected Bitmap OffScreen
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the VScrollbar that privides access to all the items
		/// </summary>
		protected VScrollBar VScrollBar
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the number of items that can be drawn, taking the scroll bar offset into account
		/// </summary>
		protected int DrawCount
		{
			get
			{
				// When the page would run past the end, only the remaining rows count. For
				// example, with Maximum 9 and LargeChange 4, a Value of 7 gives 9 - 7 + 1 = 3
				// rows, and a Value of 2 gives the full 4.
				return (this.VScrollBar.Value + this.VScrollBar.LargeChange > this.VScrollBar.Maximum) ?
						this.VScrollBar.Maximum - this.VScrollBar.Value + 1 :
						this.VScrollBar.LargeChange;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Removes all items, sets selectedIndex to -1
		/// </summary>
		public void Clear()
		{
			this.Items.Clear();
			// Setting -1 raises SelectedIndexChanged only when an item was selected before.
			this.SelectedIndex = -1;
		}

		/// <summary>
		/// Marks control as updating.
		/// </summary>
		public void BeginUpdate()
		{
			this.IsUpdating = true;
		}
		/// <summary>
		/// Clears updating state.
		/// </summary>
		public void EndUpdate()
		{
			this.IsUpdating = false;
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Raises the SelectedIndexChanged Event
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelectedIndexChanged( EventArgs e )
		{
			if (this.SelectedIndexChanged != null)
			{
				this.SelectedIndexChanged( this, e );
			}
		}

		protected override void OnMouseDown( MouseEventArgs e )
		{
			if (e.Y > this.ControlHeight)
			{
				// A tap below the closed header becomes an item index by integer division, e.g.
				// ControlHeight 12, ItemHeight 10 and Y 35 give (35 - 12) / 10 = 2. An ItemHeight
				// of zero throws here.
				this.SelectedIndex = (e.Y - this.ControlHeight) / this.ItemHeight;
				// This uses the raw Y without subtracting the header height, so it can differ from
				// the selected index.
				this.DrawIndex = e.Y / this.ItemHeight;
			}
			// Test to see if the value is below the items in the Listbox
			if (this.SelectedIndex >= this.Items.Count)
			{
				this.SelectedIndex = -1; // Unselect it
			}
			this.Refresh();
		}

		protected override void OnClick( EventArgs e )
		{
			// Taking focus on a tap lets the key handling below receive arrow, page, home and end keys.
			base.Focus();
			base.OnClick( e );
		}

		protected virtual void OnSelectedIndexChanged( object sender, EventArgs e )
		{
			if (this.SelectedIndexChanged != null)
			{
				this.SelectedIndexChanged( sender, e );
			}
		}

		protected override void OnKeyDown( KeyEventArgs e )
		{
			switch (e.KeyCode)
			{
				case Keys.Down:
					if (this.SelectedIndex < this.VScrollBar.Maximum && this.selectedIndex < this.Items.Count - 1)
					{
						this.SelectedIndex++;
						this.Refresh();
					}
					break;
				case Keys.Up:
					if (this.SelectedIndex > this.VScrollBar.Minimum && this.SelectedIndex > 0)
					{
						this.SelectedIndex--;
						this.Refresh();
					}
					break;
				case Keys.PageDown:
					// The new index is capped at the last item.
					this.SelectedIndex = Math.Min( this.Items.Count - 1, this.SelectedIndex + this.DrawCount );
					this.Refresh();
					break;
				case Keys.PageUp:
					this.SelectedIndex = Math.Max( this.VScrollBar.Minimum, this.SelectedIndex - this.DrawCount );
					this.Refresh();
					break;
				case Keys.Home:
					this.SelectedIndex = 0;
					this.Refresh();
					break;
				case Keys.End:
					// With no items this sets -1, which clears the selection.
					this.SelectedIndex = this.Items.Count - 1;
					this.Refresh();
					break;
			}
			// The base call runs after the selection has moved, so KeyDown handlers see the new
			// index.
			base.OnKeyDown( e );
		}

		protected override bool IsInputKey( Keys keyData )
		{
			// The desktop framework would spend the Up and Down keys on moving the focus; here they
			// reach OnKeyDown, as on the Compact Framework.
			Keys key = keyData & Keys.KeyCode;
			return key == Keys.Up || key == Keys.Down || base.IsInputKey( keyData );
		}

		protected override void OnResize( EventArgs e )
		{
			// Size of the shown portion of the control
			if (this.ShowDropDown == false)
			{
				this.ControlHeight = this.ClientSize.Height;
				this.ControlWidth = this.ClientSize.Width;
			}

			// The off-screen image is rebuilt on every resize, whether the list is open or closed.
			this.UpdateItemList();
			base.OnResize( e );
		}

		private void ScrollValueChanged( object sender, EventArgs e )
		{
			this.Refresh();
		}

		/// <summary>
		/// Hides the scroll bar and recreates the off screen image for the current size.
		/// </summary>
		private void UpdateItemList()
		{
			this.VScrollBar.Visible = false;
			if (OffScreen != null)
			{
				// This has to be disposed because there is a new image created below.
				this.OffScreen.Dispose();
			}
			// Each side is kept at least 1 pixel because a Bitmap cannot have a zero or negative
			// size, e.g. a client width of 1 gives 1 rather than -1.
			this.OffScreen = new Bitmap( Math.Max( this.ClientSize.Width - 2, 1 ), Math.Max( this.ClientSize.Height - 2, 1 ) );
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			if (disposing == true && OffScreen != null)
			{
				OffScreen.Dispose();
				// Nulling the reference lets a later UpdateItemList skip disposing the same image
				// a second time.
				OffScreen = null;
			}
			base.Dispose( disposing );
		}

		private int selectedIndex;
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// OwnerDrawnComboBox
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Name = "OwnerDrawnComboBox";
			this.Size = new System.Drawing.Size( 150, 12 );
			this.ResumeLayout( false );
		}

		#endregion

		#region Data
		private System.ComponentModel.IContainer components;
		#endregion
	}
}
