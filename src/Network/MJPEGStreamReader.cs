using System;
using System.IO;
using System.Net;
using System.Drawing;
using System.Threading;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace MobileMonitor.Network {
	/// <summary>
	/// A stateful reader for the MJPEG video stream.
	/// -
	/// Note: This class expects that multiple clients are using one instance at a time so some operations are surrounded with locks.
	/// Also this class targets as specific version of the Axis camera that supports http streaming so provided URL is accordingly structured.
	/// </summary>
	class MJPEGStreamReader {
		#region -	Static Constants	-
		/// <summary>Timeout period in milliseconds to wait for new content before declaring timeout exception.</summary>
		private const int WebRequest_Timeout = 12000;
		//
		/// <summary>Maximum period in milliseconds to wait for one frame.</summary>
		private const int ReadFrame_Timeout = 3000;
		//
		/// <summary>Maximum period in milliseconds to wait for worker thread to stop when closing the stream.</summary>
		private const int Stop_Timeout = 5000;
		//
		/// <summary>Content-Length indicator in the HTTP response.</summary>
		private const string Stream_ContentLength = "Content-Length: ";
		//
		/// <summary>Double new line indicating the start of JPEG image data.</summary>
		private const string Stream_ImageStart = "\r\n\r\n";
		//
		/// <summary>Initial buffer size when reading new frame.</summary>
		private const int Stream_BufferSize = 512;
		//
		/// <summary>Number of frame samples to save from which average will be calculated.</summary>
		private const int FrameSampleCount = 10;
		#endregion

		#region -	Member Variables	-
		/// <summary>URI of the video stream.</summary>
		private string myAddress;
		//
		/// <summary>Video resolution. Possible values WIDTHxHEIGHT. E.g. 640x480.</summary>
		private string myResolution;
		//
		/// <summary>Video rotation.</summary>
		private string myRotation;
		//
		/// <summary>Video channel.</summary>
		private string myChannel;
		//
		/// <summary>The compression.</summary>
		private string myCompression;
		//
		/// <summary>Port address of the device.</summary>
		private int myPort;
		//
		/// <summary>Network credentials which should be used when requesting stream.</summary>
		private NetworkCredential myCredentials;
		//
		/// <summary>FPS count at which stream should be read.</summary>
		private int myFPS;
		//
		/// <summary>Flag when stream is running. Accessed by multiple threads.</summary>
		private volatile bool myIsRunning;
		//
		/// <summary>Should the image overlay be hidden and not received.</summary>
		private bool myHideOverlay;
		//
		/// <summary>Video stream request.</summary>
		private WebResponse myConnection;
		//
		/// <summary>Network video stream.</summary>
		private Stream myVideoStream;
		//
		/// <summary>Buffers of the frame that is being read, has been read and is in process of being accessed.</summary>
		private List<FrameBuffer> myReadFrames;
		//
		/// <summary>Sizes of individually read frames used to calculate average stream speed.</summary>
		private LinkedList<int> myFrameSamples;
		//
		/// <summary>Event which is signaled when worker thread has ended its lifetime.</summary>
		private ManualResetEvent myStoppedEvent;
		#endregion

		#region -	Events	-
		/// <summary>An event which triggers when stream state changes.</summary>
		public event EventHandler<StreamStateEventArgs> StreamStateChanged;
		#endregion

		#region -	Variable members	-
		/// <summary>Video compression. Possible values integers in the range 0-100. Default "30".</summary>
		public string Compression {
			set { myCompression = value; }
			get { return myCompression; }
		}

		/// <summary>Video channel. Not very clear what is it. Default is "1"</summary>
		public string Channel {
			set { myChannel = value; }
			get { return myChannel; }
		}

		/// <summary>Video rotation by which image should be rotated. Possible values are "90" and "-90". Default "-1" (no rotation).</summary>
		public string Rotation {
			set { myRotation = value; }
			get { return myRotation; }
		}

		/// <summary>Can be set to true to hide the text overlay on the image. Default false.</summary>
		public Boolean HideOverlay {
			set { myHideOverlay = value; }
			get { return myHideOverlay; }
		}

		/// <summary>The FPS at which stream should be acquired. Default "5".</summary>
		public int FPS {
			set { myFPS = value; }
			get { return myFPS; }
		}

		/// <summary>Video desired resolution. Default "640x480" or "no change" for non VGA cameras.</summary>
		public string Resolution {
			set { myResolution = value; }
			get { return myResolution; }
		}

		/// <summary>Url Address of the device.</summary>
		public string Address {
			set { myAddress = value; }
			get { return myAddress; }
		}

		/// <summary>Port address of the device. Default "80".</summary>
		public int Port {
			set { myPort = value; }
			get { return myPort; }
		}

		/// <summary>Network credentials which should be used when requesting stream.</summary>
		public NetworkCredential Credentials {
			set { myCredentials = value; }
			get { return myCredentials; }
		}

		/// <summary>Flag if stream is running.</summary>
		public Boolean IsRunning {
			get { return myIsRunning; }
		}
		#endregion

		#region -	Setup	-
		/// <summary>Default constructor.</summary>
		public MJPEGStreamReader() {
			// Set default values
			myIsRunning = false;
			myHideOverlay = false;
			myResolution = null;
			myFPS = 5;
			myPort = 80;

			// Create instances of the reusable and unchanging objects
			myStoppedEvent = new ManualResetEvent(true);
			myReadFrames = new List<FrameBuffer>();
			this.ResetFrameBuffer();
			myFrameSamples = new LinkedList<int>();
		}

		/// <summary>Resets the frame buffer.</summary>
		private void ResetFrameBuffer() {
			// The pool always holds three buffers: index 0 is the oldest and is refilled next by
			// the reader, the last index is the newest frame handed to GetCurrentFrame. The reader
			// and the reader of frames each take one out at a time, so three keep one free for
			// each side.
			lock (myReadFrames) {
				myReadFrames.Clear();
				myReadFrames.Add(new FrameBuffer());
				myReadFrames.Add(new FrameBuffer());
				myReadFrames.Add(new FrameBuffer());
			}
		}

		/// <summary>Creates the video stream URL.</summary>
		/// <returns>The video stream URL.</returns>
		public string CreateURL() {
			// Resolution, compression and channel are always appended, even when null; a null
			// value is formatted as an empty string, giving for example "&resolution=" in the
			// query.
			String aURL = String.Format(CultureInfo.InvariantCulture,
				HttpAPI.VideoCGI,
				myAddress, myPort.ToString(CultureInfo.InvariantCulture), myFPS.ToString(CultureInfo.InvariantCulture));

			if (myHideOverlay) {
				aURL = aURL + HttpAPI.VideoCGI_HideOverlay;
			}
			aURL = aURL + String.Format(CultureInfo.InvariantCulture,
				HttpAPI.VideoCGI_Resolution, myResolution);

			// Rotation is left out only when it equals the CameraSetting resource string, so the
			// camera keeps its own rotation in that case.
			if (myRotation != Properties.Resources.CameraSetting) {
				aURL = aURL + String.Format(CultureInfo.InvariantCulture,
				HttpAPI.VideoCGI_Rotation, myRotation);
			}

			aURL = aURL + String.Format(CultureInfo.InvariantCulture,
				HttpAPI.VideoCGI_Compression, myCompression);

			aURL = aURL + String.Format(CultureInfo.InvariantCulture, HttpAPI.VideoCGI_Channel, myChannel);
			
			return aURL;
		}
		#endregion

		#region -	Public methods	-
		/// <summary>Starts the video stream.</summary>
		/// <returns>True if not already running and if not error occured during stream initialization.</returns>
		public Boolean Start() {
			// Locking on the instance keeps Start and Stop from interleaving; both also touch the
			// stream and connection fields used by the worker thread.
			lock (this) {
				// If already runing return true
				if (myIsRunning) return true;

				// Clear last frames speeds
				lock (myFrameSamples) {
					myFrameSamples.Clear();
				}

				// Make URL from URL prefix and add additionl settings
				String aURL = this.CreateURL();

				// Try to start the stream read
				try {
					// Create a request and set timeout and proper credentials
					WebRequest aRequest = WebRequest.Create(aURL);
					aRequest.Timeout = WebRequest_Timeout;
					aRequest.Credentials = myCredentials;

					// Get response and readable stream
					myConnection = aRequest.GetResponse();
					myVideoStream = myConnection.GetResponseStream();
					// The flag is set before the worker starts so that its main loop does not exit
					// at once.
					myIsRunning = true;

					// Start the worker thread; the stopped event is reset here, so a Stop that comes
					// before the worker runs still waits for it
					myStoppedEvent.Reset();
					Thread aWork = new Thread(new ThreadStart(this.ThreadWorker));
					// A background thread does not keep the process alive if Stop is never called.
					aWork.IsBackground = true;
					aWork.Name = "Worker for: " + myAddress;
					aWork.Start();

					// Successfully started the stream read
					return true;
				}
				// Error during initiation
				catch (Exception) { }

				// In any other case release resources and return false
				myIsRunning = false;
				// Any failure in creating the request, getting the response or starting the thread
				// ends up here with the flag cleared.
				return false;
			}
		}

		/// <summary>Stops the video stream.</summary>
		public void Stop() {
			lock (this) {
				// Clearing the flag first lets the worker treat the exception caused by closing
				// the stream as an intentional stop rather than a disconnect.
				myIsRunning = false;
				try {
					myVideoStream.Close();
					myConnection.Close();
					this.ResetFrameBuffer();
				}
				catch (Exception) { }
				// Waits for the worker to set the stopped event, up to five seconds; the event
				// starts signalled, so this returns at once if no worker ever ran. The wait
				// happens while holding the lock, so Start cannot begin a new worker meanwhile.
				myStoppedEvent.WaitOne(Stop_Timeout, false);
			}
		}

		/// <summary>Thread procedure that reads the video stream.</summary>
		private void ThreadWorker() {
			// Indicate the have strated reading
			if (StreamStateChanged != null) {
				// The event is raised on the worker thread, so handlers that touch controls have
				// to marshal to the UI thread themselves.
				StreamStateChanged(this, new StreamStateEventArgs(StreamState.Reading));
			}

			// Create stream state object that will indicate if stream was succesful or broken
			StreamState aStreamState = StreamState.Stopped;

			// Header reading buffer
			byte[] aTempBuffer = new byte[Stream_BufferSize];

			// Timer that will be fired when frame read should timout
			Timer aTimeoutTimer = new Timer(this.FrameTimeoutCallback, null, ReadFrame_Timeout, Timeout.Infinite);

			// Buffers of the frame currently being processed
			FrameBuffer aReadBuffer = null;

			// Enclose read loop in try/catch/finally to handle errors and to make sure we release buffers and streams
			try {
				// Main read loop
				while (myIsRunning) {
					// Reset header read offset and string positions
					int aHeaderReadOffset = 0;
					// aReadStatus is added to the offset at the top of each pass, so it must start
					// at zero for the first pass to read from offset zero.
					int aReadStatus = 0;
					int aContentLengthStringIndex = -1;
					int aImageStartStringIndex = -1;			

					// Reset and start the read timer
					aTimeoutTimer.Change(ReadFrame_Timeout, Timeout.Infinite);

					// Until reads are unsuccessful
					while ((aContentLengthStringIndex == -1 || aImageStartStringIndex == -1) && myIsRunning) {
						// Advance header read offset
						aHeaderReadOffset += aReadStatus;

						// If end of buffer exit loop
						if (aHeaderReadOffset >= Stream_BufferSize) break;

						// Read data from stream in blocks of 512 bytes or less
						aReadStatus = myVideoStream.Read(aTempBuffer, aHeaderReadOffset, Stream_BufferSize - aHeaderReadOffset);

						// Convert buffer to string
						string aDataString = Encoding.ASCII.GetString(aTempBuffer, 0, aHeaderReadOffset + aReadStatus);

						// Try to find the position of the image content length
						aContentLengthStringIndex = aDataString.IndexOf(Stream_ContentLength);

						// Try to find the position of the image start
						aImageStartStringIndex = aDataString.IndexOf(Stream_ImageStart);
					} // While header read

					// If read is successfull and offset of the content length and image start are found
					if (aContentLengthStringIndex != -1 && aImageStartStringIndex != -1) {
						// Skip the content length header and advance to its value start
						aContentLengthStringIndex += Stream_ContentLength.Length;

						// Create string from the value
						string aContentLengthString = Encoding.ASCII.GetString(aTempBuffer, aContentLengthStringIndex,
							aImageStartStringIndex - aContentLengthStringIndex);
						// Try to parse the value
						int aContentLength = Int32.Parse(aContentLengthString, CultureInfo.InvariantCulture);
						// A negative length would make the copy and read arithmetic below go
						// wrong, so it is turned into the same exception path as a bad header.
						if (aContentLength < 0) {
							throw new FormatException();
						}

						// Get empty buffer for next frame
						aReadBuffer = this.GetOldestBuffer();

						// Save size of the next frame
						aReadBuffer.Size = aContentLength;

						// Size of data already received
						int aSizeOfBufferPreset = 0;

						// Advance read offset to the start of the JPEG image data
						aImageStartStringIndex += Stream_ImageStart.Length;

						// If full image is received don't copy header
						if (aImageStartStringIndex < (aHeaderReadOffset + aReadStatus)) {
							// Bytes already read past the blank line belong to the image; they are
							// capped at the content length so that data of the next part is not
							// copied. For example, a 300-byte header block with the image starting
							// at 200 and a 5000-byte frame copies 100 bytes and leaves 4900 to
							// read.
							int aPresentSize = Math.Min((aHeaderReadOffset + aReadStatus) - aImageStartStringIndex, aContentLength);
							// If current buffer size is not enough create new one
							aReadBuffer.Buffer = EnsureCapacity(aReadBuffer.Buffer, 0, aPresentSize);
							// Copy the rest of the image data into the buffer
							Buffer.BlockCopy(aTempBuffer, aImageStartStringIndex, aReadBuffer.Buffer, 0, aPresentSize);
							// Determine how many bytes are left to read till the end of the image, if any
							aSizeOfBufferPreset = aPresentSize;
							// If the whole frame arrived with the header, this brings the count to
							// zero and the read loop below is skipped.
							aContentLength -= aSizeOfBufferPreset;
						}

						// While there are any bytes left to read 
						while (aContentLength > 0 && myIsRunning) {
							// Grow the buffer along with the data actually received
							aReadBuffer.Buffer = EnsureCapacity(aReadBuffer.Buffer, aSizeOfBufferPreset,
								aSizeOfBufferPreset + Math.Min(aContentLength, Math.Max(aSizeOfBufferPreset, Stream_BufferSize)));
							// Read bytes up to the length of the image
							aReadStatus = myVideoStream.Read(aReadBuffer.Buffer, aSizeOfBufferPreset,
								Math.Min(aContentLength, aReadBuffer.Buffer.Length - aSizeOfBufferPreset));
							// Advance the offset in the buffer image has been saved to and decrement the size of image data left to read
							aSizeOfBufferPreset += aReadStatus;
							// A read returning zero at end of stream leaves this loop spinning
							// until the frame timer or Stop clears the running flag.
							aContentLength -= aReadStatus;
						}

						// Add the newly read frame buffer for further handling
						this.AddNewBuffer(aReadBuffer);

						// Save image size as a way to determine current stream speed
						this.AddNewFrameSample(aReadBuffer.Size);

						// Since the buffer is successfully emitted set saved buffer object to null to indicate that it should not be released
						aReadBuffer = null;
					} // Valid read conditions
				} // Main read loop
			} // Try
			catch (Exception) {
				// If read loop stopped and the stream is not intentionally stopped then it was closed externaly
				if (myIsRunning) {
					// Only an error while still running counts as a disconnect; an error caused by
					// Stop or by the timeout callback clearing the flag reports Stopped.
					aStreamState = StreamState.Disconnected;
				}
			}
			finally {
				// If current frame read buffers are not successfully emited then free them for further reuse
				if (aReadBuffer != null) {
					// Putting the unfinished buffer back at the front keeps the pool at three
					// entries and makes it the next one refilled.
					this.AddOldBuffer(aReadBuffer);
				}

				// Regardless if stopped intentionally or by an error make sure stream and connection are released
				try {
					// The stream may already be closed by Stop or the timeout callback; a second
					// close error is ignored.
					myIsRunning = false;
					myVideoStream.Close();
					myConnection.Close();
				}
				catch (Exception) { }
			} // Finally

			// Kill the timeout timer
			aTimeoutTimer.Dispose();

			// Indicate the stop
			myStoppedEvent.Set();

			// Fire the state change handler
			if (StreamStateChanged != null) {
				StreamStateChanged(this, new StreamStateEventArgs(aStreamState));
			}
		}

		/// <summary>Returns a buffer of at least the required size, keeping the bytes already used.</summary>
		private static byte[] EnsureCapacity(byte[] theBuffer, int theUsed, int theRequired) {
			if (theBuffer != null && theBuffer.Length >= theRequired) return theBuffer;
			// Growth is at least half the current length, so repeated small increases do not
			// reallocate on every read. For example, a 1000-byte buffer asked for 1100 bytes
			// becomes 1500 bytes.
			int aNewSize = theBuffer == null ? theRequired : Math.Max(theBuffer.Length + (theBuffer.Length / 2), theRequired);
			byte[] aNewBuffer = new byte[aNewSize];
			// Only the bytes already filled are copied, so data beyond theUsed is not kept.
			if (theBuffer != null && theUsed > 0) {
				Buffer.BlockCopy(theBuffer, 0, aNewBuffer, 0, theUsed);
			}
			return aNewBuffer;
		}

		/// <summary>Callback that breaks worker thread if frame read timeout has expired.</summary>
		/// <param name="theState">It's a null, still must conform to the signature of the TimerCallback.</param>
		private void FrameTimeoutCallback(object theState) {
			try {
				// The flag is cleared first, so that handlers of the state change see the stream
				// as no longer running.
				myIsRunning = false;
				if (StreamStateChanged != null) {
					StreamStateChanged(this, new StreamStateEventArgs(StreamState.Disconnected));
				}
				// Closing the stream from the timer thread makes the worker's blocked Read throw,
				// which ends the read loop. The timer is rearmed at the start of every frame, so
				// it only fires when one frame takes longer than three seconds.
				myVideoStream.Close();
				myConnection.Close();
			}
			catch (Exception) { }
		}

		/// <summary>Replaces last frame sample with the new one.</summary>
		/// <param name="theSample">The sample.</param>
		private void AddNewFrameSample(int theSample) {
			lock (myFrameSamples) {
				// Newest samples are at the front; once ten are held, the oldest at the back is
				// dropped before adding.
				if (myFrameSamples.Count == FrameSampleCount) {
					myFrameSamples.RemoveLast();
				}
				myFrameSamples.AddFirst(theSample);
			}
		}
		#endregion

		#region -	Buffer Management	-
		/// <summary>Gets the oldest read frame for replacing with new one.</summary>
		/// <returns>Oldest read frame's buffer.</returns>
		private FrameBuffer GetOldestBuffer() {
			lock (myReadFrames) {
				// The buffer is removed from the pool while it is being filled, so GetCurrentFrame
				// can never take a half-written frame.
				FrameBuffer aFrame = myReadFrames[0];
				myReadFrames.RemoveAt(0);
				return aFrame;
			}
		}

		/// <summary>Gets the latest read frame.</summary>
		/// <returns>Latest read frame's buffer.</returns>
		private FrameBuffer GetNewBuffer() {
			lock (myReadFrames) {
				// The newest frame is removed while it is decoded so the reader cannot refill it
				// at the same time.
				FrameBuffer aFrame = myReadFrames[myReadFrames.Count - 1];
				myReadFrames.RemoveAt(myReadFrames.Count - 1);
				return aFrame;
			}
		}

		/// <summary>Adds new buffer.</summary>
		/// <param name="theBuffer">The buffer.</param>
		private void AddNewBuffer(FrameBuffer theBuffer) {
			lock (myReadFrames) {
				myReadFrames.Add(theBuffer);
			}
		}

		/// <summary>Puts back the old buffer.</summary>
		/// <param name="theBuffer">The buffer.</param>
		private void AddOldBuffer(FrameBuffer theBuffer) {
			lock (myReadFrames) {
				myReadFrames.Insert(0, theBuffer);
			}
		}
		#endregion

		#region -	Getters	-
		/// <summary>Gets the average speed of the stream in bytes per second, which is approximated based on last frame sizes.</summary>
		/// <returns>Average size oflast frames in bytes.</returns>
		public int GetAverageFrameSize() {
			lock (myFrameSamples) {
				// Returns zero until ten frames have been sampled since the last Start.
				if (myFrameSamples.Count != FrameSampleCount) {
					return 0;
				}
				else {
					int anAverageSize = 0;
					foreach (int aSize in myFrameSamples) {
						anAverageSize += aSize;
					}
					// Integer division truncates; for example, samples totalling 123457 bytes
					// average to 12345.
					anAverageSize /= FrameSampleCount;
					return anAverageSize;
				}
			}
		}

		/// <summary>Gets the current frame.</summary>
		/// <returns>Last read frame from the stream as a bitmap or null if last buffer was corrupted.</returns>
		public Bitmap GetCurrentFrame() {
			// Default return result
			Bitmap aFrame = null;

			// Get last frame buffers
			FrameBuffer aBuffer = this.GetNewBuffer();

			// Flag if buffer is valid
			Boolean aValidBuffer = false;

			// Check if buffer is valid
			if (aBuffer.Buffer != null) {
				try {
					// Create bitmap from a copy of the buffer data; a bitmap reads its stream for as long
					// as it lives, so the stream stays open and the pooled buffer is left to the reader
					byte[] aData = new byte[aBuffer.Size];
					Buffer.BlockCopy(aBuffer.Buffer, 0, aData, 0, aBuffer.Size);
					aFrame = new Bitmap(new System.IO.MemoryStream(aData, false));

					// Buffer is valid
					aValidBuffer = true;
				}
				catch (Exception) { }
			}

			// If buffer was valid put it back for new use
			if (aValidBuffer) {
				// A decoded buffer goes back as newest, so calling this again before a new frame
				// arrives decodes the same frame again.
				this.AddNewBuffer(aBuffer);
			}

			// Else put it back as old buffer to propage clean read
			else {
				// A buffer that is empty or fails to decode goes to the front, so it is refilled
				// first and is not offered again as the newest frame.
				this.AddOldBuffer(aBuffer);
			}

			// Return latest frame
			return aFrame;
		}
		#endregion
	} // Class end



	/// <summary>Class for storing stream frame and its size.</summary>
	class FrameBuffer {
		/// <summary>Valid size of the buffer.</summary>
		private int mySize;

		/// <summary>Frame buffer. Buffer is reused so its size may not fit exactly.</summary>
		private byte[] myBuffer;

		/// <summary>Size of valid buffer, since same buffers are reused.</summary>
		public int Size {
			set { mySize = value; }
			get { return mySize; }
		}

		/// <summary>Frame buffer.</summary>
		public byte[] Buffer {
			set { myBuffer = value; }
			get { return myBuffer; }
		}
	}
}
