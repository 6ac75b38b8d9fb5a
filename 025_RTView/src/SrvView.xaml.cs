using System.Windows.Controls;
using Component.UAV;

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
        }

        private void AttachUav()
        {
            // Without a selected aircraft, nothing is subscribed.
            if (_mAttachUav == null)
                return;

            AttachUavEvent(_mAttachUav);
        }

        private void DetachUav()
        {
            if (_mAttachUav == null)
                return;

            DetachUavEvent(_mAttachUav);

            // Cleared after unsubscribing so that a repeated DetachUav does nothing.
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
            }
        }
    }
}
