/*
 * Lets a map marker's element be dragged: Down captures the mouse, Move turns the pointer into a
 * new map position, and Up releases the capture. Move does nothing until Down has captured the
 * mouse.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GMap.NET.WindowsPresentation;

namespace HostShare.GMap.Markers
{
    /// <summary>
    /// Drags a marker with the left mouse button: its element follows the pointer on the map.
    /// </summary>
    internal static class MarkerDrag
    {
        public static void Down(UIElement element, MouseButtonEventArgs e)
        {
            // Capture keeps Move events arriving after the pointer leaves the element during a
            // fast drag.
            element.CaptureMouse();
            e.Handled = true;
        }

        public static void Up(UIElement element, MouseButtonEventArgs e)
        {
            if (element.IsMouseCaptured)
            {
                element.ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        public static void Move(UIElement element, GMapMarker owner, MouseEventArgs e)
        {
            if (!element.IsMouseCaptured)
                return;
            DependencyObject map = element;
            // Walks up the visual tree to the map that hosts the element; if no map is found, the
            // marker stays put.
            while (map != null && !(map is GMapControl))
                map = VisualTreeHelper.GetParent(map);
            if (map is GMapControl ctrl)
            {
                Point p = e.GetPosition(ctrl);
                // Subtracting Offset puts the shape's origin under the pointer: with Offset
                // (-10,-10) and the pointer at (200,150), the position is taken from (210,160).
                owner.Position = ctrl.FromLocalToLatLng((int)(p.X - owner.Offset.X), (int)(p.Y - owner.Offset.Y));
            }
        }
    }
}
