namespace Component.UObj
{
    /// <summary>
    /// A setting described outside the object definitions: id, name, default, description and
    /// backup value.
    /// </summary>
    public class ExtSetting
    {
        public uint Id { get; set; }
        public string Name { get; set; }
        public object Default { get; set; }
        public string Description { get; set; }
        public object Backup { get; set; }
    }
}
