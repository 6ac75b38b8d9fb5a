/*
 * Checks Coord's conversions between geodetic and Earth-centred coordinates, the datum shifts and
 * their inverses, the plane four-parameter fits, the chain from WGS84 latitude, longitude and
 * height to a local grid and height and back, and a height-anomaly grid read from a binary file.
 * Forward calls are paired with their inverses so a drift on either side fails, and where a value
 * can be worked by hand it is checked exactly. AKr and FKr give the second ellipsoid the shifts
 * move into.
 */
using System;
using Component.Share;
using QUADATIA.CoordLib;
using QUADATIA.Wuhan;
using Xunit;

namespace QUADATIA.CoordLib.Tests
{
    public class TransformTests
    {
        const double D = Math.PI / 180.0, A84 = 6378137.0, F84 = 1 / 298.257223563, AKr = 6378245.0, FKr = 1 / 298.3;

        /// <summary>
        /// Translations are in metres, rotations in arc-seconds and scale in ppm, as the Bursa
        /// check below shows: one arc-second moves a point by R / 206264.8, the number of
        /// arc-seconds in a radian.
        /// </summary>
        static QUADATIASevenPar Seven(double tx, double ty, double tz, double rx, double ry, double rz, double ppm)
        {
            return new QUADATIASevenPar { ShiftX = tx, ShiftY = ty, ShiftZ = tz, RotationX = rx, RotationY = ry, RotationZ = rz, Scale = ppm };
        }

        [Fact]
        public void GeodeticAndSpaceCoordinatesConvertBothWays()
        {
            double X = 0, Y = 0, Z = 0, B = 0, L = 0, H = 0;
            // On the equator at 90°E the point lies on the +Y axis at a + h = 6 378 147 m, so X
            // and Z are zero.
            Coord.BtoX(A84, F84, 0, 90 * D, 10, ref X, ref Y, ref Z);
            Assert.Equal(0, X, 6); Assert.Equal(A84 + 10, Y, 6); Assert.Equal(0, Z, 6);
            Coord.BtoX(A84, F84, 90 * D, 0, 0, ref X, ref Y, ref Z);
            Assert.Equal(A84 * (1 - F84), Z, 6);   // the pole lies at the semi-minor axis
            Coord.BtoX(A84, F84, -33.5 * D, 151.2 * D, 1234.5, ref X, ref Y, ref Z);
            // A southern, eastern point with height must come back to 1e-10 degree and to a
            // micrometre in height.
            Coord.XtoB(A84, F84, X, Y, Z, ref B, ref L, ref H);
            Assert.Equal(-33.5, B / D, 10); Assert.Equal(151.2, L / D, 10); Assert.Equal(1234.5, H, 6);

            // The helpers take (y, x): y = -1, x = 0 is 270° in the 0..360 form and -90° in the
            // ±180 form, while the ±90 form folds (1, -1) to -45° as a plain y/x arctangent would.
            Assert.Equal(1.5 * Math.PI, Coord.Atn0to360(-1, 0), 12);
            Assert.Equal(-0.5 * Math.PI, Coord.Atn180to180(-1, 0), 12);
            Assert.Equal(-0.25 * Math.PI, Coord.Atn90to90(1, -1), 12);
        }

