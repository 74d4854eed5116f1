/*
 * Provides three attached bool properties for XAML that change how a Control responds to double
 * clicks, plus Command and CommandParameter properties that the EnableDoubleClick path reads. Each
 * change callback subscribes or unsubscribes a static handler on the control's preview mouse
 * events, so the effect follows the property value. DisableDoubleClick and EnableDoubleClick both
 * watch PreviewMouseLeftButtonDown and act on the second and later clicks, while
 * DisableToggleDoubleClick swallows PreviewMouseDoubleClick outright. No per-control state is kept
 * beyond the attached values themselves.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AnyDataRecovery.Behaviors
{
    public static class ControlDoubleClickBehavior
    {
        /// <summary>
        /// Attached flag; setting it true on a Control swallows left-button presses from the second
        /// click on, while the first click still passes through.
        /// </summary>
        public static readonly DependencyProperty DisableDoubleClickProperty =
DependencyProperty.RegisterAttached("DisableDoubleClick", typeof(bool),
typeof(ControlDoubleClickBehavior), new PropertyMetadata(false, new PropertyChangedCallback(DisableDoubleClickChanged)));

        public static bool GetDisableDoubleClick(DependencyObject obj)
        {
            return (bool)obj.GetValue(DisableDoubleClickProperty);
        }

        public static void SetDisableDoubleClick(DependencyObject obj, bool value)
        {
            obj.SetValue(DisableDoubleClickProperty, value);
        }

        /// <summary>
        /// Runs only when the value actually changes, so setting true twice does not add the
        /// handler twice; targets that are not a Control are ignored without error.
        /// </summary>
        private static void DisableDoubleClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Control control)
            {
                bool newValue = (bool)e.NewValue;
                if (newValue)
                    control.PreviewMouseLeftButtonDown += DisableDoubleClick;
                else
                    control.PreviewMouseLeftButtonDown -= DisableDoubleClick;
            }
        }

        /// <summary>
        /// 禁用双击操作
        /// </summary>
        private static void DisableDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // ClickCount counts consecutive clicks, so a triple click (3) is blocked as well;
            // marking the preview event handled stops it before the control's own handlers see it.
            if (e.ClickCount > 1)
                e.Handled = true;
        }

        #region 添加双击事件
        /// <summary>
        /// 添加双击事件
        /// </summary>
        public static readonly DependencyProperty EnableDoubleClickProperty = DependencyProperty.RegisterAttached("EnableDoubleClick",
            typeof(bool), typeof(ControlDoubleClickBehavior), new PropertyMetadata(false, new PropertyChangedCallback(EnableDoubleClickChanged)));

        public static bool GetEnableDoubleClick(DependencyObject obj)
        {
            return (bool)obj.GetValue(EnableDoubleClickProperty);
        }

        public static void SetEnableDoubleClick(DependencyObject obj, bool value)
        {
            obj.SetValue(EnableDoubleClickProperty, value);
        }

        /// <summary>
        /// Same subscribe and unsubscribe pattern as the disable flag; the handler reads Command
        /// and CommandParameter from the control at click time, so they may be set in any order
        /// relative to this flag.
        /// </summary>
        private static void EnableDoubleClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Control control)
            {
                bool newValue = (bool)e.NewValue;
                if (newValue)
                    control.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(OnDoubleClick);
                else
                    control.PreviewMouseLeftButtonDown -= OnDoubleClick;
            }
        }

        /// <summary>  
        /// Command  
        /// </summary>  
        public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ICommand),
            typeof(ControlDoubleClickBehavior), new PropertyMetadata(null));

        public static ICommand GetCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(CommandProperty, value);
        }

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter", typeof(object),
            typeof(ControlDoubleClickBehavior), new PropertyMetadata(null));

        public static object GetCommandParameter(DependencyObject obj)
        {
            return obj.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject obj, object value)
        {
            obj.SetValue(CommandParameterProperty, value);
        }

        private static void OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Fires on the second click's button-down, before the control handles it; a triple
            // click runs the command again.
            if (e.ClickCount > 1)
            {
                if (sender is Control control)
                {
                    var command = GetCommand(control);
                    var param = GetCommandParameter(control);
                    // A null command or CanExecute returning false leaves the event unhandled, so
                    // the control's normal double-click behavior still happens; only an executed
                    // command marks it handled.
                    if (command?.CanExecute(param) == true)
                    {
                        command.Execute(param);
                        e.Handled = true;
                    }
                }
            }
        }
        #endregion

        #region 禁止双击转换
        /// <summary>
        /// 禁止双击转全屏事件
        /// </summary>
        public static readonly DependencyProperty DisableToggleDoubleClickProperty =
            DependencyProperty.RegisterAttached("DisableToggleDoubleClick",
            typeof(bool), typeof(ControlDoubleClickBehavior), new PropertyMetadata(false, new PropertyChangedCallback(DisableToggleDoubleClickChanged)));

        public static bool GetDisableToggleDoubleClick(DependencyObject obj)
        {
            return (bool)obj.GetValue(DisableToggleDoubleClickProperty);
        }

        public static void SetDisableToggleDoubleClick(DependencyObject obj, bool value)
        {
            obj.SetValue(DisableToggleDoubleClickProperty, value);
        }

        /// <summary>
        /// Unlike the handlers above, this listens to PreviewMouseDoubleClick and marks every
        /// double click handled, with no click-count check.
        /// </summary>
        private static void DisableToggleDoubleClickChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Control control)
            {
                if ((bool)e.NewValue)
                    control.PreviewMouseDoubleClick += DisableToggleDoubleClick;
                else
                    control.PreviewMouseDoubleClick -= DisableToggleDoubleClick;
            }
        }

        private static void DisableToggleDoubleClick(object sender, MouseButtonEventArgs e) => e.Handled = true;
        #endregion
    }
}
