/*
 * Keeps a locked list of devices matched by SerialNumber. After each insert or replace it raises
 * DeviceUpdate, marked New or Updated, with a copy of the device. The list stores copies, and
 * events are raised outside the lock.
 */
using System.Collections.Generic;

namespace MobileMonitor.Data
{
    internal class DeviceList
    {
        public event System.EventHandler<DeviceUpdateEventArgs> DeviceUpdate;
        private List<Device> devices;

        private readonly object syncRoot = new object();


        public DeviceList()
        {
            devices = new List<Device>();
        }

        /// <summary>
        /// Puts the credentials on a copy, so the caller's object is left unchanged.
        /// </summary>
        public void UpdateDevice(Device theDevice, string userName, string password)
        {
            if (theDevice == null)
            {
                throw new System.ArgumentException("theDevice is null");
            }
            Device tempDevice = theDevice.Copy();
            tempDevice.UserName = userName;
            tempDevice.Password = password;
            this.UpdateDevice(tempDevice);
        }

        public void UpdateDevice(Device theDevice)
        {
            if (theDevice == null)
            {
                throw new System.ArgumentException("theDevice is null");
            }

            DeviceUpdateType updateType;
            Device existingDevice;

            lock (syncRoot)
            {
                existingDevice = FindDevice(theDevice.SerialNumber);
                if (existingDevice != null)
                {
                    // A replaced entry is removed and the new copy is appended, so an updated
                    // device moves to the end of the list.
                    devices.Remove(existingDevice);
                    updateType = DeviceUpdateType.Updated;
                }
                else
                {
                    updateType = DeviceUpdateType.New;
                }
                devices.Add(theDevice.Copy());
            }

            // Raised outside the lock, so a handler may call back into this list. The handler gets
            // its own copy.
            if (DeviceUpdate != null)
            {
                DeviceUpdate(this, new DeviceUpdateEventArgs(theDevice.Copy(), updateType));
            }
        }

        public void ClearAllDevices()
        {
            lock (syncRoot)
            {
                devices.Clear();
            }
        }

        /// <summary>
        /// Works on a snapshot because UpdateDevice removes and re-adds entries during the loop.
        /// Each device raises an Updated event, and since the devices are re-appended in order, the
        /// list ends in its original order.
        /// </summary>
        public void UpdateAllDevices()
        {
            List<Device> copy;
            lock (syncRoot)
            {
                copy = new List<Device>(devices);
            }
            foreach (var device in copy)
            {
                UpdateDevice(device);
            }
        }

        /// <summary>
        /// Returns the stored instance itself, not a copy. Entries with a null SerialNumber match a
        /// null argument.
        /// </summary>
        private Device FindDevice(string serialNumber)
        {
            lock (syncRoot)
            {
                foreach (Device device in devices)
                {
                    if (device.SerialNumber == serialNumber)
                    {
                        return device;
                    }
                }
                return default(Device);
            }
        }
    }
}
