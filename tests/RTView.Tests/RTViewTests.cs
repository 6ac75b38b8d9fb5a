/*
 * Checks RTViewUtil's telemetry and GPS texts, then, against a simulated Aircraft reached over
 * loopback, that UAVAdmin connects, arms and takes off, that the flying UAV's readings match the
 * panel text, and that a trigger starts a pattern. The waits share one five-second deadline so a
 * hang fails an assert instead of blocking, and finally restores UAVAdmin.
 */
using System;
using System.Threading;
using Component.Share;
using Component.TPLinkNS;
using Component.UAV;
using Component.UObj;
using HostShare;
using HostShare.UAV;
using UAVSim;
using Xunit;

namespace RTView.Tests
{
    public class RTViewTests
    {
        [Fact]
        public void TelemetryTextShowsDegreesAWrappedHeadingAndTheLinksGpsState()
        {
            // Roll 1 rad shows as 57.30 and heading -π/2 wraps to 270.00; N is rounded to three
            // places with trailing zeros dropped, velocities keep three decimals, and V is the
            // horizontal √(3² + 4²) = 5, not including Vd.
            var text = RTViewUtil.TlmText(new Vector3D(1.0, 0, -Math.PI / 2), 30.5, 120.5,
                new NEDVector { N = 1.23456, E = 2, D = -12.5 }, new NEDVector { N = 3, E = 4, D = -1 });
            Assert.Equal("Roll: 57.30, Pitch: 0.00, Heading: 270.00\nLat: 30.5, Lon: 120.5\nN: 1.235, E: 2, D: -12.5\n" +
                         "Vx: 3.000, Vy: 4.000, Vd: -1.000, V:5.000", text);

            var msg = new TPLINK_SYS_STATUS { gps_state = 3, total_gnss_satnum = 12 };
            Assert.Equal("GPS:3>SATNUM 12", RTViewUtil.GpsText(msg));
            // A non-zero mcu_sleep_state adds Standby after the GPS state.
            msg.mcu_sleep_state = 1;
            Assert.Equal("GPS:3,Standby>SATNUM 12", RTViewUtil.GpsText(msg));
        }

        [Fact]
        public void TheFlyingAircraftsPanelShowsHeightAndClimbAndATriggerButtonStartsItsPattern()
        {
            using (var aircraft = new Aircraft(UAVTYPE.RESERVE, 30.5, 120.5))
            {
                HostConfig.Config.UAVs.Clear();
                // ConnName carries the simulator's port so the link reaches this Aircraft.
                HostConfig.Config.UAVs.Add(new UAVConfig { Name = "U1", Type = UAVTYPE.RESERVE, ConnName = $"13;127.0.0.1;{aircraft.Port};127.0.0.1;0;" });
                UAVAdmin.Init();
                try
                {
                    var uav = UAVAdmin.CurUav;
                    uav.BeginConnect();
                    // until is the one deadline every following wait loop checks.
                    var until = DateTime.Now.AddSeconds(5);
                    while (uav.Property<UavOperState>("UavOperState").Value != UavOperState.Connected && DateTime.Now < until) Thread.Sleep(10);

                    // The aircraft runs a pattern only in the air.
                    UAVUtil.DoArm();
                    while (!aircraft.Armed && DateTime.Now < until) Thread.Sleep(10);
                    UAVUtil.DoTakeOff();
                    while ((!aircraft.Airborne || uav.IsTransacting()) && DateTime.Now < until) Thread.Sleep(10);

                    // Climbing to the takeoff altitude, as the panel reads the aircraft.
                    var flying = (Component.UAV.UAV)uav;
                    while (flying.Position.D > -10 && DateTime.Now < until) Thread.Sleep(10);
                    var posi = flying.Position;
                    var vel = flying.Velocity;
                    // Position.D points down, so -D is the height above home, between the 10 m
                    // waited for and the takeoff altitude; a negative vel.D means climbing.
                    Assert.InRange(-posi.D, 10, aircraft.TakeoffAlt);
                    Assert.True(vel.D < 0);
                    Assert.Equal(aircraft.Home[2], flying.HomeAlt);
                    Assert.Equal(50, flying.Throttle);
                    // Throttle 50 and 12 satellites are the values this simulator reports.
                    Assert.Equal(12, flying.NSV);
                    var text = RTViewUtil.TlmText(flying.Attitude, flying.Latitude, flying.Longitude, posi, vel);
                    // The panel text must show D rounded to three places and Vd with three
                    // decimals.
                    Assert.Contains($"D: {Math.Round(posi.D, 3)}", text);
                    Assert.Contains($"Vd: {vel.D:F3}", text);

                    // After this trigger the simulator must report pattern 4.
                    RTViewUtil.Trigger("3_4", uav);
                    while (aircraft.Pattern != 4 && DateTime.Now < until) Thread.Sleep(10);
                    Assert.Equal(4, aircraft.Pattern);
                }
                finally
                {
                    // Closes the links even when an assert fails, before the Aircraft is disposed.
                    UAVAdmin.DeInit(false);
                }
            }
        }
    }
}
