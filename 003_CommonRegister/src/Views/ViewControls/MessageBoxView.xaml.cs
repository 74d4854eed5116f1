/*
 * Shows a message with one or two buttons and records which one was clicked in DialogResult before
 * closing the parent window: the left button gives false and the right button gives true.
 */
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using System.Windows;

namespace CommonRegister.Views.ViewControls
{
    /// <summary>
    /// MessageBoxView.xaml 的交互逻辑
    /// </summary>
    public partial class MessageBoxView : ViewControlBase
    {
        public MessageBoxView(string msg, string btnRight, string btnLeft = "")
        {
            InitializeComponent();

            this.txtmsg.Text = msg;
            this.btn1.Content = btnLeft;
            // A blank or whitespace left caption hides that button, so MessageBoxView("msg", "OK")
            // shows a single OK button.
            if (string.IsNullOrWhiteSpace(btnLeft))
            {
                this.btn1.Visibility = Visibility.Collapsed;
            }
            this.btn2.Content = btnRight;
        }

        /// <summary>
        /// Stays null until one of the buttons is clicked.
        /// </summary>
        public bool? DialogResult { get; private set; }

        protected override void OnViewLoad()
        {
            base.OnViewLoad();

            ParentWindow.ShowCloseWindow = false;
        }

        private void Btn1_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            CloseParentWindow();
        }

        private void Btn2_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            CloseParentWindow();
        }
    }
}
