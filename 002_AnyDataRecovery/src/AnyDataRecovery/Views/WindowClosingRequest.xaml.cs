using System.Windows;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// Asks, while work is running, whether to minimize the program or close it; closing the dialog itself minimizes.
    /// </summary>
    public partial class WindowClosingRequest : Window
    {
        private bool isMinimize = true;

        public WindowClosingRequest()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        /// <summary>
        /// Shows the dialog and answers the user's choice and the state of the "no more tips" box; once "no more tips" was
        /// kept (with minimize, the only choice it is kept with), it answers minimize without showing.
        /// </summary>
        public void Request(bool isWindowCanClosed, bool isTaskOrBackGrounded, out bool isMinimize, out bool noMoreTips)
        {
            if (!Helper.Config.NotShowClosingPrompt)
            {
                ShowDialog();
            }
            isMinimize = this.isMinimize;
            noMoreTips = NoMoreTips.IsChecked == true;
        }

        private void OnMinimize(object sender, RoutedEventArgs e)
        {
            isMinimize = true;
            Close();
        }

        private void OnClose(object sender, RoutedEventArgs e)
        {
            isMinimize = false;
            Close();
        }
    }
}
