using System.Windows;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The disk-connection guide: what to check when a drive is not listed.
    /// </summary>
    public partial class DiskScanning : Window
    {
        public DiskScanning()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
