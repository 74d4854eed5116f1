/*
 * Shows a modal notice over the main window with the caller's text and OK caption; ShowDialog
 * returns true after OK and false otherwise.
 */
using System.Windows;
using System.Windows.Controls;

namespace AnyDataRecovery.Dialogs
{
  public partial class RecoveryLimitDialog : Window
  {
    public RecoveryLimitDialog()
    {
      this.InitializeComponent();
    }

    public static bool ShowDialog(string text, string okText)
    {
      var _dialog = new RecoveryLimitDialog();
      RecoveryLimitDialog.CenterOnMainWindow(_dialog);
      _dialog.title.Text = text;
      _dialog.ok.Content = okText;

      // A modal window closed without a DialogResult returns false rather than null, so Value
      // always holds a bool.
      return _dialog.ShowDialog().Value;
    }

    private static void CenterOnMainWindow(Window window)
    {
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      window.Owner = Application.Current.MainWindow;
    }

    private void CancelClick(object sender, RoutedEventArgs e) => this.Close();

    private void OkClick(object sender, RoutedEventArgs e)
    {
      this.DialogResult = new bool?(true);
      this.Close();
    }
  }
}
