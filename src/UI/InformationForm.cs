/*
 * Fills a two-column name/value list with system facts each time ShowDialog is called, then shows
 * the form modally until the OK menu item closes it. The facts are the OS and runtime versions,
 * platform type, OEM info, one row per network address, the adapter's network state and the
 * primary screen size. AddItem turns every value into its text form. All rows are added before
 * base.ShowDialog runs, so the list is complete when the form first appears.
 */
namespace MobileMonitor.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    using MobileMonitor.Network;
    using MobileMonitor.Process;

    using Message = MobileMonitor.Properties.Resources;

    /// <summary>
    /// Information form for displaying extra device information.
    /// </summary>
    public class InformationForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Container for handling de-initialization.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Main menu.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenu;

        /// <summary>
        /// Result list.
        /// </summary>
        private System.Windows.Forms.ListView listView;

        /// <summary>
        /// Name column header.
        /// </summary>
        private System.Windows.Forms.ColumnHeader columnHeaderName;

        /// <summary>
        /// Value column header.
        /// </summary>
        private System.Windows.Forms.ColumnHeader columnHeaderValue;

        /// <summary>
        /// Ok menu item.
        /// </summary>
        private System.Windows.Forms.MenuItem menuItemOk;

        /// <summary>
        /// Initializes a new instance of the <see cref="InformationForm"/> class.
        /// </summary>
        public InformationForm()
        {
            InitializeComponent();
            WinCE.IndentResize(this, false, true);
        }

        /// <summary>
        /// Show the information dialog.
        /// </summary>
        /// <returns>DialogResult.OK.</returns>
        public new DialogResult ShowDialog()
        {
            // Environment.OSVersion and Environment.Version are objects, not strings, so AddItem's
            // ToString call supplies their display text.
            AddItem(Message.InformationForm_OSVersion, Environment.OSVersion);
            AddItem(Message.InformationForm_FrameworkVersion, Environment.Version);
            AddItem(Message.InformationForm_PlatformType, PlatformInfo.GetPlatformType());
            AddItem(Message.InformationForm_OEMInfo, PlatformInfo.GetOemInfo());

            // Each address gets its own row under the same label. If the adapter reports no
            // addresses, no address row is added.
            foreach (string address in Adapter.GetNetworkAddresses())
            {
                AddItem(Message.InformationForm_IPAddress, address);
            }

            // Any state other than Normal or AutoIP, including values added to the enum later, is
            // shown with the no-network text.
            switch (ServiceMgr.Instance.Adapter.NetworkState)
            {
                case NetworkState.Normal:
                    AddItem(Message.InformationForm_NetworkState, Message.Adapter_Status_Normal);
                    break;
                case NetworkState.AutoIP:
                    AddItem(Message.InformationForm_NetworkState, Message.Adapter_Status_AutoIP);
                    break;
                default:
                    AddItem(Message.InformationForm_NetworkState, Message.Adapter_Status_NoNetwork);
                    break;
            }

            // Bounds is the whole primary screen in pixels, not this form's client area.
            Rectangle resolution = Screen.PrimaryScreen.Bounds;
            // Width and height fill the resource's format placeholders in that order, so a 240 by
            // 320 screen passes 240 then 320.
            AddItem(Message.InformationForm_Resolution, string.Format(CultureInfo.CurrentCulture, Message.InformationForm_Resolution_Value, resolution.Width, resolution.Height));

            // Returns only after menuItemOk_Click sets DialogResult, which ends the modal loop.
            return base.ShowDialog();
        }        

        /// <summary>
        /// Handler for Ok menu item.
        /// </summary>
        /// <param name="sender">The event origin.</param>
        /// <param name="e">Event arguments for the click.</param>
        private void menuItemOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Adds an item to the list.
        /// </summary>
        /// <param name="theName">The name.</param>
        /// <param name="theValue">The value.</param>
        private void AddItem(string theName, object theValue)
        {
            System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();

            item.Text = theName;
            // theValue must not be null, because ToString is called on it directly.
            item.SubItems.Add(theValue.ToString());

            listView.Items.Add(item);
        }

        /// <summary>
        /// Clean-up event handler.
        /// </summary>
        /// <param name="disposing">If the control is disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, but base.Dispose runs in
            // both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Initalizes the data of the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
            this.menuItemOk = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();

            this.mainMenu.MenuItems.Add(this.menuItemOk);
            this.listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listView.Columns.Add(this.columnHeaderName);
            this.listView.Columns.Add(this.columnHeaderValue);
            this.listView.FullRowSelect = true;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.Name = "listView";
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.Size = new System.Drawing.Size(240, 268);
            this.listView.TabIndex = 1;
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 110;
            this.columnHeaderValue.Text = "Value";
            this.columnHeaderValue.Width = 200;
            this.menuItemOk.Text = "OK";
            this.menuItemOk.Click += new System.EventHandler(this.menuItemOk_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.listView);
            this.Menu = this.mainMenu;
            this.Name = "InformationForm";
            this.Text = "System Information";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
