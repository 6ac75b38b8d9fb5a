using System;
using System.Collections.Generic;
using System.Linq;
using Component.Survey;
using Component.UObj;
using GISView.MapTools;
using GMap.NET;
using HostShare;
using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// The screens' view of the program's data: the aircraft of the fleet (UAVAdmin) by name, the
    /// task selected in the current project (PrjAdmin), given to the selected aircraft, what was
    /// last uploaded to each aircraft, and (Instance) the fleet's routes for the map tools.
    /// </summary>
    public class GlobalData
    {
        public enum emPktType
        {
            CMD_WAY_TYPE,
            FLYLINE_TYPE
        }

        private static readonly Dictionary<string, byte[]> Uploaded = new Dictionary<string, byte[]>();
        private static readonly Dictionary<string, List<CmdGetTransact>> PolyLines = new Dictionary<string, List<CmdGetTransact>>();

        private GlobalData()
        {
        }

        public static GlobalData Instance { get; } = new GlobalData();

        /// <summary>
        /// The fixed approach line of a landing point: 200 m.
        /// </summary>
        public static Line FixedLine { get; } = new Line(0, 200);

        public IEnumerable<RuntimeData> RuntimeAll =>
            UAVAdmin.UavList?.Select(u => new RuntimeData(u)).ToList() ?? new List<RuntimeData>();

        public TransactGroup TransactGroup { get; } = new TransactGroup();

        /// <summary>
        /// The fleet's entry of the selected aircraft.
        /// </summary>
        public UAVConfig CurUAVConfig =>
            HostConfig.Config.UAVs.FirstOrDefault(u => u.Name == UAVAdmin.CurUav?.Name) ?? new UAVConfig { Name = UAVAdmin.CurUav?.Name };

        public RuntimeData mCurPlane => UAVAdmin.CurUav == null ? null : new RuntimeData(UAVAdmin.CurUav);

        /// <summary>
        /// The task selected in the current project.
        /// </summary>
        public static PlanTask SelectedTask => PrjAdmin.CurItem?.CurTask;

        /// <summary>
        /// The aircraft's break point as the ground last read it (GetBreakPosTransact), or null
        /// for an aircraft not in the fleet.
        /// </summary>
        public static UavData GetUavData(string uavName)
        {
            var uav = UAVAdmin.Find(uavName);
            if (uav == null)
                return null;
            var brk = uav.UObjAdmin.Objs.OfType<UObjMisBreakPoint>().FirstOrDefault();
            return new UavData
            {
                UAVName = uavName,
                LonLat = brk == null || brk.Member.Lat == 0 && brk.Member.Lng == 0 ? new PointLatLng() : new PointLatLng(brk.Member.Lat * 1e-7, brk.Member.Lng * 1e-7),
                IsConnected = uav.IsConnected
            };
        }

        public static UavData GetDefByAirTaxi(string uavName) => GetUavData(uavName);

        /// <summary>
        /// Asks the aircraft again what the request type asks.
        /// </summary>
        public static void AddInTransactQueue(emTransType type, string uavName)
        {
            var box = new TransactBox { UObjNameList = new List<string> { uavName }, TransType = type };
            if (box.Uav == null)
                return;
            switch (type)
            {
                case emTransType.ASK_BREAK_POS: new GetBreakPosTransact(box); break;
                case emTransType.ASK_ALL_SENSOR: new GetSensorTransact(box); break;
                case emTransType.ASK_ALL_ACT: new GetActuatorTransact(box); break;
                case emTransType.ASK_ALL_INFO: new GetAllInfoTransact(box); break;
                default: return;
            }
            TranAct.SubmitTran(box);
        }

        /// <summary>
        /// A copy of the box as it ended.
        /// </summary>
        public static T GetTransactBoxByReceipt<T>(TransactBox box) where T : TransactBox, new() =>
            new T { UObjNameList = box.UObjNameList, TransType = box.TransType, Success = box.Success, ErrMsg = box.ErrMsg };

        /// <summary>
        /// The selected task, when it is given to this aircraft (the selected one) and is not a
        /// free line; its points are marked at the aircraft's break point.
        /// </summary>
        public static List<PlanTask> GetMultiPlanTasks(string uavName) =>
            TasksOf(uavName).Where(t => !(t is PlanFreeLine)).ToList();

        public static List<PlanFreeLine> GetMultiPlanFreeLines(string uavName) =>
            TasksOf(uavName).OfType<PlanFreeLine>().ToList();

        private static IEnumerable<PlanTask> TasksOf(string uavName)
        {
            var task = SelectedTask;
            if (task == null || uavName == null || uavName != UAVAdmin.CurUav?.Name)
                yield break;
            task.UAVName = uavName;
            var brk = GetUavData(uavName)?.LonLat ?? new PointLatLng();
            var nearest = brk.IsEmpty ? null : task.LstPoint.OrderBy(p => Math.Pow(p.LonLat.Lat - brk.Lat, 2) + Math.Pow(p.LonLat.Lng - brk.Lng, 2)).FirstOrDefault();
            task.LstPoint.ForEach(p => p.BreakPoint = p == nearest);
            yield return task;
        }

        /// <summary>
        /// Planned speed (km/h) of the selected task, for fixed wing and multirotor alike.
        /// </summary>
        public static double TwSpeedFixWing => (SelectedTask?.Parent?.Settings?.Spd ?? 0) * 3.6;

        public static double TwSpeedWing => TwSpeedFixWing;

        /// <summary>
        /// Whether the tasks are split into sorties, one battery each.
        /// </summary>
        public static bool IsMultiMissionSucLoad() => SelectedTask?.Sorties > 0;

        public static List<int> GetMultiBatterys(string uavName) =>
            TasksOf(uavName).SelectMany(t => Enumerable.Range(1, Math.Max(t.Sorties, 0))).ToList();

        /// <summary>
        /// The check sum of what was last uploaded of this kind to the aircraft ("0" before any).
        /// </summary>
        public static string GetVerifyInfo(string uavName, int pktType)
        {
            lock (Uploaded)
                return Uploaded.TryGetValue(uavName + (emPktType)pktType, out var bytes) ? bytes.Sum(b => b).ToString("X") : "0";
        }

        internal static void SetUploaded(string uavName, emPktType type, byte[] bytes)
        {
            lock (Uploaded) Uploaded[uavName + type] = bytes;
        }

        /// <summary>
        /// The free lines uploaded to the aircraft; null when none was.
        /// </summary>
        public static List<CmdGetTransact> GetMultiPolyLine(string uavName)
        {
            lock (PolyLines) return PolyLines.TryGetValue(uavName, out var lines) ? lines : null;
        }

        internal static void AddMultiPolyLine(string uavName, CmdGetTransact line)
        {
            lock (PolyLines)
            {
                if (!PolyLines.TryGetValue(uavName, out var lines))
                    PolyLines[uavName] = lines = new List<CmdGetTransact>();
                lines.Add(line);
            }
        }

        public static void RemoveMultiPolyLine(string uavName)
        {
            lock (PolyLines) PolyLines.Remove(uavName);
        }

        /// <summary>
        /// The commands of the aircraft's free lines.
        /// </summary>
        public static List<CommandInfo> GetFlightLineByAV(string uavName) =>
            GetMultiPlanFreeLines(uavName).SelectMany(f => new FlyLineGetTransact().UavCmdBaseToBytes(f.LstPoint)).ToList();
    }
}
