namespace HILSim.Properties
{
    /// <summary>
    /// Texts of the fault toggles: FAILURE injects the fault, RECOVER takes it back.
    /// </summary>
    public static class Resources
    {
        public static string RECOVER => "恢复";

        public static string FAILURE => "故障";
    }
}
