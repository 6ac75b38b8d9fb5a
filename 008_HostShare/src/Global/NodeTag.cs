namespace HostShare.Global
{
    /// <summary>
    /// What a node mark (a gimbal's target) carries: its name.
    /// </summary>
    public class NodeTag
    {
        public string Name { get; set; }
    }
}
