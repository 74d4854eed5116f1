/*
 * Attaches to a DatePicker through the TS.MvvmLight.Interactivity Behavior base class, whose
 * OnAttached and OnDetaching overrides mark when the behavior is bound to and released from its
 * AssociatedObject; it declares handlers for gaining and losing keyboard focus and a SelectAll
 * handler.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight.Interactivity;

namespace AnyDataRecovery.Behaviors
{
    public class DatePickerLanguageBehavior : Behavior<DatePicker>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnAttached()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnDetaching()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AssociatedObject_GotKeyboardFocus(object sender, RoutedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AssociatedObject_LostKeyboardFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// SelectAll takes plain EventArgs rather than RoutedEventArgs, so it matches a general
        /// EventHandler delegate and not a routed-event handler type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectAll(object sender, EventArgs e)
        {
        }
    }
}
