using System.Linq;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;

namespace PPKSolver
{
    public static class MapCommon
    {
        /// <summary>The box around every point of the layer; empty when it has none.</summary>
        public static RectLatLng GetMapOverlayBoundingRect(GMapOverlay overlay)
        {
            var points = overlay.Points.ToList();
            if (points.Count == 0)
                return default;
            return RectLatLng.FromLTRB(points.Min(p => p.Lng), points.Max(p => p.Lat), points.Max(p => p.Lng), points.Min(p => p.Lat));
        }

        /// <summary>Starts the tool on the program's map.</summary>
        public static BaseTool OpenTool(ENMapTool tool)
        {
            BaseTool mapTool = tool == ENMapTool.eRuler ? new RulerTool() : new CoordConvertTool();
            mapTool.Apply(MapRenderer.MapCtrl);
            return mapTool;
        }

        /// <summary>Stops the tool and takes what it drew off the map.</summary>
        public static void ExitTool(ENMapTool tool, BaseTool mapTool)
        {
            if (mapTool == null)
                return;
            mapTool.Clear();
            mapTool.Exit();
        }
    }
}
