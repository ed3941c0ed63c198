using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MobileMonitor.Data;
using MobileMonitor.Network;
using MobileMonitor.Settings;
using MobileMonitor.UI;
using Xunit;

namespace MobileMonitor.Tests
{
    /// <summary>
    /// Find devices: discovery through Bonjour and DiscoveredDevices, and the FindDevicesForm's list.
    /// </summary>
    public class FindDevicesTests
    {
        [Fact]
        public void DiscoverDevicesReportsBothCamerasThroughDiscoveredDevices()
        {
            var found = new Dictionary<string, Device>();
            // Keyed by serial, so repeated updates for the same camera overwrite each other and
            // only the last one is kept.
            EventHandler<DeviceUpdateEventArgs> handler = (sender, e) => { lock (found) found[e.Device.SerialNumber] = e.Device; };
            ServiceMgr.Instance.DiscoveredDevices.DeviceUpdate += handler;
            try
            {
                // Discovery runs on its own threads; Stop in the finally block ends it even when
                // the wait times out.
                Assert.True(ServiceMgr.Instance.DiscoverDevices.Start());
                try
                {
                    Assert.True(FormDriver.Until(() => { lock (found) return found.ContainsKey(Cameras.Serial(1)) && found.ContainsKey(Cameras.Serial(2)); }, 20000), "timed out");
                }
                finally
                {
                    ServiceMgr.Instance.DiscoverDevices.Stop();
                }
            }
            finally
            {
                // The handler is removed even when Start fails, so later tests do not collect into
                // this dictionary.
                ServiceMgr.Instance.DiscoveredDevices.DeviceUpdate -= handler;
            }

            Assert.Equal(Cameras.First.Address, found[Cameras.Serial(1)].Address);
            Assert.Equal(Cameras.First.Port, found[Cameras.Serial(1)].Port);
            Assert.Equal(DeviceStatus.Ok, found[Cameras.Serial(1)].DeviceStatus);
            Assert.Equal(Cameras.Second.Address, found[Cameras.Serial(2)].Address);
            Assert.Equal(Cameras.Second.Port, found[Cameras.Serial(2)].Port);
            // The second camera's password is not the master one
            Assert.Equal(DeviceStatus.CredentialsMismatch, found[Cameras.Serial(2)].DeviceStatus);
        }

        [Fact]
        public void DiscoveryGoesOnAfterTwoEventsFailToProcess()
        {
            // failures is read and written only under the lock on found, which the polling lambda
            // also takes.
            int failures = 0;
            var found = new HashSet<string>();
            // A listener that fails, as one whose list has gone, for the first two events: one
            // for each worker
            EventHandler<DeviceUpdateEventArgs> handler = (sender, e) =>
            {
                lock (found)
                {
                    // The first two calls throw after counting themselves, so neither serial is
                    // recorded; from the third call on, the serial is added.
                    if (failures++ < 2) throw new InvalidOperationException();
                    found.Add(e.Device.SerialNumber);
                }
            };
            ServiceMgr.Instance.DiscoveredDevices.DeviceUpdate += handler;
            try
            {
                Assert.True(ServiceMgr.Instance.DiscoverDevices.Start());
                try
                {
                    // After both failures, Refresh makes the cameras report again; finding both
                    // shows that discovery survived the handler's exceptions.
                    Assert.True(FormDriver.Until(() => { lock (found) return failures >= 2; }, 20000), "timed out");
                    ServiceMgr.Instance.DiscoverDevices.Refresh();
                    Assert.True(FormDriver.Until(() => { lock (found) return found.Contains(Cameras.Serial(1)) && found.Contains(Cameras.Serial(2)); }, 20000), "not found again");
                }
                finally
                {
                    ServiceMgr.Instance.DiscoverDevices.Stop();
                }
            }
            finally
            {
                ServiceMgr.Instance.DiscoveredDevices.DeviceUpdate -= handler;
                // Clearing the cache keeps the cameras found here out of later tests' lists.
                ServiceMgr.Instance.DiscoveredDevices.ClearAllDevices();
            }
        }

