/*
 * Shows a read-only list of one device's properties as name and value rows in a details ListView,
 * closed with a single OK menu item. ShowDialog fills the rows from the Device property and then
 * shows the form modally, and DeviceStatusToString turns the status into a localized label.
 */
using System;

using System.Windows.Forms;
using MobileMonitor.Data;
using System.Drawing;
using System.Globalization;
using MobileMonitor.Properties;

namespace MobileMonitor.UI
{
    public class DevicePropertiesForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private MainMenu mainMenu;
        private ListView listViewProperties;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderValue;
        private MenuItem menuItemOk;

        #region properties

        public Device Device { get; set; }

        #endregion

        public DevicePropertiesForm()
        {
            InitializeComponent();
            WinCE.CenterNoMenu(this, false, true, true);
        }

        /// <summary>
        /// Device must be set before calling, because every row reads it directly; the auto IP row
        /// appears only when the device has such an address, so the number of rows varies.
        /// </summary>
        new public DialogResult ShowDialog()
        {
            AddItem(Resources.Name, Device.LocalName);
            AddItem(Resources.Address, Device.Address);

            if(!string.IsNullOrEmpty(Device.AutoIPAddress))
            {
            AddItem(Resources.AutoIPAddress, Device.AutoIPAddress);
            }
            AddItem(Resources.Port, Device.Port.ToString(CultureInfo.CurrentCulture));
            AddItem(Resources.SerialNumber, Device.SerialNumber);
            AddItem(Resources.Status, DeviceStatusToString(Device.DeviceStatus));
            AddItem(Resources.FirmwareVersion, Device.FirmwareVersion);
            AddItem(Resources.Model, Device.ProdShortName);
            AddItem(Resources.Type, Device.ProdType);
            AddItem(Resources.DCIris, Device.HaveDCIris ? Resources.Yes : Resources.No);
            // I/O reads Yes when the device has at least one input or at least one output.
            AddItem(Resources.IO, (Device.NumberOfInputs > 0 || Device.NumberOfOutputs > 0) ? Resources.Yes : Resources.No);
            AddItem(Resources.Channels, Device.NumberOfSources.ToString (CultureInfo.CurrentCulture));
            AddItem(Resources.Ptz, Device.PtzEnabled ? Resources.Yes : Resources.No);

            return base.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region private methods

        private void menuItemOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Adds one row: the name goes in the first column and the value, as its sub-item, in the
        /// second.
        /// </summary>
        private void AddItem(string theName, string theValue)
        {
            ListViewItem lvi = new ListViewItem();
            lvi.Text = theName;
            lvi.SubItems.Add(theValue);

            listViewProperties.Items.Add(lvi);
        }

        /// <summary>
        /// Maps each known status to its resource string; any other value shows as an empty cell.
        /// </summary>
        private static string DeviceStatusToString(DeviceStatus status)
        {
            switch(status)
            {
                case DeviceStatus.Ok:
                    return Resources.DeviceStatus_OK;
                case DeviceStatus.CredentialsMismatch:
                    return Resources.DeviceStatus_CredentialsMismatch;
                case DeviceStatus.NotAccessible:
                    return Resources.DeviceStatus_NotAccessible;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Sets up a details-view list with fixed column widths filling the 240-wide client area,
        /// plus the OK menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new MainMenu();
            this.menuItemOk = new MenuItem();
            this.listViewProperties = new ListView();
            this.columnHeaderName = new ColumnHeader();
            this.columnHeaderValue = new ColumnHeader();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemOk);
            // 
            // menuItemOk
            // 
            this.menuItemOk.Text = "OK";
            this.menuItemOk.Click += new EventHandler(this.menuItemOk_Click);
            // 
            // listViewProperties
            // 
            this.listViewProperties.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listViewProperties.Columns.Add(this.columnHeaderName);
            this.listViewProperties.Columns.Add(this.columnHeaderValue);
            this.listViewProperties.FullRowSelect = true;
            this.listViewProperties.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listViewProperties.Location = new Point(0, 0);
            this.listViewProperties.Name = "listViewProperties";
            this.listViewProperties.Size = new Size(240, 266);
            this.listViewProperties.TabIndex = 1;
            this.listViewProperties.View = View.Details;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Property";
            this.columnHeaderName.Width = 99;
            // 
            // columnHeaderValue
            // 
            this.columnHeaderValue.Text = "Value";
            this.columnHeaderValue.Width = 130;
            // 
            // DevicePropertiesForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(240, 268);
            this.Controls.Add(this.listViewProperties);
            this.KeyPreview = true;
            this.Menu = this.mainMenu;
            this.Name = "DevicePropertiesForm";
            this.Text = "Properties";
            this.ResumeLayout(false);
        }

        #endregion

    }
}
