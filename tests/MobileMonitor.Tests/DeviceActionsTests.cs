using System.Net;
using MobileMonitor.Data;
using Xunit;

namespace MobileMonitor.Tests
{
    public class DeviceActionsTests
    {
        [Fact]
        public void UpdateReadsTheCameraWithTheDefaultCredentials()
        {
            Device device = Cameras.First;

            // Passing null makes Update use the default credentials, which camera 1 accepts.
            Assert.True(ServiceMgr.Instance.DeviceActions.Update(ref device, null));

            Assert.Equal(DeviceStatus.Ok, device.DeviceStatus);
            Assert.Equal(Cameras.Serial(1), device.SerialNumber);
            Assert.False(string.IsNullOrEmpty(device.ProdShortName));
            // LocalName is composed from the product short name and the address.
            Assert.Equal(device.ProdShortName + " - " + device.Address, device.LocalName);
            Assert.Equal(1, device.NumberOfSources);
            Assert.Equal(2, device.HttpApiVersion);
        }

        [Fact]
        public void UpdateWithAWrongPasswordReportsCredentialsMismatch()
        {
            Device device = Cameras.Second;

            // The wrong password still gives true; the refusal is reported through DeviceStatus.
            Assert.True(ServiceMgr.Instance.DeviceActions.Update(ref device, new NetworkCredential("root", "wrong")));

            Assert.Equal(DeviceStatus.CredentialsMismatch, device.DeviceStatus);
        }
    }
}
