using System;
using System.Globalization;
using System.Windows;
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
    }

    /// <summary>
    /// The page model of a PageToken, as the locator hands it out; a data template per page model picks its view.
    /// </summary>
    public class PageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is PageToken page ? LocatorHelper.Locator.GetPage(page) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
