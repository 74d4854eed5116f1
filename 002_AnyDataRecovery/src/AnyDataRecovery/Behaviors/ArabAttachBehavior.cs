/*
 * Attached boolean property that lays out an element right-to-left while set true. Setting it
 * false removes the local flow direction again, so the element falls back to any inherited or
 * styled value.
 */
namespace AnyDataRecovery.Behaviors
{
    using System.Windows;

    public static class ArabAttachBehavior
    {
        public static readonly DependencyProperty AttachArabProperty =
            DependencyProperty.RegisterAttached(
                "AttachArab",
                typeof(bool),
                typeof(ArabAttachBehavior),
                new PropertyMetadata(false, AttachArabPropertyChangedCallback));

        public static bool GetAttachArab(DependencyObject obj)
        {
            return (bool)obj.GetValue(AttachArabProperty);
        }

        public static void SetAttachArab(DependencyObject obj, bool value)
        {
            obj.SetValue(AttachArabProperty, value);
        }

        /// <summary>
        /// Runs only when the value actually changes, so an element left at the default false is
        /// never touched. Targets other than a FrameworkElement are ignored.
        /// </summary>
        private static void AttachArabPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement element && e.NewValue is bool attach)
            {
                if (attach)
                {
                    element.FlowDirection = FlowDirection.RightToLeft;
                }
                else
                {
                    // ClearValue, not LeftToRight, so an inherited right-to-left direction still
                    // applies after detaching.
                    element.ClearValue(FrameworkElement.FlowDirectionProperty);
                }
            }
        }
    }
}
