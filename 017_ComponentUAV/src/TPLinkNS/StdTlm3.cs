namespace Component.TPLinkNS
{
    /// <summary>
    /// EStd3, state: command step, link up (0/1), stage, POI inspection (0/1), running pattern,
    /// mission version.
    /// </summary>
    public static class StdTlm3
    {
        public static double[] Parse(TlmRcrd rcrd) => StdTlmDef.Numbers(rcrd);
    }
}
