namespace HostShare.UAV.Usr
{
    /// <summary>
    /// Calibration of one channel: a battery channel's voltage = RateCoef1 x raw + LowerCoef0; a
    /// power channel's rate (RateVie) between its upper and lower reference (UpperVie, LowerVie)
    /// and its current limits (UpperCie, LowerCie).
    /// </summary>
    public class ChannelConfig
    {
        public double RateCoef1 { get; set; }
        public float LowerCoef0 { get; set; }
        public float RateVie { get; set; }
        public float UpperVie { get; set; }
        public float LowerVie { get; set; }
        public float UpperCie { get; set; }
        public float LowerCie { get; set; }
    }
}
