// Stand-in for TS.UI's visual tree helpers: the nearest ancestor of a type, the named descendant of a type.
using System.Windows;
using System.Windows.Media;

namespace TS.UI.Presentations
{
    public static class VisualTreeHelperEx
    {
        public static T GetParentObject<T>(DependencyObject obj) where T : DependencyObject
        {
            var parent = obj == null ? null : VisualTreeHelper.GetParent(obj);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }

        public static T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            for (int i = 0; obj != null && i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child is T found && (string.IsNullOrEmpty(name) || found.Name == name))
                    return found;
                var deeper = GetChildObject<T>(child, name);
                if (deeper != null)
                    return deeper;
            }
            return null;
        }
    }
}
