/*
 * A one-way WPF binding converter that turns a boolean logon state into a header resource from
 * ResourceDictionaryHelper: LogonHeader for true and NoLogonHeader for false.
 */
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using System;
using System.Windows.Data;

namespace CommonRegister.Converters
{
    class UserLogonConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object result = null;
            // The cast needs a boxed bool, so a null or non-bool value throws here. If the chosen
            // header resource is null, the binding receives null.
            if ((bool)value)
            {
                if (ResourceDictionaryHelper.LogonHeader != null)
                {
                    result = ResourceDictionaryHelper.LogonHeader;
                }
            }
            else
            {
                if (ResourceDictionaryHelper.NoLogonHeader != null)
                {
                    result = ResourceDictionaryHelper.NoLogonHeader;
                }
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
