/*
 * Mirrors TagsEnableConverter with the opposite result and without the Disk and property checks.
 * It returns true for a Lost partition and false for any non-partition value.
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
    public class TipEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var partition = value as DiskPartitionBase;
            if(partition == null)
                return false;
            var res = partition.Flags == DiskPartitionFlag.Lost;
            if(res)
                return res;
            // A FileSystem-organized partition whose DiskInfoString lacks "Blank" takes its result
            // from whether its FileSystem parent is Lost, and returns false when it has no such
            // parent.
            if (!partition.DiskInfoString.Contains("Blank"))
            {
                var parent = partition.Parent as DiskPartitionBase;
                if (partition.OrganizeType == FileOrganizeType.FileSystem)
                {
                    if (parent != null && parent.OrganizeType == FileOrganizeType.FileSystem)
                        return parent.Flags == DiskPartitionFlag.Lost;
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
