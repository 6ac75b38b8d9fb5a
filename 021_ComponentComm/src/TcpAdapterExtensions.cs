using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace Component.Comm
{
    /// <summary>
    /// Network helpers of the socket adapters
    /// </summary>
    internal static class TcpAdapterExtensions
    {
        /// <summary>
        /// First Ethernet interface that is up, or null
        /// </summary>
        public static NetworkInterface GetFirstEthernet(this NetworkInterface[] interfaces)
        {
            return interfaces.FirstOrDefault(x => x.NetworkInterfaceType == NetworkInterfaceType.Ethernet
                                                  && x.OperationalStatus == OperationalStatus.Up);
        }

        /// <summary>
        /// First IPv4 address of an interface, or null
        /// </summary>
        public static UnicastIPAddressInformation GetFirstIPv4Address(this NetworkInterface networkInterface)
        {
            return networkInterface.GetIPProperties().UnicastAddresses
                .FirstOrDefault(x => x.Address.AddressFamily == AddressFamily.InterNetwork);
        }

        /// <summary>
        /// A TCP port that is free on this address now
        /// </summary>
        public static int GetAvailablePort(this IPAddress address)
        {
            using (var socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
            {
                socket.Bind(new IPEndPoint(address, 0));
                return ((IPEndPoint)socket.LocalEndPoint).Port;
            }
        }

        /// <summary>
        /// UTF-8 bytes of a text
        /// </summary>
        public static byte[] ToByteArray(this string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }
    }
}
