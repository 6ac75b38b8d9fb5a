/*
 * Dialog that lists every drive in a grid so that one qualifying drive can be picked as a save
 * target. On Loaded it centres itself, styles the grid, and adds one row per drive. Rows for
 * removable, ready drives formatted as NTFS or FAT32 are white and selectable; all other rows are
 * dark grey. OK rejects grey rows, creates a Data folder on the chosen drive, puts that path in
 * DirDisk and sets DialogResult. A click on the last column asks for confirmation, then deletes or
 * creates the Data folder according to the row icon and relabels that column.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Color = System.Drawing.Color;
using MessageBox = System.Windows.MessageBox;

namespace DataAssistant
{
    /// <summary>
    /// DiskSelectForm.xaml 的交互逻辑
    /// </summary>
    public partial class DiskSelectForm
    {
        /// <summary>
        /// Stays null until OK succeeds, then holds one path such as "E:\Data".
        /// </summary>
        public List<string> DirDisk;

        /// <summary>
        /// ARGB colours used for the header text and the header background.
        /// </summary>
        private readonly Color _mDefaultColor = Color.FromArgb(225, 255, 255, 255);
        private readonly Color _mDefaultBgColor = Color.FromArgb(250, 51, 160, 255);

        public DiskSelectForm()
        {
            InitializeComponent();
            Loaded += MetroWindowLoaded;
        }

        /// <summary>
        /// Builds a read-only, single-selection, full-row grid with three unsortable columns in
        /// this order: icon (0), disk path (1), disk info (2). The other handlers address cells by
        /// these indexes, and it must run before any rows are added.
        /// </summary>
        private void InitDgv()
            {
            DgViewDirList.BackgroundColor = Color.White;
            DgViewDirList.BorderStyle = BorderStyle.None;
            DgViewDirList.AllowUserToResizeColumns = false;
            DgViewDirList.EnableHeadersVisualStyles = false;
            ////表头样式
            DgViewDirList.ColumnHeadersDefaultCellStyle.BackColor = _mDefaultBgColor;
            DgViewDirList.ColumnHeadersDefaultCellStyle.SelectionBackColor = _mDefaultBgColor;
            DgViewDirList.ColumnHeadersDefaultCellStyle.Font = new Font("微软雅黑", 10, System.Drawing.FontStyle.Bold);
            DgViewDirList.ColumnHeadersDefaultCellStyle.ForeColor = _mDefaultColor;
            DgViewDirList.ColumnHeadersDefaultCellStyle.SelectionForeColor = _mDefaultColor;
            DgViewDirList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            DgViewDirList.ColumnHeadersHeight = 32;
            DgViewDirList.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            DgViewDirList.ShowEditingIcon = false;
            DgViewDirList.RowHeadersVisible = false;
            DgViewDirList.RowHeadersWidth = 30;
            DgViewDirList.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            DgViewDirList.RowTemplate.Height = 32;
            DgViewDirList.RowTemplate.Resizable = DataGridViewTriState.False;
            DgViewDirList.MultiSelect = false;
            DgViewDirList.ReadOnly = true;
            DgViewDirList.ScrollBars = ScrollBars.Vertical;
            DgViewDirList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DgViewDirList.BackgroundColor = Color.White;
            DgViewDirList.ClearSelection();
            DgViewDirList.ForeColor = System.Drawing.SystemColors.ControlText;
            DgViewDirList.GridColor = Color.White;
            DgViewDirList.BorderStyle = BorderStyle.FixedSingle;
            DgViewDirList.CellBorderStyle = DataGridViewCellBorderStyle.None;
            DgViewDirList.RowsDefaultCellStyle.BackColor = Color.White;
            DgViewDirList.RowsDefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            DgViewDirList.RowsDefaultCellStyle.SelectionBackColor = Color.LightSkyBlue;
            DgViewDirList.RowsDefaultCellStyle.SelectionForeColor = Color.White;
            ////添加列
            DataGridViewImageColumn icon = new DataGridViewImageColumn
            {
                Image = Properties.Resources.List,
                HeaderCell =
                {
                    Value = "",
                    Style = new DataGridViewCellStyle { BackColor = _mDefaultBgColor, SelectionBackColor = _mDefaultBgColor }
                },
                SortMode = DataGridViewColumnSortMode.NotSortable
            };
            // The width is set after Add, once the column belongs to the grid.
            DgViewDirList.Columns.Add(icon);
            icon.Width = 28;
            ////磁盘路径列
            DataGridViewTextBoxColumn colDiskName = new DataGridViewTextBoxColumn
            {
                HeaderCell =
                {
                    Value = "磁盘路径",
                    Style = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Padding = new Padding(20, 0, 0, 0)
                    }
                }
            };
            DgViewDirList.Columns.Add(colDiskName);
            // Both text columns use Fill with the default equal fill weight, so they split the
            // width left after the 28-pixel icon column.
            colDiskName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colDiskName.SortMode = DataGridViewColumnSortMode.NotSortable;
            ////添加列
            DataGridViewTextBoxColumn colDiskInfo = new DataGridViewTextBoxColumn
            {
                HeaderCell =
                {
                    Value = "磁盘信息",
                    Style = new DataGridViewCellStyle
                    {
                        Alignment = DataGridViewContentAlignment.MiddleLeft,
                        Padding = new Padding(20, 0, 0, 0)
                    }
                },
                Width = 210
            };
            DgViewDirList.Columns.Add(colDiskInfo);
            colDiskInfo.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colDiskInfo.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        private void MetroWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Centres the window on the primary screen; for example, a 1920-wide screen and a
            // 600-wide window give Left = 660.
            Left = (System.Windows.SystemParameters.PrimaryScreenWidth - Width)/2;
            Top = (System.Windows.SystemParameters.PrimaryScreenHeight - Height)/2;
            InitDgv();
            ////获取现有U盘列表
            List<DiskInfo> diskInfos = new List<DiskInfo>();
            try
            {
                // Any exception raised while enumerating or querying drives abandons the whole
                // list. A message is shown and the grid stays empty, although its columns already
                // exist.
                DriveInfo[] drives = DriveInfo.GetDrives();
                foreach (DriveInfo d in drives)
                {
                    DiskInfo dInfo = new DiskInfo
                    {
                        IsUser = false,
                        DiskName = d.Name,
                        DiskVolumeLabel = d.DriveType != DriveType.Removable || !d.IsReady ? null : d.VolumeLabel
                    };
                    if (d.DriveType == DriveType.Removable)
                    {
                        if (d.IsReady)
                        {
                            // The comparison is exact and case-sensitive, so exFAT or plain FAT
                            // removable drives stay unselectable.
                            if (d.DriveFormat == "NTFS" || d.DriveFormat == "FAT32")
                            {
                                dInfo.IsUser = true;
                            }
                        }
                    }

                    diskInfos.Add(dInfo);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("获取磁盘信息失败,请重新获取");
                return;
            }

            ////把现有列表表绑定DataGridView
            foreach (DiskInfo d in diskInfos)
            {
                // A drive name such as "E:\" gives idx 2 and the name "E:". A name with no
                // backslash gives an empty name.
                var idx = d.DiskName.IndexOf('\\');
                var name = d.DiskName.Substring(0, idx == -1 ? 0 : idx);
                // Cell values follow the column order: icon, drive name, label text.
                DgViewDirList.Rows.Add(new Bitmap(Properties.Resources.Removable), name,
                    d.DiskVolumeLabel == "" ? "本地磁盘" : d.DiskVolumeLabel);
                var row = DgViewDirList.Rows[DgViewDirList.Rows.Count - 1];
                var cellStyle = new DataGridViewCellStyle
                {
                    Font = new Font("微软雅黑", 10.0F, System.Drawing.FontStyle.Bold)
                };
                row.Cells[2].Style = cellStyle;
                // These colours also carry selectability: BtnOkOnClick treats a Gray fore colour
                // as not selectable, so both places must change together.
                Color c = d.IsUser ? Color.White : Color.FromArgb(64, 64, 64);
                row.DefaultCellStyle.BackColor = c;
                row.DefaultCellStyle.SelectionBackColor = c;
                row.DefaultCellStyle.ForeColor = d.IsUser ? Color.Black : Color.Gray;
                row.DefaultCellStyle.SelectionForeColor = d.IsUser ? Color.Black : Color.Gray;
            }
        }

        /// <summary>
        /// Cancelling leaves DialogResult unset and DirDisk null.
        /// </summary>
        private void BtnNoOnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnOkOnClick(object sender, RoutedEventArgs e)
        {
            // CurrentRow is null when no row is current, for example when the drive listing
            // failed.
            if (DgViewDirList.CurrentRow == null)
            {
                MessageBox.Show("请选择需要保存的磁盘", "提示", MessageBoxButton.OK);
                return;
            }
            // Dimmed rows (grey text) are drives that do not qualify and cannot be chosen.
            if (DgViewDirList.CurrentRow.DefaultCellStyle.ForeColor == Color.Gray)
            {
                MessageBox.Show("请选择需要保存的磁盘", "提示", MessageBoxButton.OK);
                return;
            }
            // Cell 1 holds a drive name such as "E:", which gives "E:\Data".
            string dir = DgViewDirList.CurrentRow.Cells[1].Value.ToString() + @"\Data";
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            DirDisk = new List<string> { dir };
            // The caller of ShowDialog receives true and can then read DirDisk.
            DialogResult = true;

            Close();
        }

        /// <summary>
        /// Handles clicks in the last (info) column on data rows only; a RowIndex of -1 is the
        /// header row. Nothing changes unless the user answers Yes.
        /// </summary>
        private void DgViewDirListCellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView) sender;
            if (e.ColumnIndex == dgv.ColumnCount - 1 && e.RowIndex > -1)
            {
                if (MessageBox.Show("是否格式化？",
                        "删除", System.Windows.MessageBoxButton.YesNo) !=
                    System.Windows.MessageBoxResult.Yes) return;
                string path = "";
                // Bitmap does not overload ==, so this checks whether the cell holds the same
                // Removable2 resource object.
                if (((Bitmap) dgv.Rows[e.RowIndex].Cells[0].Value) == Properties.Resources.Removable2)
                {
                    path = dgv.Rows[e.RowIndex].Cells[1].Value + @"\Data";
                    DirectoryInfo dirInfo = new DirectoryInfo(path);
                    if (dirInfo.Exists)
                    {
                        // Deletes the Data folder together with everything in it, then removes the
                        // row from the grid.
                        dirInfo.Delete(true);
                    }
                    dgv.Rows.Remove(dgv.Rows[e.RowIndex]);
                }
                else
                {
                    path = dgv.Rows[e.RowIndex].Cells[1].Value.ToString() + @"\Data";
                    if (Directory.Exists(path))
                    {
                        // An existing folder stops the handler before the labels are refreshed.
                        MessageBox.Show("已存在");
                        return;
                    }

                    Directory.CreateDirectory(dgv.Rows[e.RowIndex].Cells[1].Value.ToString() + @"\Data");
                }
                // Overwrites the info column of every row: rows with the Removable2 icon get the
                // remove text and all others get the select text. This replaces the volume labels
                // shown on load.
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if (((Bitmap) dgv.Rows[i].Cells[0].Value) == Properties.Resources.Removable2)
                    {
                        dgv.Rows[i].Cells[2].Value = "移除";
                    }
                    else
                    {
                        dgv.Rows[i].Cells[2].Value = "选择";
                    }
                }
            }
        }
    }
}
