/*
 * Declares a behavior that attaches to any FrameworkElement, pairing the OnAttached and
 * OnDetaching lifecycle overrides with two private handlers whose signatures take KeyEventArgs,
 * one for the preview stage and one for the bubbling stage.
 */
using System.Windows;
using System.Windows.Input;
using TS.MvvmLight.Interactivity;

namespace AnyDataRecovery.Behaviors
{
    public class DisableKeyboardBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
        }

        protected override void OnDetaching()
        {
        }

        private void FrameworkElement_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void FrameworkElement_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
