namespace Component.TPLinkNS
{
    /// <summary>
    /// EStd4, command: the command name and its parameters.
    /// </summary>
    public static class StdTlm4
    {
        public static string[] Parse(TlmRcrd rcrd) => StdTlmDef.Fields(rcrd);
    }
}
