using System.Windows;
using System.Windows.Input;
using IxdeNia.Helpers;

namespace IxdeNia.Views
{
    /// <summary>
    /// Order detail and activation after payment.
    /// </summary>
    public partial class ActivationAndOrderDetailView : Window
    {
        public ActivationAndOrderDetailView()
        {
            InitializeComponent();
            TSResourceResetHelper.SetWinFontFamily(this);
        }

        private void OnTitleMouseDown(object sender, MouseButtonEventArgs e) => DragMove();
    }
}
