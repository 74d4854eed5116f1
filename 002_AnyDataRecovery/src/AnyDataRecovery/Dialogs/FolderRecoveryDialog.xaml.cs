using System.Windows;
using System.Windows.Controls;

namespace AnyDataRecovery.Dialogs
{
  public partial class FolderRecoveryDialog : Window
  {
    public FolderRecoveryDialog()
    {
      this.InitializeComponent();
      // CenterOwner in the XAML centers on this owner, so set it before showing.
      this.Owner = Application.Current.MainWindow;
    }
  }
}
