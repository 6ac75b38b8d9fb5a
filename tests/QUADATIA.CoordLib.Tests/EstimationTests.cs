/*
 * Checks that the library's estimators recover known transformations. Points are pushed through a
 * chosen seven-parameter, four-parameter, one-step or height-anomaly model, and the fitting call
 * must return the same parameters, or map another point the same way, to the stated number of
 * decimal places. It also checks that too few points are refused and that the closed-form TGO and
 * free height fixes give hand-computed values.
 */
using System;
using Algorithm;
using Component.Share;
using QUADATIA.CoordLib;
using Xunit;

namespace QUADATIA.CoordLib.Tests
{
    public class EstimationTests
    {
        const double D = Math.PI / 180.0;
        /// <summary>
        /// Five earth-centred XYZ points in metres, a few kilometres apart, enough for a
        /// seven-parameter fit with spare equations.
        /// </summary>
        static readonly double[,] Pts = { { -2400000, 5300000, 2500000 }, { -2410000, 5290000, 2520000 }, { -2395000, 5310000, 2490000 }, { -2405000, 5295000, 2515000 }, { -2390000, 5302000, 2505000 } };

        [Fact]
        public void SevenParametersAreRecovered()
        {
            // The transformation that X2XBursa applies to build the target points, and that the
            // fit must give back.
            var truth = new QUADATIASevenPar { ShiftX = -80.2, ShiftY = 120.7, ShiftZ = 55.3, RotationX = 1.25, RotationY = -2.5, RotationZ = 3.75, Scale = 4.5 };
            int n = Pts.GetLength(0);
            Point3D[] s = new Point3D[n], d = new Point3D[n];
            for (int i = 0; i < n; i++)
            {
                double X = Pts[i, 0], Y = Pts[i, 1], Z = Pts[i, 2];
                s[i] = new Point3D { X = X, Y = Y, Z = Z };
                // X2XBursa transforms through its ref arguments in place, which is why the source
                // point is stored in s before the call.
                Coord.X2XBursa(truth, ref X, ref Y, ref Z);
                d[i] = new Point3D { X = X, Y = Y, Z = Z };
            }
            var got = new QUADATIASevenPar();
            Assert.True(Coord.GetSevenPar(s, d, ref got));
            // Shifts are checked to 4 decimals, and rotation and scale to 6.
            Assert.Equal(truth.ShiftX, got.ShiftX, 4); Assert.Equal(truth.ShiftZ, got.ShiftZ, 4);
            Assert.Equal(truth.RotationY, got.RotationY, 6); Assert.Equal(truth.Scale, got.Scale, 6);
            Assert.False(Coord.GetSevenPar_Bursa(2, s, d, ref got));   // two points cannot fix seven parameters

            // From known points: WGS84 BLH and Gauss plane on Krasovsky, fitted about their centroid
            var proj = new QUADATIAProjPars { Longitude = 117 * D, FalseEast = 500000, North = true };
            var known = new QUADATIACalusSeven[4];
            double[,] bl = { { 31.1, 117.1 }, { 31.3, 117.4 }, { 31.0, 117.5 }, { 31.4, 117.0 } };
            for (int i = 0; i < 4; i++)
            {
                double X = 0, Y = 0, Z = 0, B = 0, L = 0, H = 0, x = 0, y = 0;
                // Each known point starts as a WGS84 latitude, longitude and height of 30 + i
                // metres, converted to XYZ with the WGS84 axis and flattening.
                Coord.BtoX(6378137, 1 / 298.257223563, bl[i, 0] * D, bl[i, 1] * D, 30 + i, ref X, ref Y, ref Z);
                known[i] = new QUADATIACalusSeven { B = bl[i, 0] * D, L = bl[i, 1] * D, H = 30 + i };
                // The point is moved by the true parameters, then turned back into BLH on the
                // Krasovsky ellipsoid and projected onto the Gauss 3° plane about 117°. This gives
                // the local x, y and h that the fit must reproduce.
                Coord.X2XBursa(truth, ref X, ref Y, ref Z);
                Coord.XtoB(6378245, 1 / 298.3, X, Y, Z, ref B, ref L, ref H);
                Coord.Btox(Coord.ProjectionEnum.Guas3, 6378245, 1 / 298.3, proj, B, L, ref H, ref x, ref y, true, true);
                known[i].x = x; known[i].y = y; known[i].h = H;
            }
            var mb = new QUADATIASevenPar();
            Assert.True(Coord.GetSevenPar(known, Coord.ConvertEnum.MolodenskiBadekas, Coord.ProjectionEnum.Guas3, proj, 6378137, 1 / 298.257223563, 6378245, 1 / 298.3, ref mb));
            // A non-zero origin shows the Molodensky-Badekas fit worked about the points' centre
            // rather than the earth's.
            Assert.NotEqual(0, mb.OriginX);
            // After the round trip through BLH and the projection, rotation and scale are checked
            // only to 3 decimals.
            Assert.Equal(truth.RotationZ, mb.RotationZ, 3);
            Assert.Equal(truth.Scale, mb.Scale, 3);
        }

