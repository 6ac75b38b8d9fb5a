namespace GISView
{
    /// <summary>
    /// How a route point ends the flight: not at all, or as the point the broken-off mission
    /// resumes at (DBREAK).
    /// </summary>
    public enum LANDTYPE
    {
        NONE,
        DBREAK
    }
}
