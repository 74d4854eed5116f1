/*
 * Clips the control to a circle again on every size change, so the clip follows its current width
 * and height.
 */
using CommonRegister.HelpersInternal;
using System.Windows;

namespace CommonRegister.Views.ViewControls
{
    /// <summary>
    /// CtlCircleButton.xaml 的交互逻辑
    /// </summary>
    public partial class CtlCircleButton : ViewControlBase
    {
        public CtlCircleButton()
        {
            InitializeComponent();
            this.SizeChanged += CtlCircleButton_SizeChanged;
        }

        private void CtlCircleButton_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ViewHelper.ClipCircle(this);
        }
    }
}
