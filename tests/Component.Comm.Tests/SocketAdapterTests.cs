/*
 * Runs the TCP (type code 11) and UDP (type code 13) adapters over loopback against plain
 * framework sockets. It checks that writes arrive and that received bytes come out through
 * ReceivedEvent. It also checks that a refused connection or a busy local port makes Open return
 * false and raise ErrorEvent. Collect turns each received block into text in a blocking queue, so
 * a test can wait for it.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Component.Comm;
using Xunit;

namespace Component.Comm.Tests
{
    public class SocketAdapterTests
    {
        private static BlockingCollection<string> Collect(CommAdapter adapter)
        {
            var received = new BlockingCollection<string>();
            // Each event is queued as one string, so a message split over two events would come
            // out as two strings.
            adapter.ReceivedEvent += (sender, data, count) => received.Add(Encoding.UTF8.GetString(data, 0, count));
            return received;
        }

        [Fact]
        public void TcpAdapterWritesAndReceivesOverLoopback()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var adapter = (TcpAdapter)CommFactory.Create($"11;127.0.0.1;{port};");
            var received = Collect(adapter);

            Assert.True(adapter.Open());
            using (var peer = listener.AcceptTcpClient())
            {
                peer.ReceiveTimeout = 5000;
                var buffer = new byte[16];
                adapter.WriteLine("ping");
                // WriteLine appends a newline, so the peer reads ping\n.
                Assert.Equal("ping\n", Encoding.UTF8.GetString(buffer, 0, peer.GetStream().Read(buffer, 0, buffer.Length)));

                peer.GetStream().Write(Encoding.UTF8.GetBytes("pong"), 0, 4);
                Assert.True(received.TryTake(out var text, 5000));
                Assert.Equal("pong", text);
                // The adapter is expected to stay open while the peer is connected.
                Assert.True(adapter.IsOpened);
            }

            adapter.Close();
            Assert.False(adapter.IsOpened);
            listener.Stop();
        }

        [Fact]
        public void TcpAdapterReportsRefusedConnection()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping the listener right away leaves a port that nothing listens on, so the
            // connect is refused.
            listener.Stop();
            var adapter = CommFactory.Create($"11;127.0.0.1;{port};");
            string error = null;
            adapter.ErrorEvent += (sender, errInfo) => error = errInfo;

            Assert.False(adapter.Open());
            Assert.NotNull(error);
            Assert.False(adapter.IsOpened);
        }

        [Fact]
        public void UdpAdapterSendsAndReceivesOverLoopback()
        {
            using (var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                peer.Client.ReceiveTimeout = 5000;
                var peerPort = ((IPEndPoint)peer.Client.LocalEndPoint).Port;
                int localPort;
                // A socket bound to port 0 learns a free port and gives it back when disposed, so
                // the adapter can then bind it as its local port.
                using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                    localPort = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
                // After code 13 come the remote address and port (the peer), then the local
                // address and port.
                var adapter = CommFactory.Create($"13;127.0.0.1;{peerPort};127.0.0.1;{localPort};");
                Assert.IsType<UdpAdapter>(adapter);
                var received = Collect(adapter);

                Assert.True(adapter.Open());
                adapter.WriteLine("ping");
                var from = new IPEndPoint(IPAddress.Any, 0);
                Assert.Equal("ping\n", Encoding.UTF8.GetString(peer.Receive(ref from)));
                // The datagram came from localPort, which shows the adapter sends from the local
                // port its descriptor names.
                Assert.Equal(localPort, from.Port);

                // Replying to that sender's address reaches the adapter's bound socket.
                peer.Send(Encoding.UTF8.GetBytes("pong"), 4, from);
                Assert.True(received.TryTake(out var text, 5000));
                Assert.Equal("pong", text);

                adapter.Close();
                Assert.False(adapter.IsOpened);
            }
        }

        [Fact]
        public void UdpAdapterReportsLocalPortInUse()
        {
            // ExclusiveAddressUse keeps any other socket from binding the same port, so the
            // adapter's bind fails.
            using (var holder = new UdpClient(AddressFamily.InterNetwork) { ExclusiveAddressUse = true })
            {
                holder.Client.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                var port = ((IPEndPoint)holder.Client.LocalEndPoint).Port;
                // Remote and local are both the held port, and binding the local one is what
                // fails.
                var adapter = new UdpAdapter($"13;127.0.0.1;{port};127.0.0.1;{port};");
                string error = null;
                adapter.ErrorEvent += (sender, errInfo) => error = errInfo;

                Assert.False(adapter.Open());
                Assert.NotNull(error);
                Assert.False(adapter.IsOpened);
            }
        }
    }
}
