/*
 * Shows a modal message over the main window with an icon, text and button captions given by the
 * caller. Both ShowDialog overloads return true only after OK, and Show discards the answer. Every
 * path calls CenterOnMainWindow before showing, because the owner and start location apply when
 * the window opens.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AnyDataRecovery.Dialogs
{
  public partial class MessageDialog : Window
  {
    public MessageDialog()
    {
      this.InitializeComponent();
    }

    public static bool ShowDialog(string text, string okText, string canceText, ImageSource icon)
    {
      MessageDialog dialog = new MessageDialog();
      return MessageDialog.ShowDialog(text, okText, canceText, icon, dialog);
    }

    /// <summary>
    /// Fills an instance the caller already built, so the caller can create or adjust the dialog
    /// first.
    /// </summary>
    public static bool ShowDialog(string text, string okText, string canceText, ImageSource icon,
        MessageDialog dialog)
    {
      dialog.icon.Source = icon;
      dialog.text.Text = text;
      dialog.cancel.Content = canceText;
      dialog.ok.Content = okText;
      MessageDialog.CenterOnMainWindow(dialog);
      // OK sets DialogResult to true; Cancel or the close box end the dialog with false.
      return dialog.ShowDialog() == true;
    }

    public static void Show(string text, string okText, string canceText, ImageSource icon)
    {
      var _dialog = new MessageDialog();
      _dialog.icon.Source = icon;
      _dialog.text.Text = text;
      _dialog.cancel.Content = canceText;
      _dialog.ok.Content = okText;
      MessageDialog.CenterOnMainWindow(_dialog);
      _dialog.ShowDialog();
    }

    /// <summary>
    /// Centers on the main window; the owner also keeps the dialog above it.
    /// </summary>
    private static void CenterOnMainWindow(Window window)
    {
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      window.Owner = Application.Current.MainWindow;
    }

    private void CancelClick(object sender, RoutedEventArgs e)
    {
      this.Close();
    }

    private void OkClick(object sender, RoutedEventArgs e)
    {
      this.DialogResult = new bool?(true);
      this.Close();
    }
  }
}
