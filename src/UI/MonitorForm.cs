/*
 * Shows a live video stream from one device and lets the user steer its camera, switch its
 * DC-iris, show a focus indicator and change scaling. The constructor copies the device's stream
 * settings and credentials into the camera control, and ShowDialog removes menu items the device
 * cannot use before the form opens. Every camera job disables the top Menu item through
 * EnableMenus, and its result callback, brought back to the UI thread with Invoke, enables it
 * again. The video stream starts on the thread pool at Load and on Reconnect. On closing, if the
 * iris was on when first read and is now off, the user is asked whether to turn it back on.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

using MobileMonitor.Data;
using MobileMonitor.Network;
using MobileMonitor.Process;
using MobileMonitor.Settings;
using MobileMonitor.Properties;

namespace MobileMonitor.UI
{
	public partial class MonitorForm : Form
	{
		/// <summary>
		/// The device whose settings configure the stream and which every camera job targets.
		/// </summary>
		private Device myDevice;
		/// <summary>
		/// Relative zoom amount sent per step: positive zooms in, negated zooms out.
		/// </summary>
		private int zoomStep;
		/// <summary>
		/// Iris state as first read from the device; CheckDCIris compares it with the check mark
		/// when the form closes.
		/// </summary>
		private bool oldDCIrisState;
		/// <summary>
		/// Keeps the main menu while full screen has set Menu to null, so MonitorForm_KeyDown can
		/// put it back.
		/// </summary>
		private MainMenu hiddenMenu;

		/// <summary>
		/// True only after Add is chosen, set together with DialogResult.OK, so the caller can tell
		/// adding apart from closing.
		/// </summary>
		public bool IsAdding { get; private set; }

		public MonitorForm(Device theDevice, MonitorMode theMode)
		{
			InitializeComponent();
			WinCE.MaximizeFixMenu(this);

			zoomStep = 1000;
			oldDCIrisState = false;
			IsAdding = false;

			myDevice = theDevice;
			// according to the selected mode, change the menu text, otherwise the data for the camera already exists
			switch (theMode)
			{
				// In Monitor mode the Add item is blanked and disabled.
				case MonitorMode.Monitor:
					menuItemAdd.Text = string.Empty;
					menuItemAdd.Enabled = false;
					break;
				case MonitorMode.Preview:
					menuItemAdd.Text = Resources.Add;
					menuItemAdd.Enabled = true;
					break;
			}
			// A found device has its own user name once credentials are given for it in Find
			// devices.
			if (theMode == MonitorMode.Monitor || !string.IsNullOrEmpty(theDevice.UserName))
			{
				// In Monitor mode a device without its own user name falls back to the
				// application-wide user name and password.
				if (string.IsNullOrEmpty(theDevice.UserName))
				{
					cameraControl.Credentials = new System.Net.NetworkCredential(ServiceMgr.Instance.ApplicationSettings.UserName, ServiceMgr.Instance.ApplicationSettings.Password);
				}
				else
				{
					cameraControl.Credentials = new System.Net.NetworkCredential(theDevice.UserName, theDevice.Password);
				}
			}
			else
			{
				// A preview device with no user name of its own gets credentials from the library,
				// looked up by its database id.
				cameraControl.Credentials = ServiceMgr.Instance.Library.GetAnyCredentials(theDevice.DatabaseId);
			}
			// Throws FormatException if the frame rate text is not a number in the current
			// culture, which fails the constructor.
			cameraControl.Fps = Int32.Parse(theDevice.SelectedFrameRate, CultureInfo.CurrentCulture);
			cameraControl.Resolution = Utils.GetOldOrDefaultResolution(theDevice);
			cameraControl.Rotation = theDevice.SelectedRotation;
			cameraControl.Channel = theDevice.SelectedChannel;
			cameraControl.Compression = theDevice.SelectedCompression;
			cameraControl.Address = ServiceMgr.Instance.Adapter.GetCommunicationAddress(myDevice);
			cameraControl.Port = myDevice.Port;
			cameraControl.AllowMagnification = ServiceMgr.Instance.ApplicationSettings.AllowMagnification;
			cameraControl.OnscreenText = myDevice.LocalName;
			cameraControl.DPadState = ServiceMgr.Instance.ApplicationSettings.DPadState;

			focusIndicatorControl.ResetIndicator();

			UpdateMenuState();
		}

		/// <summary>
		/// Hides Form.ShowDialog with new, so this setup runs only when the call is made through a
		/// MonitorForm reference.
		/// </summary>
		public new DialogResult ShowDialog()
		{
			menuItemFocusIndicator.Checked = ServiceMgr.Instance.ApplicationSettings.ShowFocusIndicator;
			ToggleFocusIndicator(ServiceMgr.Instance.ApplicationSettings.ShowFocusIndicator);

			if (myDevice.HaveDCIris)
			{
				// The menu stays disabled until GetDCIrisEnabledCallback reports the iris state,
				// so the iris item cannot be toggled before that state is known.
				EnableMenus(false);
				ServiceMgr.Instance.JobStarter.AsyncIsDCIrisEnabled(myDevice, GetDCIrisEnabledCallback);
			}
			else
			{
				menuItemInstallation.MenuItems.Remove(menuItemActivateDCIris);
			}

			// if it does not support PTZ, completely get rid of its display
			if (!myDevice.PtzEnabled)
			{
				menuItemMenu.MenuItems.Remove(menuItemPTZ);
				menuItemInstallation.MenuItems.Remove(menuItemEndPointBottom);
				menuItemInstallation.MenuItems.Remove(menuItemEndPointLeft);
				menuItemInstallation.MenuItems.Remove(menuItemEndPointRight);
				menuItemInstallation.MenuItems.Remove(menuItemEndPointTop);
				menuItemInstallation.MenuItems.Remove(menuItemSeparator2);
			}

			Text = myDevice.LocalName;

			// ToggleScaleToFit flips from the check mark, which UpdateMenuState set from the
			// control in the constructor, so this flips scale-to-fit once from the control's
			// starting value.
			if (!ServiceMgr.Instance.ApplicationSettings.DefaultScaleToFit)
			{
				ToggleScaleToFit();
			}

			return base.ShowDialog();
		}

		private void menuItemScaleToFit_Click(object sender, EventArgs e)
		{
			ToggleScaleToFit();
		}

		/// <summary>
		/// Leaves the menu bar; the next key press in MonitorForm_KeyDown restores it and the
		/// normal window state.
		/// </summary>
		private void menuItemFullScreen_Click(object sender, EventArgs e)
		{
			WindowState = FormWindowState.Maximized;
			hiddenMenu = Menu;
			Menu = null;
		}

		private void menuItemZoomIn_Click(object sender, EventArgs e)
		{
			EnableMenus(false);
			ServiceMgr.Instance.JobStarter.AsyncPtzRZoom(myDevice, this.zoomStep, PTZJobResult);
		}
		
		private void menuItemZoomOut_Click(object sender, EventArgs e)
		{
			EnableMenus(false);
			ServiceMgr.Instance.JobStarter.AsyncPtzRZoom(myDevice, -this.zoomStep, PTZJobResult);
		}
		
		private void menuItemLeft_Click(object sender, EventArgs e)
		{
			EnableMenus(false);
			ServiceMgr.Instance.JobStarter.AsyncPtzMove(myDevice, PtzMoveDirection.Left, PTZJobResult);
		}

		private void menuItemRight_Click(object sender, EventArgs e)
		{
			EnableMenus(false);
			ServiceMgr.Instance.JobStarter.AsyncPtzMove(myDevice, PtzMoveDirection.Right, PTZJobResult);
		}

		private void menuItemUp_Click(object sender, EventArgs e)
		{
			EnableMenus(false);
			ServiceMgr.Instance.JobStarter.AsyncPtzMove(myDevice, PtzMoveDirection.Up, PTZJobResult);
		}

		private void menuItemDown_Click(object sender, EventArgs e)
		{
			EnableMenus(false);
			ServiceMgr.Instance.JobStarter.AsyncPtzMove(myDevice, PtzMoveDirection.Down, PTZJobResult);
		}

		/// <summary>
		/// The restart runs off the UI thread; AsyncStartVideoStreamResult enables the menu again.
		/// </summary>
		private void menuItemReconnect_Click(object sender, EventArgs e)
		{
			EnableMenus(false);
			ThreadPool.QueueUserWorkItem(AsyncStartVideoStream);
		}

		private void menuItemFocusIndicator_Click(object sender, EventArgs e)
		{
			menuItemFocusIndicator.Checked = !menuItemFocusIndicator.Checked;
			ToggleFocusIndicator(menuItemFocusIndicator.Checked);
			UpdateMenuState();
		}

		private void menuItemResetFocusIndicator_Click(object sender, EventArgs e)
		{
			if (focusIndicatorControl.Visible)
			{
				focusIndicatorControl.ResetIndicator();
			}
		}

		private void menuItemActivateDCIris_Click(object sender, EventArgs e)
		{
			EnableMenus(false);
			// The check mark is flipped before the job runs, and DCIrisJobResult flips it back
			// when the job fails.
			menuItemActivateDCIris.Checked = !menuItemActivateDCIris.Checked;
			ServiceMgr.Instance.JobStarter.AsyncSetDCIris(myDevice, menuItemActivateDCIris.Checked, DCIrisJobResult);
			UpdateMenuState();
		}

		private void menuItemEndPointTop_Click(object sender, EventArgs e)
		{
			EnableMenus(false);
			ServiceMgr.Instance.JobStarter.AsyncPtzMoveToEdge(myDevice, PtzMoveDirection.Up, PTZJobResult);
		}

		private void menuItemEndPointBottom_Click(object sender, EventArgs e)
		{
			EnableMenus(false);
			ServiceMgr.Instance.JobStarter.AsyncPtzMoveToEdge(myDevice, PtzMoveDirection.Down, PTZJobResult);
		}

		private void menuItemEndPointLeft_Click(object sender, EventArgs e)
		{
			EnableMenus(false);
			ServiceMgr.Instance.JobStarter.AsyncPtzMoveToEdge(myDevice, PtzMoveDirection.Left, PTZJobResult);
		}

		private void menuItemEndPointRight_Click(object sender, EventArgs e)
		{
			EnableMenus(false);
			ServiceMgr.Instance.JobStarter.AsyncPtzMoveToEdge(myDevice, PtzMoveDirection.Right, PTZJobResult);
		}
		
		/// <summary>
		/// Setting DialogResult closes the modal dialog and makes ShowDialog return it.
		/// </summary>
		private void menuItemAdd_Click(object sender, EventArgs e)
		{
			IsAdding = true;
			DialogResult = DialogResult.OK;
		}

		private void menuItemClose_Click(object sender, EventArgs e)
		{
            DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// The stream is started on the thread pool so the form can appear without waiting for it.
		/// </summary>
		private void MonitorForm_Load(object sender, EventArgs e)
		{
			ThreadPool.QueueUserWorkItem(AsyncStartVideoStream);
		}

		private void MonitorForm_Closing(object sender, CancelEventArgs e)
		{
			// The iris prompt runs first, while the form is still open, and the stream is stopped
			// after it.
			CheckDCIris();
			Cursor.Current = Cursors.Default;
			cameraControl.Stop();
		}

		private void cameraControl_MouseUp(object sender, MouseEventArgs e)
		{
			// A tap re-centres the camera only in Ptz mode and while no other camera job holds
			// the menu, on the pixel of the frame that was drawn under the tap.
			if (menuItemMenu.Enabled && myDevice.PtzEnabled && cameraControl.DPadState == DPadState.Ptz)
			{
				// The tap point is mapped from control coordinates to image coordinates and sent
				// with the image size. This job does not disable the menu.
				ServiceMgr.Instance.JobStarter.AsyncPtzCenter(myDevice, cameraControl.ToImagePoint(new Point(e.X, e.Y)),
					cameraControl.ImageWidth, cameraControl.ImageHeight, PTZJobResult);
			}
		}

		private void MonitorForm_KeyDown(object sender, KeyEventArgs e)
		{
			// While a job holds the menu every key is ignored, including the key that would leave
			// full screen.
			if (!menuItemMenu.Enabled)
			{
				return;
			}
			// In full screen any key first restores the menu and window, and the same key is still
			// handled below.
			if (Menu == null)
			{
				Menu = hiddenMenu;
				WindowState = FormWindowState.Normal;
			}

			if (menuItemMenu.Enabled)
			{
				// Each arrow gives a camera direction, a 10-pixel image shift and a zoom amount:
				// Up zooms in, Down zooms out, Left and Right pass 0.
				if (e.KeyCode == Keys.Up) HandleDPadPressed(PtzMoveDirection.Up, new Point(0, -10), this.zoomStep);
				if (e.KeyCode == Keys.Down) HandleDPadPressed(PtzMoveDirection.Down, new Point(0, 10), -this.zoomStep);
				if (e.KeyCode == Keys.Left) HandleDPadPressed(PtzMoveDirection.Left, new Point(-10, 0), 0);
				if (e.KeyCode == Keys.Right) HandleDPadPressed(PtzMoveDirection.Right, new Point(10, 0), 0);
			}
			// Enter cycles the D-pad mode instead of moving.
			if (e.KeyCode == Keys.Enter)
			{
				ChangeDPadMode();
			}
		}

		/// <summary>
		/// Also stores the choice in the application settings. When shown, the indicator is pinned
		/// to the bottom and the video ends above it: with a client height of 268 and an indicator
		/// height of 19, the indicator top and video height both become 249. The focus timer runs
		/// only while the indicator is shown.
		/// </summary>
		private void ToggleFocusIndicator(bool isEnabled)
		{
			ServiceMgr.Instance.ApplicationSettings.ShowFocusIndicator = isEnabled;
			if (isEnabled)
			{
				focusIndicatorControl.Top = ClientSize.Height - focusIndicatorControl.Height;
				cameraControl.Height = focusIndicatorControl.Top - cameraControl.Top;
			}
			else
			{
				cameraControl.Height = ClientSize.Height - cameraControl.Top;
			}
			timerUpdateFocus.Enabled = isEnabled;
			focusIndicatorControl.Visible = isEnabled;
		}

		/// <summary>
		/// Disabling the top Menu item blocks its whole submenu; MonitorForm_KeyDown and the tap
		/// handler also read its Enabled state as a busy flag. The Add item is not affected.
		/// </summary>
		private void EnableMenus(bool theEnabled)
		{
			Cursor.Current = theEnabled ? Cursors.Default : Cursors.WaitCursor;
			menuItemMenu.Enabled = theEnabled;
		}

		/// <summary>
		/// May be called on a worker thread; Invoke re-enters it on the UI thread with the same
		/// value.
		/// </summary>
		private void GetDCIrisEnabledCallback(bool isEnabled)
		{
			try
			{
				if (InvokeRequired)
				{
					Invoke(new Action<bool>(GetDCIrisEnabledCallback), isEnabled);
				}
				else
				{
					menuItemActivateDCIris.Checked = isEnabled;
					// Records the state that CheckDCIris compares against at close.
					oldDCIrisState = menuItemActivateDCIris.Checked;
					EnableMenus(true);
					UpdateMenuState();
				}
			}
			catch (ObjectDisposedException)
			{
				// no operation, undefined behaviour from CF runtime
			}
		}

		/// <summary>
		/// Ptz mode sends a camera move, DigitalPtz pans the image locally, and Zoom sends a
		/// relative zoom. The camera jobs are sent only while the stream runs and the device
		/// supports PTZ.
		/// </summary>
		private void HandleDPadPressed(PtzMoveDirection moveDirection, Point moveStep, int zoom)
		{
			switch (cameraControl.DPadState)
			{
				case DPadState.Ptz:
					if (cameraControl.IsRunning && myDevice.PtzEnabled)
					{
						EnableMenus(false);
						ServiceMgr.Instance.JobStarter.AsyncPtzMove(myDevice, moveDirection, PTZJobResult);
					}
					break;
				case DPadState.DigitalPtz:
					cameraControl.MoveImage(moveStep.X, moveStep.Y);
					break;
				case DPadState.Zoom:
					if (cameraControl.IsRunning && myDevice.PtzEnabled)
					{
						EnableMenus(false);
						ServiceMgr.Instance.JobStarter.AsyncPtzRZoom(myDevice, zoom, PTZJobResult);
					}
					break;
			}
		}

		/// <summary>
		/// Cycles DigitalPtz to Ptz to Zoom and back to DigitalPtz. A device without PTZ stays in
		/// DigitalPtz and only shows the mode image. The mode is saved to settings on every press.
		/// </summary>
		private void ChangeDPadMode()
		{
			switch (cameraControl.DPadState)
			{
				case DPadState.DigitalPtz:
					if (myDevice.PtzEnabled)
					{
						cameraControl.DPadState = DPadState.Ptz;
					}
					else
					{
						cameraControl.DisplayDPadStateImage();
					}
					break;
				case DPadState.Ptz:
					cameraControl.DPadState = DPadState.Zoom;
					break;
				case DPadState.Zoom:
					cameraControl.DPadState = DPadState.DigitalPtz;
					break;
			}
			ServiceMgr.Instance.ApplicationSettings.DPadState = cameraControl.DPadState;
			ServiceMgr.Instance.ApplicationSettings.SaveSettings();
		}

		private void UpdateMenuState()
		{
			// Both the reset item and the iris item follow the focus indicator setting.
			menuItemScaleToFit.Checked = cameraControl.ScaleToFit;
			menuItemResetFocusIndicator.Enabled = ServiceMgr.Instance.ApplicationSettings.ShowFocusIndicator;
			menuItemActivateDCIris.Enabled = ServiceMgr.Instance.ApplicationSettings.ShowFocusIndicator;
		}

		private void ToggleScaleToFit()
		{
			// Derives the new value from the check mark, not from the control, and then flips the
			// check mark to match.
			cameraControl.ScaleToFit = !menuItemScaleToFit.Checked;
			menuItemScaleToFit.Checked = !menuItemScaleToFit.Checked;
		}

		/// <summary>
		/// Result of every move, zoom, edge and centre job: it always re-enables the menu and
		/// reports only failures.
		/// </summary>
		private void PTZJobResult(bool theSuccess)
		{
			try
			{
				if (InvokeRequired)
				{
					Invoke(new Action<bool>(PTZJobResult), theSuccess);
				}
				else
				{
					EnableMenus(true);
					UpdateMenuState();
					if (!theSuccess)
					{
						MessageBox.Show(Resources.Ptz_Failed, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
				}
			}
			catch (ObjectDisposedException)
			{
				// no operation, undefined behaviour from CF runtime
			}
			catch (InvalidOperationException)
			{
				// The desktop framework throws this instead once the form is closed; a tap's
				// job does not hold the menu, so the form can close before it answers.
			}
		}

		private void DCIrisJobResult(bool theSuccess)
		{
			try
			{
				if (InvokeRequired)
				{
					Invoke(new Action<bool>(DCIrisJobResult), theSuccess);
				}
				else
				{
					EnableMenus(true);
					UpdateMenuState();
					if (!theSuccess)
					{
						// Undoes the flip made in menuItemActivateDCIris_Click, so the check mark
						// matches the device again.
						menuItemActivateDCIris.Checked = !menuItemActivateDCIris.Checked;
						MessageBox.Show(Resources.DCIris_Failed, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
				}
			}
			catch (ObjectDisposedException)
			{
				// no operation, undefined behaviour from CF runtime
			}
			catch (InvalidOperationException)
			{
				// The desktop framework throws this instead once the form is closed; the iris
				// restore that closing starts answers after that.
			}
		}

		private void AsyncStartVideoStream(object theState)
		{
			// Stopping first lets Reconnect restart a stream that is already running.
			cameraControl.Stop();
			AsyncStartVideoStreamResult(cameraControl.Start());
		}

		private void AsyncStartVideoStreamResult(bool theSuccess)
		{
			try
			{
				if (InvokeRequired)
				{
					Invoke(new Action<bool>(AsyncStartVideoStreamResult), theSuccess);
				}
				else
				{
					EnableMenus(true);
					if (!theSuccess)
					{
						MessageBox.Show(Resources.Monitor_VideoStream_Start_Failed, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						// If the stream cannot start, the dialog closes with Cancel after the
						// message.
						DialogResult = DialogResult.Cancel;
					}
				}
			}
			catch (ObjectDisposedException)
			{
				// no operation, undefined behaviour from CF runtime
			}
		}

		private void timerUpdateFocus_Tick(object sender, EventArgs e)
		{
			// Runs every 1000 ms while enabled and feeds the stream's average frame size to the
			// indicator.
			if (cameraControl.IsRunning)
			{
				focusIndicatorControl.CurrentAverageSize = cameraControl.AverageFrameSize;
			}
		}

		private void CheckDCIris()
		{
			// Asks only when the iris was on when first read and the user has since switched it
			// off. The restore job's answer can arrive after the form has closed.
			if (oldDCIrisState && !menuItemActivateDCIris.Checked)
			{
				if (MessageBox.Show(System.Text.RegularExpressions.Regex.Unescape(Resources.MonitorForm_RestoreDCIris), Text,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					ServiceMgr.Instance.JobStarter.AsyncSetDCIris(myDevice, true, DCIrisJobResult);
				}
			}
		}
	}
}
