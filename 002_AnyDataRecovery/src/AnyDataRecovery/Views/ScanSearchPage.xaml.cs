using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Input;
using AnyDataRecovery.ViewModels;
using DataRecoveryParser.Models;

namespace AnyDataRecovery.Views
{
    public partial class ScanSearchPage : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ScanSearchPage()
        {
            // Builds the XAML tree; root and viewAnmationTB stay null before this call.
            this.InitializeComponent();
        }

        /// <summary>
        /// A folder of the path becomes the page's folder, then the page model handles the change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFolderPathClick(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext is ScanBaseVM vm && this.folderPath.SelectedItem is DiskFolder folder)
            {
                vm.CurrentFolder = folder;
                vm.ExecuteFolderPathChanged.Execute(folder);
            }
        }
    }
}
