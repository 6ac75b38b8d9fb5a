namespace PluginAbs
{
    /// <summary>
    /// A named value to write to the aircraft.
    /// </summary>
    public class TargetPara
    {
        public string Name { get; set; }

        public PrimType Type { get; set; }

        public object Value { get; set; }
    }
}
