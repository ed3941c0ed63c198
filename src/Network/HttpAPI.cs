/*
 * Holds the request URL formats and parameter key strings used to query and control the devices
 * over HTTP. The URL constants are String.Format templates: per their summaries, {0} is the host
 * and {1} the port, and any further placeholders carry the action's value. The Param_ keys and the
 * state words are compared against or inserted into those requests. VideoCGI_ suffixes are
 * appended to VideoCGI to build one stream URL. The Vapix3_ constants form a separate set for
 * devices whose inputs and outputs are listed under the IOPort group.
 */
using System;

namespace MobileMonitor.Network
{
    /// <summary>
    /// Used for storing commonly used addresses and variables
    /// </summary>
    static class HttpAPI
    {
        /// <summary>
        /// A plain int with no unit in its name; the request that uses it decides what the number
        /// means.
        /// </summary>
        public const int WebRequest_Timeout = 12000;

        /// <summary>
        /// http://ip:port/axi-cgi/admin/param.cgi
        /// </summary>
        public const String DeviceInfoURL = "http://{0}:{1}/axis-cgi/admin/param.cgi?action=list&group=" +
                                                      "Brand.ProdShortName,Brand.ProdType,Brand.Brand," +
                                                      "ImageSource.NbrOfSources,Properties.Image.Rotation," +
                                                      "Properties.Image.Resolution,Properties.ImageSource.DCIris," +
                                                      "Properties.System.SerialNumber,Network.UPnP.FriendlyName," +
                                                      "Output,Input," +
                                                      "Properties.Firmware.Version,Properties.PTZ.PTZ," +
                                                      "ImageSource.I0.DCIris.Enabled,"+
                                                      "Properties.API.HTTP.Version";
        /// <summary>
        /// Asks only for the Input and Output groups, a subset of DeviceInfoURL, so port counts and
        /// names can be read again without the full device query.
        /// </summary>
        public const String DeviceIONames = "http://{0}:{1}/axis-cgi/admin/param.cgi?action=list&group=Input,Output";

        /// <summary>
        /// Reads the one parameter named by Param_DCIrisEnabled; its value is meant to be compared
        /// with DCIris_Enabled or DCIris_Disabled.
        /// </summary>
        public const String DCIrisEnabled = "http://{0}:{1}/axis-cgi/admin/param.cgi?action=list&group=ImageSource.I0.DCIris.Enabled";

        /// <summary>
        /// Used for ON/OFF DC Iris control in device parameters
        /// </summary>
        public const String DCIrisURL = "http://{0}:{1}/axis-cgi/admin/param.cgi?action=update&ImageSource.I0.DCIris.Enabled={2}";

        /// <summary>
        /// These keys have no "root." prefix, while the Output and Input keys below do, so a lookup
        /// with one form will not match a key stored in the other.
        /// </summary>
        public const String Param_ProdShortName = "Brand.ProdShortName";
        public const String Param_ProdType = "Brand.ProdType";
        public const String Param_Brand = "Brand.Brand";
        public const String Param_NbrOfSources = "ImageSource.NbrOfSources";
        public const String Param_Rotation = "Properties.Image.Rotation";
        public const String Param_Resolution = "Properties.Image.Resolution";
        public const String Param_DCIris = "Properties.ImageSource.DCIris";
        public const String Param_FriendlyName = "Network.UPnP.FriendlyName";

        public const String Param_NbrOfOutputs = "root.Output.NbrOfOutputs";
        /// <summary>
        /// The {0} is the output index, e.g. String.Format(Param_OutputName, 0) gives
        /// "root.Output.O0.Name".
        /// </summary>
        public const String Param_OutputName = "root.Output.O{0}.Name";

        public const String Param_NbrOfInputs = "root.Input.NbrOfInputs";
        /// <summary>
        /// Formatted like Param_OutputName, e.g. index 2 gives "root.Input.I2.Name".
        /// </summary>
        public const String Param_InputName = "root.Input.I{0}.Name";

        public const String Param_FirmwareVersion = "Properties.Firmware.Version";
        public const String Param_PTZ = "Properties.PTZ.PTZ";
        /// <summary>
        /// Same name as the group in DCIrisEnabled and the parameter updated by DCIrisURL, so one
        /// key serves reading and writing.
        /// </summary>
        public const String Param_DCIrisEnabled = "ImageSource.I0.DCIris.Enabled";
        public const String Param_SerialNumber = "Properties.System.SerialNumber";
        public const String Param_HTTP_API_version = "Properties.API.HTTP.Version";

        /// <summary>
        /// Placed into {2} of DCIrisURL to switch the iris control on or off.
        /// </summary>
        public const String DCIris_Enabled = "yes";
        public const String DCIris_Disabled = "no";

        /// <summary>
        /// http://ip:port/axi-cgi/mjpg/video.cgi
        /// </summary>
        public const String VideoCGI = "http://{0}:{1}/axis-cgi/mjpg/video.cgi?fps={2}";

