using System.Windows;
using System.Windows.Input;
using IxdeNia.Helpers;
using IxdeNia.ViewModels;

namespace IxdeNia.Views
{
    /// <summary>
    /// Combos and order form; focus changes run the view model's field checks.
    /// </summary>
    public partial class PriceAndOrderCreationView : Window
    {
        public PriceAndOrderCreationView()
        {
            InitializeComponent();
            TSResourceResetHelper.SetWinFontFamily(this);
            TitleIcon.Source = TSResourceResetHelper.WinBannerIoc;
            Banner.Content = TSResourceResetHelper.OrderPriceWinBanner;
        }

        private PriceAndOrderCreationViewModel Model => (PriceAndOrderCreationViewModel)DataContext;

        private void OnTitleMouseDown(object sender, MouseButtonEventArgs e) => DragMove();
        private void OnPhoneLostFocus(object sender, RoutedEventArgs e) => Model.PhoneBoxLostFocus.Execute(null);
        private void OnVerifyCodeLostFocus(object sender, RoutedEventArgs e) => Model.VerifyCodeBoxLostFocus.Execute(null);
        private void OnDiscountGotFocus(object sender, RoutedEventArgs e) => Model.DiscountCodeBoxGotFocus.Execute(null);
        private void OnDiscountLostFocus(object sender, RoutedEventArgs e) => Model.DiscountCodeBoxLostFocus.Execute(null);
    }
}
