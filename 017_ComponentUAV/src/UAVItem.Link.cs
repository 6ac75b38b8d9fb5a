using System;
using Component.Comm;
using Component.TPLinkNS;
using Timer = System.Timers.Timer;

namespace Component.UAV
{
    /// <summary>
    /// The link of a UAVItem. Link is the adapter made from the "CommDesc" value (a Comm
    /// descriptor "type;...", or "port:baud:parity:data:stop:flow:DTR" for a serial port) and
    /// DataLink the TPLink over it. BeginConnect opens them and sends heartbeats until the aircraft
    /// answers; while connected a heartbeat goes out every KeepAliveMs, and the link counts as
    /// lost when nothing has come back for LinkLostMs.
    /// </summary>
    public partial class UAVItem
    {
        public delegate void ConnectHandler(object sender);

        internal int KeepAliveMs = 1000;
        internal int LinkLostMs = 3000;
        internal int ConnectTimeoutMs = 3000;

        private readonly object _mLinkLock = new object();
        private Timer _mLinkTmr;
        private bool _mConnecting;
        private DateTime _mConnectStart;

        /// <summary>
        /// Called once the aircraft has answered, or when the connection could not be made. They
        /// are fields, so a caller can clear them with null.
        /// </summary>
        public ConnectHandler EvConnected;
        public ConnectHandler EvConnectFail;

        public CommAdapter Link { get; private set; }

        public TPLink DataLink { get; private set; }

        public bool IsConnected { get; private set; }

        private bool OnCommDescChanged(Property<string> sender, string desc)
        {
            lock (_mLinkLock)
            {
                if (!_mConnecting && !IsConnected) CreateLink(desc);
            }
            return true;
        }

        private void CreateLink(string desc)
        {
            if (DataLink != null) DataLink.PacketReceived -= OnPacketReceived;
            Link = CommFactory.Create(desc != null && desc.Contains(":") && !desc.Contains(";") ? SerialDesc(desc) : desc);
            DataLink = Link == null ? null : new TPLink(Link);
            if (DataLink == null) return;
            DataLink.Attach(this);
            DataLink.PacketReceived += OnPacketReceived;
        }

        /// <summary>
        /// "COM3:115200:NONE:8:1:NONE:DTR" as the descriptor of an RS232 adapter, without flow control.
        /// </summary>
        private static string SerialDesc(string desc)
        {
            var p = desc.Split(':');
            return $"1;{p[0]};{p[1]};;{p[2]};{p[3]};{p[4]};0;";
        }

        public void BeginConnect()
        {
            lock (_mLinkLock)
            {
                if (_mConnecting || IsConnected) return;
                try
                {
                    // An adapter that was closed cannot always be opened again, so a new one is made.
                    CreateLink(Property<string>("CommDesc").Value);
                    if (DataLink == null || !DataLink.Open())
                    {
                        EvConnectFail?.Invoke(this);
                        return;
                    }
                }
                catch (Exception)
                {
                    EvConnectFail?.Invoke(this);
                    return;
                }

                _mConnecting = true;
                _mConnectStart = DateTime.Now;
                _mLinkTmr = new Timer(KeepAliveMs);
                _mLinkTmr.Elapsed += OnLinkTmr;
                _mLinkTmr.Start();
            }
            SendHeartBeat();
        }

        public void BeginDisConnect()
        {
            lock (_mLinkLock)
            {
                _mLinkTmr?.Dispose();
                _mLinkTmr = null;
                _mConnecting = false;
                DataLink?.Close();
            }
            SetConnected(false);
        }

        private void SendHeartBeat() => DataLink.SendFrame(MESSAGE.HEART_BEAT, 0xE2);

        private void OnLinkTmr(object sender, EventArgs e)
        {
            bool failed;
            lock (_mLinkLock)
            {
                if (_mLinkTmr == null) return;
                failed = _mConnecting && (DateTime.Now - _mConnectStart).TotalMilliseconds > ConnectTimeoutMs;
                if (failed)
                {
                    _mLinkTmr.Dispose();
                    _mLinkTmr = null;
                    _mConnecting = false;
                    DataLink.Close();
                }
            }
            if (failed)
            {
                EvConnectFail?.Invoke(this);
                return;
            }

            if (IsConnected && (DateTime.Now - DataLink.LastRecvTime).TotalMilliseconds > LinkLostMs)
            {
                DataLink.Client.Connected = false;
                SetConnected(false);
            }
            SendHeartBeat();
        }

        private void SetConnected(bool connected)
        {
            lock (_mLinkLock)
            {
                if (IsConnected == connected) return;
                IsConnected = connected;
            }
            UAVSts.Cnnt = connected;
            SetProperty("Connected", connected);
        }

        private void OnPacketReceived(TPLink lnk, byte[] packet, int len)
        {
            switch ((MESSAGE)packet[0])
            {
                case MESSAGE.HEART_BEAT:
                    bool first;
                    lock (_mLinkLock)
                    {
                        first = _mConnecting;
                        _mConnecting = false;
                    }
                    SetConnected(true);
                    if (first) EvConnected?.Invoke(this);
                    break;
                case MESSAGE.TLM:
                    var rcrd = TlmMod.Record(packet, DateTime.Now, (uint)(DateTime.Now - _mConnectStart).TotalMilliseconds);
                    StdTlmDef.Parse(rcrd);
                    OnTelemetry(rcrd);
                    break;
                case MESSAGE.USR_TLM:
                    OnUsrTlm(Slice(packet));
                    break;
            }
        }

        /// <summary>
        /// The data of a packet (after message, code and length).
        /// </summary>
        private static byte[] Slice(byte[] packet)
        {
            var data = new byte[packet.Length - 3];
            Buffer.BlockCopy(packet, 3, data, 0, data.Length);
            return data;
        }
    }
}
