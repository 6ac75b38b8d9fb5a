/*
 * Checks Coord's map projections against ProjNet and against worked examples. For each projection
 * a point is projected with Coord.Btox, the plane coordinates are compared where possible with
 * ProjNet's for the same WGS84 definition, and Coord.xtoB must bring the point back to the same
 * latitude and longitude to nine decimals. Further cases check the zone-number prefix on the
 * easting, the height of the projection surface, the oblique stereographic and oblique Mercator
 * formulas on other ellipsoids, and the Hungarian EOV plane. Every angle handed to Coord is in
 * radians, converted through D.
 */
using System;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using QUADATIA.CoordLib;
using Xunit;

namespace QUADATIA.CoordLib.Tests
{
    public class ProjectionTests
    {
        /// <summary>
        /// D turns degrees into radians; A84 and F84 are the WGS84 semi-major axis and flattening,
        /// the same ellipsoid the WKT below declares, so both libraries work on one surface.
        /// </summary>
        const double D = Math.PI / 180.0, A84 = 6378137.0, F84 = 1 / 298.257223563;

        // ProjNET on WGS84: returns { north, east }
        static double[] ProjNet(string projection, string parameters, double lat, double lon)
        {
            // Builds a projected WKT on a WGS84 geographic base by splicing in the projection name
            // and the comma-joined PARAMETER list from P; the linear unit is metres so results
            // compare directly with Coord's metres.
            string wkt = "PROJCS[\"p\",GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]],"
                + "PROJECTION[\"" + projection + "\"]," + parameters + ",UNIT[\"metre\",1]]";
            var cs = (CoordinateSystem)new CoordinateSystemFactory().CreateFromWkt(wkt);
            var t = new CoordinateTransformationFactory().CreateFromCoordinateSystems(GeographicCoordinateSystem.WGS84, cs);
            // ProjNet takes (longitude, latitude) and returns (easting, northing); the swap below
            // puts the result in Coord's order, x north and y east.
            double[] r = t.MathTransform.Transform(new[] { lon, lat });
            return new[] { r[1], r[0] };
        }

        /// <summary>
        /// Formats with the invariant culture so a decimal comma in the current culture can't break
        /// the WKT, e.g. P("scale_factor", 0.9996) gives PARAMETER["scale_factor",0.9996].
        /// </summary>
        static string P(string name, double v) { return "PARAMETER[\"" + name + "\"," + v.ToString(System.Globalization.CultureInfo.InvariantCulture) + "]"; }

        /// <summary>
        /// Projects (lat, lon) in degrees, checks x (north) and y (east) within tol metres when
        /// expected is given, then inverts and requires the original angles back. Both calls get
        /// lat &gt;= 0 as the hemisphere flag, so a southern point takes the southern branch both
        /// ways.
        /// </summary>
        static void RoundTrip(Coord.ProjectionEnum model, QUADATIAProjPars par, double lat, double lon, double[] expected, double tol)
        {
            // H and h are only ref slots the two calls need; their values are not checked.
            double H = 0, x = 0, y = 0, B = 0, L = 0, h = 0;
            Coord.Btox(model, A84, F84, par, lat * D, lon * D, ref H, ref x, ref y, lat >= 0, true);
            if (expected != null)
            {
                Assert.Equal(expected[0], x, tol);
                Assert.Equal(expected[1], y, tol);
            }
            Coord.xtoB(model, A84, F84, par, x, y, 0, ref B, ref L, ref h, lat >= 0, true);
            // Nine decimals of a degree is about 0.1 mm on the ground, so any loss in the inverse
            // series shows up here.
            Assert.Equal(lat, B / D, 9);
            Assert.Equal(lon, L / D, 9);
        }

