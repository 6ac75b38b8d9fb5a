namespace Component.UAV
{
    /// <summary>
    /// The circular fence: centre, radius (m, as text), height band and its limits.
    /// </summary>
    public class CFence
    {
        public FencePos CenterPos { get; } = new FencePos();

        public string Radius { get; set; }

        public RALT DisType { get; set; }

        public double Altitude { get; set; }

        public double MinHgt { get; set; }

        public double MaxHgt { get; set; }
    }
}
