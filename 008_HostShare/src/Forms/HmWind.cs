using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace HostShare.Forms
{
    /// <summary>
    /// Windows of the host workspace.
    /// </summary>
    public static class HmWind
    {
        /// <summary>
        /// Shows the folders of the working folder (where the index work writes), three levels deep.
        /// </summary>
        public static void ShowFolderTrees()
        {
            var tree = new TreeView();
            tree.Items.Add(Node(new DirectoryInfo(Environment.CurrentDirectory), 3));
            new Window { Title = "文件夹", Width = 400, Height = 500, Content = tree, Owner = Application.Current?.MainWindow }.Show();
        }

        private static TreeViewItem Node(DirectoryInfo dir, int depth)
        {
            var item = new TreeViewItem { Header = dir.Name, IsExpanded = true };
            if (depth > 0)
                foreach (var sub in dir.GetDirectories().OrderBy(d => d.Name))
                    item.Items.Add(Node(sub, depth - 1));
            return item;
        }
    }
}
