/*
 * Implements a map selection mode that highlights markers and shows their tooltips on mouse
 * interaction. Apply wires handlers to the map control and to each CustomMarker in the shared
 * marker overlay. UnApply detaches the same handlers and collapses every open marker tooltip. The
 * marker handlers recolour a marker's Ellipse shape, raise or lower its ZIndex and open or close
 * its ToolTip. A map click collapses all tooltips, while a marker click sets e.Handled so the same
 * click does not reach the map's handler.
 */
using GMap.NET;
using GMap.NET.WindowsPresentation;
using HostShare.GMap.Markers;
using HostShare.GMap.MapTools;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Linq;
using System.Windows.Media;
using Polygon = GMap.NET.WindowsPresentation.GMapPolygon;
using ToastNotifications;
using ToastNotifications.Messages;
using HostShare.Survey;
using Component.GIS;
using Ellipse = System.Windows.Shapes.Ellipse;

namespace Planner.MapTools
{
    /// <summary>
    /// Uses the GeoUiHelper singleton for the map control, the marker overlay and the top ZIndex
    /// value, so it must be initialised before Apply or UnApply runs.
    /// </summary>
    internal class SelectTool : BaseTool
    {
        public override void Apply(GMapControl ctrl)
        {
            // Clears the map-wide tooltip so only the per-marker tooltips managed here are shown.
            ctrl.MapToolTip = null;

            ctrl.MouseUp += OnMapMouseUp;
            ctrl.MouseDown += OnMapMouseDown;
            // Only markers already in the overlay at this moment get handlers, so a marker added
            // later stays unwired until Apply runs again.
            foreach (var cm in GeoUiHelper.Instance.AllMarkerOverlay!.Markers.OfType<CustomMarker>())
            {
                cm.MouseDown += OnMarkerMouseDown;
                cm.MouseEnter += OnMarkerMouseEnter;
                cm.MouseLeave += OnMarkerMouseLeave;
            }
        }

        public override void UnApply()
        {
            // Detaches from GeoUiHelper's MapCtrl rather than the control given to Apply, so the
            // two must be the same instance for the handlers to come off.
            GeoUiHelper.Instance.MapCtrl!.MouseUp -= OnMapMouseUp;
            GeoUiHelper.Instance.MapCtrl!.MouseDown -= OnMapMouseDown;
            foreach (var cm in GeoUiHelper.Instance.AllMarkerOverlay!.Markers.OfType<CustomMarker>())
            {
                cm.MouseDown -= OnMarkerMouseDown;
                cm.MouseEnter -= OnMarkerMouseEnter;
                cm.MouseLeave -= OnMarkerMouseLeave;
            }

            var list = GeoUiHelper.Instance.AllMarkerOverlay!.Markers.Where(i => i.Shape != null).ToList();

            foreach (var sp in list)
            {
                // Every marker with a Shape must be an Ellipse whose ToolTip is a ToolTip object,
                // otherwise this cast throws InvalidCastException.
                var t = (ToolTip)((Ellipse)sp.Shape!).ToolTip;

                t.Visibility = Visibility.Collapsed;

                t.IsOpen = false;
            }
        }

        private void OnMapMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Converts the pixel position, truncated to int, to a geographic point, and the result
            // is not used further.
            PointLatLng point = GeoUiHelper.Instance.MapCtrl!.FromLocalToLatLng((int)e.GetPosition(GeoUiHelper.Instance.MapCtrl).X, (int)e.GetPosition(GeoUiHelper.Instance.MapCtrl).Y);
        }