        /// <summary>
        /// VideoCGI already ends in "?fps={2}", so each suffix starts with "&amp;"; e.g.
        /// String.Format(VideoCGI_Resolution, "640x480") appends "&amp;resolution=640x480".
        /// </summary>
        public const String VideoCGI_HideOverlay = "&date=0&clock=0&text=0";
        public const String VideoCGI_Resolution = "&resolution={0}";
        public const String VideoCGI_Rotation = "&rotation={0}";
        public const String VideoCGI_Compression = "&compression={0}";
        public const String VideoCGI_Channel = "&camera={0}";

        /// <summary>
        /// {2} takes one of the four PTZ_Move_ words below.
        /// </summary>
        public const String PTZ_Move_URL = "http://{0}:{1}/axis-cgi/com/ptz.cgi?move={2}";

        public const String PTZ_Move_Up = "up";
        public const String PTZ_Move_Down = "down";
        public const String PTZ_Move_Left = "left";
        public const String PTZ_Move_Right = "right";

        /// <summary>
        /// {2} takes PTZ_MoveToEdge_Min or PTZ_MoveToEdge_Max; the center URL sets pan and tilt to
        /// 0 itself and has no {2}.
        /// </summary>
        public const String PTZ_MoveToEdge_Pan_URL = "http://{0}:{1}/axis-cgi/com/ptz.cgi?pan={2}";
        public const String PTZ_MoveToEdge_Tilt_URL = "http://{0}:{1}/axis-cgi/com/ptz.cgi?tilt={2}";
        public const String PTZ_MoveToEdge_Center_URL = "http://{0}:{1}/axis-cgi/com/ptz.cgi?pan=0&tilt=0";

        /// <summary>
        /// Kept as strings because they are only placed into the URL text.
        /// </summary>
        public const String PTZ_MoveToEdge_Min = "-180";
        public const String PTZ_MoveToEdge_Max = "180";

        /// <summary>
        /// {2} and {3} are the point to center on, {4} and {5} the width and height of the image
        /// that point was taken from.
        /// </summary>
        public const String PTZ_Center = "http://{0}:{1}/axis-cgi/com/ptz.cgi?center={2},{3}&imagewidth={4}&imageheight={5}";
        public const String PTZ_rzoom = "http://{0}:{1}/axis-cgi/com/ptz.cgi?rzoom={2}";

        /// <summary>
        /// Format 'host:port/axis-cgi/io/input.cgi?checkactive=' + 'port'
        /// </summary>
        public const String IO_Active_Input_URL = "http://{0}:{1}/axis-cgi/io/input.cgi?checkactive={2}";

        /// <summary>
        /// Format 'host:port/axis-cgi/io/output.cgi?checkactive=' + 'port'
        /// </summary>
        public const String IO_Active_Output_URL = "http://{0}:{1}/axis-cgi/io/output.cgi?checkactive={2}";

        /// <summary>
        /// State words for the checkactive queries of the two IO URLs above.
        /// </summary>
        public const String IO_State_Active = "active";

        public const String IO_State_Inactive = "inactive";

        /// <summary>
        /// Format http://host:port/axis-cgi/io/output.cgi?action=port":"/" or "\"
        /// </summary>
        public const String IO_Set_Output_URL = "http://{0}:{1}/axis-cgi/io/output.cgi?action={2}:{3}";

        /// <summary>
        /// Fill {3} of IO_Set_Output_URL, with the port in {2}; e.g. port 1 made active gives
        /// "action=1:/". The backslash is escaped, so the inactive string is one character.
        /// </summary>
        public const String IO_Set_Active = "/";
        public const String IO_Set_Inactive = "\\";


        /// <summary>
        /// Adds the IOPort group to the Input and Output groups.
        /// </summary>
        public const String Vapix3_IO_Ports = "http://{0}:{1}/axis-cgi/admin/param.cgi?action=list&group=Input,Output,IOPort";
        /// <summary>
        /// {0} is the port index; the value read is compared with Vapix3_IO_Input or
        /// Vapix3_IO_Output to choose between the input and output name keys.
        /// </summary>
        public const String Vapix3_IO_Direction = "root.IOPort.I{0}.Direction";

        //Input direction I0.Input.Name
        public const String Vapix3_IO_InputName = "root.IOPort.I{0}.Input.Name";
        //Output direction I0.Output.Name
        public const String Vapix3_IO_OutputName = "root.IOPort.I{0}.Output.Name";
        public const String Vapix3_IO_Input = "input";
        public const String Vapix3_IO_Output = "output";

        /// <summary>
        /// Format http://host:port/axis-cgi/io/port.cgi?checkactive=n1,n2,...,nn
        /// </summary>
        public const String Vapix3_IO_Active_URL = "http://{0}:{1}/axis-cgi/io/port.cgi?checkactive={2}";
    }
}
