using AnyDataRecovery.Models;
using System.Windows;
using System.Windows.Controls;
using TS.Common.SysConfig;
using TS.Common.Util;
using TS.MvvmLight.Common.Settings;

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
