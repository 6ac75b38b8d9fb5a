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
            var crossings = (from line in box.ToLines() from l in region.ToLines() let cl = l.Intersection(line) where cl.HasValue select cl.Value).ToList();
            region.IntersectionList = (from c in crossings from l in region.ToLines() where l.Intersect(c) orderby l.P1.DistanceSqrt(c.P1) select c).ToList();

            var cut = Assert.Single(region.IntersectionList.BuildPair(2));
            Assert.Equal(40.00, cut.P1.X, 9);
            Assert.Equal(40.01, cut.P2.X, 9);
            Assert.Equal(117.005, cut.P1.Y, 9);
            Assert.Equal(117.005, cut.P2.Y, 9);
            // Parallel sides do not cross; an odd crossing is left unpaired.
            Assert.Null(region.ToLines()[0].Intersection(region.ToLines()[2]));
            Assert.Empty(region.IntersectionList.Take(1).ToList().BuildPair(2));
        }

        [Fact]
        public void CutPiecesJoinTheProjectUnderTheNextFreeNamesWithTheirOutlineAndZone()
        {
            PrjAdmin.CurItem.Regions.Add(Square());
            var piece = new PlanRegion();
            piece.Points.AddRange(PrjAdmin.CurItem.Regions[0].Points.Take(3).Select(p => (PlanPoint)p.Clone()));

            PrjAdmin.CurItem.Add(new[] { piece, new PlanRegion { Points = piece.Points.ToList() } });

            Assert.Equal(new[] { "区域-1", "区域-2", "区域-3" }, PrjAdmin.CurItem.Regions.Select(r => r.Name).ToArray());
            Assert.Equal(new AbsPos(117.01, 40.00), piece.Nodes[1]);
            Assert.Equal(50, piece.Setting.Boundary.MidZone);
            Assert.Equal(new AbsPos(117.00, 40.01), PrjAdmin.CurItem.Regions[0].Point_NW);
        }

        [Fact]
        public void TheSplitMeshClosesItsOutlineAndTurnsAboutItsMiddle()
        {
            var corners = new[] { (0, 0), (100, 0), (100, 100), (0, 100) }.Select(c => new UTMPos(500000 + c.Item1, 4430000 + c.Item2, 50)).ToList();
            var mesh = FenceGen.Mesh(corners);
            Assert.Equal(4, mesh.Count);
            Assert.Equal(corners[0], mesh[3].P2);

            var middle = FenceGen.toutmpos(mesh);
            Assert.Equal(500050, middle.X, 6);
            Assert.Equal(4430050, middle.Y, 6);
            // A quarter turn counter-clockwise takes each corner to the next one.
            var turned = corners[0].Rotate(middle, Math.PI / 2);
            Assert.Equal(corners[1].X, turned.X, 6);
            Assert.Equal(corners[1].Y, turned.Y, 6);
            Assert.Equal(corners[0].X + 10, corners[0].MoveAngle(90, 10).X, 6);
        }
    }
}
