/*
 * Once the item loads, it offsets the Border named PART_Backgroud in its template against its
 * ancestor TreeView. The ancestor is looked up once and cached. The border's left margin is set to
 * the width difference between the tree and the border.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TS.UI.Presentations;

namespace AnyDataRecovery.Controls
{
    [TemplatePart(Name = "PART_Backgroud", Type = typeof(Border))]
    public class AnyDataTreeViewItem : TreeViewItem
    {
        private TreeView parent;
        public AnyDataTreeViewItem()
        {
            // Removing the handler before adding it keeps a single Loaded registration.
            Loaded -= AnyDataTreeViewItem_Loaded;
            Loaded += AnyDataTreeViewItem_Loaded;
        }

        void AnyDataTreeViewItem_Loaded(object sender, RoutedEventArgs e)
        {
            if (parent == null)
            {
                parent = VisualTreeHelperEx.GetParentObject<TreeView>(this);
            }

            if (parent != null)
            {
                Border partBackgroud = VisualTreeHelperEx.GetChildObject<Border>(this, "PART_Backgroud");
                if (partBackgroud != null)
                {
                    // Example: a tree 300 wide and a border 260 wide give a left margin of 40. A
                    // border wider than the tree gives a negative margin.
                    double margin = parent.ActualWidth - partBackgroud.ActualWidth;
                    partBackgroud.Margin = new System.Windows.Thickness(margin, 0, 0, 0);
                }
            }
        }
    }
}
