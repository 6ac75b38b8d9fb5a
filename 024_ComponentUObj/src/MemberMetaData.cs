using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Component.UObj
{
    /// <summary>
    /// A member that checks new values before they are stored.
    /// </summary>
    public class MemberMetaData
    {
        public Type ElemType { get; }

        public MemberMetaData(Type elemType)
        {
            ElemType = elemType;
        }

        /// <summary>
        /// The buffer holds the member's bytes from startIndex on.
        /// </summary>
        public bool IsValidValue(byte[] newVal, int startIndex)
        {
            return newVal != null && startIndex >= 0 && startIndex + Marshal.SizeOf(ElemType) <= newVal.Length;
        }

        /// <summary>
        /// The value is a number (or numeric text) inside the range of the member's type, so 300
        /// is rejected for a byte member.
        /// </summary>
        public bool IsValidValue(object newVal)
        {
            try
            {
                Convert.ChangeType(newVal, ElemType, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException)
            {
                return false;
            }
        }
    }
}
