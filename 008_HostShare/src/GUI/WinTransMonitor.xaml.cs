using System;
using System.Windows;								// Window
using System.Windows.Controls;
using System.Windows.Threading;               // Dispatcher是属于多线程时控制界面显示用的

using Component.UAV;
using NLog;

namespace HostShare.GUI
{
	public partial class WinTransMonitor : Window
	{
		private readonly TransactBase _mTransact = null;

		/// <summary>
		/// transact must be non-null; handlers attach here, before the window is shown.
		/// </summary>
		public WinTransMonitor(TransactBase transact)
		{
			InitializeComponent();

			// transact
			_mTransact = transact;
			_mTransact.StepMsg += OnStepMsg;
			_mTransact.DoneMsg += OnDoneMsg;
			_mTransact.FailMsg += OnFailMsg;
		}

		/// <summary>
		/// These handlers can run off the UI thread, so all control access goes through the
		/// Dispatcher.
		/// </summary>
		private void OnFailMsg(TransactBase sender)
		{
			TransState state = sender.State;

			// 通过Dispatcher.BeginInvoke方法来调用Action方法进行界面处理
			Dispatcher.BeginInvoke(new EventHandler((object a, EventArgs b) =>
			{
				Tracker.WriteTrace(state);
			}), DispatcherPriority.Input, null);

			_mTransact.StepMsg -= OnStepMsg;
			_mTransact.DoneMsg -= OnDoneMsg;
			_mTransact.FailMsg -= OnFailMsg;
		}

		private void OnDoneMsg(TransactBase sender)
		{
			TransState state = sender.State;

			// 通过Dispatcher.BeginInvoke方法来调用Action方法进行界面处理
			Dispatcher.BeginInvoke(new EventHandler((object a, EventArgs b) =>
			{
				Status code = state.State;
				if (code == Status.SUCCESS)
				{
					if (state.Type == TransType.SEND)
					{
						LabInfo.Content = $"  Sending is finished!";
					}
					else
					{
						LabInfo.Content = $"  Receiving is finished!";
					}
				}
				else if (code == Status.EXCEPTION)
				{
					LabInfo.Content = $"  Transacting Exception with code: {code}!";
				}
				Tracker.WriteTrace(state);

				// Setting DialogResult closes the window, but it only works when the window was
				// opened with ShowDialog; otherwise WPF throws.
				this.DialogResult = false;				// 会自动Close窗体
			}), DispatcherPriority.Input, null);

			// Unsubscribes after the final message, so later events from the transact no longer
			// reach this window.
			_mTransact.StepMsg -= OnStepMsg;
			_mTransact.DoneMsg -= OnDoneMsg;
			_mTransact.FailMsg -= OnFailMsg;
		}

		private void OnStepMsg(TransactBase sender)
		{
			TimeSpan timespan = TimeSpan.FromSeconds(sender.State.Cost);
			double percent = sender.State.Percent * 100.0;
			string text = null;

			if (sender.State.Event == TransEvent.READY || sender.State.Event == TransEvent.END)
			{
				text = $"Status: {sender.State.Event}";
			}
			else
			{
				if (sender.State.Type == TransType.SEND)
				{
					text = $"({sender.State.Event}) Sending: {percent:0.00}% = {sender.State.SendBytes}/{sender.State.Bytes} bytes, {sender.State.Speed:0.00}kB/s, cost {timespan:hh\\:mm\\:ss}";
				}
				else
				{
					text = $"({sender.State.Event}) Receiving: {percent:0.00}% = {sender.State.SendBytes}/{sender.State.MarkBytes} bytes, {sender.State.Speed:0.00}kB/s, cost {timespan:hh\\:mm\\:ss}";
				}
			}

			// 通过Dispatcher.BeginInvoke方法来调用Action方法进行界面处理
			Dispatcher.BeginInvoke(new EventHandler((object a, EventArgs b) =>
			{
				LabInfo.Content = $"  {sender.State.Type}";
				// The bar's range is 0..1, so Percent is used raw; the text scales it, e.g. 0.256
				// shows as "25.60%".
				PrgBar.Value = sender.State.Percent; 
				TextInfo.Text = text;
			}), DispatcherPriority.Input, null);
		}

		private void BtnCancel_Click(object sender, RoutedEventArgs e)
		{
			_mTransact.Cancel();
		}
	}
}
