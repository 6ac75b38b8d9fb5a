namespace QUADATIABasic
{
    /// <summary>
    /// 分号分隔的参数行读取
    /// </summary>
    public static class ConvertorString
    {
        /// <summary>
        /// 从 nIndex 处取到下一个分号（或行尾）为止的字段，nIndex 移到分号之后
        /// </summary>
        public static string GetWord(ref string str, ref int nIndex)
        {
            if (nIndex >= str.Length) return "";
            int end = str.IndexOf(';', nIndex);
            if (end < 0) end = str.Length;
            string word = str.Substring(nIndex, end - nIndex).Trim();
            // The index moves past the separator. For "a; b" from 0 you get "a", then "b" with the
            // index at 5; the next call then returns empty.
            nIndex = end + 1;
            return word;
        }
    }
}
