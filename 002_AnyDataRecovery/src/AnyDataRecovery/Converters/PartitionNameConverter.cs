/*
 * Builds a partition's display name from values[0], values[1] and a format string. values[0] holds
 * either a drive letter or a DiskPartitionIndex, values[1] holds an optional label, and the format
 * string arrives as ConverterParameter. Missing labels and disks without a partition table get
 * localized text from qlLanguage.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using  DataRecoveryParser.Models;
using queryLan;
using System.Globalization;

namespace AnyDataRecovery.Converters
{
    /// <summary>
    /// 分区名 Converter。 Value[0] 一般为 volume.VolumeLetter。
    /// </summary>
    public class PartitionNameConverter : IMultiValueConverter
    {
        /// <param name="values">Value[0] 一般为 volume.VolumeLetter或快速索引 Index。</param>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0)
            {
                return null;
            }
            // If every value is null, the result is null.
            if (!values.Any(v => v != null))
            {
                return null;
            }
            //Values[0] 是分区英文字母标示。例如： C, D。
            string volume = values[0] as string;
            if(string.IsNullOrEmpty(volume))
            {
                //Values[0] 可能是用于快速索引的 DiskPartitionIndex。
                var index = values[0] as DiskPartitionIndex;
                // An index for a disk without a partition table shows the localized
                // "UnpartitionedSpace" text and ignores the label.
                if (index != null && index.NoPartitionTableDisk)
                {
                    return qlLanguage.GetValue("UnpartitionedSpace");
                }
                //依据传入的 Label 参数格式化显示。
                var res = parameter as string;
                if (values.Length > 1 && !string.IsNullOrEmpty(res))
                {
                    var _label = values[1] as string;
                    if (string.IsNullOrEmpty(_label))
                        _label = qlLanguage.GetValue("NotFormatted");
                    // Here the format receives only the label as {0}; an empty label becomes the
                    // localized "NotFormatted" text.
                    return string.Format(res, _label);
                }
            }
            else
            {
                //依据传入的 Label 参数格式化显示。
                var res = parameter as string;
                if (values.Length > 1 && !string.IsNullOrEmpty(res))
                {
                    var _label = values[1] as string;
                    if (string.IsNullOrEmpty(_label))
                        _label = qlLanguage.GetValue("NotFormatted");
                    // {1} is the letter plus a colon, so the format "{0} ({1})" with label "Data"
                    // and letter "D" gives "Data (D:)".
                    return string.Format(res, _label, volume + ":");
                }
            }
            // Reached when there is no second value or no format parameter.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
