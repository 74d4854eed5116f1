/*
 * Holds a command code, an enumeration type, a serial type and two inclusion flags as settable
 * properties, with no logic.
 */
using GalaSoft.MvvmLight.Messaging;
using DataRecoveryParser.Models;
using System.Windows;
using Microsoft.Win32;

namespace AnyDataRecovery.Helper
{
    public class DiskEnumMethod
    {
        public sbyte Cmd { get; set; }
        public int Enum_type { get; set; }
        public sbyte Serial_type { get; set; }
        public bool Is_contain_lost { get; set; }
        public bool Is_contain_other { get; set; }
    }
}
