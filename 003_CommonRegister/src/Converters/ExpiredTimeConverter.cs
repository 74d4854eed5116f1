/*
 * Turns a Unix timestamp in seconds into display text for a binding. Zero or unparsable input
 * gives the lifetime resource text. A past date gives the expired text unless a converter
 * parameter is given. Any other value gives a yyyy-MM-dd date.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace CommonRegister.Converters
{
    public class ExpiredTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            ulong timeStamp = 0;
            if (value != null)
            {
                ulong.TryParse(value.ToString(), out timeStamp);
            }

            // Null, non-numeric or negative input leaves timeStamp at 0, so it counts as a
            // lifetime permission.
            if (timeStamp == 0)
            {
                return System.Windows.Application.Current.TryFindResource("ComRg_Text_Lifetime").ToString();
            }

            // The seconds are added to 1970-01-01 converted to local time, so 86400 gives the day
            // after that start.
            var startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)); 
            var expTime = startTime.AddSeconds(timeStamp);

            if (DateTime.Now > expTime && parameter == null)
            {
                return System.Windows.Application.Current.TryFindResource("ComRg_Text_Permission_Expired").ToString();
            }
            return expTime.ToString("yyyy-MM-dd");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
