using System.Windows;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The free-share window: what sharing the program gives; it registers nothing.
    /// </summary>
    public partial class FreeWindow : Window
    {
        public FreeWindow()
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
