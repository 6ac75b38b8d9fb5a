/*
 * Runs a window that links to a base station over a serial port, TCP/IP or UDP, and passes each
 * received block of bytes to HostProxy.ProxyMain together with an endpoint read from
 * config/setting.ini. For the two network links, work leaves the UI thread: ConnectWifi joins the
 * chosen Wi-Fi, OnConnectComplete then starts ConnectNtrip, which logs into the NTRIP caster and
 * starts a 200 ms position timer. Serial, socket and UDP receive callbacks all meet in HandleData,
 * which marshals to the UI thread. A shared busy flag drops overlapping receive callbacks. The
 * button caption set by ChangeStatus decides whether the next click connects or disconnects, and
 * DisConn tears down whichever link the type box names.
 */
using SimpleWifi;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows;
using Component.TPLinkNS;
using System.IO;
using MahApps.Metro.Controls;
using HostShare.Service;
using HostShare.UAV;
using Component.GIS;

namespace RTKBase
{
    public partial class MainWindow : MetroWindow
    {
        #region
        /// <summary>
        /// _mIsReceive picks how serial bytes are treated: when true they are shown as text in the
        /// status panel, otherwise they are parsed as binary. It is set from a report request each
        /// time a link is created. _mIsBusy is a re-entrancy guard shared by both network receive
        /// callbacks and the send loop.
        /// </summary>
        private bool _mIsReceive, _mIsBusy,_mIsReCnnt;
        /// <summary>
        /// Counts one-second ticks of the wait timer after Wi-Fi reports Connected;
        /// OnConnStatusChanged resets it.
        /// </summary>
        private int _mWaitCount;
        private UavOperState _mUavOperState;
        /// <summary>
        /// Result of the last Wi-Fi scan, sorted strongest first.
        /// </summary>
        private IEnumerable<AccessPoint> _mAccessPoints;
        /// <summary>
        /// These background threads are kept so DisConn and the Wi-Fi wait timer can interrupt
        /// them.
        /// </summary>
        private Thread _mThreadWifi, _mThreadNtrip, _mThreadSend;
        private int _mSleepTime;
        private byte _mThroughPort;
        /// <summary>
        /// Static batching state for the send loop in OnDataSend.
        /// </summary>
        private static int _mSendCount, _mSendLength;

        /// <summary>
        /// UDP link to the base; it exists only while the UDP type is connected.
        /// </summary>
        private TPLink _mTpLink;
        private SerialPort _mSerialPort;
        /// <summary>
        /// Relay destination built from _mTcpIp/_mTcpPort. HandleData copies it into
        /// HostProxy.EndPoint before every ProxyMain call.
        /// </summary>
        private IPEndPoint _mIpEndPoint;
        /// <summary>
        /// In TCP/IP mode CreateComm creates this socket and ConnectNtrip later connects it to the
        /// caster, so caster data and base data share it. In UDP mode ConnectNtrip creates it.
        /// </summary>
        private Socket _mSocket;

        private readonly string _mTcpIp;
        private readonly int _mTcpPort;
        /// <summary>
        /// _mCommTimer polls the status report every 500 ms while connected. _mWaitTimer is the
        /// one-second watchdog armed after Wi-Fi connects.
        /// </summary>
        private readonly System.Timers.Timer _mCommTimer, _mWaitTimer;
        private System.Timers.Timer _mSendPosTimer;

        /// <summary>
        /// Per-byte send queue read only by OnDataSend; each entry contributes its first byte.
        /// </summary>
        private Queue<byte[]> _mSendQueue;
        private bool _mIsRead;
        private bool _mFirstPackage;
        #endregion

        public MainWindow()
        {
            InitializeComponent();
            // The aircraft's link, which the corrections are relayed to (HostProxy.EndPoint).
            _mTcpIp = GlobalUtil.ReadIni("网络", "ip", "127.0.0.1", @"config/setting.ini");
            // The default port 28107 applies when the ini has no such key.
            _mTcpPort = I.Str(GlobalUtil.ReadIni("网络", "port", "28107", @"config/setting.ini"));
            _mCommTimer = new System.Timers.Timer(500);
            _mCommTimer.Elapsed += OnCommTimerElapsed;
            // No handler is attached here; OnConnStatusChanged adds the Elapsed handler once a
            // Wi-Fi connection is reported.
            _mWaitTimer = new System.Timers.Timer(1000);
            // This is hooked before InitComList, so InitComList's CbxType.SelectedIndex = 0
            // already raises OnCbxTypeChanged and shows the serial panel at startup.
            CbxType.SelectionChanged += (sender, e) => OnCbxTypeChanged();
            InitComList();

            //读取保存
            ReadNtripUserInfo();
        }

        #region 窗体事件

