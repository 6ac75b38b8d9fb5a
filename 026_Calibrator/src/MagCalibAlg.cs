using System.Collections.Generic;

using Component.UObj;

namespace Calibrator
{
  class MagCalibAlg
  {
    private object _diag = null;
    private object _offDiag = null;
    private object _oft = null;
    public List<float[]> Data;

#region result
    /// <summary>
    /// Returns null as written, so callers must cope with a missing calibration result.
    /// </summary>
    public UObjMagCalib GetResult()
    {
      return null;
    }
#endregion

#region running-related
    public bool Run()
    {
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
