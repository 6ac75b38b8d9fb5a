using System;
using System.Linq;
using Component.GIS;
using Component.Survey;
using MahApps.Metro.Controls;

namespace Planner
{
    /// <summary>
    /// The point to add to a free line: Dis metres on from the chosen node (ID) toward the next,
    /// or on along the last leg after the end node.
    /// </summary>
    public partial class WinFreeLineAdd : MetroWindow
    {
        private readonly PlanFreeLine _mFreeLine;

        public WinFreeLineAdd(PlanFreeLine freeLine) : this(freeLine.FreeNodes.Count + 1)
        {
            _mFreeLine = freeLine;
        }

        public double Lat => Point.Lat;

        public double Lng => Point.Lng;

        private AbsPos Point
        {
            get
            {
                var nodes = _mFreeLine.FreeNodes.Select(n => n.GetUTMPos()).ToList();
                var i = StartIndex - 1;
                var from = nodes[i];
                var to = i + 1 < nodes.Count ? nodes[i + 1].ToUTM(from.Zone) : from + (from + nodes[Math.Max(i - 1, 0)].ToUTM(from.Zone) * -1);
                var len = from.Distance(to);
                return len == 0 ? from.ToLLA() : from.Move((to.X - from.X) / len * Dis, (to.Y - from.Y) / len * Dis).ToLLA();
            }
        }
    }
}
