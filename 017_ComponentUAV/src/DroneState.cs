namespace Component.UAV
{
    /// <summary>
    /// A drone's authorization state word and its insured flight time (s).
    /// </summary>
    public class DroneState
    {
        public uint State { get; set; }

        public uint InsureSec { get; set; }
    }
}
