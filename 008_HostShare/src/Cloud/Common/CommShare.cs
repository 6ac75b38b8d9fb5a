/*
 * The single shared ETCServer reads its address from ConfigurationManager.CloudServer on every
 * access rather than storing it.
 */
using HostShare.Service;

namespace HostShare.Cloud.Common
{
    /// <summary>
    /// 通讯共享信息：云服务器地址取自宿主设置 CloudServer（默认本机）
    /// </summary>
    public class CommShare
    {
        public static CommShare CS { get; } = new CommShare();

        public ServerInfo ETCServer { get; } = new ServerInfo();

        public class ServerInfo
        {
            public string IpStr => ConfigurationManager.CloudServer;
        }
    }
}
