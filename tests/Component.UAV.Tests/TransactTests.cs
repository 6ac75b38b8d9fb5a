/*
 * Tests run UAVItem transactions against a simulated Aircraft: field and object reads and writes,
 * a timeout, a user cancel, transactions run one after another, refusal in HIL mode and refusal
 * with no link. Each test connects through the inherited Connect, builds a transaction with one of
 * the item's New* factories, runs it with Run and checks the returned Status. It then checks the
 * aircraft's side, the item's side, or both. Tests that dispose the aircraft right after
 * connecting depend on it no longer answering while the item's link stays open.
 */
using System.Collections.Generic;
using System.Threading;
using Component.TPLinkNS;
using Component.UObj;
using UAVSim;
using Xunit;

namespace Component.UAV.Tests
{
    public class TransactTests : Link
    {
        [Fact]
        public void ReadsAndWritesFields()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                var cam = item.UObjAdmin.GetUObj<UObjCamState>();
                var lat = UObjAdmin.FieldId(cam, "Lat");
                var sn = UObjAdmin.FieldId(cam, "SN");

                // Both fields go in one transaction. With the last argument true, the aircraft
                // counts one flash save, while the object write below with false leaves the count
                // at 0.
                var write = item.NewTransactWriteField(new[] { lat, sn }, new object[] { 301234567, 77 }, true);
                Assert.Same(Status.Success, Run(item, write));
                Assert.True(write.TransactSucc);
                Assert.Equal(301234567, aircraft.Objects.GetValue(lat));
                // Each field comes back in its own type: Lat as int, SN as ushort.
                Assert.Equal((ushort)77, aircraft.Objects.GetValue(sn));
                Assert.Equal(1, aircraft.FlashSaves);

                // Values put on the aircraft as doubles are read back converted to the field
                // types, so -5.0 arrives as the int -5 and 9.0 as the ushort 9.
                aircraft.Objects.SetValue(lat, -5.0);
                aircraft.Objects.SetValue(sn, 9.0);
                var read = item.NewTransactReadField(new[] { lat, sn });
                Assert.Same(Status.Success, Run(item, read));
                Assert.Equal(-5, item.UObjAdmin.GetValue(lat));
                Assert.Equal((ushort)9, item.UObjAdmin.GetValue(sn));
                Assert.Equal(100, read.Percent);

