/*
 * Shows the selected aircraft's servo outputs as eight progress bars. It follows UAVAdmin's
 * selection and hooks the chosen aircraft's PropertyChanged, moving changes onto the panel's
 * dispatcher. When CurStatus changes, it reads the servo objects held by the aircraft's object
 * store. It copies each servo's member value into the bar whose index matches the servo's instance
 * id.
 */
using System.Linq;
using System.Windows.Controls;
using Component.UAV;
using Component.UObj;
using HostShare.UAV;

namespace RTView
{
    /// <summary>
    /// SrvView.xaml 的交互逻辑
    /// </summary>
    public partial class SrvView : UserControl
    {
        private UAVItem _mAttachUav;

        public SrvView()
        {
            InitializeComponent();
            UAVAdmin.UavSelected += OnCurrentUavChanged;
            OnCurrentUavChanged(UAVAdmin.CurUav);
        }

        private void OnCurrentUavChanged(UAVItem uav)
        {
            DetachUav();
            _mAttachUav = uav;
            AttachUav();
        }

        private void AttachUav()
        {
            if (_mAttachUav == null)
                return;

            AttachUavEvent(_mAttachUav);
        }

        private void DetachUav()
        {
            if (_mAttachUav == null)
                return;

            DetachUavEvent(_mAttachUav);

            // Clearing the field makes a repeated detach a no-op once the aircraft has been
            // unhooked.
            _mAttachUav = null;
        }

        private void AttachUavEvent(UAVItem uav) => uav.PropertyChanged += OnUavPropertyChanged;

        private void DetachUavEvent(UAVItem uav) => uav.PropertyChanged -= OnUavPropertyChanged;

        /// <summary>
        /// The aircraft raises its changes on the link's thread; the panel takes them on its own.
        /// </summary>
        private void OnUavPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
            Dispatcher.BeginInvoke((System.Action)(() => OnPropertyChanged(e.PropertyName)));

        private void OnPropertyChanged(string name)
        {
            switch (name)
            {
                // A finished transaction may have read the servo objects (instances 0..7) anew.
                case nameof(UAVItem.CurStatus):
                    // Bar position equals servo instance id, so the order here fixes which channel
                    // each bar shows; the Where below drops ids of 8 and above.
                    var bars = new[] { PrgCh1, PrgCh2, PrgCh3, PrgCh4, PrgCh5, PrgCh6, PrgCh7, PrgCh8 };
                    foreach (var srv in _mAttachUav.UObjAdmin.Objs.OfType<UObjServo>().Where(o => o.InstId < bars.Length))
                    {
                        // The range is set to the full ushort span, so a raw value of 32768 fills
                        // roughly half the bar.
                        bars[srv.InstId].Maximum = ushort.MaxValue;
                        // A bar whose servo is absent from the store keeps its last value.
                        bars[srv.InstId].Value = srv.Member.Value;
                    }
                    break;
            }
        }
    }
}
