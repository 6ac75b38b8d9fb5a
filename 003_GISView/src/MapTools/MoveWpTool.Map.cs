/*
 * Lets the first-waypoint marks of the aircraft in RuntimeAll be dragged on the map. Attach puts
 * each mark on the map, hooks its mouse and position events and remembers it; Detach unhooks just
 * those remembered marks. A drag runs down, move, up: OnMarkDown records the mark and its start
 * and captures the mouse, OnMarkMove follows the cursor only while that capture holds, and
 * OnMarkUp releases it and clears movingMarker.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace GISView.MapTools
{
    /// <summary>
    /// The tool's state: while it is applied the first waypoint mark of each aircraft's route is
    /// on the map and can be dragged with the left button; releasing it rebuilds and sends that
    /// aircraft's mission.
    /// </summary>
    public partial class MoveWpTool
    {
        private PointLatLng start;
        private PointLatLng? adsorbPos;
        private object adsorbLine;
        private MarkItem item;
        private GMapMarkerAdv movingMarker;
        private Point startMarkDown;
        private bool skipMouseUp;
        private readonly List<MarkItem> _mMarks = new List<MarkItem>();

        private GMapControl mGMapCtrl => ctrl;

        private void Attach()
        {
            foreach (var runtime in GlobalData.Instance.RuntimeAll)
            {
                var mark = runtime.WayPointData;
                // The check keeps a second Attach from adding the same marker twice.
                if (!mGMapCtrl.Markers.Contains(mark.Marker))
                    mGMapCtrl.Markers.Add(mark.Marker);
                mark.MouseLeftButtonDown += OnMarkDown;
                mark.MouseMove += OnMarkMove;
                mark.MouseLeftButtonUp += OnMarkUp;
                mark.Marker.PositionChanged += OnMarkerPosChanged;
                // Detach walks this list rather than RuntimeAll, so it unhooks exactly the marks
                // hooked here.
                _mMarks.Add(mark);
            }
            mGMapCtrl.MouseLeftButtonDown += OnMapMouseDown;
        }

        private void Detach()
        {
            foreach (var mark in _mMarks)
            {
                mark.MouseLeftButtonDown -= OnMarkDown;
                mark.MouseMove -= OnMarkMove;
                mark.MouseLeftButtonUp -= OnMarkUp;
                mark.Marker.PositionChanged -= OnMarkerPosChanged;
            }
            // Without clearing, each later Attach would add the same marks again.
            _mMarks.Clear();
            if (mGMapCtrl != null)
                mGMapCtrl.MouseLeftButtonDown -= OnMapMouseDown;
        }

        private void OnMarkDown(object sender, MouseButtonEventArgs e)
        {
            item = (MarkItem)sender;
            movingMarker = item.Marker;
            start = movingMarker.Position;
            OnMarkerMouseDown(sender, e);
            // Capture keeps MouseMove and the button-up arriving at the mark while the cursor runs
            // ahead of it.
            item.CaptureMouse();
            // A handled event is not passed on to the map's own MouseLeftButtonDown handler.
            e.Handled = true;
        }

        private void OnMarkMove(object sender, MouseEventArgs e)
        {
            if (movingMarker == null || !item.IsMouseCaptured)
                return;
            var p = e.GetPosition(mGMapCtrl);
            // The cursor's pixel position, cut to whole pixels, becomes latitude and longitude;
            // the Position setter raises PositionChanged.
            movingMarker.Position = mGMapCtrl.FromLocalToLatLng((int)p.X, (int)p.Y);
        }

        private void OnMarkUp(object sender, MouseButtonEventArgs e)
        {
            item.ReleaseMouseCapture();
            OnMarkerMouseUp(sender, e);
            movingMarker = null;
            e.Handled = true;
        }
    }
}
