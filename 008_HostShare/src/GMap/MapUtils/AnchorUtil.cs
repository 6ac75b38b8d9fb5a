using System.Collections.Generic;
using GMap.NET.WindowsPresentation;
using System.Windows;
using GMap.NET;

namespace HostShare.GMap.MapUtils
{
    public static partial class AnchorUtil
    {
        /// <summary>
        /// All state here is static, so every caller shares one map control and one picked marker.
        /// </summary>
        public static bool IsAnchorLock = false;
        static Size _mAnchorSize = new Size(12, 12);
        private static double _mArea;

        public static GMapControl MapCtrl { get; set; }
        public static GMapMarker TargetMarker { get; set; }
        public static List<GMapMarker> TargetMarkerList { get; private set; }
        private static GMapOverlay Overlay { get; }

        static AnchorUtil()
        {
            // Runs once before the class is first used, so OriPointts starts as an empty list, not
            // null.
            OriPointts = new List<PointLatLng>();
        }

        public static void Show(GMapMarker m, int thickness = 0)
        {
            TargetMarker = m;
        }

        public static void ShowList(List<GMapMarker> m)
        {
        }

        private static void OnMouseLeftButtonUp(object sender, object e)
        {
        }

        private static void OnPositionChanged(object sender)
        {
        }


        public static void Clear()
        {
        }


        public static event AnchorHandle LeftMouseUpEvent;

    }
}
