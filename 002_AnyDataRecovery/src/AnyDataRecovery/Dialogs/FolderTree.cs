using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace AnyDataRecovery.Dialogs
{
    /// <summary>
    /// The folder tree of the folder dialogs: this machine's ready drives, each folder's subfolders
    /// read when it is first expanded.
    /// </summary>
    internal static class FolderTree
    {
        public static void Fill(TreeView tree)
        {
            foreach (var drive in DriveInfo.GetDrives().Where(d => d.IsReady))
                tree.Items.Add(NewItem(drive.RootDirectory.FullName, drive.Name));
        }

        public static string SelectedPath(TreeView tree) => (tree.SelectedItem as TreeViewItem)?.Tag as string;

        static TreeViewItem NewItem(string path, string header)
        {
            var item = new TreeViewItem { Header = header, Tag = path };
            // A placeholder child makes the item expandable until its folders are read.
            item.Items.Add(string.Empty);
            item.Expanded += (s, e) =>
            {
                if (item.Items.Count != 1 || !(item.Items[0] is string))
                    return;
                item.Items.Clear();
                try
                {
                    foreach (var dir in Directory.GetDirectories(path).OrderBy(d => d, StringComparer.OrdinalIgnoreCase))
                        item.Items.Add(NewItem(dir, Path.GetFileName(dir)));
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (IOException)
                {
                }
            };
            return item;
        }
    }
}
