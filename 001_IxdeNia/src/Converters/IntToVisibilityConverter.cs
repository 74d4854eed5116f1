/*
 * Chooses its output by the converter parameter. Price yields a positive double or "--",
 * Visibility yields Visible when the value parses as the integer 1, and any other parameter yields
 * a bool that is true for 1. ConvertBack always returns 0.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IxdeNia.Converters
{
    public class IntToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null parameter throws here, because ToString is called before any check.
            if (parameter.ToString() == "Price")
            {
                if (value == null)
                {
                    return "--";
                }
                double judgeprice;
                // For example, "12.5" returns the double 12.5, while "0", "-3" or "abc" return
                // "--".
                if (double.TryParse(value.ToString(),out judgeprice) && judgeprice> 0)
                {
                    return judgeprice;
                }
                else
                {
                    return "--";
                }
            }
            if (parameter.ToString() == "Visibility")
            {
                if (value == null)
                {
                    return Visibility.Collapsed;
                }
                // int.Parse throws FormatException for text such as "1.0" or "abc", so only
                // integer text reaches the comparison.
                if (int.Parse(value.ToString()) == 1)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            
            if (value == null)
            {
                return false;
            }
            if (int.Parse(value.ToString())==1)
            {
                return true;
            }
            else
            {
                return false;
            }         
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 0;
        }
    }
}