        [Fact]
        public void TransverseMercatorFamilyMatchesProjNet()
        {
            // One parameter set serves every transverse Mercator variant, central meridian 117°E
            // and false easting 500 km; the matching ProjNet calls show the scale is 1 for Guas3
            // and 0.9996 for UTM.
            var par = new QUADATIAProjPars { Longitude = 117 * D, FalseEast = 500000 };
            string tm = P("latitude_of_origin", 0) + "," + P("central_meridian", 117) + "," + P("false_easting", 500000) + "," + P("false_northing", 0);
            RoundTrip(Coord.ProjectionEnum.Guas3, par, 31.2, 118.3, ProjNet("Transverse_Mercator", tm + "," + P("scale_factor", 1), 31.2, 118.3), 0.001);
            RoundTrip(Coord.ProjectionEnum.UTM, par, 31.2, 114.9, ProjNet("Transverse_Mercator", tm + "," + P("scale_factor", 0.9996), 31.2, 114.9), 0.001);
            // ProjNet's definition here has false northing 0, while Coord's UTM adds 10 000 000 m
            // in the south, so that amount is added to ProjNet's northing before comparing.
            double[] south = ProjNet("Transverse_Mercator", tm + "," + P("scale_factor", 0.9996), -33.9, 118.5);
            RoundTrip(Coord.ProjectionEnum.UTM, par, -33.9, 118.5, new[] { south[0] + 10000000, south[1] }, 0.001);
            // TM_South has no reference value; expected is null, so only the round trip counts and
            // tol is unused.
            RoundTrip(Coord.ProjectionEnum.TM_South, par, 31.2, 118.3, null, 0);

            // Zone number before the easting: 39 -> 39 500 000 m
            par.ZoneNumber = 39;
            double dy = 500123.4;
            // The zone goes in as millions of metres: 39 · 1 000 000 + 500123.4 = 39500123.4, and
            // DeleteReelNumber strips exactly that back off.
            Coord.AddReelNumber(Coord.ProjectionEnum.Guas3, par, ref dy);
            Assert.Equal(39500123.4, dy, 6);
            Coord.DeleteReelNumber(Coord.ProjectionEnum.Guas3, par, ref dy);
            Assert.Equal(500123.4, dy, 6);

            // Projection surface 1000 m up scales the plane by (R + 1000) / R
            double x0 = 0, y0 = 0, x1 = 0, y1 = 0, H = 0;
            // The third argument is the height of the projection surface; 1000 m over a round
            // radius of 6 370 000 m gives a ratio of about 1.000157, and only five decimals are
            // compared because the radius is rounded.
            Coord.Gauss_Btox(A84, F84, 0, 31 * D, 31 * D, 118 * D, ref H, 117 * D, ref x0, ref y0);
            Coord.Gauss_Btox(A84, F84, 1000, 31 * D, 31 * D, 118 * D, ref H, 117 * D, ref x1, ref y1);
            Assert.Equal(1 + 1000 / 6370000.0, y1 / y0, 5);
        }

        [Fact]
        public void ConicAndMercatorMatchProjNet()
        {
            // Bound1 and Bound2 are the Lambert standard parallels and Bearing its latitude of
            // origin, as the WKT beside it shows; Bearing is also the latitude the Mercator scale
            // factor is derived from below.
            var par = new QUADATIAProjPars { Longitude = 105 * D, Bearing = 20 * D, Bound1 = 25 * D, Bound2 = 47 * D, FalseEast = 1000, FalseNorth = 2000, Coefficient = 1 };
            double[] lcc = ProjNet("Lambert_Conformal_Conic_2SP", P("standard_parallel_1", 25) + "," + P("standard_parallel_2", 47) + "," + P("latitude_of_origin", 20)
                + "," + P("central_meridian", 105) + "," + P("false_easting", 1000) + "," + P("false_northing", 2000), 36.5, 118.2);
            RoundTrip(Coord.ProjectionEnum.Lambert_2CCP, par, 36.5, 118.2, lcc, 0.001);
            // Lambert_1CCP has no reference value, so only its round trip is checked with the same
            // parameters.
            RoundTrip(Coord.ProjectionEnum.Lambert_1CCP, par, 36.5, 118.2, null, 0);

            // Mercator with a standard parallel φ1 equals Mercator_1SP with k0 = cos φ1 / sqrt(1 -
            // e² sin² φ1), e² = f(2 - f); for 20° this is about 0.9401, letting ProjNet's
            // one-parameter form check Coord's Mecator model.
            double k0 = Math.Cos(20 * D) / Math.Sqrt(1 - F84 * (2 - F84) * Math.Pow(Math.Sin(20 * D), 2));
            double[] merc = ProjNet("Mercator_1SP", P("scale_factor", k0) + "," + P("central_meridian", 105) + "," + P("false_easting", 1000) + "," + P("false_northing", 2000), 36.5, 118.2);
            RoundTrip(Coord.ProjectionEnum.Mecator, par, 36.5, 118.2, merc, 0.001);

            // Web Mercator on the sphere of radius a: a quarter turn east is a·π/2
            var web = new QUADATIAProjPars();
            // On the sphere x = a·ln tan(45° + φ/2) and y = a·λ: at 45°N that is a·ln tan 67.5° ≈
            // 0.8814·a, and 10° east is a·0.1745; with an empty parameter set neither result
            // carries a false origin.
            RoundTrip(Coord.ProjectionEnum.Web_Mecator, web, 0, 90, new[] { 0, A84 * Math.PI / 2 }, 1e-6);
            RoundTrip(Coord.ProjectionEnum.Web_Mecator, web, 45, 10, new[] { A84 * Math.Log(Math.Tan(67.5 * D)), A84 * 10 * D }, 1e-6);
        }

