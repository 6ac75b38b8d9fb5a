namespace Component.ULink
{
    /// <summary>
    /// One field write of a FieldSetPacket: the field id, its value (converted to the field's type
    /// on the aircraft) and extra bits (0x1000: save it to the flash).
    /// </summary>
    public class FieldSet
    {
        public uint id;
        public double value;
        public ushort extra;
    }
}
