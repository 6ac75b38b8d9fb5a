/*
 * Tests route planning on areas made by the Fixture's Task helper. They cover the take-off presets
 * taken from a task's outer line ends, route sets kept in Welkin.PlanDb and saved back into
 * PrjAdmin.CurItem, joining of area rectangles, task-name checks, route-set name characters, and
 * moving selected tasks within a list. Several tests look areas up by their index in
 * PrjAdmin.CurItem.Regions, so the order of the Task calls in a test matters.
 */
using System.IO;
using System.Linq;
using Component.GIS;
using Component.Survey;
using Xunit;

namespace Planner.Tests
{
    public class RouteTests : Fixture
    {
        [Fact]
        public void TakeOffPresetsAreTheRoutesOuterLineEnds()
        {
            var task = Task();
            // Gathers every start and end point of the task's lines, so the extremes taken below
            // are the outer corners of the whole route.
            var ends = task.TaskLines.SelectMany(l => new[] { l.StartPos, l.EndPos }).ToList();
            var b = new TaskRoutes(task).shape.GetBoundaryPoints();
            // Preset A must sit at the northernmost line end, B at the southernmost, C at the
            // westernmost and D at the easternmost.
            Assert.Equal(ends.Max(p => p.Lat), b.StartPosA.Lat);
            Assert.Equal(ends.Min(p => p.Lat), b.StartPosB.Lat);
            Assert.Equal(ends.Min(p => p.Lng), b.StartPosC.Lng);
            Assert.Equal(ends.Max(p => p.Lng), b.StartPosD.Lng);
            // Each a point of its own, so moving the take-off point leaves the route alone.
            b.StartPosA.Lat += 1;
            // A TaskRoutes rebuilt from the same task must still report the unchanged latitude.
            Assert.Equal(ends.Max(p => p.Lat), new TaskRoutes(task).shape.GetBoundaryPoints().StartPosA.Lat);
        }

        [Fact]
        public void RouteSetsAreKeptInTheProjectWithTheAreasTheyName()
        {
            Task("区域-1");
            // The first area spans x 500000 to 501000 (see the join test), so starting this one at
            // 502000 leaves a 1000 m gap between them.
            Task("区域-2", east: 502000);
            // The two route sets are given no Ids before the database is read.
            PrjAdmin.CurItem.Combine = new[] { new PlanCombine("A"), new PlanCombine("B") }.ToList();
            var db = Welkin.PlanDb;

            // Sets stored without Ids are numbered as they load.
            Assert.Equal(new[] { 0, 1 }, db.PlanCombine.Keys.OrderBy(k => k).ToArray());
            // Areas are keyed by name, in the order they were created.
            Assert.Equal(new[] { "区域-1", "区域-2" }, db.TaskGroup.Keys.ToArray());

            // The third name matches no area in the project.
            db.PlanCombine[1].GroupIds = new[] { "区域-2", "区域-1", "无此区域" };
            db.Save();
            // In flight order; a name the project lacks is left out.
            var saved = PrjAdmin.CurItem.Combine[1];
            // Save writes the set back with its areas in the order listed, and drops the unknown
            // name.
            Assert.Equal(new[] { "区域-2", "区域-1" }, saved.Regions.Select(r => r.Name).ToArray());
            // Saving also writes the project file under tmp/工程.
            Assert.True(File.Exists("tmp/工程/工程.prj"));
            // Only set B names 区域-2, so exactly one set is found for it.
            Assert.Single(PrjAdmin.CurItem.FindCombine(PrjAdmin.CurItem.Regions[1]));
        }

        [Fact]
        public void AreasJoinOnlyWhenTheirRectanglesMeet()
        {
            var a = Task("区域-1").Parent.Nodes;
            var touching = Task("区域-2", east: 501000).Parent.Nodes;
            var apart = Task("区域-3", east: 510000).Parent.Nodes;

            // With 50 as the third argument, the area touching at x 501000 merges with the first.
            // The result is one four-corner rectangle from 500000 to 502000 that keeps the 300 m
            // height.
            var joined = GeoHelper.JoinRectToRect(a, touching, 50).Select(p => p.GetUTMPos()).ToList();
            Assert.Equal(4, joined.Count);
            Assert.Equal(500000, joined.Min(p => p.X), 3);
            Assert.Equal(502000, joined.Max(p => p.X), 3);
            Assert.Equal(300, joined.Max(p => p.Y) - joined.Min(p => p.Y), 3);
            // An area starting at 510000 lies 9000 m from the first one's edge at 501000, so
            // nothing is joined and null comes back.
            Assert.Null(GeoHelper.JoinRectToRect(a, apart, 0));
        }

        [Fact]
        public void TaskNamesMustBeGivenAndUnique()
        {
            Task("区域-1");
            // A single area with a named task passes and leaves msg unused by the asserts.
            Assert.True(SurveyHelper.CheckTaskName(out var msg));
            // Calling Task("区域-1") again adds a second area of the same name, and a task with an
            // empty name is added to that area.
            Task("区域-1").Parent.Tasks.Add(new PlanTask("", (PlanRegion)PrjAdmin.CurItem.Regions[1], new Linelatlng[0]));
            Assert.False(SurveyHelper.CheckTaskName(out msg));
            // Both faults are reported in one message, one per line, with the duplicate area name
            // first.
            Assert.Equal("区域名称重复: 区域-1\n区域-1 的任务名称不能为空", msg);
        }

        [Fact]
        public void RouteSetNamesTakeOnlyLettersDigitsAndUnderscores()
        {
            // IsNameChar is given one-character strings.
            Assert.True(new[] { "a", "Z", "7", "_" }.All(CombineRule.IsNameChar));
            Assert.False(new[] { "-", " ", "区" }.Any(CombineRule.IsNameChar));
        }

        [Fact]
        public void SelectedTasksMovedToTheTopOrBottomKeepTheirOrder()
        {
            var region = new PlanRegion("区域-1");
            var t = Enumerable.Range(0, 4).Select(i => new PlanTask(i.ToString(), region, new Linelatlng[0])).ToArray();
            var items = new System.Collections.ArrayList(t);

            // The moved tasks end up as t2 then t3, so they keep their order in the list rather
            // than the order in which they were passed.
            CombineRule.MoveTop(items, new[] { t[3], t[2] });
            Assert.Equal(new[] { t[2], t[3], t[0], t[1] }, items.Cast<PlanTask>());
            // Moving the same two tasks to the bottom restores 0, 1, 2, 3.
            CombineRule.MoveBottom(items, new[] { t[3], t[2] });
            Assert.Equal(t, items.Cast<PlanTask>());
        }
    }
}
