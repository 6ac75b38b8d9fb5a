/*
 * Builds the flight command sequence for a VTOL vehicle from a planned task and turns it into
 * command strings. DoGen calls GenCmdList. For a combined plan, GenCmdList recurses through each
 * child task and wraps that child's commands with linkage commands that carry extra parameters.
 * For a single task, it emits optional transition and takeoff steps, a set-mission step, segment
 * commands with transits between them, exit commands, and a landing or return sequence, then
 * registers an RTL circle. Action2Cmd maps each task line to strings through the vehicle's command
 * extractor or the API mapper. Instance state such as pos6635, notice and PointPackCycles changes
 * during generation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Component.Comm;
using Component.Mission;
using Component.Survey;
using Component.UAV;
using Component.UAV.Tasking;
using Component.GIS;

namespace HostShare.MisGen
{
    public class MisGen4VTOL : MisGenBase
    {
        public event ErrorMsgHandler ErrorMsgEvent;

        /// <summary>
        /// Ground elevation that, plus 30, gives the takeoff altitude when CommMode is not E_Radio;
        /// for example 120 gives 150.
        /// </summary>
        public double HomeElevation { get; set; }

        /// <summary>
        /// Callback handed to the drone's SetRtlCircle request; each SetRTLCircle call replaces it,
        /// either with the caller's handler or with one that reports success or the failing status.
        /// </summary>
        public TransactBase.TransactMsgHandler SetRtlHandler;

        private float curFlyAlt;

        private TaskCmd combinBreakDownPos;

        public MisGen4VTOL(PlanTask task, bool isFreeLine = false, PlanFreeLine freeLine = null)
            : base(task, isFreeLine, freeLine)
        {

        }

        public MisGen4VTOL(PlanFreeLine freeLine)
            : base(freeLine)
        {

        }

        /// <summary>
        /// Returns null when task is null or, for VtolID 73, when a segment has no task point;
        /// returns an empty list when the break-point check fails; otherwise returns the ordered
        /// commands. A PlanCombine argument is routed to the combine overload after the altitude
        /// lookup.
        /// </summary>
        List<TaskCmd> GenCmdList(PlanTask task)
        {
            if (task == null)
                return null;
            List<TaskCmd> cmds = new List<TaskCmd>();
            double endLng = task.Params[TaskParam.终点经度];
            double endLat = task.Params[TaskParam.终点纬度];
            long stopTimeOverfly = task.Params[TaskParam.航拍悬停].Long(0);
            long photoTag = task.Params[TaskParam.PHOTO_MARK].Long(0);
            double takeoffAlt = 30;
            Channel2HigCommBase ch2 = null;
            float FinePointWatchAlt = task.Params[TaskParam.精细点距地飞行高度].Float(0);
            // takeoffAlt is 30 above the ground: in radio mode the ground height comes from an
            // altitude query at the end coordinates, otherwise from HomeElevation. This lookup
            // runs before the combine check, so it also runs for combined plans.
            switch (CommMode)
            {
                case eCommType.E_Radio:
                    ch2 = new Channel2HigCommBase();
                    ch2.Accept(Sys.Instance);
                    double LandAlt = ch2.RunGetAltitude(endLng, endLat);
                    takeoffAlt = LandAlt + 30;
                    break;
                default://CommMode.Web
                    takeoffAlt = HomeElevation + 30;
                    break;
            }

            // Overload resolution on the PlanCombine static type sends combined plans to the other
            // GenCmdList, which calls back here for each child task.
            PlanCombine combine = task as PlanCombine;
            if(combine != null)
            {
                cmds = GenCmdList(combine);
                return cmds;
            }

            // With no Iva types, the list starts with a rotary transition (Param1 2, Param3 the
            // fine-point height) and a takeoff to takeoffAlt, both at BeginPos.
            if (task.IvaTypeCount() <= 0)
            {
                TaskCmd actionTransact = new TaskCmd();
                actionTransact.Name = "固定翼转换为多旋翼";
                actionTransact.Pos = BeginPos;
                actionTransact.Alt = (float)BeginPos.Alt;
                actionTransact.UavSpeed = (float)SysCfg.Instance.SpeedNormal;
                TaskLine taskLine = new TaskLine(TaskActionKind.ROTARY_TRANSACT);
                taskLine.Sn = 1;
                taskLine.Param1 = 2;
                taskLine.Param2 = 0;
                taskLine.Param3 = (float)FinePointWatchAlt;
                actionTransact.TaskLineList.Add(taskLine);
                cmds.Add(actionTransact);

                TaskCmd actionCmd = new TaskCmd();
                actionCmd.Name = "多旋翼飞机起飞";
                actionCmd.Pos = BeginPos;
                actionCmd.Alt = (float)takeoffAlt; //30为推荐高度
                actionCmd.UavSpeed = (float)SysCfg.Instance.SpeedNormal;
                TaskLine taskLine2 = new TaskLine(TaskActionKind.TAKE_OFF);
                taskLine2.Sn = 1;
                taskLine2.Param1 = 0;
                taskLine2.Param2 = 0;
                actionCmd.TaskLineList.Add(taskLine2);
                cmds.Add(actionCmd);
            }

            // The route count comes from the Task property, not the task argument, so every child
            // of a combined plan reports the generator's own route count.
            TaskCmd set_mission = new TaskCmd();
            set_mission.Name = "设置航线";
            set_mission.Pos = BeginPos;
            set_mission.Alt = (float)BeginPos.Alt;
            set_mission.UavSpeed = (float)SysCfg.Instance.SpeedNormal;
            TaskLine taskLine5 = new TaskLine(TaskActionKind.SET_MISSION);
            taskLine5.Sn = 1;
            taskLine5.Param1 = Task.Planrouts.Count;
            set_mission.TaskLineList.Add(taskLine5);
            cmds.Add(set_mission);

            
            // Free-line plans stop here: map-correction commands for each exchange line, then one
            // speed-move command per route, with no landing, RTL circle or exit steps appended.
            if (isFreeLine)
            {
                if (Task.MapExchangeLineList != null)
                {
                    foreach (var f in Task.MapExchangeLineList)
                    {
                        TaskCmd cmd = new TaskCmd();
                        cmd.Pos = f.Start;
                        TaskLine taskLine = new TaskLine(TaskActionKind.MAP_CORRECT_POSITION);
                        taskLine.LineStart = f.Start;
                        taskLine.LineEnd = f.End;
                        cmd.TaskLineList.Add(taskLine);
                        cmd.IsMap = true;
                        cmds.Add(cmd);
                    }
                }
                // Photo-tagged and empty routes are skipped; the Count check also keeps the
                // Points[0] reads below from failing.
                foreach (var p in freeLine.PlanRouts)
                {
                    if (p.Tag == RouteTag.Photo)
                        continue;
                    if (p.Points.Count <= 0)
                        continue;
                    TaskCmd cmd = new TaskCmd();
                    for (int i = 0; i < p.Points.Count; ++i)
                    {
                        TaskPoint point = p.Points[i];
                        TaskLine taskLine = new TaskLine(TaskActionKind.MOVE_BY_SPEED);
                        taskLine.Start = point.Start;
                        taskLine.LineStart = point.Start;
                        taskLine.LineEnd = point.End;
                        taskLine.Param2 = single_speed;
                        taskLine.Param3 = VehicleCfg.Instance.Preset_waveband;
                        cmd.TaskLineList.Add(taskLine);
                    }
                    cmd.Pos = p.Points[0].Start;
                    cmd.Alt = (float)freeLine.Alt;
                    // The name shows start longitude and latitude to ten decimals, each
                    // left-aligned in a 25-character field.
                    cmd.Name = string.Format("起点经度:{0,-25}纬度:{1,-25}", p.Points[0].Start.Lng.ToString("F10"), p.Points[0].Start.Lat.ToString("f10"));
                    cmd.X = 0;
                    cmd.UavSpeed = (float)single_speed;
                    cmds.Add(cmd);

                }
                return cmds;
            }

            PlanTask t = null;
            // Each enumerated pair is a child task and its segment index; a null task or a
            // negative index ends the loop, and t keeps the value that ended it.
            foreach (var (task1,i) in task.Enumerate(-1, true))
            {
                t = task1;
                if (t == null || i < 0)
                    break;

                // A positive 起始航线 of n puts routes 0 to n-1 first, each converted by FetchCommand
                // into rotary-transition commands from BeginPos toward that route's end position.
                var order = (int)(float)t.Params[TaskParam.起始航线];
                if (order > 0) // 任务中包含之前的航线，需要先转换之前的航线
                {
                    for (var k = 0; k < order; k++)
                    {
                        var tieCmds = t.FetchCommand(k, (v) => CreatTrans2Mc((int)v.Key, BeginPos, v.Value.EndPos));
                        cmds.AddRange(tieCmds);
                    }
                }
                
                // Only for VtolID 73, the task point gets the hover time, the photo tag and a zero
                // third parameter, with takeoffAlt filling a non-positive altitude; a missing task
                // point aborts the whole generation with null. Info must be a VtolInfo here, since
                // the as-cast yields null otherwise.
                if(73 == (Info as VtolInfo).VtolID)
                {
                    var task_point = t.GetTaskPoint();
                    if(task_point != null)
                    {
                        task_point.Par1 = (float)stopTimeOverfly;
                        task_point.Par2 = (float)photoTag;
                        task_point.Par3 = (float)0;
                        if (task_point.Alt <= 0)
                            task_point.Alt = (float)takeoffAlt;//飞机理论相对高度,30为推荐高度
                    }
                    else
                    {
                        cmds.Clear();
                        return null;
                    }
                }
                


                var cmdList = t.FetchCommand(i);

                // If any Key 1 command of the next segment carries the 毫米波 property, every command
                // of the current segment is flagged with it too, so the flag takes effect one
                // segment early.
                var nextlist = task.FetchCommand(i + 1);
                if (nextlist != null && nextlist.Exists(c => c.Key == 1 && c.Value.Params != null && c.Value.Params.ContainsKey(ExtraPropertyEx.毫米波)))
                    cmdList.ForEach((c)=>c.Value.Params[ExtraPropertyEx.毫米波] = true);

                if (cmdList.Count > 0)
                {
                    cmds.AddRange(cmdList);
                    // The segment's last command takes endAlt, and it is also the template for the
                    // transit command below.
                    cmdList.Last().Value.Alt = endAlt;
                    // In MapEex mode, each segment adds a map-correction line starting at pos6635
                    // and running 12 line distances along Vel_NE, with the direction flipping by
                    // segment parity. pos6635 then moves 24 line distances the same way. For
                    // LineDistance 10, segment 0 spans +120 and shifts +240, and segment 1 spans
                    // -120 from there and shifts back -240.
                    if (VehicleCfg.Instance.PlaceHolderMode == PlaceHolderMode.MapEex && pos6635 != null)
                    {
                        cmds.Add(new TaskCmd()
                        {
                            IsMap = true,
                            Pos = pos6635.Value,
                            TaskLineList = new List<TaskLine>()
                            {
                                new TaskLine(TaskActionKind.MAP_CORRECT_POSITION)
                                {
                                    LineStart = pos6635.Value,
                                    LineEnd = pos6635.Value + task.LineDistance*12*(i % 2==0? 1: - 1)*AbsPos.Vel_NE
                                }
                            }
                        });
                        pos6635 = pos6635.Value + task.LineDistance * 24 * (i % 2 == 0 ? 1 : -1) * AbsPos.Vel_NE;
                    }
                    // Except after the last segment, a clone of the segment's last command becomes
                    // a transit to the next segment's first position, numbered i + 2, in UavMode 4
                    // at takeoffAlt.
                    if (i < task.Count - 1)
                    {
                        TaskCmd cmdFirstPoint = cmdList[cmdList.Count - 1].Value.Clone<TaskCmd>();
                        cmdFirstPoint.Cmd = i + 2;
                        cmdFirstPoint.Pos = task.FetchCommand(i + 1).First().Value.Pos;
                        cmdFirstPoint.TaskLineList?.Clear();//置空后飞机根据前后点计算方位角
                        cmdFirstPoint.UavMode = 4;
                        cmdFirstPoint.Alt = (float)takeoffAlt;//相对高度
                        // Zero end coordinates count as unset; otherwise, when the segment ends
                        // less than 150 from the end point by DistanceTo, the transit goes to
                        // BeginPos instead.
                        if(endLng != 0 && endLat != 0)
                        {
                            var dis = cmdList.Last().Value.Pos.DistanceTo(new AbsPos(endLng, endLat, 30), true);
                            if (dis < 150)
                            {
                                cmdFirstPoint.Pos = BeginPos;
                            }
                        }
                        cmds.Add(cmdFirstPoint);
                    }
                }
            }
            // Exit commands come from the last task taken from the enumeration, which may be the
            // one whose negative index ended the loop.
            if (t != null)
            {
                var listExit = t.ExitCommand();
                if (listExit.Count > 0)
                    cmds.AddRange(listExit);
            }

            TaskCmd actionRecove = new TaskCmd();
            AbsPos recoveryPos = new AbsPos(0, 0, 0);
            // VTOL vehicles land at once: a land command at the origin AbsPos with altitude 15 and
            // the vertical speed as LAND parameter. Other vehicles follow a return sequence that
            // depends on the break-resume setting.
            if (VehicleCfg.IsVtol(Info as VtolInfo))
            {
                recoveryPos = new AbsPos(0, 0, 0);
                actionRecove.Name = "飞机降落";
                actionRecove.Pos = new AbsPos(recoveryPos);
                actionRecove.Alt = (float)15; //相对高度 55-15=50，离地50米直接垂直下降 到达5米自主降落(翻斗)
                actionRecove.UavSpeed = (float)vertical_speed;
                TaskLine taskLine4 = new TaskLine(TaskActionKind.LAND);
                taskLine4.Sn = 1;
                taskLine4.Param1 = vertical_speed;//参数1覆盖
                actionRecove.TaskLineList.Add(taskLine4);
                cmds.Add(actionRecove);
            }
            else
            {
                // isFreeLine is always false at this point because free-line plans returned
                // earlier, so the break-point check always runs. A missing break point, or a
                // non-zero position or index, yields an empty list, which DoGen turns into an
                // empty string list.
                if (!isFreeLine)
                {
                    var endPos = GetBreakPointInfo();
                    if (endPos == null || endPos.Pos.Position != 0 || endPos.Index != 0)
                    {
                        return new List<TaskCmd>();
                    }
                }

                // For 气泡回场, the aircraft climbs in a loiter from the start of the last command's
                // first task line, returns toward the last segment's end, loiters there, then
                // restores to the first task's start. The last command must have at least one task
                // line.
                if (task.Params.ContainsKey(TaskParam.中断续飞设置) && task.Params[TaskParam.中断续飞设置] == BreakResume.气泡回场)
                {
                    var fcmds = cmds.Last().TaskLineList.First().Start.CreatMissionAscendingLoiter(RTLCircleRadius).CreateCommands(null);
                    cmds.AddRange(fcmds);

                    //前一个任务的终点
                    var cmdseg1 = task.FetchCommand(task.Count - 1).Where(c => c.GroupKey == task.Count && c.Key == 1);
                    var end = cmdseg1.Last().Value.Pos;
                    
                    // In UavApi and MapSimon modes, the end is taken from the first Key 1 command
                    // of the last group instead, and tie commands of 160 from it move the end to
                    // their last position.
                    if (VehicleCfg.Instance.PlaceHolderMode == PlaceHolderMode.UavApi
                        || VehicleCfg.Instance.PlaceHolderMode == PlaceHolderMode.MapSimon)
                    {
                        var c0 = task.FetchCommand(task.Count - 1).First(c => c.GroupKey == task.Count && c.Key == 1).Value;
                        end = c0.Pos;
                        var endTieCmds = CreatTieCommands(end, 160);
                        cmds.AddRange(endTieCmds);
                        end = endTieCmds.Last().Pos;
                    }

                    // The loiter sits RTLCircleRadius against the Acc_E direction from the end
                    // point, at relative altitude 30, with CurvatureRadius as the LOITER
                    // parameter.
                    AbsPos loiterDown = end - RTLCircleRadius * AbsPos.Acc_E;
                    TaskCmd cmd = new TaskCmd();
                    cmd.Name = "回中断任务";
                    cmd.Pos = loiterDown;
                    cmd.Alt = 30;
                    cmd.UavMode = (int)UavMode.MISSION;
                    TaskLine taskLine4 = new TaskLine(TaskActionKind.LOITER);
                    taskLine4.Param2 = CurvatureRadius;
                    taskLine4.LineStart = loiterDown;
                    taskLine4.LineEnd = loiterDown;
                    cmd.TaskLineList.Add(taskLine4);
                    cmds.Add(cmd);
                    //第一个任务的起点
                    var f = task.FetchCommand(0);
                    var v = f.First().Value;
                    cmds.AddRange(v.Pos.CreatMissionRestore6(RTLCircleRadius).CreateCommands(null));
                    // The fragment command is placed 200 against Acc_N and RTLCircleRadius against
                    // Acc_E from the first command's position.
                    cmds.Add(CreateFragmentCommand4(v.Pos - (200 * AbsPos.Acc_N + RTLCircleRadius * AbsPos.Acc_E)));
                }
                else
                {
                    // Without bubble return, a takeoff-type command for the return path climbs to
                    // the 航线高度 altitude with Param2 cleared, before the loiter and landing.
                    AbsPos loiterDown = new AbsPos(0, 0, task.Params[TaskParam.航线高度].Float());
                    var cmd = CmdLib.GenTakeoffCmd(loiterDown, "路径回航");
                    cmd.TaskLineList[0].Param2 = 0;
                    cmds.Add(cmd);
                    // The loiter point is offset from recoveryPos by 200 × RTLCircleRadius against
                    // Acc_E, times the sign of CurvatureRadius, plus 40 × RTLCircleRadius along
                    // Acc_N. For radius 1 and positive curvature that is -200 on E and +40 on N; a
                    // zero curvature drops the east part.
                    var loiterDown2 = recoveryPos - 50 * Math.Sign(CurvatureRadius) * 4 * RTLCircleRadius * AbsPos.Acc_E + 40 * (RTLCircleRadius) * AbsPos.Acc_N;
                    TaskCmd cmd2 = new TaskCmd();
                    cmd2.Name = "回航路径";
                    cmd2.Pos = loiterDown2;
                    cmd2.Alt = 30;
                    cmd2.UavMode = (int)UavMode.MISSION;
                    TaskLine taskLine6 = new TaskLine(TaskActionKind.LOITER);
                    cmd2.X = 80;
                    taskLine6.LineStart = loiterDown2;
                    taskLine6.LineEnd = loiterDown2;
                    taskLine6.Param2 = CurvatureRadius;
                    cmd2.TaskLineList.Add(taskLine6);
                    cmds.Add(cmd2);

                    // The final command passes from that same loiter point to recoveryPos at
                    // altitude 90, then lands with the vertical speed as the LAND parameter.
                    actionRecove.Name = "返航降落";
                    actionRecove.Pos = new AbsPos(recoveryPos.Lng, recoveryPos.Lat, 90);
                    actionRecove.Alt = (float)90; //相对高度
                    actionRecove.UavSpeed = (float)vertical_speed;

                    TaskLine taskLine = new TaskLine(TaskActionKind.PASS_POSITION);
                    taskLine.LineStart = recoveryPos - 50 * Math.Sign(CurvatureRadius) * 4 * RTLCircleRadius * AbsPos.Acc_E + 40 * (RTLCircleRadius) * AbsPos.Acc_N; ;
                    taskLine.LineEnd = recoveryPos;
                    taskLine.UavSpeed = (float)vertical_speed;
                    actionRecove.TaskLineList.Add(taskLine);

                    TaskLine taskLine4 = new TaskLine(TaskActionKind.LAND);
                    taskLine4.Sn = 1;
                    taskLine4.Param1 = vertical_speed;//参数1覆盖
                    actionRecove.TaskLineList.Add(taskLine4);

                    cmds.Add(actionRecove);
                }

                // When 平飞 is set, it is repositioned to the end coordinates at recoveryPos
                // altitude and appended after the landing commands.
                if(平飞 != null)
                {
                    平飞.Point3D = new AbsPos(endLng, endLat, recoveryPos.Alt);
                    cmds.Add(平飞);
                }
            }
            // Every path that reaches here registers the RTL circle around recoveryPos on the
            // active UAV with the default radius of 90.
            SetRTLCircle(recoveryPos);

            return cmds;
        }
        /// <summary>
        /// Commands for each child task come from the single-task overload, and children that
        /// return null are skipped. A TSK_SEG linkage command precedes each generated command
        /// whenever it carries extra properties. The first command of each child also gains the
        /// whole-task settings.
        /// </summary>
        List<TaskCmd> GenCmdList(PlanCombine combine)
        {
            List<TaskCmd> cmds = new List<TaskCmd>();

            foreach (var task in combine.Tasks)
            {
                List<TaskCmd> tieCmdCollect = new List<TaskCmd>();
                var cmdlist1 = GenCmdList(task);
                if (cmdlist1 == null)
                    continue;

                int groupKey = combine.GetGroupKey(task.Name);


                // Both flags are declared per task, not per command, so once a property is seen on
                // one command they stay set for the rest of that task's commands.
                bool is_载荷_on = false, is_采集_on = false;
                for (int i = 0; i < cmdlist1.Count; i++)
                {
                    TaskCmd cmd = cmdlist1[i];

                    List<Dictionary<ExtraProperty, object>> pro1s = new List<Dictionary<ExtraProperty, object>>();
                    foreach (var lst in task.FetchUavParam(i))
                    {
                        // && binds tighter than ||, so an entry is kept when its Key is 0, or when
                        // its Key is 1, its property is 毫米波 and its value is an int.
                        if (lst.Key == 0 || lst.Key == 1 && lst.Value.Key == ExtraPropertyEx.毫米波 && lst.Value.Value is int)
                            pro1s.Add(new Dictionary<ExtraProperty, object>()
                            {
                               { lst.Value.Key, lst.Value.Value }
                            });

                        if (lst.Value.Key == ExtraProperty.载荷_on)
                            is_载荷_on = true;
                        if (lst.Value.Key == ExtraProperty.采集_on)
                            is_采集_on = true;
                    }
                    // Without is_任务联动, linkage is added only on the first command, and only if
                    // exactly one of the two flags is set; with both set, nothing is inserted.
                    if (!is_任务联动)
                    {
                        //手动 任务联动
                        //UAV 监测设备   载荷+采集
                        //无论谁先上去，另一个开启
                        if (is_载荷_on && is_采集_on)
                        {
                            //无需自动联动
                        }
                        else if (is_载荷_on && i == 0)
                        {
                            //载荷先开启，自动向设备发送开启命令
                            var combinCmd_set_load_in = new TaskCmd();
                            // VtolID stays 0 and the name stays unset when Info is not a VtolInfo.
                            var VtolID = 0;
                            if(Info is VtolInfo vtol)
                            {
                                combinCmd_set_load_in.Name = $"{vtol.Vehicle.PlateType}模拟载荷切入，进行航拍";
                                VtolID = vtol.VtolID;
                            }
                            TaskLine taskLine5 = new TaskLine(TaskActionKind.SetLoad_In);
                            taskLine5.GroupKey = groupKey;
                            taskLine5.LineStart = cmd.Pos;
                            taskLine5.LineEnd = cmd.Pos;
                            taskLine5.Sn = 1;

                            taskLine5.Param1 = VtolID;
                            combinCmd_set_load_in.TaskLineList.Add(taskLine5);
                            cmds.Add(combinCmd_set_load_in);

                        }
                        else if (is_采集_on && i == 0)
                        {
                            //基站先开启，自动向设备发送开启命令
                            TaskCmd cmd1 = new TaskCmd();
                            // The command is added before it is filled, so it stays in the list
                            // with no task line when the task has no task point.
                            cmds.Add(cmd1);
                            cmd1.Name = "基站切入";
                            var task_point = task.GetTaskPoint();
                            if (task_point != null)
                            {
                                cmd1.Pos = task_point.Pos;
                                cmd1.Alt = task_point.Alt;
                                TaskLine taskLine1 = new TaskLine(TaskActionKind.SetParamLine);//与基站联动 模拟基站
                                taskLine1.GroupKey = GetTag;
                                float altitude = task_point.Alt;
                                taskLine1.Param2 = altitude;
                                taskLine1.Param3 = cmd.Yaw;
                                cmd1.TaskLineList.Add(taskLine1);
                            }
                        }

                        // Any task with 采集 sets is_test_发射; notice is created only once per
                        // generator and shared by all later tasks.
                        if (is_采集_on)//通知UAV把基站带起来再返航
                        {
                            this.is_test_发射 = true;
                            if (notice == null)
                            {
                                notice = TransactAction.CreatFire(this.TaskRandomID);//默认一次带多个任务起飞 只用一个联动
                            }
                        }
                    }


                    /*录取数据-2-16*/
                    
                    var FirePointWatchAlt = task.Params[TaskParam.精细点距地飞行高度].Float(50);
                    var OtherPointWatchAlt = task.Params[TaskParam.精细点距地飞行高度].Float(50);
                    // Only the first command of each child is numbered 1 and has its Params
                    // replaced by this list. Each ExtraProperty.是 entry sits in its own
                    // dictionary, which is how the same key appears several times.
                    if (i == 0)//附加信息，只执行一次
                    {
                        cmd.Cmd = 1;
                        List<Dictionary<ExtraProperty, object>> param2 = new List<Dictionary<ExtraProperty, object>>();
                        param2.Add(new Dictionary<ExtraProperty, object>()
                {
                    { ExtraProperty.航线总组数, combine.Count }
                });
                        param2.Add(new Dictionary<ExtraProperty, object>()
                {
                    { ExtraProperty.是, is_航线精细点观测 }
                });
                        param2.Add(new Dictionary<ExtraProperty, object>()
                {
                    { ExtraProperty.是, IsTrigGimbal }
                });
                        param2.Add(new Dictionary<ExtraProperty, object>()
                {
                    { ExtraProperty.弧形航线同步偏航角, 0}
                });
                        param2.Add(new Dictionary<ExtraProperty, object>()
                {
                    { ExtraProperty.是, false }
                });
                        {
                            param2.Add(new Dictionary<ExtraProperty, object>()
                    {
                        { ExtraProperty.无人机类型, (int)UAVType.Vtol }
                    });
                            param2.Add(new Dictionary<ExtraProperty, object>()
                    {
                        { ExtraProperty.是, false }
                    });

                            if (this.is_测试基站无人机通信 && combinBreakDownPos != null)
                            {
                                param2.Add(new Dictionary<ExtraProperty, object>()
                                {
                                    { ExtraProperty.航线总组数, 1 },
                                });
                                param2.Add(new Dictionary<ExtraProperty, object>()
                                {
                                    { ExtraProperty.是, false }
                                });
                                cmd.Pos = combinBreakDownPos.Pos;
                            }
                        }
                        cmd.Params = param2;
                        pro1s.Add(new Dictionary<ExtraProperty, object>()
                {
                    { ExtraProperty.垂直速度, task.UavSpeedVertical }
                });
                        pro1s.Add(
                          new Dictionary<ExtraProperty, object>
                {
                    { ExtraProperty.倍率,(float)FirePointWatchAlt}
                }
                );
                        // The whole-task parameters are looked up by the number of child tasks;
                        // pre-fly and close-camera lengths are added only when positive.
                        var taskWhole = 航线底层任务组对应飞行参数[combine.Count];
                        if (taskWhole.PreFly > 0)
                            pro1s.Add(
                          new Dictionary<ExtraProperty, object>
                {
                    { ExtraProperty.预飞段长度, taskWhole.PreFly }
                }
                );
                        if (taskWhole.CloseCamera > 0)
                            pro1s.Add(
                          new Dictionary<ExtraProperty, object>
                {
                    { ExtraProperty.                    关闭挂载长度, taskWhole.CloseCamera }
                }
                );
                        if (this.isFinePoint)
                        {
                            // The pack cycle count falls back to 目标点数量 + 1 when 需要作业的目标点数量 is 0,
                            // becomes 4 when negative, and is capped at 24. For example, 0 and 30
                            // gives 31, capped to 24; 0 and -3 gives -2, replaced by 4.
                            this.PointPackCycles = task.Params[TaskParam.需要作业的目标点数量].Int(0);
                            if (this.PointPackCycles == 0)
                                this.PointPackCycles = (int)task.Params[TaskParam.目标点数量] + 1;
                            if (this.PointPackCycles < 0)
                                this.PointPackCycles = 4;
                            if (this.PointPackCycles > 24)
                                this.PointPackCycles = 24;
                            pro1s.Add(new Dictionary<ExtraProperty, object>()
                        {
                            { ExtraProperty.目标点数量, this.PointPackCycles }
                        });
                            param2.Add(new Dictionary<ExtraProperty, object>()
                        {
                            { ExtraProperty.包式任务目标点上次触发, this.PointPackCycles }
                        });//起飞点 不参与包式目标点逻辑
                        }



                        var VtolID = 0;
                        if(Info is VtolInfo vtol2)
                        {
                            cmd.Name = $"{vtol2.Vehicle.PlateType}飞机备飞";
                            VtolID = vtol2.VtolID;
                        }
                        // The TSK_WHOLE line is added to the first command itself, at its
                        // position, with the vehicle's VtolID as Param1.
                        TaskLine taskLine1 = new TaskLine(TaskActionKind.TSK_WHOLE);
                        taskLine1.GroupKey = groupKey;
                        taskLine1.LineStart = cmd.Pos;
                        taskLine1.LineEnd = cmd.Pos;
                        taskLine1.Sn = 1;

                        taskLine1.Param1 = VtolID;
                        cmd.TaskLineList.Add(taskLine1);


                    }//if (i == 0)
                    
                    // Point3D runs on every command, first or not, with the fire-point height.
                    Point3D(cmd, FirePointWatchAlt);
                    // Because the first command always adds vertical speed and 倍率 to pro1s, it
                    // always gets a linkage command; later commands get one only when
                    // FetchUavParam supplied entries.
                    if (!pro1s.Any())
                    {
                        cmds.Add(cmd);
                        continue;
                    }
                    var combinCmd = new TaskCmd();
                    var VtolID2 = 0;
                    if(Info is VtolInfo vtol3)
                    {
                        combinCmd.Name = $"{vtol3.Vehicle.PlateType}飞机航线联动";
                        VtolID2 = vtol3.VtolID;
                    }
                    // The TSK_SEG linkage line sits on the command's position with Sn 0, vertical
                    // speed as Param2 and VtolID as Param1; it is added to the list before the
                    // command it links.
                    TaskLine taskLine = new TaskLine(TaskActionKind.TSK_SEG);
                    taskLine.GroupKey = groupKey;
                    taskLine.LineStart = cmd.Pos;
                    taskLine.LineEnd = cmd.Pos;
                    taskLine.Cords = new List<AbsPos>() { cmd.Pos };
                    taskLine.Sn = 0;
                    taskLine.Param2 = task.UavSpeedVertical;
                    taskLine.Param1 = VtolID2;
                    if(this.isFinePoint)
                    {
                        // In fine-point mode, the linkage line starts at the last command of the
                        // same group and key that carries 目标点数量, if any.
                        var finePointCmds = task.FetchCommand(cmd.GroupKey).Where(t => t.Key == cmd.Key && t.Value.Params != null && t.Value.Params.Where(p => p.Key == ExtraProperty.目标点数量).Count()>0);
                        if (finePointCmds.Any())
                            taskLine.LineStart = finePointCmds.Last().Value.Pos;
                        var FirstPointWatchAlt   = task.Params[TaskParam.精细点距地飞行高度].Float(50);
                        // cmd.Params is created when missing. Each Insert(0) goes in front of the
                        // previous one, so the final order is 倍率, 关闭挂载长度, 单精细点定高, then the
                        // existing entries.
                        if (cmd.Params == null)
                            cmd.Params = new List<Dictionary<ExtraProperty, object>>();
                        cmd.Params.Insert(0, new Dictionary<ExtraProperty, object>()
                        {
                            { ExtraProperty.单精细点定高, (float)FirstPointWatchAlt }
                        });
                        // 关闭挂载长度 is half the 航线方向长度 value when 返回目标点禁用载荷平台相对高度 is present, and 0
                        // when either key is missing; for example, a length of 300 gives 150.
                        cmd.Params.Insert(0, new Dictionary<ExtraProperty, object>()
                        {
                            { ExtraProperty.                    关闭挂载长度, task.Params.ContainsKey(TaskParam.返回目标点禁用载荷平台相对高度) ? (task.Params.ContainsKey(TaskParam.航线方向长度)?task.Params[TaskParam.航线方向长度].Float(0):0) / 2 : 0 }
                        });
                        cmd.Params.Insert(0, new Dictionary<ExtraProperty, object>()
                        {
                            { ExtraProperty.倍率, (float)FirstPointWatchAlt }
                        });
                        // After pro1s, the tail entries repeat the same keys with the other-point
                        // height and a zero close-camera length, so the front carries first-point
                        // values and the back carries the rest.
                        cmd.Params.AddRange(pro1s);//追加
                        cmd.Params.Add(new Dictionary<ExtraProperty, object>()
                        {
                            { ExtraProperty.单精细点定高, (float)OtherPointWatchAlt }
                        });
                        cmd.Params.Add(new Dictionary<ExtraProperty, object>()
                        {
                           { ExtraProperty.                    关闭挂载长度, 0 }
                        });
                        cmd.Params.Add(new Dictionary<ExtraProperty, object>()
                        {
                            { ExtraProperty.倍率, (float)OtherPointWatchAlt }
                        });
                        cmd.Params.Add(new Dictionary<ExtraProperty, object>()
                        {
                            { ExtraProperty.其他定高点定高, (float)OtherPointWatchAlt }
                        });
                    }
                    else
                    {
                        cmd.Params.WrapWithCommand(pro1s);
                    }
                    combinCmd.TaskLineList.Add(taskLine);
                    cmds.Add(combinCmd); 
                    cmds.Add(cmd);

                }//for (int i = 0; i < cmdlist1.Count; i++)
                

                if (task.Tag == 1 && tieCmdCollect.Any())//还未跳到下一个任务 加tie
                {
                    var end = cmdlist1.Last().Pos;
                    var line = tieCmdCollect.Last().TaskLineList[0];
                    if (line.Cords.Count <= 0)
                        line.Cords.Add(line.LineStart);
                    line.Cords.Add(end);
                    line.LineEnd = new AbsPos(end);
                }
                tieCmdCollect.Clear();

                // When the task has commands under index -1, the end-of-line commands derived from
                // the child's last command are appended.
                if (task.FetchCommand(-1).Count > 0)
                {
                    var cmdlist = task.FetchTaskLineEnd(cmdlist1.Last());
                    if (cmdlist.Count > 0)
                        cmds.AddRange(cmdlist);
                }
            }



            return cmds;
        }

        /// <summary>
        /// Returns null when generation aborted; otherwise returns each command's strings in
        /// command order, skipping commands that Action2Cmd maps to null.
        /// </summary>
        public override List<string> DoGen()
        {
            List<TaskCmd> cmds = GenCmdList(Task);
            if (cmds == null)
                return null;
            List<string> result = new List<string>();
            cmds.ForEach(f =>
            {
                var commandStr = Action2Cmd(f);
                if (commandStr != null)
                    result.AddRange(commandStr);
            });
            return result;
        }

        /// <summary>
        /// When no handler is passed, a default one reports the status on the item. Because the
        /// lambda captures the item variable itself, the ActiveUav assigned below is the item it
        /// notifies.
        /// </summary>
        void SetRTLCircle(AbsPos circleDown, int radius = 90, UAVItem item = null, TransactBase.TransactMsgHandler handler = null)
        {
            if (handler == null)
                SetRtlHandler = (a, tag, p) =>
                {
                    if (p.Status != 0)
                    {
                        item?.Flight.Notify(string.Format("RTL CIRCLE失败，状态{0}", p.Status));
                        return;
                    }
                    item?.Flight.Notify(string.Format("RTL CIRCLE成功，状态{0}", p.Status));
                };
            else
                SetRtlHandler = handler;
            if (item == null)
                item = ItemManager.Instance.ActiveUav;
            // The request uses the surface distance from the real home to the circle centre plus
            // 2, the centre's altitude and the radius.
            var d = (float)HomeFromReal().DistanceTo(circleDown);//球面距离，垂直距离差不算
            item.DroneCommand.SetRtlCircle(d + 2f, (float)circleDown.Alt, (uint)radius, SetRtlHandler, pos: circleDown);
        }

        /// <summary>
        /// Builds a rotary-transition command at loiterDown with Param1 1 and the landing altitude
        /// as Param3, unlike the takeoff-time transition, which uses Param1 2.
        /// </summary>
        TaskCmd CreatTrans2Mc(int sn, AbsPos loiterDown, AbsPos land)
        {
            TaskCmd cmd = new TaskCmd();
            cmd.Name = "转换为多旋翼";
            cmd.Pos = loiterDown;
            cmd.Alt = (float)loiterDown.Alt;
            cmd.UavSpeed = (float)SysCfg.Instance.SpeedNormal;
            TaskLine taskLine = new TaskLine(TaskActionKind.ROTARY_TRANSACT);
            taskLine.Sn = 1;
            taskLine.Param1 = 1;
            taskLine.Param2 = 0;
            taskLine.Param3 = (float)land.Alt;
            cmd.TaskLineList.Add(taskLine);
            return cmd;
        }

        /// <summary>
        /// Returns null for a null command or a null task line list. A line's CmdAction, when set,
        /// takes precedence over its Action. SetParamLine output goes straight to the result, and
        /// unmatched kinds add nothing.
        /// </summary>
        List<string> Action2Cmd(TaskCmd action)
        {
            if (action == null || action.TaskLineList == null)
                return null;
            List<string> result = new List<string>();
            var mapper = APIExtension.Instance;
            foreach (var f in action.TaskLineList)
            {
                List<string> cmd_line = null;
                if (f.CmdAction != null)
                {
                    cmd_line = VehicleCfg.Instance.CmdExtractor.CmdAction(f.CmdAction, this, f);
                }
                else
                {
                    switch (f.Action)
                    {
                        case TaskActionKind.TRIG_POINT:
                        case TaskActionKind.FLY_POINT:
                            cmd_line = mapper.FlyPoint(f.Start, f.UavSpeed);
                            break;
                        case TaskActionKind.CAMERA_ATTITUDE:
                            cmd_line = mapper.CirclePoint(f.Start, f.Radius, f.UavSpeed, f.RotateRount);
                            break;
                        case TaskActionKind.CONTROL_CAMERA:
                            // Param1 0 captures and Param1 1 circles the line, but Sn 1 replaces
                            // either with a capture; for Param1 1 and Sn 1, only the capture
                            // remains.
                            if (f.Param1 == 0)
                                cmd_line = mapper.CapturePic(1000);
                            else if (f.Param1 == 1)
                            {
                                cmd_line = mapper.CircleLine(f.LineStart, f.LineEnd);
                            }
                            if (f.Sn == 1)
                                cmd_line = mapper.CapturePic(1000);
                            break;
                        case TaskActionKind.SET_CAMERA_ZOOM:
                            // Both sides are truncated to int: with MaxZoom 30, a Param1 of 29.9
                            // zooms but 30.5 does not.
                            if ((int)f.Param1 < (int)SysCfg.Instance.CameraRatio.MaxZoom)
                            {
                                cmd_line = mapper.CameraZoom(f.Param1);
                            }
                            break;
                        case TaskActionKind.SET_RATIO:
                        case TaskActionKind.FLY_TO_TARGET:
                        case TaskActionKind.VERTICAL_UP:
                            break;
                        case TaskActionKind.TAKE_OFF:
                        case TaskActionKind.STOP_ALL:
                        case TaskActionKind.VERTICAL_DOWN:
                        case TaskActionKind.CONE_RTL:
                        case TaskActionKind.LAND:
                        case TaskActionKind.RETURN_HOME:
                        case TaskActionKind.LOITER:
                        case TaskActionKind.ROTARY_TRANSACT:
                        case TaskActionKind.NEW_REPEAT_WAYPOINT:
                        case TaskActionKind.NEW_LOITER_POINT:
                        case TaskActionKind.NEW_CIRCLE_POINT:
                        case TaskActionKind.NEW_CIRCLE_LINE:
                        case TaskActionKind.NEW_SPEED_LINE:
                        case TaskActionKind.NEW_REPEAT_SPEED_LINE:
                        case TaskActionKind.NEW_CAPTURE:
                        case TaskActionKind.NEW_RECORD_VIDEO:
                        case TaskActionKind.NEW_RECORD_STOP:
                        case TaskActionKind.ROTARY_VERTICAL_LANDING:
                        case TaskActionKind.MOVE_BY_SPEED:
                        case TaskActionKind.PASS_POINT:
                        case TaskActionKind.PASS_POSITION:
                        case TaskActionKind.MAP_CORRECT_POSITION:
                        case TaskActionKind.SET_CAMERA_RATIO:
                            cmd_line = VehicleCfg.Instance.CmdExtractor.CmdAction(f.Action, this, f);
                            break;
                        case TaskActionKind.PAD_CAMERA_ZOOM:
                            cmd_line = VehicleCfg.Instance.CmdExtractor.CmdAction(f.Action, this, f);
                            break;
                        case TaskActionKind.SetParamLine:
                            result.AddRange(SetParamLine2(f));
                            break;
                        default:
                            break;

                    }
                }
                if (cmd_line != null && cmd_line.Any())
                {
                    result.AddRange(cmd_line);
                }
            }
            return result;
        }

        static List<string> Property2Cmd(Dictionary<ExtraProperty, object> property)
        {
            List<string> result = new List<string>();
            if (property == null)
                return result;
            foreach (var f in property)
            {
                switch (f.Key)
                {
                    case ExtraProperty.LOAD_MODE:
                        break;
                    default:
                        break;
                }
            }
            return result;
        }


        /// <summary>
        /// Packs one set-parameter command with FLY_PTN set to "1" into a single-string list.
        /// </summary>
        static List<string> AddFlyPTN()
        {
            List<string> lst = new List<string>();
            Dictionary<CtrlCmdName, string> dp = new Dictionary<CtrlCmdName, string>
                     {
                          {CtrlCmdName.CTRL_CMD_NAME, cmd_set_param},
                          {CtrlCmdName.FLY_PTN, "1"}
                     };
            lst.Add(DataCmd.CmdPack(dp));
            return lst;
        }

        /// <summary>
        /// Sets the first task line's Point3D for point-type or CmdAction lines. The direction from
        /// the next cord, or from a point 0.001 lower in both longitude and latitude, is scaled by
        /// CmdPointFactor and added to the position. The result is then scaled by 1.001, raised 4
        /// along Acc_Z and given altitude alt.
        /// </summary>
        void Point3D(TaskCmd cmd,double alt)
        {
            if (cmd.TaskLineList.Count > 0)
            {
                var line = cmd.TaskLineList[0];
                if (line.CmdAction != null || line.Action == TaskActionKind.TRIG_POINT || line.Action == TaskActionKind.FLY_POINT)
                {
                    var next = new AbsPos();
                    if (line.Cords.Count > 1)
                    {
                        next = line.Cords[1];
                    }
                    else
                    {
                        next.Lng = cmd.Pos.Lng - 0.001;
                        next.Lat = cmd.Pos.Lat - 0.001;
                    }
                    AbsPos diff = cmd.Pos - next;
                    var nNorm = Math.Abs(diff.Lat) + Math.Abs(diff.Lng);
                    var p = VehicleCfg.Instance.CmdPointFactor * diff + cmd.Pos;
                    var p1 = 1.001 * p + 4 * Vector3.Acc_Z;
                    p1.Alt = alt;
                    // A near-zero direction, with latitude plus longitude magnitude at most 3e-8,
                    // leaves Point3D unchanged; the fallback neighbour gives 0.002, so that case
                    // always passes. ATTI lines are reset to an empty position afterwards.
                    if (nNorm > 0.00000003)
                        line.Point3D = p1;
                    if (line.UavMode == UavMode.ATTI)
                        line.Point3D = new AbsPos();
                }
            }
        }

        /// <summary>
        /// With no braces, the first else pairs with the Contains check. A known break task returns
        /// its index, otherwise the time or distance break index computed from breakFileTime, and
        /// with no break task the full count.
        /// </summary>
        int GetTaskBreak(List<PlanTask> tasks)
        {
            if (breakTask != null)
                if (tasks.Contains(breakTask))
                    return tasks.IndexOf(breakTask);
                else if (breakMode == BreakMode.TimeBreak)
                {
                    int idx;
                    idx = tasks.TimeBreak(breakFlightParam.breakFileTime);
                    return idx;
                }
                else
                {
                    return tasks.DistanceBreak(breakFlightParam.breakFileTime);
                }
            return tasks.Count;
        }

        /// <summary>
        /// 增加内容到命令的预编译与后编译部分
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="ep"></param>
        /// <param name="value"></param>
        /// <param name="isPre">true:追加在before上；false:追加到after上</param>
        void CmdAddProperty(TaskCmd cmd,ExtraProperty ep,object value,bool isPre)
        {
            // Params[0] holds the before part and Params[1] the after part. Missing slots are
            // padded with empty dictionaries, and Dictionary.Add throws on a property already in
            // that slot.
            if (cmd.Params == null)
                cmd.Params = new List<Dictionary<ExtraProperty, object>>();
            if (isPre)
            {
                if (cmd.Params.Count <= 0)
                    cmd.Params.Add(new Dictionary<ExtraProperty, object>());
                cmd.Params[0].Add(ep,value);
                return;
            }
            while (cmd.Params.Count < 2)
                    cmd.Params.Add(new Dictionary<ExtraProperty, object>());
            cmd.Params[1].Add(ep, value);
        }

        /// <summary>
        /// Combined plans pass only when every child passes, reporting the first failing child's
        /// error. A plain task fails when its Alt is under 30 or its Count is below 1, with Emg set
        /// to the matching message.
        /// </summary>
        bool CheckTask(PlanTask task, out string Emg)
        {
            Emg = "";
            if (task is PlanCombine)
            {
                foreach(var t in ((PlanCombine)task).Tasks)
                {
                    string error;
                    if (CheckTask(t,out error) == false)
                    {
                        Emg = error;
                        return false;
                    }
                }
            }
            else
            {
                if (task.Alt < 30)
                {
                    Emg += "行高需超过30m\r\n";
                    return false;
                }
                if (task.Count < 1)
                {
                    Emg += "航线数量太少，至少一条\r\n";
                    return false;
                }
            }
            return true;
        }


    }
}
