/*
 * Round-trips member values through UObj objects as bytes, sets members from typed and text
 * values, and checks the names, types and sizes the objects report for display. The theory covers
 * one type per family and builds each one through its parameterless constructor or, failing that,
 * its instance-number constructor. It then walks every member id of the object.
 */
using System;
using System.Linq;
using Xunit;

namespace Component.UObj.Tests
{
    public class CodecTests
    {
        /// <summary>
        /// One object of each family: bytes -> object -> bytes for every member.
        /// </summary>
        [Theory]
        [InlineData(typeof(UObjCamState))]
        [InlineData(typeof(UObjAirSpd))]
        [InlineData(typeof(UObjAccel))]
        [InlineData(typeof(UObjADC))]
        [InlineData(typeof(UObjAHRS))]
        [InlineData(typeof(UObjFlyAdmin))]
        [InlineData(typeof(FIXEDWING.UObjRunway))]
        [InlineData(typeof(COPTER.UObjActuator))]
        [InlineData(typeof(VTOL.UObjAvoidSetting))]
        [InlineData(typeof(COPTER.UObjLeash))]
        [InlineData(typeof(VTOL.UObjLaunchSetting))]
        [InlineData(typeof(UObjAuxServo))]
        [InlineData(typeof(UObjGPSSat))]
        [InlineData(typeof(FIXEDWING.UObjAirframe))]
        [InlineData(typeof(COPTER.UObjDesiredAccel))]
        [InlineData(typeof(UObjAHRSSetting))]
        [InlineData(typeof(UObjBattery))]
        public void RoundTripsEveryMember(Type type)
        {
            // Types without a parameterless constructor take an instance number, given here as 0.
            var uobj = (UObjBase)(type.GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(type)
                : Activator.CreateInstance(type, (ushort)0));
            Assert.True(uobj.Meta.MemCnt > 0);
            for (var id = (byte)0; id < uobj.Meta.MemCnt; id++)
            {
                var member = uobj.Member(id);
                // Ids that have no member are skipped.
                if (member == null) continue;
                // With 16-byte buffers a member fits if it is at most 10 bytes long, since the
                // output starts at 5 and may put a length byte first.
                var src = new byte[16];
                // The source bytes start at offset 3 and differ per member, so member 2 gets 33,
                // 34 and so on; the offsets 3 and 5 test that SetValue and GetValue honour their
                // offset argument.
                for (var k = 0; k < member.Length; k++) src[3 + k] = (byte)(id * 16 + k + 1);
                Assert.True(uobj.SetValue(id, src, 3), member.Name);

                var dst = new byte[16];
                var written = uobj.GetValue(id, dst, 5);
                // The message objects put a length byte before the value.
                var prefix = written - member.Length;
                // The written count includes the length byte when one is put in front, so prefix
                // is 0 or 1, and when it is 1 the byte at 5 equals the member length.
                Assert.True(prefix == 0 || prefix == 1 && dst[5] == member.Length, member.Name);
                Assert.Equal(src.Skip(3).Take(member.Length), dst.Skip(5 + prefix).Take(member.Length));
            }
        }

        [Fact]
        public void SetsMembersFromValuesAndRejectsUnknownIds()
        {
            var battery = new UObjBattery(2);
            Assert.Equal(2, battery.InstId);
            // A string is converted to the member's type, so "1500" sets Current.
            Assert.True(battery.SetValue(1, (object)"1500"));
            Assert.Equal(1500, battery.Member.Current);
            // The value 300 is refused for member 3.
            Assert.False(battery.SetValue(3, (object)300));
            Assert.False(battery.SetValue(9, new byte[4], 0));
            // An unknown id writes nothing and reports 0 bytes.
            Assert.Equal(0, battery.GetValue(9, new byte[4], 0));
            // From offset 3, a four-byte buffer has one byte left, and member 0 refuses it.
            Assert.False(battery.SetValue(0, new byte[4], 3));
            var copy = new UObjBattery(0);
            // Copying works only between objects of the same type; a UObjBatSetting is refused.
            Assert.True(copy.SetValue(battery));
            Assert.Equal(1500, copy.Member.Current);
            Assert.False(copy.SetValue(new UObjBatSetting(0)));

            var runway = new FIXEDWING.UObjRunway(0);
            // For the runway, Length equals SizeOfIngotObject.
            Assert.Equal(runway.SizeOfIngotObject, runway.Length);
            Assert.True(runway.SetValue(0, BitConverter.GetBytes(-35123456), 0));
            Assert.Equal(-35123456, runway.Member.Lat);

            var avoid = new VTOL.UObjAvoidSetting();
            Assert.False(avoid.SetValue(2, (object)300));
            // DistMax is a ushort, so a single byte is too few.
            Assert.False(avoid.SetValue(3, new byte[] { 1 }, 0));
        }

        [Fact]
        public void DescribesMembersForUis()
        {
            var cam = new UObjCamState();
            Assert.Equal(4, cam.MemId("Lat"));
            Assert.Equal("INT32", cam.MemType("Lat"));
            // An unknown member id reports the type VOID.
            Assert.Equal("VOID", cam.MemType(200));
            Assert.Equal(25, cam.Size);
            cam.Member.Lat = 12;
            Assert.Contains("Member[4] - Lat :12", cam.Dump());
            // GetValue by id returns the member as a double.
            Assert.Equal(12.0, cam.GetValue(4));

            var battery = new UObjBattery(0);
            Assert.Equal(new[] { "Volt", "Current", "Capacity", "Remaining", "Temp" }, battery.Meta.MemName);
            Assert.Equal("INT8", battery.MemType(4));
            Assert.Equal(8, battery.Size);
            Assert.Equal(UAttri.CfgType.READ_WRITE, new UObjBatSetting(0).Attri.Cfg);

            byte id;
            var avoid = new VTOL.UObjAvoidSetting();
            Assert.True(avoid.Member("DistMax", out id));
            Assert.Equal(3, id);
            Assert.Equal(typeof(ushort), avoid.Member(id).ElemType);
            Assert.False(avoid.Member("Nothing", out id));
        }
    }
}
