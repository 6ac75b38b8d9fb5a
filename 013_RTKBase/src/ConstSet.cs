namespace RTKBase
{
    /// <summary>Files the window keeps in the working folder.</summary>
    public static class ConstSet
    {
        /// <summary>The NTRIP caster's source table, as last fetched.</summary>
        public const string SRC_TABLE = "SourceTable";

        /// <summary>Startup parameters (StartupParam, JSON).</summary>
        public const string STARTUP_PARAM = "StartupParam";

        /// <summary>The NTRIP and Wi-Fi account (NtripUserInfo, JSON); ReadNtripUserInfo reads this name.</summary>
        public const string USER_INFO = "NtripUserInfo";
    }
}
