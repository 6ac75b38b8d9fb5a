/*
 * Holds the registration fields, the password included, as plain strings.
 */
namespace HostShare.Cloud
{
    /// <summary>
    /// 注册信息
    /// </summary>
    public class IUser
    {
        public string cmpName { get; set; }
        public string userName { get; set; }
        public string phone { get; set; }
        public string passwd { get; set; }
    }
}
