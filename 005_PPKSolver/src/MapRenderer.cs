using System.Collections.Generic;
using System.Linq;
using System.Windows.Shapes;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;

namespace PPKSolver
{
    /// <summary>
    /// The map of the program (MapCtrlView's) and what it shows: on SolverDataPubSub's render signal
    /// it draws the selected rover's solution on the device layer, one line per run of equal quality,
    /// in the legend's pen of that quality.
    /// </summary>
    public static class MapRenderer
    {
        private static TtBase _mMapCtrl;

        public static TtBase MapCtrl
        {
            get => _mMapCtrl;
            set
            {
                _mMapCtrl = value;
                SolverDataPubSub.Instance.RenderEvent -= Render;
                SolverDataPubSub.Instance.RenderEvent += Render;
            }
        }

        /// <summary>Visibility a layer had before a tool changed it, by layer id.</summary>
        public static Dictionary<string, bool> BackOverlayVisibleMemo { get; } = new Dictionary<string, bool>();

        /// <summary>The layer with the id, added to the map on first use.</summary>
        public static GMapOverlay GetOverlay(string layer)
        {
            var overlay = _mMapCtrl.Overlays.FirstOrDefault(o => o.Id == layer);
            if (overlay == null)
                _mMapCtrl.Overlays.Add(overlay = new GMapOverlay { Id = layer });
            return overlay;
        }

        public static void SetMapZoomToFitRect(RectLatLng rect)
        {
            _mMapCtrl.SetZoomToFitRect(rect);
        }

        public static double GetMapZoom()
        {
            return _mMapCtrl.Zoom;
        }

        public static void SetMapZoom(double zoom)
        {
            _mMapCtrl.Zoom = zoom;
        }

        private static void Render()
        {
            var overlay = GetOverlay(HostCommonControl.OverlayControl.DeviceLayer);
            overlay.Routes.Clear();
            var lines = new List<PPKLine>();
            foreach (var text in SolverDataPubSub.Instance.SelectedRevFile?.OutputLine ?? new List<string>())
            {
                if (!PPKHelper.ReadPos(text, out _, out var lat, out var lng, out _, out var quality))
                    continue;
                if (lines.Count == 0 || lines[lines.Count - 1].Code != quality)
                {
                    // A new run starts at the previous run's last point, so the track stays joined.
                    var line = new PPKLine(quality);
                    if (lines.Count > 0)
                        line.Points.Add(lines[lines.Count - 1].Points.Last());
                    lines.Add(line);
                }
                lines[lines.Count - 1].Points.Add(new PointLatLng(lat, lng));
            }
            foreach (var line in lines)
                overlay.Routes.Add(new GMapRoute(line.Points) { Shape = new Path { Stroke = LegendPanel.GetPen(line.Code), StrokeThickness = 2 } });
        }
    }
}
