/*
 * Turns right-clicks on a GMap control into up to four lat/lng points and keeps a distance,
 * azimuth and progress readout updated as the mouse moves. Apply and UnApply attach and detach the
 * two mouse handlers, which share the markers list, LastMarker, NowPointOnMouse and descArguments
 * with the base tool. The second click sets up the line, the polygon and a waypoint marker. The
 * fourth click calls Complete, which moves the line into the buffer overlay, and then the tool is
 * removed from the control.
 */
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Planner.MapTools
{
    class StripeTool : BaseTool
    {
        public override void Apply(GMapControl ctrl)
        {
            base.Apply(ctrl);
            ctrl.MouseDown += OnMapMouseDown;
            ctrl.MouseMove += OnMapMouseMove;
        }

        public override void UnApply()
        {
            base.UnApply();
            ctrl.MouseDown -= OnMapMouseDown;
            ctrl.MouseMove -= OnMapMouseMove;
        }

        /// <summary>
        /// Created once per tool and filled at the second click with longitude as X and latitude as
        /// Y, so its coordinates are degrees, not screen pixels; Complete hands it to the buffer
        /// overlay.
        /// </summary>
        Line line = new Line();
        private void OnMapMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a right-button press adds a point; other buttons and releases are ignored.
            if (e.ChangedButton == MouseButton.Right &&
                e.ButtonState == MouseButtonState.Pressed)
            {
                PointLatLng latlng = ctrl.FromLocalToLatLng((int)e.GetPosition(ctrl).X, (int)e.GetPosition(ctrl).Y);
                this.markers.Add(latlng);

                // Creates a marker for every stored point, not only the new one, so the third
                // click adds three markers.
                for (int i = 0; i < this.markers.Count; i++)
                {
                    this.overlay.Markers.Add(this.createMarker(this.markers[i]));
                }

                // Which readouts are refreshed depends on how many points exist: distance needs
                // two points, and the other values need three or four.
                if (this.markers.Count > 1)
                    this.descArguments[0] = Util.GetDistanceDescription(Util.GetDistance(this.markers[0], this.markers[1]));
                if (this.markers.Count > 2)
                    this.descArguments[1] = Util.GetDepPitchDescription(Util.GetAngle(this.LastMarker, this.NowPointOnMouse));
                if (this.markers.Count > 3)
                    this.descArguments[2] = Util.GetAZIDescription(Util.GetAngle(this.LastMarker, this.NowPointOnMouse));

                if (this.markers.Count== 2)
                {
                    PointLatLng point1 = this.markers[0];
                    PointLatLng point2 = this.markers[1];
                    line.X1 = point1.Lng;
                    line.Y1 = point1.Lat;
                    line.X2 = point2.Lng;
                    line.Y2 = point2.Lat;
                    line.Stroke = System.Windows.Media.Brushes.LightSteelBlue;
                    line.IsHitTestVisible = false;
                    polygon.Points.Add(this.markers[0]);
                    polygon.Points.Add(this.markers[1]);

                    GMapMarker wayPointMarker = this.GetMarker(polyLinePointCounter);
                    this.AddMarker(wayPointMarker);
                    wayPointMarker.Position = this.NowPointOnMouse;
                    colorPolyLine.Points.Add(this.ctrl.FromLatLngToLocal(this.NowPointOnMouse));
                }
                // The fourth click ends the tool, and the return skips the progress and pointer
                // updates below.
                if (this.markers.Count > 3)
                {
                    this.Complete();
                    this.ctrl.RemoveMapTool();
                    return;
                }

                // Progress as a fraction of four points, with two decimals: 2 points gives 2/4,
                // shown as 0.50. Only 0.25, 0.50 and 0.75 can appear, because the fourth click
                // returns earlier.
                this.descArguments[3] = String.Format("{0:F}", (float)this.markers.Count / 4);
                // Polygon points are filled only when the second point is placed, so from then on
                // both values are the second point (before it, none).
                this.NowPointOnMouse = this.polygon.Points.LastOrDefault();
                this.LastMarker = this.polygon.Points.LastOrDefault();
            }
        }

        private void OnMapMouseMove(object sender, MouseEventArgs e)
        {
            // Pointer position in lat/lng, so the distance and azimuth readouts follow it from
            // LastMarker.
            this.NowPointOnMouse = this.ctrl.FromLocalToLatLng((int)e.GetPosition(this.ctrl).X, (int)e.GetPosition(this.ctrl).Y);
            this.descArguments[1] = Util.GetDistanceDescription(Util.GetDistance(this.LastMarker, this.NowPointOnMouse));
            this.descArguments[2] = Util.GetAZIDescription(Util.GetAngle(this.LastMarker, this.NowPointOnMouse));
            this.descArguments[3] = String.Format("- / 4");
            ctrl.ShowLableDescription(this.desc, this.descArguments);
        }

        public override void Complete()
        {
            // Leaves the buffer holding only the line, then empties the working overlay so the
            // clicked markers disappear.
            this.buffer.Markers.Clear();
            this.buffer.Polygons.Clear();
            this.buffer.Lines.Clear();

            this.buffer.Lines.Add(line);
            this.overlay.Markers.Clear();
            this.overlay.Polygons.Clear();
            this.overlay.Lines.Clear();
        }
    }
}
