namespace MobileMonitor.UI
{
    partial class ListOptionsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuItemOK;
        private System.Windows.Forms.MenuItem menuItemCancel;
        private System.Windows.Forms.ComboBox comboBoxInfoRow;
        private System.Windows.Forms.Label labelShowInformation;
        private System.Windows.Forms.ComboBox comboBoxSortOrder;
        private System.Windows.Forms.Label labelOrderBy;
        private System.Windows.Forms.CheckBox checkBoxOnlyDispNewDevices;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemOK = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.checkBoxOnlyDispNewDevices = new System.Windows.Forms.CheckBox();
            this.comboBoxInfoRow = new System.Windows.Forms.ComboBox();
            this.labelShowInformation = new System.Windows.Forms.Label();
            this.comboBoxSortOrder = new System.Windows.Forms.ComboBox();
            this.labelOrderBy = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemOK);
            this.mainMenu.MenuItems.Add(this.menuItemCancel);
            // 
            // menuItemOK
            // 
            this.menuItemOK.Text = "OK";
            this.menuItemOK.Click += new System.EventHandler(this.menuItemOK_Click);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "Cancel";
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // checkBoxOnlyDispNewDevices
            // 
            this.checkBoxOnlyDispNewDevices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxOnlyDispNewDevices.Checked = true;
            this.checkBoxOnlyDispNewDevices.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxOnlyDispNewDevices.Location = new System.Drawing.Point(3, 90);
            this.checkBoxOnlyDispNewDevices.Name = "checkBoxOnlyDispNewDevices";
            this.checkBoxOnlyDispNewDevices.Size = new System.Drawing.Size(210, 20);
            this.checkBoxOnlyDispNewDevices.TabIndex = 2;
            this.checkBoxOnlyDispNewDevices.Text = "Only display new devices";
            // 
            // comboBoxInfoRow
            // 
            this.comboBoxInfoRow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxInfoRow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInfoRow.Items.Add("Name");
            this.comboBoxInfoRow.Items.Add("IP address");
            this.comboBoxInfoRow.Items.Add("Serial number");
            this.comboBoxInfoRow.Items.Add("Status");
            this.comboBoxInfoRow.Location = new System.Drawing.Point(3, 62);
            this.comboBoxInfoRow.Name = "comboBoxInfoRow";
            this.comboBoxInfoRow.Size = new System.Drawing.Size(210, 22);
            this.comboBoxInfoRow.TabIndex = 1;
            // 
            // labelShowInformation
            // 
            this.labelShowInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelShowInformation.Location = new System.Drawing.Point(3, 45);
            this.labelShowInformation.Name = "labelShowInformation";
            this.labelShowInformation.Size = new System.Drawing.Size(234, 14);
            this.labelShowInformation.Text = "Show information:";
            // 
            // comboBoxSortOrder
            // 
            this.comboBoxSortOrder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxSortOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSortOrder.Items.Add("Name");
            this.comboBoxSortOrder.Items.Add("IP address");
            this.comboBoxSortOrder.Items.Add("Serial number");
            this.comboBoxSortOrder.Items.Add("Status");
            this.comboBoxSortOrder.Location = new System.Drawing.Point(3, 20);
            this.comboBoxSortOrder.Name = "comboBoxSortOrder";
            this.comboBoxSortOrder.Size = new System.Drawing.Size(210, 22);
            this.comboBoxSortOrder.TabIndex = 0;
            // 
            // labelOrderBy
            // 
            this.labelOrderBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelOrderBy.Location = new System.Drawing.Point(3, 3);
            this.labelOrderBy.Name = "labelOrderBy";
            this.labelOrderBy.Size = new System.Drawing.Size(234, 14);
            this.labelOrderBy.Text = "Order by:";
            // 
            // ListOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.checkBoxOnlyDispNewDevices);
            this.Controls.Add(this.comboBoxInfoRow);
            this.Controls.Add(this.labelOrderBy);
            this.Controls.Add(this.labelShowInformation);
            this.Controls.Add(this.comboBoxSortOrder);
            this.Menu = this.mainMenu;
            this.Name = "ListOptionsForm";
            this.Text = "List Options";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ListOptionsForm_Closing);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
