/*
 * Visual-tree and resource utilities for WPF views: a depth-first search for a child of a given
 * type and name, a recursive flow-direction setter, and clipping to a circle or a rounded
 * rectangle based on the element's current actual size.
 */
using CommonRegister.ViewModels;
using CommonRegister.Views;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

namespace CommonRegister.HelpersInternal
{
    class ViewHelper
    {
        public static string GetResource(string key)
        {
            // TryFindResource returns null for an unknown key, so ToString then throws.
            return Application.Current.TryFindResource(key).ToString();
        }

        /// <summary>
        /// Searches depth-first, checking each child before its own subtree. Types must match
        /// exactly, so subclasses of T are skipped. An empty name matches the first element of type
        /// T.
        /// </summary>
        internal static T GetChildElement<T>(DependencyObject parent, string childName = "") where T : FrameworkElement
        {
            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child.GetType() == typeof(T))
                {
                    if (((FrameworkElement)child).Name == childName || childName == "")
                    {
                        return (T)child;
                    }
                }

                var resultElement = GetChildElement<T>(child, childName);
                if (resultElement != null)
                    return resultElement;

            }
            return null;
        }

        internal static void SetFlowDirection(DependencyObject parent, FlowDirection value)
        {
            if (parent is FrameworkElement element)
            {
                element.FlowDirection = value;
            }

            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                SetFlowDirection(child, value);
            }
        }
        /// <summary>
        /// Uses ActualWidth and ActualHeight, which are 0 before layout. A non-square element gets
        /// an ellipse.
        /// </summary>
        internal static void ClipCircle(FrameworkElement fe)
        {
            double x = fe.ActualWidth / 2;
            double y = fe.ActualHeight / 2;
            fe.Clip = new EllipseGeometry(new Point(x, y), x, y);
        }

        internal static void ClipCornerRadius(FrameworkElement grid, double radiusX)
        {
            if (grid != null)
            {
                if (radiusX < 0) { radiusX = 0; }
                // radiusX is halved, so it acts like a diameter: 20 gives corner radii of 10.
                // Negative values are clamped to 0.
                grid.Clip = new RectangleGeometry(new Rect(0, 0, grid.ActualWidth, grid.ActualHeight), radiusX / 2, radiusX / 2);
            }

        }

        
    }
}
