/*
 * Always yields Visibility.Visible regardless of the bound value or the requested target type;
 * ConvertBack returns null, so only one-way use has any effect.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace AnyDataRecovery.Converters
{
    public class ValueToVisiableConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return Visibility.Visible;
        }

        public object ConvertBack (object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return null;
        }
    }
}
