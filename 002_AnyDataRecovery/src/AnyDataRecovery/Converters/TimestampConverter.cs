/*
 * Formats a Unix timestamp as text. Either a long or a numeric string works, because the value is
 * parsed from its ToString(). Null or non-numeric input, such as "abc", returns null. The
 * conversion itself is done by DataParseHelper.TimestampToDataTime.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DataRecoveryParser.Helper;

namespace AnyDataRecovery.Converters
{
    /// <summary>
    /// Unix单位时间戳转可视化信息字符串。
    /// <para>2019/01/08</para>
    /// </summary>
    public class TimestampConverter : IValueConverter
    {
        /// <param name="value">Unix时间戳。</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            long timestamp;
            if (!long.TryParse(value.ToString(), out timestamp))
                return null;
            var time = DataParseHelper.TimestampToDataTime(timestamp);
            return time.ToString();

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
