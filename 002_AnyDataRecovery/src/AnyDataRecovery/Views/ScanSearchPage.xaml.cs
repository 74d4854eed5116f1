using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace AnyDataRecovery.Views
{
    public partial class ScanSearchPage : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ScanSearchPage()
        {
            // Builds the XAML tree; root and viewAnmationTB stay null before this call.
            this.InitializeComponent();
        }
    }
}
