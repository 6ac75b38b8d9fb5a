namespace Component.Util
{
    public static class Authority
    {
        /// <summary>Set by the authorisation of the running program; "valid" once it is granted.</summary>
        public static string USERNAME { get; set; }
    }
}
