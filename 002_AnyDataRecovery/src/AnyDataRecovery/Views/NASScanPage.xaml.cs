using System.Windows.Controls;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The NAS page (NASScanPageVM): the volumes to choose and the scan.
    /// </summary>
    public partial class NASScanPage : UserControl
    {
        public NASScanPage()
        {
            this.InitializeComponent();
        }
    }
}
