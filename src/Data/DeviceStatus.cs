namespace MobileMonitor.Data
{
    /// <summary>
    /// Known status types for the device objects. 
    /// </summary>
    public enum DeviceStatus
    {
        /// <summary>
        /// Devices are sorted by status, among other keys.
        /// </summary>
        Ok,
        CredentialsMismatch,
        NotAccessible,
        Nak,
        Offline,
        NotAdded,
        WrongDevice,
        Unknown
    }
}
