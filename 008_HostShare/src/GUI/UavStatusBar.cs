/*
 * Status strip of eleven labelled cells that a one-second timer refreshes from the shared
 * AppDef.Table state: link, radio, GPS, battery, temperature, flight mode, climb rate, lock,
 * take-off, camera and PC power. Each Show method formats one value and passes it to SetItemInfo
 * with a level that picks the cell background. A ten-second timer speaks queued warnings, and
 * double-clicking any cell speaks the current drone battery summary synchronously.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Component.UObj;
using Component.MissionNS;
using Component.TPLinkNS;
using HostShare.MissionNS;
using HostShare.TPLinkNS;
using HostShare.Utility;
using Component.UAVNS;

#nullable disable
namespace HostShare.GUI
{
  public partial class UavStatusBar : UserControl
  {
    /// <summary>
    /// Cells in grid-child order; list index equals the InfoIndex slot used by each Show method.
    /// </summary>
    private readonly List<ImgLabel> _mCtrlItems;
    private readonly DispatcherTimer _mSpeechTmr;
    /// <summary>
    /// Alternates 0 and 1 to pick which of the two warning texts is spoken next.
    /// </summary>
    private int _mSpeechIndex;
    /// <summary>
    /// Background of the first cell at construction, used for level 0.
    /// </summary>
    private readonly Brush _mDefBrush;
    /// <summary>
    /// Time the link was first seen open; default(DateTime) means not yet recorded.
    /// </summary>
    private DateTime _mCnntTime;
    private TimeSpan _mCnntSpan;
    /// <summary>
    /// Counts 0 to 9 on each refresh tick; drives the PC power cell.
    /// </summary>
    private int _mSpPowerCount;
    private readonly Brush _mErrorBrush;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public UavStatusBar()
    {
      this.InitializeComponent();
      // Grid children 0 to 10 must all be ImgLabel in this order; a non-ImgLabel child becomes
      // null and the handler hookup below throws.
      this._mCtrlItems = new List<ImgLabel>()
      {
        this.MainGrid.Children[0] as ImgLabel,
        this.MainGrid.Children[1] as ImgLabel,
        this.MainGrid.Children[2] as ImgLabel,
        this.MainGrid.Children[3] as ImgLabel,
        this.MainGrid.Children[4] as ImgLabel,
        this.MainGrid.Children[5] as ImgLabel,
        this.MainGrid.Children[6] as ImgLabel,
        this.MainGrid.Children[7] as ImgLabel,
        this.MainGrid.Children[8] as ImgLabel,
        this.MainGrid.Children[9] as ImgLabel,
        this.MainGrid.Children[10] as ImgLabel
      };
      foreach (ImgLabel ctrlItem in this._mCtrlItems)
        ctrlItem.MouseDoubleClick += new MouseButtonEventHandler(this.OnItemDoubleClick);
      this._mDefBrush = this._mCtrlItems[0].Background;
      this._mErrorBrush = (Brush) new SolidColorBrush(Color.FromArgb(byte.MaxValue, byte.MaxValue, (byte) 0, (byte) 0));
      // Render priority makes the refresh ticks run ahead of lower-priority dispatcher work.
      DispatcherTimer dispatcherTimer = new DispatcherTimer(DispatcherPriority.Render);
      dispatcherTimer.Interval = TimeSpan.FromSeconds(1.0);
      dispatcherTimer.Tick += new EventHandler(this.OnRefreshTmrTick);
      dispatcherTimer.Start();
      this._mSpeechTmr = new DispatcherTimer();
      this._mSpeechTmr.Interval = TimeSpan.FromSeconds(10.0);
      this._mSpeechTmr.Tick += new EventHandler(this.OnSpeechTmrTick);
      this._mSpeechTmr.Start();
      // Subscribes a static handler, so the subscription does not keep this control alive.
      AppDef.OnPropertyChanged += new AppDef.PropertyChangedEventHandler(UavStatusBar.OnPropertyChanged);
      LogNS.NLogger("UavStatusBar", "类启动完成");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnSpeechTmrTick(object sender, EventArgs e)
    {
      AppDef table = AppDef.Table;
      if (table.WarningCounter <= 0)
        return;
      // Keeps the warning slot within the three entries of WarningMsgs; this method never advances
      // it.
      table.WarningIndex %= 3;
      int mWarningIndex = table.WarningIndex;
      this._mSpeechIndex %= 2;
      if (!AppDef.Table.SpeechFlag || table.WarningMsgs[mWarningIndex][this._mSpeechIndex] == null)
        return;
      // Entry 2 holds a prefix spoken before the selected entry 0 or 1, joined by a colon.
      string warningMsg = table.WarningMsgs[mWarningIndex][2];
      if (!string.IsNullOrEmpty(warningMsg))
      {
        SpeechSynthesizer speechSynthesizer = new SpeechSynthesizer();
        speechSynthesizer.SpeakAsync(warningMsg + ":" + table.WarningMsgs[mWarningIndex][this._mSpeechIndex]);
      }
      // Advanced only after a speakable message, so the next tick speaks the other entry.
      ++this._mSpeechIndex;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnItemDoubleClick(object sender, MouseButtonEventArgs e)
    {
      AppDef table = AppDef.Table;
      PromptBuilder promptBuilder = new PromptBuilder();
      SpeechSynthesizer speechSynthesizer = new SpeechSynthesizer();
      speechSynthesizer.Volume = 100;
      speechSynthesizer.Rate = 1;
      // Only the two known drone types produce text; any other type speaks an empty prompt.
      UAVTYPE uavtype = table.GetUavType();
      string str1;
      switch (uavtype)
      {
        case UAVTYPE.DaJiang:
          string str2 = string.Format("大疆[{0}]号 电量为 ", table.CurUavSn) + table.BatteryLevelValue.GetValueOrDefault().ToString("0.0") + "% ";
          // Above 47 or below 10 degrees switches the wording to too high or too low; the spoken
          // figure comes from BatteryTemperature.
          if (table.Temperature > 47.0)
          {
            str1 = str2 + ("温度过高:" + table.BatteryTemperature.ToString("0.0") + "摄氏度");
            break;
          }
          if (table.Temperature < 10.0)
          {
            str1 = str2 + ("温度过低:" + table.BatteryTemperature.ToString("0.0") + "摄氏度");
            break;
          }
          str1 = str2 + ("温度:" + table.BatteryTemperature.ToString("0.0") + "摄氏度");
          break;
        case UAVTYPE.YunZhou:
          // Scales the fraction to a percentage, so 0.823 is spoken as 82.3%.
          str1 = "云州[" + table.CurUavSn.ToString() + "]号 电量为 " + (table.DaJiangBatteryPercent * 100.0).ToString("0.0") + "%";
          break;
        default:
          str1 = "";
          break;
      }
      if (!string.IsNullOrEmpty(str1))
        promptBuilder.AppendText(str1);
      // Speak is synchronous, blocking the UI thread until speech ends.
      speechSynthesizer.Speak(promptBuilder);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnRefreshTmrTick(object sender, EventArgs e)
    {
      AppDef table = AppDef.Table;
      // With ten one-second ticks, the counter cycles 0 to 9 every ten seconds.
      ++this._mSpPowerCount;
      if (this._mSpPowerCount >= 10)
        this._mSpPowerCount = 0;
      // Any exception from a Show method is swallowed and stops that tick's remaining updates.
      try
      {
        this.ShowPCPower();
        this.ShowCnntState();
        this.ShowTemperature();
        this.ShowRSSI();
        // Without drone state only the link, radio, temperature and PC power cells update; the
        // rest keep their last text.
        if (table.GetUavState() == null)
          return;
        this.ShowGPS();
        this.ShowClimbRate();
        this.ShowFlightMode();
        this.ShowCamCnt();
        this.ShowBattery();
        this.ShowActLock();
        this.ShowOffGnd();
      }
      catch (Exception)
      {
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private Brush GetMsgBackgroundBrush(int level)
    {
      // Level 0 gives the default background, -1 the opaque red built in the constructor, any
      // other level Brushes.Red.
      if (level == 0)
        return this._mDefBrush;
      return level == -1 ? this._mErrorBrush : Brushes.Red;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetItemInfo(int idx, string info, int level = 0)
    {
      // Text and background change together, so a new level with unchanged text leaves the old
      // colour.
      if (this._mCtrlItems[idx].Text == info)
        return;
      this._mCtrlItems[idx].Text = info;
      this._mCtrlItems[idx].Background = this.GetMsgBackgroundBrush(level);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowActLock()
    {
      byte curUavSn = AppDef.Table.CurUavSn;
      AppDef.UavState uavState = AppDef.Table.GetUavState(curUavSn);
      bool? nullable = uavState.IsActLocked;
      // An unknown lock state leaves the cell as it was.
      if (!nullable.HasValue)
        return;
      nullable = uavState.IsActLocked;
      // A true IsActLocked shows the first text with level -1; false shows the second with level
      // 0.
      int num = nullable.Value ? -1 : 0;
      string info = nullable.Value ? "解锁状态:未锁定" : "解锁状态:已锁定";
      this.SetItemInfo(7, info, num);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowBattery()
    {
      AppDef table = AppDef.Table;
      if (!table.BatteryLevelValue.HasValue)
        return;
      double batteryLevel = table.BatteryLevelValue.Value;
      double num = 0.0;
      // At or below 35% num is positive, giving level 1; above 35% num stays 0, the default
      // background. For example 30% gives 25 + 0.25 × 5 / 10 = 25.125, so level 1.
      if (batteryLevel <= 35.0)
      {
        if (batteryLevel >= 25.0)
          num = 25.0 + 0.25 * (batteryLevel - 25.0) / (35.0 - 25.0);
        else if (batteryLevel >= 20.0)
          num = 0.25 + 0.25 * (batteryLevel - 20.0) / (25.0 - 20.0);
        else if (batteryLevel >= 15.0)
          num = 0.5 + 0.25 * (batteryLevel - 15.0) / (20.0 - 15.0);
        else
          num = batteryLevel > 0.0 ? 0.75 + 0.25 * batteryLevel / 15.0 : 1.0;
      }
      this.SetItemInfo(3, "电量:" + batteryLevel.ToString("0.0") + "%", num < 0.0 ? -1 : (num > 0.0 ? 1 : 0));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowClimbRate()
    {
      AppDef.UavState uavState = AppDef.Table.GetUavState();
      this.SetItemInfo(6, "升降速度:" + uavState.ClimbRate.ToString("0.0") + "m/s", 0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowCnntState()
    {
      string info = "连接状态:未连接";
      AppDef table = AppDef.Table;
      var mConnection = table.mConnection;
      // Channel 17 being open is what counts as connected here.
      if (mConnection.IsChannelOpen((byte) 17))
      {
        Component.TPLinkNS.LinkDef.RemoteBit bit = table.mBaseInfo.GetRemoteBit(table.CurUavSn);
        bool wifiLow = (bit & Component.TPLinkNS.LinkDef.RemoteBit.WifiLow) != 0;
        info = wifiLow ? "连接状态:无线信号弱" : "连接状态:已连接";
        // Records the first tick seen connected; the elapsed time below counts from it.
        if (this._mCnntTime == new DateTime())
          this._mCnntTime = DateTime.Now;
        this._mCnntSpan = DateTime.Now - this._mCnntTime;
        info += "\n";
        string commMode = mConnection.GetCommMode();
        // Known mode codes append a label; any other code appends nothing.
        if (commMode == "FEC2P0P0")
          info += "点对多点";
        else if (commMode == "FEC1P0P1")
          info += "灾备中继";
        else if (commMode == "RTCM")
          info += "单机";
        info += " 通讯时间 ";
        info += this._mCnntTime.ToString("HH:mm:ss");
        info += "【";
        // Hours, minutes and seconds of the span; 3725 seconds gives 01:02:05.
        info += ((int) Math.Floor(this._mCnntSpan.TotalSeconds / 3600.0)).ToString("00");
        info += ":";
        info += (Math.Floor(this._mCnntSpan.TotalSeconds / 60.0) % 60.0).ToString("00");
        info += ":";
        info += (Math.Floor(this._mCnntSpan.TotalSeconds) % 60.0).ToString("00");
        info += "】";
        // A weak-signal bit gives level 1, otherwise the default background.
        this.SetItemInfo(0, info, wifiLow ? 1 : 0);
      }
      else
      {
        this.SetItemInfo(0, info, 0);
        // Resetting makes the next connection restart the timer from zero.
        this._mCnntTime = new DateTime();
        this._mCnntSpan = TimeSpan.FromSeconds(0.0);
      }
      // Reassigned on every tick to all cells.
      foreach (ImgLabel ctrlItem in this._mCtrlItems)
        ctrlItem.ContextMenu = OTHER.CtxUav;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowFlightMode()
    {
      AppDef.UavState uavState = AppDef.Table.GetUavState();
      bool? flying = uavState.Flying;
      if (!flying.HasValue)
        return;
      byte? mode = uavState.FlightMode;
      // Returns when the flying flag is unknown, or the drone is not flying and has no mode.
      if (!flying.GetValueOrDefault() && !mode.HasValue)
        return;
      // The title depends on drone type but is used only on the lookup path.
      string title = AppDef.Table.GetUavType() == UAVTYPE.DaJiang ? "手动飞控:" : "飞行状态:";
      List<AppDef.AttrInfo> attrInfoList = AppDef.Table.mUavInfo.GetFlightModeInfo(AppDef.Table.CurUavSn);
      // Uses the looked-up text and level only when the list has three entries and the first key
      // is 0; otherwise shows the raw mode in hex with level 1.
      if (attrInfoList.Count == 3 && attrInfoList[0].first == 0UL)
        this.SetItemInfo(5, title + attrInfoList[1].second, attrInfoList[1].level);
      else
        this.SetItemInfo(5, "飞行状态:" + string.Format("{0:X}", mode), 1);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowGPS()
    {
      AppDef table = AppDef.Table;
      // Indoor positioning replaces the satellite count with the location mode.
      if (table.GetUavState().IndoorPositioned)
      {
        this.SetItemInfo(2, string.Format("卫星数:室内定位({0})", (object) table.mUavInfo.UavParam.mLocationModeOrigin), 0);
        return;
      }
      Component.UObj.GPS gps = table.mUavInfo.RawGPS;
      if (gps == null)
        return;
      string info;
      // With base satellites: both counts when the drone also has satellites, base count only
      // otherwise; without them the plain drone count.
      if (gps.BaseSatelliteCount > 0 && gps.SatelliteCount > 0)
        info = "卫星数:RTK[" + gps.SatelliteCount.ToString() + "/" + gps.BaseSatelliteCount.ToString() + "]";
      else if (gps.BaseSatelliteCount > 0)
        info = "卫星数:RTK[基站/" + gps.BaseSatelliteCount.ToString() + "]";
      else
        info = "卫星数:" + gps.SatelliteCount.ToString();
      this.SetItemInfo(2, info, 0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowCamCnt()
    {
      if (AppDef.Table.GetUavType() == UAVTYPE.DaJiang)
      {
        bool? nullable = AppDef.Table.CameraState.mIsMounted;
        if (!nullable.HasValue)
          return;
        nullable = AppDef.Table.CameraState.mIsMounted;
        if (!nullable.Value)
          this.SetItemInfo(9, "相机:未安装", -1);
        else
          this.SetItemInfo(9, "相机:已安装", 0);
      }
      else
      {
        bool? nullable = AppDef.Table.CameraState.IsCNTConnected;
        if (!nullable.HasValue)
          return;
        nullable = AppDef.Table.CameraState.IsCNTConnected;
        if (nullable.Value)
          this.SetItemInfo(9, "相机:已连接", 0);
        else
          this.SetItemInfo(9, "相机:通讯异常", -1);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowOffGnd()
    {
      AppDef.UavState uavState = AppDef.Table.GetUavState();
      // Missing altitude shows as 0.00m.
      double altitude = uavState.BarometricAltitude.GetValueOrDefault();
      string format = uavState.OnGnd ? "未起飞:{0:0.00}m" : "已起飞:{0:0.00}m";
      byte? flightMode = uavState.FlightMode;
      // Bit 0x80 of the mode marks manual; a missing mode shows automatic.
      string str2 = flightMode.HasValue && ((int) flightMode.Value & 128) != 0 ? "(手动)" : "(自动)";
      string info = string.Format(format, altitude) + str2;
      this.SetItemInfo(8, info, 0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowTemperature()
    {
      AppDef table = AppDef.Table;
      double temperature = table.mHandleInfo.InnerTemperature;
      // NaN means no reading; the cell keeps its last text.
      if (double.IsNaN(temperature))
        return;
      // Above 45 degrees uses level -1, below 10 level 1.
      if (temperature > 45.0)
        this.SetItemInfo(4, "温度:过高(" + temperature.ToString("0.0") + "℃)", -1);
      else if (temperature < 10.0)
        this.SetItemInfo(4, "温度:过低(" + temperature.ToString("0.0") + "℃)", 1);
      else
        this.SetItemInfo(4, "温度:" + temperature.ToString("0.0") + "℃", 0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowRSSI()
    {
      AppDef table = AppDef.Table;
      Component.TPLinkNS.LinkDef.RemoteBit bit = table.mBaseInfo.GetRemoteBit(table.CurUavSn);
      DeviceInfo rawRemote = table.mBaseInfo.RawRemote;
      Component.TPLinkNS.LinkDef.RemoteState remoteState = table.mBaseInfo.RemoteState;
      // A nonzero RTK station error gives level 1.
      this.SetItemInfo(1, AppDef.GetLocString(table.mBaseInfo.RtkStationError(), table.mBaseInfo.RtkStationLevel(), table.mBaseInfo.TransmitLevel(), table.mBaseInfo.Frequency(), table.mBaseInfo.Lincense(), rawRemote.SerialNumber, table.ConnectionTime.ToString("MM-dd HH:mm:ss"), bit, remoteState.SelfCheck), table.mBaseInfo.RtkStationError() != 0 ? 1 : 0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShowPCPower()
    {
      // While the counter is below (cell width - 30) / 5 the cell shows "#" and the counter × 5,
      // otherwise the PC battery. With width 55 the threshold is 5: counts 0–4 show #0 to #20,
      // counts 5–9 show the battery.
      if ((double) this._mSpPowerCount < ((double) this._mCtrlItems[10].ActualWidth - 30.0) / 5.0)
        this._mCtrlItems[10].Text = "#" + ((double) this._mSpPowerCount * 5.0).ToString("0");
      else
        this._mCtrlItems[10].Text = "电量:" + AppDef.Table.SystemStatus.BatteryChargePercent.ToString("0.0") + "%";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void OnPropertyChanged(object name) => AppDef.Table.mUavStatus = (UavStatusBar) null;

    /// <summary>
    /// Names the cell slots that the Show methods pass as literal indices to SetItemInfo.
    /// </summary>
    private enum InfoIndex
    {
      Cnnt = 0,
      RSSI = 1,
      GPS = 2,
      Battery = 3,
      Temp = 4,
      FlightMode = 5,
      ClimeRate = 6,
      ActLock = 7,
      OffGnd = 8,
      CamCnt = 9,
      PCPower = 10,
    }
  }
}
