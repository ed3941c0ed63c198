/*
 * Helpers for the UI: font measurement on a control, user-facing text for paths, device statuses
 * and D-pad modes, and choice of a video resolution. The resolution default compares the screen's
 * pixel area with 4CIF, then prefers an exact CIF or 4CIF entry in the device's list, otherwise
 * the largest listed resolution whose area does not exceed the target.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using MobileMonitor.Data;
using MobileMonitor.Properties;
using MobileMonitor.Settings;

namespace MobileMonitor.Process
{
    internal static class Utils
    {
        /// <summary>
        /// CIF is taken as 320×240 = 76,800 pixels and 4CIF as four times that, 307,200 (640×480).
        /// </summary>
        private static readonly int areaCif = 320 * 240;
        private static readonly int area4Cif = 4 * areaCif;

        private enum Resolutions
        {
            FourCif,
            Cif
        }

        public static int MeasureFontHeight(Control control, double scaleFactor)
        {
            // Measures the letter "A" and scales it; Convert.ToInt32 rounds half to even, so 19.5
            // becomes 20 but 18.5 becomes 18.
            return Convert.ToInt32(MeasureFont(control, "A").Height * scaleFactor);
        }

        public static int MeasureFontWidth(Control control, string text)
        {
            return Convert.ToInt32(MeasureFont(control, text).Width);
        }

        /// <summary>
        /// "/" is shown as the localized root label; any other path is returned unchanged, and a
        /// null path throws.
        /// </summary>
        public static string FormatPathString(string path)
        {
            if (path.Equals("/"))
            {
                return Resources.RootDir;
            }
            return path;
        }

        public static string DeviceStatusToString(DeviceStatus status)
        {
            switch (status)
            {
                case DeviceStatus.Ok:
                    return Resources.DeviceStatus_OK;
                case DeviceStatus.CredentialsMismatch:
                    return Resources.DeviceStatus_CredentialsMismatch;
                case DeviceStatus.NotAccessible:
                    return Resources.DeviceStatus_NotAccessible;
                default: break;
            }
            return string.Empty;
        }

        public static string DPadStateToString(DPadState state)
        {
            switch (state)
            {
                case DPadState.DigitalPtz:
                    return Resources.DPadState_Digital_Pt;
                case DPadState.Ptz:
                    return Resources.DPadState_Pt;
                case DPadState.Zoom:
                    return Resources.DPadState_Zoom;
            }
            return string.Empty;
        }

        #region Resolution utils

        public static string GetOldOrDefaultResolution(MobileMonitor.Data.Device device)
        {
            // A stored choice wins; without one, a 480×640 screen (307,200 pixels) asks for 4CIF
            // and a 240×320 screen (76,800) asks for CIF.
            if (string.IsNullOrEmpty(device.SelectedResolution))
            {
                System.Drawing.Rectangle r = Screen.PrimaryScreen.Bounds;
                int pixelArea = r.Height * r.Width;

                if (pixelArea >= area4Cif)
                {
                    return GetNearRequestedVideoResolution(device.ResolutionOptions, Resolutions.FourCif);
                }
                return GetNearRequestedVideoResolution(device.ResolutionOptions, Resolutions.Cif);
            }
            return device.SelectedResolution;
        }

        static string GetNearRequestedVideoResolution(IList<string> videoResolutionsList, Resolutions requestedResolution)
        {
            if (videoResolutionsList == null || videoResolutionsList.Count == 0)
            {
                return string.Empty;
            }

            if (requestedResolution == Resolutions.FourCif)
            {
                // Either case in the list is accepted, and the upper-case name is returned.
                if (videoResolutionsList.Contains("4CIF") || videoResolutionsList.Contains("4cif"))
                {
                    return "4CIF";
                }
            }

            if (requestedResolution == Resolutions.Cif)
            {
                if (videoResolutionsList.Contains("CIF") || videoResolutionsList.Contains("cif"))
                {
                    return "CIF";
                }
            }

            // If the requested resolution was not available we pick a similar one
            int referenceArea = (requestedResolution == Resolutions.FourCif) ? area4Cif : areaCif;

            // Starting from the first entry means something is returned even when every entry is
            // larger than the target.
            string nearestResolution = videoResolutionsList[0];
            // Starting at int.MinValue lets any non-positive difference win, so the loop keeps the
            // largest area not above the target. For CIF (76,800) with "640x480", "176x144" and
            // "320x180": the first is over and skipped, 176x144 gives -51,456, then 320x180 gives
            // -19,200 and wins.
            int smalestDifference = int.MinValue;

            int areaDifference;
            foreach (string resolution in videoResolutionsList)
            {
                // An entry GetPixelArea cannot size gives -1, a negative difference, so it can
                // also be picked.
                areaDifference = GetPixelArea(resolution) - referenceArea;
                if (areaDifference <= 0)
                {
                    if (areaDifference > smalestDifference)
                    {
                        nearestResolution = resolution;
                        smalestDifference = areaDifference;
                    }
                }
            }
            return nearestResolution;
        }

        static int GetPixelArea(string dimension)
        {
            // This regular expression works with both formats of resolution
            Regex expression = new Regex(@"((?<width>\d*)x(?<height>\d*))|(?<dimension>\w*)");
            Match match = expression.Match(dimension);
            if (!match.Success)
            {
                return -1;
            }

            int? widthGroup = string.IsNullOrEmpty(match.Groups["width"].Value) ? default(int?) : Convert.ToInt32(match.Groups["width"].Value, System.Globalization.CultureInfo.InvariantCulture);
            int? heightGroup = string.IsNullOrEmpty(match.Groups["height"].Value) ? default(int?) : Convert.ToInt32(match.Groups["height"].Value, System.Globalization.CultureInfo.InvariantCulture);

            if (widthGroup.HasValue && heightGroup.HasValue)
            {
                return widthGroup.Value * heightGroup.Value;
            }

            // Named sizes are matched case-insensitively; D1 counts as 720×576 = 414,720 pixels.
            switch (match.Groups["dimension"].Value.ToLower(System.Globalization.CultureInfo.InvariantCulture))
            {
                case "d1": return 720 * 576;
                case "4cif": return 640 * 480;
                case "cif": return 320 * 240;
            }
            return -1;
        }
        #endregion
        static SizeF MeasureFont(Control control, string text)
        {
            using (Graphics g = control.CreateGraphics())
            {
                return g.MeasureString(text, control.Font);
            }
        }

    }
}