        [Fact]
        public void DatumShiftsApplyAndUndo()
        {
            // Rotation of 1" about Z moves (R, 0, 0) by -R·1" in Y; 1 ppm scales by 1e-6
            var s = Seven(10, 20, 30, 0, 0, 1, 1);
            // With rz = 1 arc-second and 1 ppm, X = 10 + 6 378 000·1.000001 = 6 378 016.378 and Y
            // = 20 - 30.921 = -10.921; the rotation term is checked to 1e-6 m without the scale on
            // it, so Bursa here applies scale only to the unrotated point.
            double X = 6378000, Y = 0, Z = 0;
            Coord.X2XBursa(s, ref X, ref Y, ref Z);
            Assert.Equal(10 + 6378000 * (1 + 1e-6), X, 6);
            Assert.Equal(20 - 6378000 / 206264.80624709636, Y, 6);
            Assert.Equal(30, Z, 6);

            s = Seven(-120.5, 80.25, 60.75, 3.2, -1.7, 4.1, 2.5);
            // Every pair gets the same set with a non-zero origin, so a pair that uses the origin
            // must still invert exactly.
            s.OriginX = -2400000; s.OriginY = 5300000; s.OriginZ = 2500000;
            // check moves a fresh copy of one point forward, demands it moved by more than a metre
            // so do-nothing pairs fail, then inverts and demands the original to a micrometre.
            Action<Action<QUADATIASevenPar, double[]>, Action<QUADATIASevenPar, double[]>> check = (fwd, inv) =>
            {
                var p = new[] { -2500000.0, 5400000.0, 2400000.0 };
                fwd(s, p);
                Assert.True(Math.Abs(p[0] + 2500000) + Math.Abs(p[1] - 5400000) > 1);
                inv(s, p);
                // Rotations of a few arc-seconds on millions of metres make second-order terms
                // reach millimetres, so merely negating the parameters would not meet this
                // tolerance.
                Assert.Equal(-2500000, p[0], 6); Assert.Equal(5400000, p[1], 6); Assert.Equal(2400000, p[2], 6);
            };
            check((q, p) => Coord.X2XBursa(q, ref p[0], ref p[1], ref p[2]), (q, p) => Coord.X2XBursa_Inverse(q, ref p[0], ref p[1], ref p[2]));
            check((q, p) => Coord.XtoX_Bursa(q, ref p[0], ref p[1], ref p[2]), (q, p) => Coord.XtoX_Bursa_False(q, ref p[0], ref p[1], ref p[2]));
            check((q, p) => Coord.XtoX_Bursa_Simple111(q, ref p[0], ref p[1], ref p[2]), (q, p) => Coord.XtoX_Bursa_Simple_False(q, ref p[0], ref p[1], ref p[2]));
            check((q, p) => Coord.XtoX_MolodenskiBadekas(q, ref p[0], ref p[1], ref p[2]), (q, p) => Coord.XtoX_MolodenskiBadekas_Reverse(q, ref p[0], ref p[1], ref p[2]));

            // Molodensky between two ellipsoids: the space coordinates move by the shift (to cm level)
            var m = Seven(-15, 150, 90, 0, 0, 0, 0);
            // UpdateUVW derives the Molodensky terms from the two ellipsoids in the datum
            // parameters; with no rotation or scale, the space coordinates must move by the
            // translation alone, to 0.1 m.
            m.UpdateUVW(new QUADATIADatumPar { SEAxis = A84, SEOblate = F84, LEAxis = AKr, LEOblate = FKr });
            double mx = -2200000, my = 4900000, mz = 3400000;
            Coord.XtoX(Coord.ConvertEnum.Modensky, m, ref mx, ref my, ref mz);
            Assert.Equal(-2200015, mx, 1); Assert.Equal(4900150, my, 1); Assert.Equal(3400090, mz, 1);
        }

        [Fact]
        public void PlaneTransformsApplyAndUndo()
        {
            // Four parameters: 90° rotation, scale 2, shift (100, 200): (1, 0) -> (100, 202)
            var four = new QUADATIAFourPar { ShiftX = 100, ShiftY = 200, Rotation = Math.PI / 2, ScaleFactorValue = 2 };
            double x = 1, y = 0;
            // The rotation turns (1, 0) into (0, 1), scale 2 makes it (0, 2), and the shift adds
            // (100, 200), so rotation runs from x toward y and comes before the shift.
            Coord.xtox(four, ref x, ref y);
            Assert.Equal(100, x, 9); Assert.Equal(202, y, 9);
            Coord.xtox_false(four, ref x, ref y);
            Assert.Equal(1, x, 9); Assert.Equal(0, y, 9);

            // About an origin: the origin itself only moves by the shift
            var tgo = new ZHDTGOFourPar { OriginX = 3000000, OriginY = 500000, ShiftX = 1.5, ShiftY = -2.5, Rotation = 0.001, ScaleFactorValue = 1.00002 };
            x = 3000000; y = 500000;
            // Rotation and scale act on offsets from OriginX and OriginY, which are zero for the
            // origin itself, leaving 3 000 000 + 1.5 and 500 000 - 2.5.
            Coord.TGO_xtox(tgo, ref x, ref y);
            Assert.Equal(3000001.5, x, 9); Assert.Equal(499997.5, y, 9);
            var free = new QUADATIAFreeFourPar { OriginX = 10, OriginY = 20, ShiftX = 1, ShiftY = 2, Rotation = 0.3, ScaleFactorValue = 0.9 };
            x = 55; y = 66;
            // Free_xtox has no reference value here, only the round trip.
            Coord.Free_xtox(free, ref x, ref y);
            Coord.Free_xtox_false(free, ref x, ref y);
            Assert.Equal(55, x, 9); Assert.Equal(66, y, 9);
            var lgo = new QUADATIAKoreaEightPar { OriginX = 10, OriginY = 20, DeltaX = 1, DeltaY = 2, ScaleFactorT = 90, Constant = 1 };
            x = 11; y = 20;
            // The offset (1, 0) from the origin turns 90° to (0, 1), keeps its length, and adds
            // the deltas: (10 + 0 + 1, 20 + 1 + 2) = (11, 23).
            Coord.xtox_LGOOneStep(lgo, ref x, ref y);   // rotation in degrees
            Assert.Equal(11, x, 9); Assert.Equal(23, y, 9);
            Coord.xtox_LGOOneStep_false(lgo, ref x, ref y);
            Assert.Equal(11, x, 9); Assert.Equal(20, y, 9);
        }

