/*
 * Turns a partition into its displayed index: Sketchy-organized partitions show Index as is, and
 * others show Index plus one, so Index 0 reads "1".
 */
using System;
using System.Windows.Data;
using System.Globalization;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Converters
{
    /// <summary>
    /// 分区下标字符串转换器。
    /// </summary>
    public class PartitionIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var disk = value as DiskPartitionBase;
            // Non-partition values, including null, give the literal text "unknow".
            if(disk == null)
                return "unknow";
            if(disk.OrganizeType == FileOrganizeType.Sketchy)
                return disk.Index.ToString();
            return (disk.Index + 1).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
