/*
 * Edits three list settings in a dialog. ShowDialog copies Settings into the controls, so Settings
 * must be set before it is called. The OK and Cancel menu items set DialogResult, and the Closing
 * handler writes the controls back only on OK.
 */
using System;
using System.Windows.Forms;
using MobileMonitor.Settings;

namespace MobileMonitor.UI
{
    public partial class ListOptionsForm : Form
    {
        public ApplicationSettings Settings { get; set; }

        public ListOptionsForm()
        {
           InitializeComponent();

			WinCE.IndentResize(this, false, false);
        }

		/// <summary>
		/// Hides Form.ShowDialog with new, so the controls are loaded only when it is called
		/// through a ListOptionsForm reference.
		/// </summary>
		public new DialogResult ShowDialog()
        {
            // Each selected index is cast straight to the enum, so the combo item order must match
            // the enum's value order.
            comboBoxSortOrder.SelectedIndex = (int)Settings.DeviceListSortOrder;
            comboBoxInfoRow.SelectedIndex = (int)Settings.DeviceListInfoRow;
            checkBoxOnlyDispNewDevices.Checked = Settings.ShowOnlyNewDevices;

            return base.ShowDialog();
        }

        void menuItemOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void ListOptionsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // On Cancel, Settings is left unchanged.
                Settings.DeviceListInfoRow = (DeviceListDisplayInfo)comboBoxInfoRow.SelectedIndex;
                Settings.DeviceListSortOrder = (SortParameter)comboBoxSortOrder.SelectedIndex;
                Settings.ShowOnlyNewDevices = checkBoxOnlyDispNewDevices.Checked;
            }
        }
    }
}
