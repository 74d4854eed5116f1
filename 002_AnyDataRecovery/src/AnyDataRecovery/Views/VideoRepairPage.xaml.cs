/*
 * Builds the page's control tree from its XAML markup, and the constructor does nothing else.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;

namespace AnyDataRecovery.Views
{
    public partial class VideoRepairPage : UserControl
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VideoRepairPage()
        {
            this.InitializeComponent();
        }
    }
}
