/*
 * Keeps a running, time-stamped log of the selected aircraft's transaction step messages in a text
 * box. It follows UAVAdmin's selection and hooks the chosen aircraft's PropertyChanged. Changes
 * are moved onto the panel's dispatcher. Only the transaction step info property adds a line, read
 * by name from the aircraft.
 */
using System;
using System.Text;
using System.Windows.Controls;

using Component.UAV;
using HostShare.UAV;

namespace RTView
{
    /// <summary>
    /// RTViewCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class RTViewCtrl : UserControl
    {
        /// <summary>
        /// Holds every line logged since the panel was created; it is never trimmed, so the text
        /// box shows the whole history.
        /// </summary>
        private readonly StringBuilder _sbTxt = new StringBuilder();
        private UAVItem _mAttachUav;

        public RTViewCtrl()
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

        private void DetachUav()
        {
            // The field is not cleared here, because OnCurrentUavChanged overwrites it straight
            // after.
            if (_mAttachUav != null)
                DetachUavEvent(_mAttachUav);
        }

        private void AttachUav()
        {
            if (_mAttachUav == null)
                return;

            AttachUavEvent(_mAttachUav);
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
                case UAVItem.PropNameTransactStepInfo:
                    // The value is read when the dispatched call runs, so it is the property's
                    // value at that moment, not at the moment the event was raised.
                    AppendTlmText(_mAttachUav.Property<string>(name).Value);
                    break;
            }
        }

        private void AppendTlmText(string msg)
        {
            // Any exception from the append is swallowed, so a failed line is dropped without
            // notice.
            try
            {
                Dispatcher.Invoke((Action)(() =>
                {
                    // Each entry has the form time, arrow, message, newline; the time uses five
                    // fractional-second digits, for example 09:15:02.50000--> message.
                    _sbTxt.Append(DateTime.Now.ToString("HH:mm:ss.fffff")).Append("--> ").Append(msg).Append("\n");
                    // The whole buffer replaces the text each time, then the view scrolls so the
                    // newest line is visible.
                    EdtTxt.Text = _sbTxt.ToString();
                    EdtTxt.ScrollToEnd();
                }));
            }
            catch (Exception)
            {
            }
        }
    }
}
