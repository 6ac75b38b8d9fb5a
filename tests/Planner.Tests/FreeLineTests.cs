/*
 * Exercises FreeLineEdit on a free line built from two points. EditSpecialCases must put a point
 * beyond either end in place as the new end node and renumber the line's points.
 * HasRepeatedPositions must flag table rows that share a longitude and latitude.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Component.GIS;
using Component.Survey;
using Xunit;

namespace Planner.Tests
{
    public class FreeLineTests
    {
        /// <summary> A free line drawn eastward, rising a little to the north. </summary>
        private static PlanFreeLine Line() => FreeLineEdit.FromPath(new List<AbsPos> { new AbsPos(117.00, 40.000, 100), new AbsPos(117.01, 40.001, 100) });

        [Fact]
        public void APointBeyondTheLineBecomesTheEndNodeOnItsSide()
        {
            var fl = Line();
            Assert.True(fl.IsNorthSouthDirection);
            // With both flags true, the first node is the southern end and the end node the
            // northern one.
            Assert.True(fl.IsIncrement);

            // South of both ends: the first node, the southern one, gives way.
            var south = new AbsPos(117.005, 39.99);
            FreeLineEdit.EditSpecialCases(fl, 0, south, true);
            Assert.Same(south, fl.FirstNode);
            Assert.Same(south, fl.NavPoints[0].Prev);
            // The new point takes the next serial number, 3, and moves to the front.
            Assert.Equal(new[] { 3, 1, 2 }, fl.FreePoints.Select(p => p.Sn).ToArray());
            // The new node starts with a width need of 0.
            Assert.Equal(0, fl.NeedWide[south]);

            // North of both: appended as the end node.
            var north = new AbsPos(117.005, 40.02);
            FreeLineEdit.EditSpecialCases(fl, 0, north, null);
            Assert.Same(north, fl.EndNode);
            // There are now four nodes: the new south end, the two original points, and the new
            // north end.
            Assert.Equal(new[] { south, fl.FreeNodes[1], fl.FreeNodes[2], north }, fl.FreeNodes);
            Assert.Equal(2, fl.Attachs.Count);
            // One point cannot form a line, so FromPath returns null.
            Assert.Null(FreeLineEdit.FromPath(new List<AbsPos> { new AbsPos(117, 40) }));
        }

        [Fact]
        public void RowsAtTheSamePlaceCollapseSoTheEditorRefusesThem()
        {
            var table = new DataTable();
            table.Columns.Add("经度", typeof(double));
            table.Columns.Add("纬度", typeof(double));
            table.Columns.Add("高度", typeof(string));
            table.Rows.Add(117.0, 40.0, "100");
            table.Rows.Add(117.1, 40.1, "120.5");
            table.Rows.Add(117.0, 40.0, "90");

            // The first and third rows share a position although their heights differ; only
            // longitude and latitude are compared.
            Assert.True(FreeLineEdit.HasRepeatedPositions(table));
            table.Rows.RemoveAt(2);
            Assert.False(FreeLineEdit.HasRepeatedPositions(table));
        }
    }
}