                // A field the aircraft does not have is refused and ends the read as an error.
                var failed = false;
                // The id is built from numeric parts instead of a field of cam, so the aircraft
                // has no such field.
                var bad = item.NewTransactReadField(UObjAdmin.FieldId(21, 99, 0));
                bad.FailMsg += t => failed = true;
                Assert.Same(Status.RspErr, Run(item, bad));
                Assert.True(failed);
                Assert.False(bad.TransactSucc);
                // The response error carries the refusal code written in hexadecimal.
                Assert.Contains("0x10", bad.RspError);
            }
        }

        [Fact]
        public void ReadsAndWritesObjects()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                var cam = item.UObjAdmin.GetUObj<UObjCamState>();
                // These members change only on the local copy until the write below sends the
                // whole object.
                cam.Member.Roll = -12;
                cam.Member.TS = 123456;
                cam.Member.Test = 3;
                Assert.Same(Status.Success, Run(item, item.NewTransactWriteUObj(new UObjBase[] { cam }, false)));
                var onBoard = aircraft.Objects.GetUObj<UObjCamState>();
                Assert.Equal(cam.Member, onBoard.Member);
                Assert.Equal(0, aircraft.FlashSaves);

                onBoard.Member.Alt = 4321;
                onBoard.Member.Roll = 5;
                // Reading by the object name overwrites the local cam.Member with the aircraft's
                // values, including Alt, which was never written.
                Assert.Same(Status.Success, Run(item, item.NewTransactReadUObj(new[] { "CamState" })));
                Assert.Equal(onBoard.Member, cam.Member);
            }
        }

        [Fact]
        public void TimesOutWhenTheAircraftIsSilent()
        {
            // There is no using block, so the item stays connected after the aircraft goes silent
            // and is disconnected by hand at the end.
            var aircraft = new Aircraft();
            var item = Connect(aircraft);
            aircraft.Dispose();
            var modes = new List<TransactModeEvt>();
            // The recorded modes show the read entering the real queue and then timing out.
            item.TransactMgr.EvTransactModeEvt += (t, evt) => modes.Add(evt);
            var read = item.NewTransactReadField(1u);
            read.Timeout = 200;
            var timedOut = false;
            read.TmrOutMsg += t => timedOut = true;
            Assert.Same(Status.Timeout, Run(item, read));
            Assert.True(timedOut);
            Assert.Equal(new[] { TransactModeEvt.PushedInREAL, TransactModeEvt.Timeout }, modes.ToArray());
            Assert.Equal(TransactModeEvt.Timeout, read.TransactMode);
            // The next transaction waits until the item is idle, because transactions run one at a
            // time.
            WaitFor(() => !item.IsTransacting());

            // With the link closed under it, the timer reports how long the step waited and ends
            // the transaction.
            var stuck = item.NewTransactReadField(1u);
            stuck.Timeout = 200;
            // The action closes the link while the read is running, so the result is RspErr, not
            // Timeout.
            Assert.Same(Status.RspErr, Run(item, stuck, t => item.DataLink.Close()));
            // The pattern requires a reported wait of at least 200 ms: any three-digit value from
            // 200 up, or any value with four or more digits.
            Assert.Matches(@"^超时\(([2-9]\d\d|\d{4,})ms\)", stuck.RspError);
            item.BeginDisConnect();
        }

        [Fact]
        public void TheUserCancels()
        {
            var aircraft = new Aircraft();
            var item = Connect(aircraft);
            aircraft.Dispose();
            var cancelled = false;
            var write = item.NewTransactWriteUObj(new[] { item.UObjAdmin.GetUObj<UObjCamState>() }, true);
            write.Timeout = 5000;
            write.CancelMsg += t => cancelled = true;
            // The 5000 ms timeout leaves room for the cancel to decide the outcome, and the final
            // state is the END event of a SEND step.
            Assert.Same(Status.UserCancel, Run(item, write, t => t.Cancel()));
            Assert.True(cancelled);
            Assert.Equal(TransEvent.END, write.State.Event);
            Assert.Equal(TransType.SEND, write.State.Type);
            item.BeginDisConnect();
        }

        [Fact]
        public void RunsTransactionsInTurnAndNoneInHilMode()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                var order = new List<string>();
                item.EvTransactBegin += (s, t) => order.Add("+" + t.Name);
                item.EvTransactEnd += (s, t) => order.Add("-" + t.Name);
                var arm = item.NewTransactArm(true);
                var done = new ManualResetEventSlim();
                var save = item.NewTransactSave2Flash();
                save.EvTransactDone += s => done.Set();
                // Both are queued without waiting, and the recorded order shows the arm ending
                // before the save begins.
                item.BeginTransact(arm);
                item.BeginTransact(save);
                Assert.True(done.Wait(3000));
                WaitFor(() => order.Count == 4);
                Assert.Equal(new[] { "+解锁", "-解锁", "+保存参数", "-保存参数" }, order);
                Assert.True(aircraft.Armed);

                // In HIL mode the disarm is refused as PushedInHIL, nothing starts, and the
                // aircraft stays armed.
                item.HilMode = true;
                var refused = item.NewTransactArm(false);
                Assert.Same(Status.RspErr, Run(item, refused));
                Assert.Equal(TransactModeEvt.PushedInHIL, refused.TransactMode);
                Assert.False(item.IsTransacting());
                Assert.True(aircraft.Armed);
            }
        }

        [Fact]
        public void RefusesToPostWithoutALink()
        {
            // A new item has no data link, so a run is refused with a fixed message.
            var item = new UAVItem();
            Assert.Null(item.DataLink);
            var read = item.NewTransactReadField(1u);
            Assert.Same(Status.RspErr, Run(item, read));
            Assert.Equal("游戏盒未连接.", read.RspError);
        }
    }
}
