/*
 * Ignores the bound value entirely: a bool target always gets false and any other target gets
 * null, so the binding only ever reads false; ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace AnyDataRecovery.Converters
{
    public class RevertValueToBoolConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (targetType == typeof(bool))
                return false;

            return null;
        }

        public object ConvertBack (object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return null;
        }
    }
}
