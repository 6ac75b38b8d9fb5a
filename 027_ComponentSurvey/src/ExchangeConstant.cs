namespace Component.Survey
{
    public static class ExchangeConstant
    {
        /// <summary>
        /// 工程目录: one sub-folder per project, relative to the working folder.
        /// </summary>
        public const string TMP = "tmp/";
    }
}