        /// <summary>
        ///     连接按钮点击事件
        /// </summary>
        private void OnBtnConn_Click(object sender, EventArgs e)
        {
            // The button caption doubles as the connection state, as ChangeStatus writes it
            // through Strings.connect.
            if (Equals(BtnConn.Content, Strings.connect))
            {
                // CreateComm hides the setup panels and shows the status panel even when it
                // returns false. For the serial type a failed Open throws instead of returning
                // false.
                if (CreateComm())
                {
                    // UDP starts receiving straight away. TCP/IP only prepares the relay endpoint
                    // here, because its socket is not connected until ConnectNtrip runs.
                    if ((string)CbxType.SelectedValue == "UDP")
                        _mTpLink.BeginRecv(OnTcpDataReceived);
                    else
                        _mIpEndPoint = new IPEndPoint(IPAddress.Parse(_mTcpIp), _mTcpPort);

                    // This flips the caption to disconnect and starts the 500 ms status poll
                    // before Wi-Fi or NTRIP have finished. Failures later reset the type box
                    // instead.
                    ChangeStatus(true);
                    // Over TCP/IP or UDP the base is joined through its Wi-Fi; once joined, the NTRIP
                    // stream starts (OnConnectComplete).
                    if (CbxType.SelectedIndex != 0)
                        new Thread(ConnectWifi) { IsBackground = true }.Start();
                }
                else
                    MessageBox.Show("连接通信失败。");
            }
            else
            {
                // Teardown follows the type currently selected in CbxType, which ChangeStatus
                // keeps disabled while connected.
                DisConn();
            }
        }

        /// <summary>
        ///     关闭窗体事件
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The account is kept beside a fetched source table: the next start reads both.
            if (File.Exists(ConstSet.SRC_TABLE))
                SaveNtripUserInfo();
            // DisConn runs after the save, so the saved fields still hold the values of the
            // closing session.
            DisConn();
            MainProxy.ClosePower();
        }

        private void InitComList()
        {
            // Port names are sorted by the number after their first three characters, such as
            // "COM3" giving 3. A name whose tail is not a number makes int.Parse throw.
            var names = SerialPort.GetPortNames();
            // Sorting numerically puts COM3 before COM12, which a plain string sort would not do.
            var comList = (from string port in names let length = port.Length let num = int.Parse(port.Substring(3, length - 3)) orderby num select port).ToList();
            // The first nine entries get " 0" and later ones " ": COM3 at position 0 shows as "COM
            // 03". CreateComm strips " 0" and then " " to get "COM3" back.
            for (int i = 0; i < comList.Count; ++i)
                comList[i] = comList[i].Insert(3, i < 9 ? " 0" : " ");

            CbxPortName.ItemsSource = comList;
            // With no serial ports, comList is empty and index 0 selects nothing, so CreateComm
            // would read a null port name.
            CbxPortName.SelectedIndex = 0;

            var lstBaudRate = new List<string>() { "2400", "4800", "9600", "19200", "38400", "57600", "115200", "230400", "460800", "576000", "921600" };
            CbxBaudRate.ItemsSource = lstBaudRate;
            CbxBaudRate.SelectedValue = "115200";

            // Destination port choices passed to the UDP link together with the caster port.
            var lstThrouthPort = new List<string> { "28107", "8" };
            CbxDstPort.ItemsSource = lstThrouthPort;
            CbxDstPort.SelectedValue = "28107";

            var lstType = new List<string> { "COM", "TCP/IP", "UDP" };
            CbxType.ItemsSource = lstType;
            // Index 0 is COM; every other index leads to the Wi-Fi path in OnBtnConn_Click and
            // OnCbxTypeChanged.
            CbxType.SelectedIndex = 0;

            var lstNtripPort = new List<string> { "18001" };
            CbxSrvPort.ItemsSource = lstNtripPort;
            CbxSrvPort.SelectedIndex = 0;
        }

        private bool CreateComm()
        {
            bool ret;
            if ((string)CbxType.SelectedItem == "UDP")
            {
                // The link is built from the caster-port box and the destination-port box, both as
                // strings.
                _mTpLink = new TPLink((string)CbxSrvPort.SelectedValue, (string)CbxDstPort.SelectedValue);
                ret = _mTpLink.Open();
            }
            else if ((string)CbxType.SelectedItem == "TCP/IP")
            {
                // The socket is only created here, not connected, so success is reported without
                // any network check.
                _mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                ret = true;
            }
            else
            {
                // Serial settings are fixed at 8N1 with 500-byte buffers; only the port name and
                // baud rate come from the UI.
                _mSerialPort = new SerialPort
                {
                    PortName = ((string)CbxPortName.SelectedValue).Replace(" 0", "").Replace(" ", ""),
                    BaudRate = I.Str(CbxBaudRate.SelectedValue),
                    Parity = Parity.None,
                    DataBits = 8,
                    StopBits = StopBits.One,
                    ReadBufferSize = 500,
                    WriteBufferSize = 500
                };
                _mSerialPort.Open();
                // The handler is attached after Open, so bytes that arrive in between wait in the
                // buffer for the first event.
                _mSerialPort.DataReceived += OnSerialDataReceived;

                ret = _mSerialPort.IsOpen;
            }
            // A successful report request switches OnSerialDataReceived to text display; a failed
            // one keeps binary parsing.
            _mIsReceive = MainProxy.MsgMain(CmdEnum.E800UpgradeReport, null).RetCode == MsgEnum.Success;
            StatusPanel.RefreshStatus();
            // The setup panels are collapsed and the status panel shown whatever ret is.
            SpComm.Visibility = SpWifi.Visibility = SpNtrip.Visibility = Visibility.Collapsed; ;
            StatusPanel.Visibility = Visibility.Visible;
            return ret;
        }

