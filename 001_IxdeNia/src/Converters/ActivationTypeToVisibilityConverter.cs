/*
 * One-way converter that returns Visible only when the bound value's text equals the converter
 * parameter and that text is Loading, Failed or Succes. Every other case, including a null or
 * unknown parameter, yields Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IxdeNia.Converters
{
    /// <summary>
    ///ActivationLoading Visibility
    /// </summary>
    public class ActivationTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws NullReferenceException here, before the parameter is checked.
            if (value.ToString() == "None")
            {
                return Visibility.Collapsed;
            }
            if (parameter == null)
            {
                return Visibility.Collapsed;
            }
            switch (parameter.ToString())
            {
                case "Loading":
                    if (value.ToString() == "Loading")
                    {
                        return Visibility.Visible;
                    }
                    // A known parameter that does not match falls out of the switch; for example,
                    // value Failed with parameter Loading reaches the final Collapsed.
                    break;
                case "Failed":
                    if (value.ToString()== "Failed")
                    {
                        return Visibility.Visible;
                    }
                    break;
                // The spelling Succes must match exactly, case included; Success is not recognised
                // on either side.
                case "Succes":
                    if (value.ToString() == "Succes")
                    {
                        return Visibility.Visible;
                    }
                    break;
                default:
                    return Visibility.Collapsed;
            }
            return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
