// Stand-in for the native disc library DiskUtil.dll: the two calls PEDeviceManager.BurnDVD makes, with the native
// result codes it maps. It burns no disc: it copies the image file onto the target drive's root folder.
using System;
using System.IO;

namespace DiskUtil
{
    public static class Exports
    {
        private static readonly object s_burnLock = new object();

        /// <summary>Makes the partition of the drive (its letter first, as in "E\") the active one; 0 when the drive is there, 3 (no media) when not.</summary>
        public static int ActiveDrivePartition(string drive)
        {
            return Directory.Exists(drive[0] + ":" + Path.DirectorySeparatorChar) ? 0 : 3;
        }

        /// <summary>
        /// Writes the image onto the drive ("E:"): 0 done, 3 no drive, 4 no image, 7 the image path is a folder,
        /// -1 another burn is running, 6 a read or write failed.
        /// </summary>
        public static int BurnBootableCD(string drive, string isoPath, string volumeName, int startOption, int bootOption)
        {
            string root = drive + Path.DirectorySeparatorChar;
            if (!Directory.Exists(root))
            {
                return 3;
            }
            if (Directory.Exists(isoPath))
            {
                return 7;
            }
            if (!File.Exists(isoPath))
            {
                return 4;
            }
            if (!System.Threading.Monitor.TryEnter(s_burnLock))
            {
                return -1;
            }
            try
            {
                File.Copy(isoPath, Path.Combine(root, Path.GetFileName(isoPath)), true);
                return 0;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return 6;
            }
            finally
            {
                System.Threading.Monitor.Exit(s_burnLock);
            }
        }
    }
}
