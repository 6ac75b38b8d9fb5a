/*
 * Runs the pre-flight wizard's reads and writes against a connected Aircraft, using
 * FleetTests.ConnectFleet and WaitFor, and parses a task-panel data row into guide points. Break
 * point reads and route uploads go through GlobalData's queue or TranAct and report back through
 * static events and handlers, so each test subscribes before submitting and polls for the result.
 * The fleet is torn down in Dispose after each test, in the same collection as FleetTests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Component.Global;
using Component.UAV;
using Component.UObj;
using GMap.NET;
using GISView.Wizard;
using HostShare.UAV;
using UAVSim;
using Xunit;

namespace GISView.Tests
{
    /// <summary>
    /// The pre-flight wizard's work on the stand-in aircraft (break point, route upload, field
    /// writes) and the task panel's guide points.
    /// </summary>
    [Collection("Fleet")]
    public class WizardTests : IDisposable
    {
        public void Dispose() => UAVAdmin.DeInit(false);

        [Fact]
        public void AGuideRowMakesAPointFromItsValueColumns()
        {
            // All 74 columns exist and the even ones hold a label text, so only the odd columns
            // filled below carry values.
            var table = new DataTable();
            for (var i = 0; i < 74; i++)
                table.Columns.Add("c" + i);
            var row = table.NewRow();
            for (var i = 0; i < 74; i++)
                row[i] = i % 2 == 0 ? "标签" : "";
            // Column 31 holds the grid position; in column 39 the first three hex pairs make X
            // (0x010203), the next three Y (0x0A0B0C), and the last three the time 07:18:04.
            row[31] = "3300000+500000";
            row[39] = "01:02:03:0a:0b:0c:7:18:04";
            row[41] = "3";
            var points = new List<GuidePoint>();
            GuidePoint.Add(points, row, false);

            var p = Assert.Single(points);
            Assert.Equal(0x010203, p.X);
            Assert.Equal(0x0A0B0C, p.Y);
            Assert.Equal(new TimeSpan(7, 18, 4), p.Time.TimeOfDay);
            // Grid column 500000 m is the central meridian of UTM zone 50.
            Assert.Equal(117, p.Lon, 6);

            // Only the label columns: nothing to read.
            row[31] = row[39] = "";
            GuidePoint.Add(points, row, true);
            Assert.Single(points);
        }

        [Fact]
        public void TheBreakPointIsReadFromTheAircraft()
        {
            using (var aircraft = new Aircraft())
            {
                var uav = FleetTests.ConnectFleet(aircraft);
                // The break point is stored as degrees times 10^7, so 301234567 should read back
                // as 30.1234567.
                var brk = aircraft.Objects.GetUObj<UObjMisBreakPoint>();
                brk.Member.Lat = 301234567;
                brk.Member.Lng = 1207654321;
                GetBreakPosTransact read = null;
                // TransEvent is static and fires for other transaction types too; the handler
                // keeps the latest GetBreakPosTransact and leaves read unchanged for anything
                // else, and is removed once it has one.
                TransactBase.TransactMsgHandler onRead = trans => read = trans as GetBreakPosTransact ?? read;
                TransactBox.TransEvent += onRead;

                // The request is queued by UAV name, and the answer lands in that UAV's GlobalData
                // entry read below.
                GlobalData.AddInTransactQueue(emTransType.ASK_BREAK_POS, uav.Name);
                FleetTests.WaitFor(() => read != null);
                TransactBox.TransEvent -= onRead;
                Assert.True(read.TransactBox.Success);
                var data = GlobalData.GetUavData(uav.Name);
                Assert.Equal(30.1234567, data.LonLat.Lat, 7);
                Assert.Equal(120.7654321, data.LonLat.Lng, 7);
            }
        }

        [Fact]
        public void ARouteGoesUpAsCommandFramesAndItsHandlerRunsOnce()
        {
            using (var aircraft = new Aircraft())
            {
                var uav = FleetTests.ConnectFleet(aircraft);
                // Two waypoints of one parent, using the uplink command list's entries at indexes
                // 0 and 16.
                var points = new List<NavPoint>
                {
                    new NavPoint { PointId = 1, ParentId = 1, LonLat = new PointLatLng(30.1, 120.1), TargetAlt1 = 50, numSpeed = 10, CmdId = WpCmd.Cmds_AvaliableUplink[0] },
                    new NavPoint { PointId = 2, ParentId = 1, LonLat = new PointLatLng(30.2, 120.2), TargetAlt1 = 50, numSpeed = 10, CmdId = WpCmd.Cmds_AvaliableUplink[16] },
                };
                var breakIndex = 0;
                var cmds = new CmdGetTransact().UavCmdBaseToBytes(points, ref breakIndex, uav.Name);
                Assert.Equal(1, cmds[1].Param15);
                var box = new TransactBox { UObjNameList = new List<string> { uav.Name }, TaskName = uav.Name, Cmds = cmds };
                var done = 0;
                TransactBase.TransactMsgHandler handler = t => done++;
                // The same handler is registered twice for CMD_DESTINATION; the done count of 1
                // below shows it runs once per upload.
                TranAct.AddSyncHandlerDelegate(TransType.CMD_DESTINATION, handler);
                TranAct.AddSyncHandlerDelegate(TransType.CMD_DESTINATION, handler);

                TranAct.SubmitTran(new CmdSetTransact(box));
                FleetTests.WaitFor(() => done > 0);
                Assert.True(box.Success, box.ErrMsg);
                // The aircraft stores exactly the bytes GetFlyWayUploadBytes makes from these
                // commands, and the verify info for CMD_WAY_TYPE is the sum of those bytes in hex:
                // bytes 0x10 and 0x20 would give 30.
                Assert.Equal(ProtocolUtil.GetFlyWayUploadBytes(cmds, PKT_TYPE.CMD_WAY_TYPE), aircraft.Mission);
                Assert.Equal(1, done);
                Assert.Equal(aircraft.Mission.Sum(b => b).ToString("X"), GlobalData.GetVerifyInfo(uav.Name, (int)GlobalData.emPktType.CMD_WAY_TYPE));
            }
        }

        [Fact]
        public void TheSpeedPageWritesTheCruiseSpeedAndTheConfirmationCarriesIt()
        {
            // Both the aircraft and the fleet entry are multirotor, so the cruise speed lands in
            // the copter WpNavSetting object.
            using (var aircraft = new Aircraft(UAVTYPE.MULTIROTOR))
            {
                var uav = FleetTests.ConnectFleet(aircraft, UAVTYPE.MULTIROTOR);
                Assert.Same(uav, UAV.SelectedItem);
                TransactBase written = null;
                uav.StatusLct.Dima.dma_tar_Q0 = 850;
                // WriteQ0UntilqExceptionTimeOut hands the write transaction back by ref; after its
                // END event the feedback value, the local dma_Q0 and the on-board speed must all
                // be 850.
                uav.StatusLct.Dima.WriteQ0UntilqExceptionTimeOut(ref written);
                FleetTests.WaitFor(() => written.State.Event == TransEvent.END);
                Assert.True(written.IsFeedback);
                Assert.Equal(850f, written.Val.FloatVal);
                Assert.Equal(850u, uav.StatusLct.Dima.dma_Q0);
                Assert.Equal(850, aircraft.Objects.GetUObj<Component.UObj.COPTER.UObjWpNavSetting>().Member.Speed);

                // The fail-safe fields (13000, 13001) are not in this aircraft's tables: refused
                // before anything is sent, under the id the fail-safe page listens for.
                TransactBase failSafe = null;
                // EvTransactEnd reports the refused write, so its Id and IsFeedback can be read.
                uav.EvTransactEnd += (s, t) => failSafe = t;
                UAV.SelectedItem.SetValue(13000, 10.5f);
                FleetTests.WaitFor(() => failSafe != null);
                Assert.Equal(13000u, failSafe.Id);
                Assert.False(failSafe.IsFeedback);
            }
        }
    }
}
