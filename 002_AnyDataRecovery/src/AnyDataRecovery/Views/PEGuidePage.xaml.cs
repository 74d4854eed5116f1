using System.Windows.Controls;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The BIOS boot guide page; its model is PEGuidePageVM.
    /// </summary>
    public partial class PEGuidePage : UserControl
    {
        public PEGuidePage()
        {
            InitializeComponent();
        }
    }
}
