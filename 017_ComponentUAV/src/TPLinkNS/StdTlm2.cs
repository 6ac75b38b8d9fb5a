namespace Component.TPLinkNS
{
    /// <summary>
    /// EStd2, motion: roll, pitch, yaw (rad), north, east, down (m from home), north, east, down
    /// speed (m/s), home altitude (m), throttle, battery (%), flight mode, satellites.
    /// </summary>
    public static class StdTlm2
    {
        public static double[] Parse(TlmRcrd rcrd) => StdTlmDef.Numbers(rcrd);
    }
}
