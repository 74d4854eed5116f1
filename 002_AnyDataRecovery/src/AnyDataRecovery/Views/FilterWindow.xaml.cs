using System.Windows;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The result page's filter: file types, a size and a modify time (ModifyTimes[4] is the customized range).
    /// Its data context is the page model that opens it.
    /// </summary>
    public partial class FilterWindow : Window
    {
        public FilterWindow()
        {
            InitializeComponent();
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
