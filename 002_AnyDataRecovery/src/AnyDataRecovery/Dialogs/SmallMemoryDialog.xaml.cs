using System.Windows;
using System.Windows.Controls;

namespace AnyDataRecovery.Dialogs
{
  public partial class SmallMemoryDialog : Window
  {
    public SmallMemoryDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Read after Close; closing by the close box leaves it false, like Cancel.
    /// </summary>
    public bool Result { get; private set; }

    /// <summary>
    /// Asks over the main window whether to page the scan results for a small memory; true for OK.
    /// </summary>
    public static bool Ask()
    {
      var dialog = new SmallMemoryDialog { Owner = Application.Current.MainWindow };
      dialog.ShowDialog();
      return dialog.Result;
    }

    private void OkBtn_Click(object sender,
        RoutedEventArgs e)
    {
      this.Result = true;
      this.Close();
    }

    private void Cancel_Click(object sender,
        RoutedEventArgs e)
    {
      this.Result = false;
      this.Close();
    }
  }
}
