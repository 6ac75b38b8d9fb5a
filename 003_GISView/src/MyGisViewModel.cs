using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GMap.NET;
using HostShare.GMap.Markers;
using HostShare.GUI;
using HostShare.UAV;

namespace GISView
{
    /// <summary>
    /// The wizard's side of the map: which aircraft is selected (the fleet's current one) and the
    /// temporary marks it puts on the map panel: the start point, the point the broken-off
    /// mission returns to and the break point with its number.
    /// </summary>
    public class MyGisViewModel
    {
        private const string TempTag = "WizardTemp", BreakTag = "WizardBreak", ErrorTag = "WizardError";
        private PointLatLng _mBreakReturnPos = new PointLatLng();
        private GMarkerLab _mBreakMark;

        /// <summary>
        /// Whether a connected aircraft is selected; says so when none is.
        /// </summary>
        public static bool CheckSelectedUObjAndJudge()
        {
            if (UAVAdmin.CurUav?.IsConnected == true)
                return true;
            InfoBox.Show("请先选择并连接在线的机体");
            return false;
        }

        public static List<string> SelectedUObjName =>
            UAVAdmin.CurUav == null ? new List<string>() : new List<string> { UAVAdmin.CurUav.Name };

        public static List<UavData> SelectedUObjModels => SelectedUObjName.Select(GlobalData.GetUavData).ToList();

        /// <summary>
        /// What the ground holds of the aircraft for a request (its break point).
        /// </summary>
        public static object GetDefModel(string uavName, emTransType type) => GlobalData.GetUavData(uavName);

        /// <summary>
        /// text is "lat,lng" (degree).
        /// </summary>
        public void SetTempPoint(string text)
        {
            RmTempPoint();
            var parts = text?.Split(',');
            if (parts?.Length == 2 && double.TryParse(parts[0], out var lat) && double.TryParse(parts[1], out var lng))
                Add(new PointLatLng(lat, lng), "起点", TempTag);
        }

        public void RmTempPoint() => Remove(TempTag);

        public void SetTempBreakReturnPoint(PointLatLng pos) => _mBreakReturnPos = pos;

        /// <summary>
        /// Shows or hides the mark of the point the broken-off mission returns to.
        /// </summary>
        public void SetTempBreakMark(bool show)
        {
            Remove(BreakTag);
            _mBreakMark = show && !_mBreakReturnPos.IsEmpty ? Add(_mBreakReturnPos, "断点", BreakTag) : null;
        }

        public void SetBreakpoint(UavData uav)
        {
            if (uav == null) return;
            SetTempBreakReturnPoint(uav.LonLat);
            SetTempBreakMark(true);
        }

        /// <summary>
        /// Numbers the break mark with the command the mission resumes at.
        /// </summary>
        public void SetTempBreakID(int id)
        {
            if (_mBreakMark == null) return;
            Remove(BreakTag);
            _mBreakMark = Add(_mBreakReturnPos, $"断点{id}", BreakTag);
        }

        public void ClearError() => Remove(ErrorTag);

        /// <summary>
        /// Marks a point of a task that is in error, its text to the right or the left of it.
        /// </summary>
        public void ShowError(PointLatLng pos, string info, bool isRight)
        {
            var mark = Add(pos, info, ErrorTag);
            if (mark != null)
                mark.Offset = new Point(isRight ? 10 : -310, -10);
        }

        private static GMarkerLab Add(PointLatLng pos, string text, string tag)
        {
            var map = GisView.MyGisView?.Map;
            if (map == null) return null;
            var mark = new GMarkerLab(pos, new Size(text.Length * 14 + 10, 20), text) { Tag = tag };
            map.Markers.Add(mark);
            return mark;
        }

        private static void Remove(string tag)
        {
            var map = GisView.MyGisView?.Map;
            foreach (var m in map?.Markers.Where(m => Equals(m.Tag, tag)).ToList() ?? new List<GMap.NET.WindowsPresentation.GMapMarker>())
                map.Markers.Remove(m);
        }
    }
}
