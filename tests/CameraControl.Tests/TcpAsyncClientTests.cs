/*
 * Runs TcpAsyncClient against a loopback listener that plays the camera. The client's connect,
 * disconnect and error events are recorded by name in a blocking queue, so the test can wait for
 * each one in order. The camera side decodes the client's command frame, then answers with a
 * heartbeat followed by an ack, sent in two writes. It then closes the connection. The test checks
 * the received bytes, and the client's state after the close.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CameraControl;
using Xunit;

namespace CameraControl.Tests
{
    public class TcpAsyncClientTests
    {
        private static TcpAsyncClient Client(BlockingCollection<string> events)
        {
            var client = new TcpAsyncClient();
            client.ServerConnected += (s, e) => events.Add("connected");
            client.ServerDisconnected += (s, e) => events.Add("disconnected");
            client.ServerExceptionOccurred += (s, e) => events.Add("exception");
            client.Configure(new TcpSocketClientConfiguration());
            return client;
        }

        private static string Next(BlockingCollection<string> events)
        {
            // Waits up to 5 seconds for the next event and fails the test if none comes.
            Assert.True(events.TryTake(out var name, 5000));
            return name;
        }

        /// <summary>
        /// A stand-in camera on loopback reads the command the client sends, acknowledges it with a
        /// heartbeat in front, split over two writes, and then hangs up.
        /// </summary>
        [Fact]
        public void CommandIsAcknowledgedByCameraOverLoopback()
        {
            // Port 0 lets the system choose a free port, which is read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var events = new BlockingCollection<string>();
            var received = new BlockingCollection<byte[]>();
            var client = Client(events);
            client.DataReceived += (s, e) => received.Add(e.Data);

            client.ConnectAsync("127.0.0.1", port);
            using (var camera = listener.AcceptTcpClient())
            {
                Assert.Equal("connected", Next(events));
                Assert.True(client.Connected);
                Assert.True(client.Send(new CommandLongPacket().EncoderPayload(new CommandLongPayload
                {
                    TargetSystem = 1,
                    TargetComponent = 47,
                    Command = Mav2CommonEnum.MavCmd.MavCmdCustomOcStateSwitch,
                })));

                var stream = camera.GetStream();
                stream.ReadTimeout = 5000;
                var frame = new byte[PacketV2Helper.PacketV2MaxSize];
                // A single read is taken as the whole command frame.
                var length = stream.Read(frame, 0, frame.Length);
                Assert.Equal(CommandLongPacket.PacketMessageId, PacketV2Helper.GetMessageId(frame, 0));
                Assert.True(PacketV2Helper.VerifyCrc(frame, 0, new CommandLongPacket().GetCrcEtra()));
                var command = new CommandLongPacket();
                command.DecodePayload(frame, PacketV2Helper.PaylodStartIndexInFrame, length - PacketV2Helper.PacketV2FrameSize);

                var reply = new HeartbeatPacket().EncoderPayload(new HeartbeatPayload())
                    .Concat(new CommandAckPacket().EncoderPayload(new CommandAckPayload { Command = command.Payload.Command }))
                    .ToArray();
                // The reply is split after its first 15 bytes. Waiting for the client to pass on
                // the first part before writing the rest keeps the two writes from arriving as
                // one. This shows the client handing over a reply in pieces.
                stream.Write(reply, 0, 15);
                stream.Flush();
                Assert.True(received.TryTake(out var first, 5000));
                stream.Write(reply, 15, reply.Length - 15);

                var joined = first.ToList();
                // Joins the pieces until the whole reply has arrived, or until 5 seconds pass with
                // nothing new.
                while (joined.Count < reply.Length && received.TryTake(out var more, 5000))
                {
                    joined.AddRange(more);
                }
                var data = joined.ToArray();
                // The heartbeat starts at index 0, so searching for the frame marker from index 1
                // finds the next frame, which is taken as the ack.
                var ackStart = Array.IndexOf(data, PacketV2Helper.MagicMarkerV2, 1);
                Assert.Equal(CommandAckProtocol.MessageId, PacketV2Helper.GetMessageId(data, ackStart));
                Assert.True(PacketV2Helper.VerifyCrc(data, ackStart, CommandAckProtocol.CrcExtra));
                var ack = new CommandAckPacket();
                ack.DecodePayload(data, ackStart + CommandIntProtocol.HeaderLen, PacketV2Helper.GetPayloadSize(data, ackStart));
                Assert.Equal(Mav2CommonEnum.MavCmd.MavCmdCustomOcStateSwitch, ack.Command);
                // The ack payload sets no result, so 0 goes out, which MAVLink defines as
                // accepted.
                Assert.Equal(Mav2CommonEnum.MavResult.MavResultAccepted, ack.Result);
            }

            // Leaving the using block closes the camera's socket, and the client must report that
            // as a disconnect. After that it is not connected and Send returns false.
            Assert.Equal("disconnected", Next(events));
            Assert.False(client.Connected);
            Assert.False(client.Send(new byte[] { 1 }));
            listener.Stop();
        }
    }
}
