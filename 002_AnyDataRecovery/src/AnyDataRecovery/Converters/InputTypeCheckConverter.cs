/*
 * Maps an InputType flags value to Visible when it contains every bit of the configured Type, and
 * to Collapsed otherwise.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace AnyDataRecovery.Converters
{
    /// <summary>
    /// 输入状态类型检查转换
    /// <para>2019/03/14</para>
    /// </summary>
    public class InputTypeCheckConverter : IValueConverter
    {
        /// <summary>
        /// Flags to test for, set on the converter instance; a zero Type makes HasFlag true, so the
        /// result is always Visible.
        /// </summary>
        public InputType Type
        {
            get;
            set;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed InputType, or the cast throws.
            var res = ((InputType)value).HasFlag(Type) ? Visibility.Visible : Visibility.Collapsed;
            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var res = ((InputType)value).HasFlag(Type) ? Visibility.Visible : Visibility.Collapsed;
            return res;
        }
    }
}
