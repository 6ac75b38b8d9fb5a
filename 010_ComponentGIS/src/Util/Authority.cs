namespace Component.Util
{
    public static class Authority
    {
        /// <summary>"valid" once the authorisation of the running program grants it; nothing here grants it.</summary>
        public static string USERNAME { get; }
    }
}
