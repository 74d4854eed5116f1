/*
 * Pairs a signed-byte command code with a Disk value and has no logic of its own.
 */
using GalaSoft.MvvmLight.Messaging;
using DataRecoveryParser.Models;
using System.Windows;
using Microsoft.Win32;

namespace AnyDataRecovery.Helper
{
    public class DiskExistMethod
    {
        public sbyte Cmd { get; set; }
        public Disk Disk_info { get; set; }
    }
}
