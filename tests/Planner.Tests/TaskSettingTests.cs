using System;
using System.Data;
using System.IO;
using System.Linq;
using Component.Share;
using Xunit;

namespace Planner.Tests
{
    public class TaskSettingTests : Fixture
    {
        // The first multi-rotor camera: 4.5 µm pixels at 35 mm, so 1.2857e-4 m of ground per pixel
        // for each metre of height.
        private const double CameraParam = 4.5 / 1000 / 35;

        [Fact]
        public void DesignHeightResolutionAndStripesFollowTheSettings()
        {
            var task = Task();
            var set = task.Setting.TaskSet;
            var view = new TaskSettingView(task);

            // A resolution of its own: 0.05 m / 1.2857e-4 gives 388 m, for all three heights.
            set.UseResolution = true;
            view.Focal = 35;
            view.Px = 35.8;
            view.Resolution = 0.05f;
            Assert.Equal(388, view.Alt);
            Assert.Equal(388, task.Setting.Alt);
            Assert.Equal(388, set.MaxAltitude);
            Assert.Equal(388, set.MinAltitude);
            // Base angle at 70 % forward overlap: 2·atan(35.8/35·0.3/2) = 17.45°.
            Assert.Equal(17.45, set.AngleC, 2);

            // Otherwise the resolution comes from the scale (1:1000 asks for 0.1 m), and the
            // height follows it at once.
            set.UseResolution = false;
            view.Scale = 1000;
            Assert.Equal(0.1f, view.Resolution);
            Assert.Equal(777, view.Alt);

            // Map precision 0.001 holds the camera's 1.2857e-4 eight times: 8 stripes of voyage,
            // 4 lines; a stripe count of its own is kept.
            view.VoyageRate = 0.001f;
            Assert.Equal(8, set.VoyageStripe);
            Assert.Equal(4, view.StripeCount);
            set.UseStripeNum = true;
            task.Setting.StripeCount = 6;
            view.VoyageRate = 0.002f;
            Assert.Equal(16, set.VoyageStripe);
            Assert.Equal(6, view.StripeCount);
        }

        [Fact]
        public void AChangeRebuildsTheRouteAndUndoPutsItBack()
        {
            var task = Task();
            var view = new TaskSettingView(task);
            Assert.True(task.TaskLines.All(l => l.Alt == 100));
            var before = HistoryHelper.Count;

            // Unchecked (the form has not validated the values yet) the route is rebuilt anyway,
            // but no history is kept.
            view.Scale = 1000;
            view.Angle = 10;
            view.StripeCount = 3;
            Assert.True(task.TaskLines.All(l => l.Alt == 777));
            Assert.Equal(before, HistoryHelper.Count);

            // Validated by the form: a switch is undone by switching it back.
            Assert.Null(view[nameof(view.IsTieLine)]);
            view.IsTieLine = true;
            Assert.True(HistoryHelper.Undo());
            Assert.False(view.IsTieLine);
            Assert.Equal(before, HistoryHelper.Count);

            // Other changes keep the settings the task had when the form opened: undo brings
            // back the 100 m route.
            view.StripeCount = 5;
            Assert.Equal(before + 1, HistoryHelper.Count);
            Assert.True(view.Cmd.CanExecute(null));
            view.Cmd.Execute(null);
            Assert.Equal(100, view.Alt);
            Assert.True(task.TaskLines.All(l => l.Alt == 100));
            Assert.Equal(before, HistoryHelper.Count);
        }

        [Fact]
        public void AProjectWhoseTaskFormWasUsedSavesAndLoadsBack()
        {
            var task = Task();
            var view = new TaskSettingView(task);
            view.Scale = 1000;
            view.Angle = 10;
            task.Setting.Save();

            var back = new Component.Survey.PrjItem(new DirectoryInfo("tmp/工程"), true).Regions[0];
            Assert.Equal(777, back.Setting.Alt);
            Assert.Equal(10, back.Setting.Angle);
            Assert.Equal(Component.Survey.UAVBootType.Unset, back.Setting.TaskSet.BootType);
            Assert.Equal(task.Lines, back.Tasks[0].Lines);
        }

        [Fact]
        public void AJoinedAreaIsRecordedWithItsOutline()
        {
            var task = Task("区域'2");
            task.Setting.OtherSet.HadCombine = true;
            var view = new TaskSettingView(task);
            view.Scale = 1000;
            view.Angle = 10;
            Assert.Null(view[nameof(view.IsCornerLine)]);
            var before = Convert.ToInt64(DBHelper.ExecuteScalar("select count(*) from CombinePlanTask"));
            view.IsCornerLine = true;
            var row = DBHelper.Query("select * from CombinePlanTask order by Id desc").Rows[0];
            Assert.Equal(before + 1, Convert.ToInt64(DBHelper.ExecuteScalar("select count(*) from CombinePlanTask")));
            Assert.Equal(task.Parent.UUID, row["Area"]);
            Assert.Equal("T", row["Tasks"]);
            Assert.Equal(4, row["Outline"].ToString().Split(';').Length);
        }

        [Fact]
        public void LineInfoListsEachLineAtTheAircraftsSpeedAndTheKmlHoldsTheRoute()
        {
            var task = Task(count: 2);
            var view = new TaskSettingView(task);
            var info = view.LineInfo;
            Assert.Equal(3, info.Rows.Count);
            var first = info.Rows[0];
            Assert.Equal("1", first["序号"]);
            // The multi-rotor flies 8 m/s.
            Assert.Equal(Math.Round((double)first["长度(m)"] / 8, 1), (double)first["时间(s)"], 1);
            Assert.Equal("合计", info.Rows[2]["序号"]);
            Assert.Equal((double)info.Rows[0]["长度(m)"] + (double)info.Rows[1]["长度(m)"], (double)info.Rows[2]["长度(m)"], 1);

            var start = task.StartPos;
            view.ExportKml(start);
            var kml = File.ReadAllText(Path.Combine(PathHelper.TempGpsFolder, task.Number + ".kml"));
            Assert.Contains($"{start.Lat}, {start.Lng}, {start.Alt}", kml);
            Assert.Contains($"count:{task.Poses.Sum(p => p.Count)}, task:1", kml);
        }

        [Fact]
        public void TheAircraftTheSelectorChoosesIsTheOneThePlanFlies()
        {
            var task = Task(count: 2);
            Assert.Equal("MULTIROTOR", task.Setting.UavMode);
            // The task form hands the selector the airframe chosen in its list; the selector offers
            // the aircraft of that airframe and keeps the chosen one's id.
            task.Setting.UavMode = "FIXEDWING";
            var offered = NormalThings.UavManager.GetAllUavInfo().Rows.Cast<DataRow>()
                .Single(r => r["UAVTYPE"].ToString() == task.Setting.UavMode);
            task.Setting.DefUavId = offered["UAVID"].ToString();
            var first = new TaskSettingView(task).LineInfo.Rows[0];
            Assert.Equal(Math.Round((double)first["长度(m)"] / (double)offered["Speed"], 1), (double)first["时间(s)"], 1);
        }
    }
}
