/*
 * Feedback progress dialog that shows exactly one of three panels (sending, success, failed) for a
 * FeedBackState, lets the user drag it by the title bar, and binds to the shared MainViewModel
 * instance once loaded. FeedBackMessageBox can be called again after construction to switch the
 * panel while the window stays open.
 */
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.ViewModels;
using CommonRegister.Views.ViewControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace CommonRegister.Views
{
    /// <summary>
    /// FeedbackDialogMessageBox.xaml 的交互逻辑
    /// </summary>
    public partial class FeedbackDialogMessageBox
    {

        internal FeedbackDialogMessageBox(FeedBackState feedBackState)
        {
            InitializeComponent();
            this.FeedBackMessageBox(feedBackState);
            ResourceDictionaryHelper.SetFontFamilyForWindow(this);
        }

        internal void FeedBackMessageBox(FeedBackState feedBackState)
        {
            // Any state other than IsSending or SendSuccess falls to the failure panel.
            if (feedBackState == FeedBackState.IsSending)
            {
                PART_FeedBackSendFailed.Visibility = Visibility.Collapsed;
                PART_FeedbackSuccess.Visibility = Visibility.Collapsed;
                PART_FeedbackSend.Visibility = Visibility.Visible;
            }
            else if (feedBackState == FeedBackState.SendSuccess)
            {
                PART_FeedBackSendFailed.Visibility = Visibility.Collapsed;
                PART_FeedbackSuccess.Visibility = Visibility.Visible;
                PART_FeedbackSend.Visibility = Visibility.Collapsed;
            }
            else
            {
                PART_FeedBackSendFailed.Visibility = Visibility.Visible;
                PART_FeedbackSuccess.Visibility = Visibility.Collapsed;
                PART_FeedbackSend.Visibility = Visibility.Collapsed;
            }
        }

        private void TitleBarGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws InvalidOperationException unless the left button is down, so the
                // empty catch keeps other buttons from crashing the window.
                DragMove();
            }
            catch { }
        }
        private void Btn_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The DataContext is only assigned at Loaded, so bindings resolve against the
            // singleton from then on.
            DataContext = MainViewModel.Instance;
        }
    }
}
