using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace StandInCamera
{
    /// <summary>
    /// Answers multicast DNS queries for the camera's service on 224.0.0.251:5353. Several
    /// cameras share the port. The answer is one PTR record, then SRV (the HTTP port), TXT
    /// (macaddress=serial) and A (the camera's address) as additional records, each name written
    /// out in full.
    /// </summary>
    internal sealed class MulticastDnsResponder
    {
        private const int DnsPort = 5353;
        private const string ServiceName = "_axis-video._tcp.local";
        private const ushort TypeA = 1, TypePtr = 12, TypeTxt = 16, TypeSrv = 33, TypeAny = 255;
        private const ushort ClassIn = 1;
        /// <summary>The class's top bit: in a question it asks for a unicast answer, in a record it flushes caches.</summary>
        private const ushort ClassTopBit = 0x8000;
        private static readonly IPAddress GroupAddress = IPAddress.Parse("224.0.0.251");

        private readonly CameraSettings mySettings;
        private readonly string myInstanceName;
        private readonly string myHostName;

        public MulticastDnsResponder(CameraSettings theSettings)
        {
            mySettings = theSettings;
            string aLabel = theSettings.Name.Replace('.', ' ');
            while (Encoding.UTF8.GetByteCount(aLabel) > 63) aLabel = aLabel.Substring(0, aLabel.Length - 1);
            if (aLabel.Length == 0) aLabel = theSettings.SerialNumber;
            myInstanceName = aLabel + "." + ServiceName;
            myHostName = "camera-" + theSettings.SerialNumber.ToLowerInvariant() + ".local";
        }

        /// <summary>Receives and answers queries until the process ends.</summary>
        public void Run()
        {
            try
            {
                Socket aSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                aSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                aSocket.Bind(new IPEndPoint(IPAddress.Any, DnsPort));
                aSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(GroupAddress, mySettings.Address));
                aSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, mySettings.Address.GetAddressBytes());
                aSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 255);

                byte[] aBuffer = new byte[9000];
                while (true)
                {
                    EndPoint aSender = new IPEndPoint(IPAddress.Any, 0);
                    int aLength = aSocket.ReceiveFrom(aBuffer, ref aSender);
                    bool aWantsUnicast;
                    if (!AsksForService(aBuffer, aLength, out aWantsUnicast)) continue;

                    // A query that asks for a unicast answer, or one not sent from the mDNS port,
                    // is answered to its sender; any other to the group.
                    IPEndPoint aFrom = (IPEndPoint)aSender;
                    bool aUnicast = aWantsUnicast || aFrom.Port != DnsPort;
                    ushort anId = aUnicast ? (ushort)((aBuffer[0] << 8) | aBuffer[1]) : (ushort)0;
                    byte[] anAnswer = BuildAnswer(anId);
                    aSocket.SendTo(anAnswer, aUnicast ? aFrom : new IPEndPoint(GroupAddress, DnsPort));
                    Console.WriteLine("mDNS: answered {0}{1}", aFrom, aUnicast ? "" : " through the group");
                }
            }
            catch (Exception anException)
            {
                Console.Error.WriteLine("mDNS stopped: " + anException.Message);
            }
        }

        /// <summary>
        /// Whether the packet is a query with a question for the service's PTR (or any) record;
        /// theUnicast tells whether such a question has its unicast-response bit set.
        /// </summary>
        private static bool AsksForService(byte[] thePacket, int theLength, out bool theUnicast)
        {
            theUnicast = false;
            if (theLength < 12) return false;
            // Only standard queries: no QR bit, opcode 0
            if ((thePacket[2] & 0xF8) != 0) return false;
            int aQuestions = (thePacket[4] << 8) | thePacket[5];
            int anOffset = 12;
            bool aFound = false;
            try
            {
                for (int i = 0; i < aQuestions; i++)
                {
                    string aName = ReadName(thePacket, theLength, ref anOffset);
                    if (anOffset + 4 > theLength) return false;
                    int aType = (thePacket[anOffset] << 8) | thePacket[anOffset + 1];
                    int aClass = (thePacket[anOffset + 2] << 8) | thePacket[anOffset + 3];
                    anOffset += 4;
                    if (string.Equals(aName, ServiceName, StringComparison.OrdinalIgnoreCase)
                        && (aType == TypePtr || aType == TypeAny) && ((aClass & 0x7FFF) == ClassIn || (aClass & 0x7FFF) == TypeAny))
                    {
                        aFound = true;
                        theUnicast |= (aClass & ClassTopBit) != 0;
                    }
                }
            }
            catch (FormatException)
            {
                return false;
            }
            return aFound;
        }

        /// <summary>Reads a name at theOffset, following compression pointers, and moves past it.</summary>
        private static string ReadName(byte[] thePacket, int theLength, ref int theOffset)
        {
            StringBuilder aName = new StringBuilder();
            int anOffset = theOffset;
            int aJumps = 0;
            int anEnd = -1;
            while (true)
            {
                if (anOffset >= theLength) throw new FormatException();
                int aLength = thePacket[anOffset];
                if (aLength == 0)
                {
                    anOffset++;
                    break;
                }
                if ((aLength & 0xC0) == 0xC0)
                {
                    if (anOffset + 1 >= theLength || ++aJumps > 16) throw new FormatException();
                    if (anEnd == -1) anEnd = anOffset + 2;
                    anOffset = ((aLength & 0x3F) << 8) | thePacket[anOffset + 1];
                    continue;
                }
                if ((aLength & 0xC0) != 0 || anOffset + 1 + aLength > theLength) throw new FormatException();
                if (aName.Length > 0) aName.Append('.');
                aName.Append(Encoding.UTF8.GetString(thePacket, anOffset + 1, aLength));
                anOffset += 1 + aLength;
            }
            theOffset = anEnd != -1 ? anEnd : anOffset;
            return aName.ToString();
        }

        /// <summary>The answer: a header with no questions, one answer and three additional records.</summary>
        private byte[] BuildAnswer(ushort theId)
        {
            List<byte> aPacket = new List<byte>();
            AddUInt16(aPacket, theId);
            AddUInt16(aPacket, 0x8400);    // a response, authoritative
            AddUInt16(aPacket, 0);         // questions
            AddUInt16(aPacket, 1);         // answers
            AddUInt16(aPacket, 0);         // authority records
            AddUInt16(aPacket, 3);         // additional records

            int aStart = AddRecord(aPacket, ServiceName, TypePtr, ClassIn, 4500);
            AddName(aPacket, myInstanceName);
            EndRecord(aPacket, aStart);

            aStart = AddRecord(aPacket, myInstanceName, TypeSrv, ClassIn | ClassTopBit, 120);
            AddUInt16(aPacket, 0);         // priority
            AddUInt16(aPacket, 0);         // weight
            AddUInt16(aPacket, (ushort)mySettings.Port);
            AddName(aPacket, myHostName);
            EndRecord(aPacket, aStart);

            aStart = AddRecord(aPacket, myInstanceName, TypeTxt, ClassIn | ClassTopBit, 4500);
            byte[] aText = Encoding.ASCII.GetBytes("macaddress=" + mySettings.SerialNumber);
            aPacket.Add((byte)aText.Length);
            aPacket.AddRange(aText);
            EndRecord(aPacket, aStart);

            aStart = AddRecord(aPacket, myHostName, TypeA, ClassIn | ClassTopBit, 120);
            aPacket.AddRange(mySettings.Address.GetAddressBytes());
            EndRecord(aPacket, aStart);

            return aPacket.ToArray();
        }

        /// <summary>Adds a record's name, type, class, TTL and a length to fill; returns where its data starts.</summary>
        private static int AddRecord(List<byte> thePacket, string theName, ushort theType, int theClass, uint theTtl)
        {
            AddName(thePacket, theName);
            AddUInt16(thePacket, theType);
            AddUInt16(thePacket, (ushort)theClass);
            AddUInt16(thePacket, (ushort)(theTtl >> 16));
            AddUInt16(thePacket, (ushort)theTtl);
            AddUInt16(thePacket, 0);
            return thePacket.Count;
        }

        private static void EndRecord(List<byte> thePacket, int theDataStart)
        {
            int aLength = thePacket.Count - theDataStart;
            thePacket[theDataStart - 2] = (byte)(aLength >> 8);
            thePacket[theDataStart - 1] = (byte)aLength;
        }

        private static void AddName(List<byte> thePacket, string theName)
        {
            foreach (string aLabel in theName.Split('.'))
            {
                byte[] aBytes = Encoding.UTF8.GetBytes(aLabel);
                thePacket.Add((byte)aBytes.Length);
                thePacket.AddRange(aBytes);
            }
            thePacket.Add(0);
        }

        private static void AddUInt16(List<byte> thePacket, ushort theValue)
        {
            thePacket.Add((byte)(theValue >> 8));
            thePacket.Add((byte)theValue);
        }
    }
}
