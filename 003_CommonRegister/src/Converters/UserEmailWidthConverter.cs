/*
 * Shortens a user name with a trailing "..." so it fits beside an email text within a control's
 * width. Both texts are measured with the bound font, size and brush through FormattedText. It
 * expects exactly seven bound values in a fixed order. It returns Binding.DoNothing when they are
 * missing, when the first two are null, or when the width is not yet a finite number.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace CommonRegister.Converters
{
    /// <summary>
    /// 根据一个固定的视图ActualWidth 值和两个Text值来重新计算Text值来达到折行的目的
    /// </summary>
    internal class UserEmailWidthConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                return Binding.DoNothing;
            if (values.Length != 7)
                return Binding.DoNothing;
            if (values[0] == null || values[1] == null)
                return Binding.DoNothing;

            string uText = values[0].ToString();
            string eText = values[1].ToString();
            // Values 2, 4 and 6 are cast directly, so a binding that supplies another type throws
            // instead of returning DoNothing.
            double marginWidth = ((Thickness)values[2]).Left + ((Thickness)values[2]).Right; //间隔宽度
            var fontFamily = values[3] as FontFamily;                                        //字体
            double fontSize = (double)values[4];                                             //字号
            var foreground = values[5] as Brush;                                             //颜色
            double tbWidth = (double)values[6];                                              //显示控件的宽度

            if (Double.IsInfinity(tbWidth) || Double.IsNaN(tbWidth))
            {
                return Binding.DoNothing;
            }
            double uTextWidth = new FormattedText(uText, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), fontSize, foreground).WidthIncludingTrailingWhitespace;
            double eTextWidth = new FormattedText(eText, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), fontSize, foreground).WidthIncludingTrailingWhitespace;
            if (uTextWidth + eTextWidth + marginWidth > tbWidth)
            {
                double uTextEllipsisWidth = new FormattedText("...", CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), fontSize, Brushes.Black).WidthIncludingTrailingWhitespace;

                // Tries prefixes from two characters shorter than the name down to empty, and
                // keeps the longest one for which prefix, ellipsis, email and spacing all fit. For
                // example, width 100, email 60, spacing 10 and ellipsis 8 leave 22 for the prefix.
                // If even the empty prefix does not fit, or the name has one character, the loop
                // ends without a change and the full name is returned.
                for (int i = (uText.Length - 2); i >= 0; i--)
                {
                    double w = new FormattedText(uText.Substring(0, i), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface(fontFamily.ToString()), fontSize, Brushes.Black).WidthIncludingTrailingWhitespace;
                    if (w + uTextEllipsisWidth + eTextWidth + marginWidth <= tbWidth)
                    {
                        uText = uText.Substring(0, i) + "...";
                        break;
                    }
                }
            }
            return uText;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
