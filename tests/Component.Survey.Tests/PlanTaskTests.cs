using System;
using System.Linq;
using Component.GIS;
using Xunit;

namespace Component.Survey.Tests
{
    public class PlanTaskTests
    {
        /// <summary>
        /// A 1000 m wide rectangle near 40°N 117°E (UTM zone 50) flown in count lines 100 m
        /// apart, each turned against the one before.
        /// </summary>
        internal static PlanTask Rectangle(int count, Action<PlanSetting> set = null)
        {
            var setting = new PlanSetting { LineSpan = 100, SnapSpan = 300, StartSpacing = 40, StopSpacing = 60, Margin = 5, Boundary = new Boundary { MidZone = 50 } };
            setting.SetDefault4Mc();
            set?.Invoke(setting);
            var region = new PlanRegion("区域-1") { Setting = setting };
            var lines = Enumerable.Range(0, count).Select(i =>
            {
                double y = 4430000 + 100 * i, a = 500000, b = 501000;
                return i % 2 == 0 ? new Linelatlng(new UTMPos(a, y, 50), new UTMPos(b, y, 50)) : new Linelatlng(new UTMPos(b, y, 50), new UTMPos(a, y, 50));
            }).ToList();
            var task = new PlanTask("T", region, lines);
            task.AdjustLine(lines);
            return task;
        }

        static double X(AbsPos p) => Math.Round(p.GetUTMPos().X, 3);

        [Fact]
        public void RectangleGivesLinesCommandsAndWayPoints()
        {
            var task = Rectangle(4);
            Assert.Equal(4, task.TaskLines.Count);
            Assert.Equal(1, task.Sorties);
            // Settings that hold no sorties at all plan the same lines.
            Assert.Equal(4, Rectangle(4, s => s.Sorties = null).TaskLines.Count);
            for (var i = 1; i < 4; i++)
                Assert.Equal(100, task.TaskLines[i].Start.GetUTMPos().Y - task.TaskLines[i - 1].Start.GetUTMPos().Y, 3);

            // Climb, four lines of Start, three waypoints 300 m apart and Stop, a Transit to each
            // next line, land. The first line is lengthened by StartSpacing / 2 - Margin at both
            // ends, the last one's end by StopSpacing / 2 - Margin.
            var cmds = task.GetTaskCmds();
            Assert.Equal(2 + 4 * 5 + 3, cmds.Count);
            Assert.IsType<CmdClimb>(cmds.First());
            Assert.IsType<CmdLand>(cmds.Last());
            Assert.Equal(new[] { CmdAction.Start, CmdAction.WayPoint, CmdAction.WayPoint, CmdAction.WayPoint, CmdAction.Stop, CmdAction.Transit, CmdAction.Start },
                cmds.Skip(1).Take(7).Select(c => c.Action).ToArray());
            Assert.Equal(499985, X(cmds[1].Pos));
            Assert.Equal(501015, X(cmds[5].Pos));
            Assert.Equal(499975, X(cmds[cmds.Count - 2].Pos));
            Assert.True(cmds.Where(c => c.Pos != null).All(c => c.Pos.Alt == 100));

            var wps = task.GetWayPoints();
            Assert.Equal(9, wps.Count);
            Assert.Same(wps[0], wps[8]);
            Assert.Equal(UnSafetyType.None, PlanTask.SafetyState(task));
        }

        [Fact]
        public void BreakAndTieCommandsResumeAtTheBreak()
        {
            var task = Rectangle(4);
            var breakPos = new UTMPos(500500, 4430100, 50);
            var brk = task.GetBreakCmds(1, breakPos);
            Assert.Equal(CmdExtra.BreakMarker, brk.First().MarkerCmd.Marker);
            Assert.IsType<CmdPause>(brk[brk.Count - 2]);
            Assert.Equal(CmdAction.Conversion, brk.Last().Action);
            Assert.Equal(CmdExtra.BreakMarker, brk.Last().ExtraCmd.JumpTo);
            Assert.Equal(6, brk.Last().ExtraCmd.ApendedLine.Count);
            Assert.Null(task.GetBreakCmds(1, new UTMPos(600000, 4430100, 50)));

            var tie = task.GetTieCmds(breakPos, 1);
            Assert.IsType<CmdSurvey>(tie.First());
            Assert.Equal(-1, tie.First().Sn);
            Assert.Equal(500500, X(tie.First().Pos));
            Assert.Equal(CmdAction.Conversion, tie.Last().Action);

            // A task left with one line has no tie to fly, and no division by zero.
            task.TaskLines = task.TaskLines.Take(1).ToList();
            Assert.NotNull(task.GetBreakCmds(0, new UTMPos(500500, 4430000, 50)));
        }

        [Fact]
        public void SafetyStateNamesTheFirstProblem()
        {
            Assert.Equal(UnSafetyType.SlowEnough, PlanTask.SafetyState(Rectangle(2, s => s.SafetySpeed.Speed = 5)));
            Assert.Equal(UnSafetyType.ShortLine, PlanTask.SafetyState(Rectangle(2, s => s.TurnDist = 600)));
            Assert.Equal(UnSafetyType.AutoLanding, PlanTask.SafetyState(Rectangle(2, s => s.Alt = 10)));
        }
    }
}
