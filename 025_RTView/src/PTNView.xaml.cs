/*
 * Keeps a row of pattern buttons showing which pattern the selected aircraft is running, and sends
 * a pattern trigger when one is clicked. The panel follows UAVAdmin's selection. On each change it
 * unhooks from the previous aircraft and hooks PropertyChanged on the new one. Those events are
 * moved onto the panel's dispatcher. A "SyncState" or UAVSts change repaints every button from
 * PtnTriggerType.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using Component.Mission;
using Component.UAV;
using HostShare;
using HostShare.UAV;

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
            // Buttons are taken in the grid's child order, so reordering them in the XAML changes
            // which pattern number each one lights for.
            _mButtons = CenterGrid.Children.OfType<Button>().ToArray();
            _colorPtnExec = System.Windows.Media.Brushes.Green;
            UAVAdmin.UavSelected += OnCurrentUavChanged;
            // Called once by hand so the panel starts on whatever aircraft is already selected,
            // not only on later selections.
            OnCurrentUavChanged(UAVAdmin.CurUav);
        }

        private void OnCurrentUavChanged(UAVItem uav)
        {
            DetachUav();
            _mAttachUav = uav;
            AttachUav();
        }

        private void AttachUavEvent(UAVItem uav) => uav.PropertyChanged += OnUavPropertyChanged;

        private void DetachUavEvent(UAVItem uav) => uav.PropertyChanged -= OnUavPropertyChanged;

        /// <summary>
        /// The aircraft raises its changes on the link's thread; the buttons change on the panel's.
        /// </summary>
        private void OnUavPropertyChanged(object sender, PropertyChangedEventArgs e) =>
            Dispatcher.BeginInvoke((Action)(() => OnUavChanged(e.PropertyName)));

        private void AttachUav()
        {
            if (_mAttachUav == null)
                return;

            AttachUavEvent(_mAttachUav);

            // "SyncState" is a name the aircraft need not raise; passing it forces the same
            // repaint a UAVSts change gets, so the buttons are right on attach.
            OnUavChanged("SyncState");
        }

        private void OnUavChanged(string name)
        {
            switch (name)
            {
                case "SyncState":
                case nameof(UAVItem.UAVSts):
                    UpPtnState();
                    break;
            }
        }

        private void DetachUav()
        {
            if (_mAttachUav == null)
                return;

            DetachUavEvent(_mAttachUav);

            // Clearing the field makes a second DetachUav a no-op and stops UpPtnState from
            // reading the old aircraft.
            _mAttachUav = null;
        }

        private void UpPtnState()
        {
            // With no aircraft or no status, the buttons keep whatever colours they already had.
            if (_mAttachUav == null || _mAttachUav.UAVSts == null)
                return;
            int type = _mAttachUav.UAVSts.PtnTriggerType;

            System.Diagnostics.Debug.WriteLine("+*_*+ trigger type = " + type);

            // Only the button of the running pattern (button i starts pattern i + 1) gets the
            // running brush; a type outside 1..Length leaves every button gray.
            for (int i = 0; i < _mButtons.Length; i++)
            {
                // For example, with type 3 only button index 2 turns green; with type 0 all stay
                // gray.
                if (i + 1 == type)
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
            // Tag is cast directly, so each button's Tag must be a string or null; the currently
            // attached aircraft, possibly null, goes with it.
            RTViewUtil.Trigger((string)btn.Tag, _mAttachUav);
        }
    }
}
