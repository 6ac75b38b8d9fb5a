namespace PPKSolver
{
    /// <summary>The map's tools.</summary>
    public enum ENMapTool
    {
        eRuler,
        eCoordTransfer
    }
}
