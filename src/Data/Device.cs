/*
 * Holds one device's connection details, identity and chosen view settings. DatabaseId supplies
 * the key, taken from Id when present and otherwise from SerialNumber. Copy builds a new instance
 * from these values, and UpdateDevice overwrites this instance from another one.
 * DeviceUpdateEventArgs pairs a device with the kind of change that produced it.
 */
using System.Collections.Generic;

namespace MobileMonitor.Data
{
    public class Device
    {
        /// <summary>
        /// Key used by the device dictionaries. Id wins unless it is null or empty, so a device
        /// with Id null and SerialNumber "X" gets the key "X". Once DeviceDatabase.AddDevice
        /// assigns a Guid string to Id, the key becomes that Guid and no longer follows
        /// SerialNumber.
        /// </summary>
        public string DatabaseId
        {
            get
            {
                if(string.IsNullOrEmpty(Id))
                {
                    return this.SerialNumber;
                }
                return this.Id;
            }
        }

        public string Id { get; set; }
        public string Address { get; set; }
        public string AutoIPAddress { get; set; }
        public string SerialNumber { get; set; }
        public DeviceStatus DeviceStatus { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ProdShortName { get; set; }
        public string ProdType { get; set; }
        public int NumberOfSources { get; set; }
        /// <summary>
        /// Only this assembly can replace these lists. Copy and UpdateDevice hand the same list
        /// objects across, so a list may be shared by several Device instances.
        /// </summary>
        public IList<string> RotationOptions { get; internal set; }
        public IList<string> ResolutionOptions { get; internal set; }
        public bool HaveDCIris { get; set; }
        public string LocalName { get; set; }
        public string FriendlyName { get; set; }
        public int NumberOfOutputs { get; set; }
        public int NumberOfInputs { get; set; }
        public string FirmwareVersion { get; set; }
        public int HttpApiVersion { get; set; }
        public bool PtzEnabled { get; set;}
        public string SelectedResolution { get; set;}
        public string SelectedRotation { get; set;}
        public string SelectedFrameRate { get; set;}
        public string SelectedCompression { get; set; }
        public string SelectedChannel { get; set;}

        /// <summary>
        /// Defaults for a freshly made device: it starts as NotAccessible, with port 80, HTTP API
        /// version 2, frame rate "5", compression "40" and channel "1". LocalName, UserName and
        /// Password stay null.
        /// </summary>
        public Device()
        {
            this.DeviceStatus = DeviceStatus.NotAccessible;
            Port = 80;
            ProdShortName = string.Empty;
            ProdType = string.Empty;
            RotationOptions = new List<string>();
            ResolutionOptions = new List<string>();
            FriendlyName = "CAMVIEW";
            FirmwareVersion = string.Empty;
            HttpApiVersion = 2;
            SelectedResolution = string.Empty;
            SelectedRotation = MobileMonitor.Properties.Resources.CameraSetting;
            SelectedFrameRate = "5";
            SelectedCompression = "40";
            SelectedChannel = "1";
        }

        /// <summary>
        /// Returns a new Device with every property carried over, credentials included.
        /// RotationOptions and ResolutionOptions are the same list objects, not duplicates, so
        /// adding to one of them on the copy also changes the original.
        /// </summary>
        public Device Copy()
        {
            return new Device
            {
                Id = this.Id,
                Address = this.Address,
                AutoIPAddress = this.AutoIPAddress,
                SerialNumber = this.SerialNumber,
                DeviceStatus = this.DeviceStatus,
                Port = this.Port,
                UserName = this.UserName,
                Password = this.Password,
                ProdShortName = this.ProdShortName,
                ProdType = this.ProdType,
                NumberOfSources = this.NumberOfSources,
                RotationOptions = this.RotationOptions,
                ResolutionOptions = this.ResolutionOptions,
                HaveDCIris = this.HaveDCIris,
                LocalName = this.LocalName,
                FriendlyName = this.FriendlyName,
                NumberOfOutputs = this.NumberOfOutputs,
                NumberOfInputs = this.NumberOfInputs,
                FirmwareVersion = this.FirmwareVersion,
                HttpApiVersion = this.HttpApiVersion,
                PtzEnabled = this.PtzEnabled,
                SelectedResolution = this.SelectedResolution,
                SelectedRotation = this.SelectedRotation,
                SelectedFrameRate = this.SelectedFrameRate,
                SelectedCompression = this.SelectedCompression,
                SelectedChannel = this.SelectedChannel
            };
        }

        /// <summary>
        /// Overwrites this instance's fields from device, except UserName and Password, which keep
        /// their current values. The option lists are taken over by reference, as in Copy. A null
        /// device throws NullReferenceException on the first read.
        /// </summary>
        public void UpdateDevice(Device device)
        {
            Id = device.Id;
            Address = device.Address;
            AutoIPAddress = device.AutoIPAddress;
            SerialNumber = device.SerialNumber;
            DeviceStatus = device.DeviceStatus;
            Port = device.Port;
            ProdShortName = device.ProdShortName;
            ProdType = device.ProdType;
            NumberOfSources = device.NumberOfSources;
            RotationOptions = device.RotationOptions;
            ResolutionOptions = device.ResolutionOptions;
            HaveDCIris = device.HaveDCIris;
            LocalName = device.LocalName;
            FriendlyName = device.FriendlyName;
            NumberOfOutputs = device.NumberOfOutputs;
            NumberOfInputs = device.NumberOfInputs;
            FirmwareVersion = device.FirmwareVersion;
            HttpApiVersion = device.HttpApiVersion;
            PtzEnabled = device.PtzEnabled;
            SelectedResolution = device.SelectedResolution;
            SelectedRotation = device.SelectedRotation;
            SelectedFrameRate = device.SelectedFrameRate;
            SelectedCompression = device.SelectedCompression;
            SelectedChannel = device.SelectedChannel;
        }
    }

    public class DeviceUpdateEventArgs : System.EventArgs
    {
        /// <summary>
        /// Both properties are set only here, so a handler cannot change them after the event is
        /// raised.
        /// </summary>
        public DeviceUpdateEventArgs(Device device, DeviceUpdateType updateType)
        {
            Device = device;
            UpdateType = updateType;
        }

        public Device Device { get; private set; }
        public DeviceUpdateType UpdateType { get; private set; }
    }
}
