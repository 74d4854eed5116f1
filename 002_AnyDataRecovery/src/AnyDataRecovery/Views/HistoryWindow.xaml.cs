using System.Windows;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The scan history list of the main window's model: show, filter, export/import and load a saved scan.
    /// </summary>
    public partial class HistoryWindow : Window
    {
        public HistoryWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            DataContext = Owner?.DataContext;
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
