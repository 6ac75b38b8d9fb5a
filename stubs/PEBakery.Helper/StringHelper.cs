// Stand-in for the PEBakery helper library (not served here): the case-insensitive string
// comparisons that 021_ComponentComm calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PEBakery.Helper
{
    public static class StringHelper
    {
        public static bool EqualsAnyI(this string str, params string[] values)
        {
            return values.Any(v => str.Equals(v, StringComparison.OrdinalIgnoreCase));
        }

        public static bool ContainsI(this IEnumerable<string> list, string value)
        {
            return list.Any(v => v.Equals(value, StringComparison.OrdinalIgnoreCase));
        }
    }
}
