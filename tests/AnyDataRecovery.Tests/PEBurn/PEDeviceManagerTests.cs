using System;
using System.IO;
using System.Linq;
using System.Text;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using DiscUtils.Iso9660;
using Xunit;

namespace AnyDataRecovery.Tests.PEBurn
{
    public class PEDeviceManagerTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "peburn" + Guid.NewGuid().ToString("N"));
        private readonly string _drive;

        public PEDeviceManagerTests()
        {
            _drive = Path.Combine(_dir, "drive");
            Directory.CreateDirectory(_drive);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string MakeImage()
        {
            var builder = new CDBuilder { UseJoliet = true, VolumeIdentifier = "PE" };
            builder.AddFile(@"boot\bcd", Encoding.ASCII.GetBytes("boot data"));
            builder.AddFile("setup.txt", Encoding.ASCII.GetBytes("PE"));
            string iso = Path.Combine(_dir, "PE.iso");
            builder.Build(iso);
            return iso;
        }

        [Fact]
        public void RefreshDevices_ListsOnlyTheRemovableDrivesAndDiscWriters()
        {
            PEDeviceManager.RefreshDevices();

            Assert.NotNull(PEDeviceManager.Devices);
            var drives = DriveInfo.GetDrives().ToDictionary(d => d.RootDirectory.FullName, d => d.DriveType);
            foreach (DeviceInfo device in PEDeviceManager.Devices)
            {
                Assert.Equal(device.IsUSB ? DriveType.Removable : DriveType.CDRom, drives[device.RootDirectory]);
            }
            Assert.Equal(drives.Count(d => d.Value == DriveType.Removable && new DriveInfo(d.Key).IsReady), PEDeviceManager.Devices.Count(d => d.IsUSB));
        }

        [Fact]
        public void BurnUSB_WritesTheImageFilesOntoTheChosenDrive()
        {
            int result = PEDeviceManager.BurnUSB(new DeviceInfo { RootDirectory = _drive, IsUSB = true }, MakeImage(), out BurnErrorCode code);

            Assert.Equal(0, result);
            Assert.Equal(BurnErrorCode.None, code);
            Assert.Equal("boot data", File.ReadAllText(Path.Combine(_drive, "boot", "bcd")));
            Assert.Equal("PE", File.ReadAllText(Path.Combine(_drive, "setup.txt")));
        }

        [Fact]
        public void BurnUSB_MissingImage_IsFileNotFoundAndWritesNothing()
        {
            int result = PEDeviceManager.BurnUSB(new DeviceInfo { RootDirectory = _drive, IsUSB = true }, Path.Combine(_dir, "none.iso"), out BurnErrorCode code);

            Assert.Equal(-1, result);
            Assert.Equal(BurnErrorCode.FileNotFound, code);
            Assert.Empty(Directory.GetFileSystemEntries(_drive));
        }

        [Fact]
        public void BurnUSB_FileThatIsNoImage_IsUnzipfail()
        {
            string notIso = Path.Combine(_dir, "PE.iso");
            File.WriteAllBytes(notIso, new byte[64 * 1024]);

            int result = PEDeviceManager.BurnUSB(new DeviceInfo { RootDirectory = _drive, IsUSB = true }, notIso, out BurnErrorCode code);

            Assert.Equal(-1, result);
            Assert.Equal(BurnErrorCode.Unzipfail, code);
        }

        [Fact]
        public void BurnUSB_NoDrive_ReturnsMinusOneAndLeavesTheCodeAtNone()
        {
            Assert.Equal(-1, PEDeviceManager.BurnUSB(null, MakeImage(), out BurnErrorCode code));
            Assert.Equal(BurnErrorCode.None, code);
        }
    }
}
