using System.Windows.Input;

namespace Planner.MapTools
{
    /// <summary>
    /// Pointer feedback of the take-off point tool: a cross while a point is picked, and the
    /// position under the pointer shown on the map.
    /// </summary>
    partial class SetLandPosTool
    {
        private void MapControl_MouseMove(object sender, MouseEventArgs e)
        {
            var pos = MapControl.FromLocalToLatLng((int)e.GetPosition(MapControl).X, (int)e.GetPosition(MapControl).Y);
            MapControl.ShowLableDescription("{0}", SetMousePos(pos));
        }

        private void MapControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            MapControl.Cursor = Cursors.Cross;
        }

        private void MapControl_MouseUp(object sender, MouseButtonEventArgs e)
        {
            MapControl.Cursor = null;
        }
    }
}
