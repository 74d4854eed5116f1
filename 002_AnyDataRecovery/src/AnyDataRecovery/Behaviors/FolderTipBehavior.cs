/*
 * Registers five attached properties in its static constructor so an element can be marked with
 * IsDisplayTip and given a tip template, file names and guide text. It also keeps one Popup in a
 * static field. IsDisplayTip is the only property registered with a change callback,
 * OnIsDisplayTipChanged. The mouse-move, leave and button handlers all reach the same shared
 * popup, so only one tip can be on screen at a time across all elements using the behavior.
 */
using AnyDataRecovery.Controls;
using AnyDataRecovery.Converters;
using AnyDataRecovery.Models;
using NLog;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace AnyDataRecovery.Behaviors
{
    public static class FolderTipBehavior
    {
        /// <summary>
        /// IsDisplayTip defaults to false and runs OnIsDisplayTipChanged only when its effective
        /// value changes, so setting false on a fresh element never calls it.
        /// </summary>
        public static readonly DependencyProperty IsDisplayTipProperty;
        public static readonly DependencyProperty TipControlTemplateProperty;
        /// <summary>
        /// OriginFileName, FileName and TipGuide are strings that default to null and have no
        /// callback, so setting them runs no code in this class.
        /// </summary>
        public static readonly DependencyProperty OriginFileNameProperty;
        public static readonly DependencyProperty FileNameProperty;
        public static readonly DependencyProperty TipGuideProperty;
        /// <summary>
        /// One Popup serves every element. Being static readonly, it cannot be replaced, only
        /// reconfigured, filled or opened and closed.
        /// </summary>
        private static readonly Popup PopupBox;

        /// <summary>
        /// The Get/Set pairs follow the WPF attached-property naming pattern, which XAML relies on
        /// to treat IsDisplayTip and the others as attachable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetIsDisplayTip(DependencyObject obj)
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIsDisplayTip(DependencyObject obj, bool value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ControlTemplate GetTipControlTemplate(DependencyObject obj)
        {
            return default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetTipControlTemplate(DependencyObject obj, ControlTemplate value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetOriginFileName(DependencyObject obj)
        {
            return default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetOriginFileName(DependencyObject obj, string value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFileName(DependencyObject obj)
        {
            return default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFileName(DependencyObject obj, string value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetTipGuide(DependencyObject obj)
        {
            return default;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetTipGuide(DependencyObject obj, string value)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnIsDisplayTipChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// There are two FolderTreeTip_MouseMove overloads. When subscribed by method group, C#
        /// picks the one whose parameter type fits the delegate, so a MouseEventHandler binds to
        /// the MouseEventArgs version.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FolderTreeTip_MouseMove(object sender, RoutedEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnFolderTreeTipMouseLeftButtonDown(Image sender)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnFolderTreeTipMouseLeftButtonUp(Image sender)
        {
        }

        /// <summary>
        /// HandleProcessCorruptedStateExceptions lets catch blocks in this method receive
        /// corrupted-state exceptions, such as access violations, which .NET Framework otherwise
        /// passes by.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        [SuppressUnmanagedCodeSecurity]
        private static void FolderTreeTip_MouseMove(object sender, MouseEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        [SuppressUnmanagedCodeSecurity]
        private static void FolderTreeTip_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static FolderTipBehavior()
        {
            TipControlTemplateProperty = DependencyProperty.RegisterAttached("TipControlTemplate", typeof(ControlTemplate), typeof(FolderTipBehavior), new PropertyMetadata(null));
            IsDisplayTipProperty = DependencyProperty.RegisterAttached("IsDisplayTip", typeof(bool), typeof(FolderTipBehavior), new PropertyMetadata(false, OnIsDisplayTipChanged));
            // PopupAnimation.Slide only plays because AllowsTransparency is true.
            // PlacementMode.Mouse places the popup relative to the pointer when it opens, and
            // StaysOpen true keeps outside clicks from closing it, so it must be closed by
            // clearing IsOpen.
            PopupBox = new Popup
            {
                AllowsTransparency = true,
                Placement = PlacementMode.Mouse,
                PopupAnimation = PopupAnimation.Slide,
                StaysOpen = true
            };
            OriginFileNameProperty = DependencyProperty.RegisterAttached("OriginFileName", typeof(string), typeof(FolderTipBehavior), new PropertyMetadata(null));
            FileNameProperty = DependencyProperty.RegisterAttached("FileName", typeof(string), typeof(FolderTipBehavior), new PropertyMetadata(null));
            TipGuideProperty = DependencyProperty.RegisterAttached("TipGuide", typeof(string), typeof(FolderTipBehavior), new PropertyMetadata(null));
        }
    }
}
