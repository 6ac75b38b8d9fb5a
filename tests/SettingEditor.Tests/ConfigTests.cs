using System;
using System.Collections.Generic;
using Component.UAV;
using Component.UObj;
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
            data.SetData("d_AD_CHAN.BAT2_Gauge.fScale", 1234.4f);
            data.SetData("d_AD_CHAN.BAT1_Gauge.nPortNumber", 3);
            data.Set("d_SERVO[2].wdNeutral", (ushort)1520);

            Assert.Equal(BATTERYTYPE.SMBUS, (BATTERYTYPE)data.GetData("d_AD_CHAN.BAT2_Gauge.type"));
            Assert.Equal(BATTERYTYPE.NONE, (BATTERYTYPE)data.GetData("d_AD_CHAN.BAT1_Gauge.type"));
            var bat2 = (UObjBatSetting)System.Linq.Enumerable.First(uav.UObjAdmin.Objs, o => o is UObjBatSetting && o.InstId == 1);
            Assert.Equal(1234, bat2.Member.Scale);
            Assert.Equal(3, data.Get<int>("d_AD_CHAN.BAT1_Gauge.nPortNumber"));
            Assert.Equal(1520, data.Get<int>("d_SERVO[2].wdNeutral"));

            // The copy a page renders from holds the same values.
            Assert.Equal(1520, UAVBase.Copy(uav).UObjAdmin.ConfigData.Get<int>("d_SERVO[2].wdNeutral"));
            Assert.Throws<KeyNotFoundException>(() => data.GetData("d_SERVO[0].wdCenter"));
            Assert.Throws<OverflowException>(() => data.SetData("d_SERVO[0].wdMin", 70000));
        }

        [Fact]
        public void EachTypeHasItsOwnPidLoops()
        {
            var fixedWing = UObjAdmin.Create(UAVTYPE.FIXEDWING, false);
            var vtol = UObjAdmin.Create(UAVTYPE.VTOL, false);

            Assert.Equal("Rudder, from Yaw Rate", fixedWing.GetPidLoopInfo(4).Name);
            Assert.Null(fixedWing.GetPidLoopInfo(7));
            Assert.Equal(Component.UObj.VTOL.PidType.PidNames[7], vtol.GetPidLoopInfo(7).Name);
            Assert.Equal("THR_FROM_ACC_Z", UObjAdmin.Create(UAVTYPE.MULTIROTOR, false).GetPidLoopInfo(3).Name);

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
