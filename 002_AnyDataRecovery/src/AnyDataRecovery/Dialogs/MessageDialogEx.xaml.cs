/*
 * Shows a modal question with its own title line over the main window. ShowDialog fills the title,
 * text, captions and icon, positions the window and returns true only when OK was clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AnyDataRecovery.Dialogs
{
  public partial class MessageDialogEx : Window
  {
    public MessageDialogEx()
    {
      this.InitializeComponent();
    }

    public static bool ShowDialog(
      string title,
      string text,
      string okText,
      string canceText,
      ImageSource icon)
    {
      var _dialog = new MessageDialogEx();
      _dialog.icon.Source = icon;
      _dialog.title.Text = title;
      _dialog.text.Text = text;
      _dialog.ok.Content = okText;
      _dialog.cancel.Content = canceText;
      MessageDialogEx.CenterOnMainWindow(_dialog);
      return _dialog.ShowDialog() == true;
    }

    /// <summary>
    /// Centers on the main window and keeps the dialog above it.
    /// </summary>
    private static void CenterOnMainWindow(Window window)
    {
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      window.Owner = Application.Current.MainWindow;
    }

    /// <summary>
    /// Closes without setting DialogResult, so ShowDialog returns false.
    /// </summary>
    private void CancelClick(object sender, RoutedEventArgs e) => this.Close();

    private void OkClick(object sender, RoutedEventArgs e)
    {
      // Makes the static ShowDialog return true.
      this.DialogResult = new bool?(true);
      this.Close();
    }
  }
}
