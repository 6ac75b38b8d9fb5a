/*
 * Registers a recording IGISAdapter with GISAdmin, brings up a one-UAV fleet against an Aircraft,
 * and watches the marks the fleet adds as the UAV connects, gets a mission and gets fences. Mark
 * admins and single marks arrive through the AddMarkAdmin overloads and leave through
 * DelMarkAdmin, so the two lists mirror what a map shows, and UAVAdmin.DeInit must empty both. The
 * test shares the HostConfig collection because it rewrites the UAV list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Component.GIS;
using Component.Mission;
using Component.UAV;
using Component.UObj;
using HostShare.UAV;
using UAVSim;
using Xunit;

namespace HostShare.Tests
{
    /// <summary>
    /// Each drone of the fleet keeps its marks on every registered map in step with its state,
    /// its mission and its fences.
    /// </summary>
    [Collection("HostConfig")]
    public class GISProxyTests
    {
        /// <summary>
        /// Records what GISAdmin hands each registered map: whole mark admins in one list, single
        /// marks in the other.
        /// </summary>
        private class Map : IGISAdapter
        {
            public readonly List<MarkAdmin> Admins = new List<MarkAdmin>();
            public readonly List<MarkItem> Items = new List<MarkItem>();
            public void AddMarkAdmin(MarkAdmin admin) => Admins.Add(admin);
            public void AddMarkAdmin(MarkItem item) => Items.Add(item);
            public void DelMarkAdmin(MarkAdmin admin) => Admins.Remove(admin);
            public void DelMarkAdmin(MarkItem item) => Items.Remove(item);
        }

        private static void WaitFor(Func<bool> condition)
        {
            var until = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < until) Thread.Sleep(10);
            Assert.True(condition());
        }

        [Fact]
        public void MarksFollowTheAircraftItsMissionAndItsFences()
        {
            var map = new Map();
            GISAdmin.Reg(map);
            try
            {
                using (var aircraft = new Aircraft(UAVTYPE.RESERVE, 30.0, 120.0))
                {
                    HostConfig.Config.UAVs.Clear();
                    HostConfig.Config.UAVs.Add(new UAVConfig { Name = "U1", Type = UAVTYPE.RESERVE, ConnName = $"13;127.0.0.1;{aircraft.Port};127.0.0.1;0;" });
                    UAVAdmin.Init();
                    var item = UAVAdmin.CurUav;
                    // The UAV's own mark appears at Init, before any connection, under its
                    // lost-link name; once connected its name changes and it moves to the
                    // aircraft's home of 30, 120.
                    var uav = Assert.Single(map.Items);
                    Assert.Equal("飞机失联", uav.Name);
                    item.BeginConnect();
                    WaitFor(() => uav.Name == "飞机" && uav.Pos.Lat == 30.0 && uav.Pos.Lng == 120.0);
                    var trace = map.Admins.Single(a => a.Name == "航迹点");
                    // The track admin must gather more than one point, showing positions keep
                    // arriving.
                    WaitFor(() => trace.MarkList.Count > 1);

                    // Three mission lines compile into the first mission list, but only the two
                    // Flyto lines become waypoints; NotifyStateChanged makes the marks follow.
                    item.Mission[0].AddRange(MissionParser.Compile("Takeoff 0 0 0 0 0\nFlyto 100 30.001,120.002 5\nFlyto 80 @30,-20 4", null));
                    item.NotifyStateChanged(nameof(UAVItem.Mission));
                    var wps = map.Admins.Single(a => a.Name == "导航点").MarkList;
                    Assert.Equal(2, wps.Count);
                    Assert.Equal(120.002, wps[0].Pos.Lng, 9);

                    // Three vertices make a polygon fence and a single vertex a circle fence; the
                    // circle's radius text x is not a number, yet the mark still gets radius 20.
                    var square = new FenceItem { FenceName = "F1", MinHgt = 0, MaxHgt = 120 };
                    square.PolyFenceVertList.AddRange(new[] { 0, 1, 2 }.Select(i => new FencePos { Lat = 30 + i * 0.01, Lng = 120 }));
                    var dot = new FenceItem { FenceName = "F2", Radius = "x" };
                    dot.PolyFenceVertList.Add(new FencePos { Lat = 31, Lng = 121 });
                    item.PolyFence.FenceItems.AddRange(new[] { square, dot });
                    item.NotifyStateChanged(nameof(UAVItem.PolyFence));
                    var polygon = map.Admins.Single(a => a.Name == "多边形围栏0").MarkList.Single();
                    Assert.Equal(3, polygon.Points.Count);
                    Assert.Equal("F1", polygon.Note);
                    var circle = map.Admins.Single(a => a.Name == "圆围栏").MarkList.Single(m => m.Note == "F2");
                    Assert.Equal(121, circle.Pos.Lng);
                    Assert.Equal(20, circle.Radius);
                    // DeInit removes every mark and admin the fleet added; finally calls it again
                    // in case an assert fails first, then unregisters the map.
                    UAVAdmin.DeInit(false);
                    Assert.Empty(map.Items);
                    Assert.Empty(map.Admins);
                }
            }
            finally
            {
                UAVAdmin.DeInit(false);
                GISAdmin.UnReg(map);
            }
        }
    }
}
