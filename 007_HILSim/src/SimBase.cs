/*
 * Abstract base for a link to an external simulator. A subclass opens its connection in Setup from
 * a description string, parses received bytes in Analyze, and trades SimData through
 * GetDataFromSim and SetDataToSim. It reports each received packet with its elapsed time through
 * NotifyRcvSimPacket.
 */
using Component.Comm;
using Component.Share;
using System;
using System.Diagnostics;
using System.Windows;

namespace HILSim
{
    /// <summary>
    /// Hardware In the Loop Simulation을 위한 시뮬레이터와 인터페이스
    /// </summary>
    internal abstract class SimBase : IDisposable
    {
        public static CommAdapter DefaultComm;

        public delegate void RcvSimPacketHandler(object sender, double dt);

        public abstract bool Setup(string comdesc);

        protected abstract void Analyze(byte[] pData, int dataLen);

        public abstract bool GetDataFromSim(ref SimData simData);

        public abstract void SetDataToSim(SimData simData);

        public abstract void Dispose();

        public event RcvSimPacketHandler RcvSimPacketEvent;

        public bool IsReady { get; internal set; } = true;

        /// <summary>
        /// This initializer copies DefaultComm when the instance is constructed. DefaultComm must
        /// therefore be set first, and later changes to it do not reach existing instances.
        /// </summary>
        protected CommAdapter Comm = DefaultComm;

        protected Stopwatch HiPerfTmr;

        protected virtual void NotifyRcvSimPacket(double dt)
        {
            RcvSimPacketEvent?.Invoke(this, dt);
        }
    }
}
