using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using AnyDataRecovery.Helper;
using AnyDataRecovery.Models;
using AnyDataRecovery.ViewModels;
using TS.MvvmLight.Messaging;

namespace AnyDataRecovery
{
    /// <summary>
    /// The main window: its model is the locator's Main; the content area shows the page of the current PageToken.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            var vm = (MainWindowVM)DataContext;
            Loaded += (sender, e) => vm.ExecuteWindowLoaded.Execute(null);
            Closing += (sender, e) => vm.ExecuteWindowClosing.Execute(e);
        }

        /// <summary>
        /// The messenger the main window's model and the file-type choice are registered on.
        /// </summary>
        public Messenger Messenger => Messenger.Default;

        /// <summary>
        /// The BitLocker tip's password: a PasswordBox has no bindable password, so it is handed on here.
        /// </summary>
        private void OnLockPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((MainWindowVM)DataContext).LockPassword = ((PasswordBox)sender).Password;
        }
    }

    /// <summary>
    /// The main window's content: busy while a scan runs (the device hook reads its IsBusy before it checks the devices again).
    /// </summary>
    public class MainWindowContent : DockPanel
    {
        public bool IsBusy => DiskManager.Instance.IsScaning;
    }

    /// <summary>
    /// The page model of a PageToken, as the locator hands it out; a data template per page model picks its view.
    /// </summary>
    public class PageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is PageToken page)
            {
                // The guide's preview is a second view of the guide page's model.
                return page == PageToken.PEGuidePreview ? new Views.PEGuidePreview { DataContext = LocatorHelper.Locator.PEGuide } : LocatorHelper.Locator.GetPage(page);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
