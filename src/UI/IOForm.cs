namespace MobileMonitor.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
        
    using MobileMonitor.Data;
    using MobileMonitor.Process;

    using Message = MobileMonitor.Properties.Resources;

    /// <summary>
    /// Form for monitoring device I/O.
    /// </summary>
    public class IOForm : Form
    {
        /// <summary>
        /// List of ports associated with this form.
        /// </summary>
        private List<Port> ports;

        /// <summary>
        /// List of motion states associated with this form.
        /// </summary>
        private List<bool> states;

        /// <summary>
        /// Container for handling de-initialization.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Main menu.
        /// </summary>
        private System.Windows.Forms.MainMenu mainMenu;

        /// <summary>
        /// Activate or Deactivate menu item.
        /// </summary>
        private MenuItem menuItemToggleOutput;

        /// <summary>
        /// Menu menu item.
        /// </summary>
        private MenuItem menuItemMenu;

        /// <summary>
        /// Input and output ports.
        /// </summary>
        private ListView listViewIO;

        /// <summary>
        /// Name column header.
        /// </summary>
        private ColumnHeader columnHeaderName;

        /// <summary>
        /// Status column header.
        /// </summary>
        private ColumnHeader columnHeaderStatus;

        /// <summary>
        /// Type column header.
        /// </summary>
        private ColumnHeader columnHeaderIO;

        /// <summary>
        /// Close menu item.
        /// </summary>
        private MenuItem menuItemClose;

        /// <summary>
        /// Refresh menu item.
        /// </summary>
        private MenuItem menuItemRefresh;

        /// <summary>
        /// Gets or sets the device associated with this form.
        /// </summary>
        public Device Device { get; set; }

        /// <summary>
        /// Initializes a new instance of the IOForm class.
        /// </summary>
        public IOForm()
        {
            this.InitializeComponent();
            WinCE.IndentResize(this, false, false);
        }

        /// <summary>
        /// Shows the I/O form.
        /// </summary>
        /// <returns>Dialog Result.</returns>
        public new DialogResult ShowDialog()
        {
            // Without a device, the dialog is never shown and the caller gets Cancel.
            if (Device == null)
            {
                return DialogResult.Cancel;
            }

            // The menus stay disabled and the wait cursor stays on until the port names and states
            // have both arrived.
            EnableMenus(false);
            StartPopulateList();

            return base.ShowDialog();
        }

        /// <summary>
        /// Handles toggle output menu item clicks.
        /// </summary>
        /// <param name="sender">The event origin.</param>
        /// <param name="e">Event arguments for the click.</param>
        private void menuItemToggleOutput_Click(object sender, EventArgs e)
        {
            // Only a selected row whose type text is not Input may be toggled. The checks on the
            // selected index guard against a selection that no longer matches the item list.
            if (listViewIO.SelectedIndices.Count < 1 ||
                listViewIO.SelectedIndices[0] < 0 ||
                listViewIO.SelectedIndices[0] >= listViewIO.Items.Count ||
                listViewIO.Items[listViewIO.SelectedIndices[0]].Text == Message.Input)
            {
                return;
            }

            EnableMenus(false);
            // The row index is used directly as the index into states, which relies on rows being
            // in the same order as ports and states.
            int index = listViewIO.SelectedIndices[0];
            // The opposite of the stored state is requested. The displayed state changes only
            // after the refresh that runs on success.
            ServiceMgr.Instance.JobStarter.AsyncSetActiveOutput(Device, index, !states[index], ToggleOutputCallback);
        }

        /// <summary>
        /// Closes the I/O window.
        /// </summary>
        private void menuItemClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Refresh the motion state list.
        /// </summary>
        private void menuItemRefresh_Click(object sender, EventArgs e)
        {
            RefreshStates();
        }

        /// <summary>
        /// Updates the selected device.
        /// </summary>
        private void listViewIO_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateMenuText();
        }

        /// <summary>
        /// Cleans up after the form has closed.
        /// </summary>
        private void IOForm_Closing(object sender, CancelEventArgs e)
        {
            // This clears the wait cursor that EnableMenus(false) sets, in case the form closes
            // while a request is still pending.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Begins the populating the list for the first time.
        /// </summary>
        private void StartPopulateList()
        {
            // The two requests run independently and may complete in either order. Each callback
            // stores its own list, and the list is built only once both lists are present with
            // equal counts.
            ServiceMgr.Instance.JobStarter.AsyncGetIONames(Device, GetIONamesCallback);
            ServiceMgr.Instance.JobStarter.AsyncGetActiveStates(Device, GetInitialStatesCallback);
        }

        /// <summary>
        /// Populate the port list.
        /// </summary>
        private void PopulateList()
        {
            // Row i shows ports[i] and states[i]. Sub item 0 is the type, 1 is the name and 2 is
            // the state, and other code depends on both this order and these positions.
            for (int i = 0; i < ports.Count; i++)
            {
                ListViewItem item = new ListViewItem(PortDirectionToString(ports[i].Direction));
                item.SubItems.Add(ports[i].Name);
                item.SubItems.Add(states[i] ? Message.Active : Message.Inactive);
                listViewIO.Items.Add(item);
            }

            EnableMenus(true);
            UpdateMenuText();
        }

        /// <summary>
        /// Refresh the state of the items in the motion state list.
        /// </summary>
        private void RefreshStates()
        {
            EnableMenus(false);
            ServiceMgr.Instance.JobStarter.AsyncGetActiveStates(Device, GetActiveStatesCallback);
        }

        /// <summary>
        /// Updates the enabled status and text of the menu items.
        /// </summary>
        private void UpdateMenuText()
        {
            if (listViewIO.SelectedIndices.Count > 0 &&
                listViewIO.Items[listViewIO.SelectedIndices[0]].Text == Message.Output)
            {
                menuItemToggleOutput.Enabled = true;
                // The text names the action a click will perform, so an active output offers
                // Deactivate.
                menuItemToggleOutput.Text = states[listViewIO.SelectedIndices[0]] ? Message.Deactivate : Message.Activate;
            }
            else
            {
                menuItemToggleOutput.Enabled = false;
                menuItemToggleOutput.Text = string.Empty;
            }
        }

        /// <summary>
        /// Invoked when the AsyncSetActiveOutput process is complete.
        /// </summary>
        /// <param name="theSuccess">True if the I/O output was set successfully.</param>
        private void ToggleOutputCallback(bool theSuccess)
        {
            try
            {
                if (InvokeRequired)
                {
                    // The callback arrives on a worker thread and is re-run on the UI thread,
                    // because controls may only be touched there.
                    Invoke(new Action<bool>(ToggleOutputCallback), new object[] { theSuccess });
                }
                else
                {
                    if (theSuccess)
                    {
                        RefreshStates();
                    }
                    else
                    {
                        MessageBox.Show(Message.IO_Failed_Set, Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        // A failed set closes the whole dialog with Cancel rather than leaving a
                        // state that may be stale.
                        DialogResult = DialogResult.Cancel;
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // This can happen if the user closes the window before the program is done polling the device.
                // It isn't really exceptional and can be intentionally ignored
            }
        }

        /// <summary>
        /// Invoked when the AsyncGetActiveStates process is complete.
        /// Refresh the values of all the states in the motion state list, and enable the menu items.
        /// </summary>
        /// <param name="theResult">Motion state from the device.</param>
        private void GetActiveStatesCallback(IList<bool> theResult)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new Action<IList<bool>>(GetActiveStatesCallback), new object[] { theResult });
                }
                else
                {
                    // The list of states is replaced before the count check, so a mismatched
                    // result still overwrites the previous states.
                    this.states = theResult.ToList();
                    if (ports.Count != states.Count)
                    {
                        // A state count that no longer matches the ports means rows and states
                        // cannot be paired, so the dialog closes.
                        MessageBox.Show(Message.IO_Failed_Get, Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        DialogResult = DialogResult.Cancel;
                        return;
                    }

                    for (int i = 0; i < ports.Count; i++)
                    {
                        // Sub item 2 is the state column. Removing it and adding a new one keeps
                        // the state in the third position.
                        listViewIO.Items[i].SubItems.RemoveAt(2);
                        listViewIO.Items[i].SubItems.Add(states[i] ? Message.Active : Message.Inactive);
                    }

                    EnableMenus(true);
                    UpdateMenuText();
                }
            }
            catch (ObjectDisposedException)
            {
                // This can happen if the user closes the window before the program is done polling the device.
                // It isn't really exceptional and can be intentionally ignored
            }
        }

        /// <summary>
        /// Invoked when the AsyncGetIONames process is complete.
        /// Store the list of names.
        /// </summary>
        /// <param name="result">List of I/O names.</param>
        private void GetIONamesCallback(IList<Port> result)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new Action<IList<Port>>(GetIONamesCallback), new object[] { result });
                }
                else
                {
                    // Receiving the names only stores them. If the states have not arrived yet,
                    // the list is built when GetInitialStatesCallback runs.
                    this.ports = result.ToList();
                    if (this.ports == null || this.states == null || this.ports.Count != this.states.Count)
                    {
                        return;
                    }

                    PopulateList();
                }
            }
            catch (ObjectDisposedException)
            {
                // This can happen if the user closes the window before the program is done polling the device.
                // It isn't really exceptional and can be intentionally ignored
            }
        }

        /// <summary>
        /// Invoked when the AsyncGetActiveStates process is complete.
        /// Store the list of states.
        /// </summary>
        /// <param name="result">List of active states.</param>
        private void GetInitialStatesCallback(IList<bool> result)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new Action<IList<bool>>(GetInitialStatesCallback), new object[] { result });
                }
                else
                {
                    // Receiving the states only stores them. If the names have not arrived yet,
                    // the list is built when GetIONamesCallback runs.
                    this.states = result.ToList();
                    if (this.ports == null || this.states == null || this.ports.Count != this.states.Count)
                    {
                        return;
                    }

                    PopulateList();
                }
            }
            catch (ObjectDisposedException)
            {
                // This can happen if the user closes the window before the program is done polling the device.
                // It isn't really exceptional and can be intentionally ignored
            }
        }

        /// <summary>
        /// Enables or disables the menu bar.
        /// </summary>
        /// <param name="theEnabled">If the menu should be enabled.</param>
        private void EnableMenus(bool theEnabled)
        {
            Cursor.Current = theEnabled ? Cursors.Default : Cursors.WaitCursor;            
            menuItemToggleOutput.Enabled = theEnabled;
            menuItemMenu.Enabled = theEnabled;
        }

        /// <summary>
        /// Gets the Port direction as a string.
        /// </summary>
        /// <param name="direction">The port direction.</param>
        /// <returns>String representation of the direction.</returns>
        private static string PortDirectionToString(PortDirection direction)
        {
            switch (direction)
            {
                case PortDirection.Input: return MobileMonitor.Properties.Resources.Input;
                case PortDirection.Output: return MobileMonitor.Properties.Resources.Output;
                // A port with an unknown direction gets empty type text, so it matches neither
                // Input nor Output and cannot be toggled.
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Clean-up event handler.
        /// </summary>
        /// <param name="disposing">If the control is disposing.</param>
        protected override void Dispose(bool disposing)
        {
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
            this.mainMenu = new MainMenu();
            this.menuItemToggleOutput = new MenuItem();
            this.menuItemMenu = new MenuItem();
            this.listViewIO = new ListView();
            this.columnHeaderIO = new ColumnHeader();
            this.columnHeaderName = new ColumnHeader();
            this.columnHeaderStatus = new ColumnHeader();
            this.menuItemClose = new MenuItem();
            this.menuItemRefresh = new MenuItem();
            this.SuspendLayout();

            this.mainMenu.MenuItems.Add(this.menuItemToggleOutput);
            this.mainMenu.MenuItems.Add(this.menuItemMenu);

            this.menuItemToggleOutput.Text = string.Empty;
            this.menuItemToggleOutput.Click += new EventHandler(menuItemToggleOutput_Click);

            this.menuItemMenu.MenuItems.Add(this.menuItemClose);
            this.menuItemMenu.MenuItems.Add(this.menuItemRefresh);
            this.menuItemMenu.Text = "Menu";

            this.listViewIO.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.listViewIO.Columns.Add(this.columnHeaderIO);
            this.listViewIO.Columns.Add(this.columnHeaderName);
            this.listViewIO.Columns.Add(this.columnHeaderStatus);
            this.listViewIO.FullRowSelect = true;
            this.listViewIO.Location = new System.Drawing.Point(0, 0);
            this.listViewIO.Name = "listViewIO";
            this.listViewIO.Size = new System.Drawing.Size(240, 266);
            this.listViewIO.TabIndex = 0;
            this.listViewIO.View = View.Details;
            this.listViewIO.SelectedIndexChanged += new EventHandler(listViewIO_SelectedIndexChanged);

            this.columnHeaderIO.Text = "Type";
            this.columnHeaderIO.Width = 67;
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 106;
            this.columnHeaderStatus.Text = "State";
            this.columnHeaderStatus.Width = 63;

            this.menuItemClose.Text = "Close";
            this.menuItemClose.Click += new EventHandler(menuItemClose_Click);
            this.menuItemRefresh.Text = "Refresh";
            this.menuItemRefresh.Click += new EventHandler(menuItemRefresh_Click);

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.Controls.Add(this.listViewIO);
            this.KeyPreview = true;
            this.Menu = this.mainMenu;
            this.Name = "IOForm";
            this.Text = "I/O Monitoring";
            this.Closing += new CancelEventHandler(IOForm_Closing);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