        [Fact]
        public void BonjourStartedAgainListensOnWhenTheOldListenerEnds()
        {
            var found = new HashSet<string>();
            var restarted = new ManualResetEvent(false);
            Thread old = null;
            Bonjour bonjour = new Bonjour();
            bonjour.DiscoveryUpdate += (sender, e) =>
            {
                // The first thread to raise an update claims old; that thread and any later update
                // on it block, while other threads record serials.
                if (Interlocked.CompareExchange(ref old, Thread.CurrentThread, null) == null || old == Thread.CurrentThread)
                {
                    // The first listener is busy with an answer while discovery is stopped and
                    // started again, and then ends on it
                    restarted.WaitOne();
                    throw new InvalidOperationException();
                }
                lock (found) found.Add(e.SerialNumber);
            };
            Assert.True(bonjour.Start());
            try
            {
                // Waits until the first listener is inside the handler before the restart.
                Assert.True(FormDriver.Until(() => old != null, 20000), "timed out");
                bonjour.Stop();
                // Restarting while the old listener is still blocked; only then is it released,
                // and it throws.
                Assert.True(bonjour.Start());
                restarted.Set();
                Assert.True(FormDriver.Until(() => { lock (found) return found.Contains(Cameras.Serial(1)) && found.Contains(Cameras.Serial(2)); }, 20000), "not found again");
            }
            finally
            {
                // Set again so a failed assertion cannot leave the old listener blocked forever.
                restarted.Set();
                bonjour.Stop();
            }
        }

        [Fact]
        public void BonjourIgnoresAnAnswerWithoutSerialOrAddress()
        {
            // ParseBonjourPacket is private and static, so it is reached by reflection and invoked
            // with a null target.
            MethodInfo parse = typeof(Bonjour).GetMethod("ParseBonjourPacket", BindingFlags.NonPublic | BindingFlags.Static);
            Func<byte[], BonjourEventArgs> Parse = packet => (BonjourEventArgs)parse.Invoke(null, new object[] { packet });

            BonjourEventArgs whole = Parse(Answer(true, true));
            // The TXT value "macaddress=02aa000000ff" comes back upper-cased as the serial.
            Assert.Equal("02AA000000FF", whole.SerialNumber);
            Assert.Equal("10.77.0.99", whole.IPAddress);
            // 8081 is the SRV port bytes 0x1F, 0x91.
            Assert.Equal(8081, whole.Port);

            // Without the TXT record there is no serial, and without the A record there is no
            // address; either way the parser returns null.
            Assert.Null(Parse(Answer(false, true)));
            Assert.Null(Parse(Answer(true, false)));
        }

        [Fact]
        public void SortingAgainKeepsTheOrderAscending()
        {
            using (FindDevicesForm form = new FindDevicesForm())
            {
                try
                {
                    DevicesListControl list = FormDriver.Get<DevicesListControl>(form, "devicesListControl");
                    // The constructor lists the devices discovered before; only these two are used
                    list.Items.Clear();
                    list.Items.Add(new Item(new Device { SerialNumber = "B", Address = "10.0.0.2", LocalName = "B" }));
                    list.Items.Add(new Item(new Device { SerialNumber = "A", Address = "10.0.0.10", LocalName = "C" }));

                    // Choosing Address in the sort control, then sorting again as List options does
                    FormDriver.Get<SortByControl>(form, "sortByControl").SelectedIndex = (int)SortParameter.IPAddress;
                    // Choosing Address in the sort control re-sorts the list at once.
                    Assert.Equal(new[] { "10.0.0.2", "10.0.0.10" }, list.Items.Select(item => ((Device)item.Contents).Address));
                    // A second Sort, as List options issues, must leave the order ascending rather
                    // than reverse it.
                    list.Sort();
                    Assert.Equal(new[] { "10.0.0.2", "10.0.0.10" }, list.Items.Select(item => ((Device)item.Contents).Address));
                    // The chosen order is also written to the shared settings.
                    Assert.Equal(SortParameter.IPAddress, ServiceMgr.Instance.ApplicationSettings.DeviceListSortOrder);
                }
                finally
                {
                    // Removes the form's handlers from the shared services, since the form is
                    // disposed without closing.
                    Detach(form);
                }
            }
        }

