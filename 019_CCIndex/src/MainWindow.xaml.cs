/*
 * Drives a step-by-step window whose single content area, ChangePage, shows one page at a time,
 * chosen by _mNowTag: camera settings, POS/coordinate system, photos, index and model. Next runs a
 * check for the current step, and that check moves the tag forward itself, while Return steps
 * back, and both redraw through NowSetShow. Two import buttons load POS records and camera values,
 * either from one index file or from every .TXT under a folder, into the fields shared by all
 * steps. Showing the photo step copies those fields into PageImport and UserConfig. CreateIndex
 * hands them to the index page.
 */
using HostShare.GUI;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using MessageBox = System.Windows.MessageBox;
using Window = System.Windows.Window;

namespace CCIndex
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        ///  当前标记 0-相机设置,1-创建索引,2-相机信息,3-索引文件信息
        /// </summary>
        private int _mNowTag = 0;

        /// <summary>
        /// 相机设置
        /// </summary>
        private PageCamera _mCameraPage;

        /// <summary>
        /// 坐标系设置
        /// </summary>
        private readonly PagePos _mPosPage;

        /// <summary>
        /// 相机信息
        /// </summary>
        private PagePhoto _mPhotoPage;

        /// <summary>
        /// 索引筛选界面
        /// </summary>
        private readonly PageIndex _mIndexPage;

        /// <summary>
        /// 导入模型界面
        /// </summary>
        private readonly PageModel _mModelPage;

        /// <summary>
        /// Filled from the camera page's text boxes by CameraSet and by step 2 when the camera grid
        /// is empty. Otherwise it keeps its earlier value. CreateIndex substitutes an empty
        /// CameraSetting if it is still null.
        /// </summary>
        public CameraSetting MCameraSetting;

        /// <summary>
        /// 当前选中的POS文件数据
        /// </summary>
        private List<PosInfo> _mPosDataTable;

        /// <summary>
        ///  拍照地点文件列表
        /// </summary>
        private List<IndexFile> _mIndexList;

        /// <summary>
        /// POS文件列表
        /// </summary>
        private List<string> _mPosList;

        /// <summary>
        /// H/X文件列表
        /// </summary>
        private List<string> _mHxList;

        /// <summary>
        /// H/X文件列表_ERROR
        /// </summary>
        private List<string> _mHxErrorList;

        /// <summary>
        /// 影像文件列表
        /// </summary>
        private string _mFileList;

        /// <summary>
        /// EPSG编码号
        /// </summary>
        private string _mEpsgNo;

        /// <summary>
        /// 每个文件夹所对应的影像路径,按文件夹名称/影像路径(获取子目录中的影像,该类型目录目前视为专业模式)
        /// </summary>
        private Dictionary<string, List<IndexFile>> _mDirPhotoList;

        /// <summary>
        /// 每个文件夹所对应的影像路径,按照索引数排序
        /// </summary>
        private List<string> _mDirList;

        /// <summary>
        /// The data of the import steps, handed to the photo step.
        /// </summary>
        public PageImport PageImport { get; } = new PageImport();

        /// <summary>
        /// Receives MCameraSetting each time the photo step is shown.
        /// </summary>
        public UserConfig UserConfig { get; } = new UserConfig();

        public MainWindow()
        {
            InitializeComponent();
            // The log is opened first so the startup lines below can be written to it.
            ProgramLog.OpenLog();
            StringBuilder separator = new StringBuilder();
            // Writes a 30-dash separator line so each program start stands out in the log.
            for (int i = 0; i < 30; i++)
            {
                separator.Append("-");
            }
            ProgramLog.Log.Info(separator.ToString());
            ProgramLog.Log.Info("程序启动");
            // The default EPSG code is the same as the Code of the first entry in the list below.
            this._mEpsgNo = "2490";
            EpsgCfg.EpsgList = new List<Epsg>
            {
                new Epsg
                {
                    Code = "2490",
                    Name = "CGCS2000 / 3-degree Gauss-Kruger CM 84E",
                    Pcs = 2490
                },
                new Epsg
                {
                    Code = "4527",
                    Name = "CGCS2000 / 3-degree Gauss-Kruger CM 84E + EGM2008 height",
                    Pcs = 2490
                },
                new Epsg
                {
                    Code = "4523",
                    Name = "CGCS2000 / 3-degree Gauss-Kruger CM 108E",
                    Pcs = 2508
                },
                new Epsg
                {
                    Code = "32643",
                    Name = "WGS84 / UTM zone 43N",
                    Pcs = 2562
                },
                new Epsg
                {
                    Code = "32644",
                    Name = "WGS84 / UTM zone 44N",
                    Pcs = 2562
                },
                new Epsg
                {
                    Code = "32645",
                    Name = "WGS84 / UTM zone 45N",
                    Pcs = 2562
                },
                new Epsg
                {
                    Code = "32646",
                    Name = "WGS84 / UTM zone 46N",
                    Pcs = 2562
                },
                new Epsg
                {
                    Code = "32647",
                    Name = "WGS84 / UTM zone 47N",
                    Pcs = 2562
                },
                new Epsg
                {
                    Code = "3857",
                    Name = "WGS84 / Pseudo-Mercator",
                    Pcs = 2817
                }
            };
            // Index 0 is the "2490" entry, which keeps the list's selection in line with _mEpsgNo.
            EpsgCfg.SetSelected(0);
            // Every page gets this window. The POS, index and model pages are readonly and exist
            // only from here on. The camera and photo pages are re-created in NowSetShow if they
            // are ever null.
            this._mCameraPage = new PageCamera(this);
            this._mPosPage = new PagePos(this);
            this._mPhotoPage = new PagePhoto(this);
            this._mIndexPage = new PageIndex(this);
            this._mModelPage = new PageModel(this);
            // The lists start empty so later steps can add to them directly. _mPosDataTable stays
            // null until an import or PosSet fills it.
            this._mPosList = new List<string>();
            this._mHxList = new List<string>();
            this._mHxErrorList = new List<string>();
            this._mFileList = "";
            this._mIndexList = new List<IndexFile>();
            this._mDirPhotoList = new Dictionary<string, List<IndexFile>>();
            this._mDirList = new List<string>();
            this.Title = $@"{System.Windows.Forms.Application.ProductName} {System.Windows.Forms.Application.ProductVersion}";
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // Uses 900 when the maximized height is over 920, and otherwise 20 less than that
            // height. For example, 1040 gives 900 and 864 gives 844.
            this.Height = SystemParameters.MaximizedPrimaryScreenHeight > 920.0 ? 900.0 : SystemParameters.MaximizedPrimaryScreenHeight - 20.0;
            // Step 2, index and model stay disabled until CameraSet passes the camera step.
            this.BtnSet2.IsEnabled = false;
            this.BtnIndex.IsEnabled = false;
            this.BtnS3C.IsEnabled = false;
            this.BtnNext.Visibility = Visibility.Visible;
            this.BtnReturn.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Lets the pages, which all hold this window, enable or disable Next.
        /// </summary>
        public void NextShow(bool isShow)
        {
            this.BtnNext.IsEnabled = isShow;
        }

        /// <summary>
        /// Puts up the page for _mNowTag. It colours the current step's button #FF2997E2 and the
        /// others black, and sets the Return/Next visibility. Tags outside 0–4 change nothing.
        /// </summary>
        private void NowSetShow()
        {
            switch (this._mNowTag)
            {
                case 0:
                    this._mCameraPage = this._mCameraPage ?? new PageCamera(this);
                    this.ChangePage.Content = this._mCameraPage;
                    this.BtnSet1.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF2997E2"));
                    this.BtnSet2.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#000000"));
                    this.BtnSet3.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#000000"));
                    // Going back to the camera step disables step 2 again, so it is re-enabled
                    // only by passing CameraSet.
                    this.BtnSet2.IsEnabled = false;
                    this.BtnReturn.Visibility = Visibility.Hidden;
                    this.BtnNext.Visibility = Visibility.Visible;
                    break;
                case 1:
                    // The POS page gets the EPSG list, the current code and the latest records
                    // each time it is shown, so imports made meanwhile appear.
                    this._mPosPage.EpsgList = EpsgCfg.EpsgList;
                    this._mPosPage.EpsgNo = this._mEpsgNo;
                    this._mPosPage.PosInfoDataGrid.ItemsSource = this._mPosDataTable;
                    this.ChangePage.Content = this._mPosPage;
                    this.BtnSet1.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#000000"));
                    this.BtnSet2.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF2997E2"));
                    this.BtnSet3.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#000000"));
                    this.BtnSet2.IsEnabled = true;
                    this.BtnReturn.Visibility = Visibility.Visible;
                    this.BtnNext.Visibility = Visibility.Visible;
                    break;
                case 2:
                    // An empty grid means the values come from the text boxes. Convert throws on
                    // blank or non-numeric text, so the four numeric boxes must hold numbers here.
                    if (this._mCameraPage.DataGrid1.Items.Count == 0)
                    {
                        MCameraSetting = new CameraSetting
                        {
                            CameraModel = this._mCameraPage.MCameraModel.Text,
                            PixelSizeX = this._mCameraPage.MPixelSizeX.Text,
                            PixelSizeY = this._mCameraPage.MPixelSizeY.Text,
                            Resolution=this._mCameraPage.MResolution.Text,
                            HorizonalFov = Convert.ToInt32(this._mCameraPage.MHorizonalFov.Text),
                            VerticalFov = Convert.ToInt32(this._mCameraPage.MVerticalFov.Text),
                            FocalLength = Convert.ToDouble(this._mCameraPage.MFocalLength.Text),
                            StepLength = Convert.ToInt32(this._mCameraPage.MStepLength.Text)
                        };
                    }
                    // The photo page takes what the earlier steps gathered when it is shown.
                    this.PageImport._mPosDataTable = this._mPosDataTable;
                    this.PageImport._mPosList = this._mPosList;
                    this.PageImport._mHxList = this._mHxList;
                    this.PageImport._mHxErrorList = this._mHxErrorList;
                    this.PageImport._mFileList = this._mFileList;
                    // These copies are the only way the photo page sees data gathered by earlier
                    // steps. Coming back to step 2 refreshes them.
                    this.PageImport.EpsgNo = this._mEpsgNo;
                    this.UserConfig.CameraSetting = MCameraSetting;
                    _mPhotoPage = _mPhotoPage ?? new PagePhoto(this);
                    this.ChangePage.Content = this._mPhotoPage;
                    this.BtnSet1.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#000000"));
                    this.BtnSet2.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#000000"));
                    this.BtnSet3.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF2997E2"));
                    this.BtnReturn.Visibility = Visibility.Visible;
                    this.BtnNext.Visibility = Visibility.Visible;
                    break;
                // The index and model pages have no Next or Return; their buttons or the step
                // buttons are used instead.
                case 3:
                    this.ChangePage.Content = this._mIndexPage;
                    this.BtnReturn.Visibility = Visibility.Hidden;
                    this.BtnNext.Visibility = Visibility.Hidden;
                    break;
                case 4:
                    this.ChangePage.Content = this._mModelPage;
                    this.BtnReturn.Visibility = Visibility.Hidden;
                    this.BtnNext.Visibility = Visibility.Hidden;
                    break;
            }
        }

        private void BtnSetupOnClick(object sender, RoutedEventArgs e)
        {
            this._mNowTag = 0;
            this.NowSetShow();
        }

        /// <summary>
        /// Shows the index page directly without changing _mNowTag or calling SetData. The page
        /// keeps whatever the last CreateIndex gave it.
        /// </summary>
        private void BtnIndexOnClick(object sender, RoutedEventArgs e)
        {
            this.BtnSet1.Foreground = new SolidColorBrush(Colors.Black);
            this.BtnSet2.Foreground = new SolidColorBrush(Colors.Black);
            this.BtnSet3.Foreground = new SolidColorBrush(Colors.Black);
            this.BtnIndex.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF2997E2"));
            this.ChangePage.Content = this._mIndexPage;
            this.BtnReturn.Visibility = Visibility.Hidden;
            this.BtnNext.Visibility = Visibility.Hidden;
        }

        private void BtnS3COnClick(object sender, RoutedEventArgs e)
        {
            this.BtnSet1.Foreground = new SolidColorBrush(Colors.Black);
            this.BtnSet2.Foreground = new SolidColorBrush(Colors.Black);
            this.BtnSet3.Foreground = new SolidColorBrush(Colors.Black);
            this.BtnIndex.Foreground = new SolidColorBrush(Colors.Black);
            this.BtnS3C.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF2997E2"));
            // The text is replaced at once, because tag 4 makes NowSetShow put the model page into
            // ChangePage.
            this.ChangePage.Content = "导入模型";
            this._mNowTag = 4;
            this.NowSetShow();
        }

        private void BtnNextOnClick(object sender, RoutedEventArgs e)
        {
            // The first three steps are left through their own checks, which move on themselves.
            switch (this._mNowTag)
            {
                case 0:
                    this.CameraSet();
                    break;
                case 1:
                    this.PosSet();
                    break;
                case 2:
                    this.CreateIndex();
                    break;
                default:
                    // Only tags 3 and 4 reach here, and both wrap to the camera step. For example,
                    // 3 becomes 4, and 4 becomes 5, which is out of range and so becomes 0.
                    this._mNowTag++;
                    if (this._mNowTag is > 3 or < 0)
                    {
                        this._mNowTag = 0;
                    }
                    this.NowSetShow();
                    break;
            }
            // Checked after the step has run, so it uses the tag the step moved to. The POS page's
            // select-all box is cleared whenever steps 1 or 2 are entered this way.
            if (this._mNowTag is 1 or 2)
            {
                this._mPosPage.BtnAllSel.IsChecked = false;
            }
        }

        private void CameraSet()
        {
            // When the grid has rows, MCameraSetting keeps whatever it already holds.
            if (this._mCameraPage.DataGrid1.Items.Count == 0)
            {
                MCameraSetting = new CameraSetting
                {
                    CameraModel = this._mCameraPage.MCameraModel.Text,
                    PixelSizeX = this._mCameraPage.MPixelSizeX.Text,
                    PixelSizeY = this._mCameraPage.MPixelSizeY.Text,
                    Resolution = this._mCameraPage.MResolution.Text,
                    HorizonalFov = Convert.ToInt32(this._mCameraPage.MHorizonalFov.Text),
                    VerticalFov = Convert.ToInt32(this._mCameraPage.MVerticalFov.Text),
                    FocalLength = Convert.ToDouble(this._mCameraPage.MFocalLength.Text),
                    StepLength = Convert.ToInt32(this._mCameraPage.MStepLength.Text)
                };
            }
            // Passing the camera step unlocks the other step buttons for the rest of the session.
            this.BtnSet2.IsEnabled = true;
            this.BtnIndex.IsEnabled = true;
            this.BtnS3C.IsEnabled = true;
            this._mNowTag = 1;
            this.NowSetShow();
        }

        private void PosSet()
        {
            if (this._mPosPage.IsEmptyCheckList())
            {
                // Only a Yes answer stops here. Any other answer carries on with no POS file
                // selected.
                InfoBoxResult dialogResult = InfoBox.OpenInfoBox("特别警告：", "没有选中任何POS文件！");
                if (dialogResult == InfoBoxResult.Yes)
                {
                    return;
                }
            }
            // The records read from the chosen spreadsheets replace those imported before.
            this._mPosDataTable = this._mPosPage.GetPosInfos() ?? this._mPosDataTable;
            // Moving to tag 2 shows the photo page, which copies the records just read into
            // PageImport.
            this._mNowTag = 2;
            this.NowSetShow();
        }

        private void CreateIndex()
        {
            if (this._mPosPage.IsEmptyCheckList())
            {
                InfoBoxResult dialogResult = InfoBox.OpenInfoBox("特别警告：", "没有选中任何POS文件！");
                if (dialogResult == InfoBoxResult.Yes)
                {
                    return;
                }
            }

            // A non-empty NoCheck_error list raises a second warning. As above, only Yes aborts.
            if (this._mPosPage.NoCheck_error.Count > 0)
            {
                InfoBoxResult dialogResult = InfoBox.OpenInfoBox("温馨提示：", "检测到未连接坐标!");
                if (dialogResult == InfoBoxResult.Yes)
                {
                    return;
                }
            }
            this._mIndexList = this._mPhotoPage.MIndexFileList;
            // The POS list, camera, records, per-folder photos, folder order and EPSG code are
            // handed to the index page before it is shown.
            this._mIndexPage.SetData(this._mPosList.ToArray(), MCameraSetting ?? new CameraSetting(), this._mPosDataTable, this._mDirPhotoList, this._mDirList, this._mEpsgNo);
            this._mNowTag = 3;
            this.NowSetShow();
            // This must follow NowSetShow, which hides Return for tag 3. Return is shown again so
            // the user can step back to the photos.
            this.BtnReturn.Visibility = Visibility.Visible;
            this.BtnNext.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Jumps to the POS step without CameraSet, so MCameraSetting is not rebuilt from the
        /// boxes.
        /// </summary>
        private void BtnSet2OnClick(object sender, RoutedEventArgs e)
        {
            this._mNowTag = 1;
            this.NowSetShow();
        }

        private void BtnSet3OnClick(object sender, RoutedEventArgs e)
        {
            // Goes through the same selection check as Next on the POS step.
            this.PosSet();
        }

        private void BtnCreateIndexOnClick(object sender, RoutedEventArgs e)
        {
            this.CreateIndex();
        }

        private void BtnReturnOnClick(object sender, RoutedEventArgs e)
        {
            // Steps back one tag and clamps at 0. For example, 3 goes to 2, which re-runs the step
            // 2 copy into PageImport, and 0 goes to -1, which becomes 0.
            this._mNowTag--;
            if (this._mNowTag is > 3 or < 0)
            {
                this._mNowTag = 0;
            }
            this.NowSetShow();
            // The select-all box is cleared only on arriving at steps 1 or 2.
            if (this._mNowTag is not (1 or 2))
            {
                return;
            }

            this._mPosPage.BtnAllSel.IsChecked = false;
        }

        /// <summary>
        /// Loads an .I3DPS or .csv index file as the only POS source and fills the camera page's
        /// fields from it. Cancelling the dialog changes nothing.
        /// </summary>
        private void BtnGoToCutIndexOnClick(object sender, RoutedEventArgs e)
        {
            string inputFilePath;
            var folderPath = new Microsoft.Win32.OpenFileDialog
            {
                Filter = @"相机原生格式索引文件|*.I3DPS;*.csv"
            };
            if (folderPath.ShowDialog(this) != true)
            {
                return;
            }
            inputFilePath = folderPath.FileName;
            FileFetch.IniInputFile(inputFilePath);
            // Clearing the grid makes CameraSet and step 2 build MCameraSetting from the text
            // boxes filled below.
            this._mCameraPage.DataGrid1.Items.Clear();
            this._mPosDataTable = FileGet.GetPosInfoList(_mEpsgNo);
            // Replaces the whole POS list with this single file, unlike the folder import, which
            // adds to it.
            this._mPosList = new List<string> { inputFilePath };
            this._mPosPage.PosInfoDataGrid.ItemsSource = this._mPosDataTable;
            var cameraPage = this._mCameraPage;
            cameraPage.DataGrid1.Items.Clear();

            cameraPage.MCameraModel.Text = FileFetch.MCameraModelTwo;
            cameraPage.Picture.Source = FileFetch.MImgSourceTwo;
            cameraPage.MPixelSizeX.Text = FileFetch.PixelSizeXTwo;
            cameraPage.MPixelSizeY.Text = FileFetch.PixelSizeYTwo;
            cameraPage.MResolution.Text = FileFetch.ResolutionTwo;
            // A zero value leaves the box blank. The blank must be filled before Next, since
            // CameraSet converts these boxes to numbers.
            if (FileFetch.HorizonalFov != 0)
            {
                cameraPage.MHorizonalFov.Text = FileFetch.HorizonalFov.ToString();
            }
            else
            {
                cameraPage.MHorizonalFov.Text = @"";
            }
            if (FileFetch.VerticalFov != 0)
            {
                cameraPage.MVerticalFov.Text = FileFetch.VerticalFov.ToString();
            }
            else
            {
                cameraPage.MVerticalFov.Text = @"";
            }
            if (FileFetch.FocalLength != 0.0)
            {
                cameraPage.MFocalLength.Text = FileFetch.FocalLength.ToString();
            }
            else
            {
                cameraPage.MFocalLength.Text = @"";
            }
            if (FileFetch.StepLength != 0)
            {
                cameraPage.MStepLength.Text = FileFetch.StepLength.ToString();
            }
            else
            {
                cameraPage.MStepLength.Text = @"";
            }
        }

        /// <summary>
        /// Loads POS records from a chosen folder and records, for each .TXT found under it, its
        /// file path and its directory.
        /// </summary>
        private void BtnP4DOnClick(object sender, RoutedEventArgs e)
        {
            using var folderPath = new FolderBrowserDialog();
            try
            {
                if (folderPath.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
                ProgramLog.Log.Info($"图像影像路径文件地址:{folderPath.SelectedPath}");
                // Holds the chosen folder path, which reaches the photo page through PageImport.
                this._mFileList = folderPath.SelectedPath;
                this._mCameraPage.DataGrid1.Items.Clear();
                this._mPosDataTable = FileGet.GetPosInfoListFromDir(folderPath.SelectedPath, this._mEpsgNo);
                // Searches subfolders as well. _mDirList and _mPosList are not cleared first, so a
                // second folder import adds to the first; the Contains check keeps each file path
                // in _mPosList only once.
                foreach (var file in Directory.GetFiles(folderPath.SelectedPath, "*.TXT",
                             SearchOption.AllDirectories))
                {
                    string dir = Path.GetDirectoryName(file); 
                        this._mDirList.Add(dir ?? string.Empty);
                    if (!this._mPosList.Contains(file)) this._mPosList.Add(file);
                }
                // Removes duplicate folders, sorts by length descending, then reverses, which
                // leaves them ordered by path length ascending. For example, "C:\a\bb", "C:\a",
                // "C:\a\b" become "C:\a", "C:\a\b", "C:\a\bb".
                this._mDirList = this._mDirList.Distinct().OrderByDescending(o => o.Length).ToList().Reverse<string>()
                    .ToList<string>();
                // The photos of each folder, with their POS records, for the index step.
                this._mDirPhotoList = FileGet.GetDirPhotoList(this._mDirList, this._mPosDataTable);
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown, but fields already assigned before the
                // exception, such as _mPosDataTable, keep their new values.
                ProgramLog.Log.Error(ex);
                MessageBox.Show(ex.Message);
            }
        }
    }
}
