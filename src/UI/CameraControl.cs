using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using MobileMonitor.Process;
using MobileMonitor.Settings;
using MobileMonitor.Network;
using System.Net;
using Timer = System.Threading.Timer;

namespace MobileMonitor.UI
{
	/// <summary>
	/// Shows the mjpeg video stream from an ip camera, video server, or network video recorder.
	/// Use low resolutions and frame rates over slow connections to minimize lag.
	/// </summary>
	public class CameraControl : UserControl
	{
		#region Members

		private MJPEGStreamReader		myReader;
		private Timer					myFrameTimer;

		private Action<Bitmap>			myPainter;

		private Graphics				myGraphics;
		private SolidBrush				myBlackBrush;
		private SolidBrush				myWhiteBrush;

		private Boolean					myScaleToFit;
		private Boolean					myAllowMagnification;

		private Int32?					myXPosition;
		private Int32?					myYPosition;

		/// <summary>
		/// The part of the frame that the last paint drew, and where it drew it in the control's
		/// bitmap; ToImagePoint turns a tap back into the frame's own pixels through them.
		/// </summary>
		private Rectangle				myDrawnSource;
		private Rectangle				myDrawnDestination;

		/// <summary>
		/// Volatile because it is set from the UI thread and property setters, and read and cleared
		/// in PaintBitmap.
		/// </summary>
		private volatile Boolean		myClearAll;

		private Boolean					imageMoving;
		private Boolean					mouseDown;
		private Point					mousePosition;

		private Boolean					showDPadImage;
		private DPadState				myDPadState;

		private Timer					navigationWinTimer;
		private Timer					dPadImageTimer;

		private Boolean					isFirstFrameFail;

		private System.ComponentModel.IContainer components;
		#endregion Members

		#region Events

		public event EventHandler<CameraStateEventArgs> CameraStateChanged;

		#endregion Events

		#region Construction

		/// <summary>
		/// Constructs a standard control.
		/// </summary>
		public CameraControl()
		{
			InitializeComponent();

			// Graphics created here, and again on resize, and reused for every frame, so painting
			// bypasses OnPaint; it must be disposed with the control.
			myGraphics      = this.CreateGraphics();
			myReader        = new MJPEGStreamReader();

			myReader.StreamStateChanged += MJPEGStreamReader_StreamStateChanged;

			myPainter       = PaintBitmap;

			// Fires once immediately with an infinite period; UpdateFrame re-arms it itself, and
			// Start re-arms it at the stream rate.
			myFrameTimer    = new Timer(UpdateFrame, null, 0, Timeout.Infinite);
			navigationWinTimer = new Timer(HideNavigationWindow, null, Timeout.Infinite, Timeout.Infinite);
			dPadImageTimer  = new Timer(HideDPadImage, null, Timeout.Infinite, Timeout.Infinite);

			myScaleToFit    = true;
			myDrawnSource   = new Rectangle(0, 0, 1, 1);
			myDrawnDestination = new Rectangle(0, 0, 1, 1);
			IsChangingCamera = true;

			OnscreenText     = String.Empty;
			DisconnectedMessage = Properties.Resources.CameraControl_Disconnected;

			isFirstFrameFail = true;

			myBlackBrush    = new SolidBrush(Color.Black);
			myWhiteBrush    = new SolidBrush(Color.White);
		}

		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				// The reader's worker and connection outlive the control unless stopped here.
				myReader.StreamStateChanged -= MJPEGStreamReader_StreamStateChanged;
				myReader.Stop();

				if (myFrameTimer != null)
				{
					myFrameTimer.Dispose();
					myFrameTimer = null;
				}

				if (navigationWinTimer != null)
				{
					navigationWinTimer.Dispose();
					navigationWinTimer = null;
				}

				if (dPadImageTimer != null)
				{
					dPadImageTimer.Dispose();
					dPadImageTimer = null;
				}

				if (myGraphics != null)
				{
					myGraphics.Dispose();
					myGraphics = null;
				}

