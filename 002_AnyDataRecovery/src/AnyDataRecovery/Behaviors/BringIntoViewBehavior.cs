/*
 * Two attached bool properties control how a FrameworkElement takes part in being scrolled into
 * view. Setting Disabled to true hooks a handler that marks each RequestBringIntoView raised from
 * the element as handled, so it stops bubbling to ancestors that would scroll to it. Setting
 * Enable to true hooks Loaded, so the element calls BringIntoView itself when it loads. Setting
 * either back to false removes its handler, and targets that are not FrameworkElements are
 * ignored.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;


namespace AnyDataRecovery.Behaviors
{
    public static class BringIntoViewBehavior
    {
        /// <summary>
        /// The change callback runs only when the value actually changes, so setting true twice in
        /// a row never subscribes the handler twice.
        /// </summary>
        public static readonly DependencyProperty DisabledProperty = DependencyProperty.RegisterAttached("Disabled", typeof(bool), typeof(BringIntoViewBehavior), new PropertyMetadata(false, disabledPropertyChanged));

        /// <summary>
        /// property accessor
        /// </summary>
        public static bool GetDisabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(DisabledProperty);
        }
        public static void SetDisabled(DependencyObject obj, bool value)
        {
            obj.SetValue(DisabledProperty, value);
        }

        /// <summary>
        /// property changed event handler
        /// </summary>
        static void disabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as FrameworkElement;
            if (item != null)
            {
                // The cast assumes a bool. True adds the handler and false removes it.
                if ((bool)e.NewValue == true)
                    item.RequestBringIntoView += onRequestBringIntoView;
                else item.RequestBringIntoView -= onRequestBringIntoView;
            }
        }

        /// <summary>
        /// cancel requesting brining into view
        /// </summary>
        static void onRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        public static readonly DependencyProperty EnableProperty = DependencyProperty.RegisterAttached("Enable", typeof(bool), typeof(BringIntoViewBehavior), new PropertyMetadata(false, Enable_PropertyChanged));

        public static bool GetEnable(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableProperty);
        }

        public static void SetEnable(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableProperty, value);
        }

        private static void Enable_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;
            // Unlike the Disabled callback, this checks that the new value is a bool before
            // casting.
            if (e.NewValue is bool && element != null)
            {
                if ((bool)e.NewValue == true)
                    element.Loaded += Element_Loaded;
                else element.Loaded -= Element_Loaded;
            }
        }
        /// <summary>
        /// Loaded can fire again each time the element re-enters a loaded tree, and BringIntoView
        /// runs on every one of those times while Enable is true.
        /// </summary>
        static void Element_Loaded(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element != null)
            {
                element.BringIntoView();
            }
        }
    }
}
