// Stand-in for the Cowboy.Sockets TCP client (not served here), compiled into CameraControl beside
// its own TcpServerDisconnected/ExceptionOccurred event args.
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
