/*
 * Drives the fleet and link code against a simulated aircraft from UAVSim that listens on a
 * loopback port, and against a byte-collecting adapter for the landing nudges. Most tests
 * configure one drone whose descriptor names the simulator's port, run UAVAdmin.Init, connect and
 * wait for Connected. They then issue UAVUtil commands on the current drone and wait for the drone
 * to stop transacting before checking what the aircraft received. Dispose tears the fleet down
 * after each test so the next one starts from Init. The telemetry test writes its own record file
 * and reads it back through TlmProc.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using Component.Comm;
using Component.GIS;
using Component.Mission;
using Component.TPLinkNS;
using Component.UAV;
using Component.UObj;
using HostShare.UAV;
using UAVSim;
using Xunit;

namespace HostShare.Tests
{
    /// <summary>
    /// The fleet registry, the UAV commands, the link keeper, the telemetry file and the landing
    /// adjustment. The fleet and HostConfig.Config are one per process, so the tests that use them
    /// run one after another (collection "HostConfig").
    /// </summary>
    [Collection("HostConfig")]
    public class UAVTests : IDisposable
    {
        public void Dispose()
        {
            UAVAdmin.DeInit(false);
        }

        /// <summary>
        /// Polls the condition every 10 ms until it holds or the given seconds pass, then asserts
        /// it once more. A timeout therefore fails the test, while a condition that turns true at
        /// the last moment still passes.
        /// </summary>
        private static void WaitFor(Func<bool> condition, int seconds = 5)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < until) Thread.Sleep(10);
            Assert.True(condition());
        }

        /// <summary>
        /// Connection descriptor that points the link at the simulator's port on the loopback
        /// address; the other fields are passed as they stand.
        /// </summary>
        private static string Desc(Aircraft aircraft) => $"13;127.0.0.1;{aircraft.Port};127.0.0.1;0;";

        /// <summary>
        /// The fleet of one configured drone on the aircraft, connected.
        /// </summary>
        private static UAVItem ConnectFleet(Aircraft aircraft)
        {
            // The configuration is shared by the process, so it is cleared and refilled with the
            // single drone before Init builds the fleet from it.
            HostConfig.Config.UAVs.Clear();
            HostConfig.Config.UAVs.Add(new UAVConfig { Name = "U1", Type = UAVTYPE.RESERVE, ConnName = Desc(aircraft) });
            UAVAdmin.Init();
            var item = UAVAdmin.CurUav;
            item.BeginConnect();
            // BeginConnect returns before the link is up, so the state is polled until it reads
            // Connected.
            WaitFor(() => item.Property<UavOperState>("UavOperState").Value == UavOperState.Connected);
            return item;
        }

        /// <summary>
        /// A command counts as done when the drone reports no transaction in progress; the checks
        /// on the aircraft wait for this first.
        /// </summary>
        private static void Idle(UAVItem item) => WaitFor(() => !item.IsTransacting());

        [Fact]
        public void BuildsTheFleetFromTheConfigurationAndSelects()
        {
            HostConfig.Config.UAVs.Clear();
            // A descriptor no link can be made from does not stop the fleet and is kept.
            HostConfig.Config.UAVs.Add(new UAVConfig { Name = "A", Type = UAVTYPE.MULTIROTOR, ConnName = "COM9:115200" });
            HostConfig.Config.UAVs.Add(new UAVConfig { Name = "B", Type = UAVTYPE.FIXEDWING });
            var selected = new List<string>();
            UAVAdmin.UavSelected += u => selected.Add(u.Name);
            try
            {
                // Init keeps both drones in configuration order, selects the first and raises
                // UavSelected for it, which is why A comes first in the selected list below.
                UAVAdmin.Init();
                Assert.Equal(new[] { "A", "B" }, UAVAdmin.UavList.Select(u => u.Name));
                Assert.Equal("A", UAVAdmin.CurUav.Name);
                Assert.Equal(UAVTYPE.FIXEDWING, UAVAdmin.Find("B").UavType);
                // A new drone starts disconnected but already has its LinkKeep.
                Assert.Equal(UavOperState.DisConnected, UAVAdmin.CurUav.Property<UavOperState>("UavOperState").Value);
                Assert.NotNull(UAVAdmin.CurUav.Property<LinkKeep>("LinkKeep").Value);

                Assert.Same(UAVAdmin.Find("B"), UAVAdmin.Select("B"));
                // Neither index 2 nor an unknown name selects anything, and the current drone
                // stays B.
                Assert.Null(UAVAdmin.Select(2));
                Assert.Null(UAVAdmin.Select("C"));
                Assert.Equal("B", UAVAdmin.CurUav.Name);
                Assert.Equal(new[] { "A", "B" }, selected);

                UAVAdmin.Find("B").PolyFence.FenceItems.Add(new FenceItem { FenceName = "GF7" });
                // FindById finds the drone by a fence item whose FenceName matches the id.
                Assert.Same(UAVAdmin.Find("B"), UAVAdmin.FindById("GF7"));
                Assert.Null(UAVAdmin.FindById("GF8"));

                UAVAdmin.CurUav.Property<string>("CommDesc").Value = "13;127.0.0.1;14550;127.0.0.1;0;";
                // DeInit(true) clears the current drone and writes B's changed CommDesc back to
                // its ConnName; A's descriptor, which was never changed, is kept.
                UAVAdmin.DeInit(true);
                Assert.Null(UAVAdmin.CurUav);
                Assert.Equal("13;127.0.0.1;14550;127.0.0.1;0;", HostConfig.Config.UAVs.Single(u => u.Name == "B").ConnName);
                Assert.Equal("COM9:115200", HostConfig.Config.UAVs.Single(u => u.Name == "A").ConnName);
            }
            finally
            {
                UAVAdmin.UavSelected -= u => selected.Add(u.Name);
            }
        }

        [Fact]
        public void AnEmptyConfigurationGivesOneDrone()
        {
            HostConfig.Config.UAVs.Clear();
            UAVAdmin.Init();
            // With no drone configured, Init still makes one and selects it.
            Assert.Single(UAVAdmin.UavList);
            Assert.NotNull(UAVAdmin.CurUav);
        }

        [Fact]
        public void FliesTheCurrentDroneWithTheCommands()
        {
            using (var aircraft = new Aircraft())
            {
                var item = ConnectFleet(aircraft);
                var states = new List<UavOperState>();
                // The handler records every state change, so the arm below can be checked for its
                // Transacting then Connected pair.
                item.Property<UavOperState>("UavOperState").Changed += (p, v) => { lock (states) states.Add(v); return true; };

                UAVUtil.DoArm();
                Idle(item);
                Assert.True(aircraft.Armed);
                WaitFor(() => { lock (states) return states.Count == 2; });
                lock (states) Assert.Equal(new[] { UavOperState.Transacting, UavOperState.Connected }, states.ToArray());

                // An Alt of 200 comes out as a target 20 above home, a tenth of the value set
                // here.
                item.UsrCmd.Alt = 200;
                item.UsrCmd.Speed = 5;
                UAVUtil.DoTakeOff();
                Idle(item);
                Assert.True(aircraft.Airborne);
                Assert.Equal(aircraft.Home[2] + 20, aircraft.Target[2], 3);

                // Without a handler GUIDE sends nothing.
                Assert.False(UAVUtil.DoGUIDE(30.001, 120.002, 12.34));
                var msgs = 0;
                Assert.True(UAVUtil.DoGUIDE(30.001, 120.002, 12.34, 0, t => Interlocked.Increment(ref msgs)));
                Idle(item);
                Assert.Equal(30.001, aircraft.Target[0], 6);
                Assert.Equal(120.002, aircraft.Target[1], 6);
                // The guide altitude of 12.34 arrives as 12.3 above home, so one decimal of it is
                // carried.
                Assert.Equal(aircraft.Home[2] + 12.3, aircraft.Target[2], 3);
                // The callback passed to DoGUIDE is called at least once while the command runs.
                Assert.True(msgs > 0);

                // AbsPos is given longitude then latitude, while the aircraft's Target is
                // latitude, longitude, altitude; the return sets the altitude to home's.
                Assert.True(UAVUtil.DoRTL(new AbsPos(120.0, 30.0), t => { }));
                Idle(item);
                Assert.Equal(new[] { 30.0, 120.0, aircraft.Home[2] }, aircraft.Target.Select(v => Math.Round(v, 6)));

                UAVUtil.SetLandPos(new AbsPos(120.5, 30.5));
                // The landing point set first is what the pattern command carries to the aircraft,
                // along with pattern number 3; stopping puts the aircraft's pattern back to 0.
                UAVUtil.StartPattern(3);
                Idle(item);
                Assert.Equal(new[] { 30.5, 120.5 }, aircraft.LandPoint.Select(v => Math.Round(v, 6)));
                Assert.Equal(3, aircraft.Pattern);
                UAVUtil.StopPattern(3);
                Idle(item);
                Assert.Equal(0, aircraft.Pattern);
            }
        }

        [Fact]
        public void WritesAndReadsFieldsOfTheCurrentDrone()
        {
            using (var aircraft = new Aircraft())
            {
                var item = ConnectFleet(aircraft);
                // The camera state object's Lat field is the one written and read, addressed by
                // the id FieldId gives for it.
                var cam = item.UObjAdmin.GetUObj<UObjCamState>();
                var lat = UObjAdmin.FieldId(cam, "Lat");

                // Passing true with the write makes the aircraft save to flash once, as well as
                // storing the value.
                Assert.True(UAVUtil.WriteField(lat, 301234567, true));
                Idle(item);
                Assert.Equal(301234567, aircraft.Objects.GetValue(lat));
                Assert.Equal(1, aircraft.FlashSaves);

                // The value is changed on the aircraft alone, so seeing it in the drone's
                // UObjAdmin proves that ReadField fetched it.
                aircraft.Objects.SetValue(lat, -5.0);
                Assert.True(UAVUtil.ReadField(lat));
                Idle(item);
                Assert.Equal(-5, item.UObjAdmin.GetValue(lat));
            }
        }

        [Fact]
        public void UploadsAndDownloadsTheMission()
        {
            using (var aircraft = new Aircraft())
            {
                var item = ConnectFleet(aircraft);
                // Three commands compiled from script text; their bytes, joined, form the mission
                // file that is uploaded.
                var cmds = MissionParser.Compile("Takeoff 0 0 0 0 0\nFlyto 100 39.9,116.4 5\nCircle 50 2 0", null);
                var misFile = Path.GetTempFileName();
                File.WriteAllBytes(misFile, cmds.SelectMany(c => c.GetBytes()).ToArray());
                try
                {
                    UAVUtil.UploadMission(misFile);
                    Idle(item);
                    // The aircraft ends up with exactly the bytes of the file.
                    Assert.Equal(File.ReadAllBytes(misFile), aircraft.Mission);

                    var logDir = App.Instance.GetProjectLogPath();
                    // Counts the download files already in the project log folder, which may not
                    // exist yet, so the one new file can be seen after the download.
                    var before = Directory.Exists(logDir) ? Directory.GetFiles(logDir, "downloadMis_*.mFile").Length : 0;
                    UAVUtil.DownloadMission();
                    // The download is polled until the first mission list holds three commands.
                    WaitFor(() => item.Mission[0].Count == 3);
                    Assert.Equal(cmds.Select(c => c.GetBytes()), item.Mission[0].Select(c => c.GetBytes()));
                    Assert.Equal(before + 1, Directory.GetFiles(logDir, "downloadMis_*.mFile").Length);
                }
                finally
                {
                    File.Delete(misFile);
                }
            }
        }

        [Fact]
        public void DisconnectsAndRefusesWhenNotConnected()
        {
            using (var aircraft = new Aircraft())
            {
                var item = ConnectFleet(aircraft);
                var states = new List<UavOperState>();
                item.Property<UavOperState>("UavOperState").Changed += (p, v) => { lock (states) states.Add(v); return true; };
                // DisConnect finishes before returning: both states are already recorded when it
                // comes back.
                UAVUtil.DisConnect();
                Assert.False(item.IsConnected);
                Assert.Equal(new[] { UavOperState.Cancelling, UavOperState.DisConnected }, states.ToArray());

                // Not connected: nothing changes.
                UAVUtil.DisConnect();
                Assert.Equal(2, states.Count);
                // Registering user telemetry fails while the drone has no link up.
                Assert.False(UAVUtil.RegUsrTlm(new uint[] { 1 }, 5));
            }
        }

        [Fact]
        public void PreparesTheConfiguredLinkForTheCurrentDrone()
        {
            HostConfig.Config.UAVs.Clear();
            UAVAdmin.Init();
            // DevLinkIP is a shared setting, so its value is kept here and restored in finally.
            var dev = Service.ConfigurationManager.DevLinkIP;
            try
            {
                Service.ConfigurationManager.DevLinkIP = "";
                Assert.False(UAVUtil.PrepareLink());
                Assert.Null(UAVAdmin.CurUav.Link);

                using (var aircraft = new Aircraft())
                {
                    Service.ConfigurationManager.DevLinkIP = Desc(aircraft);
                    // A descriptor in DevLinkIP is copied into the current drone's CommDesc, and a
                    // Link is made from it.
                    Assert.True(UAVUtil.PrepareLink());
                    Assert.Equal(Desc(aircraft), UAVAdmin.CurUav.Property<string>("CommDesc").Value);
                    Assert.NotNull(UAVAdmin.CurUav.Link);
                }
            }
            finally
            {
                Service.ConfigurationManager.DevLinkIP = dev;
            }
        }

        [Fact]
        public void KeepsTheLinkWithHeartbeatsWhenTheAircraftIsSilent()
        {
            var aircraft = new Aircraft();
            // This drone is made directly, outside the fleet, and connected on its own before the
            // keeper watches it.
            var item = new UAVItem("K1");
            item.Property<string>("CommDesc").Value = Desc(aircraft);
            var connected = new ManualResetEventSlim();
            item.EvConnected += s => connected.Set();
            item.BeginConnect();
            Assert.True(connected.Wait(3000));

            LinkKeep keep = null;
            Dispatcher dispatcher = null;
            var ready = new ManualResetEventSlim();
            // The keeper is built and started on a separate background thread, which then runs a
            // Dispatcher loop until the finally block shuts it down through that dispatcher.
            var thread = new Thread(() =>
            {
                keep = new LinkKeep(item);
                keep.Start();
                dispatcher = Dispatcher.CurrentDispatcher;
                ready.Set();
                Dispatcher.Run();
            }) { IsBackground = true };
            thread.Start();
            Assert.True(ready.Wait(3000));
            try
            {
                // Answers keep the wait at its start value.
                Thread.Sleep(1500);
                Assert.Equal(keep.MaxTimeout, keep.RetryCnt);

                // Silence: after the wait a heartbeat request goes out and the wait grows by 5 s.
                aircraft.Dispose();
                // Disposing the simulator silences it; the wait is given 12 s, longer than the
                // default 5.
                WaitFor(() => keep.RetryCnt == keep.MaxTimeout + 5, 12);
            }
            finally
            {
                dispatcher.InvokeShutdown();
                item.BeginDisConnect();
            }
        }

        [Fact]
        public void LoadsTelemetryFilesForTheReplayer()
        {
            // The start time comes from the file name, which is taken after the last '\'.
            var name = "20240501080000_U1.tlm";
            // Four records: a status record holding key=value text, two positions written as
            // latitude,longitude,altitude, and one record between them. Their times are 0, 1000,
            // 1500 and 2000.
            var records = new[]
            {
                TlmMod.Record(new byte[] { 0x20, 0x00, 0x00 }.Concat(Encoding.UTF8.GetBytes("UAV出舱时间=2024-05-01 08:00:00,无人机型=2")).ToArray(), DateTime.Now, 0),
                TlmMod.Record(new byte[] { 0x20, 0x01, 0x00 }.Concat(Encoding.UTF8.GetBytes("30.5,120.5,10")).ToArray(), DateTime.Now, 1000),
                TlmMod.Record(new byte[] { 0x20, 0x03, 0x00 }.Concat(Encoding.UTF8.GetBytes("0,1,2,0,0,1")).ToArray(), DateTime.Now, 1500),
                TlmMod.Record(new byte[] { 0x20, 0x01, 0x00 }.Concat(Encoding.UTF8.GetBytes("30.6,120.6,11")).ToArray(), DateTime.Now, 2000),
            };
            // Each record is written as its Time, its UTC through DateTime.ToBinary, its length as
            // a ushort and then the raw bytes, the layout LoadFile reads.
            using (var writer = new BinaryWriter(File.Create(name)))
            {
                foreach (var rcrd in records)
                {
                    writer.Write(rcrd.Time);
                    writer.Write(rcrd.Utc.ToBinary());
                    writer.Write((ushort)rcrd.TlmLen);
                    writer.Write(rcrd.Tlm);
                }
            }
            try
            {
                var proc = new TlmProc();
                var tlm = proc.TlmAdmin;
                tlm.LoadFile(name);
                // The start time is parsed from the leading digits of the name; four records give
                // a MaxCount of 3.
                Assert.Equal(new DateTime(2024, 5, 1, 8, 0, 0), tlm.StartTime);
                Assert.Equal(3, tlm.MaxCount);
                Assert.Equal(new[] { "30.5", "120.5", "10" }, tlm.Data[1].Params);
                // RealTime is the record time in seconds: 1500 becomes 1.5.
                Assert.Equal(1.5, tlm.Data[2].RealTime);
                // FirstStatus gives the key=value pairs of the status record; its value 2 is read
                // as MULTIROTOR.
                Assert.Equal(UAVTYPE.MULTIROTOR, (UAVTYPE)tlm.FirstStatus()["无人机型"]);
                Assert.Equal("2024-05-01 08:00:00", ((Tlm0SLWorkStatus)tlm.QueryTlm(StdTlmDef.UavCmdDef, 0).Value)["UAV出舱时间"]);

                Assert.Null(tlm.CurrentTlm);
                // Nothing is current before the first step, so stepping back gives null.
                Assert.Null(tlm.StepTlm(StdTlmDef.UavDataDef, -1));
                Assert.Equal(30.5, ((AbsPos)tlm.StepTlm(StdTlmDef.UavDataDef, 1).Value).Lat);
                // From the first position, NextTlm with 5 still lands on the second and last one;
                // one more step gives null.
                Assert.Equal(30.6, ((AbsPos)tlm.NextTlm(StdTlmDef.UavDataDef, 5).Value).Lat);
                Assert.Null(tlm.NextTlm(StdTlmDef.UavDataDef, 1));
                // Stepping back from the last position lands on Data[2], the record between the
                // two positions, and makes it current.
                Assert.Equal(LinkDef.TlmType.EStd3, tlm.StepTlm(StdTlmDef.UavDataDef, -1).TlmType);
                Assert.Same(tlm.Data[2], tlm.CurrentTlm);
            }
            finally
            {
                File.Delete(name);
            }
        }

        /// <summary>
        /// An adapter that keeps what is written.
        /// </summary>
        private class ByteAdapter : CommAdapter
        {
            /// <summary>
            /// Collects every byte the link writes, in order, so the test can compare the exact
            /// frame.
            /// </summary>
            public readonly List<byte> Written = new List<byte>();
            private bool _mOpen;
            /// <summary>
            /// Open only sets the flag that IsOpened reports, so TPLink sees an open channel with
            /// no device behind it.
            /// </summary>
            public override bool Open() => _mOpen = true;
            public override void Close() => _mOpen = false;
            public override bool IsOpened => _mOpen;
            public override void WriteData(string text) { }
            public override void WriteLine(string text) { }
            public override void WriteData(byte[] buffer, int offset, int count)
            {
                lock (Written) Written.AddRange(buffer.Skip(offset).Take(count));
            }
        }

        [Fact]
        public void NudgesTheLandingWithOneJoystickByteAndTalliesIt()
        {
            var adapter = new ByteAdapter();
            var link = new TPLink(adapter);
            Assert.True(link.Open());
            var land = new UavAdjustmentLand(link);
            var changes = new List<float>();
            var changed = new ManualResetEventSlim();
            land.DisChange += (s, e) => { lock (changes) changes.Add(e.NorthDis); changed.Set(); };

            // One North nudge sends a single six-byte frame, raises DisChange and adds 1 to the
            // north distance.
            land.SetJoy(AdjustmentCtrlType.North);
            Assert.True(changed.Wait(3000));
            Assert.Equal(1, land.Distance(AdjustmentCtrlType.North));
            Assert.Equal(new byte[] { 0xF5, 0xF5, 0x23, 0x01, 0x03, 0x80 }, adapter.Written);

            // JoyType2Byte gives the byte for each direction, such as 0x01 for Idle and 0x40 for
            // South.
            Assert.Equal(0x01, land.JoyType2Byte(AdjustmentCtrlType.Idle));
            Assert.Equal(0x40, land.JoyType2Byte(AdjustmentCtrlType.South));
            // PauseStatus reads as the text TRUE until PauseLand(false) sets it to FALSE.
            Assert.Equal("TRUE", land.PauseStatus);
            land.PauseLand(false);
            Assert.Equal("FALSE", land.PauseStatus);
            link.Close();
        }
    }
}
