namespace Component.Share.Language
{
    /// <summary>
    /// 按键取当前语言的文本
    /// </summary>
    public static class TR
    {
        /// <summary>
        /// 未定义的键原样返回，不会成为空串（调用方用 Contains 比较标题）
        /// </summary>
        public static string Str(string key)
        {
            return LanguageService.Current.TryGetValue(key, out var text) ? text : key;
        }
    }
}
