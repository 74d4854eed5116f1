/*
 * Attached properties that let XAML tag an element with an icon and a title, plus an IsAttached
 * flag. Icon and Title are stored values with null defaults and no callbacks. IsAttached routes
 * its changes to OnIsAttachedChanged, which does nothing. Two drawing resources are also looked up
 * once from the application's resources.
 */
using System.Windows;
using System.Windows.Media;

namespace AnyDataRecovery.Behaviors
{
    public static class IconTitleAttachBehavior
    {

        /// <summary>
        /// Read once, when the class is first used, so a running Application whose resources hold
        /// these keys must exist by then. A missing key or a non-DrawingImage entry leaves the
        /// field null rather than throwing.
        /// </summary>
        private static readonly DrawingImage _summaryImage = System.Windows.Application.Current.Resources["SummaryIcon"] as DrawingImage;
        private static readonly DrawingImage _fileTypesImage = System.Windows.Application.Current.Resources["FileTypesIcon"] as DrawingImage;

        /// <summary>
        /// Defaults to false, and the callback fires only when the value actually changes, so
        /// setting false on a fresh element does not call it.
        /// </summary>
        public static readonly DependencyProperty IsAttachedProperty = DependencyProperty.RegisterAttached(
          "IsAttached", typeof(bool), typeof(IconTitleAttachBehavior),
          new PropertyMetadata(false, OnIsAttachedChanged));

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool GetIsAttached(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsAttachedProperty);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetIsAttached(DependencyObject obj, bool value)
        {

            obj.SetValue(IsAttachedProperty, value);
        }



        /// <summary>
        /// Empty metadata makes the default null, so GetIcon returns null for an element where
        /// nothing was set.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.RegisterAttached(
           "Icon", typeof(ImageSource), typeof(IconTitleAttachBehavior),
           new PropertyMetadata());

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ImageSource GetIcon(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(IconProperty);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetIcon(DependencyObject obj, ImageSource value)
        {

            obj.SetValue(IconProperty, value);
        }



        /// <summary>
        /// Same shape as Icon: an unset element yields a null title rather than an empty string.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.RegisterAttached(
           "Title", typeof(string), typeof(IconTitleAttachBehavior),
           new PropertyMetadata());

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetTitle(DependencyObject obj)
        {
            return (string)obj.GetValue(TitleProperty);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetTitle(DependencyObject obj, string value)
        {

            obj.SetValue(TitleProperty, value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void OnIsAttachedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
