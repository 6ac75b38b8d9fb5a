namespace Component.UObj
{
    /// <summary>
    /// An integer member of 1, 2 or 4 bytes.
    /// </summary>
    public class IntegerField : UObjMemberMetaData
    {
        public IntegerField(int offset, int size, string format, string name) : base(offset, size, format, name)
        {
        }
    }
}
