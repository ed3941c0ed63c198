using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace StandInCamera
{
    /// <summary>Pan and tilt in degrees, and zoom from 1 (widest) to 9999 (narrowest).</summary>
    internal struct PtzPosition
    {
        public double Pan;
        public double Tilt;
        public int Zoom;

        /// <summary>Horizontal field of view in degrees: 60 at zoom 1, 18 times narrower at 9999.</summary>
        public double FieldOfView
        {
            get { return 60.0 / (1.0 + 17.0 * (Zoom - 1) / 9998.0); }
        }
    }

    /// <summary>
    /// What one camera keeps: its parameters, the DC iris setting, the PTZ position and the
    /// states of its I/O ports. Called from several connection threads at once.
    /// </summary>
    internal sealed class CameraState
    {
        private const string DCIrisEnabledKey = "ImageSource.I0.DCIris.Enabled";
        private const double PanLimit = 180;
        private const double TiltLimit = 90;
        private const int ZoomMin = 1;
        private const int ZoomMax = 9999;

        private readonly CameraSettings mySettings;
        private readonly object myLock = new object();
        private bool myDCIrisEnabled;
        private PtzPosition myPtz;
        /// <summary>Inputs first, then outputs; true is active.</summary>
        private readonly bool[] myPorts;

        public CameraState(CameraSettings theSettings)
        {
            mySettings = theSettings;
            myDCIrisEnabled = theSettings.HasDCIris;
            myPtz.Zoom = ZoomMin;
            myPorts = new bool[theSettings.Inputs + theSettings.Outputs];
        }

        public string[] Resolutions
        {
            get { return new string[] { "640x480", "480x360", "320x240", "160x120" }; }
        }

        #region Parameters

        /// <summary>
        /// The parameters under the keys the application reads. The Input, Output and IOPort keys
        /// carry a "root." prefix and the others none, as the application looks them up.
        /// </summary>
        private List<KeyValuePair<string, string>> GetParameters()
        {
            List<KeyValuePair<string, string>> aList = new List<KeyValuePair<string, string>>();
            Action<string, object> anAdd = (theKey, theValue) => aList.Add(new KeyValuePair<string, string>(theKey,
                Convert.ToString(theValue, CultureInfo.InvariantCulture)));

            anAdd("Brand.Brand", "AXIS");
            anAdd("Brand.ProdShortName", mySettings.Name);
            anAdd("Brand.ProdType", mySettings.HasPtz ? "PTZ Network Camera" : "Network Camera");
            anAdd("ImageSource.NbrOfSources", mySettings.Sources);
            if (mySettings.HasDCIris)
            {
                anAdd(DCIrisEnabledKey, myDCIrisEnabled ? "yes" : "no");
            }
            anAdd("Network.UPnP.FriendlyName", mySettings.Name);
            anAdd("Properties.API.HTTP.Version", mySettings.ApiVersion);
            anAdd("Properties.Firmware.Version", "1.0.0");
            anAdd("Properties.Image.Resolution", string.Join(",", Resolutions));
            anAdd("Properties.Image.Rotation", "0,90,180,270");
            anAdd("Properties.ImageSource.DCIris", mySettings.HasDCIris ? "yes" : "no");
            anAdd("Properties.PTZ.PTZ", mySettings.HasPtz ? "yes" : "no");
            anAdd("Properties.System.SerialNumber", mySettings.SerialNumber);

            anAdd("root.Input.NbrOfInputs", mySettings.Inputs);
            anAdd("root.Output.NbrOfOutputs", mySettings.Outputs);
            if (mySettings.ApiVersion == 2)
            {
                for (int i = 0; i < mySettings.Inputs; i++)
                {
                    anAdd(string.Format(CultureInfo.InvariantCulture, "root.Input.I{0}.Name", i), "Input " + (i + 1));
                }
                for (int i = 0; i < mySettings.Outputs; i++)
                {
                    anAdd(string.Format(CultureInfo.InvariantCulture, "root.Output.O{0}.Name", i), "Output " + (i + 1));
                }
            }
            else
            {
                // API 3 lists every port once under IOPort, inputs first, each with its direction
                for (int i = 0; i < myPorts.Length; i++)
                {
                    bool anIsInput = i < mySettings.Inputs;
                    anAdd(string.Format(CultureInfo.InvariantCulture, "root.IOPort.I{0}.Direction", i), anIsInput ? "input" : "output");
                    anAdd(string.Format(CultureInfo.InvariantCulture, anIsInput ? "root.IOPort.I{0}.Input.Name" : "root.IOPort.I{0}.Output.Name", i),
                        anIsInput ? "Input " + (i + 1) : "Output " + (i + 1 - mySettings.Inputs));
                }
            }
            return aList;
        }

        /// <summary>
        /// Lists the parameters of the given groups (all of them for null), a key=value line each.
        /// A group is a key, or the start of keys up to a dot, with or without "root.". A group
        /// that holds nothing gets a comment line, which the application skips.
        /// </summary>
        public string ListParameters(string[] theGroups)
        {
            List<KeyValuePair<string, string>> aParameters;
            lock (myLock)
            {
                aParameters = GetParameters();
            }
            StringBuilder aBody = new StringBuilder();
            HashSet<string> aListed = new HashSet<string>();
            foreach (string aGroup in theGroups ?? new string[] { "" })
            {
                string aPrefix = StripRoot(aGroup.Trim());
                bool aFound = false;
                foreach (KeyValuePair<string, string> aParameter in aParameters)
                {
                    string aKey = StripRoot(aParameter.Key);
                    if (aPrefix.Length == 0 || aKey == aPrefix || aKey.StartsWith(aPrefix + ".", StringComparison.Ordinal))
                    {
                        aFound = true;
                        // A key asked for twice is listed once: the application fails on a repeated key
                        if (aListed.Add(aParameter.Key))
                        {
                            aBody.Append(aParameter.Key).Append('=').Append(aParameter.Value).Append("\r\n");
                        }
                    }
                }
                if (!aFound)
                {
                    aBody.Append("# error: no parameter group ").Append(aGroup).Append("\r\n");
                }
            }
            return aBody.ToString();
        }

        private static string StripRoot(string theKey)
        {
            return theKey.StartsWith("root.", StringComparison.Ordinal) ? theKey.Substring(5) : theKey;
        }

        /// <summary>
        /// Sets a parameter; only the DC iris setting can be set. Returns null when set, or why not.
        /// </summary>
        public string SetParameter(string theKey, string theValue)
        {
            if (StripRoot(theKey) != DCIrisEnabledKey || !mySettings.HasDCIris)
            {
                return "no parameter " + theKey + " to set";
            }
            if (theValue != "yes" && theValue != "no")
            {
                return theKey + " takes yes or no, not " + theValue;
            }
            lock (myLock)
            {
                myDCIrisEnabled = theValue == "yes";
            }
            return null;
        }

        #endregion

        #region PTZ

        public PtzPosition Ptz
        {
            get { lock (myLock) { return myPtz; } }
        }

        /// <summary>Moves a quarter of the field of view up, down, left or right.</summary>
        public void Move(string theDirection)
        {
            lock (myLock)
            {
                double aStep = myPtz.FieldOfView / 4;
                switch (theDirection)
                {
                    case "up": SetTilt(myPtz.Tilt + aStep); break;
                    case "down": SetTilt(myPtz.Tilt - aStep); break;
                    case "left": SetPan(myPtz.Pan - aStep); break;
                    case "right": SetPan(myPtz.Pan + aStep); break;
                }
            }
        }

        /// <summary>Sets pan and tilt (either may be null to keep it), held within the limits.</summary>
        public void MoveTo(double? thePan, double? theTilt)
        {
            lock (myLock)
            {
                if (thePan.HasValue) SetPan(thePan.Value);
                if (theTilt.HasValue) SetTilt(theTilt.Value);
            }
        }

        /// <summary>Turns so that the point (x, y) of an image of the given size comes to its middle.</summary>
        public void Center(int theX, int theY, int theWidth, int theHeight)
        {
            lock (myLock)
            {
                double aDegreesPerPixel = myPtz.FieldOfView / theWidth;
                SetPan(myPtz.Pan + (theX - theWidth / 2.0) * aDegreesPerPixel);
                SetTilt(myPtz.Tilt - (theY - theHeight / 2.0) * aDegreesPerPixel);
            }
        }

        /// <summary>Changes the zoom by the given steps, held within 1 to 9999.</summary>
        public void RelativeZoom(int theSteps)
        {
            lock (myLock)
            {
                myPtz.Zoom = (int)Math.Max(ZoomMin, Math.Min(ZoomMax, (long)myPtz.Zoom + theSteps));
            }
        }

        private void SetPan(double thePan)
        {
            myPtz.Pan = Math.Max(-PanLimit, Math.Min(PanLimit, thePan));
        }

        private void SetTilt(double theTilt)
        {
            myPtz.Tilt = Math.Max(-TiltLimit, Math.Min(TiltLimit, theTilt));
        }

        #endregion

        #region I/O ports

        /// <summary>
        /// The index into the ports of a port number as the CGI of the given kind ("input",
        /// "output" or "port") counts it, or -1 when it names no such port. API 2 numbers inputs
        /// and outputs from 1 each, and has no port.cgi; API 3 numbers all ports from 1, inputs
        /// first, in every CGI.
        /// </summary>
        public int PortIndex(string theKind, int theNumber)
        {
            int anInputs = mySettings.Inputs;
            if (mySettings.ApiVersion == 2)
            {
                if (theKind == "input" && theNumber >= 1 && theNumber <= anInputs) return theNumber - 1;
                if (theKind == "output" && theNumber >= 1 && theNumber <= mySettings.Outputs) return anInputs + theNumber - 1;
                return -1;
            }
            int anIndex = theNumber - 1;
            if (anIndex < 0 || anIndex >= myPorts.Length) return -1;
            if (theKind == "input" && anIndex >= anInputs) return -1;
            if (theKind == "output" && anIndex < anInputs) return -1;
            return anIndex;
        }

        public bool IsActive(int theIndex)
        {
            lock (myLock)
            {
                return myPorts[theIndex];
            }
        }

        /// <summary>Sets an output; inputs are only read.</summary>
        public void SetActive(int theIndex, bool theActive)
        {
            lock (myLock)
            {
                myPorts[theIndex] = theActive;
            }
        }

        #endregion
    }
}
