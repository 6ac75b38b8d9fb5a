/*
 * Holds one free line's settings and points; PlanTaskUtil.FreeLine keeps the one shared instance.
 */
using System.Collections.Generic;

namespace HostShare.GMap.MapUtils
{
    /// <summary>
    /// The free line being planned (PlanTaskUtil.FreeLine).
    /// </summary>
    public class FreeLinePlan
    {
        public int Scale { get; set; } = 2000;

        /// <summary>
        /// PlanTaskUtil.LocalToLatLon converts the line's grid points in this zone, which is 50
        /// until set.
        /// </summary>
        public int Zone { get; set; } = 50;

        public int SelectLineNo { get; set; }

        public List<PlanPmNav> PlanPmNavs { get; } = new List<PlanPmNav>();

        public CrtPlanBll CrtPlanBll { get; } = new CrtPlanBll();
    }
}
