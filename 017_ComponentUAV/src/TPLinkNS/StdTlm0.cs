namespace Component.TPLinkNS
{
    /// <summary>
    /// EStd0, work status: fields "name=value".
    /// </summary>
    public static class StdTlm0
    {
        public static Tlm0SLWorkStatus Parse(TlmRcrd rcrd) => new Tlm0SLWorkStatus(StdTlmDef.Fields(rcrd));
    }
}
