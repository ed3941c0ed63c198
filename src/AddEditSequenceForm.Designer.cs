namespace MobileMonitor
{
    partial class AddEditSequenceForm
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
            this.menuItemMenu = new System.Windows.Forms.MenuItem();
            this.menuItemOk = new System.Windows.Forms.MenuItem();
            this.menuItemAddCamera = new System.Windows.Forms.MenuItem();
            this.menuItemRemoveCamera = new System.Windows.Forms.MenuItem();
            this.menuItemMoveUp = new System.Windows.Forms.MenuItem();
            this.menuItemMoveDown = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.sequenceList = new MobileMonitor.UI.SequenceListControl();
            this.numericTextBoxInterval = new MobileMonitor.UI.NumericTextBox();
            this.labelUnit = new System.Windows.Forms.Label();
            this.labelDisplayTime = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemMenu);
            this.mainMenu.MenuItems.Add(this.menuItemCancel);
            // 
            // menuItemMenu
            // 
            this.menuItemMenu.MenuItems.Add(this.menuItemOk);
            this.menuItemMenu.MenuItems.Add(this.menuItemAddCamera);
            this.menuItemMenu.MenuItems.Add(this.menuItemRemoveCamera);
            this.menuItemMenu.MenuItems.Add(this.menuItemMoveUp);
            this.menuItemMenu.MenuItems.Add(this.menuItemMoveDown);
            this.menuItemMenu.Text = "Menu";
            // 
            // menuItemOk
            // 
            this.menuItemOk.Text = "OK";
            this.menuItemOk.Click += new System.EventHandler(this.menuItemOk_Click);
            // 
            // menuItemAddCamera
            // 
            this.menuItemAddCamera.Text = "Add Camera...";
            this.menuItemAddCamera.Click += new System.EventHandler(this.menuItemAddCamera_Click);
            // 
            // menuItemRemoveCamera
            // 
            this.menuItemRemoveCamera.Text = "Remove Camera";
            this.menuItemRemoveCamera.Click += new System.EventHandler(this.menuItemRemoveCamera_Click);
            // 
            // menuItemMoveUp
            // 
            this.menuItemMoveUp.Text = "Move Camera Up";
            this.menuItemMoveUp.Click += new System.EventHandler(this.menuItemMoveUp_Click);
            // 
            // menuItemMoveDown
            // 
            this.menuItemMoveDown.Text = "Move Camera Down";
            this.menuItemMoveDown.Click += new System.EventHandler(this.menuItemMoveDown_Click);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "Cancel";
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // sequenceList
            // 
            this.sequenceList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sequenceList.BackColor = System.Drawing.SystemColors.ControlLight;
            this.sequenceList.Location = new System.Drawing.Point(3, 47);
            this.sequenceList.Name = "sequenceList";
            this.sequenceList.Size = new System.Drawing.Size(210, 75);
            this.sequenceList.TabIndex = 1;
            // 
            // numericTextBoxInterval
            // 
            this.numericTextBoxInterval.Location = new System.Drawing.Point(53, 125);
            this.numericTextBoxInterval.Name = "numericTextBoxInterval";
            this.numericTextBoxInterval.Size = new System.Drawing.Size(40, 21);
            this.numericTextBoxInterval.TabIndex = 2;
            this.numericTextBoxInterval.Text = "10";
            // 
            // labelUnit
            // 
            this.labelUnit.Location = new System.Drawing.Point(99, 128);
            this.labelUnit.Name = "labelUnit";
            this.labelUnit.Size = new System.Drawing.Size(71, 14);
            this.labelUnit.Text = "seconds";
            // 
            // labelDisplayTime
            // 
            this.labelDisplayTime.Location = new System.Drawing.Point(3, 128);
            this.labelDisplayTime.Name = "labelDisplayTime";
            this.labelDisplayTime.Size = new System.Drawing.Size(54, 14);
            this.labelDisplayTime.Text = "Interval:";
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxName.Location = new System.Drawing.Point(3, 20);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(210, 21);
            this.textBoxName.TabIndex = 0;
            // 
            // labelName
            // 
            this.labelName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelName.Location = new System.Drawing.Point(3, 3);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(234, 14);
            this.labelName.Text = "Name:";
            // 
            // AddEditSequenceForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.sequenceList);
            this.Controls.Add(this.numericTextBoxInterval);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelUnit);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelDisplayTime);
            this.Menu = this.mainMenu;
            this.Name = "AddEditSequenceForm";
            this.Text = "[Add/Edit Sequence]";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AddEditSequenceForm_Closing);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuItemMenu;
        private System.Windows.Forms.Label labelDisplayTime;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelUnit;
        private System.Windows.Forms.MenuItem menuItemAddCamera;
        private System.Windows.Forms.MenuItem menuItemRemoveCamera;
        private MobileMonitor.UI.NumericTextBox numericTextBoxInterval;
        private System.Windows.Forms.MenuItem menuItemMoveUp;
        private System.Windows.Forms.MenuItem menuItemMoveDown;
        private MobileMonitor.UI.SequenceListControl sequenceList;
        private System.Windows.Forms.MenuItem menuItemCancel;
        private System.Windows.Forms.MenuItem menuItemOk;
    }
}
