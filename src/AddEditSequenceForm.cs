/*
 * Edits a camera sequence in a modal dialog. ShowDialog loads the Sequence, creating one when none
 * was given, into the name box, the interval box and the ordered device list, and the menu items
 * then change that list. When the dialog is closed with OK, the Closing handler checks the input
 * and copies it back into the Sequence. Other results close without checks and write nothing back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using MobileMonitor.Data;
using MobileMonitor.Properties;
using MobileMonitor.UI;

namespace MobileMonitor
{
    public partial class AddEditSequenceForm : Form
    {
        /// <summary>
        /// Created only on Pocket PC and null elsewhere, so each use sits behind the same platform
        /// check.
        /// </summary>
        private InputPanel inputPanel;

        /// <summary>
        /// Set before ShowDialog to edit an existing sequence, or left null to add one; in add mode
        /// it is non-null afterwards even when the dialog is cancelled.
        /// </summary>
        public Sequence Sequence { get; set; }

        public AddEditSequenceForm()
        {
            InitializeComponent();
            WinCE.IndentResize(this, false, false);

            if (Process.PlatformInfo.IsPocketPC())
            {
                // The soft keyboard is enabled as soon as the form is built, not tied to the focus
                // of any one control.
                inputPanel = new InputPanel { Enabled = true };
            }
        }

        /// <summary>
        /// Hides Form.ShowDialog instead of overriding it, so the loading below runs only when the
        /// call is made through an AddEditSequenceForm reference.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            if (Sequence == null)
            {
                Text = Resources.AddEditSequenceForm_Add_Title;
                Sequence = new Sequence();
            }
            else
            {
                Text = Resources.AddEditSequenceForm_Edit_Title;
            }

            textBoxName.Text = Sequence.Name;
            numericTextBoxInterval.Text = Convert.ToString(Sequence.Interval, CultureInfo.CurrentCulture);
            // Each stored device key is resolved through the library to a Device and wrapped in a
            // list item, keeping the order of the sequence.
            sequenceList.Items.AddRange(Sequence.Devices.Select(key => new UI.Item(ServiceMgr.Instance.Library.FindDevice(key))));
            sequenceList.UpdateItemList();
            return base.ShowDialog();
        }
        private void menuItemOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, which raises Closing, where the
            // input is checked.
            DialogResult = DialogResult.OK;
        }
        private void menuItemAddCamera_Click(object sender, EventArgs e)
        {
            using (var dialog = new SelectDevicesForm())
            {
                // Records whether the keyboard was up so that it is turned back on after the
                // device picker closes, and only in that case.
                var inputEnabled = false;

                if (Process.PlatformInfo.IsPocketPC())
                {
                    inputEnabled = inputPanel.Enabled;
                    inputPanel.Enabled = false;
                }

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    foreach (var device in dialog.SelectedDevices)
                    {
                        sequenceList.AddDevice(device);
                    }
                }

                if (inputEnabled)
                {
                    inputPanel.Enabled = true;
                }
            }
        }
        private void menuItemRemoveCamera_Click(object sender, EventArgs e)
        {
            if (sequenceList.SelectedItem != null)
            {
                sequenceList.RemoveSelectedDevice();
                // Clears the selection after a removal, so a further remove or move needs a new
                // choice.
                sequenceList.SelectedIndex = -1;
            }
        }
        private void menuItemMoveUp_Click(object sender, EventArgs e)
        {
            if (sequenceList.SelectedItem != null)
            {
                sequenceList.MoveSelectedDeviceUp();
            }
        }
        private void menuItemMoveDown_Click(object sender, EventArgs e)
        {
            if (sequenceList.SelectedItem != null)
            {
                sequenceList.MoveSelectedDeviceDown();
            }
        }
        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        private void AddEditSequenceForm_Closing(object sender, CancelEventArgs e)
        {
            // Only OK is validated and saved.
            if (DialogResult != DialogResult.OK) return;

            if (string.IsNullOrEmpty(textBoxName.Text))
            {
                MessageBox.Show(Resources.AddEditSequenceForm_Validation_Name, Text, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                e.Cancel = true;
                return;
            }

            if (string.IsNullOrEmpty(numericTextBoxInterval.Text))
            {
                MessageBox.Show(Resources.AddEditSequenceForm_Validation_Interval, Text, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                e.Cancel = true;
                return;
            }

            // The interval must be at least 2 seconds, so 1 is rejected and 2 is accepted.
            if (numericTextBoxInterval.Value < 2)
            {
                MessageBox.Show(Resources.AddEditSequenceForm_Validation_ShortInterval, Text, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                e.Cancel = true;
                return;
            }

            // A sequence needs at least two cameras.
            if (sequenceList.Items.Count < 2)
            {
                MessageBox.Show(Resources.AddEditSequenceForm_Validation_Cameras, Text, MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                e.Cancel = true;
                return;
            }

            Sequence.Name = textBoxName.Text;
            Sequence.Interval = numericTextBoxInterval.Value;
            // The keys are rebuilt from the list, so the stored order matches the order on screen
            // after moves; each item's Contents is cast to Device.
            Sequence.Devices.Clear();
            Sequence.Devices.AddRange(sequenceList.Items.Select(item => ((Device)item.Contents).DatabaseId));

            if (Process.PlatformInfo.IsPocketPC())
            {
                inputPanel.Enabled = false;
            }
        }
    }
}
