/*
 * Value converter whose Convert and ConvertBack both return null for every input, so a binding
 * through it always receives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace AnyDataRecovery.Converters
{
    public class SToHMSConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
