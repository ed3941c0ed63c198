/*
 * Serves a handful of Axis VAPIX CGI paths and answers every other path with 404; each reply
 * closes its connection, while a real Axis camera serves many more CGIs and keeps HTTP/1.1
 * connections open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace StandInCamera
{
    /// <summary>
    /// The camera's HTTP server: one request per connection, each on its own thread, every
    /// request behind HTTP Basic authentication.
    /// </summary>
    internal sealed class HttpServer
    {
        private const string Boundary = "myboundary";
        private const int MaxHeadLength = 8192;

        private readonly CameraSettings mySettings;
        private readonly CameraState myState;
        private readonly TcpListener myListener;
        private readonly string myCredentials;

        public HttpServer(CameraSettings theSettings, CameraState theState)
        {
            mySettings = theSettings;
            myState = theState;
            myListener = new TcpListener(theSettings.Address, theSettings.Port);
            myCredentials = theSettings.UserName + ":" + theSettings.Password;
        }

        public void Start()
        {
            myListener.Start();
        }

        /// <summary>Accepts connections until the process ends.</summary>
        public void Run()
        {
            while (true)
            {
                TcpClient aClient = myListener.AcceptTcpClient();
                Thread aThread = new Thread(() => Serve(aClient));
                aThread.IsBackground = true;
                aThread.Start();
            }
        }

        private void Serve(TcpClient theClient)
        {
            try
            {
                using (theClient)
                using (NetworkStream aStream = theClient.GetStream())
                {
                    Request aRequest = Request.Read(aStream);
                    if (aRequest == null) return;
                    Console.WriteLine("{0} {1}", aRequest.Method, aRequest.Target);
                    Handle(aRequest, aStream);
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (Exception anException)
            {
                Console.Error.WriteLine("request failed: " + anException);
            }
        }

        private void Handle(Request theRequest, Stream theStream)
        {
            if (!IsAuthorized(theRequest))
            {
                WriteResponse(theStream, 401, "# error: unauthorized\r\n",
                    "WWW-Authenticate: Basic realm=\"" + mySettings.Name + "\"\r\n");
                return;
            }
            // Every method but GET gets 405 in this stub, while Axis VAPIX CGIs such as param.cgi
            // also accept POST.
            if (theRequest.Method != "GET")
            {
                WriteResponse(theStream, 405, "# error: only GET\r\n", "Allow: GET\r\n");
                return;
            }
            switch (theRequest.Path)
            {
                case "/axis-cgi/admin/param.cgi": HandleParam(theRequest, theStream); break;
                case "/axis-cgi/com/ptz.cgi": HandlePtz(theRequest, theStream); break;
                case "/axis-cgi/io/input.cgi": HandleIO("input", theRequest, theStream); break;
                case "/axis-cgi/io/output.cgi": HandleIO("output", theRequest, theStream); break;
                case "/axis-cgi/io/port.cgi": HandleIO("port", theRequest, theStream); break;
                case "/axis-cgi/mjpg/video.cgi": HandleVideo(theRequest, theStream); break;
                default: WriteResponse(theStream, 404, "# error: no such page\r\n", null); break;
            }
        }

        private bool IsAuthorized(Request theRequest)
        {
            string aHeader;
            if (!theRequest.Headers.TryGetValue("Authorization", out aHeader)) return false;
            // Only HTTP Basic credentials are checked here, and the 401 reply offers only Basic; a
            // real Axis camera can also be set to require Digest authentication.
            Match aMatch = Regex.Match(aHeader, @"^\s*Basic\s+(\S+)\s*$", RegexOptions.IgnoreCase);
            if (!aMatch.Success) return false;
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(aMatch.Groups[1].Value)) == myCredentials;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        #region CGIs

        /// <summary>action=list&amp;group=a,b lists parameters; action=update&amp;key=value sets them.</summary>
        private void HandleParam(Request theRequest, Stream theStream)
        {
            string anAction = theRequest.Get("action");
            if (anAction == "list")
            {
                string aGroups = theRequest.Get("group");
                WriteResponse(theStream, 200, myState.ListParameters(aGroups == null ? null : aGroups.Split(',')), null);
            }
            else if (anAction == "update")
            {
                // The application counts an update as failed when the reply holds "error"
                StringBuilder aBody = new StringBuilder();
                foreach (KeyValuePair<string, string> aParameter in theRequest.Query)
                {
                    if (aParameter.Key == "action") continue;
                    string anError = myState.SetParameter(aParameter.Key, aParameter.Value);
                    if (anError != null) aBody.Append("# error: ").Append(anError).Append("\r\n");
                }
                WriteResponse(theStream, 200, aBody.Length == 0 ? "OK\r\n" : aBody.ToString(), null);
            }
            else
            {
                WriteResponse(theStream, 400, "# error: action must be list or update\r\n", null);
            }
        }

        /// <summary>move=up|down|left|right, pan=, tilt=, center=x,y&amp;imagewidth=&amp;imageheight=, rzoom=.</summary>
        private void HandlePtz(Request theRequest, Stream theStream)
        {
            if (!mySettings.HasPtz)
            {
                WriteResponse(theStream, 404, "# error: this camera has no PTZ\r\n", null);
                return;
            }
            string aMove = theRequest.Get("move");
            string aPan = theRequest.Get("pan");
            string aTilt = theRequest.Get("tilt");
            string aCenter = theRequest.Get("center");
            string aZoom = theRequest.Get("rzoom");
            double aPanValue = 0, aTiltValue = 0;
            int aZoomValue = 0, anX = 0, aY = 0, aWidth = 0, aHeight = 0;
            string[] aPoint = aCenter == null ? null : aCenter.Split(',');

            // Everything is checked before anything moves
            string anError = null;
            if (aMove == null && aPan == null && aTilt == null && aCenter == null && aZoom == null)
                anError = "no PTZ command";
            else if (aMove != null && Array.IndexOf(new string[] { "up", "down", "left", "right" }, aMove) == -1)
                anError = "move takes up, down, left or right";
            else if ((aPan != null && !TryParseDouble(aPan, out aPanValue)) || (aTilt != null && !TryParseDouble(aTilt, out aTiltValue)))
                anError = "pan and tilt take degrees";
            else if (aZoom != null && !TryParseInt(aZoom, out aZoomValue))
                anError = "rzoom takes a whole number";
            else if (aCenter != null && (aPoint.Length != 2 || !TryParseInt(aPoint[0], out anX) || !TryParseInt(aPoint[1], out aY)
                || !TryParseInt(theRequest.Get("imagewidth"), out aWidth) || !TryParseInt(theRequest.Get("imageheight"), out aHeight)
                || aWidth <= 0 || aHeight <= 0))
                anError = "center takes x,y with imagewidth and imageheight";
            if (anError != null)
            {
                WriteResponse(theStream, 400, "# error: " + anError + "\r\n", null);
                return;
            }

            if (aMove != null) myState.Move(aMove);
            if (aPan != null || aTilt != null) myState.MoveTo(aPan != null ? aPanValue : (double?)null, aTilt != null ? aTiltValue : (double?)null);
            if (aCenter != null) myState.Center(anX, aY, aWidth, aHeight);
            if (aZoom != null) myState.RelativeZoom(aZoomValue);
            WriteResponse(theStream, 204, null, null);
        }

        /// <summary>
        /// checkactive=1,2,... answers a "number=active|inactive" line per port; action=N:/ and
        /// N:\ (output.cgi) set output N active and inactive.
        /// </summary>
        private void HandleIO(string theKind, Request theRequest, Stream theStream)
        {
            if (theKind == "port" && mySettings.ApiVersion != 3)
            {
                WriteResponse(theStream, 404, "# error: port.cgi needs API 3\r\n", null);
                return;
            }
            string aCheck = theRequest.Get("checkactive");
            string anAction = theRequest.Get("action");
            if (aCheck != null)
            {
                StringBuilder aBody = new StringBuilder();
                foreach (string aNumber in aCheck.Split(','))
                {
                    int aPort;
                    int anIndex = TryParseInt(aNumber, out aPort) ? myState.PortIndex(theKind, aPort) : -1;
                    if (anIndex == -1)
                    {
                        WriteResponse(theStream, 400, "# error: no " + theKind + " " + aNumber + "\r\n", null);
                        return;
                    }
                    aBody.Append(aPort).Append('=').Append(myState.IsActive(anIndex) ? "active" : "inactive").Append("\r\n");
                }
                WriteResponse(theStream, 200, aBody.ToString(), null);
            }
            else if (anAction != null && theKind == "output")
            {
                Match aMatch = Regex.Match(anAction, @"^(\d+):([/\\])$");
                int anIndex = aMatch.Success ? myState.PortIndex("output", int.Parse(aMatch.Groups[1].Value, CultureInfo.InvariantCulture)) : -1;
                if (anIndex == -1)
                {
                    WriteResponse(theStream, 400, "# error: bad action " + anAction + "\r\n", null);
                    return;
                }
                myState.SetActive(anIndex, aMatch.Groups[2].Value == "/");
                WriteResponse(theStream, 200, "OK\r\n", null);
            }
            else
            {
                WriteResponse(theStream, 400, "# error: needs checkactive" + (theKind == "output" ? " or action" : "") + "\r\n", null);
            }
        }

        /// <summary>
        /// fps=, resolution=WxH, rotation=, compression=, camera=: a multipart stream of JPEG
        /// frames, each part's Content-Length the last header before its blank line, until the
        /// client goes away.
        /// </summary>
        private void HandleVideo(Request theRequest, Stream theStream)
        {
            int aFps = 5, aCompression = 30, aChannel = 1, aRotation = 0;
            Size aSize = ParseResolution(theRequest.Get("resolution"));
            string anError = null;
            if (!IsEmpty(theRequest.Get("fps")) && (!TryParseInt(theRequest.Get("fps"), out aFps) || aFps < 1 || aFps > 30))
                anError = "fps takes 1 to 30";
            else if (aSize.IsEmpty)
                anError = "resolution takes WxH, up to 1920x1080";
            else if (!IsEmpty(theRequest.Get("compression")) && (!TryParseInt(theRequest.Get("compression"), out aCompression) || aCompression < 0 || aCompression > 100))
                anError = "compression takes 0 to 100";
            else if (!IsEmpty(theRequest.Get("camera")) && (!TryParseInt(theRequest.Get("camera"), out aChannel) || aChannel < 1 || aChannel > mySettings.Sources))
                anError = "camera takes 1 to " + mySettings.Sources;
            else if (!IsEmpty(theRequest.Get("rotation")) && (!TryParseInt(theRequest.Get("rotation"), out aRotation) || aRotation % 90 != 0))
                anError = "rotation takes 0, 90, 180 or 270";
            if (anError != null)
            {
                WriteResponse(theStream, 400, "# error: " + anError + "\r\n", null);
                return;
            }

            WriteHead(theStream, 200, "Content-Type: multipart/x-mixed-replace; boundary=" + Boundary + "\r\nCache-Control: no-cache\r\n");
            FrameRenderer aRenderer = new FrameRenderer(mySettings.Name, aChannel, aSize, aRotation, 100 - aCompression);
            DateTime aStart = DateTime.UtcNow;
            for (int aFrame = 1; ; aFrame++)
            {
                byte[] aJpeg = aRenderer.Render(aFrame, myState.Ptz);
                byte[] aHead = Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture,
                    "--{0}\r\nContent-Type: image/jpeg\r\nContent-Length: {1}\r\n\r\n", Boundary, aJpeg.Length));
                theStream.Write(aHead, 0, aHead.Length);
                theStream.Write(aJpeg, 0, aJpeg.Length);
                theStream.Write(new byte[] { 13, 10 }, 0, 2);
                theStream.Flush();

                TimeSpan aWait = aStart.AddMilliseconds(aFrame * 1000.0 / aFps) - DateTime.UtcNow;
                if (aWait > TimeSpan.Zero) Thread.Sleep(aWait);
            }
        }

        /// <summary>An empty value gives the first listed resolution; a bad one an empty size.</summary>
        private Size ParseResolution(string theValue)
        {
            Match aMatch = Regex.Match(IsEmpty(theValue) ? myState.Resolutions[0] : theValue, @"^(\d{1,4})x(\d{1,4})$");
            if (!aMatch.Success) return Size.Empty;
            int aWidth = int.Parse(aMatch.Groups[1].Value, CultureInfo.InvariantCulture);
            int aHeight = int.Parse(aMatch.Groups[2].Value, CultureInfo.InvariantCulture);
            if (aWidth < 16 || aHeight < 16 || aWidth > 1920 || aHeight > 1080) return Size.Empty;
            return new Size(aWidth, aHeight);
        }

        #endregion

        #region Helpers

        private static bool IsEmpty(string theValue)
        {
            return string.IsNullOrEmpty(theValue);
        }

        private static bool TryParseInt(string theValue, out int theNumber)
        {
            return int.TryParse(theValue, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out theNumber);
        }

        private static bool TryParseDouble(string theValue, out double theNumber)
        {
            return double.TryParse(theValue, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out theNumber);
        }

        private static void WriteHead(Stream theStream, int theStatus, string theHeaders)
        {
            string aReason;
            switch (theStatus)
            {
                case 200: aReason = "OK"; break;
                case 204: aReason = "No Content"; break;
                case 400: aReason = "Bad Request"; break;
                case 401: aReason = "Unauthorized"; break;
                case 404: aReason = "Not Found"; break;
                default: aReason = "Method Not Allowed"; break;
            }
            byte[] aHead = Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture,
                "HTTP/1.1 {0} {1}\r\nConnection: close\r\n{2}\r\n", theStatus, aReason, theHeaders));
            theStream.Write(aHead, 0, aHead.Length);
        }

        /// <summary>Writes a whole response with a plain-text body (none for null).</summary>
        private static void WriteResponse(Stream theStream, int theStatus, string theBody, string theHeaders)
        {
            byte[] aBody = Encoding.UTF8.GetBytes(theBody ?? "");
            string aHeaders = (theHeaders ?? "") + (theBody == null ? "" : "Content-Type: text/plain\r\n")
                + (theStatus == 204 ? "" : "Content-Length: " + aBody.Length.ToString(CultureInfo.InvariantCulture) + "\r\n");
            WriteHead(theStream, theStatus, aHeaders);
            theStream.Write(aBody, 0, aBody.Length);
            theStream.Flush();
        }

        #endregion

        /// <summary>The head of a request: its method, path, decoded query and headers.</summary>
        private sealed class Request
        {
            public string Method;
            public string Target;
            public string Path;
            public readonly Dictionary<string, string> Query = new Dictionary<string, string>(StringComparer.Ordinal);
            public readonly Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            /// <summary>The value of a query parameter, null when it is not given.</summary>
            public string Get(string theName)
            {
                string aValue;
                return Query.TryGetValue(theName, out aValue) ? aValue : null;
            }

            /// <summary>Reads up to the blank line after the headers; null for a malformed request.</summary>
            public static Request Read(Stream theStream)
            {
                List<byte> aHead = new List<byte>();
                while (aHead.Count < 4 || aHead[aHead.Count - 4] != 13 || aHead[aHead.Count - 3] != 10
                    || aHead[aHead.Count - 2] != 13 || aHead[aHead.Count - 1] != 10)
                {
                    int aByte = theStream.ReadByte();
                    if (aByte == -1 || aHead.Count >= MaxHeadLength) return null;
                    aHead.Add((byte)aByte);
                }
                string[] aLines = Encoding.ASCII.GetString(aHead.ToArray()).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (aLines.Length == 0) return null;
                string[] aRequestLine = aLines[0].Split(' ');
                if (aRequestLine.Length != 3) return null;

                Request aRequest = new Request();
                aRequest.Method = aRequestLine[0];
                aRequest.Target = aRequestLine[1];
                int aQueryStart = aRequest.Target.IndexOf('?');
                aRequest.Path = aQueryStart == -1 ? aRequest.Target : aRequest.Target.Substring(0, aQueryStart);
                if (aQueryStart != -1)
                {
                    foreach (string aPart in aRequest.Target.Substring(aQueryStart + 1).Split('&'))
                    {
                        if (aPart.Length == 0) continue;
                        int anEquals = aPart.IndexOf('=');
                        string aName = anEquals == -1 ? aPart : aPart.Substring(0, anEquals);
                        string aValue = anEquals == -1 ? "" : aPart.Substring(anEquals + 1);
                        aRequest.Query[Unescape(aName)] = Unescape(aValue);
                    }
                }
                for (int i = 1; i < aLines.Length; i++)
                {
                    int aColon = aLines[i].IndexOf(':');
                    if (aColon > 0) aRequest.Headers[aLines[i].Substring(0, aColon).Trim()] = aLines[i].Substring(aColon + 1).Trim();
                }
                return aRequest;
            }

            private static string Unescape(string theText)
            {
                return Uri.UnescapeDataString(theText.Replace('+', ' '));
            }
        }
    }
}
