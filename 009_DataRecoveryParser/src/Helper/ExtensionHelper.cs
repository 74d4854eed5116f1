/*
 * Turns enum values into short text labels. GetLastPart keeps only the part of the member name
 * after its last underscore. GetGaLabel applies that to a DiskPartitionType, except that Document
 * maps to a fixed label.
 */
using DataRecoveryParser.Models;
using System;

namespace DataRecoveryParser.Helper
{
    public static class ExtensionHelper
    {
        public static string GetLastPart(this Enum enumValue, bool toLower = false)
        {
            try
            {
                // FILE_INFO_THUMB_SCAN gives "SCAN", and a name with no underscore is kept whole.
                // For a value with no named member GetName returns null, LastIndexOf throws, and
                // the catch returns an empty string.
                var str = System.Enum.GetName(enumValue.GetType(), enumValue);
                var index = str.LastIndexOf('_');
                if (index >= 0)
                {
                    str = str.Substring(index + 1);
                }

                str = toLower ? str.ToLowerInvariant() : str;
                return str;
            }
            catch { }
            return string.Empty;
        }

        public static string GetGaLabel(this DiskPartitionType diskPartitionType)
        {
            string label = "";
            try
            {
                label = diskPartitionType.GetLastPart();
                if(diskPartitionType == DiskPartitionType.Document)
                {
                    label = "SelectFolder";
                }
                else
                {
                    label = diskPartitionType.GetLastPart();
                }
            }
            catch { }
            return label;   
        }
    }
}
