namespace MobileMonitor.UI
{
    partial class ApplicationSettingsForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.menuItemOk = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.labelDefaultVideoScale = new System.Windows.Forms.Label();
            this.comboBoxDefaultVideoScale = new System.Windows.Forms.ComboBox();
            this.labelDefaultHttpPort = new System.Windows.Forms.Label();
            this.numericTextBoxHttpPort = new NumericTextBox();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemOk);
            this.mainMenu.MenuItems.Add(this.menuItemCancel);
            // 
            // menuItemOk
            // 
            this.menuItemOk.Text = "OK";
            this.menuItemOk.Click += new System.EventHandler(this.menuItemOk_Click);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "Cancel";
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // labelDefaultVideoScale
            // 
            this.labelDefaultVideoScale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDefaultVideoScale.Location = new System.Drawing.Point(3, 44);
            this.labelDefaultVideoScale.Name = "labelDefaultVideoScale";
            this.labelDefaultVideoScale.Size = new System.Drawing.Size(234, 14);
            this.labelDefaultVideoScale.Text = "Default video scale:";
            // 
            // comboBoxDefaultVideoScale
            // 
            this.comboBoxDefaultVideoScale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxDefaultVideoScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDefaultVideoScale.Items.Add("Scale-To-Fit");
            this.comboBoxDefaultVideoScale.Items.Add("Actual Size");
            this.comboBoxDefaultVideoScale.Location = new System.Drawing.Point(3, 61);
            this.comboBoxDefaultVideoScale.Name = "comboBoxDefaultVideoScale";
            this.comboBoxDefaultVideoScale.Size = new System.Drawing.Size(210, 22);
            this.comboBoxDefaultVideoScale.TabIndex = 1;
            // 
            // labelDefaultHttpPort
            // 
            this.labelDefaultHttpPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDefaultHttpPort.Location = new System.Drawing.Point(3, 3);
            this.labelDefaultHttpPort.Name = "labelDefaultHttpPort";
            this.labelDefaultHttpPort.Size = new System.Drawing.Size(234, 14);
            this.labelDefaultHttpPort.Text = "Default HTTP port:";
            // 
            // numericTextBoxHttpPort
            // 
            this.numericTextBoxHttpPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.numericTextBoxHttpPort.Location = new System.Drawing.Point(3, 20);
            this.numericTextBoxHttpPort.MaxLength = 5;
            this.numericTextBoxHttpPort.Name = "numericTextBoxHttpPort";
            this.numericTextBoxHttpPort.Size = new System.Drawing.Size(210, 21);
            this.numericTextBoxHttpPort.TabIndex = 0;
            this.numericTextBoxHttpPort.GotFocus += new System.EventHandler(this.numericTextBoxHttpPort_GotFocus);
            this.numericTextBoxHttpPort.LostFocus += new System.EventHandler(this.numericTextBoxHttpPort_LostFocus);
            // 
            // ApplicationSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.numericTextBoxHttpPort);
            this.Controls.Add(this.labelDefaultVideoScale);
            this.Controls.Add(this.labelDefaultHttpPort);
            this.Controls.Add(this.comboBoxDefaultVideoScale);
            this.Menu = this.mainMenu;
            this.Name = "ApplicationSettingsForm";
            this.Text = "Application Settings";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ApplicationSettingsForm_Closing);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.Label labelDefaultVideoScale;
        private System.Windows.Forms.ComboBox comboBoxDefaultVideoScale;
        private System.Windows.Forms.Label labelDefaultHttpPort;
        private NumericTextBox numericTextBoxHttpPort;
        private System.Windows.Forms.MenuItem menuItemCancel;
        private System.Windows.Forms.MenuItem menuItemOk;
    }
}
