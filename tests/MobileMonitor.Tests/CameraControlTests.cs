/*
 * Tests of CameraControl. Two tests run it against a loopback TCP server that answers one request
 * with an HTTP multipart head and one 320x240 JPEG part, then closes the connection after a
 * second. The other two reach the private myGraphics field and PaintBitmap method by reflection:
 * one checks how a frame is fitted to the control, the other that painting after Dispose raises
 * nothing. ServeOneFrameThenClose accepts exactly one client, so each test that uses it starts its
 * own listener.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MobileMonitor.UI;
using Xunit;
using static MobileMonitor.Tests.FormDriver;

namespace MobileMonitor.Tests
{
    public class CameraControlTests
    {
        /// <summary>
        /// A camera that stops sending (here: one frame, then the connection closes) shows the
        /// disconnected message, which needs the stream no longer running when the state
        /// changes, and its reader ends, so that a new Start is the only reader of the stream.
        /// </summary>
        [Fact]
        public void ADroppedStreamIsReportedAsNotRunningAndItsReaderEnds()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for
            // camera.Port.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            // A background thread, so a server still blocked in AcceptTcpClient cannot keep the
            // test process alive.
            Thread serving = new Thread(() => ServeOneFrameThenClose(server)) { IsBackground = true };
            serving.Start();

            using (Form form = new Form())
            using (CameraControl camera = new CameraControl())
            {
                form.Controls.Add(camera);
                // Showing the form creates the form's and the control's window handles before the
                // stream starts.
                form.Show();
                List<string> states = new List<string>();
                // Each state is recorded with " running" appended while IsRunning is true, so the
                // string also records IsRunning at the moment of each change; the lock is there
                // because the events come from two threads.
                camera.CameraStateChanged += (sender, e) => { lock (states) states.Add(e.State + (camera.IsRunning ? " running" : "")); };
                camera.Address = "127.0.0.1";
                camera.Port = ((IPEndPoint)server.LocalEndpoint).Port;
                camera.Credentials = new NetworkCredential("root", "pass");

                Assert.True(camera.Start());
                // The worker's Stopped and the timeout's Disconnected come from two threads.
                Assert.True(Until(() => { lock (states) return states.Count == 3; }, 8000), "states: " + string.Join(", ", states));
                // Sorted because the two threads' order is not fixed. "Disconnected" and "Stopped"
                // carry no " running", so the stream had already stopped when each was raised.
                lock (states) Assert.Equal(new[] { "Disconnected", "Playing running", "Stopped" }, states.OrderBy(state => state));
                // 320 is the width of the one JPEG the server sends.
                Assert.Equal(320, camera.ImageWidth);
            }
            server.Stop();
        }

        /// <summary>
        /// A frame rate of zero still shows frames (one a second), and disposing the control
        /// ends its stream.
        /// </summary>
        [Fact]
        public void AZeroFrameRateStillShowsFramesAndDisposingTheControlEndsTheStream()
        {
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            new Thread(() => ServeOneFrameThenClose(server)) { IsBackground = true }.Start();

            using (Form form = new Form())
            {
                // Fps is set to 0 before Start, so the stream is requested at a rate of zero.
                CameraControl camera = new CameraControl { Address = "127.0.0.1", Port = ((IPEndPoint)server.LocalEndpoint).Port, Fps = 0 };
                form.Controls.Add(camera);
                form.Show();
                Assert.True(camera.Start());
                // The single frame must arrive within 2.5 seconds, which allows for the
                // one-a-second rate.
                Assert.True(Until(() => camera.ImageWidth == 320, 2500));

                // Disposed directly rather than by a using block, so IsRunning can still be read
                // on the disposed control.
                camera.Dispose();
                Assert.False(camera.IsRunning);
            }
            server.Stop();
        }

        [Fact]
        public void AWideImageIsScaledToFitWholeOnALandscapeControl()
        {
            using (CameraControl camera = new CameraControl { Size = new Size(300, 250) })
            using (Bitmap screen = new Bitmap(302, 252))
            using (Bitmap frame = new Bitmap(640, 360))
            {
                using (Graphics graphics = Graphics.FromImage(frame)) graphics.Clear(Color.White);
                // This replaces the control's Graphics with one on the screen bitmap, so whatever
                // PaintBitmap draws can be read back as pixels.
                typeof(CameraControl).GetField("myGraphics", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(camera, Graphics.FromImage(screen));
                typeof(CameraControl).GetMethod("PaintBitmap", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(camera, new object[] { frame });

                // 640x360 fitted to the width is 300x168, with black bands above and below it.
                Assert.Equal(Color.Black.ToArgb(), screen.GetPixel(150, 20).ToArgb());
                // 640x360 scaled to a width of 300 is 300x168.75, drawn 168 high. If the 82 spare
                // rows of the 250-high control are split evenly (41 each), row 20 lies in the top
                // band and row 125 lies inside the white image.
                Assert.Equal(Color.White.ToArgb(), screen.GetPixel(150, 125).ToArgb());
            }
        }

        [Fact]
        public void AFrameThatArrivesAfterTheControlIsDisposedIsDropped()
        {
            // The control is disposed before any frame arrives. The test passes if the reflected
            // PaintBitmap call raises nothing, because an exception would reach the test as a
            // TargetInvocationException.
            CameraControl camera = new CameraControl();
            camera.Dispose();
            using (Bitmap frame = new Bitmap(320, 240))
            {
                typeof(CameraControl).GetMethod("PaintBitmap", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(camera, new object[] { frame });
            }
        }

        /// <summary>
        /// Serves a single client: it reads the request head, sends a multipart reply head and one
        /// JPEG part with its Content-Length and no closing boundary, then holds the connection for
        /// a second before closing it.
        /// </summary>
        private static void ServeOneFrameThenClose(TcpListener theServer)
        {
            byte[] aJpeg;
            using (Bitmap anImage = new Bitmap(320, 240))
            using (MemoryStream aStream = new MemoryStream())
            {
                // A real JPEG, so the control can decode it and report its 320-pixel width.
                anImage.Save(aStream, ImageFormat.Jpeg);
                aJpeg = aStream.ToArray();
            }
            using (TcpClient aClient = theServer.AcceptTcpClient())
            using (NetworkStream aStream = aClient.GetStream())
            {
                // The request head ends with a blank line.
                string aHead = "";
                while (!aHead.EndsWith("\r\n\r\n")) aHead += (char)aStream.ReadByte();
                // The boundary named "frame" in the Content-Type is the one that opens the single
                // part.
                byte[] aReply = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: multipart/x-mixed-replace; boundary=frame\r\n\r\n" +
                    "--frame\r\nContent-Type: image/jpeg\r\nContent-Length: " + aJpeg.Length + "\r\n\r\n");
                aStream.Write(aReply, 0, aReply.Length);
                aStream.Write(aJpeg, 0, aJpeg.Length);
                aStream.Flush();
                // This keeps the connection open for a second after the frame; leaving the using
                // block then closes it, and that drop is what the first test waits for.
                Thread.Sleep(1000);
            }
        }
    }
}
