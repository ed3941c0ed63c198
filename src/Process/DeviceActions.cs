using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;

using MobileMonitor.Data;
using MobileMonitor.Network;
using MobileMonitor.Process;

namespace MobileMonitor.Process
{
    /// <summary>
    /// Port. Can be input or output.
    /// </summary>
    public class Port
    {
        /// <summary>
        /// Instatiates a new port.
        /// </summary>
        public Port()
        {
        }

        /// <summary>
        /// The direction of port flow.
        /// </summary>
        public PortDirection Direction { get; set; }

        /// <summary>
        /// The name of the port.
        /// </summary>
        public String Name { get; set; }
    }

    /// <summary>
    /// Actions on the device.
    /// </summary>
    class DeviceActions
    {
        private ServiceMgr manager;

        public DeviceActions(ServiceMgr manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Updates device properties.
        /// </summary>
        /// <param name="theDevice">The device to update.</param>
        /// <param name="theCredential">Credentials to use, or null for the application's default credentials.</param>
        /// <returns>True if the device was reached and its properties were read.</returns>
        /* thread */
        public Boolean Update(ref Device theDevice, NetworkCredential theCredential)
        {
            // Try to determine if the device is Axis camera using its CGI functionality
            // If proper communication address exists
            String aAddress = ServiceMgr.Instance.Adapter.GetCommunicationAddress(theDevice);
            // Without a communication address nothing is changed and false is returned.
            if (aAddress != null)
            {
                // Get proper credentials
                NetworkCredential aCredentials = theCredential ?? new NetworkCredential(
                    manager.ApplicationSettings.UserName,
                    manager.ApplicationSettings.Password);

                // Send param request to requested device
                Dictionary<string, string> aParameters;
                DeviceStatus aStatus = ParamCGI.GetParameters(aAddress, theDevice.Port, aCredentials,
                    HttpAPI.DeviceInfoURL, out aParameters);

                if (string.IsNullOrEmpty(theDevice.LocalName))
                {
                    // A placeholder name is set before the query so that the device has a name
                    // even when it cannot be reached.
                    theDevice.LocalName = "AXIS - " + theDevice.Address;
                }

                if (aStatus == DeviceStatus.Ok)
                {
                    String aValue;
                    // A missing brand, a brand other than "AXIS", a missing serial number or a
                    // missing source count make the method return false without storing the
                    // status.
                    if (aParameters.TryGetValue(HttpAPI.Param_Brand, out aValue))
                    {
                        // Check if device is actually an AXIS device
                        if (aValue != "AXIS") return false;
                    }
                    else return false;

                    // Try to set device properties
                    if (aParameters.TryGetValue(HttpAPI.Param_SerialNumber, out aValue))
                    {
                        // The serial number is stored in upper case.
                        theDevice.SerialNumber = aValue.ToUpper(CultureInfo.CurrentCulture);
                    }
                    else return false;

                    if (aParameters.TryGetValue(HttpAPI.Param_DCIris, out aValue))
                    {
                        theDevice.HaveDCIris = aValue.ToLower(CultureInfo.InvariantCulture) == "yes";
                    }

                    // Firmware version
                    if (aParameters.TryGetValue(HttpAPI.Param_FirmwareVersion, out aValue))
                    {
                        theDevice.FirmwareVersion = aValue;
                    }

                    // Http API version
                    if (aParameters.TryGetValue(HttpAPI.Param_HTTP_API_version, out aValue))
                    {
                        try
                        {
                            theDevice.HttpApiVersion = Int32.Parse(aValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception)
                        {
                            // An unparseable API version falls back to 2; a missing one leaves the
                            // previous value unchanged.
                            theDevice.HttpApiVersion = 2;
                        }
                    }

                    // Friendly name supported by new Axis devices
                    if (aParameters.TryGetValue(HttpAPI.Param_FriendlyName, out aValue))
                    {
                        theDevice.FriendlyName = aValue;
                    }

                    // I/O Ports. Updating is only useful when user is viewing or editing the device, since it is only used when the
                    // whole device is downloaded on demand.
                    if (aParameters.TryGetValue(HttpAPI.Param_NbrOfInputs, out aValue))
                    {
                        try
                        {
                            theDevice.NumberOfInputs = Int32.Parse(aValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception)
                        {
                            theDevice.NumberOfInputs = 0;
                        }
                    }
                    if (aParameters.TryGetValue(HttpAPI.Param_NbrOfOutputs, out aValue))
                    {
                        try
                        {
                            theDevice.NumberOfOutputs = Int32.Parse(aValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception)
                        {
                            theDevice.NumberOfOutputs = 0;
                        }
                    }

                    // Number of available sources, do not use it anyway
                    if (aParameters.TryGetValue(HttpAPI.Param_NbrOfSources, out aValue))
                    {
                        try
                        {
                            theDevice.NumberOfSources = Int32.Parse(aValue, CultureInfo.InvariantCulture);
                        }
                        catch (Exception)
                        {
                            theDevice.NumberOfSources = 1;
                        }
                    }
                    else return false;

                    // Brand name
                    if (aParameters.TryGetValue(HttpAPI.Param_ProdShortName, out aValue))
                    {
                        theDevice.ProdShortName = aValue;
                    }

                    // Product type
                    if (aParameters.TryGetValue(HttpAPI.Param_ProdType, out aValue))
                    {
                        theDevice.ProdType = aValue;
                    }

                    // PTZ supported
                    if (aParameters.TryGetValue(HttpAPI.Param_PTZ, out aValue))
                    {
                        theDevice.PtzEnabled = aValue.ToLower(CultureInfo.InvariantCulture) == "yes";
                    }

                    // Resolution
                    if (aParameters.TryGetValue(HttpAPI.Param_Resolution, out aValue))
                    {
                        // The options are cleared and rebuilt each time so values from a previous
                        // update are not kept.
                        theDevice.ResolutionOptions.Clear();
                        foreach (String aResolution in aValue.Split(','))
                        {
                            theDevice.ResolutionOptions.Add(aResolution);
                        }
                    }

                    // Rotation
                    if (aParameters.TryGetValue(HttpAPI.Param_Rotation, out aValue))
                    {
                        theDevice.RotationOptions.Clear();
                        foreach (String aRotation in aValue.Split(','))
                        {
                            theDevice.RotationOptions.Add(aRotation);
                        }
                    }

                    // When the query succeeds, the name is always replaced using the product short
                    // name, overwriting any name set earlier.
                    theDevice.LocalName = theDevice.ProdShortName + " - " + theDevice.Address;
                } // aStatus == DeviceStatus.Ok

                // The status is stored and true returned even when the query failed, so callers
                // can read why.
                theDevice.DeviceStatus = aStatus;
                return true;
            } // aAddress != null

            // In every other case return false
            return false;
        }


        /// <summary>
        /// Returns if device has DCIris enabled.
        /// </summary>
        /// <param name="theDevice">The device to query.</param>
        /// <returns>True if the device reports DC-Iris as enabled.</returns>
        public Boolean IsDCIrisEnabled(Device theDevice)
        {
            // Try to determine if the device is Axis camera using its CGI functionality
            // If proper communication address exists
            String aAddress = ServiceMgr.Instance.Adapter.GetCommunicationAddress(theDevice);
            if (aAddress != null)
            {
                Dictionary<string, string> aParameters;
                DeviceStatus aStatus = ParamCGI.GetParameters(aAddress, theDevice.Port, manager.Library.GetAnyCredentials(theDevice.DatabaseId),
                    HttpAPI.DCIrisEnabled, out aParameters);

                String aValue;
                if (aStatus == DeviceStatus.Ok && aParameters.TryGetValue(HttpAPI.Param_DCIrisEnabled, out aValue))
                {
                    // The comparison is case-sensitive, unlike the DC-Iris property read in
                    // Update.
                    return aValue == HttpAPI.DCIris_Enabled;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the names and directions of the device's I/O ports.
        /// </summary>
        /// <param name="device">The device to query.</param>
        /// <returns>The list of ports, empty if the device could not be queried.</returns>
        /* background only */
        public List<Port> GetIONames(Device device)
        {
            String aAddress = ServiceMgr.Instance.Adapter.GetCommunicationAddress(device);
            if (aAddress == null)
            {
                return new List<Port>();
            }

            NetworkCredential aCredential = manager.Library.GetAnyCredentials(device.DatabaseId);
            string aUrlFormat;
            // Only API versions 2 and 3 are queried; version 3 also asks for the IOPort group. Any
            // other version returns an empty list.
            switch (device.HttpApiVersion)
            {
                case 2:
                    aUrlFormat = HttpAPI.DeviceIONames;
                    break;
                case 3:
                    aUrlFormat = HttpAPI.Vapix3_IO_Ports;
                    break;
                default:
                    return new List<Port>();
            }
            Dictionary<string, string> aParameters;
            DeviceStatus aStatus = ParamCGI.GetParameters(aAddress, device.Port, aCredential, aUrlFormat, out aParameters);

            if (aStatus != DeviceStatus.Ok)
            {
                return new List<Port>();
            }

            if (device.HttpApiVersion != 2)
            {
                return GetIONamesWithVapix3(aParameters);
            }
            else
            {
                return GetIONamesWithVapix2(aParameters);
            }
        }

        /// <summary>
        /// Gets the IO names.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The ports described by the parameters.</returns>
        private static List<Port> GetIONamesWithVapix3(Dictionary<string, string> parameters)
        {
            List<Port> aResult = new List<Port>();

            // Use max values to determine the number of certain IO devices
            int aPortCount = TryParseParameter(parameters, HttpAPI.Param_NbrOfInputs);
            aPortCount += TryParseParameter(parameters, HttpAPI.Param_NbrOfOutputs);

            // Add parameters for all ports
            for (int i = 0; i < aPortCount; ++i)
            {
                String aIndex = i.ToString(CultureInfo.InvariantCulture);
                string aIOString = string.Format(CultureInfo.InvariantCulture,
                    HttpAPI.Vapix3_IO_Direction, aIndex);
                string aInputName = string.Format(CultureInfo.InvariantCulture,
                    HttpAPI.Vapix3_IO_InputName, aIndex);
                string aOutputName = string.Format(CultureInfo.InvariantCulture,
                    HttpAPI.Vapix3_IO_OutputName, aIndex);
                Port aPort = new Port();
                // Try to get the direction
                if (parameters.ContainsKey(aIOString))
                {
                    aPort.Direction = parameters[aIOString] == HttpAPI.Vapix3_IO_Input ? PortDirection.Input : PortDirection.Output;
                    // Try to get its name
                    if (parameters.ContainsKey(aInputName))
                    {
                        aPort.Name = parameters[aInputName];
                    }
                    else if (parameters.ContainsKey(aOutputName))
                    {
                        aPort.Name = parameters[aOutputName];
                    }
                    aResult.Add(aPort);
                }
                else
                {
                    // Parsing stops at the first index with no direction entry, so any later ports
                    // are not listed.
                    break;
                }

            }

            return aResult;
        }

        /// <summary>
        /// Gets the IO names.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>The ports described by the parameters.</returns>
        private static List<Port> GetIONamesWithVapix2(Dictionary<string, string> parameters)
        {
            List<Port> aResult = new List<Port>();
            // Inputs are listed before outputs; an index with no name entry is skipped rather than
            // ending the loop.
            int anIn = TryParseParameter(parameters, HttpAPI.Param_NbrOfInputs);
            if (anIn > 0)
            {
                // Add parameters for all inputs
                for (int i = 0; i < anIn; ++i)
                {
                    String aIndex = i.ToString(CultureInfo.InvariantCulture);
                    string anInput = string.Format(CultureInfo.InvariantCulture,
                        HttpAPI.Param_InputName, aIndex);
                    if (parameters.ContainsKey(anInput))
                    {
                        aResult.Add(new Port() { Direction = PortDirection.Input, Name = parameters[anInput] });
                    }
                }
            }

            // Add outputs
            int anOut = TryParseParameter(parameters, HttpAPI.Param_NbrOfOutputs);
            if (anOut > 0)
            {
                // Add parameters for all outputs
                for (int i = 0; i < anOut; ++i)
                {
                    String aIndex = i.ToString(CultureInfo.InvariantCulture);
                    string anOutput = string.Format(CultureInfo.InvariantCulture,
                        HttpAPI.Param_OutputName, aIndex);
                    if (parameters.ContainsKey(anOutput))
                    {
                        aResult.Add(new Port() { Direction = PortDirection.Output, Name = parameters[anOutput] });
                    }
                }
            }
            return aResult;
        }

        /// <summary>
        /// A missing or unparseable value counts as zero, so the callers simply list no ports of
        /// that kind.
        /// </summary>
        private static int TryParseParameter(Dictionary<string, string> parameters, string parameterName)
        {
            if (parameters.ContainsKey(parameterName))
            {
                try
                {
                    return int.Parse(parameters[parameterName], CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                }
                catch (ArgumentNullException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            return 0;
        }
    }
}
