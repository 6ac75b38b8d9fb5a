/*
 * Polls the board's battery status once a second while the view is loaded, with at most one
 * request in flight, and publishes each successful reply through the channel properties, Status
 * and a summary text.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using HostShare.UAV.Usr;

namespace Calibrator
{
    /// <summary>
    /// The board's live values, read once a second while the board is reachable: the raw voltage
    /// of each battery channel (CurVol0-CurVol11) and the power channels' readings (Status), with
    /// the configured number of scale decimals (ScaleNum).
    /// </summary>
    public partial class BatSettingsView : UserControl
    {
        private readonly DispatcherTimer _mRefreshTmr = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        /// <summary>
        /// Holds sixteen zeros until the first successful reply replaces it with the reply's own
        /// array; CurVol0 to CurVol11 read its first twelve entries.
        /// </summary>
        private ushort[] _mCurVol = new ushort[16];
        /// <summary>
        /// Set while a request is in flight so that ticks don't stack requests; it is cleared on
        /// completion, whether or not the request succeeded.
        /// </summary>
        private bool _mReading;

        public BatSettingsView()
        {
            InitializeComponent();
            _mRefreshTmr.Tick += OnRefreshTmrTick;
            Loaded += (s, e) => _mRefreshTmr.Start();
            Unloaded += (s, e) => _mRefreshTmr.Stop();
        }

        public ushort CurVol0 => _mCurVol[0];
        public ushort CurVol1 => _mCurVol[1];
        public ushort CurVol2 => _mCurVol[2];
        public ushort CurVol3 => _mCurVol[3];
        public ushort CurVol4 => _mCurVol[4];
        public ushort CurVol5 => _mCurVol[5];
        public ushort CurVol6 => _mCurVol[6];
        public ushort CurVol7 => _mCurVol[7];
        public ushort CurVol8 => _mCurVol[8];
        public ushort CurVol9 => _mCurVol[9];
        public ushort CurVol10 => _mCurVol[10];
        public ushort CurVol11 => _mCurVol[11];

        public IDictionary Status { get; private set; }

        public double ScaleNum => ConfigPath.Config.Value(nameof(ScaleNum)) ?? 0;

        private void OnRefreshTmrTick(object sender, EventArgs e)
        {
            if (!Cmd.Enable || _mReading) return;
            _mReading = true;
            var pkg = new PkgBatStatus();
            // The handler is marshalled to the dispatcher because it touches controls and view
            // state, and it is subscribed before Cmd.Trans so the completion is handled.
            pkg.DoneMsg += t => Dispatcher.BeginInvoke(new Action(() =>
            {
                _mReading = false;
                if (!t.TransactSucc) return;
                _mCurVol = pkg.CurVol;
                Status = pkg.Readings;
                // Gives text like "V0=1200  V1=1185 ... Key=12.34": each channel, then each
                // reading with two decimals, two spaces apart.
                TextValues.Text = string.Join("  ", _mCurVol.Select((v, i) => $"V{i}={v}")
                    .Concat(pkg.Readings.Select(r => $"{r.Key}={r.Value:F2}")));
            }));
            Cmd.Trans(pkg);
        }
    }
}
