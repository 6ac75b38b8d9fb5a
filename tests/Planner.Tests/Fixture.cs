using System;
using System.IO;
using System.Linq;
using Component.GIS;
using Component.Survey;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Planner.Tests
{
    /// <summary>
    /// Projects live under tmp/ and the survey tables under init/, relative to the working folder,
    /// so each test class works in a folder of its own with an empty project opened.
    /// </summary>
    public abstract class Fixture : IDisposable
    {
        private readonly string _old = Environment.CurrentDirectory;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "PlannerTests" + Guid.NewGuid().ToString("N"));

        protected Fixture()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "init", "参数设置"));
            Environment.CurrentDirectory = _dir;
            File.WriteAllText("init/参数设置/相机号设置.csv", "相机号,相机名称\n");
            File.WriteAllText("init/参数设置/无人机参数设置.csv", "机型,播撒类型,航线精度\n");
            PrjAdmin.CurItem = new PrjItem("工程") { Regions = new System.Collections.Generic.List<PlanRegion>() };
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _old;
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// An area of the open project with one task of count east-west lines, 1000 m long and
        /// 100 m apart, near 40°N 117°E; a multi-rotor at 100 m with its first camera.
        /// </summary>
        protected static PlanTask Task(string area = "区域-1", int count = 4, double east = 500000)
        {
            var setting = new PlanSetting { LineSpan = 100, SnapSpan = 300, StartSpacing = 40, StopSpacing = 60, Margin = 5, Boundary = new Boundary { MidZone = 50 } };
            setting.SetDefault4Mc();
            var region = new PlanRegion(area) { Setting = setting };
            var lines = Enumerable.Range(0, count).Select(i =>
            {
                double y = 4430000 + 100 * i, a = east, b = east + 1000;
                return i % 2 == 0 ? new Linelatlng(new UTMPos(a, y, 50), new UTMPos(b, y, 50)) : new Linelatlng(new UTMPos(b, y, 50), new UTMPos(a, y, 50));
            }).ToList();
            var task = new PlanTask("T", region, lines);
            region.Tasks.Add(task);
            region.Nodes = new[] { (a: east, b: 4430000.0), (a: east + 1000, b: 4430000.0), (a: east + 1000, b: 4430000.0 + 100 * (count - 1)) }
                .Select(c => new UTMPos(c.a, c.b, 50).ToLLA()).ToList();
            task.AdjustLine(lines);
            PrjAdmin.CurItem.Regions.Add(region);
            return task;
        }
    }
}
