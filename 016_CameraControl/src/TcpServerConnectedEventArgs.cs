using System;
using System.Net;

namespace CameraControl
{
    public class TcpServerConnectedEventArgs : EventArgs
    {
        public TcpServerConnectedEventArgs(IPAddress[] ipAddresses, int port)
        {
            this.Addresses = ipAddresses;
            this.Port = port;
        }

        public IPAddress[] Addresses { get; }

        public int Port { get; }
    }
}
