using System.Windows;
using System.Windows.Controls;
using AnyDataRecovery.ViewModels;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The scan page (ScanPageVM): the trees hand their folder events to the page model's commands.
    /// </summary>
    public partial class ScanPage : UserControl
    {
        public ScanPage()
        {
            InitializeComponent();
        }

        private void OnFolderExpanded(object sender, RoutedEventArgs e)
        {
            (DataContext as ScanCommonVM)?.ExecuteFolderExpanded.Execute((e.OriginalSource as FrameworkElement)?.DataContext);
        }

        private void OnSelectedFolderChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            (DataContext as ScanCommonVM)?.ExecuteSelectedFolderChanged.Execute(e.NewValue);
        }

        private void OnFolderDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            (DataContext as ScanCommonVM)?.ExecuteDoubleClickFolderExpanded.Execute(((TreeView)sender).SelectedItem);
        }
    }
}
