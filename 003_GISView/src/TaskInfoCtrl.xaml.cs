/*
 * Builds and shows two one-row DataTables. In _mTaskInfo, shown in TaskInfoGrid, each of three
 * labels is followed by two value columns; in _mSubInfo, shown in SubInfoGrid, each parameter
 * label is followed by one value column. Value texts double as column names, and UniqueColumnName
 * keeps them distinct. The constructor fills both tables with fixed defaults. Each Render overload
 * rebuilds the header with the item's name and number, has GetTaskInfo rebuild the parameters from
 * the plan's fields and wave data, then sets the map panel's status to Task; both tables are
 * rebuilt in place, never replaced.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Component.GIS;
using Component.Survey;
using Component.UObj;
using Component.Share;
using GISView.Util;
using HostShare.GMap.MapUtils;
using HostShare.Service;
using HostShare.UAV;

namespace GISView
{
    public partial class TaskInfoCtrl
    {
        /// <summary>
        /// Header table with a single row: label cells hold their own column names and value cells
        /// are empty, so the value texts appear only as column names.
        /// </summary>
        private readonly DataTable _mTaskInfo = new DataTable();
        /// <summary>
        /// Parameter table, bound to SubInfoGrid once in InitDataTable and afterwards rebuilt in
        /// place by GetTaskInfo; BtnGuide_OnClick reads its rows.
        /// </summary>
        private readonly DataTable _mSubInfo = new DataTable();

        public TaskInfoCtrl()
        {
            // InitializeComponent has to run first, because InitDataTable assigns ItemsSource on
            // TaskInfoGrid and SubInfoGrid, which the XAML loading creates.
            InitializeComponent();
            InitDataTable();
        }

        private void InitDataTable()
        {
            var dc1 = new[]
                {
                    "飞行地区", "架次类型", "场景类型"
                };
            var dc2 = new[]
                {
                    "有依据的重点地区", "长缆悬飞", "地面小城镇"
                };
            var dc3 = new[]
                {
                    "真实作战地区的城镇", "长缆悬飞", "城镇"
                };

            var dc4 = new[]
                {
                    "机型", "比例尺", "飞行方式", "巡航高度", "喊话警告器",
                    "灯光照明", "喇叭设备", "任务开关", "电压报警", "普通模式","机翼释放长度", "任务开关参数",
                    "2.8G波道", "5.8G波道", "载荷", "输入电压","输出电压","载荷重量", "飞行方向", "航线间距（m）", "航点距离（m）",
                    "旁向重叠率（%）", "航向重叠率（%）", "旋翼倾角（度）", "云台偏转角（度）", "风力", "相机像素", "风向",
                    "摄像头1记算公式", "摄像头2记算公式", "校位参数", "优化删航点","优化删最小间距", "倾斜度(°)", "精度（m）", "敏度",
                    "设置报警方式"
                };
            var dc5 = new[]
                {
                    "BZ-95B", "1:2000", "航测摄影", "50", "自动喊话", "开启", "开启", "自动模式", "2500mV以下报警", 
                    "关闭", "1:10:00", "__ : __ : __", "相机频道2", "相机频道2", "无载荷", "17.8V", "127V","无载荷", "往返", 
                    "15", "25", "60", "60", "90", "无", "2", "自动", "1*RYB+1*RYB-3", "0.664*RYB+0.336*RYB-3",
                    "7:18:04", "删2点，增0点", "2m", "18", "20m",
                    "2000mV以下报警"
                };
            //xml导入无依值 
            var vals = new[]
                {
                    UAVAdmin.CurUav?.UavType.ToString(), fmtScale.GetScale(PlanTaskUtil.FreeLine.Scale), "航测摄影",
                    "50", "自动喊话", "开启", "开启", "自动模式", "2500mV以下报警",
                     "关闭", "1:10:00", "__ : __ : __", "相机频道2",
                    "相机频道2", "无载荷", "17.8V", "127V","无载荷", "往返",
                    "15", "25", "60", "60", "90", "无", "2", "自动",
                    "1*RYB+1*RYB-3", "0.664*RYB+0.336*RYB-3", "7:18:04", "删2点，增0点", "2m", "18", "20m",
                    "2000mV以下报警"
                };
            // Columns go in triples, a label followed by its two values, which gives nine columns.
            for (var i = 0; i < dc1.Length; i++)
            {
                _mTaskInfo.Columns.Add(dc1[i], typeof(String));
                dc2[i] = UniqueColumnName(_mTaskInfo, dc2[i]);
                _mTaskInfo.Columns.Add(dc2[i], typeof(String));
                // At index 1, dc2 and dc3 both hold 长缆悬飞, so the dc3 column becomes 长缆悬飞 with one
                // trailing space.
                dc3[i] = UniqueColumnName(_mTaskInfo, dc3[i]);
                _mTaskInfo.Columns.Add(dc3[i], typeof(String));
            }

            var taskRow = _mTaskInfo.NewRow();
            for (var i = 0; i < dc1.Length; i++)
            {
                taskRow[dc1[i]] = dc1[i];
                taskRow[dc2[i]] = "";
                taskRow[dc3[i]] = "";
            }
            _mTaskInfo.Rows.Add(taskRow);

            // The loop runs over dc5's 35 entries, so only the first 35 of dc4's 37 labels get
            // columns.
            for (var i = 0; i < dc5.Length; i++)
            {
                _mSubInfo.Columns.Add(dc4[i], typeof(String));
                // Repeated defaults such as 开启, 相机频道2, 无载荷 and 60 are padded here; for example,
                // the second 开启 becomes 开启 followed by one space.
                dc5[i] = UniqueColumnName(_mSubInfo, dc5[i]);
                _mSubInfo.Columns.Add(dc5[i], typeof(String));
            }
            var subInfoRow = _mSubInfo.NewRow();
            for (var i = 0; i < dc5.Length; i++)
            {
                subInfoRow[dc4[i]] = dc4[i];
                // The cell takes the live value from vals, while its column keeps the default text
                // from dc5 as its name; vals and dc5 have the same length, so the indexes line up.
                subInfoRow[dc5[i]] = vals[i];
            }
            _mSubInfo.Rows.Add(subInfoRow);
            TaskInfoGrid.ItemsSource = _mTaskInfo.DefaultView;
            SubInfoGrid.ItemsSource = _mSubInfo.DefaultView;
        }

        /// <summary>
        /// Returns a name not yet present in dt's columns by appending one space at a time. The
        /// caller has to add each column before asking for the next name, or two equal values would
        /// get the same result.
        /// </summary>
        private static string UniqueColumnName(DataTable dt, string name)
        {
            name = name ?? string.Empty;
            // A null or empty name becomes a single space, or more spaces if that is taken, so a
            // zero-length name is never returned.
            while (name.Length == 0 || dt.Columns.Contains(name))
                name += " ";
            return name;
        }

        public void Render(PlanTask task)
        {
            // The table is cleared first because label columns are added without UniqueColumnName;
            // re-adding 飞行地区 to a built table would throw DuplicateNameException.
            _mTaskInfo.Rows.Clear();
            _mTaskInfo.Columns.Clear();
            // For FName A and FNo 3 this gives A_3, which becomes the name of the second column,
            // while its cell stays empty.
            var target = $"{task.FName}_{task.FNo}";
            var dc1 = new[]
            {
                "飞行地区", "架次类型", "场景类型"
            };
            var dc2 = new[]
            {
                target, "长缆悬飞", "地面小城镇"
            };
            var dc3 = new[]
            {
                "真实作战地区的城镇", "长缆悬飞", "城镇"
            };
            for (var i = 0; i < dc1.Length; i++)
            {
                _mTaskInfo.Columns.Add(dc1[i], typeof(string));
                dc2[i] = UniqueColumnName(_mTaskInfo, dc2[i]);
                _mTaskInfo.Columns.Add(dc2[i], typeof(string));
                dc3[i] = UniqueColumnName(_mTaskInfo, dc3[i]);
                _mTaskInfo.Columns.Add(dc3[i], typeof(string));
            }
            var taskRow = _mTaskInfo.NewRow();
            for (var i = 0; i < dc1.Length; i++)
            {
                taskRow[dc1[i]] = dc1[i];
                taskRow[dc2[i]] = "";
                taskRow[dc3[i]] = "";
            }
            _mTaskInfo.Rows.Add(taskRow);
            TaskInfoGrid.ItemsSource = _mTaskInfo.DefaultView;

            // SubInfoGrid is not re-bound here; it still shows the DefaultView of _mSubInfo, which
            // GetTaskInfo changes in place.
            GetTaskInfo(_mSubInfo, task);

            // Switches the panel returned by BtnPanel to the task state once both tables are
            // rebuilt.
            BtnPanel.PanelStatus = PlanTaskUtil.PanelStatus.Task;
        }

        /// <summary>
        /// Rebuilds dt as alternating label and value columns with one row. A null task, or one
        /// with an empty FName, returns before anything is cleared, so dt keeps showing its
        /// previous contents. FWaveData is cast to WaveData, and that cast throws
        /// InvalidCastException for any other runtime type.
        /// </summary>
        private static void GetTaskInfo(DataTable dt, PlanTask task)
        {
            var pt = task;
            if (pt == null || pt.FName == "")
                return;

            var wavedata = (WaveData)pt.FWaveData;
            var tplinkData = pt.GetTplink();

            dt.Rows.Clear();
            dt.Columns.Clear();

            var dc4 = new[]
                {
                    "机型", "比例尺", "飞行方式", "巡航高度","喊话警告器",
                    "灯光照明", "喇叭设备","任务开关", "电压报警","普通模式","机翼释放长度","任务开关参数",
                    "2.8G波道","5.8G波道","载荷", "输入电压","输出电压","载荷重量","飞行方向","航线间距（m）", "航点距离（m）",
                    "旁向重叠率（%）", "航向重叠率（%）","旋翼倾角（度）","云台偏转角（度）","风力","相机像素","风向",
                    "摄像头1记算公式", "摄像头2记算公式", "校位参数","优化删航点","优化删最小间距","倾斜度(°)","精度（m）","敏度",
                    "设置报警方式"
                };
            // Round-trips FUavType through its name. Enum.Parse throws ArgumentException for a
            // name UAVTYPE does not define. The comparison with E20 below follows UAVTYPE's
            // declared values.
            var uavType = (UAVTYPE)Enum.Parse(typeof(UAVTYPE), pt.FUavType.ToString());
            // Both arrays hold 37 entries and pair by index. Nullable flags compared with == true
            // give 关闭 or 手动模式 for both false and null. Worked values: FZsgj 0 shows 64000转/分,
            // FAvDegree 90000 shows 1.50, and FYcjd 25 shows 2.5 and then 25. The second camera
            // formula is DefinedCalcs only when the UAV type is at least E20; otherwise it is 0.
            var vals = new[]
            {
                pt.UavTypeStr,  ScaleName(pt.FScale), "航测摄影",pt.FHeight.ToString(),(wavedata.IsChorusWarn==true?"开启":"关闭"),
                (wavedata.LightLighting==true? "开启" :"关闭"),(wavedata.SpeakerSwich==true?"开启":"关闭"),(wavedata.TaskSwich==true?"自动模式":"手动模式"),((wavedata.LowVolAlarm==true)?"2500mV以下报警":"关闭"),
                (wavedata.IsCommonMode==true?"开启":"关闭"),wavedata.AutoCloseTime.ToString(), wavedata.WingRelease,wavedata.FrChannel.ToString(),wavedata.BkChannel.ToString(),
                //注：此处转速不为0进入航线，骨机出航默认64000
                Convert.ToInt32((pt.FZsgj==0 ? 64000 : pt.FZsgj))+"转/分",                   
                pt.FInVot.ToString("0.0")+"V",pt.FOutVot.ToString("0.0")+"V",wavedata.FilmLoad+"Kg",(pt.FWaveData.FlyType == 1)? "往返" :"单向",
                pt.FAirDepth.ToString(),pt.FTaskDepth.ToString(),pt.FHorSpace.ToString(),pt.FVerSpace.ToString(),
                pt.FPitch==0? "0" : pt.FPitch.ToString(),pt.FRoll==0? "0" :pt.FRoll.ToString(),pt.FPlanWeather.ToString(),pt.FCameraType.ToString(),
                pt.FPlanWeatherDir.ToString(),PlanTaskUtil.FreeLine.CrtPlanBll.DefinedCamera.UavCalcs,(uavType>=UAVTYPE.E20?PlanTaskUtil.FreeLine.CrtPlanBll.DefinedCamera.DefinedCalcs:"0"),
                wavedata.ReportPoint.ToString(),wavedata.ReportPoint_Dis.ToString(),(pt.FAvDegree/60000.0).ToString("0.00"),(pt.FYcjd*1.0/10).ToString("0.0"),pt.FYcjd.ToString(),pt.FWaveData.IsResetWarn == true ? "开启" : "关闭",pt.FWaveData.IsLowWarn == true ? "开启" : "关闭"
                 };

            for (var i = 0; i < dc4.Length; i++)
            {
                dt.Columns.Add(dc4[i], typeof(string));
                // vals[i] is overwritten with the padded name, so the cell written below carries
                // the same trailing spaces.
                vals[i] = UniqueColumnName(dt, vals[i]);
                dt.Columns.Add(vals[i], typeof(string));
            }
            var subInfoRow = dt.NewRow();
            for (var i = 0; i < vals.Length; i++)
            {
                subInfoRow[dc4[i]] = dc4[i];
                subInfoRow[vals[i]] = vals[i];
            }
            dt.Rows.Add(subInfoRow);



            SetPlanUavType(fmtUavType.GetUAVTYPE(pt.FUavType));


        }

        /// <summary>
        /// Turns the scale value into its display text through fmtScale, the same call
        /// InitDataTable uses for the current free line's scale.
        /// </summary>
        private static string ScaleName(int val)
        {
            return fmtScale.GetScale(val);
        }

        /// <summary>
        /// Builds the header from task's name and number and the parameters from task, as
        /// Render(PlanTask) does.
        /// </summary>
        public void Render(PlanCombine pc, PlanTask task)
        {
            _mTaskInfo.Rows.Clear();
            _mTaskInfo.Columns.Clear();
            var target = $"{task.FName}_{task.FNo}";
            var dc1 = new[]
            {
                "飞行地区", "架次类型", "场景类型"
            };
            var dc2 = new[]
            {
                target, "长缆悬飞", "地面小城镇"
            };
            var dc3 = new[]
            {
                "真实作战地区的城镇", "长缆悬飞", "城镇"
            };
            for (var i = 0; i < dc1.Length; i++)
            {
                _mTaskInfo.Columns.Add(dc1[i], typeof(string));
                dc2[i] = UniqueColumnName(_mTaskInfo, dc2[i]);
                _mTaskInfo.Columns.Add(dc2[i], typeof(string));
                dc3[i] = UniqueColumnName(_mTaskInfo, dc3[i]);
                _mTaskInfo.Columns.Add(dc3[i], typeof(string));
            }
            var taskRow = _mTaskInfo.NewRow();
            for (var i = 0; i < dc1.Length; i++)
            {
                taskRow[dc1[i]] = dc1[i];
                taskRow[dc2[i]] = "";
                taskRow[dc3[i]] = "";
            }
            _mTaskInfo.Rows.Add(taskRow);
            TaskInfoGrid.ItemsSource = _mTaskInfo.DefaultView;

            GetTaskInfo(_mSubInfo, task);

            BtnPanel.PanelStatus = PlanTaskUtil.PanelStatus.Task;
        }

        /// <summary>
        /// Works like Render(PlanTask), with freeLine as the source for both the header and the
        /// parameters.
        /// </summary>
        public void Render(PlanFreeLine freeLine)
        {
            _mTaskInfo.Rows.Clear();
            _mTaskInfo.Columns.Clear();
            var target = $"{freeLine.FName}_{freeLine.FNo}";
            var dc1 = new[]
            {
                "飞行地区", "架次类型", "场景类型"
            };
            var dc2 = new[]
            {
                target, "长缆悬飞", "地面小城镇"
            };
            var dc3 = new[]
            {
                "真实作战地区的城镇", "长缆悬飞", "城镇"
            };
            for (var i = 0; i < dc1.Length; i++)
            {
                _mTaskInfo.Columns.Add(dc1[i], typeof(string));
                dc2[i] = UniqueColumnName(_mTaskInfo, dc2[i]);
                _mTaskInfo.Columns.Add(dc2[i], typeof(string));
                dc3[i] = UniqueColumnName(_mTaskInfo, dc3[i]);
                _mTaskInfo.Columns.Add(dc3[i], typeof(string));
            }
            var taskRow = _mTaskInfo.NewRow();
            for (var i = 0; i < dc1.Length; i++)
            {
                taskRow[dc1[i]] = dc1[i];
                taskRow[dc2[i]] = "";
                taskRow[dc3[i]] = "";
            }
            _mTaskInfo.Rows.Add(taskRow);
            TaskInfoGrid.ItemsSource = _mTaskInfo.DefaultView;

            GetTaskInfo(_mSubInfo, freeLine);

            BtnPanel.PanelStatus = PlanTaskUtil.PanelStatus.Task;
        }

        /// <summary>
        /// The map panel's operation buttons, which show what the panel shows.
        /// </summary>
        private static MapPanelControl BtnPanel => GisView.MyGisView;

        private static void SetPlanUavType(string type)
        {
        }

        private void BtnGuide_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var guidePoints = new List<GuidePoint>();
            // True only when the grid is Visible; Hidden and Collapsed both count as not visible.
            var adjustDataIsVisible = SubInfoGrid.Visibility == System.Windows.Visibility.Visible;//当前模式 标准计算还是伪码计算

            // Each row of the parameter table, normally the single row built last, is passed to
            // GuidePoint.Add along with the visibility flag.
            foreach (DataRow row in _mSubInfo.Rows)
                GuidePoint.Add(guidePoints, row, adjustDataIsVisible);
        }
    }
}
