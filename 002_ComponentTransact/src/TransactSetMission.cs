using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Component.TPLinkNS;
using Component.UAV;
using static Component.TPLinkNS.LinkDef;

namespace Component.Transact
{
    /// <summary>
    /// Uploads the mission file: Step0 reads it and cuts it into parts, Step2 sends the parts in
    /// order, and Step4 reads part 0 back to see that the aircraft holds the new mission.
    /// </summary>
    public class TransactSetMission : TransactBase
    {
        public TransactSetMission(UAVItem aItem, string misFile) : base(aItem, aItem.DataLink)
        {
            Name = "上传任务";
            Timeout = 1000;
            MaxRetryCnt = 3;
            TransKind = TransType.SEND;
            MisFile = misFile;
            StepTab = () => { Step0(false); return StepInfo; };
        }

        public string MisFile { get; }

        private readonly List<byte[]> wps = new List<byte[]>();
        private int part;

        private void Step0(bool bRetry)
        {
            byte[] mission = File.ReadAllBytes(MisFile);
            TotalBytes = mission.Length;

            // The part count is L / MissionPart, plus one for a shorter last part, so a length
            // that is an exact multiple gets no empty part; an empty mission still goes as one
            // empty part, which the aircraft takes as the new mission.
            int count = Math.Max(1, mission.Length / MissionPart + (mission.Length % MissionPart == 0 ? 0 : 1));
            for (int i = 0; i < count; i++)
            {
                wps.Add(mission.Skip(i * MissionPart).Take(MissionPart).ToArray());
            }

            Step2(false);
        }

        private void Step2(bool bRetry)
        {
            // Each part starts with its index and the part count, one byte each.
            byte[] buffers = new byte[] { (byte)part, (byte)wps.Count }.Concat(wps[part]).ToArray();

            SendRequest(MESSAGE.SET, (byte)SubSetCmd.Mission, buffers, Step2, rsp =>
            {
                Percent = ++part * 100 / wps.Count;
                if (part < wps.Count)
                    Step2(false);
                else
                    Step4(false);
            }, "设置航点失败");
        }

        private void Step4(bool bRetry)
        {
            SendRequest(MESSAGE.GET, (byte)SubGetCmd.Mission, new byte[] { 0x00 }, Step4, rsp =>
            {
                bool code = rsp[1] == wps.Count && rsp.Skip(2).SequenceEqual(wps[0]);

                if (code)
                {
                    NotifySuccess();
                }
                else
                {
                    NotifyError("失败");
                }
            }, "失败");
        }
    }
}
