using System.Windows.Controls;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The PE burn page; its model is PEBurnPageVM.
    /// </summary>
    public partial class PEBurnPage : UserControl
    {
        public PEBurnPage()
        {
            InitializeComponent();
        }
    }
}
