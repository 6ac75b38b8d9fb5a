/*
 * Runs a WPF control panel for a tilt camera pod reached over TCP using MAVLink v2 style frames,
 * and also lists nearby WiFi networks. Buttons send single custom MAV_CMD values or JSON commands
 * through a static TcpAsyncClient. Incoming chunks go through DealReceived, which joins leftover
 * bytes and splits frames. Valid frames update status text, raise events or route acks onward. A
 * firmware .bin upload is paced by the shared _mUpdateSendRec flag: an accepted JSON ack sets it,
 * and the batch thread started in DealCommandAck clears it before each batch. Background threads
 * watch for silence and retry lost connections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using MahApps.Metro.Controls;
using Wlan;
using Thread = System.Threading.Thread;

namespace CameraControl
{
  public partial class MainWindow : MetroWindow
  {
    /// <summary>
    /// Static because the static SendToServer sends through it; ConnectTcp replaces it with a new
    /// client on each attempt made while not connected.
    /// </summary>
    private static TcpAsyncClient _mClient = null;
    private string _mIpString;
    private int _mPortInt = 0;

    /// <summary>
    /// Tail of the previous chunk that held a frame start but no complete valid frame; DealReceived
    /// puts it in front of the next chunk, and Client_ServerConnected clears it.
    /// </summary>
    private byte[] _mLastRecData = null;

    private Thread _mCheckConnectThread;

    /// <summary>
    /// 上传飞控更新文件现成
    /// </summary>
    private Thread _mUpdateThread;
    /// <summary>
    /// 上传更新文件时用于是否发送成功，和收取成功
    /// </summary>
    private bool _mUpdateSendRec = false;
    /// <summary>
    /// Index of the first payload in the batch being sent; the upload thread sets it to 20 × batch
    /// number, and UpLoadData compares it with the last list index.
    /// </summary>
    private int _mNowSendIndex = 0;

    /// <summary>
    /// True from the start of an upload until the batch thread finishes. While set, status frames
    /// skip the UI and accepted JSON acks are read as upload or version replies.
    /// </summary>
    private bool _mIsUpdating = false;

    /// <summary>
    /// Incremented in DealReceived for each accepted open/close switch ack.
    /// </summary>
    private int _mNowOcStatus = 0;
    /// <summary>
    /// Name of the last JSON command sent. Ack handling compares it with "find version" and "update
    /// file" to decide what an accepted JSON ack means.
    /// </summary>
    private string _mCmdStr = "";
    /// <summary>
    /// Target system and component for the update command only; the other commands address system
    /// 1, component 47.
    /// </summary>
    private int _mSystemId = 255;
    private int _mComponentId = 1;

    /// <summary>
    /// Payloads read from the .bin file by GetBinData.ReadData; the upload thread sends them in
    /// slices of 20.
    /// </summary>
    private List<CodePayload> _mUpdateDataList = null;


    /// <summary>
    /// Colour passed to LBStatus for states still in progress; final states use black.
    /// </summary>
    private readonly Color _mDefaultColor = Color.FromRgb(245, 245, 245);

    private bool _mIsLinking;
    /// <summary>
    /// Version read from the .bin file; -1 marks an unusable file. SendCommandUpdate sends it times
    /// 100, so 2.5 goes out as 250.
    /// </summary>
    private double _mVerD;
    /// <summary>
    /// Connection flag. Connect events and CheckConnect set it true when traffic is seen, and loss,
    /// exception or silence set it false; the reconnect loop stops once it is true.
    /// </summary>
    private bool _mIsConnect;

    public MainWindow()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Hooks this window's own message events, then loads the WiFi list synchronously on the UI
    /// thread.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      this.CommandIntMessageArrive += MainWindow_CommandIntMessageArrive;
      this.TiltCameraStatusMessageArrive += MainWindow_TiltCameraStatusMessageArrive;
      LoadWiFiWork();
    }

    /// <summary>
    /// Closes the socket and detaches handlers before the check thread is aborted, so no late event
    /// runs against a closing window.
    /// </summary>
    private void Window_Closing(object sender, CancelEventArgs e)
    {
      if (_mClient != null && _mClient.Connected)
      {
        _mClient.Disconnect();
      }
      try
      {
        this.CommandIntMessageArrive -= MainWindow_CommandIntMessageArrive;
        this.TiltCameraStatusMessageArrive -= MainWindow_TiltCameraStatusMessageArrive;
        _mDisLinkThread = null;
        if (_mCheckConnectThread != null)
        {
          _mCheckConnectThread.Abort();
        }
        _mCheckConnectThread = null;
        // Environment.Exit also ends foreground threads such as _mUpdateThread, which a normal
        // window close would leave running; opened by the host, only this window closes.
        if (Application.Current.MainWindow == this) Environment.Exit(0);
      }
      catch (Exception ex)
      {
        if (Application.Current.MainWindow == this) Environment.Exit(0);
      }
    }

    #region 连接摄像机触发

    /// <summary>
    /// Starts an asynchronous connect; the outcome arrives through the client's events, not here.
    /// </summary>
    private void BtnConnectOnClick(object sender, RoutedEventArgs e)
    {
      ConnectTcp();
    }

    #region 连接 断开 功能函数

    /// <summary>
    /// 连接
    /// </summary>
    private void ConnectTcp()
    {
      // Also called every 3 s from the reconnect thread in TryReConnect, so it must tolerate
      // running off the UI thread.
      try
      {
        // An open connection is left as is; calling again does not create a second client.
        if (_mClient != null && _mClient.Connected)
        {
          this.SetTextBlock(this.TBlockStatus, "已经连接");
          return;
        }
        // Clears the message-id lists so CheckConnect counts traffic from this connection only,
        // and drops any unfinished upload state.
        _mIsUpdating = false;
        _msgIdList0.Clear();
        _msgIdList1.Clear();
        //Ip String
        _mIpString = Properties.Settings.Default.CameraIp;
        // Address and port come from application settings, so a changed setting takes effect on
        // the next connect.
        _mPortInt = Properties.Settings.Default.CameraPort;
        this.SetTextBlock(this.TBlockStatus, "开始连接请等待");
        // A fresh client with its four handlers attached before connecting, so the connected event
        // can't fire before it is handled.
        _mClient = new TcpAsyncClient();
        _mClient.ServerConnected += Client_ServerConnected;
        _mClient.ServerDisconnected += Client_ServerDisconnected;
        _mClient.ServerExceptionOccurred += Client_ServerExceptionOccurred;
        _mClient.DataReceived += ClientDataReceived;
        // With every AutoDispatch flag off, the client raises its events itself rather than
        // queuing them to the thread pool; the handlers therefore run off the UI thread.
        _mClient.Configure(new TcpSocketClientConfiguration()
        {
          AutoDispatchDataReceivedEventInThreadPool = false,
          AutoDispatchServerConnectedEventInThreadPool = false,
          AutoDispatchServerDisconnectedEventInThreadPool = false,
          AutoDispatchServerExceptionOccurredEventInThreadPool = false,
          Encoding = Encoding.ASCII,
        });
        // Returns at once; Client_ServerConnected or Client_ServerExceptionOccurred reports the
        // result.
        _mClient.ConnectAsync(_mIpString, _mPortInt);
      }
      catch (Exception ex)
      {
        // Connect failures are only shown, not rethrown, so a retry loop calling this keeps going.
        this.TBlockStatus.Text = "连接出现异常:" + ex.Message;
      }
    }

    /// <summary>
    /// 断开
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BtnDisConnectOnClick(object sender, RoutedEventArgs e)
    {
      if (_mClient != null && _mClient.Connected)
      {
        _mClient.Disconnect();
        this.SetTextBlock(this.TBlockStatus, "摄像仪连接终止!");
      }
    }

    #endregion 连接 断开 功能函数

    #region 刷新

    /// <summary>
    /// Each button in these regions sends one custom MAV_CMD value through
    /// SendCommandMavCmdTiltCamera; the pod's ack or status frame carries the result.
    /// </summary>
    private void BtnRefOnClick(object sender, RoutedEventArgs e)
    {
      SendCommandMavCmdTiltCamera((int)Mav2CommonEnum.MavCmd.MavCmdCustomCamRepair);
    }

    #endregion 刷新

    #region 归零

    private void BtnEtOnClick(object sender, RoutedEventArgs e)
    {
      SendCommandMavCmdTiltCamera((int)Mav2CommonEnum.MavCmd.MavCmdCustomTiltCamEt);
    }

    #endregion 归零

    #region 开盖

    private void BtnOpenCloseOnClick(object sender, RoutedEventArgs e)
    {
      SendCommandMavCmdTiltCamera((int)Mav2CommonEnum.MavCmd.MavCmdCustomOcStateSwitch);
    }

    #endregion 开盖

    #region 校正

    private void BtnRepairOnClick(object sender, RoutedEventArgs e)
    {
      SendCommandMavCmdTiltCamera((int)Mav2CommonEnum.MavCmd.MavCmdCustomTiltCamZero);
    }

    #endregion 校正

    #region 前进

    private void BtnAddOnClick(object sender, RoutedEventArgs e)
    {
      SendCommandMavCmdTiltCamera((int)Mav2CommonEnum.MavCmd.MavCmdCustomTiltCamAdd);
    }

    #endregion 前进

    #region 后退

    private void BtnCutOnClick(object sender, RoutedEventArgs e)
    {
      SendCommandMavCmdTiltCamera((int)Mav2CommonEnum.MavCmd.MavCmdCustomTiltCamSub);
    }

    #endregion 后退

    #region 拍照

    private void BtnTakePhotoOnClick(object sender, RoutedEventArgs e)
    {
      SendCommandMavCmdTiltCamera((int)Mav2CommonEnum.MavCmd.MavCmdCustomTakePhoto);
    }

    #endregion 拍照

    #region 升级

    #region 获得版本

    /// <summary>
    /// The reply is shown by DealReceived only while _mIsUpdating is true and _mCmdStr is "find
    /// version".
    /// </summary>
    private void BtnGetVerOnClick(object sender, RoutedEventArgs e)
    {
      if (_mClient == null || !_mClient.Connected)
      {
        this.SetTextBlock(this.TBlockStatusB, "未连接！升级失败。");
        return;
      }
      SendCommandGetVersion();
    }

    #endregion 获得版本

    #region 读取本地文件

    /// <summary>
    /// Only stores the chosen path; the file is read when the upload starts.
    /// </summary>
    private void BtnGetBinOnClick(object sender, RoutedEventArgs e)
    {
      Microsoft.Win32.OpenFileDialog o = new Microsoft.Win32.OpenFileDialog();
      o.Filter = "二进制文件(*.bin)|*.bin";
      o.DefaultExt = "bin";
      var result = o.ShowDialog();
      if (result.HasValue && result.Value)
      {
        TextFile.Text = o.FileName;
      }
    }

    #endregion 读取本地文件

    #region 上传文件 更新

    /// <summary>
    /// The upload needs an open connection and a non-empty path; an empty path is ignored silently.
    /// </summary>
    private void BtnUpdateOnClick(object sender, RoutedEventArgs e)
    {
      if (_mClient == null || !_mClient.Connected)
      {
        this.SetTextBlock(this.TBlockStatusB, "未连接！升级失败。");
        return;
      }
      if (TextFile.Text != "")
      {
        UpLoadData();
      }
    }

    /// <summary>
    /// 上传BIN文件
    /// </summary>
    private void UpLoadData()
    {
      // Runs entirely on the UI thread, so the polling and sleeps below block the window while
      // they last.
      if (_mClient == null || !_mClient.Connected)
      {
        return;
      }
      this.PrgBar.Value = 0;
      if (TextFile !=
          null && TextFile.Text.Length > 0)
      {
        try
        {
          var path = TextFile.Text;
          // Returns the payload list and writes the file version to _mVerD; version -1 is checked
          // before a null list.
          var loaData = GetBinData.ReadData(path, out _mVerD);
          if (_mVerD == -1)
          {
            this.SetTextBlock(this.TBlockStatusB, "错误：文件类型或数据不对！");
            return;
          }
          else if (loaData == null)
          {//文件是空的 
            this.SetTextBlock(this.TBlockStatusB, "更新文件内容为空！");
            return;
          }
          //上传
          _mUpdateDataList = loaData;
          // The message box result 操作失败 is read as the user choosing Cancel.
          var isC = HostShare.GUI.MessageBoxSecond.Show("确定开始升级吗？", "升级提示", HostShare.GUI.MessageBoxButtonLocal.OKCancel);
          if (isC == HostShare.GUI.InfoBoxResult.操作失败)//选择取消
          {
            return;
          }
          // Resets the batch index and ack flag and enters update mode before the command is sent,
          // so the ack handlers see the upload state.
          _mNowSendIndex = 0;
          this._mUpdateSendRec = false;
          this._mIsUpdating = true;

          // The pod's accepted ack sets _mUpdateSendRec in DealReceived, and DealCommandAck then
          // starts the batch thread.
          SendCommandUpdate();
          var stm0 = DateTime.Now.Ticks;
          bool timedOut = false;
          // Polls on the UI thread for the device to accept the "update file" command, which also
          // starts the batch thread (DealCommandAck). DateTime ticks are 100 ns, so ticks / 10000
          // is milliseconds and the limit is 300 ms.
          while (!_mUpdateSendRec && _mIsUpdating && (_mUpdateThread == null || !_mUpdateThread.IsAlive))
          {
            Thread.Sleep(60);
            if (((DateTime.Now.Ticks - stm0) / 10000) > 300)
            {
              timedOut = true;
              break;//超时失败。
            }
          }
          if (!timedOut)
          {
            // The thread has only just started here, so this usually holds only for tiny files:
            // with 1 payload 0 ≥ 0 is true, while with 45 payloads 0 ≥ 44 is false.
            if (_mNowSendIndex >= (_mUpdateDataList.Count - 1))//传完了
            {
              // A background ticker posts a waiting message every 100 ms for about 5 s while this
              // thread sleeps the same 5 s.
              var stm = Environment.TickCount;
              new Thread(() =>
              {
                for (; ; )
                {
                  // Ticks / 10,000,000 gives whole seconds since stm0, taken mod 60 and padded to
                  // two digits, so 7 s shows as "07".
                  var sb = (((DateTime.Now.Ticks - stm0) / 10000000) % 60).ToString();//秒0-60
                  if (sb.Length < 2)
                  {
                    sb = "0" + sb;
                  }
                  var sendStr2 = "发送成功，飞控准备烧录,请等待。" + sb + "s";
                  this.Dispatcher.BeginInvoke(new Action(() =>
                  {
                    TBlockStatusB.Text = sendStr2;
                  }));
                  Thread.Sleep(100);
                  if ((Environment.TickCount - stm) > 5000)
                  {
                    break;
                  }
                }
              }) { IsBackground = true }.Start();
              Thread.Sleep(5000);
            }


            // While the upload thread still sends batches it reports the end itself.
            if (!_mIsUpdating)
            {
              this.PrgBar.Value = 100;
              this.SetTextBlock(this.TBlockStatusB, "升级成功！ 请重启设备校正！");
            }
          }
          else
          {
            this.SetTextBlock(this.TBlockStatusB, "发送失败！");
          }
        }
        catch (Exception e)
        {
          // Any failure while reading or sending is shown with its message and ends the upload
          // attempt here.
          this.SetTextBlock(this.TBlockStatusB, "错误：文件内容有问题！" + e.Message);
          return;
        }
      }
    }

    #endregion 上传文件 更新

    #endregion 升级

    #endregion 摄像机控制功能

    #region 连接检测 自动重连

    /// <summary>
    /// Runs on a background thread started by Client_ServerConnected. Each 60 s it checks whether
    /// any ack or status frame arrived in that period.
    /// </summary>
    private void CheckConnect()
    {
      var forTimes = 0; //60秒判断一次是否有数据
      while (true)
      {
        Thread.Sleep(60000);
        if (_mClient != null)
        {
          if (_mClient.Connected)
          {
            // Only counted acks and status frames (the latter only outside an upload) prove the
            // link is alive; five empty checks in a row force a reconnect.
            if (_msgIdList0.Count <= 0 && _msgIdList1.Count <= 0)
            {
              forTimes++;
              if (forTimes >= 5)
              {
                forTimes = 0;
                _mIsConnect = false;
                //长时间没有数据，重连
                _mClient.ReConnectAsync();
                // forTimes is reset first, so the next reconnect needs another five silent
                // periods.
                this.SetTextBlock(this.TBlockStatus, "200秒没有收到数据,尝试重连。");
              }
            }
            else
            {
              forTimes = 0;
              _mIsConnect = true;
            }
            // Emptied every period, so each check sees only frames that arrived since the previous
            // one.
            _msgIdList0.Clear();
            _msgIdList1.Clear();
          }
        }
        else
        {
          // With no client yet the flag just stays false; no reconnect is attempted from here.
          _mIsConnect = false;
        }
      }
    }

    #endregion 连接检测 自动重连

    #region wifi功能

    private List<Wlan.WlanAvailableNetwork> _mNetWorkList;
    private WlanClient.WlanInterface _mWlanIface;
    /// <summary>
    /// 监听Wife状态
    /// </summary>
    /// <param name="notifyData"></param>
    /// <param name="connNotifyData"></param>
    private void WlanIfaceWlanConnectionNotification(WlanNotificationData notifyData, WlanConnectionNotificationData connNotifyData)
    {
      switch (notifyData.notificationCode)
      {
        case (int)Wlan.WlanNotificationCodeAcm.ConnectionStart:
          {
            this.LBWifiStatu("WIFI连接...");
            break;
          }
        case (int)Wlan.WlanNotificationCodeAcm.ConnectionComplete:
          {
            this.LBWifiStatu("WIFI连接成功！");
            break;
          }
        case (int)Wlan.WlanNotificationCodeAcm.ConnectionAttemptFail:
          {
            this.LBWifiStatu("WIFI连接尝试失败... 请重新连接");
            break;
          }
        case (int)Wlan.WlanNotificationCodeAcm.Disconnected:
          {
            this.LBWifiStatu("WIFI连接已断开,请重新连接");
            break;
          }
      }
    }

    /// <summary>
    /// 无线加载
    /// </summary>
    private void LoadWiFiWork()
    {
      // Status updates go to the UI thread: run now when already on it, otherwise posted.
      var a = new System.Threading.ThreadStart(() =>
      {
        LBWifiStatu("正在加载Wifi请等待..");
      });

      if (this.Dispatcher.CheckAccess())
      {
        a();
      }
      else
      {
        this.Dispatcher.BeginInvoke(a);
      }

      try
      {
        // Each interface found gets a notification handler and its own network scan. With several
        // interfaces, the fields and the combo box end up holding the last one.
        WlanClient client = new WlanClient();

        foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
        {
          // Lists information about the various properties of the WLAN interface.

          this.LBWifiStatu("Interface name:" + wlanIface.InterfaceName);
          this.LBWifiStatu("Description:" + wlanIface.InterfaceDescription);
          this.LBWifiStatu("GUID:" + wlanIface.InterfaceGuid);
          this.LBWifiStatu("State:" + wlanIface.InterfaceState);
          this.LBWifiStatu("Networks visible on this interface:");

          _mWlanIface = wlanIface;
          //添加监听
          _mWlanIface.WlanConnectionNotification += WlanIfaceWlanConnectionNotification;

          // Lists the available networks.
          _mNetWorkList = new List<WlanAvailableNetwork>();
          try
          {
            // Flag value 0 passes no filter options to the scan.
            _mNetWorkList = wlanIface.GetAvailableNetworkList(0).ToList();

            // The list is sorted and loaded into the combo box on the UI thread because it touches
            // controls.
            a = new System.Threading.ThreadStart(() =>
            {
              ComboBoxWifi.Items.Clear();
              //排序
              _mNetWorkList.Sort((x, y) =>
              {
                if (string.IsNullOrEmpty(x.dot11Ssid.SSID) || string.IsNullOrEmpty(y.dot11Ssid.SSID))
                {
                  return 0;
                }
                return string.CompareOrdinal(x.dot11Ssid.SSID, y.dot11Ssid.SSID);
              });
              foreach (WlanAvailableNetwork network in _mNetWorkList)
              {
                // Networks without an SSID are left out of the combo box.
                if (network.dot11Ssid.SSID == null || network.dot11Ssid.SSID == "")
                {
                  continue;
                }
                ComboBoxWifi.Items.Add(network.dot11Ssid.SSID);
              }
              // Preselects the first listed network.
              ComboBoxWifi.SelectedIndex = 0;
              LBWifiStatu("加载WIFI成功!");
            });
            if (this.Dispatcher.CheckAccess())
            {
              a();
            }
            else
            {
              this.Dispatcher.BeginInvoke(a);
            }
          }
          catch (Exception ee)
          {
            LBWifiStatu("Wifi加载错误：" + ee.Message);
          }
        }
      }
      catch (Exception e)
      {
        LBWifiStatu("Wifi加载错误：" + e.Message);
      }
    }


    #endregion wifi功能

    #region 收发数据

    /// <summary>
    /// 断连
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Client_ServerExceptionOccurred(object sender, TcpServerExceptionOccurredEventArgs e)
    {
      // Marks the link lost and closes any half-open socket before retrying, so ConnectTcp's
      // "already connected" check does not stop the retry.
      _mIsConnect = false;
      this.SetTextBlock(this.TBlockStatus, "摄像仪连接中,请稍后！");
      if (_mClient != null && _mClient.Connected)
      {
        _mClient.Disconnect();
      }
      TryReConnect();
    }

    /// <summary>
    /// 连上
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Client_ServerConnected(object sender, TcpServerConnectedEventArgs e)
    {
      // Leftover bytes from the old connection are dropped so they are not joined to the new
      // stream.
      _mLastRecData = null;
      this.SetTextBlock(this.TBlockStatus, "摄像仪已连接！");
      _mIsConnect = true;
      // Any running watchdog is aborted and replaced, so each connection has a single CheckConnect
      // thread with fresh counters.
      if (_mCheckConnectThread != null)
      {
        if (_mCheckConnectThread.IsAlive)
        {
          _mCheckConnectThread.Abort();
        }
        _mCheckConnectThread = null;
      }
      if (_mCheckConnectThread == null)
      {
        _mCheckConnectThread = new Thread(CheckConnect)
        {
          IsBackground = true
        };
        _mCheckConnectThread.Start();
      }
    }

    /// <summary>
    /// 断开
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Client_ServerDisconnected(object sender, TcpServerDisconnectedEventArgs e)
    {
      // Starts the retry loop; the loop ends by itself once Client_ServerConnected sets
      // _mIsConnect.
      _mIsConnect = false;
      this.SetTextBlock(this.TBlockStatus, "摄像仪连接已断开！");
      TryReConnect();
    }

    #region 随时连接

    /// <summary>
    /// Background retry thread; null means none is pending.
    /// </summary>
    private Thread _mDisLinkThread;

    /// <summary>
    /// 放到线程中
    /// </summary>
    private void TryReConnect()
    {
      // A stored thread that has already started is forgotten, so each call starts a new retry
      // loop.
      if (_mDisLinkThread != null)
      {
        if (_mDisLinkThread.ThreadState != ThreadState.Unstarted)
        {
          _mDisLinkThread = null;
        }
      }
      if (_mDisLinkThread == null)
      {
        _mDisLinkThread = new Thread(() =>
        {
          // Tries ConnectTcp while connectNum is 0 to 20, which makes 21 attempts 3 s apart (about
          // 63 s). At 21 it gives up and reports the loss.
          var connectNum = 0;
          for (; ; )
          {
            if (_mIsConnect)
            {
              return;
            }

            if (connectNum > 20)
            {
              _mDisLinkThread = null;
              this.LBWifiStatu("连接失败，WIFI已断开！");
              return;
            }
            LBWifiStatu("摄像仪已断开，尝试重新连接。");
            try
            {
              ConnectTcp();
            }
            catch (Exception ex)
            {
              //连机异常
            }
            connectNum++;
            Thread.Sleep(3000);
          }
        })
        { IsBackground = true };
        _mDisLinkThread.Start();
      }
    }

    #endregion 随时连接

    #region 收到数据

    /// <summary>
    /// Every received chunk, whatever its size, goes straight to the frame parser.
    /// </summary>
    private void ClientDataReceived(object sender, TcpDataReceivedEventArgs<byte[]> e)
    {
      var data = e.Data;
      DealReceived(data);
    }

    /// <summary>
    /// 联合数据处理
    /// </summary>
    /// <param name="data"></param>
    private void DealReceived(byte[] data)
    {
      // Builds the working buffer from any saved leftover followed by the new chunk. For example,
      // 6 leftover bytes and a 40-byte chunk give dLen 46 with the leftover first.
      int len = data.Length;
      int dLen;
      int headerPlus = CommandIntProtocol.HeaderLen;
      byte[] buffer;
      // Minimum packet sizes used below to reject frames whose declared payload is too short.
      var cSize0 = CommandAckProtocol.GetPacketSize();
      var cSize1 = TiltCameraStatusProtocol.GetPacketSize();
      if (_mLastRecData != null && _mLastRecData.Length > 0)
      {
        dLen = len + _mLastRecData.Length;
        buffer = new byte[dLen];
        Array.Copy(_mLastRecData, buffer, _mLastRecData.Length);
        Array.Copy(data, 0, buffer, _mLastRecData.Length, len);
        _mLastRecData = null;
      }
      else
      {
        dLen = len;
        buffer = new byte[dLen];
        Array.Copy(data, 0, buffer, 0, len);
      }
      int frameStartIndex = 0;
      int messageId;
      int messageSize;
      for (; ; )
      {
        // SearchFrame gives the next frame start at or after frameStartIndex; a negative result
        // ends the work on this chunk.
        int index = SearchFrame(buffer, dLen, frameStartIndex);
        if (index < 0)
        {
          return;
        }
        // A MAVLink v2 frame has its payload length at index + 1, its message id at index + 7 to
        // + 9 and its payload from index + headerPlus (10). All three decoders below read it that
        // way.
        if (CheckFrameInx(buffer, index))
        {
          messageSize = buffer[index + 1];
          messageId = PacketV2Helper.GetMessageId(buffer, index);
          if (messageId == CommandIntProtocol.MessageId)
          {  //长度确认
            // Decodes only when the buffer holds the whole declared payload: with dLen 60, index 5
            // and header 10, up to 45 payload bytes can be read.
            if ((dLen - index - headerPlus) >= messageSize && (messageSize + CommandIntProtocol.HeaderLen) >= cSize0)
            {
              // The CRC check uses this message's CRC extra, so a frame with a matching id but the
              // wrong checksum is skipped.
              if (CheckCRC(buffer, index, CommandIntProtocol.CrcExtra))
              {
                var cipPacket = new CommandIntPacket();
                cipPacket.DecodePayload(buffer, index + headerPlus, messageSize);
                //收到 CommandInt
                this.RaiseCommandIntMessageArrive(cipPacket);
              }
            }
          }
          else if (messageId == CommandAckProtocol.MessageId)
          {
            if ((dLen - index - headerPlus) >= messageSize && (messageSize + CommandIntProtocol.HeaderLen) >= cSize0)
            {
              if (CheckCRC(buffer, index, CommandAckProtocol.CrcExtra))
              {
                // Recording the ack id feeds CheckConnect's liveness test.
                _msgIdList0.Add(CommandAckProtocol.MessageId);
                var caPacket = new CommandAckPacket();
                caPacket.DecodePayload(buffer, index + headerPlus, messageSize);
                // Open/close acks are counted only when accepted.
                if (caPacket.Command == Mav2CommonEnum.MavCmd.MavCmdCustomOcStateSwitch)
                {
                  if (caPacket.Result == Mav2CommonEnum.MavResult.MavResultAccepted)
                  {
                    _mNowOcStatus++;
                  }
                }
                else if (caPacket.Command == Mav2CommonEnum.MavCmd.MavCmdCustomJsonData)
                {
                  if (caPacket.Result == Mav2CommonEnum.MavResult.MavResultAccepted)
                  {
                    if (_mIsUpdating)
                    {
                      // Shows _mVerD, the version read from the chosen .bin file, as the result of
                      // the version query.
                      if (_mCmdStr == "find version")//查询版本
                      {
                        var resultStr = $"获取版本成功，当前版本:v{_mVerD}";

                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                          LabVersion.Text = $"v{_mVerD}";
                          this.SetTextBlock(this.TBlockStatusB, resultStr);
                        }));
                      }
                      else if (_mCmdStr == "update file")//上传文件
                      {
                        // Releases the wait loop in UpLoadData and, once batches go out, the upload
                        // thread's wait for the previous batch's ack; both poll this flag.
                        this._mUpdateSendRec = true;
                      }

                    }
                  }
                }
                //收到 CommandAck
                this.RaiseCommandAckMessageArrive(caPacket);
                // Passes a copy running from the frame start to the buffer's end, so
                // MessageRoute's handlers read the header at 0 and the payload at 10.
                MessageRoute(messageId, buffer.Skip(index).ToArray());
              }
            }
          }
          else if (messageId == TiltCameraStatusProtocol.MessageId)
          {
            if ((dLen - index - headerPlus) >= messageSize && (messageSize + CommandIntProtocol.HeaderLen) >= cSize1)
            {
              if (CheckCRC(buffer, index, TiltCameraStatusProtocol.CrcExtra))
              {
                var tcsPacket = new TiltCamerStatusPacket();
                tcsPacket.DecodePayload(buffer, index + headerPlus, messageSize);
                //收到 TiltCameraStatus
                if (!_mIsUpdating)
                {
                  _msgIdList1.Add(TiltCameraStatusProtocol.MessageId);
                  //arrStateNum 0 开盖进行中；　1　关盖进行中；　2　开盖成功；　3　关盖成功；　4　开盖失败；5　关盖失败；　arrState 
                  var senStr = "进行中...";
                  var senClr = _mDefaultColor;
                  var senStrb = "";
                  // Ongoing states set the main text with the default colour; finished or fault
                  // states set the second text in black. Unlisted values, such as 6, show "---".
                  switch (tcsPacket.ArrStateNum)
                  {
                    case 0:
                      senStr = "开盖进行中...";
                      break;
                    case 1:
                      senStr = "关盖进行中...";
                      break;
                    case 2:
                      senStrb = "开盖成功";
                      senClr = Colors.Black;
                      break;
                    case 3:
                      senStrb = "关盖成功";
                      senClr = Colors.Black;
                      break;
                    case 4:
                      senStrb = "开盖失败";
                      senClr = Colors.Black;
                      break;
                    case 5:
                      senStrb = "关盖失败";
                      senClr = Colors.Black;
                      break;
                    case 7:
                      senStrb = "OC故障";
                      senClr = Colors.Black;
                      break;
                    case 8:
                      senStrb = "拍照中";
                      senClr = Colors.Black;
                      break;
                    case 9:
                      senStrb = "拍照完成";
                      senClr = Colors.Black;
                      break;
                    case 10:
                      senStr = "归位中";
                      break;
                    case 11:
                      senStrb = "拍照次数不够，请存储卡检查是否已插上";
                      senClr = Colors.Black;
                      break;
                    case 12:
                      senStrb = "故障次数超过三次，电机已停止工作";
                      senClr = Colors.Black;
                      break;
                    case 13:
                      senStrb = "机械故障";
                      senClr = Colors.Black;
                      break;
                    default:
                      senStr = "---";
                      break;
                  }
                  //arrStateByAttitude
                  var opStr = "待开盖";
                  switch (tcsPacket.ArrStateByAttitude)
                  {
                    case 0:
                      opStr = "待开盖";
                      break;
                    case 1:
                      opStr = "正在开盖...";
                      break;
                    case 2:
                      opStr = "已开盖";
                      break;
                  }
                  //tsStateByAttitude
                  var ioStr = "仰";
                  switch (tcsPacket.TsStateByAttitude)
                  {
                    case 0:
                      ioStr = "仰";
                      break;
                    case 1:
                      ioStr = "俯";
                      break;
                  }
                  // The converted Z angle is divided by 10 before display.
                  var zStateByAttitude = DefClass.SintangleOfKailuDe(tcsPacket.ZStateByAttitude);
                  // Maps PressingState onto a fraction of 150 above a 250 base and formats it as a
                  // percentage. For example, 325 gives 75 / 150 = 0.5, shown as 50.00 once the
                  // percent sign is split off.
                  var pressing = ((double)(tcsPacket.PressingState - 250) / 150).ToString("p2").Split('%')[0];
                  // DarkDetection 1 shows white light, any other non-zero value shows black, and 0
                  // leaves out the light state.
                  if (tcsPacket.DarkDetection == 0)//为0不显示光状态
                  {
                    this.LBStatus(senStr, opStr, pressing, ioStr, (double)zStateByAttitude / 10, senClr, senStrb);
                  }
                  else
                  {
                    this.LBStatus(senStr, opStr, pressing, ioStr, (double)zStateByAttitude / 10, senClr, senStrb, tcsPacket.DarkDetection == 1 ? "白" : "黑", tcsPacket.DarkDetection == 1 ? Colors.White : Colors.Black);
                  }
                }
                // Raised for every status frame that passes the CRC check, including during an
                // upload.
                this.RaiseTiltCameraStatusMessageArrive(tcsPacket);
              }
            }
          }
          // Any other message id (a heartbeat, say) is skipped and parsing goes on.
          // Scanning resumes one byte past this frame's start, not past its end. The next
          // SearchFrame call has to skip over the payload bytes.
          frameStartIndex = index + 1;
        }
        else
        {
          // The header check failed at index, so this searches for the next start that passes it,
          // beginning one byte after frameStartIndex.
          var b1 = false;
          for (var frameStartIndexO = frameStartIndex + 1; frameStartIndexO < dLen; frameStartIndexO++)
          {
            var index1 = SearchFrame(buffer, dLen, frameStartIndexO);
            if (index1 < 0)
            {
              break;
            }
            if (CheckFrameInx(buffer, index1))
            {
              frameStartIndex = index1;
              b1 = true;
              break;
            }
          }
          // No later valid start was found, so the bytes from index to the end are kept for the
          // next chunk. With dLen 50 and index 42, 8 bytes are kept.
          if (!b1)
          {
            if (index >= 0)
            {
              _mLastRecData = new byte[dLen - index];
              Array.Copy(buffer, index, _mLastRecData, 0, dLen - index);
            }
            else
            {
              //计算剩余的字节数
              _mLastRecData = new byte[dLen - frameStartIndex];
              Array.Copy(buffer, frameStartIndex, _mLastRecData, 0, dLen - frameStartIndex);
            }
            frameStartIndex = index + 1;
            return;
          }
        }
      }
    }

    /// <summary>
    /// Decodes a status block with DefClass.GetMavStatus and shows state and mode. The signal level
    /// is added only when IsUnlNotNull is set.
    /// </summary>
    private void DataExplain(byte[] returnBytes)
    {
      var mavClass = DefClass.GetMavStatus(returnBytes);
      var ualStStr = mavClass.IsUnlNotNull ? "\t信号等级:" + DefClass.GetLinkLevel((int)mavClass.TkSt) : "\t未使用遥控接收机";
      LBStatus(mavClass.MavStateStr, mavClass.MavModeStr1 + ualStStr);
    }

    #endregion 收到数据

    #region 发送数据

    /// <summary>
    /// 发送摄影仓状态指令
    /// </summary>
    /// commands = 2001;//关闭成像端盖(成像端盖打开状态下调用成像端盖收回命令)   
    /// commands = 2002;//打开成像端盖(成像端盖收回状态下调用成像端盖打开命令)
    /// commands = 2003;//自修复(可修复:成像端盖正常打开/成像端盖正常收回)
    /// commands = 2004;//获取摄影仓系统当前状态信息
    /// commands = 2005;//摄影仓下视
    /// commands = 2006;//摄影仓回中
    /// commands = 2007;//摄影仓上视
    /// commands = 2008;//摄影仓向右
    /// commands = 2009;//摄影仓向左
    /// commands = 2010;//捕获光敏值1
    public void SendCommandMavCmdTiltCamera(int current)
    {
      //连接是否
      if (_mClient == null || !_mClient.Connected)
      {
        // Without a connection nothing is sent; the message is only shown.
        LBStatus("摄影仓系统连接失败，请检查数传连接是否正常。");
      }

      else
      {
        // Command long to system 1, component 47 with no confirmation; only the command number
        // changes between buttons.
        var clPayload = new CommandLongPayload
        {
          TargetSystem = 1,
          TargetComponent = 47,
          Confirmation = 0,
          Command = (Mav2CommonEnum.MavCmd)current
        };
        var ret = this.Send_CommandLong(clPayload);
        // A send that returns false shows the command's label from DefClass and clears the page
        // status and mode.
        var cmdType = DefClass.GetTiltCameraMavCmdType(current);
        if (!ret)
        {
          this.SetTextBlock(this.TBlockStatus, "" + cmdType);
          PageMavStatusChange("");
          PageMavModeStat("");
        }
      }
    }

    /// <summary>
    /// 发送 更新命令
    /// </summary>
    public void SendCommandUpdate()
    {
      //连接是否
      if (_mClient == null || !_mClient.Connected)
      {
        LBStatus("摄影仓系统连接失败，请检查数传连接是否正常。");
        return;
      }
      // With no file loaded nothing is sent. _mCmdStr is set before sending so the ack that comes
      // back is read as the update reply.
      if (_mUpdateDataList != null)
      {
        _mCmdStr = "update file";
        this.SetTextBlock(this.TBlockStatus, "升级命令");
        var ver = (int)(_mVerD * 100);
        // The JSON gives the payload count and version times 100. For example, 120 payloads at
        // version 2.5 give {"cmd":"update file", "size":120, "ver":250}.
        var camPayload = new JsonPayload
        {
          TargetSystem = _mSystemId,
          TargetComponent = _mComponentId,
          Command = Mav2CommonEnum.MavCmd.MavCmdCustomJsonData,
          RawJsonBytes = "{" + $"\"cmd\":\"{_mCmdStr}\", \"size\":{_mUpdateDataList.Count}, \"ver\":{ver}" + "}"
        };
        Send_JsonPayload(camPayload);
      }
    }

    /// <summary>
    /// 获得版本
    /// </summary>
    public void SendCommandGetVersion()
    {
      //连接是否
      if (_mClient == null || !_mClient.Connected)
      {
        LBStatus("摄影仓系统连接失败，请检查数传连接是否正常。");
        return;
      }
      // Set before sending so the accepted JSON ack is matched as the version reply.
      _mCmdStr = "find version";
      var camPayload = new JsonPayload
      {
        TargetSystem = 1,
        TargetComponent = 47,
        Command = Mav2CommonEnum.MavCmd.MavCmdCustomJsonData,
        RawJsonBytes = "{" + $"\"cmd\":\"{_mCmdStr}\"" + "}"
      };
      Send_JsonPayload(camPayload);
    }

    /// <summary>
    /// Encodes and sends a CommandInt packet. An encode failure, null buffer or exception all
    /// return false.
    /// </summary>
    private bool Send_CommandInt(CommandIntPayload ciPayLoad)
    {
      try
      {
        var ciPacket = new CommandIntPacket();
        var buffer = ciPacket.EncoderPayload(ciPayLoad);
        if (buffer != null)
        {
          return SendToServer(buffer);
        }
      }
      catch (Exception e)
      {
      }
      return false;
    }

    /// <summary>
    /// Same send path for code payloads used by the upload batches; exceptions are swallowed and
    /// reported as false.
    /// </summary>
    private bool Send_Code(CodePayload cPayload)
    {

      try
      {
        var ciPacket = new CodePacket();
        var buffer = ciPacket.EncoderPayload(cPayload);
        if (buffer != null)
        {
          return SendToServer(buffer);
        }
      }
      catch (Exception e)
      {
      }
      return false;
    }

    /// <summary>
    /// Only a byte array is sent, through the static client; any other object returns false without
    /// sending.
    /// </summary>
    private static bool SendToServer(object sendData)
    {
      if (sendData is byte[])
      {
        return _mClient.Send((byte[])sendData);
      }
      return false;
    }

    #endregion 发送数据

    #region 解析数据

    /// <summary>
    /// 按消息号分发数据
    /// </summary>
    /// <param name="messageId"></param>
    /// <param name="buffer"></param>
    private void MessageRoute(int messageId, byte[] buffer)
    {
      // Each branch passes a buffer that starts at the frame's first byte, matching the fixed
      // offsets used by the Deal* methods.
      if (messageId == CommandIntProtocol.MessageId)
      {
        DealCommandInt(buffer);
      }
      else if (messageId == CommandAckProtocol.MessageId)
      {
        DealCommandAck(buffer);
      }
      else if (messageId == TiltCameraStatusProtocol.MessageId)
      {
        DealTiltCameraStatus(buffer);
      }
    }

    public event CommandIntMessageAlerts CommandIntMessageArrive;

    /// <summary>
    /// 解析CommandInt数据
    /// </summary>
    /// <param name="buffer"></param>
    private void DealCommandInt(byte[] buffer)
    {
      // Payload starts at offset 10, the same frame layout DealReceived uses.
      if (buffer[CommandIntProtocol.HeaderLen] == 100)
      {
        //长度刚好
        var tcrPayload = new TiltCameraResultPacket();
        tcrPayload.DecodePayload(buffer, CommandIntProtocol.HeaderLen, 44);
      }
    }

    /// <summary>
    /// 解析CommandAck数据
    /// </summary>
    /// <param name="buffer"></param>
    private void DealCommandAck(byte[] buffer)
    {
      var caPacket = new CommandAckPacket();
      // buffer[1] is the payload length byte of the frame header.
      caPacket.DecodePayload(buffer, CommandIntProtocol.HeaderLen, buffer[1]);
      if (caPacket.Command == Mav2CommonEnum.MavCmd.MavCmdCustomJsonData)
      {
        // Runs for any JSON ack that passed the CRC check; its Result is not read on this path.
        if (_mIsUpdating)
        {
          // Every accepted ack of the upload comes here; only the first starts the thread.
          if (_mCmdStr == "update file" && (this._mUpdateThread == null || !this._mUpdateThread.IsAlive))
          {
            // Sends the file in batches of 20 payloads on a foreground thread. Window_Closing's
            // Environment.Exit is what ends it if the program's window closes mid-upload.
            this._mUpdateThread = new Thread(() =>
            {
              // Batch count is the ceiling of Count / 20. For example, 45 payloads give 45 / 20 =
              // 2 with 2.25 > 2, so 3 batches.
              var packC = 20;
              var jsdC = _mUpdateDataList.Count / packC;
              var dct = ((_mUpdateDataList.Count * 1.0) / packC);
              if (dct > jsdC)
              {
                jsdC++;
              }
              // The progress bar maximum is the batch count, set on the UI thread.
              if (this.Dispatcher.CheckAccess())
              {
                this.PrgBar.Maximum = jsdC;
              }
              else
              {
                this.Dispatcher.Invoke(() =>
                {
                  this.PrgBar.Maximum = jsdC;
                });
              }
              long readByte = 0;
              List<CodePayload> updateSendList = null;
              for (long nowIndex = 0; nowIndex < jsdC; nowIndex++)
              {
                //超时等待
                // Waits for the pod to accept the previous batch (or, first, the update command).
                var outTime = 400;
                var forTimes = 0;
                // Polls every 30 ms, up to 400 times (about 12 s), for the flag set by the next
                // accepted JSON ack.
                while (!_mUpdateSendRec)
                {
                  Thread.Sleep(30);
                  forTimes++;
                  if (forTimes > outTime)
                  {
                    this.SetTextBlock(this.TBlockStatusB, "发送失败！超时重发");
                    //超时重发
                    _mUpdateSendRec = false;
                    break;
                  }
                }
                // Once forTimes passes outTime, both the slicing here and the send below are
                // skipped for this nowIndex.
                if (forTimes <= outTime)
                {
                  _mNowSendIndex = (int)(packC * nowIndex);
                  _mUpdateSendRec = false;
                  // The slice starts at 20 × nowIndex and is cut short at the end. With 45
                  // payloads and nowIndex 2 it starts at 40 and takes 45 − 40 = 5.
                  updateSendList = _mUpdateDataList.GetRange((int)(packC * nowIndex), (int)(packC * (nowIndex + 1) > _mUpdateDataList.Count ? (_mUpdateDataList.Count - packC * nowIndex) : packC));
                }
                var totalList = new List<CodePayload>();
                for (int i = 0; i < updateSendList.Count; i++)
                {
                  // Each payload is addressed to system 1, component 47 and numbered with its
                  // absolute position in the file.
                  updateSendList[i].TargetSystem = 1;
                  updateSendList[i].TargetComponent = 47;
                  updateSendList[i].Index = _mNowSendIndex + i;
                  totalList.Add(updateSendList[i]);
                  // Progress text uses readByte, the bytes sent in earlier batches, divided by
                  // 1024 in integer arithmetic.
                  var sendStr = $"正在升级{nowIndex}/{jsdC} 总大小:{readByte / 1024}KB 位置:{updateSendList[i].Index}";
                  if (this.Dispatcher.CheckAccess())
                  {
                    this.PrgBar.Value = nowIndex;
                    TBlockStatusB.Text = sendStr;
                  }
                  else
                  {
                    this.Dispatcher.Invoke(() =>
                    {
                      this.PrgBar.Value = nowIndex;
                      TBlockStatusB.Text = sendStr;
                    });
                  }
                }
                if (totalList.Count > 0)
                {
                  if (forTimes <= outTime)
                  {
                    // The batch is packed into one code payload by CreateData and sent as a single
                    // packet. Its raw size is then added to readByte.
                    var data = CodePayload.Instance.CreateData(totalList);
                    Send_Code(data);//发送
                    readByte += data.RawDataBytes.Length;
                  }
                }
              }
              // After the last batch it leaves update mode and reports success without waiting for
              // an ack of that batch.
              _mIsUpdating = false;
              this.SetTextBlock(this.TBlockStatusB, "升级成功！ 请重启设备校正！");
              return;
            });
            this._mUpdateThread.Start();
          }
        }
      }
      else if (caPacket.Command == Mav2CommonEnum.MavCmd.MavCmdCustomCamRepair)
      {
        // Only an accepted repair ack marks success; any other result is shown after the failure
        // text.
        if (caPacket.Result == Mav2CommonEnum.MavResult.MavResultAccepted)
        {
          this.SetTextBlock(this.TBlockStatus, "自检执行成功。");
          PageMavStatusChange("成功");
          PageMavModeStat("");
        }
        else
        {
          PageMavStatusChange("");
          PageMavModeStat("");
          this.SetTextBlock(this.TBlockStatus, "自检执行失败。" + caPacket.Result);
        }
      }
    }

    #endregion 解析数据

    #region 状态 表示灯

    public event TiltCameraStatusMessageAlerts TiltCameraStatusMessageArrive;

    /// <summary>
    /// 摄影仓端盖开启/收回状态64578收到命令
    /// 摄影仓下视状态64579
    /// 摄影仓上视状态64582
    /// 摄影仓端盖开启/收回状态64584
    /// </summary>
    private int _statusCnt = 0;

    /// <summary>
    /// 解析TiltCameraStatus数据
    /// </summary>
    /// <param name="buffer"></param>
    private void DealTiltCameraStatus(byte[] buffer)
    {
      //保证发送成功，长度够
      var tcsPacket = new TiltCamerStatusPacket();
      // Uses the payload length byte at buffer[1] and the fixed 10-byte header offset.
      tcsPacket.DecodePayload(buffer, CommandIntProtocol.HeaderLen, buffer[1]);
    }

    #endregion 状态 表示灯

    #endregion 收发数据
  }
}
