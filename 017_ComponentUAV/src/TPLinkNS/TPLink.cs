using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading;
using Component.Comm;
using Component.UAV;

namespace Component.TPLinkNS
{
    public delegate void RspHandler(TPLink lnk, byte[] rspData, byte rspCode);

    public delegate void PacketHandler(TPLink lnk, byte[] data, int len);

    public delegate void DevChangedHandler(string devName, bool isRemove);

    /// <summary>
    /// The data link to the aircraft over a byte-stream adapter. A receive thread cuts the
    /// incoming bytes into frames (see TPLinkHeader) and raises PacketReceived for every frame
    /// (message byte first) and Rsp for every answer to a request (the whole frame and its code).
    /// </summary>
    public class TPLink : IDisposable
    {
        /// <summary>
        /// State of the link: Connected once the aircraft has answered a heartbeat, InWork while
        /// the adapter is open, RxThrdRunning while the receive thread runs.
        /// </summary>
        public class LinkClient
        {
            private readonly TPLink _mLink;

            internal LinkClient(TPLink link) => _mLink = link;

            public bool Connected { get; internal set; }

            public bool InWork => _mLink._mAdapter.IsOpened;

            public bool RxThrdRunning => _mLink._mRxThrd?.IsAlive == true;
        }

        private readonly CommAdapter _mAdapter;
        private BlockingCollection<byte[]> _mRxQueue;
        private Thread _mRxThrd;
        private readonly List<byte> _mFrameBuf = new List<byte>();
        private readonly List<byte> _mRawBuf = new List<byte>();
        private Action _mRecvHandler;
        private readonly List<UAVItem> _mUavItems = new List<UAVItem>();
        private readonly IPInfo _mIPInfo = new IPInfo();

        public TPLink(CommAdapter adapter)
        {
            _mAdapter = adapter;
            Client = new LinkClient(this);
            _mAdapter.ReceivedEvent += OnAdapterReceived;
            FC = new TPLinkFC(this);
        }

        /// <summary>
        /// A UDP link between two ports of this machine: srvPort is the local one, dstPort the
        /// port the link box listens on.
        /// </summary>
        public TPLink(string srvPort, string dstPort)
            : this(new UdpAdapter($"13;{IPAddress.Loopback};{dstPort};{IPAddress.Loopback};{srvPort};"))
        {
        }

        /// <summary>
        /// The link opened last.
        /// </summary>
        public static TPLink Instance { get; private set; }

        public LinkClient Client { get; }

        public LinkCtrl _LinkCtrl { get; } = new LinkCtrl();

        public string SN { get; set; }

        /// <summary>
        /// The flight controller at the end of the link.
        /// </summary>
        public TPLinkFC FC { get; set; }

        public IEnumerable<UAVItem> Uavtems => _mUavItems;

        internal DateTime LastRecvTime { get; private set; }

        /// <summary>
        /// Frames handed on so far, counting the one being handed on.
        /// </summary>
        internal long RxCount { get; private set; }

        public event RspHandler Rsp;

        public event PacketHandler PacketReceived;

        /// <summary>
        /// Raised with the link's device when the link opens (added) and closes (removed).
        /// </summary>
        public event DevChangedHandler E_OnDevChanged;

        public bool Open()
        {
            if (!_mAdapter.Open()) return false;
            _mRxQueue = new BlockingCollection<byte[]>();
            _mRxThrd = new Thread(RxThread) { IsBackground = true, Name = "TPLink.Rx" };
            _mRxThrd.Start(_mRxQueue);
            Instance = this;
            E_OnDevChanged?.Invoke(GetCurLinkInfo(), false);
            return true;
        }

        public void Close()
        {
            Client.Connected = false;
            _mAdapter.Close();
            _mRxQueue?.CompleteAdding();
            E_OnDevChanged?.Invoke(GetCurLinkInfo(), true);
        }

        public void Dispose() => Close();

        public bool IsConnect() => Client.Connected;

        public string GetCurLinkInfo() => _mAdapter.Description;

