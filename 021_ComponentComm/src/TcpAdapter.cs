using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Component.Share;

namespace Component.Comm
{
    /// <summary>
    /// Tcp Adapter
    /// </summary>
    public class TcpAdapter : CommAdapter
    {
        /// <summary>
        /// Destination IP
        /// </summary>
        private readonly IPAddress _mDestIp;
        /// <summary>
        /// Destination Port
        /// </summary>
        private readonly int _mDestPort;
        /// <summary>
        /// Destination Address
        /// </summary>
        private readonly IPEndPoint _mDestFullAddr;

        /// <summary>
        /// Local IP
        /// </summary>
        private readonly IPAddress _mLocalIp;
        /// <summary>
        /// Local Port
        /// </summary>
        private int _mLocalPort;
        /// <summary>
        /// Local Address
        /// </summary>
        private IPEndPoint _mLocalFullAddr;

        /// <summary>
        /// Socket Client
        /// </summary>
        private readonly Socket _mSocket;

        /// <summary>
        /// Set once Dispose has closed the socket
        /// </summary>
        private bool _mIsClosed;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strDesc">Description</param>
        public TcpAdapter(string strDesc)
            : base()
        {
            // Set name
            Description = strDesc;

            // Analysis
            int index = strDesc.IndexOf(";", StringComparison.Ordinal);
            // The descriptor is read as "type;ip;port;...", using the fields between the first
            // three semicolons. With fewer than three ';', a Substring length goes negative or a
            // parse fails, so the constructor throws. Nothing here catches it.
            int index1 = strDesc.IndexOf(";", index + 1, StringComparison.Ordinal);
            int index2 = strDesc.IndexOf(";", index1 + 1, StringComparison.Ordinal);

            // Get Port
            _mDestIp = IPAddress.Parse(strDesc.Substring(index + 1, index1 - index - 1));
            // "11;a;5000;" gives port 5000. Bad text makes IPAddress.Parse or int.Parse throw
            // FormatException. A port outside 0–65535 makes the IPEndPoint constructor throw.
            _mDestPort = int.Parse(strDesc.Substring(index1 + 1, index2 - index1 - 1));

            // Destination Full Address
            _mDestFullAddr = new IPEndPoint(_mDestIp, _mDestPort);

            // Create Tcpip Socket
            _mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // NoDelay turns off Nagle coalescing, so small writes are sent at once. The socket is
            // IPv4 only, so an IPv6 destination cannot be connected.
            _mSocket.NoDelay = true;
            _mSocket.DontFragment = true;

            // Local Info
            _mLocalIp = NetworkInterface.GetAllNetworkInterfaces()
                .GetFirstEthernet()
                .GetFirstIPv4Address()
                .Address;

            _mLocalPort = _mLocalIp.GetAvailablePort();
            // Local Full Addr
            _mLocalFullAddr = new IPEndPoint(_mLocalIp, _mLocalPort);
        }

        /// <summary>
        /// Dispose Out Resources
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                // Stop receiving events
                _mIsClosed = true;
                _mSocket.Close();
            }
            catch (Exception ex)
            {
                Debug.Assert(false, ex.Message);
            }
        }

        #region Communication

        /// <summary>
        /// Open Communication
        /// </summary>
        public override bool Open()
        {
            // Connect blocks until the connection succeeds or fails. Any failure is reported
            // through ErrorEvent before Dispose runs, and Open then returns false instead of
            // throwing.
            try
            {
                //Connect to server
                _mSocket?.Connect(_mDestFullAddr);

                _mSocket.NoDelay = true;
            }
            catch (Exception e)
            {
                // Notity 错误信息
                NotifyCommErr(e.Message);

                // Close所有资源
                Dispose();

                return false;
            }

            // Reached only after Connect returned without an exception.
            new Thread(ReceiveHandle) { IsBackground = true }.Start();
            return true;
        }

        /// <summary>
        /// Receive until the socket is closed, raising ReceivedEvent for each block
        /// </summary>
        private void ReceiveHandle()
        {
            var buffer = new byte[4096];
            try
            {
                int count;
                while ((count = _mSocket.Receive(buffer)) > 0)
                {
                    NotifyDataRcv(buffer, count);
                }
            }
            catch (Exception ex)
            {
                // Closing the socket ends a blocked Receive with an exception too; that one is not an error.
                if (!_mIsClosed)
                    NotifyCommErr(ex.Message);
            }
        }

        /// <summary>
        /// Close Communication
        /// </summary>
        public override void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Comm Is Opened
        /// </summary>
        public override bool IsOpened => !_mIsClosed && _mSocket.Connected;

        #endregion

        #region Datas

        #region Datas Write To Port

        /// <summary>
        /// Writer
        /// </summary>
        /// <param name="text">Text Data</param>
        public override void WriteData(string text)
        {
            // Convert<string, byte[]>
            var buffer = text.ToByteArray();

            // Send Data
            WriteData(buffer);
        }

        /// <summary>
        /// Writer
        /// </summary>
        /// <param name="text">Text Data</param>
        public override void WriteLine(string text)
        {
            // Convert                
            var buffer = (text + "\n").ToByteArray();

            // Send Data
            WriteData(buffer);
        }

        /// <summary>
        /// Write Data
        /// </summary>
        /// <param name="buffer">Buffer</param>
        /// <param name="offset">Offset</param>
        /// <param name="count">Count</param>
        public override void WriteData(byte[] buffer, int offset, int count)
        {
            try
            {
                // Send failures are swallowed, including an offset or count out of range.
                // Debug.Assert only fires in Debug builds, and ErrorEvent is not raised, so
                // callers get no sign of the failure.
                _mSocket?.SendTo(buffer, offset, count, SocketFlags.None, _mDestFullAddr);
            }
            catch (Exception ex)
            {
                Debug.Assert(false, ex.Message);
            }
        }

        #endregion

        #endregion
    }
}