        [Fact]
        public void PlaneParametersAreRecovered()
        {
            // The rotation is in radians; the one-step check below divides it by D to compare it
            // in degrees.
            var truth = new QUADATIAFourPar { ShiftX = -3500.25, ShiftY = 1200.75, Rotation = 0.0123, ScaleFactorValue = 1.000045 };
            double[,] p = { { 3400000, 500000 }, { 3405000, 510000 }, { 3398000, 507000 }, { 3410000, 495000 } };
            var four = new QUADATIACalusFour[4];
            var lgo = new ZHDLGOCalusOneStep[4];
            for (int i = 0; i < 4; i++)
            {
                double x = p[i, 0], y = p[i, 1];
                // xtox maps the plane point in place, so the source copy is taken from p.
                Coord.xtox(truth, ref x, ref y);
                four[i] = new QUADATIACalusFour { SX = p[i, 0], SY = p[i, 1], DX = x, DY = y };
                lgo[i] = new ZHDLGOCalusOneStep { SX = p[i, 0], SY = p[i, 1], DX = x, DY = y };
            }
            var got = new QUADATIAFourPar();
            Assert.True(Coord.GetFourPar(four, 4, ref got));
            Assert.Equal(truth.ShiftX, got.ShiftX, 4); Assert.Equal(truth.ShiftY, got.ShiftY, 4);
            Assert.Equal(truth.Rotation, got.Rotation, 10); Assert.Equal(truth.ScaleFactorValue, got.ScaleFactorValue, 10);

            var k = new QUADATIAKoreaEightPar();
            // The one-step fit is anchored at 31.5° N, 117.25° E, and its ScaleFactorT must equal
            // the true rotation in degrees.
            Assert.True(Coord.GetLGOOneStepPar(lgo, 4, 31.5 * D, 117.25 * D, ref k));
            Assert.Equal(truth.Rotation / D, k.ScaleFactorT, 8);
            // 31.5° is 31°30'00", so the stored origin latitude reads 31.3.
            Assert.Equal(31.3, k.Lat0, 9);   // dd.mmss
            // A fifth point outside the four must map the same way through the four-parameter
            // model and the fitted one-step model.
            double tx = 3402000, ty = 503000, ux = tx, uy = ty;
            Coord.xtox(truth, ref tx, ref ty);
            Coord.xtox_LGOOneStep(k, ref ux, ref uy);
            Assert.Equal(tx, ux, 4); Assert.Equal(ty, uy, 4);

            // One-step seven parameters between (X0, Y0, H) and (x, y, h): a pure shift with no noise
            var pts = new ZHDLGOCalusOneStepSeven[4];
            for (int i = 0; i < 4; i++)
                pts[i] = new ZHDLGOCalusOneStepSeven { X0 = p[i, 0], Y0 = p[i, 1], H = 10 * i, x = p[i, 0] + 5, y = p[i, 1] - 6, h = 10 * i + 7 };
            var seven = new ZHDLGOOneStepSeven();
            Assert.True(Coord.GetLGOOneStepSevenPar(pts, ref seven));
            Assert.Equal(5, seven.ShiftX, 6); Assert.Equal(7, seven.ShiftZ, 6);
            Assert.Equal(0, seven.RotationZ, 6); Assert.Equal(0, seven.RotationXDeviation, 6);
        }

