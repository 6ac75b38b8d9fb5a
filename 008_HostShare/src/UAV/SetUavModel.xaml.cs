/*
 * Lets the user pick a simulator aircraft model and writes it on a worker thread. A click maps the
 * combo index to a UAVTYPE and starts RunTransact, which runs a TransactUavMode wired to
 * OnWriteHandle inside a dispatcher loop. OnWriteHandle applies the type, adds a device for two of
 * the models, reports the result and ends that loop.
 */
using Component.TPLinkNS;
using Component.UAV;
using Component.UObj;
using MahApps.Metro.Controls;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace HostShare.UAV
{
    /// <summary>
    /// SetUavModel.xaml 的交互逻辑
    /// </summary>
    public partial class SetUavModel : MetroWindow
	{
		private UAVTYPE _mCurUavType;

        private bool _mShowDialog;

        private string _mDevId;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SetUavModel(UAVTYPE curUavType, bool showDialog = false)
        {
            _mCurUavType = curUavType;
            _mShowDialog = showDialog;
            InitializeComponent();
            Loaded += OnLoaded;
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_mShowDialog)
            {
                CbxModel.Visibility = Visibility.Collapsed;
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnBtnClick(object sender, RoutedEventArgs e)
        {
			int selectedIndex = CbxModel.SelectedIndex;
			if (selectedIndex == -1)
			{
				MetroMessageBox.Show("请选择一个机型", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
			}
			else
			{
				// Combo box items must sit in this order; an index above 3 has no entry, and the
				// lookup throws KeyNotFoundException.
				Dictionary<int, UAVTYPE> map = new Dictionary<int, UAVTYPE>
				{
					{
						0,
						UAVTYPE.CSR926
					},
					{
						1,
						UAVTYPE.JJZZ1202
					},
					{
						2,
						UAVTYPE.JJZZ1203
					},
					{
						3,
						UAVTYPE.JJZZ1204
					}
				};
				_mCurUavType = map[selectedIndex];
				// Being a background thread, it won't keep the process alive once the windows
				// close.
				new Thread(RunTransact)
				{
					IsBackground = true,
					Priority = ThreadPriority.AboveNormal
				}.Start();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnWriteHandle(TransactBase sender)
        {
            if (!(sender is TransactUavMode transact))
            {
                return;
            }
            transact.SelectUav(_mCurUavType);
            // The combo box belongs to the UI thread, so its index is read through
            // Dispatcher.Invoke.
            int modelIndex = Dispatcher.Invoke(() => CbxModel.SelectedIndex);
            // Only the third and fourth models also get a device: for example, index 2 selects
            // JJZZ1203 and calls SetUAVDev(new TpDev(2)).
            if (Array.IndexOf(new int[2] { 2, 3 }, modelIndex) >= 0)
            {
                transact.SetUAVDev(new TpDev(modelIndex));
            }
            if (transact.GetResult == Status.Success)
            {
                if (MetroMessageBox.Show("写模拟器信息成功, 是否立即重新启动模拟器?", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk).Equals(MessageBoxResult.OK))
                {
                    Dispatcher.Invoke(delegate
                    {
                        MetroWindowHandle.OnClosing(this, default(CancelEventArgs));
                    });
                }
            }
            else
            {
                MetroMessageBox.Show("写模拟器信息失败", "提示", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            ShutdownTransact();
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShutdownTransact()
		{
			// Shuts down the calling thread's dispatcher, which ends the Dispatcher.Run loop in
			// RunTransact when this runs on that worker thread.
			Dispatcher.CurrentDispatcher.InvokeShutdown();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RunTransact()
		{
			Thread.CurrentThread.IsBackground = true;
			Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;
			TransactUavMode transactUavMode = new TransactUavMode(_mCurUavType);
			transactUavMode.WriteHandle += OnWriteHandle;
			transactUavMode.Start();
			// Pumps messages on this worker thread until ShutdownTransact stops it, keeping the
			// thread alive while the transaction reports back.
			System.Windows.Threading.Dispatcher.Run();
		}
	}
}
