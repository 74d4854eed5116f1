/*
 * Attached properties let any ButtonBase run an ICommand on Click. Setting EnableClick to true
 * subscribes one shared static handler to Click, and setting it to false unsubscribes it. On each
 * click the handler reads ClickCommand and CommandParameter from the clicked button at that
 * moment. Because of this, they can be set or rebound in any order relative to EnableClick.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls.Primitives;


namespace AnyDataRecovery.Behaviors
{
    public static class ButtonBaseClickBehavior
    {
        public static readonly DependencyProperty EnableClickProperty = DependencyProperty.RegisterAttached("EnableClick", typeof(bool), typeof(ButtonBaseClickBehavior), new PropertyMetadata(false, OnEnableClickPropertyChanged));

        public static bool GetEnableClick(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableClickProperty);
        }

        public static void SetEnableClick(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableClickProperty, value);
        }

        /// <summary>
        /// The default is null, and while it stays null a click does nothing.
        /// </summary>
        public static readonly DependencyProperty ClickCommandProperty = DependencyProperty.RegisterAttached("ClickCommand", typeof(ICommand), typeof(ButtonBaseClickBehavior), new PropertyMetadata(null));

        public static ICommand GetClickCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ClickCommandProperty);
        }

        public static void SetClickCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ClickCommandProperty, value);
        }

        /// <summary>
        /// This value is passed unchanged to Execute, and null is allowed.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(ButtonBaseClickBehavior), new PropertyMetadata(null));

        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }
        /// <summary>
        /// Only ButtonBase targets are wired. A change to the value fires this once, so repeated
        /// sets of the same value add no extra subscriptions.
        /// </summary>
        private static void OnEnableClickPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as ButtonBase;
            if (item != null)
            {
                if ((bool)e.NewValue == true)
                    item.Click += ClickHandler;
                else item.Click -= ClickHandler;
            }
        }

        static void ClickHandler(object sender, RoutedEventArgs e)
        {
            var item = sender as ButtonBase;
            if (item != null)
            {
                var command = GetClickCommand(item);
                var parameter = GetCommandParameter(item);
                // CanExecute is never called here, and the button's enabled state is not tied to
                // the command.
                if (command != null)
                    command.Execute(parameter);
            }
        }
    }
}
