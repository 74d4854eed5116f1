using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace AnyDataRecovery.Dialogs
{
  public partial class FolderExportDialog : Window
  {
    public FolderExportDialog()
    {
      this.InitializeComponent();
      // CenterOwner in the XAML centers on this owner, so set it before showing.
      this.Owner = Application.Current.MainWindow;
    }
  }
}
