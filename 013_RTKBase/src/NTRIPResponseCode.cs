namespace Component.CoordTrans.Enum
{
    /// <summary>How the NTRIP caster answered: with its source table (Success) or not (No200).</summary>
    public enum NTRIPResponseCode
    {
        No200,
        Success
    }
}
