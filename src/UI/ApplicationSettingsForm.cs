/*
 * Edits the default HTTP port and the default video scale held in an ApplicationSettings object.
 * ShowDialog copies both values into the controls. On OK only, the Closing handler checks the port
 * range and writes both values back, so Cancel leaves Settings unchanged.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using MobileMonitor.Settings;
using MobileMonitor.Properties;
namespace MobileMonitor.UI
{
    public partial class ApplicationSettingsForm : Form
    {
        private InputPanel inputPanel;

        /// <summary>
        /// Must be set before ShowDialog, where it is read; it is written back only on OK.
        /// </summary>
        public ApplicationSettings Settings { get; set; }

        public ApplicationSettingsForm()
        {
            InitializeComponent();
            WinCE.IndentResize(this, false, false);

            if (Process.PlatformInfo.IsPocketPC())
            {
                inputPanel = new InputPanel();
            }

            // Puts the port box into numeric key entry.
            InputModeEditor.SetInputMode(numericTextBoxHttpPort, InputMode.Numeric);
        }


        public new DialogResult ShowDialog()
        {
            numericTextBoxHttpPort.Text = Settings.DefaultPort.ToString(CultureInfo.CurrentCulture);
            // Index 0 is Scale-To-Fit and 1 is Actual Size, matching the order in which the
            // designer adds the items.
            comboBoxDefaultVideoScale.SelectedIndex = Settings.DefaultScaleToFit ? 0 : 1;

            return base.ShowDialog();
        }

        private void numericTextBoxHttpPort_LostFocus(object sender, EventArgs e)
        {
            // The keyboard is up only while the port box has focus; inputPanel is null off Pocket
            // PC.
            if (inputPanel != null)
            {
                inputPanel.Enabled = false;
            }
        }
        private void numericTextBoxHttpPort_GotFocus(object sender, EventArgs e)
        {
            if (inputPanel != null)
            {
                inputPanel.Enabled = true;
            }
        }
        
        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void menuItemOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void ApplicationSettingsForm_Closing(object sender, CancelEventArgs e)
        {
            // Cancel closes without validation.
            if (DialogResult != DialogResult.OK) return;

            // Valid ports are 1 to 65535. The box allows five digits, so 70000 can be typed and is
            // caught here, before the settings are changed.
            if (numericTextBoxHttpPort.Value < 1 ||
               numericTextBoxHttpPort.Value > ushort.MaxValue)
            {
                MessageBox.Show(Resources.Port_Validation, Text, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                // Cancelling the close keeps the dialog open so that the port can be corrected.
                e.Cancel = true;
                return;
            }

            Settings.DefaultPort = numericTextBoxHttpPort.Value;
            // Index 1 stores false, which means Actual Size.
            Settings.DefaultScaleToFit = comboBoxDefaultVideoScale.SelectedIndex == 0;
        }
    }
}
