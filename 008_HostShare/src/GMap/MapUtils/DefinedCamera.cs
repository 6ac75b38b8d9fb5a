namespace HostShare.GMap.MapUtils
{
    /// <summary>
    /// The formulas the two cameras' values are worked out by.
    /// </summary>
    public class DefinedCamera
    {
        public string UavCalcs { get; set; } = "1*RYB+1*RYB-3";

        public string DefinedCalcs { get; set; } = "0.664*RYB+0.336*RYB-3";
    }
}
