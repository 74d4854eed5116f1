using System;
using System.Globalization;
using System.Windows.Data;

namespace AnyDataRecovery.Converters
{
    /// <summary>
    /// 数据单位转换器。b/KB/MB/GB
    /// </summary>
    public class ByteToUnitConverter : IValueConverter
    {
        /// <summary>
        /// Math.Round accepts at most 15 fractional digits, so a Digits value above 15 makes the
        /// conversion throw.
        /// </summary>
        private byte _digits;
        /// <summary>
        /// 精确到小数点的位数。默认0
        /// </summary>
        public byte Digits
        {
            get { return _digits; }
            set
            {
                _digits = value;
            }
        }

        /// <summary>
        /// Value 由源传递到目标。
        /// Value 值一般是源的字节单位。
        /// 需要 ConverterParameter 指定转换的目标。如 “GB”。
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            string unit = parameter as string;
            var numString = value.ToString();
            // Only the "KB" parameter is converted. Any other parameter, or none, gives null, so
            // the bound text stays empty.
            switch (unit)
            {
                case "KB":
                    long bytes;
                    // The value is parsed from its string form, so any integral type or numeric
                    // string works. Text that is not a whole number in long range gives null.
                    if (!long.TryParse(numString, out bytes))
                    {
                        return null;
                    }
                    // The byte count is divided by 1024 and rounded to Digits places with the
                    // current culture's number format. For example, 1536 bytes gives "2 KB" with
                    // Digits 0 and "1.5 KB" with Digits 1.
                    return String.Format("{0} KB", Math.Round(bytes * 1.0 / 1024.0, _digits));
                    default:
                    return null;
            }
        }

        /// <summary>
        /// Value 由目标传递到源。
        /// Value 值一般是源的字节单位。
        /// 需要 ConverterParameter 指定转换的目标。如 “GB”。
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
