namespace PluginAbs
{
    /// <summary>
    /// A device on the link as the tool lists it: its category (acState.Cate*) and its unique id
    /// (chip id).
    /// </summary>
    public class UObj
    {
        public int CateIndex { get; set; }

        public string Uid { get; set; }
    }
}
