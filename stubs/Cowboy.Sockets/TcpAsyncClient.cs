// Stand-in for the Cowboy.Sockets TCP client (not served here), compiled into CameraControl beside
// its own TcpServerDisconnected/ExceptionOccurred event args.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace CameraControl
{
    /// <summary>
    /// A TCP client to the camera pod: connects, reads in the background and raises an event for
    /// each read, for a lost link and for a failed connect or read. Disconnect closes the link
    /// without raising ServerDisconnected; that event tells of a link the server side ended.
    /// </summary>
    public class TcpAsyncClient
    {
        private readonly object sendLock = new object();
        private TcpSocketClientConfiguration configuration = new TcpSocketClientConfiguration();
        private TcpClient tcpClient;
        private NetworkStream stream;
        private string host;
        private int port;
        private IPAddress[] addresses = new IPAddress[0];

        public event EventHandler<TcpServerConnectedEventArgs> ServerConnected;

        public event EventHandler<TcpServerDisconnectedEventArgs> ServerDisconnected;

        public event EventHandler<TcpServerExceptionOccurredEventArgs> ServerExceptionOccurred;

        public event EventHandler<TcpDataReceivedEventArgs<byte[]>> DataReceived;

        public bool Connected => this.stream != null && this.tcpClient.Connected;

        public void Configure(TcpSocketClientConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public async Task ConnectAsync(string host, int port)
        {
            this.host = host;
            this.port = port;
            var client = new TcpClient();
            this.tcpClient = client;
            try
            {
                this.addresses = await Dns.GetHostAddressesAsync(host).ConfigureAwait(false);
                await client.ConnectAsync(this.addresses, port).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                client.Close();
                this.Raise(this.ServerExceptionOccurred, new TcpServerExceptionOccurredEventArgs(this.addresses, port, ex),
                    this.configuration.AutoDispatchServerExceptionOccurredEventInThreadPool);
                return;
            }
            var stream = client.GetStream();
            this.stream = stream;
            this.Raise(this.ServerConnected, new TcpServerConnectedEventArgs(this.addresses, port),
                this.configuration.AutoDispatchServerConnectedEventInThreadPool);
            await this.ReceiveAsync(client, stream).ConfigureAwait(false);
        }

        public Task ReConnectAsync()
        {
            this.Disconnect();
            return this.ConnectAsync(this.host, this.port);
        }

        /// <summary>
        /// Writes all of data; false when there is no link or the write fails.
        /// </summary>
        public bool Send(byte[] data)
        {
            var stream = this.stream;
            if (stream == null)
            {
                return false;
            }
            try
            {
                lock (this.sendLock)
                {
                    stream.Write(data, 0, data.Length);
                }
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                return false;
            }
        }

        public void Disconnect()
        {
            var client = this.tcpClient;
            this.stream = null;
            client?.Close();
        }

        private async Task ReceiveAsync(TcpClient client, NetworkStream stream)
        {
            var buffer = new byte[4096];
            try
            {
                for (;;)
                {
                    // Each read of up to 4096 bytes is raised as it arrives, with no framing,
                    // whereas Cowboy.Sockets passes the stream through the frame builder set in
                    // its configuration.
                    var count = await stream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false);
                    if (count == 0)
                    {
                        break;
                    }
                    var data = new byte[count];
                    Array.Copy(buffer, data, count);
                    this.Raise(this.DataReceived, new TcpDataReceivedEventArgs<byte[]>(data),
                        this.configuration.AutoDispatchDataReceivedEventInThreadPool);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                if (this.stream != stream)
                {
                    // Closed here by Disconnect.
                    return;
                }
                this.Raise(this.ServerExceptionOccurred, new TcpServerExceptionOccurredEventArgs(this.addresses, this.port, ex),
                    this.configuration.AutoDispatchServerExceptionOccurredEventInThreadPool);
            }
            if (this.stream == stream)
            {
                this.stream = null;
                client.Close();
                this.Raise(this.ServerDisconnected, new TcpServerDisconnectedEventArgs(this.addresses, this.port),
                    this.configuration.AutoDispatchServerDisconnectedEventInThreadPool);
            }
        }

        private void Raise<T>(EventHandler<T> handler, T args, bool inThreadPool)
        {
            if (handler == null)
            {
                return;
            }
            if (inThreadPool)
            {
                ThreadPool.QueueUserWorkItem(_ => handler(this, args));
            }
            else
            {
                handler(this, args);
            }
        }
    }
}
