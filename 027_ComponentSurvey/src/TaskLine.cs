/*
 * Holds the ordered command list for one flight line of a survey plan, built from a Linelatlng
 * geometry and the plan's PlanSetting. Commands enter mainly through AddTaskCmd, which numbers
 * them from the running counter _mSn. Most other methods locate the Start and Stop commands by
 * their action and insert or move commands around them, working in UTM coordinates through
 * Fun.GetPolarUTM. Flags such as isAddHeadTail, IsContainSnapStart/Stop, IsFrontS/E and
 * isSlopedEndLine record which reshaping steps have already run, so some steps are done once and
 * others change course. The Route region exposes the line's geometry, builds a plain
 * Start/WayPoint/Stop set and turn commands, and measures distances across the shared Route list
 * that NextLine walks cyclically.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.Share;
using Component.GIS;
using System.Diagnostics;
using Component.UObj;
using Component.UAV;

namespace Component.Survey
{
    /// <summary>
    /// a background taskline of a plan 
    /// </summary>
    public class TaskLine
    {
        /// <summary>
        /// Starts true. When AddSnapStart finds it false, it adds two turn-back Transits, reverses
        /// the line's points and then sets it back to true.
        /// </summary>
        bool is_frontS = true;
        /// <summary>
        /// Starts true. AddSnapStop treats it the way AddSnapStart treats is_frontS, and
        /// DoTaskSloped appends one extra WayPoint to a line while it is false, then sets it to
        /// true.
        /// </summary>
        bool is_frontE = true;

        public bool IsFrontS
        {
            get { return is_frontS; }
            set { is_frontS = value; }
        }

        public bool IsFrontE
        {
            get { return is_frontE; }
            set { is_frontE = value; }
        }

        /// <summary>
        /// Set by AddHeadTail so the Transit behind Start is inserted at most once, even though
        /// both GenHeadLine and DoCornerLine (for index 0) call it.
        /// </summary>
        bool isAddHeadTail = false;
        /// <summary>
        /// Set only at the end of GenTailLine. Once set, DoTaskSloped no longer pushes this line's
        /// last command outward.
        /// </summary>
        bool isSlopedEndLine = false;

        /// <summary>
        /// Geometry the commands are derived from. AddSnapStart and AddSnapStop may reverse its
        /// points in place, which changes every later GetAngle result.
        /// </summary>
        Linelatlng line;
        public Linelatlng Line
        {
            get { return line; }
            set { line = value; }
        }
        /// <summary>
        /// List order is flight order. Sn values are kept separately and can repeat after inserts;
        /// Reverse re-sorts the list by them.
        /// </summary>
        readonly List<TaskCmd> cmds;

        public List<TaskCmd> Cmds
        {
            get { return cmds; }
        }
        /// <summary>
        /// Sn handed to the next appended command. It advances on every AddTaskCmd call, inserts
        /// included, and DoTaskSloped resets it from the last command's Sn.
        /// </summary>
        int _mSn = 0;
        PlanSetting _setting;
        /// <summary>
        /// Start of the Parent chain that GetPlanOfTaskLine climbs to find the owning AbsPlan.
        /// </summary>
        PlanContainer _parent;

        public PlanContainer Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }


        /// <summary>
        /// Set by AddSnapStart; a second call then returns without adding anything.
        /// </summary>
        public bool IsContainSnapStart { get; private set; }

        public bool IsContainSnapStop { get; private set; }


        /// <summary>
        /// Set by AddTerrainFollow once the elevation lookup has run.
        /// </summary>
        public bool IsContainTerrainFollow { get; private set; }

        /// <summary>
        /// is slope line
        /// </summary>
        public bool IsTaskSlope { get; private set; }

        /// <summary>
        /// The counter starts one past sn, so with the default sn of 0 the first appended command
        /// gets Sn 1. Every status flag starts false, while IsFrontS and IsFrontE start true.
        /// </summary>
        public TaskLine(Linelatlng line, PlanSetting setting, PlanContainer container, int sn = 0)
        {
            this._setting = setting;
            this._parent = container;

            cmds = new List<TaskCmd>();
            _mSn = sn + 1;

            this.line = line;


            IsContainSnapStart = false;
            IsContainSnapStop = false;
            IsContainTerrainFollow = false;
            IsTaskSlope = false;
        }
        /// <summary>
        /// Add two slopes at the end of the headland line and the tail line, respectively
        /// </summary>
        private void AddHeadTail()
        {
            // Uses the first Start command whatever its visibility and inserts a Transit 1 m
            // behind it, on the opposite of Start's heading. The Transit goes directly at index 1,
            // bypassing AddTaskCmd, so _mSn does not move. With no Start the flag stays false and
            // a later call tries again; if GetPolarUTM returns null the flag is still set.
            if (isAddHeadTail)
                return;
            TaskCmd start = cmds.Find(s => (CmdAction)s.Action == CmdAction.Start);
            if (start == null) return;
            UTMPos head_10 = start.Pos.GetUTMPos();
            double Dist = 1;
            double Angle = Fun.GetOppAngle(start.Pos.GetAngle());
            var head_12 = Fun.GetPolarUTM(head_10, Dist, Angle);
            if (head_12 != null)
            {
                cmds.Insert(1, new TaskCmd(1, CmdAction.Transit, head_12.GetLatLngPos()));
            }
            isAddHeadTail = true;
        }
        /// <summary>
        /// An insert does not renumber the commands after it, so Sn values can repeat. For example,
        /// inserting into Sns [0,1,2] at index 2 gives the new command Sn 2, the same as the
        /// command that moves to index 3.
        /// </summary>
        public void AddTaskCmd(TaskCmd taskCmd, int insetIndex = -1)
        {
            var success = false;
            if (insetIndex >= 0)
            {
                // An index below 0 or above Count falls back to appending. Index 0 takes Sn 0,
                // ahead of the rest.
                if (insetIndex <= cmds.Count)
                {
                    taskCmd.Sn = insetIndex > 0 ? cmds[insetIndex - 1].Sn + 1 : 0;
                    cmds.Insert(insetIndex, taskCmd);
                    success = true;
                }
            }
            if (!success)
            {
                taskCmd.Sn = _mSn;
                cmds.Add(taskCmd);
            }
            // Advanced after an insert as well, so an append that follows skips a number. With
            // _mSn at 5, an insert and then an append gives the appended command Sn 6.
            _mSn++;
        }

        /// <summary>
        /// Needs both a visible Start and a visible Stop, otherwise it throws a plain Exception. It
        /// puts a hidden copy of Start right after Start and renumbers everything up to Stop
        /// consecutively from the copy's Sn. For example, Start Sn 1 at index 0 gives the copy Sn 2
        /// and the following commands 3, 4 and so on; Stop then gets a hidden copy right after it
        /// with Stop.Sn + 1.
        /// </summary>
        public void AddSnapCmd()
        {
            TaskCmd start = cmds.Find(s => (CmdAction)s.Action == CmdAction.Start && s.IsVisible == true);
            TaskCmd end = cmds.Find(s => (CmdAction)s.Action == CmdAction.Stop && s.IsVisible == true);

            if (start == null || end == null)
                throw new Exception();

            int _sn = start.Sn;

            TaskCmd sCmd = (start.Clone() as TaskCmd);
            sCmd.IsVisible = false;
            this.AddTaskCmd(sCmd, cmds.IndexOf(start) + 1);

            _sn = sCmd.Sn;

            // Starts after the hidden copy and stops before Stop. Stop keeps its own Sn, and the
            // list is not changed inside the loop, so re-evaluating IndexOf each pass is harmless.
            for (int i = cmds.IndexOf(start) + 2; i < cmds.IndexOf(end); i++)
            {
                cmds[i].Sn = ++_sn;
            }

            TaskCmd eCmd = (end.Clone() as TaskCmd);
            eCmd.IsVisible = false;
            this.AddTaskCmd(eCmd, cmds.IndexOf(end) + 1);
        }

        /// <summary>
        /// Passes the index just after the visible Start. When there is no visible Start, the
        /// overload returns without any change.
        /// </summary>
        public void AddSnapStart(int extSpan)
        {
            AddSnapStart(extSpan, cmds.IndexOf(cmds.Find(s => (CmdAction)s.Action == CmdAction.Start &&
            s.IsVisible == true)) + 1);
        }
        /// <summary>
        /// Acts at most once, and only when a visible Start exists. The extension length is extSpan
        /// × 1000 × √2 truncated to an int; the new Transit lands at list index 2.
        /// </summary>
        public void AddSnapStart(int extSpan, int no)
        {
            TaskCmd cmd = cmds.Find(s => (CmdAction)s.Action == CmdAction.Start && s.IsVisible == true);
            if (cmd == null)
                return;

            if (IsContainSnapStart)
                return;

            UTMPos pos = cmd.Pos.GetUTMPos();
            // For example, extSpan 2 gives 2 × 1000 × 1.41421… = 2828.43, truncated to 2828.
            int dis = (int)(extSpan * 1000 * Math.Sqrt(2));
            double latlng = dis;


            // The angle comes from the line geometry, not from Start's own heading.
            double angle = line.GetAngle();

            // Appends a Transit at that distance along the line angle, then one at 5 from it
            // along GetOppAngle(angle), then reverses the line's points. angle keeps the
            // GetOppAngle value for the step below.
            if (IsFrontS == false)
            {
                // pos is replaced by this far point, so the step after this block measures from
                // here rather than from Start.
                pos = Fun.GetPolarUTM(pos, latlng, angle, cmd.Pos.GetAlt());

                TaskCmd cmd_1 = new TaskCmd(1, CmdAction.Transit, pos);
                AddTaskCmd(cmd_1);

                angle = Fun.GetOppAngle(angle);
                UTMPos pos_1 = Fun.GetPolarUTM(pos, 5, angle, cmd.Pos.GetAlt());
                TaskCmd cmd_2 = new TaskCmd(2, CmdAction.Transit, pos_1);
                AddTaskCmd(cmd_2);

                // Reversing the points flips what line.GetAngle returns for AddSnapStop and any
                // later caller.
                line.RevLatlngs();
                IsFrontS = true;
            }


            // In the plain case (IsFrontS true) this point lies dis from Start along GetOppAngle
            // of the line angle.
            pos = Fun.GetPolarUTM(pos, latlng, Fun.GetOppAngle(angle), cmd.Pos.GetAlt());

            TaskCmd cmd_3 = new TaskCmd(3, CmdAction.Transit, pos);
            // Inserted directly rather than through AddTaskCmd, so _mSn is not advanced and no Sn
            // is assigned here.
            cmds.Insert(2, cmd_3);

            IsContainSnapStart = true;
        }

        /// <summary>
        /// Mirrors AddSnapStart for the visible Stop: it acts at most once, uses the same √2-scaled
        /// distance, and reads IsFrontE in place of IsFrontS.
        /// </summary>
        public void AddSnapStop(int extSpan)
        {
            TaskCmd cmd = cmds.Find(s => (CmdAction)s.Action == CmdAction.Stop && s.IsVisible == true);
            if (cmd == null)
                return;

            if (IsContainSnapStop)
                return;

            UTMPos pos = cmd.Pos.GetUTMPos();
            int dis = (int)(extSpan * 1000 * Math.Sqrt(2));
            double latlng = dis;

            double angle = line.GetAngle();

            // The two Transits are appended at the end of the list through AddTaskCmd, so they
            // follow any commands already after Stop.
            if (IsFrontE == false)
            {
                pos = Fun.GetPolarUTM(pos, latlng, angle, cmd.Pos.GetAlt());

                TaskCmd cmd_3 = new TaskCmd(3, CmdAction.Transit, pos);
                AddTaskCmd(cmd_3);

                angle = Fun.GetOppAngle(angle);
                UTMPos pos_1 = Fun.GetPolarUTM(pos, 5, angle, cmd.Pos.GetAlt());
                TaskCmd cmd_4 = new TaskCmd(4, CmdAction.Transit, pos_1);
                AddTaskCmd(cmd_4);

                line.RevLatlngs();
                IsFrontE = true;
            }

            pos = Fun.GetPolarUTM(pos, latlng, Fun.GetOppAngle(angle), cmd.Pos.GetAlt());

            TaskCmd cmd_2 = new TaskCmd(1, CmdAction.Transit, pos);
            // Placed immediately after the visible Stop, found again by IndexOf, and not numbered
            // through AddTaskCmd.
            cmds.Insert(cmds.IndexOf(cmd) + 1, cmd_2);

            IsContainSnapStop = true;

        }



        /// <summary>
        /// Thins the visible waypoints: it keeps the first one and then each one at least dis
        /// metres from the last one kept, and only those get ground elevations. For example, with
        /// waypoints at 0, 60, 120 and 170 m along a straight line and dis 100, it keeps 0 and 120;
        /// 60 and 170 are closer than 100 to the last kept point. It always returns true.
        /// </summary>
        public bool AddTerrainFollow(int dis = 100)
        {
            var lst = cmds.FindAll(c => (CmdAction)c.Action == CmdAction.WayPoint);
            var lst1 = new List<TaskCmd>();
            foreach (var l in lst)
            {
                if (l.IsVisible == false)
                    continue;
                var lastcmd = lst1.LastOrDefault();
                if (lastcmd == null)
                {
                    lst1.Add(l);
                }
                else
                {
                    var lastLatlng = lastcmd.Pos.GetUTMPos();
                    var utmLatlng = l.Pos.GetUTMPos();
                    if (Fun.GetDist(utmLatlng, lastLatlng) >= dis)
                    {
                        // In this case the far waypoint is not kept. Instead, HeldTime clones of
                        // it are inserted just before it, each at the last kept waypoint's
                        // altitude. Because lst is a separate list from FindAll, inserting into
                        // cmds does not disturb this loop.
                        if (FrmLine.CanHold)
                        {
                            var uav = Uavs.GetDefUav() as UAVPlanUAV;
                            if (uav != null && uav.UavType == UAVTYPE.SolidState)
                            {
                                for (int i = 1; i <= uav.HeldTime; i++)
                                {
                                    var t = l.Clone() as TaskCmd;
                                    t.Pos.SetAlt(lastcmd.Pos.GetAlt());
                                    AddTaskCmd(t, cmds.IndexOf(l));
                                }
                                continue;
                            }
                        }
                        lst1.Add(l);
                    }
                }
            }
            // Only the kept waypoints are sent for elevation; the rest keep their altitudes.
            GetElevation(lst1);
            IsContainTerrainFollow = true;
            return true;
        }


        /// <summary>
        /// Reverse line , sort cmds after reverse line
        /// </summary>
        public void Reverse()
        {
            // Gives each command its successor's Sn and the last command 0, swaps the actions of
            // the first Start and first Stop, then sorts by Sn. For example, Sns [1,2,3,4] on
            // A,B,C,D become [2,3,4,0], and the sort yields D,A,B,C. With no Start or no Stop,
            // setting Action throws a NullReferenceException. List.Sort is not stable, so commands
            // that share an Sn may come out in any order.
            int count = cmds.Count();

            for (int i = 0; i < count; i++)
            {
                if (i != count - 1)
                    cmds[i].Sn = cmds[i + 1].Sn;
                else
                    cmds[i].Sn = 0;
            }

            TaskCmd tempSatrt = cmds.Find(s => (CmdAction)s.Action == CmdAction.Start);
            TaskCmd tempEnd = cmds.Find(s => (CmdAction)s.Action == CmdAction.Stop);

            tempSatrt.Action = CmdAction.Stop;
            tempEnd.Action = CmdAction.Start;

            cmds.Sort((r, s) => { return r.Sn.CompareTo(s.Sn); });

        }


        /// <summary>
        /// Lines with angle between 20-30 are converted to slope lines
        /// </summary>
        /// <param name="taskline"></param>
        /// <param name="b">angle with next line  between 0 - 180)</param>
        public void DoTaskSloped(TaskLine taskline, double b, bool isTailLine = false, bool isHeadLine = false)
        {

            // taskline is the previous line; a is its last command, preC is this line's first
            // command and c is this line's last. With IsTaskSlope set, preC and c take the raw
            // longitude and latitude as Easting and Northing instead of converting them.
            UTMPos a, c;
            UTMPos preC;
            if (IsTaskSlope)
            {
                preC = new UTMPos { Easting = cmds[0].Pos.GetLng(), Northing = cmds[0].Pos.GetLat() };
                a = taskline.cmds[taskline.cmds.Count - 1].Pos.GetUTMPos();
                c = new UTMPos { Easting = cmds[cmds.Count - 1].Pos.GetLng(), Northing = cmds[cmds.Count - 1].Pos.GetLat() };
            }
            else
            {
                preC = cmds[0].Pos.GetUTMPos();
                a = taskline.cmds[taskline.cmds.Count - 1].Pos.GetUTMPos();
                c = cmds[cmds.Count - 1].Pos.GetUTMPos();
            }
            // u is the heading from the previous line's end to this line's first command; v is the
            // heading along this line from its first command to its last.
            var u = Fun.GetAngle(a, preC);
            var v = Fun.GetAngle(preC, c);

            // Base shift in metres. The previous line's first command moves 450 m (200 + 250), and
            // the extra waypoints sit 470 m out.
            var lineLength = 200;
            if (b >= 20 && b <= 30)
            {
                //斜线COORDINATE
                var point = Fun.GetPolarUTM(preC, lineLength, u);
                // This line's first command moves 200 m along u, continuing the direction from the
                // previous line's end.
                cmds[0].Pos = point.GetLatLngPos();

                // Chooses v − 180 when u is in (90, 270] and v + 180 otherwise. For example, u =
                // 180 takes v − 180.
                if (u > 90 && u <= 270)
                {
                    point = Fun.GetPolarUTM(c, lineLength, v - 180);
                    cmds[cmds.Count - 1].Pos = point.GetLatLngPos();
                }
                else
                {
                    point = Fun.GetPolarUTM(c, lineLength, v + 180);
                    cmds[cmds.Count - 1].Pos = point.GetLatLngPos();
                }

                //上一根线：
                if (!taskline.IsTaskSlope)
                {
                    //延长 --》
                    var lst = taskline.cmds.Where(p => (CmdAction)p.Action == CmdAction.WayPoint);

                    var list = new List<TaskCmd>();
                    list.AddRange(lst);

                    // Finds the first visible waypoint. If a hidden waypoint comes before it, that
                    // hidden one takes its position. For example, [hidden, visible, …] moves the
                    // hidden waypoint onto the visible one.
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i].IsVisible)
                        {
                            if (i > 0)
                                list[i - 1].Pos = list[i].Pos;
                            break;
                        }
                    }

                    var extLineLength = lineLength + 250;

                    var utm = taskline.cmds[0].Pos.GetUTMPos();
                    // The previous line's first command moves 450 m from itself along the opposite
                    // of u.
                    var p1 = Fun.GetPolarUTM(utm, extLineLength, Fun.GetOppAngle(u));
                    taskline.cmds[0].Pos = p1.GetLatLngPos();

                    //增加末尾延长
                    if (taskline.IsFrontE == false)
                    {
                        // lst is a deferred Where over taskline.cmds, so Last() is read here,
                        // before the new command is appended. It is the last waypoint at that
                        // moment.
                        taskline._mSn = taskline.cmds[taskline.cmds.Count - 1].Sn + 1;
                        var utm1 = lst.Last().Pos.GetUTMPos();
                        var p2 = Fun.GetPolarUTM(utm1, extLineLength + 20, Fun.GetOppAngle(u));
                        TaskCmd newCmd_1 = new TaskCmd(0, CmdAction.WayPoint, p2.GetLatLngPos());
                        taskline.cmds.Add(newCmd_1);
                        taskline._mSn = taskline.cmds[taskline.cmds.Count - 1].Sn + 1;
                        taskline.IsFrontE = true;
                    }
                }

                //下一根线：
                if (!isSlopedEndLine)
                {
                    //延长 --》
                    var utm1 = cmds[cmds.Count - 1].Pos.GetUTMPos();
                    // utm1 is read after the move at 346, so this 450 m push starts from the
                    // already shifted last command.
                    var p1 = Fun.GetPolarUTM(utm1, lineLength + 250, v);
                    cmds[cmds.Count - 1].Pos = p1.GetLatLngPos();

                    if (IsFrontE == false)
                    {
                        // Measured from this line's last command before the move, 470 along v.
                        var p2 = Fun.GetPolarUTM(utm1, lineLength + 270, v); //添加点

                        // The counter is taken from the last Sn both before and after the append,
                        // so the next AddTaskCmd numbers from the new tail.
                        _mSn = cmds[cmds.Count - 1].Sn + 1;
                        TaskCmd newCmd_1 = new TaskCmd(0, CmdAction.WayPoint, p2.GetLatLngPos());
                        cmds.Add(newCmd_1);
                        _mSn = cmds[cmds.Count - 1].Sn + 1;
                        IsFrontE = true;
                    }
                }
            }

        }

        /// <summary>
        /// taskline is the previous line and bear is the heading used to place this line's last
        /// command; index and count give this line's position among count lines. It returns early
        /// when there is no Start or no Stop. Only the first line (index 0) gets the Transit from
        /// AddHeadTail.
        /// </summary>
        public void DoCornerLine(TaskLine taskline, double bear, bool isNextExt, bool isPreExt, int index, int count)
        {

            TaskCmd start = cmds.FirstOrDefault(s => (CmdAction)s.Action == CmdAction.Start);
            if (start == null) return;
            TaskCmd stop = cmds.FirstOrDefault(s => (CmdAction)s.Action == CmdAction.Stop);
            if (stop == null) return;

            if (index == 0)
            {
                AddHeadTail();
            }

            // When the previous line is a slope line, ptB moves 200 m from Start along the heading
            // from the previous line's end to its first command.
            var ptA = taskline.cmds[taskline.cmds.Count - 1].Pos.GetUTMPos(); //pre  的第四点
            var ptB = start.Pos.GetUTMPos();    //pre  的第一点
            if (taskline.IsTaskSlope)
            {
                var ptB1 = taskline.cmds[0].Pos.GetUTMPos();
                var angle = Fun.GetAngle(ptA, ptB1);
                var pt = Fun.GetPolarUTM(ptB, 200, angle);
                ptB = pt;
            }
            var ptC = stop.Pos.GetUTMPos();     //当前   的第一点
            var hasSlode = false;
            if (!IsTaskSlope)
            {
                // Read before the second-to-last command is moved, so the distance used below
                // measures to its old position.
                var ptD = cmds[cmds.Count - 2].Pos.GetUTMPos();  //当前  的第一点
                if (!IsTaskSlope)
                {
                    // Fixed bearings 0 and 180 from Stop, 200 m each, not derived from the line's
                    // angle.
                    var pt = Fun.GetPolarUTM(ptC, 200, 0);
                    var pt1 = Fun.GetPolarUTM(ptC, 200, 180);
                    cmds[cmds.Count - 2].Pos = pt.GetLatLngPos();
                    //最后一根线 && line == 1 && line == 1就是斜线
                    if (!taskline.IsTaskSlope)
                    {
                        cmds[cmds.Count - 1].Pos = pt1.GetLatLngPos();
                    }
                    else
                    {
                        if (!isNextExt)
                        {
                            cmds[cmds.Count - 1].Pos = pt1.GetLatLngPos();
                        }
                        else
                        {
                            if (index == count - 1)
                            {
                                cmds[cmds.Count - 1].Pos = pt1.GetLatLngPos();
                            }
                            else
                            {
                                // For example, Stop 650 m from the old second-to-last command puts
                                // the last command 450 m from Stop on bearing 180. Distances up to
                                // 200 put it on Stop.
                                var dist = Fun.GetDist(ptC, ptD);
                                var pt2 = Fun.GetPolarUTM(ptC, dist - 200 > 0 ? dist - 200 : 0, 180);
                                cmds[cmds.Count - 1].Pos = pt2.GetLatLngPos();
                            }
                        }

                    }
                }
            }
            else
            {
                if (taskline.IsTaskSlope)
                {
                    // Moves the last command when all three points differ in both Easting and
                    // Northing, or this is the last line, or the next line is not extended. The
                    // distance is the Stop-to-second-to-last distance minus 220, and never below
                    // 0; for example, 500 gives 280.
                    if ((ptB.Easting != ptA.Easting && ptB.Northing != ptA.Northing && ptB.Easting != ptC.Easting &&
                        ptB.Northing != ptC.Northing && ptA.Easting != ptC.Easting && ptA.Northing != ptC.Northing)
                        || index == count - 1 || !isNextExt) //可以延长  且不是最后一根
                    {
                        var pt3 = cmds[cmds.Count - 2].Pos.GetLatLngPos();
                        var dist = Fun.GetDist(ptC, pt3);
                        var pt = Fun.GetPolarUTM(ptC, dist > 200 + 20 ? dist - 200 - 20 : 0, bear);
                        cmds[cmds.Count - 1].Pos = pt.GetLatLngPos();
                    }
                }
                else
                {
                    // Same test as the slope case, but only 200 is taken off. For example, a
                    // distance of 500 gives 300.
                    if ((ptB.Easting != ptA.Easting && ptB.Northing != ptA.Northing && ptB.Easting != ptC.Easting &&
                        ptB.Northing != ptC.Northing && ptA.Easting != ptC.Easting && ptA.Northing != ptC.Northing)
                        || index == count - 1 || !isNextExt) //可以延长  且不是最后一根
                    {
                        var pt3 = cmds[cmds.Count - 2].Pos.GetLatLngPos();
                        var dist = Fun.GetDist(ptC, pt3);
                        var pt = Fun.GetPolarUTM(ptC, dist > 200 ? dist - 200 : 0, bear);
                        cmds[cmds.Count - 1].Pos = pt.GetLatLngPos();
                    }
                }
            }

            {
                // Debug.WriteLine only runs in builds with DEBUG defined.
                Debug.WriteLine("");
                Debug.WriteLine("第{0}根线： bear = {1}°,isTaskSlope = {2},isSlopedEndLine = {3},count = {4},isPreExt = {5}", index, bear, hasSlode, isSlopedEndLine, cmds.Count, isPreExt);
            }
        }

        private void GetElevation(List<TaskCmd> listPos)
        {
            // Asks the plan service for an elevation for each position. A null or empty answer
            // sets every altitude to 100. Otherwise d[i] goes to listPos[i], and a shorter answer
            // throws an IndexOutOfRangeException.
            var d = SysCfg.Srvs.PlanService.GetElevation(listPos.Select(e => e.Pos.GetLatLngAlt(true)).ToArray());
            if (d == null || d.Length < 1)
            {
                foreach (var c in listPos)
                {
                    c.Pos.SetAlt(100);
                }
            }
            else
            {
                for (var i = 0; i < listPos.Count; i++)
                    listPos[i].Pos.SetAlt(d[i]);
            }
        }



        /// <summary>
        /// get the head line of line
        /// </summary>
        /// <returns></returns>
        public UTMPos GenHeadLine()
        {

            // Adds the Transit behind Start if missing, then shifts a point sideways from Start
            // and inserts a block of setup commands around Start, returning the final shifted
            // point. Start and Stop are the first ones found, visible or not, and a missing Start
            // throws a NullReferenceException when its position is read.
            if (isAddHeadTail == false)
                AddHeadTail();


            double Angle = 0;
            TaskCmd start = cmds.Find(s => (CmdAction)s.Action == CmdAction.Start);
            UTMPos head_10 = start.Pos.GetUTMPos();

            TaskCmd stop = cmds.Find(s => (CmdAction)s.Action == CmdAction.Stop);

            // The sideways offset is 0.5 unless snapping is off and Signal is 1 with RC in use. In
            // that case it is |TurnAround| / 2 × 0.01, so TurnAround 300 gives 1.5.
            double Dist = 0.5;
            //计算转弯圈长度
            if (_setting.IsSnap == false)
            {
                if (_setting.Signal == 1 && _setting.IsUseRc == true)
                {
                    var face_rad = Fun.GetRatioFace(stop.Pos.GetLat(), SysCfg.Ins.RadioMap.Ratio);

                    if (face_rad != null)
                    {
                        // Takes the first waypoint in the list; with none, reading cmd.Pos throws.
                        // When GetRadio returns null, a plain Exception is thrown.
                        TaskCmd cmd = cmds.Find(s => (CmdAction)s.Action == CmdAction.WayPoint);
                        var np = cmd.Pos;
                        var ratio = Fun.GetRadio(start.Pos, stop.Pos, np, face_rad);
                        if (ratio != null)
                            Dist = (Math.Abs((double)_setting.TurnAround) / 2) * 0.01;
                        else
                            throw new Exception();
                    }
                    else
                    {
                        Dist = (Math.Abs((double)_setting.TurnAround) / 2) * 0.01;
                    }
                }
            }

            // The sideways point is at Start's heading minus 90.
            Angle = start.Pos.GetAngle() - 90;

            var head_11 = Fun.GetPolarUTM(head_10, Dist, Angle);  //head_11也是转换过坐标系conform

            // Angle is reused as the reverse of Start's heading for the later small offsets.
            Angle = Fun.GetOppAngle(start.Pos.GetAngle());
            double Height = 0.0;
            // Truncated to an int, so 87.6 becomes 87. The loop then raises it to the highest
            // visible waypoint between Start and Stop.
            Height = (int)stop.Pos.GetAlt();

            for (var index = cmds.IndexOf(start); index < cmds.IndexOf(stop); index++)
            {
                var cmd = cmds[index];
                if (!cmd.IsVisible)
                    continue;
                if ((CmdAction)cmd.Action == CmdAction.WayPoint && cmd.Pos.GetAlt() > Height)
                {
                    Height = cmd.Pos.GetAlt();
                }
            }


            #region 计算起始点
            start.Pos = head_10.GetLatLngPos();

            if (_setting.Signal == 1 && _setting.IsUseRc == true)
            {
                // Counts every command sharing Start's Sn, Start included, so it is at least 1.
                var _MSn = cmds.Count(s => s.Sn == start.Sn);

                TaskCmd cmdc_1 = new TaskCmd(start.Sn, CmdAction.AddAction, head_11.GetLatLngPos());
                // AddTaskCmd overwrites the Sn passed to each constructor here with the
                // predecessor's Sn plus one, or 0 at index 0. The resulting order is AddAction,
                // the switch command, Start, Stay, SetHeight, SetSpeed and then a WayPoint.
                AddTaskCmd(cmdc_1, cmds.IndexOf(start));

                var mSn = start.Pos;
                var switchType = CmdAction.OpenSignal;
                // OpenTransmit when the camera is off, OpenCamera when RC is off, and OpenSignal
                // when both are on.
                if (!_setting.IsUseCam)
                    switchType = CmdAction.OpenTransmit;
                else if (!_setting.IsUseRc)
                    switchType = CmdAction.OpenCamera;

                TaskCmd cmdc_2 = new TaskCmd(start.Sn + _MSn + 1, switchType, mSn);
                AddTaskCmd(cmdc_2, cmds.IndexOf(cmdc_1) + 1);

                // For example, Start Sn 1 with _MSn 1 becomes 4 here, and after the +3 below it
                // becomes 7.
                start.Sn = start.Sn + 2 + _MSn;

                TaskCmd cmd1 = new TaskCmd(start.Sn, CmdAction.Stay, head_11.GetLatLngPos());
                AddTaskCmd(cmd1, cmds.IndexOf(start) + 1);
                TaskCmd cmd2 = new TaskCmd(start.Sn + 1, CmdAction.SetHeight, head_11.GetLatLngPos());
                AddTaskCmd(cmd2, cmds.IndexOf(start) + 2);
                TaskCmd cmd3 = new TaskCmd(start.Sn + 2, CmdAction.SetSpeed, head_11.GetLatLngPos());
                AddTaskCmd(cmd3, cmds.IndexOf(start) + 3);


                // The closing waypoint sits 0.4 further along the reverse heading.
                head_11 = Fun.GetPolarUTM(head_11, 0.4, Angle);

                TaskCmd cmd4 = new TaskCmd(start.Sn + 3, CmdAction.WayPoint, head_11.GetLatLngPos());
                AddTaskCmd(cmd4, cmds.IndexOf(start) + 4);

                start.Sn = start.Sn + 3;
            }
            else
            {
                head_11.SetAlt(Height);
                // The commands below sit at Start's own position and altitude, converted with
                // ConformLatLngToUTM.
                head_11 = Fun.ConformLatLngToUTM(start.Pos.GetLat(), start.Pos.GetLng(), start.Pos.GetAlt());

                TaskCmd cmdc_1 = new TaskCmd(start.Sn, CmdAction.AddAction, head_11.GetLatLngPos());
                // Inserted before Start, while the later ones follow it. The resulting order is
                // AddAction, Start, OpenSignal, MoveWayPoint, WayPoint, Stay, SetHeight, SetSpeed
                // and then a WayPoint at head_10.
                AddTaskCmd(cmdc_1, cmds.IndexOf(start));
                TaskCmd cmdc_2 = new TaskCmd(start.Sn + 1, CmdAction.OpenSignal, start.Pos);
                AddTaskCmd(cmdc_2, cmds.IndexOf(start) + 1);
                TaskCmd cmd1 = new TaskCmd(start.Sn + 2, CmdAction.MoveWayPoint, head_11.GetLatLngPos());
                AddTaskCmd(cmd1, cmds.IndexOf(start) + 2);

                start.Sn = start.Sn + 2;

                TaskCmd cmd2 = new TaskCmd(start.Sn + 1, CmdAction.WayPoint, head_11.GetLatLngPos());
                AddTaskCmd(cmd2, cmds.IndexOf(start) + 3);
                TaskCmd cmd3 = new TaskCmd(start.Sn + 2, CmdAction.Stay, head_11.GetLatLngPos());
                AddTaskCmd(cmd3, cmds.IndexOf(start) + 4);
                TaskCmd cmd4 = new TaskCmd(start.Sn + 3, CmdAction.SetHeight, head_11.GetLatLngPos());
                AddTaskCmd(cmd4, cmds.IndexOf(start) + 5);
                TaskCmd cmd5 = new TaskCmd(start.Sn + 4, CmdAction.SetSpeed, head_11.GetLatLngPos());
                AddTaskCmd(cmd5, cmds.IndexOf(start) + 6);

                // This moved point is only the return value; the waypoint that follows uses
                // head_10.
                head_11 = Fun.GetPolarUTM(head_11, 0.2, Angle);
                TaskCmd cmd6 = new TaskCmd(start.Sn + 5, CmdAction.WayPoint, head_10.GetLatLngPos());
                AddTaskCmd(cmd6, cmds.IndexOf(start) + 7);

                start.Sn = start.Sn + 5;
            }

            #endregion


            return head_11;
        }


        /// <summary>
        /// Get tail line of taskline
        /// </summary>
        public void GenTailLine()
        {
            // Here start holds the Stop command and, further down, stop holds the Start command.
            // The method moves Stop sideways by Dist (1 by default, or |TurnAround| / 2 × 0.01
            // with Signal 1 and RC) and inserts a closing block after it. It ends by setting
            // isSlopedEndLine, which stops DoTaskSloped from extending this line.
            double Angle = 0;
            TaskCmd start = cmds.Find(s => (CmdAction)s.Action == CmdAction.Stop);
            UTMPos tail_10 = start.Pos.GetUTMPos();
            double Dist = 1;
            //计算转弯圈长度

            if (_setting.Signal == 1 && _setting.IsUseRc == true)
            {
                // The Start command supplies the latitude for the radio face lookup.
                TaskCmd stop = cmds.Find(s => (CmdAction)s.Action == CmdAction.Start);

                var face_rad = Fun.GetRatioFace(stop.Pos.GetLat(), SysCfg.Ins.RadioMap.Ratio);

                if (face_rad != null)
                {
                    TaskCmd cmd = cmds.Find(s => (CmdAction)s.Action == CmdAction.WayPoint);
                    var np = cmd.Pos;
                    var ratio = Fun.GetRadio(start.Pos, stop.Pos, np, face_rad);
                    if (ratio != null)
                        Dist = Math.Abs((double)_setting.TurnAround / 2) * 0.01;
                    else
                        throw new Exception();
                }
                else
                {
                    Dist = Math.Abs((double)_setting.TurnAround / 2) * 0.01;
                }
            }

            // Angle stays at the heading minus 90 for the whole method, so the later 0.2 and 0.4
            // offsets are also sideways.
            Angle = start.Pos.GetAngle() - 90;
            var head_11 = Fun.GetPolarUTM(tail_10, Dist, Angle);
            start.Pos = head_11.GetLatLngPos();
            if (_setting.Signal == 1 && _setting.IsUseRc == true)
            {
                TaskCmd cmd_1 = new TaskCmd(start.Sn, CmdAction.AddAction, head_11.GetLatLngPos());
                TaskCmd cmd_8 = new TaskCmd(start.Sn + 1, CmdAction.OpenTransmit, head_11.GetLatLngPos());
                // Inserted after Stop in this order: AddAction, OpenTransmit, Stay, SetHeight,
                // SetSpeed, then a WayPoint 0.2 further out. AddTaskCmd renumbers each of them.
                AddTaskCmd(cmd_1, cmds.IndexOf(start) + 1);
                AddTaskCmd(cmd_8, cmds.IndexOf(start) + 2);

                start.Sn = start.Sn + 2;

                TaskCmd cmd1 = new TaskCmd(start.Sn + 1, CmdAction.Stay, head_11.GetLatLngPos());
                TaskCmd cmd2 = new TaskCmd(start.Sn + 2, CmdAction.SetHeight, head_11.GetLatLngPos());
                TaskCmd cmd3 = new TaskCmd(start.Sn + 3, CmdAction.SetSpeed, head_11.GetLatLngPos());

                AddTaskCmd(cmd1, cmds.IndexOf(start) + 3);
                AddTaskCmd(cmd2, cmds.IndexOf(start) + 4);
                AddTaskCmd(cmd3, cmds.IndexOf(start) + 5);

                head_11 = Fun.GetPolarUTM(head_11, 0.2, Angle);
                TaskCmd cmd4 = new TaskCmd(start.Sn + 2, CmdAction.WayPoint, head_11.GetLatLngPos());
                AddTaskCmd(cmd4, cmds.IndexOf(start) + 6);

                start.Sn = start.Sn + 3;

            }
            else
            {
                var Height = 0.0;
                // Starts from Stop's altitude, truncated to an int, and is raised to the highest
                // visible waypoint from Stop to the end of the list.
                Height = (int)start.Pos.GetAlt();

                for (var index = cmds.IndexOf(start); index < cmds.Count; index++)
                {
                    var cmd = cmds[index];
                    if (!cmd.IsVisible)
                        continue;
                    if ((CmdAction)cmd.Action == CmdAction.WayPoint && cmd.Pos.GetAlt() > Height)
                    {
                        Height = cmd.Pos.GetAlt();
                    }
                }

                head_11.SetAlt(Height);
                head_11 = Fun.ConformLatLngToUTM(start.Pos.GetLat(), start.Pos.GetLng(), start.Pos.GetAlt());

                TaskCmd cmdc_1 = new TaskCmd(start.Sn, CmdAction.AddAction, head_11.GetLatLngPos()); //加塞上一点
                // The order after Stop is AddAction, CloseSignal, MoveWayPoint, WayPoint, Stay,
                // SetHeight and SetSpeed, all at Stop's shifted position.
                AddTaskCmd(cmdc_1, cmds.IndexOf(start) + 1);
                TaskCmd cmdc_2 = new TaskCmd(start.Sn + 1, CmdAction.CloseSignal, start.Pos);
                AddTaskCmd(cmdc_2, cmds.IndexOf(start) + 2);
                TaskCmd cmd1 = new TaskCmd(start.Sn + 2, CmdAction.MoveWayPoint, head_11.GetLatLngPos());
                AddTaskCmd(cmd1, cmds.IndexOf(start) + 3);

                start.Sn = start.Sn + 2;


                TaskCmd cmd2 = new TaskCmd(start.Sn + 1, CmdAction.WayPoint, head_11.GetLatLngPos());
                AddTaskCmd(cmd2, cmds.IndexOf(start) + 4);
                TaskCmd cmd3 = new TaskCmd(start.Sn + 2, CmdAction.Stay, head_11.GetLatLngPos());
                AddTaskCmd(cmd3, cmds.IndexOf(start) + 5);
                TaskCmd cmd4 = new TaskCmd(start.Sn + 3, CmdAction.SetHeight, head_11.GetLatLngPos());
                AddTaskCmd(cmd4, cmds.IndexOf(start) + 6);
                TaskCmd cmd5 = new TaskCmd(start.Sn + 4, CmdAction.SetSpeed, head_11.GetLatLngPos());
                AddTaskCmd(cmd5, cmds.IndexOf(start) + 7);

                UTMPos p = tail_10;
                p.SetAlt(Height);

                // Stop ends back at its position before the shift, at Height, while the commands
                // around it stay at the shifted point.
                start.Pos = p.GetLatLngPos();

                head_11 = Fun.GetPolarUTM(head_11, 0.4, Angle);
                TaskCmd cmd6 = new TaskCmd(start.Sn + 5, CmdAction.WayPoint, head_11.GetLatLngPos());
                // The last WayPoint, 0.4 further along the sideways heading, goes eighth after
                // Stop.
                AddTaskCmd(cmd6, cmds.IndexOf(start) + 8);

                start.Sn = start.Sn + 5;
            }

            isSlopedEndLine = true;
        }

        /// <summary>
        /// get the distance of a taskline
        /// </summary>
        /// <returns></returns>
        public double GetLineVoyage()
        {
            // Sums the legs from each visible command to the next and divides by 1000. Returns
            // double.MaxValue when any leg breaks the power limit. A limit of 0 or less, or no
            // plan above the line, disables the check.
            double dist = 0.0;
            var plan = GetPlanOfTaskLine(this);
            var powerLimit = plan?.GetPowerLimit() ?? 0;
            for (int i = 0; i < cmds.Count - 1; i++)
            {
                var c = cmds[i];
                if (!c.IsVisible) continue;
                var c1 = cmds[i + 1];
                var p0 = c.Pos.GetUTMPos();
                var p1 = c1.Pos.GetUTMPos();
                dist += Fun.GetDist(p0, p1);

                // Copying p0's altitude onto p1 makes the check use horizontal distance. For
                // example, a 400 m leg scores 1000, which exceeds a limit of 900 and returns
                // double.MaxValue.
                p1.SetAlt(p0.GetAlt());
                if (powerLimit > 0 && Fun.GetDist(p1, p0) * 2.5 > powerLimit)
                {
                    return double.MaxValue;
                }
            }
            return dist / 1000;
        }

        /// <summary>
        /// Starts at this line's container and climbs Parent links until it reaches an AbsPlan; it
        /// returns null when the chain ends first.
        /// </summary>
        AbsPlan GetPlanOfTaskLine(TaskLine taskLine)
        {
            var parent = taskLine.Parent;
            while (parent != null)
            {
                var abs = parent as AbsPlan;
                if (abs != null)
                    return abs;
                parent = parent.Parent;
            }
            return null;
        }

        #region Route

        /// <summary>
        /// A task line is flown along its line.
        /// </summary>
        public static implicit operator Linelatlng(TaskLine t) => t.line;

        /// <summary>
        /// The task's lines in flying order; this line is one of them.
        /// </summary>
        internal List<TaskLine> Route { get; set; }

        /// <summary>
        /// An explicit next line; once set, it overrides the Route lookup.
        /// </summary>
        TaskLine nextLine;

        /// <summary>
        /// The line flown after this one: unless set, the next in Route, the first after the
        /// last, or the line itself outside a route.
        /// </summary>
        public TaskLine NextLine
        {
            get
            {
                if (nextLine != null || Route == null || Route.Count == 0)
                    return nextLine ?? this;
                // For example, with 3 lines and this one at index 2, (2 + 1) % 3 gives 0. A line
                // missing from Route gets IndexOf −1, which leads to index 0.
                return Route[(Route.IndexOf(this) + 1) % Route.Count];
            }
            set { nextLine = value; }
        }

        /// <summary>
        /// 构架航线: a line that ties the survey lines together.
        /// </summary>
        public bool isTieLine { get; set; }

        /// <summary>
        /// Neither end is moved outward, whatever ExtOption says.
        /// </summary>
        public bool ExtMaskOuter { get; set; }

        /// <summary>
        /// These values live on the Linelatlng, so every holder of the same line object sees the
        /// same settings.
        /// </summary>
        public TransExtOption ExtOption { get => line.ExtOption; set => line.ExtOption = value; }

        public float ExtSpan { get => line.ExtSpan; set => line.ExtSpan = value; }

        public double YawToEnd { get => line.YawToEnd; set => line.YawToEnd = value; }

        public double Alt => line.Alt;

        public int Zone => line.Zone;

        public double DistFlatM => line.DistFlatM;

        public AbsPos Start => line.Start;

        public AbsPos End => line.End;

        public AbsPos StartPos => line.StartPos;

        public AbsPos EndPos => line.EndPos;

        public AbsPos SurfacePos => line.Start.SurfacePos;

        /// <summary>
        /// Null when the settings hold no CmdSpeed.
        /// </summary>
        public CmdSpeed SpeedCmd => _setting.Cmds.Value.OfType<CmdSpeed>().FirstOrDefault();

        /// <summary>
        /// 航线中间点: the visible waypoints between Start and Stop.
        /// </summary>
        public TaskCmd[] Vers => cmds.Where(c => c.IsVisible && (CmdAction)c.Action == CmdAction.WayPoint).ToArray();

        public AbsPos GetPassPos(TaskCmd ver) => ver.Pos;

        /// <summary>
        /// The new waypoint has Sn 0 until AddTaskCmd assigns one.
        /// </summary>
        public TaskCmd GetPassCmd(AbsPos pos) => new TaskCmd(0, CmdAction.WayPoint, pos);

        /// <summary>
        /// How far each end moves out along the line (m) for ExtOption and ExtSpan: SrcExtend puts
        /// the end ExtSpan from the start. With ExtMaskOuter the ends only move in.
        /// </summary>
        private void GetExtension(out double pre, out double post)
        {
            // For example, SrcExtend with ExtSpan 500 and DistFlatM 320 gives post 180, and with
            // DistFlatM 600 it gives −100, which pulls the end in. ExtMaskOuter clamps only
            // positive values, so a pre of 50 becomes 0 and −100 stays.
            pre = post = 0;
            switch (ExtOption)
            {
                case TransExtOption.PreExtend: pre = ExtSpan; break;
                case TransExtOption.OutExtend: post = ExtSpan; break;
                case TransExtOption.DistExtend: pre = post = ExtSpan; break;
                case TransExtOption.SrcExtend: post = ExtSpan - DistFlatM; break;
            }
            if (ExtMaskOuter)
            {
                pre = Math.Min(pre, 0);
                post = Math.Min(post, 0);
            }
        }

        /// <summary>
        /// The heading is carried in the position's Tag.
        /// </summary>
        private static AbsPos HeadedPos(UTMPos p, double angle)
        {
            var pos = p.GetLatLngPos();
            pos.Tag = angle;
            return pos;
        }

        /// <summary>
        /// The line's own commands at the settings' height: Start at the extended start, a
        /// waypoint every SnapSpan metres, Stop at the extended end and, with hasNext, a Transit
        /// to the next line's start. Positions carry the line's heading. A line that already
        /// holds commands gets none.
        /// </summary>
        public List<TaskCmd> GenCmds(PlanSetting setting, bool hasNext)
        {
            var list = new List<TaskCmd>();
            if (cmds.Count > 0)
                return list;
            // For example, DistFlatM 100 with pre 10 and post 10 gives len 120, and with SnapSpan
            // 50 waypoints at 50 and 100, with Stop at 120.
            GetExtension(out var pre, out var post);
            var angle = line.GetAngle();
            // Start is placed by a polar step of −pre from P1 at the settings' altitude;
            // everything after it is measured from this point.
            var s = Fun.GetPolarUTM(line.P1, -pre, angle, setting.Alt);
            var len = DistFlatM + pre + post;
            list.Add(new TaskCmd(0, CmdAction.Start, HeadedPos(s, angle)));
            // A SnapSpan of 0 or less adds no waypoints. The strict < keeps a waypoint from
            // landing on Stop's spot.
            if (setting.SnapSpan > 0)
                for (double d = setting.SnapSpan; d < len; d += setting.SnapSpan)
                    list.Add(new TaskCmd(0, CmdAction.WayPoint, HeadedPos(Fun.GetPolarUTM(s, d, angle), angle)));
            list.Add(new TaskCmd(0, CmdAction.Stop, HeadedPos(Fun.GetPolarUTM(s, len, angle), angle)));
            if (hasNext)
                list.Add(new TaskCmd(0, CmdAction.Transit, NextLine.StartPos));
            return list;
        }

        /// <summary>
        /// Appends in order through AddTaskCmd, so the commands get consecutive Sns from _mSn.
        /// </summary>
        public void AddCmds(IEnumerable<TaskCmd> list)
        {
            foreach (var c in list)
                AddTaskCmd(c);
        }

        /// <summary>
        /// The way out of this line into the next, at the turn share of the settings' speed; a
        /// front line is entered at its own start first.
        /// </summary>
        public List<TaskCmd> GetTurnCmds(PlanSetting setting, bool isFront)
        {
            // The turn speed is the settings' speed times RatioTurn; for example, 10 with 0.5
            // gives 5. No speed command is added when the settings hold none.
            var list = new List<TaskCmd>();
            if (isFront)
                list.Add(new TaskCmd(0, CmdAction.Transit, StartPos));
            var spd = setting.Cmds.Value.OfType<CmdSpeed>().FirstOrDefault();
            if (spd != null)
                list.Add(new CmdSpeed(spd.Speed * spd.RatioTurn, spd.RatioTurn, spd.RatioMove));
            list.Add(new TaskCmd(0, CmdAction.Transit, EndPos));
            list.Add(new TaskCmd(0, CmdAction.Transit, NextLine.StartPos));
            return list;
        }

        /// <summary>
        /// Written by ContainUtm and read by FrontRearDistB2T; it is the type's default until
        /// ContainUtm first runs.
        /// </summary>
        UTMPos lastTested;

        /// <summary>
        /// True when p lies within tol metres of the line; p is kept for FrontRearDistB2T.
        /// </summary>
        public bool ContainUtm(UTMPos p, double tol = 5)
        {
            lastTested = p;
            return line.DistTo(p) <= tol;
        }

        /// <summary>
        /// Along the line, from the position ContainUtm last tested to the line's end (m).
        /// </summary>
        public double FrontRearDistB2T
        {
            get
            {
                // Converts the tested point to the line's zone if needed and projects it onto the
                // line's unit vector from P1. For example, DistFlatM 300 with a projection of 120
                // gives 180.
                var p = lastTested.Zone == line.Zone ? lastTested : lastTested.ToUTM(line.Zone);
                var u = line.UnitVector;
                return DistFlatM - (UTMPos.DeltaX(p, line.P1) * u.X + UTMPos.DeltaY(p, line.P1) * u.Y);
            }
        }

        /// <summary>
        /// From this line's end to the start of each line of the route (m), in route order.
        /// </summary>
        public double[] DistToLine => (Route ?? new List<TaskLine> { this }).Select(l => Fun.GetDist(EndPos, l.StartPos)).ToArray();

        /// <summary>
        /// Length of the route's lines flown before this one (m).
        /// </summary>
        public double DistToStart => Route == null ? 0 : Route.TakeWhile(l => l != this).Sum(l => l.DistFlatM);

        /// <summary>
        /// How much shorter the line is than the two turns at its ends need (m); 0 when long enough.
        /// </summary>
        public double ShortLine => Math.Max(0, 2 * _setting.TurnDist - DistFlatM);

        /// <summary>
        /// Turn from this line's heading to the next line's, 0..180 degrees.
        /// </summary>
        public double ShortBear
        {
            get
            {
                // Math.Abs is applied before %, so d lies in [0, 360). For example, headings 350
                // and 10 give 340, which is reported as 20.
                var d = Math.Abs(NextLine.line.GetAngle() - line.GetAngle()) % 360;
                return d > 180 ? 360 - d : d;
            }
        }

        /// <summary>
        /// How much longer the line is than the settings' MaxVoyage (km) allows (m); 0 without a limit.
        /// </summary>
        public double LongLine => _setting.MaxVoyage <= 0 ? 0 : Math.Max(0, DistFlatM - _setting.MaxVoyage * 1000.0);

        /// <summary>
        /// True when the line switches spraying or seeding on.
        /// </summary>
        public bool FindSpraySpot() => cmds.OfType<CmdSurvey>().Any(c => c.Type != StartType.None);

        /// <summary>
        /// Null until the first Hold call; TaskCmd.Hold receives it by ref to create and fill it.
        /// </summary>
        Dictionary<ExtraProperty, object> holds;

        /// <summary>
        /// The value kept for ep, created on first use; a value kept under another type is replaced.
        /// </summary>
        public Property<T> Hold<T>(ExtraProperty ep) => TaskCmd.Hold<T>(ref holds, ep);

        /// <summary>
        /// Shortcut for the bool form of Hold.
        /// </summary>
        public Property<bool> Hold(ExtraProperty ep) => Hold<bool>(ep);

        #endregion
    }
}
