/*
 * Formats a LogonAuthData's computer and device counts as localized text for a binding. The
 * parameter "used", in any letter case, selects the used counts, and anything else selects the
 * licensed totals. A total of zero or less is read as no limit, which decides which resource
 * format string gets filled. Values that are not LogonAuthData give null.
 */
using CommonRegister.HelpersInternal;
using CommonRegister.Models.HttpJsons;

using System;
using System.Globalization;
using System.Windows.Data;

namespace CommonRegister.Converters
{
    internal class PermissionInfoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            if (!(value is LogonAuthData))
                return null;

            var data = value as LogonAuthData;
            if (data == null)
                return null;

            if (parameter != null && parameter.ToString().ToLower() == "used")
            {
                return this.UsedInfo(data);
            }
            else
            {
                return this.TotalInfo(data);
            }
        }

        string UsedInfo(LogonAuthData data)
        {
            var pcTotal = data.total_pcs;
            var deviceTotal = data.total_devices;
            var pcUsed = data.used_pcs;
            var deviceUsed = data.used_devices;

            // When no devices are licensed, only the used computer count is formatted. Otherwise
            // the two-argument format gets deviceUsed as the first argument and pcUsed as the
            // second.
            if(deviceTotal <= 0)
            {
                var local_pc_unit = ViewHelper.GetResource("ComRg_Text__0_Computer_s_");
                var total = string.Format(local_pc_unit, pcUsed);
                return total;
            }
            
            var local_device_unit = ViewHelper.GetResource("ComRg_Text_XX_Device_s__XX_Computer_s_");
            var total22 = string.Format(local_device_unit, deviceUsed, pcUsed);
            return total22;
        }

        string TotalInfo(LogonAuthData data)
        {
            var pcTotal = data.total_pcs;
            var deviceTotal = data.total_devices;
           
            var local_unlimited_pc_unit = ViewHelper.GetResource("ComRg_Text_Unlimited_Computer_s_");
            var local_unlimited_device_unit = ViewHelper.GetResource("ComRg_Text_Unlimited_Device_s_");
            // There are four cases. Both totals at or below zero give only the unlimited-computers
            // text. Only pcTotal unlimited gives the device count followed by that text. Only
            // deviceTotal unlimited gives the computer count. Otherwise both counts are used,
            // devices first. For example, total_devices 0 and total_pcs 5 fill the computer format
            // with 5.
            if (deviceTotal <= 0 && pcTotal <= 0)
            {
                return local_unlimited_pc_unit;
            }

            if (pcTotal <= 0)
            {
                var total = string.Format(ViewHelper.GetResource("ComRg_Text__0_Device_s_"), deviceTotal) + " " + local_unlimited_pc_unit;
                return total;
            }
            else if (deviceTotal <= 0)
            {
                var total = string.Format(ViewHelper.GetResource("ComRg_Text__0_Computer_s_"), pcTotal);
                return total;
            }
            else
            {
                var total = string.Format(ViewHelper.GetResource("ComRg_Text_XX_Device_s__XX_Computer_s_"), deviceTotal, pcTotal);
                return total;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