        [Fact]
        public void HeightAnomalySurfaceIsRecovered()
        {
            // A curved anomaly surface defined about the origin (3400000, 500000), with six
            // coefficients from Alpha to Zeta.
            var truth = new ZHDHFixPar { Alpha = 12.5, Beta = 2e-4, Gamma = -3e-4, Delta = 1e-9, Epsilon = -2e-9, Zeta = 3e-9, OriginX = 3400000, OriginY = 500000 };
            var pts = new QUADATIACalusH[9];
            for (int i = 0; i < 9; i++)
            {
                // Nine points on a 3 × 3 grid with 5 km spacing; points with odd i are moved 300 m
                // in y.
                double x = 3395000 + 5000 * (i % 3), y = 495000 + 5000 * (i / 3) + 300 * (i % 2);
                double z = Coord.HFixCalus(Coord.HFixEnum.Curve, truth, x, y);
                // With H fixed at 100, Z − H is exactly the anomaly at that point.
                pts[i] = new QUADATIACalusH { X = x, Y = y, Z = 100 + z, H = 100 };
            }
            var got = new ZHDHFixPar();
            Matrix Dm = null;
            double rms = 1, sigma = 1;
            // An exact fit must give zero RMS and a 6 × 6 matrix, one row per coefficient.
            Assert.True(Coord.GetHFixPar(pts, Coord.HFixEnum.Curve, ref got, ref Dm, ref rms, ref sigma));
            Assert.Equal(0, rms, 9);
            Assert.Equal(6, Dm.RowCount);
            // The fitted surface must agree with the true one at a point not among the nine.
            Assert.Equal(Coord.HFixCalus(Coord.HFixEnum.Curve, truth, 3401234, 502345), Coord.HFixCalus(Coord.HFixEnum.Curve, got, 3401234, 502345), 8);
            double s = 0.01;
            // Passing Dm makes HFixCalus also return an accuracy in s; at the origin of an exact
            // fit it must lie between 0 and 0.01.
            Coord.HFixCalus(Coord.HFixEnum.Curve, got, got.OriginX, got.OriginY, Dm, ref s);
            Assert.InRange(s, 0, 0.01);

            // A constant from the first point only, and a plane from three
            var c = new ZHDHFixPar();
            // With a count of 1, the constant model uses only the first point, so Alpha = Z − H of
            // that point.
            Assert.True(Coord.GetHFixPar(pts, 1, Coord.HFixEnum.Constant, ref c));
            Assert.Equal(pts[0].Z - pts[0].H, c.Alpha, 9);
            // Two points are too few to fit a plane, so the call returns false.
            Assert.False(Coord.GetHFixPar(pts, 2, Coord.HFixEnum.Pane, ref c));

            // TGO fix: 3 + 0.5·(1100 − 1000) − 0.25·(2200 − 2000) = 3 + 50 − 50 = 3.
            Assert.Equal(3 + 0.5 * 100 - 0.25 * 200, Coord.TGOHFixCalus(new TgoHeightFixParams { H0Tgo = 3, KbTgo = 0.5, KlTgo = -0.25, N0Tgo = 1000, E0Tgo = 2000 }, 1100, 2200), 9);
            // Free fix: 2 + 10·(30.5 − 30) − 4·(117.25 − 117) = 2 + 5 − 1 = 6.
            Assert.Equal(2 + 10 * 0.5 - 4 * 0.25, Coord.FreeHFixCalus(new QUADATIAFreeHFixPar { Height0 = 2, ScaleBias = 10, ScaleLinear = -4, Bias0 = 30, Longitude0 = 117 }, 30.5, 117.25), 9);
        }
    }
}
