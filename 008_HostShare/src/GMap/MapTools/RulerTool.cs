/*
 * Measures on the map: each left click drops a marker carrying a RulerTip and adds a point to a
 * gold line, and a left double click ends the measurement. Apply creates the line and hooks the
 * mouse handlers on TtBase, UnApply unhooks them, Complete ends the measurement and Clear wipes
 * it. A right double click on a ruler marker removes it and sets a flag so that the next left
 * press adds no node. Mouse moves keep each ruler label beside its marker, on the side facing the
 * map's centre.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using HostShare.Service;

namespace HostShare.GMap.MapTools
{
    public class RulerTool : BaseTool
    {
        /// <summary>
        /// The line through the clicked points; it is created in Apply and loses its last point
        /// when a measurement ends.
        /// </summary>
        private global::GMap.NET.WindowsPresentation.GMapRoute _mTipRoute;
        /// <summary>
        /// A second gold line, created on the first click with two copies of that point; Clear
        /// removes it from the map.
        /// </summary>
        private global::GMap.NET.WindowsPresentation.GMapRoute _mAllRoute;
        /// <summary>
        /// Label size used to place each label beside its marker.
        /// </summary>
        private readonly Size _mLabSz = new Size(95, 18);

        public override void Apply(global::GMap.NET.WindowsPresentation.GMapControl ctrl)
        {
            base.Apply(ctrl);
            // The measured line: one point per click.
            _mTipRoute = new global::GMap.NET.WindowsPresentation.GMapRoute(new List<global::GMap.NET.PointLatLng>()) { Shape = new System.Windows.Shapes.Path { Stroke = new SolidColorBrush(Colors.Gold), StrokeThickness = 2 } };
            TtBase.MapRoutes.Add(_mTipRoute);
            TtBase.MouseDoubleClick += OnMapMouseDoubleClick;
            TtBase.PreviewMouseLeftButtonDown += OnMapLeftButtonDown;
            TtBase.PreviewMouseLeftButtonUp += OnMapLeftButtonUp;
            TtBase.MouseMove += OnMapMouseMove;
        }

        public override void UnApply()
        {
            base.UnApply();
            TtBase.MouseDoubleClick -= OnMapMouseDoubleClick;
            TtBase.PreviewMouseLeftButtonDown -= OnMapLeftButtonDown;
            TtBase.PreviewMouseLeftButtonUp -= OnMapLeftButtonUp;
            TtBase.MouseMove -= OnMapMouseMove;
        }

        /// <summary>
        /// Ruler markers that have a Tag get OnApply, and the trailing point of the line is
        /// dropped.
        /// </summary>
        public override void Complete()
        {
            IsEnabled = false;
            TtBase.Cursor = Cursors.Arrow;

            foreach (var markers in TtBase.Markers)
            {
                if (markers.Shape is RulerTip && markers.Tag != null)
                    ((RulerTip)markers.Shape).OnApply();
            }

            if (_mTipRoute.Points.Count > 0)
                _mTipRoute.Points.RemoveAt(_mTipRoute.Points.Count - 1);
        }

        private void OnMapMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                e.Handled = true;
                TtBase.IsDragMap = true;
                // One trailing point is dropped here and Complete drops another, so a left double
                // click removes two points from the end of the line.
                _mTipRoute.Points.RemoveAt(_mTipRoute.Points.Count - 1);

                Complete();
            }
            else if (e.ChangedButton == MouseButton.Right)
            {
                var markers = TtBase.GetMarkerUnderPoint(e.GetPosition(TtBase));
                if (markers?.Shape is RulerTip && markers.Tag != null)
                {
                    e.Handled = true;
                    TtBase.IsDragMap = true;
                    // Makes OnMapLeftButtonDown skip the next left press; that press only resets
                    // this flag.
                    TtBase.IsMouseDoubleClick = true;
                    TtBase.Markers.Remove(markers);
                }
            }
        }

        private void OnMapLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // 如果在地图外部
                if (e.LeftButton == MouseButtonState.Released)
                    return;

                // 如果选择了已有节点
                var markers = TtBase.GetMarkerUnderPoint(e.GetPosition(TtBase));
                if (markers?.Shape is RulerTip && markers.Tag != null)
                {
                    GeoChange = true;
                    e.Handled = true;
                    TtBase.IsDragMap = false;
                    var pntCur = TtBase.GetMousePoint();
                    // Pressing on an existing ruler marker adds the marker's current position to
                    // the line, then moves the marker to the mouse point.
                    _mTipRoute.Points.Add(markers.Position);
                    markers.Position = pntCur;
                    return;
                }

                // 如果添加新节点
                if (!TtBase.IsMouseDoubleClick)
                {
                    GeoChange = true;
                    var pntCur = TtBase.GetMousePoint();
                    e.Handled = true;
                    TtBase.IsDragMap = false;
                    var mkNew = new global::GMap.NET.WindowsPresentation.GMapMarker(pntCur);
                    TtBase.Markers.Add(mkNew);
                    // On the first click the point is added twice, here and below, so clicks at A
                    // then B add A, A, B to the line.
                    if (_mTipRoute.Points.Count == 0)
                    {
                        _mAllRoute = new global::GMap.NET.WindowsPresentation.GMapRoute(new List<global::GMap.NET.PointLatLng> { pntCur, pntCur }) { Shape = new System.Windows.Shapes.Path { Stroke = new SolidColorBrush(Colors.Gold), StrokeThickness = 2 } };
                        TtBase.MapRoutes.Add(_mAllRoute);
                        _mTipRoute.Points.Add(pntCur);
                    }

                    _mTipRoute.Points.Add(pntCur);
                    mkNew.Shape = new RulerTip(TtBase, this, _mTipRoute, mkNew);
                    e.Handled = true;
                }
                else
                    TtBase.IsMouseDoubleClick = false;
            }
            catch (Exception ex)
            {
                // On any error, dragging is restored, every marker on the map is removed (not only
                // ruler markers), and the measurement is ended.
                LogHelper.Error(ex.Message);
                TtBase.IsDragMap = true;
                TtBase.Markers.Clear();
                Complete();
            }
        }

        private void OnMapLeftButtonUp(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Removes the measurement: the ruler points and both lines.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            TtBase.MapRoutes.Remove(_mAllRoute);
            _mTipRoute?.Points.Clear();
            // Redraws the emptied line so it disappears from the map.
            _mTipRoute?.RegenerateShape(ctrl);
        }

        private void OnMapMouseMove(object sender, MouseEventArgs e)
        {
            foreach (var markers in TtBase.Markers)
            {
                if (markers.Shape is RulerTip && markers.Tag != null)
                {
                    var pnt = markers.Position;
                    var pnt2 = TtBase.FromLpToPoint(pnt);
                    var lr = pnt2.X < TtBase.ActualWidth / 2;
                    var wid = _mLabSz.Width;
                    var hei = _mLabSz.Height;
                    // With the 95x18 label, X is 10 on the left half or -105 on the right, and Y
                    // is -9.5 to centre the label vertically; on a control 800 wide, a marker at x
                    // 300 gets X 10.
                    var off = new Point(lr ? 10 : (-wid - 10), -(hei / 2 + 0.5));
                    var tt = ((RulerTip)markers.Shape).Lab.RenderTransform as TransformGroup;
                    // Built once per label with the translate first, so Children[0] is the
                    // translation that is set below.
                    if (tt == null)
                    {
                        tt = new TransformGroup();
                        tt.Children.Add(new TranslateTransform());
                        tt.Children.Add(new RotateTransform());
                        tt.Children.Add(new ScaleTransform());
                        ((RulerTip)markers.Shape).Lab.RenderTransform = tt;
                    }

                    ((TranslateTransform)tt.Children[0]).X = off.X;
                    ((TranslateTransform)tt.Children[0]).Y = off.Y;
                    // The marker itself shifts 7 pixels away from its label.
                    markers.Offset = new Point(lr ? -7 : 7, 0);
                }
            }
        }
    }
}
