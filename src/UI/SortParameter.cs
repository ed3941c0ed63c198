namespace MobileMonitor.UI
{
    /// <summary>
    /// Events to occur when selecting devices
    /// </summary>
    public enum SortParameter
    {
        /// <summary>
        /// The order matches the SortByControl items: Name, Address, SerialNumber, Status.
        /// </summary>
        Name,
        IPAddress,
        SerialNumber,
        Status,
        LocalName
    }
}
