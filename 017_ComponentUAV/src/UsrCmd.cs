namespace Component.UAV
{
    /// <summary>
    /// The operator's command values: takeoff altitude and speed, the guide target (LatC/LngC
    /// in 1e-7 degree, AltC, RadiusC) and its kind (AsType 1 guide, 0 quit), and the landing point.
    /// </summary>
    public class UsrCmd
    {
        public uint Alt { get; set; }

        public float Speed { get; set; }

        public int LatC { get; set; }

        public int LngC { get; set; }

        public uint AltC { get; set; }

        public uint RadiusC { get; set; }

        public byte AsType { get; set; }

        public double LandLat { get; set; }

        public double LandLng { get; set; }
    }
}