        [Fact]
        public void SortKeysStayWithinTheItemsAndCredentialsWithNoDeviceSelectedShowNoDialog()
        {
            ApplicationSettings settings = ServiceMgr.Instance.ApplicationSettings;
            // Saved so the finally block can restore and save the user's order.
            SortParameter order = settings.DeviceListSortOrder;
            try
            {
                using (MainForm main = new MainForm())
                {
                    Modal.Answer(() => FormDriver.Click(main, "menuItemFindDevices_Click"),
                        find =>
                        {
                            SortByControl sort = FormDriver.Get<SortByControl>(find, "sortByControl");
                            sort.SelectedIndex = (int)SortParameter.Name;
                            Assert.True(sort.Focus());
                            // Each arrow key changes the selection and writes it to the settings
                            // at once: Down from Name gives IPAddress, and Up goes back.
                            FormDriver.Press(sort, Keys.Down);
                            Assert.Equal(SortParameter.IPAddress, settings.DeviceListSortOrder);
                            FormDriver.Press(sort, Keys.Up);
                            Assert.Equal(SortParameter.Name, settings.DeviceListSortOrder);
                            FormDriver.Press(sort, Keys.PageDown);
                            // PageDown goes to the last entry.
                            Assert.Equal(sort.Items.Count - 1, sort.SelectedIndex);

                            // Credentials with no device selected show no dialog.
                            FormDriver.Click(find, "menuItemCredentials_Click");
                            // Cancel closes Find devices, which ends the Modal.Answer sequence.
                            FormDriver.Click(find, "menuItemCancel_Click");
                        });
                }
            }
            finally
            {
                settings.DeviceListSortOrder = order;
                settings.SaveSettings();
                // Closing Find devices stops discovery on the thread pool, so the next test's
                // Start has to wait for that.
                WaitForDiscoveryToStop();
            }
        }

        [Fact]
        public void ListOptionsSavesTheChosenSortOrderInfoRowAndFilter()
        {
            // A fresh ApplicationSettings rather than the shared one, so nothing needs restoring
            // afterwards.
            var settings = new ApplicationSettings();
            using (ListOptionsForm form = new ListOptionsForm { Settings = settings })
            {
                FormDriver.Get<ComboBox>(form, "comboBoxSortOrder").SelectedIndex = (int)SortParameter.SerialNumber;
                FormDriver.Get<ComboBox>(form, "comboBoxInfoRow").SelectedIndex = (int)DeviceListDisplayInfo.IPAddress;
                // Text typed into a box is not taken: the boxes only offer their lists.
                FormDriver.Type(FormDriver.Get<ComboBox>(form, "comboBoxSortOrder"), "ab");
                // The typed "ab" must leave both boxes on the entries chosen above.
                FormDriver.Type(FormDriver.Get<ComboBox>(form, "comboBoxInfoRow"), "ab");
                FormDriver.Get<CheckBox>(form, "checkBoxOnlyDispNewDevices").Checked = false;
                form.DialogResult = DialogResult.OK;
                // The closing handler is called directly with DialogResult set to OK, so it runs
                // as on OK without the form being shown.
                FormDriver.Click(form, "ListOptionsForm_Closing", new System.ComponentModel.CancelEventArgs());
            }

            Assert.Equal(SortParameter.SerialNumber, settings.DeviceListSortOrder);
            Assert.Equal(DeviceListDisplayInfo.IPAddress, settings.DeviceListInfoRow);
            Assert.False(settings.ShowOnlyNewDevices);
        }

