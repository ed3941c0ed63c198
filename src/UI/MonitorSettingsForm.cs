/*
 * Shows a modal dialog for picking a Device's resolution, rotation, frame rate, compression and
 * video channel. ShowDialog fills each combo box from the Device's option lists or the fixed
 * arrays, preselects the Device's current values, and only then shows the form, so Device must be
 * set first. Choosing OK sets DialogResult, which closes the form and raises Closing, where the
 * selections are copied back into the Device. Any other result leaves the Device as it was.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using MobileMonitor.Data;
using MobileMonitor.Process;

namespace MobileMonitor.UI
{
    /// <summary>
    /// Monitor Mode settings
    /// </summary>
    public class MonitorSettingsForm : Form
    {
        #region Public Members

        /// <summary>
        /// Must be set before ShowDialog, which reads its option lists and current selections
        /// without a null check; the Closing handler writes the chosen values back into it.
        /// </summary>
        public Device Device { get; set; }

        #endregion

        #region Private Members

        /// <summary>
        /// Fixed choices offered for every device, kept as strings so that the Closing handler can
        /// cast the selected item back to string.
        /// </summary>
        private readonly string[] frameRates = { "1", "3", "5", "10" };
        /// <summary>
        /// Fixed compression choices, handled the same way as the frame rates.
        /// </summary>
        private readonly string[] compressions = { "10", "25", "40", "55", "70", "85" };
        #endregion

        #region Designer Members

        private IContainer components;
        private MainMenu mainMenu;
        private MenuItem menuItemOk;
        private MenuItem menuItemCancel;
        private ComboBox comboBoxResolution;
        private Label labelResolution;
        private Label labelRotation;
        private ComboBox comboBoxRotation;
        private Label labelFrameRate;
        private ComboBox comboBoxFrameRate;
        private Label labelCompression;
        private ComboBox comboBoxCompression;
        private ComboBox comboBoxChannel;
        private Label labelChannel;

        #endregion

        #region Constructor

        public MonitorSettingsForm()
        {
            InitializeComponent();

            // indent for white border on ce, does nothing on desktop
            WinCE.IndentResize(this, false, false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Declared with new, so it only runs when called through a MonitorSettingsForm reference;
        /// a call through a Form reference skips populating the lists.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            // add options to combo boxes
            PopulateComboBox(comboBoxResolution, Device.ResolutionOptions);
            // The rotation list gets an extra resource entry ahead of the device's own options.
            PopulateRotationComboBox(Device.RotationOptions);
            PopulateComboBox(comboBoxFrameRate, frameRates);
            PopulateComboBox(comboBoxCompression, compressions);
            // The channel list is built from the source count rather than a list of option
            // strings.
            PopulateChannelsCombobox(Device.NumberOfSources);

            // set default selections - settings on device are transparent to us
            comboBoxResolution.SelectedIndex = 0;
            // Index 0 gives resolution and rotation a selection before the device values are
            // applied; for rotation this is the resource entry added first by
            // PopulateRotationComboBox.
            comboBoxRotation.SelectedIndex = 0;

            // select the device's current settings
            comboBoxResolution.SelectedItem = Utils.GetOldOrDefaultResolution(Device);
            // Items are matched by equality, so a stored value selects an entry only if it equals
            // that entry's text, e.g. a channel of "2" selects the second entry.
            comboBoxRotation.SelectedItem = Device.SelectedRotation;
            comboBoxFrameRate.SelectedItem = Device.SelectedFrameRate;
            comboBoxCompression.SelectedItem = Device.SelectedCompression;
            comboBoxChannel.SelectedItem = Device.SelectedChannel;

            // bring up form
            return base.ShowDialog();
        }

        #endregion

        #region Event Handlers

        private void menuItemOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and raises Closing, where OK triggers
            // the write-back.
            DialogResult = DialogResult.OK;
        }

        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        // make sure dialog result is not cancel, cancelling will not set new properties
        private void MonitorSettingsForm_Closing(object sender, CancelEventArgs e)
        {
            // Cancel or any other close leaves every Device property unchanged.
            if (DialogResult != DialogResult.OK)
                return;

            // Set device properties
            Device.SelectedResolution = (string)comboBoxResolution.SelectedItem;
            // A combo box with no selection gives null here, which is stored on the Device as is.
            Device.SelectedRotation = (string)comboBoxRotation.SelectedItem;
            Device.SelectedFrameRate = (string)comboBoxFrameRate.SelectedItem;
            Device.SelectedCompression = (string)comboBoxCompression.SelectedItem;
            Device.SelectedChannel = (string)comboBoxChannel.SelectedItem;
        }
#endregion

        #region Private Helper Methods

        /// <summary>
        /// Clearing first keeps entries from piling up when ShowDialog runs again; a null list
        /// leaves the box empty.
        /// </summary>
        private static void PopulateComboBox(ComboBox theComboBox, IList<string> theOptions)
        {
            theComboBox.Items.Clear();

            if (theOptions != null)
                foreach (string option in theOptions)
                {
                    theComboBox.Items.Add(option);
                }
        }

        private void PopulateRotationComboBox(IList<string> theOptions)
        {
            comboBoxRotation.Items.Clear();
            // Added before the device options so it sits at index 0, where ShowDialog's default
            // selection lands.
            comboBoxRotation.Items.Add(Properties.Resources.CameraSetting);
            if (theOptions != null)
                foreach (string option in theOptions)
                {
                    comboBoxRotation.Items.Add(option);
                }
        }
        // Creates array of option strings from 1-n where n is theChannelCount
        private void PopulateChannelsCombobox(int theChannelCount)
        {
            // A count of 3 gives {"1", "2", "3"} and a count of 0 gives an empty list; a negative
            // count makes the array creation throw.
            string[] channels = new string[theChannelCount];
            for (int i = 0; i < theChannelCount; i++)
            {
                channels[i] = Convert.ToString(i + 1, CultureInfo.CurrentCulture);
            }
            PopulateComboBox(comboBoxChannel, channels);
        }
        #endregion

        #region Designer Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the layout and wires the menu Click handlers and the Closing handler that the
        /// dialog logic depends on.
        /// </summary>
        private void InitializeComponent()
        {
            mainMenu = new MainMenu();
            menuItemOk = new MenuItem();
            menuItemCancel = new MenuItem();
            comboBoxResolution = new ComboBox();
            labelResolution = new Label();
            labelRotation = new Label();
            comboBoxRotation = new ComboBox();
            labelFrameRate = new Label();
            comboBoxFrameRate = new ComboBox();
            labelCompression = new Label();
            comboBoxCompression = new ComboBox();
            comboBoxChannel = new ComboBox();
            labelChannel = new Label();
            SuspendLayout();
            //
            // mainMenu
            //
            mainMenu.MenuItems.Add(menuItemOk);
            mainMenu.MenuItems.Add(menuItemCancel);
            //
            // menuItemOk
            //
            menuItemOk.Text = "OK";
            menuItemOk.Click += new EventHandler(menuItemOk_Click);
            //
            // menuItemCancel
            //
            menuItemCancel.Text = "Cancel";
            menuItemCancel.Click += new EventHandler(menuItemCancel_Click);
            //
            // comboBoxResolution
            //
            comboBoxResolution.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxResolution.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxResolution.Location = new Point(3, 21);
            comboBoxResolution.Name = "comboBoxResolution";
            comboBoxResolution.Size = new Size(210, 22);
            comboBoxResolution.TabIndex = 0;
            //
            // labelResolution
            //
            labelResolution.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelResolution.Location = new Point(3, 3);
            labelResolution.Name = "labelResolution";
            labelResolution.Size = new Size(234, 14);
            labelResolution.Text = "Resolution:";
            //
            // labelRotation
            //
            labelRotation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelRotation.Location = new Point(3, 46);
            labelRotation.Name = "labelRotation";
            labelRotation.Size = new Size(234, 14);
            labelRotation.Text = "Rotation:";
            //
            // comboBoxRotation
            //
            comboBoxRotation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxRotation.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxRotation.Location = new Point(3, 63);
            comboBoxRotation.Name = "comboBoxRotation";
            comboBoxRotation.Size = new Size(210, 22);
            comboBoxRotation.TabIndex = 1;
            //
            // labelFrameRate
            //
            labelFrameRate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelFrameRate.Location = new Point(3, 88);
            labelFrameRate.Name = "labelFrameRate";
            labelFrameRate.Size = new Size(234, 14);
            labelFrameRate.Text = "Frame rate:";
            //
            // comboBoxFrameRate
            //
            comboBoxFrameRate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxFrameRate.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFrameRate.Location = new Point(3, 105);
            comboBoxFrameRate.Name = "comboBoxFrameRate";
            comboBoxFrameRate.Size = new Size(210, 22);
            comboBoxFrameRate.TabIndex = 2;
            //
            // labelCompression
            //
            labelCompression.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelCompression.Location = new Point(3, 130);
            labelCompression.Name = "labelCompression";
            labelCompression.Size = new Size(234, 14);
            labelCompression.Text = "Compression:";
            //
            // comboBoxCompression
            //
            comboBoxCompression.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxCompression.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxCompression.Location = new Point(3, 147);
            comboBoxCompression.Name = "comboBoxCompression";
            comboBoxCompression.Size = new Size(210, 22);
            comboBoxCompression.TabIndex = 3;
            //
            // comboBoxChannel
            //
            comboBoxChannel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxChannel.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxChannel.Location = new Point(3, 189);
            comboBoxChannel.Name = "comboBoxChannel";
            comboBoxChannel.Size = new Size(210, 22);
            comboBoxChannel.TabIndex = 4;
            //
            // labelChannel
            //
            labelChannel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelChannel.Location = new Point(3, 172);
            labelChannel.Name = "labelChannel";
            labelChannel.Size = new Size(234, 14);
            labelChannel.Text = "Video port:";
            //
            // MonitorSettingsForm
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            ClientSize = new Size(240, 268);
            Controls.Add(comboBoxChannel);
            Controls.Add(labelChannel);
            Controls.Add(labelResolution);
            Controls.Add(comboBoxResolution);
            Controls.Add(labelFrameRate);
            Controls.Add(comboBoxCompression);
            Controls.Add(labelCompression);
            Controls.Add(comboBoxRotation);
            Controls.Add(labelRotation);
            Controls.Add(comboBoxFrameRate);
            Menu = mainMenu;
            Name = "MonitorSettingsForm";
            Text = "View Settings";
            Closing += new CancelEventHandler(MonitorSettingsForm_Closing);
            ResumeLayout(false);
        }

        #endregion
    }
}
