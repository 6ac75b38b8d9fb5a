using GMap.NET;

namespace GISView
{
    /// <summary>
    /// A point of a task's route (PlanTask.LstPoint): where (degree) and how high (m) it is flown,
    /// how far it is from the point before it (ParentId) on the ground (m), at which speed (m/s)
    /// and with which command; BreakPoint marks where the broken-off mission resumes.
    /// </summary>
    public class NavPoint
    {
        public int PointId { get; set; }

        public int ParentId { get; set; }

        public string Name { get; set; }

        public PointLatLng LonLat { get; set; }

        public double TargetAlt1 { get; set; }

        public double GroundHeight1 { get; set; }

        public double DistanceGround { get; set; }

        public double numSpeed { get; set; }

        public byte CmdId { get; set; }

        public bool BreakPoint { get; set; }

        public LANDTYPE LandType { get; set; }
    }
}
