namespace MobileMonitor.UI
{
    /// <summary>
    /// View mode enumerations
    /// </summary>
    public enum ViewMode
    {
        /// <summary>
        /// Which nodes the tree view shows.
        /// </summary>
        All,
        Directory,
        Devices
    }
}
