using System;
using System.IO;
using System.Linq;
using System.Threading;
using Component.UAV;
using HostShare.UAV.Usr;
using Newtonsoft.Json.Linq;
using UAVSim;
using Xunit;

namespace Calibrator.Tests
{
    /// <summary>
    /// The calibration board's packets, sent through Cmd over the link to the stand-in board
    /// behind the stand-in aircraft. Cmd is static, so these run one after another.
    /// </summary>
    public class BoardTests : IDisposable
    {
        private readonly Aircraft _mAircraft = new Aircraft();

        public BoardTests()
        {
            Cmd.Uav = new UAVItem("T1");
            Cmd.Uav.Property<string>("CommDesc").Value = $"13;127.0.0.1;{_mAircraft.Port};127.0.0.1;0;";
            var connected = new ManualResetEventSlim();
            Cmd.Uav.EvConnected += s => connected.Set();
            Cmd.Uav.BeginConnect();
            Assert.True(connected.Wait(3000));
        }

        public void Dispose()
        {
            Cmd.Uav.BeginDisConnect();
            _mAircraft.Dispose();
        }

        /// <summary>
        /// Sends the packet through Cmd and returns it once TransactEnd has been raised for it.
        /// </summary>
        private static T Trans<T>(T pkg) where T : UsrPkg
        {
            var done = new ManualResetEventSlim();
            // Compares by reference, so only the end of this very packet releases the wait. The
            // handler is removed afterwards so it doesn't linger on the static event.
            TransactBase.TransactMsgHandler onEnd = t => { if (t == pkg) done.Set(); };
            Cmd.TransactEnd += onEnd;
            Cmd.Trans(pkg);
            Assert.True(done.Wait(5000));
            Cmd.TransactEnd -= onEnd;
            return pkg;
        }

        [Fact]
        public void PowerSamplingFitsTheRatesAndCurrentLimitsAndSavesThem()
        {
            for (var i = 0; i < 8; i++)
            {
                // Channel 3 gets an upper sample of 340 and the other channels 500, against lower
                // samples of 300 throughout.
                _mAircraft.Board.UpperSamples[i] = i == 3 ? 340 : 500;
                _mAircraft.Board.LowerSamples[i] = 300;
            }

            PowerSamplingFit.Ven(Trans(new PkgVenPowerSampling())).Wait();

            Assert.Equal(-0.5f, ConfigPath.Config[(ushort)EChannel.Ven1].RateVie);
            // Reads the saved file back to check that the fitted current limits were written to
            // disk, not only kept in memory.
            var json = JObject.Parse(File.ReadAllText(ConfigPath.FileName));
            Assert.Equal(new[] { -0.88f, -0.72f }, json["LimitCie2"].Values<float>().ToArray());
        }

        [Fact]
        public void AcceptanceSetsWhichChannelsMetTheirTargets()
        {
            _mAircraft.Board.Readings[0] = 12f;
            _mAircraft.Board.Readings[3] = 3f;

            Trans(new PkgVenAcceptanceSampling { Ven0 = 12.2f, Ven1 = 5f });

            // The expected flags say channel 0 met its 12.2 target and channel 1 missed its target
            // of 5.
            Assert.Equal(new[] { true, false }, ConfigPath.Config.IsConnectVie);
        }

        [Fact]
        public void TheStatusReadGivesTheRawVoltagesAndReadings()
        {
            _mAircraft.Board.Raw[11] = 2468;
            _mAircraft.Board.Readings[2] = 12.5f;

            var pkg = Trans(new PkgBatStatus());

            // Raw index 11 comes back as CurVol[11], and reading index 2 comes back as the
            // Ven1Voltage reading.
            Assert.Equal(2468, pkg.CurVol[11]);
            Assert.Equal(12.5f, pkg.Readings["Ven1Voltage"]);
        }
    }
}
