using Xunit;

namespace PmmDriver.Tests
{
    /// <summary>
    /// Parsing of discovery records, "ip - type - fields", as the detector builds them.
    /// </summary>
    public class DeviceInfoTests
    {
        [Fact]
        public void FullPmmRecordFillsEveryField()
        {
            DeviceInfo device = new DeviceInfo("127.0.0.1  --  PMM - 12345 - PMM2 - 2.1.0 - 1.4");
            Assert.True(device.IsValid);
            Assert.False(device.IsSimulator);
            Assert.False(device.IsInBFmode);
            Assert.Equal("127.0.0.1", device.IPaddress);
            Assert.Equal("12345", device.SN);
            Assert.Equal("PMM2", device.Model);
            Assert.Equal("2.1.0", device.FirmwareVer);
            Assert.Equal("1.4", device.BootloaderVer);
        }

        [Fact]
        public void UnknownTypeOrTooFewFieldsIsInvalid()
        {
            DeviceInfo unknown = new DeviceInfo("127.0.0.1  --  XYZ - 12345");
            Assert.False(unknown.IsValid);
            Assert.Equal("XYZ", unknown.DeviceType);
            Assert.Equal("127.0.0.1", unknown.IPaddress);

            Assert.False(new DeviceInfo("127.0.0.1").IsValid);
            // Address and type alone: a bootloader record without its serial is invalid.
            Assert.False(new DeviceInfo("127.0.0.1  --  BF").IsValid);
            Assert.Equal("PMM", new DeviceInfo("127.0.0.1  --  PMM").DeviceType);
        }
    }
}
