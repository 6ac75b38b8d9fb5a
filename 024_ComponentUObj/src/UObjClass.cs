namespace Component.UObj
{
    /// <summary>
    /// Type ids of the user-space objects.
    /// </summary>
    public enum UObjClass : ushort
    {
        POLYFENCE = 0x50,
        PID_SETTING = 0x51,
        PID_STATUS = 0x52,
        WIND_EST = 0x53,
        VIB_EST = 0x54
    }
}
