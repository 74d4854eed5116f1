// Stand-in for the maker's WPFAssets.Helpers.VisualTreeHelperEx: ancestor look-up in the element tree.
using System.Windows;
using System.Windows.Media;

namespace WPFAssets.Helpers
{
    public static class VisualTreeHelperEx
    {
        /// <summary>The nearest ancestor of type T (visual parent first, else logical parent), or null.</summary>
        public static T GetParentObject<T>(DependencyObject obj) where T : DependencyObject
        {
            DependencyObject parent = obj;
            while (parent != null)
            {
                parent = (parent is Visual ? VisualTreeHelper.GetParent(parent) : null) ?? LogicalTreeHelper.GetParent(parent);
                if (parent is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
