namespace Planner.Models
{
    /// <summary> A node of the map model, by kind. </summary>
    public class BaseNode
    {
        public NodeType Tag { get; set; }
    }
}
