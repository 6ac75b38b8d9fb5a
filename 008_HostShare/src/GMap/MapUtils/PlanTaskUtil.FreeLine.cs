using Component.GIS;

namespace HostShare.GMap.MapUtils
{
    public static partial class PlanTaskUtil
    {
        /// <summary>
        /// The free line being planned: its navigation points, the line selected, its map scale,
        /// its grid zone and its camera.
        /// </summary>
        public static FreeLinePlan FreeLine { get; } = new FreeLinePlan();

        /// <summary>
        /// A point of the free line's local grid (x north, y east, m, in the UTM zone of the free
        /// line) in degrees.
        /// </summary>
        public static AbsPos LocalToLatLon(int x, int y) => new UTMPos(y, x, FreeLine.Zone).ToAbsPos(0);
    }
}
