/*
 * Lets the user pick CSV or Excel files of position rows, preview them in a grid, map columns to
 * longitude, latitude, height, X, Y and Z through combo boxes, and turn the rows into PosInfo
 * records that can be saved as KML. Choosing files or toggling the header box runs LoadFilesData,
 * which reads each file through AsposeOper, refills the column combos and ends in
 * DgvShowByCondition. DgvShowByCondition rereads the files, keeps the rows that pass its X, Y, Z
 * checks and shows them. GetPosInfos then parses _mData by the combo selections. All of these
 * share _mFileStr, _mData, _mDataFile and _mMaxCnt, and item 0 of every combo is "无", so a column
 * index is always SelectedIndex - 1.
 */
#pragma warning disable 8632
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Aspose.Cells;
using HostShare.GUI;
using Newtonsoft.Json;
using SharedTool;
using Color = System.Drawing.Color;
using DataRow = System.Data.DataRow;
using DataTable = System.Data.DataTable;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;
using ComboBox = System.Windows.Controls.ComboBox;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Controls.CheckBox;

namespace CCIndex
{
    /// <summary>
    /// PagePos.xaml 的交互逻辑
    /// </summary>
    public partial class PagePos : System.Windows.Controls.Page
    {
        /// <summary>
        /// Public state that the page's host can fill before the page loads: PageLoaded reads
        /// FileList, EpsgNo and EpsgList.
        /// </summary>
        public List<string> PosList;
        public List<string> HxList;
        public List<string> HxErrorList;
        public string FileList;
        public string EpsgNo;
        public List<Epsg> EpsgList;

        private readonly string[] _mThisNumber = new string[2]; // 行数列数
        private readonly List<string[]> _mData = new List<string[]>();// 数据集合
        /// <summary>
        /// Maps a 1-based position in _mData to the file its row came from, because each key is
        /// _mData.Count taken right after the Add. GetPosInfos therefore looks up row i with key i
        /// + 1.
        /// </summary>
        private readonly Dictionary<int, string> _mDataFile = new Dictionary<int, string>();// 数据对应的文件
        private readonly List<string> _mFileStr = new List<string>();
        /// <summary>
        /// The widest column count over all loaded files. It sets the grid's ColumnCount and is the
        /// width GetPosInfos compares rows against.
        /// </summary>
        private int _mMaxCnt; //最大数据字段数

        /// <summary>
        /// Kept from the last GetPosInfos call, so NoCheck_error can filter it without parsing
        /// again.
        /// </summary>
        private List<PosInfo> _mPosDataTable; // 记录显示表格；            
        /// <summary>
        /// -9999 marks "no index yet". DgvShowByCondition stores the last combo selections in the
        /// _mLast fields.
        /// </summary>
        private int _mWgs84Index = -9999;
        private int _mLastLng = -9999;
        private int _mLastLat = -9999;
        private int _mLastHeight = -9999;
        private int _mLastT1 = -9999;
        private int _mLastT2 = -9999;
        private readonly Color _mDefaultColor = Color.FromArgb(255, 255, 255, 255);
        private readonly Color _mDefaultBgColor = Color.FromArgb(0xdf, 0xef, 0xff);        

        readonly Color _mBkColorErr= Color.FromArgb(255, 255, 108, 108);
        readonly Color _mBkColorWarn = Color.FromArgb(255, 255, 229, 102);


        public PagePos()
        {
            InitializeComponent();
        }

        public PagePos(MainWindow mainWindow) : this()
        {
        }

        /// <summary>
        /// No POS record to go on with: no file chosen and none imported.
        /// </summary>
        public bool IsEmptyCheckList()
        {
            return _mFileStr.Count == 0 && !(PosInfoDataGrid.ItemsSource is IEnumerable<PosInfo> rows && rows.Any());
        }

        /// <summary>
        /// The records read without a height (stored as -9999), whose coordinates are not joined.
        /// </summary>
        public List<PosInfo> NoCheck_error => (_mPosDataTable ?? new List<PosInfo>()).Where(p => Math.Abs(p.Height + 9999) < 1e-9).ToList();

