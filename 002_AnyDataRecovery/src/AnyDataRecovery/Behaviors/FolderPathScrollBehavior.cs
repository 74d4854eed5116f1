/*
 * Declares a behavior for a Selector that keeps references to an observable collection of
 * DiskFolder items, a ScrollViewer and the parent Window. Beside these it has handlers for the
 * selector's Loaded and Unloaded events, a window-level EventArgs handler and a handler for
 * collection-change notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DataRecoveryParser.Models;
using TS.MvvmLight.Interactivity;

namespace AnyDataRecovery.Behaviors
{
    public class FolderPathScrollBehavior : Behavior<Selector>
    {
        private ObservableCollection<DiskFolder> _folders;
        private ScrollViewer _scrollViewer;
        private Window _parentWindow;

        protected override void OnAttached()
        {
        }

        protected override void OnDetaching()
        {
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void ParentWindow_Changed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// NotifyCollectionChangedEventArgs reports the Action (Add, Remove, Replace, Move or
        /// Reset) with the affected new and old items and their starting indices; on Reset the item
        /// lists are null.
        /// </summary>
        private void Folders_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }
    }
}
