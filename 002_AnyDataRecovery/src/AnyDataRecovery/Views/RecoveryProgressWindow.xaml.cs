using System;
using AnyDataRecovery.Helper;
using AnyDataRecovery.ViewModels;
using TS.MvvmLight;
using TS.MvvmLight.Messaging;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// Shows a recovery's progress; the recovery starts when the window has loaded, and the window
    /// closes when its model broadcasts the close.
    /// </summary>
    public partial class RecoveryProgressWindow : System.Windows.Window
    {
        public RecoveryProgressWindow(RecoveryProgressVM model)
        {
            InitializeComponent();
            DataContext = model;
            Owner = System.Windows.Application.Current.MainWindow;
            Common.UIDispatcher = Dispatcher;
            Messenger.Default.Register<ViewModelBase>(this, Common.CloseToken, m =>
            {
                if (m == model)
                    Dispatcher.BeginInvoke(new Action(() => { if (IsVisible) Close(); }));
            });
            Loaded += (s, e) => model.ExecuteLoaded.Execute(null);
            // Closing the window while the files are still being recovered stops the recovery.
            Closing += (s, e) =>
            {
                Messenger.Default.Unregister(this);
                if (!model.IsCompleted)
                    model.ExecuteClose.Execute(null);
            };
        }
    }
}