        private void OnMarkerMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The body runs only when the left button is not pressed at the time the event is
            // raised.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                if (sender is CustomMarker cm && cm.Shape != null)
                {
                    // Every marker except the clicked one is reset to the idle yellow style at
                    // ZIndex 111 with its tooltip closed, so at most one marker stays highlighted
                    // after a click.
                    var mk = GeoUiHelper.Instance.AllMarkerOverlay!.Markers.Where(m => m != cm);

                    foreach (var item in mk)
                    {
                        item.ZIndex = 111;
                        if (item.Shape is Ellipse a)
                        {
                            a.Fill = new SolidColorBrush(Color.FromArgb(200, 255, 202, 40));
                            a.Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 202, 40));
                            ((ToolTip)a.ToolTip).IsOpen = false;
                            ((ToolTip)a.ToolTip).Visibility = Visibility.Collapsed;
                        }
                    }

                    // Raising the clicked marker to the shared maximum ZIndex keeps it drawn above
                    // the other markers, which were all set to 111.
                    cm.ZIndex = GeoUiHelper.Instance.MaxMarkerZIndex;

                    if (cm.Shape is Ellipse e2)
                    {
                        e2.Fill = new SolidColorBrush(Color.FromArgb(200, 0, 102, 204));
                        e2.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 120, 204));
                        ((ToolTip)e2.ToolTip).IsOpen = true;
                        ((ToolTip)e2.ToolTip).Visibility = Visibility.Visible;
                    }
                }

                // Marks the routed event as handled even when the sender is not a shaped
                // CustomMarker.
                e.Handled = true;
            }
        }

        private void OnMarkerMouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is CustomMarker cm && cm.Shape != null)
            {
                // Sets the same top ZIndex and blue style as a click, so hovering previews the
                // selected look.
                cm.ZIndex = GeoUiHelper.Instance.MaxMarkerZIndex;

                if (cm.Shape is Ellipse e2)
                {
                    e2.Fill = new SolidColorBrush(Color.FromArgb(200, 0, 102, 204));
                    e2.Stroke = new SolidColorBrush(Color.FromArgb(255, 0, 120, 204));
                    ((ToolTip)e2.ToolTip).IsOpen = true;
                    ((ToolTip)e2.ToolTip).Visibility = Visibility.Visible;

                    ((ToolTip)e2.ToolTip).Content = null;

                    ((ToolTip)e2.ToolTip).Content = !string.IsNullOrEmpty(cm.Name) ? cm.Name : "--";
                }
            }
        }

        /// <summary>
        /// Builds multi-line tooltip text for a marker by its concrete type and reports through
        /// lineCount how many lines the caller should expect.
        /// </summary>
        private static string GetTipInfo(object marker, ref int lineCount)
        {
            string tp;

            if (marker is WayPoint item)
            {
                tp = $"Номер: {item.Id}\nМаркер:\n{GeoHelper.FormatLatLng(item.Position!.Value.Lat, item.Position.Value.Lng, 0)}\nЭталон:\n{GeoHelper.FormatLatLng(item.MarkerPosition!.Value.Lat, item.MarkerPosition.Value.Lng, 0)}\nАльтитуда: {item.RelativeHeight} м\nЗагибание: {item.RollDegree} °" + (string.IsNullOrEmpty(item.ActionType) ? "" : $"\nМероприятия: {item.ActionType} \n");
                // A WayPoint reports 10 lines when it has metadata and 8 otherwise.
                lineCount = item.HasMetaData() ? 10 : 8;
            }
            else if (marker is SpySite ss)
            {
                // Coordinates are formatted by GeoHelper.FormatLatLng with a last argument of 0;
                // the description line appears only when Description is non-empty, but lineCount
                // stays 10 in both cases.
                tp = $"Камера: {ss.Name} \nМаркер:\n{GeoHelper.FormatLatLng(ss.Position!.Value.Lat, ss.Position.Value.Lng, 0)}\n" +
                    $"Альтитуда: {ss.Altitude} м\n"
                    + $"Азимут курса: {ss.HeadingAngle} °\nАзимут по часовой стрелке: {ss.YawAngle} °\n"
                    + $"Угол цилиндра: {ss.PitchAngle} °\nУгол камеры: {ss.RollAngle} °\n" +
                    (string.IsNullOrEmpty(ss.Description) ? "" : $"Описание: {ss.Description}") + "\n";
                lineCount = 10;
            }
            else if (marker is TargetDot ant)
            {
                tp = $"Цель: {ant.Name} \nМаркер:\n{GeoHelper.FormatLatLng(ant.Position!.Value.Lat, ant.Position.Value.Lng, 0)}\n" +
                  $"Альтитуда: {ant.RelativeHeight} м";
                lineCount = 4;
            }
            else if (marker is Antenna ant2)
            {
                tp = $"Мачта: {ant2.Name} \nМаркер:\n{GeoHelper.FormatLatLng(ant2.Position!.Value.Lat, ant2.Position.Value.Lng, 0)}\n" +
                    $"Альтитуда: {ant2.Altitude} м";

                lineCount = 4;
            }
            else if (marker is SectorMarker sec)
            {
                tp = $"{sec.Name} \nМаркер:\n{GeoHelper.FormatLatLng(sec.Position!.Value.Lat, sec.Position.Value.Lng, 0)}\n";

                lineCount = 3;
            }
            else
            {
                // Any other type falls back to its ToString text and counts as a single line.
                tp = marker.ToString()!;
                lineCount = 1;
            }

            return tp;
        }

        private void OnMarkerMouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is CustomMarker cm && cm.Shape != null)
            {
                // Subtracts rather than resets, so a marker set to MaxMarkerZIndex on enter ends
                // at 0, e.g. a maximum of 1000 gives 1000 - 1000 = 0.
                cm.ZIndex -= GeoUiHelper.Instance.MaxMarkerZIndex;

                if (cm.Shape is Ellipse e2)
                {
                    // Restores the idle yellow fill at alpha 200 and an opaque yellow stroke.
                    e2.Fill = new SolidColorBrush(Color.FromArgb(200, 255, 202, 40));
                    e2.Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 202, 40));
                    ((ToolTip)e2.ToolTip).IsOpen = false;
                    ((ToolTip)e2.ToolTip).Visibility = Visibility.Collapsed;
                }
            }
        }

        private void OnMapMouseDown(object sender, MouseEventArgs e)
        {
            // Like the marker handler, this acts only when the left button is not pressed.
            if (e.LeftButton != MouseButtonState.Pressed)
            {


                // Snapshotting with ToList lets the loop change tooltips without enumerating the
                // live Markers collection.
                var list = GeoUiHelper.Instance.AllMarkerOverlay!.Markers.Where(i => i.Shape != null).ToList();

                foreach (var sp in list)
                {
                    var t = (ToolTip)((Ellipse)sp.Shape!).ToolTip;

                    t.Visibility = Visibility.Collapsed;

                    t.IsOpen = false;
                }
            }
        }
    }
}
