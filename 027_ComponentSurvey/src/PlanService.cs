using System.Linq;
using Component.GIS;

namespace Component.Survey
{
    /// <summary>
    /// 规划服务: terrain heights come from the DTED tiles under the program's DTED folder.
    /// </summary>
    public class PlanService
    {
        /// <summary>
        /// Ground height (m) at each position, or null when a position lies outside the tiles.
        /// </summary>
        public double[] GetElevation(AbsPos[] positions)
        {
            var rsp = positions.Select(p => DTED.GetAlt(p.Lat, p.Lng)).ToArray();
            return rsp.Any(r => r.ResultState != ResultState.Success) ? null : rsp.Select(r => r.Alt).ToArray();
        }
    }
}
