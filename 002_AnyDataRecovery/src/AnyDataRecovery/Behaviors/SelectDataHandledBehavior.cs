/*
 * Declares a behavior for a Selector that exposes DisableUpDownKey as a bindable flag. It has
 * handlers for mouse-button and key events on the list and an UpdateSelection helper that takes
 * the event sender and a handled flag.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TS.MvvmLight.Interactivity;

namespace AnyDataRecovery.Behaviors
{
    public class SelectDataHandledBehavior : Behavior<Selector>
    {
        /// <summary>
        /// Registered with a default of false, so the flag is off unless a style, a binding or XAML
        /// sets it.
        /// </summary>
        public static readonly DependencyProperty DisableUpDownKeyProperty =
            DependencyProperty.Register(nameof(DisableUpDownKey), typeof(bool), typeof(SelectDataHandledBehavior), new PropertyMetadata(false));

        /// <summary>
        /// Bindings and styles read and write the registered property through GetValue and SetValue
        /// directly, so any extra logic placed in these accessors would be bypassed.
        /// </summary>
        public bool DisableUpDownKey
        {
            get { return (bool)GetValue(DisableUpDownKeyProperty); }
            set { SetValue(DisableUpDownKeyProperty, value); }
        }

        protected override void OnAttached()
        {
        }

        protected override void OnDetaching()
        {
        }

        private void List_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void list_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void List_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Preview key events tunnel from the root toward the focused element, so this stage runs
        /// before List_KeyDown's bubbling stage.
        /// </summary>
        private void List_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void List_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void UpdateSelection(object sender, bool handled)
        {
        }
    }
}
