using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;

using Component.UObj;

namespace Calibrator
{
  /// <summary>
  /// Magnetometer calibration: fits an ellipsoid to the raw readings in Data (x, y, z each) and
  /// gives the hard-iron offset and the symmetric soft-iron matrix that maps the readings onto a
  /// sphere of the same volume: corrected = Diag/Offdiag x (raw - Offset).
  /// </summary>
  class MagCalibAlg
  {
    private double[] _diag = null;
    private double[] _offDiag = null;
    private double[] _offset = null;
    public List<float[]> Data;

#region result
    /// <summary>
    /// Null until Run has fitted the data.
    /// </summary>
    public UObjMagCalib GetResult()
    {
      if (_offset == null) return null;
      var result = new UObjMagCalib(0);
      result.Member.OffsetX = (float)_offset[0];
      result.Member.OffsetY = (float)_offset[1];
      result.Member.OffsetZ = (float)_offset[2];
      result.Member.DiagX = (float)_diag[0];
      result.Member.DiagY = (float)_diag[1];
      result.Member.DiagZ = (float)_diag[2];
      result.Member.OffdiagX = (float)_offDiag[0];
      result.Member.OffdiagY = (float)_offDiag[1];
      result.Member.OffdiagZ = (float)_offDiag[2];
      return result;
    }
#endregion

#region running-related
    /// <summary>
    /// Least squares fit of a x² + b y² + c z² + 2d xy + 2e xz + 2f yz + 2g x + 2h y + 2i z = 1;
    /// false when there are fewer than 9 readings or they span no ellipsoid.
    /// </summary>
    public bool Run()
    {
      _offset = null;
      if (Data == null || Data.Count < 9) return false;
      var rows = Data.Select(p => new double[] { p[0] * p[0], p[1] * p[1], p[2] * p[2], 2 * p[0] * p[1], 2 * p[0] * p[2], 2 * p[1] * p[2], 2 * p[0], 2 * p[1], 2 * p[2] });
      var u = Matrix<double>.Build.DenseOfRowArrays(rows).Solve(Vector<double>.Build.Dense(Data.Count, 1.0));
      var a = Matrix<double>.Build.DenseOfArray(new[,] { { u[0], u[3], u[4] }, { u[3], u[1], u[5] }, { u[4], u[5], u[2] } });
      var center = -a.Solve(Vector<double>.Build.Dense(new[] { u[6], u[7], u[8] }));
      // Around the centre the surface is x' A x' = 1 + c' A c'.
      var evd = (a / (1 + center * a * center)).Evd();
      if (evd.EigenValues.Any(l => l.Real <= 0) || center.Any(double.IsNaN)) return false;
      var root = evd.EigenVectors * Matrix<double>.Build.DiagonalOfDiagonalArray(evd.EigenValues.Select(l => Math.Sqrt(l.Real)).ToArray())
                 * evd.EigenVectors.Transpose();
      // Scaled so the sphere has the volume of the ellipsoid.
      root /= Math.Pow(root.Determinant(), 1.0 / 3);
      _offset = center.ToArray();
      _diag = new[] { root[0, 0], root[1, 1], root[2, 2] };
      _offDiag = new[] { root[0, 1], root[0, 2], root[1, 2] };
      return true;
    }

    private static double GetLen(double a, double b, double c)
    {
      return 0;
    }

    private bool Run(string filename)
    {
			return true;
    }
#endregion
  }
}
