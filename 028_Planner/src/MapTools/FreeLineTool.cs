/*
 * Records a free-hand line on the map: a left press sets an anchor, each pointer move farther than
 * a pixel spacing from it drops a small red dot marker and appends its position to the shape, and
 * the release turns the dots and points into a FreeLine node. Apply and UnApply add and remove the
 * same three handlers, which share the anchor and the pressed flag.
 */
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.GMap.MapTools;
using Planner.Managers;
using Planner.Models;
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Ellipse = System.Windows.Shapes.Ellipse;

namespace Planner.MapTools
{
    /// <summary>
    /// 连续画线
    /// </summary>
    internal class FreeLineTool : BaseTool
    {
        /// <summary>
        /// A line is drawn while the left button is held; releasing it finishes the line and the
        /// tool. The map does not pan meanwhile.
        /// </summary>
        public override void Apply(GMapControl ctrl)
        {
            base.Apply(ctrl);
            ctrl.CanDragMap = false;
            ctrl.MouseDown += OnMapMouseDown;
            ctrl.MouseMove += OnMapMouseMove;
            ctrl.MouseLeftButtonUp += OnMapMouseUp;
        }

        public override void UnApply()
        {
            base.UnApply();
            ctrl.CanDragMap = true;
            ctrl.MouseDown -= OnMapMouseDown;
            ctrl.MouseMove -= OnMapMouseMove;
            ctrl.MouseLeftButtonUp -= OnMapMouseUp;
        }

        /// <summary>
        /// Releases without a matching press are ignored; otherwise the flag is cleared, Complete
        /// builds the node, and the control is asked to remove this tool, so one stroke ends the
        /// tool.
        /// </summary>
        private void OnMapMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!WhileMouseDown) return;
            WhileMouseDown = false;
            Complete();
            ctrl.RemoveMapTool();
        }

        /// <summary>
        /// MouseDown fires for every button, so only a left press starts a stroke; the press point
        /// becomes the first anchor but is not itself added to the line.
        /// </summary>
        private void OnMapMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed) return;
            MouseDownPoint = e.GetPosition(MapCtrl);
            WhileMouseDown = true;
        }

        private void OnMapMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Point mouseDownWindowPosition = e.GetPosition(MapCtrl);
            if (e.LeftButton == MouseButtonState.Pressed && IsEditable && WhileMouseDown)
            {
                // Straight-line pixel distance from the anchor: with the anchor at (10,10) and the
                // pointer at (13,14) it is 5, so a dot is added only if SEGMENTDISTANCE is below
                // 5.
                if (Math.Sqrt(Math.Pow(mouseDownWindowPosition.X - MouseDownPoint.X, 2) + Math.Pow(mouseDownWindowPosition.Y - MouseDownPoint.Y, 2)) > SEGMENTDISTANCE)
                {
                    double x = mouseDownWindowPosition.X;
                    double y = mouseDownWindowPosition.Y;
                    GMapMarker marker = new GMapMarker(MapCtrl.FromLocalToLatLng((int)x, (int)y));
                    marker.Shape = new Ellipse()
                    {
                        Width = 3,
                        Height = 3,
                        StrokeThickness = 3,
                        Stroke = new SolidColorBrush(Colors.Red)
                    };
                    markersOverlay.Markers.Add(marker);
                    Shape.Points.Add(marker.Position);
                    // Moving the anchor makes the spacing apply between consecutive dots rather
                    // than from the first press.
                    MouseDownPoint = mouseDownWindowPosition;
                }
            }
        }

        public override void Complete()
        {
            GMapNode node = GMapNode.CreateInstance(NodeType.FreeLine);
            // Indexing the second overlay means the control must hold at least two; the node then
            // takes the dots as BaseMarker and the collected path points before joining the shared
            // model list.
            node.Overlay = MapCtrl.Overlays[1];
            node.Overlay.Markers.Add(MouseShowMarker as GMapMarker);
            node.Overlay.Markers.Add(markerEnd);
            node.AddNode(markersOverlay.Markers.Select(t => t as BaseMarker).ToList());
            node.AddPath(Shape.Points);
            managers.Ins().Models.Add(node as BaseNode);
        }
    }
}
