using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AnyDataRecovery.Helper
{
    /// <summary>
    /// The program's file save and open dialogs; FileName is the file last chosen.
    /// </summary>
    public static class CommonOpenFileDialog
    {
        public static string FileName { get; private set; }

        public static DialogResult SaveFile(string fileName, string fileType = null, string extension = null)
        {
            using (var dialog = new SaveFileDialog { FileName = fileName })
            {
                if (!string.IsNullOrEmpty(extension))
                {
                    dialog.DefaultExt = extension;
                    dialog.Filter = $"{fileType} (*.{extension})|*.{extension}";
                }
                DialogResult result = dialog.ShowDialog();
                FileName = dialog.FileName;
                return result;
            }
        }

        public static DialogResult CommonOpenFileDialogShow(string title, string fileType, List<string> extensions)
        {
            string patterns = string.Join(";", extensions.Select(e => "*." + e));
            using (var dialog = new OpenFileDialog { Title = title, Filter = $"{fileType} ({patterns})|{patterns}" })
            {
                DialogResult result = dialog.ShowDialog();
                FileName = dialog.FileName;
                return result;
            }
        }
    }
}
