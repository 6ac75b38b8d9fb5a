namespace HostShare.Language
{
    /// <summary>
    /// 索引生成的提示文字
    /// </summary>
    public static class Msg
    {
        public const string NotComplete = "参数不完整，请选择完整的参数文件！";

        public const string CreateCutOk = "切分索引生成完成！";

        public const string CreateOk = "姿态索引生成完成！";

        /// <summary>
        /// The question before a cut index is made, by whether it is cut along the route line.
        /// </summary>
        public static string CreateCutIndex(bool? byRoute)
        {
            return byRoute == true
                ? "未加载航线文件，是否按全部航点生成切分索引？"
                : "未勾选按航线切分，是否按全部航点生成切分索引？";
        }
    }
}
