using System;
using System.IO;
using System.Net.Sockets;

namespace RTKBase
{
    /// <summary>A TCP connection for one request and its answer, such as the NTRIP source table.</summary>
    public class TcpSocket
    {
        private const int Timeout = 5000;

        private readonly string _mHost;
        private readonly int _mPort;
        private TcpClient _mClient;

        public TcpSocket(string host, int port)
        {
            _mHost = host;
            _mPort = port;
        }

        /// <summary>Connects within 5 s; false when the host can't be reached.</summary>
        public bool Connect()
        {
            _mClient = new TcpClient { ReceiveTimeout = Timeout };
            try
            {
                return _mClient.ConnectAsync(_mHost, _mPort).Wait(Timeout) && _mClient.Connected;
            }
            catch (AggregateException)
            {
                return false;
            }
        }

        public void Write(byte[] data)
        {
            _mClient.GetStream().Write(data, 0, data.Length);
        }

        /// <summary>The whole answer: what arrives until the other side closes or stays silent for 5 s.</summary>
        public byte[] ReceiveBytes()
        {
            var answer = new MemoryStream();
            var buffer = new byte[4096];
            try
            {
                int count;
                while ((count = _mClient.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                    answer.Write(buffer, 0, count);
            }
            catch (IOException)
            {
            }
            return answer.ToArray();
        }

        public void Close()
        {
            _mClient?.Close();
        }
    }
}
