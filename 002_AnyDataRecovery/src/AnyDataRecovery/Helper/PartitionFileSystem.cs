/*
 * Pairs a file-system type with a name in two settable properties and carries no behavior.
 */
using GalaSoft.MvvmLight.Messaging;
using DataRecoveryParser.Models;
using System.Windows;
using Microsoft.Win32;

namespace AnyDataRecovery.Helper
{
    public class PartitionFileSystem
    {
        public FileSystemType Filesystem_type { get; set; }
        public string Name { get; set; }
    }
}
