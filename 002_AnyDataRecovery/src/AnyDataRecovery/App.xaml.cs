using System.Windows;
using AnyDataRecovery.Helper;
using AnyDataRecovery.ViewModels;
using CYSAREX.Language;

namespace AnyDataRecovery
{
    /// <summary>
    /// The program: the application resources hold the one view-model locator; start-up hands the libraries what they ask of their host.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The language files ship in Languages\ beside the exe; the installer's app id finds the language it chose.
            LanguageService.Instance.Init(AppConfigHelper.Instance.GetAppSettingValue("AppId", string.Empty));
            InitHost();
            // The result screen previews and recovers through the preview and recovery windows.
            ScanBaseVM.PreviewFile = PreviewHelper.OpenPreview;
            ScanBaseVM.RecoverFiles = RecoveryHelper.Recover;
        }
    }
}
