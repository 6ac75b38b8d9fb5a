using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CCIndex
{
    /// <summary>
    /// Orders names the way a person reads them: runs of digits by their value, so "a9" comes
    /// before "a10".
    /// </summary>
    public class MyFileNameCompare : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            string[] a = Regex.Split(x ?? "", @"(\d+)"), b = Regex.Split(y ?? "", @"(\d+)");
            for (int i = 0; i < a.Length && i < b.Length; i++)
            {
                if (a[i] == b[i]) continue;
                if (long.TryParse(a[i], out long na) && long.TryParse(b[i], out long nb) && na != nb) return na.CompareTo(nb);
                return string.CompareOrdinal(a[i], b[i]);
            }
            return a.Length.CompareTo(b.Length);
        }
    }
}
