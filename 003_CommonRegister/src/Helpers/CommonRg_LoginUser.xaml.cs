/*
 * Binds this control to the shared login view model and starts automatic logon once per process on
 * its first load. Any mouse press opens the registration view, and the grid is clipped to a circle
 * whenever its size changes.
 */
using CommonRegister.Views.ViewControls;
using System.Windows;
using System.Windows.Controls;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// Interaction logic for CommonRg_LoginUser.xaml
    /// </summary>
    public partial class CommonRg_LoginUser : UserControl
    {
		#region Constructor/Destructor

		public CommonRg_LoginUser()
		{
			InitializeComponent();
			DataContext = ViewModelLocator.Instance.LoginUserVM;
		}

		#endregion Constructor/Destructor

		/// <summary>
		/// This field is static, so the auto logon runs once across all instances of the control.
		/// It is set before the call, so a logon that fails is not attempted again on a later load.
		/// </summary>
		protected static bool _isInvokeAutoLogon = false;

		/// <summary>
		/// 首次加载时进行自动登陆
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CommonRg_LoginUser_Loaded(object sender, RoutedEventArgs e)
        {
			if (!_isInvokeAutoLogon)
            {
				_isInvokeAutoLogon = true;
                NewRegisterBuyHelper.AutoLogon();
            }
        }

        /// <summary>
        /// PreviewMouseDown tunnels from the root down, so a press anywhere in the control,
        /// including on its children, opens the register view before any child handles it.
        /// </summary>
        private void CommonRg_LoginUser_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
			NewRegisterBuyHelper.ShowRegister();
		}

		/// <summary>
		/// The SizeChangedEventArgs parameter ties this handler to size changes, so the circular
		/// clip is recomputed for each new size and not only on first load.
		/// </summary>
		private void Grid_Loaded(object sender, SizeChangedEventArgs e)
		{
			CommonRegister.HelpersInternal.ViewHelper.ClipCircle(sender as FrameworkElement);
		}
    }
}
