/*
 * Turns a set of photo strips and their POS rows into stored strip records, and then into cut and
 * OPK jobs. SetData hands in the strips, POS rows, directories and EPSG code. BtnIndexOnClick
 * writes per-strip head, folder, height-group and post rows, then reveals the height and cut
 * panels. The step buttons load the step-1 list, the five-entry camera map and the area map; the
 * index and cut handlers read these as shared state, and CheckCb and CheckSetp2 guard that order.
 * Per-strip height offsets default to 0.2 and are subtracted from photo heights before they are
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TORVIRA.Model.PointCloud.CoreData;
using TORVIRA.PointCloud.CoreData;
using HostShare.Forms;
using HostShare.GIS.KML;
using HostShare.GUI;
using HostShare.Language;
using HostShare.Math;
using HostShare.Model;
using HostShare.Other;
using MahApps.Metro.Controls;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace CCIndex
{
    public partial class PageIndex
    {
        private readonly Color _mDefaultColor = Color.FromArgb(255, 241, 228, 228);
        /// <summary>
        /// Entries for the camera chosen in ComboBoxCamera. ShowSetp reads indexes 0 to 4, so a
        /// camera needs at least five entries. The index and cut handlers return early while this
        /// is null.
        /// </summary>
        private List<CameraSetting> _mCameraOpkList;
        private CameraSetting _mCameraSetting;

        /// <summary>
        /// POS rows from SetData. A per-strip height edit finds each photo's row by ImgId == FileNo
        /// and rewrites its GroupId.
        /// </summary>
        private List<PosInfo> _mPosDataTable = new List<PosInfo>();
        /// <summary>
        /// Maps each strip key to its photos. Enumeration order fixes the order of database writes
        /// and of rows in the height editor. Every list must be non-empty, because BtnIndexOnClick
        /// reads the first and last photo of each strip.
        /// </summary>
        private Dictionary<string, List<IndexFile>> _mDirPhotoList;
        /// <summary>
        /// Strip directories. BtnIndexOnClick refuses to run unless every entry has ':' as its
        /// second character.
        /// </summary>
        private List<string> _mDir;
        private string _mEpsgNo;
        private List<PointD> _mKmlPoints = new List<PointD>();
        private string[] _mFileList;
        /// <summary>
        /// Set by SetData and ShowDirCb. BtnDefaultOnClick consumes it to show GBoxOpk once and
        /// then clears it.
        /// </summary>
        private bool _mDataHas;
        private readonly double _mQin = 90 - 2.432521501160888;
        private double _mZhengFoc = 100d;
        private double _mCeFoc = 100d;
        private double _mZhengChangP = 0.32;
        private double _mZhengKuanP = 0.32;
        private double _mCeChangJiao = 70d;
        private double _mCeKuanJiao = 70d;

        private double _mCeChangeP;

        private double _mCeKuanP;

        /// <summary>
        /// Last selections of the five direction combo boxes; null once a box is emptied.
        /// </summary>
        private string _mFileZheng;
        private string _mFileQian;
        private string _mFileHou;
        private string _mFileZuo;
        private string _mFileYou;
        /// <summary>
        /// Maps each strip key to the height offset in metres that is subtracted from MmCenterZ.
        /// GoClearPosHeightSet resets every strip to 0.2, and a key that is missing also falls back
        /// to 0.2.
        /// </summary>
        private readonly Dictionary<string, double> _mPosHeight = new Dictionary<string, double>();
        /// <summary>
        /// Step-1 list sorted by ImgPath, so its middle element, the one FollowPos is called on, is
        /// the same for the same file.
        /// </summary>
        private List<PhotoOpk> _mZhengOpk;
        /// <summary>
        /// Camera OPK entries keyed by Labels.CameraPhotoDir. The handlers need exactly five
        /// entries, and ChangeOpKtoFileOpk and BtnIndexOnClick look up the keys zheng, qian, hou,
        /// zuo and you.
        /// </summary>
        private readonly Dictionary<string, PhotoOpk> _mCameraOpk = new Dictionary<string, PhotoOpk>();
        /// <summary>
        /// Set only after the step-1 and step-2 files have been read; CheckSetp2 throws while
        /// either flag is false.
        /// </summary>
        private bool _mSetp1;
        private string _mZhengXml;
        private bool _mSetp2;
        private string _mCameraXml;
        /// <summary>
        /// Area map from step 3: the text before the first ':' of ImgPath maps to the entries with
        /// that prefix. CreateCutIndex indexes it by folder name.
        /// </summary>
        private Dictionary<string, List<PhotoOpk>> _mAreaPok;
        private string _mAreaXml;
        /// <summary>
        /// Single characters that a numeric box accepts.
        /// </summary>
        private readonly string[] _mNumberChars = "1,2,3,4,5,6,7,8,9,0,.,-".Split(',');

        /// <summary>
        /// The height editor is built in PageLoaded rather than here, because SetData cannot have
        /// supplied strips yet while the instance is being constructed.
        /// </summary>
        public PageIndex()
        {
            InitializeComponent();
            Loaded += PageLoaded;
        }

        /// <summary>
        /// Clearing first keeps rows from piling up. GoClearPosHeightSet also resets every offset
        /// to 0.2, so offsets edited before the page is shown again are lost. With no strips
        /// nothing is built, which also keeps First() in the builder from running on an empty map.
        /// </summary>
        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded comes with every showing of the page, so the editor is built anew each time.
            GBoxPosHeight.Children.Clear();
            if (_mDirPhotoList != null && _mDirPhotoList.Count > 0) GoClearPosHeightSet();
        }

        /// <summary>
        /// Returns the page to the camera-only state used after the background camera job. The
        /// camera list is rebuilt, BtnDefaultOnClick ignores the sender argument, and every other
        /// panel is hidden.
        /// </summary>
        public void NoDataShow()
        {
            BtnDefaultOnClick(_mCameraSetting, null);
            GBoxCamera.Visibility = Visibility.Visible;
            BtnIndex.Visibility = Visibility.Hidden;
            TextIndex.Visibility = Visibility.Hidden;
            GBoxOpk.Visibility = Visibility.Hidden;
            GbCut.Visibility = Visibility.Hidden;
            GBoxPosHeight.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Resets the direction combos, the file summary and the camera list to the 内置 entry. It
        /// also empties _mCameraOpk, so the step-2 camera file must be loaded again afterwards.
        /// </summary>
        private void BtnDefaultOnClick(object sender, RoutedEventArgs e)
        {
            ComboBoxZheng.Items.Clear();
            ComboBoxQian.Items.Clear();
            ComboBoxHou.Items.Clear();
            ComboBoxZuo.Items.Clear();
            ComboBoxYou.Items.Clear();

            TextIndex.Text = null;
            // Each file is placed in front of the text so far, so files a and b give b|a|, with
            // the last file first.
            if (_mFileList != null && _mFileList.Length > 0)
                foreach (var s in _mFileList)
                    TextIndex.Text = $"{s}|{TextIndex.Text}";

            _mCameraOpk.Clear();
            _mCameraOpkList = _mCameraSetting.DirCameraData["内置"];
            ComboBoxCamera.Items.Clear();
            foreach (var p in _mCameraOpkList)
                ComboBoxCamera.Items.Add(p.CamName);

            // Setting SelectedIndex on the freshly cleared box raises
            // ComboBoxCameraSelectionChanged. ShowSetp then replaces _mCameraOpkList with the
            // selected camera's entries and refills the direction combos.
            if (ComboBoxCamera.Items.Count > 0)
                ComboBoxCamera.SelectedIndex = 0;

            // GBoxOpk is revealed only on the first call after SetData or ShowDirCb has set the
            // flag.
            if (_mDataHas) GBoxOpk.Visibility = Visibility.Visible;
            _mDataHas = false;
        }

        /// <summary>
        /// Takes the data for a new run and resets the page. BtnDefaultOnClick and then ShowDirCb
        /// each rebuild the camera list. Because ShowDirCb runs last, the camera box, OPK box,
        /// index button and file summary end up visible while the cut and height panels stay
        /// hidden.
        /// </summary>
        public void SetData(string[] files, CameraSetting cs, List<PosInfo> pdt, Dictionary<string, List<IndexFile>> dpl,
            List<string> dir, string epsg)
        {
            _mFileList = files;
            _mCameraSetting = cs;
            _mPosDataTable = pdt;
            _mDirPhotoList = dpl;
            _mDir = dir;
            _mEpsgNo = epsg;
            _mDataHas = true;
            GBoxCamera.Visibility = Visibility.Visible;
            GBoxOpk.Visibility = Visibility.Hidden;
            GbCut.Visibility = Visibility.Hidden;
            GBoxPosHeight.Visibility = Visibility.Hidden;
            BtnDefaultOnClick(null, null);

            ShowDirCb();
            BtnIndex.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Validates the strips and the five camera entries, then runs the database write inside a
        /// LabelTile job. When the job closes, the folder tree is refreshed and the page switches
        /// to the cut and height panels.
        /// </summary>
        private void BtnIndexOnClick(object sender, RoutedEventArgs e)
        {
            // A directory passes when its second character is ':'. For 10 strips with 2 failing,
            // the message reports 10 and 2 and nothing is written.
            var dirPhotoList = _mDir.Where(p => p[1] == ':').ToList();
            if (dirPhotoList.Count != _mDir.Count)
            {
                int jsfc = _mDir.Count - dirPhotoList.Count;
                MessageBox.Show($"{_mDir.Count}个航带，{jsfc}个无8位命名");
                return;
            }

            // Exactly five entries, one per direction key looked up below, are required; fewer or
            // more stops the run here.
            if (_mCameraOpk.Count != 5)
            {
                MessageBox.Show("请选择完整文件!");
                return;
            }

            var jd = 0;
            var labelTile1 = new LabelTile();
            labelTile1.TileExcuteEvevt += (o, args) =>
            {
                var t = (LabelTile)o;
                using (var db = new POS())
                using (var db6 = new Hight())
                using (var db9 = new PointCloud())
                using (var db11 = new DConfig())
                {
                    // The EPSG row for _mEpsgNo must exist, or First throws. short.Parse throws on
                    // a code that is not a number.
                    var qepsg = db11.Epsgs.Where(p => p.EpsgNo == short.Parse(_mEpsgNo)).ToList().First();
                    var tileCenter = 0.5 * (qepsg.FirstEasting + qepsg.SecondEasting);
                    var lableIds = Labels.RandomKey(0);
                    // The new id is one past the highest stored Id. On an empty table
                    // FirstOrDefault yields 0, so the first id is 1.
                    var id = db.Hd.OrderByDescending(c => c.Id).Select(c => c.Id).FirstOrDefault() + 1;
                    var groupId = id.ToString();
                    var heightGroupId = lableIds["Hot"];
                    // midHx is the mean of the EPSG row's two eastings and serves as the zero
                    // point of the h2 term in the GroupId formula below.
                    var midHx = (qepsg.FirstEasting + qepsg.SecondEasting) / 2;
                    Tile hd = new Tile { TileId = id.ToString(), TileName = "航带设计" };
                    db.Hd.Add(hd);
                    // Tags is 3 when any strip offset is at least 0.2, otherwise 0. The 0.2
                    // default counts, so Tags is 0 only if every strip was lowered, for example
                    // all set to 0.1.
                    var customHeight =
                        new GroupTags
                        {
                            Id = heightGroupId,
                            Group = $"{hd.Id}航点高程及设计文件",
                            Tags = _mPosHeight.Count(pair => pair.Value >= 0.2) > 0 ? 3 : 0
                        };
                    db6.Heights.Add(customHeight);
                    // si becomes each strip folder's Sort value: 0, 1, 2 in enumeration order.
                    var si = 0;
                    foreach (var s in _mDirPhotoList)
                    {
                        // Fresh keys for each strip name the head's files, the area folder and the
                        // three height groups.
                        var fids = Labels.RandomKey(0);
                        // PostDistence is the straight-line distance between the first and last
                        // photos' original centres, rounded to 4 places.
                        DbHead dbHead = new DbHead
                        {
                            Id = lableIds,
                            Branch = s.Key,
                            CaptureOrderFile = fids["Cpost"],
                            EpsgId = $"EPSG:{_mEpsgNo}",
                            SumPost = s.Value.Count,
                            NullPost = 0,
                            ParentId = hd.Id,
                            PostDistence =
                                Math.Round(
                                    Mathf.LineDis(s.Value[0].OriginalCenterX,
                                        s.Value[0].OriginalCenterY, s.Value[s.Value.Count - 1].OriginalCenterX,
                                        s.Value[s.Value.Count - 1].OriginalCenterY), 4),
                            PartSketchFile = fids["PartSketchFile"],
                            PostFile = fids["PostFile"],
                            UncalculateEstNorth = fids["UncalculateEstNorth"],
                            ZFile = fids["ZFile"],
                            JFile = fids["JFile"],
                            KFile = fids["KFile"],
                            ZZFile = fids["ZZFile"],
                            YFile = fids["YFile"],
                            SZFile = fids["SZFile"],
                            XZFile = fids["XZFile"],
                            XYFile = fids["XYFile"],
                            SYFile = fids["SYFile"],
                            Req = fids["Req"]
                        };
                        db.DBhead.Add(dbHead);
                        // The area folder is named after the strip's Cpost key and placed under
                        // groupId, with Sort set to the strip's position.
                        TORVIRA.Model.PointCloud.CoreData.Folder folder = new TORVIRA.Model.PointCloud.CoreData.Folder
                        {
                            Id = lableIds,
                            Name = $"片区 {fids["Cpost"]}",
                            ParentId = groupId,
                            Sort = si
                        };
                        db9.Folders.Add(folder);
                        si += 1;
                        // Three height groups per strip, tagged 1, 0 and 2. Their ids come from
                        // the strip keys and their names from lableIds.
                        var customHeight1 =
                            new GroupTags
                            {
                                Id = fids["HeightDbId"],
                                Group = $"{lableIds}地面点高程",
                                Tags = 1
                            };
                        var customHeight2 =
                            new GroupTags
                            {
                                Id = fids["HeightImgId"],
                                Group = $"{lableIds}影像点高程",
                                Tags = 0
                            };
                        var customHeight3 =
                            new GroupTags
                            {
                                Id = fids["HeightHeId"],
                                Group = $"{lableIds}融合区高程",
                                Tags = 2
                            };
                        db6.Heights.Add(customHeight1);
                        db6.Heights.Add(customHeight2);
                        db6.Heights.Add(customHeight3);
                        // jdq is the first photo's CaptureOrder. Subtracting it and adding 1
                        // renumbers the strip from 1, so 57, 58, 59 become 1, 2, 3.
                        var jdq = s.Value[0].CaptureOrder;
                        var s1 = 0;
                        foreach (var indexFile in s.Value)
                        {
                            // ActText shows the strip key and the photo's 1-based position within
                            // it; jd counts photos across all strips.
                            t.ActText = $"生成航带{s.Key} ||| {1 + s1}/{s.Value.Count}";
                            t.ActProcess = $"{jd + 1}/{_mDir.Count}";
                            jd += 1;
                            s1 += 1;
                            // Mathf.BlParaFift gives the metric centre from MmCenterX and
                            // MmCenterY, and both the height table and the post row use it. The
                            // height passed to GetHeightData, and stored as MeterCenterZ and
                            // BlHeight, is MmCenterZ minus the strip offset: with the default 0.2,
                            // 35.70 becomes 35.50.
                            Mathf.BlParaFift(indexFile.MmCenterX, indexFile.MmCenterY, out double meterCenterX,
                                out double meterCenterY);

                            // 写航点高程表
                            customHeight.GetHeightData(indexFile.Id, ushort.Parse(_mEpsgNo), meterCenterX, meterCenterY,
                                indexFile.MmCenterZ - (_mPosHeight.ContainsKey(s.Key)
                                    ? _mPosHeight[s.Key]
                                    : 0.2), false);

                            // 写POS XD0数据库
                            var x0xfun =
                                db.Pos.Where(p => p.TileId == hd.Id && p.FileName == indexFile.FileNo)
                                    .ToList();
                            // Matching POS rows are those for the new tile and this FileNo. A
                            // photo with no match gets no post row and is skipped without a
                            // message.
                            if (x0xfun.Count > 0)
                            {
                                // GroupId = (h1 + h2) × 0.125, where h1 comes from Y and h2 from X
                                // relative to midHx. Trace: Y = 0 gives h1 ≈ 48656.45; X = midHx
                                // gives h2 = 0; 48656.45 × 0.125 = 6082.06, which rounds to 6082.
                                // When (X − midHx) × 0.0155722222 rounds below zero,
                                // Convert.ToUInt32 throws OverflowException.
                                double h1 = (meterCenterY + 3601796.0) * 0.013508940653;
                                uint h2 = Convert.ToUInt32(Math.Round((meterCenterX - midHx) * 0.0155722222));
                                uint jhx = Convert.ToUInt32((h1 + h2) * 0.125);
                                // Every matching row receives the same GroupId and the EPSG code.
                                for (int pi = 0; pi < x0xfun.Count; ++pi)
                                {
                                    x0xfun[pi].GroupId = jhx;
                                    x0xfun[pi].CoordinateReferenceId = (ushort)qepsg.EpsgNo;
                                }

                                // The post row copies capture time, position mode, angles, PitchM
                                // and YawM from the first matching POS row. It takes Roll, Pitch
                                // and NorthVelocity from the photo, rounded to 4 places, and the
                                // five direction file paths from _mCameraOpk.
                                db.Post.Add(new Post
                                {
                                    Id = indexFile.Id,
                                    TileId = hd.Id,
                                    BranchName = s.Key,
                                    FileName = indexFile.FileNo,
                                    GroupId = $"{hd.Id}_{s.Key}",
                                    ImgName = null,
                                    DataCaptureTimeSecond = x0xfun[0].DataCaptureTime,
                                    CoordinateReferenceId = short.Parse(_mEpsgNo),
                                    PositionMode = x0xfun[0].PositionMode,
                                    MeterCenterX = Math.Round(meterCenterX, 4),
                                    MeterCenterY = Math.Round(meterCenterY, 4),
                                    MeterCenterZ =
                                        Math.Round(
                                            indexFile.MmCenterZ -
                                            (_mPosHeight.ContainsKey(s.Key) ? _mPosHeight[s.Key] : 0.2),
                                            4),
                                    BlHeight =
                                        Math.Round(
                                            indexFile.MmCenterZ -
                                            (_mPosHeight.ContainsKey(s.Key) ? _mPosHeight[s.Key] : 0.2),
                                            4),
                                    XyaAngle = x0xfun[0].XyaAngle,
                                    OmegaAngle = x0xfun[0].OmegaAngle,
                                    PhiyAngle = x0xfun[0].PhiyAngle,
                                    CaptureOrder = indexFile.CaptureOrder - jdq + 1,
                                    AreaStrip = s.Key,
                                    ZFile = _mCameraOpk["zheng"].FilePath,
                                    JFile = _mCameraOpk["qian"].FilePath,
                                    KFile = _mCameraOpk["hou"].FilePath,
                                    ZZFile = _mCameraOpk["zuo"].FilePath,
                                    YFile = _mCameraOpk["you"].FilePath,
                                    Sort = indexFile.Sort,
                                    NorthVelocity = Math.Round(indexFile.Sd, 4),
                                    EastVelocity = 0.0,
                                    SkyVelocity = 0.0,
                                    Heave = 0.0,
                                    Roll = Math.Round(indexFile.Rx, 4),
                                    Pitch = Math.Round(indexFile.Ry, 4),
                                    PitchM = x0xfun[0].PitchM,
                                    YawM = x0xfun[0].YawM
                                });
                            }
                        }

                        // Each strip saves its KML and commits db and db6 before the next strip
                        // starts, so strips already done stay stored if a later one throws. db9's
                        // folders are committed only at the end, together with the group KML.
                        new HostShare.GIS.KML.Kml(lableIds, 0).SaveToFileDb(db9, $"片区_{fids["Cpost"]}");
                        db.SaveChanges();
                        db6.SaveChanges();
                    }

                    new Kml(groupId, 0).SaveToFileDb(db9, hd.TileName);
                    db9.SaveChanges();
                }
            };
            // Runs after the job: the folder tree is refreshed and only the cut and height panels
            // stay visible, so heights are edited after the strips have been written.
            labelTile1.TileCloseEvent += (o, args) =>
            {
                HmWind.ShowFolderTrees();
                GBoxCamera.Visibility = Visibility.Hidden;
                BtnIndex.Visibility = Visibility.Hidden;
                TextIndex.Visibility = Visibility.Hidden;
                GBoxOpk.Visibility = Visibility.Hidden;
                GbCut.Visibility = Visibility.Visible;
                GBoxPosHeight.Visibility = Visibility.Visible;
            };
            labelTile1.Start();
        }

        /// <summary>
        /// Rebuilds the height editor for the current strips. It adds a row that sets every offset,
        /// a row that sets every offset from a negated value, and one row per strip. Every offset
        /// starts at 0.2 again. At least one strip is needed, because the second row reads First().
        /// </summary>
        private void GoClearPosHeightSet()
        {
            _mPosHeight.Clear();
            foreach (var dk in _mDirPhotoList) _mPosHeight.Add(dk.Key, 0.2);

            StackPanel spHeight = new StackPanel();

            var tbAll = new TextBox
            {
                Width = 60,
                Height = 15,
                Text = "0.20",
                HorizontalContentAlignment = HorizontalAlignment.Center,
                FontSize = 9
            };

            spHeight.Children.Add(new TextBox
            {
                Width = 80,
                Height = 20,
                Text = "修改全部",
                Margin = new Thickness(15, 5, 0, 0),
                IsReadOnly = true,
                IsReadOnlyCaretVisible = false,
                BorderThickness = new Thickness(0),
                Background = new SolidColorBrush(Colors.Transparent)
            });

            var bt = new Button
            {
                Width = 50,
                Height = 15,
                Content = "修改",
                VerticalContentAlignment = VerticalAlignment.Center

            };
            bt.Click += (sender, args) => _mDirPhotoList.Keys.ToList().ForEach(p =>
                _mPosHeight[p] = Convert.ToDouble(tbAll.Text));

            var sDP = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(10) };
            sDP.Children.Add(tbAll);
            sDP.Children.Add(new TextBox
            {
                Width = 30,
                Height = 20,
                Text = "米",
                IsReadOnly = true,
                IsReadOnlyCaretVisible = false,
                BorderThickness = new Thickness(0),
                Background = new SolidColorBrush(Colors.Transparent)
            });
            sDP.Children.Add(bt);
            spHeight.Children.Add(sDP);
            spHeight.Children.Add(new TextBox
            {
                Width = 110,
                Height = 20,
                Text = "差值点最低高度",
                Margin = new Thickness(15, 0, 0, 0),
                IsReadOnly = true,
                IsReadOnlyCaretVisible = false,
                BorderThickness = new Thickness(0),
                Background = new SolidColorBrush(Colors.Transparent)
            });
            // This box shows the negated offset, so the default 0.2 appears as -0.200.
            var tbBl = new TextBox
            {
                Width = 60,
                Height = 15,
                Text = (-_mPosHeight.First().Value).ToString("F3"),
                HorizontalContentAlignment = HorizontalAlignment.Center,
                FontSize = 9
            };
            var bt1 = new Button
            {
                Width = 50,
                Height = 15,
                Content = "修改",
                VerticalContentAlignment = VerticalAlignment.Center
            };
            // The value is negated back when stored, so typing -0.5 sets every offset to 0.5.
            bt1.Click += (sender, args) => _mDirPhotoList.Keys.ToList().ForEach(p =>
                _mPosHeight[p] = -Convert.ToDouble(tbBl.Text));
            var sDP1 = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(10) };
            sDP1.Children.Add(tbBl);
            sDP1.Children.Add(new TextBox
            {
                Width = 30,
                Height = 20,
                Text = "米",
                IsReadOnly = true,
                IsReadOnlyCaretVisible = false,
                BorderThickness = new Thickness(0),
                Background = new SolidColorBrush(Colors.Transparent)
            });
            sDP1.Children.Add(bt1);
            spHeight.Children.Add(sDP1);
            spHeight.Children.Add(new TextBox
            {
                Width = 60,
                Height = 20,
                Text = "航点高程",
                Margin = new Thickness(15, 0, 0, 0),
                IsReadOnly = true,
                IsReadOnlyCaretVisible = false,
                FontSize = 12,
                BorderThickness = new Thickness(0),
                Background = new SolidColorBrush(Colors.Transparent)
            });
            // One row per strip. Each lambda captures its own dk, so a button changes only its own
            // strip.
            foreach (var dk in _mDirPhotoList)
            {
                var tb = new TextBox
                {
                    Width = 60,
                    Height = 15,
                    Text = "0.20",
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    FontSize = 9
                };
                var bt10 = new Button
                {
                    Width = 50,
                    Height = 15,
                    Content = "修改",
                    VerticalContentAlignment = VerticalAlignment.Center
                };
                // Stores the strip's offset and recomputes its photos. MmCenterZ becomes the POS
                // MeterCenterZ minus the offset (35.70 − 0.20 = 35.50), and the matched POS row's
                // GroupId is recalculated with the same formula as in BtnIndexOnClick.
                bt10.Click += (sender, args) =>
                {
                    _mPosHeight[dk.Key] = Convert.ToDouble(tb.Text);
                    var fz = Convert.ToDouble(tb.Text);
                    // Here midHx is half the largest MeterCenterX over all POS rows, rounded to an
                    // int; BtnIndexOnClick uses the EPSG easting mean instead.
                    int midHx = Convert.ToInt32(_mPosDataTable.OrderByDescending(p => p.MeterCenterX).First().MeterCenterX / 2);
                    // Photos are handled in parallel by up to 20 workers. Each photo needs a POS
                    // row whose ImgId equals its FileNo, or First throws.
                    _mDirPhotoList[dk.Key].AsParallel().WithExecutionMode(ParallelExecutionMode.ForceParallelism)
                        .WithDegreeOfParallelism(20).ForAll(p =>
                        {
                            var thisPos = _mPosDataTable.First(k => k.ImgId == p.FileNo);
                            double h1 = (thisPos.MeterCenterY + 3601796) * 0.013508940653;
                            uint h2 = Convert.ToUInt32(Math.Round((thisPos.MeterCenterX - midHx) * 0.0155722222));
                            thisPos.GroupId = Convert.ToUInt32((h1 + h2) * 0.125);
                            p.MmCenterZ = thisPos.MeterCenterZ - fz;
                        });
                };
                var sDP2 = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(10) };
                sDP2.Children.Add(tb);
                sDP2.Children.Add(new TextBox
                {
                    Width = 30,
                    Height = 20,
                    Text = "米",
                    IsReadOnly = true,
                    IsReadOnlyCaretVisible = false,
                    BorderThickness = new Thickness(0),
                    Background = new SolidColorBrush(Colors.Transparent)
                });
                sDP2.Children.Add(bt10);
                // The box beside the button shows the strip key the row belongs to.
                sDP2.Children.Add(new TextBox { Width = 50, Height = 20, Text = dk.Key });
                spHeight.Children.Add(sDP2);
            }

            // All rows go into GBoxPosHeight, which PageLoaded clears beforehand.
            GBoxPosHeight.Children.Add(spHeight);
        }

        /// <summary>
        /// Shows the camera, OPK, index and summary controls and hides the cut and height panels.
        /// It re-arms _mDataHas so that the BtnDefaultOnClick call keeps GBoxOpk visible.
        /// </summary>
        private void ShowDirCb()
        {
            _mDataHas = true;
            GBoxCamera.Visibility = Visibility.Visible;
            BtnIndex.Visibility = Visibility.Visible;
            TextIndex.Visibility = Visibility.Visible;
             GBoxOpk.Visibility = Visibility.Visible;
            GbCut.Visibility = Visibility.Hidden;
            GBoxPosHeight.Visibility = Visibility.Hidden;
            BtnDefaultOnClick(null, null);
        }

        private void NumberTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the set of characters is checked, not their order, so text such as 1-2 or 1..2
            // still reaches the later parse.
            e.Handled = !_mNumberChars.Contains(e.Text);
        }

        /// <summary>
        /// Loads the strip line from a KML file. Fewer than two points, or a cancelled dialog,
        /// leave _mKmlPoints empty, which CheckCb treats as having no line.
        /// </summary>
        private void BtnKmlOnClick(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()
            {
                Filter = "Kml文件(.kml)|*.kml"
            };
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                TextKml.Text = openFileDialog.FileName;
                _mKmlPoints = Kml.GetKmlLinePoints(openFileDialog.FileName);
                if (_mKmlPoints.Count < 2)
                {
                    _mKmlPoints.Clear();
                    MessageBox.Show("航带线至少需要两个点");
                }
            }
            else
            {
                _mKmlPoints.Clear();
            }
        }

        /// <summary>
        /// With the KML box checked, CheckCb already demands two points, so the direct path is
        /// taken. The confirmation dialog is reached only when the box is unchecked or null, and
        /// only OK starts CreateCutIndex.
        /// </summary>
        private void BtnCreateCutIndexOnClick(object sender, RoutedEventArgs e)
        {
            if (!CheckCb())
            {
                MessageBox.Show(Msg.NotComplete);
                return;
            }

            if (_mKmlPoints.Count > 0 && CheckBoxKmlPos.IsChecked == true)
            {
                CreateCutIndex();
            }
            else
            {
                OwnedMessageBox.Show(Application.Current.MainWindow, Msg.CreateCutIndex(CheckBoxKmlPos.IsChecked), "提醒",
                    "确定", null, "取消",
                    p =>
                    {
                        if (CheckBoxKmlPos.IsChecked == true)
                        {
                            if (p == MessageBoxResult.OK)
                            {
                                CreateCutIndex();
                            }
                        }
                        else
                        {
                            if (p == MessageBoxResult.OK)
                            {
                                CreateCutIndex();
                            }
                        }
                    }, true);
            }
        }

        /// <summary>
        /// Passes when each checked box has its input: either OPK box needs exactly five camera
        /// entries, and the KML box needs at least two points. With nothing checked it passes.
        /// </summary>
        private bool CheckCb()
        {
            if (CheckBoxOpk1.IsChecked == true && (_mCameraOpk == null || _mCameraOpk.Count!=5))
                return false;

            if (CheckBoxOpk2.IsChecked == true && (_mCameraOpk == null || _mCameraOpk.Count!=5))
                return false;
        

            if (CheckBoxKmlPos.IsChecked == true && _mKmlPoints.Count < 2)
                return false;

            return true;
        }

        /// <summary>
        /// For each strip, finds the stored tile by name and, when the KML box is checked, cuts its
        /// POS rows to the KML line. It then queues one OpkCut job per checked OPK box, using the
        /// area entries for the strip's folder. A strip with no tile, an empty KML cut, or a count
        /// mismatch is skipped.
        /// </summary>
        private void CreateCutIndex()
        {
            using (var db = new POS())
            using (var db9 = new PointCloud())
                foreach (var s in _mDirPhotoList)
                {
                    var mCameraOpk = new Dictionary<string, List<PhotoOpk>>();
                    // 写OPK数据
                    foreach (var dk in _mCameraOpk)
                        mCameraOpk.Add(dk.Key, dk.Value.GetPhotoOpksListFromOpk(dk.Key, dk.Value.ImgPath));

                    // Strips are matched to tiles by TileName; a strip key with no tile is
                    // skipped.
                    Tile hd = db.Hd.AsNoTracking().FirstOrDefault(p => p.TileName == s.Key);
                    if (hd == null) continue;
                    var dbHead = db.DBhead.AsNoTracking().FirstOrDefault(p => p.ParentId == hd.Id);
                    // The folder found here has ParentId equal to the strip key and Sort 0. Its
                    // Name must be a key in the step-3 area map for the lookups below.
                    TORVIRA.Model.PointCloud.CoreData.Folder folder = db9.Folders.FirstOrDefault(
                        p => p.ParentId == s.Key && p.Sort == 0);
                    var cutList = new List<PosInfo>();
                    // CutPosInfoList reduces the tile's POS rows using the KML points and the
                    // value 5; without a head, or with the box off, the cut list stays empty.
                    if (dbHead != null && CheckBoxKmlPos.IsChecked == true)
                    {
                        cutList = PosInfo.CutPosInfoList(
                            db.Pos
                                .Where(p => p.TileId == hd.Id)
                                .ToList()
                                .Select(pos => new PosInfo(pos))
                                .ToList().ToList(), _mKmlPoints, 5);
                    }

                    List<PosInfo> posList = db.Pos
                        .Where(p => p.TileId == hd.Id).ToList()
                        .Select(pos => new PosInfo(pos)).ToList();

                    // With the KML cut active and a head present, an empty cut skips the strip
                    // rather than falling back to all photos.
                    if (cutList.Count <= 0 && dbHead != null && CheckBoxKmlPos.IsChecked == true)
                        continue;

                    Posindex posIndexBt = new Posindex { Id = $"日期_{DateTime.Now:yyyyMMdd}_ | sj_{hd.Id}" };

                    // A null camera list ends the whole run, not just this strip, and the final
                    // message is not shown.
                    if (_mCameraOpkList == null)
                        return;

                    // WorkFile is set here to a dated folder and is replaced in each OPK branch by
                    // 航带_ plus the tile name.
                    XA xaXa = new XA(Path.Combine(_mCameraSetting.App.FilePath, "原影像"))
                    {
                        TempInfo = 0,
                        WorkFile = Path.Combine(
                            _mCameraSetting.App.FilePath, "切分数据",
                            $"{DateTime.Now:yyyyMMdd}_航带_sj_{hd.Id}")
                    };

                    // CheckSetp2 throws when step 1 or step 2 is missing. Nothing here catches it,
                    // so the exception leaves the method.
                    if (CheckBoxOpk1.IsChecked == true)
                    {
                        CheckSetp2();
                        {
                            var pos = new List<PosInfo>();
                            // FollowPos runs on the middle step-1 entry, index 5 of 11 or index 6
                            // of 12. It must return one row per POS row; otherwise a warning is
                            // shown and the strip is skipped.
                            var mid = _mZhengOpk[_mZhengOpk.Count / 2].FollowPos(posList, "D:\\OpkCCIndexFollow1Pos.txt");
                            pos.AddRange(mid);
                            if (posList.Count != pos.Count)
                            {
                                HmMessage.Warning.Show($"操作失败：航带姿态数据{mid.Count}条数据，航点数据{posList.Count}条数据");
                                continue;
                            }

                            xaXa.WorkFile = Path.Combine(_mCameraSetting.App.FilePath, "切分数据",
                                $"航带_{hd.TileName}");
                            List<string> photoList = new List<string>();
                            if (dbHead != null && CheckBoxKmlPos.IsChecked == true)
                                photoList = cutList.Select(p => $"{p.ImgId}.jpg").ToList();
                            // !IsChecked == true is false when the box is checked or null, and
                            // true when it is unchecked. Unchecked therefore uses every POS photo,
                            // while otherwise the cut list chosen above stays, and that list is
                            // empty without a head.
                            photoList = !CheckBoxKmlPos.IsChecked == true
                                ? posList.Select(p => $"{p.ImgId}.jpg").ToList()
                                : photoList;
                            // Rewrites the five camera entries' ImgPath under 相机姿态OpkNew before
                            // the job is queued.
                            ChangeOpKtoFileOpk(_mCameraOpk);

                            // The folders from CreateDir and the strip folder's area entries are
                            // written as XML and handed to a queued OpkCut job.
                            var photoJd = xaXa.CreateDir(photoList);
                            xaXa.WriteXmlOpk(_mAreaPok[folder.Name], photoJd);
                            FileOpkToPageModel.AddObject(
                                new PageParameter(
                                    new OpkCut(_mAreaPok[folder.Name], photoJd, xaXa,
                                        posIndexBt)));
                        }
                    }

                    // Works like the first block but skips CheckSetp2 and shows no warning on a
                    // count mismatch. With both boxes checked, two jobs are queued for the same
                    // strip and WorkFile.
                    if (CheckBoxOpk2.IsChecked == true)
                    {
                        var pos = new List<PosInfo>();
                        var mid = _mZhengOpk[_mZhengOpk.Count / 2].FollowPos(posList, "D:\\OpkCCIndexFollow2Pos.txt");
                        pos.AddRange(mid);
                        if (posList.Count != pos.Count)
                        {
                            continue;
                        }

                        xaXa.WorkFile = Path.Combine(_mCameraSetting.App.FilePath, "切分数据",
                            $"航带_{hd.TileName}");
                        List<string> photoList = new List<string>();
                        if (dbHead != null && CheckBoxKmlPos.IsChecked == true)
                            photoList = cutList.Select(p => $"{p.ImgId}.jpg").ToList();
                        photoList = !CheckBoxKmlPos.IsChecked == true
                            ? posList.Select(p => $"{p.ImgId}.jpg").ToList()
                            : photoList;

                        // The paths were already rewritten if the first block ran, so this rewrite
                        // happens only when that box is off.
                        if (CheckBoxOpk1.IsChecked!= true)
                            ChangeOpKtoFileOpk(_mCameraOpk);

                        var photoJd = xaXa.CreateDir(photoList);
                        xaXa.WriteXmlOpk(_mAreaPok[folder.Name], photoJd);
                        FileOpkToPageModel.AddObject(
                            new PageParameter(
                                new OpkCut(_mAreaPok[folder.Name], photoJd, xaXa,
                                    posIndexBt)));
                    }
                }
            // Shown after every strip has been handled, including those that were skipped.
            OwnedMessageBox.Show(Application.Current.MainWindow, Msg.CreateCutOk);
        }

        /// <summary>
        /// Queues OPK jobs per strip using the whole camera map instead of area entries. It reads
        /// POS rows by a tile id built from the strip key.
        /// </summary>
        private void BtnZhengIndexOnClick(object sender, RoutedEventArgs e)
        {
            if (!CheckCb())
            {
                MessageBox.Show("请选择完整的参数文件");
                return;
            }

            using (var db = new POS())
                foreach (var s in _mDirPhotoList)
                {
                    // The tile id is the strip key's characters at indexes 1 and 3 joined by '_',
                    // so key X7Y3abcd gives 7_3. Keys shorter than four characters make the
                    // indexer throw.
                    var posList = db.Pos.Where(p => p.TileId == s.Key[1] + "_" + s.Key[3]).ToList()
                        .Select(pos => new PosInfo(pos)).ToList();
                    var posIndexBt = new Posindex { Id = $"日期_{DateTime.Now:yyyyMMdd}_ | sj_{s.Key}" };
                    if (_mCameraOpkList == null)
                        return;
                    XA xaXa = new XA(Path.Combine(_mCameraSetting.App.FilePath, "原影像"))
                    {
                        TempInfo = 0,
                        WorkFile = Path.Combine(
                            _mCameraSetting.App.FilePath, "切分数据",
                            $"{DateTime.Now:yyyyMMdd}_sj_{s.Key}")
                    };

                    if (CheckBoxOpk1.IsChecked == true)
                    {
                        CheckSetp2();
                        // A count mismatch here returns from the whole run, so later strips get no
                        // jobs and the final message is skipped. In the second block a mismatch
                        // only skips the strip.
                        var mid = _mZhengOpk[_mZhengOpk.Count / 2].FollowPos(posList,"D:\\pos.txt");
                        if (posList.Count != mid.Count)
                        {
                            HmMessage.Warning.Show($"操作失败，航带姿态数据{mid.Count}，航点POS数据{posList.Count}条");
                            return;
                        }

                        xaXa.WorkFile = Path.Combine(_mCameraSetting.App.FilePath, "切分数据", $"航带_{s.Key}");
                        var photoList = posList.Select(pos => $"{pos.ImgId}.jpg").ToList();
                        ChangeOpKtoFileOpk(_mCameraOpk);

                        var photos = xaXa.CreateDir(photoList);
                        xaXa.WriteXmlOpk(_mCameraOpk, photos);
                        FileOpkToPageModel.AddObject(
                            new PageParameter(
                                new OpkCut(_mCameraOpk, photos, xaXa,
                                    posIndexBt)));
                    }

                    if (CheckBoxOpk2.IsChecked == true)
                    {
                        var pos = new List<PosInfo>();
                        var mid = _mZhengOpk[_mZhengOpk.Count / 2].FollowPos(posList, "D:\\OpkCCIndexFollow3Pos.txt");
                        pos.AddRange(mid);
                        if (posList.Count != pos.Count)
                        {
                            HmMessage.Warning.Show($"操作失败：航带姿态数据{mid.Count}条数据，航点数据{posList.Count}条数据");
                            continue;
                        }

                        xaXa.WorkFile = Path.Combine(_mCameraSetting.App.FilePath, "切分数据", $"航带_{s.Key}");
                        var photoList = posList.Select(p => $"{p.ImgId}.jpg").ToList();

                        if (CheckBoxOpk1.IsChecked != true)
                            ChangeOpKtoFileOpk(_mCameraOpk);

                        var photos = xaXa.CreateDir(photoList);
                        xaXa.WriteXmlOpk(_mCameraOpk, photos);
                        FileOpkToPageModel.AddObject(
                            new PageParameter(
                                new OpkCut(_mCameraOpk, photos, xaXa,
                                    posIndexBt)));
                    }
                }

            OwnedMessageBox.Show(Application.Current.MainWindow, Msg.CreateOk);
        }

        /// <summary>
        /// Requires the step-3 area map and passes it, with the app folder, to
        /// FileOpkToPageModel.AddAreas.
        /// </summary>
        private void BtnIndexAreaOnClick(object sender, RoutedEventArgs e)
        {
            if (_mAreaPok == null)
            {
                MessageBox.Show("请选择完整的参数文件");
                return;
            }

            FileOpkToPageModel.AddAreas(_mCameraSetting.App.FilePath, _mAreaPok);
            OwnedMessageBox.Show(Application.Current.MainWindow, Msg.CreateOk);
        }

        /// <summary>
        /// Step 1 reads XmlOpk.xml from 航带OpkNew under the app folder. The step marker becomes
        /// visible before the read, so a read that throws leaves the marker shown but _mSetp1
        /// false.
        /// </summary>
        private void BtnZhengXmlOnClick(object sender, RoutedEventArgs e)
        {
            _mZhengXml =   Path.Combine(_mCameraSetting.App.FilePath,"航带OpkNew/XmlOpk.xml");
            Step1Ok.Visibility = Visibility.Visible;
            Step1.Fill = new SolidColorBrush(Colors.BlueViolet);
            var list = _mZhengXml.ReadXml<List<PhotoOpk>>();
            _mZhengOpk = list.OrderBy(p => p.ImgPath).ToList();
            _mSetp1 = true;
        }

        /// <summary>
        /// Step 2 reads XmlOpk1.xml from 相机姿态OpkNew. Each entry is keyed by Labels.CameraPhotoDir
        /// of its FilePath. Dictionary.Add throws on a second entry with the same key, leaving the
        /// map partly filled and _mSetp2 false.
        /// </summary>
        private void BtmCameraXmlOnClick(object sender, RoutedEventArgs e)
        {
            Step2Ok.Visibility = Visibility.Visible;
            Step2.Fill = new SolidColorBrush(Colors.BlueViolet);
            _mCameraXml =   Path.Combine(_mCameraSetting.App.FilePath,"相机姿态OpkNew/XmlOpk1.xml");

            _mCameraOpk.Clear();
            var list = _mCameraXml.ReadXml<List<PhotoOpk>>();
            foreach (var photoOpk in list)
            {
                var v = Labels.CameraPhotoDir(photoOpk.FilePath);
                _mCameraOpk.Add(v,photoOpk);
            }

            _mSetp2 = true;
        }

        /// <summary>
        /// Points each of the five entries at the same file name inside 相机姿态OpkNew under the app
        /// folder; an ImgPath ending in a.jpg becomes that folder plus a.jpg. Names are read from
        /// _mCameraOpk, and callers pass _mCameraOpk itself, so the rewrite happens in place and a
        /// second call produces the same paths.
        /// </summary>
        private void ChangeOpKtoFileOpk(Dictionary<string, PhotoOpk> thisOpk)
        {
            thisOpk["zheng"].ImgPath = Path.Combine(_mCameraSetting.App.FilePath,
                $"相机姿态OpkNew/{Path.GetFileName(_mCameraOpk["zheng"].ImgPath)}");
            thisOpk["qian"].ImgPath = Path.Combine(_mCameraSetting.App.FilePath,
                $"相机姿态OpkNew/{Path.GetFileName(_mCameraOpk["qian"].ImgPath)}");
            thisOpk["hou"].ImgPath = Path.Combine(_mCameraSetting.App.FilePath,
                $"相机姿态OpkNew/{Path.GetFileName(_mCameraOpk["hou"].ImgPath)}");
            thisOpk["zuo"].ImgPath = Path.Combine(_mCameraSetting.App.FilePath,
                $"相机姿态OpkNew/{Path.GetFileName(_mCameraOpk["zuo"].ImgPath)}");
            thisOpk["you"].ImgPath = Path.Combine(_mCameraSetting.App.FilePath,
                $"相机姿态OpkNew/{Path.GetFileName(_mCameraOpk["you"].ImgPath)}");
        }

        /// <summary>
        /// Loads the selected camera's entries and fills the five direction combos from entries 0
        /// to 4, in the order zheng, qian, hou, zuo, you. Each non-null path is selected as it is
        /// added, so the last non-null path of each list ends up selected.
        /// </summary>
        private void ShowSetp()
        {
            if (_mCameraSetting == null || ComboBoxCamera.SelectedItem == null) return;
            StepImport.Visibility = Visibility.Visible;
            _mCameraOpkList = _mCameraSetting.DirCameraData[(string)ComboBoxCamera.SelectedItem];
            ComboBoxZheng.Items.Clear();
            ComboBoxQian.Items.Clear();
            ComboBoxHou.Items.Clear();
            ComboBoxZuo.Items.Clear();
            ComboBoxYou.Items.Clear();
            foreach (var filePath in _mCameraOpkList[0].ImgFiles)
            {
                ComboBoxZheng.Items.Add(filePath);
                if (filePath != null) ComboBoxZheng.SelectedValue = filePath;
            }
            foreach (var filePath in _mCameraOpkList[1].ImgFiles)
            {
                ComboBoxQian.Items.Add(filePath);
                if (filePath != null) ComboBoxQian.SelectedValue = filePath;
            }
            foreach (var filePath in _mCameraOpkList[2].ImgFiles)
            {
                ComboBoxHou.Items.Add(filePath);
                if (filePath != null) ComboBoxHou.SelectedValue = filePath;
            }
            foreach (var filePath in _mCameraOpkList[3].ImgFiles)
            {
                ComboBoxZuo.Items.Add(filePath);
                if (filePath != null) ComboBoxZuo.SelectedValue = filePath;
            }
            foreach (var filePath in _mCameraOpkList[4].ImgFiles)
            {
                ComboBoxYou.Items.Add(filePath);
                if (filePath != null) ComboBoxYou.SelectedValue = filePath;
            }
        }

        /// <summary>
        /// Checks CheckCb here, and BtnZhengIndexOnClick checks it again. With neither OPK box
        /// checked, nothing runs and no message appears.
        /// </summary>
        private void BtnCreateOpkIndexOnClick(object sender, RoutedEventArgs e)
        {
            if (!CheckCb())
            {
                MessageBox.Show("请选择完整的参数文件");
                return;
            }
            // One run handles both boxes.
            if (CheckBoxOpk1.IsChecked==true || CheckBoxOpk2.IsChecked==true) BtnZhengIndexOnClick(sender, e);
        }

        /// <summary>
        /// A cancelled dialog keeps the previous area map. Entries are sorted by ImgPath and
        /// grouped by the text before the first ':', so A01:1.jpg and A01:2.jpg land in the A01
        /// list in path order.
        /// </summary>
        private void BtnAreaXmlOnClick(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "Xml格式|*.xml"
            };
            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            _mAreaXml = openFileDialog.FileName;
            Step3Ok.Visibility = Visibility.Visible;
            Step3Ok.Fill = new SolidColorBrush(Colors.BlueViolet);
            var list = _mAreaXml.ReadXml<List<PhotoOpk>>();
            _mAreaPok = new Dictionary<string, List<PhotoOpk>>();
            foreach (var photoOpk in list.OrderBy(p => p.ImgPath))
            {
                var o = photoOpk.ImgPath.Split(':')[0];
                if (!_mAreaPok.ContainsKey(o))
                    _mAreaPok.Add(o, new List<PhotoOpk>());

                _mAreaPok[o].Add(photoOpk);
            }

        }

        /// <summary>
        /// Invoke runs GetPariCamera on the UI dispatcher and blocks the background work until it
        /// returns. NoDataShow then resets the page when the work completes.
        /// </summary>
        private void BtnCreateCameraOnClick(object sender, RoutedEventArgs e)
        {
            var backGroundWork = new WorkBackGround<PageIndex>(this);
            backGroundWork.BackActionEvent += (o, args) =>
                DispatcherHelper.UIDispatcher.Invoke(() =>
                    GetPariCamera());
            backGroundWork.CompleteEvent += NoDataShow;
            backGroundWork.Excute(0);
        }

        /// <summary>
        /// The sender's state is copied to CheckBoxOpk1 (the same box when that box raised the
        /// event), then ShowSetp refreshes the camera combos.
        /// </summary>
        private void CheckBoxOpk1OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox checkBox) CheckBoxOpk1.IsChecked = checkBox.IsChecked;
            ShowSetp();
        }

        /// <summary>
        /// Does the same as CheckBoxOpk1OnClick, for the second box.
        /// </summary>
        private void CheckBoxOpk2OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox checkBox) CheckBoxOpk2.IsChecked = checkBox.IsChecked;
            ShowSetp();
        }

        private void ComboBoxCameraSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShowSetp();
        }

        /// <summary>
        /// Step 1 is checked first, so with neither step loaded, the step-1 message is the one
        /// thrown.
        /// </summary>
        private void CheckSetp2()
        {
            if (!_mSetp1)
            {
                throw new Exception("请加载航向片文件参数");
            }

            if (!_mSetp2)
            {
                throw new Exception("请加载相机片文件参数");
            }
        }

        /// <summary>
        /// Stores the chosen path; the value becomes null once ShowSetp or BtnDefaultOnClick
        /// empties the box.
        /// </summary>
        private void ComboBoxZhengOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _mFileZheng = ComboBoxZheng.SelectedItem as string;
        }

        private void ComboBoxQianOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _mFileQian = ComboBoxQian.SelectedItem as string;
        }

        private void ComboBoxHouOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _mFileHou = ComboBoxHou.SelectedItem as string;
        }

        private void ComboBoxZuoOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _mFileZuo = ComboBoxZuo.SelectedItem as string;
        }

        private void ComboBoxYouOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _mFileYou = ComboBoxYou.SelectedItem as string;
        }
    }
}
