/*
 * Runs MonitorForm, its CameraControl and the FocusIndicatorControl against cameras from
 * LibraryCamera. Most tests use RunModal, which takes the form's ShowDialog and runs the given
 * checks while the form is up. Camera work finishes later than the call that starts it, so the
 * checks wait with Until, for example for the camera to run and the menu to be enabled again,
 * before they go on. Menu handlers and keys are fired through FormDriver's Click and Press, and
 * private members are read by name with Get or by reflection. Several tests set
 * ApplicationSettings.DPadState before making the form, so the D-pad starts in a known mode.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.Settings;
using MobileMonitor.UI;
using Xunit;
using static MobileMonitor.Tests.FormDriver;

namespace MobileMonitor.Tests
{
    public class MonitorFormTests
    {
        [Fact]
        public void MonitorShowsLiveVideoInTheWholeControlGoesFullScreenAndReconnects()
        {
            using (MonitorForm form = new MonitorForm(LibraryCamera(1), MonitorMode.Monitor))
            {
                CameraControl camera = Get<CameraControl>(form, "cameraControl");
                MenuItem menu = Get<MenuItem>(form, "menuItemMenu");
                RunModal(form, form.ShowDialog, delegate
                {
                    // Camera 1's menu must not offer the PTZ item; camera 2 in the next test does
                    // offer it.
                    Assert.DoesNotContain(Get<MenuItem>(form, "menuItemPTZ"), menu.MenuItems.Cast<MenuItem>());
                    // Waiting until the image width is 640 makes sure the frame size is known
                    // before the painted area is measured.
                    Assert.True(Until(() => camera.IsRunning && menu.Enabled && camera.ImageWidth == 640));
                    // The visible clip of the control's graphics must cover the whole control, so
                    // the video is painted over all of it.
                    RectangleF painted = Get<Graphics>(camera, "myGraphics").VisibleClipBounds;
                    Assert.True(painted.Width >= camera.Width && painted.Height >= camera.Height, "painted area " + painted);

                    Click(form, "menuItemScaleToFit_Click");
                    Assert.False(camera.ScaleToFit);

                    // Full screen removes the form's menu; any key pressed on the camera brings it
                    // back.
                    Click(form, "menuItemFullScreen_Click");
                    Assert.Null(form.Menu);
                    Press(camera, Keys.A);
                    Assert.NotNull(form.Menu);

                    // The reconnect is complete once the menu is enabled again and the camera is
                    // running.
                    Click(form, "menuItemReconnect_Click");
                    Assert.True(Until(() => menu.Enabled && camera.IsRunning));
                });
            }
        }

        [Fact]
        public void DPadKeysCycleTheModesAndMoveThePtzCamera()
        {
            Device device = LibraryCamera(2);
            // Starting from DigitalPtz, each Enter goes DigitalPtz to Ptz to Zoom and back to
            // DigitalPtz, as checked below.
            ServiceMgr.Instance.ApplicationSettings.DPadState = DPadState.DigitalPtz;
            using (MonitorForm form = new MonitorForm(device, MonitorMode.Monitor))
            {
                CameraControl camera = Get<CameraControl>(form, "cameraControl");
                MenuItem menu = Get<MenuItem>(form, "menuItemMenu");
                RunModal(form, form.ShowDialog, delegate
                {
                    Assert.Contains(Get<MenuItem>(form, "menuItemPTZ"), menu.MenuItems.Cast<MenuItem>());
                    Assert.True(Until(() => camera.IsRunning && menu.Enabled));

                    Press(camera, Keys.Enter);
                    Assert.Equal(DPadState.Ptz, camera.DPadState);
                    // The chosen mode is also written to the application settings.
                    Assert.Equal(DPadState.Ptz, ServiceMgr.Instance.ApplicationSettings.DPadState);
                    // An arrow in Ptz mode starts a move on the camera; the menu waits for it.
                    Press(camera, Keys.Right);
                    Assert.False(menu.Enabled);
                    Assert.True(Until(() => menu.Enabled));

                    Press(camera, Keys.Enter);
                    Assert.Equal(DPadState.Zoom, camera.DPadState);
                    Press(camera, Keys.Enter);
                    Assert.Equal(DPadState.DigitalPtz, camera.DPadState);
                });
            }
        }

        [Fact]
        public void TheFocusIndicatorDrawsInColorsSetAfterItIsMade()
        {
            // The colors are set in the initializer, after the constructor has run, so the drawing
            // must use these colors and not the defaults.
            using (FocusIndicatorControl indicator = new FocusIndicatorControl { BackColor = Color.White, HighColor = Color.Yellow })
            using (Bitmap drawn = new Bitmap(indicator.Width, indicator.Height))
            using (Graphics graphics = Graphics.FromImage(drawn))
            {
                indicator.CurrentAverageSize = 100;
                indicator.CurrentAverageSize = 200;
                // The paint handler is called directly with a Graphics over the bitmap, so the
                // drawn pixels can be read back.
                Click(indicator, "FocusIndicatorControl_Paint", new PaintEventArgs(graphics, indicator.ClientRectangle));

                // Double the first size fills the right half with the high color.
                Assert.Equal(Color.White.ToArgb(), drawn.GetPixel(indicator.Width / 4, indicator.Height / 2).ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), drawn.GetPixel(indicator.Width * 3 / 4, indicator.Height / 2).ToArgb());
            }
        }

        [Fact]
        public void DCIrisCheckShowsAndChangesTheCamerasState()
        {
            Device device = LibraryCamera(2);
            // The iris state is read before the form opens, so the test works whichever way the
            // camera starts and can put it back.
            bool before = ServiceMgr.Instance.DeviceActions.IsDCIrisEnabled(device);
            using (MonitorForm form = new MonitorForm(device, MonitorMode.Monitor))
            {
                MenuItem menu = Get<MenuItem>(form, "menuItemMenu");
                MenuItem iris = Get<MenuItem>(form, "menuItemActivateDCIris");
                RunModal(form, form.ShowDialog, delegate
                {
                    Assert.True(Until(() => menu.Enabled));
                    // The focus indicator is turned on if the settings have it off, so the iris
                    // item is checked while the indicator is visible.
                    if (!ServiceMgr.Instance.ApplicationSettings.ShowFocusIndicator) Click(form, "menuItemFocusIndicator_Click");
                    Assert.True(Get<FocusIndicatorControl>(form, "focusIndicatorControl").Visible);
                    Assert.True(iris.Enabled);
                    Assert.Equal(before, iris.Checked);

                    // The menu being enabled again marks the end of the toggle; the camera must
                    // then report the flipped state.
                    Click(form, "menuItemActivateDCIris_Click");
                    Assert.True(Until(() => menu.Enabled));
                    Assert.Equal(!before, ServiceMgr.Instance.DeviceActions.IsDCIrisEnabled(device));
                    // Back as it was, so that closing does not ask.
                    Click(form, "menuItemActivateDCIris_Click");
                    Assert.True(Until(() => menu.Enabled));
                    Assert.Equal(before, ServiceMgr.Instance.DeviceActions.IsDCIrisEnabled(device));
                });
            }
        }

        /// <summary>
        /// A tap in Ptz mode centres the camera on the frame's pixel drawn under it, scaled to fit
        /// or at actual size: the stand-in camera's log shows the center request it got.
        /// </summary>
        [Fact]
        public void ATapInPtzModeCentresTheCameraOnThePixelTapped()
        {
            // Tapping to centre the camera, as checked here, needs Ptz mode.
            ServiceMgr.Instance.ApplicationSettings.DPadState = DPadState.Ptz;
            using (MonitorForm form = new MonitorForm(LibraryCamera(2), MonitorMode.Monitor))
            {
                CameraControl camera = Get<CameraControl>(form, "cameraControl");
                MenuItem menu = Get<MenuItem>(form, "menuItemMenu");
                RunModal(form, form.ShowDialog, delegate
                {
                    Assert.True(Until(() => camera.IsRunning && menu.Enabled && camera.ImageWidth == 640));
                    // The first pass runs scaled to fit; the click at the end of each pass
                    // switches the mode, so the second pass runs at actual size.
                    if (!camera.ScaleToFit) Click(form, "menuItemScaleToFit_Click");
                    for (int aPass = 0; aPass < 2; aPass++)
                    {
                        Settle();
                        // A tap at the middle of the control should ask for about (320, 240), the
                        // middle of a 640 by 480 frame, with 4 pixels of slack either way.
                        Point aCentre = TapAndReadCenter(camera, camera.Width / 2, camera.Height / 2);
                        Assert.InRange(aCentre.X, 316, 324);
                        Assert.InRange(aCentre.Y, 236, 244);
                        // A tap 20 pixels right of and below the middle must land past 330 and
                        // 250, more than 10 frame pixels from the middle each way, in both modes.
                        Point aRightBelow = TapAndReadCenter(camera, camera.Width / 2 + 20, camera.Height / 2 + 20);
                        Assert.True(aRightBelow.X > 330 && aRightBelow.Y > 250, "center " + aRightBelow);
                        Click(form, "menuItemScaleToFit_Click");
                    }
                });
            }
        }

        /// <summary>
        /// Taps theCamera at (theX, theY) and returns the point the camera was asked to centre on,
        /// read from cam2.log in the MM_RUN_DIR folder. It counts the center= lines first and then
        /// waits for a new one, so a line left by an earlier tap is never read.
        /// </summary>
        private static Point TapAndReadCenter(CameraControl theCamera, int theX, int theY)
        {
            string aLog = System.IO.Path.Combine(Environment.GetEnvironmentVariable("MM_RUN_DIR"), "cam2.log");
            Func<string[]> aRequests = () => System.IO.File.ReadLines(aLog).Where(aLine => aLine.Contains("center=")).ToArray();
            int aCount = aRequests().Length;
            // OnMouseUp is protected, so it is invoked by reflection with a one-click left-button
            // event, as a tap raises.
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(theCamera, new object[] { new MouseEventArgs(MouseButtons.Left, 1, theX, theY, 0) });
            Assert.True(Until(() => aRequests().Length > aCount));
            string aRequest = aRequests().Last();
            // The request must carry the 640 by 480 frame size that its centre refers to.
            Assert.Contains("imagewidth=640&imageheight=480", aRequest);
            // The pattern accepts signed numbers, so a point left of or above the frame is still
            // parsed.
            System.Text.RegularExpressions.Match aPoint = System.Text.RegularExpressions.Regex.Match(aRequest, @"center=(-?\d+),(-?\d+)");
            return new Point(int.Parse(aPoint.Groups[1].Value), int.Parse(aPoint.Groups[2].Value));
        }

        [Fact]
        public void AJobsAnswerAfterTheMonitorHasClosedIsDropped()
        {
            // The variable outlives the using block, so the callbacks below are called on a form
            // that has been closed and disposed.
            MonitorForm form = new MonitorForm(LibraryCamera(1), MonitorMode.Monitor);
            using (form)
            {
                // The form is shown only until its menu is first enabled.
                RunModal(form, form.ShowDialog, () => Assert.True(Until(() => Get<MenuItem>(form, "menuItemMenu").Enabled)));
            }
            // The iris restore that closing starts, and a tap's PTZ job, answer on a worker thread.
            foreach (string aCallback in new[] { "DCIrisJobResult", "PTZJobResult" })
            {
                Exception aFailure = null;
                // Each callback runs on a new thread, as a job's answer does; an exception from
                // the reflected call arrives wrapped in TargetInvocationException, so its inner
                // exception is kept and must be null.
                System.Threading.Thread aWorker = new System.Threading.Thread(delegate()
                {
                    try { typeof(MonitorForm).GetMethod(aCallback, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { true }); }
                    catch (TargetInvocationException anException) { aFailure = anException.InnerException; }
                });
                aWorker.Start();
                // Until is asserted true, so a worker that is still running when Until gives up
                // fails the test.
                Assert.True(Until(() => !aWorker.IsAlive));
                Assert.Null(aFailure);
            }
        }
    }
}
