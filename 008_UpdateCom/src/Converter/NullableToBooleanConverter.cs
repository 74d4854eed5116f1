/*
 * A one-way binding converter that gives true when the value is non-null and its ToString is
 * non-empty. The result is negated when the parameter is the string "Inverse".
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace UpdateCom.Converter
{
    public class NullableToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var result = true;

            string mode = parameter as string;

            if (mode == "Inverse")
            {
                // For example "" gives true here and false in the other branch, while 0 counts as
                // non-empty because it prints as "0".
                result = !(value != null && !string.IsNullOrEmpty(value.ToString()));
            }
            else
            {
                result = (value != null && !string.IsNullOrEmpty(value.ToString()));
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