        private void BtnAllSelOnClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so only an explicit true selects all rows; false or
            // null unselects them.
            if (BtnAllSel.IsChecked == true) PosInfoDataGrid.SelectAll();
            else PosInfoDataGrid.UnselectAll();
        }

        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            ComboBoxEpsg.Items.Clear();            
            // The EPSG combo is only filled when the list has more than one entry. If several
            // entries share EpsgNo, the last match sets the text.
            if (EpsgList != null && EpsgList.Count>1)
            {
                foreach (var px in EpsgList)
                {
                    ComboBoxEpsg.Items.Add(px.Name);
                }

                if (!string.IsNullOrEmpty(EpsgNo))
                {
                    foreach (var px in EpsgList)
                    {
                        if (px.Code == EpsgNo)
                        {
                            ComboBoxEpsg.Text = px.Name;
                        }
                    }
                }
            }
            // This sets only the text box. LoadFilesData reads _mFileStr, which
            // BtnFileSelectOnClick fills.
            if (!string.IsNullOrEmpty(FileList))
            {
                TextFiles.Text = FileList;
            }

            LoadFilesData();
        }


        //数字文本框预览
        private void NumberTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The whole text the box would hold is tested, not just the typed characters, with
            // e.Text placed at the end. Example: "12" plus "a" gives "12A", which fails the
            // digits-only pattern, so Handled is set and the key is rejected. TextBefore and
            // TextEnd also accept letters.
            var re = new Regex("^[0-9]+$");
            if ((sender == null)) return;

            var tb = (TextBox)sender;
            if (tb.Name == "TextBefore" || tb.Name == "TextEnd")
            {
                re = new Regex("^[a-zA-Z0-9]+$");
            }
            var str = tb.Text + e.Text;
            //将字符串去掉空格 换行符后，转换下大小写格式
            str = str.Replace("\n", "").Replace("\r", "").Replace(" ", "").ToUpper();
            if ((!re.IsMatch(str)))
                e.Handled = true;
            else
                e.Handled = false;
        }

        private void BtnFileSelectOnClick(object sender, RoutedEventArgs e)
        {
            var op = new OpenFileDialog {Multiselect = true};
            if (_mFileStr == null) return;
            // _mFileStr[0] is a full file path from the previous selection and is used as the
            // dialog's starting location.
            if (_mFileStr.Count > 0) op.InitialDirectory = _mFileStr[0];
            op.Filter = "Excel文件|*.csv;*.xls;*.xlsx";
            if (op.ShowDialog() != DialogResult.OK) return;
            // A new selection replaces all earlier files. FileList is rebuilt as a comma-joined
            // list with a trailing comma, for example "a.csv,b.xlsx,".
            _mFileStr.Clear();
            _mFileStr.AddRange(op.FileNames);
            FileList = "";
            foreach (var s in op.FileNames)
            {
                FileList += $"{s},";
            }

            TextFiles.Text = FileList;
            LoadFilesData();
        }

        //加载文件数据
        private void LoadFilesData()
        {
            //清空旧数据
            _mData.Clear();
            _mMaxCnt = 0;
            // With no files, only _mData and _mMaxCnt are reset, and the combos and grid keep
            // their old contents.
            if (_mFileStr.Count < 1) return;
            //清空页面下拉数据
            ComboBoxLng.Items.Clear();
            ComboBoxLat.Items.Clear();
            ComboBoxHeight.Items.Clear();
            ComboBoxT1.Items.Clear();
            ComboBoxT2.Items.Clear();
            ComboBoxX.Items.Clear();
            ComboBoxY.Items.Clear();
            ComboBoxZ.Items.Clear();            
            //清空默认列
            ComboBoxLng.Items.Add("无");
            ComboBoxLat.Items.Add("无");
            ComboBoxHeight.Items.Add("无");
            ComboBoxT1.Items.Add("无");
            ComboBoxT2.Items.Add("无");
            ComboBoxX.Items.Add("无");
            ComboBoxY.Items.Add("无");
            ComboBoxZ.Items.Add("无");
            _mDataFile.Clear();
            string[] row;
            foreach (var st in _mFileStr)
            {                
                var col = AsposeOper.ExcelDataGv(st); //excel数据
                //加载数据
                for (var i = 0; i < col.Rows.Count; i++)
                {
                    // An indeterminate header box stops the load partway, leaving _mData partly
                    // filled and the grid unrefreshed.
                    if (CheckBoxHead.IsChecked == null) return;
                    // When the header box is ticked, row 0 of each file is skipped.
                    if (i < 1 && CheckBoxHead.IsChecked == true)
                    {
                        continue;
                    }
                    row = AsposeOper.DrComStr(col.Rows[i]);
                    _mData.Add(row);
                    _mDataFile.Add(_mData.Count, st);
                }
                // Each file's column names are appended after those of earlier files, in file
                // order, so the combos list every file's columns in turn.
                _mMaxCnt = _mMaxCnt > col.Columns.Count ? _mMaxCnt : col.Columns.Count;
                for (var i = 0; i < col.Columns.Count; i++)
                {
                    ComboBoxLng.Items.Add(col.Columns[i].ColumnName);
                    ComboBoxLat.Items.Add(col.Columns[i].ColumnName);
                    ComboBoxHeight.Items.Add(col.Columns[i].ColumnName);
                    ComboBoxT1.Items.Add(col.Columns[i].ColumnName);
                    ComboBoxT2.Items.Add(col.Columns[i].ColumnName);
                    ComboBoxX.Items.Add(col.Columns[i].ColumnName);
                    ComboBoxY.Items.Add(col.Columns[i].ColumnName);
                    ComboBoxZ.Items.Add(col.Columns[i].ColumnName);
                }

                col.Clear();
            }                        
            ClearShow(); //清空数据
            // Index 1 of _mThisNumber holds the total column count as text.
            _mThisNumber[1] = _mMaxCnt.ToString(); //设置总列数
            DgvShowByCondition(); //根据筛选条件显示内容
        }

        private void BtnToKmlOnClick(object sender, RoutedEventArgs e)
        {
            // GetPosInfos rebuilds the list from the current combo selections. It returns null
            // when nothing is loaded, and an empty list when every row is rejected.
            var pos = GetPosInfos();
            if (pos == null || pos.Count == 0)
            {
                InfoBox.Info("没有选中任何POS文件！", "特别警告：");
                return;
            }

            var sfd = new SaveFileDialog { Filter = "Kml文件|*.kml" };
            if (sfd.ShowDialog() != DialogResult.OK) return;
            IndexFileDeal.SavePosKml(sfd.FileName, pos);
        }

        private void ComboBoxLngSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DgvShowByCondition();
        }

        private void ComboBoxLatSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DgvShowByCondition();
        }

        private void ComboBoxHeightSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DgvShowByCondition();
        }

        private void ComboT1SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DgvShowByCondition();
        }

        private void ComboT2SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DgvShowByCondition();
        }

        private void ComboBoxXSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DgvShowByCondition();
        }

        private void ComboBoxYSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DgvShowByCondition();
        }

        private void ComboBoxZSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DgvShowByCondition();
        }
    
        private void TextEndTextChanged(object sender, TextChangedEventArgs e)
        {
            DgvShowByCondition();
        }

        private void TextBeforeTextChanged(object sender, TextChangedEventArgs e)
        {
            DgvShowByCondition();
        }

        private void CheckBoxHeadOnClick(object sender, RoutedEventArgs e)
        {
            LoadFilesData();
        }

        #region 7.0数据显示

        private void ClearShow()
        {
            DgViewPosList.Columns.Clear();
            DgViewPosList.Rows.Clear();

        }


        /// <summary>
        /// Presets combo selections from one index, with latitude and height taking the two items
        /// before it. Example: showRow 5 gives longitude 5, latitude 4 and height 3. For showRow 2
        /// or less, all three use showRow.
        /// </summary>
        private void SetCbPreview(int showRow)
        {
            ComboBoxLng.SelectedIndex = showRow; //最大列默认经度                
            ComboBoxLat.SelectedIndex = showRow > 2 ? showRow - 1 : showRow; //最大列默认纬度                
            ComboBoxHeight.SelectedIndex = showRow > 2 ? showRow - 2 : showRow; //最大列默认高度                
            ComboBoxT1.SelectedIndex = 0; //最大列默认第一时间段 
            ComboBoxT2.SelectedIndex = 0; //最大列默认第二时间段                
            ComboBoxX.SelectedIndex = 0; //最大列默认X
            ComboBoxY.SelectedIndex = 0; //最大列默认Y
            ComboBoxZ.SelectedIndex = 0; //最大列默认Z                
        }

        // 展示DataGridView数据且筛选
        private void DgvShowByCondition()
        {
            // Index of the last row kept from the current file, or -1 before any row is kept.
            var rGncor = -1;
            // SelectionChanged fires while LoadFilesData clears and refills the combos; this guard
            // stops the reload until longitude, latitude and height show a selection and X, Y and
            // Z each name a column.
            if (ComboBoxLng.Text.Length <= 0 || ComboBoxLat.Text.Length <= 0 || ComboBoxHeight.Text.Length <= 0 ||
                ComboBoxX.SelectedIndex < 1 || ComboBoxY.SelectedIndex < 1 || ComboBoxZ.SelectedIndex < 1) return;
            _mLastLng = ComboBoxLng.SelectedIndex;
            _mLastLat = ComboBoxLat.SelectedIndex;
            _mLastHeight = ComboBoxHeight.SelectedIndex;
            _mLastT1 = ComboBoxT1.SelectedIndex;
            _mLastT2 = ComboBoxT2.SelectedIndex;

            //加载excel数据
            _mData.Clear();
            _mDataFile.Clear();
            foreach (var st in _mFileStr)
            {
                var col = AsposeOper.ExcelDataGv(st);
                // Rows are compared within their own file.
                rGncor = -1;
                for (var j = 0; j < col.Rows.Count; j++)
                {
                    // Rows with an empty or DBNull X, Y or Z are left out. Item 0 of each combo is
                    // "无", so SelectedIndex - 1 is the column, as in GetPosInfos.
                    if (col.Rows[j][ComboBoxX.SelectedIndex - 1] == DBNull.Value ||
                        col.Rows[j][ComboBoxX.SelectedIndex - 1].ToString() == "" ||
                        col.Rows[j][ComboBoxY.SelectedIndex - 1] == DBNull.Value ||
                        col.Rows[j][ComboBoxY.SelectedIndex - 1].ToString() == "" ||
                        col.Rows[j][ComboBoxZ.SelectedIndex - 1] == DBNull.Value ||
                        col.Rows[j][ComboBoxZ.SelectedIndex - 1].ToString() == "") continue;
                    // A row is dropped when its trimmed X, Y and Z all equal those of the last
                    // kept row of the same file. Skipped rows do not move rGncor. Example: XYZ
                    // rows (1,2,3), (1,2,3), (4,5,6), (1,2,3) keep rows 0, 2 and 3.
                    if (rGncor == -1)
                        rGncor = j;
                    if (rGncor != j)
                    {
                        if (col.Rows[j][ComboBoxX.SelectedIndex - 1].ToString().Trim() ==
                            col.Rows[rGncor][ComboBoxX.SelectedIndex - 1].ToString().Trim()
                            && col.Rows[j][ComboBoxY.SelectedIndex - 1].ToString().Trim() ==
                            col.Rows[rGncor][ComboBoxY.SelectedIndex - 1].ToString().Trim()
                            && col.Rows[j][ComboBoxZ.SelectedIndex - 1].ToString().Trim() ==
                            col.Rows[rGncor][ComboBoxZ.SelectedIndex - 1].ToString().Trim())
                            continue;
                    }

                    var row = AsposeOper.DrComStr(col.Rows[j]);
                    _mData.Add(row);
                    _mDataFile.Add(_mData.Count, st);
                    rGncor = j;
                }

                col.Clear();
            }

            // The rows kept are shown, one column per cell.
            ClearShow();
            // Rows narrower than _mMaxCnt leave their trailing cells empty.
            DgViewPosList.ColumnCount = _mMaxCnt;
            foreach (var row in _mData) DgViewPosList.Rows.Add(row.Cast<object>().ToArray());
            LabCount.Text = $"{_mData.Count}";
        }

        #endregion

        public List<PosInfo> GetPosInfos()
        {
            // null, rather than an empty list, signals that no rows are loaded.
            if (_mData.Count < 1) return null;
            _mPosDataTable = new List<PosInfo>();
            for (var i = 0; i < _mData.Count; i++)
            {
                var rstr = new List<string>();
                rstr.AddRange(_mData[i]);
                // When a row has more cells than _mMaxCnt, AddMemo is called on the row list, once
                // for each cell index while the count is still above _mMaxCnt.
                if (rstr.Count > _mMaxCnt && _mMaxCnt != 0)
                {
                    for (var j = 0; j < rstr.Count; j++)
                    {
                        if (rstr.Count > _mMaxCnt)
                        {
                            rstr.AddMemo();
                        }
                    }
                }

                var str = rstr.ToArray();
                // Rows with three cells or fewer are skipped before any column is read.
                if (str.Length <= 3) continue;

                PosInfo pi = new PosInfo();
                if (double.TryParse(str[ComboBoxLng.SelectedIndex - 1].Trim(), out double r0))
                {
                    pi.Lng = r0;
                }
                else
                {                    
                    continue;
                }
                // Longitude must lie in (-180, 180], so -180 itself is rejected. Latitude below
                // must lie in [-90, 90]. A row that fails to parse or falls out of range is
                // dropped.
                if (pi.Lng is <= -180 or > 180)
                {
                    continue;
                }
                if (double.TryParse(str[ComboBoxLat.SelectedIndex - 1].Trim(), out double r1))
                {
                    pi.Lat = r1;
                }
                else
                {                    
                    continue;
                }
                if (pi.Lat is < -90 or > 90)
                {
                    continue;
                }
                if (double.TryParse(str[ComboBoxHeight.SelectedIndex - 1].Trim(), out double r2))
                {
                    pi.Height = r2;
                }
                else
                {
                    // A missing or unparsable height does not drop the row. The -9999 marker is
                    // what NoCheck_error filters on.
                    pi.Height = -9999;
                }
                if (double.TryParse(str[ComboBoxX.SelectedIndex - 1].Trim(), out double r8))
                {
                    pi.X = r8;
                }
                else
                {                    
                    continue;
                }
                if (double.TryParse(str[ComboBoxY.SelectedIndex - 1].Trim(), out double r9))
                {
                    pi.Y = r9;
                }
                else
                {                    
                    continue;
                }
                var ap = aSPosBook.SpValue;
                // The first character of SpValue names the direction column by letter: ap[0] - 65
                // makes 'A' column 0 and 'C' column 2. The text from index 2 on is a 1-based
                // column number for the offset.
                if (!string.IsNullOrEmpty(ap) && ap != "无" && !string.IsNullOrEmpty(str[ap[0] - 65].Trim()) )
                {
                    pi.FourDirections = str[ap[0] - 65].Trim();
                    if(pi.FourDirections is "N" or "S" or "W" or "E" or "n" or "s" or "e" or "w")
                    {
                        // With a valid direction, an unparsable offset drops the row. Any other
                        // direction text is kept in FourDirections with no shift.
                        if (!double.TryParse(str[int.Parse(ap.Substring(2)) - 1].Trim(), out var offset)) continue;
                        switch (pi.FourDirections)
                        {
                            case "N":
                            case "n":
                                // The offset is divided by 1000 before it moves Y (N/S) or X
                                // (E/W). Example: direction "S" with offset 2500 subtracts 2.5
                                // from Y.
                                pi.Y += (offset / 1000);
                                break;
                            case "S":
                            case "s":
                                pi.Y -= (offset / 1000);
                                break;
                            case "W":
                            case "w":
                                pi.X -= (offset / 1000);
                                break;
                            default:
                                pi.X += (offset / 1000);
                                break;
                        }
                    }
                }
                if (double.TryParse(str[ComboBoxZ.SelectedIndex - 1].Trim(), out double r10))
                {
                    pi.Z = r10;
                }
                else
                {                    
                    continue;
                }
                // Key i + 1 matches how _mDataFile was keyed when the rows were added.
                pi.Path = _mDataFile[i+1];
                _mPosDataTable.Add(pi);                            
            }
            // Records are grouped by source path using string.CompareTo. List.Sort is not a stable
            // sort, so rows from one file need not keep their read order.
            _mPosDataTable.Sort(delegate (PosInfo p, PosInfo pNext)
            {
                return p.Path.CompareTo(pNext.Path);
            });            
            // Index is renumbered from 1 after sorting, so it follows the sorted order rather than
            // the file row.
            for (var index = 0; index < _mPosDataTable.Count; index++)
            {
                _mPosDataTable[index].Index = index + 1;
            }

            return _mPosDataTable;
        }

        private void BtnClearClick(object sender, RoutedEventArgs e)
        {
            // After this, _mData is empty, so GetPosInfos returns null and the KML export shows
            // its warning until files are chosen again.
            PosList = null;
            _mFileStr.Clear();
            _mData.Clear();
            ClearShow();
            ComboBoxLng.Items.Clear();
            ComboBoxLat.Items.Clear();
            ComboBoxHeight.Items.Clear();
            ComboBoxT1.Items.Clear();
            ComboBoxT2.Items.Clear();
            ComboBoxX.Items.Clear();
            ComboBoxY.Items.Clear();
            ComboBoxZ.Items.Clear();
            TextFiles.Clear();
        }
    }
}
