using System.Windows;

namespace IxdeNia.Views.LinkText
{
    /// <summary>
    /// Yes/no message; the model's SelectTemplate picks the panel, the answer is the DialogResult.
    /// </summary>
    public partial class WinMessageForm : Window
    {
        public WinMessageForm()
        {
            InitializeComponent();
        }

        private void OnYes(object sender, RoutedEventArgs e) => DialogResult = true;
        private void OnNo(object sender, RoutedEventArgs e) => DialogResult = false;
    }
}
