/*
 * Exercises the configuration data the setting pages use, at three levels: dotted parameter paths
 * written and read on a UAVBase's ConfigData and checked against the setting objects behind them,
 * a full read and write round trip against a simulated aircraft over its port, and per-type PID
 * loop tables from UObjAdmin.Create. The round-trip test changes global state
 * (HostConfig.Config.UAVs, UAVAdmin, ConfigDockPage.WorkingUAV) and waits on each transaction
 * through Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Component.UAV;
using Component.UObj;
using HostShare;
using HostShare.UAV;
using UAVSim;
using Xunit;

namespace SettingEditor.Tests
{
    /// <summary>
    /// The parameter store and PID loops the pages read and write, on a working aircraft.
    /// </summary>
    public class ConfigTests
    {
        [Fact]
        public void ThePagesParameterNamesReachTheSettingObjects()
        {
            var uav = new UAVBase { UavType = UAVTYPE.FIXEDWING };
            var data = uav.UObjAdmin.ConfigData;

            // As the battery page writes them: a byte type, a float scale, an int port.
            data.SetData("d_AD_CHAN.BAT2_Gauge.type", (byte)BATTERYTYPE.SMBUS);
            // fScale is written as a float but the setting object keeps an integer, so 1234.4f
            // shows up below as Scale 1234.
            data.SetData("d_AD_CHAN.BAT2_Gauge.fScale", 1234.4f);
            data.SetData("d_AD_CHAN.BAT1_Gauge.nPortNumber", 3);
            data.Set("d_SERVO[2].wdNeutral", (ushort)1520);

            Assert.Equal(BATTERYTYPE.SMBUS, (BATTERYTYPE)data.GetData("d_AD_CHAN.BAT2_Gauge.type"));
            // Only BAT2's type was set, so BAT1 keeps NONE; BAT2 is the battery setting object
            // with InstId 1.
            Assert.Equal(BATTERYTYPE.NONE, (BATTERYTYPE)data.GetData("d_AD_CHAN.BAT1_Gauge.type"));
            var bat2 = (UObjBatSetting)System.Linq.Enumerable.First(uav.UObjAdmin.Objs, o => o is UObjBatSetting && o.InstId == 1);
            Assert.Equal(1234, bat2.Member.Scale);
            // Get<int> converts from whatever width the field has, so the ushort 1520 written
            // above reads back as int 1520.
            Assert.Equal(3, data.Get<int>("d_AD_CHAN.BAT1_Gauge.nPortNumber"));
            Assert.Equal(1520, data.Get<int>("d_SERVO[2].wdNeutral"));

            // The copy a page renders from holds the same values.
            Assert.Equal(1520, UAVBase.Copy(uav).UObjAdmin.ConfigData.Get<int>("d_SERVO[2].wdNeutral"));
            // A member name the servo record lacks throws KeyNotFoundException, and 70000 does not
            // fit wdMin, so the store throws OverflowException rather than keeping a wrapped
            // value.
            Assert.Throws<KeyNotFoundException>(() => data.GetData("d_SERVO[0].wdCenter"));
            Assert.Throws<OverflowException>(() => data.SetData("d_SERVO[0].wdMin", 70000));
        }

        [Fact]
        public void ReadFillsThePagesAndWriteStoresTheirEditsOnTheAircraft()
        {
            using (var aircraft = new Aircraft(UAVTYPE.FIXEDWING))
            {
                // The aircraft holds these values before connecting, so the read below passes only
                // if they travel over the connection.
                aircraft.Objects.ConfigData.SetData("d_AD_CHAN.BAT2_Gauge.fScale", 77f);
                aircraft.Objects.ConfigData.Set("d_SERVO[3].wdNeutral", (ushort)1490);
                // Clearing the global list leaves one UAV, pointed at the simulated aircraft's
                // port, which UAVAdmin.Init then makes CurUav.
                HostConfig.Config.UAVs.Clear();
                HostConfig.Config.UAVs.Add(new UAVConfig { Name = "U1", Type = UAVTYPE.FIXEDWING, ConnName = $"13;127.0.0.1;{aircraft.Port};127.0.0.1;0;" });
                UAVAdmin.Init();
                try
                {
                    var uav = UAVAdmin.CurUav;
                    uav.BeginConnect();
                    // Polls every 10 ms for up to 5 s; if the link never comes up, the
                    // transactions below fail instead of hanging.
                    var until = DateTime.Now.AddSeconds(5);
                    while (uav.Property<UavOperState>("UavOperState").Value != UavOperState.Connected && DateTime.Now < until) Thread.Sleep(10);

                    // As the window opens on the current aircraft and its pages render.
                    ConfigDockPage.WorkingUAV = (UAVBase)uav;
                    var admin = ConfigDockPage.WorkingUAV.UObjAdmin;
                    var data = admin.ConfigData;
                    // These reads follow what the pages do when they render, across all 32 PID
                    // loops; their results are not checked.
                    data.GetData("d_AD_CHAN.BAT2_Gauge.type");
                    for (var i = 0; i < 4; i++) data.Get<int>("d_SERVO[" + i + "].wdMin");
                    for (var i = 0; i < 32; i++) admin.GetPidLoopInfo(i);
                    // Both the read and the write move this same set of objects marked READ_WRITE.
                    var settings = admin.Objs.Where(o => o.Attri.Cfg == UAttri.CfgType.READ_WRITE).ToArray();

                    Assert.True(Run(uav, uav.NewTransactReadUObj(settings)));
                    Assert.Equal(77, data.Get<int>("d_AD_CHAN.BAT2_Gauge.fScale"));
                    Assert.Equal(1490, data.Get<int>("d_SERVO[3].wdNeutral"));

                    data.SetData("d_AD_CHAN.BAT2_Gauge.fScale", 12f);
                    data.Set("d_SERVO[3].wdNeutral", (ushort)1510);
                    // FlashSaves is sampled first, so the assertion below can require exactly one
                    // flash save for a write sent with true.
                    var saves = aircraft.FlashSaves;
                    Assert.True(Run(uav, uav.NewTransactWriteUObj(settings, true)));
                    Assert.Equal(12, aircraft.Objects.ConfigData.Get<int>("d_AD_CHAN.BAT2_Gauge.fScale"));
                    Assert.Equal(1510, aircraft.Objects.ConfigData.Get<int>("d_SERVO[3].wdNeutral"));
                    Assert.Equal(saves + 1, aircraft.FlashSaves);
                }
                finally
                {
                    // In finally, so UAVAdmin is torn down even when an assertion fails.
                    UAVAdmin.DeInit(false);
                }
            }
        }

        /// <summary>
        /// Subscribes to DoneMsg before BeginTransact so a transaction that finishes at once still
        /// signals; returns false on a 10-second timeout or a failed transaction.
        /// </summary>
        private static bool Run(UAVItem uav, TransactBase trans)
        {
            var done = new ManualResetEventSlim();
            trans.DoneMsg += t => done.Set();
            uav.BeginTransact(trans);
            return done.Wait(10000) && trans.TransactSucc;
        }

        [Fact]
        public void EachTypeHasItsOwnPidLoops()
        {
            var fixedWing = UObjAdmin.Create(UAVTYPE.FIXEDWING, false);
            var vtol = UObjAdmin.Create(UAVTYPE.VTOL, false);

            Assert.Equal("Rudder, from Yaw Rate", fixedWing.GetPidLoopInfo(4).Name);
            // Fixed-wing has no loop 7, so getting it returns null and setting it returns false,
            // while VTOL's loop 7 takes its name from PidType.PidNames.
            Assert.Null(fixedWing.GetPidLoopInfo(7));
            Assert.Equal(Component.UObj.VTOL.PidType.PidNames[7], vtol.GetPidLoopInfo(7).Name);
            Assert.Equal("THR_FROM_ACC_Z", UObjAdmin.Create(UAVTYPE.MULTIROTOR, false).GetPidLoopInfo(3).Name);

            // Setting loop 7 stores Kp, Cutoff and Min as given and leaves loop 6 at Kp 0.
            Assert.True(vtol.SetPidLoopInfo(7, new PidLoopInfo { Kp = 0.5f, Cutoff = 20, Min = -1 }));
            var info = vtol.GetPidLoopInfo(7);
            Assert.Equal(0.5f, info.Kp);
            Assert.Equal(20, info.Cutoff);
            Assert.Equal(-1, info.Min);
            Assert.Equal(0, vtol.GetPidLoopInfo(6).Kp);
            Assert.False(fixedWing.SetPidLoopInfo(7, info));
        }
    }
}
