/*
 * Collects a user name and password for a list of devices, checks them against each device
 * asynchronously, and only then lets the modal dialog close with OK. ShowDialog snapshots every
 * device's credentials and status, and Cancel restores that snapshot. Pressing OK raises the
 * Closing handler, which cancels the close, disables the form and starts one update per device.
 * UpdateDevicesCallback counts the results on the UI thread and, after the last device, either
 * shows an error and leaves the form open or marks the entry validated and closes it. A checked
 * master-credentials box sends a null credential instead of the typed values.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;
using System.Globalization;

using MobileMonitor.Data;
using MobileMonitor.Properties;
using MobileMonitor.Process;
using Microsoft.WindowsCE.Forms;

namespace MobileMonitor.UI
{
    public class DeviceCredentialsForm : Form
    {
        /// <summary>
        /// Created only on Pocket PC platforms; every access below is guarded by the same
        /// PlatformInfo check, so it stays null elsewhere.
        /// </summary>
        private InputPanel inputPanel = null;
        /// <summary>
        /// Snapshot taken in ShowDialog and kept parallel to Devices by index: oldCredentials[i]
        /// and oldStatus[i] belong to Devices[i], and Cancel uses them to put each device back as
        /// it was.
        /// </summary>
        private List<NetworkCredential> oldCredentials;
        private List<DeviceStatus> oldStatus;
        /// <summary>
        /// Credential stored on devices after a check; null stands for the master credentials,
        /// which the callback records as a null user name and password.
        /// </summary>
        private NetworkCredential aCredential = null;
        /// <summary>
        /// Per-round counters, reset in Closing before the async updates start and read by
        /// UpdateDevicesCallback once every device has reported.
        /// </summary>
        private int devicesProcessed = 0;
        private int numberOfCredentialsFailed = 0;
        private int numberOfNotAccessible = 0;
        /// <summary>
        /// Set once a round of checks succeeds; when true, the Closing handler lets the form close
        /// instead of starting another round.
        /// </summary>
        private bool isValidated;

        private System.ComponentModel.IContainer components = null;
        private MenuItem menuItemOk;
        private MainMenu mainMenu;
        private MenuItem menuItemCancel;
        private CheckBox checkBoxUseMasterCredentials;
        private TextBox textBoxPassword;
        private TextBox textBoxUsername;
        private Label labelUsername;
        private Label labelPassword;

        #region properties
        internal IList<Device> Devices { get; set;}
        /// <summary>
        /// When true, the chosen credential is stored on every device whatever status the update
        /// reports, and no error message is shown.
        /// </summary>
        public bool IsAllowingFaultyCredentials { get; set; }

        #endregion

        public DeviceCredentialsForm()
        {
            InitializeComponent();
            
            WinCE.IndentResize(this, false, false);
            
            Devices = new List<Device>();
            oldCredentials = new List<NetworkCredential>();
            oldStatus = new List<DeviceStatus>();
            isValidated = false;

            if (PlatformInfo.IsPocketPC())
            {
                this.inputPanel = new InputPanel();
                this.inputPanel.Enabled = true;
            }
        }

        new public DialogResult ShowDialog()
        {
            // With no devices there is nothing to check, so the dialog is not shown at all.
            if (Devices.Count < 1)
            {
                return DialogResult.Cancel;
            }

            if (PlatformInfo.IsPocketPC())
            {
                this.inputPanel.Enabled = true;            
            }

            NetworkCredential tempCredential;

            // Each showing takes its own snapshot and checks its entry again.
            oldCredentials.Clear();
            oldStatus.Clear();
            isValidated = false;

            foreach (Device device in Devices)
            {
                // Devices without a user name get an empty pair so that both snapshot lists stay
                // aligned with Devices.
                tempCredential = new NetworkCredential("", "");

                // copy old credentials
                if (!string.IsNullOrEmpty(device.UserName))
                {
                    aCredential = new NetworkCredential(device.UserName, device.Password);
                    tempCredential = aCredential;
                }
                oldCredentials.Add(tempCredential);

                // copy old status
                oldStatus.Add(device.DeviceStatus);
            }

            // if there's only one device, update credentials with the current one
            if (oldCredentials.Count == 1 && !string.IsNullOrEmpty(oldCredentials[0].UserName))
            {
                this.textBoxUsername.Text = oldCredentials[0].UserName;
                this.textBoxPassword.Text = oldCredentials[0].Password;
                this.checkBoxUseMasterCredentials.Checked = false;                
            }
            else
            {
                // Several devices, or a single device with no stored user name, start on the
                // master credentials.
                this.checkBoxUseMasterCredentials.Checked = true;
            }
            // Syncs the inputs with the checkbox just set, since CheckStateChanged is not raised
            // when Checked keeps its previous value.
            UpdateCredentialsInputs();
            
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

        private void DeviceCredentialsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A successful OK passes through here twice: first to start the checks, then again
            // after the callback sets isValidated and DialogResult; Cancel and other results close
            // straight away.
            if (DialogResult != DialogResult.OK || isValidated)
            {
                if (PlatformInfo.IsPocketPC())
                {
                    this.inputPanel.Enabled = false;            
                }
                Cursor.Current = Cursors.Default;
                return;
            }

            if (checkBoxUseMasterCredentials.Checked)
            {
                this.aCredential = null;
            }
            else
            {
                this.aCredential = new NetworkCredential(this.textBoxUsername.Text, this.textBoxPassword.Text);
            }

            // The form stays disabled while the async updates run, so OK cannot be pressed again
            // in the middle of a round.
            this.Enabled = false;
            Cursor.Current = Cursors.WaitCursor;
            devicesProcessed = 0;
            numberOfCredentialsFailed = 0;
            numberOfNotAccessible = 0;
            
            foreach (Device aDevice in Devices)
            {
                // Each update reports back through UpdateDevicesCallback, possibly from another
                // thread.
                ServiceMgr.Instance.JobStarter.AsyncUpdateDevice(aDevice, aCredential, UpdateDevicesCallback);
            }

            // Keeps the dialog open until the callback has seen every device.
            e.Cancel = true;
        }

        private void checkBoxUseMasterCredentials_CheckStateChanged(object sender, EventArgs e)
        {
            UpdateCredentialsInputs();
        }

        private void menuItemOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on the modal form starts closing it, which runs
            // DeviceCredentialsForm_Closing.
            DialogResult = DialogResult.OK;
        }

        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            // restore devices' status and credentials
            for (int i = 0; i < Devices.Count; i++)
            {
                // Relies on Devices holding the same devices in the same order as when ShowDialog
                // took the snapshot.
                Devices[i].DeviceStatus = oldStatus[i];
                if (string.IsNullOrEmpty(oldCredentials[i].UserName))
                {
                    // An empty snapshot entry means the device had no user name, so both fields go
                    // back to null rather than to empty strings.
                    Devices[i].UserName = null;
                    Devices[i].Password = null;
                }
                else
                {
                    Devices[i].UserName = oldCredentials[i].UserName;
                    Devices[i].Password = oldCredentials[i].Password;
                }
            }

            DialogResult = DialogResult.Cancel;
        }

        private void UpdateCredentialsInputs()
        {
            // The inputs can be edited only when the master credentials are not in use; Enabled
            // and ReadOnly are both switched.
            bool isEditable = !checkBoxUseMasterCredentials.Checked;

            this.labelPassword.Enabled = isEditable;
            this.labelUsername.Enabled = isEditable;
            this.textBoxUsername.Enabled = isEditable;
            this.textBoxPassword.Enabled = isEditable;

            this.textBoxUsername.ReadOnly = !isEditable;
            this.textBoxPassword.ReadOnly = !isEditable;
        }

        // callback function for when a device has been updated
        private void UpdateDevicesCallback(Device theDevice)
        {
            // The update may report from a worker thread, so the call is re-posted to the UI
            // thread, which also serializes changes to the counters and controls.
            if (InvokeRequired)
            {
                Invoke(new Action<Device>(UpdateDevicesCallback), theDevice);
                return;
            }

            if (IsAllowingFaultyCredentials)
            {
                theDevice.UserName = aCredential == null ? null : aCredential.UserName;
                theDevice.Password = aCredential == null ? null : aCredential.Password;
            }
            else
            {
                // Mismatch and not-accessible results are only counted, and this method leaves
                // that device's credentials untouched.
                switch (theDevice.DeviceStatus)
                {
                    case DeviceStatus.CredentialsMismatch:
                        numberOfCredentialsFailed++;
                        break;
                    case DeviceStatus.NotAccessible:
                        numberOfNotAccessible++;
                        break;
                    // credentials valid or not used initially
                    case DeviceStatus.Ok:
                        theDevice.UserName = aCredential == null ? null : aCredential.UserName;
                        theDevice.Password = aCredential == null ? null : aCredential.Password;
                        break;
                }
            }

        ++devicesProcessed;

            // Only the last device to report finishes the round; with three devices, for example,
            // the first two callbacks just count.
            if (devicesProcessed >= Devices.Count)
        {
                Cursor.Current = Cursors.Default;
                this.Enabled = true;

                // single device added
                if (!IsAllowingFaultyCredentials && Devices.Count == 1)
                {
                    // With a single device the message names the kind of failure, with a mismatch
                    // taking priority; returning leaves the dialog open and enabled for another
                    // try.
                    if (numberOfCredentialsFailed > 0)
                {
                        MessageBox.Show(Resources.DeviceCredentialsForm_CredentialsMismatch, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    if (numberOfNotAccessible > 0)
                    {
                        MessageBox.Show(Resources.DeviceCredentialsForm_NotAccessible, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    isValidated = true;
                    DialogResult = DialogResult.OK;
                    return;
                }
                else if (!IsAllowingFaultyCredentials)
                {
                    // only show the message of 'fault'
                    int totalFault = numberOfCredentialsFailed + numberOfNotAccessible;
                    if (totalFault > 0)
                    {
                        MessageBox.Show(string.Format(CultureInfo.CurrentCulture, Resources.DeviceCredentialsForm_ManyDevicesFailed, totalFault.ToString(CultureInfo.CurrentCulture)), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        return;
                    }

                    // With isValidated true, this DialogResult closes the dialog through the
                    // pass-through branch in Closing.
                    isValidated = true;
                    DialogResult = DialogResult.OK;
                    return;
                }
                else
                {
                    isValidated = true;
                    DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Builds the controls and wires the checkbox and Closing handlers; the user name box
        /// accepts at most 14 characters and the password box at most 8.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuItemOk = new MenuItem();
            this.mainMenu = new MainMenu();
            this.menuItemCancel = new MenuItem();
            this.checkBoxUseMasterCredentials = new CheckBox();
            this.textBoxPassword = new TextBox();
            this.textBoxUsername = new TextBox();
            this.labelUsername = new Label();
            this.labelPassword = new Label();
            this.SuspendLayout();
            // 
            // menuItemOk
            // 
            this.menuItemOk.Text = "OK";
            this.menuItemOk.Click += new EventHandler(this.menuItemOk_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemOk);
            this.mainMenu.MenuItems.Add(this.menuItemCancel);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "Cancel";
            this.menuItemCancel.Click += new EventHandler(this.menuItemCancel_Click);
            // 
            // checkBoxUseMasterCredentials
            // 
            this.checkBoxUseMasterCredentials.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.checkBoxUseMasterCredentials.Location = new System.Drawing.Point(3, 3);
            this.checkBoxUseMasterCredentials.Name = "checkBoxUseMasterCredentials";
            this.checkBoxUseMasterCredentials.Size = new System.Drawing.Size(210, 20);
            this.checkBoxUseMasterCredentials.TabIndex = 0;
            this.checkBoxUseMasterCredentials.Text = "Use Master Credentials";
            this.checkBoxUseMasterCredentials.CheckStateChanged += new EventHandler(this.checkBoxUseMasterCredentials_CheckStateChanged);
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxPassword.Location = new System.Drawing.Point(3, 84);
            this.textBoxPassword.MaxLength = 8;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(210, 21);
            this.textBoxPassword.TabIndex = 2;
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxUsername.Location = new System.Drawing.Point(3, 43);
            this.textBoxUsername.MaxLength = 14;
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(210, 21);
            this.textBoxUsername.TabIndex = 1;
            // 
            // labelUsername
            // 
            this.labelUsername.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelUsername.Location = new System.Drawing.Point(3, 26);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(234, 14);
            this.labelUsername.Text = "User name:";
            // 
            // labelPassword
            // 
            this.labelPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelPassword.Location = new System.Drawing.Point(3, 67);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(234, 14);
            this.labelPassword.Text = "Password:";
            // 
            // DeviceCredentialsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.checkBoxUseMasterCredentials);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.labelUsername);
            this.Menu = this.mainMenu;
            this.Name = "DeviceCredentialsForm";
            this.Text = "Device Credentials";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DeviceCredentialsForm_Closing);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
