using System.Windows;
using AnyDataRecovery.ViewModels;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The discount-code window over DiscountCodeVM: buying goes to the purchase dialog, closing closes it.
    /// </summary>
    public partial class DiscountCodePage : Window
    {
        public DiscountCodePage()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            DataContext = new DiscountCodeVM(Close);
        }
    }
}
