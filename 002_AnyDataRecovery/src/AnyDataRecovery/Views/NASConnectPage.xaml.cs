using System.Windows;
using System.Windows.Controls;
using AnyDataRecovery.ViewModels;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The NAS connect page (NASConnectPageVM); a PasswordBox has no bindable password, so it is
    /// handed on here.
    /// </summary>
    public partial class NASConnectPage : UserControl
    {
        public NASConnectPage()
        {
            this.InitializeComponent();
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is NASConnectPageVM page)
                page.NASPassword = ((PasswordBox)sender).Password;
        }
    }
}
