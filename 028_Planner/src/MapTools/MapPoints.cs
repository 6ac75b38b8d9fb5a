using GMap.NET;

namespace Planner.MapTools
{
    /// <summary> A waypoint: its number, where it is drawn and where it was set, height, roll and action. </summary>
    public class WayPoint
    {
        public int Id { get; set; }
        public PointLatLng? Position { get; set; }
        public PointLatLng? MarkerPosition { get; set; }
        public double RelativeHeight { get; set; }
        public double RollDegree { get; set; }
        public string ActionType { get; set; }

        /// <summary> Whether the point carries an action. </summary>
        public bool HasMetaData() => !string.IsNullOrEmpty(ActionType);
    }

    /// <summary> A camera site: where, how high and how it looks. </summary>
    public class SpySite
    {
        public string Name { get; set; }
        public PointLatLng? Position { get; set; }
        public double Altitude { get; set; }
        public double HeadingAngle { get; set; }
        public double YawAngle { get; set; }
        public double PitchAngle { get; set; }
        public double RollAngle { get; set; }
        public string Description { get; set; }
    }

    /// <summary> A target. </summary>
    public class TargetDot
    {
        public string Name { get; set; }
        public PointLatLng? Position { get; set; }
        public double RelativeHeight { get; set; }
    }

    /// <summary> An antenna mast. </summary>
    public class Antenna
    {
        public string Name { get; set; }
        public PointLatLng? Position { get; set; }
        public double Altitude { get; set; }
    }

    /// <summary> A sector's mark. </summary>
    public class SectorMarker
    {
        public string Name { get; set; }
        public PointLatLng? Position { get; set; }
    }
}
