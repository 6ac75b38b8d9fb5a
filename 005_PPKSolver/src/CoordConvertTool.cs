using GMap.NET;
using HostShare.GMap.MapTools;
using QUADATIA.CoordLib;

namespace PPKSolver
{
    /// <summary>坐标转换 on the map: shows the mouse position as latitude/longitude (d:mm:ss) and as ECEF X/Y/Z on WGS-84.</summary>
    public class CoordConvertTool : BaseTool
    {
        public override string SetMousePos(PointLatLng pos)
        {
            double x = 0, y = 0, z = 0, b = pos.Lat * System.Math.PI / 180, l = pos.Lng * System.Math.PI / 180;
            Coord.BtoX(6378137.0, 1 / 298.257223563, b, l, 0, ref x, ref y, ref z);
            return $"{Coord.Radian2DMS(1, b, true, true)}, {Coord.Radian2DMS(1, l, true, false)}    X {x:F3}  Y {y:F3}  Z {z:F3}";
        }

        /// <summary>Leaves the conversion: takes what the tool drew off the map.</summary>
        public void UnSelectCoordType()
        {
            Clear();
        }
    }
}
