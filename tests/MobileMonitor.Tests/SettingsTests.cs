/*
 * Drives the main form's Settings, Information and About dialogs through FormDriver and Modal,
 * then checks what they stored or displayed. Modal.Answer runs the click that opens a dialog, and
 * the handlers after it answer, in turn, the dialogs and message boxes that follow. The settings
 * test changes the shared stored settings and restores them in its finally block.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.Process;
using MobileMonitor.Properties;
using MobileMonitor.Settings;
using MobileMonitor.UI;
using Xunit;

namespace MobileMonitor.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Builds a handler that sets the port text and the scale index, types optional text into
        /// the scale box, then presses OK; the typed text is entered after the index so the test
        /// can show that it does not change the selection.
        /// </summary>
        private static Action<Form> Enter(string port, int scale, string typed = "")
        {
            return dialog =>
            {
                FormDriver.Get<NumericTextBox>(dialog, "numericTextBoxHttpPort").Text = port;
                FormDriver.Get<ComboBox>(dialog, "comboBoxDefaultVideoScale").SelectedIndex = scale;
                FormDriver.Type(FormDriver.Get<ComboBox>(dialog, "comboBoxDefaultVideoScale"), typed);
                FormDriver.Click(dialog, "menuItemOk_Click");
            };
        }

        [Fact]
        public void SettingsRefuseAPortOutOfRangeAndSaveAGoodOneForTheNextStart()
        {
            // These are the live settings, so the original port and scale flag are kept here and
            // written back in finally, even if an assertion fails.
            ApplicationSettings settings = ServiceMgr.Instance.ApplicationSettings;
            int port = settings.DefaultPort;
            bool scaleToFit = settings.DefaultScaleToFit;
            // Each refused port raises this message box; answering it returns control to the
            // settings dialog for the next Enter.
            Action<Form> refused = Modal.Ok(Resources.Port_Validation);

            try
            {
                using (MainForm form = new MainForm())
                {
                    // A refused port, or one with a separator, then Cancel, leaves the settings
                    // as they were.
                    Modal.Answer(() => FormDriver.Click(form, "menuItemSettings_Click"),
                        Enter("0", 1), refused, Enter("70000", 1), refused, Enter("80.80", 1), refused,
                        dialog => FormDriver.Click(dialog, "menuItemCancel_Click"));
                    Assert.Equal(port, settings.DefaultPort);
                    Assert.Equal(scaleToFit, settings.DefaultScaleToFit);

                    Modal.Answer(() => FormDriver.Click(form, "menuItemSettings_Click"), Enter("8081", 1));
                    // Index 1 of the scale box clears scale-to-fit.
                    Assert.False(settings.DefaultScaleToFit);
                    // Letters that start no item are not taken: the box only offers its list.
                    Modal.Answer(() => FormDriver.Click(form, "menuItemSettings_Click"), Enter("8081", 0, "xy"));
                }

                // A fresh object loaded from storage checks what was saved, not what is in memory:
                // port 8081 from both saves, and scale-to-fit true from index 0 in the last one,
                // despite the typed xy.
                ApplicationSettings read = new ApplicationSettings();
                Assert.True(read.LoadSettings());
                Assert.Equal(8081, read.DefaultPort);
                Assert.True(read.DefaultScaleToFit);
            }
            finally
            {
                // Writes the original values back and saves them, so later runs start from the
                // settings that were there before.
                settings.DefaultPort = port;
                settings.DefaultScaleToFit = scaleToFit;
                settings.SaveSettings();
            }
        }

        [Fact]
        public void InformationShowsThePlatformTheNetworkAndTheScreenAndAboutTheVersion()
        {
            using (MainForm form = new MainForm())
            {
                string[] values = null;
                Modal.Answer(() => FormDriver.Click(form, "menuItemInformation_Click"),
                    dialog =>
                    {
                        // Takes the second column of every row, so the assertions below depend on
                        // row order: platform third, OEM fourth, screen size last.
                        values = FormDriver.Get<ListView>(dialog, "listView").Items.Cast<ListViewItem>()
                            .Select(item => item.SubItems[1].Text).ToArray();
                        FormDriver.Click(dialog, "menuItemOk_Click");
                    });
                Assert.Equal(PlatformInfo.GetPlatformType(), values[2]);
                Assert.Equal(PlatformInfo.GetOemInfo(), values[3]);
                Assert.Contains(Environment.GetEnvironmentVariable("MM_APP_ADDRESS"), values);
                Assert.Contains(Resources.Adapter_Status_Normal, values);
                // The last row must be the primary screen size written as width, an x, then
                // height, for example 240x320.
                Assert.Equal(Screen.PrimaryScreen.Bounds.Width + "x" + Screen.PrimaryScreen.Bounds.Height, values.Last());

                string version = null;
                Modal.Answer(() => FormDriver.Click(form, "menuItemAbout_Click"),
                    dialog =>
                    {
                        version = FormDriver.Get<Label>(dialog, "labelVersion").Text;
                        FormDriver.Click(dialog, "menuItemOk_Click");
                    });
                // The About label only has to contain the assembly version, so text around it is
                // allowed.
                Assert.Contains(typeof(MainForm).Assembly.GetName().Version.ToString(), version);
            }
        }
    }
}
