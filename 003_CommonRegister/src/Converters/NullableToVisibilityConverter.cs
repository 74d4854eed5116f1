/*
 * Maps any bound value to a Visibility. It first reduces the value to a string, where null and
 * boolean false both count as empty, then picks the shown and hidden states by the converter
 * parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace CommonRegister.Converters
{
    internal class NullableToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = string.Empty;
            // False is treated like null so a bool binding hides the element, while true becomes
            // the non-empty text "True".
            if (value is bool && (bool)value == false)
            {
                str = string.Empty;
            }
            else if (value != null)
            {
                str = value.ToString();
            }

            var visibility = Visibility.Visible;
            // Without a matching parameter, empty gives Collapsed and non-empty gives Visible.
            // "Inverse" flips that. "Hidden" uses Hidden instead of Collapsed. Either combined
            // name both flips and hides.
            switch (parameter as string)
            {
                case "Inverse":
                    visibility = string.IsNullOrEmpty(str) ? Visibility.Visible : Visibility.Collapsed;
                    break;
                case "Hidden":
                    visibility = string.IsNullOrEmpty(str) ? Visibility.Hidden : Visibility.Visible;
                    break;
                case "InverseAndHidden":
                case "HiddenAndInverse":
                    visibility = string.IsNullOrEmpty(str) ? Visibility.Visible : Visibility.Hidden;
                    break;
                default:
                    visibility = string.IsNullOrEmpty(str) ? Visibility.Collapsed : Visibility.Visible;
                    break;
            }
            return visibility;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
