using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RTKBase
{
    /// <summary>
    /// The relay to the aircraft: what the base or the NTRIP caster sends goes on over UDP to EndPoint,
    /// and what the aircraft sends back (its RTK state) is kept in GlobalUtil.RTKData.
    /// </summary>
    public static class HostProxy
    {
        private static UdpClient _mUdp;

        /// <summary>Where the corrections go: the aircraft's link (config/setting.ini, [网络] ip and port).</summary>
        public static IPEndPoint EndPoint { get; set; }

        private static UdpClient Udp => _mUdp ??= new UdpClient(0);

        /// <summary>Relays the bytes to EndPoint; false when there is no endpoint or nothing to relay.</summary>
        public static bool ProxyMain(byte[] data)
        {
            if (EndPoint == null || data == null || data.Length == 0)
                return false;
            Udp.Send(data, data.Length, EndPoint);
            return true;
        }

        /// <summary>Keeps what the aircraft sends back, on a background thread, until Stop.</summary>
        public static void StartReceive()
        {
            var udp = Udp;
            new Thread(() =>
            {
                try
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    while (true)
                        GlobalUtil.RTKData = udp.Receive(ref from);
                }
                catch (ObjectDisposedException)
                {
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Ends the relay: closes its socket and drops the aircraft's last state.</summary>
        public static void Stop()
        {
            _mUdp?.Close();
            _mUdp = null;
            GlobalUtil.RTKData = null;
        }
    }
}
