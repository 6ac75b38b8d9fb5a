using System;
using System.Linq;
using Component.TPLinkNS;
using Component.UAV;
using System.Runtime.CompilerServices;

namespace Component.Transact
{
    /// <summary>
    /// Takeoff: asks the aircraft to climb to Alt (m above home) at Speed; an aircraft that is not
    /// armed, or already flies, refuses takeoff.
    /// </summary>
    public class TransactTakeoff : TransactBase
    {
        public TransactTakeoff(UAVItem aItem, float alt, float speed) : base(aItem, aItem.DataLink)
        {
            Name = "起飞";
            Timeout = 1000;
            MaxRetryCnt = 3;
            TransKind = TransType.SEND;
            Alt = alt;
            Speed = speed;
            StepTab = () => { Step0(false); return StepInfo; };
        }

        public float Alt { get; }

        public float Speed { get; }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            this.SendRequest(MESSAGE.CMD, (byte)LinkDef.SubCmd.Takeoff, BitConverter.GetBytes(Alt).Concat(BitConverter.GetBytes(Speed)).ToArray(),
                Step0, rsp => this.NotifySuccess(), "拒绝起飞，不满足条件");
        }
    }
}
