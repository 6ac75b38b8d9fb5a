using System;
using System.Linq;
using Commons;
using Component.GIS;
using Component.GIS.RenderProperty;
using Component.UObj;
using HostShare.UAV;

namespace Replayer
{
    /// <summary>
    /// The replayed flight's trace on the map: the recorded positions, in the collection of the
    /// aircraft's type of the shared mark admin "回放航迹".
    /// </summary>
    public class TlmTrace
    {
        public MarkAdmin MarkAdmin { get; } = MarkAdmin.FindMarkAdmin("回放航迹");

        /// <summary>
        /// The records the trace is painted from.
        /// </summary>
        public TlmAdmin TlmAdmin { get; set; }

        /// <summary>
        /// Hands the trace collections to the map, each with the style of the live trace.
        /// </summary>
        public void Reg(IGISAdapter adapter)
        {
            foreach (var name in Spt.DataName.UavReal)
            {
                var collection = MarkAdmin.Collection(name);
                collection.Etc["Style"] = new Style
                    { HorOrg = Org.MID, VerOrg = Org.BELOW, Icon = Style.Dict["svgCircle"], Fill = MarkConfig.FillWPIDColor };
                adapter.AddMarkAdmin(collection);
            }
        }

        public void UnReg(IGISAdapter adapter)
        {
            foreach (var name in Spt.DataName.UavReal)
                adapter.DelMarkAdmin(MarkAdmin.Collection(name));
        }

        /// <summary>
        /// Empties the trace collections.
        /// </summary>
        public void Clear()
        {
            foreach (var name in Spt.DataName.UavReal)
                MarkAdmin.Collection(name).Clear();
        }

        /// <summary>
        /// Replaces the trace with the positions recorded from begin to end, each mark keeping the style.
        /// </summary>
        public void PaintTlmTrace(DateTime begin, DateTime end, Style style)
        {
            var collection = MarkAdmin.Collection(((UAVTYPE)TlmAdmin.FirstStatus()["无人机型"]).ToString());
            collection.Clear();
            collection.AddRange(TlmAdmin.Data.Where(r => r.Value is AbsPos && r.Utc >= begin && r.Utc <= end)
                .Select(r => new MarkItem(collection) { Pos = (AbsPos)r.Value, Style = style }).ToList());
        }
    }
}
