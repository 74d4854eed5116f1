/*
 * Shows a no-data panel whose button calls the ActionRefresh delegate set by the owner; if no
 * delegate is set, the click does nothing.
 */
using CommonRegister.HelpersInternal;
using System;
using System.Windows;

namespace CommonRegister.Views.ViewControls
{
    /// <summary>
    /// CtlNoData.xaml 的交互逻辑
    /// </summary>
    public partial class CtlNoData : ViewControlBase
    {
        public Action ActionRefresh;

        public CtlNoData()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ActionRefresh?.Invoke();
        }
    }
}
