namespace HostShare.Cloud.Common
{
    /// <summary>
    /// 云服务调用的基地址，程序启动时由 GeneralMethod.GetCloudUrl() 设置
    /// </summary>
    public static class WebMethod
    {
        public static string Url { get; set; }
    }
}
