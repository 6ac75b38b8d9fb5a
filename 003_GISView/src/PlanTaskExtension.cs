using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Component.GIS;
using Component.Global;
using Component.Survey;
using Component.UObj;
using GMap.NET;

namespace GISView
{
    /// <summary>
    /// What the wizard and the task panel read of a task besides its survey lines: the route it is
    /// flown by (one point per line end, then the landing), the aircraft it is given to, its name
    /// as its id, the track id the route optimiser gave it, and its survey settings under the
    /// panel's names (F*); the sortie settings (FWaveData) and the values the survey settings do
    /// not hold keep the panel's defaults.
    /// </summary>
    public static class PlanTaskExtension
    {
        private class Extra
        {
            public string UAVName;
            public int TrackId;
            public List<NavPoint> Points;
            public readonly WaveData WaveData = new WaveData();
        }

        private static readonly ConditionalWeakTable<PlanTask, Extra> Extras = new ConditionalWeakTable<PlanTask, Extra>();

        extension(PlanTask task)
        {
            public List<NavPoint> LstPoint => Extras.GetOrCreateValue(task).Points ??= Points(task);

            public string UAVName
            {
                get => Extras.GetOrCreateValue(task).UAVName;
                set => Extras.GetOrCreateValue(task).UAVName = value;
            }

            public string TaskId => task.Name;

            public int flightTrackId
            {
                get => Extras.GetOrCreateValue(task).TrackId;
                set => Extras.GetOrCreateValue(task).TrackId = value;
            }

            /// <summary>
            /// Where the task starts.
            /// </summary>
            public PointLatLng LonLat => task.TaskLines?.Count > 0 ? new PointLatLng(task.StartPos.Lat, task.StartPos.Lng) : new PointLatLng();

            public string FName => task.Name;

            /// <summary>
            /// The task's number among the tasks of its region (1 for the first).
            /// </summary>
            public int FNo => (task.Parent?.Tasks?.IndexOf(task) ?? 0) + 1;

            public WaveData FWaveData => Extras.GetOrCreateValue(task).WaveData;

            public UAVTYPE FUavType => task.Parent?.Settings?.UavType ?? UAVTYPE.Other;

            public string UavTypeStr => task.FUavType.ToString();

            public int FScale => task.Parent?.Settings?.Scale ?? 0;

            public int FHeight => task.Parent?.Settings?.Alt ?? 0;

            public float FAirDepth => task.Parent?.Settings?.LineSpan ?? 0;

            public float FTaskDepth => task.Parent?.Settings?.SnapSpan ?? 0;

            public int FHorSpace => task.Parent?.Settings?.Px ?? 0;

            public int FVerSpace => task.Parent?.Settings?.Qy ?? 0;

            public int FCameraType => task.Parent?.Settings?.Camera ?? 0;

            /// <summary>
            /// Slope (1/60000 degree).
            /// </summary>
            public int FAvDegree => (int)((task.Parent?.Settings?.SlopeAlg ?? 0) * 60000);

            /// <summary>
            /// Resolution (0.1 m).
            /// </summary>
            public int FYcjd => (int)((task.Parent?.Settings?.Resolution ?? 0) * 10);

            public int FZsgj => 0;

            public double FInVot => 17.8;

            public double FOutVot => 127;

            public int FPitch => 90;

            public int FRoll => 0;

            public int FPlanWeather => 2;

            public string FPlanWeatherDir => "自动";

            /// <summary>
            /// The link of the aircraft the task is given to.
            /// </summary>
            public Component.TPLinkNS.TPLink GetTplink() => HostShare.UAV.UAVAdmin.Find(task.UAVName)?.DataLink;
        }

        /// <summary>
        /// Each point's parent is the point before it (the first is its own); ground heights come
        /// from the terrain tiles where there are any.
        /// </summary>
        private static List<NavPoint> Points(PlanTask task)
        {
            var pos = task.TaskLines?.SelectMany(l => new[] { l.StartPos, l.EndPos }).ToList() ?? new List<AbsPos>();
            var ground = pos.Count == 0 ? null : Component.Survey.SysCfg.Srvs.PlanService.GetElevation(pos.ToArray());
            double speed = task.WpNavSpd > 0 ? task.WpNavSpd : task.Parent?.Settings?.Spd ?? 0;
            var points = pos.Select((p, i) => new NavPoint
            {
                PointId = i + 1,
                ParentId = Math.Max(i, 1),
                Name = $"{task.Name}-{i + 1}",
                LonLat = new PointLatLng(p.Lat, p.Lng),
                TargetAlt1 = p.Alt,
                GroundHeight1 = ground?[i] ?? 0,
                DistanceGround = i == 0 ? 0 : Fun.GetDist(pos[i - 1], p),
                numSpeed = speed,
                CmdId = WpCmd.Cmds_AvaliableUplink[0]
            }).ToList();
            if (points.Count > 0)
            {
                var last = points.Last();
                points.Add(new NavPoint
                {
                    PointId = last.PointId + 1, ParentId = last.PointId, Name = $"{task.Name}-降落", LonLat = last.LonLat,
                    TargetAlt1 = last.TargetAlt1, GroundHeight1 = last.GroundHeight1, numSpeed = speed, CmdId = WpCmd.Cmds_AvaliableUplink[16]
                });
            }
            return points;
        }
    }
}
