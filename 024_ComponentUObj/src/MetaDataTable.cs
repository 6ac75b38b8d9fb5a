namespace Component.UObj
{
    /// <summary>
    /// Object-level entry of the metadata tables: the object's name, the table id without "UObj".
    /// </summary>
    public class MetaDataTable
    {
        public string Name { get; private set; }

        public static MetaDataTable Get(MetaDataTableID id)
        {
            return new MetaDataTable { Name = id.ToString().Substring(4) };
        }
    }
}