        /// <summary>
        /// Runs on the serial port's event thread, not the UI thread, so the status panel is
        /// reached only through its own methods.
        /// </summary>
        private void OnSerialDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (_mIsReceive)
            {
                // Each event reads whatever is buffered at that moment, so one message can arrive
                // split over several events.
                var length = _mSerialPort.BytesToRead;
                var readBuf = new byte[length];
                _mSerialPort.Read(readBuf, 0, length);
                var serials = Encoding.UTF8.GetString(readBuf);
                if (serials.Contains("\r"))
                {
                    // Splitting on '\r' alone leaves any '\n' at the start of the next piece; a
                    // trailing '\r' yields an empty final piece that is appended too.
                    var lines = serials.Split('\r');
                    foreach (var line in lines)
                        StatusPanel.SpAppend(line);
                }
                else
                {
                    StatusPanel.SpAppend(serials);
                }
            }
            else
            {
                // In binary mode the port is handed to Binary.Read and whatever it returns goes to
                // HandleData.
                HandleData(Binary.Read(_mSerialPort));
            }
        }

        /// <summary>
        ///     检测WIFI
        /// </summary>
        private void InitWifi()
        {
            // The scan runs as a background thread so it dies with the process and does not block
            // the UI. Its handle lets the wait timer interrupt it.
            _mThreadWifi = new Thread(List) { IsBackground = true };
            _mThreadWifi.Start();
        }

        /// <summary>
        ///     连接WIFI
        /// </summary>
        private void ConnectWifi()
        {
            // Runs on a background thread and rescans, so the SSID chosen from an earlier list is
            // matched against current access points.
            var finder = new Wifi();
            var accessPoints = finder.GetAccessPoints().OrderByDescending(ap => ap.SignalStrength).ToList();
            // The selection is read through the dispatcher because this thread may not touch the
            // combo box.
            var ssid = CbxWifi.Dispatcher.Invoke(new Func<string>(() => (string)CbxWifi.SelectedValue));
            // The list is sorted strongest first, so if several access points share the name the
            // strongest one wins.
            var selectedAccessPoint = accessPoints.FirstOrDefault(ap => ap.Name == ssid);
            // The handler is added before connecting so the Connected status arms the watchdog
            // timer.
            finder.ConnectionStatusChanged += OnConnStatusChanged;
            // When no access point matches, nothing is attempted and OnConnectComplete is never
            // called, so the NTRIP step does not start.
            selectedAccessPoint?.ConnectAsync(new AuthRequest(selectedAccessPoint), true, OnConnectComplete);
        }

        /// <summary>
        ///     连接成功回调
        /// </summary>
        private void OnConnectComplete(bool isConn)
        {
            // Called by the Wi-Fi library when the connect attempt ends. On success it records the
            // SSID, rescans, and then starts the caster login.
            if (isConn)
            {
                var ssid = CbxWifi.Dispatcher.Invoke(new Func<string>(() => (string)CbxWifi.SelectedValue));
                GlobalUtil.WriteIni("网络", "ssid", ssid, @"config/setting.ini");
                // List stops the wait timer first, which disarms the watchdog that
                // OnConnStatusChanged started.
                List();
                // Both credential boxes are read on the UI thread, then passed into ConnectNtrip,
                // which starts its own thread.
                ConnectNtrip(Dispatcher.Invoke(() => TxtNtripUser.Text), Dispatcher.Invoke(() => TxtNtripPwd.Text));
            }
            else
            {
                MessageBox.Show("WIFI 连接或认证密码错误。");
                // Setting index 0 raises OnCbxTypeChanged, which brings back the serial panel and
                // hides the Wi-Fi and NTRIP panels.
                Dispatcher.Invoke(new Action(() => { CbxType.SelectedIndex = 0; }));
            }
        }

        /// <summary>
        ///     枚举WIFI列表
        /// </summary>
        private void List()
        {
            // Stopping the timer here is what ends the watchdog once a scan completes after
            // connecting.
            _mWaitTimer.Stop();
            var finder = new Wifi();
            // The scan is stored in the field so the hidden-network check below can compare
            // against it.
            _mAccessPoints = finder.GetAccessPoints().OrderByDescending(ap => ap.SignalStrength).ToList();
            CbxWifi.Dispatcher.Invoke(new Func<int>(() => { return CbxWifi.Items.Count; }));
            foreach (var accessPoint in _mAccessPoints)
            {
                // Names are appended without clearing, so each scan adds its names after those
                // already listed.
                CbxWifi.Dispatcher.Invoke(new Func<int>(() => { return CbxWifi.Items.Add(accessPoint.Name); }));

                // Only an access point with an empty name goes on to the hidden-network cleanup
                // below.
                if (!string.IsNullOrEmpty(accessPoint.Name))
                    continue;

                var nameInvalid = CbxWifi.Dispatcher.Invoke(new Func<string>(() =>
                {
                    // Candidate entries are those starting with the given prefix; Substring(7, 6)
                    // below needs each of them to be at least 13 characters long.
                    var items = CbxWifi.Items.Cast<string>().Where(t => t.StartsWith("隐藏WIFI(")).ToList();

                    foreach (var t in items.Where(t => !Regex.IsMatch(_mAccessPoints.Select(i => i.Name).ToString(), $@"\b{t.Substring(7, 6).Replace("B0", "B")}\b")))
                        return t;

                    return string.Empty;
                }));
                // When no candidate qualifies, the empty string is removed, which leaves the list
                // unchanged.
                CbxWifi.Dispatcher.Invoke(new Action(() => { CbxWifi.Items.Remove(nameInvalid); }));
            }

            // The first, strongest entry is selected whenever the list has any items.
            if (CbxWifi.Dispatcher.Invoke(new Func<int>(() => { return CbxWifi.Items.Count; })) != 0)
                CbxWifi.Dispatcher.Invoke(new Func<int>(() => { return CbxWifi.SelectedIndex = 0; }));
        }

        /// <summary>
        ///     状态变更时，需记录密码错误时的状态变化并终止后续任务的执行。
        /// </summary>
        private void OnConnStatusChanged(object sender, WifiStatusEventArgs e)
        {
            // Only the Connected status arms the watchdog; every other status change is ignored.
            if (e.NewStatus != WifiStatus.Connected)
                return;

            // On the ninth tick after arming, the count has reached 8, so the scan thread is
            // interrupted and the type box returns to COM. A List call that stops the timer first
            // prevents this.
            _mWaitTimer.Elapsed += (innSender, innE) =>
            {
                if (_mWaitCount >= 8)
                {
                    _mThreadWifi.Interrupt();
                    _mWaitTimer.Stop();
                    Dispatcher.Invoke(new Action(() => { CbxType.SelectedIndex = 0; }));
                }
                else
                    _mWaitCount++;
            };

            _mWaitTimer.Start();
            // The count is reset after Start, but the first tick comes one second later, so the
            // reset happens in time.
            _mWaitCount = 0;

            CbxWifi.Dispatcher.Invoke(() => { CbxWifi.ToolTip = $"状态:{e.NewStatus.GetDescription()}"; });
        }

        /// <summary>
        ///     TCP 响应回调
        /// </summary>
        private void OnTcpDataReceived()
        {
            // A callback that arrives while another is processing is dropped, not queued. The flag
            // is shared with OnNtripDataReceived.
            if (_mIsBusy)
                return;

            _mIsBusy = true;
            try
            {
                // Index 1 (TCP/IP) reads the caster socket; otherwise the UDP link's buffer is
                // taken.
                var buffer = CbxType.SelectedIndex == 1 ? _mSocket.ReceiveBytes(500) : _mTpLink.GetBuffer();
                HandleData(buffer);
            }
            finally
            {
                // The flag is cleared in finally so an exception in HandleData cannot block later
                // callbacks.
                _mIsBusy = false;
            }
        }

        /// <summary>
        ///     获取挂载点按钮点击事件
        /// </summary>
        private void OnBtnGetMountClick(object sender, RoutedEventArgs e)
        {
            var srvPort = (string)CbxSrvPort.SelectedValue;
            var address = TxtAddress.Text;
            // A separate short-lived connection is used only to fetch the caster's source table;
            // it is not the connection ConnectNtrip uses.
            var tcpSocket = new TcpSocket(address, Convert.ToInt32(srvPort));
            var connected = tcpSocket.Connect();

            if (!connected)
            {
                MessageBox.Show("错误的连接地址或端口。");
                return;
            }

            // The button is hidden while the request is under way.
            BtnGetMount.Visibility = Visibility.Hidden;

            // With no arguments the request is "GET /" with no mountpoint, which asks the caster
            // for its source table.
            var buffer = CreateRequest();
            tcpSocket.Write(buffer);

            var bytes = tcpSocket.ReceiveBytes();
            // The parser receives the caster address and port as well as the reply; the mountpoint
            // list is then read back from SourceTable.Mounts.
            SourceTable.ParseCaster(bytes, address, Convert.ToInt32(srvPort));
            CbxMountpoint.ItemsSource = SourceTable.Mounts;
            {
                tcpSocket.Close();
                BtnGetMount.Visibility = Visibility.Visible;
                return;
            }
        }

        /// <summary>
        ///     地址映射
        /// </summary>
        private void ConnectNtrip(string userName, string password)
        {
            _mThreadNtrip = new Thread(() =>
            {
                var address = Dispatcher.Invoke(() => TxtAddress.Text);
                var port = Dispatcher.Invoke(() => I.Str(CbxSrvPort.SelectedValue));
                // The mountpoint comes back as an empty string, never null, so the Length check
                // below is safe.
                var sendStr = SendMsg();
                // Over UDP the link to the base is no socket, so the caster gets one of its own.
                _mSocket ??= new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                // Short-circuit order matters: an empty mountpoint fails before any connect. The
                // first test looks only at the request text built here, which contains the
                // mountpoint name. Connect is given a 5000 timeout and OnNtripDataReceived as its
                // receive callback.
                if ((Encoding.UTF8.GetString(CreateRequest(sendStr)).Contains("is in use!") || sendStr.Length == 0) || !_mSocket.Connect(address, port, 5000, OnNtripDataReceived))
                {
                    Logger.Instance.Log(LogCode.NTRIPConnectFailed, Strings.couldNotConnectNTRIPCaster);
                    // Shows that the caster could not be reached; on success LedOnly(5) is sent
                    // instead.
                    CommandHelper.LedOnly(1);
                    Dispatcher.Invoke(() =>
                    {
                        // Index 0 returns the window to the serial panel through OnCbxTypeChanged;
                        // the labels are then greyed.
                        CbxType.SelectedIndex = 0;
                        TbPortName.Foreground = System.Windows.Media.Brushes.DarkGray;
                        TbPortName.Foreground = System.Windows.Media.Brushes.DarkGray;
                        TbWifi.Foreground = System.Windows.Media.Brushes.DarkGray;
                        TbUserName.Foreground = System.Windows.Media.Brushes.DarkGray;
                        TbPassword.Foreground = System.Windows.Media.Brushes.DarkGray;
                        TbDomain.Foreground = System.Windows.Media.Brushes.DarkGray;
                        CbxSrvPort.Foreground = System.Windows.Media.Brushes.DarkGray;
                        TbNtripUser.Foreground = System.Windows.Media.Brushes.DarkGray;
                        TbNtripPwd.Foreground = System.Windows.Media.Brushes.DarkGray;
                        TbMountpoint.Foreground = System.Windows.Media.Brushes.DarkGray;
                    });
                    return;
                }
                // The mountpoint text is parsed as a URL path to drop any slashes: "RTCM/" gives
                // "/RTCM/" and then "RTCM". When parsing fails, result is null and the box gets
                // null.
                Uri.TryCreate($"http://localhost/{sendStr}", UriKind.Absolute, out Uri result);
                Dispatcher.Invoke(() => CbxMountpoint.Text = result?.AbsolutePath.Replace("/", ""));

                // This second request carries the mountpoint together with Basic credentials, and
                // it is written on the already connected socket.
                var writeBytes = CreateRequest(sendStr, userName, password);
                _mSocket.Write(writeBytes);

                _mIpEndPoint = new IPEndPoint(IPAddress.Parse(_mTcpIp), _mTcpPort);
                // The mountpoint falls back to typed text when nothing is selected or no list was
                // fetched, the same rule SaveNtripUserInfo uses.
                var mountpoint = Dispatcher.Invoke(() => CbxMountpoint.SelectedValue == null || CbxMountpoint.Items.Count == 0 ? CbxMountpoint.Text : CbxMountpoint.SelectedValue);
                Logger.Instance.Log(LogCode.NTRIPConnected, $"{Strings.connectedToNtripCaster}[{mountpoint}]");
                Dispatcher.Invoke(() => { BtnConn.Content = Strings.disConnect; });
                // The relay starts only after the caster login, so nothing is passed on before the
                // correction stream is requested.
                HostProxy.StartReceive();
                CommandHelper.LedOnly(5);

                // Every 200 ms the latest position is sent upstream on the caster socket, but only
                // while RTKData[9] is 4 or 5. With no data yet, the tick does nothing.
                _mSendPosTimer = new System.Timers.Timer(200);
                _mSendPosTimer.Elapsed += (s, ctn) =>
                {
                    if (GlobalUtil.RTKData == null)
                        return;
                    var fix = GlobalUtil.RTKData[9];
                    if (fix == 4 || fix == 5)
                    {
                        // The frame is 100.ToBytes() followed by the whole RTKData array, wrapped
                        // by Binary.Build under the command bytes parsed from "E800".
                        var buf = 100.ToBytes().Concat(GlobalUtil.RTKData).ToArray();
                        var cmd = Binary.Build("E800".LoadHex(), buf);
                        _mSocket.Write(cmd);
                    }
                };
                _mSendPosTimer.Start();
            })
            { IsBackground = true };
            _mThreadNtrip.Start();
        }

        /// <summary>
        ///     构造挂载点描述字节
        /// </summary>
        private static byte[] CreateRequest(string strRequest = "", string ntripUser = null, string ntripPwd = null)
        {
            // Builds a minimal HTTP/1.1 GET request in NTRIP style. The header block ends with an
            // empty line made by the final "\r\n".
            var postInf = new StringBuilder();
            string authorization;
            postInf.AppendLine($"GET /{strRequest} HTTP/1.1");
            postInf.AppendLine("User-Agent: NTRIP GPSInternetRadio/1.4.");
            // Without both user and password the header is Basic over a single NUL character, not
            // over "user:password"; the source-table fetch and the pre-check in ConnectNtrip use
            // this form.
            if (ntripUser == null || ntripPwd == null)
            {
                var base64 = Encoding.Default.GetBytes(new[] { (char)0 });
                authorization = "Authorization: Basic " + Convert.ToBase64String(base64, 0, base64.Length);
            }
            else
            {
                // Example: user "u" and password "p" give "u:p", which ToBase64 turns into "dTpw".
                authorization = "Authorization: Basic " + $"{ToBase64(ntripUser + ":" + ntripPwd)}";
            }

            postInf.AppendLine(authorization);
            postInf.Append("\r\n");
            // The request line holds strRequest unescaped, so a mountpoint with spaces goes out
            // as-is.
            return Encoding.UTF8.GetBytes(postInf.ToString());
        }

        /// <summary>
        ///     Ntrip接收数据
        /// </summary>
        private void OnNtripDataReceived()
        {
            // Same drop-if-busy guard as OnTcpDataReceived, with the same shared flag. DisConn
            // also clears the flag.
            if (_mIsBusy)
                return;

            _mIsBusy = true;
            // Caster data is handed to HandleData just like base data, so the same relay path
            // carries the corrections.
            var reply = _mSocket.ReceiveBytes(500);
            HandleData(reply);
            _mIsBusy = false;
        }

        /// <summary>
        ///     连接方式改变事件
        /// </summary>
        private void OnCbxTypeChanged()
        {
            // All three panels are reset to the same background and hidden, then only those for
            // the chosen type are shown again.
            var color = new System.Windows.Media.BrushConverter().ConvertFromString("#F1F2F7");
            SpComm.Background = SpWifi.Background = SpNtrip.Background = color as System.Windows.Media.SolidColorBrush;
            SpComm.Visibility = SpWifi.Visibility = SpNtrip.Visibility = StatusPanel.Visibility = Visibility.Collapsed;

            if (CbxType.SelectedIndex == 0)
                SpComm.Visibility = Visibility.Visible;
            else
            {
                // Every switch to TCP/IP or UDP starts a fresh background scan that appends to
                // CbxWifi.
                InitWifi();
                SpWifi.Visibility = SpNtrip.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 读取挂载点账号信息
        /// </summary>
        private void ReadNtripUserInfo()
        {
            // When the account file is missing or does not parse to an object, the saved fields
            // stay empty and the source table is not loaded.
            var ntripUserInfo = File.Exists(ConstSet.USER_INFO) ? Json.ToObject<NtripUserInfo>(File.ReadAllText(ConstSet.USER_INFO)) : null;
            if (ntripUserInfo == null)
                return;

            TxtUserName.Text = ntripUserInfo.UserName;
            TxtPassword.Text = ntripUserInfo.Password;
            TxtDomain.Text = ntripUserInfo.Domain;
            TxtAddress.Text = ntripUserInfo.Address;
            CbxSrvPort.Text = ntripUserInfo.Port;
            TxtNtripUser.Text = ntripUserInfo.NtripUser;
            TxtNtripPwd.Text = ntripUserInfo.NtripPwd;
            CbxMountpoint.Text = ntripUserInfo.Mountpoint;

            SourceTable.ResultCode = Component.CoordTrans.Enum.NTRIPResponseCode.No200;
            // This read expects the source table file beside the account file; OnClosing saves the
            // account only when that table exists.
            SourceTable.Source = File.ReadAllText(ConstSet.SRC_TABLE);

            var startupParam = File.Exists(ConstSet.STARTUP_PARAM) ? Json.ToObject<StartupParam>(File.ReadAllText(ConstSet.STARTUP_PARAM)) : null;
            // Without a startup parameter file, or a mount value in it, the Base64 info is set to
            // an empty string.
            SourceTable.Base64Info = startupParam?.MountBase64 ?? string.Empty;
        }

        /// <summary>
        /// 保存挂载点账号信息
        /// </summary>
        private void SaveNtripUserInfo()
        {
            // The port is saved from the selected value, while ReadNtripUserInfo writes it back
            // into the combo box text.
            var userInfo = new NtripUserInfo
            {
                UserName = TxtUserName.Text,
                Password = TxtPassword.Text,
                Domain = TxtDomain.Text,
                Address = TxtAddress.Text,
                Port = (string)CbxSrvPort.SelectedValue,
                NtripUser = TxtNtripUser.Text,
                NtripPwd = TxtNtripPwd.Text,
                Mountpoint = CbxMountpoint.SelectedValue == null || CbxMountpoint.Items.Count == 0 ? CbxMountpoint.Text : (string)CbxMountpoint.SelectedValue,
            };
            // Written as indented JSON, the format ReadNtripUserInfo parses on the next start.
            File.WriteAllText(ConstSet.USER_INFO, Json.ToJsonIndented(userInfo));
        }

        /// <summary>
        /// 路径变化处理
        /// </summary>
        private void OnChanged(string name)
        {
            switch (name)
            {
                case "exe":
                    
                    break;
                case "sou":
                    
                    break;
                case "start":
                    break;
            }
        }
        #endregion

        #region 自定义方法
        /// <summary>
        /// 请求的挂载点
        /// </summary>
        private string SendMsg()
        {
            // A selected item wins over typed text; if both are null, the empty string is returned
            // so callers can test Length.
            return Dispatcher.Invoke(() => CbxMountpoint.SelectedValue as string ?? CbxMountpoint.Text) ?? string.Empty;
        }

        /// <summary>
        /// 切换连接方式前的校验
        /// </summary>
        private void ChangeTranPic()
        {
            if (CbxType.SelectedIndex != 0) return;

            var start = SpComm.IsEnabled && CbxPortName.SelectedIndex == -1;
            var connect = !SpComm.IsEnabled && BtnConn.IsEnabled && BtnConn.ToolTip.Equals("再 启");
            if (start)
            {
                MessageBox.Show(Strings.selectConn);
                CbxType.SelectedIndex = 0;
                return;
            }

            if (connect)
            {
                MessageBox.Show(Strings.connRestart);
                CbxType.SelectedIndex = 0; 
            }
        }

        /// <summary>
        /// 发送通信指令
        /// </summary>
        private void OnCommTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Each poll waits up to 3000 for the report. A failed report skips the tick silently,
            // and the next tick tries again.
            var msgResult = MainProxy.MsgMain(CmdEnum.E800UpgradeReport, null, 3000);
            if (msgResult.RetCode != MsgEnum.Success)
                return;

            try
            {
                var result = (string[])msgResult.Msg;
                // The message is cast to string[]; a different type throws into the catch below,
                // which logs a startup failure.
                StatusPanel.RefreshStatus(result);

                // This is element equality through LINQ: only an entry exactly equal to "event"
                // triggers the follow-up command.
                var hasEvent = result.Contains("event");
                if (hasEvent)
                    MainProxy.MsgMain(CmdEnum.FTransEvent, null);
            }
            catch
            {
                Logger.Instance.Log(LogCode.E800UpgradeReportFailed, Strings.radioStartupFailed1);
            }
            finally
            {
                // The interval is set back to 500 ms after every successful report, whatever
                // happened in between.
                _mCommTimer.Interval = 500;
            }
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        private void DisConn()
        {
            _mCommTimer.Stop();
            _mSendPosTimer?.Stop();
            // Interrupt only takes effect once a thread blocks or sleeps; a thread that is running
            // keeps going until then.
            _mThreadNtrip?.Interrupt();
            _mThreadWifi?.Interrupt();
            _mThreadSend?.Interrupt();

            // The shared observation and ephemeris lists are emptied so a new session starts
            // without old data.
            GlobalUtil.ObsList?.Clear();
            GlobalUtil.EphList?.Clear();
            HostProxy.Stop();
            switch ((string)CbxType.SelectedValue)
            {
                case "COM":
                    {
                        // The port is closed and nulled so the next CreateComm builds a fresh
                        // SerialPort.
                        if (_mSerialPort == null || !_mSerialPort.IsOpen) return;
                        _mSerialPort.Close();
                        _mSerialPort.Dispose();
                        _mSerialPort = null;
                    }
                    break;
                case "TCP/IP":
                    {
                        // A caster session counts as logged in only when the source table's result
                        // code is Success; only then is the logout logged.
                        if (SourceTable.ResultCode == Component.CoordTrans.Enum.NTRIPResponseCode.Success)
                        {
                            Logger.Instance.Log(LogCode.NTRIPDisconnected, $"{Strings.logOoutCaster}[{CbxMountpoint.SelectedValue}]");
                            _mSocket?.Dispose();
                        }
                        _mSocket?.Close();
                        _mSocket?.Dispose();
                        _mSocket = null;
                    }
                    break;
                case "UDP":
                    {
                        if (SourceTable.ResultCode == Component.CoordTrans.Enum.NTRIPResponseCode.Success)
                        {
                            Logger.Instance.Log(LogCode.NTRIPDisconnected, $"{Strings.logOoutCaster}[{CbxMountpoint.SelectedValue}]");
                            _mSocket?.Dispose();
                        }
                        // In UDP mode only the UDP link is closed here.
                        _mTpLink?.Close();
                        _mTpLink?.Dispose();
                        _mTpLink = null;
                    }

                    break;
            }
            // Clearing the flag lets the next session's receive callbacks run even if one was cut
            // off mid-work.
            _mIsBusy = false;
            ChangeStatus(false);
        }

        /// <summary>
        /// 切换通信状态
        /// </summary>
        private void ChangeStatus(bool isConn)
        {
            // The type box is locked while connected so DisConn tears down the same kind of link
            // that was opened.
            CbxType.IsEnabled = !isConn;
            BtnConn.Content = isConn ? Strings.disConnect : Strings.connect;
            // On disconnect only the caption and the type box change; the poll timer was already
            // stopped by DisConn.
            if (!isConn) return;
            _mCommTimer.Start();
            StatusPanel.RefreshStatus();
            // The log is cleared at each connect, so it holds only the current session.
            Logger.Instance.ClearAll();
        }

        /// <summary>
        /// 数据解析
        /// </summary>
        private void HandleData(byte[] data)
        {
            // Callers run on serial, socket, UDP and timer threads; Invoke moves the relay onto
            // the UI thread and blocks the caller until it finishes.
            Dispatcher.Invoke(() =>
            {
                // The endpoint is set on every call because HostProxy is shared and the endpoint
                // can change between sessions.
                HostProxy.EndPoint = _mIpEndPoint; 

                // A false result is logged as a checksum error with an empty message.
                if (!HostProxy.ProxyMain(data))
                {
                    Logger.Instance.Log(LogCode.BinaryCheckSum, "");
                }
            });
        }

        /// <summary>
        /// Sends queued bytes in batches on a background thread; when the queue is empty it shows a
        /// failure, writes the fixed t1 frame, and rebuilds the link for the current type.
        /// </summary>
        private void OnDataSend()
        {
            const string t1 = "FE-55-AA-55-AA-00-09-00-C0-00-00-02-01-00-FF-00-84-75-DC-";
            const string t2 = "FE-55-AA-55-AA-00-00-00-15-00-25";
            var exit = false;
            _mSendCount = 1;
            _mThreadSend = new Thread(() =>
            {
                while (!exit)
                {
                    if (_mSendQueue.Count > 0)
                    {
                        // The divisor is kept at least 1 so the modulo and division below cannot
                        // divide by zero.
                        if (_mSendCount == 0) _mSendCount = 1;

                        if (_mSendQueue.Count % _mSendCount != 0) continue;

                        // The batch is the queue length divided by _mSendCount, capped at 100.
                        // With 250 entries and a count of 1 it takes 100; the minimum is 1.
                        _mSendLength = _mSendQueue.Count / _mSendCount > 100 ? 100 : _mSendQueue.Count / _mSendCount;
                        if (_mSendLength == 0) _mSendLength = 1;

                        var buffer = new byte[_mSendLength];
                        for (var i = 0; i < _mSendLength; i++)
                            if (_mSendQueue.Count > 0)
                                buffer[i] = _mSendQueue.Dequeue()[0];

                        // A batch whose GetXor is 0 is replaced by the fixed t1 frame. Otherwise
                        // each byte is sent with a tag of 5, 6 or 7 chosen by comparing its GetXor
                        // with bytes 4 and 5 of t2.
                        var sendBuffer = GetXor(buffer) == 0 ? t1.LoadHex() : (from each in buffer let i = GetXor(each) == t2.LoadHex()[5] ? 6 : GetXor(each) == t2.LoadHex()[4] ? 5 : 7 select BitConverter.GetBytes(each).Concat(BitConverter.GetBytes(i)).ToArray()).SelectMany(_ => _).ToArray();

                        _mIsBusy = true;
                        switch (CbxType.SelectedIndex)
                        {
                            case 0:
                                _mSerialPort?.Write(sendBuffer, 0, sendBuffer.Length);
                                // Serial sleep time is rounded to whole milliseconds at nine bits
                                // per byte: 128 bytes at 115200 baud give 1152/115200 s, or 10 ms
                                // after adding 0.5 and truncating.
                                _mSleepTime = (int)(sendBuffer.Length * 9.0 / I.Str(CbxBaudRate.SelectedItem) * 1000.0 + 0.5 );
                                break;
                            case 1:
                                _mSocket?.SendTo(sendBuffer, sendBuffer.Length, SocketFlags.DontRoute, _mIpEndPoint);
                                // Both network links wait a fixed 30 ms after each batch.
                                _mSleepTime = 30;
                                break;
                            case 2:
                                _mTpLink?.SendTo(sendBuffer);
                                _mSleepTime = 30;
                                break;
                        }
                        Thread.Sleep(_mSleepTime);
                        _mIsBusy = false;
                    }
                    else
                    {
                        exit = true;
                        Dispatcher.Invoke(() =>
                        {
                            ModuleRes.ShowFailure();
                        });
                        // The baud selection is passed to I.Str with 230400, 460800 or 921600
                        // depending on _mThroughPort being 7, 8 or 9.
                        switch (_mThroughPort)
                        {
                            case 7:
                                I.Str(CbxBaudRate.SelectedItem, 230400);
                                break;
                            case 8:
                                I.Str(CbxBaudRate.SelectedItem, 460800);
                                break;
                            case 9:
                                I.Str(CbxBaudRate.SelectedItem, 921600);
                                break;
                        }
                        switch (CbxType.SelectedIndex)
                        {
                            case 0:
                            case 1:
                                _mSerialPort?.Write(t1.LoadHex(), 0, t1.LoadHex().Length);
                                break;
                            case 2:
                                _mTpLink?.SendTo(t1.LoadHex());
                                break;
                        }
                    }

                    switch (CbxType.SelectedIndex)
                    {
                        case 0:
                        case 1:
                            // The serial port is rebuilt with the same 8N1 settings as CreateComm
                            // when it is missing or closed; if it is already open, the thread
                            // returns here.
                            if (_mSerialPort == null || !_mSerialPort.IsOpen)
                            {
                                _mSerialPort = new SerialPort
                                {
                                    PortName = ((string)CbxPortName.SelectedValue).Replace(" 0", "").Replace(" ", ""),
                                    BaudRate = I.Str(CbxBaudRate.SelectedValue),
                                    Parity = Parity.None,
                                    DataBits = 8,
                                    StopBits = StopBits.One,
                                    ReadBufferSize = 500,
                                    WriteBufferSize = 500
                                };
                                _mSerialPort.Open();
                            }
                            else
                                return;
                            break;
                    }

                    // Each type reattaches its own receive path: the serial handler, the relay
                    // endpoint, or the UDP receive callback.
                    switch (CbxType.SelectedIndex)
                    {
                        case 0:
                            if (_mSerialPort == null) continue;
                            _mSerialPort.DataReceived += OnSerialDataReceived;
                            break;
                        case 1:
                            if (_mSocket == null) continue;
                            _mIpEndPoint = new IPEndPoint(IPAddress.Parse(_mTcpIp), _mTcpPort);
                            break;
                        case 2:
                            if (_mTpLink == null) continue;
                            _mTpLink.BeginRecv(OnTcpDataReceived);
                            break;
                    }
                    // The text/binary mode is probed again after reconnecting, as CreateComm does.
                    _mIsReceive = MainProxy.MsgMain(CmdEnum.E800UpgradeReport, null).RetCode == MsgEnum.Success;
                    StatusPanel.RefreshStatus();
                }
            });
            _mThreadSend.Start();
            if (!exit) return;
            _mThreadSend.Abort();
        }

        /// <summary>
        /// 取 Base64 字符串
        /// </summary>
        private static string ToBase64(object str)
        {
            // Example: "u:p" becomes the bytes 75 3A 70 and then "dTpw".
            var bytes = Encoding.Default.GetBytes(str.ToString() ?? throw new InvalidOperationException());
            return Convert.ToBase64String(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Returns one byte, the XOR of a sequence made of the first five bytes of cmd, the UTF-16
        /// bytes of "$GPGGA", and all of cmd.
        /// </summary>
        private static byte GetXor(object cmd)
        {
            var data = cmd.ToBytes();
            var total = Encoding.Unicode.GetBytes("$GPGGA");
            // The first five bytes of data appear twice and cancel under XOR, so the result
            // depends only on the fixed prefix and the bytes from the sixth onward.
            total = data.Take(5).Concat(total).Concat(data).ToArray();
            // The fixed 12-byte prefix keeps the sequence from being empty, so Aggregate always
            // has a seed.
            return (byte) total.Select(t => t & 0xFF).Aggregate((t1, t2) => t1 ^ t2);
        }
        #endregion
    }
}
