/*
 * An attached bool, when true, hooks PreviewKeyDown on an input element and marks Space presses as
 * handled. The tunnelling preview stage runs before KeyDown, so Space does not reach KeyDown
 * handlers on the element or its descendants. Setting it back to false removes the handler.
 */
using System.Windows;
using System.Windows.Input;


namespace AnyDataRecovery.Behaviors
{
    public static class DisableSpaceBehavior
    {
        public static readonly DependencyProperty DisableProperty = DependencyProperty.RegisterAttached("Disable", typeof(bool), typeof(DisableSpaceBehavior), new PropertyMetadata(false, OnDisablePropertyChanged));

        /// <summary>
        /// property accessor
        /// </summary>
        public static bool GetDisable(DependencyObject obj)
        {
            return (bool)obj.GetValue(DisableProperty);
        }
        public static void SetDisable(DependencyObject obj, bool value)
        {
            obj.SetValue(DisableProperty, value);
        }

        /// <summary>
        /// property changed event handler
        /// </summary>
        static void OnDisablePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // IInputElement covers UIElement, ContentElement and UIElement3D, so the behavior is
            // not limited to FrameworkElement.
            var item = d as IInputElement;
            if (item != null)
            {
                if ((bool)e.NewValue == true)
                    item.PreviewKeyDown += KeyDownHandler;
                else item.PreviewKeyDown -= KeyDownHandler;
            }
        }

        /// <summary>
        /// cancel space key event
        /// </summary>
        static void KeyDownHandler(object sender, KeyEventArgs e)
        {
            // Only Space is swallowed, and all other keys pass through untouched.
            if (e.Key == Key.Space)
                e.Handled = true;
        }
    }
}
