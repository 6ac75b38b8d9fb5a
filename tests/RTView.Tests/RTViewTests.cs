using System;
using System.Threading;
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
        public void TheSelectedAircraftIsReadAsAUavWithItsTelemetry()
        {
            using (var aircraft = new Aircraft(UAVTYPE.RESERVE, 30.5, 120.5))
            {
                HostConfig.Config.UAVs.Clear();
                HostConfig.Config.UAVs.Add(new UAVConfig { Name = "U1", Type = UAVTYPE.RESERVE, ConnName = $"13;127.0.0.1;{aircraft.Port};127.0.0.1;0;" });
                UAVAdmin.Init();
                try
                {
                    // The panel reads a RESERVE aircraft as a Component.UAV.UAV.
                    var uav = UAVAdmin.CurUav as Component.UAV.UAV;
                    Assert.NotNull(uav);
                    uav.BeginConnect();
                    var until = DateTime.Now.AddSeconds(5);
                    while (uav.Latitude != 30.5 && DateTime.Now < until) Thread.Sleep(10);
                    Assert.Equal(30.5, uav.Latitude);
                    Assert.Equal(120.5, uav.Longitude);
                }
                finally
                {
                    UAVAdmin.DeInit(false);
                }
            }
        }
    }
}
