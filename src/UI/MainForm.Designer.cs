namespace MobileMonitor.UI
{
    partial class MainForm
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
            this.mainMenuRename = new System.Windows.Forms.MainMenu();
            this.menuItemOpen = new System.Windows.Forms.MenuItem();
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItemUp = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator1 = new System.Windows.Forms.MenuItem();
            this.menuItemNewFolder = new System.Windows.Forms.MenuItem();
            this.menuItemNewDevice = new System.Windows.Forms.MenuItem();
            this.menuItemFindDevices = new System.Windows.Forms.MenuItem();
            this.menuItemNewSequence = new System.Windows.Forms.MenuItem();
            this.menuItemEditSequence = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator2 = new System.Windows.Forms.MenuItem();
            this.menuItemRename = new System.Windows.Forms.MenuItem();
            this.menuItemMove = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItemDevice = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator3 = new System.Windows.Forms.MenuItem();
            this.menuItemSettings = new System.Windows.Forms.MenuItem();
            this.menuItemInformation = new System.Windows.Forms.MenuItem();
            this.menuItemHelp = new System.Windows.Forms.MenuItem();
            this.menuItemAbout = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator4 = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.menuItemProperties = new System.Windows.Forms.MenuItem();
            this.menuItemIO = new System.Windows.Forms.MenuItem();
            this.menuItemVideoSettings = new System.Windows.Forms.MenuItem();
            this.menuItemCredentials = new System.Windows.Forms.MenuItem();
            this.menuItemSave = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.labelPath = new System.Windows.Forms.Label();
            this.libraryBox = new MobileMonitor.UI.LibraryBox();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemOpen);
            this.mainMenu.MenuItems.Add(this.menuItemMenu);
            // 
            // mainMenuRename
            // 
            this.mainMenuRename.MenuItems.Add(this.menuItemSave);
            this.mainMenuRename.MenuItems.Add(this.menuItemCancel);
            // 
            // menuItemOpen
            // 
            this.menuItemOpen.Text = "Open";
            this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
            // 
            // menuItemMenu
            // 
            this.menuItemMenu.MenuItems.Add(this.menuItemUp);
            this.menuItemMenu.MenuItems.Add(this.menuItemSeparator1);
            this.menuItemMenu.MenuItems.Add(this.menuItemNewFolder);
            this.menuItemMenu.MenuItems.Add(this.menuItemNewDevice);
            this.menuItemMenu.MenuItems.Add(this.menuItemFindDevices);
            this.menuItemMenu.MenuItems.Add(this.menuItemNewSequence);
            this.menuItemMenu.MenuItems.Add(this.menuItemEditSequence);
            this.menuItemMenu.MenuItems.Add(this.menuItemSeparator2);
            this.menuItemMenu.MenuItems.Add(this.menuItemRename);
            this.menuItemMenu.MenuItems.Add(this.menuItemMove);
            this.menuItemMenu.MenuItems.Add(this.menuItemDelete);
            this.menuItemMenu.MenuItems.Add(this.menuItemDevice);
            this.menuItemMenu.MenuItems.Add(this.menuItemSeparator3);
            this.menuItemMenu.MenuItems.Add(this.menuItemSettings);
            this.menuItemMenu.MenuItems.Add(this.menuItemInformation);
            this.menuItemMenu.MenuItems.Add(this.menuItemHelp);
            this.menuItemMenu.MenuItems.Add(this.menuItemAbout);
            this.menuItemMenu.MenuItems.Add(this.menuItemSeparator4);
            this.menuItemMenu.MenuItems.Add(this.menuItemExit);
            this.menuItemMenu.Text = "Menu";
            this.menuItemMenu.Popup += new System.EventHandler(this.menuItemMenu_Popup);
            // 
            // menuItemUp
            // 
            this.menuItemUp.Text = "Up";
            this.menuItemUp.Click += new System.EventHandler(this.menuItemUp_Click);
            // 
            // menuItemSeparator1
            // 
            this.menuItemSeparator1.Text = "-";
            // 
            // menuItemNewFolder
            // 
            this.menuItemNewFolder.Text = "New folder";
            this.menuItemNewFolder.Click += new System.EventHandler(this.menuItemNewFolder_Click);
            // 
            // menuItemNewDevice
            // 
            this.menuItemNewDevice.Text = "New device";
            this.menuItemNewDevice.Click += new System.EventHandler(this.menuItemNewDevice_Click);
            // 
            // menuItemFindDevices
            // 
            this.menuItemFindDevices.Text = "Find devices";
            this.menuItemFindDevices.Click += new System.EventHandler(this.menuItemFindDevices_Click);
            // 
            // menuItemNewSequence
            // 
            this.menuItemNewSequence.Text = "New sequence";
            this.menuItemNewSequence.Click += new System.EventHandler(this.menuItemNewSequence_Click);
            // 
            // menuItemEditSequence
            // 
            this.menuItemEditSequence.Text = "Edit sequence";
            this.menuItemEditSequence.Click += new System.EventHandler(this.menuItemEditSequence_Click);
            // 
            // menuItemSeparator2
            // 
            this.menuItemSeparator2.Text = "-";
            // 
            // menuItemRename
            // 
            this.menuItemRename.Text = "Rename";
            this.menuItemRename.Click += new System.EventHandler(this.menuItemRename_Click);
            // 
            // menuItemMove
            // 
            this.menuItemMove.Text = "Move";
            this.menuItemMove.Click += new System.EventHandler(this.menuItemMove_Click);
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Text = "Delete";
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // 
            // menuItemDevice
            // 
            this.menuItemDevice.MenuItems.Add(this.menuItemProperties);
            this.menuItemDevice.MenuItems.Add(this.menuItemIO);
            this.menuItemDevice.MenuItems.Add(this.menuItemVideoSettings);
            this.menuItemDevice.MenuItems.Add(this.menuItemCredentials);
            this.menuItemDevice.Text = "Device";
            // 
            // menuItemSeparator3
            // 
            this.menuItemSeparator3.Text = "-";
            // 
            // menuItemSettings
            // 
            this.menuItemSettings.Text = "Settings";
            this.menuItemSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuItemInformation
            // 
            this.menuItemInformation.Text = "Information";
            this.menuItemInformation.Click += new System.EventHandler(this.menuItemInformation_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.Text = "Help";
            this.menuItemHelp.Click += new System.EventHandler(this.menuItemHelp_Click);
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Text = "About";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // menuItemSeparator4
            // 
            this.menuItemSeparator4.Text = "-";
            // 
            // menuItemExit
            // 
            this.menuItemExit.Text = "Exit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // menuItemProperties
            // 
            this.menuItemProperties.Text = "Properties";
            this.menuItemProperties.Click += new System.EventHandler(this.menuItemProperties_Click);
            // 
            // menuItemIO
            // 
            this.menuItemIO.Text = "I/O";
            this.menuItemIO.Click += new System.EventHandler(this.menuItemIO_Click);
            // 
            // menuItemVideoSettings
            // 
            this.menuItemVideoSettings.Text = "Video settings";
            this.menuItemVideoSettings.Click += new System.EventHandler(this.menuItemVideoSettings_Click);
            // 
            // menuItemCredentials
            // 
            this.menuItemCredentials.Text = "Credentials";
            this.menuItemCredentials.Click += new System.EventHandler(this.menuItemCredentials_Click);
            // 
            // menuItemSave
            // 
            this.menuItemSave.Text = "Save";
            this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "Cancel";
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // labelPath
            // 
            this.labelPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPath.BackColor = System.Drawing.SystemColors.Control;
            this.labelPath.Location = new System.Drawing.Point(0, 0);
            this.labelPath.Name = "labelPath";
            this.labelPath.Size = new System.Drawing.Size(240, 21);
            this.labelPath.Text = "[Path]";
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
            this.libraryBox.RenameEnabled += new System.EventHandler<System.EventArgs>(this.libraryBox_RenameEnabled);
            this.libraryBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.libraryBox_KeyDown);
            this.libraryBox.DoubleClick += new System.EventHandler(this.libraryBox_DoubleClick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.libraryBox);
            this.Menu = this.mainMenu;
            this.Name = "MainForm";
            this.Text = "Mobile Monitor";
            this.Closed += new System.EventHandler(this.MainForm_Closed);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MainMenu mainMenuRename;
        private System.Windows.Forms.MenuItem menuItemOpen;
        private System.Windows.Forms.MenuItem menuItemMenu;
        private System.Windows.Forms.MenuItem menuItemUp;
        private System.Windows.Forms.MenuItem menuItemSeparator1;
        private System.Windows.Forms.MenuItem menuItemNewFolder;
        private System.Windows.Forms.MenuItem menuItemNewDevice;
        private System.Windows.Forms.MenuItem menuItemFindDevices;
        private System.Windows.Forms.MenuItem menuItemNewSequence;
        private System.Windows.Forms.MenuItem menuItemEditSequence;
        private System.Windows.Forms.MenuItem menuItemSeparator2;
        private System.Windows.Forms.MenuItem menuItemRename;
        private System.Windows.Forms.MenuItem menuItemMove;
        private System.Windows.Forms.MenuItem menuItemDelete;
        private System.Windows.Forms.MenuItem menuItemDevice;
        private System.Windows.Forms.MenuItem menuItemSeparator3;
        private System.Windows.Forms.MenuItem menuItemSettings;
        private System.Windows.Forms.MenuItem menuItemInformation;
        private System.Windows.Forms.MenuItem menuItemHelp;
        private System.Windows.Forms.MenuItem menuItemAbout;
        private System.Windows.Forms.MenuItem menuItemSeparator4;
        private System.Windows.Forms.MenuItem menuItemExit;
        private System.Windows.Forms.MenuItem menuItemProperties;
        private System.Windows.Forms.MenuItem menuItemIO;
        private System.Windows.Forms.MenuItem menuItemVideoSettings;
        private System.Windows.Forms.MenuItem menuItemCredentials;
        private System.Windows.Forms.MenuItem menuItemSave;
        private System.Windows.Forms.MenuItem menuItemCancel;
        private System.Windows.Forms.Label labelPath;
        private MobileMonitor.UI.LibraryBox libraryBox;
    }
}
