namespace MobileMonitor.Settings
{
    /// <summary>
    /// What type of information is shown below the device name in device views
    /// </summary>
    public enum DeviceListDisplayInfo
    {
        /// <summary>
        /// The order matches the labels in SortByControl.
        /// </summary>
        DeviceName,
        IPAddress,
        SerialNumber,
        Status
    }
}
