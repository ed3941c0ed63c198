namespace MobileMonitor
{
    using System;
    using System.Windows.Forms;

    internal static class HelpFile
    {
        public static string FileName
        {
            get
            {
                return helpFile;
            }
        }

        /// <summary>
        /// Viewer failures are not passed to the caller. The user sees a warning box instead, with
        /// its own text when the viewer is not supported.
        /// </summary>
        public static void ShowHelp(Control control, string help)
        {
            try
            {
                Help.ShowHelp(control, help);
            }
            catch (Exception ex)
            {
                if (ex is NotSupportedException)
                {
                    MessageBox.Show(Properties.Resources.Help_NotSupported, Properties.Resources.App_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    MessageBox.Show(Properties.Resources.Help_GenericFailure, Properties.Resources.App_Title, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
        }

        public static class Keyword
        {
            /* The viewer for .chm files crashes if the chm is in subfolders. As a workaround 
             * all htm files are located directly in Windows folder so we need to specify it in the help file link for each and 
             * every form. To not have to update it in many places, it is included as a constant parameter 
             * sent to ShowHelp.
             */
            public static readonly string MainForm = "#mainwindow";
            public static readonly string MonitorForm = "#monitorwindow";
            /// <summary>
            /// IOForm and AddDeviceForm share this anchor, so both open the same help section.
            /// </summary>
            public static readonly string IOForm = "#device";
            public static readonly string MainContents = "#Main_Contents";
            public static readonly string AddDeviceForm = "#device";
            public static readonly string ApplicationSettingsForm = "#main";
        }

        /// <summary>
        /// Absolute path in the Windows folder, matching the flat layout described in the Keyword
        /// note.
        /// </summary>
        private static string helpFile = "\\Windows\\axisamm.htm";
    }
}
