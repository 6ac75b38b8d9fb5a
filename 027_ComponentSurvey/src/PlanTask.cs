/*
 * Turns a set of survey lines into an ordered flight route and its command list for one task.
 * Lines holds the source lines. LinePool builds TaskLines from them on first use, and every line
 * lookup goes through that shared list. AdjustLine runs the chain: optionally AdjustIntersection
 * and AdjustTurn, then AddTieLine, which marks FrontLineS and FrontLineE, then GenTaskLine, which
 * chains lines through NextLine and attaches commands in DoTaskCmds. GetTaskCmds, GetBreakCmds,
 * GetTieCmds, GetWayPoints, FindSnapLine and SafetyState read the generated TaskLines, so
 * GenTaskLine must have run first. Parent must be set, because most steps read Parent.Settings.
 */
using Component.GIS;
using Component.Share;
using Component.UObj;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Component.Survey
{
    [DataContract]
    public partial class PlanTask : INotifyPropertyChanged
    {
        #region Property
        /// <summary>
        /// Source lines. AddTieLine replaces this array with extended, de-duplicated copies, and
        /// LinePool builds TaskLines from it.
        /// </summary>
        [DataMember] public Linelatlng[] Lines { get; set; }
        [DataMember] public virtual string Name { get; set; }
        /// <summary>
        /// GenTaskLine sets this to ceil(TaskLines.Count / BaseZone); for example, 120 lines with
        /// BaseZone 50 gives 3.
        /// </summary>
        [DataMember] public int Sorties { get; set; }

        /// <summary>
        /// Last used center position
        /// for task cmds generation
        /// </summary>
        [DataMember] public AbsPos Center { get; set; }

        [DataMember] public AbsPos LandPos { get; set; }

        /// <summary>
        /// Not a DataMember, so it is not serialized. It stays null until LinePool or GenTaskLine
        /// fills it, and after GenTaskLine its order is the flight order.
        /// </summary>
        public List<TaskLine> TaskLines { get; set; }

        #endregion

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Parent
        /// <summary>
        /// Both constructors set this to a region or a stripe. Generation dereferences
        /// Parent.Settings throughout; only BaseZone tolerates a null Parent.
        /// </summary>
        public PlanContainer Parent { get; set; }
        #endregion

        #region Setting
        public PlanSetting Setting { get => Parent.Settings; set => Parent.Setting = value; }
        #endregion

        #region ClimbPos
        /// <summary>
        /// manual set climb position
        /// </summary>
        public AbsPos ClimbPos { get; set; }
        #endregion

        #region DescendPos
        /// <summary>
        /// manual set descend position
        /// </summary>
        public AbsPos DescendPos { get; set; }
        #endregion

        #region RtlAlt
        /// <summary>
        /// The -99 sentinel goes unchanged into CmdLand through GetTaskCmds. Because -99 is below
        /// 20, SafetyState treats a default RtlAlt as low.
        /// </summary>
        private float rtlAlt = -99;
        /// <summary>
        /// rtl alt , -99 for use default
        /// </summary>
        public float RtlAlt { get => rtlAlt; set { rtlAlt = value; } }
        #endregion

        #region TakeoffAlt
        /// <summary>
        /// Passed as the takeoff height of the CmdClimb that GetTaskCmds puts first.
        /// </summary>
        private float takeoffAlt = -99;
        /// <summary>
        /// takeoff alt , -99 for use default
        /// </summary>
        public float TakeoffAlt { get => takeoffAlt; set { takeoffAlt = value; } }
        #endregion

        #region WpNavSpd
        /// <summary>
        /// Passed to the leading CmdClimb together with ClimbPos and TakeoffAlt.
        /// </summary>
        private float wpNavSpd = -99;

        /// <summary>
        /// waypoint nav speed , -99 for use default
        /// </summary>
        public float WpNavSpd { get => wpNavSpd; set { wpNavSpd = value; } }
        #endregion

        #region Ctor

        /// <summary>
        /// Copies the lines into an array, so later changes to the caller's collection do not reach
        /// the task. TaskLines is built lazily by LinePool, not here.
        /// </summary>
        public PlanTask(string name, PlanRegion region, ICollection<Linelatlng> lines)
        {
            Lines = lines.ToArray();

            Name = name;
            Parent = region;
        }

        /// <summary>
        /// With a PlanStripe parent, SnapStartPos and SnapStopPos keep only the lines the stripe
        /// reports as in its margin.
        /// </summary>
        public PlanTask(string name, PlanStripe stripe, ICollection<Linelatlng> lines)
        {
            Lines = lines.ToArray();

            Name = name;
            Parent = stripe;
        }

        #endregion

        #region UUID
        public string UUID => mUUID;
        /// <summary>
        /// Generated once per instance, when the object is created; it is not a DataMember.
        /// </summary>
        private string mUUID = Guid.NewGuid().ToString();
        #endregion UUID

        #region BaseZone
        /// <summary>
        /// Number of lines per sortie. It is the divisor in Sorties, in ModifyConvertDist and in
        /// GenTaskLine's fixedtarget, and it is 50 when the task has no parent.
        /// </summary>
        public int BaseZone => (Parent == null) ? 50 : Parent.BaseZone;
        #endregion

        #region MaxDist2Center
        public static readonly int MaxDist2Center = 8000;
        #endregion

        #region AdjustTask
        /// <summary>
        /// For each line and its cyclic successor, estimates how far the turn between them should
        /// extend beyond or pull in from the line ends. It then writes ExtSpan and ExtOption back
        /// into the list.
        /// </summary>
        private void AdjustTurn(List<Linelatlng> lines, PlanSetting setting)
        {
            // First() throws unless the settings' Cmds contain a CmdSpeed.
            var spdcmd = setting.Cmds.Value.OfType<CmdSpeed>().First();
            var spd = spdcmd.Speed;
            var inspd = spd * spdcmd.RatioMove;

            for (var i = 0; i < lines.Count; i++)
            {
                var l = lines[i];
                // The modulo wraps the last line around to pair with the first one.
                var nx = lines[(i + 1) % lines.Count];

                var takein = (l.EndPos - l.StartPos).DistFlat / spd;
                var takeout = (nx.EndPos - nx.StartPos).DistFlat / spd;
                // The turn angle is the absolute difference between two Yaw values, so it is not
                // normalised into any range.
                var turnangle = Math.Abs((nx.EndPos - l.StartPos).Yaw - (l.EndPos - l.StartPos).Yaw);

                var turnSpd = Math.Sin(turnangle * Math.PI / 360) * inspd;
                var intime = Math.Abs(l.DistFlatM) / inspd;
                var outtime = Math.Abs(nx.DistFlatM) / inspd;

                // maxtime is a third of the time needed to fly both lines at spd; with spd 5 and
                // lines of 100 and 50, it is (20 + 10) / 3 = 10. Each extension is positive only
                // when maxtime exceeds the time to fly that line at inspd; otherwise it pulls in
                // by TurnDist.
                var maxtime = (takein + takeout) / 3;
                var extendOut = maxtime > intime ? (float)(turnSpd * maxtime - l.DistFlatM) : -(float)setting.TurnDist;
                var extendIn = maxtime > outtime ? (float)(turnSpd * maxtime - nx.DistFlatM) : -(float)setting.TurnDist;

                // Clamps both values so no line is pulled in further than TurnDist; for example,
                // -10 with TurnDist 3 becomes -3.
                extendOut = Math.Max(extendOut, (float)-setting.TurnDist);
                extendIn = Math.Max(extendIn, (float)-setting.TurnDist);

                // With NoMixTurn, only the current line is changed, getting PreExtend with
                // extendIn. Otherwise the current line gets OutExtend and its successor gets
                // PreExtend.
                if (setting.NoMixTurn)
                {
                    // && binds tighter than ||, so this reads (PreExtend and not the first line)
                    // or None.
                    if (l.ExtOption == TransExtOption.PreExtend && i != 0 || l.ExtOption == TransExtOption.None)
                    {
                        l.ExtSpan = extendIn;
                        l.ExtOption = TransExtOption.PreExtend;
                    }
                }
                else
                {
                    if (l.ExtOption == TransExtOption.OutExtend && i != 0 || l.ExtOption == TransExtOption.None)
                    {
                        l.ExtSpan = extendOut;
                        l.ExtOption = TransExtOption.OutExtend;
                    }

                    if (nx.ExtOption == TransExtOption.PreExtend || nx.ExtOption == TransExtOption.None)
                    {
                        nx.ExtSpan = extendIn;
                        nx.ExtOption = TransExtOption.PreExtend;
                    }
                }

                // Linelatlng is a struct, so the changed copies go back into the list.
                lines[i] = l;
                lines[(i + 1) % lines.Count] = nx;
            }
        }

        /// <summary>
        /// Runs two passes over cyclic pairs of lines. The first handles pairs whose segments
        /// cross: it aims l1 at a point 5 past the crossing, sets both lines to None and gives both
        /// the same negative span. The second gives every line still at None a span from the turn
        /// radius the two directions allow.
        /// </summary>
        private static void AdjustIntersection(ref List<Linelatlng> lines)
        {
            for (var i = 0; i < lines.Count; i++)
            {
                var l1 = lines[i];
                var l2 = lines[(i + 1) % lines.Count];

                // Pairs that do not cross keep their current settings in this pass.
                if (!IsIntersect(l1, l2, out var interpos))
                    continue;

                var map = interpos.ToLLA();
                // The aim point lies 5 along the direction from l1's start to l2's end.
                var nextv = (l2.EndPos - l1.StartPos).ToVector3D().normalized * 5;
                var bombpos = map + nextv;

                // Both lines fly the task's one speed, so entry and exit are compared as distances.
                var takein = (map - l1.EndPos.SurfacePos).Magnitude;
                l1.YawToEnd = (bombpos.GetUTMPos().ToAbsPos(l1.Alt) - l1.StartPos).Yaw;

                var nextspeed = Math.Abs(Vector3D.Dot(l2.Dir.CrossY(), l1.Dir));
                var takeout = (l2.EndPos.SurfacePos - bombpos).Magnitude / nextspeed;

                // Resetting both lines to None lets the second pass and AdjustTurn set them again.
                l1.ExtOption = TransExtOption.None;
                l2.ExtOption = TransExtOption.None;

                // Starts at -5 and grows when entry exceeds exit; for example, takein 20 and
                // takeout 10 give -10.
                var d = -5f;
                if (takein > takeout)
                    d = (float)Math.Min(d * takein / takeout, -1);

                l1.ExtSpan = d;
                l2.ExtSpan = d;
                lines[i] = l1;
                lines[(i + 1) % lines.Count] = l2;
            }

            for (var i = 0; i < lines.Count; i++)
            {
                var l1 = lines[i];
                var l2 = lines[(i + 1) % lines.Count];
                // Only lines at None are handled: lines that crossed in the first pass, and lines
                // that were None before.
                if (l1.ExtOption != TransExtOption.None)
                    continue;

                VectorHelper.FindSolution(l1.Dir, l2.Dir,
                    out var sol1, out var sol2);

                // When neither solution exists, the line keeps the span from the first pass.
                if (sol1 == null && sol2 == null)
                    continue;

                var sol = sol1 ?? sol2;

                VectorHelper.FindTurnRadius(l1.Dir, l2.Dir, sol, out var radius, out var ain, out var aout);
                // A YawToEnd of exactly 2π is replaced with aout before use.
                l1.YawToEnd = (l1.YawToEnd == Math.PI * 2) ? aout : l1.YawToEnd;
                // The span is at most -1; for example, radius 10 and a sine of 0.5 give -5.
                l1.ExtSpan = (float)Math.Min(-Math.Abs(radius * Math.Sin(VectorHelper.GetYaw(ain - l1.YawToEnd))), -1);
                lines[i] = l1;
            }
        }

        /// <summary>
        /// Solves the two segments as parametric lines. div acts as their determinant and is zero
        /// when they are parallel. A crossing counts only when both t and s lie in [0, 1].
        /// </summary>
        private static bool IsIntersect(Linelatlng l1, Linelatlng l2, out UTMPos intersect)
        {
            intersect = default;

            var div = l1.end.x * l2.end.y + l2.start.x * l1.end.y + l1.start.x * l2.end.y
                          - l2.start.x * l1.end.y - l1.start.x * l2.end.y - l1.end.x * l2.end.y;
            if (DataUtil.IsZero(div))
                return false;

            var t = -(l1.end.x * l2.start.y - l1.end.y * l2.start.x - l1.start.x * l2.start.y
                          + l1.end.y * l2.start.x + l1.start.x * l1.end.y - l2.start.x * l1.start.y) / div;

            var s = -(l1.start.x * l1.end.y - l1.start.x * l2.end.y - l1.end.x * l1.start.y
                          + l2.start.x * l1.start.y + l1.end.x * l2.start.y - l2.start.x * l1.end.y) / div;

            if (t <= 1 && t >= 0 && s <= 1 && s >= 0)
            {
                // The point is interpolated from l1's end (t = 0) to its start (t = 1), in l1's
                // UTM zone.
                intersect = new UTMPos(
                    (1 - t) * l1.end.x + t * l1.start.x,
                    (1 - t) * l1.end.y + t * l1.start.y,
                    (int)l1.Zone);

                return true;
            }

            return false;
        }

        #endregion

        #region Generate

        #region Generate pos pair
        /// <summary>
        /// Both are null when TaskLines is null; First() and Last() throw on an empty list.
        /// </summary>
        public AbsPos StartPos => TaskLines?.First().StartPos;
        public AbsPos EndPos => TaskLines?.Last().EndPos;

        public AbsPos[] AllStartPos()
        {
            return TaskLines?.Select(l => l.StartPos).ToArray();
        }

        /// <summary>
        /// Start and end of each line in line order, as UTM. It throws if TaskLines is null.
        /// </summary>
        public List<UTMPos> CoverPoly => TaskLines.SelectMany(sl => new[] { sl.StartPos.GetUTMPos(), sl.EndPos.GetUTMPos() }).ToList();

        /// <summary>
        /// Outline of the area the task covers: the convex hull of its lines' end points,
        /// counter-clockwise in longitude and latitude; empty without lines.
        /// </summary>
        public List<AbsPos> TskArea
        {
            get
            {
                // Sorting by longitude, then latitude, is what the monotone-chain hull needs.
                var pts = (TaskLines ?? new List<TaskLine>()).SelectMany(l => new[] { l.StartPos, l.EndPos })
                    .OrderBy(p => p.Lng).ThenBy(p => p.Lat).ToList();
                // With fewer than three points there is no polygon, so the points are returned as
                // they are.
                if (pts.Count < 3)
                    return pts;
                // Positive for a counter-clockwise turn o→a→b and zero for collinear points.
                double Cross(AbsPos o, AbsPos a, AbsPos b) => (a.Lng - o.Lng) * (b.Lat - o.Lat) - (a.Lat - o.Lat) * (b.Lng - o.Lng);
                var hull = new List<AbsPos>();
                // The first pass builds the lower chain, and the reversed pass builds the upper
                // chain.
                foreach (var pass in new[] { pts, Enumerable.Reverse(pts).ToList() })
                {
                    var start = hull.Count;
                    foreach (var p in pass)
                    {
                        // Pops points that do not make a strict left turn, so collinear points are
                        // dropped. start stops a pass from popping the other pass's points.
                        while (hull.Count >= start + 2 && Cross(hull[hull.Count - 2], hull[hull.Count - 1], p) <= 0)
                            hull.RemoveAt(hull.Count - 1);
                        hull.Add(p);
                    }
                    // The last point of each pass is the first point of the next one, so it is
                    // removed to avoid a duplicate.
                    hull.RemoveAt(hull.Count - 1);
                }
                return hull;
            }
        }

        /// <summary>
        /// Centroid of CoverPoly, placed in the first line's zone and at its height; it throws when
        /// there are no lines.
        /// </summary>
        public AbsPos LabPos => CoverPoly.ToArray().Centroid3D().ToUTM(TaskLines[0].Zone).ToAbsPos(TaskLines[0].Alt);
        #endregion

        #region (re)Gen Line

        /// <summary>
        /// Task lines found through the entry points of the lines; AddTieLine rebuilds them.
        /// </summary>
        public List<TaskLine> FrontLineS { get; private set; }
        /// <summary>
        /// Task lines found through the exit points; a line can be in both lists.
        /// </summary>
        public List<TaskLine> FrontLineE { get; private set; }

        /// <summary>
        /// Turns and crossings are adjusted only when there are no sorties. AddTieLine and
        /// GenTaskLine then work from the Lines property, while the adjusted list is only returned.
        /// </summary>
        public Linelatlng[] AdjustLine(List<Linelatlng> lines)
        {
            var setting = Parent.Settings;

            var sortie = setting.Sorties;

            if (sortie == null || sortie.Value.Length == 0)
            {
                // Crossing lines come back at None, and AdjustTurn treats None as free to set.
                AdjustIntersection(ref lines);
                AdjustTurn(lines, setting);
            }

            AddTieLine();

            GenTaskLine();

            return lines.ToArray();
        }

        public void AddTieLine()
        {
            var setting = Parent.Settings;
            // startspacing is -1 when GetOrPropConvert returns true, and StartSpacing otherwise.
            var startspacing = setting.GetOrPropConvert<PlanSetting, float>(nameof(setting.StartSpacing), out _) ? -1 : setting.StartSpacing;
            // The previous front lines are detached before the lists are replaced.
            FrontLineE?.ForEach(f => f.Parent = null);
            FrontLineS?.ForEach(f => f.Parent = null);

            // Distinct drops extended lines that compare equal.
            Lines = Lines.Select(ExpendLine).Distinct().ToArray();

            // Distinct keeps a line once even when two entry points resolve to it.
            FrontLineS = SnapStartPos().Select(FindLineThroughStart).Distinct().ToList();

            FrontLineE = SnapStopPos().Select(FindLineThroughEnd).Distinct().ToList();

            // End lines extend from their source by their length plus half the spacing, minus
            // Margin. For example, length 100, StopSpacing 4 and Margin 1 give 101. A line that is
            // also a start line uses startspacing instead.
            FrontLineE.ForEach(f =>
            {
                f.ExtOption = TransExtOption.SrcExtend;
                f.ExtSpan = (float)f.DistFlatM + (((FrontLineS.Contains(f) ? startspacing : setting.StopSpacing) * 0.5f) - (float)setting.Margin);
                f.ExtMaskOuter = FrontLineS.Contains(f) || setting.StopSpacing <= 0;
                f.Parent = null;
            });

            // Runs after the end lines, so a line in both lists ends up with DistExtend. For
            // example, StartSpacing 6 and Margin 1 give 2.
            FrontLineS.ForEach(f =>
            {
                f.ExtOption = TransExtOption.DistExtend;
                f.ExtSpan = (setting.StartSpacing * 0.5f) - (float)setting.Margin;
                f.ExtMaskOuter = setting.StartSpacing <= 0;
                f.Parent = null;
            });
        }

        /// <summary>
        /// Lines marked NotAdjust pass through unchanged. None becomes DistExtend, and a negative
        /// span is made positive but capped at SpaceBase.Combined.Size(); for example, -7 with size
        /// 5 gives 5.
        /// </summary>
        private Linelatlng ExpendLine(Linelatlng line)
        {
            if (line.ExtOption == TransExtOption.NotAdjust)
                return line;

            if (line.ExtOption == TransExtOption.None)
                line.ExtOption = TransExtOption.DistExtend;

            if (line.ExtSpan < 0)
                line.ExtSpan = Math.Min(-line.ExtSpan, (float)SpaceBase.Combined.Size());

            return line;
        }

        public List<AbsPos> SnapStartPos()
        {
            var stripe = Parent as PlanStripe;
            // Without a PlanStripe parent every line is kept. The Ex variants below keep none, and
            // they swap EntryPoint and ExitPoint.
            return Lines.Where(li => stripe?.IsInMargin(li) ?? true).EntryPoint();
        }

        public List<AbsPos> SnapStopPos()
        {
            var stripe = Parent as PlanStripe;
            return Lines.Where(li => stripe?.IsInMargin(li) ?? true).ExitPoint();
        }

        /// <summary>
        /// Both Ex variants extend copies without storing them, and keep lines only when the parent
        /// is a PlanStripe.
        /// </summary>
        public List<AbsPos> ExSnapStartPos()
        {
            var lines = Lines.Select(ExpendLine).ToList();
            return lines.Where(li => Parent is PlanStripe stripe && stripe.IsInMargin(li)).ExitPoint();
        }

        public List<AbsPos> ExSnapStopPos()
        {
            var lines = Lines.Select(ExpendLine).ToList();
            return lines.Where(li => Parent is PlanStripe stripe && stripe.IsInMargin(li)).EntryPoint();
        }

        #endregion

        #region Generate Line's order and direction

        /// <summary>
        /// Detaches the task lines found again through each front line's reference start and end.
        /// The lookups go through LinePool, so TaskLines is built if it is empty.
        /// </summary>
        private void GenLineOrder()
        {
            foreach(var l in FrontLineS)
                FindLineThroughStart(l.Start.Ref()).Parent = null;

            foreach(var l in FrontLineE)
                FindLineThroughEnd(l.End.Ref()).Parent = null;
        }
        #endregion

        #region Generate cmd

        private void DoTaskCmds()
        {
            var counter = Parent.Settings.Sorties?.Value.Length ?? 1;
            var cmds = Parent.Settings.Cmds.Value.ToList();

            cmds.RemoveAll(c => counter == 1 && c is CmdConvertDist || c is CmdExtra);

            // Each start line generates its commands, and they are added to the line that ends at
            // that start.
            foreach (var tl in FrontLineS)
            {
                var list = tl.GenCmds(Parent.Settings, TaskLines.IndexOf(tl.NextLine) > 0);
                FindLineThroughEnd(tl.Start).AddCmds(list);
            }

            // A task command joins every end line whose DistToStart lies within the line's length
            // of TriggerDist; for example, TriggerDist 250, DistToStart 200 and length 80 give 50
            // < 80.
            foreach (var cmd in Parent.Settings.TaskCmds)
                foreach (var tl in FrontLineE)
                    if (Math.Abs(cmd.TriggerDist - tl.DistToStart) < tl.DistFlatM)
                        tl.AddCmds(new[]{ cmd });

            // Relies on every task line having a NextLine; each successor gets its own generated
            // commands.
            for(var i = 0; i < TaskLines.Count; i ++)
            {
                var l = TaskLines[i].NextLine;

                l.AddCmds(l.GenCmds(Parent.Settings, TaskLines.IndexOf(l.NextLine) > 0));
            }
        }

        /// <summary>
        /// Angle in degrees between l1's direction and the vector from l2's end to l1's start. Abs
        /// folds it to 0–90, and a NaN result, such as from a zero length, gives 180.
        /// </summary>
        private double GetIncluded(Linelatlng l1, Linelatlng l2)
        {
            var v1 = l1.EndPos - l1.StartPos;
            var v2 = l1.StartPos - l2.EndPos;

            var ans = Math.Acos(Math.Abs((v1.X * v2.X + v1.Y * v2.Y) / v1.DistFlat / v2.DistFlat)) * 180 / Math.PI;

            if (!double.IsNaN(ans))
                return ans;
            else
                return 180;
        }

        /// <summary>
        /// Commands from all lines are ordered by Sn. A climb goes first and a landing last, both
        /// using the manual positions and -99 defaults.
        /// </summary>
        public List<TaskCmd> GetTaskCmds()
        {
            var cmds = TaskLines.SelectMany(l => l.Cmds).OrderBy(c => c.Sn).ToList();

            cmds.Insert(0, new CmdClimb(BaseZone, ClimbPos, TakeoffAlt, WpNavSpd));
            cmds.Add(new CmdLand(BaseZone, DescendPos, RtlAlt));

            return cmds;
        }

        /// <summary>
        /// Returns null when breakPos lies on no line or that line has no commands. With index
        /// &gt;= 0 it appends a pass command, a pause, tie commands when the tie slot is in range,
        /// and a conversion command with a jump line.
        /// </summary>
        public List<TaskCmd> GetBreakCmds(int index, UTMPos breakPos)
        {
            var cmds = TaskLines.FirstOrDefault(t => t.ContainUtm(breakPos))?.Cmds;

            if (cmds == null || cmds.Count == 0)
                return null;

            var result = cmds.ToList();

            if (index >= 0)
            {
                var line = TaskLines[index];

                result.Add(line.GetPassCmd(breakPos.ToAbsPos(line.Alt)));
                result.Add(new CmdPause());

                // Maps index onto the even slots of the first half, for example Count 10 and index
                // 7 gives 7 % 5 * 2 + 2 = 6. With fewer than 2 lines there is no tie.
                var tieIndex = TaskLines.Count < 2 ? TaskLines.Count : index % (TaskLines.Count / 2) * 2 + 2;

                if (tieIndex < TaskLines.Count)
                    result.AddRange(GetTieCmds(breakPos, index));

                var c = new TaskCmd(line.StartPos)
                {
                    Action = CmdAction.Conversion,
                    Param1 = (float)DataUtil.Rad2Deg(line.YawToEnd - Math.PI)
                };

                c.SetExtraProperty(out _, out CmdExtra extra);
                extra.JumpTo = CmdExtra.BreakMarker;
                extra.AppendJumpLine(new[]
                {
                    new CmdConditionYaw((float)DataUtil.Rad2Deg(line.YawToEnd), true){ Param4 = 6 },
                    new CmdSpeed(line.SpeedCmd.Speed, line.SpeedCmd.RatioTurn, line.SpeedCmd.RatioMove){ Param4 = 5 },
                    new TaskCmd(line.StartPos){ Param4 = 3, Action = CmdAction.Nav_Return_To_Launch },
                    new CmdSurvey(0){ Param4 = 2 },
                    new CmdRelayOn{ Param4 = 1 },
                    new CmdJumpToMarker(CmdExtra.BreakMarker),
                });

                result.Add(c);
            }

            // The marker goes on the first command of the line's list, which is where
            // CmdJumpToMarker jumps back to.
            result.First().SetExtraProperty(out CmdMarker bm, out _);
            bm.Marker = CmdExtra.BreakMarker;

            return result.ToList();
        }

        /// <summary>
        /// Takes TaskLines without the last line, then appends the tie lines, which can repeat
        /// lines already taken. A CmdSurvey(0) with Sn -1 is put in front and the last turn command
        /// is dropped.
        /// </summary>
        public List<TaskCmd> GetTieCmds(UTMPos breakPos, int index = -1)
        {   
            var lines = TaskLines.ToList();
            lines.Remove(lines[lines.Count - 1]);
            lines.AddRange(TaskLines.Where(l => l.isTieLine));

            var cmds = lines.SelectMany(l => l.GetTurnCmds(Parent.Settings, FrontLineS.Contains(l))).ToList();

            cmds.Insert(0, new CmdSurvey(0){ Sn = -1 });
            cmds.Remove(cmds[cmds.Count - 1]);

            if (breakPos != null)
            {
                var tieCmdCollect = new List<TaskCmd>();
                // The predicate records each command it does not reject in tieCmdCollect, and
                // ToList runs it once in order.
                var followPos = cmds.Where(c =>
                {
                    // Since c is already ICmdRelay here, this drops a relay command whose Relay
                    // differs from the last collected relay command.
                    if (c is ICmdRelay min && tieCmdCollect.OfType<ICmdRelay>().LastOrDefault() is ICmdRelay mout &&  (!(c is ICmdRelay) || min.Relay != mout.Relay))
                        return false;

                    // An invalid command right after a collected pause is skipped.
                    if (tieCmdCollect.LastOrDefault() is CmdPause && c.Invalid)
                        return false;

                    tieCmdCollect.Add(c);

                    // Invalid commands are collected for the checks above but are not kept.
                    return c.Invalid is false;
                }).ToList();

                // The first kept command without a position gets the break position at the height
                // of line index.
                var nullPosCmd = followPos.FirstOrDefault(c => c.Pos == null);
                if (nullPosCmd != null && index >= 0)
                    nullPosCmd.Pos = breakPos.ToAbsPos(TaskLines[index].Alt);
                
                if (index >= 0)
                {
                    var removelist = cmds.Where(c => c is ICmdRelay relay && relay.Relay && followPos.All(cm => cm.Pos.Equals(c.Pos))).ToList();
                    removelist.ForEach(r => cmds.Remove(r));
                }

                cmds = followPos;
            }

            // Ends with a pause and a conversion at the last command's position. The conversion
            // jumps to the break marker under a yaw condition, which is 0 when index < 0.
            cmds.Add(new CmdPause());

            var conversion = new TaskCmd(cmds[cmds.Count - 1].Pos)
            {
                Action = CmdAction.Conversion,
                Param1 = 0
            };

            conversion.AddExtraProperty(new CmdExtra
            {
                ExtraSpan = 3,
                JumpTo = CmdExtra.BreakMarker,
                ApendedLine = new List<TaskCmd>{
                    new CmdConditionYaw(index >= 0 ? (float)DataUtil.Rad2Deg(TaskLines[index].YawToEnd) : 0, true){ Param4 = 2},
                    new CmdJumpToMarker(CmdExtra.BreakMarker)
                }
            });

            cmds.Add(conversion);

            // Each command refreshes its stable index after the list is final.
            cmds.ForEach(c => c.RefreshStableIndex());

            return cmds;
        }
        #endregion

        #region (re)Generate Tasks

        /// <summary>
        /// Rebuilds TaskLines in place by following chains from each start line through
        /// FindLineThrough. Previous lines are kept in tlines and reused, and then commands,
        /// Sorties and Center are recomputed.
        /// </summary>
        public void GenTaskLine()
        {
            GenLineOrder();

            // No sorties, null or empty, as in AdjustLine and DoTaskCmds.
            if (Parent.Settings.Sorties?.Value.Length > 0)
                ModifyConvertDist();

            // flines is the queue of chain heads, and tlines holds the earlier lines not yet
            // placed.
            var flines = FrontLineS.ToList();
            var sprecord = new List<SprayRecord>();
            var tlines = new List<TaskLine>(TaskLines ?? new List<TaskLine>());
            if (TaskLines == null)
                TaskLines = new List<TaskLine>();
            // Clear empties the same list object, so task lines that share it as Route see the new
            // order.
            TaskLines.Clear();

            while (flines.Count > 0)
            {
                var f = flines[0];

                TaskLines.Add(f);

                if (FrontLineE.Contains(f))
                {
                    // For example, BaseZone 50 and 3 placed lines give 3 % 50 + 1 = 4.
                    var fixedtarget = TaskLines.Count % BaseZone + 1;
                    if (FrontLineE.Count < fixedtarget || f.FindSpraySpot())
                        sprecord.Add(new SprayRecord(f, TaskLines.Count - 1));

                    while (TaskLines.Count < fixedtarget)
                    {
                        try
                        {
                            if (tlines.Count > 0)
                                TaskLines.Add(tlines.First());
                            else
                                TaskLines.Add(sprecord.LastOrDefault().record.Value);
                        }
                        catch { }
                    }
                }

                flines.Remove(f);
                tlines.RemoveAll(t => t == f);

                // The successor is the line passing nearest to f's end. It is linked as NextLine
                // and dequeued only if it is still queued or is a tie line.
                var nextLine = FindLineThrough(f.End);

                if (flines.Contains(nextLine) || nextLine.isTieLine)
                    flines.Remove(f.NextLine = nextLine);
            }

            // Earlier lines that were never reached are appended at the end.
            TaskLines.AddRange(tlines);

            DoTaskCmds();

            Sorties = (int)Math.Ceiling((double)TaskLines.Count / BaseZone);
            // The first spray record's parent ground position is used, and StartPos otherwise.
            Center = sprecord.FirstOrDefault()?.Parent.SurfacePos ?? StartPos;
        }

        /// <summary>
        /// Adds a line's start and end unless either is already present. A point within 5 on the
        /// ground of an existing one replaces it instead of being added. The cast requires pts to
        /// be an IList.
        /// </summary>
        private static void AddPt(ICollection<AbsPos> pts, Linelatlng l)
        {
            var ptList = (IList<AbsPos>)pts;
            if (!pts.Any(p => p.Ref() == l.Start || p.Ref() == l.End))
            {
                if (pts.ClosestPoint(l.Start.Ref(), TwoDimension) is var start && start.Range > 5)
                    pts.Add(l.Start.Ref());
                else
                    ptList[ptList.IndexOf(start.pos)] = l.Start.Ref();

                if (pts.ClosestPoint(l.End.Ref(), TwoDimension) is var end && end.Range > 5)
                    pts.Add(l.End.Ref());
                else
                    ptList[ptList.IndexOf(end.pos)] = l.End.Ref();
            }
        }
        #endregion

        #region WayPoints
        /// <summary>
        /// Collects points line by line, removes each line's pass positions, and closes the route
        /// by repeating the first point; it needs at least two points.
        /// </summary>
        public List<AbsPos> GetWayPoints()
        {
            var list = new List<AbsPos>();
            var tasklines = TaskLines.ToList();
            tasklines.ForEach(t =>
            {
                AddPt(list, t);

                for (var i = 0; i < t.Vers.Length * 2 + 20; i++)
                    AddPt(list, t.NextLine);

                t.Vers.ToList().ForEach(v => list.Remove(t.GetPassPos(v)));
            });

            // A second point equal to the start or end is set to StartPos.
            if (list[1] == StartPos || list[1] == EndPos)
                list[1] = StartPos;

            list.Add(list[0]);

            return list;
        }
        #endregion

        #region Safety Check

        /// <summary>
        /// Reports only the first issue found, in this order: spraying survey mismatch or slow
        /// speed, short line, long line, auto landing.
        /// </summary>
        public static UnSafetyType SafetyState(PlanTask task)
        {
            var uavtype = task.Parent.Settings.UavType;

            if (task.Setting.Cmds.Value[0] is CmdSurvey su && UAVRef.GetSprayParam(uavtype, su.Type) is SprayParam param)
            {
                if (!task.TaskLines.Any(k => k.Vers.Any(v => (v as CmdSurvey)?.Type is var t && t == StartType.Fertilizing || t == StartType.Seeding)) ||
                    task.Setting.PathAccuracy + 3 != param.PathPrecision)
                    return UnSafetyType.SprayingSurveyMistake;
            }
            else if (task.Setting.SafetySpeed.Check(task.Parent))
                return UnSafetyType.SlowEnough;

            if (task.TaskLines.Any(l => l.ShortBear > 0 && l.ShortLine > 0))
                return UnSafetyType.ShortLine;

            if (task.TaskLines.Any(l => l.Vers.Length >= 3 && l.LongLine > 0))
                return UnSafetyType.LongLine;

            // With the default RtlAlt of -99, any line below 20 triggers this.
            if (task.RtlAlt < 20 && task.TaskLines.Any(l => l.Alt < 20))
                return UnSafetyType.AutoLanding;

             // None means no problem was found.
             return UnSafetyType.None;
        }

        #endregion
        #endregion

        #region Point Find

        #region SonLine
        /// <summary>
        /// Each line contributes its DistToLine entry at the position of its NextLine, and the
        /// smallest entry picks a start index. The walk then moves forward to the first line
        /// containing breakPos within 50. It can return Count with distToLine 0 when none does.
        /// </summary>
        public int FindSnapLine(AbsPos breakPos, out double distToLine)
        {
            var distList = new List<double>();

            TaskLines.ForEach(t => distList.Add(t.DistToLine[TaskLines.IndexOf(t.NextLine)]));

            var index = distList.ToList().IndexOf(distList.Min());

            double frontRearDist = 0;
            while (index < TaskLines.Count)
            {
                if (TaskLines[index].ContainUtm(breakPos.GetUTMPos(), 50))
                {
                    frontRearDist = TaskLines[index].FrontRearDistB2T;
                    break;
                }
                else
                    index++;
            }

            // Capped at 100; for example, 140 gives 100.
            distToLine = Math.Min(frontRearDist, 100);

            return index;
        }
        #endregion

        #region ModifyCmds

        /// <summary>
        /// Sets a flag or span property on cmd. A false flag stops after storing it. For an int,
        /// cmd must belong to one of TaskLines' command lists, since its line and that line's
        /// NextLine are looked up.
        /// </summary>
        private void CmdAddProperty(TaskCmd cmd, ExtraProperty ep, object value, bool isPre)
        {
            if (value is bool flag && !(cmd.Hold(ep).Value = flag))
                return;
            if (value is int extSpan)
            {

                cmd.Hold<int>(ep).Value = extSpan;
                var pre = TaskLines.FirstOrDefault(p => p.Cmds.Contains(cmd));
                cmd.Hold<int>(ep).Value = extSpan;

                var index = TaskLines.IndexOf(pre);
                var next = TaskLines.IndexOf(pre.NextLine);

                if (next < 0)
                    return;

                var preNoCmds = TaskLines.Where(l => TaskLines.IndexOf(l) < index).SelectMany(l => l.Cmds).Count();
                var nextNoCmds = TaskLines.Where(l => TaskLines.IndexOf(l) < next).SelectMany(l => l.Cmds).Count();

                //两行之间的dist cmd 个数，不包含exdist cmd
                var counter = nextNoCmds - preNoCmds - pre.Cmds.Count;

                if (counter == 0)
                {
                    // For example, extSpan 10 on an 80-long line gives 90 for the command itself.
                    // When not isPre, the span is added to the owning line's value instead.
                    if (isPre)
                        cmd.Hold<int>(ep).Value += (int)Math.Abs(pre.DistFlatM);
                    else
                        pre.Hold<int>(ep).Value += extSpan;
                }
                else
                {
                    var set = Parent.Settings;
                    // Turn spacing counts when there are no sorties or when Combined includes the
                    // Turn flag.
                    var isturn = set.Sorties.Value.Length == 0 || (SpaceBase.Combined & SpaceBase.Turn) == SpaceBase.Turn;
                    var tp = ep == ExtraProperty.ExtraRealDist ? CmdAmend.AmendType.Ext : CmdAmend.AmendType.Sortie;

                    // Chains an amender counter times through the last CmdDist before next; if
                    // there is none, cmd is kept.
                    for (var i = 0; i < counter; i++)
                        cmd = TaskLines.Where(l => TaskLines.IndexOf(l) < next).SelectMany(l => l.Cmds).
                            OfType<CmdDist>().LastOrDefault()?.AddAmender(cmd, (float)SpaceBase.Turn.Size(isturn), ep, set)?.Value ?? cmd;


                    // Moves the span by extSpan minus the turn size, subtracting it for isPre; for
                    // example, 10 and 4 give -6.
                    cmd.ExtOption.Value.ExtSpan += (int)(extSpan - SpaceBase.Turn.Size(isturn)) * (isPre ? -1 : 1);
                    cmd.ExtOption.Value.Type = tp;
                    pre.Hold(ep).Value = false;
                }
            }
        }
        #endregion

        #endregion

        #region Lines

        /// <summary>
        /// For areas, which are tasks themselves.
        /// </summary>
        protected PlanTask()
        {
        }

        /// <summary>
        /// 投影点: the area node this task stands for in its container.
        /// </summary>
        public AbsPos Prj { get; set; }

        /// <summary>
        /// Way points are told apart on the ground, whatever their height.
        /// </summary>
        private const bool TwoDimension = true;

        /// <summary>
        /// True for a task that a combine holds.
        /// </summary>
        public bool IsCombineResult() => Parent is PlanCombine;

        /// <summary>
        /// TaskLines, built from Lines on first use: one task line per line at the settings'
        /// height, yawing toward its end and numbering its commands from its own thousand.
        /// </summary>
        private List<TaskLine> LinePool()
        {
            if (TaskLines == null || TaskLines.Count == 0)
            {
                var setting = Parent.Settings;
                TaskLines = Lines.Select((l, i) =>
                {
                    l.Alt = setting.Alt;
                    return new TaskLine(l, setting, Parent, i * 1000) { YawToEnd = l.Bearing };
                }).ToList();
                // Every task line shares this same list as its Route.
                TaskLines.ForEach(t => t.Route = TaskLines);
            }
            return TaskLines;
        }

        private static bool IsNear(AbsPos a, AbsPos b) => Fun.GetDist(a.SurfacePos, b.SurfacePos) < 1;

        /// <summary>
        /// The task line starting within a metre of pos, else the line through pos.
        /// </summary>
        public TaskLine FindLineThroughStart(AbsPos pos)
        {
            // Only when no start lies within 1 does it fall back to the nearest line.
            return LinePool().FirstOrDefault(l => IsNear(l.Start, pos)) ?? FindLineThrough(pos);
        }

        /// <summary>
        /// The task line ending within a metre of pos, else the line through pos.
        /// </summary>
        public TaskLine FindLineThroughEnd(AbsPos pos)
        {
            return LinePool().FirstOrDefault(l => IsNear(l.End, pos)) ?? FindLineThrough(pos);
        }

        /// <summary>
        /// The task line passing nearest to pos.
        /// </summary>
        public TaskLine FindLineThrough(AbsPos pos)
        {
            var utm = pos.GetUTMPos();
            // A linear scan over the pool, which returns null when the pool is empty.
            return LinePool().OrderBy(l => l.Line.DistTo(utm)).FirstOrDefault();
        }

        /// <summary>
        /// Puts the n-th sortie change (a CmdConvertDist of the settings' TaskCmds) at the end of
        /// the n-th sortie of BaseZone lines, measured along the lines.
        /// </summary>
        private void ModifyConvertDist()
        {
            var lines = LinePool();
            var converts = Parent.Settings.TaskCmds.OfType<CmdConvertDist>().ToList();
            for (var i = 0; i < converts.Count; i++)
                converts[i].TriggerDist = lines.Take((i + 1) * BaseZone).Sum(l => l.DistFlatM);
        }

        #endregion
    }
}
