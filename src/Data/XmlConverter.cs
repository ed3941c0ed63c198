/*
 * Converts the in-memory device database to and from its XML-serializable form, field by field and
 * in both directions. ToDeviceDatabaseXml and ToDeviceDatabase are the entry points. Each passes
 * devices, sequences and the folder tree to private helpers, which recurse through subfolders.
 * Dictionaries are written out as plain lists and rebuilt on reading, keyed by each device's
 * DatabaseId and each sequence's Id. User names, passwords, friendly names, local names and
 * sequence names are stored Base64-encoded, so writing and reading must use the same ToBase64 and
 * ToASCII pair.
 */
namespace MobileMonitor.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    internal static class XmlConverter
    {
        /// <summary>
        /// A null database gives null. Otherwise the three parts are converted independently, so a
        /// null Devices, Sequences or Root becomes null in the XML as well.
        /// </summary>
        public static DeviceDatabaseXml ToDeviceDatabaseXml(DeviceDatabase database)
        {
            return database == null? 
                null : 
                new DeviceDatabaseXml()
                {
                    Devices = XmlConverter.ToDeviceXmlList(database.Devices),
                    Sequences = XmlConverter.ToSequenceXmlList(database.Sequences),
                    Root = XmlConverter.ToFolderXml(database.Root)
                };
        }

        /// <summary>
        /// Reverses ToDeviceDatabaseXml. A FormatException from a malformed Base64 field, or an
        /// ArgumentException from a duplicate key, propagates to the caller, and no partial
        /// database is returned.
        /// </summary>
        public static DeviceDatabase ToDeviceDatabase(DeviceDatabaseXml xml)
        {
            return xml == null?
                null :
                new DeviceDatabase()
                {
                    Devices = XmlConverter.ToDeviceDictionary(xml.Devices),
                    Sequences = XmlConverter.ToSequenceDictionary(xml.Sequences),
                    Root = XmlConverter.ToFolder(xml.Root)
                };
        }

        /// <summary>
        /// Four text fields pass through ToBase64. The option lists are copied with ToList, so
        /// later changes to the device's lists do not alter this XML object.
        /// </summary>
        private static DeviceXml ToDeviceXml(Device device)
        {
            return device == null?
                null : 
                new DeviceXml()
                {
                    Id = device.Id,
                    Address = device.Address,
                    AutoIPAddress = device.AutoIPAddress,
                    SerialNumber = device.SerialNumber,
                    DeviceStatus = device.DeviceStatus,
                    Port = device.Port,
                    UserName = ToBase64(device.UserName),
                    Password = ToBase64(device.Password),
                    ProdShortName = device.ProdShortName,
                    ProdType = device.ProdType,
                    NumberOfSources = device.NumberOfSources,
                    RotationOptions = device.RotationOptions.ToList(),
                    ResolutionOptions = device.ResolutionOptions.ToList(),
                    HaveDCIris = device.HaveDCIris,
                    FriendlyName = ToBase64(device.FriendlyName),
                    LocalName = ToBase64(device.LocalName),
                    NumberOfOutputs = device.NumberOfOutputs,
                    NumberOfInputs = device.NumberOfInputs,
                    FirmwareVersion = device.FirmwareVersion,
                    HttpApiVersion = device.HttpApiVersion,
                    PtzEnabled = device.PtzEnabled,
                    SelectedResolution = device.SelectedResolution,
                    SelectedRotation = device.SelectedRotation,
                    SelectedFrameRate = device.SelectedFrameRate,
                    SelectedCompression = device.SelectedCompression,
                    SelectedChannel = device.SelectedChannel
                };
        }

        /// <summary>
        /// Mirrors ToDeviceXml field for field. A field added to one and not the other is lost on a
        /// save and load cycle.
        /// </summary>
        private static Device ToDevice(DeviceXml xml)
        {
            return xml == null?
                null :
                new Device()
                {
                    Id = xml.Id,
                    Address = xml.Address,
                    AutoIPAddress = xml.AutoIPAddress,
                    SerialNumber = xml.SerialNumber,
                    DeviceStatus = xml.DeviceStatus,
                    Port = xml.Port,
                    UserName = ToASCII(xml.UserName),
                    Password = ToASCII(xml.Password),
                    ProdShortName = xml.ProdShortName,
                    ProdType = xml.ProdType,
                    NumberOfSources = xml.NumberOfSources,
                    RotationOptions = xml.RotationOptions,
                    ResolutionOptions = xml.ResolutionOptions,
                    HaveDCIris = xml.HaveDCIris,
                    FriendlyName = ToASCII(xml.FriendlyName),
                    LocalName = ToASCII(xml.LocalName),
                    NumberOfOutputs = xml.NumberOfOutputs,
                    NumberOfInputs = xml.NumberOfInputs,
                    FirmwareVersion = xml.FirmwareVersion,
                    HttpApiVersion = xml.HttpApiVersion,
                    PtzEnabled = xml.PtzEnabled,
                    SelectedResolution = xml.SelectedResolution,
                    SelectedRotation = xml.SelectedRotation,
                    SelectedFrameRate = xml.SelectedFrameRate,
                    SelectedCompression = xml.SelectedCompression,
                    SelectedChannel = xml.SelectedChannel
                };
        }

        /// <summary>
        /// Only the dictionary values are written. The keys are dropped and are recreated on load
        /// from each device's DatabaseId.
        /// </summary>
        private static List<DeviceXml> ToDeviceXmlList(Dictionary<string, Device> deviceList)
        {
            return deviceList == null?
                null :
                deviceList.Values.Select(device => XmlConverter.ToDeviceXml(device)).ToList();
        }

        private static Dictionary<string, Device> ToDeviceDictionary(IList<DeviceXml> deviceXmlList)
        {
            // ToDictionary throws ArgumentException if two devices share a DatabaseId, so the
            // whole load fails instead of keeping one of them.
            return deviceXmlList == null?
                null :
                deviceXmlList.Select(deviceXml => XmlConverter.ToDevice(deviceXml)).ToDictionary(device => device.DatabaseId, device => device);
        }

        private static SequenceXml ToSequenceXml(Sequence sequence)
        {
            // Only Name is Base64-encoded. Interval, Id and Devices are stored as they are.
            return sequence == null? 
                null :
                new SequenceXml()
                {
                    Name = ToBase64(sequence.Name),
                    Interval = sequence.Interval,
                    Id = sequence.Id,
                    Devices = sequence.Devices
                };
        }

        private static Sequence ToSequence(SequenceXml xml)
        {
            if (xml == null)
            {
                return null;
            }

            Sequence result = new Sequence();

            result.Name = ToASCII(xml.Name);
            result.Interval = xml.Interval;
            result.Id = xml.Id;
            // Appends to the sequence's existing Devices list instead of replacing it. A null
            // xml.Devices throws ArgumentNullException.
            result.Devices.AddRange(xml.Devices);

            return result;
        }

        private static List<SequenceXml> ToSequenceXmlList(Dictionary<Guid, Sequence> sequenceList)
        {
            return sequenceList == null?
                null :
                sequenceList.Values.Select(sequence => ToSequenceXml(sequence)).ToList();
        }

        private static Dictionary<Guid, Sequence> ToSequenceDictionary(IList<SequenceXml> sequenceXmlList)
        {
            // A repeated sequence Id makes ToDictionary throw ArgumentException.
            return sequenceXmlList == null?
                null :
                sequenceXmlList.Select(sequenceXml => ToSequence(sequenceXml)).ToDictionary(sequence => sequence.Id, sequence => sequence);
        }

        private static FolderXml ToFolderXml(Folder folder)
        {
            if (folder == null)
            {
                return null;
            }

            FolderXml result = new FolderXml();

            // Children are converted recursively in their existing order. No parent link is
            // written, because ToFolder rebuilds it from the nesting.
            result.Subfolders = new List<FolderXml>();
            foreach (Folder childFolder in folder.Subfolders)
            {
                result.Subfolders.Add(ToFolderXml(childFolder));
            }

            // The folder's Devices and Sequences must be non-null. ToList copies them into new
            // lists for the XML object.
            result.Devices = folder.Devices.ToList();
            result.Sequences = folder.Sequences.ToList();
            result.Name = folder.Name;

            return result;
        }

        private static Folder ToFolder(FolderXml xml)
        {
            if (xml == null)
            {
                return null;
            }

            Folder folder = new Folder(xml.Name);

            Folder child;
            foreach (FolderXml childXml in xml.Subfolders)
            {
                child = ToFolder(childXml);
                // The XML keeps no parent reference, so it is restored here. For root > A > B,
                // B.Parent becomes A and A.Parent becomes root, while the returned root's Parent
                // is not set by this method.
                child.Parent = folder;
                folder.Subfolders.Add(child);
            }

            // The XML folder's Subfolders, Devices and Sequences must be non-null, or the foreach
            // or ForEach throws.
            xml.Devices.ForEach(device => folder.Devices.Add(device));
            xml.Sequences.ForEach(sequence => folder.Sequences.Add(sequence));

            return folder;
        }

        private static string ToBase64(string input)
        {
            // Null and empty input both become an empty string, so a null name loads back as
            // empty, never as null. For example, "admin" gives ASCII bytes 61 64 6D 69 6E and then
            // "YWRtaW4=". Encoding.ASCII replaces characters above 127 with '?'.
            return string.IsNullOrEmpty(input) ?
                string.Empty :
                System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(input));
        }

        private static string ToASCII(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }

            // FromBase64String throws FormatException when the text is not valid Base64, such as a
            // plain unencoded value.
            byte[] bytes = System.Convert.FromBase64String(input);
            return System.Text.Encoding.ASCII.GetString(bytes, 0, bytes.Length);
        }
    }
}
