// Stand-in for TS.UI's ModernWindow: a plain WPF window, centred on its owner.
using System.Windows;

namespace TS.UI.Controls
{
    public class ModernWindow : Window
    {
        public ModernWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
