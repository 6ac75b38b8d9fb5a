using System;
using System.IO;
using System.Linq;
using System.Text;
using Component.GIS;
using Xunit;

namespace Component.Survey.Tests
{
    public class TaskLineTests
    {
        /// <summary>
        /// A 1000 m line running east from latitude lat (40.2°N unless given), 116.4°E, holding
        /// Start, a waypoint every snapSpan metres and Stop, at 100 m.
        /// </summary>
        static TaskLine Line(PlanContainer parent = null, float snapSpan = 200, double lat = 40.2)
        {
            var setting = new PlanSetting { SnapSpan = snapSpan };
            setting.SetDefault4Mc();
            var start = new AbsPos(116.4, lat).GetUTMPos();
            var tl = new TaskLine(new Linelatlng(start, new UTMPos(start, 1000, 0)), setting, parent);
            tl.AddCmds(tl.GenCmds(setting, false));
            return tl;
        }

        static double Dist(TaskCmd a, TaskCmd b) => Fun.GetDist(a.Pos.SurfacePos, b.Pos.SurfacePos);

        [Fact]
        public void SnapsExtendTheSameWayEachTime()
        {
            var tl = Line();
            Assert.Equal(6, tl.Cmds.Count);
            tl.AddSnapStart(1);
            tl.AddSnapStart(1);
            Assert.Equal(7, tl.Cmds.Count);
            Assert.Equal(CmdAction.Transit, tl.Cmds[2].Action);
            Assert.Equal(1414, Dist(tl.Cmds[0], tl.Cmds[2]), 3);

            // Off the front end, the extension runs out 1414 m and 5 m back before the line turns.
            var tl2 = Line();
            var east = tl2.Line.P2;
            tl2.IsFrontE = false;
            tl2.AddSnapStop(1);
            Assert.True(tl2.IsFrontE);
            Assert.Equal(east, tl2.Line.P1);
            Assert.Equal(1414, Dist(tl2.Cmds[5], tl2.Cmds[7]), 3);
        }

        [Fact]
        public void ASlopedLineEndsTwentyMetresPastItsMovedEnd()
        {
            // The line before lies about 110 m to the north.
            var prev = Line(lat: 40.201);
            var tl = Line();
            tl.IsFrontE = false;
            tl.DoTaskSloped(prev, 25);
            Assert.True(tl.IsFrontE);
            Assert.Equal(20, Dist(tl.Cmds[tl.Cmds.Count - 2], tl.Cmds.Last()), 3);
        }

        [Fact]
        public void TerrainFollowTakesHeightsFromTheTiles()
        {
            var tl = Line();
            tl.AddTerrainFollow();
            Assert.True(tl.IsContainTerrainFollow);
            // No tile covers the line: every kept waypoint flies at 100.
            Assert.True(tl.Vers.All(v => v.Pos.Alt == 100));

            var dir = AppDomain.CurrentDomain.BaseDirectory + "DTED";
            Directory.CreateDirectory(dir);
            var tile = Path.Combine(dir, "40N116E.dt1");
            WriteTile(tile);
            try
            {
                tl = Line();
                tl.AddTerrainFollow();
                Assert.All(tl.Vers, v => Assert.Equal(DTED.GetAlt(v.Pos.Lat, v.Pos.Lng).Alt, v.Pos.Alt, 6));
                Assert.True(tl.Vers.All(v => v.Pos.Alt > 1000));
                Assert.Equal(100, tl.Cmds[0].Pos.Alt);
            }
            finally
            {
                File.Delete(tile);
            }
        }

        /// <summary>
        /// A 601 x 601 DTED tile at 40°N 116°E; the post at longitude line i, latitude point j
        /// stands 1000 + i + 2j metres high.
        /// </summary>
        static void WriteTile(string path)
        {
            const int n = 601;
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write(Encoding.ASCII.GetBytes("UHL1" + "1160000E" + "0400000N" + "0060" + "0060" + "NA  " + "U  " + new string(' ', 12) + "0601" + "0601" + "0" + new string(' ', 24)));
                w.Write(new byte[648 + 2700]);
                for (int i = 0; i < n; i++)
                {
                    w.Write(new byte[] { 0xAA, 0, (byte)(i >> 8), (byte)i, 0, 0, 0, 0 });
                    for (int j = 0; j < n; j++)
                    {
                        int v = 1000 + i + 2 * j;
                        w.Write(new[] { (byte)(v >> 8), (byte)v });
                    }
                    w.Write(new byte[4]);
                }
            }
        }

        [Fact]
        public void ReverseSwapsStartAndStop()
        {
            var tl = Line();
            var stop = tl.Cmds.Last();
            tl.Reverse();
            Assert.Same(stop, tl.Cmds.First());
            Assert.Equal(CmdAction.Start, stop.Action);
            Assert.Equal(CmdAction.Stop, tl.Cmds[1].Action);

            // Inserting in front takes Sn 0 instead of reading before the first command.
            var first = new TaskCmd(9, CmdAction.WayPoint, stop.Pos);
            tl.AddTaskCmd(first, 0);
            Assert.Same(first, tl.Cmds[0]);
            Assert.Equal(0, first.Sn);
        }

        [Fact]
        public void HeadAndTailLinesAddEntryAndExit()
        {
            var tl = Line();
            var head = tl.GenHeadLine();
            Assert.Equal(6 + 1 + 8, tl.Cmds.Count);
            Assert.Equal(CmdAction.AddAction, tl.Cmds[0].Action);
            Assert.Contains(tl.Cmds, c => c.Action == CmdAction.MoveWayPoint);
            // The entry ends 0.2 m behind Start.
            Assert.Equal(0.2, Fun.GetDist(head.GetLatLngPos().SurfacePos, tl.Cmds.First(c => c.Action == CmdAction.Start).Pos.SurfacePos), 6);

            tl.GenTailLine();
            Assert.Equal(15 + 8, tl.Cmds.Count);
            Assert.Contains(tl.Cmds, c => c.Action == CmdAction.CloseSignal);
        }

        [Fact]
        public void VoyageSumsLegsWithinThePowerLimit()
        {
            // Without a plan above the line there is no limit.
            Assert.Equal(1.0, Line().GetLineVoyage(), 6);

            // MaxVoyage 1 km allows legs up to 400 m: 200 m legs pass, one 1000 m leg does not.
            var region = new PlanRegion("区域-1") { Parent = new AbsPlan("计划") { Setting = new PlanSetting { MaxVoyage = 1 } } };
            Assert.Equal(1.0, Line(region).GetLineVoyage(), 6);
            Assert.Equal(double.MaxValue, Line(region, 0).GetLineVoyage());
        }
    }
}
