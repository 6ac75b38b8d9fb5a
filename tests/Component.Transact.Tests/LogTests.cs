/*
 * Reads log lists and log data from the simulated aircraft through UAVItem transactions. Each test
 * connects a new Aircraft, fills its Logs with time and value tuples, and uses Link.Run to block
 * until the transaction finishes. The expected results show how entries are named: a log at
 * position p in Logs gets address p << 16 and a name ending in p + 1, and the list comes back
 * sorted by time. The third test steers TransactGetLogMeta from its StepMsg handler.
 */
using System;
using System.Linq;
using Component.UAV;
using UAVSim;
using Xunit;

namespace Component.Transact.Tests
{
    public class LogTests : Link
    {
        [Fact]
        public void ReadsTheLogListSortedAndOneLogAgain()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                // Logs not in date order; arming records one more.
                for (var i = 0; i < 10; i++)
                    aircraft.Logs.Add(Tuple.Create(new DateTime(2024, 3, 20 - i % 5, 8, 0, i), (uint)i));
                // Arming adds an eleventh log, the one for the flight now under way.
                Assert.Same(Status.Success, Run(item, item.NewTransactArm(true)));

                var list = item.NewTransactReadLogMeta("下载日志");
                Assert.Same(Status.Success, Run(item, list));
                Assert.Equal(11, list.Meta.Length);
                // The earliest day holds logs 4 and 9, so they come first, named with suffixes 5
                // and 10.
                Assert.Equal("240316_080004_5", list.Meta[0].Name);
                Assert.Equal("240316_080009_10", list.Meta[1].Name);
                var flying = list.Meta.Single(m => m.Protect);
                // The log added by arming is at position 10, so its address is 10 << 16. It is
                // marked Protect both in the list and in LogPool.
                Assert.Equal(10u << 16, flying.Addr);
                Assert.True(LogPool.GetLogMeta(flying).Protect);

                // Once the flight ends, reading that log again refreshes the pool's copy.
                Assert.Same(Status.Success, Run(item, item.NewTransactArm(false)));
                Assert.Same(Status.Success, Run(item, item.NewTransactReadLogData("下载日志", flying)));
                Assert.False(LogPool.GetLogMeta(flying).Protect);

                // No log exists at position 99, so the aircraft refuses the read and the
                // transaction ends in RspErr with the refusal text.
                var missing = item.NewTransactReadLogData("下载日志", new LogMeta { Addr = 99u << 16 });
                Assert.Same(Status.RspErr, Run(item, missing));
                Assert.Equal("下载日志被拒绝(0x10).", missing.RspError);
            }
        }

        [Fact]
        public void ReadsThePosList()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                aircraft.Logs.Add(Tuple.Create(new DateTime(2024, 5, 1, 9, 30, 0), 100u));
                aircraft.Logs.Add(Tuple.Create(new DateTime(2024, 5, 2, 9, 30, 0), 200u));

                var pos = new TransactGetPosList(item);
                Assert.Same(Status.Success, Run(item, pos));
                // The two addresses follow the logs' positions 0 and 1.
                Assert.Equal(new[] { 0u, 1u << 16 }, pos.Items.Select(m => m.Addr));
                Assert.Equal("240502_093000_2", pos.Items[1].Name);
            }
        }

        [Fact]
        public void ThePosPageStepsListThePosFilesThenPullOne()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                aircraft.Logs.Add(Tuple.Create(new DateTime(2024, 5, 1, 9, 30, 0), 100u));
                aircraft.Logs.Add(Tuple.Create(new DateTime(2024, 5, 2, 9, 30, 0), 200u));

                // As the POS page drives them: the list from its start time, then the file it names.
                var scan = new TransactGetLogMeta("ScanPosData", null, true);
                // StepMsg fires on every step. Only after OrderList succeeds does the handler ask
                // for metas from SyncStartTime, with DumpList as the next step.
                scan.StepMsg += t => { if (scan.Step == TransactGetLogMeta.StepCode.OrderList && scan.State)
                    scan.GetMetasPull(DateTime.Parse(scan.SyncStartTime), 100, "4", TransactGetLogMeta.StepCode.DumpList); };
                scan.AttachTo(item);
                Assert.Same(Status.Success, Run(item, scan));
                // SyncStartTime comes out as the earliest log's time, to the second.
                Assert.Equal("2024-05-01 09:30:00", scan.SyncStartTime);
                Assert.Equal(new[] { "240501_093000_1", "240502_093000_2" }, scan.GetLogMetaList().Select(m => m.Name));

                // This form is built without an item. SyncStartOrder names the log to pull, and
                // after OrderList the handler asks for one meta and goes on to PullPosData.
                var pull = new TransactGetLogMeta("ScanPosData", false) { SyncStartOrder = "240502_093000_2" };
                pull.StepMsg += t => { if (pull.Step == TransactGetLogMeta.StepCode.OrderList)
                    pull.GetMetasPull(DateTime.MinValue, 1, "4", TransactGetLogMeta.StepCode.PullPosData); };
                pull.AttachTo(item);
                Assert.Same(Status.Success, Run(item, pull));
                // The pulled log is the second one, at address 1 << 16.
                Assert.Equal(1u << 16, pull.Pulled.Meta.Addr);
            }
        }
    }
}
