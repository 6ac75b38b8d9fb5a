namespace Msg
{
    /// <summary>
    /// A member as the generated objects register it: name, C type name (such as "uint32_t"),
    /// initial value, element count, byte offset and whether it is read-only.
    /// </summary>
    public class MemberInfo
    {
        public string Name;
        public string TypeName;
        public object Value;
        public int Count;
        public int Offset;
        public bool ReadOnly;

        public MemberInfo(string name, string typeName, object value, int count, int offset, bool readOnly)
        {
            Name = name;
            TypeName = typeName;
            Value = value;
            Count = count;
            Offset = offset;
            ReadOnly = readOnly;
        }
    }
}
