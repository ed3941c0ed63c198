namespace MobileMonitor.Network
{
    /// <summary>
    /// Describes the current state of the network that the application is interested in.
    /// </summary>
    public enum NetworkState
    {
        /// <summary>
        /// The normal state of the network; AC-power connected and communication made through TCP/IP.
        /// </summary>
        Normal,
        /// <summary>
        /// The network is AutoIP, link enabled without communication possibility.
        /// </summary>
        AutoIP,
        /// <summary>
        /// The network connection is either disabled, or slowed down because of the battery saving mode (or PPP?). This means that the state
        /// is not normal and the application should take appropriate steps.
        /// </summary>
        NoNetwork
    }
}
