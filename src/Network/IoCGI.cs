namespace MobileMonitor.Network
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using MobileMonitor.Data;

    /// <summary>
    /// Reads and sets I/O port states over the device's HTTP API. Each request waits up to 12000 ms
    /// (12 s).
    /// </summary>
    internal class IoCGI
    {
        private const int TimeoutConnection = 12000;

        ServiceMgr myManager;

        public IoCGI(ServiceMgr theManager)
        {
            myManager = theManager;
        }

        public IList<bool> GetInputActiveState(Device theDevice)
        {
            return this.GetActiveState(HttpAPI.IO_Active_Input_URL, theDevice, theDevice.NumberOfInputs);
        }

        public IList<bool> GetOutputActiveState(Device theDevice)
        {
            return this.GetActiveState(HttpAPI.IO_Active_Output_URL, theDevice, theDevice.NumberOfOutputs);
        }

        /// <summary>
        /// Inputs come first in the result, then outputs. Any other API version gives an empty
        /// list.
        /// </summary>
        public IList<bool> GetActiveState(Device theDevice)
        {
            // only API 2 of 3 specifies separate ports for inputs and outputs
            if (theDevice.HttpApiVersion == 2)
            {
                return this.GetInputActiveState(theDevice).Concat(this.GetOutputActiveState(theDevice)).ToArray();
            }
            // newer versions of API have no dedicated ports for I/O
            else if (theDevice.HttpApiVersion == 3)
            {
                return this.GetActiveState(HttpAPI.Vapix3_IO_Active_URL, theDevice, theDevice.NumberOfInputs + theDevice.NumberOfOutputs);
            }

            // Something is wrong if the HttpApiVersion is not 2 or 3
            return new bool[0];
        }

        /// <summary>
        /// thePort is zero-based over inputs followed by outputs. With 2 inputs, thePort 2 (the
        /// first output) is sent as 1 on API 2 and as 3 on API 3.
        /// </summary>
        public DeviceStatus SetOutputActive(Device theDevice, int thePort, bool theActive)
        {
            WebResponse webResponse = null;
            try
            {
                // if the LocalName is used as argument, error message saying No such host is known is returned
                string IP = ServiceMgr.Instance.Adapter.GetCommunicationAddress(theDevice);
                string anURL = string.Empty;

                // need to differentiate port numbering depending on use of API2 (ensemble) or API3 (others)
                if (theDevice.HttpApiVersion == 2)
                {
                    // port numbering starts at zero, therefore we must subtract the input port count
                    anURL = string.Format(CultureInfo.InvariantCulture, HttpAPI.IO_Set_Output_URL, IP, theDevice.Port, thePort + 1 - theDevice.NumberOfInputs, theActive ? HttpAPI.IO_Set_Active : HttpAPI.IO_Set_Inactive);
                }
                else if (theDevice.HttpApiVersion == 3)
                {
                    // number zero is reserved for the power supply, therefore we must add one to the range
                    anURL = string.Format(CultureInfo.InvariantCulture, HttpAPI.IO_Set_Output_URL, IP, theDevice.Port, thePort + 1, theActive ? HttpAPI.IO_Set_Active : HttpAPI.IO_Set_Inactive);
                }

                // For other API versions the URL stays empty, so WebRequest.Create throws and
                // NotAccessible is returned.
                WebRequest webRequest = WebRequest.Create(anURL);
                webRequest.Timeout = TimeoutConnection;
                webRequest.Credentials = this.myManager.Library.GetAnyCredentials(theDevice.DatabaseId);
                webRequest.PreAuthenticate = true;

                webResponse = webRequest.GetResponse();
                webResponse.Close();

                return DeviceStatus.Ok;
            }
            catch (WebException aWebException)
            {
                // An error reply's response is closed in finally as well
                webResponse = webResponse ?? aWebException.Response;
                // Authentication failure
                if (aWebException.Status == WebExceptionStatus.ProtocolError && ((HttpWebResponse)aWebException.Response).StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Only a 401 reply maps to CredentialsMismatch; every other failure gives
                    // NotAccessible.
                    return DeviceStatus.CredentialsMismatch;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (webResponse != null)
                {
                    webResponse.Close();
                }
            }

            return DeviceStatus.NotAccessible;
        }

        /// <summary>
        /// Returns an empty list on any failure, including a 401, the same as for a device with no
        /// ports of this kind.
        /// </summary>
        private IList<bool> GetActiveState(string theURL, Device theDevice, int theIOCount)
        {
            if (theIOCount == 0)
            {
                return new bool[0];
            }

            // Create checkactive parameter
            string aCheckActive = string.Empty;
            // The parameter lists ports 1 to theIOCount, e.g. "1,2,3" for three.
            for (int i = 0; i < theIOCount; i++)
            {
                aCheckActive += (i + 1).ToString(CultureInfo.InvariantCulture);

                if (i < theIOCount - 1)
                {
                    aCheckActive += ",";
                }
            }

            // if the LocalName is used as argument, error message saying No such host is known is
            // returned
            string IP = ServiceMgr.Instance.Adapter.GetCommunicationAddress(theDevice);
            string anURL = string.Format(CultureInfo.InvariantCulture, theURL, IP, theDevice.Port, aCheckActive);

            WebResponse webResponse = null;
            try
            {
                // Ok, we're ready to fire the web request This is done synchronously and when this
                // method returns, the thread has been blocked for a while.
                WebRequest webRequest = WebRequest.Create(anURL);
                webRequest.Timeout = TimeoutConnection;
                webRequest.Credentials = this.myManager.Library.GetAnyCredentials(theDevice.DatabaseId);
                webRequest.PreAuthenticate = true;

                webResponse = webRequest.GetResponse();
                StreamReader reader = new StreamReader(webResponse.GetResponseStream());

                IList<bool> anIOList = new List<bool>();

                string aLine;
                int aCount = 0;
                // At most theIOCount lines are read, and fewer lines give a shorter list.
                while ((aLine = reader.ReadLine()) != null && aCount < theIOCount)
                {
                    // The state is the second field of the split. A line without '=' throws, and
                    // the whole call then returns an empty list.
                    string[] anInput = aLine.Split(new char[] { '=' });
                    anIOList.Add(anInput[1] == HttpAPI.IO_State_Active);

                    aCount++;
                }

                webResponse.Close();
                return anIOList;
            }
            catch (WebException aWebException)
            {
                // An error reply's response is closed in finally as well
                webResponse = webResponse ?? aWebException.Response;
                // Authentication failure
                if (aWebException.Status == WebExceptionStatus.ProtocolError && ((HttpWebResponse)aWebException.Response).StatusCode == HttpStatusCode.Unauthorized)
                {
                    return new bool[0];
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (webResponse != null)
                {
                    webResponse.Close();
                }
            }

            return new bool[0];
        }
    }
}
