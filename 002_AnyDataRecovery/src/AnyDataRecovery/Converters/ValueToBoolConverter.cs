/*
 * Returns true for a bool target whatever the bound value is, even null, and null for any other
 * target type; ConvertBack likewise returns null, fitting one-way bindings only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace AnyDataRecovery.Converters
{
    public class ValueToBoolConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (targetType == typeof(bool))
            {
                return true;
            }
            return null;
        }

        public object ConvertBack (object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return null;
        }
    }
}
