using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Calibrator.Common;
using Component.UObj;
using HostShare.UAV;
using HostShare.UAV.Usr;
using MahApps.Metro.Controls;

namespace Calibrator
{
  /// <summary>
  /// The calibration window for the host's current aircraft: the board's live values (Status),
  /// the board line (Operation) and the battery, ESC/motor, servo, magnetometer and camera views.
  /// </summary>
  public partial class MainWindow : MetroWindow
  {
    private readonly MagCalibAlg _mMagAlg = new MagCalibAlg { Data = new List<float[]>() };
    private readonly UObjMag _mMag = new UObjMag(0);
    private readonly DispatcherTimer _mMagTmr = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };

    public MainWindow()
    {
      Cmd.Uav = UAVAdmin.CurUav;
      InitializeComponent();
      State.Text = Cmd.Uav?.Name;
      CboProduct.ItemsSource = Enum.GetValues(typeof(ProductType));
      CboProduct.SelectedItem = ConfigPath.Config.Product;

      // The servo view finds its objects in the "maplist" of the groups its Tag holds.
      var ctr = new UserControl();
      NameScope.SetNameScope(ctr, new NameScope());
      var map = new Transferred(Cmd.Uav?.UObjAdmin.Objs.OfType<UObjServoSetting>() ?? Enumerable.Empty<UObjServoSetting>());
      var read = new GroupBox { Content = map };
      var calibrate = new GroupBox();
      ctr.Content = new StackPanel { Children = { read, calibrate } };
      ctr.RegisterName("A_Read", read);
      ctr.RegisterName("A_Calibrate", calibrate);
      ctr.RegisterName("maplist", map);
      RudView.Tag = ctr;

      _mMagTmr.Tick += OnMagTmrTick;
      Closed += (s, e) => _mMagTmr.Stop();
    }

    private void OnProductChanged(object sender, SelectionChangedEventArgs e)
    {
      ConfigPath.Config.Product = (ProductType)CboProduct.SelectedItem;
      ConfigPath.Save(new { Product = ConfigPath.Config.Product.ToString() });
    }

    private void OnMagCollectClick(object sender, RoutedEventArgs e)
    {
      if (BtnMagCollect.IsChecked != true)
      {
        _mMagTmr.Stop();
        return;
      }
      _mMagAlg.Data.Clear();
      _mMagTmr.Start();
    }

    /// <summary>
    /// Reads the magnetometer while collecting; each reading is one point of the fit.
    /// </summary>
    private void OnMagTmrTick(object sender, EventArgs e)
    {
      if (!Cmd.Enable || Cmd.Uav.IsTransacting()) return;
      var trans = Cmd.Uav.NewTransactReadUObj(new[] { _mMag });
      trans.DoneMsg += t => Dispatcher.BeginInvoke(new Action(() =>
      {
        if (!t.TransactSucc || !_mMagTmr.IsEnabled) return;
        _mMagAlg.Data.Add(new[] { _mMag.Member.RawX, _mMag.Member.RawY, _mMag.Member.RawZ });
        TextMag.Text = $"{_mMagAlg.Data.Count}";
      }));
      Cmd.Uav.BeginTransact(trans);
    }

    /// <summary>
    /// Fits the collected points and writes the calibration to the aircraft.
    /// </summary>
    private void OnMagCalibClick(object sender, RoutedEventArgs e)
    {
      _mMagTmr.Stop();
      BtnMagCollect.IsChecked = false;
      var result = _mMagAlg.Run() ? _mMagAlg.GetResult() : null;
      TextMag.Text = result?.ToString() ?? "数据不足.";
      if (result == null || !Cmd.Enable) return;
      var trans = Cmd.Uav.NewTransactWriteUObj(new[] { result }, true);
      trans.DoneMsg += t =>
      {
        var status = t.CurStatus;
        Dispatcher.BeginInvoke(new Action(() => TextMag.Text += Environment.NewLine + status));
      };
      Cmd.Uav.BeginTransact(trans);
    }
  }
}
