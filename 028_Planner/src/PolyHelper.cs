using System;
using Component.GIS;

namespace Planner
{
    public static class PolyHelper
    {
        /// <summary> The point on the grid of the given spacing (m) nearest start; start itself for no spacing. </summary>
        public static UTMPos MakeGriddedPointByStart(UTMPos start, double spacing)
        {
            if (spacing <= 0)
                return start;
            return new UTMPos(Math.Round(start.X / spacing) * spacing, Math.Round(start.Y / spacing) * spacing, start.Zone);
        }
    }
}
