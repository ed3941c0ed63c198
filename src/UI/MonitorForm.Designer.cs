namespace MobileMonitor.UI
{
	partial class MonitorForm
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItemAdd;
		private System.Windows.Forms.MenuItem menuItemMenu;
		private System.Windows.Forms.MenuItem menuItemReconnect;
		private System.Windows.Forms.MenuItem menuItemZoomOut;
		private System.Windows.Forms.MenuItem menuItemZoomIn;
		private System.Windows.Forms.MenuItem menuItemInstallation;
		private System.Windows.Forms.MenuItem menuItemActivateDCIris;
		private System.Windows.Forms.MenuItem menuItemResetFocusIndicator;
		private System.Windows.Forms.MenuItem menuItemSeparator1;
		private System.Windows.Forms.MenuItem menuItemView;
		private System.Windows.Forms.MenuItem menuItemFullScreen;
		private FocusIndicatorControl focusIndicatorControl;
		private System.Windows.Forms.Timer timerUpdateFocus;
		private System.Windows.Forms.MenuItem menuItemPTZ;
		private System.Windows.Forms.MenuItem menuItemLeft;
		private System.Windows.Forms.MenuItem menuItemRight;
		private System.Windows.Forms.MenuItem menuItemUp;
		private System.Windows.Forms.MenuItem menuItemDown;
		private System.Windows.Forms.MenuItem menuItemSeparator2;
		private System.Windows.Forms.MenuItem menuItemEndPointTop;
		private System.Windows.Forms.MenuItem menuItemEndPointBottom;
		private System.Windows.Forms.MenuItem menuItemEndPointLeft;
		private System.Windows.Forms.MenuItem menuItemEndPointRight;
		private System.Windows.Forms.MenuItem menuItemFocusIndicator;
		private CameraControl cameraControl;
		private System.Windows.Forms.MenuItem menuItemScaleToFit;
		private System.Windows.Forms.MenuItem menuItemClose;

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
			this.menuItemMenu = new System.Windows.Forms.MenuItem();
			this.menuItemView = new System.Windows.Forms.MenuItem();
			this.menuItemFullScreen = new System.Windows.Forms.MenuItem();
			this.menuItemScaleToFit = new System.Windows.Forms.MenuItem();
			this.menuItemPTZ = new System.Windows.Forms.MenuItem();
			this.menuItemZoomIn = new System.Windows.Forms.MenuItem();
			this.menuItemZoomOut = new System.Windows.Forms.MenuItem();
			this.menuItemLeft = new System.Windows.Forms.MenuItem();
			this.menuItemRight = new System.Windows.Forms.MenuItem();
			this.menuItemUp = new System.Windows.Forms.MenuItem();
			this.menuItemDown = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator1 = new System.Windows.Forms.MenuItem();
			this.menuItemReconnect = new System.Windows.Forms.MenuItem();
			this.menuItemInstallation = new System.Windows.Forms.MenuItem();
			this.menuItemFocusIndicator = new System.Windows.Forms.MenuItem();
			this.menuItemResetFocusIndicator = new System.Windows.Forms.MenuItem();
			this.menuItemActivateDCIris = new System.Windows.Forms.MenuItem();
			this.menuItemSeparator2 = new System.Windows.Forms.MenuItem();
			this.menuItemEndPointTop = new System.Windows.Forms.MenuItem();
			this.menuItemEndPointBottom = new System.Windows.Forms.MenuItem();
			this.menuItemEndPointLeft = new System.Windows.Forms.MenuItem();
			this.menuItemEndPointRight = new System.Windows.Forms.MenuItem();
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.focusIndicatorControl = new FocusIndicatorControl();
			this.cameraControl = new CameraControl();
			this.timerUpdateFocus = new System.Windows.Forms.Timer();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.menuItemAdd);
			this.mainMenu.MenuItems.Add(this.menuItemMenu);
			// 
			// menuItemAdd
			// 
			this.menuItemAdd.Text = "[Add/ ]";
			this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
			// 
			// menuItemMenu
			// 
			this.menuItemMenu.MenuItems.Add(this.menuItemView);
			this.menuItemMenu.MenuItems.Add(this.menuItemPTZ);
			this.menuItemMenu.MenuItems.Add(this.menuItemSeparator1);
			this.menuItemMenu.MenuItems.Add(this.menuItemReconnect);
			this.menuItemMenu.MenuItems.Add(this.menuItemInstallation);
			this.menuItemMenu.MenuItems.Add(this.menuItemClose);
			this.menuItemMenu.Text = "Menu";
			// 
			// menuItemView
			// 
			this.menuItemView.MenuItems.Add(this.menuItemFullScreen);
			this.menuItemView.MenuItems.Add(this.menuItemScaleToFit);
			this.menuItemView.Text = "View";
			// 
			// menuItemFullScreen
			// 
			this.menuItemFullScreen.Text = "Full Screen";
			this.menuItemFullScreen.Click += new System.EventHandler(this.menuItemFullScreen_Click);
			// 
			// menuItemScaleToFit
			// 
			this.menuItemScaleToFit.Text = "Scale-to-fit";
			this.menuItemScaleToFit.Click += new System.EventHandler(this.menuItemScaleToFit_Click);
			// 
			// menuItemPTZ
			// 
			this.menuItemPTZ.MenuItems.Add(this.menuItemZoomIn);
			this.menuItemPTZ.MenuItems.Add(this.menuItemZoomOut);
			this.menuItemPTZ.MenuItems.Add(this.menuItemLeft);
			this.menuItemPTZ.MenuItems.Add(this.menuItemRight);
			this.menuItemPTZ.MenuItems.Add(this.menuItemUp);
			this.menuItemPTZ.MenuItems.Add(this.menuItemDown);
			this.menuItemPTZ.Text = "PTZ";
			// 
			// menuItemZoomIn
			// 
			this.menuItemZoomIn.Text = "Zoom In";
			this.menuItemZoomIn.Click += new System.EventHandler(this.menuItemZoomIn_Click);
			// 
			// menuItemZoomOut
			// 
			this.menuItemZoomOut.Text = "Zoom Out";
			this.menuItemZoomOut.Click += new System.EventHandler(this.menuItemZoomOut_Click);
			// 
			// menuItemLeft
			// 
			this.menuItemLeft.Text = "Left";
			this.menuItemLeft.Click += new System.EventHandler(this.menuItemLeft_Click);
			// 
			// menuItemRight
			// 
			this.menuItemRight.Text = "Right";
			this.menuItemRight.Click += new System.EventHandler(this.menuItemRight_Click);
			// 
			// menuItemUp
			// 
			this.menuItemUp.Text = "Up";
			this.menuItemUp.Click += new System.EventHandler(this.menuItemUp_Click);
			// 
			// menuItemDown
			// 
			this.menuItemDown.Text = "Down";
			this.menuItemDown.Click += new System.EventHandler(this.menuItemDown_Click);
			// 
			// menuItemSeparator1
			// 
			this.menuItemSeparator1.Text = "-";
			// 
			// menuItemReconnect
			// 
			this.menuItemReconnect.Text = "Reconnect";
			this.menuItemReconnect.Click += new System.EventHandler(this.menuItemReconnect_Click);
			// 
			// menuItemInstallation
			// 
			this.menuItemInstallation.MenuItems.Add(this.menuItemFocusIndicator);
			this.menuItemInstallation.MenuItems.Add(this.menuItemResetFocusIndicator);
			this.menuItemInstallation.MenuItems.Add(this.menuItemActivateDCIris);
			this.menuItemInstallation.MenuItems.Add(this.menuItemSeparator2);
			this.menuItemInstallation.MenuItems.Add(this.menuItemEndPointTop);
			this.menuItemInstallation.MenuItems.Add(this.menuItemEndPointBottom);
			this.menuItemInstallation.MenuItems.Add(this.menuItemEndPointLeft);
			this.menuItemInstallation.MenuItems.Add(this.menuItemEndPointRight);
			this.menuItemInstallation.Text = "Installation";
			// 
			// menuItemFocusIndicator
			// 
			this.menuItemFocusIndicator.Text = "Focus Indicator";
			this.menuItemFocusIndicator.Click += new System.EventHandler(this.menuItemFocusIndicator_Click);
			// 
			// menuItemResetFocusIndicator
			// 
			this.menuItemResetFocusIndicator.Text = "Reset Focus Indicator";
			this.menuItemResetFocusIndicator.Click += new System.EventHandler(this.menuItemResetFocusIndicator_Click);
			// 
			// menuItemActivateDCIris
			// 
			this.menuItemActivateDCIris.Text = "DC-Iris";
			this.menuItemActivateDCIris.Click += new System.EventHandler(this.menuItemActivateDCIris_Click);
			// 
			// menuItemSeparator2
			// 
			this.menuItemSeparator2.Text = "-";
			// 
			// menuItemEndPointTop
			// 
			this.menuItemEndPointTop.Text = "Top";
			this.menuItemEndPointTop.Click += new System.EventHandler(this.menuItemEndPointTop_Click);
			// 
			// menuItemEndPointBottom
			// 
			this.menuItemEndPointBottom.Text = "Bottom";
			this.menuItemEndPointBottom.Click += new System.EventHandler(this.menuItemEndPointBottom_Click);
			// 
			// menuItemEndPointLeft
			// 
			this.menuItemEndPointLeft.Text = "Leftmost";
			this.menuItemEndPointLeft.Click += new System.EventHandler(this.menuItemEndPointLeft_Click);
			// 
			// menuItemEndPointRight
			// 
			this.menuItemEndPointRight.Text = "Rightmost";
			this.menuItemEndPointRight.Click += new System.EventHandler(this.menuItemEndPointRight_Click);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Text = "Close";
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			// 
			// focusIndicatorControl
			// 
			this.focusIndicatorControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.focusIndicatorControl.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.focusIndicatorControl.Location = new System.Drawing.Point(0, 249);
			this.focusIndicatorControl.Name = "focusIndicatorControl";
			this.focusIndicatorControl.Size = new System.Drawing.Size(240, 19);
			this.focusIndicatorControl.TabIndex = 4;
			// 
			// cameraControl
			// 
			this.cameraControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cameraControl.HideOverlay = true;
			this.cameraControl.Location = new System.Drawing.Point(0, 0);
			this.cameraControl.Name = "cameraControl";
			this.cameraControl.Size = new System.Drawing.Size(240, 250);
			this.cameraControl.TabIndex = 2;
			this.cameraControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cameraControl_MouseUp);
			// 
			// timerUpdateFocus
			// 
			this.timerUpdateFocus.Enabled = true;
			this.timerUpdateFocus.Interval = 1000;
			this.timerUpdateFocus.Tick += new System.EventHandler(this.timerUpdateFocus_Tick);
			// 
			// MonitorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.focusIndicatorControl);
			this.Controls.Add(this.cameraControl);
			this.KeyPreview = true;
			this.Menu = this.mainMenu;
			this.Name = "MonitorForm";
			this.Text = "[Device name]";
			this.Load += new System.EventHandler(this.MonitorForm_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MonitorForm_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MonitorForm_KeyDown);
			this.ResumeLayout(false);
		}
	}
}
