namespace HostShare.UAV
{
    /// <summary>
    /// A guide target for a planner: position (degree), altitude above home and loiter radius (m),
    /// pitch and yaw (degree).
    /// </summary>
    public struct GuideReq
    {
        public double Lat;
        public double Lng;
        public double Alt;
        public double Pitch;
        public double Yaw;
        public double Radius;
    }
}
