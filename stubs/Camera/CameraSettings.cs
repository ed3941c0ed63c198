using System;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace StandInCamera
{
    /// <summary>
    /// The settings of one stand-in camera, read from the command line as "--name value" pairs.
    /// </summary>
    internal sealed class CameraSettings
    {
        public IPAddress Address { get; private set; }
        public int Port { get; private set; }
        public string SerialNumber { get; private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }
        public int ApiVersion { get; private set; }
        public bool HasPtz { get; private set; }
        public bool HasDCIris { get; private set; }
        public int Inputs { get; private set; }
        public int Outputs { get; private set; }
        public int Sources { get; private set; }
        public string Name { get; private set; }

        private CameraSettings()
        {
            Port = 80;
            UserName = "root";
            Password = "pass";
            ApiVersion = 2;
            Sources = 1;
            Name = "Stand-in camera";
        }

        /// <summary>Reads the settings; throws ArgumentException for a missing or bad one.</summary>
        public static CameraSettings Parse(string[] theArgs)
        {
            CameraSettings aSettings = new CameraSettings();
            if (theArgs.Length % 2 != 0)
            {
                throw new ArgumentException("every setting needs a value");
            }
            for (int i = 0; i < theArgs.Length; i += 2)
            {
                string aValue = theArgs[i + 1];
                switch (theArgs[i])
                {
                    case "--address": aSettings.Address = ParseAddress(aValue); break;
                    case "--port": aSettings.Port = ParseNumber(theArgs[i], aValue, 1, 65535); break;
                    case "--serial": aSettings.SerialNumber = ParseSerial(aValue); break;
                    case "--user": aSettings.UserName = aValue; break;
                    case "--password": aSettings.Password = aValue; break;
                    case "--api": aSettings.ApiVersion = ParseNumber(theArgs[i], aValue, 2, 3); break;
                    case "--ptz": aSettings.HasPtz = ParseYesNo(theArgs[i], aValue); break;
                    case "--dciris": aSettings.HasDCIris = ParseYesNo(theArgs[i], aValue); break;
                    case "--inputs": aSettings.Inputs = ParseNumber(theArgs[i], aValue, 0, 16); break;
                    case "--outputs": aSettings.Outputs = ParseNumber(theArgs[i], aValue, 0, 16); break;
                    case "--sources": aSettings.Sources = ParseNumber(theArgs[i], aValue, 1, 16); break;
                    case "--name": aSettings.Name = aValue; break;
                    default: throw new ArgumentException("unknown setting " + theArgs[i]);
                }
            }
            if (aSettings.Address == null || aSettings.SerialNumber == null)
            {
                throw new ArgumentException("--address and --serial are required");
            }
            if (aSettings.UserName.IndexOf(':') != -1)
            {
                throw new ArgumentException("--user must not hold ':'");
            }
            return aSettings;
        }

        private static IPAddress ParseAddress(string theValue)
        {
            IPAddress anAddress;
            if (!IPAddress.TryParse(theValue, out anAddress) || anAddress.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
            {
                throw new ArgumentException("--address needs an IPv4 address, not " + theValue);
            }
            return anAddress;
        }

        private static string ParseSerial(string theValue)
        {
            if (!Regex.IsMatch(theValue, "^[0-9A-Fa-f]{12}$"))
            {
                throw new ArgumentException("--serial needs 12 hexadecimal characters, not " + theValue);
            }
            return theValue;
        }

        private static int ParseNumber(string theName, string theValue, int theMin, int theMax)
        {
            int aNumber;
            if (!int.TryParse(theValue, NumberStyles.None, CultureInfo.InvariantCulture, out aNumber) || aNumber < theMin || aNumber > theMax)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} needs a number from {1} to {2}, not {3}",
                    theName, theMin, theMax, theValue));
            }
            return aNumber;
        }

        private static bool ParseYesNo(string theName, string theValue)
        {
            if (theValue == "yes") return true;
            if (theValue == "no") return false;
            throw new ArgumentException(theName + " needs yes or no, not " + theValue);
        }
    }
}
