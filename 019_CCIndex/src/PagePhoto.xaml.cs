/*
 * Drives a photo-checking page that shows up to five camera folders in WinForms grids under tabs,
 * next to a grid of POS records. On load, PageLoaded resets state and passes the import page's
 * folder, POS and camera-setting data to SetData, which rebuilds DirList and DirPhotoList before
 * IndexCreateDo runs. Right-click handlers store the clicked grid, row, mouse X and folder in
 * fields, and the context-menu actions read those fields to rename rows and rebuild DirPhotoList.
 * Three thread-pool jobs do the heavy work and report progress through Dispatcher.Invoke: one
 * computes POS data and writes a new POS file, one renames and verifies files, and one re-encodes
 * photos.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using static CCIndex.HandleDir;
using HostShare;
using HostShare.GUI;
using Newtonsoft.Json;
using Ookii.Dialogs.Wpf;
using Newtonsoft.Json.Linq;
using Point = System.Windows.Point;
using Color = System.Drawing.Color;
using ContextMenu = System.Windows.Controls.ContextMenu;
using MenuItem = System.Windows.Controls.MenuItem;
using Clipboard = System.Windows.Clipboard;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace CCIndex
{
    /// <summary>
    /// PagePhoto.xaml 的交互逻辑
    /// </summary>
    public partial class PagePhoto : Page
    {
        /// <summary>
        /// Main window that supplies PageImport's folder, POS and camera data when the page loads.
        /// The rename job writes its status into this window's PageProject and PageDo text blocks.
        /// </summary>
        private MainWindow _pW;
        // 相机文件
        public Dictionary<string, List<IndexFile>> DirPhotoList;

        /// <summary>
        /// Photo folder paths that ListDir.GetDirList finds under _mFileList. Entry n backs tab n+1
        /// and DvgFileList n+1, and the right-click handlers read DirList[0] to DirList[4].
        /// CheckDirCount requires at least four entries.
        /// </summary>
        public List<string> DirList;
        // 位置数据
        private List<PosInfo> _mPosDataTable;
        /// <summary>
        /// Full POS file paths. ComboBoxPosFile shows only their file names, in the same order, so
        /// the combo's SelectedIndex indexes straight into this list.
        /// </summary>
        private List<string> _mPosList;
        /// <summary>
        /// Folder paths listed by name in ComboBoxHx. Choosing one makes that path the new
        /// _mFileList and rebuilds DirList from it.
        /// </summary>
        private List<string> _mHxList;
        /// <summary>
        /// Folder paths listed by name in ComboBoxHxe. They are handled exactly like _mHxList,
        /// through their own selection handler.
        /// </summary>
        private List<string> _mHxErrorList;
        /// <summary>
        /// Root folder that ListDir.GetDirList scans for camera subfolders. It comes from the
        /// import page, a combo selection or the folder dialog, and the most recent source wins.
        /// FileNotMatch quotes it in its error messages.
        /// </summary>
        private string _mFileList;
        /// <summary>
        /// Camera configuration. PhotoNames gives the DirPhotoList keys in processing order, with
        /// the first name used as the reference camera throughout. PhotoTypes, DefaultPhotoType,
        /// NowCameraPdChoose and the POS column settings steer matching, checking and renaming.
        /// When it is null, FileNotMatch checks nothing and CreateIndex returns null.
        /// </summary>
        private CameraSetting _mCameraSetting;
        /// <summary>
        /// Count of valid POS records, recomputed by SetPosList. Invalid records still appear in
        /// the grid but are not counted.
        /// </summary>
        private int _mPosValidCount;
        /// <summary>
        /// Coordinate system code. SetData stores it only after StringCheck.IsNormalStr accepts it;
        /// otherwise SetData returns before any folder work.
        /// </summary>
        private string _mEpsgNo;
        // 两个List索引序号同步
        private int _mPosNowShowIndex;
        /// <summary>
        /// Cleared to an empty string each time SetPosList refills the POS grid.
        /// </summary>
        private string _mPosIndex;
        /// <summary>
        /// True when FileNotMatch found a missing camera, unequal list counts or an unmatched
        /// middle photo. While it is set, the rename button is disabled and BtnReNameFilesOnClick
        /// stops before starting any work.
        /// </summary>
        private bool _mNotMatch;
        // 文件名重新命名函数相关
        private DirectoryInfo[] _mDir;

        // Dgv右键菜单操作中间变量
        private DataGridView _mSelectDgv;
        /// <summary>
        /// Folder of the right-clicked photo grid, taken from DirList. PhotoAddIndex and
        /// SetPhotoListPoint list files from it, and the menu actions build each row's displayed
        /// path from it.
        /// </summary>
        private string _mSelectDirName;
        /// <summary>
        /// Set by the right-click handlers to the grid number (1 to 5) followed by the clicked row
        /// index. ThisDgvRefresh switches on the first element.
        /// </summary>
        private List<int> _mDgvSelectIndex;
        /// <summary>
        /// Horizontal mouse position of the last right-click in a photo grid. DgvCmsHidden
        /// hit-tests with it to find the row the menu edits.
        /// </summary>
        private double _mRightClickX;
        /// <summary>
        /// Row of _mSelectDgv that the file context-menu actions edit. DgvCmsHidden sets it from
        /// the hit test and uses 0 when the test misses every row.
        /// </summary>
        private int _mDgvF1;
        /// <summary>
        /// Row index of the last right-click in DvgFileList1. The handlers for grids 2 to 4 keep
        /// theirs in _mDgvF3 to _mDgvF5.
        /// </summary>
        private int _mDgvF2;
        private int _mDgvF3;
        private int _mDgvF4;
        private int _mDgvF5;
        /// <summary>
        /// Name pairs passed to ListDir.NameToType in CreateIndex. The type it derives is used only
        /// when an entry has no ThisType of its own.
        /// </summary>
        private readonly string[] _mCameraNamePairs;
        // 默认文字颜色
        private readonly Color _mDefaultColor;
        /// <summary>
        /// Has the same ARGB value as _mDefaultColor. ThisDgvRefresh writes this value to the grid
        /// background and grid lines, and _mDefaultColor to the cell text.
        /// </summary>
        private readonly Color _mDefaultBgColor;

        // 颜色值
        private readonly Color _mBkColorErr;
        /// <summary>
        /// Warning colour with alpha 100, so it is partly transparent, unlike the opaque
        /// _mBkColorErr.
        /// </summary>
        private readonly Color _mBkColorWarn;

        //重命名线程
        public bool IsRenameing;

        // 转正线程
        public bool IsTurning;
        //重命名线程
        private System.Threading.Thread _mReNameThread;

        //重命名线程
        private System.Threading.Thread _mReReNameThread;

        // 转正线程
        private System.Threading.Thread _mTurnPhotoThread;

        // ReSharper disable InconsistentNaming
        // ReSharper disable PossiblyImpureMethodCallOnReadonlyVariable

        public PagePhoto(MainWindow mainWindow)
        {
            // The constructor only stores the window and fixed colours. All data loading waits for
            // the Loaded event.
            _pW = mainWindow;
            _mCameraNamePairs = new[] { "上前", "下后", "左左", "右右" };
            _mDefaultColor = Color.FromArgb(255, 63, 63, 63);
            _mDefaultBgColor = Color.FromArgb(255, 63, 63, 63);
            _mBkColorErr = Color.FromArgb(255, 243, 71, 71);
            _mBkColorWarn = Color.FromArgb(100, 255, 220, 0);
            InitializeComponent();
            // WPF raises Loaded each time the page enters the visual tree, so PageLoaded can run
            // more than once. Each run resets the page state and reloads the import data.
            Loaded += PageLoaded;
        }

        /// <summary>
        /// The order matters. Init clears DirPhotoList and the rename flags, then SetData fills the
        /// folders and combos from the import page. InitPosDgv runs last, which leaves the POS grid
        /// with its columns but no rows until a POS file is chosen in ComboBoxPosFile.
        /// </summary>
        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            Init();
            // Inside SetData, a null argument leaves the matching field unchanged, so values from
            // an earlier load survive when the import page has none.
            SetData(_pW.PageImport._mPosDataTable, _pW.PageImport._mPosList, _pW.PageImport._mHxList,
                _pW.PageImport._mHxErrorList, _pW.PageImport._mFileList, _pW.UserConfig.CameraSetting, _pW.PageImport.EpsgNo);
            // Clears any POS rows, so after a reload the POS grid is empty until SetPosList runs
            // again.
            InitPosDgv();
        }

        /// <summary>
        /// Resets per-load state. The rename button stays disabled until SetFileToDgv finds the
        /// folders consistent.
        /// </summary>
        private void Init()
        {
            _mNotMatch = false;
            IsRenameing = false;
            DirPhotoList = new Dictionary<string, List<IndexFile>>();
            CheckBoxAllFilesChange.IsChecked = false;
            BtnReNameFiles.IsEnabled = false;

            InitPhotoFileDgv();
        }

        /// <summary>
        /// Rebuilds the POS grid layout and removes every row. SetPosList calls it before refilling
        /// the grid.
        /// </summary>
        private void InitPosDgv()
        {
            // The chained assignment disables both row resizing and column reordering.
            DgvPosList.AllowUserToResizeRows =
                DgvPosList.AllowUserToOrderColumns = false;
            DgvPosList.RowHeadersWidth = 50;
            DgvPosList.AllowDrop = false;
            DgvPosList.ColumnHeadersHeight = 30;
            DgvPosList.Rows.Clear();
            DgvPosList.ColumnCount = 5;
            DgvPosList.Columns[0].Name = "索引";
            DgvPosList.Columns[1].Name = "时间";
            DgvPosList.Columns[2].Name = "横坐标X";
            DgvPosList.Columns[3].Name = "纵坐标Y";
            DgvPosList.Columns[4].Name = "海拔Z";
            DgvPosList.TabStop = false;

            // Column widths are scaled from a fifth of the grid width, minus 2. For a 500-pixel
            // grid, width is 98 and the columns get 58, 166, 127, 127 and 98 pixels, 576 in total,
            // because the factors add up to 5.9.
            int width = DgvPosList.Width / 5 - 2;
            DgvPosList.Columns[0].Width = (int)(width * 0.6);
            DgvPosList.Columns[1].Width = (int)(width * 1.7);
            DgvPosList.Columns[2].Width = (int)(width * 1.3);
            DgvPosList.Columns[3].Width = (int)(width * 1.3);
            DgvPosList.Columns[4].Width = (int)(width);

        }
        /// <summary>
        /// Gives all five photo grids the same three columns through chained assignment. The menu
        /// actions and SetPhotoListPoint later read and rewrite each row's cell-0 Tag, which holds
        /// a name stem, and the row Tag, which holds an index value.
        /// </summary>
        private void InitPhotoFileDgv()
        {
            DvgFileList1.ColumnCount = DvgFileList2.ColumnCount = DvgFileList3.ColumnCount =
                DvgFileList4.ColumnCount = DvgFileList5.ColumnCount = 3;
            DvgFileList1.Columns[0].Name = DvgFileList2.Columns[0].Name = DvgFileList3.Columns[0].Name =
                DvgFileList4.Columns[0].Name = DvgFileList5.Columns[0].Name = "文件名";

            DvgFileList1.Columns[1].Name = DvgFileList2.Columns[1].Name = DvgFileList3.Columns[1].Name =
                DvgFileList4.Columns[1].Name = DvgFileList5.Columns[1].Name = "校验码";

            DvgFileList1.Columns[2].Name = DvgFileList2.Columns[2].Name = DvgFileList3.Columns[2].Name =
                DvgFileList4.Columns[2].Name = DvgFileList5.Columns[2].Name = "大小(M)";
        }

        /// <summary>
        /// Takes the import page's data; each null argument keeps the current field. Loading stops
        /// early when epsg fails StringCheck.IsNormalStr. It also stops, before IndexCreateDo and
        /// before the handlers are subscribed, when CheckDirCount rejects the folder list.
        /// </summary>
        public void SetData(List<PosInfo> pdt, List<string> pl, List<string> hl, List<string> hel, string fileList, CameraSetting cs, string epsg)
        {
            // Cleared first, so any early return below leaves an empty folder list rather than the
            // previous one. SetTabShow and CheckDirCount then see zero folders.
            DirList = new List<string>();

            if (null != pdt)
                _mPosDataTable = pdt;
            if (null != pl)
                _mPosList = pl;
            if (null != hl)
                _mHxList = hl;
            if (null != hel)
                _mHxErrorList = hel;
            if (null != fileList)
                _mFileList = fileList;
            if (null != cs)
                _mCameraSetting = cs;
            // An unusable EPSG value ends the load here, before DirList, DirPhotoList and the
            // three combos are rebuilt.
            if (!StringCheck.IsNormalStr(epsg)) return;
            _mEpsgNo = epsg;

            // The folder list is rebuilt from _mFileList. When fileList is null, that can still be
            // a path from an earlier load.
            DirList = ListDir.GetDirList(_mFileList); //影像文件夹;
            // A fresh dictionary drops the camera lists of any previous folder before
            // IndexCreateDo runs.
            DirPhotoList = new Dictionary<string, List<IndexFile>>();

            if (null != _mHxList)
            {
                // Both selection handlers return on index -1, so clearing and refilling the items
                // does not switch folders by itself.
                ComboBoxHx.Items.Clear();
                foreach (string aa in _mHxList)
                {
                    // DirectoryInfo.Name gives the last path segment. The combo therefore shows
                    // folder names while _mHxList keeps the full paths at the same index.
                    DirectoryInfo a = new DirectoryInfo(aa);
                    ComboBoxHx.Items.Add(a.Name);
                }
            }

            if (null != _mHxErrorList)
            {
                ComboBoxHxe.Items.Clear();
                foreach (string aa in _mHxErrorList)
                {
                    DirectoryInfo a = new DirectoryInfo(aa);
                    ComboBoxHxe.Items.Add(a.Name);
                }
            }

            if (null != _mPosList)
            {
                ComboBoxPosFile.Items.Clear();
                foreach (string aa in _mPosList)
                {
                    // FileInfo.Name keeps only the file name. ComboBoxPosFileSelectionChanged maps
                    // the index back to the full path in _mPosList.
                    FileInfo info = new FileInfo(aa);
                    ComboBoxPosFile.Items.Add(info.Name);
                }
            }
            // With fewer than four folders, or a folder count different from NowCameraPdChoose,
            // the load stops here. IndexCreateDo does not run and the tab and size handlers are
            // not subscribed.
            if (!CheckDirCount()) return;

            IndexCreateDo();

            // Subscribed once, however often SetData runs.
            Tab.DataContextChanged -= TabControlDataContextChanged;
            Tab.DataContextChanged += TabControlDataContextChanged;
            TextFileSize.TextChanged -= TextFileSizeTextChanged;
            TextFileSize.TextChanged += TextFileSizeTextChanged;
        }

        /// <summary>
        /// Switches the root to the chosen entry of _mHxErrorList and rebuilds the file lists.
        /// Unlike SetData, it calls IndexCreateDo without running CheckDirCount.
        /// </summary>
        private void ComboBoxHxeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index -1, meaning no selection (for example after Items.Clear), is ignored.
            if (ComboBoxHxe.SelectedIndex < 0) return;

            // The combo index is used directly, relying on SetData having added the items in the
            // same order as _mHxErrorList.
            _mFileList = _mHxErrorList[ComboBoxHxe.SelectedIndex];
            DirList = ListDir.GetDirList(_mFileList);
            IndexCreateDo();
        }

        /// <summary>
        /// Works like ComboBoxHxeSelectionChanged, but takes the new root from _mHxList.
        /// </summary>
        private void ComboBoxHxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBoxHx.SelectedIndex < 0) return;
            _mFileList = _mHxList[ComboBoxHx.SelectedIndex];
            DirList = ListDir.GetDirList(_mFileList);
            IndexCreateDo();
        }

        /// <summary>
        /// Loads the chosen POS file through PosFileOp.GetPosInfo, using the column layout and time
        /// unit from the camera setting. It then shows the records, shares them with the import
        /// page and reruns IndexCreateDo.
        /// </summary>
        private void ComboBoxPosFileSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The grid is cleared before the index check, so losing the selection also empties it.
            DgvPosList.Rows.Clear();

            if (ComboBoxPosFile.SelectedIndex < 0) return;
            // Without a column layout no file is parsed. The table becomes null, which leads to
            // the empty-file message below.
            if (null != _mCameraSetting.PosFileColumnSetting)
                _mPosDataTable = PosFileOp.GetPosInfo(_mCameraSetting.PosFileColumnSetting, _mPosList[ComboBoxPosFile.SelectedIndex], _mCameraSetting.PosTimeDanWei);
            else
                _mPosDataTable = null;
            if (null == _mPosDataTable)
            {
                InfoAuto.ProcessErrorDisp("控件", 3, "pos文件为空", "没有检索出pos信息！");
                return;
            }

            // Written back to PageImport so that the next PageLoaded, which reads
            // PageImport._mPosDataTable, uses the same records.
            _pW.PageImport._mPosDataTable = _mPosDataTable;
            SetPosList();
            // IndexCreateDo runs last, with the new table already in _mPosDataTable and shown in
            // the grid.
            IndexCreateDo();
        }

        /// <summary>
        /// Snaps thumb drags of the POS grid's vertical scrollbar up to the next multiple of 20.
        /// For example, NewValue 41 gives (60 / 20) * 20 = 60, 40 stays 40 and 0 stays 0. Other
        /// scroll kinds pass through unchanged.
        /// </summary>
        private void DgvPosListScroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation ==
                ScrollOrientation.VerticalScroll)
            {
                if (e.Type ==
                    ScrollEventType.ThumbPosition)
                {
                    int setP = ((e.NewValue + 19) / 20) * 20;
                    e.NewValue = setP;
                }

            }
        }

        /// <summary>
        /// A right-click on a data row of the POS grid opens a new four-item WPF context menu,
        /// built fresh on every click. Clicks on the header (row -1) and other mouse buttons do
        /// nothing.
        /// </summary>
        private void DgvPosListCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (e.RowIndex >= 0)
                {
                    ContextMenu lCms = new ContextMenu();
                    MenuItem lTsm1 = new MenuItem { Header = @"复制时间信息" };
                    MenuItem lTsm2 = new MenuItem { Header = @"复制X" };
                    MenuItem lTsm3 = new MenuItem { Header = @"复制Y" };
                    MenuItem lTsm4 = new MenuItem { Header = @"复制Z" };
                    //绑定单击事件
                    lTsm1.Click += MenuItemOnClick;
                    lTsm2.Click += MenuItemOnClick;
                    lTsm3.Click += MenuItemOnClick;
                    lTsm4.Click += MenuItemOnClick;
                    lCms.Items.Add(lTsm1);
                    lCms.Items.Add(lTsm2);
                    lCms.Items.Add(lTsm3);
                    lCms.Items.Add(lTsm4);
                    lCms.IsOpen = true; //开启菜单
                }
            }
        }

        /// <summary>
        /// Copies one column of the POS grid's current row to the clipboard: time is column 1, X
        /// column 2, Y column 3 and Z column 4. The row comes from DgvPosList.CurrentCell, not from
        /// the row passed to the mouse-down handler.
        /// </summary>
        private void MenuItemOnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem li = (MenuItem)sender;
                DataGridViewCell cell = DgvPosList.CurrentCell;
                // li.Header is an object, so a case matches only a string equal to a header set in
                // DgvPosListCellMouseDown. Renaming a header there needs the same change here.
                switch (li.Header)
                {
                    case "复制时间信息":
                        //复制到剪切板
                        Clipboard.SetText(DgvPosList.Rows[cell.RowIndex].Cells[1].Value.ToString());
                        break;

                    case "复制X":
                        //复制到剪切板
                        Clipboard.SetText(DgvPosList.Rows[cell.RowIndex].Cells[2].Value.ToString());
                        break;

                    case "复制Y":
                        //复制到剪切板
                        Clipboard.SetText(DgvPosList.Rows[cell.RowIndex].Cells[3].Value.ToString());
                        break;

                    case "复制Z":
                        //复制到剪切板
                        Clipboard.SetText(DgvPosList.Rows[cell.RowIndex].Cells[4].Value.ToString());
                        break;
                }
            }
            catch
            {
                // Invalid POS rows have no values in columns 1 to 4, so Value is null and ToString
                // throws. That case, a null CurrentCell or a clipboard failure all end here with
                // one message.
                InfoAuto.ProcessErrorDisp("PagePhoto", 3, "OnMenuItemClick", @"复制失败！");
            }
        }

        /// <summary>
        /// Fills the POS grid from _mPosDataTable, one row per record in list order. It also resets
        /// the navigation index that AddPos moves.
        /// </summary>
        private void SetPosList()
        {
            InitPosDgv();
            // A null or empty table leaves the freshly cleared grid empty and keeps the previous
            // _mPosValidCount.
            if (_mPosDataTable == null || _mPosDataTable.Count < 1) return;

            _mPosNowShowIndex = -1;
            _mPosIndex = "";
            // Rows.Add with a count creates every row in one call; the loop then fills them by
            // index.
            DgvPosList.Rows.Add(_mPosDataTable.Count);
            _mPosValidCount = 0;
            for (int i = 0; i < _mPosDataTable.Count; i++)
            {
                DgvPosList.Rows[i].Cells[0].Value = _mPosDataTable[i].Name;
                // Only valid records get time and coordinates. Invalid ones keep just the name and
                // are shown in grey text.
                if (_mPosDataTable[i].IsValid)
                {
                    DgvPosList.Rows[i].Cells[1].Value = _mPosDataTable[i].DateTime;
                    DgvPosList.Rows[i].Cells[2].Value = _mPosDataTable[i].X;
                    DgvPosList.Rows[i].Cells[3].Value = _mPosDataTable[i].Y;
                    DgvPosList.Rows[i].Cells[4].Value = _mPosDataTable[i].Z;
                    ++_mPosValidCount;
                }
                else
                    DgvPosList.Rows[i].DefaultCellStyle.ForeColor = System.Drawing.Color.Gray;

                // The row Tag keeps the name up to the first dot: 12345.jpg gives 12345 and
                // a.b.jpg gives a.
                DgvPosList.Rows[i].Tag = _mPosDataTable[i].Name.Split('.')[0];
            }
        }

        /// <summary>
        /// Moves the selected POS row one step down when upDown is positive, otherwise one step up,
        /// and scrolls so the row stays in view. From index -1 a step down lands on 0, and a step
        /// up from 0 stays at 0. An empty grid is left alone.
        /// </summary>
        private void AddPos(int upDown)
        {
            if (DgvPosList.Rows.Count > 0)
            {
                DgvPosList.ClearSelection();
                if (upDown > 0)
                {
                    if (_mPosNowShowIndex < 0)
                        _mPosNowShowIndex = 0;
                    else
                        ++_mPosNowShowIndex;
                }
                else
                {
                    if (_mPosNowShowIndex < 1)
                        _mPosNowShowIndex = 0;
                    else
                        --_mPosNowShowIndex;
                }
                // Clamps the index to the last row: with 50 rows, an index of 50 becomes 49.
                _mPosNowShowIndex = _mPosNowShowIndex > DgvPosList.Rows.Count - 1 ? DgvPosList.Rows.Count - 1 : _mPosNowShowIndex;
                DgvPosList.Rows[_mPosNowShowIndex].Cells[0].Selected = true;
                // When the row is above the visible window, scrolling puts it one below the top
                // where possible, keeping the row above it visible. Row 0 scrolls to 0.
                if (_mPosNowShowIndex < DgvPosList.FirstDisplayedScrollingRowIndex)
                {
                    DgvPosList.FirstDisplayedScrollingRowIndex = _mPosNowShowIndex < 1 ? 0 : _mPosNowShowIndex - 1;
                }
                // When the row is past the bottom of the visible window, the same scroll target is
                // used, which brings the row near the top.
                if (_mPosNowShowIndex > DgvPosList.FirstDisplayedScrollingRowIndex + DgvPosList.DisplayedRowCount(true))
                {
                    DgvPosList.FirstDisplayedScrollingRowIndex = _mPosNowShowIndex < 1 ? 0 : _mPosNowShowIndex - 1;
                }
            }
        }


        /// <summary>
        /// Lets the user pick the photo root by hand. A cancelled dialog leaves the page unchanged.
        /// </summary>
        private void BtnCameraFilesOnClick(object sender, RoutedEventArgs e)
        {
            VistaFolderBrowserDialog dlg = new VistaFolderBrowserDialog();
            if ((bool)dlg.ShowDialog())
            {
                TextPhotoPath.Text = dlg.SelectedPath;
                // The chosen photo folder replaces the one of the import step.
                _mFileList = dlg.SelectedPath;
                // The hand-picked folder list goes straight to IndexCreateDo without the
                // CheckDirCount test that SetData applies.
                DirList = ListDir.GetDirList(_mFileList);
                IndexCreateDo();
            }
        }

        private void NumberTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled discards the typed text, so input reaches the box only
            // when my.IsNumber accepts it.
            e.Handled = !my.IsNumber(e.Text);
        }

        #region 左边查看列表

        /// <summary>
        /// Refreshes the photo tabs after the file lists change. Parameters and the split thread
        /// are handled first, then tab labels, the consistency check and tab colours, in that
        /// order. The rename button follows the check's result.
        /// </summary>
        private void SetFileToDgv()
        {
            SetEparams();
            SplitThread.ChangeFileList.Abort();

            SetTabShow();
            FileNotMatch();
            SetTabColor();
            // Renaming is allowed only when the FileNotMatch call just above found nothing wrong.
            BtnReNameFiles.IsEnabled = !_mNotMatch;

            // When Tab2 is disabled (fewer than two folders) and no tab is checked, Tab1 is
            // checked so that one tab is marked.
            if (!Tab2.IsEnabled && Tab1.IsChecked == false && Tab2.IsChecked == false &&
                Tab3.IsChecked == false && Tab4.IsChecked == false &&
                Tab5.IsChecked == false)
                Tab1.IsChecked = true;
        }

        /// <summary>
        /// Labels and enables one tab per folder, up to five, using the last path segment as the
        /// text and the full path as the tooltip. Tabs without a folder are unchecked and disabled.
        /// Tabs are handled from 5 down to 1, so when several are checked, the lowest-numbered
        /// checked tab becomes Tab.SelectedIndex.
        /// </summary>
        private void SetTabShow()
        {
            bool isCheck;
            if (DirList.Count > 0)
            {
                if (DirList.Count > 4)
                {
                    // Splitting on backslash and taking the last part turns C:\photos\cam5 into
                    // cam5. A path ending in a backslash gives an empty label.
                    Tab5.Content = DirList[4].Split('\\')[DirList[4].Split('\\').Length - 1];
                    Tab5.IsEnabled = true;
                    Tab5.ToolTip = DirList[4];
                    isCheck = Tab5.IsChecked != null && (bool)Tab5.IsChecked;
                    if (isCheck)
                        Tab.SelectedIndex = 4;
                }
                else
                    Tab5.IsChecked = Tab5.IsEnabled = false;

                if (DirList.Count > 3)
                {
                    Tab4.Content = DirList[3].Split('\\')[DirList[3].Split('\\').Length - 1];
                    Tab4.IsEnabled = true;
                    Tab4.ToolTip = DirList[3];
                    isCheck = Tab4.IsChecked != null && (bool)Tab4.IsChecked;
                    if (isCheck)
                        Tab.SelectedIndex = 3;
                }
                else
                    Tab4.IsChecked = Tab4.IsEnabled = false;

                if (DirList.Count > 2)
                {
                    Tab3.Content = DirList[2].Split('\\')[DirList[2].Split('\\').Length - 1];
                    Tab3.IsEnabled = true;
                    Tab3.ToolTip = DirList[2];
                    isCheck = Tab3.IsChecked != null && (bool)Tab3.IsChecked;
                    if (isCheck)
                        Tab.SelectedIndex = 2;
                }
                else
                    Tab3.IsChecked = Tab3.IsEnabled = false;

                if (DirList.Count > 1)
                {
                    Tab2.Content = DirList[1].Split('\\')[DirList[1].Split('\\').Length - 1];
                    Tab2.IsEnabled = true;
                    Tab2.ToolTip = DirList[1];
                    isCheck = Tab2.IsChecked != null && (bool)Tab2.IsChecked;
                    if (isCheck)
                        Tab.SelectedIndex = 1;
                }
                else
                    Tab2.IsChecked = Tab2.IsEnabled = false;

                // Tab1 is always enabled once at least one folder exists.
                Tab1.Content = DirList[0].Split('\\')[DirList[0].Split('\\').Length - 1];
                Tab1.IsEnabled = true;
                Tab1.ToolTip = DirList[0];
                isCheck = Tab1.IsChecked != null && (bool)Tab1.IsChecked;
                if (isCheck)
                    Tab.SelectedIndex = 0;

                Tab.Visibility = System.Windows.Visibility.Visible;

            }
            else
            {
                // With no folders, every tab is unchecked and disabled, and the tab strip
                // collapses.
                Tab1.IsChecked = Tab1.IsEnabled = false;
                Tab2.IsChecked = Tab2.IsEnabled = false;
                Tab3.IsChecked = Tab3.IsEnabled = false;
                Tab4.IsChecked = Tab4.IsEnabled = false;
                Tab5.IsChecked = Tab5.IsEnabled = false;
                Tab.Visibility = System.Windows.Visibility.Collapsed;
            }

        }

        /// <summary>
        /// 检查文件是否有是否不一全
        /// </summary>
        private void FileNotMatch()
        {
            // Each check starts from false, so a later clean check re-enables renaming. Three
            // tests follow. Every configured camera name must have a list. Each non-empty camera
            // list must hold as many entries as the first camera's list. Each must contain an
            // entry keyed like the first camera's middle photo, whose name maps to the same
            // PhotoNameToType value.
            _mNotMatch = false;
            // Without a camera setting nothing is checked and the flag stays false.
            if (_mCameraSetting == null) return;
            List<IndexFile> kk;
            // Missing cameras are searched for only when there are fewer lists than PhotoTypes.
            // Each absent name gets its own message.
            if (DirPhotoList.Count < _mCameraSetting.PhotoTypes)
            {
                foreach (string aa in _mCameraSetting.PhotoNames)
                {
                    if (!DirPhotoList.TryGetValue(aa, out kk))
                    {
                        InfoAuto.ProcessErrorDisp("控件", 0, "文件不完整", $"目录：{_mFileList}中没有找到{aa}文件,请手动处理！");
                        _mNotMatch = true;
                    }

                }
            }

            // With no lists at all, the check ends after any missing-camera messages.
            if (DirPhotoList.Count == 0) return;
            int oc = DirPhotoList[_mCameraSetting.PhotoNames[0]].Count;
            if (oc > 0)
            {
                // The key is the middle entry's SmallIndex when DefaultPhotoType is 0, otherwise
                // its Index, compared as text. With 7 entries, the middle one is element 3 (7 /
                // 2).
                string kce = _mCameraSetting.DefaultPhotoType == 0
                    ? DirPhotoList[_mCameraSetting.PhotoNames[0]][oc / 2].SmallIndex.ToString()
                    : DirPhotoList[_mCameraSetting.PhotoNames[0]][oc / 2].Index.ToString();
                // Find returns the first entry with that key, which can be earlier than the middle
                // entry if keys repeat.
                IndexFile i1 = DirPhotoList[_mCameraSetting.PhotoNames[0]].Find(p => string.Equals
                    (_mCameraSetting.DefaultPhotoType == 0 ? p.SmallIndex.ToString() : p.Index.ToString(),
                        kce));
                foreach (string aa in _mCameraSetting.PhotoNames.Where(aa => DirPhotoList[aa].Count > 0))
                {
                    // A count that differs from the first camera's marks a mismatch, but the loop
                    // goes on, so every camera is still checked.
                    if (DirPhotoList[aa].Count != oc)
                        _mNotMatch = true;
                    IndexFile i2 = DirPhotoList[aa].Find(p =>
                    {
                        return (_mCameraSetting.DefaultPhotoType == 0
                            ? p.SmallIndex.ToString()
                            : p.Index.ToString()) == kce;
                    });
                    // Both lists must hold an entry with the key, and PhotoNameToType must give
                    // the same value for both names. A missing entry on either side also counts as
                    // a mismatch.
                    if (!ReferenceEquals(i1, null) && !ReferenceEquals(i2, null))
                    {
                        if (_mCameraSetting.PhotoNameToType(i1.Name) !=
                            _mCameraSetting.PhotoNameToType(i2.Name))
                            _mNotMatch = true;
                    }
                    else
                        _mNotMatch = true;
                }
                // A single summary message follows, however many mismatches were found.
                if (_mNotMatch)
                    InfoAuto.ProcessErrorDisp("控件", 0, "文件不完整", $"目录：{_mFileList}中有些文件数据不一全,请手动处理！ 本次会阻止继续操作以避免错误。");
            }
            else
            {
                // An empty first-camera list is itself a mismatch and blocks renaming.
                _mNotMatch = true;
                InfoAuto.ProcessErrorDisp("控件", 0, "文件错误", $"目录：{_mFileList}中没有找到文件,请检查或手动选择图片对应的目录页签 本次会阻止继续操作以避免错误。");
            }
        }

        /// <summary>
        /// 目录页签字体颜色判断
        /// </summary>
        private void SetTabColor()
        {
            // Tabs are matched to a camera's folder by comparing each tab's tooltip, the full path
            // set in SetTabShow, with the DirList entry equal to the Path of that camera's first
            // entry. Matching tabs get red text.
            if (DirList.Count > 0 && _mCameraSetting != null)
            {
                foreach (string aa in _mCameraSetting.PhotoNames)
                {
                    if (DirList.Contains(DirPhotoList[aa][0].Path))
                    {
                        string path = DirList[DirList.IndexOf(DirPhotoList[aa][0].Path)];
                        if (DirPhotoList[aa].Count == 0)
                        {
                            if (Tab1.ToolTip.ToString() == path)
                                Tab1.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(240, 200, 0, 0));
                            if (Tab2.ToolTip.ToString() == path)
                                Tab2.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(240, 200, 0, 0));
                            if (Tab3.ToolTip.ToString() == path)
                                Tab3.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(240, 200, 0, 0));
                            if (Tab4.ToolTip.ToString() == path)
                                Tab4.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(240, 200, 0, 0));
                            if (Tab5.ToolTip.ToString() == path)
                                Tab5.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(240, 200, 0, 0));
                        }
                    }
                }
            }
        }
        #endregion

        #region 右键菜单

        /// <summary>
        /// Applies the file-grid context menu to row _mDgvF1 of _mSelectDgv. Each choice rewrites
        /// the row's cell-0 Tag, a name stem. It then either rebuilds the pairing with
        /// PhotoAddIndex or refreshes only that row through PhotoNoIndex. A right-click handler and
        /// DgvCmsHidden must already have stored the grid, row and folder.
        /// </summary>
        private void FileMenuItemOnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                MenuItem li = (MenuItem)sender;
                switch (li.Header)
                {
                    case "转正":
                        // Setting the first camera name recomputes the paired names for this row
                        // and every pair after it.
                        _mSelectDgv.Rows[_mDgvF1].Cells[0].Tag = _mCameraSetting.PhotoNames[0];
                        PhotoAddIndex();
                        break;
                    case "左正":
                        // Left, right and back use PhotoNames[2], [3] and [1] respectively, and
                        // only the single row is refreshed.
                        _mSelectDgv.Rows[_mDgvF1].Cells[0].Tag = _mCameraSetting.PhotoNames[2];
                        PhotoNoIndex();
                        break;
                    case "右正":
                        _mSelectDgv.Rows[_mDgvF1].Cells[0].Tag = _mCameraSetting.PhotoNames[3];
                        PhotoNoIndex();
                        break;
                    case "后正":
                        _mSelectDgv.Rows[_mDgvF1].Cells[0].Tag = _mCameraSetting.PhotoNames[1];
                        PhotoNoIndex();
                        break;
                    case "无索引":
                        // Removes every ZM in the stem, so ZMabc becomes abc.
                        _mSelectDgv.Rows[_mDgvF1].Cells[0].Tag =
                            _mSelectDgv.Rows[_mDgvF1].Cells[0].Tag.ToString().Replace("ZM", "");
                        PhotoNoIndex();
                        break;
                    case "有索引":
                        // Any ZM is stripped before the prefix is added, so it appears once: abc
                        // and ZMabc both become ZMabc.
                        _mSelectDgv.Rows[_mDgvF1].Cells[0].Tag =
                        $"ZM{_mSelectDgv.Rows[_mDgvF1].Cells[0].Tag.ToString().Replace("ZM", "")}";
                        PhotoNoIndex();
                        // Compares the character at position 1 of the new tag with PhotoNames[1].
                        // A match, together with DefaultPhotoType above -1, recomputes the pairs
                        // at once; otherwise the user is asked first.
                        if (Equals(_mSelectDgv.Rows[_mDgvF1].Cells[0].Tag.ToString().Substring(1, 1), _mCameraSetting.PhotoNames[1]) && _mCameraSetting.DefaultPhotoType > -1)
                            PhotoAddIndex();
                        else
                        {
                            // The question is queued to the thread pool and marshalled back with
                            // Dispatcher.Invoke, so the dialog opens after this click handler has
                            // returned. Answering Yes runs PhotoAddIndex on the UI thread.
                            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(delegate
                           {
                               Dispatcher.Invoke(new InfoReturn(delegate
                                   {
                                       InfoBox lInfoBox = new InfoBox(0, $@"本是{_mCameraSetting.PhotoNames[1]}影像把转正后，重新计算缩影图索引。");
                                       if (lInfoBox.ShowDialog() == HostShare.GUI.InfoBoxResult.Yes)
                                       {
                                           PhotoAddIndex();
                                       }
                                   })
                               );
                           }));
                        }
                        break;
                }
            }
            catch (Exception myError)
            {
                // Any failure, such as a null Tag or an index out of range, is shown with the full
                // exception text.
                InfoAuto.ProcessErrorDisp("控件Tab", 0, "右键菜单操作错误", myError.ToString());
            }
        }

        /// <summary>
        /// 不计入索引计算
        /// </summary>
        private void PhotoNoIndex()
        {
            // Rebuilds DirPhotoList from the folder and reruns FileNotMatch before the row itself
            // is touched.
            SetPhotoListPoint(_mDgvF1, 1);

            // The row must still exist after the rebuild.
            if (_mSelectDgv.Rows.Count <= _mDgvF1) return;
            // The cell text becomes folder\stem, built from _mSelectDirName and the new tag.
            _mSelectDgv.Rows[_mDgvF1].Cells[0].Value = $"{_mSelectDirName}\\{_mSelectDgv.Rows[_mDgvF1].Cells[0].Tag}";
            // The row Tag is stored as a string. When the character at position 2 of the stem
            // equals PhotoNames[1], it is the absolute value of IndexCal.GetVal of the old row Tag
            // plus 90; otherwise it is 0.
            _mSelectDgv.Rows[_mDgvF1].Tag = $"{((_mSelectDgv.Rows[_mDgvF1].Cells[0].Tag.ToString().Substring(2, 1)) == _mCameraSetting.PhotoNames[1] ? Math.Abs(IndexCal.GetVal(Convert.ToInt32(_mSelectDgv.Rows[_mDgvF1].Tag.ToString())) + 90) : 0)}";
            _mSelectDgv.ClearSelection();
        }

        private void PhotoAddIndex()
        {
            // Full name of the clicked row, built before the swap below changes any tags. It
            // becomes the text of the temporary row.
            string unknownFileName = $"{_mSelectDirName}\\{_mSelectDgv.Rows[_mDgvF1].Cells[0].Tag}";
            // Subfolders of the selected folder are kept in _mDir. The file count of the first one
            // must match the grid.
            _mDir = new DirectoryInfo(_mSelectDirName).GetDirectories();
            // Pairing needs an even layout. With no subfolder, an odd row count falls back to
            // PhotoNoIndex: 9 rows fall back and 10 rows continue. With a subfolder, the row count
            // must equal the first subfolder's file count: 10 rows with 10 files continue, 10 rows
            // with 9 files fall back.
            if ((_mDir.Length < 1 && (_mSelectDgv.Rows.Count % 2) == 1) || (_mDir.Length >= 1 && ((_mSelectDgv.Rows.Count + _mDir[0].GetFiles().Length) % 2 == 1 || _mSelectDgv.Rows.Count != _mDir[0].GetFiles().Length)))
            {
                PhotoNoIndex();
                return;
            }

            // Unless the clicked row is last, its stem is swapped with the next row's through a
            // temporary last row. With A at _mDgvF1 and B below it, the temporary row takes A, the
            // clicked row takes B, the next row takes A, and the temporary row is removed.
            if (_mSelectDgv.Rows[_mDgvF1].Cells[0].RowIndex != _mSelectDgv.Rows.Count - 1)
            {
                _mSelectDgv.Rows.Insert(_mSelectDgv.Rows.Count, unknownFileName, "", "");
                _mSelectDgv.Rows[_mSelectDgv.Rows.Count - 1].Cells[0].Tag = _mSelectDgv.Rows[_mDgvF1].Cells[0].Tag;
                _mSelectDgv.Rows[_mSelectDgv.Rows.Count - 1].Tag = 0;
                _mSelectDgv.Rows[_mDgvF1].Cells[0].Tag = _mSelectDgv.Rows[_mDgvF1 + 1].Cells[0].Tag;
                _mSelectDgv.Rows[_mDgvF1 + 1].Cells[0].Tag = _mSelectDgv.Rows[_mSelectDgv.Rows.Count - 1].Cells[0].Tag;
                _mSelectDgv.Rows[_mSelectDgv.Rows.Count - 1].Cells[0].Tag = null;
                _mSelectDgv.Rows.RemoveAt(_mSelectDgv.Rows.Count - 1);
            }

            // DirPhotoList is rebuilt from the folder with the swapped tags before the pair names
            // are computed.
            SetPhotoListPoint(_mDgvF1, 2);

            if (_mSelectDgv.Rows.Count <= _mDgvF1) return;
            // Stem of the clicked row after the rebuild. Its character at position 1 picks the
            // naming rule below.
            string photoIndex = (string)_mSelectDgv.Rows[_mDgvF1].Cells[0].Tag;

            // Walks row pairs (i, i+1) from the clicked row to the end. It stops as soon as either
            // row is beyond the first camera's list.
            for (int i = _mDgvF1; i <= _mSelectDgv.Rows.Count - 1; i = i + 2)
            {
                int int1 = i;
                int int2 = int1 + 1;
                if (int1 > DirPhotoList[_mCameraSetting.PhotoNames[0]].Count - 1 ||
                    int2 > DirPhotoList[_mCameraSetting.PhotoNames[0]].Count - 1) break;
                // The base value comes from the first camera's entry at the same position, through
                // IndexCal.GetVal of its SmallIndex.
                int nowIndex = IndexCal
                    .GetVal(Convert.ToInt32(DirPhotoList[_mCameraSetting.PhotoNames[0]][int1].SmallIndex));

                // When the stem's character at position 1 is PhotoNames[2], the pair gets base+270
                // and base+360; otherwise base+180 and base+90. If GetVal gives 10, the left rule
                // names the rows from PhotoNewSno(280) and PhotoNewSno(370), that is 00019720.jpg
                // and 00019630.jpg. The other rule uses 190 and 100, that is 00019810.jpg and
                // 00019900.jpg.
                if (photoIndex.Substring(1, 1) == _mCameraSetting.PhotoNames[2])
                {
                    nowIndex = nowIndex + 90;
                    string newname = PhotoNewSno(nowIndex + 90 * 2);
                    // The first row of each pair gets the PhotoNames[0] prefix and the second row
                    // the PhotoNames[1] prefix.
                    _mSelectDgv.Rows[int1].Cells[0].Tag = $"{_mCameraSetting.PhotoNames[0]}{newname}";
                    newname = PhotoNewSno(nowIndex + 90 * 3);
                    _mSelectDgv.Rows[int2].Cells[0].Tag = $"{_mCameraSetting.PhotoNames[1]}{newname}";
                }
                else
                {
                    nowIndex = nowIndex + 90;
                    string newname = PhotoNewSno(nowIndex + 90 * 1);
                    _mSelectDgv.Rows[int1].Cells[0].Tag = $"{_mCameraSetting.PhotoNames[0]}{newname}";
                    newname = PhotoNewSno(nowIndex + 90 * 0);
                    _mSelectDgv.Rows[int2].Cells[0].Tag = $"{_mCameraSetting.PhotoNames[1]}{newname}";
                }

                // Rows are updated only when the two new stems differ, which holds while
                // PhotoNames[0] and PhotoNames[1] differ. Each row then shows folder\stem and
                // stores the absolute value of GetVal of the number read from position 2 of its
                // stem, plus 90.
                if (!string.Equals((string)_mSelectDgv.Rows[int1].Cells[0].Tag,
                    _mSelectDgv.Rows[int2].Cells[0].Tag))
                {
                    _mSelectDgv.Rows[int1].Cells[0]
                        .Value = $"{_mSelectDirName}\\{_mSelectDgv.Rows[int1].Cells[0].Tag}";
                    _mSelectDgv.Rows[int1].Tag = Math.Abs(IndexCal.GetVal(Convert.ToInt32(_mSelectDgv.Rows[int1].Cells[0].Tag.ToString().Substring(2))) + 90);
                    _mSelectDgv.Rows[int2].Cells[0]
                        .Value = $"{_mSelectDirName}\\{_mSelectDgv.Rows[int2].Cells[0].Tag}";
                    _mSelectDgv.Rows[int2].Tag = Math.Abs(IndexCal.GetVal(Convert.ToInt32(_mSelectDgv.Rows[int2].Cells[0].Tag.ToString().Substring(2))) + 90);
                }

            }

            _mSelectDgv.ClearSelection();
        }

        private void SetPhotoListPoint(int beginIndex, int addCount)
        {
            // Rebuilds DirPhotoList entries from the selected folder by pairing the i-th file of
            // the folder listing with grid row i, reading the camera from that row's cell-0 Tag.
            // Subfolders are skipped without advancing i. Only the 不计索引 key is removed first;
            // entries for camera keys are appended to any lists already present.
            DirectoryInfo dirA = new DirectoryInfo(_mSelectDirName);
            FileSystemInfo[] dir = dirA.GetFileSystemInfos();

            int i = 0;
            // ZM-marked rows are gathered afresh under 不计索引 on every call.
            if (DirPhotoList.ContainsKey("不计索引")) DirPhotoList.Remove("不计索引");
            foreach (FileSystemInfo file in dir)
            {
                if (file is DirectoryInfo)
                {

                }
                else
                {
                    IndexFile newIndexFile = new IndexFile();
                    // The camera character is read at position 3 for stems starting with ZM, and
                    // at position 1 otherwise.
                    string thisF = ((string)_mSelectDgv.Rows[i].Cells[0].Tag).Substring(0, 2) == "ZM"
                        ? ((string)_mSelectDgv.Rows[i].Cells[0].Tag).Substring(3, 1)
                        : ((string)_mSelectDgv.Rows[i].Cells[0].Tag).Substring(1, 1);
                    switch (thisF)
                    {
                        // The four camera cases build the entry identically and differ only in the
                        // key used. Any other character just advances i, leaving that file out of
                        // DirPhotoList.
                        case "上":
                            // ZM stems become main-index entries and go to 不计索引 instead of the
                            // camera's own list.
                            newIndexFile.IsMainIndex = ((string)_mSelectDgv.Rows[i].Cells[0].Tag).Substring(0, 2) == "ZM";
                            newIndexFile.Path = file.FullName;
                            // Index is 0 for the PhotoNames[0] camera and 1 for any other.
                            newIndexFile.Index = thisF == _mCameraSetting.PhotoNames[0] ? 0 : 1;
                            // The row Tag is unboxed as int here, so it must hold a boxed int, not
                            // a string.
                            newIndexFile.SmallIndex = (int)_mSelectDgv.Rows[i].Tag;
                            if (newIndexFile.IsMainIndex)
                            {
                                if (!DirPhotoList.ContainsKey("不计索引"))
                                    DirPhotoList.Add("不计索引", new List<IndexFile>());
                                DirPhotoList["不计索引"].Add(newIndexFile);
                            }
                            else
                            {
                                if (!DirPhotoList.ContainsKey(thisF))
                                    DirPhotoList.Add(thisF, new List<IndexFile>());
                                DirPhotoList[thisF].Add(newIndexFile);
                            }
                            // The row then shows the real file path, with a fixed height of 25,
                            // the step the photo-grid scroll handlers snap to.
                            _mSelectDgv.Rows[i].Cells[0].Value = file.FullName;
                            _mSelectDgv.Columns[0].HeaderText = @"文件名";
                            _mSelectDgv.Rows[i].Height = 25;
                            ++i;
                            break;
                        case "下":
                            newIndexFile.IsMainIndex = ((string)_mSelectDgv.Rows[i].Cells[0].Tag).Substring(0, 2) == "ZM";
                            newIndexFile.Path = file.FullName;
                            newIndexFile.Index = thisF == _mCameraSetting.PhotoNames[0] ? 0 : 1;
                            newIndexFile.SmallIndex = (int)_mSelectDgv.Rows[i].Tag;
                            if (newIndexFile.IsMainIndex)
                            {
                                if (!DirPhotoList.ContainsKey("不计索引"))
                                    DirPhotoList.Add("不计索引", new List<IndexFile>());
                                DirPhotoList["不计索引"].Add(newIndexFile);
                            }
                            else
                            {
                                if (!DirPhotoList.ContainsKey(thisF))
                                    DirPhotoList.Add(thisF, new List<IndexFile>());
                                DirPhotoList[thisF].Add(newIndexFile);
                            }
                            _mSelectDgv.Rows[i].Cells[0].Value = file.FullName;
                            _mSelectDgv.Columns[0].HeaderText = @"文件名";
                            _mSelectDgv.Rows[i].Height = 25;
                            ++i;
                            break;
                        case "左":
                            newIndexFile.IsMainIndex = ((string)_mSelectDgv.Rows[i].Cells[0].Tag).Substring(0, 2) == "ZM";
                            newIndexFile.Path = file.FullName;
                            newIndexFile.Index = thisF == _mCameraSetting.PhotoNames[0] ? 0 : 1;
                            newIndexFile.SmallIndex = (int)_mSelectDgv.Rows[i].Tag;
                            if (newIndexFile.IsMainIndex)
                            {
                                if (!DirPhotoList.ContainsKey("不计索引"))
                                    DirPhotoList.Add("不计索引", new List<IndexFile>());
                                DirPhotoList["不计索引"].Add(newIndexFile);
                            }
                            else
                            {
                                if (!DirPhotoList.ContainsKey(thisF))
                                    DirPhotoList.Add(thisF, new List<IndexFile>());
                                DirPhotoList[thisF].Add(newIndexFile);
                            }
                            _mSelectDgv.Rows[i].Cells[0].Value = file.FullName;
                            _mSelectDgv.Columns[0].HeaderText = @"文件名";
                            _mSelectDgv.Rows[i].Height = 25;
                            ++i;
                            break;
                        case "右":
                            newIndexFile.IsMainIndex = ((string)_mSelectDgv.Rows[i].Cells[0].Tag).Substring(0, 2) == "ZM";
                            newIndexFile.Path = file.FullName;
                            newIndexFile.Index = thisF == _mCameraSetting.PhotoNames[0] ? 0 : 1;
                            newIndexFile.SmallIndex = (int)_mSelectDgv.Rows[i].Tag;
                            if (newIndexFile.IsMainIndex)
                            {
                                if (!DirPhotoList.ContainsKey("不计索引"))
                                    DirPhotoList.Add("不计索引", new List<IndexFile>());
                                DirPhotoList["不计索引"].Add(newIndexFile);
                            }
                            else
                            {
                                if (!DirPhotoList.ContainsKey(thisF))
                                    DirPhotoList.Add(thisF, new List<IndexFile>());
                                DirPhotoList[thisF].Add(newIndexFile);
                            }
                            _mSelectDgv.Rows[i].Cells[0].Value = file.FullName;
                            _mSelectDgv.Columns[0].HeaderText = @"文件名";
                            _mSelectDgv.Rows[i].Height = 25;
                            ++i;
                            break;
                        default:
                            ++i;
                            break;
                    }
                }
            }

            // Re-checks consistency so that _mNotMatch follows the rebuilt lists.
            FileNotMatch();
        }

        private void ThisDgvRefresh()
        {
            // Restores the default colours of the grid chosen by _mDgvSelectIndex[0] (1 to 5):
            // background and grid lines of _mSelectDgv, and the text of cell 0 in the rows at
            // _mDgvSelectIndex[1] and [2]. Each case runs through Dispatcher.Invoke, so it can be
            // called from a worker thread. Any other value does nothing.
            switch (_mDgvSelectIndex[0])
            {
                case 1:
                    Dispatcher.Invoke(new InfoReturn(delegate
                    {
                        _mSelectDgv.BackgroundColor = _mDefaultBgColor;
                        _mSelectDgv.GridColor = _mDefaultBgColor;
                        DvgFileList1.Rows[_mDgvSelectIndex[1]].Cells[0].Style.ForeColor =
                            _mDefaultColor;
                        DvgFileList1.Rows[_mDgvSelectIndex[2]].Cells[0].Style.ForeColor =
                            _mDefaultColor;
                    }));
                    break;

                case 2:
                    Dispatcher.Invoke(new InfoReturn(delegate
                   {
                       _mSelectDgv.BackgroundColor = _mDefaultBgColor;
                       _mSelectDgv.GridColor = _mDefaultBgColor;
                       DvgFileList2.Rows[_mDgvSelectIndex[1]].Cells[0].Style.ForeColor =
                            _mDefaultColor;
                       DvgFileList2.Rows[_mDgvSelectIndex[2]].Cells[0].Style.ForeColor =
                            _mDefaultColor;
                   }));
                    break;

                case 3:
                    Dispatcher.Invoke(new InfoReturn(delegate
                    {

                        _mSelectDgv.BackgroundColor = _mDefaultBgColor;
                        _mSelectDgv.GridColor = _mDefaultBgColor;
                        DvgFileList3.Rows[_mDgvSelectIndex[1]].Cells[0].Style.ForeColor =
                            _mDefaultColor;
                        DvgFileList3.Rows[_mDgvSelectIndex[2]].Cells[0].Style.ForeColor =
                            _mDefaultColor;
                    }));
                    break;

                case 4:
                    Dispatcher.Invoke(new InfoReturn(delegate
                    {
                        _mSelectDgv.BackgroundColor = _mDefaultBgColor;
                        _mSelectDgv.GridColor = _mDefaultBgColor;
                        DvgFileList4.Rows[_mDgvSelectIndex[1]].Cells[0].Style.ForeColor =
                            _mDefaultColor;
                        DvgFileList4.Rows[_mDgvSelectIndex[2]].Cells[0].Style.ForeColor =
                            _mDefaultColor;
                    }));
                    break;

                case 5:
                    Dispatcher.Invoke(new InfoReturn(delegate
                    {
                        _mSelectDgv.BackgroundColor = _mDefaultBgColor;
                        _mSelectDgv.GridColor = _mDefaultBgColor;
                        DvgFileList5.Rows[_mDgvSelectIndex[1]].Cells[0].Style.ForeColor =
                            _mDefaultColor;
                        DvgFileList5.Rows[_mDgvSelectIndex[2]].Cells[0].Style.ForeColor =
                            _mDefaultColor;
                    }));
                    break;

                default:
                    break;
            }
        }
        #endregion

        #region 重命名批处理函数

        /// <summary>
        /// Builds a fresh list of IndexFile copies from DirPhotoList, camera by camera in
        /// PhotoNames order, adding the type, POS index and new file name. With createNow the new
        /// index comes from IndexCal.CreateNewIndex; otherwise the stored NewIndex is kept. The
        /// source entries are not changed.
        /// </summary>
        public List<IndexFile> CreateIndex(bool createNow)
        {
            // Returns null, not an empty list, when there is no camera setting or name list.
            // Cameras without a list are skipped.
            if (_mCameraSetting?.PhotoNames == null) return null;
            List<IndexFile> r = new List<IndexFile>();
            foreach (string iTemp in _mCameraSetting.PhotoNames)
            {
                if (DirPhotoList.TryGetValue(iTemp, out List<IndexFile> fileinfo))
                {
                    foreach (var t in fileinfo)
                    {
                        string nameToType = ListDir.NameToType(t.Name, _mCameraNamePairs);
                        IndexFile indexFile = new IndexFile();
                        indexFile.Path = t.Path;
                        indexFile.Name = t.Name;
                        indexFile.Isng = t.Isng;
                        indexFile.Ischeck = t.Ischeck;
                        indexFile.CheckVal = t.CheckVal;
                        indexFile.ThisIndex = t.ThisIndex;
                        indexFile.Index = t.Index;
                        indexFile.SmallIndex = t.SmallIndex;

                        // An empty ThisType falls back to the type derived from the name with
                        // _mCameraNamePairs.
                        indexFile.ThisType = string.IsNullOrEmpty(t.ThisType) ? nameToType : t.ThisType;
                        // POS record index looked up by file name through the camera setting.
                        indexFile.PosFileIndex = _mCameraSetting.GetPosIndex(t.Name);
                        if (createNow)
                            indexFile.NewIndex = IndexCal.CreateNewIndex(indexFile.ThisType, indexFile.Index,
                                indexFile.SmallIndex, indexFile.ThisIndex, _mCameraSetting.DefaultPhotoType);
                        else
                            indexFile.NewIndex = t.NewIndex;

                        // NewName keeps the last five characters after left-padding with zeros.
                        // NewIndex 42 gives 00042 plus the PhotoType extension; 123456 gives
                        // 23456.
                        string newIndex = @"00000" + indexFile.NewIndex;
                        indexFile.NewName = newIndex.Substring(newIndex.Length - 5, 5) + @"." +
                                            _mCameraSetting.PhotoType;
                        r.Add(indexFile);
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Accepts the folder list only when it holds at least four folders and, if a camera
        /// setting exists, exactly NowCameraPdChoose folders. With 5 folders and NowCameraPdChoose
        /// 5 it passes; with NowCameraPdChoose 4 it fails. Both failures show the same message.
        /// </summary>
        private bool CheckDirCount()
        {
            if (DirList.Count < 4)
            {
                InfoAuto.ProcessErrorDisp("影像文件夹", 0, "错误提示", "影像文件夹不合格，目录不正确");
                return false;
            }

            if (_mCameraSetting == null) return true;
            if (DirList.Count != _mCameraSetting.NowCameraPdChoose)
            {
                InfoAuto.ProcessErrorDisp("影像文件夹", 0, "错误提示", "影像文件夹不合格，目录不正确");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts the first rename pass. It resets the main window's step check boxes and status,
        /// writes a summary of the chosen operation into PageProject, and refuses to run while
        /// _mNotMatch is set. The work runs on the thread pool. For each photo with one partner in
        /// every other camera, it finds the POS record, computes the orientation and new position,
        /// and finally writes all results to a new POS file.
        /// </summary>
        private void BtnReNameFilesOnClick(object sender, RoutedEventArgs e)
        {
            _pW.PageImport.IsInit = true;
            _pW.IsApp.IsChecked = false;
            _pW.IsInit.IsChecked = false;
            _pW.IsInitK.IsChecked = false;
            _pW.IsStartpoint.IsChecked = false;
            _pW.ToIndex.IsChecked = false;

            _pW.PageDo.TamStatus.Text = "无";
            _pW.PageProject.Isng = true;
            _pW.PageProject.Text11.Text = "执行时间：" + System.DateTime.Now;
            // Fixed summary naming each possible operation and whether this run performs it. Only
            // the image and POS naming step is marked True.
            _pW.PageProject.Text13.Text = "执行操作：" + "执行同步操作 = False" + " " + "执行执行修改影像及pos对应命名操作 = True" + " " + "执行校验与修改校验码 = False" + " " + "执行依据修改后的校验码重新归类并重新命名 = False" + " " + "执行旋转90度最近模式 = False" + " " + "执行转正 = False" + " " + "执行还原文件名 = False";

            // A mismatched folder set turns the project text and progress bar red and is reported
            // through both InfoAuto.ProcessErrorDisp and ProcessErrorType before returning.
            if (_mNotMatch)
            {
                _pW.PageProject.Text2.Text = "影像文件错误";
                _pW.PageProject.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                PBarReName.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                PBarReName.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 0, 0));
                InfoAuto.ProcessErrorDisp("控件 btn_rename", 0, @"执行修改影像及pos对应命名", @"影像文件夹中文件不一致，有可能出现影像或pos残缺情况！");
                InfoAuto.ProcessErrorType("PagePhotoerro", "btnRenameFiles_Click", "执行修改影像及pos对应命名", "影像文件夹中文件不一致，有可能出现影像或pos残缺情况！");
                return;
            }

            if (_mReNameThread != null)
            {
                if (_mReNameThread.IsAlive)
                    _mReNameThread.Abort();
            }

            _mReNameThread?.Abort();

            // The progress maximum is the total row count of the five photo grids, while the
            // counter below advances once per DirPhotoList entry.
            double range = DvgFileList1.Rows.Count + DvgFileList2.Rows.Count +
                           DvgFileList3.Rows.Count + DvgFileList4.Rows.Count + DvgFileList5.Rows.Count;

            // Work runs on a thread-pool thread. Every access to the WPF and hosted WinForms
            // controls goes through Dispatcher.Invoke, because those controls belong to the UI
            // thread.
            System.Threading.ThreadPool.QueueUserWorkItem
             (new System.Threading.WaitCallback(delegate
               {
                   Dispatcher.Invoke(new InfoReturn(delegate
                    {
                        PBarReName.Visibility = System.Windows.Visibility.Visible;
                        BtnReNameFiles.Visibility = System.Windows.Visibility.Collapsed;

                        PBarReName.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 120, 215));
                        PBarReName.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 0, 120, 215));
                    }));
                   try
                   {
                       // IsRenameing stays true while the loop runs, so other code can tell that
                       // renaming is in progress.
                       IsRenameing = true;
                       int nowPPcount = 0;
                       List<IndexFile> reList = new List<IndexFile>();
                       string zhengName = _mCameraSetting.PhotoNames[0];
                       // The first camera's list is the reference for every POS lookup and for the
                       // final count check.
                       List<IndexFile> zhengList = DirPhotoList[_mCameraSetting.PhotoNames[0]];
                       bool kbeg = true;
                       bool jumpNoPos = PosFileOp.IfExistsJumpNoPos(_mPosDataTable, zhengList);
                       foreach (string dpname in _mCameraSetting.PhotoNames)
                       {
                           if (DirPhotoList.ContainsKey(dpname))
                           {
                               List<IndexFile> lookList;

                               for (int j = 0; j < DirPhotoList[dpname].Count; j++)
                               {
                                   int thisIndex = DirPhotoList[dpname][j].ThisIndex;
                                   // Collects entries in all other cameras that have the same
                                   // ThisIndex.
                                   lookList = _mCameraSetting.PhotoNames.Where(aa => aa != dpname).SelectMany(aa => DirPhotoList[aa].Where(p => p.ThisIndex == thisIndex)).ToList();

                                   // A photo is processed only when there is exactly one match per
                                   // other camera, for example 3 matches when PhotoTypes is 4.
                                   // Photos without a full set are skipped silently but still
                                   // count toward progress.
                                   if (lookList.Count == (_mCameraSetting.PhotoTypes - 1))
                                   {
                                       IndexFile thisItem = DirPhotoList[dpname][j];
                                       string thisType = thisItem.ThisType;
                                       // POS lookup by time point, using the first camera's list
                                       // and the SearchPosInfoWithConfim option. A null result
                                       // stops the whole pass with a message naming the camera,
                                       // and no file is written.
                                       PosInfo myPosTemp = PosFileOp.GetPositionInfoByTimePoint(thisItem, _mPosDataTable, zhengList, _mCameraSetting.SearchPosInfoWithConfim);
                                       int fromPosFileIndex = -1;
                                       if (ReferenceEquals(null, myPosTemp))
                                       {
                                           InfoAuto.ProcessErrorDisp("PagePhoto", 0, "PagePhoto.CreateIndex", $"文件名：{dpname}，请查看目录中的pos文件是否和{thisType}影像spo或pos命名后5位是否相同,如不能排除，则选择手动选择pos文件！");
                                           return;
                                       }

                                       if (myPosTemp.IsValid)
                                       {
                                           // The orientation comes from the record's G value. The
                                           // out flags rv and hv are recorded below as R0/R1 and
                                           // H0/H1.
                                           PhotoRotate lCameraOrientation = new PhotoRotate(_mCameraSetting,
                                               thisItem.IsMainIndex, jumpNoPos,
                                               myPosTemp.G, out bool rv, out bool hv);

                                           // A time unit of 2 is rewritten to 1 in the shared
                                           // camera setting, so the change stays for the rest of
                                           // this pass and for later runs.
                                           if (_mCameraSetting.PosTimeDanWei == 2)
                                               _mCameraSetting.PosTimeDanWei = 1;
                                           PosInfo myPos1 = PosFileOp.GetPosInfoByKind(lCameraOrientation.CurrentCamera,
                                                myPosTemp, thisItem, fromPosFileIndex, lookList, _mCameraSetting.PosFileColumnSetting.PosType, _mCameraSetting.PosTimeDanWei);
                                           thisItem.NewPos = PhotoRotate.GetPosThisPho(myPos1, lCameraOrientation, thisItem.Index);
                                           // A new list replaces ZhuansIndex before appending, so
                                           // other holders of the old list do not see the
                                           // additions. Each run still adds two entries to the
                                           // item, for example R1H0 when rv is true and hv false,
                                           // then the camera.
                                           thisItem.ZhuansIndex = new List<string>(thisItem.ZhuansIndex);
                                           thisItem.ZhuansIndex.Add($@"R{Convert.ToInt32(rv)}H{Convert.ToInt32(hv)}");
                                           thisItem.ZhuansIndex.Add($@"{lCameraOrientation.CurrentCamera}");

                                           // The copy kept for the output file uses the original
                                           // path as NewPath.
                                           IndexFile newindexFile = new IndexFile();
                                           newindexFile.ThisType = thisItem.ThisType;
                                           newindexFile.Name = thisItem.Name;
                                           newindexFile.NewName = thisItem.NewName;
                                           newindexFile.Path = thisItem.Path;
                                           newindexFile.NewPath = thisItem.Path;
                                           newindexFile.NewPos = thisItem.NewPos;
                                           newindexFile.ThisIndex = thisItem.ThisIndex;
                                           newindexFile.Index = thisItem.Index;
                                           newindexFile.PosFileIndex = thisItem.PosFileIndex;
                                           newindexFile.NewIndex = thisItem.NewIndex;
                                           newindexFile.SmallIndex = thisItem.SmallIndex;
                                           newindexFile.ZhuansIndex = new List<string>(thisItem.ZhuansIndex);
                                           reList.Add(newindexFile);
                                       }
                                       else
                                       {
                                           // An invalid POS record is reported, and the photo is
                                           // left out of the output file.
                                           InfoAuto.ProcessErrorDisp("PagePhoto", 3, "GetMatchSpheroidValue", @"没有找到对应pos数据！");
                                       }
                                   }
                                   ++nowPPcount;
                                   // Percentage with one decimal: 37 of 200 gives 18.5.
                                   string cc1 = (nowPPcount / (double)range * 100).ToString("0.0");
                                   Dispatcher.Invoke(new InfoReturn(delegate
                                       {
                                           // kbeg makes the first update set the bar's range once;
                                           // later updates only move Value.
                                           if (kbeg)
                                           {
                                               PBarReName.Maximum = (int)range;
                                               PBarReName.Minimum = 0;
                                               kbeg = false;
                                           }
                                           PBarReName.Value = nowPPcount;
                                           BtnReNameFiles.Content = cc1 + @"%";
                                       }
                                   ));
                               }
                           }
                       }

                       IsRenameing = false;
                       // The output is written only when reList holds exactly as many entries as
                       // the first camera's list. Otherwise the pass ends with an error and no
                       // file is written.
                       if (reList.Count != zhengList.Count)
                       {
                           InfoAuto.ProcessErrorDisp("控件 btn_rename", 1, @"执行修改影像及pos对应命名", @"求pos数据和影像数据时出错，可能由于pos文档中时还为取到的原因。");
                           return;
                       }

                       // Output goes to the POS save folder as
                       // 带姿态的位置信息_<CameraDesignation>_<CameraSettingId>.txt.
                       string posFile = _mCameraSetting.PosFileColumnSetting.SavePosPath + @"\"
                                                                                          + @"带姿态的位置信息" + "_" +
                                                                                          Valuable.CameraDesignation + "_" +
                                                                                          _mCameraSetting
                                                                                              .CameraSettingId + ".txt";
                       // The progress bar and button are restored before the file is written.
                       Dispatcher.Invoke(new InfoReturn(delegate
                   {
                       PBarReName.Visibility = System.Windows.Visibility.Collapsed;
                       BtnReNameFiles.Visibility = System.Windows.Visibility.Visible;
                       BtnReNameFiles.Content = "执行修改影像及pos对应命名";
                   }));

                       // Writes every collected entry, with its new position and orientation tags,
                       // using the camera setting.
                       PosFileOp.WriteNewPosFile(posFile, reList, _mCameraSetting);
                       _mReNameThread?.Abort();

                   }
                   catch (Exception myEx)
                   {
                       // Exceptions are logged by message only, and the progress bar is not hidden
                       // here.
                       InfoAuto.ProcessErrorType("PagePhotoerro", "btnRenameFiles_Click", "执行修改影像及pos对应命名", myEx.Message);
                       _mReNameThread?.Abort();
                   }
               }
               ));
        }

        /// <summary>
        /// Second rename and verification pass on the thread pool. For each DirPhotoList entry
        /// whose Path differs from NewPath, it renames the file at NewPath to NewName in the same
        /// folder through my.ReName and stores the result as NewPath. It then counts whether
        /// NewPath exists and whether my.GetMd5ByFile of it equals CheckVal, showing the four
        /// counters in PageProject as they change.
        /// </summary>
        private void BtnReReNameFilesOnClick(object sender, RoutedEventArgs e)
        {
            if (_mReReNameThread != null)
            {
                if (_mReReNameThread.IsAlive)
                    _mReReNameThread.Abort();
            }

            System.Threading.ThreadPool.QueueUserWorkItem
           (new System.Threading.WaitCallback(delegate
                     {
                         Dispatcher.Invoke(new InfoReturn(delegate
                              {
                                  PBarReName.Visibility = System.Windows.Visibility.Visible;
                                  BtnReNameFiles.Visibility = System.Windows.Visibility.Collapsed;
                                  // The four on-screen counters start at 0: Text30 counts renamed
                                  // files, Text31 rename errors, Text28 hash matches and Text29
                                  // hash mismatches.
                                  _pW.PageProject.Text30.Text = @"0";
                                  _pW.PageProject.Text31.Text = @"0";
                                  _pW.PageProject.Text28.Text = @"0";
                                  _pW.PageProject.Text29.Text = @"0";
                                  PBarReName.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 120, 215));
                                  PBarReName.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 0, 120, 215));
                              }));
                         try
                         {
                             IsRenameing = true;
                             // The range is the five grids' row total, as in the first pass.
                             double range = DvgFileList1.Rows.Count + DvgFileList2.Rows.Count +
                                            DvgFileList3.Rows.Count + DvgFileList4.Rows.Count + DvgFileList5.Rows.Count;
                             int nowCount = 0;
                             int nowRen = 0;
                             int nowRenError = 0;
                             int nowHash = 0;
                             int nowHashError = 0;
                             bool kbeg = true;

                             //获取要重命名的文件
                             foreach (string dpname in _mCameraSetting.PhotoNames)
                             {
                                 if (DirPhotoList.ContainsKey(dpname))
                                     for (int j = 0; j < DirPhotoList[dpname].Count; j++)
                                     {
                                         ++nowCount;
                                         // When the file at NewPath is gone, an empty source is
                                         // passed to my.ReName.
                                         string renameFileBackup = DirPhotoList[dpname][j].NewPath;
                                         if (!File.Exists(renameFileBackup))
                                             renameFileBackup = "";

                                         // Entries whose Path already equals NewPath are not
                                         // renamed, but they are still counted and hashed.
                                         if (!string.Equals(DirPhotoList[dpname][j].Path,
                                             DirPhotoList[dpname][j].NewPath))
                                         {
                                             DirPhotoList[dpname][j].NewPath =
                                                 my.ReName(renameFileBackup,
                                                     Path.GetDirectoryName(renameFileBackup) +
                                                     @"\" + DirPhotoList[dpname][j].NewName,
                                                     false, true);
                                         }

                                         // Whether NewPath exists after this step decides between
                                         // the renamed and rename-error counters.
                                         if (File.Exists(DirPhotoList[dpname][j].NewPath))
                                         {
                                             ++nowRen;
                                             Dispatcher.Invoke(new InfoReturn(delegate
                                                 {
                                                     _pW.PageProject.Text30.Text = nowRen.ToString();
                                                 }));
                                         }
                                         else
                                         {
                                             ++nowRenError;
                                             Dispatcher.Invoke(new InfoReturn(delegate
                                                    {
                                                        _pW.PageProject.Text31.Text = nowRenError
                                                            .ToString();
                                                    }));
                                         }

                                         string md5CheckVal = my.GetMd5ByFile(DirPhotoList[dpname][j]
                                             .NewPath);

                                         // A match against the stored CheckVal feeds the hash
                                         // counters, so every entry lands in exactly one of the
                                         // two.
                                         if (string.Equals(md5CheckVal, DirPhotoList[dpname][j].CheckVal))
                                         {
                                             ++nowHash;
                                             Dispatcher.Invoke(new InfoReturn(delegate
                                                 {
                                                     _pW.PageProject.Text28.Text = nowHash.ToString();
                                                 }));
                                         }
                                         else
                                         {
                                             ++nowHashError;
                                             Dispatcher.Invoke(new InfoReturn(delegate
                                                 {
                                                     _pW.PageProject.Text29.Text =
                                                         nowHashError.ToString();
                                                 }));
                                         }

                                         // nowCount counts every DirPhotoList entry, measured
                                         // against the grid row total.
                                         string cc1 = (nowCount / range * 100).ToString("0.0");
                                         Dispatcher.Invoke(new InfoReturn(delegate
                                             {
                                                 if (kbeg)
                                                 {
                                                     PBarReName.Maximum = (int)range;
                                                     PBarReName.Minimum = 0;
                                                     kbeg = false;
                                                 }

                                                 PBarReName.Value = nowCount;

                                                 BtnReNameFiles.Content = @"二次重命名和校验 " + cc1 + @"%";
                                             }
                                         ));
                                     }
                             }

                             IsRenameing = false;

                             Dispatcher.Invoke(new InfoReturn(delegate
                                 {
                                     PBarReName.Visibility = System.Windows.Visibility.Collapsed;
                                     BtnReNameFiles.Visibility = System.Windows.Visibility.Visible;
                                     BtnReNameFiles.Content = @"二次重命名和校验";
                                     // After a full pass the rename button is disabled.
                                     BtnReNameFiles.IsEnabled = false;
                                 }));

                             _mReReNameThread?.Abort();
                         }
                         catch (Exception myEx)
                         {
                             // Errors are shown in a message box from the worker thread and logged
                             // by message.
                             System.Windows.Forms.MessageBox.Show(myEx.ToString());
                             InfoAuto.ProcessErrorType("PagePhotoerro", "btnReRenameFiles_Click", "二次重命名和校验", myEx.Message);
                             _mReReNameThread?.Abort();
                         }
                     }
               ));

        }

        /// <summary>
        /// Re-encodes photos on the thread pool. Each photo is decoded through Thumbnail.TbDecoder
        /// pipelines, drawn onto a 32-bit ARGB bitmap and saved as JPEG at quality 100 under the
        /// name from my.ReName, after which CheckVal is refreshed. Upright photos are decoded with
        /// -ps; the others with -rr after being moved to a temporary name. The 后 camera gets a
        /// second pipeline run.
        /// </summary>
        private void BtnTurnPhotoOnClick(object sender, RoutedEventArgs e)
        {
            if (_mTurnPhotoThread != null)
            {
                if (_mTurnPhotoThread.IsAlive)
                    _mTurnPhotoThread.Abort();
            }

            _mTurnPhotoThread?.Abort();

            System.Threading.ThreadPool.QueueUserWorkItem
            (new System.Threading.WaitCallback(delegate
                {
                    Dispatcher.Invoke(new InfoReturn(delegate
                        {
                            PBarReName.Visibility = System.Windows.Visibility.Visible;
                            BtnReNameFiles.Visibility = System.Windows.Visibility.Collapsed;
                            BtnTurnPhoto.IsEnabled = false;
                            PBarReName.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 120, 215));
                            PBarReName.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 0, 120, 215));
                        }));
                    try
                    {
                        //异常：解决attempted to read or write protected memory. this is often on eof memory corruption
                        Thumbnail.TbDecoder.SetPipeLine = false;

                        string refactorPath;
                        // Decoders created by CreateDecoder are cached here by file path. The
                        // failure messages read their _Exception, and the table is disposed and
                        // cleared once it holds more than two decoders.
                        Hashtable tableDecoders = new Hashtable();
                        IsTurning = true;
                        int nowCount = 0;
                        double range;
                        bool kbeg = true;
                        int thiscount;
                        string zhengName = _mCameraSetting.PhotoNames[0];
                        // The first camera's count is the progress range and the reference for
                        // isZheng. Without that camera nothing is converted.
                        if (DirPhotoList.TryGetValue(zhengName, out List<IndexFile> kkk))
                            thiscount = kkk.Count;
                        else
                        {
                            InfoAuto.ProcessErrorDisp("PagePhoto", 0, @"PhotoTurnToZhen", @"对应失败！");
                            _mTurnPhotoThread?.Abort();
                            return;
                        }

                        range = thiscount;
                        foreach (string camera in _mCameraSetting.PhotoNames)
                        {
                            int kk;
                            if (DirPhotoList.ContainsKey(camera))
                            {
                                for (int j = 0; j < DirPhotoList[camera].Count; j++)
                                {
                                    // The index value and camera index use the global
                                    // Valuable.PageConfigureCamera settings, not _mCameraSetting.
                                    int nowIndex = IndexCal.GetNVal(DirPhotoList[camera][j].Index,
                                             DirPhotoList[camera][j].ThisIndex,
                                         DirPhotoList[camera][j].SmallIndex);
                                    int nowCameraIndex = IndexCal.GetNIndex(nowIndex, Valuable.PageConfigureCamera.NowCameraPdChoose, Valuable.PageConfigureCamera.DefaultPhotoType);
                                    if (camera != zhengName)
                                    {
                                        // The query yields 1 when any first-camera photo has the
                                        // same camera index, and 0 otherwise. With 0 the photo is
                                        // skipped without counting progress.
                                        kk = (from fof in DirPhotoList[zhengName]
                                              let zhengIndex = IndexCal.GetNVal(fof.Index, fof.ThisIndex, fof.SmallIndex)
                                              let zhengCameraIndex = IndexCal.GetNIndex(zhengIndex, Valuable.PageConfigureCamera.NowCameraPdChoose, Valuable.PageConfigureCamera.DefaultPhotoType)
                                              where nowCameraIndex == zhengCameraIndex select 1).FirstOrDefault();
                                        if (kk == 0)
                                        {
                                            continue;
                                        }
                                    }

                                    string thisFn = DirPhotoList[camera][j].NewPath;

                                    // A decoder that cannot be created ends the loop over this
                                    // camera's photos; the next camera still runs.
                                    if (ReferenceEquals(null, Thumbnail.TbDecoder.CreateDecoder(thisFn, tableDecoders)))
                                    {
                                        InfoAuto.ProcessErrorDisp("PageImport", 0, @"RotatePhoto", @"相机照片转码过程出现异常，请立即排查！");
                                        _mTurnPhotoThread?.Abort();
                                        break;
                                    }

                                    // Photos of the 后 camera get the extra -b pipeline; all others
                                    // use the single decode.
                                    string s = camera == "后" ? "-b" : "";

                                    // The encoder at position 1 is only a starting value; the loop
                                    // below replaces it with the JPEG encoder when one is listed.
                                    ImageCodecInfo myImageCodecInfo = ImageCodecInfo.GetImageEncoders()[1];
                                    // One encoder parameter is used: JPEG quality 100.
                                    EncoderParameters myEncoderParameters = new EncoderParameters(1) { Param = { [0] = new EncoderParameter(Encoder.Quality, 100L) } };
                                    bool isZheng = true;
                                    if (Valuable.PageConfigureCamera.DefaultPhotoType > -1)
                                    {
                                        // With DefaultPhotoType set, a photo counts as upright
                                        // when half the first camera's count is at least its
                                        // SmallIndex (type 0) or its Index. With 10 photos,
                                        // SmallIndex 3 is upright and 7 is not. With
                                        // DefaultPhotoType -1, every photo counts as upright.
                                        isZheng = thiscount / 2 >= (Valuable.PageConfigureCamera.DefaultPhotoType == 0
                                                      ? DirPhotoList[camera][j].SmallIndex
                                                      : DirPhotoList[camera][j].Index);
                                    }
                                    refactorPath = thisFn;
                                    bool renameOut = false;
                                    string renameFilename = "";
                                    // Temporary name in the photo's own folder, used to move
                                    // non-upright photos aside before re-encoding.
                                    string renamePath = Path.GetDirectoryName(thisFn) + @"\前影像文件转正重命名中间文件.jpg";

                                    // When the file is missing, renameFilename stays empty and
                                    // thisFn keeps the original path.
                                    if (File.Exists(thisFn))
                                    {
                                        if (isZheng)
                                        {
                                            refactorPath = thisFn;
                                            // Upright photos stay in place, and a stale temporary
                                            // file is deleted first.
                                            if (File.Exists(renamePath))
                                                File.Delete(renamePath);
                                            renameFilename = thisFn;
                                        }
                                        else
                                        {
                                            refactorPath = thisFn;
                                            // Other files are moved to the temporary name before
                                            // decoding. If that name is taken, the first free
                                            // "(n)" suffix is used, for example
                                            // 前影像文件转正重命名中间文件(1).jpg. thisFn and renameFilename
                                            // then point at the moved file.
                                            if (!File.Exists(renamePath))
                                                File.Move(thisFn, renamePath);
                                            else
                                            {
                                                int i = 1;
                                                while (File.Exists(renamePath.Substring(0, renamePath.Length - 4) + @"(" + i + @")" +
                                                                   renamePath.Substring(renamePath.Length - 4)))
                                                {
                                                    ++i;
                                                }
                                                renamePath = renamePath.Substring(0, renamePath.Length - 4) + @"(" + i + @")" + renamePath.Substring(renamePath.Length - 4);
                                                File.Move(thisFn, renamePath);
                                            }
                                            renameOut = true;
                                            thisFn = renamePath;
                                            renameFilename = renamePath;
                                        }
                                    }

                                    // When several encoders list image/jpeg, the last one wins.
                                    ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
                                    // 遍历图片编码器
                                    for (int i = 0; i < encoders.Length; i++)
                                    {
                                        // 找到jpeg编码器  
                                        if (encoders[i].MimeType == "image/jpeg")
                                            myImageCodecInfo = encoders[i];
                                    }

                                    if (isZheng)
                                    {
                                        if (camera == _mCameraSetting.PhotoNames[0])
                                        {
                                            // For the first camera, one -ps pipeline runs, and the
                                            // image is copied onto a new bitmap so the decoder can
                                            // be disposed before saving.
                                            var src = Thumbnail.TbDecoder.RunCodecPipeline(thisFn, "-ps -d 0");
                                            if (src == null)
                                            {
                                                if (!tableDecoders.ContainsKey(thisFn))
                                                    InfoAuto.ProcessErrorDisp("PageImport", 1, @"相机照片转码过程出现异常", thisFn);
                                                else
                                                {
                                                    InfoAuto.ProcessErrorDisp("PageImport", 1, @"相机照片转码过程出现异常", ((Thumbnail.TbDecoder)tableDecoders[thisFn])._Exception);
                                                    tableDecoders.Remove(thisFn);
                                                }
                                                // A failed decode skips the file entirely, including
                                                // the progress update and the decoder cleanup below.
                                                continue;
                                            }
                                            var dest = new System.Drawing.Bitmap(src.Width, src.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                                            var g = System.Drawing.Graphics.FromImage(dest);
                                            g.DrawImage(src, 0, 0);
                                            if (src != null) src.Dispose();
                                            string rea = my.ReName(renameFilename, refactorPath);
                                            // With Valuable.IsSameDir set, the entry's ThisType is
                                            // set to the camera name.
                                            if (Valuable.IsSameDir) DirPhotoList[camera][j].ThisType = camera;
                                            DirPhotoList[camera][j].NewPath = rea;
                                            // An empty name from my.ReName means nothing is saved.
                                            // NewPath has already been set to that name, so it
                                            // becomes empty too.
                                            if (rea != "")
                                            {
                                                dest.Save(rea, myImageCodecInfo, myEncoderParameters);
                                                dest.Dispose();
                                                string kk1 = my.CreateCheckVal(rea);
                                                // The old CheckVal is kept when my.CreateCheckVal
                                                // returns Error or Empty.
                                                if (kk1 != "Error" && kk1 != "Empty")
                                                    DirPhotoList[camera][j].CheckVal = kk1;
                                            }
                                        }
                                        else
                                        {
                                            // renameOut is set only for non-upright photos, so in
                                            // this branch existFile is always the original path.
                                            var existFile = renameOut ? thisFn : refactorPath;
                                            var src = Thumbnail.TbDecoder.RunCodecPipeline(existFile, "-ps -d 0");
                                            if (src == null)
                                            {
                                                if (!tableDecoders.ContainsKey(thisFn))
                                                    InfoAuto.ProcessErrorDisp("PageImport", 1, @"相机照片转码过程出现异常", thisFn);
                                                else
                                                {
                                                    InfoAuto.ProcessErrorDisp("PageImport", 1, @"相机照片转码过程出现异常", ((Thumbnail.TbDecoder)tableDecoders[thisFn])._Exception);
                                                    tableDecoders.Remove(thisFn);
                                                }
                                                continue;
                                            }
                                            var dest = new System.Drawing.Bitmap(src.Width, src.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                                            var g = System.Drawing.Graphics.FromImage(dest);
                                            g.DrawImage(src, 0, 0);  //将原图复制到画布上 
                                            if (src != null) src.Dispose();
                                            string re;
                                            // Without -b, the first decode is saved. With -b, a
                                            // second pipeline using -b, CameraOrder and
                                            // PhotoRotateOption produces the image that is saved
                                            // instead.
                                            if (s == "")
                                                re = my.ReName(existFile, refactorPath);
                                            else
                                            {
                                                var src2 = Thumbnail.TbDecoder.RunCodecPipeline(existFile,
                                                    $"-ps {s} -rm {Valuable.CameraOrder} -hm {Valuable.PhotoRotateOption} -d 0");
                                                if (src2 == null)
                                                {
                                                    if (!tableDecoders.ContainsKey(thisFn))
                                                        InfoAuto.ProcessErrorDisp("PageImport", 1, @"相机照片转码过程出现异常", thisFn);
                                                    else
                                                    {
                                                        InfoAuto.ProcessErrorDisp("PageImport", 1, @"相机照片转码过程出现异常", ((Thumbnail.TbDecoder)tableDecoders[thisFn])._Exception);
                                                        tableDecoders.Remove(thisFn);
                                                    }
                                                    continue;
                                                }
                                                var dest2 = new System.Drawing.Bitmap(src2.Width, src2.Height,
                                                    System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                                                var g2 = System.Drawing.Graphics.FromImage(dest2);
                                                g2.DrawImage(src2, 0, 0);
                                                if (src2 != null) src2.Dispose();
                                                re = my.ReName(existFile, refactorPath);
                                                if (re != "")
                                                {
                                                    dest2.Save(re, myImageCodecInfo, myEncoderParameters);
                                                    dest2.Dispose();
                                                    string kk2 = my.CreateCheckVal(re);
                                                    if (kk2 != "Error" && kk2 != "Empty")
                                                        DirPhotoList[camera][j].CheckVal = kk2;
                                                }

                                                System.IO.File.Delete(existFile);
                                            }

                                            if (s == "" && re != "")
                                            {
                                                dest.Save(re, myImageCodecInfo, myEncoderParameters);
                                                dest.Dispose();
                                                string kk2 = my.CreateCheckVal(re);
                                                if (kk2 != "Error" && kk2 != "Empty")
                                                    DirPhotoList[camera][j].CheckVal = kk2;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Non-upright photos are decoded with -rr from the
                                        // temporary name if they were moved, otherwise from the
                                        // original path.
                                        Thumbnail.TbDecoder src = Thumbnail.TbDecoder.RunCodecPipeline(renameOut ? thisFn : refactorPath, "-rr -d 0");
                                        if (src == null)
                                        {
                                            if (!tableDecoders.ContainsKey(thisFn))
                                                InfoAuto.ProcessErrorDisp("PageImport", 1, @"相机照片转码过程出现异常", thisFn);
                                            else
                                            {
                                                InfoAuto.ProcessErrorDisp("PageImport", 1, @"相机照片转码过程出现异常", ((Thumbnail.TbDecoder)tableDecoders[thisFn])._Exception);
                                                tableDecoders.Remove(thisFn);
                                            }
                                            // A photo moved aside gets its own name back, so no
                                            // later cleanup of the temporary name deletes it.
                                            if (renameOut) File.Move(thisFn, refactorPath);
                                            continue;
                                        }
                                        System.Drawing.Bitmap dest = new System.Drawing.Bitmap(src.Width, src.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                                        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(dest);
                                        g.DrawImage(src, 0, 0);
                                        if (src != null) src.Dispose();
                                        string re;
                                        // my.ReName receives the temporary name and the original
                                        // name, and the image is saved to the name it returns.
                                        if (s == "")
                                            re = my.ReName(renameFilename, refactorPath);
                                        else
                                        {
                                            // Photos of the 后 camera use a second -rr pipeline
                                            // with extra options instead of the first decode.
                                            Thumbnail.TbDecoder src2 = Thumbnail.TbDecoder.RunCodecPipeline(renameOut ? thisFn : refactorPath, "-rr -p -b -k 0 -d 0");
                                            if (src2 == null)
                                            {
                                                if (!tableDecoders.ContainsKey(thisFn))
                                                    InfoAuto.ProcessErrorDisp("PageImport", 1, @"相机照片转码过程出现异常", thisFn);
                                                else
                                                {
                                                    InfoAuto.ProcessErrorDisp("PageImport", 1, @"相机照片转码过程出现异常", ((Thumbnail.TbDecoder)tableDecoders[thisFn])._Exception);
                                                    tableDecoders.Remove(thisFn);
                                                }
                                                // As with the first decode failure, a moved photo
                                                // gets its original name back before the file is
                                                // skipped.
                                                if (renameOut) File.Move(thisFn, refactorPath);
                                                continue;
                                            }
                                            System.Drawing.Bitmap dest2 = new System.Drawing.Bitmap(src2.Width, src2.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                                            System.Drawing.Graphics g2 = System.Drawing.Graphics.FromImage(dest2);
                                            g2.DrawImage(src2, 0, 0);
                                            if (src2 != null) src2.Dispose();

                                            re = my.ReName(renameFilename, refactorPath);
                                            if (re != "")
                                            {
                                                dest2.Save(re, myImageCodecInfo, myEncoderParameters);
                                                dest2.Dispose();
                                                string kk2 = my.CreateCheckVal(re);
                                                if (kk2 != "Error" && kk2 != "Empty")
                                                    DirPhotoList[camera][j].CheckVal = kk2;
                                            }
                                        }

                                        if (s == "" && re != "")
                                        {
                                            dest.Save(re, myImageCodecInfo, myEncoderParameters);
                                            string kk2 = my.CreateCheckVal(re);
                                            if (kk2 != "Error" && kk2 != "Empty")
                                                DirPhotoList[camera][j].CheckVal = kk2;
                                        }
                                    }

                                    // Cached decoders are disposed on the UI thread once more than
                                    // two are held, followed by a forced collection. If the invoke
                                    // throws, the loop collects again, calls my.KillUseFiles,
                                    // shows the error and retries without limit.
                                    while (true)
                                    {
                                        try
                                        {
                                            Dispatcher.Invoke(new InfoReturn(delegate {
                                                if (tableDecoders.Count > 2)
                                                {
                                                    foreach (DictionaryEntry i in tableDecoders)
                                                    {
                                                        Thumbnail.TbDecoder idc = i.Value as Thumbnail.TbDecoder;
                                                        idc.Dispose();
                                                    }

                                                    GC.Collect();
                                                    GC.WaitForPendingFinalizers();

                                                    tableDecoders.Clear();
                                                }
                                            }));
                                            break;
                                        }
                                        catch (Exception excep)
                                        {
                                            GC.Collect();
                                            my.KillUseFiles("Thumbnail.TbDecoder");
                                            System.Windows.Forms.MessageBox.Show(excep.ToString());
                                        }
                                    }

                                    ++nowCount;
                                    // The percentage uses the first camera's count as its range,
                                    // while photos of every camera advance nowCount.
                                    string cc1 = (nowCount / range * 100).ToString("0.0");
                                    Dispatcher.Invoke(new InfoReturn(delegate
                                        {
                                            if (kbeg)
                                            {
                                                PBarReName.Maximum = (int)range;
                                                PBarReName.Minimum = 0;
                                                kbeg = false;
                                            }
                                            PBarReName.Value = nowCount;

                                            BtnReNameFiles.Content = @"执行转正 " + cc1 + @"%";
                                        }
                                    ));

                                }
                            }
                            else
                                kk = 0;

                        }

                        // Flags and UI are reset only after the loop completes; a caught exception
                        // skips this reset.
                        IsTurning = false;

                        Dispatcher.Invoke(new InfoReturn(delegate
                            {
                                PBarReName.Visibility = System.Windows.Visibility.Collapsed;
                                BtnReNameFiles.Visibility = System.Windows.Visibility.Visible;
                                BtnReNameFiles.Content = @"执行修改影像及pos对应命名";
                                BtnReReNameFiles.Content = @"二次重命名和校验";
                                BtnTurnPhoto.IsEnabled = true;
                            })
                        );
                        _mTurnPhotoThread?.Abort();
                    }
                    catch (Exception me)
                    {
                        // Failures show a message box titled btnTurnPhoto_Click and are also
                        // reported through InfoAuto.
                        System.Windows.Forms.MessageBox.Show(me.ToString(), @"btnTurnPhoto_Click");
                        InfoAuto.ProcessErrorDisp("PagePhoto", 0, @"BtnTurnPhotoOnClick", me.ToString());
                    }
                }
                ));
        }
        #endregion

        /// <summary>
        /// 返回影像序号
        /// </summary>
        /// <param name="photoIndex">影像序号</param>
        /// <returns></returns>
        private int PhotoIndexToPosFileIndex(int photoIndex)
        {
            // Maps a rank in name order to a position in table order among valid records. If the
            // valid names are b, a, c in the table, sorting with MyFileNameCompare gives a, b, c,
            // so photoIndex 0 picks a and returns 1. An empty table returns 0, and a photoIndex
            // beyond the valid records throws.
            if (_mPosDataTable.Count < 1) return 0;
            List<PosInfo> ggl = _mPosDataTable.Where(p => p.IsValid).ToList();
            var orderedEnumerable = _mPosDataTable.Where(p => p.IsValid).OrderBy(p => p.Name, new MyFileNameCompare()).ToList();
            return ggl.FindIndex(p => string.Equals(p.Name, orderedEnumerable[photoIndex].Name));
        }

        /// <summary>
        /// Turns an index into a file name: subtract it from 20000, left-pad to five digits, keep
        /// the last five, then add 000 in front and .jpg after. 280 gives 00019720.jpg and 19990
        /// gives 00000010.jpg. A value above 20000 gives a negative number, so 20005 becomes
        /// 000000-5.jpg.
        /// </summary>
        private static string PhotoNewSno(int nowIndex)
        {
            int max = 20000;
            string ny = (max - nowIndex).ToString();
            while (ny.Length < 5)
            {
                ny = "0" + ny;
            }
            return $"000{ny.Substring(ny.Length - 5)}.jpg";
        }

        #region 鼠标滚动切换文件列表

        /// <summary>
        /// Opens the six-item context menu for a photo grid after a right-click handler has stored
        /// the grid and mouse X. It returns without a menu when no grid is stored or the grid is
        /// empty. New items are built on every call and all are wired to FileMenuItemOnClick.
        /// </summary>
        private void DgvCmsHidden()
        {
            ContextMenu lCms1 = new ContextMenu();
            if (_mSelectDgv == null) return;
            if (_mSelectDgv.Rows.Count < 1) return;
            // _mRightClickX holds the X of the last right-click, set by the grid handlers. The hit
            // test uses that X at a y of 2, and a negative row index becomes row 0.
            DataGridView.HitTestInfo hit = _mSelectDgv.HitTest((int)_mRightClickX, 2);
            _mDgvF1 = hit.RowIndex < 0 ? 0 : hit.RowIndex;
            MenuItem l1 = new MenuItem { Header = @"转正" };
            MenuItem l2 = new MenuItem { Header = @"左正" };
            MenuItem l3 = new MenuItem { Header = @"右正" };
            MenuItem l4 = new MenuItem { Header = @"后正" };
            MenuItem l5 = new MenuItem { Header = @"无索引" };
            MenuItem l6 = new MenuItem { Header = @"有索引" };


            //绑定单击事件
            l1.Click += FileMenuItemOnClick;
            l2.Click += FileMenuItemOnClick;
            l3.Click += FileMenuItemOnClick;
            l4.Click += FileMenuItemOnClick;
            l5.Click += FileMenuItemOnClick;
            l6.Click += FileMenuItemOnClick;
            lCms1.Items.Add(l1);
            lCms1.Items.Add(l2);
            lCms1.Items.Add(l3);
            lCms1.Items.Add(l4);
            lCms1.Items.Add(l5);
            lCms1.Items.Add(l6);
            lCms1.IsOpen = true; //开启菜单

        }
        #endregion

        #region 列表滚动
        /// <summary>
        /// Snaps thumb drags of the vertical scrollbar down to a multiple of 25, the row height set
        /// in SetPhotoListPoint: 60 becomes 50 and 75 stays 75. Every scroll event, on either bar,
        /// then lets DgvPosShow bring the matching POS row into view.
        /// </summary>
        private void DvgFileList1Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                if (e.Type == ScrollEventType.ThumbPosition)
                {
                    int setP = e.NewValue - (e.NewValue % 25);
                    e.NewValue = setP;
                }
            }
            DgvPosShow();
        }
        /// <summary>
        /// Same snapping and POS alignment for grid 2.
        /// </summary>
        private void DvgFileList2Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                if (e.Type == ScrollEventType.ThumbPosition)
                {
                    int setP = e.NewValue - (e.NewValue % 25);
                    e.NewValue = setP;
                }
            }
            DgvPosShow();
        }
        /// <summary>
        /// Same snapping and POS alignment for grid 3.
        /// </summary>
        private void DvgFileList3Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                if (e.Type == ScrollEventType.ThumbPosition)
                {
                    int setP = e.NewValue - (e.NewValue % 25);
                    e.NewValue = setP;
                }
            }
            DgvPosShow();
        }
        /// <summary>
        /// Same snapping and POS alignment for grid 4.
        /// </summary>
        private void DvgFileList4Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                if (e.Type == ScrollEventType.ThumbPosition)
                {
                    int setP = e.NewValue - (e.NewValue % 25);
                    e.NewValue = setP;
                }
            }
            DgvPosShow();
        }
        /// <summary>
        /// Same snapping and POS alignment for grid 5.
        /// </summary>
        private void DvgFileList5Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                if (e.Type == ScrollEventType.ThumbPosition)
                {
                    int setP = e.NewValue - (e.NewValue % 25);
                    e.NewValue = setP;
                }
            }
            DgvPosShow();
        }
        #endregion

        #region 左侧表格

        /// <summary>
        /// A right-click on a non-empty grid 1 records the grid, the clicked row, the mouse X and
        /// the folder DirList[0], then opens the menu. DgvCmsHidden later works out the edited row
        /// again from the X value.
        /// </summary>
        private void DvgFileList1CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _mSelectDgv = (DataGridView)sender;
                if (_mSelectDgv.Rows.Count > 0)
                {
                    _mDgvF2 = e.RowIndex;
                    _mRightClickX = e.X;
                    _mSelectDirName = DirList[0];
                    _mDgvSelectIndex = new List<int>() { 1, _mDgvF2 };
                    DgvCmsHidden();
                }
            }
        }

        /// <summary>
        /// Grid 2 uses DirList[1] and keeps its row in _mDgvF3.
        /// </summary>
        private void DvgFileList2CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _mSelectDgv = (DataGridView)sender;
                if (_mSelectDgv.Rows.Count > 0)
                {
                    _mDgvF3 = e.RowIndex;
                    _mRightClickX = e.X;
                    _mSelectDirName = DirList[1];
                    _mDgvSelectIndex = new List<int>() { 2, _mDgvF3 };
                    DgvCmsHidden();
                }
            }
        }

        /// <summary>
        /// Grid 3 uses DirList[2] and keeps its row in _mDgvF4.
        /// </summary>
        private void DvgFileList3CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _mSelectDgv = (DataGridView)sender;
                if (_mSelectDgv.Rows.Count > 0)
                {
                    _mDgvF4 = e.RowIndex;
                    _mRightClickX = e.X;
                    _mSelectDirName = DirList[2];
                    _mDgvSelectIndex = new List<int>() { 3, _mDgvF4 };
                    DgvCmsHidden();
                }
            }
        }

        /// <summary>
        /// Grid 4 uses DirList[3] and keeps its row in _mDgvF5.
        /// </summary>
        private void DvgFileList4CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _mSelectDgv = (DataGridView)sender;
                if (_mSelectDgv.Rows.Count > 0)
                {
                    _mDgvF5 = e.RowIndex;
                    _mRightClickX = e.X;
                    _mSelectDirName = DirList[3];
                    _mDgvSelectIndex = new List<int>() { 4, _mDgvF5 };
                    DgvCmsHidden();
                }
            }
        }

        /// <summary>
        /// Grid 5 uses DirList[4] and keeps its row only in _mDgvSelectIndex.
        /// </summary>
        private void DvgFileList5CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                _mSelectDgv = (DataGridView)sender;
                if (_mSelectDgv.Rows.Count > 0)
                {
                    _mRightClickX = e.X;
                    _mSelectDirName = DirList[4];
                    _mDgvSelectIndex = new List<int>() { 5, e.RowIndex };
                    DgvCmsHidden();
                }
            }
        }
        #endregion

        #region 位置文件滚动
        /// <summary>
        /// Keeps the POS grid aligned with the photo grid of the selected tab. The first visible
        /// photo row's Tag is read as a POS row index; when that index is above the POS grid's
        /// first visible row or below its visible window, the POS grid scrolls to start there. With
        /// Tag 120 and POS rows 40 to 60 shown, row 120 becomes the first shown. The photo row Tag
        /// must be a boxed int.
        /// </summary>
        private void DgvPosShow()
        {
            if (Tab.SelectedIndex == 0)
                if (DvgFileList1.FirstDisplayedCell != null)
                    if ((int)DvgFileList1.Rows[DvgFileList1.FirstDisplayedCell.RowIndex].Tag < DgvPosList.FirstDisplayedCell.RowIndex ||
                        (int)DvgFileList1.Rows[DvgFileList1.FirstDisplayedCell.RowIndex].Tag >
                        (DgvPosList.FirstDisplayedScrollingRowIndex + (DgvPosList.DisplayedRowCount(true))))

                        DgvPosList.FirstDisplayedCell =
                            DgvPosList.Rows[(int)DvgFileList1.Rows[DvgFileList1.FirstDisplayedCell.RowIndex].Tag]
                                .Cells[0];
            if (Tab.SelectedIndex == 1)
                if (DvgFileList2.FirstDisplayedCell != null)
                    if ((int)DvgFileList2.Rows[DvgFileList2.FirstDisplayedCell.RowIndex].Tag < DgvPosList.FirstDisplayedCell.RowIndex ||
                        (int)DvgFileList2.Rows[DvgFileList2.FirstDisplayedCell.RowIndex].Tag >
                        (DgvPosList.FirstDisplayedScrollingRowIndex + (DgvPosList.DisplayedRowCount(true))))

                        DgvPosList.FirstDisplayedCell =
                            DgvPosList.Rows[(int)DvgFileList2.Rows[DvgFileList2.FirstDisplayedCell.RowIndex].Tag]
                                .Cells[0];
            if (Tab.SelectedIndex == 2)
                if (DvgFileList3.FirstDisplayedCell != null)
                    if ((int)DvgFileList3.Rows[DvgFileList3.FirstDisplayedCell.RowIndex].Tag < DgvPosList.FirstDisplayedCell.RowIndex ||
                        (int)DvgFileList3.Rows[DvgFileList3.FirstDisplayedCell.RowIndex].Tag >
                        (DgvPosList.FirstDisplayedScrollingRowIndex + (DgvPosList.DisplayedRowCount(true))))

                        DgvPosList.FirstDisplayedCell =
                            DgvPosList.Rows[(int)DvgFileList3.Rows[DvgFileList3.FirstDisplayedCell.RowIndex].Tag]
                                .Cells[0];
            if (Tab.SelectedIndex == 3)
                if (DvgFileList4.FirstDisplayedCell != null)
                    if ((int)DvgFileList4.Rows[DvgFileList4.FirstDisplayedCell.RowIndex].Tag < DgvPosList.FirstDisplayedCell.RowIndex ||
                        (int)DvgFileList4.Rows[DvgFileList4.FirstDisplayedCell.RowIndex].Tag >
                        (DgvPosList.FirstDisplayedScrollingRowIndex + (DgvPosList.DisplayedRowCount(true))))

                        DgvPosList.FirstDisplayedCell =
                            DgvPosList.Rows[(int)DvgFileList4.Rows[DvgFileList4.FirstDisplayedCell.RowIndex].Tag]
                                .Cells[0];
            if (Tab.SelectedIndex == 4)
                if (DvgFileList5.FirstDisplayedCell != null)
                    if ((int)DvgFileList5.Rows[DvgFileList5.FirstDisplayedCell.RowIndex].Tag < DgvPosList.FirstDisplayedCell.RowIndex ||
                        (int)DvgFileList5.Rows[DvgFileList5.FirstDisplayedCell.RowIndex].Tag >
                        (DgvPosList.FirstDisplayedScrollingRowIndex + (DgvPosList.DisplayedRowCount(true))))

                        DgvPosList.FirstDisplayedCell =
                            DgvPosList.Rows[(int)DvgFileList5.Rows[DvgFileList5.FirstDisplayedCell.RowIndex].Tag]
                                .Cells[0];
        }
        #endregion

        #region 切换选项卡
        #region 切换选项卡切换影像列表内容
        /// <summary>
        /// When the tab control's DataContext changes, the selected photo grid is passed to
        /// DgvListScrollBack.SetSrc with the POS grid's first visible row. The button labels are
        /// then reset, PhotoFileSo reruns and DgvPosShow realigns the POS grid.
        /// </summary>
        private void TabControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Tab.SelectedIndex == 0)
                DgvListScrollBack.SetSrc(DvgFileList1, DgvPosList.FirstDisplayedScrollingRowIndex);
            else if (Tab.SelectedIndex == 1)
                DgvListScrollBack.SetSrc(DvgFileList2, DgvPosList.FirstDisplayedScrollingRowIndex);
            else if (Tab.SelectedIndex == 2)
                DgvListScrollBack.SetSrc(DvgFileList3, DgvPosList.FirstDisplayedScrollingRowIndex);
            else if (Tab.SelectedIndex == 3)
                DgvListScrollBack.SetSrc(DvgFileList4, DgvPosList.FirstDisplayedScrollingRowIndex);
            else if (Tab.SelectedIndex == 4)
                DgvListScrollBack.SetSrc(DvgFileList5, DgvPosList.FirstDisplayedScrollingRowIndex);

            BtnReNameFiles.Content = @"执行修改影像及pos对应命名";
            BtnReReNameFiles.Content = @"二次重命名和校验";
            PhotoFileSo();
            DgvPosShow();
        }

        #endregion

        #region 照片文件大小最小值搜索
        private void TextFileSizeTextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit of the size box reruns PhotoFileSo.
            PhotoFileSo();
        }

        /// <summary>
        /// OnTabBtnClick 点击Tab
        /// </summary>
        private void OnTabBtnClick(object sender, RoutedEventArgs e)
        {
            // Makes the five tab buttons act as one exclusive group: the clicked one selects its
            // page index (0 to 4) and the other four are unchecked. A sender with any other name
            // changes nothing.
            switch ((sender as FrameworkElement)?.Name)
            {
                case @"Tab1":
                    Tab.SelectedIndex = 0;
                    Tab2.IsChecked = false;
                    Tab3.IsChecked = false;
                    Tab4.IsChecked = false;
                    Tab5.IsChecked = false;
                    break;
                case @"Tab2":
                    Tab.SelectedIndex = 1;
                    Tab1.IsChecked = false;
                    Tab3.IsChecked = false;
                    Tab4.IsChecked = false;
                    Tab5.IsChecked = false;
                    break;
                case @"Tab3":
                    Tab.SelectedIndex = 2;
                    Tab1.IsChecked = false;
                    Tab2.IsChecked = false;
                    Tab4.IsChecked = false;
                    Tab5.IsChecked = false;
                    break;
                case @"Tab4":
                    Tab.SelectedIndex = 3;
                    Tab1.IsChecked = false;
                    Tab2.IsChecked = false;
                    Tab3.IsChecked = false;
                    Tab5.IsChecked = false;
                    break;
                case @"Tab5":
                    Tab.SelectedIndex = 4;
                    Tab1.IsChecked = false;
                    Tab2.IsChecked = false;
                    Tab3.IsChecked = false;
                    Tab4.IsChecked = false;
                    break;
            }
        }
        #endregion
        #endregion

        #region 文件名显示tooltip
        /// <summary>
        /// Hit-tests the page at the mouse position. When the hit is exactly a TextBlock, it
        /// attaches a new tooltip showing the Tag of the RowDefinition in the TextBlock's
        /// DataContext, or an empty string, placed 10 pixels to the right of the text. Subclasses
        /// of TextBlock are not matched because the type comparison is exact.
        /// </summary>
        private void TabOnMouseMove(object sender, MouseEventArgs e)
        {
            HitTestResult hr = VisualTreeHelper.HitTest(this, e.GetPosition(this));
            if (hr.VisualHit.GetType() != typeof(TextBlock)) return;
            System.Windows.Controls.ToolTip tp = new System.Windows.Controls.ToolTip
            {
                Content = (((TextBlock)hr.VisualHit).DataContext as System.Windows.Controls.RowDefinition)?.Tag ?? "",
                Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint,
                PlacementTarget = (UIElement)hr.VisualHit,
                PlacementRectangle = new System.Windows.Rect(((TextBlock)hr.VisualHit).ActualWidth + 10, 0, 1, 1)
            };
            ((TextBlock)hr.VisualHit).ToolTip = tp;
        }

        private void TabOnMouseLeave(object sender, MouseEventArgs e)
        {
            // Removes the tooltip when the mouse leaves, again only for an exact TextBlock source.
            if (e.OriginalSource.GetType() != typeof(TextBlock)) return;
            ((TextBlock)e.OriginalSource).ToolTip = null;
        }
        #endregion

        /// <summary>
        /// Resets the status text and the colours of the project page and progress bar, then aborts
        /// whichever of the three worker thread fields holds a running thread.
        /// </summary>
        public void PhotoPageClearThread()
        {
            _pW.PageDo.TamStatus.Text = @"无";
            _pW.PageProject.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 51, 51, 51));
            PBarReName.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 120, 215));
            PBarReName.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(100, 0, 120, 215));
            if (_mReNameThread != null)
            {
                if (_mReNameThread.IsAlive)
                    _mReNameThread.Abort();
            }

            _mReNameThread?.Abort();

            if (_mReReNameThread != null)
            {
                if (_mReReNameThread.IsAlive)
                    _mReReNameThread.Abort();
            }
            if (_mTurnPhotoThread != null)
            {
                if (_mTurnPhotoThread.IsAlive)
                    _mTurnPhotoThread.Abort();
            }
            _mTurnPhotoThread?.Abort();
        }
    }
}
