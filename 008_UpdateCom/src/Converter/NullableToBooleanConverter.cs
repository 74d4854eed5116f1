using System;
using System.Windows;
using System.Windows.Data;

namespace UpdateCom.Converter
{
    /// <summary>
    /// Returns true when the value is non-null and its ToString is non-empty. With the parameter
    /// "Inverse" it returns the negation. The result is a bool, not a Visibility.
    /// </summary>
    public class NullableToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var visible = true;

            string flag = parameter as string;

            if (flag == "Inverse")
            {
                visible = !(value != null && !string.IsNullOrEmpty(value.ToString()));
            }
            else
            {
                visible = (value != null && !string.IsNullOrEmpty(value.ToString()));
            }

            return visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
