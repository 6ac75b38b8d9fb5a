/*
 * Exercises the AerosimRC bridge both ways: a Simulator endpoint sends a state packet and records
 * the channels it gets back, AerosimRCSim turns packets into SimData and SimData into outputs, and
 * ZPackParser packs SimData for the autopilot link and parses its output frame. The joined test
 * chains these as the HIL window does, so one simulator step reaches the Aircraft and the next
 * carries its outputs back. SimData's fault flags and SimSetting are static, which is why the
 * fault test restores the flags in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AerosimRC;
using Component.Comm;
using Component.TPLinkNS;
using Component.UAV;
using Component.UObj;
using HILSim.AerosimRC;
using HostShare;
using HostShare.UAV;
using UAVSim;
using Xunit;

namespace HILSim.Tests
{
    /// <summary>
    /// The simulator side and the autopilot side of one step, and the settings. The fault flags are
    /// static, so these run one after another.
    /// </summary>
    public class SimTests
    {
        [Fact]
        public void ASimulatorPacketGivesTheStateAndTheOutputsGoBack()
        {
            // Yaw of pi with north and east speeds of 3 and 4 make the expected heading 180
            // degrees and ground speed 5, the square root of 9 + 16.
            using (var simulator = new Simulator(AerosimRCSim.MagicNum) { Lat = 30.5, Lng = 120.25, Alt = 100, VelN = 3, VelE = 4, Yaw = Math.PI })
            {
                var sim = new AerosimRCSim();
                var received = new ManualResetEventSlim();
                sim.RcvSimPacketEvent += (s, dt) => received.Set();
                // The connection string's third field is the Simulator's port.
                Assert.True(sim.Setup($"13;127.0.0.1;{simulator.Port};127.0.0.1;0;"));
                try
                {
                    // The adapter sends first, so the simulator learns where to answer.
                    var data = new SimData { OutputCh = new[] { 1000, 2000, 1500, 1500, 1500, 1500, 1500, 1500 }, FlightMode = 2 };
                    sim.SetDataToSim(data);
                    SpinWait.SpinUntil(() => simulator.Received == 1, 3000);
                    // Outputs map around 1500 at 500 per unit: 1000 gives -1, 2000 gives 1, 1500
                    // gives 0.
                    Assert.Equal(new[] { -1f, 1f, 0f }, simulator.Channels.Take(3));
                    Assert.True(simulator.Armed);
                    Assert.Equal(2, simulator.Mode);

                    // Step sends one state packet; RcvSimPacketEvent signals it and GetDataFromSim
                    // takes it once, so the second call, with no new packet, returns false.
                    Assert.True(simulator.Step(0));
                    Assert.True(received.Wait(3000));
                    Assert.True(sim.GetDataFromSim(ref data));
                    Assert.False(sim.GetDataFromSim(ref data));
                    Assert.Equal(30.5, data.Lat);
                    Assert.Equal(120.25, data.Lng);
                    Assert.Equal(5, data.GrdSpeed, 3);
                    Assert.Equal(180, data.Hdg, 3);
                    // Static pressure is checked only to a band for the 100 m altitude.
                    Assert.InRange(data.SPress, 100120, 100140);
                }
                finally
                {
                    sim.Dispose();
                }
            }
        }

        [Fact]
        public void AStepCarriesTheSimulatorsStateToTheAircraftAndItsOutputsBack()
        {
            // The station the HIL window listens on, where the plug-in sends from the start.
            var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            // Binding to port 0 yields a free loopback port; the probe is closed at once so the
            // adapter can bind it, and the Simulator is told to send there.
            var hilPort = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            probe.Close();
            using (var aircraft = new Aircraft(UAVTYPE.RESERVE, 30.5, 120.25))
            using (var simulator = new Simulator(AerosimRCSim.MagicNum, new IPEndPoint(IPAddress.Loopback, hilPort)) { Lat = 30.6, Lng = 120.3, Alt = 80, VelN = 2 })
            {
                // The same one-UAV fleet as FleetTests.ConnectFleet, built inline and cleared by
                // DeInit in finally.
                HostConfig.Config.UAVs.Clear();
                HostConfig.Config.UAVs.Add(new UAVConfig { Name = "U1", Type = UAVTYPE.RESERVE, ConnName = $"13;127.0.0.1;{aircraft.Port};127.0.0.1;0;" });
                UAVAdmin.Init();
                var sim = new AerosimRCSim();
                try
                {
                    var uav = UAVAdmin.CurUav;
                    uav.BeginConnect();
                    SpinWait.SpinUntil(() => uav.IsConnected, 5000);
                    UAVUtil.DoArm();
                    SpinWait.SpinUntil(() => aircraft.Armed, 5000);

                    // Joined as the HIL window joins them.
                    var data = new SimData { OutputCh = new int[8] };
                    var outputs = 0;
                    // Each simulator packet is read into data, packed over the UAV's data link to
                    // the Aircraft, and data with its current outputs goes back to the simulator;
                    // the Aircraft's output frames are parsed into the same object, each one
                    // counted.
                    sim.RcvSimPacketEvent += (s, dt) =>
                    {
                        if (!sim.GetDataFromSim(ref data)) return;
                        ZPackParser.Send(uav.DataLink, data);
                        sim.SetDataToSim(data);
                    };
                    uav.DataLink.PacketReceived += (lnk, packet, len) => { if (ZPackParser.Parse(packet, len, data)) outputs++; };
                    Assert.True(sim.Setup($"13;127.0.0.1;{simulator.Port};127.0.0.1;{hilPort};"));

                    Assert.True(simulator.Step(0.5));
                    SpinWait.SpinUntil(() => outputs == 1, 3000);
                    // VelN 2 over a 0.5 step is 1 m north, and 1 m is 1/111319.49 of a degree of
                    // latitude, so the aircraft sits that far north of 30.6.
                    Assert.Equal(30.6 + 1 / 111319.49, aircraft.Position[0], 7);
                    Assert.Equal(120.3, aircraft.Position[1], 7);
                    Assert.Equal(80, aircraft.Position[2], 3);
                    // With the aircraft armed, every output is 1500 except channel 2 at 1100, and
                    // parsing has cleared ActLocked.
                    Assert.Equal(new[] { 1500, 1500, 1100, 1500, 1500, 1500, 1500, 1500 }, data.OutputCh);
                    Assert.Equal(0, data.ActLocked);

                    // The next step brings the outputs to the simulator.
                    Assert.True(simulator.Step(0.5));
                    SpinWait.SpinUntil(() => simulator.Received == 2, 3000);
                    // Channel 2's 1100 maps to (1100 - 1500) / 500 = -0.8 at the simulator.
                    Assert.Equal(new[] { 0f, 0f, -0.8f }, simulator.Channels.Take(3));
                    Assert.True(simulator.Armed);
                }
                finally
                {
                    sim.Dispose();
                    UAVAdmin.DeInit(false);
                }
            }
        }

        /// <summary>The link's adapter: keeps what is written.</summary>
        private class ByteAdapter : CommAdapter
        {
            public readonly List<byte> Written = new List<byte>();
            public override bool Open() => true;
            public override void Close() { }
            public override bool IsOpened => true;
            public override void WriteData(string text) { }
            public override void WriteLine(string text) { }
            /// <summary>
            /// Records every byte the link writes, in order, without a lock.
            /// </summary>
            public override void WriteData(byte[] buffer, int offset, int count) => Written.AddRange(buffer.Skip(offset).Take(count));
        }

        [Fact]
        public void TheZPacksCarryTheStateAndTheFaultsChangeThem()
        {
            var data = new SimData { Lat = 30.5, Lng = 120.25, Alt = 12.5f, SpeedU = 1, Hdg = 90 };
            try
            {
                var adapter = new ByteAdapter();
                // Send writes each pack as a DATA_AP frame through the adapter; Pack builds the
                // same packs again so the bytes can be compared.
                ZPackParser.Send(new TPLink(adapter), data);
                var packs = ZPackParser.Pack(data);
                // Each pack goes over the link as a DATA_AP frame of its channel.
                Assert.Equal(packs.SelectMany(p => TPLinkHeader.Pack(MESSAGE.DATA_AP, p.Key, p.Value)), adapter.Written);
                Assert.Equal(new byte[] { ZPackParser.ChGps, ZPackParser.ChSensor, ZPackParser.ChApv }, packs.Select(p => p.Key));
                // The GPS pack is 25 bytes: longitude and latitude at offsets 0 and 4 as degrees
                // times 10^7, altitude at 8 times 1000 (12.5 gives 12500), the up speed of 1 at 16
                // as -100, and at 20 a field the GPS-fail flag zeroes.
                var gps = packs[0].Value;
                Assert.Equal(25, gps.Length);
                Assert.Equal(1202500000, BitConverter.ToInt32(gps, 0));
                Assert.Equal(305000000, BitConverter.ToInt32(gps, 4));
                Assert.Equal(12500, BitConverter.ToInt32(gps, 8));
                Assert.Equal(-100, BitConverter.ToInt16(gps, 16));
                Assert.Equal(12, BitConverter.ToInt32(gps, 20));

                SimData.IsGPSFail = true;
                Assert.Equal(0, BitConverter.ToInt32(ZPackParser.Pack(data)[0].Value, 20));

                SimData.IsGPSFail = false;
                // GPS lost drops the GPS pack; battery fail appends a ChBat pack whose first four
                // bytes are FaultVolt as a float.
                SimData.IsGPSLost = true;
                SimData.IsBatFail = true;
                SimData.FaultVolt = 10.5f;
                packs = ZPackParser.Pack(data);
                Assert.Equal(new byte[] { ZPackParser.ChSensor, ZPackParser.ChApv, ZPackParser.ChBat }, packs.Select(p => p.Key));
                Assert.Equal(10.5f, BitConverter.ToSingle(packs[2].Value, 0));
            }
            finally
            {
                // The flags are reset even when an assert fails, so later tests see working GPS
                // and battery.
                SimData.IsGPSFail = SimData.IsGPSLost = SimData.IsBatFail = false;
            }
        }

        [Fact]
        public void TheAutopilotsOutputsAreTakenUnlessOverridden()
        {
            // Three header bytes, then the eight outputs 1100 to 1107 as BitConverter ushorts,
            // then the bytes 1 and 0.
            var packet = new byte[] { 0x23, ZPackParser.ChOutput, 20 }
                .Concat(Enumerable.Range(0, 8).SelectMany(i => BitConverter.GetBytes((ushort)(1100 + i)))).Concat(new byte[] { 1, 0 }).ToArray();
            var data = new SimData { ActLocked = 1 };

            Assert.True(ZPackParser.Parse(packet, packet.Length, data));
            Assert.Equal(1107, data.OutputCh[7]);
            // Parsing takes every output and sets ActLocked from 1 to 0.
            Assert.Equal(0, data.ActLocked);

            // With OutputOverride set, Parse leaves OutputCh alone, so the 1900 set by hand
            // survives.
            data.OutputOverride = true;
            data.OutputCh[0] = 1900;
            ZPackParser.Parse(packet, packet.Length, data);
            Assert.Equal(1900, data.OutputCh[0]);
        }

        [Fact]
        public void TheSettingsComeBackAfterSaveAndADefaultStandsWithoutAFile()
        {
            // Without a settings file, Load falls back to the default connection string.
            File.Delete(SimSetting.FileName);
            SimSetting.Load();
            Assert.Equal("13;127.0.0.1;9002;127.0.0.1;9001;", SimSetting.AeroSimComDesc);

            SimSetting.AeroSimComDesc = "13;127.0.0.1;9102;127.0.0.1;9101;";
            SimSetting.HomeLat = 30.123456789;
            SimSetting.SimType = 2;
            SimSetting.Save();
            // HomeLat is zeroed before Load, so the asserted value must come from the file, with
            // all nine decimals kept.
            SimSetting.HomeLat = 0;
            SimSetting.Load();

            Assert.Equal("13;127.0.0.1;9102;127.0.0.1;9101;", SimSetting.AeroSimComDesc);
            Assert.Equal(30.123456789, SimSetting.HomeLat);
            Assert.Equal(2, SimSetting.SimType);
        }
    }
}
