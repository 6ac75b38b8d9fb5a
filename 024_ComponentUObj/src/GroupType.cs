namespace Component.UObj
{
    /// <summary>
    /// Group an object belongs to, and the vehicle family it is shared with.
    /// </summary>
    public enum GroupType
    {
        FAEP,
        VTOL
    }
}
