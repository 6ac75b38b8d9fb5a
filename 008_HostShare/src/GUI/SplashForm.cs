/*
 * Shows a splash window on its own STA thread, whose ShowDialog runs a separate message loop so
 * the window stays responsive while the caller keeps working. ShowForm starts that thread and
 * blocks until the instance exists. CloseForm and ShowMsg reach the window only by posting to its
 * Dispatcher.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;

#nullable disable
namespace HostShare.GUI
{
  public partial class SplashForm : Window
  {
    private static SplashForm _instance;
    /// <summary>
    /// Auto-reset, so each WaitOne in ShowForm consumes exactly one Set from the thread it started.
    /// </summary>
    private static readonly AutoResetEvent _created = new AutoResetEvent(false);

    [MethodImpl(MethodImplOptions.NoInlining)]
    public SplashForm() => this.InitializeComponent();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ShowForm()
    {
      if (SplashForm._instance != null)
        return;
      Thread thread = new Thread(SplashForm.DoThreadWork);
      // WPF windows require a single-threaded apartment thread.
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
      // Waiting here guarantees _instance is assigned before returning, so a CloseForm or ShowMsg
      // right after ShowForm is not skipped.
      SplashForm._created.WaitOne();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void DoThreadWork()
    {
      SplashForm._instance = new SplashForm();
      SplashForm._created.Set();
      SplashForm._instance.ShowDialog();
      // Reached only after the window closes, letting a later ShowForm create a new splash.
      SplashForm._instance = null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void CloseForm()
    {
      SplashForm form = SplashForm._instance;
      if (form == null)
        return;
      // BeginInvoke returns at once; the instance is re-read on the window's thread because it may
      // already be gone when the call runs.
      form.Dispatcher.BeginInvoke(new Action(() => SplashForm._instance?.Close()));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ShowMsg(string msg)
    {
      SplashForm form = SplashForm._instance;
      if (form == null)
        return;
      form.Dispatcher.BeginInvoke(new Action(() =>
      {
        if (SplashForm._instance != null)
          SplashForm._instance.EdtInfo.Text = msg;
      }));
    }
  }
}
