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
