using System;
using System.Net.Sockets;
using System.Threading;

namespace RTKBase
{
    public static class SocketExtensions
    {
        /// <summary>
        /// Connects within timeout ms, then calls onReceive on a background thread whenever data is
        /// waiting, until the other side closes. False when the connection can't be made.
        /// </summary>
        public static bool Connect(this Socket socket, string host, int port, int timeout, Action onReceive)
        {
            try
            {
                var result = socket.BeginConnect(host, port, null, null);
                if (!result.AsyncWaitHandle.WaitOne(timeout))
                {
                    socket.Close();
                    return false;
                }
                socket.EndConnect(result);
            }
            catch (SocketException)
            {
                return false;
            }
            new Thread(() =>
            {
                try
                {
                    while (!socket.Poll(100000, SelectMode.SelectRead) || socket.Available > 0)
                        if (socket.Available > 0)
                            onReceive();
                }
                catch (ObjectDisposedException)
                {
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
            return true;
        }

        /// <summary>The bytes waiting, after waiting up to timeout ms for some; empty when none came.</summary>
        public static byte[] ReceiveBytes(this Socket socket, int timeout)
        {
            if (!socket.Poll(timeout * 1000, SelectMode.SelectRead))
                return new byte[0];
            var buffer = new byte[Math.Max(socket.Available, 1)];
            var count = socket.Receive(buffer);
            Array.Resize(ref buffer, count);
            return buffer;
        }

        public static void Write(this Socket socket, byte[] data)
        {
            socket.Send(data);
        }
    }
}
