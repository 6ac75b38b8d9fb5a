using System.Collections.Generic;
using System.Linq;
using Component.GIS;

namespace Component.Survey
{
    public partial class PrjItem
    {
        /// <summary>
        /// Adds regions drawn or cut on the map: each takes its outline from its points, settings
        /// in the UTM zone of its first node when it has none, and, when it has no name, the next
        /// free "区域-N". A region without tasks whose settings space the lines gets its survey
        /// lines (Grid) and the task "任务-1" flown along them.
        /// </summary>
        public void Add(IEnumerable<PlanRegion> regions)
        {
            if (Regions == null)
                Regions = new List<PlanRegion>();
            foreach (var region in regions)
            {
                region.SyncPos();
                if (region.Setting == null)
                    region.Setting = new PlanSetting();
                if (region.Setting.Boundary == null && region.Nodes.Count > 0)
                    region.Setting.Boundary = new Boundary { MidZone = UTMPos.GetZone(region.Nodes[0]), MiddlePrj = new AbsPos(region.Nodes.Average(n => n.Lng), region.Nodes.Average(n => n.Lat)) };
                if (region.Tasks == null)
                    region.Tasks = new List<PlanTask>();
                region.Name = region.Name ?? $"区域-{RegionNumMax + 1}";
                region.Task = this;
                if (region.Tasks.Count == 0 && region.Setting.LineSpan > 0)
                {
                    var task = new PlanTask("任务-1", region, region.GenGrid());
                    region.Tasks.Add(task);
                    task.GenTask();
                }
                Add(region);
            }
        }

        /// <summary>
        /// Adds a stripe drawn on the map, named the next free "航带-N" when it has none.
        /// </summary>
        public void AddStripe(PlanStripe stripe)
        {
            if (Stripes == null)
                Stripes = new List<PlanStripe>();
            stripe.Name = stripe.Name ?? $"航带-{StripeNumMax + 1}";
            stripe.Task = this;
            Add(stripe);
        }

        /// <summary>
        /// Adds a free line drawn on the map, named the next free "航线-N" when it has none.
        /// </summary>
        public void AddFreeLine(PlanFreeLine freeLine)
        {
            if (FreeLines == null)
                FreeLines = new List<PlanFreeLine>();
            freeLine.Name = freeLine.Name ?? $"航线-{FreeLineNumMax + 1}";
            freeLine.Task = this;
            Add(freeLine);
        }
    }
}
