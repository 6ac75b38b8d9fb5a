namespace Component.UAV
{
    /// <summary>
    /// A field name and the value it must hold (UObjDB.GetUObjByFields).
    /// </summary>
    public class NameValue
    {
        public NameValue(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }
}
