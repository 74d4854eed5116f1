/*
 * Clips a FrameworkElement to an attached Rect and repositions it inside its parent through Canvas
 * attached properties, based on attached horizontal and vertical alignments. Setting ClipRect
 * replaces Clip with a RectangleGeometry. Positioning runs at once if the element is already
 * loaded, otherwise on Loaded. The alignment properties have no change callback and are only read
 * during positioning, so changing them alone does not move the element. Positioning takes effect
 * only when the parent is a Canvas.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace AnyDataRecovery.Behaviors
{
    public class ElementClipBehavior
    {
        #region ClipRectProperty

        public static readonly DependencyProperty ClipRectProperty =
            DependencyProperty.RegisterAttached("ClipRect", typeof(Rect), typeof(ElementClipBehavior), new PropertyMetadata(new Rect(), OnClipRectPropertyChanged));

        public static Rect GetClipRect(DependencyObject obj)
        {
            return (Rect)obj.GetValue(ClipRectProperty);
        }

        public static void SetClipRect(DependencyObject obj, Rect value)
        {
            obj.SetValue(ClipRectProperty, value);
        }
        private static void OnClipRectPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is Rect)
            {
                var element = d as FrameworkElement;
                if (element != null)
                {
                    var rect = (Rect)e.NewValue;
                    // The rectangle is in the element's own coordinates, and any existing Clip is
                    // overwritten.
                    element.Clip = new RectangleGeometry(rect);
                    // If Loaded has already fired, positioning runs right away. Otherwise removing
                    // before adding keeps a single subscription when ClipRect changes several
                    // times before loading.
                    if (element.IsLoaded)
                    {
                        // The event args are null here, which is harmless because the handler
                        // never reads them.
                        Element_Loaded(element, null);
                    }
                    else
                    {
                        element.Loaded -= Element_Loaded;
                        element.Loaded += Element_Loaded;
                    }
                }
            }
        }

        #endregion

        #region HorizontalAlignmentProperty

        /// <summary>
        /// With the default Left, nothing is moved horizontally.
        /// </summary>
        public static readonly DependencyProperty HorizontalAlignmentProperty = DependencyProperty.RegisterAttached("HorizontalAlignment", typeof(HorizontalAlignment), typeof(ElementClipBehavior), new PropertyMetadata(HorizontalAlignment.Left));

        public static HorizontalAlignment GetHorizontalAlignment(DependencyObject obj)
        {
            return (HorizontalAlignment)obj.GetValue(HorizontalAlignmentProperty);
        }

        public static void SetHorizontalAlignment(DependencyObject obj, HorizontalAlignment value)
        {
            obj.SetValue(HorizontalAlignmentProperty, value);
        }

        #endregion

        #region VerticalAlignmentProperty

        /// <summary>
        /// With the default Top, nothing is moved vertically.
        /// </summary>
        public static readonly DependencyProperty VerticalAlignmentProperty = DependencyProperty.RegisterAttached("VerticalAlignment", typeof(VerticalAlignment), typeof(ElementClipBehavior), new PropertyMetadata(VerticalAlignment.Top));

        public static VerticalAlignment GetVerticalAlignment(DependencyObject obj)
        {
            return (VerticalAlignment)obj.GetValue(VerticalAlignmentProperty);
        }

        public static void SetVerticalAlignment(DependencyObject obj, VerticalAlignment value)
        {
            obj.SetValue(VerticalAlignmentProperty, value);
        }

        #endregion

        static void Element_Loaded(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element == null)
                return;
            var rect = GetClipRect(element);
            // Centering needs the parent's ActualWidth and ActualHeight. If the parent is not a
            // FrameworkElement, nothing is moved.
            var parentElement = VisualTreeHelper.GetParent(element) as FrameworkElement;
            if (parentElement != null)
            {
                // Width is the explicit width. If it is unset it is NaN, this comparison is false,
                // and no horizontal move happens. A difference of 1 or less is also treated as no
                // overflow.
                if (element.Width - rect.Width > 1)
                {
                    var horizontalAlignment = GetHorizontalAlignment(element);
                    switch (horizontalAlignment)
                    {
                        case HorizontalAlignment.Left:
                            break;
                        case HorizontalAlignment.Center:
                            // Example: parent ActualWidth 500 and clip width 200 give Canvas.Left
                            // 150. That centers the visible area only when the clip starts at X 0.
                            Canvas.SetLeft(element, (parentElement.ActualWidth - rect.Width) / 2);
                            break;
                        case HorizontalAlignment.Right:
                            // Example: element 300 wide, clip 200 wide gives Canvas.Right -100.
                            // Canvas ignores Right when Left is also set.
                            Canvas.SetRight(element, rect.Width - element.Width);
                            break;
                        default:
                            break;
                    }
                }
                // Height follows the same rule as Width: an unset (NaN) height or a difference of
                // 1 or less skips the vertical move.
                if (element.Height - rect.Height > 1)
                {
                    var verticalAlignment = GetVerticalAlignment(element);
                    switch (verticalAlignment)
                    {
                        case VerticalAlignment.Top:
                            break;
                        case VerticalAlignment.Center:
                            // Example: parent ActualHeight 400 and clip height 100 give Canvas.Top
                            // 150.
                            Canvas.SetTop(element, (parentElement.ActualHeight - rect.Height) / 2);
                            break;
                        case VerticalAlignment.Bottom:
                            // Example: element 300 high and clip 100 high give Canvas.Bottom -200.
                            // Like Right, this is ignored if Top is also set.
                            Canvas.SetBottom(element, rect.Height - element.Height);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
}
