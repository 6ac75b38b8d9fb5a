using System.Collections.Generic;
using System.Threading;
using HostShare.Service;

namespace HostShare.UAV
{
    /// <summary>
    /// The configured links to flight controllers (the link box, then the simulator), the one in
    /// use, and measuring which of them can be opened.
    /// </summary>
    public class FPLinkSet
    {
        private readonly object _mLock = new object();
        private FPLink _mCurLink;
        private Timer _mMeasureTmr;

        /// <summary>
        /// The link in use. Setting one hands its descriptor to the current drone, which builds its
        /// link from it.
        /// </summary>
        public FPLink CurLink
        {
            get { return _mCurLink; }
            set
            {
                _mCurLink = value;
                if (value != null && UAVAdmin.CurUav != null)
                    UAVAdmin.CurUav.Property<string>("CommDesc").Value = value.Desc;
            }
        }

        /// <summary>
        /// Looks for a configured link that opens; the one found becomes CurLink unless it is in
        /// use already. Null when none opens.
        /// </summary>
        public FPLink Measure()
        {
            var link = FPLink.Find(new List<string> { ConfigurationManager.DevLinkIP, ConfigurationManager.SimuLinkIP });
            if (link != null && link.Desc != _mCurLink?.Desc)
                CurLink = link;
            return link;
        }

        /// <summary>
        /// Measures again every 5 s until StopMeasure.
        /// </summary>
        public void StartMeasure()
        {
            lock (_mLock)
            {
                if (_mMeasureTmr == null)
                    _mMeasureTmr = new Timer(state => Measure(), null, 5000, 5000);
            }
        }

        public void StopMeasure()
        {
            lock (_mLock)
            {
                _mMeasureTmr?.Dispose();
                _mMeasureTmr = null;
            }
        }
    }
}
