using System.Windows;
using System.Windows.Input;
using IxdeNia.Helpers;

namespace IxdeNia.Views
{
    /// <summary>
    /// QR payment of a created order.
    /// </summary>
    public partial class BuyProductComboPayView : Window
    {
        public BuyProductComboPayView()
        {
            InitializeComponent();
            TSResourceResetHelper.SetWinFontFamily(this);
        }

        private void OnTitleMouseDown(object sender, MouseButtonEventArgs e) => DragMove();
    }
}
