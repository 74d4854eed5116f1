using System.Reflection;
using System.Windows;
using CYSAREX.Language;
using UpdateCom.Helpers;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The product name and the running program's version.
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            ProductText.Text = UpdaterHelper.ProductName;
            VersionText.Text = LanguageService.Instance.GetString("AboutVersion") + " " + Assembly.GetEntryAssembly()?.GetName().Version;
        }
    }
}
