using System.Windows.Input;
using GMap.NET;
using GMap.NET.WindowsPresentation;

namespace GISView.MapTools
{
    /// <summary>
    /// The tool's state: the landing mark of the selected aircraft goes on the map while the tool
    /// is applied, and a left click moves it there (or, with Shift, to the map's centre).
    /// </summary>
    public partial class FixedLandTool
    {
        private PointLatLng start;
        private PointLatLng? adsorbPos;
        private MarkItem item;

        private GMapControl mGMapCtrl => ctrl;

        private static bool shiftDown => Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

        private void Attach()
        {
            item = GlobalData.Instance.mCurPlane?.PropBag.FixedLand;
            if (item == null)
                return;
            if (!mGMapCtrl.Markers.Contains(item.Marker))
                mGMapCtrl.Markers.Add(item.Marker);
            start = mGMapCtrl.Position;
            mGMapCtrl.MouseLeftButtonDown += OnMapMouseDown;
            mGMapCtrl.MouseUp += OnMapMouseUp;
        }

        private void Detach()
        {
            if (mGMapCtrl == null)
                return;
            mGMapCtrl.MouseLeftButtonDown -= OnMapMouseDown;
            mGMapCtrl.MouseUp -= OnMapMouseUp;
        }
    }
}
