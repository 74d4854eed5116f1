using System.Windows.Controls;

namespace AnyDataRecovery.Views
{
    /// <summary>
    /// The first page (HomePageVM).
    /// </summary>
    public partial class HomePage : UserControl
    {
        public HomePage()
        {
            InitializeComponent();
        }
    }
}
