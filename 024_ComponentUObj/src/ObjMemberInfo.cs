namespace Component.UObj
{
    /// <summary>
    /// Position, size, type and access of one member of a three-axis object.
    /// </summary>
    public class ObjMemberInfo
    {
        public int index;
        public int length;
        public int memOffset;
        public EN_VAR_TYPE VarType;
        public string MemName;
        public string Comment;
        public EN_RXTX_ACCESS access;
    }
}
