/*
 * The version, Md5 and Mode text of one firmware file.
 */
namespace HostShare.Cloud
{
    /// <summary>
    /// 服务器上某型号飞控固件的版本信息
    /// </summary>
    public class Version
    {
        public string Ver { get; set; }
        public string Md5 { get; set; }
        public string Mode { get; set; }
    }
}
