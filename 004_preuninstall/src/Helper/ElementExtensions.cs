/*
 * Extension methods that search WPF visual and logical trees for ancestors or descendants of a
 * given FrameworkElement type. The parent searches climb from the object's parent upward and
 * return the nearest match, or null. The tree searches recurse depth-first and collect every match
 * in pre-order, including matches nested inside other matches. The name overloads collect the
 * whole list first and then return the first element whose Name matches.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace preuninstall.Helper
{
    public static class ElementExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T FindVisualParent<T>(this object obj) where T : FrameworkElement
        {
            // Input that is not a DependencyObject yields null at once.
            DependencyObject current = obj as DependencyObject;
            while (current != null)
            {
                // The parent is taken before the type test, so obj itself is never returned even
                // if it is a T; the loop stops at the root, where GetParent returns null.
                current = VisualTreeHelper.GetParent(current);
                if (current is T found)
                {
                    return found;
                }
            }
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<T> FindVisualTree<T>(this object obj) where T : FrameworkElement
        {
            List<T> list = new List<T>();
            if (obj is DependencyObject parent)
            {
                // Each child is added before its own descendants, so a panel holding A (containing
                // B) and then C yields [A, B, C] when all three are T.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                    if (child is T found)
                    {
                        list.Add(found);
                    }
                    // Recursion also goes through children that do not match, so matches nested
                    // under other element types are still found; each call allocates its own list.
                    list.AddRange(child.FindVisualTree<T>());
                }
            }
            return list;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T FindVisualTree<T>(this object obj, string name) where T : FrameworkElement
        {
            // This returns null when no element has that Name, or the first one in pre-order if
            // several share it.
            return obj.FindVisualTree<T>().FirstOrDefault(e => e.Name == name);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T FindLogicalParent<T>(this object obj) where T : FrameworkElement
        {
            DependencyObject current = obj as DependencyObject;
            while (current != null)
            {
                // The logical parent can differ from the visual parent, so this may return a
                // different ancestor than FindVisualParent.
                current = LogicalTreeHelper.GetParent(current);
                if (current is T found)
                {
                    return found;
                }
            }
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<T> FindLogicalTree<T>(this object obj) where T : FrameworkElement
        {
            List<T> list = new List<T>();
            if (obj is DependencyObject parent)
            {
                // Logical children can be plain objects such as string content; they are not T,
                // and the recursive call returns an empty list for them because they are not
                // DependencyObjects.
                foreach (object child in LogicalTreeHelper.GetChildren(parent))
                {
                    if (child is T found)
                    {
                        list.Add(found);
                    }
                    list.AddRange(child.FindLogicalTree<T>());
                }
            }
            return list;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T FindLogicalTree<T>(this object obj, string name) where T : FrameworkElement
        {
            // Same as the visual overload: the full logical list is built, then the first element
            // with a matching Name is returned, or null.
            return obj.FindLogicalTree<T>().FirstOrDefault(e => e.Name == name);
        }
    }
}