        [Fact]
        public void LeftAndRightStepThroughTheInfoRowAndWrap()
        {
            using (FindDevicesForm form = new FindDevicesForm())
            {
                try
                {
                    DevicesListControl list = FormDriver.Get<DevicesListControl>(form, "devicesListControl");
                    // The arrow keys reach the list and the form's KeyDown instead of moving the focus
                    Assert.True((bool)typeof(Control).GetMethod("IsInputKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { Keys.Right }));

                    list.InfoText = DeviceListDisplayInfo.Status;
                    // Right from Status goes to DeviceName; Left returns to Status, and a second
                    // Left goes on to SerialNumber.
                    FormDriver.Click(form, "FindDevicesForm_KeyDown", new KeyEventArgs(Keys.Right));
                    Assert.Equal(DeviceListDisplayInfo.DeviceName, list.InfoText);
                    FormDriver.Click(form, "FindDevicesForm_KeyDown", new KeyEventArgs(Keys.Left));
                    Assert.Equal(DeviceListDisplayInfo.Status, list.InfoText);
                    FormDriver.Click(form, "FindDevicesForm_KeyDown", new KeyEventArgs(Keys.Left));
                    Assert.Equal(DeviceListDisplayInfo.SerialNumber, list.InfoText);
                    // The last choice is saved to the shared settings.
                    Assert.Equal(DeviceListDisplayInfo.SerialNumber, ServiceMgr.Instance.ApplicationSettings.DeviceListInfoRow);
                }
                finally
                {
                    Detach(form);
                }
            }
        }

        [Fact]
        public void OnlyNewDevicesHidesThoseAlreadyInTheLibrary()
        {
            ApplicationSettings settings = ServiceMgr.Instance.ApplicationSettings;
            bool onlyNew = settings.ShowOnlyNewDevices;
            // Two fresh 12-character serials, 0A or 0B followed by ten upper-case hex digits, so
            // no device from an earlier run can match them.
            string known = "0A" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant();
            string unknown = "0B" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant();
            Device inLibrary = new Device { SerialNumber = known, Address = "10.0.0.5" };
            // Only the "known" serial is put in the library.
            Assert.True(ServiceMgr.Instance.Library.AddDevice(inLibrary, ServiceMgr.Instance.Library.Root));

            using (FindDevicesForm form = new FindDevicesForm())
            {
                try
                {
                    DevicesListControl list = FormDriver.Get<DevicesListControl>(form, "devicesListControl");
                    // The network label shows the application's own address, taken from
                    // MM_APP_ADDRESS.
                    Assert.Contains(Environment.GetEnvironmentVariable("MM_APP_ADDRESS"), FormDriver.Get<Label>(form, "labelNetwork").Text);

                    settings.ShowOnlyNewDevices = true;
                    // With only new devices shown, an update for a serial already in the library
                    // adds no row, while the unknown one is listed.
                    ServiceMgr.Instance.DiscoveredDevices.UpdateDevice(new Device { SerialNumber = known, Address = "10.0.0.5" });
                    ServiceMgr.Instance.DiscoveredDevices.UpdateDevice(new Device { SerialNumber = unknown, Address = "10.0.0.6" });
                    Assert.DoesNotContain(list.Items, item => ((Device)item.Contents).SerialNumber == known);
                    Assert.Contains(list.Items, item => ((Device)item.Contents).SerialNumber == unknown);

                    settings.ShowOnlyNewDevices = false;
                    list.Items.Clear();
                    // After the flag is turned off, UpdateAllDevices re-sends the cached devices,
                    // and the known one now appears.
                    ServiceMgr.Instance.DiscoveredDevices.UpdateAllDevices();
                    Assert.Contains(list.Items, item => ((Device)item.Contents).SerialNumber == known);
                }
                finally
                {
                    settings.ShowOnlyNewDevices = onlyNew;
                    // Clears the cache and removes the library device, so later tests see neither
                    // serial.
                    ServiceMgr.Instance.DiscoveredDevices.ClearAllDevices();
                    ServiceMgr.Instance.Library.RemoveDevice(inLibrary, ServiceMgr.Instance.Library.Root);
                    Detach(form);
                }
            }
        }

        [Fact]
        public void RefreshClearsTheListAndSelectionAndFindsBothAgain()
        {
            ApplicationSettings settings = ServiceMgr.Instance.ApplicationSettings;
            bool onlyNew = settings.ShowOnlyNewDevices;
            settings.ShowOnlyNewDevices = false;
            // Credentials given from the main window leave the library's device, with its own id,
            // in the discovery cache; found again, the camera is still listed once.
            ServiceMgr.Instance.DiscoveredDevices.UpdateDevice(FormDriver.LibraryCamera(2));
            using (FindDevicesForm form = new FindDevicesForm())
            {
                DevicesListControl list = FormDriver.Get<DevicesListControl>(form, "devicesListControl");
                // Counts the two cameras' rows under the list's lock, so a row added on a
                // discovery thread is not counted halfway through.
                Func<bool> bothListed = () => { lock (list) return list.Items.Count(item => IsCamera((Device)item.Contents)) == 2; };
                Assert.True(ServiceMgr.Instance.DiscoverDevices.Start());
                try
                {
                    Assert.True(FormDriver.Until(bothListed, 20000), "timed out");
                    FormDriver.Click(form, "menuItemSelectAll_Click", EventArgs.Empty);
                    // Select all has to select every listed row before Refresh is tried.
                    Assert.Equal(list.Items.Count, list.SelectedItems.Count);

                    // Refresh must clear both the multi-selection and the selected index.
                    FormDriver.Click(form, "menuItemRefresh_Click", EventArgs.Empty);
                    Assert.Empty(list.SelectedItems);
                    Assert.Equal(-1, list.SelectedIndex);
                    // An update sent before the Refresh and handled after it lists camera 2 before
                    // it is found again; once found, it is still listed once.
                    FormDriver.Click(form, "DeviceList_DeviceUpdate", new DeviceUpdateEventArgs(FormDriver.LibraryCamera(2), DeviceUpdateType.New));
                    // Reads discovery's private device list by reflection and waits until it holds
                    // both cameras again.
                    List<Device> found = FormDriver.Get<List<Device>>(ServiceMgr.Instance.DiscoveredDevices, "devices");
                    Assert.True(FormDriver.Until(() => found.FindAll(IsCamera).Count == 2, 20000), "timed out");
                    // Settle lets pending updates reach the list before the count is checked, so a
                    // duplicate row for camera 2 would show up as a count above two.
                    FormDriver.Settle();
                    Assert.True(bothListed());
                }
                finally
                {
                    // The flag is restored and the handlers detached before discovery stops.
                    settings.ShowOnlyNewDevices = onlyNew;
                    Detach(form);
                    ServiceMgr.Instance.DiscoverDevices.Stop();
                }
            }
        }

        [Fact]
        public void PreviewOfACameraGivenCredentialsHereShowsVideoAndAddsIt()
        {
            ApplicationSettings settings = ServiceMgr.Instance.ApplicationSettings;
            bool onlyNew = settings.ShowOnlyNewDevices;
            settings.ShowOnlyNewDevices = false;
            DeviceDatabase library = ServiceMgr.Instance.Library;
            // A snapshot of the existing database ids, so the device added by this test can be
            // found afterwards.
            List<string> known = library.Devices.Keys.ToList();
            DevicesListControl list = null;
            try
            {
                using (MainForm main = new MainForm())
                {
                    Modal.Answer(() => FormDriver.Click(main, "menuItemFindDevices_Click"),
                        find =>
                        {
                            list = FormDriver.Get<DevicesListControl>(find, "devicesListControl");
                            Predicate<Item> second = item => ((Device)item.Contents).SerialNumber == Cameras.Serial(2);
                            // Waits for camera 2 to be discovered and listed.
                            Assert.True(FormDriver.Until(() => list.Items.Exists(second), 20000), "timed out");
                            // A tap on the row: the mouse down picks the index, the click the device
                            list.SelectedIndex = list.Items.FindIndex(second);
                            // OnClick is protected, so it is raised by reflection to act as the
                            // click part of a tap.
                            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
                            FormDriver.Click(find, "menuItemCredentials_Click");
                        },
                        credentials =>
                        {
                            // Unticks the master box and enters camera 2's own credentials, which
                            // discovery's master attempt did not match.
                            FormDriver.Get<CheckBox>(credentials, "checkBoxUseMasterCredentials").Checked = false;
                            FormDriver.Get<TextBox>(credentials, "textBoxUsername").Text = Cameras.Credential(2).UserName;
                            FormDriver.Get<TextBox>(credentials, "textBoxPassword").Text = Cameras.Credential(2).Password;
                            FormDriver.Click(credentials, "menuItemOk_Click");
                        },
                        find =>
                        {
                            // After OK, the selected device is checked again and must turn Ok.
                            Assert.True(FormDriver.Until(() => list.SelectedDevice.DeviceStatus == DeviceStatus.Ok));
                            FormDriver.Click(find, "menuItemViewInMonitor_Click");
                        },
                        monitor =>
                        {
                            CameraControl camera = FormDriver.Get<CameraControl>(Assert.IsType<MonitorForm>(monitor), "cameraControl");
                            // The monitor must be running and have decoded at least one frame
                            // before Add.
                            Assert.True(FormDriver.Until(() => camera.IsRunning && camera.ImageWidth > 0), "no frames");
                            FormDriver.Click(monitor, "menuItemAdd_Click");
                        });
                }
            }
            finally
            {
                settings.ShowOnlyNewDevices = onlyNew;
                WaitForDiscoveryToStop();
            }

            // Single also asserts that exactly one device was added.
            Device added = library.Devices.Values.Single(device => !known.Contains(device.DatabaseId));
            Assert.Equal(Cameras.Serial(2), added.SerialNumber);
            // The added device keeps the password given in Find devices.
            Assert.Equal(Cameras.Credential(2).Password, added.Password);
        }

        private static bool IsCamera(Device theDevice)
        {
            return theDevice.SerialNumber == Cameras.Serial(1) || theDevice.SerialNumber == Cameras.Serial(2);
        }

        /// <summary>Closing Find devices stops discovery on the thread pool; the next Start must come after.</summary>
        private static void WaitForDiscoveryToStop()
        {
            // The worker array is read once; the wait allows up to 30 seconds, and its result is
            // not asserted.
            Thread[] workers = FormDriver.Get<Thread[]>(ServiceMgr.Instance.DiscoverDevices, "myWorkerThreads");
            FormDriver.Until(() => !workers.Any(worker => worker.IsAlive), 30000);
        }

        /// <summary>Undoes the form's subscriptions, which only its closing would otherwise remove.</summary>
        private static void Detach(FindDevicesForm theForm)
        {
            // CreateDelegate builds a delegate with the same target and method as the form's own
            // subscription, so the -= removes that subscription.
            ServiceMgr.Instance.DiscoveredDevices.DeviceUpdate -= (EventHandler<DeviceUpdateEventArgs>)Delegate.CreateDelegate(
                typeof(EventHandler<DeviceUpdateEventArgs>), theForm, "DeviceList_DeviceUpdate");
            ServiceMgr.Instance.Adapter.NetworkChanged -= (EventHandler<NetworkChangedEventArgs>)Delegate.CreateDelegate(
                typeof(EventHandler<NetworkChangedEventArgs>), theForm, "Adapter_NetworkChanged");
        }

        /// <summary>A camera's multicast DNS answer: PTR, then SRV (port 8081), TXT (the serial) and A records.</summary>
        private static byte[] Answer(bool withSerial, bool withAddress)
        {
            // Header: id 0, flags 0x8400, no questions, one answer, no authority records, and
            // three additional records; the count stays 3 even when TXT or A is left out.
            var aPacket = new List<byte> { 0, 0, 0x84, 0, 0, 0, 0, 1, 0, 0, 0, 3 };
            string anInstance = "cam._axis-video._tcp.local";
            Record(aPacket, "_axis-video._tcp.local", 12, Name(anInstance));
            // SRV data: priority 0, weight 0, port 0x1F91 = 8081, then the target name cam.local.
            Record(aPacket, anInstance, 33, new byte[] { 0, 0, 0, 0, 0x1F, 0x91 }.Concat(Name("cam.local")).ToArray());
            if (withSerial)
            {
                // A lower-case serial, so the test also shows that the parser upper-cases it.
                byte[] aText = Encoding.ASCII.GetBytes("macaddress=02aa000000ff");
                Record(aPacket, anInstance, 16, new[] { (byte)aText.Length }.Concat(aText).ToArray());
            }
            if (withAddress)
            {
                Record(aPacket, "cam.local", 1, new byte[] { 10, 77, 0, 99 });
            }
            return aPacket.ToArray();
        }

        private static void Record(List<byte> thePacket, string theName, byte theType, byte[] theData)
        {
            thePacket.AddRange(Name(theName));
            // Type high byte 0, class 0x8001 (the cache-flush bit with IN), a TTL of 120, and a
            // one-byte data length, so data must stay under 256 bytes.
            thePacket.AddRange(new byte[] { 0, theType, 0x80, 1, 0, 0, 0, 120, 0, (byte)theData.Length });
            thePacket.AddRange(theData);
        }

        private static byte[] Name(string theName)
        {
            var aName = new List<byte>();
            foreach (string aLabel in theName.Split('.'))
            {
                // Each label's length is its character count, which equals its byte count only
                // because the labels are ASCII.
                aName.Add((byte)aLabel.Length);
                aName.AddRange(Encoding.ASCII.GetBytes(aLabel));
            }
            aName.Add(0);
            return aName.ToArray();
        }
    }
}
