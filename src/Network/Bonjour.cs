namespace MobileMonitor.Network
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Listening for announcement messages. Announcement messages are sent via UDP multicast
    /// </summary>
    internal class Bonjour
    {
        /// <summary>
        /// Event when a new discovery is found
        /// </summary>
        public event EventHandler<BonjourEventArgs> DiscoveryUpdate;

        /// <summary>
        /// The number of announcement packages per request
        /// </summary>
        private const int BonjourAnnoucementPackets = 3;

        /// <summary>
        /// The string how the mac address is displayed in the responses
        /// </summary>
        private const string MACAddress = "macaddress=";

        #region Members

        /// <summary>
        /// UDP client
        /// </summary>
        private UdpClient myUdpClient;

        /// <summary>
        /// State whether it is running or not
        /// </summary>
        private volatile bool myIsRunning;

        /// <summary>
        /// Dictionary for storing old events, we need to make sure that we deliver only one event per instance
        /// </summary>
        private Dictionary<string, BonjourEventArgs> myOldEvents;

        /// <summary>
        /// Event for requesting a new pulse
        /// </summary>
        private AutoResetEvent myRequestAnnouncePulse;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public Bonjour()
        {
            this.myOldEvents = new Dictionary<string, BonjourEventArgs>();
            this.myRequestAnnouncePulse = new AutoResetEvent(false);
        }

        /// <summary>
        /// Start listening for announce packets
        /// </summary>
        /// <returns>True if Bonjour is running, otherwise false</returns>
        public bool Start()
        {
            // A second Start while running does nothing and still returns true. A port already in
            // use makes the UdpClient constructor throw instead.
            if (!this.myIsRunning)
            {
                this.myUdpClient = new UdpClient(BonjourPort, AddressFamily.InterNetwork);
                this.JoinMulticastGroup();

                // Clearing before the listener starts makes every device on the network be
                // reported again.
                this.myOldEvents.Clear();
                // The flag is set before the threads start, because both of their loops exit at
                // once while it is false.
                this.myIsRunning = true;

                // The worker is given its own client, so that after a Stop and a new Start it
                // still closes the old client and not the new one.
                UdpClient aUdpClient = this.myUdpClient;
                Thread aThread = new Thread(delegate() { this.WorkerThread(aUdpClient); });
                aThread.IsBackground = true;
                aThread.Start();

                aThread = new Thread(new ThreadStart(this.PulseThread));
                aThread.IsBackground = true;
                aThread.Start();

                // The AutoResetEvent keeps this signal even if the pulse thread is not waiting
                // yet, so the first round of requests is not lost.
                this.myRequestAnnouncePulse.Set();
            }

            return true;
        }

        /// <summary>
        /// Stop listening for announce packets
        /// </summary>
        public void Stop()
        {
            // Closing the client below makes the listener's blocking Receive throw, which is what
            // ends that thread.
            this.myIsRunning = false;
            // Wakes the pulse thread, so that it sees the flag and ends
            this.myRequestAnnouncePulse.Set();

            // Errors are swallowed, so Stop before any Start, or a second Stop, has no visible
            // effect.
            try
            {
                this.DropMulticastGroup();
                this.myUdpClient.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Refresh
        /// </summary>
        public void Refresh()
        {
            // Forgetting the reported devices makes each one raise DiscoveryUpdate again on its
            // next announcement.
            lock (this.myOldEvents)
            {
                this.myOldEvents.Clear();
            }
            this.myRequestAnnouncePulse.Set();
        }

        /// <summary>
        /// Join multicast group
        /// </summary>
        public void JoinMulticastGroup()
        {
            //  Join the multicast group
            try
            {
                this.myUdpClient.JoinMulticastGroup(BonjourMulticastAddress);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Drop multicast group
        /// </summary>
        public void DropMulticastGroup()
        {
            //  Leave the multicast group
            try
            {
                this.myUdpClient.DropMulticastGroup(BonjourMulticastAddress);
            }
            catch (Exception)
            {
            }
        }

        #region Internal methods

        /// <summary>
        /// Thread for requesting announce packages Event when a new pulse is requested
        /// </summary>
        private void PulseThread()
        {
            // Each wake sends one round of requests. Signals that arrive during a round merge into
            // one, since the event holds at most one pending signal.
            while (this.myIsRunning)
            {
                this.myRequestAnnouncePulse.WaitOne();

                // Stop sets the event to release this wait, so the flag is checked again before
                // sending.
                if (this.myIsRunning)
                {
                    this.SendAnnouncementRequest(BonjourAnnoucementPackets);
                }
            }
        }

        /// <summary>
        /// Thread for listing for announce packages
        /// </summary>
        /// <param name="theUdpClient">The client this thread listens on</param>
        private void WorkerThread(UdpClient theUdpClient)
        {
            try
            {
                // Receive overwrites this with the sender's endpoint.
                IPEndPoint aEndPoint = new IPEndPoint(IPAddress.Any, 0);

                while (this.myIsRunning)
                {
                    byte[] aReceivedMessage = theUdpClient.Receive(ref aEndPoint);

                    BonjourEventArgs aBonjourEventArgs = ParseBonjourPacket(aReceivedMessage);
                    if (aBonjourEventArgs != null)
                    {
                        // Announcements are keyed by serial number. The repeated packets of one
                        // pulse raise the event once, and a changed address or port raises it
                        // again.
                        BonjourEventArgs aOldBonjourEventArgs = null;

                        // Refresh clears the dictionary from another thread, so it is used under its lock
                        lock (this.myOldEvents)
                        {
                            // Check whether we already sent this bonjour event
                            if (this.myOldEvents.TryGetValue(aBonjourEventArgs.SerialNumber, out aOldBonjourEventArgs))
                            {
                                // If changed, remove from list -> send event again
                                if (!aOldBonjourEventArgs.Compare(aBonjourEventArgs))
                                {
                                    this.myOldEvents.Remove(aBonjourEventArgs.SerialNumber);
                                    aOldBonjourEventArgs = null;    // Set it to null, to allow to send the event
                                }
                            }

                            if (aOldBonjourEventArgs == null)
                            {
                                this.myOldEvents.Add(aBonjourEventArgs.SerialNumber, aBonjourEventArgs);

                                // Send event
                                if (this.DiscoveryUpdate != null)
                                {
                                    // The handler runs on this background thread with the lock
                                    // held. Handlers that touch controls must marshal to the UI
                                    // thread, and an exception from a handler ends the listener.
                                    this.DiscoveryUpdate(this, aBonjourEventArgs);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A listener that ends while its client is still the current one lets Start run
                // again; after a Stop and a new Start the flag is the new listener's.
                if (theUdpClient == this.myUdpClient)
                {
                    this.myIsRunning = false;
                }
            }

            // Clean up
            try
            {
                theUdpClient.DropMulticastGroup(BonjourMulticastAddress);
                theUdpClient.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends announce requests
        /// </summary>
        /// <param name="theCount">How many announcement packages to request</param>
        /// <returns>True if request was sent, otherwise false</returns>
        private bool SendAnnouncementRequest(int theCount)
        {
            //  Send it to the multicast address
            try
            {
                // Requests go to the multicast group on the same port the client is bound to.
                IPEndPoint aEndPoint = new IPEndPoint(BonjourMulticastAddress, BonjourPort);

                for (int i = 0; i < theCount; i++)
                {
                    this.myUdpClient.Send(AnnounceRequestPacket, AnnounceRequestPacket.Length, aEndPoint);
                    // A round blocks this thread for about one second per packet, so about 3 s for
                    // the default count. A send failure skips the remaining packets.
                    Thread.Sleep(1000);
                }
                
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Parse a Bonjour packet (announce messages)
        /// </summary>
        /// <param name="aPacket">The packet to parse</param>
        /// <returns>EventArgs on success, otherwise null</returns>
        private static BonjourEventArgs ParseBonjourPacket(byte[] aPacket)
        {
            // A short packet throws on an out-of-range index and the catch turns it into null, so
            // the fixed-offset checks need no length tests.
            try
            {
                // Verify received package
                if (aPacket[2] != 0x84 || aPacket[3] != 0x00)
                {
                    return null;
                }

                if (aPacket[4] != 0x00 || aPacket[5] != 0x00)   // QDCount
                {
                    return null;
                }

                if (aPacket[6] != 0x00 || aPacket[7] != 0x01)   // ANCount
                {
                    return null;
                }

                // Check for offset and pattern
                int anOffset = 11;

                // Find first field ending 
                while (aPacket[anOffset] != 0x00)
                {
                    anOffset++;
                }

                // Go beyond the ending
                anOffset++;

                if (aPacket[anOffset] != 0x00 || aPacket[anOffset + 1] != 0x0c)   // Type pointer
                {
                    return null;
                }

                string anIPAddress;
                string anAutoIPAddress;
                // Addresses, port and serial number are searched from the end of the first name
                // onward, not from the start of the packet.
                ParseAddressesInPacket(out anIPAddress, out anAutoIPAddress, aPacket, anOffset);
                int aPort = ParsePortInPacket(aPacket, anOffset);
                string aSerialnumber = ParseSerialNumberInPacket(aPacket, anOffset);

                // A packet is reported only with a serial number and at least one address. Port 0
                // is accepted.
                if (aSerialnumber == null)
                {
                    return null;
                }

                if (anIPAddress == null && anAutoIPAddress == null)
                {
                    return null;
                }

                return new BonjourEventArgs(aSerialnumber, anIPAddress, anAutoIPAddress, aPort);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Parse packet for IP Address and AutoIP Address
        /// </summary>
        /// <param name="theIPAddress">IP Address, will be set to null if IP Address could not be found</param>
        /// <param name="theAutoIPAddress">AutoIP Address, will be set to null if AutoIP Address could not be found</param>
        /// <param name="thePacket">Packet to parse</param>
        /// <param name="theOffset">Starting point for parsing</param>
        private static void ParseAddressesInPacket(out string theIPAddress, out string theAutoIPAddress, byte[] thePacket, int theOffset)
        {
            // Later matches overwrite earlier ones, so the last address of each kind in the packet
            // wins.
            theIPAddress = null;
            theAutoIPAddress = null;

            for (int i = Math.Max(theOffset, 10); i < (thePacket.Length - 2); i++)
            {
                if (thePacket[i - 2] == 0x00 && thePacket[i - 1] == 0x04)
                {
                    if (thePacket[i - 8] == 0x00 || thePacket[i - 8] == 0x80)
                    {
                        if (thePacket[i - 7] == 0x01 && thePacket[i - 10] == 0x00 && thePacket[i - 9] == 0x01)
                        {
                            // IP4 Address detected
                            string aAddress = thePacket[i].ToString(CultureInfo.InvariantCulture) + "." + thePacket[i + 1].ToString(CultureInfo.InvariantCulture) + "." + thePacket[i + 2].ToString(CultureInfo.InvariantCulture) + "." + thePacket[i + 3].ToString(CultureInfo.InvariantCulture);
                            // Link-local addresses (169.254.x.x) go to the AutoIP field, and all
                            // others go to the IP field.
                            if (aAddress.StartsWith("169.254"))
                            {
                                theAutoIPAddress = aAddress;
                            }
                            else
                            {
                                theIPAddress = aAddress;
                            }

                            // Together with the loop's own step, this moves past the four address
                            // bytes.
                            i += 3;     // Set loop counter such that we reduce the amount of checks
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parse a portnumber of a device (announce messages)
        /// </summary>
        /// <param name="thePacket">The announce message</param>
        /// <param name="theOffset">The starting offset for the parsing</param>
        /// <returns>The portnumber, 0 if could not parse portnumber</returns>
        private static int ParsePortInPacket(byte[] thePacket, int theOffset)
        {
            try
            {
                // Starting at 14 keeps index i - 14 from going negative, and the upper bound keeps
                // i + 1 inside the packet. The first match wins.
                for (int i = Math.Max(theOffset, 14); i < (thePacket.Length - 1); i++)
                {
                    if (thePacket[i - 2] == 0x00 && thePacket[i - 1] == 0x00)
                    {
                        if (thePacket[i - 4] == 0x00 && thePacket[i - 3] == 0x00)
                        {
                            if (thePacket[i - 12] == 0x00 || thePacket[i - 12] == 0x80)
                            {
                                if (thePacket[i - 11] == 0x01 && thePacket[i - 14] == 0x00 && thePacket[i - 13] == 0x21)
                                {
                                    // Big-endian: bytes 0x1F 0x90 give 31 * 256 + 144 = 8080.
                                    int aPort = thePacket[i] << 8;
                                    aPort += thePacket[i + 1];
                                    return aPort;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// Parse serialnumber of a device (announce messages)
        /// </summary>
        /// <param name="aPacket">The announce message</param>
        /// <param name="anOffset">The starting offset for the parsing</param>
        /// <returns>The serialnumber, null if could not parse serialnumber</returns>
        private static string ParseSerialNumberInPacket(byte[] aPacket, int anOffset)
        {
            // Decoded as ASCII from the offset, so bytes above 0x7F become '?' and cannot match
            // the key.
            string aMessage = Encoding.ASCII.GetString(aPacket, anOffset, aPacket.Length - anOffset);

            int anIndex = aMessage.IndexOf(MACAddress);

            // Exactly 12 characters after the key are taken and uppercased:
            // "macaddress=0a1b2c3d4e5f" gives "0A1B2C3D4E5F". If fewer than 12 remain, Substring
            // throws and the caller's catch drops the packet.
            if (anIndex != -1)
            {
                // Get the serialnumber
                return aMessage.Substring(anIndex + MACAddress.Length, 12).ToUpper(CultureInfo.InvariantCulture);
            }

            return null;
        }
        #endregion

        #region Members and Properties

        /// <summary>
        /// The announce request packet to be send to detect applications/devices on the subnet
        /// 0x0b 0x5f 0x61 0x78 0x69 0x73 0x2d 0x76 0x69 0x64 0x65 0x6f -> _axis-video
        /// 0x04 0x5f 0x74 0x63 0x70 -> _tcp
        /// 0x05 0x6c 0x6f 0x63 0x61 0x6c -> _local
        /// 0x00 -> Answer needed in announce messages
        /// 0x0c -> Question for pointer
        /// 0x80 0x01 -> QClass IN     -> class IN
        /// </summary>
        private static byte[] AnnounceRequestPacket = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x0b, 0x5f, 0x61, 0x78, 0x69, 0x73, 0x2d, 0x76, 0x69, 0x64, 0x65, 0x6f, 0x04, 0x5f, 0x74, 0x63, 0x70, 0x05, 0x6c, 0x6f, 0x63, 0x61, 0x6c, 0x00, 0x00, 0x0c, 0x80, 0x01 };

        /// <summary>
        /// The port for the bonjour server
        /// </summary>
        private static int BonjourPort = 5353;

        /// <summary>
        /// The multicast address for the bonjour server
        /// </summary>
        private static IPAddress BonjourMulticastAddress = IPAddress.Parse("224.0.0.251");
        #endregion
    }

    #region EventArgs

    /// <summary>
    /// BonjourEvent that contains SerialNumber, IPAddress and AutoIPAddress (Limited link layer address (ie 169.254.x.x))
    /// </summary>
    public class BonjourEventArgs : EventArgs
    {
        #region Members

        /// <summary>
        /// Values are fixed at construction; Compare is the only logic that reads them.
        /// </summary>
        private string mySerialNumber;
        private string myIPAddress;
        private string myAutoIPAddress;
        private int myPort;

        #endregion

        #region Properties

        public string SerialNumber
        {
            get
            {
                return this.mySerialNumber;
            }
        }

        public string IPAddress
        {
            get
            {
                return this.myIPAddress;
            }
        }

        public string AutoIPAddress
        {
            get
            {
                return this.myAutoIPAddress;
            }
        }

        public int Port
        {
            get
            {
                return this.myPort;
            }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theSerialNumber">Serialnumber</param>
        /// <param name="theIPAddress">IP-Address</param>
        /// <param name="theAutoIPAddress">AutoIP-Address</param>
        /// <param name="thePort">Portnumber</param>
        public BonjourEventArgs(string theSerialNumber, string theIPAddress, string theAutoIPAddress, int thePort)
        {
            this.mySerialNumber = theSerialNumber;
            this.myIPAddress = theIPAddress;
            this.myAutoIPAddress = theAutoIPAddress;
            this.myPort = thePort;
        }

        /// <summary>
        /// Compare this instance with an another BonjourEventArgs instance
        /// </summary>
        /// <param name="theArgs">The instance to compare</param>
        /// <returns>True if conent is equal, otherwise false</returns>
        public bool Compare(BonjourEventArgs theArgs)
        {
            // Compares field by field. Strings compare by value and two nulls count as equal; a
            // null argument throws NullReferenceException.
            if (theArgs.SerialNumber == this.SerialNumber &&
                theArgs.IPAddress == this.IPAddress &&
                theArgs.AutoIPAddress == this.AutoIPAddress &&
                theArgs.Port == this.Port)
            {
                // Ok, they are all equals
                return true;
            }

            return false;
        }
    }
    #endregion
}
