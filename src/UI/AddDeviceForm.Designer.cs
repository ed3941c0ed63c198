using MobileMonitor.Properties;

namespace MobileMonitor.UI
{
    partial class AddDeviceForm
    {
        System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemAdd = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.checkBoxUseMasterCredentials = new System.Windows.Forms.CheckBox();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.labelUsername = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelPort = new System.Windows.Forms.Label();
            this.labelAddress = new System.Windows.Forms.Label();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelVideoPort = new System.Windows.Forms.Label();
            this.panelContents = new System.Windows.Forms.Panel();
            this.numericTextBoxVideoPort = new NumericTextBox();
            this.numericTextBoxHttpPort = new NumericTextBox();
            this.panelContents.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemAdd);
            this.mainMenu.MenuItems.Add(this.menuItemCancel);
            // 
            // menuItemAdd
            // 
            this.menuItemAdd.Text = "Add";
            this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "Cancel";
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // checkBoxUseMasterCredentials
            // 
            this.checkBoxUseMasterCredentials.Checked = true;
            this.checkBoxUseMasterCredentials.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUseMasterCredentials.Location = new System.Drawing.Point(3, 170);
            this.checkBoxUseMasterCredentials.Name = "checkBoxUseMasterCredentials";
            this.checkBoxUseMasterCredentials.Size = new System.Drawing.Size(195, 21);
            this.checkBoxUseMasterCredentials.TabIndex = 4;
            this.checkBoxUseMasterCredentials.Text = "Use Master Credentials";
            this.checkBoxUseMasterCredentials.CheckStateChanged += new System.EventHandler(this.checkBoxUseMasterCredentials_CheckStateChanged);
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Enabled = false;
            this.textBoxPassword.Location = new System.Drawing.Point(3, 252);
            this.textBoxPassword.MaxLength = 8;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(210, 21);
            this.textBoxPassword.TabIndex = 6;
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Enabled = false;
            this.textBoxUsername.Location = new System.Drawing.Point(3, 211);
            this.textBoxUsername.MaxLength = 14;
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(210, 21);
            this.textBoxUsername.TabIndex = 5;
            // 
            // labelUsername
            // 
            this.labelUsername.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelUsername.Location = new System.Drawing.Point(3, 194);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(195, 14);
            this.labelUsername.Text = "User name:";
            // 
            // labelPassword
            // 
            this.labelPassword.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelPassword.Location = new System.Drawing.Point(3, 235);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(195, 49);
            this.labelPassword.Text = "Password:";
            // 
            // labelPort
            // 
            this.labelPort.Location = new System.Drawing.Point(3, 85);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(195, 14);
            this.labelPort.Text = "HTTP port:";
            // 
            // labelAddress
            // 
            this.labelAddress.Location = new System.Drawing.Point(3, 44);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new System.Drawing.Size(195, 14);
            this.labelAddress.Text = "Address:";
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.HideSelection = false;
            this.textBoxAddress.Location = new System.Drawing.Point(3, 61);
            this.textBoxAddress.MaxLength = 50;
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.Size = new System.Drawing.Size(210, 21);
            this.textBoxAddress.TabIndex = 1;
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(3, 3);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(195, 14);
            this.labelName.Text = "Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.HideSelection = false;
            this.textBoxName.Location = new System.Drawing.Point(3, 20);
            this.textBoxName.MaxLength = 50;
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(210, 21);
            this.textBoxName.TabIndex = 0;
            // 
            // labelVideoPort
            // 
            this.labelVideoPort.Location = new System.Drawing.Point(3, 126);
            this.labelVideoPort.Name = "labelVideoPort";
            this.labelVideoPort.Size = new System.Drawing.Size(195, 14);
            this.labelVideoPort.Text = "Video port:";
            // 
            // panelContents
            // 
            this.panelContents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelContents.AutoScroll = true;
            this.panelContents.Controls.Add(this.labelName);
            this.panelContents.Controls.Add(this.textBoxPassword);
            this.panelContents.Controls.Add(this.numericTextBoxVideoPort);
            this.panelContents.Controls.Add(this.textBoxUsername);
            this.panelContents.Controls.Add(this.textBoxAddress);
            this.panelContents.Controls.Add(this.labelUsername);
            this.panelContents.Controls.Add(this.labelPassword);
            this.panelContents.Controls.Add(this.numericTextBoxHttpPort);
            this.panelContents.Controls.Add(this.labelAddress);
            this.panelContents.Controls.Add(this.labelVideoPort);
            this.panelContents.Controls.Add(this.labelPort);
            this.panelContents.Controls.Add(this.checkBoxUseMasterCredentials);
            this.panelContents.Controls.Add(this.textBoxName);
            this.panelContents.Location = new System.Drawing.Point(0, 0);
            this.panelContents.Name = "panelContents";
            this.panelContents.Size = new System.Drawing.Size(240, 268);
            // 
            // numericTextBoxVideoPort
            // 
            this.numericTextBoxVideoPort.Location = new System.Drawing.Point(3, 143);
            this.numericTextBoxVideoPort.Name = "numericTextBoxVideoPort";
            this.numericTextBoxVideoPort.Size = new System.Drawing.Size(210, 21);
            this.numericTextBoxVideoPort.TabIndex = 3;
            this.numericTextBoxVideoPort.Text = "1";
            // 
            // numericTextBoxHttpPort
            // 
            this.numericTextBoxHttpPort.Location = new System.Drawing.Point(3, 102);
            this.numericTextBoxHttpPort.MaxLength = 5;
            this.numericTextBoxHttpPort.Name = "numericTextBoxHttpPort";
            this.numericTextBoxHttpPort.Size = new System.Drawing.Size(210, 21);
            this.numericTextBoxHttpPort.TabIndex = 2;
            // 
            // AddDeviceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.panelContents);
            this.KeyPreview = true;
            this.Menu = this.mainMenu;
            this.Name = "AddDeviceForm";
            this.Text = "Add Device";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AddDeviceForm_Closing);
            this.panelContents.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuItemAdd;
        private System.Windows.Forms.MenuItem menuItemCancel;
        private System.Windows.Forms.CheckBox checkBoxUseMasterCredentials;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.TextBox textBoxAddress;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelVideoPort;
        private NumericTextBox numericTextBoxHttpPort;
        private NumericTextBox numericTextBoxVideoPort;
        private System.Windows.Forms.Panel panelContents;
    }
}
