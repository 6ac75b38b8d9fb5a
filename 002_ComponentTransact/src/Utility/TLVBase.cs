using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Component.Utility
{
    /// <summary>
    /// A record of the link whose public fields, in the order they are written, are its bytes.
    /// </summary>
    public abstract class TLVBase
    {
        /// <summary>
        /// The bytes one such record takes, its fields packed one after another.
        /// </summary>
        public static int LenthOf(TLVBase map)
        {
            return map.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Sum(f => Marshal.SizeOf(f.FieldType));
        }
    }
}
