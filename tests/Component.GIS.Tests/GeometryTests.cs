/*
 * Exercises the geographic value types. It covers parsing and printing of absolute positions,
 * relative offsets and rectangles, and UTM zone and coordinate conversion with grid distance and
 * bearing. It also covers line segments that are measured, stretched, shifted and reversed in
 * metres on the UTM grid.
 */
using System;
using Component.GIS;
using Xunit;

namespace Component.GIS.Tests
{
    public class GeometryTests
    {
        [Fact]
        public void AbsPosParsesPrintsAndCompares()
        {
            // The text is longitude, latitude, altitude, separated by commas, and spaces are
            // tolerated; ToString prints latitude first and leaves out the altitude.
            var p = new AbsPos("116.4, 39.9,50");
            Assert.Equal(116.4, p.Lng);
            Assert.Equal(39.9, p.Lat);
            Assert.Equal(50, p.Alt);
            Assert.Equal("39.9,116.4", p.ToString());
            // Equality ignores altitude, so the 50 m of p does not matter.
            Assert.Equal(new AbsPos(116.4, 39.9), p);
            Assert.False(new AbsPos(116.4, 39.9).IsZero);
            Assert.True(new AbsPos().IsZero);

            // Degree text goes out and comes back; south and west are negative.
            var q = new AbsPos(-116.4, -39.9);
            // The DegMinSec text puts latitude first and uses the given separator; 0.9° is 54
            // minutes.
            var text = q.ToString(GeoUtil.AbsPosFormat.DegMinSec, ";").Split(';');
            Assert.Equal("39°54'00.00\"S", text[0]);
            // The two-string constructor takes longitude and then latitude, hence the swapped
            // indices.
            var back = new AbsPos(text[1], text[0]);
            Assert.Equal(-116.4, back.Lng, 9);
            Assert.Equal(-39.9, back.Lat, 9);
            Assert.True(back.IsValid);
            // A longitude of 200 is out of range.
            Assert.False(new AbsPos(200, 0).IsValid);
        }

        [Fact]
        public void RelPosAddsAndRectMeasures()
        {
            Assert.Equal(new RelPos(5, 7, 9), new RelPos(1, 2, 3) + new RelPos(4, 5, 6));
            Assert.True(new RelPos(0, 0, 4).IsZero);
            // Rect(0, 10, 4, 3) gives Bottom 10 - 3 = 7, a half width of 4 / 2 = 2, and a diagonal
            // of √(16 + 9) = 5.
            var r = new Rect(0, 10, 4, 3);
            Assert.Equal(7, r.Bottom);
            Assert.Equal(2, r.MidWidth);
            Assert.Equal(5, r.DiagLength());
        }

        [Fact]
        public void UtmConvertsMeasuresAndCompares()
        {
            // On the central meridian (117°E, zone 50) the easting is 500 km; 3° off at the
            // equator it is 833 978.6 m.
            Assert.Equal(50, UTMPos.GetZone(new AbsPos(116.4, 39.9)));
            // A southern position gives a negative zone: (-70 + 180) / 6 = 18.3, so zone 19.
            Assert.Equal(-19, UTMPos.GetZone(new AbsPos(-70, -33)));
            var u = Mgrs.FromPos(new AbsPos(117, 40));
            Assert.Equal(500000, u.Easting, 3);
            Assert.Equal(833978.6, UTMPos.ToUTM(new AbsPos(120, 0), 50).Easting, 0);
            // An implicit conversion turns the UTM value back into latitude and longitude.
            AbsPos ll = u;
            Assert.Equal(40, ll.Lat, 9);
            Assert.Equal(117, ll.Lng, 9);
            // A negative zone argument gives southern coordinates, counted from the 10 000 km
            // false northing, so 10°S lands near 8.89e6 m.
            var south = UTMPos.ToUTM(new System.Collections.Generic.List<AbsPos> { new AbsPos(117, -10) }, -50)[0];
            Assert.InRange(south.Northing, 8.8e6, 9e6);
            Assert.Equal(-10, south.ToLLA().Lat, 9);

            var a = new UTMPos(0, 0, 50);
            // The two numbers offset a, giving (3, 4), which lies 5 m away.
            var b = new UTMPos(a, 3, 4);
            Assert.Equal(5, a.Distance(b));
            // UTMPos bearings are in degrees clockwise from grid north: (1, 1) is 45° and (-1, 0)
            // is 270°.
            Assert.Equal(45, a.Bearing(new UTMPos(1, 1, 50)), 9);
            Assert.Equal(270, a.Bearing(new UTMPos(-1, 0, 50)), 9);
            Assert.True(b == new UTMPos(b));
            Assert.False(b != new UTMPos(b));
            Assert.False(a == b);
            Assert.False(a.Equals(b));
            Assert.True(a.IsZero);
            Assert.False(b.IsZero);
        }

        [Fact]
        public void LineMeasuresMovesAndTurns()
        {
            var line = new Linelatlng(new UTMPos(500000, 4400000, 50), new UTMPos(500003, 4400004, 50));
            Assert.Equal(5, line.Length);
            // Line bearings are in radians, from atan2(dx, dy), so they are measured from north
            // towards east.
            Assert.Equal(Math.Atan2(3, 4), line.Bearing, 12);
            Assert.Equal(0.6, line.UnitVector.X, 12);
            Assert.Equal(0.8, line.UnitVector.Y, 12);

            // Each end moves 5 m along the unit vector (0.6, 0.8): P1 shifts by (-3, -4) and P2 by
            // (+3, +4), and the zone is kept.
            var longer = line.Expend(5, 5);
            Assert.Equal(499997, longer.P1.X, 9);
            Assert.Equal(4399996, longer.P1.Y, 9);
            Assert.Equal(4400008, longer.P2.Y, 9);
            Assert.Equal(50, longer.P2.Zone);
            // An angle of π/2 shifts both ends 10 m east: x goes from 500003 to 500013 and y is
            // unchanged.
            var moved = line.Offset(Math.PI / 2, 10);
            Assert.Equal(500013, moved.P2.X, 9);
            Assert.Equal(4400004, moved.P2.Y, 9);
            Assert.Equal(50, moved.P1.Zone);
            // Reversing gives atan2(-3, -4), which is the old bearing minus π.
            Assert.Equal(line.Bearing - Math.PI, line.Reverse().Bearing, 12);
            // The four numbers are x1, y1, x2, y2; going from (0, 1) to (0, 0) is due south, so
            // the bearing is π.
            Assert.Equal(Math.PI, new Linelatlng(0, 1, 0, 0).Bearing);
            // The length is refused when the two ends lie in different zones.
            Assert.Throws<InvalidOperationException>(() => new Linelatlng(new UTMPos(0, 0, 50), new UTMPos(3, 4, 51)).Length);

            // 0.01° due north at 40°N is about 1.11 km on the grid.
            var north = new Linelatlng(new AbsPos(117, 40), new AbsPos(117, 40.01));
            Assert.Equal(1110, north.Length, 0);
            Assert.Equal(0, north.Bearing, 9);
        }
    }
}
