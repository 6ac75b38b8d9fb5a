using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Component.GIS;
using Component.Survey;
using GMap.NET.WindowsPresentation;

namespace Planner.MapTools
{
    /// <summary>
    /// The grid splitter's state: the region, the layer over the map with the mesh square (mark)
    /// and its turning handle (_start), and the drag that turns the mesh.
    /// </summary>
    public partial class SplitTool
    {
        private readonly PlanRegion _workRegion;
        private readonly Canvas _mapLayer;
        private GMapControl mapCtrl;
        private PictureMarker _start;
        private RectangleMarker mark;

        /// <summary> Set when the handle is pressed (a static handler sets it), cleared on release. </summary>
        private static bool _beginDrag;

        /// <summary> 1 while the pointer is over the handle. </summary>
        private int _manipulationMode;
        private Point _pointDrag;
        private bool _mouseDown;

        /// <summary> How far the mesh has been turned (radians). </summary>
        private double _rotatePos;

        private bool IsActive() => mapCtrl != null && IsEnabled;

        /// <summary> The mesh through the points: each side of their closed outline. </summary>
        private static List<Linelatlng> FenceMesh(List<UTMPos> points) => FenceGen.Mesh(points);
    }
}
