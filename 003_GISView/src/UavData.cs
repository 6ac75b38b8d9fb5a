using System.Collections.Generic;
using GMap.NET;

namespace GISView
{
    /// <summary>
    /// What the wizard knows of one aircraft: where its broken-off mission resumes (LonLat, empty
    /// while it has none), the commands last uploaded to it, and whether it takes part in the
    /// route check (IsConnected: it is connected).
    /// </summary>
    public class UavData
    {
        public string UAVName { get; set; }

        public PointLatLng LonLat { get; set; }

        public IEnumerable<object> WayPointList { get; set; }

        public bool IsConnected { get; set; }
    }
}
