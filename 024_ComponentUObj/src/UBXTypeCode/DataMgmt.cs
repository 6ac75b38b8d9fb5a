using System;
using System.Runtime.InteropServices;

namespace UBXTypeCode
{
    public static class DataMgmt
    {
        /// <summary>
        /// Packed byte size of a value type, such as 2 for Int16.
        /// </summary>
        public static uint Sizeof(Type type)
        {
            return (uint)Marshal.SizeOf(type);
        }
    }
}
