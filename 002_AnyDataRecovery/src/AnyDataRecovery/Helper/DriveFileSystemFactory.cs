using System.IO;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// Names of this machine's drives.
    /// </summary>
    public static class DriveFileSystemFactory
    {
        /// <summary>The volume label of the drive with this root ("C"), or "" when there is none.</summary>
        public static string GetLocalDiskName(string root)
        {
            try
            {
                return new DriveInfo(root).VolumeLabel;
            }
            catch (System.Exception)
            {
                return string.Empty;
            }
        }
    }
}