        public IPInfo GetIPInfo() => _mIPInfo;

        internal void Attach(UAVItem item)
        {
            lock (_mUavItems)
                if (!_mUavItems.Contains(item)) _mUavItems.Add(item);
        }

        #region send

        public void Send(byte[] buffer, int offset, int count) => _mAdapter.WriteData(buffer, offset, count);

        public void SendTo(byte[] buffer) => Send(buffer, 0, buffer.Length);

        public void SendFrame(MESSAGE msg, byte code, byte[] data = null) => SendTo(TPLinkHeader.Pack(msg, code, data));

        public void SendDataAP(byte channel, byte[] data, int len)
        {
            var bytes = new byte[len];
            Buffer.BlockCopy(data, 0, bytes, 0, len);
            SendFrame(MESSAGE.DATA_AP, channel, bytes);
        }

        #endregion

        #region receive

        /// <summary>
        /// The handler runs on the receive thread after each block; GetBuffer takes the bytes
        /// received since its last call.
        /// </summary>
        public void BeginRecv(Action handler) => _mRecvHandler = handler;

        public byte[] GetBuffer()
        {
            lock (_mRawBuf)
            {
                var bytes = _mRawBuf.ToArray();
                _mRawBuf.Clear();
                return bytes;
            }
        }

        private void OnAdapterReceived(CommAdapter sender, byte[] data, int count)
        {
            // The adapter reuses its buffer, so the block is copied before it is queued.
            var block = new byte[count];
            Buffer.BlockCopy(data, 0, block, 0, count);
            try
            {
                _mRxQueue?.Add(block);
            }
            catch (InvalidOperationException)
            {
                // The link was closed meanwhile; the block is dropped.
            }
        }

        private void RxThread(object state)
        {
            foreach (var block in ((BlockingCollection<byte[]>)state).GetConsumingEnumerable())
            {
                if (_mRecvHandler != null)
                {
                    lock (_mRawBuf) _mRawBuf.AddRange(block);
                    _mRecvHandler();
                }
                _mFrameBuf.AddRange(block);
                byte[] frame;
                while ((frame = NextFrame()) != null)
                {
                    try
                    {
                        Dispatch(frame);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine($"TPLink: {ex}");
                    }
                }
            }
        }

        /// <summary>
        /// Cuts the next whole frame from the buffer, dropping bytes before a sync word and any
        /// header with an unknown message or a length below 2; null when no whole frame is buffered.
        /// </summary>
        private byte[] NextFrame()
        {
            while (_mFrameBuf.Count >= TPLinkHeader.Lenth)
            {
                if (_mFrameBuf[0] != TPLinkHeader.Sync || _mFrameBuf[1] != TPLinkHeader.Sync
                    || !Enum.IsDefined(typeof(MESSAGE), (MESSAGE)_mFrameBuf[2]) || _mFrameBuf[4] < 2)
                {
                    _mFrameBuf.RemoveAt(0);
                    continue;
                }
                var size = TPLinkHeader.Lenth - 2 + _mFrameBuf[4];
                if (_mFrameBuf.Count < size) return null;
                var frame = _mFrameBuf.GetRange(0, size).ToArray();
                _mFrameBuf.RemoveRange(0, size);
                return frame;
            }
            return null;
        }

        private void Dispatch(byte[] frame)
        {
            LastRecvTime = DateTime.Now;
            RxCount++;
            var msg = TPLinkHeader.Msg(frame);
            if (msg == MESSAGE.HEART_BEAT) Client.Connected = true;
            if (msg == MESSAGE.SYS_STATUS) _LinkCtrl.Update(TPLinkHeader.Data(frame));

            var packet = new byte[frame.Length - 2];
            Buffer.BlockCopy(frame, 2, packet, 0, packet.Length);
            PacketReceived?.Invoke(this, packet, packet.Length);

            if (msg >= MESSAGE.FIELD) Rsp?.Invoke(this, frame, TPLinkHeader.Code(frame));
        }

        #endregion
    }
}
