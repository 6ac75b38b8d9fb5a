using System.Runtime.InteropServices;

namespace Component.UObj
{
    public static class UObjUtility
    {
        /// <summary>
        /// Packed size of a boxed member value; 0 for null.
        /// </summary>
        public static int GetMemSize(object val)
        {
            return val == null ? 0 : Marshal.SizeOf(val.GetType());
        }

        /// <summary>
        /// Byte size of a member; 0 for null.
        /// </summary>
        public static int Size(this MetaData member)
        {
            return member?.Length ?? 0;
        }
    }
}