        [Fact]
        public void FullChainGoesToLocalGridAndBack()
        {
            // One datum set drives the chain: Bursa shift to the second ellipsoid, 3° Gauss
            // projection, four-parameter plane fit and a plane height fit.
            var par = new QUADATIADatumPar
            {
                SEAxis = A84, SEOblate = F84, LEAxis = AKr, LEOblate = FKr,
                ConvertModel = (int)Coord.ConvertEnum.Bursa, SevenParams = Seven(-20, 130, 85, 0.5, -1.2, 2.3, 3.1),
                ProjModel = (int)Coord.ProjectionEnum.Guas3,
                ProjParams = new QUADATIAProjPars { Longitude = 117 * D, FalseEast = 500000, North = true },
                PaneModel = (int)Coord.PaneEnum.Four, FourParams = new QUADATIAFourPar { ShiftX = 12, ShiftY = -7, Rotation = 1e-5, ScaleFactorValue = 1.00001 },
                HeightModel = (int)Coord.HighEnum.HFix, HFixModel = (int)Coord.HFixEnum.Pane,
                HFixParams = new ZHDHFixPar { Alpha = -10, Beta = 1e-5, Gamma = -2e-5, OriginX = 3500000, OriginY = 500000 }
            };
            double x = 0, y = 0, h = 0, B54 = 0, L54 = 0, H54 = 0, B = 0, L = 0, H = 0;
            // The forward call also returns B54, L54 and H54 on the second ellipsoid, which the
            // later checks reuse.
            Coord.BLHtoxyh(par, null, 31.5 * D, 117.8 * D, 50, ref x, ref y, ref h, ref B54, ref L54, ref H54);
            // h is H54 minus (Alpha + Beta·Δx + Gamma·Δy), with Δx and Δy measured from the fit's
            // origin.
            Assert.Equal(H54 + 10 - 1e-5 * (x - 3500000) + 2e-5 * (y - 500000), h, 6);
            // 117.8°E is 0.8° east of the central meridian, about 76 km at 31.5°N, so the easting
            // lands near 576 000 m after the false easting.
            Assert.InRange(y, 570000, 590000);
            Coord.xyhtoBLH(par, null, x, y, h, ref B, ref L, ref H);
            Assert.Equal(31.5, B / D, 9); Assert.Equal(117.8, L / D, 9); Assert.Equal(50, H, 5);

            double X = 0, Y = 0, Z = 0, X84 = 0, Y84 = 0, Z84 = 0;
            // This runs the grid back only to the second ellipsoid, so it must agree with B54 and
            // H54; the next call reaches the same place from WGS84 space coordinates.
            Coord.xyh2LocalXYZBLH(par, null, x, y, h, ref B, ref L, ref H, ref X, ref Y, ref Z);
            Assert.Equal(B54, B, 10); Assert.Equal(H54, H, 5);
            Coord.BtoX(A84, F84, 31.5 * D, 117.8 * D, 50, ref X84, ref Y84, ref Z84);
            Coord.XYZ2LocalXYZBLH(par, null, X84, Y84, Z84, ref X, ref Y, ref Z, ref B, ref L, ref H);
            Assert.Equal(L54, L, 10); Assert.Equal(H54, H, 5);
        }

        [Fact]
        public void GridModelsInterpolateFromGridFile()
        {
            // 2 x 2 grid over 30..31°N, 117..118°E; height anomaly 10 m rising by 2 m to the east
            string file = System.IO.Path.GetTempFileName();
            using (var bw = new System.IO.BinaryWriter(System.IO.File.Create(file)))
            {
                // The file holds two int counts, then per node latitude, longitude, two zero
                // values and the anomaly, all doubles; the anomaly is 10 m at 117° and 12 m at
                // 118°.
                bw.Write(2); bw.Write(2);
                foreach (var n in new[] { new[] { 30.0, 117 }, new[] { 30.0, 118 }, new[] { 31.0, 117 }, new[] { 31.0, 118 } })
                {
                    bw.Write(n[0]); bw.Write(n[1]); bw.Write(0.0); bw.Write(0.0); bw.Write(10 + 2 * (n[1] - 117));
                }
            }
            var par = new QUADATIADatumPar
            {
                SEAxis = A84, SEOblate = F84, LEAxis = A84, LEOblate = F84,
                ProjParams = new QUADATIAProjPars { Longitude = 117 * D, FalseEast = 500000, North = true },
                HeightModel = (int)Coord.HighEnum.Grid, pHFixGrid = DBVisitor.GetBHGridByName(file)
            };
            double x = 0, y = 0, h = 0, B = 0, L = 0, H = 0;
            // Both ellipsoids are WGS84 and no shift model is set; at 117.25°E the anomaly is 10 +
            // 2·0.25 = 10.5 m, and 100 - 10.5 = 89.5 m.
            Coord.BLHtoxyh(par, null, 30.5 * D, 117.25 * D, 100, ref x, ref y, ref h);
            Assert.Equal(89.5, h, 9);
            Coord.xyhtoBLH(par, null, x, y, h, ref B, ref L, ref H);
            Assert.Equal(100, H, 6);
            // A missing file gives null rather than an exception.
            Assert.Null(DBVisitor.GetBHGridByName(file + ".missing"));
            System.IO.File.Delete(file);
        }
    }
}
