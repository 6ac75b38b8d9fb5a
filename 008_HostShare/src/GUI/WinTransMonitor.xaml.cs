/*
 * Shows the progress of a file transaction in a WPF window and lets the user cancel it. Events
 * arrive either through handlers that the second constructor attaches to a transaction, or through
 * the public On* methods called with a UAV item. Each handler works on the calling thread and
 * posts its control updates through Dispatcher.BeginInvoke. The done and fail handlers detach all
 * three handlers from the current transaction.
 */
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
		/// <summary>
		/// The transaction that cancel and detaching act on; it stays null until a constructor or
		/// OnTransactStart sets it.
		/// </summary>
		private TransactBase _mTransact = null;

		/// <summary>
		/// The shared monitor: UAVUtil hands it each item's transactions through the handlers
		/// below.
		/// </summary>
		public WinTransMonitor()
		{
			InitializeComponent();
		}

		public WinTransMonitor(TransactBase transact)
		{
			InitializeComponent();

			// transact
			_mTransact = transact;
			_mTransact.StepMsg += OnStepMsg;
			_mTransact.DoneMsg += OnDoneMsg;
			_mTransact.FailMsg += OnFailMsg;
		}

		private void OnFailMsg(TransactBase sender)
		{
			// State is read before posting, so the queued trace gets the state object as read
			// here.
			TransState state = sender.State;

			// 通过Dispatcher.BeginInvoke方法来调用Action方法进行界面处理
			Dispatcher.BeginInvoke(new EventHandler((object a, EventArgs b) =>
			{
				Tracker.WriteTrace(state);
			}), DispatcherPriority.Input, null);

			// Detaching keeps later messages from this transaction off the window.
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
				// Only Success and RspErr change the label; any other status keeps the old label
				// text, but the trace and hide still run.
				if (code == Status.Success)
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
				else if (code == Status.RspErr)
				{
					LabInfo.Content = $"  Transacting Exception with code: {code}!";
				}
				Tracker.WriteTrace(state);

				// Hidden, not closed: the shared monitor is shown again for the next transaction.
				Hide();
			}), DispatcherPriority.Input, null);

			_mTransact.StepMsg -= OnStepMsg;
			_mTransact.DoneMsg -= OnDoneMsg;
			_mTransact.FailMsg -= OnFailMsg;
		}

		private void OnStepMsg(TransactBase sender)
		{
			// Cost is taken as seconds, so 75 prints as 00:01:15; Percent is a fraction, so 0.425
			// prints as 42.50%.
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
					// Receiving reports MarkBytes as the total instead of Bytes.
					text = $"({sender.State.Event}) Receiving: {percent:0.00}% = {sender.State.SendBytes}/{sender.State.MarkBytes} bytes, {sender.State.Speed:0.00}kB/s, cost {timespan:hh\\:mm\\:ss}";
				}
			}

			// 通过Dispatcher.BeginInvoke方法来调用Action方法进行界面处理
			Dispatcher.BeginInvoke(new EventHandler((object a, EventArgs b) =>
			{
				// Unlike text, this reads sender.State when the dispatcher runs it, and the bar
				// gets the unscaled fraction.
				LabInfo.Content = $"  {sender.State.Type}";
				PrgBar.Value = sender.State.Percent; 
				TextInfo.Text = text;
			}), DispatcherPriority.Input, null);
		}

		public void OnTransactStart(UAVItem sender, TransactBase trans)
		{
			_mTransact = trans;
			Dispatcher.BeginInvoke(new Action(Show));
		}

		public void OnTransactful(UAVItem sender, TransactBase trans)
		{
			OnStepMsg(trans);
		}

		public void OnTransactEnd(UAVItem sender, TransactBase trans)
		{
			// Routing through OnDoneMsg also detaches the handlers from _mTransact.
			OnDoneMsg(trans);
		}

		public void OnTMUsrTlmSend(UAVItem sender, FCUsrTlmData data)
		{
			// BitConverter.ToString prints dash-separated hex, e.g. bytes 0x1A,0x2B as "1A-2B".
			Dispatcher.BeginInvoke(new Action(() => TextInfo.Text = $"UsrTlm send: {BitConverter.ToString(data.Data)}"));
		}

		public void OnTMUsrTlmRecv(UAVItem sender, FCUsrTlmData data)
		{
			Dispatcher.BeginInvoke(new Action(() => TextInfo.Text = $"UsrTlm recv {data.Time:HH:mm:ss}: {BitConverter.ToString(data.Data)}"));
		}

		private void BtnCancel_Click(object sender, RoutedEventArgs e)
		{
			// Does nothing while no transaction is set.
			_mTransact?.Cancel();
		}
	}
}
