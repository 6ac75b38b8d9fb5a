/*
 * Exercises the field model that chooses which object fields are read and written, and the static
 * ViewCtrller watch list. The watch list turns field ids into chart items through the
 * FieldAddEvent handler each test supplies. The last test joins them through Facade against a
 * simulated aircraft: it uploads a value, watches a field while repeated downloads feed its
 * series, then saves the settings. ViewCtrller and the fleet are static, so the tests that hook
 * handlers unhook them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Component.UAV;
using Component.UObj;
using HostShare;
using HostShare.UAV;
using UAVSim;
using Xunit;

namespace Insight.Tests
{
    public class InsightTests
    {
        /// <summary>
        /// Polls every 10 ms for up to the given seconds and asserts the condition a last time.
        /// </summary>
        private static void WaitFor(Func<bool> condition, int seconds = 5)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < until) Thread.Sleep(10);
            Assert.True(condition());
        }

        [Fact]
        public void TheLimitAndTheFilterRuleChooseTheFieldsReadAndWritten()
        {
            var admin = UObjAdmin.Create(UAVTYPE.RESERVE, false);
            // Objects whose type id no other object has, so their field ids are their own.
            var own = admin.Objs.GroupBy(o => o.TypeId).Where(g => g.Count() == 1).Select(g => g.Single()).ToList();
            // One read-only and one read-write object give the state and setting field ids.
            var state = own.First(o => o.Attri.Cfg == UAttri.CfgType.READ_ONLY).Fields.Select(f => f.Id).ToArray();
            var setting = own.First(o => o.Attri.Cfg == UAttri.CfgType.READ_WRITE).Fields.Select(f => f.Id).ToArray();
            Assert.Equal(admin.Fields.Count, admin.FieldIds.Length);

            // Limiting to both sets makes GetFieldIds(false, false) return exactly those ids; the
            // filter rule then narrows FieldIds to the read-write ones.
            admin.LimitFieldId(state.Concat(setting).ToArray(), null);
            Assert.Equal(state.Concat(setting).OrderBy(id => id), admin.GetFieldIds(false, false).OrderBy(id => id));
            admin.SetFilterRule(false, true);
            Assert.Equal(setting.OrderBy(id => id), admin.FieldIds.OrderBy(id => id));

            // Lat is found both ways: by name to id, then by id back to a field with that name.
            Assert.True(admin.GetFieldById(admin.GetFieldId("Lat"), out var lat));
            Assert.Equal("Lat", lat.Name);
        }

        [Fact]
        public void TheWatchListHoldsTheBuiltItemsUntilReplacedOrCleared()
        {
            // The handler builds the item for an id; returning null for 0 makes Add skip that id.
            ViewCtrller.FieldHandler build = id => id == 0 ? null : new WatchedItem { FieldId = id, FieldName = "F" + id };
            ViewCtrller.FieldAddEvent += build;
            try
            {
                ViewCtrller.Add(new List<uint> { 1, 0, 2 });
                Assert.Equal(new uint[] { 1, 2 }, ViewCtrller.WatchedIds);
                Assert.Equal(2u, ViewCtrller.Find("F2").FieldId);
                // A second Add replaces the watched list rather than adding to it.
                ViewCtrller.Add(new List<uint> { 3 });
                Assert.Equal(new uint[] { 3 }, ViewCtrller.WatchedIds);
                ViewCtrller.Clear();
                Assert.Empty(ViewCtrller.WatchedItems);
            }
            finally
            {
                ViewCtrller.FieldAddEvent -= build;
            }
        }

        [Fact]
        public void WatchedScalesAndOffsetsAreSavedAndLoadedByFieldId()
        {
            // The chart names an item by its field and that field's value at the time it is watched.
            var admin = UObjAdmin.Create(UAVTYPE.RESERVE, false);
            var lng = admin.GetFieldId("Lng");
            var lat = admin.GetFieldId("Lat");
            ViewCtrller.FieldHandler build = id => new WatchedItem { FieldId = id, FieldName = admin.FieldId2Str(id) };
            ViewCtrller.FieldAddEvent += build;
            var file = Path.GetTempFileName();
            try
            {
                admin.SetValue(lng, 1201111111);
                ViewCtrller.Add(new List<uint> { lng, lat });
                // Scale 0.5 and offset -3 are set on Lng only before saving.
                ViewCtrller.Set(admin.FieldId2Str(lng), 0.5, -3);
                ViewCtrller.SaveSetting(file);
                ViewCtrller.Clear();

                // A later run: the value has changed, so the field watched again has another name.
                admin.SetValue(lng, 1209999999);
                ViewCtrller.Add(new List<uint> { lng });
                // Lng's saved scale and offset are found by id even though its name has changed.
                // Lat's saved entry adds no item, so the list holds only Lng.
                ViewCtrller.LoadSetting(file);
                Assert.Equal(0.5, ViewCtrller.Find(lng).Scale);
                Assert.Equal(-3, ViewCtrller.Find(lng).Offset);
                Assert.Single(ViewCtrller.WatchedItems);

                File.WriteAllText(file, "not xml");
                // A file that is not XML makes LoadSetting throw.
                Assert.ThrowsAny<System.Xml.XmlException>(() => ViewCtrller.LoadSetting(file));
            }
            finally
            {
                ViewCtrller.FieldAddEvent -= build;
                ViewCtrller.Clear();
                File.Delete(file);
            }
        }

        [Fact]
        public void TheGridsFieldsGoUpAndAreWatchedIntoTheirSeriesThroughTheFacade()
        {
            var done = new List<TransactBase>();
            TransactBase.TransactMsgHandler handler = trans => { lock (done) done.Add(trans); };
            // Each successful read transaction pushes the current values into the watched items'
            // series.
            TransactBase.TransactMsgHandler chart = t => { if (t is TransactReadField && t.TransactSucc) ViewCtrller.UpdateUObj(Facade.UObjAdmin, DateTime.Now); };
            using (var aircraft = new Aircraft())
            {
                HostConfig.Config.UAVs.Clear();
                HostConfig.Config.UAVs.Add(new UAVConfig { Name = "U1", Type = UAVTYPE.RESERVE, ConnName = $"13;127.0.0.1;{aircraft.Port};127.0.0.1;0;" });
                UAVAdmin.Init();
                Facade.TransactMsg += handler;
                try
                {
                    var item = UAVAdmin.CurUav;
                    item.BeginConnect();
                    WaitFor(() => item.Property<UavOperState>("UavOperState").Value == UavOperState.Connected);
                    var admin = Facade.UObjAdmin;
                    var lat = UObjAdmin.FieldId(admin.GetUObj<UObjCamState>(), "Lat");
                    var kp = UObjAdmin.FieldId(admin.GetUObj<UObjPIDSetting>(), "Kp");
                    // Only Lat and Kp take part in the upload and the watch.
                    admin.LimitFieldId(new[] { lat, kp }, null);

                    admin.SetValue(lat, 123.0);
                    // Upload sends the value set locally; one transaction completes and the
                    // aircraft holds 123.
                    Facade.Upload();
                    WaitFor(() => done.Count == 1);
                    Assert.True(done[0].TransactSucc);
                    Assert.Equal(123, aircraft.Objects.GetValue(lat));

                    // The chart builds the item and the panel hears of it; the panel's Set gives
                    // it the scale and offset the chart's next points use.
                    ViewCtrller.FieldHandler build = id => new WatchedItem
                    {
                        FieldId = id, FieldName = admin.FieldId2Str(id),
                        Data = new SciChart.Charting.Model.DataSeries.XyDataSeries<DateTime, double>()
                    };
                    var listed = new List<WatchedItem>();
                    ViewCtrller.FieldAddEvent += build;
                    ViewCtrller.FieldAddedEvent += listed.Add;
                    // Adding Lat calls the build handler for its item and then FieldAddedEvent
                    // with it; the item's data series is kept for the checks below.
                    var series = ViewCtrller.Add(lat).Data;
                    ViewCtrller.FieldAddEvent -= build;
                    ViewCtrller.FieldAddedEvent -= listed.Add;
                    Assert.Equal(new[] { admin.FieldId2Str(lat) }, listed.Select(i => i.FieldName));
                    Assert.Equal(2, ViewCtrller.Set(admin.FieldId2Str(lat), 2, 1).Scale);

                    // Watching downloads again and again until it stops; as the chart joins them,
                    // each download adds a point to the watched field's series.
                    Facade.TransactMsg += chart;
                    aircraft.Objects.SetValue(lat, 456.0);
                    aircraft.Objects.SetValue(kp, 0.25);
                    Assert.Same(Status.Success, Facade.RunWatch());
                    // Waits for at least three transactions, the upload and two more, and for the
                    // aircraft's new Lat value to be seen locally.
                    WaitFor(() => done.Count >= 3 && 456.Equals(admin.GetValue(lat)));
                    Assert.Same(Status.Success, Facade.StopWatch());
                    WaitFor(() => !item.IsTransacting());
                    var count = done.Count;
                    Thread.Sleep(1500);
                    // No transaction finishes in the 1.5 s after StopWatch, so watching has ended.
                    Assert.Equal(count, done.Count);
                    // Each point is 456 times scale 2 plus offset 1, that is 913. The upload adds
                    // no point, so there are at most count - 1 points.
                    Assert.InRange(series.YValues.Count, 2, count - 1);
                    Assert.All(series.YValues, v => Assert.Equal(913, v));

                    // 保存 keeps the downloaded settings in a file that loads back.
                    var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
                    // The saved file loads back into a separate UObjAdmin that holds Kp's
                    // downloaded 0.25.
                    admin.SaveSetting(file);
                    Assert.Equal(0.25f, UObjAdmin.LoadSetting(file).GetValue(kp));
                    File.Delete(file);
                }
                finally
                {
                    Facade.TransactMsg -= handler;
                    Facade.TransactMsg -= chart;
                    // StopWatch is called again here so that a watch left running by a failed
                    // assertion ends too.
                    Facade.StopWatch();
                    ViewCtrller.Clear();
                    // Tears down the fleet built for this test.
                    UAVAdmin.DeInit(false);
                }
            }
        }
    }
}
