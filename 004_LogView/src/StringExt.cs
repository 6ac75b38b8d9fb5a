namespace LogView
{
    public static class StringExt
    {
        /// <summary>
        /// The text between the first start and the next end after it; empty when either is
        /// missing.
        /// </summary>
        public static string GetSubString(this string text, string start, string end)
        {
            var i = text.IndexOf(start);
            if (i < 0) return string.Empty;
            i += start.Length;
            var j = text.IndexOf(end, i);
            return j < 0 ? string.Empty : text.Substring(i, j - i);
        }
    }
}
