using System;
using System.Windows;
using System.Windows.Controls;

using Component.Share;
using System.Windows.Threading;
using Component.UObj;
using HostShare.UAV.Usr;

namespace Calibrator
{
  /// <summary>
  /// Camera check: Snap fires a test shot; while shown, the camera's state is read once a second
  /// and its last shot (time stamp and position) shown with the number of test shots taken.
  /// </summary>
  public partial class CamCheckView : UserControl
  {
    private DispatcherTimer _mRefreshTmr;
    private readonly UObjCamState _mCamState = new UObjCamState();
    private int _mSnapCount;

    public CamCheckView()
    {
      InitializeComponent();
      BtnSnap.Content = "Snap";
      Loaded += (s, e) => Read(this);
      Unloaded += (s, e) => _mRefreshTmr?.Stop();
    }

    private void Read(UserControl ctr)
    {
      if (_mRefreshTmr == null)
      {
        _mRefreshTmr = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        _mRefreshTmr.Tick += OnRefreshTmrTick;
      }
      _mRefreshTmr.Start();
    }

    private void OnRefreshTmrTick(object sender, EventArgs e)
    {
      if (!Cmd.Enable || Cmd.Uav.IsTransacting()) return;
      var trans = Cmd.Uav.NewTransactReadUObj(new[] { _mCamState });
      trans.DoneMsg += t => Dispatcher.BeginInvoke(new Action(() =>
      {
        if (t.TransactSucc)
          TbSnap.Text = $"TS {_mCamState.Member.TS}  {_mCamState.Member.Lat * 1e-7:F7}, {_mCamState.Member.Lng * 1e-7:F7}";
      }));
      Cmd.Uav.BeginTransact(trans);
    }

    /// <summary>
    /// Wired to BtnSnap's Click in CamCheckView.xaml; renaming this method means changing that
    /// attribute too.
    /// </summary>
    private void OnBtnClick(object sender, RoutedEventArgs e)
    {
      if (!Cmd.Enable) return;
      var trans = Cmd.Uav.NewTransactCamTest();
      trans.DoneMsg += t =>
      {
        if (t.TransactSucc) Dispatcher.BeginInvoke(new Action(() => TbSnapCount.Text = $"{++_mSnapCount}"));
      };
      Cmd.Uav.BeginTransact(trans);
    }
  }
}
