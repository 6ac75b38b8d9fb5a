/*
 * Drives the NTRIP client code against canned answers from a TCP listener on a free loopback port.
 * TcpSocket sends the request and SourceTable parses the source table; a raw socket's received
 * stream is handed to HostProxy, which forwards it over UDP and stores what comes back in
 * GlobalUtil.RTKData. Each Serve call answers one connection on a background task, so it is
 * started before the client connects. SourceTable, HostProxy and GlobalUtil are static, so their
 * state outlives a single test; Dispose stops the listener and deletes the saved table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Component.CoordTrans.Enum;
using Xunit;

namespace RTKBase.Tests
{
    /// <summary>
    /// The NTRIP side against a tiny caster on loopback: the source table (mount points), and the
    /// correction stream relayed to the aircraft's link (a UDP socket standing for the aircraft).
    /// </summary>
    public class NtripTests : IDisposable
    {
        /// <summary>
        /// Two STR lines and one CAS line; only STR mount points should reach Mounts, in file
        /// order.
        /// </summary>
        private const string Table = "SOURCETABLE 200 OK\r\nContent-Type: text/plain\r\n\r\n" +
            "STR;RTCM32;Base A;RTCM 3.2;1004(1),1012(1);2;GPS+GLO;SNIP;CHN;39.60;115.89;1;0;sNTRIP;none;B;N;9600;\r\n" +
            "CAS;caster.example;2101;NTRIP;x;0;CHN;0;0;;0;\r\n" +
            "STR;BASE2;Base B;RTCM 3.3;1074(1);2;GPS;SNIP;CHN;39.61;115.90;1;0;sNTRIP;none;B;N;9600;\r\n" +
            "ENDSOURCETABLE\r\n";

        private static readonly byte[] Request = Encoding.UTF8.GetBytes("GET / HTTP/1.1\r\nUser-Agent: NTRIP test\r\nAuthorization: Basic dTpw\r\n\r\n");

        /// <summary>
        /// Port 0 lets the OS pick a free port, read back through Port after Start.
        /// </summary>
        private readonly TcpListener _caster = new TcpListener(IPAddress.Loopback, 0);

        public NtripTests()
        {
            _caster.Start();
        }

        private int Port => ((IPEndPoint)_caster.LocalEndpoint).Port;

        public void Dispose()
        {
            _caster.Stop();
            // ParseCaster saves an accepted table to ConstSet.SRC_TABLE; File.Delete does nothing
            // if no table was saved.
            File.Delete(ConstSet.SRC_TABLE);
        }

        /// <summary>Answers one client: reads its request (up to the blank line), sends the answer, then keeps or closes the connection.</summary>
        private Task<string> Serve(byte[] answer, bool close = true) => Task.Run(() =>
        {
            using (var client = _caster.AcceptTcpClient())
            {
                var stream = client.GetStream();
                var request = new StringBuilder();
                int b;
                // Collects bytes until the blank line ending the header or until the client
                // closes.
                while (!request.ToString().Contains("\r\n\r\n") && (b = stream.ReadByte()) >= 0)
                    request.Append((char)b);
                stream.Write(answer, 0, answer.Length);
                // With close false the connection stays open 1.5 s after the answer so the client
                // reads the stream before the socket is disposed.
                if (!close)
                    Thread.Sleep(1500);
                return request.ToString();
            }
        });

        [Fact]
        public void GetMount_ReadsTheCastersSourceTable()
        {
            var served = Serve(Encoding.UTF8.GetBytes(Table));
            var socket = new TcpSocket("127.0.0.1", Port);
            Assert.True(socket.Connect());
            socket.Write(Request);
            // ParseCaster takes the whole reply's bytes plus the caster's host and port.
            SourceTable.ParseCaster(socket.ReceiveBytes(), "127.0.0.1", Port);
            socket.Close();

            Assert.StartsWith("GET / HTTP/1.1", served.Result);
            Assert.Equal(NTRIPResponseCode.Success, SourceTable.ResultCode);
            Assert.Equal(new[] { "RTCM32", "BASE2" }, SourceTable.Mounts);
            // The saved file holds the reply exactly as received, headers included.
            Assert.Equal(Table, File.ReadAllText(ConstSet.SRC_TABLE));

            // A refusal keeps the table there was; a caster that is gone can't be reached.
            Serve(Encoding.UTF8.GetBytes("HTTP/1.1 401 Unauthorized\r\n\r\n"));
            socket = new TcpSocket("127.0.0.1", Port);
            Assert.True(socket.Connect());
            socket.Write(Request);
            SourceTable.ParseCaster(socket.ReceiveBytes(), "127.0.0.1", Port);
            Assert.Equal(NTRIPResponseCode.No200, SourceTable.ResultCode);
            Assert.Equal(new[] { "RTCM32", "BASE2" }, SourceTable.Mounts);
            var port = Port;
            _caster.Stop();
            // After Stop the port refuses connections, so Connect returns false instead of
            // throwing.
            Assert.False(new TcpSocket("127.0.0.1", port).Connect());
        }

        [Fact]
        public void Stream_IsRelayedToTheAircraft_AndTheAircraftsStateComesBack()
        {
            var rtcm = new byte[] { 0xD3, 0x00, 0x04, 0x3E, 0xD0, 0x00, 0x01, 0x11, 0x22, 0x33 };
            // The stream reply is followed at once by the correction bytes, and the connection is
            // held open.
            Serve(Encoding.ASCII.GetBytes("ICY 200 OK\r\n\r\n").Concat(rtcm).ToArray(), close: false);
            using (var aircraft = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                aircraft.Client.ReceiveTimeout = 3000;
                HostProxy.EndPoint = (IPEndPoint)aircraft.Client.LocalEndPoint;
                var relayed = new List<byte>();
                // The callback hands each received chunk to ProxyMain, which forwards it to
                // HostProxy.EndPoint.
                Assert.True(socket.Connect("127.0.0.1", Port, 5000, () => HostProxy.ProxyMain(socket.ReceiveBytes(500))));
                socket.Write(Request);
                var from = new IPEndPoint(IPAddress.Any, 0);
                // "ICY 200 OK\r\n\r\n" is 14 bytes and is relayed too, so the correction bytes
                // start at offset 14.
                while (relayed.Count < 14 + rtcm.Length)
                    relayed.AddRange(aircraft.Receive(ref from));
                Assert.Equal(rtcm, relayed.Skip(14).ToArray());

                HostProxy.StartReceive();
                var state = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 4 };
                aircraft.Send(state, state.Length, from);
                // Polls up to 100 × 20 ms = 2 s for the datagram to reach RTKData.
                for (int i = 0; i < 100 && GlobalUtil.RTKData == null; i++)
                    Thread.Sleep(20);
                Assert.Equal(state, GlobalUtil.RTKData);
                // Stop clears RTKData, and afterwards ProxyMain returns false for an empty buffer.
                HostProxy.Stop();
                Assert.Null(GlobalUtil.RTKData);
                Assert.False(HostProxy.ProxyMain(new byte[0]));
            }
        }
    }
}
