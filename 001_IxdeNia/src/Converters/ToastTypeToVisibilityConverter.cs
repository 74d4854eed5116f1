/*
 * Maps the bound value's text to Visibility. With a parameter, it returns Visible only when the
 * value's text equals that parameter and the parameter is one of eight names. With no parameter,
 * it returns Visible for anything except None. ConvertBack returns null, so the binding works one
 * way in practice.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IxdeNia.Converters
{
    /// <summary>
    ///ToastType Visibility
    /// </summary>
    public class ToastTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // None takes priority over any parameter and hides the element; a null value throws
            // NullReferenceException here.
            if (value.ToString()=="None")
            {
                return Visibility.Collapsed;
            }
            // Unlike ActivationTypeToVisibilityConverter, a missing parameter shows the element,
            // so a binding without a parameter is visible for every value except None.
            if (parameter == null)
            {
                return Visibility.Visible;
            }
            // Comparisons are ordinal and case-sensitive, and each case returns directly with no
            // fall-through; for example, value Login with parameter Refresh gives Collapsed.
            switch (parameter.ToString())
            {
                case "Loading":
                    if (value.ToString() == "Loading")
                    {
                        return Visibility.Visible;
                    }
                    else 
                    {
                        return Visibility.Collapsed;
                    }                   
                case "Refresh":
                    if (value.ToString() == "Refresh")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                case "Activation":
                    if (value.ToString() == "Activation")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                case "Login":
                    if (value.ToString() == "Login")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                case "OrderFailedFeedBack":
                    if (value.ToString() == "OrderFailedFeedBack")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                case "PayDelayFeedBack":
                    if (value.ToString() == "PayDelayFeedBack")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                // InternetError and Networkerror are separate names, and each matches only its own
                // exact spelling.
                case "InternetError":
                    if (value.ToString() == "InternetError")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                case "Networkerror":
                    if (value.ToString() == "Networkerror")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                // A parameter outside the eight names hides the element whatever the value is.
                default:
                    return Visibility.Collapsed;
            }                       
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
