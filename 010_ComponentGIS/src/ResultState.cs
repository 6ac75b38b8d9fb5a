namespace Component.GIS
{
    /// <summary>
    /// Outcome of an operation. NotFound is the only failure it can report.
    /// </summary>
    public enum ResultState
    {
        Success,
        NotFound
    }
}
