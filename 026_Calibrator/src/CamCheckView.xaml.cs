using System;
using System.Windows;
using System.Windows.Controls;

using Component.Share;
using System.Windows.Threading;

namespace Calibrator
{
  public partial class CamCheckView : UserControl
  {
    private DispatcherTimer _mRefreshTmr;

    public CamCheckView()
    {
      InitializeComponent();
    }

    private void Read(UserControl ctr)
    {
    }

    private void OnRefreshTmrTick(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Wired to BtnSnap's Click in CamCheckView.xaml; renaming this method means changing that
    /// attribute too.
    /// </summary>
    private void OnBtnClick(object sender, RoutedEventArgs e)
    {
    }
  }
}
