using System.Windows;

namespace AnyDataRecovery.Dialogs
{
    /// <summary>
    /// Interaction logic for FolderBrowserDialog.xaml
    /// </summary>
    public partial class FolderBrowserDialog : Window
    {
        /// <summary>
        /// The folder tree comes entirely from the XAML markup loaded here.
        /// </summary>
        public FolderBrowserDialog()
        {
            InitializeComponent();

        }
    }
}
