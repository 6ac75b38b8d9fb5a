namespace HostShare.Mission
{
    /// <summary>
    /// The mission form, named by the browser as the form to go to next.
    /// </summary>
    public static class FmMission
    {
        public const string StrName = nameof(FmMission);
    }
}
