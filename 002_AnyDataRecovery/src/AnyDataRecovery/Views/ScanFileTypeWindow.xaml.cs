using System.Windows;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The scan-type choice (ScanFileTypeVM, given as its data context); it closes when the choice ends.
    /// </summary>
    public partial class ScanFileTypeWindow : Window
    {
        public ScanFileTypeWindow()
        {
            InitializeComponent();
        }
    }
}
