using System.Collections.Generic;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// 调度网格单元: a square cell of Step metres from Origin on the UTM grid, with the cells it
    /// is split into.
    /// </summary>
    public class Factory
    {
        /// <summary>
        /// The grid whose zone terrain heights are looked up in.
        /// </summary>
        public static Factory Handle { get; set; }

        public UTMPos Origin { get; set; }

        public double Step { get; set; }

        public List<Factory> Factorys { get; } = new List<Factory>();

        public UTMPos UTMEx() => Origin;

        /// <summary>
        /// Grid node (i, j): i steps east and j steps north of Origin.
        /// </summary>
        public UTMPos XYtoUTM(int i, int j) => new UTMPos(Origin, i * Step, j * Step);

        /// <summary>
        /// Terrain height (m) at the grid point; 0 where no terrain is known.
        /// </summary>
        public double Height(double northing, double easting)
        {
            var h = SysCfg.Srvs.PlanService.GetElevation(new[] { new UTMPos(easting, northing, Origin.Zone).ToLLA() });
            return h == null ? 0 : h[0];
        }
    }
}
