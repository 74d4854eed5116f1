using System;
using System.Windows.Controls;
using AnyDataRecovery.Helper;
using AnyDataRecovery.ViewModels;
using TS.MvvmLight;
using TS.MvvmLight.Messaging;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The preview window over ScanPreviewVM; it closes when its model broadcasts the close.
    /// </summary>
    public partial class ScanPreviewWindow : System.Windows.Window
    {
        public ScanPreviewWindow(ScanPreviewVM model)
        {
            InitializeComponent();
            DataContext = model;
            Owner = System.Windows.Application.Current.MainWindow;
            Messenger.Default.Register<ViewModelBase>(this, Common.CloseToken, m =>
            {
                if (m == model)
                    Dispatcher.BeginInvoke(new Action(() => { if (IsVisible) Close(); }));
            });
            Loaded += (s, e) => model.ExecuteLoaded.Execute(this);
            Closing += (s, e) =>
            {
                Messenger.Default.Unregister(this);
                model.ExecuteClose.Execute(null);
            };
        }

        private void FileSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ScanPreviewVM)DataContext).ExecuteFileSelectChanged.Execute(null);
        }
    }
}
