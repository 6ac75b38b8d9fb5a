namespace Authorization
{
    using System;
    using PluginAbs;

    /// <summary>
    /// The link half of the window: the aircraft it writes to and the chip id read.
    /// </summary>
    public partial class MainWindow
    {
        private Component.UAV.UAV UAV => UcLink.Singleton.Uav;

        /// <summary>
        /// Reads the chip id; OnUObjGetDoneMsg shows it, then, when the read succeeded, then runs.
        /// Both run on the window's thread.
        /// </summary>
        private void GetUObj(Action then = null)
        {
            if (!UcLink.Singleton.IsConnected)
            {
                this.LabInfo.Text = "未连接飞机";
                return;
            }

            UcLink.Singleton.CurState.ReadChipId(this.UAV, sender => this.Dispatcher.Invoke(() =>
            {
                this.OnUObjGetDoneMsg(sender);
                if (sender.TransactSucc) then?.Invoke();
            }));
        }
    }
}
