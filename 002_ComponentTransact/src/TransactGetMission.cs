using Component.TPLinkNS;
using Component.UAV;
using System;
using System.Diagnostics;
using System.Linq;
using static Component.TPLinkNS.LinkDef;
using System.Collections.Generic;
using Component.Mission.Plan;

using System.Runtime.CompilerServices;

namespace Component.Transact
{
    /// <summary>
    /// Step0 asks for part 0, whose answer tells the part count, Step1 asks for each further part,
    /// and Step3 collects the numbered parts and rebuilds misDat and Missions from them.
    /// </summary>
    public class TransactGetMission : TransactBase
    {
        public TransactGetMission(UAVItem aItem) : base(aItem, aItem.DataLink)
        {
            Name = "下载任务";
            Timeout = 1000;
            MaxRetryCnt = 3;
            StepTab = () => { Step0(false); return StepInfo; };
        }

        // Parts is sorted by index, so parts are applied in ascending order; Add throws on a
        // repeated index.
        private readonly SortedDictionary<byte, byte[]> Parts = new();

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            Console.WriteLine("transaction id : " + Name + (bRetry ? " Retry" : ""));
            SendRequest(MESSAGE.GET, (byte)SubGetCmd.Mission, new byte[] { 0x00 }, Step0, Step3, "下载任务失败");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step1(bool bRetry)
        {
            Console.WriteLine("transaction id : " + Name + (bRetry ? " Retry" : ""));

            // Asks for the first part not held yet.
            SendRequest(MESSAGE.GET, (byte)SubGetCmd.Mission, new byte[] { (byte)Parts.Count }, Step1, Step3, "下载任务失败");
        }

        /// <summary>
        /// Takes one answer: part index, part count, part bytes. The count comes from the
        /// aircraft, so a mission whose length is a multiple of the part size is asked for in
        /// exactly that many parts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step3(byte[] rsp)
        {
            byte count = rsp[1];
            Parts.Add(rsp[0], rsp.Skip(2).ToArray());

            Debug.WriteLine("Parts.Count:" + Parts.Count);
            Debug.WriteLine("count:" + count);
            Percent = Parts.Count * 100 / count;

            if (Parts.Count < count)
            {
                Step1(false);
                return;
            }

            misDat = Parts.SelectMany(item => item.Value).ToList();

            // Each waypoint is one command frame; bytes after the last whole frame are not one.
            int size = new Waypoint().GetBytes().Length;
            byte[] bytes = misDat.ToArray();
            Missions = Enumerable.Range(0, misDat.Count / size).Select(i =>
            {
                var wp = new Waypoint();
                wp.SetBytes(bytes, i * size);
                return wp;
            }).ToArray();
            Debug.WriteLine("Missions Parsing");
            NotifySuccess();
        }
        public Waypoint[] Missions = null;

        /// <summary>
        /// The mission bytes as the aircraft holds them.
        /// </summary>
        public List<byte> misDat = null;
    }
}
