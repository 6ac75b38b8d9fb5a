using System;
using System.IO;
using System.Windows.Controls;

namespace DataAssistant
{
    /// <summary>
    /// One card slot of the main window: the drive bound to it, its used space in percent (Lab)
    /// and the state of its copy (connectedOn, named by a state picture such as
    /// "/path/地碟任務完成.png", shown as its name). Both may be set from any thread.
    /// </summary>
    public class DriveInfoUC : UserControl
    {
        private readonly TextBlock _mDrive = new TextBlock();
        private readonly TextBlock _mUsed = new TextBlock();
        private readonly TextBlock _mState = new TextBlock();

        public DriveInfoUC()
        {
            Content = new StackPanel { Children = { _mDrive, _mUsed, _mState } };
            Lab = new Part(this, value => _mUsed.Text = value is double used ? $"{used:F1}%" : $"{value}");
            connectedOn = new Part(this, value => _mState.Text = Path.GetFileNameWithoutExtension($"{value}"));
            Default();
        }

        /// <summary>
        /// A shown value of the slot, set on the slot's own thread.
        /// </summary>
        public class Part
        {
            private readonly DriveInfoUC _mOwner;
            private readonly Action<object> _mShow;

            internal Part(DriveInfoUC owner, Action<object> show)
            {
                _mOwner = owner;
                _mShow = show;
            }

            public object Content { set => _mOwner.Dispatcher.BeginInvoke(_mShow, value); }

            public string Source { set => _mOwner.Dispatcher.BeginInvoke(_mShow, value); }
        }

        public Part Lab { get; }

        public Part connectedOn { get; }

        /// <summary>
        /// The drive letter bound to the slot; empty for a free slot.
        /// </summary>
        public string Drive
        {
            set => Dispatcher.BeginInvoke(new Action(() => _mDrive.Text = string.IsNullOrEmpty(value) ? "" : $"{value}:"));
        }

        /// <summary>
        /// Shows the slot as waiting for a copy.
        /// </summary>
        public void Default()
        {
            Lab.Content = "";
            connectedOn.Source = "/path/地碟待命.png";
        }

        /// <summary>
        /// Shows the slot as disconnected.
        /// </summary>
        public void OffLink()
        {
            Lab.Content = "";
            connectedOn.Source = "/path/地碟中斷連線.png";
        }
    }
}
