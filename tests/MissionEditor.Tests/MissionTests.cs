/*
 * Follows a mission from its JSON text to the aircraft and back. JsonLoader parses the text into
 * MsgMission, and MissionTables builds the editor's pattern and command tables from it. UAVMisFile
 * compiles it into sequenced frames while raising CmpEvent messages, and a simulated Aircraft
 * takes the upload and download through UAVAdmin over a loopback connection. The aircraft test
 * rewrites the global HostConfig UAV list and calls UAVAdmin.DeInit in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Component.Mission;
using Component.Mission.IO;
using Component.UAV;
using Component.UObj;
using HostShare;
using HostShare.UAV;
using UAVSim;
using Xunit;

namespace MissionEditor.Tests
{
    public class MissionTests
    {
        /// <summary>
        /// The mission has one flight pattern and two commands; the second command carries two
        /// actions. The Crc32 value only needs to survive the round trip.
        /// </summary>
        private const string Json = @"{""Crc32"":7,
            ""Patterns"":[{""Lat"":30.5,""Lng"":120.25,""Alt"":80,""Speed"":5,""Entry"":true,""Yaw"":90}],
            ""Cmds"":[{""Number"":1,""Name"":""起飞"",""Comment"":""c"",""Phase"":""P1"",""Actions"":[""Takeoff 0 0 0 0 0""]},
                      {""Number"":2,""Name"":""航线"",""Actions"":[""Flyto 100 39.9,116.4 5"",""Delay 1 7 5 100 0""]}]}";

        [Fact]
        public void MissionJsonFillsThePatternAndCommandTables()
        {
            var msg = JsonLoader.JsonToMsg<MsgMission>(Json);
            var ptn = MissionTables.GenPtnDt(msg.Patterns.Select(p => (UObjFlyPTN)p)).Rows[0];
            // The first column is the row index; the coordinates, altitude and speed are stored as
            // text.
            Assert.Equal(new object[] { 0, "30.5", "120.25", "80", "5" }, ptn.ItemArray.Take(5));
            Assert.Equal("true", ptn["Entry"]);
            // Immediately is absent from the JSON and comes out as "false".
            Assert.Equal("false", ptn["Immediately"]);
            Assert.Equal("90", ptn["Yaw"]);

            var cmds = MissionTables.GenCmdDt(msg.Cmds).Rows.Cast<DataRow>().ToList();
            Assert.Equal(new object[] { 1, 1, "起飞", "c", "P1", "Takeoff 0 0 0 0 0" }, cmds[0].ItemArray);
            // Several actions of one command are joined with " , " in a single cell.
            Assert.Equal("Flyto 100 39.9,116.4 5 , Delay 1 7 5 100 0", cmds[1]["Actions"]);

            // Written back, the file keeps its values and nothing else of the objects.
            var again = JsonLoader.JsonToMsg<MsgMission>(JsonLoader.MsgToJson(msg));
            Assert.Equal(120.25, again.Patterns[0].Lng);
            Assert.Equal(7u, again.Crc32);
            // Fields such as InstId that are not part of the mission text are left out of the
            // written JSON.
            Assert.DoesNotContain("InstId", JsonLoader.MsgToJson(msg));
        }

        [Fact]
        public void CompileReportsEachCommandAndRefusesABadLine()
        {
            var mis = new UAVMisFile(-1, false, UProtocol.NetCode.NULL_CHAINCODE);
            var msgs = new List<CmpEventArgs>();
            mis.CmpEvent += msgs.Add;
            mis.LoadFromJson(Json);
            // The three actions across the two commands give three frames, numbered from zero.
            Assert.Equal(new short[] { 0, 1, 2 }, mis.Frames.Select(f => f.Sequence));
            Assert.Equal(new[] { CmpEventArgs.MsgType.json_validate_start, CmpEventArgs.MsgType.Info, CmpEventArgs.MsgType.json_validate_peroid, CmpEventArgs.MsgType.json_validate_end },
                msgs.Where(m => m.Index == 0).Select(m => m.Level).ToArray());
            // The text of the last period message is expected to be "100".
            Assert.Equal("100", msgs.Last(m => m.Level == CmpEventArgs.MsgType.json_validate_peroid).MsgText);

            msgs.Clear();
            var bad = Json.Replace("Delay 1 7 5 100 0", "Jump nowhere");
            // The unknown action makes the load throw InvalidDataException after exactly one Error
            // event, and that event has the second command's index.
            Assert.Throws<InvalidDataException>(() => mis.LoadFromJson(bad));
            var error = Assert.Single(msgs, m => m.Level == CmpEventArgs.MsgType.Error);
            Assert.Equal(1, error.Index);
            // The failed load leaves the three frames from the earlier successful load in place.
            Assert.Equal(3, mis.Frames.Count);
        }

        [Fact]
        public void UploadsAndDownloadsTheMissionThroughTheAircraft()
        {
            using (var aircraft = new Aircraft())
            {
                HostConfig.Config.UAVs.Clear();
                // The connection string points at the simulated aircraft's port on the loopback
                // address.
                HostConfig.Config.UAVs.Add(new UAVConfig { Name = "U1", Type = UAVTYPE.RESERVE, ConnName = $"13;127.0.0.1;{aircraft.Port};127.0.0.1;0;" });
                UAVAdmin.Init();
                try
                {
                    var item = UAVAdmin.CurUav;
                    item.BeginConnect();
                    // BeginConnect returns before the link is up, so the test polls the operation
                    // state until it reads Connected.
                    WaitFor(() => item.Property<UavOperState>("UavOperState").Value == UavOperState.Connected);

                    var up = new UAVMisFile(-1, false, UProtocol.NetCode.NULL_CHAINCODE);
                    up.LoadFromJson(Json);
                    var upload = new TransactUpload(up);
                    up.SetTransact(upload);
                    Run(upload);
                    Assert.True(upload.TransactSucc, upload.RspError);
                    // The aircraft must hold exactly the concatenated bytes of the compiled
                    // frames, in frame order.
                    Assert.Equal(up.Frames.SelectMany(f => f.GetBytes()), aircraft.Mission);
                    Assert.False(File.Exists(upload.MisFile));

                    var down = new UAVMisFile(-1, false, UProtocol.NetCode.NULL_CHAINCODE);
                    var download = new TransactDownload();
                    down.SetTransact(download);
                    Run(download);
                    Assert.True(download.TransactSucc, download.RspError);
                    // Each downloaded command holds a single action, so the two-action command
                    // comes back split in two.
                    Assert.Equal(new[] { "Takeoff", "Flyto", "Delay" }, down.JsonMsg.Cmds.Select(c => c.Actions.Single().Split(' ')[0]));
                    Assert.Contains("Flyto 100 39.9,116.4 5", down.JsonText);
                }
                finally
                {
                    UAVAdmin.DeInit(false);
                }
            }
        }

        /// <summary>
        /// DoneMsg is subscribed before BeginTransact, so a transaction that finishes at once still
        /// sets the event. A wait longer than 10 s fails the test.
        /// </summary>
        private static void Run(TransactBase trans)
        {
            var done = new ManualResetEventSlim();
            trans.DoneMsg += s => done.Set();
            trans.AttachUav.BeginTransact(trans);
            Assert.True(done.Wait(10000));
        }

        /// <summary>
        /// The loop polls every 10 ms until the condition holds or the deadline passes. The final
        /// assert checks the condition once more, so a timeout fails the test.
        /// </summary>
        private static void WaitFor(Func<bool> condition, int seconds = 5)
        {
            var until = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < until) Thread.Sleep(10);
            Assert.True(condition());
        }
    }
}
