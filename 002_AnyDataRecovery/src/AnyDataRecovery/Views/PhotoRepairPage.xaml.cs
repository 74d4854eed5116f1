using System.Windows.Controls;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The photo repair page; its DataContext (PhotoRepairPageVM) comes from the main window's page template.
    /// </summary>
    public partial class PhotoRepairPage : UserControl
    {
        public PhotoRepairPage()
        {
            this.InitializeComponent();
        }
    }
}
