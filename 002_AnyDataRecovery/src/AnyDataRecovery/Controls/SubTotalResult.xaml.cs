/*
 * A user control that grows its grid from nothing to full size over 900 ms, using a layout-level
 * scale animation whenever AddScaleTransform is called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using System.Windows.Media.Animation;


namespace AnyDataRecovery.Controls
{
    /// <summary>
    /// Interaction logic for SubTotalResult.xaml
    /// </summary>
    public partial class SubTotalResult : UserControl
    {

        public SubTotalResult()
        {
            InitializeComponent();
        }
        
        public void AddScaleTransform()
        {
            // 100 * 9 gives 900 ms, and the X and Y animations share it so the grid scales evenly
            // from 0 to 1.
            DoubleAnimation scaleYAnimation =
                new DoubleAnimation(0, 1,
                new Duration(TimeSpan.FromMilliseconds(100 * 9)));
            DoubleAnimation scaleXAnimation =
                new DoubleAnimation(0, 1,
                new Duration(TimeSpan.FromMilliseconds(100 * 9)));
            DoubleAnimation RotateTransformAngle =
                new DoubleAnimation(-30, 0,
                new Duration(TimeSpan.FromMilliseconds(100 * 9)));
            // Each call replaces any earlier layout transform with a new ScaleTransform. Because
            // it is a LayoutTransform, the surrounding layout reflows while the grid grows.
            XabcGrid.LayoutTransform = new ScaleTransform();
            XabcGrid.LayoutTransform.BeginAnimation(ScaleTransform.ScaleXProperty, scaleXAnimation);
            XabcGrid.LayoutTransform.BeginAnimation(ScaleTransform.ScaleYProperty, scaleYAnimation);
            XabcGrid.LayoutTransform.BeginAnimation(RotateTransform.AngleProperty, RotateTransformAngle);
            

        }
    }
}
