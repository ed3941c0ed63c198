/*
 * Tracks whether this host has a routable address, only a link-local 169.254 address, or none, by
 * resolving its own host name, and uses that state to pick which of a device's addresses to
 * contact. The constructor checks once synchronously, then a timer re-checks every five seconds,
 * starting after one second. When the state or address differs, NetworkChanged is raised carrying
 * the previous address and state.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace MobileMonitor.Network
{
	internal class Adapter : IDisposable
	{
		private Timer networkCheckTimer;

		public event EventHandler<NetworkChangedEventArgs> NetworkChanged;

		public NetworkState NetworkState { get; private set; }
		public string NetworkAddress { get; private set; }

		public Adapter()
		{
			CheckNetworkState();
			networkCheckTimer = new Timer(PeriodicNetworkCheck, null, 1000, 5000);
		}

		private void PeriodicNetworkCheck(Object theState)
		{
			var origNetstate = NetworkState;
			var origNetAddr  = NetworkAddress;
			CheckNetworkState();
			if (origNetAddr != NetworkAddress || origNetstate != NetworkState)
			{
				// Copying the handler to a local keeps a subscriber that detaches after the null
				// check from causing a null call.
				var savedNetworkChanged = NetworkChanged;
				if (savedNetworkChanged != null)
					savedNetworkChanged(this, new NetworkChangedEventArgs(origNetAddr, origNetstate));
			}
		}

		private void CheckNetworkState()
		{
			try
			{
				var iphe = Dns.GetHostEntry(Dns.GetHostName());
				bool foundAutoIp = false;
				bool foundNormal = false;
				// NetworkAddress ends as the last non-loopback address seen, of either kind.
				foreach (IPAddress ipAddr in iphe.AddressList)
				{
					string addrStr = ipAddr.ToString();
					if (addrStr.StartsWith("169.254"))
					{
						foundAutoIp = true;
						NetworkAddress = addrStr;
					}
					else if (addrStr != "127.0.0.1")
					{
						foundNormal = true;
						NetworkAddress = addrStr;
					}
				}

				if (foundNormal)
					NetworkState = NetworkState.Normal;
				else if (foundAutoIp)
					NetworkState = NetworkState.AutoIP;
				else
				{
					NetworkState = NetworkState.NoNetwork;
					NetworkAddress = null;
				}
			}
			catch (Exception)
			{
				NetworkState = NetworkState.NoNetwork;
				NetworkAddress = null;
			}
		}

		/// <summary>
		/// Prefers the address matching the current state and falls back to the other one, so it
		/// returns null if the device has neither.
		/// </summary>
		public string GetCommunicationAddress(Data.Device device)
		{
			if (NetworkState == NetworkState.NoNetwork)
				return null;

			if (NetworkState == NetworkState.AutoIP)
			{
				if (device.AutoIPAddress == null)
					return device.Address;
				return device.AutoIPAddress;
			}

			if (device.Address == null)
				return device.AutoIPAddress;
			return device.Address;
		}

		public static List<string> GetNetworkAddresses()
		{
			var list = new List<string>();
			// Unlike CheckNetworkState, lookup exceptions propagate to the caller here, and
			// link-local addresses are included.
			var iphe = Dns.GetHostEntry(Dns.GetHostName());
			foreach (IPAddress ipAddr in iphe.AddressList)
			{
				string addrStr = ipAddr.ToString();
				if (addrStr != "127.0.0.1")
					list.Add(addrStr);
			}

			return list;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing == true)
			{
				if (networkCheckTimer != null)
				{
					networkCheckTimer.Dispose();
					networkCheckTimer = null;
				}
			}
		}
	}
}
