/*
 * Joins the bound values into one string: the first value's text, then "_" and each further value,
 * so "Disk", 1, "C" gives "Disk_1_C".
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace AnyDataRecovery.Converters
{
    /// <summary>
    /// 名称合并多重转换器。
    /// <para>2019/01/08</para>
    /// </summary>
    public class NameMergeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            //Values[0] 一般为名字
            string mearged = values[0]?.ToString();
            var type = values[0]?.GetType();
            // A null first value returns null; a later null adds only "_", because string.Format
            // renders null as empty.
            if (type == null)
                return null;
            for (int i = 1; i < values.Length; i++)
            {
                mearged +=string.Format("_{0}",values[i]);
            }
            return mearged;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
