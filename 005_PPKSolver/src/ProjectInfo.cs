using QUADATIA.CoordLib;

namespace PPKSolver
{
    /// <summary>The open project's coordinate system; null until a datum is chosen for the project.</summary>
    public static class ProjectInfo
    {
        public static QUADATIADatumPar DatumPar { get; set; }
    }
}
