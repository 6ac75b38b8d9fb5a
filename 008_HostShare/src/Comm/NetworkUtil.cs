using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace HostShare.Comm
{
    /// <summary>
    /// The local network adapters: the IPv4 address of the adapter the POS box is reached on.
    /// </summary>
    public class NetworkUtil
    {
        public static NetworkUtil Instance { get; } = new NetworkUtil();

        /// <summary>
        /// Name of the Wi-Fi adapter.
        /// </summary>
        public string WifiName { get; set; } = "WLAN";

        public string Ip { get; private set; }

        /// <summary>
        /// The adapter of that name; Ip is null when it has no IPv4 address or is not there.
        /// </summary>
        public static NetworkUtil GetLocalNetworkConfig(string adapterName)
        {
            var nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.Name == adapterName);
            return new NetworkUtil
            {
                Ip = nic?.GetIPProperties().UnicastAddresses
                    .FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork)?.Address.ToString()
            };
        }
    }
}
