/*
 * Drags the currently selected map object while the left button is held, with map panning off
 * while the tool is applied. A left press dispatches on the target node's type to the base move
 * routines. Mouse moves then repeat the move for GATE and TRANS markers, obstacles and routes, but
 * only while the pressed flag is set and edit mode is on. Obstacles move as a whole: circles are
 * re-centred on the pointer and rectangles are shifted by the drag offset. Release clears both the
 * flag and the selection.
 */
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;
using Planner.Managers;
using Planner.Models;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using RectangleShape = Planner.Models.RectangleShape;

namespace Planner.MapTools
{
    /// <summary>
    /// 移动工具
    /// </summary>
    internal class MoveTool : BaseTool
    {
        public override void Apply(GMapControl ctrl)
        {
            base.Apply(ctrl);
            ctrl.CanDragMap = false;
            ctrl.MouseLeftButtonDown += OnMapLeftButtonDown;
            ctrl.MouseLeftButtonUp += OnMapLeftButtonUp;
            ctrl.MouseMove += OnMapMouseMove;
        }

        public override void UnApply()
        {
            base.UnApply();
            ctrl.CanDragMap = true;
            ctrl.MouseLeftButtonDown -= OnMapLeftButtonDown;
            ctrl.MouseLeftButtonUp -= OnMapLeftButtonUp;
            ctrl.MouseMove -= OnMapMouseMove;
        }

        private void OnMarkerMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void OnMapLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Nothing happens without a selected target; the node's Tag picks the move routine,
            // and the casts expect a BaseMarker for GATE and TRANS and a ShapeMarker for SECURITY.
            if (SelectTarget == null)
                return;
            NodeType selectTargetType = SelectTarget.Node.Tag;
            switch (selectTargetType)
            {
                case NodeType.GATE:
                case NodeType.TRANS:
                    MoveBase((BaseMarker)SelectTarget, e.GetPosition(MapCtrl));
                    break;
                case NodeType.OBSTACLE:
                    //障碍物只能整体移动
                    MoveObstacle(SelectTarget, e.GetPosition(MapCtrl));
                    break;
                case NodeType.ROUTE:
                    MoveRoute(SelectTarget, e.GetPosition(MapCtrl));
                    break;
                case NodeType.SECURITY:
                    MoveSecurity((ShapeMarker)SelectTarget, e.GetPosition(MapCtrl));
                    break;
                // SCOUT and any other type are not moved on press.
                case NodeType.SCOUT:
                    
                    break;
                default:
                    break;
            }
        }

        private void OnMapLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clearing the flag and the selection ends the drag, so later moves do nothing until a
            // new target is selected.
            WhileMouseDown = false;
            SelectTarget = null;
        }

        private void OnMapMouseMove(object sender, MouseEventArgs e)
        {
            // Dragging needs edit mode, the pressed flag and a target; the pixel point is
            // truncated to whole pixels before conversion to latitude and longitude.
            if (IsEditable && WhileMouseDown && SelectTarget != null)
            {
                if (SelectTarget != null)
                {
                    System.Windows.Point newPoint = e.GetPosition(MapCtrl);
                    PointLatLng newPointLatLng = MapCtrl.FromLocalToLatLng((int)newPoint.X, (int)newPoint.Y);
                    NodeType selectTargetType = SelectTarget.Node.Tag;
                    switch (selectTargetType)
                    {
                        case NodeType.GATE:
                        case NodeType.TRANS:
                            // GATE and TRANS markers jump straight to the pointer position.
                            SelectTarget.Position = newPointLatLng;
                            break;
                        case NodeType.OBSTACLE:
                            //障碍物只能整体移动
                            {
                                // Offset since the last handled drag point; the rectangle branch
                                // uses it, while the circle is re-centred on the pointer instead.
                                double deltalat = newPointLatLng.Lat - MouseDragPointLatLng.Lat;
                                double deltalng = newPointLatLng.Lng - MouseDragPointLatLng.Lng;
                                PathShape path = SelectTarget.Shape as PathShape;
                                if (SelectTarget.IsCircle)
                                {
                                    // The new centre-to-rim offset is the old offset scaled by
                                    // this rate.
                                    RateLatLng rate = _model.UasParam.SafeDistance / CommonUtil.CalcLength(path.Points[0], path.Points[1]);
                                    double deltaRadiusLat = (path.Points[1].Lat - path.Points[0].Lat) * rate.latRate;
                                    double deltaRadiusLng = (path.Points[1].Lng - path.Points[0].Lng) * rate.lngRate;

                                    SelectTarget.Shape.Points[1] = new PointLatLng(newPointLatLng.Lat + deltaRadiusLat, newPointLatLng.Lng + deltaRadiusLng);
                                    // UpdateTargetShape writes the centre and rim back by index,
                                    // so the shape must hold no more than these two points; the
                                    // marker position then follows the centre.
                                    UpdateTargetShape(new List<PointLatLng>()
                            {
                                newPointLatLng,
                                new PointLatLng(newPointLatLng.Lat + deltaRadiusLat, newPointLatLng.Lng + deltaRadiusLng)
                            });
                                    SelectTarget.Position = newPointLatLng;
                                }
                                // The rectangle is rebuilt from two opposite corners, shifted by
                                // the drag offset, in either order. The corners go north-west, north-east,
                                // south-east, south-west. Points (2,5) and (1,7) give (2,5),
                                // (2,7), (1,7), (1,5).
                                if (SelectTarget.IsRect)
                                {
                                    //首尾生成矩形
                                    int opposite = path.Points.Count > 2 ? 2 : 1;
                                    // A shape with more than two points takes index 2 as the
                                    // corner opposite index 0, otherwise index 1. Both corners get
                                    // the same offset, so with the last drag point at (30,120) and
                                    // the pointer at (30.01,120.02), each corner moves by
                                    // (0.01,0.02).
                                    double lat1 = path.Points[0].Lat + deltalat;
                                    double lng1 = path.Points[0].Lng + deltalng;
                                    double lat2 = path.Points[opposite].Lat + deltalat;
                                    double lng2 = path.Points[opposite].Lng + deltalng;
                                    double latMax = Math.Max(lat1, lat2);
                                    double latMin = Math.Min(lat1, lat2);
                                    double lngMax = Math.Max(lng1, lng2);
                                    double lngMin = Math.Min(lng1, lng2);
                                    ((RectangleShape)SelectTarget.Shape).Points = new System.Collections.Generic.List<PointLatLng>
                                    {
                                        new PointLatLng(latMax,lngMin),
                                        new PointLatLng(latMax,lngMax),
                                        new PointLatLng(latMin,lngMax),
                                        new PointLatLng(latMin,lngMin)
                                    } ;
                                    // Storing the pointer makes the next move's offset incremental
                                    // rather than measured from the press.
                                    MouseDragPointLatLng = newPointLatLng;
                                }
                            }

                            break;
                        case NodeType.ROUTE:
                            // Routes are handed the raw pixel position on every move, as on press.
                            MoveRoute(SelectTarget, e.GetPosition(MapCtrl));
                            break;
                        default:
                            break;
                    }


                }
            }
        }

        /// <summary>
        /// Overwrites the selected shape's points in place by index, keeping the same list; pts
        /// needs at least as many entries as the shape has points.
        /// </summary>
        private void UpdateTargetShape(List<PointLatLng> pts)
        {
            for (int i = 0; i < SelectTarget.Shape.Points.Count; i++)
            {
                SelectTarget.Shape.Points[i] = pts[i];
            }
        }

    }
}
