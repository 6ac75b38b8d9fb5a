namespace HostShare.Cloud
{
    public static class GlobalConstant
    {
        /// <summary>
        /// 固件文件名，{0} 为飞控型号
        /// </summary>
        public const string ConstCldFil = "{0}.bin";

        /// <summary>
        /// 版本信息在服务器上的目录及扩展名
        /// </summary>
        public const string CldVerUrl = "ver";
        public const string ConstCldVerEx = "json";
    }
}
