/*
 * A read-only window that shows a base position in ECEF metres and converts it to geodetic
 * latitude, longitude and height on the WGS-84 ellipsoid.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using QUADATIA.CoordLib;

namespace PPKSolver
{
    /// <summary>坐标转换: the base position as ECEF X/Y/Z and as WGS-84 latitude, longitude and height.</summary>
    public class WinCoordConver : Window
    {
        public WinCoordConver(double[] basePos)
        {
            Title = "坐标转换";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            double b = 0, l = 0, h = 0;
            // The semi-major axis and flattening are those of WGS-84; basePos needs at least three
            // entries, and b and l go through Radian2DMS for display.
            Coord.XtoB(6378137.0, 1 / 298.257223563, basePos[0], basePos[1], basePos[2], ref b, ref l, ref h);
            Content = new TextBox
            {
                IsReadOnly = true,
                Margin = new Thickness(8),
                Text = string.Format(CultureInfo.InvariantCulture, "X: {0:F4}\nY: {1:F4}\nZ: {2:F4}\n纬度: {3}\n经度: {4}\n高程: {5:F4}",
                    basePos[0], basePos[1], basePos[2], Coord.Radian2DMS(1, b, true, true), Coord.Radian2DMS(1, l, true, false), h)
            };
        }
    }
}
