using Component.GIS;
using Component.UAV;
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
                Assert.Same(Status.RspErr, Run(item, refused));
                Assert.Equal("拒绝起飞，不满足条件(0x10).", refused.RspError);
                Assert.False(refused.TransactSucc);
                Assert.False(aircraft.Airborne);

                Airborne(item);
                Assert.True(aircraft.Airborne);
                Assert.Equal(aircraft.Home[2] + 20, aircraft.Target[2], 3);
            }
        }

        [Fact]
        public void GuidesToAPointAndQuits()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Airborne(Connect(aircraft));
                item.UsrCmd.LatC = 301234567;
                item.UsrCmd.LngC = 1201234567;
                item.UsrCmd.AltC = 3550;
                item.UsrCmd.RadiusC = 50;
                item.UsrCmd.AsType = 1;
                item.UsrCmd.Speed = 8;
                var guide = item.NewTransactGUIDE(item.UsrCmd);
                Assert.Same(Status.Success, Run(item, guide));
                Assert.Equal(new[] { 30.1234567, 120.1234567, aircraft.Home[2] + 35.5 }, aircraft.Target, new Near());

                item.UsrCmd.AsType = 0;
                Assert.Same(Status.Success, Run(item, item.NewTransactGUIDE(item.UsrCmd)));
                Assert.NotEqual(30.1234567, aircraft.Target[0], 7);
            }
        }

        [Fact]
        public void ReturnsToAPointOnlyInFlight()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                var rtl = new TransactSetRTL(item);
                rtl.SetPara(new AbsPos(120.5, 30.25));
                Assert.Same(Status.RspErr, Run(item, rtl));

                Airborne(item);
                rtl = new TransactSetRTL(item);
                rtl.SetPara(new AbsPos(120.5, 30.25));
                Assert.Same(Status.Success, Run(item, rtl));
                Assert.Equal(30.25, aircraft.Target[0], 6);
                Assert.Equal(120.5, aircraft.Target[1], 6);
            }
        }

        private class Near : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => System.Math.Abs(x - y) < 1e-6;

            public int GetHashCode(double obj) => 0;
        }
    }
}
