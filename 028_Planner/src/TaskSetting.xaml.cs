/*
 * Binds the parameter form of one planning task to that task's settings and rebuilds the route
 * when certain parameters change. TaskSettingView is the data context: each property setter writes
 * straight into the task's PlanSetting. UpdateSetting then recomputes resolution, altitude, angle
 * and strip values and raises a change notification for every property. The setters of
 * route-shaping parameters also call ReGenTask, which checks the task, records undo history and
 * regenerates the route, with a settings snapshot taken in the constructor as the default undo
 * point. TaskSetting, the control, builds a new view each time the selected task changes, fills
 * the aircraft and camera lists from the database and exports the task's route to a KML file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using system = System.IO;
using System.Windows;
using System.Windows.Input;

using Component.Survey;
using Component.UAV;
using System.ComponentModel;
using Component.Share;

using Component.GIS;
using SharpKml.Dom;
using SharpKml.Engine;
using Vector = SharpKml.Base.Vector;
using HostShare.Service;

using Component.UObj;
using System.Windows.Media;
using Planner.Command;
using System.IO.Packaging;
using System.Windows.Controls;
using Component.Transact;

namespace Planner
{
    /// <summary>
    /// Every setter goes through UpdateSetting, so a value set on a derived field is overwritten by
    /// the recomputed one before the form rereads it: Alt always, Resolution when UseResolution is
    /// off, StripeCount when UseStripeNum is off.
    /// </summary>
    public class TaskSettingView : INotifyPropertyChanged, IDataErrorInfo
    {
        private readonly PlanTask _mPlanTask;
        private readonly DataTable _mCameraDt;
        private readonly TextboxCmd _mCmd;
        /// <summary>
        /// Set on every read of the indexer; when it is false, the delegate in ReGenTask returns
        /// before any check or history entry.
        /// </summary>
        private bool _mIsValidData;
        /// <summary>
        /// Set by UpdateSetting and cleared at the end of ReGenTask, so ReGenTask's checks only
        /// follow a change that went through UpdateSetting.
        /// </summary>
        private bool _mIsUserChange = false;
        /// <summary>
        /// Upper bound for SlopedExtLine, computed once in the constructor from the camera's HView
        /// and the design GSD.
        /// </summary>
        private double _mMaxSlopedExtLine;
        /// <summary>
        /// Settings as they were when this view was built; the default history entry in ReGenTask
        /// records them as the state to go back to.
        /// </summary>
        private PlanSetting _mOldSetting;
        /// <summary>
        /// UUIDs of the tasks CheckCombine joins; filled once by InitUuid.
        /// </summary>
        private List<string> _mTaskUUID;
        private DataTable _mRenderDt;

        public ICommand Cmd => _mCmd;

        #region GsdInfo property

        /// <summary>
        /// The index also selects the camera rows in the constructor (where Uav equals it) and the
        /// aircraft object in LineInfoDt.
        /// </summary>
        public int Uav
        {
            get => _mPlanTask.Setting.TaskSet.UavIndex;
            set
            {
                _mPlanTask.Setting.TaskSet.UavIndex = value;
                UpdateSetting();
            }
        }

        /// <summary>
        /// 相机索引
        /// </summary>
        public int Camera
        {
            get => _mPlanTask.Setting.TaskSet.CameraIndex;
            set
            {
                // Used in the constructor as a row position into the camera table of the current
                // aircraft, so it must lie within that table's rows.
                _mPlanTask.Setting.TaskSet.CameraIndex = value;
                UpdateSetting();
            }
        }

        /// <summary>
        /// 设计比例尺
        /// </summary>
        public int Scale
        {
            get => _mPlanTask.Setting.TaskSet.Scale;
            set
            {
                _mPlanTask.Setting.TaskSet.Scale = value;
                UpdateSetting();
            }
        }

        /// <summary>
        /// 设计航高
        /// </summary>
        public double Alt
        {
            get => _mPlanTask.Setting.TaskSet.DesignedAlt;
            set
            {
                // UpdateSetting then sets DesignedAlt again from the camera and resolution, so the
                // value written here does not last.
                _mPlanTask.Setting.TaskSet.DesignedAlt = value;
                UpdateSetting();
            }
        }

        /// <summary>
        /// 地面分辨率
        /// </summary>
        public float Resolution
        {
            get => _mPlanTask.Setting.TaskSet.Resolution;
            set
            {
                _mPlanTask.Setting.TaskSet.Resolution = value;
                UpdateSetting();
            }
        }

        /// <summary>
        /// 焦距
        /// </summary>
        public float Focal
        {
            get => _mPlanTask.Setting.TaskSet.Focus;
            set
            {
                _mPlanTask.Setting.TaskSet.Focus = value;
                UpdateSetting();
            }
        }

        /// <summary>
        /// 像元尺寸
        /// </summary>
        public double Px
        {
            get => _mPlanTask.Setting.TaskSet.Px;
            set
            {
                _mPlanTask.Setting.TaskSet.Px = value;
                UpdateSetting();
            }
        }

        /// <summary>
        /// 旁向重叠率
        /// </summary>
        public double Qy
        {
            get => _mPlanTask.Setting.TaskSet.PlanOverlapY;
            set
            {
                _mPlanTask.Setting.TaskSet.PlanOverlapY = value;
                UpdateSetting();
            }
        }

        /// <summary>
        /// 旋角
        /// </summary>
        public double Angle
        {
            get => _mPlanTask.Setting.OtherSet.GlobalSizeAngle;
            set
            {
                _mPlanTask.Setting.OtherSet.GlobalSizeAngle = value;
                UpdateSetting();
            }
        }

        /// <summary>
        /// 下视相机夹角
        /// </summary>
        public int IncludedAngle
        {
            get => _mPlanTask.Setting.OtherSet.IncludedAngle;
            set
            {
                _mPlanTask.Setting.OtherSet.IncludedAngle = value;
                UpdateSetting();
            }
        }

        /// <summary>
        /// 基准面高程
        /// </summary>
        public float BaseElev
        {
            get => _mPlanTask.Setting.OtherSet.BaseElev;
            set
            {
                // The equality check stops a rebind of an unchanged value from recomputing the
                // settings and rebuilding the route.
                if (_mPlanTask.Setting.OtherSet.BaseElev == value)
                {
                    return;
                }
                _mPlanTask.Setting.OtherSet.BaseElev = value;
                UpdateSetting();
                ReGenTask(nameof(BaseElev));
            }
        }

        /// <summary>
        /// 出图精度
        /// </summary>
        public float VoyageRate
        {
            get => _mPlanTask.Setting.OtherSet.VoyageMapPrec;
            set
            {
                _mPlanTask.Setting.OtherSet.VoyageMapPrec = value;
                UpdateSetting();
            }
        }

        /// <summary>
        /// 坡面延拓线长度
        /// </summary>
        public double SlopedExtLine
        {
            get => _mPlanTask.Setting.TaskSet.SlopeExt;
            set
            {
                // When clamped, only the limit is stored: UpdateSetting, ReGenTask and the change
                // notification are not run for it.
                if (value > _mMaxSlopedExtLine)
                {
                    UiHelper.ShowMessageBox(
                            $"当前任务区的坡度较大，将导致生成的航线长度比较大，最大可设置为{_mMaxSlopedExtLine}"
                        );
                    _mPlanTask.Setting.TaskSet.SlopeExt = _mMaxSlopedExtLine;
                    return;
                }

                _mPlanTask.Setting.TaskSet.SlopeExt = value;
                UpdateSetting();
                ReGenTask(nameof(SlopedExtLine));
            }
        }

        /// <summary>
        /// 航带数量
        /// </summary>
        public int StripeCount
        {
            get => _mPlanTask.Setting.TaskSet.StripeNum;
            set
            {
                // Unless UseStripeNum is on, UpdateSetting replaces this with half the voyage
                // stripe.
                _mPlanTask.Setting.TaskSet.StripeNum = value;
                UpdateSetting();
                ReGenTask(nameof(StripeCount));
            }
        }

        /// <summary>
        /// 航线信息
        /// </summary>
        public DataTable LineInfo => LineInfoDt();

        /// <summary>
        /// 角点航线
        /// </summary>
        public bool IsCornerLine
        {
            get => _mPlanTask.Setting.TaskSet.IsCornerPt;
            set
            {
                _mPlanTask.Setting.TaskSet.IsCornerPt = value;
                UpdateSetting();
                ReGenTask(nameof(IsCornerLine));
            }
        }

        /// <summary>
        /// 航线拼接
        /// </summary>
        public bool IsTaskJointed
        {
            get => _mPlanTask.Setting.TaskSet.IsTaskJointed;
            set
            {
                _mPlanTask.Setting.TaskSet.IsTaskJointed = value;
                UpdateSetting();
            }
        }

        /// <summary>
        /// 地面坡度
        /// </summary>
        public bool IsTaskSloped
        {
            get => _mPlanTask.Setting.TaskSet.IsTaskSloped;
            set
            {
                _mPlanTask.Setting.TaskSet.IsTaskSloped = value;
                UpdateSetting();
            }
        }

        /// <summary>
        /// 地形联飞
        /// </summary>
        public bool IsTieLine
        {
            get => _mPlanTask.Setting.TaskSet.IsTieLine;
            set
            {
                _mPlanTask.Setting.TaskSet.IsTieLine = value;
                UpdateSetting();
                ReGenTask(nameof(IsTieLine));
            }
        }

        /// <summary>
        /// 仿地飞行
        /// </summary>
        public bool IsTerrainFollow
        {
            get => _mPlanTask.Setting.TaskSet.IsTerrainFollow;
            set
            {
                _mPlanTask.Setting.TaskSet.IsTerrainFollow = value;
                UpdateSetting();
                ReGenTask(nameof(IsTerrainFollow));
            }
        }

        /// <summary>
        /// 区域合并
        /// </summary>
        public bool IsSingleTask
        {
            get => _mPlanTask.Setting.OtherSet.IsSingleTask;
            set
            {
                _mPlanTask.Setting.OtherSet.IsSingleTask = value;
                UpdateSetting();
            }
        }

        #endregion

        #region ShowProperty



        public TaskSettingView(PlanTask task)
        {
            _mPlanTask = task;

            // The copy is taken before anything else, so _mOldSetting holds the settings from
            // before any edit made through this view.
            _mPlanTask.Setting.Copy(out var setting);

            // Cameras of the task's aircraft in query order; the row at CameraIndex supplies the
            // horizontal view angle HView.
            _mCameraDt = Sql.Query(
                $@"select * from Camera where Uav = {_mPlanTask.Setting.TaskSet.UavIndex}");

            // Throws when CameraIndex is outside the rows, for example -1; TaskChanged catches
            // this and clears the form.
            double hView =
                _mCameraDt.Rows[_mPlanTask.Setting.TaskSet.CameraIndex]["HView"].ToDouble();

            // Video width for the view angle and design GSD, divided by the sine of HView after
            // IceHelper.Degrees4Radian. Example: a width of 100 and a sine of 0.5 give a limit of
            // 200.
            _mMaxSlopedExtLine = GeoHelper.GetVideoWidth(hView, _mPlanTask.Setting.OtherSet.DesignGsd)
                / Math.Sin(IceHelper.Degrees4Radian(hView));

            // The command object gets this view; its switch members and PlanPage feed the history
            // entries in ReGenTask.
            _mCmd = new TextboxCmd(this);

            InitUuid();
            _mOldSetting = setting;

        }

        /// <summary>
        /// Picks the group CheckCombine works on. With no other task in the container, the list
        /// holds only this task. With fewer than three tasks, it holds all of them. Otherwise it
        /// holds the tasks whose MashupUuid equals the UUID of the first other task, which may
        /// leave this task out. Example: tasks A (this), B and C, with only C.MashupUuid equal to
        /// B.UUID, give a list holding only C.
        /// </summary>
        private void InitUuid()
        {
            _mTaskUUID = new List<string>();
            var tasks = _mPlanTask.Parent.Tasks;
            string uuid = tasks.Find(t => t.UUID != _mPlanTask.UUID)?.UUID;
            if (null == uuid)
            {
                _mTaskUUID.Add(_mPlanTask.UUID);
                return;
            }

            if (tasks.Count < 3)
            {
                _mTaskUUID.AddRange(tasks.Select(t => t.UUID));
                return;
            }

            _mTaskUUID.AddRange(tasks.FindAll(t => t.Setting.OtherSet.MashupUuid == uuid).Select(t => t.UUID));
        }

        /// <summary>
        /// 获取相机分辨率
        /// </summary>
        /// <returns>相机分辨率</returns>
        private double GetGsd()
        {
            // The camera parameter is looked up by aircraft and camera index; UpdateSetting uses
            // it both for the altitude and for the voyage stripe.
            return Sql.GetCameraParam(_mPlanTask.Setting.TaskSet.UavIndex,
                _mPlanTask.Setting.TaskSet.CameraIndex);
        }

        /// <summary>
        /// 获取设计航高
        /// </summary>
        /// <returns></returns>
        private int GetAlt()
        {
            // Depends on Resolution, so UpdateSetting must set Resolution before calling this.
            return GeoHelper.GetDesignAlt(GetGsd(), _mPlanTask.Setting.TaskSet.Resolution);
        }

        /// <summary>
        /// 更新设计方案，更新航摄指标
        /// </summary>
        private void UpdateSetting()
        {
            // Arms ReGenTask: its checks and history entry only run after a setting has gone
            // through here.
            _mIsUserChange = true;
            var setting = _mPlanTask.Setting;
            // A resolution taken from the scale is set first, so the altitude below follows it.
            if (!setting.TaskSet.UseResolution)
            {
                setting.TaskSet.Resolution =
                    (float)GeoHelper.GetResolution(setting.TaskSet.Scale);
            }

            double gsd = GetGsd();
            int alt = GetAlt();

            // Designed, maximum and minimum altitude all get the same computed value, so
            // ExportKml's choice between maximum and minimum gives the same height after an
            // update.
            setting.TaskSet.DesignedAlt = alt;
            setting.TaskSet.MaxAltitude = alt;
            setting.TaskSet.MinAltitude = alt;

            // Computed after DesignedAlt is set, so AngleC uses the new altitude.
            setting.TaskSet.AngleC = MathHelper.CalAngleC(setting.TaskSet.DesignedAlt,
                    setting.TaskSet.Focus, setting.TaskSet.PlanOverlapX, setting.TaskSet.Px);

            if (!setting.TaskSet.UseVoyageStripe)
            {
                setting.TaskSet.VoyageStripe =
                    GeoHelper.GetVoyageStripe(gsd, setting.OtherSet.VoyageMapPrec);
            }

            if (!setting.TaskSet.UseStripeNum)
            {
                // Integer division: a voyage stripe of 7 gives 3 strips, 8 gives 4.
                setting.TaskSet.StripeNum = setting.TaskSet.VoyageStripe / 2;
            }

            // The same object that was edited is assigned back to the task.
            _mPlanTask.Setting = setting;
            // A null property name tells WPF bindings that every property of this view changed, so
            // the form rereads all fields, including the recomputed ones.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        /// <summary>
        /// Puts earlier settings back on the task (undo), rebuilds its route and refreshes the form.
        /// </summary>
        internal void Restore(PlanSetting setting)
        {
            // Unlike ReGenTask, no task checks and no history entry happen here.
            _mPlanTask.Setting = setting;
            _mPlanTask.GenTask();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        private void ReGenTask(string para)
        {
            // The checks and the history entry run inside VoyageBaseOperate. A return inside the
            // delegate skips the history entry; a failed check also skips the rebuild.
            var refused = false;
            HistoryHelper.VoyageBaseOperate(delegate
            {
                // _mIsValidData comes from the last indexer read made by the bindings.
                if (!_mIsUserChange || !_mIsValidData)
                {
                    return;
                }

                // 检查任务名称
                string catchMessage = null;
                // Both checks run and their messages are joined, so the user sees every problem at
                // once.
                if (!SurveyHelper.CheckTaskName(out var msg))
                {
                    catchMessage = msg;
                }

                // 检查区域
                string taskName = "";
                // The combine check runs only when the container passes IsCheck and the task is
                // marked HadCombine; a successful CheckCombine also stores the combined task in
                // the database.
                if (!_mPlanTask.Parent.IsCheck())
                {
                    // catchMessage may still be null here; appending to null gives a message that
                    // starts with a line break.
                    catchMessage += "\n";
                    catchMessage += $"任务区{_mPlanTask.Number} 不合要求!";
                }
                else if (_mPlanTask.Setting.OtherSet.HadCombine &&
                    !CheckCombine(_mPlanTask.Parent, out taskName))
                {
                    catchMessage += "\n";
                    catchMessage += $"任务区{_mPlanTask.Number} 不能拼接!";
                }

                // 提示错误
                if (!string.IsNullOrEmpty(catchMessage))
                {
                    LogHelper.WriteLog(LogHelper.LogType.Warning, catchMessage);
                    UiHelper.ShowWarning(catchMessage);
                    refused = true;
                    return;
                }

                // 添加历史记录
                switch (para)
                {
                    // The three route toggles record a switch entry from the command object; every
                    // other parameter records the constructor's settings snapshot together with
                    // the plan page.
                    case nameof(IsTieLine):
                        HistoryHelper.AddSwitch(_mCmd.IsTieLineSwitch);
                        break;
                    case nameof(IsTerrainFollow):
                        HistoryHelper.AddSwitch(_mCmd.IsTerrainFollowSwitch);
                        break;
                    case nameof(IsCornerLine):
                        HistoryHelper.AddSwitch(_mCmd.IsCornerLineSwitch);
                        break;
                    default:
                        HistoryHelper.AddTask(_mOldSetting, _mCmd.PlanPage);
                        break;
                }
            },
             "Planner.0033", "规划.参数.设置");
            // This runs after VoyageBaseOperate returns. Clearing the flag means the next
            // regeneration needs another setting change.
            _mIsUserChange = false;
            if (!refused)
                _mPlanTask.GenTask();
        }

        /// <summary>
        /// Joins the outline of the grouped tasks' container with the outline of newArea in the
        /// coordinate system ConvertCrsId. Throws when no task in the container matches _mTaskUUID,
        /// since First needs at least one.
        /// </summary>
        private bool CheckCombine(PlanContainer newArea, out string taskName)
        {
            var tasks = _mPlanTask.Parent.Tasks.FindAll(t => _mTaskUUID.Contains(t.UUID));

            var combine = GeoHelper.JoinRectToRect(tasks.First().Parent.Nodes, newArea.Nodes,
                _mPlanTask.Setting.OtherSet.ConvertCrsId);

            var result = combine != null;

            if (null != combine)
            {
                // Only a successful join writes the combined task, tied to the container's UUID.
                Sql.AddNewCombinePlanTask(tasks, combine, _mPlanTask.Parent.UUID);
            }

            // Numbers are concatenated without a separator: tasks 1 and 2 give "12".
            taskName = string.Join("", tasks.Select(t => t.Number));

            return result;
        }

        private static void GenFollowLineKMl()
        {
        }

        #endregion

        #region ShowControl

        /// <summary>
        /// Only StripeCount is consulted; with the indexer as it stands, the list stays empty and
        /// the result is an empty string.
        /// </summary>
        public string Error
        {
            get
            {
                List<string> errors = new List<string>();

                if (null != this[nameof(StripeCount)])
                {
                    errors.Add(this[nameof(StripeCount)]);

                }

                return string.Join(Environment.NewLine, errors);
            }
        }

        /// <summary>
        /// 基线模块的数据检查
        /// </summary>
        private List<string> _mListError;
        public string this[string columnName]
        {
            get
            {
                // This always returns null, so bindings show no error. It also sets the flag
                // ReGenTask checks, which is false only when the column name starts with a digit.
                // An empty column name throws.
                _mIsValidData = !Char.IsDigit(columnName[0]);
                return null;
            }
        }

        #endregion


        #region DataOperate


        /// <summary>
        /// The aircraft object is resolved from UavIndex, and its flight parameters together with
        /// the task give the line table. Any other aircraft type gives null.
        /// </summary>
        private DataTable LineInfoDt()
        {
            UavHelper.GetItemByUuid(_mPlanTask.Setting.TaskSet.UavIndex, out var uObj);
            switch (uObj)
            {
                case Multicopter multicopter:
                    return RenderHelper.GetLineInfoForMulticopter(_mPlanTask,
                        multicopter.FlightParam);
                case FixedWing fixedWing:
                    return RenderHelper.GetLineInfoForMulticopter(_mPlanTask, fixedWing.FlightParam);
                default:
                    return null;
            }
        }

        /// <summary>
        /// 校验数据
        /// </summary>
        /// <returns></returns>
        private bool VerificationData()
        {
            LineCounter.CountLine(_mPlanTask.Setting, out int lineCount);

            LineCounter.CalculateTaskTime(_mPlanTask.Setting, out var t);
            if (lineCount * t > 150)
            {
                UiHelper.ShowMessageBox($"当前位姿解算时间大约为{lineCount}*{t}={lineCount * t}秒，超过150秒以上。" +
                                     "流程将初始化1.5分钟");
            }


            if (_mPlanTask.Setting.TaskSet.UavIndex == -1)
            {
                UiHelper.ShowMessageBox("未指定平台");
                return false;
            }

            if (_mPlanTask.Setting.TaskSet.CameraIndex == -1)
            {
                UiHelper.ShowMessageBox("未指定相机");
                return false;
            }

            if (_mPlanTask.StartPos == null)
            {
                UiHelper.ShowMessageBox("未指定起始点");
                return false;
            }

            if (_mPlanTask.Setting.TaskSet.IsTaskJointed && _mPlanTask.EndPos == null)
            {
                UiHelper.ShowMessageBox("未指定结束点");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes two placemarks. One is a vertical, extruded line at the start position, from
        /// height 0 up to the flight height. The other is a line through every pose of the task in
        /// order. Both heights are the chosen altitude plus startPos.Alt; for example, an altitude
        /// of 300 and a start altitude of 50 give 350.
        /// </summary>
        public void ExportKml(AbsPos startPos)
        {
            // 创建垂线坐标集合
            CoordinateCollection lineCoord = new CoordinateCollection();

            lineCoord.Add(new Vector(startPos.Lat, startPos.Lon, 0));

            var altitude = _mPlanTask.Setting.TaskSet.UseMaxAlt
                ? _mPlanTask.Setting.TaskSet.MaxAltitude
                : _mPlanTask.Setting.TaskSet.MinAltitude;

            lineCoord.Add(new Vector(startPos.Lat, startPos.Lon, altitude + startPos.Alt));

            // 创建多边形轨迹线，根据位姿设置点的坐标
            CoordinateCollection polyLinearRing = new CoordinateCollection();

            // Poses is a list of pose lists; they are flattened in order into one line, so
            // separate strips are joined end to end.
            foreach (var posList in _mPlanTask.Poses)
            {
                foreach (var fi in posList)
                {
                    polyLinearRing.Add(
                        new Vector(fi.Lat, fi.Lon, altitude + startPos.Alt));
                }
            }

            // With terrain following the heights are read relative to the ground, otherwise as
            // absolute heights.
            var altMode = IsTerrainFollow ? AltitudeMode.RelativeToGround : AltitudeMode.Absolute;
            // 创建Kml对象,包含点位
            Document kmlDoc = new Document();
            kmlDoc.AddFeature(
                    new Placemark
                    {
                        Geometry = new LineString
                        {
                            AltitudeMode = altMode,
                            Coordinates = lineCoord,
                            Extrude = true
                        },
                        Name = "StartPoint",
                        Description = new Description
                        {
                            Text = $"{startPos.Lat}, {startPos.Lon}, {startPos.Alt}"
                        }
                    });
            kmlDoc.AddFeature(
                    new Placemark
                    {
                        Geometry = new LineString
                        {
                            AltitudeMode = altMode,
                            Coordinates = polyLinearRing,
                            Extrude = true
                        },
                        Name = "Poses",
                        Description = new Description
                        {
                            Text =
                                $"count:{_mPlanTask.Poses.SelectMany(p => p).ToList().Count}, task:{_mPlanTask.Number}"
                        },
                        StyleUrl = new Uri("#Line2",UriKind.Relative)
                    });

            //创建一个Kml文件，将对象的值放入kml文件中
            KmlFile file = KmlFile.Create(kmlDoc, true);

            // Nothing is written when the temporary folder does not exist; otherwise File.Create
            // overwrites any earlier file named after the task number.
            if (Directory.Exists(PathHelper.TempGpsFolder))
            {
                // 保存kml文件
                using (system.FileStream stream = system.File.Create(
                           Path.Combine(PathHelper.TempGpsFolder, $"{_mPlanTask.Number}.kml")))
                {
                    file.Save(stream);
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

    }

    /// <summary>
    /// TaskSetting.xaml: the parameter form of the selected task, over a TaskSettingView.
    /// </summary>
    public partial class TaskSetting : UserControl
    {
        public TaskSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The task the form currently shows, kept for the selector and export handlers.
        /// </summary>
        public PlanTask Task { get; private set; }

        /// <summary>
        /// Each call builds a new view, so the undo snapshot and the combine group are taken again
        /// from the task's current state. A null task clears the form. Any failure in loading the
        /// aircraft list or building the view also clears it and warns the user.
        /// </summary>
        public void TaskChanged(PlanTask task, bool isFlight, bool showSetting)
        {
            Task = task;
            try
            {
                CbxUav.ItemsSource = Sql.GetUavs().DefaultView;
                DataContext = task == null ? null : new TaskSettingView(task);
            }
            catch (Exception e)
            {
                DataContext = null;
                LogHelper.WriteLog(LogHelper.LogType.Warn, "任务参数读取失败", e);
                UiHelper.ShowWarning("任务参数读取失败：" + e.Message);
            }
        }

        private void OnUavChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected list position is passed as the aircraft key to the camera query.
            if (CbxUav.SelectedIndex >= 0)
                CbxCamera.ItemsSource = Sql.GetCameras(CbxUav.SelectedIndex).DefaultView;
        }

        /// <summary>
        /// Chooses among the aircraft of the airframe of the task's aircraft; once the selector is
        /// closed the form shows what was chosen.
        /// </summary>
        private void OnSelectUav(object sender, RoutedEventArgs e)
        {
            if (!(CbxUav.SelectedItem is DataRowView uav))
                return;
            // The aircraft type of the selected row is stored on the task's settings before the
            // selector is built from them.
            Task.Setting.UavMode = uav["Type"].ToString();
            // The second argument tells the selector whether the task belongs to a free-line
            // container.
            var selector = new UavSelector(Task.Setting, Task.Parent is PlanFreeLine);
            // Without an aircraft to offer it has warned and closed itself.
            if (!selector.GridCtrl.HasItems)
                return;
            selector.Owner = Window.GetWindow(this);
            // Rebuilding through TaskChanged also takes a new undo snapshot from the changed
            // settings.
            selector.Closed += (s, a) => TaskChanged(Task, true, true);
            selector.Show();
        }

        private void OnExportKml(object sender, RoutedEventArgs e)
        {
            // The start is the landing position when set, else the surface position of the start
            // position; with neither, or without a view, nothing is exported.
            if (DataContext is TaskSettingView view && (Task.LandPos ?? Task.StartPos?.SurfacePos) is AbsPos start)
            {
                view.ExportKml(start);
                // The message names the expected path even when ExportKml wrote nothing because
                // the folder was missing.
                UiHelper.ShowMessageBox($"已导出：{System.IO.Path.Combine(PathHelper.TempGpsFolder, Task.Number + ".kml")}");
            }
        }
    }
}
