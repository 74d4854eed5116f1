/*
 * Disregards the bound value: a Visibility target always gets Collapsed, so the element takes no
 * layout space, while other targets get null, and ConvertBack gives null too.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace AnyDataRecovery.Converters
{
    public class RevertValueToVisiableConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (targetType == typeof(Visibility))
                return Visibility.Collapsed;

            return null;
        }

        public object ConvertBack (object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return null;
        }
    }
}
