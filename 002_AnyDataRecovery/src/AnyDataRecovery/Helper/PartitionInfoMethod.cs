/*
 * Pairs a signed-byte command code with a DiskPartition value; it holds data only.
 */
using GalaSoft.MvvmLight.Messaging;
using DataRecoveryParser.Models;
using System.Windows;
using Microsoft.Win32;


namespace AnyDataRecovery.Helper
{
    public class PartitionInfoMethod
    {
        public sbyte Cmd { get; set; }
        public DiskPartition Volume_info { get; set; }

    }


}
