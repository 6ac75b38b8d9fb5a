/*
 * Checks the mission helpers. Field names or hex text become ids, and text values are written into
 * a typed AnyValue. Commands get names. A compiled mission becomes waypoints, trace items and
 * shutter marks, with each relative offset resolved against the last known point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.Mission;
using Xunit;

namespace Component.Mission.Tests
{
    public class FlyUtilTests
    {
        [Fact]
        public void ParsesFieldIdsValuesAndNames()
        {
            var ids = new Dictionary<string, uint> { { "TakeoffAlt", 10007 } };
            Assert.Equal(10007u, FlyUtil.ParseFieldId("TakeoffAlt", ids));
            // Text starting with 0x is read as hex without looking it up, and unknown names give
            // 0.
            Assert.Equal(0x2718u, FlyUtil.ParseFieldId("0x2718", ids));
            Assert.Equal(0u, FlyUtil.ParseFieldId("Nope", ids));

            var types = new Dictionary<uint, Type> { { 1, typeof(short) }, { 2, typeof(double[]) }, { 3, typeof(string) } };
            AnyValue v = null;
            // The text is converted to the type the field id maps to.
            Assert.True(FlyUtil.SetFieldValue(1, "-2", types, ref v));
            Assert.Equal(-2, v.S16Val);
            Assert.True(FlyUtil.SetFieldValue(2, "39.9,116.4", types, ref v));
            // A double[] field takes comma-separated numbers packed as consecutive 8-byte doubles,
            // so 116.4 sits at byte offset 8.
            Assert.Equal(116.4, BitConverter.ToDouble(v.Bytes, 8));
            // 40000 overflows short, so the call fails.
            Assert.False(FlyUtil.SetFieldValue(1, "40000", types, ref v));
            // A 17-byte string is refused.
            Assert.False(FlyUtil.SetFieldValue(3, "seventeen bytes!!", types, ref v));
            Assert.False(FlyUtil.SetFieldValue(9, "1", types, ref v));
            // The failed calls left v holding the last successful value.
            Assert.Equal(116.4, BitConverter.ToDouble(v.Bytes, 8));

            // A single number is not a position.
            Assert.Null(FlyUtil.ParseAbsPos("39.9"));
            Assert.Equal("Delay", FlyUtil.IntName((int)FlyCmdId.CMD_DELAY));
            // Not every command id has a name.
            Assert.Null(FlyUtil.IntName((int)FlyCmdId.CMD_RTL));
            Assert.Equal(12, FlyUtil.IntNames.Distinct().Count());
            Assert.Equal(FlyUtil.SysPtnCnt, FlyUtil.FailPtnName.Length);
            Assert.Equal(FlyUtil.SysPtnCnt, FlyUtil.FailPtnDesc.Length);
        }

        [Fact]
        public void FlyCompilerPlacesMarksAlongTheRoute()
        {
            var cmds = MissionParser.Compile("Takeoff 0 0 0 0 0\nFlyto 80 @30,-20 4\nFlyto 100 39.9,116.4 5\nFlyto 80 @30,-20 4\nCircle 50 2 0", null);
            var cam = new FlyCmdItem { Id = (byte)FlyCmdId.CMD_CAMCTRL, Name = "Cam" };
            cmds.Add(cam);
            var fc = new FlyCompiler(cmds);

            // The offset before any known point has nowhere to go.
            Assert.Equal(2, fc.Wps.Count);
            Assert.Equal(39.9, fc.Wps[0].Pos.Lat, 9);
            Assert.Equal(100, fc.Wps[0].Pos.Alt);
            // The expected values treat the offset as 30 m east and 20 m south on a sphere of
            // radius 6378137 m, with the east offset scaled by the cosine of the latitude.
            double metresPerDeg = Math.PI * 6378137 / 180;
            Assert.Equal(39.9 - 20 / metresPerDeg, fc.Wps[1].Pos.Lat, 9);
            Assert.Equal(116.4 + 30 / (metresPerDeg * Math.Cos(39.9 * Math.PI / 180)), fc.Wps[1].Pos.Lng, 9);
            Assert.Equal(80, fc.Wps[1].Pos.Alt);
            // Of the three Flyto lines, only the two with a resolved position are traced, and
            // Takeoff is not traced.
            Assert.Equal(new[] { "Flyto", "Flyto", "Circle", "Cam" }, fc.Traces.Select(t => t.Name));
            // The camera command becomes the only shutter mark, tagged with the command itself.
            Assert.Same(cam, Assert.Single(fc.Shutters).Tag);

            Assert.True(FlyUtil.IsNavCmd(cmds[1]));
            Assert.False(FlyUtil.IsNavCmd(cmds[4]));
            // For the absolute Flyto, the result must be the very instance held by the first
            // waypoint.
            Assert.Same(fc.Wps[0].Pos, FlyUtil.GetAbsPos(cmds[2], fc.Wps[0].Pos));
        }
    }
}
