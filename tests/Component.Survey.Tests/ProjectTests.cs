/*
 * Drives the static PrjAdmin list and PrjItem inside a temporary working folder. Each test gets a
 * new folder under the system temp path holding the init tables the code reads, makes it the
 * current directory, and removes it afterwards. The current directory and PrjAdmin's static state
 * belong to the whole process, so the assembly attribute turns off parallel test runs. The first
 * test covers listing, creating, finding, selecting and deleting projects, and the events these
 * raise. The second builds a project of regions, stripes, free lines and a combination, then saves
 * it, reads it back and renames its folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Component.Survey.Tests
{
    /// <summary>
    /// Projects live under ExchangeConstant.TMP and the parameter tables under init/, both
    /// relative to the working folder, so each test works in a folder of its own.
    /// </summary>
    public class ProjectTests : IDisposable
    {
        readonly string _old = Environment.CurrentDirectory;
        /// <summary>
        /// A Guid in the folder name keeps each test's folder apart from any other run.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "SurveyTests" + Guid.NewGuid().ToString("N"));

        public ProjectTests()
        {
            // Creating the table folder also creates _dir itself, which must exist before it can
            // become the current directory.
            Directory.CreateDirectory(Path.Combine(_dir, "init", "参数设置"));
            Environment.CurrentDirectory = _dir;
        }

        public void Dispose()
        {
            // Switching back first means the process is no longer using _dir when it is deleted
            // recursively.
            Environment.CurrentDirectory = _old;
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void ProjectListLoadsCreatesAddsFindsAndDeletes()
        {
            File.WriteAllText("init/参数设置/相机号设置.csv", "相机号,相机名称\n1,A7R\n");
            // The aircraft table holds only its header row, and loading it is still expected to
            // work.
            File.WriteAllText("init/参数设置/无人机参数设置.csv", "机型,播撒类型,航线精度\n");
            Directory.CreateDirectory("tmp/旧工程");
            File.WriteAllText("tmp/旧工程/旧工程.shot.csv", "");
            Directory.CreateDirectory("tmp/杂项");

            var events = new List<string>();
            PrjAdmin.AddEvent += i => events.Add("add " + i.Name);
            PrjAdmin.DelEvent += i => events.Add("del " + i.Name);
            PrjAdmin.SelEvent += i => events.Add("sel " + i.Name);

            // Only folders holding a shot file are projects; Items hands out copies.
            var items = PrjAdmin.Items;
            Assert.Equal("旧工程", Assert.Single(items).Name);
            Assert.NotSame(PrjAdmin.Find("旧工程"), items[0]);
            Assert.Equal("A7R", PrjAdmin.DtCameraSetting.Rows[0]["相机名称"]);

            var created = PrjAdmin.Create("新工程");
            // Create registers the new project at once, so Find returns that same object, and
            // marks it with flag_save.
            Assert.True(created.flag_save);
            Assert.Same(created, PrjAdmin.Find("新工程"));
            PrjAdmin.Add(new PrjItem("工程A"));
            // Add writes tmp/<name>/<name>.prj straight away.
            Assert.True(File.Exists("tmp/工程A/工程A.prj"));
            // The names are sorted before comparing, so the check does not depend on the order
            // Query returns them in.
            Assert.Equal(new[] { "工程A", "旧工程" }, PrjAdmin.Query("工程").Select(p => p.Name).OrderBy(n => n).ToArray());

            var a = PrjAdmin.Find("工程A");
            PrjAdmin.CurItem = a;
            // Reloading the current item gives back the same object and writes its shot file.
            Assert.Same(a, PrjAdmin.Reload(a));
            Assert.True(File.Exists("tmp/工程A/工程A.shot.csv"));
            PrjAdmin.Delete(a);
            Assert.False(Directory.Exists("tmp/工程A"));
            Assert.Null(PrjAdmin.Find("工程A"));
            // The expected events are two adds, the sel raised by setting CurItem, and the del.
            // Reload raises no event.
            Assert.Equal(new[] { "add 新工程", "add 工程A", "sel 工程A", "del 工程A" }, events.ToArray());

            // Events without subscribers are skipped; an empty survey name hides the list.
            PrjAdmin.SelectSurvey("");
            Assert.Null(PrjAdmin.Items);
            PrjAdmin.PrjItemReload(a);
            PrjAdmin.SelectSurvey("测区1");
            // Once a survey name is given again, two items are listed.
            Assert.Equal(2, PrjAdmin.Items.Length);

            // A project that was created but never written leaves the list all the same.
            PrjAdmin.Delete(created);
            Assert.Null(PrjAdmin.Find("新工程"));
        }

        [Fact]
        public void ProjectFindsCombinesSavesAndRenames()
        {
            // Rectangle's task already has r1 as its parent. Adding the task to r1.Tasks is what
            // lets Save write its lines and lets the read-back find two of them.
            var task = PlanTaskTests.Rectangle(2);
            var r1 = (PlanRegion)task.Parent;
            r1.Tasks.Add(task);
            var r2 = new PlanRegion("区域-2");
            var s1 = new PlanStripe("航带-1");
            var f1 = new PlanFreeLine("航线-1");
            var c1 = new PlanCombine("组合-1") { Regions = new List<PlanRegion> { r1 }, FreeLines = new List<PlanFreeLine> { f1 } };
            var item = new PrjItem("P") { Regions = new List<PlanRegion> { r1, r2 }, Stripes = new List<PlanStripe> { s1 }, FreeLines = new List<PlanFreeLine> { f1 }, Combine = new List<PlanCombine> { c1 } };
            // Init links each plan back to the item, as r2.Task shows below.
            item.Init();

            Assert.Same(item, r2.Task);
            Assert.Same(r2, item.FindRegion("区域-2"));
            Assert.Same(s1, item.FindStripe("航带-1"));
            Assert.Same(f1, item.FindFreeLine("航线-1"));
            Assert.Same(r1, item.FindTask(r1.UUID));
            Assert.True(item.IsCombineTask(r1));
            Assert.False(item.IsCombineTask(s1));
            Assert.Same(c1, Assert.Single(item.FindCombine(f1)));
            // The combination's tasks come back with its regions before its free lines.
            Assert.Equal(new PlanTask[] { r1, f1 }, item.GetCombineTask(c1));

            item.Save();
            Assert.Equal(1 + 2 * 3, File.ReadAllLines("tmp/P/P.shot.csv").Length);
            // Passing true to this constructor opens the project, as the opened flag shows.
            var back = new PrjItem(new DirectoryInfo("tmp/P"), true);
            Assert.True(back.opened);
            Assert.Equal(new[] { "区域-1", "区域-2" }, back.Regions.Select(r => r.Name).ToArray());
            Assert.Equal("组合-1", back.Combine[0].Name);
            Assert.Equal(2, back.Regions[0].Tasks[0].Lines.Length);
            Assert.Same(back, back.Stripes[0].Task);

            item.Name = "Q";
            // Rename takes the old name and moves tmp/P to tmp/Q, .prj file included.
            Assert.True(item.Rename("P", out _));
            Assert.False(Directory.Exists("tmp/P"));
            Assert.True(File.Exists("tmp/Q/Q.prj"));
            // An existing tmp/R blocks the rename, so Rename returns false with a message that
            // names R.
            Directory.CreateDirectory("tmp/R");
            item.Name = "R";
            Assert.False(item.Rename("Q", out var msg));
            Assert.Contains("R", msg);
        }
    }
}
