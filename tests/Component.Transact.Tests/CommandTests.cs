/*
 * Runs transactions against a UAVSim Aircraft over a connection made by Link, and checks three
 * things: the status DoneMsg reports, the error text, and the aircraft's own Airborne and Target
 * state. The aircraft is disposed at the end of each test, and Link disconnects the item
 * afterwards.
 */
using Component.GIS;
using Component.UAV;
using Component.UObj;
using UAVSim;
using Xunit;

namespace Component.Transact.Tests
{
    public class CommandTests : Link
    {
        [Fact]
        public void TakesOffOnlyWhenArmed()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);

                // An error reply ends the transaction with the error status.
                var refused = item.NewTransactTakeoff(20, 5);
                // The aircraft is not armed yet, so it answers takeoff with an error and the
                // transaction ends in RspErr.
                Assert.Same(Status.RspErr, Run(item, refused));
                Assert.Equal("起飞被拒绝(0x10).", refused.RspError);
                Assert.False(refused.TransactSucc);
                Assert.False(aircraft.Airborne);

                // Arms, then takes off, each as its own transaction that must succeed.
                Airborne(item);
                Assert.True(aircraft.Airborne);
                // The takeoff target is the home altitude plus the aircraft's TakeoffAlt.
                Assert.Equal(aircraft.Home[2] + aircraft.TakeoffAlt, aircraft.Target[2], 3);
            }
        }

        [Fact]
        public void TakeoffIsRefusedWhenTheDroneStateChanged()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                Assert.Same(Status.Success, Run(item, item.NewTransactArm(true)));
                // The server keeps the drone as it first read it; the aircraft's state then changes.
                CmdTarget.Of(item).UObjDB.GetUObjByFields(new NameValueArray { new NameValue("UAVTYPE", UAVTYPE.Drone) });
                aircraft.Drone.Member.State = 7;

                // Arming succeeded, yet takeoff is refused because the drone's state changed after
                // the server first read it.
                Assert.Same(Status.RspErr, Run(item, item.NewTransactTakeoff(20, 5)));
                Assert.False(aircraft.Airborne);
            }
        }

        [Fact]
        public void GuidesToAPointInFlight()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                // Coordinates are scaled integers: 301234567 becomes 30.1234567°, and AltC 3550
                // becomes 35.5 m above home, as the assertion further down shows.
                item.UsrCmd.LatC = 301234567;
                item.UsrCmd.LngC = 1201234567;
                item.UsrCmd.AltC = 3550;
                item.UsrCmd.AsType = 1;
                var grounded = item.NewTransactGUIDE(item.UsrCmd);
                // Guiding while still on the ground is refused with this text.
                Assert.Same(Status.RspErr, Run(item, grounded));
                Assert.Equal("设置失败", grounded.RspError);

                Airborne(item);
                Assert.Same(Status.Success, Run(item, item.NewTransactGUIDE(item.UsrCmd)));
                // Target holds latitude, longitude, then absolute altitude, compared to within
                // 1e-6.
                Assert.Equal(new[] { 30.1234567, 120.1234567, aircraft.Home[2] + 35.5 }, aircraft.Target, new Near());

                // AsType 0 stops guiding: the aircraft holds where it is.
                item.UsrCmd.AsType = 0;
                Assert.Same(Status.Success, Run(item, item.NewTransactGUIDE(item.UsrCmd)));
                Assert.Equal(aircraft.Position, aircraft.Target);
            }
        }

        [Fact]
        public void ReturnsOnlyToThePointTheAircraftAskedFor()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                // Home holds latitude first, while AbsPos takes longitude first, so the first two
                // Home values are swapped here.
                var home = new AbsPos(aircraft.Home[1], aircraft.Home[0], aircraft.Home[2]);
                var rtl = new TransactSetRTL(item);
                rtl.SetPara(home);
                // Still on the ground, so even the home point is refused.
                Assert.Same(Status.RspErr, Run(item, rtl));

                Airborne(item);
                rtl = new TransactSetRTL(item);
                rtl.SetPara(new AbsPos(120.5, 30.25, aircraft.Home[2]));
                Assert.Same(Status.RspErr, Run(item, rtl));
                // Once airborne, a point other than home is refused with this message.
                Assert.Equal("控制身份可能发生过变更，或者没有找到符合条件的无人机", rtl.RspError);

                rtl = new TransactSetRTL(item);
                rtl.SetPara(home);
                Assert.Same(Status.Success, Run(item, rtl));
                // Only latitude and longitude are checked against home.
                Assert.Equal(new[] { aircraft.Home[0], aircraft.Home[1] }, new[] { aircraft.Target[0], aircraft.Target[1] }, new Near());
            }
        }

        private class Near : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => System.Math.Abs(x - y) < 1e-6;

            /// <summary>
            /// The constant hash keeps near-equal values from being split by hashing. Sequence
            /// comparison relies on Equals alone.
            /// </summary>
            public int GetHashCode(double obj) => 0;
        }
    }
}
