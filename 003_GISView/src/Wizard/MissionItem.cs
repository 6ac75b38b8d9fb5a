namespace GISView.Wizard
{
    /// <summary>
    /// Field ids of the aircraft the wizard writes.
    /// </summary>
    public static class MissionItem
    {
        public static class FieldIndex
        {
            public const uint ALT_TAKEOFF = 10007;
            public const uint SETTING_RTLALT = 14040;
        }
    }
}
