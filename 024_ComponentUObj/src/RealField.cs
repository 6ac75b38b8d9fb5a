/*
 * Forwards offset, size, format and name to the base unchanged; the class itself marks a float
 * member.
 */
namespace Component.UObj
{
    /// <summary>
    /// A floating-point member.
    /// </summary>
    public class RealField : UObjMemberMetaData
    {
        public RealField(int offset, int size, string format, string name) : base(offset, size, format, name)
        {
        }
    }
}
