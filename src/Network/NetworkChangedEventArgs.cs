/*
 * Event data holding a network's previous address and state. Both are set once by the constructor
 * and are read-only outside the class.
 */
namespace MobileMonitor.Network
{
    using System;

    public class NetworkChangedEventArgs : EventArgs
    {
        public string OldAddress { get; private set; }
        public NetworkState OldNetworkState { get; private set; }

        public NetworkChangedEventArgs(string oldAddress, NetworkState oldNetworkState)
        {
            this.OldAddress = oldAddress;
            this.OldNetworkState = oldNetworkState;
        }
    }
}
