using System.Collections.Generic;
using GMap.NET.WindowsPresentation;

namespace Planner.MapTools
{
    /// <summary>
    /// The tool each map works with: setting one takes the last off first; a tool that is done
    /// takes itself off.
    /// </summary>
    public static class MapToolSwitch
    {
        private static readonly Dictionary<GMapControl, HostShare.GMap.MapTools.BaseTool> Tools = new Dictionary<GMapControl, HostShare.GMap.MapTools.BaseTool>();

        public static void SetMapTool(this GMapControl map, HostShare.GMap.MapTools.BaseTool tool)
        {
            map.RemoveMapTool();
            Tools[map] = tool;
            tool.Apply(map);
        }

        public static void RemoveMapTool(this GMapControl map)
        {
            if (!Tools.TryGetValue(map, out var tool))
                return;
            Tools.Remove(map);
            tool.UnApply();
        }
    }
}
