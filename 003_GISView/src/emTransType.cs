namespace GISView
{
    /// <summary>
    /// What a wizard request asks of the aircraft.
    /// </summary>
    public enum emTransType
    {
        ASK_ALL_INFO,
        ASK_ALL_SENSOR,
        ASK_ALL_ACT,
        ASK_BREAK_POS,
        ASK_TASKLIST_AUTO,
        WRITE_TAKEOFFLANDING_TASKLIST,
        WRITE_NAV_TASK
    }
}
