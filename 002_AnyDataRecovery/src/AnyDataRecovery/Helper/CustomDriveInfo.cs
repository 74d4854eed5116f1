/*
 * Describes one drive with plain settable properties; assigning Letter also derives RootDirectory,
 * which has no setter of its own.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using TS.MvvmLight;

namespace AnyDataRecovery.Helper
{
    public class CustomDriveInfo
    {
        string letter;
        public string Letter
        {
            get
            {
                return letter;
            }
            set
            {
                letter = value;
                // Normalizes to drive-root form: "D" becomes "D:\", "D:" becomes "D:\", and text
                // already containing ":\" is kept as is. An empty string makes Last throw.
                rootDirectory = letter.Contains(@":\") ? letter : (letter.Last() == ':' ? (letter + @"\") : (letter + @":\"));
            }
        }

        string rootDirectory;
        public string RootDirectory
        {
            get
            {
                return rootDirectory;
            }
        }
        public DriveType DriveType { get; set; }

        public string VolumeName { get; set; }

        public string DriveFormat { get; set; }

        public ulong AvailableFreeSpace { get; set; }

        public ulong TotalFreeSpace { get; set; }

        public ulong TotalSize { get; set; }
    }
}
