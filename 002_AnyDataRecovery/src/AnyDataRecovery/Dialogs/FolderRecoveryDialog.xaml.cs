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
      FolderTree.Fill(this.treeView);
    }

    /// <summary>
    /// The folder chosen with OK; null when the dialog was closed without one.
    /// </summary>
    public string SelectedPath { get; private set; }

    /// <summary>
    /// Asks for a folder; null when none was chosen.
    /// </summary>
    public static string ChooseFolder()
    {
      var dialog = new FolderRecoveryDialog();
      return dialog.ShowDialog() == true ? dialog.SelectedPath : null;
    }

    private void OkClick(object sender, RoutedEventArgs e)
    {
      this.SelectedPath = FolderTree.SelectedPath(this.treeView);
      if (this.SelectedPath != null)
        this.DialogResult = true;
    }
  }
}
