/*
 * Adds product fields to the license data and a display string for its expiry date.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class ProductPermission : LogonAuthData
    {
        public int pid { get; set; }
        public string product_name { get; set; }
        public string system { get; set; }
        public int unit_id { get; set; }
        /// <summary>
        /// Returns -- when expire_time is 0; otherwise it turns the seconds since the Unix epoch
        /// into local time and formats it as a four-digit year, then the month and day.
        /// </summary>
        public string ExpireDate
        {
            get
            {
                var expTimeStamp = expire_time;
                if (expTimeStamp == 0)
                    return "--";
                var timeStampStartTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
                var expDateTime = timeStampStartTime.AddSeconds(expTimeStamp);
                return expDateTime.ToString("yyyy-MM-dd");
            }
        }
    }
}
