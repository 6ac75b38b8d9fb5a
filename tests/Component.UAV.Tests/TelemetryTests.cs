/*
 * Connects a UAVItem to an Aircraft and checks that the aircraft's telemetry records update the
 * item's state, properties and events. Commands run as transactions change the aircraft, and the
 * test waits for later records to report the change. The second test registers two fields for user
 * telemetry and checks that their values come back into the item's own object admin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.GIS;
using Component.TPLinkNS;
using Component.UObj;
using UAVSim;
using Xunit;

namespace Component.UAV.Tests
{
    public class TelemetryTests : Link
    {
        [Fact]
        public void RecordsReachTheItemStateAndItsEvents()
        {
            using (var aircraft = new Aircraft(lat: 31.5, lng: 121.25, alt: 8))
            {
                // Item only configures the item, so the handlers below are attached before any
                // record can arrive; Connect then reuses the same item.
                var item = Item(aircraft);
                var positions = new List<AbsPos>();
                var names = new HashSet<string>();
                item.Property<AbsPos>("Pos").Changed += (p, v) =>
                {
                    lock (positions) positions.Add(v);
                    return true;
                };
                item.PropertyChanged += (s, e) =>
                {
                    lock (names) names.Add(e.PropertyName);
                };
                Connect(aircraft, item);
                // Records arrive only after connecting, so the test polls until the first position
                // has been seen.
                WaitFor(() => { lock (positions) return positions.Count > 0; });
                Assert.Equal(31.5, item.UAVSts.LocPos.Lat);
                Assert.Equal(121.25, item.UAVSts.LocPos.Lng);
                Assert.Equal(8, item.Property<AbsPos>("Pos").Value.Alt);

                // Commands change the aircraft, and its records bring the change back.
                Assert.Same(Status.Success, Run(item, item.NewTransactArm(true)));
                // The takeoff arguments are two floats, 20 and 5, in BitConverter's native byte
                // order.
                var takeoff = new TransactCmd(item, LinkDef.SubCmd.Takeoff, "起飞", BitConverter.GetBytes(20f).Concat(BitConverter.GetBytes(5f)).ToArray());
                Assert.Same(Status.Success, Run(item, takeoff));
                Assert.Same(Status.Success, Run(item, item.NewTransactStartPtn(4)));
                // This polls because the records that reflect the commands arrive after the
                // transactions have already finished.
                WaitFor(() => item.UAVSts.PtnTriggerType == 4 && item.UAVSts.StageStatus == 2 && item.UAVSts.LocPos.Alt > 20);
                Assert.True(item.UAVSts.OriPos.Count > 2);
                lock (names) Assert.Subset(names, new HashSet<string> { "Connected", "Pos", nameof(UAVItem.UAVSts), UAVItem.PropNameTransactStepInfo, nameof(UAVItem.CurStatus) });
            }
        }

        [Fact]
        public void RegisteredFieldsComeBackAsUserTelemetry()
        {
            using (var aircraft = new Aircraft())
            {
                var item = Connect(aircraft);
                var lng = UObjAdmin.FieldId(aircraft.Objects.GetUObj<UObjCamState>(), "Lng");
                var yaw = UObjAdmin.FieldId(aircraft.Objects.GetUObj<UObjCamState>(), "Yaw");
                // The values are set on the aircraft's own objects; the item learns them only
                // through the telemetry registered below.
                aircraft.Objects.SetValue(lng, 1212345.0);
                aircraft.Objects.SetValue(yaw, 270.0);

                var cfg = FCUsrTlmCfg.Default();
                cfg.Hz = 20;
                cfg.uobjId.Add(lng);
                cfg.uobjId.Add(yaw);
                var sent = 0;
                FCUsrTlmData received = null;
                item.EvUsrTlmSend += (s, d) => sent++;
                item.EvUsrTlmRecv += (s, d) => received = d;
                var reg = item.NewTransactUsrTelem(cfg);
                // Registering sends the configuration once, as EvUsrTlmSend counts, and the
                // transaction must succeed before SetUsrTlmCfg is tried.
                Assert.Same(Status.Success, Run(item, reg));
                Assert.Equal(1, sent);
                Assert.True(item.SetUsrTlmCfg(cfg));

                WaitFor(() => received != null);
                // Six data bytes carry both fields; the values then land in the item's UObjAdmin,
                // with the yaw as a ushort.
                Assert.Equal(6, received.Data.Length);
                Assert.Equal(1212345, item.UObjAdmin.GetValue(lng));
                Assert.Equal((ushort)270, item.UObjAdmin.GetValue(yaw));

                item.BeginDisConnect();
                // Once disconnecting has begun, the configuration is refused.
                Assert.False(item.SetUsrTlmCfg(cfg));
            }
        }
    }
}
