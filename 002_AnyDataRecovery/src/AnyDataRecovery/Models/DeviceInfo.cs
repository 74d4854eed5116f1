/*
 * Describes one storage device with a display name, root directory, total space and a USB flag.
 * Each property is a plain get/set over a private field, with no validation and no change
 * notification.
 */
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Models
{
    public class DeviceInfo
    {
        private string deviceName;

        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; }
        }
        private string rootDirectory;

        public string RootDirectory
        {
            get { return rootDirectory; }
            set { rootDirectory = value; }
        }
        private long totalSpace;

        public long TotalSpace
        {
            get { return totalSpace; }
            set { totalSpace = value; }
        }
        private bool isUSB;

        public bool IsUSB
        {
            get { return isUSB; }
            set { isUSB = value; }
        }
    }
}
