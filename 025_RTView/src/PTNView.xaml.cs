using System.Windows.Controls;
using Component.Mission;
using Component.UAV;
using HostShare;

namespace RTView
{
    /// <summary>
    /// PTNView.xaml 的交互逻辑
    /// </summary>
    public partial class PTNView : UserControl
    {
        private UAVItem _mAttachUav;
        private readonly Button[] _mButtons;
        private readonly System.Windows.Media.Brush _colorPtnExec;

        public PTNView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subscribe first, then force a "SyncState" pass so the buttons show the running trigger
        /// at once rather than after the next change.
        /// </summary>
        private void AttachUav()
        {
            if (_mAttachUav == null)
                return;

            AttachUavEvent(_mAttachUav);

            OnUavChanged("SyncState");
        }

        private void OnUavChanged(string name)
        {
            switch (name)
            {
                case "SyncState":
                    UpPtnState();
                    break;
            }
        }

        private void DetachUav()
        {
            if (_mAttachUav == null)
                return;

            // Unsubscribe before clearing the field, so a second DetachUav call finds null and
            // does nothing.
            DetachUavEvent(_mAttachUav);

            _mAttachUav = null;
        }

        private void UpPtnState()
        {
            // Without an aircraft or its state, the button colours stay as they are.
            if (_mAttachUav == null || _mAttachUav.State == null)
                return;
            int type = _mAttachUav.State.PtnTriggerType;

            System.Diagnostics.Debug.WriteLine("+*_*+ trigger type = " + type);

            // Only the button whose index equals the trigger type gets the running brush; a type
            // outside 0..Length-1 leaves every button gray.
            for (int i = 0; i < _mButtons.Length; i++)
            {
                if (i == type)
                    _mButtons[i].Background = _colorPtnExec;
                else
                    _mButtons[i].Background = System.Windows.Media.Brushes.Gray;
            }
        }

        private void OnBtnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var btn = sender as Button;
            if (btn == null)
                return;
            // Tag "3_n" sends trigger (3, n) for n from 1 to 9; a null or unknown tag sends
            // nothing.
            switch ((string)btn.Tag)
            {
                case "3_1":
                    setPtnTriggerType(_mAttachUav, 3, 1);
                    break;
                case "3_2":
                    setPtnTriggerType(_mAttachUav, 3, 2);
                    break;
                case "3_3":
                    setPtnTriggerType(_mAttachUav, 3, 3);
                    break;
                case "3_4":
                    setPtnTriggerType(_mAttachUav, 3, 4);
                    break;
                case "3_5":
                    setPtnTriggerType(_mAttachUav, 3, 5);
                    break;
                case "3_6":
                    setPtnTriggerType(_mAttachUav, 3, 6);
                    break;
                case "3_7":
                    setPtnTriggerType(_mAttachUav, 3, 7);
                    break;
                case "3_8":
                    setPtnTriggerType(_mAttachUav, 3, 8);
                    break;
                case "3_9":
                    setPtnTriggerType(_mAttachUav, 3, 9);
                    break;
            }
        }
    }
}
