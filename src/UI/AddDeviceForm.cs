using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MobileMonitor.Data;
using Microsoft.WindowsCE.Forms;
using System.Net;
using MobileMonitor.Process;

namespace MobileMonitor.UI
{
    /// <summary>
    /// This class is used to handle the UI for the add device process.
    /// The details entered in the form are used to request the device, and the result
    /// is checked against the selected video port before the device is accepted.
    /// </summary>
    public partial class AddDeviceForm : Form
    {
        Device device;
        private InputPanel inputPanel;
        private bool isDoneCommunicating;

        public Device DeviceToAdd { get { return device; } }

        public AddDeviceForm()
        {
            InitializeComponent();

            device = new Device();

            WinCE.IndentResize(this, false, false);

            if (PlatformInfo.IsPocketPC())
            {
                inputPanel = new InputPanel();
                inputPanel.EnabledChanged += new EventHandler(inputPanel_EnabledChanged);
                inputPanel.Enabled = true;
            }
        }

        /// <summary>
        /// A new device should always start with the original port from settings.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            // This resets the HTTP port to the default from settings each time the dialog is
            // shown, overwriting any earlier entry.
            this.numericTextBoxHttpPort.Text = ServiceMgr.Instance.ApplicationSettings.DefaultPort.ToString(System.Globalization.CultureInfo.CurrentCulture);

            return base.ShowDialog();
        }

        private void inputPanel_EnabledChanged(object sender, EventArgs e)
        {
            // While the soft keyboard is shown, the panel shrinks to the visible desktop area, so
            // its AutoScroll can reach fields the keyboard would cover.
            this.panelContents.Size = (inputPanel.Enabled) ? inputPanel.VisibleDesktop.Size : this.Size;
        }

