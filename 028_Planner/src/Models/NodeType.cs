namespace Planner.Models
{
    /// <summary>
    /// Kinds of map node: gate, transfer point, obstacle, route, security zone, scout, free line.
    /// </summary>
    public enum NodeType
    {
        GATE,
        TRANS,
        OBSTACLE,
        ROUTE,
        SECURITY,
        SCOUT,
        FreeLine,
    }
}
