/*
 * Always yields Visibility.Hidden whatever the value or target type, so the element is invisible
 * but still keeps its layout space; ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace AnyDataRecovery.Converters
{
    public class ValueToHiddenVisiableConverter : IValueConverter
    {
        public object Convert (object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return Visibility.Hidden;
        }

        public object ConvertBack (object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return null;
        }
    }
}