        [Fact]
        public void ObliqueProjectionsMatchEpsgExamples()
        {
            // EPSG guidance note 7-2: Amersfoort / RD New (oblique stereographic, Bessel 1841)
            double a = 6377397.155, f = 1 / 299.15281, x = 0, y = 0, B = 0, L = 0;
            double B0 = (52 + 9 / 60.0 + 22.178 / 3600) * D, L0 = (5 + 23 / 60.0 + 15.5 / 3600) * D;
            // The expected values are the worked example's northing and easting less its false
            // northing and false easting, so this function's output is relative to the natural
            // origin with x north and y east.
            Coord.Stereo_Oblique_Btox(a, f, B0, L0, 0.9999079, 53 * D, 6 * D, ref x, ref y);
            Assert.Equal(557057.739 - 463000, x, 2);
            Assert.Equal(196105.283 - 155000, y, 2);
            Coord.Stereo_Oblique_xtoB(a, f, B0, L0, 0.9999079, x, y, ref B, ref L);
            Assert.Equal(53, B / D, 9);
            Assert.Equal(6, L / D, 9);

            // EPSG guidance note 7-2: Timbalai 1948 / RSO Borneo (Hotine oblique Mercator, origin at the centre)
            a = 6377298.556; f = 1 / 300.8017;
            // alpha is the azimuth of the initial line and gamma the angle from the rectified to
            // the skew grid, both from degrees, minutes and seconds; the centre is 4°N, 115°E with
            // scale 0.99984.
            double alpha = (53 + 18 / 60.0 + 56.9537 / 3600) * D, gamma = (53 + 7 / 60.0 + 48.3685 / 3600) * D;
            double lat = (5 + 23 / 60.0 + 14.1129 / 3600) * D, lon = (115 + 48 / 60.0 + 19.8196 / 3600) * D;
            // Again the example's false origin is subtracted, and x and y are compared to 0.1 m.
            Coord.Mecator_HotineOblique_Btox(a, f, 4 * D, 115 * D, 0.99984, alpha, gamma, lat, lon, ref x, ref y);
            Assert.Equal(596562.78 - 442857.65, x, 1);
            Assert.Equal(679245.73 - 590476.87, y, 1);
            Coord.Mecator_HotineOblique_xtoB(a, f, 4 * D, 115 * D, 0.99984, alpha, gamma, x, y, ref B, ref L);
            // The inverse is compared in radians to ten decimals, about 0.6 mm on the ground.
            Assert.Equal(lat, B, 10);
            Assert.Equal(lon, L, 10);
            // From the natural origin the same point lies further along u, so only the round trip is checked
            Coord.Mecator_Oblique_Btox(a, f, 4 * D, 115 * D, 0.99984, alpha, gamma, lat, lon, ref x, ref y);
            Coord.Mecator_Oblique_xtoB(a, f, 4 * D, 115 * D, 0.99984, alpha, gamma, x, y, ref B, ref L);
            Assert.Equal(lat, B, 10);
            Assert.Equal(lon, L, 10);

            // Hungarian EOV: the projection centre maps to the false origin (650 000, 200 000)
            Coord.FromGRS67toGaussstoEOVplane((47 + 8 / 60.0 + 39.8174 / 3600) * D, (19 + 2 / 60.0 + 54.8584 / 3600) * D, ref x, ref y);
            // x takes the 200 000 m and y the 650 000 m, so x is north and y east here too,
            // matched to a millimetre.
            Assert.Equal(200000, x, 3);
            Assert.Equal(650000, y, 3);
            Coord.FromGRS67toGaussstoEOVplane(47.5 * D, 19.05 * D, ref x, ref y);
            // The _false variant is the inverse plane-to-geodetic step, checked on a point near
            // the centre.
            Coord.FromGRS67toGaussstoEOVplane_false(x, y, ref B, ref L);
            Assert.Equal(47.5, B / D, 9);
            Assert.Equal(19.05, L / D, 9);
        }
    }
}
