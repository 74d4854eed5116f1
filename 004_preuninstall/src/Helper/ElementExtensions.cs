using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

namespace preuninstall.Helper
{
    /// <summary>
    /// These extend object, so they can be called on any value, not only on UI elements. Results
    /// are limited to FrameworkElement types.
    /// </summary>
    public static class ElementExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T FindVisualParent<T>(this object obj) where T : FrameworkElement
        {
            return null;
        }
        /// <summary>
        /// This overload returns every match as a list. The overload with a name returns one
        /// element.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<T> FindVisualTree<T>(this object obj) where T : FrameworkElement
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T FindVisualTree<T>(this object obj, string name) where T : FrameworkElement
        {
            return null;
        }
        /// <summary>
        /// This walks the logical tree instead of the visual tree. The two can differ, for example
        /// inside templates.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T FindLogicalParent<T>(this object obj) where T : FrameworkElement
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<T> FindLogicalTree<T>(this object obj) where T : FrameworkElement
        {
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T FindLogicalTree<T>(this object obj, string name) where T : FrameworkElement
        {
            return null;
        }
    }
}
