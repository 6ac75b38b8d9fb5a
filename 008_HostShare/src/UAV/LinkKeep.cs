/*
 * Watches a UAV data link for one kind of heartbeat reply and sends a fixed keep-alive packet when
 * none has arrived for a while, backing off each time. Start resets the clock, subscribes to
 * PacketReceived on the TPLink and starts the timer. A matching packet resets the clock and the
 * wait, and a tick past the wait sends the packet and lengthens the wait.
 */
using Component.TPLinkNS;
using Component.UAV;
using System;
using System.Windows.Threading;

namespace HostShare.UAV
{
    public class LinkKeep
    {
        private readonly UAVItem _mAItem;
        private readonly DispatcherTimer _mLinkKeepTmr;

        private DateTime _mRcvDateTime;
        private TPLink _mTpLink;

        public int MaxTimeout { get; } = 5;

        /// <summary>
        /// Current wait in seconds: reset to MaxTimeout on each reply and grown by 5 on each tick
        /// that sends.
        /// </summary>
        public int RetryCnt { get; private set; } = 5;
        
        #region ---Constructor---
        public LinkKeep(UAVItem aItem)
        {
            _mAItem = aItem;
            _mLinkKeepTmr = new DispatcherTimer();
            _mLinkKeepTmr.Interval = TimeSpan.FromSeconds(RetryCnt);
            _mLinkKeepTmr.Tick += OnKeepTmrTick;
        }
        #endregion

        #region ---Private Methods---
        private void OnPacketReceived(TPLink lnk, byte[] data, int len)
        {
            // Reads the first two bytes, so data needs at least two.
            if (data[0] == (byte)MESSAGE.HEART_BEAT && data[1] == 0xE2) //开启链路
            {
                _mRcvDateTime = DateTime.Now;
                _mLinkKeepTmr.Interval = TimeSpan.FromSeconds(MaxTimeout);
                RetryCnt = MaxTimeout;
            }
        }

        public void Start()
        {
            _mRcvDateTime = DateTime.Now;
            _mLinkKeepTmr.Interval = TimeSpan.FromSeconds(MaxTimeout);
            RetryCnt = MaxTimeout;
            // DataLink must be a TPLink, otherwise the subscription below fails on null.
            _mTpLink = _mAItem.DataLink as TPLink;
            _mTpLink.PacketReceived += OnPacketReceived;
            _mLinkKeepTmr.Start();
        }

        public void Stop()
        {
            _mLinkKeepTmr.Stop();
            if (_mTpLink != null) _mTpLink.PacketReceived -= OnPacketReceived;
        }

        private void OnKeepTmrTick(object sender, EventArgs e)
        {

            TimeSpan ts = DateTime.Now - _mRcvDateTime;
            if (ts.TotalSeconds > RetryCnt)//延长
            {
                ByteArray byteArray = new ByteArray();
                byteArray.Add(0xF5);
                byteArray.Add(0xF5);
                byteArray.Add(0x1A);
                byteArray.Add(0xE2);
                byteArray.Add(0x02);

                _mAItem.DataLink.Send(byteArray.Data, 0, byteArray.WPtr);

                // Example: after Start RetryCnt is 5; with no reply, a tick past 5 seconds sends
                // and raises it to 10, the next to 15, and the timer interval follows.
                RetryCnt += 5;
                _mLinkKeepTmr.Interval = TimeSpan.FromSeconds(RetryCnt);
                
                _mLinkKeepTmr.Start();
            }
        }
        #endregion
    }

}
