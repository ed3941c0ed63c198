/*
 * Lets the user pick devices found by network discovery. The constructor subscribes to the
 * discovery cache's DeviceUpdate event and asks it to update all devices, and ShowDialog starts
 * discovery itself. Each new or updated device is marshalled to the UI thread and merged into
 * devicesListControl by serial number. Menu items, the sort selector and the arrow keys change the
 * selection mode, the detail line, sorting and list options, writing those choices into
 * ApplicationSettings. On an OK close the selection is checked for status and copied into Devices.
 * Discovery is then stopped and both handlers removed on a thread-pool thread.
 */
namespace MobileMonitor.UI
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Threading;

	using System.Windows.Forms;

	using MobileMonitor.Data;
    using MobileMonitor.Network;
    using MobileMonitor.Process;
    using MobileMonitor.Settings;

    public class FindDevicesForm : Form
    {
        //
        // members
        //
        private System.ComponentModel.IContainer components = null;
        private MainMenu mainMenu;
        private MenuItem menuItemMenu;
        private MenuItem menuItemViewInMonitor;
        private MenuItem menuItemSelectMultiple;
        private MenuItem menuItemListOptions;
        private MenuItem menuItemRefresh;
        private MenuItem menuItemCredentials;
        private MenuItem menuItemSeparator1;
        private MenuItem menuItemSelect;
        private MenuItem menuItemSelectAll;
        private SortByControl sortByControl;
        /// <summary>
        /// Its Items hold Item objects wrapping Device; every add and update in this form goes
        /// through it.
        /// </summary>
        private DevicesListControl devicesListControl;
        /// <summary>
        /// Shows the adapter's current network address and is refreshed when the network changes.
        /// </summary>
        private System.Windows.Forms.Label labelNetwork;
        private MenuItem menuItemClear;
        private MenuItem menuItemCancel;
        private MenuItem menuItemAdd;

        //
        // constructors
        //
        public FindDevicesForm()
        {
            InitializeComponent();
            // Needs labelNetwork, so it must follow InitializeComponent.
            UpdateNetworkLabel();

            WinCE.MaximizeFixMenu(this);

            // On platforms other than Pocket PC the sort selector is hidden, and the list moves to
            // the top and grows by the selector's height.
            if(!PlatformInfo.IsPocketPC())
            {
                this.sortByControl.Visible = false;
                this.devicesListControl.Top = base.ClientRectangle.Top;
                this.devicesListControl.Height += this.sortByControl.Height;
            }

            // The handler is attached before UpdateAllDevices is called, so any DeviceUpdate
            // raised by that call is handled.
            ServiceMgr.Instance.DiscoveredDevices.DeviceUpdate += new EventHandler<DeviceUpdateEventArgs>(DeviceList_DeviceUpdate);

            // Discover device computers
            ServiceMgr.Instance.DiscoveredDevices.UpdateAllDevices();

            // subscribe to Adapter NetworkChanged - when this changes,
            // discovery rejoins the multicast group on the new network
            ServiceMgr.Instance.Adapter.NetworkChanged += Adapter_NetworkChanged;
        }



        //
        // methods
        //
        public DialogResult ShowDialog()
        {
            // A fresh list on each showing, so Devices holds only what this session's OK close
            // collects.
            Devices = new List<Device>();

            // The detail line follows the saved setting each time the dialog opens, replacing the
            // list control's serial-number default.
            devicesListControl.InfoText = ServiceMgr.Instance.ApplicationSettings.DeviceListInfoRow;

            // A failed start is reported, but the dialog still opens.
            if(!ServiceMgr.Instance.DiscoverDevices.Start())
            {
                MessageBox.Show(Properties.Resources.FindDevicesForm_DiscoveryFailed, this.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            return base.ShowDialog();
        }


        //
        // event handlers
        //

        private void menuItemAdd_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form and runs FindDevicesForm_Closing, which
            // cancels the close if validation fails.
            this.DialogResult = DialogResult.OK;
        }

        private void menuItemViewInMonitor_Click(object sender, System.EventArgs e)
        {
            ShowDeviceMonitor();
        }

        private void menuItemCredentials_Click(object sender, System.EventArgs e)
        {
            using (DeviceCredentialsForm dlg = new DeviceCredentialsForm())
            {
                // allow the user to enter any credentials
                dlg.IsAllowingFaultyCredentials = true;

                // In single-select mode SelectedDevice is null until a device has been selected;
                // no device is then passed, and the dialog does not show.
                if(devicesListControl.SelectMultiple)
                {
                    // In multi-select mode the whole selection is passed, as a new list built by
                    // SelectedDevices.
                    dlg.Devices = this.SelectedDevices;
                }
                else if(devicesListControl.SelectedDevice != null)
                {
                    dlg.Devices.Add(devicesListControl.SelectedDevice);
                }

                dlg.ShowDialog();
            }
        }


        private void menuItemSelectMultiple_Click(object sender, System.EventArgs e)
        {
            // Toggling the mode also clears the selection, so nothing selected under the old mode
            // remains.
            menuItemSelectMultiple.Checked = !menuItemSelectMultiple.Checked;
            devicesListControl.SelectMultiple = menuItemSelectMultiple.Checked;
            ClearSelection();
        }


        private void menuItemSelectAll_Click(object sender, System.EventArgs e)
        {
            // Select All first turns on multi-select, both in the list and as the menu check mark,
            // so every row can stay selected.
            devicesListControl.SelectMultiple = true;
            menuItemSelectMultiple.Checked = true;
            devicesListControl.SelectAll();
        }

        private void menuItemClear_Click(object sender, System.EventArgs e)
        {
            ClearSelection();
        }

        private void menuItemListOptions_Click(object sender, System.EventArgs e)
        {
            // The options dialog gets the shared ApplicationSettings object. The old
            // ShowOnlyNewDevices value is kept to tell whether the list must be rebuilt.
            using(ListOptionsForm dlg = new ListOptionsForm())
            {
                dlg.Settings = ServiceMgr.Instance.ApplicationSettings;
                bool showOnlyNewDevices = dlg.Settings.ShowOnlyNewDevices;
                if(dlg.ShowDialog() == DialogResult.OK)
                {
                    dlg.Settings.SaveSettings();
                }

                // These are reapplied whether or not the dialog returned OK.
                devicesListControl.InfoText = ServiceMgr.Instance.ApplicationSettings.DeviceListInfoRow;

                devicesListControl.SortOrder = ServiceMgr.Instance.ApplicationSettings.DeviceListSortOrder;
                // The selector's index is the SortParameter's integer value, matching the cases in
                // sortByControl_SelectedIndexChanged.
                this.sortByControl.SelectedIndex = (int)ServiceMgr.Instance.ApplicationSettings.DeviceListSortOrder;

                // Only a change of ShowOnlyNewDevices empties the list and restarts discovery,
                // because AddNewDevice applies that filter as devices arrive.
                if(showOnlyNewDevices != ServiceMgr.Instance.ApplicationSettings.ShowOnlyNewDevices)
                {
                    RefreshDeviceList();
                }

                // Sorts by whichever order the settings now hold, including after a rebuild.
                devicesListControl.Sort();

            }
        }

        private void menuItemRefresh_Click(object sender, System.EventArgs e)
        {
            RefreshDeviceList();
        }

        private void menuItemCancel_Click(object sender, System.EventArgs e)
        {
            // Closing with Cancel makes FindDevicesForm_Closing skip validation and collection and
            // only stop discovery.
            DialogResult = DialogResult.Cancel;
        }

        private void sortByControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Each index is compared with a SortParameter's integer value. An index that matches
            // no case leaves SortOrder unchanged, but the order is still saved and the list sorted
            // again.
            switch (sortByControl.SelectedIndex)
            {
                case (int)SortParameter.Name:
                    devicesListControl.SortOrder = SortParameter.Name;
                    break;

                case (int)SortParameter.IPAddress:
                    devicesListControl.SortOrder = SortParameter.IPAddress;
                    break;

                case (int)SortParameter.SerialNumber:
                    devicesListControl.SortOrder = SortParameter.SerialNumber;
                    break;

                case (int)SortParameter.Status:
                    devicesListControl.SortOrder = SortParameter.Status;
                    break;
            }

            // The choice is saved at once, so the next opening starts with it.
            ServiceMgr.Instance.ApplicationSettings.DeviceListSortOrder = devicesListControl.SortOrder;
            ServiceMgr.Instance.ApplicationSettings.SaveSettings();
            devicesListControl.Sort();
        }

        /// <summary>
        /// Runs at form level because KeyPreview is set, so keys pressed while the list has focus
        /// arrive here too.
        /// </summary>
        private
        void
        FindDevicesForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Left and Right step InfoText one enum value at a time and wrap between DeviceName
            // and Status: from DeviceName, Left goes to Status, and from Status, Right goes to
            // DeviceName.
            if(e.KeyCode == Keys.Left)
            {
                if(this.devicesListControl.InfoText != DeviceListDisplayInfo.DeviceName)
                    this.devicesListControl.InfoText = this.devicesListControl.InfoText-1;
                else
                    this.devicesListControl.InfoText = DeviceListDisplayInfo.Status;

                // Stored in the shared settings object, which ShowDialog reads on the next
                // opening; SaveSettings is not called here.
                ServiceMgr.Instance.ApplicationSettings.DeviceListInfoRow = devicesListControl.InfoText;

                // UpdateItemList and Refresh repaint the rows with the new detail text.
                this.devicesListControl.UpdateItemList();
                this.devicesListControl.Refresh();
            }

            if(e.KeyCode == Keys.Right)
            {
                if(this.devicesListControl.InfoText != DeviceListDisplayInfo.Status)
                    this.devicesListControl.InfoText = this.devicesListControl.InfoText+1;
                else
                    this.devicesListControl.InfoText = DeviceListDisplayInfo.DeviceName;

                ServiceMgr.Instance.ApplicationSettings.DeviceListInfoRow = devicesListControl.InfoText;

                this.devicesListControl.UpdateItemList();
                this.devicesListControl.Refresh();
            }

            // Enter opens the same preview as the View menu and a double-click.
            if(e.KeyCode == Keys.Enter)
            {
               ShowDeviceMonitor();
            }
        }

        private void devicesListControl_DoubleClick(object sender, EventArgs e)
        {
            ShowDeviceMonitor();
        }

        /// <summary>
        /// NetworkChanged may be raised on another thread, so the handler calls itself again on the
        /// UI thread before touching the label.
        /// </summary>
        private void Adapter_NetworkChanged(object sender, NetworkChangedEventArgs e)
        {
            if(InvokeRequired)
            {
                Invoke(new EventHandler<NetworkChangedEventArgs>(Adapter_NetworkChanged), new object[] { sender, e });
                return;
            }

            ServiceMgr.Instance.DiscoverDevices.ReJoinMulticastGroup();
            UpdateNetworkLabel();
        }

        private
        void
        DeviceList_DeviceUpdate(object sender, DeviceUpdateEventArgs e)
        {
            // Invoke runs the handler on the list's thread and blocks the raising thread until the
            // update has been applied.
            if(devicesListControl.InvokeRequired)
            {
                devicesListControl.Invoke(new EventHandler<DeviceUpdateEventArgs>(DeviceList_DeviceUpdate), new object[] { sender, e });
                return;
            }

            lock(devicesListControl)
            {
                // A new device may already be listed, from an update handled after a Refresh
                // cleared the list, so it is matched by serial number as an updated one is.
                switch(e.UpdateType)
                {
                    // Update types other than New and Updated pass through the switch with no
                    // effect.
                    case DeviceUpdateType.New:
                    case DeviceUpdateType.Updated:
                        UpdateDevice(e.Device);
                        break;
                }
            }
        }

        private
        void
        FindDevicesForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only an OK close validates and collects. A failed validation cancels the close and
            // returns before the shutdown, so discovery keeps running.
            if(base.DialogResult == DialogResult.OK)
            {
                if(!ValidateDevices())
                {
                    e.Cancel = true;
                    return;
                }

                // The discovery cache is cleared; the chosen Device objects are still held by the
                // list items and are copied from there.
                ServiceMgr.Instance.DiscoveredDevices.ClearAllDevices();

                // A multi-selection is taken first; otherwise the single row at SelectedIndex is
                // taken. With neither, Devices stays empty.
                if(devicesListControl.SelectedItems.Count > 0)
                {
                    devicesListControl.SelectedItems.ForEach(item => Devices.Add((Device)item.Contents));
                }
                else if (devicesListControl.SelectedIndex >= 0)
                {
                    Devices.Add((Device)devicesListControl.Items[devicesListControl.SelectedIndex].Contents);
                }
            }

            // ShutdownDeviceDiscovery sets Enabled to false, so a later Closing does not queue a
            // second shutdown.
            if (base.Enabled)
            {
                ShutdownDeviceDiscovery();
            }

        }

        /// <summary>
        /// Shows a message and returns false when any chosen device's status is not Ok; with no
        /// selection at all it returns true.
        /// </summary>
        private
        bool
        ValidateDevices()
        {

            bool isNetworkPasswordRequired = false;

            if(devicesListControl.SelectedItems.Count > 0)
            {
                // TrueForAll over the selection: one device with any other status is enough to
                // reject the close.
                isNetworkPasswordRequired = !devicesListControl.SelectedItems.TrueForAll(item =>
                    ((Device)item.Contents).DeviceStatus == DeviceStatus.Ok);
            }
            else if (devicesListControl.SelectedIndex >= 0 &&
                devicesListControl.SelectedDevice.DeviceStatus != DeviceStatus.Ok)
            {
                isNetworkPasswordRequired = true;
            }

            if(isNetworkPasswordRequired)
            {
                MessageBox.Show(Properties.Resources.FindDevicesForm_CredentialsMismatch, this.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                return false;
            }

            return true;
        }

        //
        // helper functions
        //
        private
        void
        UpdateNetworkLabel()
        {
            // When the adapter has no network address, the resource text for no network is shown
            // instead.
            string networkAddress = ServiceMgr.Instance.Adapter.NetworkAddress != null ? ServiceMgr.Instance.Adapter.NetworkAddress : Properties.Resources.Adapter_Status_NoNetwork;

            labelNetwork.Text = String.Format(CultureInfo.CurrentCulture, Properties.Resources.FindDevicesForm_Network,
                networkAddress);
        }

        private
        void
        ShowDeviceMonitor()
        {
            // The preview shows one device only, so nothing happens in multi-select mode or with
            // no selection.
            if (devicesListControl.SelectedIndex > -1 && !devicesListControl.SelectMultiple)
            {
                using(MonitorForm dlg = new MonitorForm(devicesListControl.SelectedDevice, MonitorMode.Preview))
                {
                    // Adding from the preview also closes this form with OK, which runs the same
                    // validation and collection in FindDevicesForm_Closing.
                    if(dlg.ShowDialog() == DialogResult.OK && dlg.IsAdding)
                    {
                        DialogResult = DialogResult.OK;
                    }
                }
            }

        }

        /// <summary>
        /// Updates an existing device in the list
        /// </summary>
        /// <param name="device"></param>
        private
        void
        UpdateDevice(Device device)
        {
            // find the device in the list
            Item foundItem = null;
            // Devices are matched by serial number, as the discovery cache matches them. An update
            // for a device not yet in the list adds it as new.
            foundItem = devicesListControl.Items.FirstOrDefault(item => (item.Contents as Device).SerialNumber == device.SerialNumber);

            // The existing Item stays in the list with its Device updated in place, so its
            // position and selection are kept.
            if (foundItem != null)
            {
                ((Device)foundItem.Contents).UpdateDevice(device);
                devicesListControl.UpdateItemList();
                devicesListControl.Refresh();
              return;
            }

            AddNewDevice(device);
        }

        private
        void
        AddNewDevice(Device theDevice)
        {
            // When ShowOnlyNewDevices is on, devices already in the library are skipped; otherwise
            // every device is added. Library entries are keyed by their own id, so they are matched
            // by serial number.
            if((!ServiceMgr.Instance.Library.Devices.Values.Any(device => device.SerialNumber == theDevice.SerialNumber) &&
                ServiceMgr.Instance.ApplicationSettings.ShowOnlyNewDevices) ||
                !ServiceMgr.Instance.ApplicationSettings.ShowOnlyNewDevices)
            {
                // The new row is appended at the end; the list is sorted again only when the sort
                // order or the list options change.
                devicesListControl.Items.Add(new Item(theDevice));
                devicesListControl.UpdateItemList();
                devicesListControl.Refresh();
            }
        }

        /// <summary>
        /// Empties the list and the discovery cache, then asks discovery to search again. Devices
        /// it finds come back through DeviceUpdate and are added by UpdateDevice.
        /// </summary>
        private
        void
        RefreshDeviceList()
        {
            // Remove all devices and the selection from the list box
            devicesListControl.Clear();
            devicesListControl.UpdateItemList();
            ServiceMgr.Instance.DiscoveredDevices.ClearAllDevices();

            // Refresh the devices list
            ServiceMgr.Instance.DiscoverDevices.Refresh();
        }

        private
        void
        ClearSelection()
        {
            // Both are reset because single-select mode uses SelectedIndex and multi-select mode
            // uses SelectedItems.
            devicesListControl.SelectedIndex = -1;
            devicesListControl.SelectedItems.Clear();
        }

        /// <summary>
        /// Disabling the form first blocks input while the form closes. The stop itself is queued
        /// to the thread pool, so Closing returns at once.
        /// </summary>
        private void ShutdownDeviceDiscovery()
        {
            // Don't allow anything to occur while we exit
            Enabled = false;

            ThreadPool.QueueUserWorkItem(new WaitCallback(AsyncStopDeviceDiscovery));
        }

        /// <summary>
        /// Removing a newly created delegate detaches the original subscription, because delegates
        /// compare equal when they share a target and method.
        /// </summary>
        private void AsyncStopDeviceDiscovery(object theState)
        {
            // Cleanup
            ServiceMgr.Instance.DiscoveredDevices.DeviceUpdate -= new EventHandler<DeviceUpdateEventArgs>(DeviceList_DeviceUpdate);
            ServiceMgr.Instance.DiscoverDevices.Stop();
            ServiceMgr.Instance.Adapter.NetworkChanged -= Adapter_NetworkChanged;
        }

        #region dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);

        }
        #endregion

        #region properties
        /// <summary>
        /// Devices chosen at the last OK close; each ShowDialog recreates it empty and
        /// FindDevicesForm_Closing fills it.
        /// </summary>
        public System.Collections.Generic.IList<Data.Device> Devices
        {
            get;
            private set;
        }

        /// <summary>
        /// A new list of the Devices behind the selected items, built each time it is read.
        /// </summary>
        private List<Device> SelectedDevices
        {
            get
            {
                return devicesListControl.SelectedItems.ConvertAll<Device>(item => (Device)item.Contents);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItemViewInMonitor = new System.Windows.Forms.MenuItem();
            this.menuItemCredentials = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator1 = new System.Windows.Forms.MenuItem();
            this.menuItemSelect = new System.Windows.Forms.MenuItem();
            this.menuItemSelectMultiple = new System.Windows.Forms.MenuItem();
            this.menuItemSelectAll = new System.Windows.Forms.MenuItem();
            this.menuItemClear = new System.Windows.Forms.MenuItem();
            this.menuItemListOptions = new System.Windows.Forms.MenuItem();
            this.menuItemRefresh = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.labelNetwork = new System.Windows.Forms.Label();
            this.sortByControl = new MobileMonitor.UI.SortByControl();
            this.devicesListControl = new MobileMonitor.UI.DevicesListControl();
            this.menuItemAdd = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemMenu);
            this.mainMenu.MenuItems.Add(this.menuItemCancel);
            // 
            // menuItemMenu
            // 
            this.menuItemMenu.MenuItems.Add(this.menuItemAdd);
            this.menuItemMenu.MenuItems.Add(this.menuItemViewInMonitor);
            this.menuItemMenu.MenuItems.Add(this.menuItemCredentials);
            this.menuItemMenu.MenuItems.Add(this.menuItemSeparator1);
            this.menuItemMenu.MenuItems.Add(this.menuItemSelect);
            this.menuItemMenu.MenuItems.Add(this.menuItemListOptions);
            this.menuItemMenu.MenuItems.Add(this.menuItemRefresh);
            this.menuItemMenu.Text = "Menu";
            // 
            // menuItemViewInMonitor
            // 
            this.menuItemViewInMonitor.Text = "View";
            this.menuItemViewInMonitor.Click += new System.EventHandler(this.menuItemViewInMonitor_Click);
            // 
            // menuItemCredentials
            // 
            this.menuItemCredentials.Text = "Credentials...";
            this.menuItemCredentials.Click += new System.EventHandler(this.menuItemCredentials_Click);
            // 
            // menuItemSeparator1
            // 
            this.menuItemSeparator1.Text = "-";
            // 
            // menuItemSelect
            // 
            this.menuItemSelect.MenuItems.Add(this.menuItemSelectMultiple);
            this.menuItemSelect.MenuItems.Add(this.menuItemSelectAll);
            this.menuItemSelect.MenuItems.Add(this.menuItemClear);
            this.menuItemSelect.Text = "Select";
            // 
            // menuItemSelectMultiple
            // 
            this.menuItemSelectMultiple.Text = "Several";
            this.menuItemSelectMultiple.Click += new System.EventHandler(this.menuItemSelectMultiple_Click);
            // 
            // menuItemSelectAll
            // 
            this.menuItemSelectAll.Text = "All";
            this.menuItemSelectAll.Click += new System.EventHandler(this.menuItemSelectAll_Click);
            // 
            // menuItemClear
            // 
            this.menuItemClear.Text = "Clear";
            this.menuItemClear.Click += new System.EventHandler(this.menuItemClear_Click);
            // 
            // menuItemListOptions
            // 
            this.menuItemListOptions.Text = "List Options...";
            this.menuItemListOptions.Click += new System.EventHandler(this.menuItemListOptions_Click);
            // 
            // menuItemRefresh
            // 
            this.menuItemRefresh.Text = "Refresh";
            this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "Cancel";
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // labelNetwork
            // 
            this.labelNetwork.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelNetwork.Location = new System.Drawing.Point(0, 251);
            this.labelNetwork.Name = "labelNetwork";
            this.labelNetwork.Size = new System.Drawing.Size(237, 14);
            this.labelNetwork.Text = "[Network]";
            // 
            // sortByControl
            // 
            this.sortByControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sortByControl.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.sortByControl.Location = new System.Drawing.Point(130, 0);
            this.sortByControl.Name = "sortByControl";
            this.sortByControl.Size = new System.Drawing.Size(110, 20);
            this.sortByControl.TabIndex = 10;
            this.sortByControl.SelectedIndexChanged += new System.EventHandler(this.sortByControl_SelectedIndexChanged);
            // 
            // devicesListControl
            // 
            this.devicesListControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.devicesListControl.AutoScroll = true;
            this.devicesListControl.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.devicesListControl.BackColor = System.Drawing.SystemColors.ControlLight;
            this.devicesListControl.Location = new System.Drawing.Point(0, 20);
            this.devicesListControl.Name = "devicesListControl";
            this.devicesListControl.SelectMultiple = false;
            this.devicesListControl.Size = new System.Drawing.Size(240, 228);
            this.devicesListControl.TabIndex = 9;
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Text = "Add";
            this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
            // 
            // FindDevicesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.sortByControl);
            this.Controls.Add(this.labelNetwork);
            this.Controls.Add(this.devicesListControl);
            this.KeyPreview = true;
            this.Menu = this.mainMenu;
            this.Name = "FindDevicesForm";
            this.Text = "Find Devices";
            this.devicesListControl.DoubleClick += new System.EventHandler(this.devicesListControl_DoubleClick);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FindDevicesForm_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindDevicesForm_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
