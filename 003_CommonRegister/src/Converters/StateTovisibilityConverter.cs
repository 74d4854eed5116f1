/*
 * Decides from the registration state whether a bound element is shown. Only CanRegister and
 * RegisterSuccess make it Visible, and every other listed state or any unlisted enum value
 * collapses it.
 */
using CommonRegister.HelpersInternal;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace CommonRegister.Converters
{
    /// <summary>
    /// 注册状态与界面显示控件
    /// </summary>
    internal class StateTovisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast needs a boxed RegisterState. Null throws here, as does a boxed
            // value of an unrelated type, before the default branch is reached.
            switch ((RegisterState)value)
            {
                case RegisterState.None:
                    return Visibility.Collapsed;
                case RegisterState.CanRegister:
                    return Visibility.Visible;
                case RegisterState.IsRegisting:
                    return Visibility.Collapsed;
                case RegisterState.RegisterSuccess:
                    return Visibility.Visible;
                case RegisterState.RegisterOutOffNetWork:
                    return Visibility.Collapsed;
                case RegisterState.RegisterFailed:
                    return Visibility.Collapsed;
                case RegisterState.BlackOrWithOutAccount:
                    return Visibility.Collapsed;
                default:
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Only one-way bindings are supported, and converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
