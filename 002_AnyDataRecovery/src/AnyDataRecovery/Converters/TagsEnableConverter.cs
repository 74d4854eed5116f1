/*
 * Returns a bool for a partition. Non-partition values, and partitions without a Disk or
 * Disk.property, return true. Lost partitions return false.
 */
using System;
using System.Windows.Data;
using DataRecoveryParser.Models;
using System.Globalization;

namespace AnyDataRecovery.Converters
{
    /// <summary>
    /// 珠宝提示组件可用状态转换。
    /// </summary>
    public class TagsEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var partition = value as DiskPartitionBase;
            if (partition == null)
                return true;
            else if (partition.Disk == null || partition.Disk.property == null)
                return true;
            var res = partition.Flags != DiskPartitionFlag.Lost;
            if (!res)
                return res;
            // A FileSystem-organized partition whose DiskInfoString lacks "Blank" returns false
            // unless it has a FileSystem-organized parent that is not Lost; all other partitions
            // stay true.
            if (!partition.DiskInfoString.Contains("Blank"))
            {
                var parent = partition.Parent as DiskPartitionBase;
                if (partition.OrganizeType == FileOrganizeType.FileSystem)
                {
                    if (parent != null && parent.OrganizeType == FileOrganizeType.FileSystem)
                        return parent.Flags != DiskPartitionFlag.Lost;
                    return false;
                }
            }
            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
