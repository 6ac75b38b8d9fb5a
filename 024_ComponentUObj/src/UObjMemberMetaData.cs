namespace Component.UObj
{
    /// <summary>
    /// Where one member lies in the object's buffer and how a UI prints it (a printf format such
    /// as "%d" or "%5.2f").
    /// </summary>
    public class UObjMemberMetaData
    {
        public int Offset { get; }
        public int Size { get; }
        public string Format { get; }
        public string Name { get; }

        protected UObjMemberMetaData(int offset, int size, string format, string name)
        {
            Offset = offset;
            Size = size;
            Format = format;
            Name = name;
        }
    }
}
