/*
 * Gives a PasswordBox a bindable attached string, Password, since PasswordBox.Password is a plain
 * CLR property and cannot be a binding target. Setting Attach to true runs the Attach callback.
 * Changing Password runs OnPasswordPropertyChanged, and PasswordBox_PasswordChanged is the handler
 * for edits typed into the box. The private IsUpdating flag is stored per element and can only be
 * read or set from inside this class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;

namespace AnyDataRecovery.Behaviors
{
    public static class PasswordBoxBehavior
    {
        /// <summary>
        /// Password defaults to string.Empty, so an element that was never given a password reads
        /// as empty rather than null.
        /// </summary>
        public static readonly DependencyProperty PasswordProperty;
        public static readonly DependencyProperty AttachProperty;
        /// <summary>
        /// IsUpdating is registered without metadata, so it defaults to false on every element.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetAttach(DependencyObject dp, bool value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetAttach(DependencyObject dp)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetPassword(DependencyObject dp)
        {
            return default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetPassword(DependencyObject dp, string value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetIsUpdating(DependencyObject dp)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// This callback runs only when Attach really changes value. Setting false on a new element
        /// equals the default and never reaches it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static PasswordBoxBehavior()
        {
            PasswordProperty = DependencyProperty.RegisterAttached("Password", typeof(string), typeof(PasswordBoxBehavior), new PropertyMetadata(string.Empty, OnPasswordPropertyChanged));
            AttachProperty = DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(PasswordBoxBehavior), new PropertyMetadata(false, Attach));
            IsUpdatingProperty = DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordBoxBehavior));
        }
    }
}
