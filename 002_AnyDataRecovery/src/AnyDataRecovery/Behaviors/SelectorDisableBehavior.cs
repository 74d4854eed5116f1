/*
 * Attaches to any Selector, such as a ListBox, ComboBox or TabControl, through OnAttached and
 * OnDetaching overrides that bracket its link to the AssociatedObject, and declares a
 * SelectionChanged handler for that control.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TS.MvvmLight.Interactivity;

namespace AnyDataRecovery.Behaviors
{
    public class SelectorDisableBehavior : Behavior<Selector>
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
        private void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
