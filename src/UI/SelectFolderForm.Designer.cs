namespace MobileMonitor.UI
{
    partial class SelectFolderForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemUp = new System.Windows.Forms.MenuItem();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItemOk = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.libraryBox = new MobileMonitor.UI.LibraryBox();
            this.labelDirPath = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemUp);
            this.mainMenu.MenuItems.Add(this.menuItemMenu);
            // 
            // menuItemUp
            // 
            this.menuItemUp.Text = "Up";
            this.menuItemUp.Click += new System.EventHandler(this.menuItemUp_Click);
            // 
            // menuItemMenu
            // 
            this.menuItemMenu.MenuItems.Add(this.menuItemOk);
            this.menuItemMenu.MenuItems.Add(this.menuItemCancel);
            this.menuItemMenu.Text = "Menu";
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
            // libraryBox
            // 
            this.libraryBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.libraryBox.BackColor = System.Drawing.SystemColors.ControlLight;
            this.libraryBox.Location = new System.Drawing.Point(0, 21);
            this.libraryBox.Name = "libraryBox";
            this.libraryBox.Size = new System.Drawing.Size(240, 247);
            this.libraryBox.TabIndex = 0;
            this.libraryBox.PathChanged += new System.EventHandler<System.EventArgs>(this.libraryBox_PathChanged);
            this.libraryBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.libraryBox_KeyDown);
            this.libraryBox.DoubleClick += new System.EventHandler(this.libraryBox_DoubleClick);
            // 
            // labelDirPath
            // 
            this.labelDirPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelDirPath.BackColor = System.Drawing.SystemColors.Control;
            this.labelDirPath.Location = new System.Drawing.Point(0, 0);
            this.labelDirPath.Name = "labelDirPath";
            this.labelDirPath.Size = new System.Drawing.Size(240, 21);
            this.labelDirPath.Text = "[DirPath]";
            // 
            // SelectFolderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.labelDirPath);
            this.Controls.Add(this.libraryBox);
            this.Menu = this.mainMenu;
            this.Name = "SelectFolderForm";
            this.Text = "Select Folder";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SelectFolderForm_Closing);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.MainMenu mainMenu;
        private MobileMonitor.UI.LibraryBox libraryBox;
        private System.Windows.Forms.MenuItem menuItemUp;
        private System.Windows.Forms.Label labelDirPath;
        private System.Windows.Forms.MenuItem menuItemMenu;
        private System.Windows.Forms.MenuItem menuItemOk;
        private System.Windows.Forms.MenuItem menuItemCancel;
    }
}
