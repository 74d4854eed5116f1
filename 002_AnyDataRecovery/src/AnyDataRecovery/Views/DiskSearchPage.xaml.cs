using System.Windows.Controls;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The precise scan page (DiskSearchPageVM).
    /// </summary>
    public partial class DiskSearchPage : UserControl
    {
        public DiskSearchPage()
        {
            InitializeComponent();
        }
    }
}
