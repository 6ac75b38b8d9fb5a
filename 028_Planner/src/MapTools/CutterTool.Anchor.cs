using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Component.GIS;
using Component.Survey;
using GMap.NET.WindowsPresentation;
using Planner.MapLayers;

namespace Planner.MapTools
{
    /// <summary>
    /// The cutter's state: the planner's map and the region cut (the open project's current region,
    /// which the cutter is opened for), the region's points to anchor the cut at, the points the
    /// anchor set, and the pieces the preview shows, which Confirm adds to the project. The rest
    /// is for editing the routes of aircraft shown on the map.
    /// </summary>
    public partial class CutterTool
    {
        private GMapControl Ctrl => TaskPlanControl.GridMapCtrl;
        private PlanRegion now => PrjAdmin.CurItem?.CurRegion as PlanRegion;

        private List<GMapMarker> Arr;
        private GMapOverlay RegionMarker;
        private GMapMarker CurAnchor;
        private UTMPos point;
        private int nextPoint;
        private readonly StudyPointHelper studyPointHelper = new StudyPointHelper();
        private readonly List<PlanRegion> newRegionList = new List<PlanRegion>();

        private GMapMarker marker;
        private readonly Dictionary<GMapMarker, UavRoute> diruav = new Dictionary<GMapMarker, UavRoute>();
        private readonly UavMarkers UAVs = new UavMarkers();
        private int taskPointIndex;

        /// <summary> Place of the marker's aircraft among those on the map (its route's place too). </summary>
        private int index => GMapHelper.UAVs.IndexOf(marker);
        private readonly Path pl = new Path { Stroke = Brushes.DodgerBlue, StrokeThickness = 2 };
        private bool Show = true;
        private readonly ToolTip tooltip = new ToolTip();

        /// <summary> Shows a numbered anchor at each point of the region and keeps them in Arr. </summary>
        private GMapOverlay RefreshRegionMarker()
        {
            var layer = GMapHelper.Shown(GMapHelper.Anchors);
            layer.Markers.Clear();
            Arr.Clear();
            foreach (var p in now?.Points ?? new List<PlanPoint>())
            {
                var m = new GMapMarker(p.InWhitchGis()) { Shape = new AngleMark { Text = p.Id.ToString() }, ZIndex = HostShare.Consts.ZINDEX_TOOL };
                Arr.Add(m);
                layer.Markers.Add(m);
            }
            return layer;
        }
    }
}
