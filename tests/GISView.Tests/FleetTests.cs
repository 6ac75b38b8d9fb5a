/*
 * Connects an Aircraft to the process-wide fleet and checks what the fleet's commands make it do
 * and what it reports back. ConnectFleet rewrites the shared HostConfig to a single UAV named U1
 * aimed at the aircraft's port, initialises UAVAdmin and blocks until the current item connects.
 * Each test then sends commands through the transaction pool, UAVUtil or UplinkMsgBuilder and
 * polls the aircraft with WaitFor. UAVAdmin and HostConfig are static, so Dispose tears the fleet
 * down after every test, and WizardTests reuses these helpers in the same collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Component.UAV;
using Component.UObj;
using GMap.NET;
using HostShare;
using HostShare.UAV;
using UAVSim;
using Xunit;

namespace GISView.Tests
{
    /// <summary>
    /// The map panel's commands to the selected aircraft of the fleet (the stand-in aircraft):
    /// takeoff and wait, fence upload and delete. The fleet is one per process, so these run one
    /// after another.
    /// </summary>
    [Collection("Fleet")]
    public class FleetTests : IDisposable
    {
        /// <summary>
        /// xUnit calls this after each test, so no UAV or connection from one test survives into
        /// the next ConnectFleet.
        /// </summary>
        public void Dispose() => UAVAdmin.DeInit(false);

        /// <summary>
        /// Polls every 10 ms for up to five seconds, then asserts the condition once more, so a
        /// timeout fails the test instead of letting it run on with the condition unmet.
        /// </summary>
        internal static void WaitFor(Func<bool> condition)
        {
            var until = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < until) Thread.Sleep(10);
            Assert.True(condition());
        }

        /// <summary>
        /// Replaces the configured UAV list with one entry, U1, whose connection string carries the
        /// aircraft's port in its third field, so UAVAdmin.Init builds the fleet from that entry
        /// alone; returns only once that item reports IsConnected.
        /// </summary>
        internal static UAVItem ConnectFleet(Aircraft aircraft, UAVTYPE type = UAVTYPE.RESERVE)
        {
            HostConfig.Config.UAVs.Clear();
            HostConfig.Config.UAVs.Add(new UAVConfig { Name = "U1", Type = type, ConnName = $"13;127.0.0.1;{aircraft.Port};127.0.0.1;0;" });
            UAVAdmin.Init();
            var item = UAVAdmin.CurUav;
            item.BeginConnect();
            WaitFor(() => item.IsConnected);
            return item;
        }

        [Fact]
        public void TakeoffAndWaitArmsTakesOffAndHoldsOverThePoint()
        {
            using (var aircraft = new Aircraft())
            {
                var uav = ConnectFleet(aircraft);
                var trans = TransactsPool<SecondsWaitTrans>.Instance().Lease();
                trans.Lat = 30.01;
                trans.Lng = 120.02;
                trans.Altitude = 35;
                trans.Radius = 20;

                // GetViaAgent returns true and binds the transaction to the current UAV, the one
                // ConnectFleet connected, which the next assert checks.
                Assert.True(Status.Instance().GetViaAgent(trans));
                Assert.Same(uav, trans.Uav);
                trans.AutoTakeoff();
                // Target latitude and longitude are the requested point, and the target height is
                // home altitude plus 35, so Altitude counts above home: a home of 10 would give a
                // target of 45.
                WaitFor(() => aircraft.Airborne && Math.Abs(aircraft.Target[0] - 30.01) < 1e-6);
                Assert.Equal(120.02, aircraft.Target[1], 6);
                Assert.Equal(aircraft.Home[2] + 35, aircraft.Target[2], 3);
            }
        }

        [Fact]
        public void TheDashboardReadsTheClimbingAircraftsHeightClimbAndThrottle()
        {
            using (var aircraft = new Aircraft())
            {
                var uav = ConnectFleet(aircraft);
                // The test waits for the aircraft to report armed before sending takeoff, so the
                // two commands arrive in that order.
                UAVUtil.DoArm();
                WaitFor(() => aircraft.Armed);
                UAVUtil.DoTakeOff();
                // Position.D counts downward, so D below -5 means more than 5 m above the start;
                // the cast reaches Position on Component.UAV.UAV.
                WaitFor(() => ((Component.UAV.UAV)uav).Position.D < -5);

                // The reading is taken mid-climb; Alt is home altitude plus Agl, so a home of 10
                // and an Agl of 8 would show 18.
                var r = DashboardReading.Of(UAVAdmin.CurUav);
                Assert.True(r.ClimbRate > 0);
                Assert.InRange(r.Agl, 5, aircraft.TakeoffAlt);
                Assert.Equal(aircraft.Home[2] + r.Agl, r.Alt, 3);
                Assert.Equal(50, r.Throttle);
            }
        }

        [Fact]
        public void WithoutAConnectedAircraftNothingIsSent()
        {
            // A bare UAVItem that never connected becomes current, so GetViaAgent finds no
            // connected aircraft and returns false.
            UAVAdmin.Select(new UAVItem("X"));
            var trans = TransactsPool<SecondsWaitTrans>.Instance().Lease();
            Assert.False(Status.Instance().GetViaAgent(trans));

            // answered starts non-null, so the Assert.Null below passes only if BuildItem calls
            // the answer callback with a null UAV; the write delegate fails the test if it is ever
            // invoked.
            UAVItem answered = new UAVItem("Y");
            UplinkMsgBuilder.BuildItem(UAVItem.ItemCategory.Fence, 2, 1, new[] { "GF0" }, (u, isDel) => answered = u, t => Assert.True(false));
            Assert.Null(answered);
        }

        /// <summary>
        /// Starts a fence write or delete for one id and blocks up to five seconds for the answer
        /// callback; isDel picks the operation code and is also passed on to BuildItem. The act
        /// delegate fills the outgoing fence, and the result is the UAV the builder answered with.
        /// </summary>
        private static UAVItem Upload(string id, TransactWriteDelegate act, bool isDel = false)
        {
            UAVItem answered = null;
            var done = new ManualResetEventSlim();
            UplinkMsgBuilder.BuildItem(UAVItem.ItemCategory.Fence, isDel ? 4 : 2, 1, new[] { id }, (u, del) => { answered = u; done.Set(); }, act, isDel);
            Assert.True(done.Wait(5000));
            return answered;
        }

        /// <summary>
        /// Component.UObj leaves the circle fence at type id 0, shared with other objects, so the
        /// link can't tell it apart; it gets a free id here, on the ground and on board alike.
        /// </summary>
        private static void GiveCircleFenceATypeId(UAVItem uav, Aircraft aircraft)
        {
            // Takes the lowest id from 1 to 255 that no ground-side object uses and sets it on
            // both sides, so the circle fence's frames carry an id the aircraft matches; First
            // throws if all 255 are taken.
            var free = (byte)Enumerable.Range(1, 255).First(i => uav.UObjAdmin.Objs.All(o => o.TypeId != i));
            uav.UObjAdmin.GetUObj<UObjCirclefence>().TypeId = free;
            aircraft.Objects.GetUObj<UObjCirclefence>().TypeId = free;
        }

        [Fact]
        public void ACircleFenceIsWrittenToTheAircraftAndDeletedByItsId()
        {
            // Fence upload and delete begin with the GIS permission, a licence the licence
            // service refuses; the test begins behind that check.
            Assert.False(Host.GetLicenseManager().Verify("PERM_GIS"));
            using (var aircraft = new Aircraft())
            {
                var uav = ConnectFleet(aircraft);
                GiveCircleFenceATypeId(uav, aircraft);
                // The write delegates below call ConfigFence on this shared admin to fill the
                // outgoing fence.
                var admin = UObjManager.GetInstance().GetUObjAdmin();
                string info = null;
                // The delegate gets a transaction whose Info is the id passed to Upload, here GF1,
                // and uses it as the fence name.
                Assert.Same(uav, Upload("GF1", t =>
                {
                    info = t.Info;
                    admin.ConfigFence(new FenceItem(FenceItem.FenceType.Circle, new List<PointLatLng> { new PointLatLng(30.5, 120.25) })
                    {
                        Name = t.Info, Radius = 1.5, Altitude = 120, FenceId = "GF1", TriggerAction = 1,
                    });
                }));
                Assert.Equal("GF1", info);
                var circle = aircraft.Objects.GetUObj<UObjCirclefence>().Member;
                // Values arrive scaled: 30.5 degrees becomes 305000000 and 120.25 becomes
                // 1202500000, both times 10^7, the radius of 1.5 becomes 1500, times 1000, and the
                // altitude of 120 is unchanged.
                Assert.Equal(new[] { 305000000, 1202500000, 120, 1500, 1, 1 },
                    new[] { circle.Lat, circle.Lng, circle.Alt, circle.Radius, circle.Inverted, circle.Enabled });
                // After the upload the fleet maps the fence id to the UAV holding it; the delete
                // below removes that mapping, so FindById then returns null.
                Assert.Same(uav, UAVAdmin.FindById("GF1"));

                // A delete needs only the fence id: ConfigFence gets a null corner list with true,
                // and Upload's true isDel picks the delete code.
                Assert.Same(uav, Upload("GF1", t => admin.ConfigFence(new FenceItem(FenceItem.FenceType.Circle, null) { FenceId = "GF1" }, true), true));
                Assert.Equal(0, aircraft.Objects.GetUObj<UObjCirclefence>().Member.Enabled);
                Assert.Null(UAVAdmin.FindById("GF1"));
            }
        }

        [Fact]
        public void APolygonFenceSendsItsCornersInOrder()
        {
            using (var aircraft = new Aircraft())
            {
                GiveCircleFenceATypeId(ConnectFleet(aircraft), aircraft);
                var admin = UObjManager.GetInstance().GetUObjAdmin();
                // Only three corners, so the aircraft's fourth corner slot stays zero.
                var corners = new List<PointLatLng> { new PointLatLng(30.1, 120.1), new PointLatLng(30.2, 120.1), new PointLatLng(30.2, 120.3) };
                Upload("PF1", t => admin.ConfigFence(new FenceItem(FenceItem.FenceType.Polygon, corners) { Altitude = 80, FenceId = "PF1" }));

                var poly = aircraft.Objects.GetUObj<UObjPolyfence>().Member;
                // P1 is the first corner and P3 the last, each times 10^7 (30.1 becomes
                // 301000000); P4Lat is 0 because only three were sent, and PtNum counts them.
                Assert.Equal(new[] { 3, 301000000, 1201000000, 302000000, 1203000000, 0, 80 },
                    new[] { poly.PtNum, poly.P1Lat, poly.P1Lng, poly.P3Lat, poly.P3Lng, poly.P4Lat, poly.Alt });
                // The ground copy of PF1 records the same three vertices.
                Assert.Equal(3, UAVAdmin.FindById("PF1").PolyFence.FenceItems[0].PolyFenceVertCount);
            }
        }
    }
}
