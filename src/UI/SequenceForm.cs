/*
 * Shows the cameras of a Sequence one after another in a CameraControl, switching on a timer whose
 * interval is the sequence's Interval in seconds. Each switch, whether from the timer, Next,
 * Previous or Continue, goes through Step, which stops the timer, disables the menu and starts the
 * new stream on a thread-pool thread. AsyncStartVideoStreamResult then returns on the UI thread,
 * re-enables the menu and restarts the timer. PTZ actions from the menu, the D-pad or a tap are
 * sent as asynchronous jobs, and PTZJobResult brings their answer back the same way. The form is
 * opened through its own ShowDialog, which picks the first camera and creates the timer that Step
 * and Closing use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.Network;
using MobileMonitor.Process;
using MobileMonitor.Properties;
using MobileMonitor.Settings;
using Timer = System.Windows.Forms.Timer;

namespace MobileMonitor.UI
{
    public class SequenceForm : Form
    {
        /// <summary>
        /// Position in Sequence.Devices of the camera on screen; it starts at 0, so the first
        /// ShowDialog shows the first device, and Step keeps it between 0 and Count - 1.
        /// </summary>
        private int currentDeviceIndex;
        /// <summary>
        /// Library device for that entry; PTZ jobs and EnableMenus read it.
        /// </summary>
        private Device currentDevice;
        private Timer sequenceTimer;

        /// <summary>
        /// True while the user has paused the sequence; AsyncStartVideoStreamResult leaves the
        /// timer off while it is set.
        /// </summary>
        private Boolean isHolding;
        private const int UP_DOWN_ZOOM_STEP = 1000;
        /// <summary>
        /// Relative zoom amount sent with each zoom job, positive to zoom in and negated to zoom
        /// out.
        /// </summary>
        private int zoomStep;

        /// <summary>
        /// Keeps the menu taken off the form in fullscreen so that the next key press can put it
        /// back.
        /// </summary>
        private MainMenu hiddenMenu;
        /// <summary>
        /// Stream starts that failed in a row; reaching the number of devices in the sequence
        /// closes the form.
        /// </summary>
        private int failCount;

        private IContainer components;
        private MainMenu mainMenu;
        private CameraControl cameraControl;
        private MenuItem menuItemHold;
        private MenuItem menuItemMenu;
        private MenuItem menuItemPrevious;
        private MenuItem menuItemNext;
        private MenuItem menuItemSeparator;
        private MenuItem menuItemPtz;
        private MenuItem menuItemClose;
        private MenuItem menuItemZoomIn;
        private MenuItem menuItemZoomOut;
        private MenuItem menuItemLeft;
        private MenuItem menuItemRight;
        private MenuItem menuItemUp;
        private MenuItem menuItemDown;
        private MenuItem menuItemView;
        private MenuItem menuItemFullscreen;
        private MenuItem menuItemScaleToFit;

        public Sequence Sequence { get; set; }

        public SequenceForm()
        {
            InitializeComponent();
            WinCE.MaximizeFixMenu(this);

            zoomStep = UP_DOWN_ZOOM_STEP;
        }

        /// <summary>
        /// Hides Form.ShowDialog to set up the first camera and the timer before the dialog runs,
        /// and returns Cancel without showing anything when there is no sequence or it has no
        /// devices. The camera control is configured before base.ShowDialog because the Load
        /// handler, raised inside that call, starts the stream.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            if (Sequence == null || Sequence.Devices.Count < 1)
            {
                return DialogResult.Cancel;
            }

            currentDevice = ServiceMgr.Instance.Library.FindDevice(Sequence.Devices[currentDeviceIndex]);
            ConfigureCameraControl(currentDevice);

            // The Scale-to-fit item starts checked, so one toggle here turns scaling off and
            // unchecks it.
            if (!ServiceMgr.Instance.ApplicationSettings.DefaultScaleToFit)
            {
                ToggleScaleToFit();
            }

            sequenceTimer = new Timer();
            // Interval is in seconds; for example 5 gives 5000 ms between switches.
            sequenceTimer.Interval = this.Sequence.Interval * 1000;
            sequenceTimer.Tick += new EventHandler(TimerEventProcessor);
            sequenceTimer.Enabled = true;

            return base.ShowDialog();
        }

        #region Menu Handlers

        /// <summary>
        /// Hold stops the timer. Continue goes straight to the next camera instead of waiting a
        /// full interval; the timer starts again when that camera's stream start reports back.
        /// </summary>
        private void menuItemHold_Click(object sender, EventArgs e)
        {
            isHolding = !isHolding;

            if (isHolding)
            {
                menuItemHold.Text = Resources.Continue;
                sequenceTimer.Enabled = false;
            }
            else
            {
                menuItemHold.Text = Resources.Hold;
                Step(true);
            }
        }

        private void menuItemPrevious_Click(object sender, EventArgs e)
        {
            Step(false);
        }

        private void menuItemNext_Click(object sender, EventArgs e)
        {
            Step(true);
        }

        private void menuItemFullscreen_Click(object sender, EventArgs e)
        {
            // Maximizes the form and removes its menu; SequenceForm_KeyDown restores both on the
            // next key press.
            this.WindowState = FormWindowState.Maximized;
            hiddenMenu = this.Menu;
            this.Menu = null;
        }

        private void menuItemScaleToFit_Click(object sender, EventArgs e)
        {
            ToggleScaleToFit();
        }

        private void menuItemZoomIn_Click(object sender, EventArgs e)
        {
            // The menu stays disabled until PTZJobResult runs, so further PTZ commands from the
            // menu, the D-pad or a tap wait for this job to answer.
            EnableMenus(false);
            ServiceMgr.Instance.JobStarter.AsyncPtzRZoom(currentDevice, zoomStep, PTZJobResult);
        }

        private void menuItemZoomOut_Click(object sender, EventArgs e)
        {
            EnableMenus(false);
            ServiceMgr.Instance.JobStarter.AsyncPtzRZoom(currentDevice, -zoomStep, PTZJobResult);
        }

        private void menuItemLeft_Click(object sender, EventArgs e)
        {
            EnableMenus(false);
            ServiceMgr.Instance.JobStarter.AsyncPtzMove(currentDevice, PtzMoveDirection.Left, PTZJobResult);
        }

        private void menuItemRight_Click(object sender, EventArgs e)
        {
            EnableMenus(false);
            ServiceMgr.Instance.JobStarter.AsyncPtzMove(currentDevice, PtzMoveDirection.Right, PTZJobResult);
        }

        private void menuItemUp_Click(object sender, EventArgs e)
        {
            EnableMenus(false);
            ServiceMgr.Instance.JobStarter.AsyncPtzMove(currentDevice, PtzMoveDirection.Up, PTZJobResult);
        }

        private void menuItemDown_Click(object sender, EventArgs e)
        {
            EnableMenus(false);
            ServiceMgr.Instance.JobStarter.AsyncPtzMove(currentDevice, PtzMoveDirection.Down, PTZJobResult);
        }


        private void menuItemClose_Click(object sender, EventArgs e)
        {
            // Setting DialogResult ends the modal dialog, which raises Closing.
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Each tick moves to the next camera; Step turns the timer off until the new stream's
        /// start has been reported.
        /// </summary>
        private void TimerEventProcessor(Object myObject,
                                        EventArgs myEventArgs)
        {
            Step(true);
        }

        /// <summary>
        /// KeyPreview sends keys here first. Nothing happens while a camera switch or a PTZ job has
        /// the menu disabled. In fullscreen any key restores the menu and the window. Arrow keys
        /// act in the current D-pad mode: Up and Down zoom in and out by zoomStep in Zoom mode, and
        /// each arrow pans the image 10 pixels in DigitalPtz mode. Enter cycles the mode.
        /// </summary>
        private void SequenceForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (!menuItemMenu.Enabled)
            {
                return;
            }

            if (this.Menu == null)
            {
                this.Menu = hiddenMenu;
                this.WindowState = FormWindowState.Normal;
            }

            if (menuItemMenu.Enabled)
            {
                if (e.KeyCode == Keys.Up)
                {
                    HandleDPadPressed(PtzMoveDirection.Up, new Point(0, -10), zoomStep);
                }

                if (e.KeyCode == Keys.Down)
                {
                    HandleDPadPressed(PtzMoveDirection.Down, new Point(0, 10), -zoomStep);
                }

                if (e.KeyCode == Keys.Left)
                {
                    HandleDPadPressed(PtzMoveDirection.Left, new Point(-10, 0), 0);
                }

                if (e.KeyCode == Keys.Right)
                {
                    HandleDPadPressed(PtzMoveDirection.Right, new Point(10, 0), 0);
                }
            }

            if (e.KeyCode == Keys.Enter)
            {
                ChangeDPadMode();
            }

        }

        /// <summary>
        /// Starts the first camera's stream off the UI thread, since Start returns only once the
        /// outcome is known.
        /// </summary>
        private void SequenceForm_Load(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(AsyncStartVideoStream));
        }

        /// <summary>
        /// Stops the stream and releases the timer. Removing the handler works because delegates to
        /// the same method on the same object compare equal.
        /// </summary>
        private void SequenceForm_Closing(object sender, CancelEventArgs e)
        {
            Cursor.Current = Cursors.Default;

            cameraControl.Stop();

            // Stop the timer, and de-register its event handler
            this.sequenceTimer.Enabled = false;
            this.sequenceTimer.Tick -= new EventHandler(TimerEventProcessor);
            this.sequenceTimer.Dispose();
        }


        /// <summary>
        /// A tap recentres a PTZ camera on the frame's pixel drawn under the tap, unless a camera
        /// switch or another camera job holds the menu. The image size goes with it so the point
        /// can be related to the picture.
        /// </summary>
        private void cameraControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (menuItemMenu.Enabled && currentDevice.PtzEnabled && cameraControl.DPadState == DPadState.Ptz)
            {
                ServiceMgr.Instance.JobStarter.AsyncPtzCenter(currentDevice, cameraControl.ToImagePoint(new Point(e.X, e.Y)), cameraControl.ImageWidth, cameraControl.ImageHeight, PTZJobResult);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Moving forward wraps with %. Moving back wraps by hand because -1 % Count stays negative
        /// in C#. With 3 devices, forward from 2 gives (2 + 1) % 3 = 0, and back from 0 gives -1 +
        /// 3 = 2. The timer is stopped and the menu disabled until AsyncStartVideoStreamResult
        /// reports the new stream.
        /// </summary>
        private void Step(bool isSteppingForward)
        {
            currentDeviceIndex = isSteppingForward ? (currentDeviceIndex + 1) % Sequence.Devices.Count : currentDeviceIndex - 1;
            if (currentDeviceIndex < 0)
            {
                currentDeviceIndex = currentDeviceIndex + Sequence.Devices.Count;
            }
            currentDevice = ServiceMgr.Instance.Library.FindDevice(Sequence.Devices[currentDeviceIndex]);
            ConfigureCameraControl(currentDevice);

            this.sequenceTimer.Enabled = false;

            EnableMenus(false);

            if (cameraControl.IsRunning)
            {
                // Marks a running control as switching cameras until the result handler clears the
                // flag.
                cameraControl.IsChangingCamera = true;
            }

            ThreadPool.QueueUserWorkItem(new WaitCallback(AsyncStartVideoStream));
        }

        /// <summary>
        /// Copies the device's stored stream settings, credentials and address into the camera
        /// control and names the form after the device. A null device returns early and leaves the
        /// previous camera's settings in place. The D-pad mode comes from the saved settings, so a
        /// mode chosen with Enter carries over to each camera.
        /// </summary>
        private void ConfigureCameraControl(Device theDevice)
        {
            if (theDevice == null)
            {
                return;
            }
            cameraControl.HideOverlay = true;
            cameraControl.Credentials = ServiceMgr.Instance.Library.GetAnyCredentials(theDevice.DatabaseId);
            cameraControl.Fps = Int32.Parse(theDevice.SelectedFrameRate, System.Globalization.CultureInfo.CurrentCulture);
            cameraControl.Resolution = Utils.GetOldOrDefaultResolution(theDevice);
            cameraControl.Rotation = theDevice.SelectedRotation;
            cameraControl.Channel = theDevice.SelectedChannel;
            cameraControl.Compression = theDevice.SelectedCompression;
            cameraControl.Address = ServiceMgr.Instance.Adapter.GetCommunicationAddress(theDevice);
            cameraControl.Port = theDevice.Port;
            cameraControl.AllowMagnification = ServiceMgr.Instance.ApplicationSettings.AllowMagnification;
            cameraControl.OnscreenText = theDevice.LocalName;
            cameraControl.DPadState = ServiceMgr.Instance.ApplicationSettings.DPadState;
            this.Text = theDevice.LocalName;
        }

        /// <summary>
        /// Sets the control from the opposite of the current check, then flips the check, so the
        /// menu tick and the control's scaling stay in step.
        /// </summary>
        private void ToggleScaleToFit()
        {
            cameraControl.ScaleToFit = !menuItemScaleToFit.Checked;
            menuItemScaleToFit.Checked = !menuItemScaleToFit.Checked;
        }

        /// <summary>
        /// Shows the wait cursor while disabled. Disabling the Menu item also blocks keys and taps.
        /// The PTZ submenu follows the current device's PTZ support whatever theEnabled is.
        /// </summary>
        private void EnableMenus(Boolean theEnabled)
        {
            Cursor.Current = theEnabled ? Cursors.Default : Cursors.WaitCursor;
            menuItemMenu.Enabled = theEnabled;
            menuItemPtz.Enabled = currentDevice.PtzEnabled;
        }

        /// <summary>
        /// Runs on a thread-pool thread. It stops any stream still playing, starts the current one
        /// and passes the outcome to the result handler.
        /// </summary>
        private void AsyncStartVideoStream(Object theState)
        {
            cameraControl.Stop();

            AsyncStartVideoStreamResult(cameraControl.Start());
        }

        /// <summary>
        /// When reached from a worker thread, calls itself through Invoke so that the UI work runs
        /// on the form's thread.
        /// </summary>
        private void AsyncStartVideoStreamResult(Boolean theSuccess)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    Invoke(new Action<Boolean>(AsyncStartVideoStreamResult), theSuccess);
                }
                else
                {
                    cameraControl.IsChangingCamera = false;
                    EnableMenus(true);
                    // The timer restarts even after a failure, so a dead camera is passed over at
                    // the next tick, unless the sequence is on hold.
                    this.sequenceTimer.Enabled = !isHolding;

                    if (!theSuccess)
                    {
                        // With 3 devices, three failures in a row stop the timer, show a message
                        // and close the form with Abort; any success resets the count.
                        if (++this.failCount >= this.Sequence.Devices.Count)
                        {
                            this.sequenceTimer.Enabled = false;
                            MessageBox.Show(Resources.Monitor_VideoStream_Start_Failed, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            this.DialogResult = DialogResult.Abort;

                            return;
                        }
                    }
                    else
                    {
                        failCount = 0;
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // An exception could occur if the app is shut down because the 
                // threadpool could call AsyncStartVideoStreamResult after the app has shut down
            }
        }

        /// <summary>
        /// Handles one arrow key by D-pad mode. Ptz sends a move job, DigitalPtz shifts the shown
        /// image by moveStep, and Zoom sends a relative zoom of zoom. Camera jobs go out only while
        /// the stream runs on a PTZ camera, and they disable the menu until PTZJobResult.
        /// </summary>
        private void HandleDPadPressed(PtzMoveDirection moveDirection, Point moveStep, int zoom)
        {
            switch (cameraControl.DPadState)
            {
                case DPadState.Ptz:
                    if (cameraControl.IsRunning && currentDevice.PtzEnabled)
                    {
                        this.EnableMenus(false);
                        ServiceMgr.Instance.JobStarter.AsyncPtzMove(currentDevice, moveDirection, PTZJobResult);
                    }
                    break;
                case DPadState.DigitalPtz:
                    cameraControl.MoveImage(moveStep.X, moveStep.Y);
                    break;
                case DPadState.Zoom:
                    if (cameraControl.IsRunning && currentDevice.PtzEnabled)
                    {
                        this.EnableMenus(false);
                        ServiceMgr.Instance.JobStarter.AsyncPtzRZoom(currentDevice, zoom, PTZJobResult);
                    }
                    break;
            }
        }

        /// <summary>
        /// Enter cycles DigitalPtz to Ptz to Zoom and back to DigitalPtz. A camera without PTZ
        /// stays in DigitalPtz and only has the mode image shown again.
        /// </summary>
        private void ChangeDPadMode()
        {
            switch (cameraControl.DPadState)
            {
                case DPadState.DigitalPtz:
                    if (currentDevice.PtzEnabled)
                    {
                        cameraControl.DPadState = DPadState.Ptz;
                    }
                    else
                    {
                        // skip displaying PTZ state image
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
            // The mode change is saved so that it lasts across camera switches and sessions.
            ServiceMgr.Instance.ApplicationSettings.DPadState = cameraControl.DPadState;
            ServiceMgr.Instance.ApplicationSettings.SaveSettings();
        }

        /// <summary>
        /// Re-enables the menu on the UI thread once a PTZ job answers, and tells the user if the
        /// job failed.
        /// </summary>
        private void PTZJobResult(Boolean theSuccess)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    Invoke(new Action<Boolean>(PTZJobResult), theSuccess);
                }
                else
                {
                    EnableMenus(true);

                    if (!theSuccess)
                    {
                        MessageBox.Show(Resources.Ptz_Failed, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // An exception could occur if the app is shut down because the 
                // threadpool could call PTZJobResult after the app has shut down
            }
            catch (InvalidOperationException)
            {
                // The desktop framework throws this instead once the form is closed; a tap's
                // job does not hold the menu, so the form can close before it answers.
            }
        }

        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two soft-key items, Hold and Menu; Menu holds navigation, View, PTZ and Close.
        /// The camera control is anchored on all sides and fills the form. Scale-to-fit starts
        /// checked, and KeyPreview lets the form's KeyDown see arrow keys before the camera control
        /// does.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new MainMenu();
            this.menuItemHold = new MenuItem();
            this.menuItemMenu = new MenuItem();
            this.menuItemPrevious = new MenuItem();
            this.menuItemNext = new MenuItem();
            this.menuItemSeparator = new MenuItem();
            this.menuItemPtz = new MenuItem();
            this.menuItemZoomIn = new MenuItem();
            this.menuItemZoomOut = new MenuItem();
            this.menuItemLeft = new MenuItem();
            this.menuItemRight = new MenuItem();
            this.menuItemUp = new MenuItem();
            this.menuItemDown = new MenuItem();
            this.menuItemClose = new MenuItem();
            this.cameraControl = new CameraControl();
            this.menuItemView = new MenuItem();
            this.menuItemFullscreen = new MenuItem();
            this.menuItemScaleToFit = new MenuItem();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.menuItemHold);
            this.mainMenu.MenuItems.Add(this.menuItemMenu);
            // 
            // menuItemHold
            // 
            this.menuItemHold.Text = "Hold";
            this.menuItemHold.Click += new EventHandler(this.menuItemHold_Click);
            // 
            // menuItemMenu
            // 
            this.menuItemMenu.MenuItems.Add(this.menuItemPrevious);
            this.menuItemMenu.MenuItems.Add(this.menuItemNext);
            this.menuItemMenu.MenuItems.Add(this.menuItemSeparator);
            this.menuItemMenu.MenuItems.Add(this.menuItemView);
            this.menuItemMenu.MenuItems.Add(this.menuItemPtz);
            this.menuItemMenu.MenuItems.Add(this.menuItemClose);
            this.menuItemMenu.Text = "Menu";
            // 
            // menuItemPrevious
            // 
            this.menuItemPrevious.Text = "Previous";
            this.menuItemPrevious.Click += new EventHandler(this.menuItemPrevious_Click);
            // 
            // menuItemNext
            // 
            this.menuItemNext.Text = "Next";
            this.menuItemNext.Click += new EventHandler(this.menuItemNext_Click);
            // 
            // menuItemSeparator
            // 
            this.menuItemSeparator.Text = "-";
            // 
            // menuItemPtz
            // 
            this.menuItemPtz.MenuItems.Add(this.menuItemZoomIn);
            this.menuItemPtz.MenuItems.Add(this.menuItemZoomOut);
            this.menuItemPtz.MenuItems.Add(this.menuItemLeft);
            this.menuItemPtz.MenuItems.Add(this.menuItemRight);
            this.menuItemPtz.MenuItems.Add(this.menuItemUp);
            this.menuItemPtz.MenuItems.Add(this.menuItemDown);
            this.menuItemPtz.Text = "PTZ";
            // 
            // menuItemZoomIn
            // 
            this.menuItemZoomIn.Text = "Zoom In";
            this.menuItemZoomIn.Click += new EventHandler(this.menuItemZoomIn_Click);
            // 
            // menuItemZoomOut
            // 
            this.menuItemZoomOut.Text = "Zoom Out";
            this.menuItemZoomOut.Click += new EventHandler(this.menuItemZoomOut_Click);
            // 
            // menuItemLeft
            // 
            this.menuItemLeft.Text = "Left";
            this.menuItemLeft.Click += new EventHandler(this.menuItemLeft_Click);
            // 
            // menuItemRight
            // 
            this.menuItemRight.Text = "Right";
            this.menuItemRight.Click += new EventHandler(this.menuItemRight_Click);
            // 
            // menuItemUp
            // 
            this.menuItemUp.Text = "Up";
            this.menuItemUp.Click += new EventHandler(this.menuItemUp_Click);
            // 
            // menuItemDown
            // 
            this.menuItemDown.Text = "Down";
            this.menuItemDown.Click += new EventHandler(this.menuItemDown_Click);
            // 
            // menuItemClose
            // 
            this.menuItemClose.Text = "Close";
            this.menuItemClose.Click += new EventHandler(this.menuItemClose_Click);
            // 
            // cameraControl
            // 
            this.cameraControl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.cameraControl.Location = new Point(0, 0);
            this.cameraControl.Name = "cameraControl";
            this.cameraControl.Size = new Size(240, 268);
            this.cameraControl.TabIndex = 3;
            this.cameraControl.MouseUp += new MouseEventHandler(this.cameraControl_MouseUp);
            // 
            // menuItemView
            // 
            this.menuItemView.MenuItems.Add(this.menuItemFullscreen);
            this.menuItemView.MenuItems.Add(this.menuItemScaleToFit);
            this.menuItemView.Text = "View";
            // 
            // menuItemFullscreen
            // 
            this.menuItemFullscreen.Text = "Fullscreen";
            this.menuItemFullscreen.Click += new EventHandler(this.menuItemFullscreen_Click);
            // 
            // menuItemScaleToFit
            // 
            this.menuItemScaleToFit.Checked = true;
            this.menuItemScaleToFit.Text = "Scale-to-fit";
            this.menuItemScaleToFit.Click += new EventHandler(this.menuItemScaleToFit_Click);
            // 
            // SequenceForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(240, 268);
            this.Controls.Add(this.cameraControl);
            this.KeyPreview = true;
            this.Menu = this.mainMenu;
            this.Name = "SequenceForm";
            this.Text = "[Device name]";
            this.Load += new EventHandler(this.SequenceForm_Load);
            this.Closing += new CancelEventHandler(this.SequenceForm_Closing);
            this.KeyDown += new KeyEventHandler(this.SequenceForm_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
