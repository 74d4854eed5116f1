using System.Windows;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// Preview of a repaired file (RepairPreviewVM, set by the repair page that opens it).
    /// </summary>
    public partial class RepairPreviewWindow : Window
    {
        public RepairPreviewWindow()
        {
            this.InitializeComponent();
        }
    }
}
