using System.Collections.Generic;

namespace Component.UAV
{
    /// <summary>
    /// One polygon fence; a single vertex makes a circle of Radius (m, as text).
    /// </summary>
    public class FenceItem
    {
        public string FenceName { get; set; }

        public List<FencePos> PolyFenceVertList { get; } = new List<FencePos>();

        public int PolyFenceVertCount => PolyFenceVertList.Count;

        public string Radius { get; set; }

        public double MinHgt { get; set; }

        public double MaxHgt { get; set; }
    }
}
