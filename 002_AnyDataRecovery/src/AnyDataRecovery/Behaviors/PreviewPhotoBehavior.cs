/*
 * Attachable behavior for a WPF Image. Its attach, detach and Loaded handlers contain no
 * statements, so attaching it leaves the image unchanged.
 */
using AnyDataRecovery.Models;
using AnyDataRecovery.ViewModels;
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight.Interactivity;
using TS.MvvmLight.Messaging;

namespace AnyDataRecovery.Behaviors
{
    public class PreviewPhotoBehavior : Behavior<Image>
    {
        protected override void OnAttached()
        {
        }

        protected override void OnDetaching()
        {
        }

        private void image_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
