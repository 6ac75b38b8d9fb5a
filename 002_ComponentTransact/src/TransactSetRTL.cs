using System;
using System.Linq;
using Component.TPLinkNS;
using Component.UAV;
using Component.GIS;
using System.Runtime.CompilerServices;

namespace Component.Transact
{
    /// <summary>
    /// Sends the aircraft back to a return point; an aircraft on the ground refuses.
    /// </summary>
    public class TransactSetRTL : TransactBase
    {
        public TransactSetRTL(UAVItem aItem) : base(aItem, aItem.DataLink)
        {
            Name = "返航";
            Timeout = 1000;
            MaxRetryCnt = 3;
            TransKind = TransType.SEND;
            StepTab = () => { Step0(false); return StepInfo; };
        }

        private AbsPos Pos;

        /// <summary>
        /// Sets the return point; BeginTransact then runs the transaction.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void SetPara(AbsPos pos)
        {
            // Step0 reads the point back from this entry, so it has to be stored before the steps
            // start.
            Pos = pos;
        }
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            var pos = Pos;

            // Latitude, then longitude, in 1e-7 degree; the aircraft keeps its height.
            this.SendRequest(MESSAGE.CMD, (byte)LinkDef.SubCmd.Rtl,
                BitConverter.GetBytes((int)Math.Round(pos.Lat * 1e7)).Concat(BitConverter.GetBytes((int)Math.Round(pos.Lng * 1e7))).ToArray(),
                Step0, rsp => this.NotifySuccess(), "控制身份可能发生过变更，或者没有找到符合条件的无人机");
        }
    }
}
