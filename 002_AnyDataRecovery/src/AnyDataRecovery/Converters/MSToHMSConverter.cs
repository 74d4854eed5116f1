using System;
using System.Globalization;
using System.Windows.Data;

namespace AnyDataRecovery.Converters
{
    /// <summary>
    /// 毫秒为单位转换为 hh:mm:ss 格式
    /// </summary>
    public class MSToHMSConverter : IValueConverter
    {
        /// <summary>
        /// Value 由源传递到目标
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a string source is parsed. Any other type, or text outside int range, shows
            // "00:00".
            var spanString = value as string;
            int ms;
            if (!int.TryParse(spanString, out ms))
                return "00:00";
            TimeSpan ts = new TimeSpan(0, 0, 0, 0, ms);
            // Hours come from TotalHours, so spans past a day keep counting instead of wrapping.
            // For example, 90061000 ms gives "25:01:01".
            var hours = (int)ts.TotalHours;
            // Each part is padded to two digits. Hours of 100 or more are printed in full.
            var res = String.Format("{0}:{1}:{2}", hours < 10 ? "0" + hours : "" + hours, ts.Minutes < 10 ? "0" + ts.Minutes : "" + ts.Minutes, ts.Seconds < 10 ? "0" + ts.Seconds : "" + ts.Seconds);
            return res;
        }

        /// <summary>
        /// Target 由目标传递到源
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
