using System;
using System.Windows;
using System.Windows.Media;

namespace IxdeNia.Helpers.Context
{
    internal static class GeometryHelper
    {
        /// <summary>
        /// Rounded rectangle of the area inside a border: each corner's radius is the border's
        /// less half the thicker of its two sides.
        /// </summary>
        internal static Geometry GetRoundRectangle(Rect rect, Thickness thickness, CornerRadius radius)
        {
            double tl = Math.Max(0, radius.TopLeft - Math.Max(thickness.Left, thickness.Top) / 2);
            double tr = Math.Max(0, radius.TopRight - Math.Max(thickness.Right, thickness.Top) / 2);
            double br = Math.Max(0, radius.BottomRight - Math.Max(thickness.Right, thickness.Bottom) / 2);
            double bl = Math.Max(0, radius.BottomLeft - Math.Max(thickness.Left, thickness.Bottom) / 2);

            var geometry = new StreamGeometry();
            using (StreamGeometryContext ctx = geometry.Open())
            {
                ctx.BeginFigure(new Point(rect.Left + tl, rect.Top), true, true);
                ctx.LineTo(new Point(rect.Right - tr, rect.Top), true, false);
                ctx.ArcTo(new Point(rect.Right, rect.Top + tr), new Size(tr, tr), 0, false, SweepDirection.Clockwise, true, false);
                ctx.LineTo(new Point(rect.Right, rect.Bottom - br), true, false);
                ctx.ArcTo(new Point(rect.Right - br, rect.Bottom), new Size(br, br), 0, false, SweepDirection.Clockwise, true, false);
                ctx.LineTo(new Point(rect.Left + bl, rect.Bottom), true, false);
                ctx.ArcTo(new Point(rect.Left, rect.Bottom - bl), new Size(bl, bl), 0, false, SweepDirection.Clockwise, true, false);
                ctx.LineTo(new Point(rect.Left, rect.Top + tl), true, false);
                ctx.ArcTo(new Point(rect.Left + tl, rect.Top), new Size(tl, tl), 0, false, SweepDirection.Clockwise, true, false);
            }
            geometry.Freeze();
            return geometry;
        }
    }
}
