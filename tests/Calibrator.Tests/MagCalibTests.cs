/*
 * Checks the magnetometer fit on synthetic data. The points lie on a sphere of radius 50, bent by
 * a symmetric soft-iron matrix and shifted by a hard-iron offset. A good fit gives back the
 * offset, plus a matrix that maps the offset-corrected points onto a sphere again. Too few points
 * give no result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Calibrator.Tests
{
    public class MagCalibTests
    {
        [Fact]
        public void TheFitRecoversOffsetAndMapsTheEllipsoidOntoASphere()
        {
            // Readings of a field of 50 seen through a soft-iron matrix and a hard-iron offset.
            var soft = new[,] { { 1.2, 0.1, 0.0 }, { 0.1, 0.8, 0.05 }, { 0.0, 0.05, 1.0 } };
            var offset = new[] { 10.0, -20.0, 30.0 };
            // A fixed seed keeps the 200 points the same on every run.
            var random = new Random(1);
            var alg = new MagCalibAlg { Data = new List<float[]>() };
            for (var n = 0; n < 200; n++)
            {
                double x = random.NextDouble() - 0.5, y = random.NextDouble() - 0.5, z = random.NextDouble() - 0.5;
                // len is the point's length divided by 50, so dividing by it puts the point on the
                // sphere. For example, (0.3, 0.4, 0) has length 0.5 and len 0.01, and becomes (30,
                // 40, 0).
                var len = Math.Sqrt(x * x + y * y + z * z) / 50;
                var v = new[] { x / len, y / len, z / len };
                alg.Data.Add(Enumerable.Range(0, 3).Select(i => (float)(offset[i] + soft[i, 0] * v[0] + soft[i, 1] * v[1] + soft[i, 2] * v[2])).ToArray());
            }

            Assert.True(alg.Run());
            var m = alg.GetResult().Member;
            Assert.Equal(10, m.OffsetX, 2);
            Assert.Equal(-20, m.OffsetY, 2);
            Assert.Equal(30, m.OffsetZ, 2);
            var w = new[,] { { m.DiagX, m.OffdiagX, m.OffdiagY }, { m.OffdiagX, m.DiagY, m.OffdiagZ }, { m.OffdiagY, m.OffdiagZ, m.DiagZ } };
            var lengths = alg.Data.Select(p =>
            {
                var d = new[] { p[0] - m.OffsetX, p[1] - m.OffsetY, p[2] - m.OffsetZ };
                return Math.Sqrt(Enumerable.Range(0, 3).Sum(i => Math.Pow(w[i, 0] * d[0] + w[i, 1] * d[1] + w[i, 2] * d[2], 2)));
            }).ToList();
            // The spread of the corrected lengths must stay under 1% of their mean, meaning the
            // points lie on one sphere.
            Assert.True(lengths.Max() - lengths.Min() < 0.01 * lengths.Average());
        }

        [Fact]
        public void TooFewReadingsGiveNoResult()
        {
            // Eight readings along one line (x from 0 to 7, y and z fixed) must make Run fail and
            // leave no result.
            var alg = new MagCalibAlg { Data = Enumerable.Range(0, 8).Select(i => new[] { i, 1f, 2f }).ToList() };

            Assert.False(alg.Run());
            Assert.Null(alg.GetResult());
        }
    }
}
