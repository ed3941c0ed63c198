namespace MobileMonitor.Data
{
    /// <summary>
    /// Different states for the status update event.
    /// </summary>
    public enum DeviceUpdateType
    {
        /// <summary>
        /// This tells a listener whether a device was added, changed or dropped.
        /// </summary>
        New,
        Updated,
        Removed
    }
}
