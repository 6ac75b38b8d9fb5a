/*
 * Builds a dialog in code with four rows, each a read-only box and a "..." button that opens a
 * file or folder picker. The raw-log row accepts several files; the config rows keep their last
 * path when the picker is cancelled. The convert button closes the window only once logs and an
 * output folder are chosen, and sets OutPath as it does. The caller reads the properties after the
 * window closes.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace LogView.DbgWinFrm
{
    /// <summary>
    /// Asks what to convert: the raw logs (SelectRecv), the NC config (the log config XML), the map
    /// config (column names) and the output folder. Cancel, or closing the window, leaves OutPath
    /// empty.
    /// </summary>
    public class ConvertView : Window
    {
        private readonly TextBox _mRecv = new TextBox { IsReadOnly = true };
        private readonly TextBox _mNcCfg = new TextBox { IsReadOnly = true };
        private readonly TextBox _mMapCfg = new TextBox { IsReadOnly = true };
        private readonly TextBox _mOut = new TextBox { IsReadOnly = true };

        public string[] SelectRecv { get; private set; } = new string[0];
        public string NcCfgPath { get; private set; }
        public string MapCfgPath { get; private set; }
        public string OutPath { get; private set; }

        public ConvertView()
        {
            Title = "日志转换";
            Width = 560;
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(Row("原始日志", _mRecv, () =>
            {
                var dlg = new OpenFileDialog { Filter = "原始日志(*.TLog;*.lDR)|*.TLog;*.lDR", Multiselect = true };
                // A cancelled picker keeps the files chosen before.
                if (dlg.ShowDialog(this) != true) return;
                SelectRecv = dlg.FileNames;
                _mRecv.Text = string.Join("; ", SelectRecv);
            }));
            // PickFile returns null on cancel, so ?? keeps the previous path and the box shows it
            // again.
            panel.Children.Add(Row("NC配置", _mNcCfg, () => _mNcCfg.Text = NcCfgPath = PickFile("日志配置(*.xml)|*.xml") ?? NcCfgPath));
            panel.Children.Add(Row("映射配置", _mMapCfg, () => _mMapCfg.Text = MapCfgPath = PickFile("映射配置(*.cfg;*.txt)|*.cfg;*.txt") ?? MapCfgPath));
            panel.Children.Add(Row("输出目录", _mOut, () =>
            {
                // The folder picker is the Windows Forms one, disposed after use; only OK changes
                // the box.
                using (var dlg = new System.Windows.Forms.FolderBrowserDialog())
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) _mOut.Text = dlg.SelectedPath;
            }));
            var ok = new Button { Content = "转换", MinWidth = 80, Margin = new Thickness(4), HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) =>
            {
                // With no logs or no output folder chosen, the window stays open and OutPath stays
                // unset.
                if (SelectRecv.Length == 0 || _mOut.Text.Length == 0) return;
                OutPath = _mOut.Text;
                Close();
            };
            panel.Children.Add(ok);
            Content = panel;
        }

        private string PickFile(string filter)
        {
            var dlg = new OpenFileDialog { Filter = filter };
            return dlg.ShowDialog(this) == true ? dlg.FileName : null;
        }

        /// <summary>
        /// Lays out the label on the left, the button on the right and the box in the rest; the
        /// button runs pick on each click.
        /// </summary>
        private static UIElement Row(string label, TextBox box, System.Action pick)
        {
            var row = new DockPanel { Margin = new Thickness(0, 2, 0, 2) };
            var btn = new Button { Content = "...", Width = 32 };
            btn.Click += (s, e) => pick();
            DockPanel.SetDock(btn, Dock.Right);
            row.Children.Add(new TextBlock { Text = label, Width = 80, VerticalAlignment = VerticalAlignment.Center });
            row.Children.Add(btn);
            // The box is added last, so the DockPanel's default LastChildFill gives it the
            // remaining width.
            row.Children.Add(box);
            DockPanel.SetDock(row.Children[0], Dock.Left);
            return row;
        }
    }
}
