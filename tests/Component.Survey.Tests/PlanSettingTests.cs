/*
 * Checks the defaults each airframe gets from PlanSetting and how CheckData and CompareValue judge
 * a setting. A fixed-wing default fails CheckData until LineSpan is set, and one changed property
 * is enough to make two settings unequal.
 */
using System.Linq;
using Component.UObj;
using Xunit;

namespace Component.Survey.Tests
{
    public class PlanSettingTests
    {
        [Fact]
        public void DefaultsFollowTheAirframe()
        {
            var fw = new PlanSetting();
            // The aircraft number goes in as a string, and "7" comes back as Uav 7.
            fw.SetDefault4Fw("7");
            Assert.Equal(UAVTYPE.FIXEDWING, fw.UavType);
            Assert.Equal(7, fw.Uav);
            Assert.Equal(20, fw.Cmds.Value.OfType<CmdSpeed>().Single().Speed);
            var mc = new PlanSetting();
            mc.SetDefault4Mc();
            Assert.Equal(UAVTYPE.MULTIROTOR, mc.UavType);
            Assert.Equal(100, mc.Alt);
            var vtol = new PlanSetting();
            vtol.SetDefault4Vtol();
            Assert.Equal(UAVTYPE.VTOL, vtol.UavType);

            // CheckData wants a line spacing; the defaults leave it to the area.
            Assert.False(fw.CheckData());
            fw.LineSpan = 80;
            Assert.True(fw.CheckData());
            // Setting Qy to 100 is enough to turn IsVaildData false, even though CheckData passed
            // just before.
            fw.Qy = 100;
            Assert.False(fw.IsVaildData);
        }

        [Fact]
        public void CompareValueComparesEveryProperty()
        {
            PlanSetting a = new PlanSetting(), b = new PlanSetting();
            a.SetDefault4Vtol();
            b.SetDefault4Vtol();
            Assert.True(PlanSetting.CompareValue(a, b));
            b.ExtLineSpan = 30;
            // Setting ExtLineSpan leaves ExtSpan at 0, so CompareValue has to look at ExtLineSpan
            // itself to see the change.
            Assert.Equal(0, b.ExtSpan);
            Assert.False(PlanSetting.CompareValue(a, b));
            // Two nulls compare as unequal, not equal.
            Assert.False(PlanSetting.CompareValue(null, null));
        }
    }
}