				if (myBlackBrush != null)
				{
					myBlackBrush.Dispose();
					myBlackBrush = null;
				}

				if (myWhiteBrush != null)
				{
					myWhiteBrush.Dispose();
					myWhiteBrush = null;
				}

				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleMode = AutoScaleMode.None;
			this.Name = "CameraControl";
			this.MouseMove += new MouseEventHandler(CameraControl_MouseMove);
			this.MouseDown += new MouseEventHandler(CameraControl_MouseDown);
			this.Resize += new EventHandler(CameraControl_Resize);
			this.MouseUp += new MouseEventHandler(CameraControl_MouseUp);
			this.ResumeLayout(false);
		}

		#endregion Construction

		#region Control Methods

		/// <summary>
		/// Opens the connection to and begins processing the stream until stopped.
		/// </summary>
		public Boolean Start()
		{
			ClearImage();

			if (myReader.Start())
			{
				myClearAll = true;
				IsChangingCamera = false;
				// Timer delay derived from FPS: 1000/25 gives a 40 ms gap between frame reads; an FPS
				// of zero or less is read as one frame a second.
				myFrameTimer.Change(1000/Math.Max(1, myReader.FPS), Timeout.Infinite);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Closes the network connection to the stream.
		/// </summary>
		public void Stop()
		{
			myReader.Stop();
		}

		public void DisplayDPadStateImage()
		{
			showDPadImage = true;

			// Shows the direction-pad state for up to 2.5 s unless a frame shows it sooner.
			dPadImageTimer.Change(2500, Timeout.Infinite);
		}

		/// <summary>
		/// Gets the pixel of the frame that the last paint drew at a point of the control. The
		/// frame's bitmap is drawn at 1,1, inside the control's border.
		/// </summary>
		public Point ToImagePoint(Point thePoint)
		{
			return new Point(
				myDrawnSource.X + (thePoint.X - 1 - myDrawnDestination.X) * myDrawnSource.Width / myDrawnDestination.Width,
				myDrawnSource.Y + (thePoint.Y - 1 - myDrawnDestination.Y) * myDrawnSource.Height / myDrawnDestination.Height);
		}

		public void MoveImage(Int32 stepX, Int32 stepY)
		{
			// Panning only applies to unscaled images after the first frame has set a position,
			// and not while taps are used for point-to-view.
			if ((!myScaleToFit) && (myXPosition.HasValue == true) && (myYPosition.HasValue == true) && (!PtzClickInPicture))
			{
				imageMoving = true;

				myXPosition = myXPosition + stepX;

				// Only the lower bound is clamped here; PaintBitmap pulls the position back within
				// the image on the next frame.
				if (myXPosition < 0)
				{
					myXPosition = 0;
				}

				myYPosition = myYPosition + stepY;

				if (myYPosition < 0)
				{
					myYPosition = 0;
				}

				// Keeps the overview window visible for 900 ms after the last move; each move
				// restarts the countdown.
				navigationWinTimer.Change(900, Timeout.Infinite);
			}
		}
		#endregion Control Methods

		#region Properties

		public Boolean IsChangingCamera { get; set; }

		/// <summary>
		/// Gets or sets the text that appears in the corner of the screen.
		/// </summary>
		public String OnscreenText { get; set; }

		/// <summary>
		/// Click in image for point to view
		/// </summary>
		public Boolean PtzClickInPicture { get; set; }

		/// <summary>
		/// Gets the actual resolution of the reading image width.
		/// </summary>
		public Int32 ImageWidth { get; private set; }

		/// <summary>
		/// Gets the actual resolution of the reading image height.
		/// </summary>
		public Int32 ImageHeight { get; private set; }

		public DPadState DPadState
		{
			get { return myDPadState; }
			set
			{
				// Assigning the same state does not redisplay the text.
				if (myDPadState != value)
				{
					myDPadState = value;
					 
					DisplayDPadStateImage();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text drawn when the-video stream is disconnected.
		/// If null then nothing is drawn.
		/// </summary>
		public String DisconnectedMessage { get; set; }

		/// <summary>
		/// Gets or sets whether full scale images smaller than the display can be magnified.
		/// </summary>
		public Boolean AllowMagnification
		{
			get { return myAllowMagnification; }
			set
			{
				if (myAllowMagnification != value)
				{
					myAllowMagnification = value;
					myClearAll = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the image should be scaled to fit or displayed in whole.
		/// Whole requires clipping and panning.
		/// </summary>
		public Boolean ScaleToFit
		{
			get { return myScaleToFit; }
			set
			{
				if (myScaleToFit != value)
				{
					myScaleToFit = value;

					if (!myScaleToFit)
					{
						myXPosition = null;
						myYPosition = null;
					}

					myClearAll = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the timestamp will be overlaid in the top left corner on the image.
		/// </summary>
		public Boolean HideOverlay
		{
			get { return myReader.HideOverlay; }
			set { myReader.HideOverlay = value; }
		}

		/// <summary>
		/// Gets or sets the desired fps of the stream.
		/// This may be ignored if the device does not support MJPEG streaming or changing this parameter.
		/// </summary>
		public Int32 Fps
		{
			get { return myReader.FPS; }
			set { myReader.FPS = value; }
		}

		/// <summary>
		/// Gets or sets the desired resolution of the stream.
		/// This may be ignored if the device does not support MJPEG streaming or changing this parameter.
		/// </summary>
		public String Resolution
		{
			get { return myReader.Resolution; }
			set { myReader.Resolution = value; }
		}

		/// <summary>
		/// Gets or sets the desired rotation of the stream.
		/// This may be ignored if the device does not support MJPEG streaming or changing this parameter.
		/// </summary>
		public String Rotation
		{
			get { return myReader.Rotation; }
			set { myReader.Rotation = value; }
		}

		/// <summary>
		/// Gets or sets the desired channel of the stream.
		/// This may be ignored if the device does not support MJPEG streaming or changing this parameter.
		/// </summary>
		public String Channel
		{
			get { return myReader.Channel; }
			set { myReader.Channel = value; }
		}

		/// <summary>
		/// Gets or sets the desired compression of the stream.
		/// This may be ignored if the device does not support MJPEG streaming or changing this parameter.
		/// </summary>
		public String Compression
		{
			get { return myReader.Compression; }
			set { myReader.Compression = value; }
		}

		/// <summary>
		/// Gets or sets the IP address of the webcam or network video recorder.
		/// </summary>
		public String Address
		{
			get { return myReader.Address; }
			set { myReader.Address = value; }
		}

		/// <summary>
		/// Gets or sets the port for webcam or network video recorder.
		/// </summary>
		public Int32 Port
		{
			get { return myReader.Port; }
			set { myReader.Port = value; }
		}

		/// <summary>
		/// Gets or sets the username and password used to authenticate the stream.
		/// </summary>
		public NetworkCredential Credentials
		{
			get { return myReader.Credentials; }
			set { myReader.Credentials = value; }
		}

		/// <summary>
		/// Gets whether the control is currently attempting to connect to the video source.
		/// </summary>
		public Boolean IsRunning
		{
			get { return myReader.IsRunning; }
		}

		/// <summary>
		/// Gets the average size of frames.
		/// </summary>
		public Int32 AverageFrameSize
		{
			get { return myReader.GetAverageFrameSize(); }
		}

		#endregion Properties

		#region UI Event Handlers

		private void MJPEGStreamReader_StreamStateChanged(Object sender, StreamStateEventArgs e)
		{
			if (e.State == StreamState.Disconnected)
			{
				ClearImage();
			}

			if (CameraStateChanged != null)
			{
				// The stream state is cast directly to a camera state, so both enums must keep
				// matching values.
				CameraStateChanged(this, new CameraStateEventArgs((CameraState)e.State));
			}
		}

		/// <summary>
		/// Timer callback on a pool thread: each run re-arms a single one-shot delay of 1000/FPS
		/// ms, so frames never overlap even when painting is slow. At 10 fps the next frame is read
		/// 100 ms after this one finishes.
		/// </summary>
		private void UpdateFrame(Object theState)
		{
			try
			{
				if (myReader.IsRunning)
				{
					Bitmap aImage = myReader.GetCurrentFrame();
					if (aImage != null)
					{
						isFirstFrameFail = true;

						//paint the image.
						PaintBitmap(aImage);
						aImage.Dispose();
					}
					else if (isFirstFrameFail)
					{
						isFirstFrameFail = false;

						ClearImage();
					}
				}

				// Re-arming happens even when the reader is stopped, so polling continues until
				// the timer is disposed. An FPS of zero or less polls once a second, as in Start.
				myFrameTimer.Change(1000/Math.Max(1, myReader.FPS), Timeout.Infinite);
			}
			catch(NullReferenceException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		/// <summary>
		/// Marshals to the UI thread, because it is also called from the reader's state event and
		/// the frame timer.
		/// </summary>
		private void ClearImage()
		{
			if (this.InvokeRequired)
			{
				Invoke(new Action(ClearImage));
				return;
			}

			myGraphics.FillRectangle(myBlackBrush, 0, 0, Width, Height);

			// The disconnected notice is suppressed while a camera change is in progress, so a
			// deliberate switch does not flash it.
			if (!myReader.IsRunning && !IsChangingCamera && DisconnectedMessage != null)
				myGraphics.DrawString(DisconnectedMessage, this.Font, myWhiteBrush, 1, 1);
		}

		/// <summary>
		/// Composes each frame into an off-screen bitmap the size of the control and then draws it
		/// in one call, so the screen is not seen half drawn.
		/// </summary>
		private void PaintBitmap(Bitmap theImage)
		{
			try
			{			
				if (this.InvokeRequired)
				{
					Invoke(myPainter, theImage);

					return;
				}

				if (myClearAll)
				{
					myGraphics.FillRectangle(myBlackBrush, this.ClientRectangle);
					myClearAll = false;
				}				

				ImageWidth = theImage.Width;
				ImageHeight = theImage.Height;

				if (myScaleToFit)
				{
					Double aScale = 1;

					// Images that already fit are shown at native size unless magnification is
					// allowed.
					if (theImage.Width > Width || theImage.Height > Height || myAllowMagnification)
					{
						// The side with the smaller ratio of control to image sets the scale, so the
						// whole image fits. Example: a 640x480 image on a 240x320 control gives
						// 240/640 = 0.375, drawn as 240x180 and centred at y = 70.
						if ((Double)Width / theImage.Width < (Double)Height / theImage.Height)
						{
							aScale = (Double)Width / theImage.Width;
						}
						else
						{
							aScale = (Double)Height / theImage.Height;
						}
					}

					Int32 aDrawWidth  = (Int32)(theImage.Width  * aScale);
					Int32 aDrawHeight = (Int32)(theImage.Height * aScale);

					// Centres the drawn image; a negative offset means the image overflows the
					// control on that side.
					Int32 aX = Width/2 - aDrawWidth /2;
					Int32 aY = Height/2 - aDrawHeight /2;

					myDrawnSource      = new Rectangle(0, 0, theImage.Width, theImage.Height);
					myDrawnDestination = new Rectangle(aX, aY, aDrawWidth, aDrawHeight);

					using (Bitmap anImage = new Bitmap(Width, Height))
					using (Graphics aGraphics = Graphics.FromImage(anImage))
					{
						aGraphics.FillRectangle(myBlackBrush, 0, 0, Width, Height);
						aGraphics.DrawImage(theImage, myDrawnDestination, myDrawnSource, GraphicsUnit.Pixel);						
						myGraphics.DrawImage(anImage, 1, 1);
					}	
				}
				else
				{
					// The visible area is the smaller of control and image, so a small image is
					// centred rather than panned.
					Int32 aImageWidth  = Math.Min(Width,  theImage.Width);
					Int32 aImageHeight = Math.Min(Height, theImage.Height);

					Int32 aX = Width/2 - aImageWidth /2;
					Int32 aY = Height/2 - aImageHeight /2;

					// The first unscaled frame centres the view: a 640x480 image on a 240x320
					// control starts at (200, 80).
					if (!myXPosition.HasValue || !myYPosition.HasValue)
					{
						myXPosition = (theImage.Width/2) - (Width/2);
						myYPosition = (theImage.Height/2) - (Height/2);

						if (myXPosition < 0)
						{
							myXPosition = 0;
						}

						if (myYPosition < 0)
						{
							myYPosition = 0;
						}
					}

					// Upper clamp runs on every frame because MoveImage and mouse-up only clamp at
					// zero.
					if (myXPosition + aImageWidth > theImage.Width)
					{
						myXPosition = theImage.Width - aImageWidth;
					}
					if (myYPosition + aImageHeight > theImage.Height)
					{
						myYPosition = theImage.Height - aImageHeight;
					}

					Rectangle aSourceRect      = new Rectangle((Int32)myXPosition, (Int32)myYPosition, aImageWidth, aImageHeight);
					Rectangle aDestinationRect = new Rectangle(aX, aY, aImageWidth, aImageHeight);

					myDrawnSource      = aSourceRect;
					myDrawnDestination = aDestinationRect;

					// The overview is drawn into the source frame before it is copied out, so it
					// appears inside the visible area.
					if (mouseDown || imageMoving)
					{
						PaintNavigationRect(theImage);
					}

					using (Bitmap anImage = new Bitmap(Width, Height))
					using (Graphics aGraphics = Graphics.FromImage(anImage))
					{
						aGraphics.FillRectangle(myBlackBrush, 0, 0, Width, Height);
						aGraphics.DrawImage(theImage, aDestinationRect, aSourceRect, GraphicsUnit.Pixel);
						myGraphics.DrawImage(anImage, 1, 1);
					}	
				}

				if (!myReader.IsRunning && !IsChangingCamera && DisconnectedMessage != null)
				{
					myGraphics.DrawString(DisconnectedMessage, this.Font, myWhiteBrush, 1, 1);
				}
	
				if (showDPadImage)
				{
					PaintDPadText(theImage);
				}
			}
			catch(NullReferenceException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			catch (ArgumentNullException)
			{
				// A frame painted after the control was disposed meets its released brushes.
			}
		}

		private void PaintNavigationRect(Bitmap image)
		{
			using (Graphics aGraphics = Graphics.FromImage(image))
			{
				Int32 aTargetHeight  = Height / 6;
				// The overview is one sixth of the control height, with width keeping the image's
				// aspect ratio, placed 10 px in from the top right of the visible area.
				Int32 aTargetWidth   = (Int32)((Single)aTargetHeight * image.Width / image.Height);
				Int32 aTargetX		 = (Int32)(myXPosition + Width - aTargetWidth - 10);
				Int32 aTargetY		 = (Int32)(myYPosition + 10);
				Rectangle aTargetRect = new Rectangle(aTargetX, aTargetY, aTargetWidth, aTargetHeight);  
				Rectangle aSourceRect = new Rectangle(0, 0, image.Width, image.Height);

				aGraphics.DrawImage(image, aTargetRect, aSourceRect, GraphicsUnit.Pixel);

				using (Pen aPen = new Pen(Color.DarkGray, 4))
				{
					aGraphics.DrawRectangle(aPen, aTargetRect);
				}

				// The red rectangle shows the visible part of the image inside the overview, kept
				// within the overview's bounds.
				Int32 aRectHeight	 = (Int32)((Single)aTargetHeight * Height / image.Height) + 1;
				Int32 aRectWidth	 = (Int32)((Single)aTargetWidth * Width / image.Width);
				if (aRectHeight > aTargetHeight)
				{
					aRectHeight = aTargetHeight;
				}

				// The offset is scaled from the image to the overview, as the image is.
				Int32 aRectX		 = (Int32)(aTargetX + myXPosition * aTargetWidth / image.Width);
				if (aRectX + aRectWidth >= aTargetX + aTargetWidth)
				{
					aRectX = aTargetX + aTargetWidth - aRectWidth;
				}

				Int32 aRectY		 = (Int32)(aTargetY + myYPosition * aTargetHeight / image.Height);
				if (aRectY + aRectHeight >= aTargetY + aTargetHeight)
				{
					aRectY = aTargetY + aTargetHeight - aRectHeight;
				}

				Rectangle aRect = new Rectangle(aRectX, aRectY, aRectWidth, aRectHeight);
				using (Pen aPen = new Pen(Color.Red, 2))
				{
					aGraphics.DrawRectangle(aPen, aRect);
				}
			}
		}

		private void PaintDPadText(Bitmap image)
		{
			using (Graphics aGraphics = Graphics.FromImage(image))
			{
				// The direction-pad text is shown for a single frame after the flag is set, then
				// hidden.
				HideDPadImage(null);

				myGraphics.DrawString(Utils.DPadStateToString(DPadState), Font, myWhiteBrush, 1, 50);
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// The D-pad's arrow keys go on to the form's KeyDown, as on the device, instead of
			// moving the focus.
			return (keyData >= Keys.Left && keyData <= Keys.Down) || base.IsInputKey(keyData);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			using (Pen aPen = new Pen(Color.DarkGray))
			{
				e.Graphics.DrawRectangle(aPen, this.ClientRectangle);
			}
		}

		#endregion UI Event Handlers

		#region Control Events

		private void CameraControl_MouseDown(object sender, MouseEventArgs e)
		{
			mouseDown = true;

			mousePosition = new Point(e.X, e.Y);
		}

		private void CameraControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (!PtzClickInPicture)
			{
				imageMoving = true;

				if ((!myScaleToFit) && (myXPosition.HasValue == true) && (myYPosition.HasValue == true) && mouseDown)
				{
					MoveImage(e.X - mousePosition.X, e.Y - mousePosition.Y);
					mousePosition = new Point(e.X, e.Y);	
				}
			}
		}

		private void CameraControl_MouseUp(object sender, MouseEventArgs e)
		{
			mouseDown = false;

			imageMoving = false;

			// Releasing the pointer recentres the view on the release point; e.g. on a 240-wide
			// control, a release at x = 200 moves the view right by 80.
			if ((!myScaleToFit) && (myXPosition.HasValue == true) && (myYPosition.HasValue == true))
			{
				// Set again so the overview stays up for the 900 ms grace period after release.
				imageMoving = true;

				if (e.X < Width / 2)
				{
					myXPosition = myXPosition - (Width / 2 - e.X);

					if (myXPosition < 0)
					{
						myXPosition = 0;
					}
				}
				else
				{
					myXPosition = myXPosition + (e.X - Width / 2);
				}
		

				if (e.Y < Height / 2)
				{
					myYPosition = myYPosition - (Height / 2 - e.Y);

					if (myYPosition < 0)
					{
						myYPosition = 0;
					}
				}
				else
				{
					myYPosition = myYPosition + (e.Y - Height / 2);
				}

				navigationWinTimer.Change(900, Timeout.Infinite);
			}
		}

		#endregion Control Events

		#region Timer Events

		private void HideNavigationWindow(Object state)
		{
			imageMoving = false;
		}

		private void HideDPadImage(Object state)
		{
			showDPadImage = false;
		}

		#endregion Timer Events

		private void CameraControl_Resize(object sender, EventArgs e)
		{
			// A resize leaves old pixels outside the new image area, so the next frame clears the
			// whole control first.
			myClearAll = true;

			// The Graphics made at construction only covers the control's size then, so a new one
			// is made for the new size.
			if (myGraphics != null)
			{
				myGraphics.Dispose();
				myGraphics = this.CreateGraphics();
			}
		}
	}

	public class CameraStateEventArgs : EventArgs
	{
		public CameraState State { get; private set; }

		public CameraStateEventArgs(CameraState state)
		{
			State = state;
		}
	}
}
