/*
 * Registration window that publishes itself through NewRegisterBuyHelper.CurrentRegisterWin, syncs
 * the MainViewModel in its DataContext with the registration core's state on load, and unhooks the
 * view model's validity handler on unload. Closing restores the owner's hit testing and resets the
 * view model, while the close button first backs out of the offline state instead of closing. Size
 * changes keep the window centred on its previous middle.
 */
using Weblog = DllWrapper.Weblog;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CommonRegister.Views
{
    /// <summary>
    /// OldRegisterWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OldRegisterWindow
    {
        public OldRegisterWindow()
        {
            InitializeComponent();


            //被ViewMode持有句柄
            NewRegisterBuyHelper.CurrentRegisterWin = this;
            ResourceDictionaryHelper.SetFontFamilyForWindow(this);
        }
        private void TitleBarGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch { }
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (Owner != null)
            {
                Owner.IsHitTestVisible = true;
            }

            //退出登录界面之前，把错误信息和按钮状态清除
            MainViewModel.Instance.Reset();
        }

        private void Win_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as MainViewModel;
            // A registered product shows the registered state, unless the user arrived by clicking
            // register, in which case the unregistered state is shown.
            if(Weblog.RegisterCore.Instance().IsRegsitered())
            {
                if(vm.IsHasClickRegister)
                {
                    vm.SetUnRegisterState();
                }
                else
                {
                    vm.SetRegisterState();
                }
            }
            vm.RgErrorVisible = Visibility.Collapsed;
            if (vm.IsHasClickRegister)
            {
                // Restores the initial email and code and clears the flag, so the next load takes
                // the normal branch.
                vm.EmailAddress = vm.InitEmailAddress;
                vm.RegisterCode = vm.InitRegisterCode;
                vm.IsHasClickRegister = false;
            }
        }

        private void Win_Unloaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as MainViewModel;
            Weblog.RegisterCore.Instance().CheckRegisterValidEvent -= vm.RegisterEvent;
        }

        private void Btn_close_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as MainViewModel;
            // In the offline state the button returns to CanRegister and keeps the window open; a
            // second click closes it.
            if (vm.RgState == RegisterState.RegisterOutOffNetWork)
            {
                vm.RgState = RegisterState.CanRegister;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
                return;
            }
            Close();
        }

        private void Win_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Shifting by half the growth keeps the centre fixed: width 400 to 500 with Left 300
            // gives Left 250.
            Left = Left - (e.NewSize.Width - e.PreviousSize.Width) / 2;
            Top = Top - (e.NewSize.Height - e.PreviousSize.Height) / 2;
            if (Top < 0)
            {
                Top = 0;
            }
        }
    }
}
