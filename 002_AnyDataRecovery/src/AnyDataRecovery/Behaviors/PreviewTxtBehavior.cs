/*
 * Attachable behavior for a WPF TextBlock that holds a shared default font size. Its attach,
 * detach and Loaded handlers contain no statements.
 */
using AnyDataRecovery.Models;
using AnyDataRecovery.ViewModels;
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight.Interactivity;
using TS.MvvmLight.Messaging;

namespace AnyDataRecovery.Behaviors
{
    public class PreviewTxtBehavior : Behavior<TextBlock>
    {
        /// <summary>
        /// 0xD is 13, and one value is shared by every instance.
        /// </summary>
        private static readonly int defaultFontSize = 0xD;

        protected override void OnAttached()
        {
        }

        protected override void OnDetaching()
        {
        }

        private void textBlock_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
