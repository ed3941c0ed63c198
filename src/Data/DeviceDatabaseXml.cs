/*
 * Defines the XML shape of the device database, made of device and sequence lists plus a folder
 * tree. XmlSerializer writes and reads it in a file beside the executing assembly. The defaults
 * set in the constructors remain wherever an element is missing from the file, because the
 * serializer builds each object first and then sets only the elements it finds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace MobileMonitor.Data
{
    [XmlRoot("DeviceDatabase")]
    public class DeviceDatabaseXml
    {
        [XmlArray("Devices")]
        [XmlArrayItem("Device", typeof(DeviceXml))]
        public List<DeviceXml> Devices { get; set; }

        [XmlArray("Sequences")]
        [XmlArrayItem("Sequence", typeof(SequenceXml))]
        public List<SequenceXml> Sequences { get; set; }

        [XmlElement("Root")]
        public FolderXml Root { get; set; }

        private static string FilePath
        {
            get
            {
                // Uses the directory of the assembly's first module, so the database file sits
                // next to the program binary.
                return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName), "AMM_DB.xml");
            }
        }

        public DeviceDatabaseXml()
        {
            this.Devices = new List<DeviceXml>();
            this.Sequences = new List<SequenceXml>();
            this.Root = null;
        }

        public void Save()
        {
            try
            {
                // FileMode.Create truncates an existing file. Missing directories, I/O errors and
                // access errors are all swallowed, and Save returns normally without writing.
                using (FileStream fs = File.Open(FilePath, FileMode.Create))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(DeviceDatabaseXml));
                    xmlSerializer.Serialize(fs, this);
                }
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }


        /// <summary>
        /// Only a missing file yields null. Other failures, such as a missing directory or XML that
        /// cannot be parsed, propagate to the caller.
        /// </summary>
        public static DeviceDatabaseXml Load()
        {
            try
            {
                DeviceDatabaseXml deviceDatabaseXml = null;
                using (FileStream fs = File.OpenRead(FilePath))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(DeviceDatabaseXml));
                    deviceDatabaseXml = (DeviceDatabaseXml)xmlSerializer.Deserialize(fs);
                }
                return deviceDatabaseXml;
            }
            catch (FileNotFoundException)
            {
                return null;
            }
        }

    }

    [XmlRoot("Device")]
    public class DeviceXml
    {
        [XmlElement("Id")]
        public string Id { get; set; }

        [XmlElement("Address")]
        public string Address { get; set; }

        [XmlElement("AutoIPAddress")]
        public string AutoIPAddress { get; set; }

        [XmlElement("SerialNumber")]
        public string SerialNumber { get; set; }

        [XmlElement("DeviceStatus")]
        public DeviceStatus DeviceStatus { get; set; }

        [XmlElement("Port")]
        public int Port { get; set; }

        [XmlElement("UserName")]
        public string UserName { get; set; }

        [XmlElement("Password")]
        public string Password { get; set; }

        [XmlElement("ProdShortName")]
        public string ProdShortName { get; set; }

        [XmlElement("ProdType")]
        public string ProdType { get; set; }

        [XmlElement("NumberOfSources")]
        public int NumberOfSources { get; set; }

        /// <summary>
        /// XmlElement on a list writes each entry as its own repeated element, with no wrapping
        /// element around them.
        /// </summary>
        [XmlElement("RotationOptions")]
        public List<string> RotationOptions { get; set; }

        [XmlElement("ResolutionOptions")]
        public List<string> ResolutionOptions { get; set; }
        
        [XmlElement("HaveDCIris")]
        public bool HaveDCIris { get; set; }

        [XmlElement("FriendlyName")]
        public string FriendlyName { get; set; }

        [XmlElement("LocalName")]
        public string LocalName { get; set; }

        [XmlElement("NumberOfOutputs")]
        public int NumberOfOutputs { get; set; }

        [XmlElement("NumberOfInputs")]
        public int NumberOfInputs { get; set; }

        [XmlElement("FirmwareVersion")]
        public string FirmwareVersion { get; set; }

        [XmlElement("HttpApiVersion")]
        public int HttpApiVersion { get; set; }

        /// <summary>
        /// The element name differs in case from the property. Changing it would stop existing
        /// files from filling PtzEnabled.
        /// </summary>
        [XmlElement("PTZEnabled")]
        public bool PtzEnabled { get; set; }

        [XmlElement("SelectedResolution")]
        public string SelectedResolution { get; set; }

        [XmlElement("SelectedRotation")]
        public string SelectedRotation { get; set; }

        [XmlElement("SelectedFrameRate")]
        public string SelectedFrameRate { get; set; }

        [XmlElement("SelectedCompression")]
        public string SelectedCompression { get; set; }

        [XmlElement("SelectedChannel")]
        public string SelectedChannel { get; set; }
        
        /// <summary>
        /// Mirrors Device's defaults, except LocalName, which here defaults to "CAMVIEW" instead of
        /// null.
        /// </summary>
        public DeviceXml()
        {
            Id = null;
            Address = null;
            AutoIPAddress = null;
            SerialNumber = null;
            DeviceStatus = DeviceStatus.NotAccessible;
            Port = 80;
            UserName = null;
            Password = null;
            ProdShortName = string.Empty;
            ProdType = string.Empty;
            NumberOfSources = 0;
            RotationOptions = new List<string>();
            ResolutionOptions = new List<string>();
            HaveDCIris = false;
            FriendlyName = "CAMVIEW";
            LocalName = "CAMVIEW";
            NumberOfOutputs = 0;
            NumberOfInputs = 0;
            FirmwareVersion = string.Empty;
            HttpApiVersion = 2;
            PtzEnabled = false;
            SelectedResolution = string.Empty;
            SelectedRotation = MobileMonitor.Properties.Resources.CameraSetting;
            SelectedFrameRate = "5";
            SelectedCompression = "40";
            SelectedChannel = "1";
        }
    }

    [XmlRoot("Folder")]
    public class FolderXml
    {
        [XmlElement("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Nests recursively: each SubFolders element is itself a full folder with its own
        /// subfolders, device keys and sequence Guids.
        /// </summary>
        [XmlElement("SubFolders")]
        public List<FolderXml> Subfolders { get; set; }

        [XmlElement("Devices")]
        public List<string> Devices { get; set; }

        [XmlElement("Sequences")]
        public List<Guid> Sequences { get; set; }

        public FolderXml()
        {
            this.Subfolders = new List<FolderXml>();
            this.Devices = new List<string>();
            this.Sequences = new List<Guid>();
            this.Name = string.Empty;
        }
    }
}
