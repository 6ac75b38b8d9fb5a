/*
 * Lets the user rotate a large square marker on a GMap control around a plan region by dragging a
 * picture handle. Apply builds the overlay canvas (square plus handle) and hooks map mouse events,
 * and UnApply unhooks them. A mouse-down on the handle sets a drag flag. While the pointer is over
 * the handle, each map mouse move shifts the square, turns it by a quarter turn or not at all,
 * rebuilds its corners and rotates its registration point. Releasing the left button ends the
 * drag.
 */
using Component.GIS;
using Component.Survey;
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Planner.MapTools
{
    public partial class SplitTool : BaseTool
    {
        /// <summary>
        /// Only stores the region and creates the transparent overlay canvas; markers are built
        /// later, each time Apply passes its checks.
        /// </summary>
        public SplitTool(PlanRegion region)
        {
            _workRegion = region;
            _mapLayer = new Canvas() { Background = System.Windows.Media.Brushes.Transparent };
        }

        /// <summary>
        /// Does nothing but UnApply when the region is null or gm rejects its type, so an
        /// unsupported region never gets the overlay or handlers.
        /// </summary>
        public override void Apply(GMapControl ctrl)
        {
            if (_workRegion == null || !gm(_workRegion))
            {
                UnApply();
                return;
            }

            // Init runs before mapCtrl is set, which is fine because the handle's mouse-down
            // lambda reads mapCtrl only when the event fires.
            Init();
            mapCtrl = ctrl;
            mapCtrl.Children.Add(_mapLayer);
            mapCtrl.MouseMove += OnMapMouseMove;
            mapCtrl.MouseLeftButtonUp += OnMapMouseLeftButtonUp;
        }

        /// <summary>
        /// Returns early if Apply never got as far as setting mapCtrl; otherwise it undoes exactly
        /// what Apply added.
        /// </summary>
        public override void UnApply()
        {
            if (null == mapCtrl)
                return;

            mapCtrl.Children.Remove(_mapLayer);
            mapCtrl.MouseMove -= OnMapMouseMove;
            mapCtrl.MouseLeftButtonUp -= OnMapMouseLeftButtonUp;
        }

        private void Init()
        {

            _mapLayer.Children.Clear();
            _start = new PictureMarker(Properties.Resources.Rectify);
            _start.MouseLeftButtonDown += OnMouseLeftButtonDown;
            // Records where the drag began in map-control pixels; OnMapMouseMove measures every
            // step from this point and then moves it forward.
            _start.MouseLeftButtonDown += (s, e) => _pointDrag = e.GetPosition(mapCtrl);
            // Moves only run while the pointer is over the handle (mode 1). The white background
            // shows that the handle is active.
            _start.MouseEnter += delegate
            {
                _manipulationMode = 1;
                _mapLayer.Background = System.Windows.Media.Brushes.White;
            };
            _start.MouseLeave += delegate
            {
                _manipulationMode = 0;
                _mapLayer.Background = System.Windows.Media.Brushes.Transparent;
            };


            // Corners lie 10000 units either side of the zone origin in the region's base zone,
            // giving a 20000 by 20000 square.
            UTMPos[] utms = new UTMPos[4];
            utms[0] = new UTMPos(-10000, 10000, _workRegion.BaseZone);
            utms[1] = new UTMPos(-10000, -10000, _workRegion.BaseZone);
            utms[2] = new UTMPos(10000, -10000, _workRegion.BaseZone);
            utms[3] = new UTMPos(10000, 10000, _workRegion.BaseZone);
            var latlngs = utms.Select(it => it.ToLLA()).ToList();
            // The registration point (75,75) is the centre of the 150 by 150 marker;
            // OnMapMouseMove rotates it along with the square.
            mark = new RectangleMarker(latlngs)
            {
                Width = 150,
                Height = 150,
                RegPoint = new System.Windows.Point(75, 75)
            };

            _mapLayer.Children.Add(mark);
            // Added after the square so the handle is drawn on top and keeps receiving mouse
            // events.
            _mapLayer.Children.Add(_start);
        }

        /// <summary>
        /// Static, so the _beginDrag flag it sets is shared by every SplitTool instance.
        /// </summary>
        private static void OnMouseLeftButtonDown(object sender, object e)
        {
            _beginDrag = true;
        }

        private void OnMapMouseMove(object sender, MouseEventArgs e)
        {
            if (_manipulationMode < 1)
                return;

            var point = e.GetPosition(mapCtrl);

            if (_beginDrag)
            {
                _mapLayer.Background = System.Windows.Media.Brushes.White;

                // The offset is the pixel change since the last recorded point, so the square
                // moves step by step, not from where the drag began.
                GPoint p1 = new GPoint((int)(point.X - _pointDrag.X), (int)(point.Y - _pointDrag.Y));
                System.Windows.Point newLocation = new System.Windows.Point(p1.X, p1.Y);

                mark.Move(newLocation, mapCtrl);

                // GetRotateAngle only returns -90, 0 or 90, so one move turns the square a quarter
                // turn or not at all.
                double angle = GetRotateAngle(mapCtrl.GetPoint(mapCtrl.FromLocalToLatLng((int)_pointDrag.X, (int)_pointDrag.Y)),
                      mapCtrl.GetPoint(mapCtrl.FromLocalToLatLng((int)point.X, (int)point.Y)),
                      mapCtrl.GetPoint(mark.getcenter()));

                // The sign test uses two points 5 pixels right of and above the cursor, measured
                // about the square's centre.
                bool plus = GetRotateAngle(mapCtrl.GetPoint(mapCtrl.FromLocalToLatLng((int)(point.X + 5), (int)point.Y)),
                      mapCtrl.GetPoint(mapCtrl.FromLocalToLatLng((int)point.X, (int)(point.Y - 5))),
                      mapCtrl.GetPoint(mark.getcenter())) > 0;


                // Degrees to radians: 90 becomes π/2 (about 1.5708), then the sign is flipped when
                // plus is false.
                angle = 1.0 * angle / 360.0 * 2 * Math.PI;
                angle = plus ? angle : -angle;



                // The turn is about the region's first node, or about a default UTMPos when the
                // region has no nodes.
                var utmPos = (_workRegion.Nodes ?? new List<AbsPos>()).Select(it => it.GetUTMPos()).DefaultIfEmpty(new UTMPos()).First();

                var pointLatLngs = mark.Points.Select(it => new PointLatLng(it.Lat, it.Lng)).ToList();
                var points = new List<UTMPos>();
                foreach (PointLatLng pt in pointLatLngs)
                {
                    points.Add(pt.ToUTMPos(mapCtrl.Zone));
                }
                var linelatlngs = FenceMesh(points);
                var newlines = RotateMesh(linelatlngs, utmPos, angle);
                var centerf = FenceGen.toutmpos(newlines);

                // The square is rebuilt around the rotated mesh. Only each line's start (P1) is
                // copied back, so the line count must not exceed mark.Points.
                var squareMesh = FenceMesh(new List<UTMPos>
                {
                    new UTMPos(centerf.x - 10000,centerf.y -10000,centerf.zoneNumber),
                    new UTMPos(centerf.x -10000,centerf.y +10000,centerf.zoneNumber),
                    new UTMPos(centerf.x +10000,centerf.y -10000,centerf.zoneNumber),
                    new UTMPos(centerf.x +10000,centerf.y +10000,centerf.zoneNumber)
                });

                for (int i = 0; i < squareMesh.Count; i++)
                {
                    mark.Points[i] = new PointLatLng(squareMesh[i].Start.Lat, squareMesh[i].Start.Lng);
                }

                // Applies the 2D rotation matrix to the registration point; for angle π/2, (75,75)
                // becomes (-75,75).
                mark.RegPoint = new System.Windows.Point(mark.RegPoint.X * Math.Cos(angle) - mark.RegPoint.Y * Math.Sin(angle)
                    , mark.RegPoint.X * Math.Sin(angle) + mark.RegPoint.Y * Math.Cos(angle));

                _rotatePos += angle;
                // Moving the anchor forward makes the next move's offset and angle relative to
                // this one.
                _pointDrag = new System.Windows.Point(point.X, point.Y);
            }
        }

        /// <summary>
        /// Leaves the tool inactive if IsActive is not true; otherwise it drops manipulation mode
        /// and starts a press at the cursor.
        /// </summary>
        private void OnMapMouseDown(object sender, MouseEventArgs e)
        {
            if (IsActive() != true)
                return;

            _manipulationMode = 0;

            _pointDrag = e.GetPosition(mapCtrl);
            _mouseDown = true;
        }

        /// <summary>
        /// Clears both flags, so further moves neither shift nor turn the square until the handle
        /// is pressed again.
        /// </summary>
        private void OnMapMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _beginDrag = false;
            _mouseDown = false;
        }

        private void Preview()
        {

        }

        void ChangeRegionName()
        {
        }

        public void Confirm()
        {
            ChangeRegionName();
        }

        public static void Clear()
        {

        }

        /// <summary>
        /// Gives the turn direction from the sign of the cross product of p1-c and p2-c: zero gives
        /// 0, positive -90, negative 90. For c=(0,0), p1=(1,0), p2=(0,1), triNum is 1, so the
        /// result is -90.
        /// </summary>
        private static double GetRotateAngle(GPoint p1, GPoint p2, GPoint c)
        {
            double angle = 90;
            // triNum is a long, so the 0.0001 test is true only when the cross product is exactly
            // zero.
            long triNum = (p1.X - c.X) * (p2.Y - c.Y) - (p1.Y - c.Y) * (p2.X - c.X);
            if (Math.Abs(triNum) < 0.0001)
            {
                angle = 0;
            }
            else if (triNum > 0)
            {
                angle = -angle;
            }
            return angle;
        }

        /// <summary>
        /// Returns a new list, one rotated line per input line, converted back to latitude and
        /// longitude; the input is left as it is.
        /// </summary>
        static List<Linelatlng> RotateMesh(IEnumerable<Linelatlng> lines, UTMPos center, double ang)
        {
            List<Linelatlng> rel = new List<Linelatlng>();

            foreach (var line in lines)
            {
                // Both ends share P1's zone, so a line is rotated within a single zone.
                var f = line.P1.Rotate(center, ang).ToLLA();
                var t = line.P2.Rotate(center, ang).ToLLA();

                rel.Add(new Linelatlng(f, t));
            }

            return rel;
        }

        static double LineLength(Linelatlng line)
        {
            var f = line.P1;
            var t = line.P2;
            return f.Distance(t);
        }

        /// <summary>
        /// Computed as P2.Bearing(P1), so the argument order is the reverse of the line's
        /// direction.
        /// </summary>
        static double LineBearing(Linelatlng line)
        {
            var f = line.P1;
            var t = line.P2;
            return t.Bearing(f);
        }
        /// <summary>
        /// Pushes each line along its own bearing: the start by span and the end by span plus the
        /// line's length, then both ends by the same offset. With length 50 and span 10, the start
        /// moves 10 and the end 60.
        /// </summary>
        static List<Linelatlng> MoveMesh(IEnumerable<Linelatlng> lines, double span, double offsetX, double offsetY)
        {
            List<Linelatlng> rel = new List<Linelatlng>();

            foreach (var line in lines)
            {
                var len = LineLength(line);
                double angle = LineBearing(line);

                var f = line.P1.MoveAngle(angle, span).Move(offsetX, offsetY);
                var t = line.P2.MoveAngle(angle, span + len).Move(offsetX, offsetY);

                rel.Add(new Linelatlng(f, t));
            }
            return rel;
        }

        /// <summary>
        /// Accepts land and point regions of any fly mode, and water regions only when their fly
        /// mode is survey; null is rejected.
        /// </summary>
        bool gm(PlanRegion r) => ((r != null) && (r.Type == SysDictEntry.RegionLand.ID || r.Type == SysDictEntry.RegionPoint.ID)) ||
                                               ((r != null) && (r.Type == SysDictEntry.RegionWater.ID && r.EomFlyMode == SysDictEntry.FlyModeSurvey.ID));
    }
}
