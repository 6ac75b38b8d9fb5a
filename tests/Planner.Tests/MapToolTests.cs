/*
 * Tests the planner's map geometry on top of Fixture's empty project and working folder. It covers
 * cutting a region with a box and pairing the crossings into cut lines, filling a drawn area with
 * survey lines and a flown task, and adding cut pieces to the project under free names. It also
 * covers FenceGen's mesh, centre and rotation helpers. Shapes are given either as longitude and
 * latitude corners or as UTM zone 50 points near 40°N 117°E.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.GIS;
using Component.Survey;
using Planner.MapLayers;
using Planner.MapTools;
using Xunit;

namespace Planner.Tests
{
    public class MapToolTests : Fixture
    {
        /// <summary> A square region 0.01° a side at 40°N 117°E. </summary>
        private static PlanRegion Square() => new PlanRegion("区域-1")
        {
            Nodes = new[] { (40.00, 117.00), (40.00, 117.01), (40.01, 117.01), (40.01, 117.00) }.Select(c => new AbsPos(c.Item2, c.Item1)).ToList()
        };

        [Fact]
        public void TheCutBoxCrossesTheRegionWhereItsSideRunsAndTheCrossingsPairIntoOneCutLine()
        {
            var region = Square();
            // The box's west side runs north at 117.005°E through the square; its other sides stay outside.
            var box = new List<AbsLLPos> { new AbsLLPos(39.99, 117.005), new AbsLLPos(40.02, 117.005), new AbsLLPos(40.02, 117.02), new AbsLLPos(39.99, 117.02) };
            // Every box side is intersected with every region side. Only the box's west side
            // crosses the square, once on its south side and once on its north side.
            var crossings = (from line in box.ToLines() from l in region.ToLines() let cl = l.Intersection(line) where cl.HasValue select cl.Value).ToList();
            // Crossings are ordered by their distance from the start of the region side they lie
            // on.
            region.IntersectionList = (from c in crossings from l in region.ToLines() where l.Intersect(c) orderby l.P1.DistanceSquared(c.P1) select c).ToList();

            var cut = Assert.Single(region.IntersectionList.BuildPair(2));
            // X holds latitude here, so the cut runs north along 117.005° from 40.00° to 40.01°.
            Assert.Equal(40.00, cut.P1.X, 9);
            Assert.Equal(40.01, cut.P2.X, 9);
            Assert.Equal(117.005, cut.P1.Y, 9);
            Assert.Equal(117.005, cut.P2.Y, 9);
            // Parallel sides do not cross; an odd crossing is left unpaired.
            Assert.Null(region.ToLines()[0].Intersection(region.ToLines()[2]));
            // A single crossing has no partner, so no cut line is built.
            Assert.Empty(region.IntersectionList.Take(1).ToList().BuildPair(2));
        }

        [Fact]
        public void ADrawnAreaGetsLinesAtItsSpacingCutAtTheOutlineAndATaskFlownAlongThem()
        {
            // A rectangle 1000 m east by 300 m north and a triangle, in zone 50 near 40°N 117°E.
            foreach (var shape in new[] { new[] { (0, 0), (1000, 0), (1000, 300), (0, 300) }, new[] { (0, 0), (600, 0), (200, 400) } })
            {
                var corners = shape.Select(c => new UTMPos(500000 + c.Item1, 4430000 + c.Item2, 50)).ToList();
                var setting = SurveyHelper.NewSetting();
                // An angle of 90 gives east-west lines, as the bearings checked below show.
                setting.Angle = 90;
                var region = new PlanRegion(null) { Nodes = corners.Select(c => c.ToLLA()).ToList(), Setting = setting };
                PrjAdmin.CurItem.Add(new[] { region });

                // The first camera at 100 m: 7952 px of 4.5 µm at 35 mm across less 80 % side
                // overlap, 5304 px along less 70 % forward overlap.
                Assert.Equal(7952 * 100 * 4.5e-3 / 35 * 0.2, setting.LineSpan, 3);
                Assert.Equal(5304 * 100 * 4.5e-3 / 35 * 0.3, setting.SnapSpan, 3);
                // East-west lines LineSpan apart over the whole height, flown back and forth,
                // each ending on the outline.
                var lines = region.Grid;
                // The rectangle needs ceil(300 / 20.448) = 15 lines and the triangle ceil(400 /
                // 20.448) = 20.
                Assert.Equal((int)Math.Ceiling(shape.Max(c => c.Item2) / setting.LineSpan), lines.Count);
                for (var i = 0; i < lines.Count; i++)
                {
                    // Even lines head east (π/2) and odd lines west (−π/2), so the task runs back
                    // and forth.
                    Assert.Equal(i % 2 == 0 ? Math.PI / 2 : -Math.PI / 2, lines[i].Bearing, 6);
                    if (i > 0) Assert.Equal(setting.LineSpan, Math.Abs(lines[i].P1.Y - lines[i - 1].P1.Y), 3);
                    foreach (var end in new[] { lines[i].P1, lines[i].P2 })
                        Assert.Contains(FenceGen.Mesh(corners), side => side.DistTo(end) < 1e-3);
                }

                var task = Assert.Single(region.Tasks);
                Assert.Equal(lines.Select(l => (l.P1, l.P2)), task.Lines.Select(l => (l.P1, l.P2)));
                var cmds = task.GetTaskCmds();
                Assert.IsType<CmdClimb>(cmds.First());
                Assert.IsType<CmdLand>(cmds.Last());
                // The task is expected to give at least two waypoints per line, between a climb
                // first and a landing last.
                Assert.True(cmds.Count(c => c.Action == CmdAction.WayPoint) >= 2 * lines.Count);
            }
        }

        [Fact]
        public void CutPiecesJoinTheProjectUnderTheNextFreeNamesWithTheirOutlineAndZone()
        {
            PrjAdmin.CurItem.Regions.Add(Square());
            var piece = new PlanRegion();
            piece.Points.AddRange(PrjAdmin.CurItem.Regions[0].Points.Take(3).Select(p => (PlanPoint)p.Clone()));

            // The second region is given its own list holding the piece's points.
            PrjAdmin.CurItem.Add(new[] { piece, new PlanRegion { Points = piece.Points.ToList() } });

            // New regions take the next free numbers after the existing region's name.
            Assert.Equal(new[] { "区域-1", "区域-2", "区域-3" }, PrjAdmin.CurItem.Regions.Select(r => r.Name).ToArray());
            Assert.Equal(new AbsPos(117.01, 40.00), piece.Nodes[1]);
            // The pieces lie at 117°E, inside UTM zone 50, and their boundary setting records that
            // zone.
            Assert.Equal(50, piece.Setting.Boundary.MidZone);
            Assert.Equal(new AbsPos(117.00, 40.01), PrjAdmin.CurItem.Regions[0].Point_NW);
        }

        [Fact]
        public void TheSplitMeshClosesItsOutlineAndTurnsAboutItsMiddle()
        {
            var corners = new[] { (0, 0), (100, 0), (100, 100), (0, 100) }.Select(c => new UTMPos(500000 + c.Item1, 4430000 + c.Item2, 50)).ToList();
            var mesh = FenceGen.Mesh(corners);
            // The mesh has one side per corner, and the last side closes back to the first corner.
            Assert.Equal(4, mesh.Count);
            Assert.Equal(corners[0], mesh[3].P2);

            var middle = FenceGen.toutmpos(mesh);
            // The middle of the 100 m square lies 50 m east and 50 m north of its first corner.
            Assert.Equal(500050, middle.X, 6);
            Assert.Equal(4430050, middle.Y, 6);
            // A quarter turn counter-clockwise takes each corner to the next one.
            var turned = corners[0].Rotate(middle, Math.PI / 2);
            Assert.Equal(corners[1].X, turned.X, 6);
            Assert.Equal(corners[1].Y, turned.Y, 6);
            // MoveAngle measures its angle from north, so 90 moves the point 10 m due east.
            Assert.Equal(corners[0].X + 10, corners[0].MoveAngle(90, 10).X, 6);
        }
    }
}
