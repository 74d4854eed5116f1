using System.Windows.Controls;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The full BIOS boot-order walkthrough, opened from the guide page; its model is PEGuidePageVM.
    /// </summary>
    public partial class PEGuidePreview : UserControl
    {
        public PEGuidePreview()
        {
            InitializeComponent();
        }
    }
}