        private void menuItemAdd_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void checkBoxUseMasterCredentials_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.checkBoxUseMasterCredentials.Checked == true)
            {
                this.textBoxUsername.Enabled = false;
                this.textBoxPassword.Enabled = false;
                
                // Set label colors to match the disabled state
                this.labelUsername.ForeColor = SystemColors.GrayText;
                this.labelPassword.ForeColor = SystemColors.GrayText;
            }
            else
            {
                this.textBoxUsername.Enabled = true;
                this.textBoxPassword.Enabled = true;
                
                // Restore label colors
                this.labelUsername.ForeColor = SystemColors.WindowText;
                this.labelPassword.ForeColor = SystemColors.WindowText;
            }
        }

        /// <summary>
        /// Closing with OK runs twice. The first time validates and starts the device request, then
        /// cancels the close. The callback then sets isDoneCommunicating and DialogResult OK, which
        /// raises Closing again and lets it through.
        /// </summary>
        private void AddDeviceForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                string message = null;

                // Once the device is confirmed, this block is skipped so the second close is
                // neither validated nor requested again.
                if (!isDoneCommunicating)
                {
                    message = ValidateInput();

                    if (!string.IsNullOrEmpty(message))
                    {
                        MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                        e.Cancel = true;
                        return;
                    }

                    StartGetDevice();

                    // The close is held back while the request runs. The callback alone decides
                    // whether the dialog closes with a device.
                    e.Cancel = true;
                    return;
                }
            }

            // This runs on every close that is allowed, including Cancel, so the keyboard does not
            // stay enabled after the dialog goes away.
            ClearInputPanel();
        }

        /// <summary>
        /// Checks whether is proper input.
        /// </summary>
        /// <returns>Returns a string if in the case of error, otherwise returns null.</returns>
        private string ValidateInput()
        {
            if (string.IsNullOrEmpty(this.textBoxName.Text))
            {
                return Properties.Resources.AddDeviceForm_Validation_Name;
            }

            if (string.IsNullOrEmpty(this.textBoxAddress.Text))
            {
                return Properties.Resources.AddDeviceForm_Validation_Address;
            }

            //Check the HTTP port.
            if (string.IsNullOrEmpty(numericTextBoxHttpPort.Text) || this.numericTextBoxHttpPort.Value < 1 || this.numericTextBoxHttpPort.Value > ushort.MaxValue)
            {
                return Properties.Resources.Port_Validation;
            }

            //Check the Video port.
            if (string.IsNullOrEmpty(numericTextBoxVideoPort.Text) || this.numericTextBoxVideoPort.Value < 1)
            {
                return Properties.Resources.AddDeviceForm_Validation_VideoPort;
            }

            return null;
        }

        /// <summary>
        /// Checks if the add is successful.
        /// </summary>
        /// <returns>Returns a string if in the case of error, otherwise returns null.</returns>
        private string ValidateResults()
        {
            switch (device.DeviceStatus)
            {
                case DeviceStatus.Ok:
                    // The video port is 1-based, so the channel is valid when it is between 1 and
                    // NumberOfSources. For example, with 4 sources, port 4 passes and port 5 is
                    // rejected.
                    if (this.numericTextBoxVideoPort.Value > device.NumberOfSources)
                    {
                        return Properties.Resources.AddDeviceForm_Validation_Result_Port;
                    }
                    break;

                case DeviceStatus.CredentialsMismatch:
                    return Properties.Resources.DeviceCredentialsForm_CredentialsMismatch;

                case DeviceStatus.NotAccessible:
                    return Properties.Resources.AddDeviceForm_Validation_Result_NotAccessible;

                case DeviceStatus.Nak:
                case DeviceStatus.Offline:
                case DeviceStatus.NotAdded:
                case DeviceStatus.WrongDevice:
                case DeviceStatus.Unknown:
                default:
                    return Properties.Resources.AddDeviceForm_Validation_Result_Unknown;
            }
            return null;
        }

        /// <summary>
        /// Trigger the first communication for requesting the details of the device from the address with the specified port.
        /// </summary>
        private void StartGetDevice()
        {
            Cursor.Current = Cursors.WaitCursor;
            // The form is disabled while the request runs, so Add or Cancel cannot be pressed a
            // second time. It is re-enabled in the callback.
            this.Enabled = false;

            device.Address = this.textBoxAddress.Text;
            device.Port = this.numericTextBoxHttpPort.Value;
            device.SelectedChannel = this.numericTextBoxVideoPort.Text;

            NetworkCredential credential = null;

            // Use master credentials if checkbox is checked, otherwise use entered credentials            
            if (this.checkBoxUseMasterCredentials.Checked == true)
            {
                // With master credentials, the device keeps no user name or password, and a null
                // credential is passed to the request.
                device.UserName = null;
                device.Password = null;
            }
            else
            {
                device.UserName = this.textBoxUsername.Text;
                device.Password = this.textBoxPassword.Text;

                credential = new NetworkCredential(device.UserName, device.Password);
            }

            // Request the device details asynchronously
            ServiceMgr.Instance.JobStarter.AsyncUpdateDevice(device, credential, GetDevicesCallback);
        }

        /// <summary>
        /// Disable auto-showing of input panel.
        /// </summary>
        private void ClearInputPanel()
        {
            if (PlatformInfo.IsPocketPC())
            {
                // This only runs on Pocket PC, where inputPanel was created in the constructor. On
                // other platforms inputPanel stays null.
                inputPanel.EnabledChanged -= new EventHandler(inputPanel_EnabledChanged);
                inputPanel.Enabled = false;
            }
        }

        /// <summary>
        /// This is called by the communication library when finished getting device infomation with the
        /// information entered in the AddDeviceForm.
        /// </summary>
        /// <param name="theDevice">The updated Device object.</param>
        private void GetDevicesCallback(Device theDevice)
        {
            //this call is made from another thread, so we need to invoke this on the gui thread
            if (this.InvokeRequired)
            {
                // The callback arrives on a worker thread. It is marshalled to the UI thread and
                // re-enters this method, so the code below only runs on the UI thread.
                this.Invoke(new Action<Device>(GetDevicesCallback), new object[] { theDevice });
                return;
            }

            Cursor.Current = Cursors.Default;
            Enabled = true;

            string message = ValidateResults();

            if (!string.IsNullOrEmpty(message))
            {
                MessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                // On a failed result the dialog stays open and enabled, so the user can correct
                // the input and press Add again, which starts a new request.
                return;
            }

            device.LocalName = textBoxName.Text;

            // This must be set before DialogResult. Assigning DialogResult triggers Closing, which
            // reads this flag.
            isDoneCommunicating = true;
            DialogResult = DialogResult.OK;
        }
    }
}
