/*
 * Turns one position line into a KML placemark and measures distances between points, the two
 * steps a position export takes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace GISView.Tests
{
    /// <summary>
    /// What the POS export rests on: a file line's position and the placemark it becomes.
    /// </summary>
    public class PosTests
    {
        [Fact]
        public void APosLineBecomesAColoredPlacemarkAtItsPosition()
        {
            // Error 1 indexes the colour list below, picking orange.
            var js = Str.Val<JsObj>("{\"LLA0\":[30.1,120.2,50.0],\"Error\":1}");
            var lines = new List<string>();
            DetectorDrawer.DumpHead(lines);
            DetectorDrawer.DumpToLines(lines, new PointLLA(js.LLA0), new[] { "red", "orange" }[js.Error], tag: "7",
                tips: js.ToName(), yOffset: -6, zOffset: -2.46, scale: 1.25);
            DetectorDrawer.DumpTail(lines);

            // DumpHead and DumpTail wrap the placemark, so the lines join into a KML 2.2 document
            // XDocument can parse.
            XNamespace ns = "http://www.opengis.net/kml/2.2";
            var mark = XDocument.Parse(string.Join("\n", lines)).Descendants(ns + "Placemark").Single();
            Assert.Equal("7", mark.Element(ns + "name").Value);
            Assert.Equal("30.1000000,120.2000000,50.00", mark.Element(ns + "description").Value);
            // KML writes colours as alpha, blue, green, red, so orange (red ff, green a5, blue 00)
            // becomes ff00a5ff.
            Assert.Equal("ff00a5ff", mark.Descendants(ns + "color").Single().Value);
            Assert.Equal("1.25", mark.Descendants(ns + "scale").Single().Value);
            // Coordinates run longitude, latitude, altitude, and the altitude takes the zOffset,
            // 50 - 2.46 = 47.54; the description keeps the unadjusted 50.00.
            Assert.Equal("120.2000000,30.1000000,47.54", mark.Descendants(ns + "coordinates").Single().Value);
        }

        [Fact]
        public void PointsAreApartByTheirDistanceInMetres()
        {
            var a = new PointLLA(new[] { 30.0, 120.0, 10.0 });
            // 0.001 degree of latitude is about 111 m, and a 3 m height difference alone gives 3
            // m, so height counts in the distance.
            Assert.Equal(111, a.GetDistance(new PointLLA(new[] { 30.001, 120.0, 10.0 })), 0);
            Assert.Equal(3, a.GetDistance(new PointLLA(new[] { 30.0, 120.0, 13.0 })), 6);
            // The first point of an export is measured from the default point, far away.
            Assert.True(a.GetDistance(new PointLLA()) > 1e6);
        }
    }
}
