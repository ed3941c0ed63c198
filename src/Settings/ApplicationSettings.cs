/*
 * Holds the application's connection and display preferences and keeps them in Settings.xml beside
 * the executable. ApplicationSettings is the live object and starts with built-in defaults.
 * LoadSettings and SaveSettings copy each value through the flat ApplicationSettingsXml shape,
 * which XmlSerializer reads and writes. User name and password are stored as Base64 of their ASCII
 * bytes, so the two methods must change together. Callers construct the object and then call
 * LoadSettings to replace the defaults with saved values.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;
using MobileMonitor.UI;

namespace MobileMonitor.Settings
{
    /// <summary>
    /// Flat shape for XmlSerializer, which needs public read/write properties and a parameterless
    /// constructor. Enum values are written by name, so an unknown name in an older file makes
    /// deserialization throw.
    /// </summary>
    public class ApplicationSettingsXml
    {
        public int DefaultPort { get; set; }
        /// <summary>
        /// Holds Base64 text, not the plain user name; Password is stored the same way.
        /// </summary>
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool DefaultScaleToFit { get; set; }
        public bool AllowMagnification { get; set; }
        public bool ShowFocusIndicator { get; set; }
        public DPadState DPadState { get; set; }
        public SortParameter DeviceListSortOrder { get; set; }
        public DeviceListDisplayInfo DeviceListInfoRow { get; set; }
        public bool ShowOnlyNewDevices { get; set; }
    }
        
    public class ApplicationSettings
    {
        private int myDefaultPort;
        private string myUserName;
        private string myPassword;
        private bool myDefaultScaleToFit;
        private bool myAllowMagnification;

        public bool ShowFocusIndicator{ get; set; }
        public SortParameter DeviceListSortOrder { get; set; }
        public DeviceListDisplayInfo DeviceListInfoRow { get; set; }
        public bool ShowOnlyNewDevices { get; set; }

        public string UserName
        {
            get { return myUserName; }
            set { myUserName = value; }
        }

        public string Password
        {
            get { return myPassword; }
            set { myPassword = value; }
        }
        
        public int DefaultPort
        {
            get { return myDefaultPort; }
            set { myDefaultPort = value; }
        }

        public bool DefaultScaleToFit
        {
            get { return myDefaultScaleToFit; }
            set { myDefaultScaleToFit = value; }
        }

        public bool AllowMagnification
        {
            get { return myAllowMagnification; }
            set { myAllowMagnification = value; }
        }

        public DPadState DPadState { get; set; }

        /// <summary>
        /// These defaults stay in effect when LoadSettings returns false or is never called.
        /// Elements missing from an existing file do not fall back to them: XmlSerializer leaves
        /// those at zero or false, and LoadSettings copies that in.
        /// </summary>
        public ApplicationSettings()
        {
            myDefaultPort = 80;
            myUserName = "root";
            myPassword = "pass";
            myDefaultScaleToFit = true;
            myAllowMagnification = false;
            DPadState = DPadState.DigitalPtz;
            ShowFocusIndicator = false;
            DeviceListSortOrder = SortParameter.Name;
            DeviceListInfoRow = DeviceListDisplayInfo.Status;
            ShowOnlyNewDevices = true;
        }

        /// <summary>
        /// Uses the folder of the executing assembly's first module, so a module at \Program
        /// Files\App\App.exe gives \Program Files\App\Settings.xml.
        /// </summary>
        static private string GetFileName()
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            return Path.Combine(path, "Settings.xml");
        }

        /// <summary>
        /// Returns false only for a missing file or directory, other IOExceptions, and denied
        /// access. Malformed XML, an unknown enum name or bad Base64 still throw to the caller.
        /// </summary>
        public bool LoadSettings()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ApplicationSettingsXml));
                ApplicationSettingsXml data;
                using (StreamReader reader = new StreamReader(GetFileName()))
                {
                    data = (ApplicationSettingsXml)serializer.Deserialize(reader);
                }
                // Both strings are decoded before any property is assigned, so a FormatException
                // here leaves every current setting unchanged. A missing element gives null, which
                // throws.
                byte[] dataPassword = Convert.FromBase64String(data.Password);
                byte[] dataUserName = Convert.FromBase64String(data.UserName);
                DefaultPort = data.DefaultPort;
                // Reverses the save encoding: "YWI=" decodes to bytes 0x61 0x62 and so to "ab".
                Password = Encoding.ASCII.GetString(dataPassword, 0, dataPassword.Length);
                UserName = Encoding.ASCII.GetString(dataUserName, 0, dataUserName.Length);
                DefaultScaleToFit = data.DefaultScaleToFit;
                AllowMagnification = data.AllowMagnification;
                DeviceListSortOrder = data.DeviceListSortOrder;
                DeviceListInfoRow = data.DeviceListInfoRow;
                ShowFocusIndicator = data.ShowFocusIndicator;
                ShowOnlyNewDevices = data.ShowOnlyNewDevices;
                DPadState = data.DPadState;
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Overwrites Settings.xml, and file errors are swallowed, so a failed save goes
        /// unreported. A null UserName or Password throws from Encoding.GetBytes instead of being
        /// caught, before the file is opened.
        /// </summary>
        public void SaveSettings()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ApplicationSettingsXml));
                ApplicationSettingsXml data = new ApplicationSettingsXml();
                data.DefaultPort = DefaultPort;
                // Encoding.ASCII turns non-ASCII characters into '?', so such a password does not
                // come back unchanged after a save and load.
                data.Password = Convert.ToBase64String(Encoding.ASCII.GetBytes(Password));
                data.UserName = Convert.ToBase64String(Encoding.ASCII.GetBytes(UserName));
                data.DefaultScaleToFit = DefaultScaleToFit;
                data.AllowMagnification = AllowMagnification;
                data.DeviceListSortOrder = DeviceListSortOrder;
                data.DeviceListInfoRow = DeviceListInfoRow;
                data.ShowOnlyNewDevices = ShowOnlyNewDevices;
                data.ShowFocusIndicator = ShowFocusIndicator;
                data.DPadState = DPadState;
                // StreamWriter creates or truncates the file, and the using block flushes and
                // closes it.
                using (StreamWriter writer = new StreamWriter(GetFileName()))
                {
                    serializer.Serialize(writer, data);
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
    }
}
