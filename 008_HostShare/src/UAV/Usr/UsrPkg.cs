using System;
using System.IO;
using Component.TPLinkNS;
using Component.UAV;

namespace HostShare.UAV.Usr
{
    /// <summary>
    /// One packet to the calibration board and its answer, both DATA_AP frames on Cmd.Channel: the
    /// request is Code and the payload, the answer Code, a result byte (0 done, else refused) and
    /// the answer's data. A packet belongs to Cmd.Uav when it is made; a timeout sends it again.
    /// </summary>
    public abstract class UsrPkg : TransactBase
    {
        protected UsrPkg(byte code) : base(Cmd.Uav, Cmd.Uav?.DataLink)
        {
            Code = code;
            Name = GetType().Name;
            Timeout = 1000;
            MaxRetryCnt = 2;
            StepTab = Send;
            CurLink.PacketReceived += OnPacket;
            DoneMsg += t => CurLink.PacketReceived -= OnPacket;
        }

        public byte Code { get; }

        protected virtual void Write(BinaryWriter writer)
        {
        }

        protected virtual void Read(BinaryReader reader)
        {
        }

        private string Send()
        {
            var data = new MemoryStream();
            data.WriteByte(Code);
            Write(new BinaryWriter(data));
            CurStepFun = Answer;
            SendRequest(MESSAGE.DATA_AP, Cmd.Channel, data.ToArray());
            return Name;
        }

        private string Answer()
        {
            var rsp = RspData;
            if (rsp == null) return Send();
            if (rsp[1] != 0)
            {
                NotifyError($"{Name}被拒绝(0x{rsp[1]:X2}).");
                return StepInfo;
            }
            try
            {
                Read(new BinaryReader(new MemoryStream(rsp, 2, rsp.Length - 2)));
            }
            catch (Exception ex)
            {
                NotifyError(ex.Message);
                return StepInfo;
            }
            NotifySuccess();
            return "完成.";
        }

        /// <summary>
        /// Takes the board's answer to this packet (message, code, length, data) as the response.
        /// </summary>
        private void OnPacket(TPLink lnk, byte[] packet, int len)
        {
            if (len < 5 || packet[0] != (byte)MESSAGE.DATA_AP || packet[1] != Cmd.Channel || packet[3] != Code
                || RspData != null || CurStepFun == null) return;
            var data = new byte[len - 3];
            Buffer.BlockCopy(packet, 3, data, 0, data.Length);
            RspTrigger(data);
        }
    }
}
