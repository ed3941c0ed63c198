namespace MobileMonitor.UI
{
    partial class AddFolderForm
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
            this.menuItemAdd = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.labelFolderName = new System.Windows.Forms.Label();
            this.textBoxFolderName = new System.Windows.Forms.TextBox();
            this.labelFolderPath = new System.Windows.Forms.Label();
            this.linkLabelFolderPath = new System.Windows.Forms.LinkLabel();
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
            // labelFolderName
            // 
            this.labelFolderName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelFolderName.Location = new System.Drawing.Point(3, 3);
            this.labelFolderName.Name = "labelFolderName";
            this.labelFolderName.Size = new System.Drawing.Size(234, 14);
            this.labelFolderName.Text = "Folder name:";
            // 
            // textBoxFolderName
            // 
            this.textBoxFolderName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFolderName.Location = new System.Drawing.Point(3, 20);
            this.textBoxFolderName.Name = "textBoxFolderName";
            this.textBoxFolderName.Size = new System.Drawing.Size(210, 21);
            this.textBoxFolderName.TabIndex = 0;
            this.textBoxFolderName.GotFocus += new System.EventHandler(this.textBoxFolderName_GotFocus);
            this.textBoxFolderName.LostFocus += new System.EventHandler(this.textBoxFolderName_LostFocus);
            // 
            // labelFolderPath
            // 
            this.labelFolderPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelFolderPath.Location = new System.Drawing.Point(3, 44);
            this.labelFolderPath.Name = "labelFolderPath";
            this.labelFolderPath.Size = new System.Drawing.Size(207, 14);
            this.labelFolderPath.Text = "Folder path:";
            // 
            // linkLabelFolderPath
            // 
            this.linkLabelFolderPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelFolderPath.Location = new System.Drawing.Point(3, 58);
            this.linkLabelFolderPath.Name = "linkLabelFolderPath";
            this.linkLabelFolderPath.Size = new System.Drawing.Size(210, 40);
            this.linkLabelFolderPath.TabIndex = 1;
            this.linkLabelFolderPath.Text = "[path]";
            this.linkLabelFolderPath.Click += new System.EventHandler(this.linkLabelFolderPath_Click);
            // 
            // AddFolderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.linkLabelFolderPath);
            this.Controls.Add(this.labelFolderPath);
            this.Controls.Add(this.textBoxFolderName);
            this.Controls.Add(this.labelFolderName);
            this.Menu = this.mainMenu;
            this.Name = "AddFolderForm";
            this.Text = "Add Folder";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AddFolderForm_Closing);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.Label labelFolderName;
        private System.Windows.Forms.TextBox textBoxFolderName;
        private System.Windows.Forms.MenuItem menuItemAdd;
        private System.Windows.Forms.MenuItem menuItemCancel;
        private System.Windows.Forms.Label labelFolderPath;
        private System.Windows.Forms.LinkLabel linkLabelFolderPath;
    }
}
