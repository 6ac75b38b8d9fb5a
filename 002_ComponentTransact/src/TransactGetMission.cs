/*
 * Downloads the mission from the aircraft as an array of Waypoint in four steps over the data
 * link. Step0 sends the Mission get command with 0x00. Step1 sends it again and passes the reply
 * to PlanParser.OverloadMissionItem to set up Missions. Step2 cuts an SVTC buffer, sized from the
 * mission length, into MTU-sized chunks and sends each chunk as a Mission set command with its
 * index as the first byte. Step3 requests the dump with 0x03, gathers the parts keyed by index
 * and, once count parts are present, merges them into Missions in index order. Steps 2 and 3 need
 * a non-empty Missions from Step1.
 */
using Component.GIS;
using Component.TPLinkNS;
using Component.UAV;
using Component.Utility;
using System;
using System.Diagnostics;
using System.Linq;
using static Component.TPLinkNS.LinkDef;
using Component.Mission;
using System.Collections.Generic;
using Component.Mission.Plan;
using static Component.Mission.MissionParser;
using Component.UObj;
using Component.Share;
using Component.GND;
using System.Security.AccessControl;

using CEMENTSVTC;
using System.Runtime.CompilerServices;

namespace Component.Transact
{
    public class TransactGetMission : TransactBase
    {
        /// <summary>
        /// Name is a fixed display string, and the retry limit is 3.
        /// </summary>
        public TransactGetMission(UAVItem aItem) : base(aItem, aItem.DataLink)
        {
            Name = "下载任务";
            MaxRetryCnt = 3;
            StepTab = RunReqSteps;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step0(bool bRetry)
        {
            TransactReq = new()
            {
                Command = TransactReq.CommandMask.Recieve,
                ReNice = TransactReq.nice.O2,
                ToUAV = new() {
                    { MakeBufferWithTPLinkHeader(SubGetCmd.Mission, args: (new byte[] { 0x00 })),
                        (args) => {
                            bool bFlag = args == 0x00 || args == 0x01;
                            Console.WriteLine("Step0 Recieve packet (need " + (bFlag ? "Q" : "R") + ") args:{0:x2}", args);
                            return bFlag;
                        }
                    }
                }
            };

            // A failure and a success whose first status byte is not 0x01 are handled alike. The
            // receive is rearmed with max_loop 5, and status 0x11 forces Retry.
            Trans += () =>
            {
                if (TransactRsp.Response != TransactReq.ResponseMask.Success)
                {
                    TransactReq.Override(TransactReq.CommandMask.Recieve, max_loop: 5);
                    Debug.WriteLine("CmdMission.Meta.Rsp.args:" + TransactRsp.Responses[0].Item2);
                    if (TransactRsp.Responses[0].Item2 == 0x11)
                        TransactRsp.Override(TransactReq.ResponseMask.Retry);
                }
                else if (TransactRsp.Responses[0].Item2 != 0x01)
                {
                    #region case !Success

                    TransactReq.Override(TransactReq.CommandMask.Recieve, max_loop: 5);
                    Debug.WriteLine("CmdMission.Meta.Rsp.args:" + TransactRsp.Responses[0].Item2);
                    if (TransactRsp.Responses[0].Item2 == 0x11)
                        TransactRsp.Override(TransactReq.ResponseMask.Retry);

                    #endregion
                }
            };
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step1(bool bRetry)
        {
            Console.WriteLine("transaction id : " + ID + (bRetry ? " Retry" : ""));

            // On a retry with STEP at zero or below, the step ends with Timeout and builds no
            // request.
            if (bRetry)
            {
                if (STEP <= 0)
                {
                    TransactReq = null;
                    TransactRsp.Override(TransactReq.ResponseMask.Timeout);
                    return;
                }
            }

            // This request is a send with no receive check, unlike the other requests in this
            // class.
            TransactReq = new()
            {
                Command = TransactReq.CommandMask.Send,
                ToUAV = new()
                { { MakeBufferWithTPLinkHeader(SubGetCmd.Mission, args: new byte[] { 0x00 })
                  }
                }
            };

            byte args = 0x00;
            Trans += () =>
            {
                if (TransactRsp.Response != TransactReq.ResponseMask.Success)
                {
                    // A failed send is rearmed once, and status 0x11 in the first response turns
                    // the result into Retry.
                    TransactReq.Override(TransactReq.CommandMask.Send, max_loop: 1);
                    Debug.WriteLine("CmdMission.Meta.Rsp.args:" + TransactRsp.Responses[0].Item2);
                    if (TransactRsp.Responses[0].Item2 == 0x11)
                        TransactRsp.Override(TransactReq.ResponseMask.Retry);
                }
                else
                {
                    args = TransactRsp.Responses[0].Item2;
                    // The answer brings the head of the aircraft's mission, whose waypoint count
                    // sizes Missions.
                    Missions = PlanParser.OverloadMissionItem(Missions, (byte[])TransactRsp.Responses[0].resp);
                }
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step2(bool bRetry)
        {
            Console.WriteLine("transaction id : " + ID + (bRetry ? " Retry" : ""));

            if (bRetry)
            {
                if (STEP <= 0)
                {
                    TransactReq = null;
                    TransactRsp.Override(TransactReq.ResponseMask.Timeout);
                    return;
                }
            }

            // Total length L = N * ((36 or 24) + 19 + 1) + 23 + 19, and count = L / MTU rounded
            // up. With 10 geocoded waypoints, L = 10 * 56 + 42 = 602, and an MTU of 512 gives 2 chunks.
            // Missions must be non-empty, because its first item sets the per-item size for all.
            // Step3 repeats this formula, so change both together.
            ushort count = (ushort)((Missions.Length * ((PlanParser.IsGeocoded(Missions[0]) ? 36 : 24) + 19 + 1) + 23 + 19 + UDPFactory.MTU - 1) / UDPFactory.MTU);

            using SVTC svtc = new(
                UDPFactory.MTU,
                (ushort)((Missions.Length * ((PlanParser.IsGeocoded(Missions[0]) ? 36 : 24) + 19 + 1) + 23 + 19))
                );

            // Each pass builds one chunk: its index as a single byte, followed by that chunk's
            // bytes from svtc.
            for (uint i = 0; i < count; i++)
            {
                Debug.WriteLine($"COUNTTTT -->> i:{i}");

                byte[] buffers = new byte[] { (byte)i };

                if (i == count - 1)
                {
                    // The last chunk carries the remainder: the whole length when it fits in one
                    // MTU, otherwise L % MTU (a whole MTU when L is a multiple of it), read from
                    // offset L minus that. For L = 602 and MTU 512, that is 90 bytes from offset 512.
                    uint remaindatalenth = (uint)(Missions.Length * ((PlanParser.IsGeocoded(Missions[0]) ? 36 : 24) + 19 + 1) + 23 + 19) < UDPFactory.MTU ?
                        (uint)(Missions.Length * ((PlanParser.IsGeocoded(Missions[0]) ? 36 : 24) + 19 + 1) + 23 + 19) : ((uint)(Missions.Length * ((PlanParser.IsGeocoded(Missions[0]) ? 36 : 24) + 19 + 1) + 23 + 19) - 1) % UDPFactory.MTU + 1;

                    // The offset is L minus the remainder, so the last chunk always ends exactly
                    // at L.
                    buffers = buffers.Concat(svtc.GetDatas((uint)(Missions.Length * ((PlanParser.IsGeocoded(Missions[0]) ? 36 : 24) + 19 + 1) + 23 + 19) - remaindatalenth, remaindatalenth)).ToArray();

                }
                else
                {
                    // Earlier chunks start at i * MTU and take a whole MTU. With L = 602 and an
                    // MTU of 512, chunk 0 covers bytes 0 to 511.
                    buffers = buffers.Concat(svtc.GetDatas((uint)(i * UDPFactory.MTU), (uint)(Missions.Length * ((PlanParser.IsGeocoded(Missions[0]) ? 36 : 24) + 19 + 1) + 23 + 19) < UDPFactory.MTU ? (uint)(Missions.Length * ((PlanParser.IsGeocoded(Missions[0]) ? 36 : 24) + 19 + 1) + 23 + 19) : UDPFactory.MTU)).ToArray();
                }

                // Each chunk replaces TransactReq with a request built from the previous one, so
                // when the loop ends TransactReq holds the last chunk's request.
                TransactReq = new(TransactReq)
                {
                    Command = TransactReq.CommandMask.Send,
                    ToUAV = new() {
                        { MakeBufferWithTPLinkHeader(SubSetCmd.Mission, args: buffers),
                          (arg0) => {
                          bool bFlag = arg0 == 0x00 || arg0 == 0x01 ;
                            Console.WriteLine("[DEBUG] Step2 Recieve packet (need " + (bFlag ? "Q" : "R") + ") args:{0:x2}",arg0);
                          return bFlag;
                      }
                      }
                    }

                };

                // Every chunk adds its own handler to Trans. A failure rearms one send, and status
                // 0x11 gives Retry. svtc is disposed when Step2 returns, but the handlers do not
                // use it.
                Trans += () =>
                {
                    if (TransactRsp.Response != TransactReq.ResponseMask.Success)
                    {
                        TransactReq.Override(TransactReq.CommandMask.Send, max_loop: 1);
                        Debug.WriteLine("CmdMission.Meta.Rsp.args:" + TransactRsp.Responses[0].Item2);
                        if (TransactRsp.Responses[0].Item2 == 0x11)
                            TransactRsp.Override(TransactReq.ResponseMask.Retry);
                    }
                };
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Step3(bool bRetry)
        {
            Console.WriteLine("transaction id : " + ID + (bRetry ? " Retry" : ""));

            if (bRetry)
            {
                if (STEP <= 0)
                {
                    TransactReq = null;
                    TransactRsp.Override(TransactReq.ResponseMask.Timeout);
                    return;
                }
            }

            // count uses the same formula as Step2, and the part checks below rely on the two
            // agreeing.
            ushort count = (ushort)((Missions.Length * ((PlanParser.IsGeocoded(Missions[0]) ? 36 : 24) + 19 + 1) + 23 + 19 + UDPFactory.MTU - 1) / UDPFactory.MTU);

            // Parts is a sorted dictionary keyed by part index, so the merge below runs in index
            // order, whatever order the parts arrive in.
            SortedDictionary<byte, byte[]> Parts = new();

            // The dump is requested with argument 0x03, NumRecieve 1 and ABSE set. The check
            // lambda below both filters incoming packets and stores parts.
            TransactReq = new()
            {
                Command = TransactReq.CommandMask.Recieve,
                NumRecieve = 1,
                ABSE = true,
                ToUAV = new()
                {
                    { MakeBufferWithTPLinkHeader(SubGetCmd.Mission, args: (new byte[] { 0x03 })),
                       (arg0) => {
                           // Accepted status bytes are part indices below count, or values from
                           // 239 to 254. For count 2, 0x00 and 0x01 are indices and 0x02 is
                           // rejected.
                           bool bFlag = (arg0 >= 0 && count > arg0) || (arg0 > 238 && arg0 < 255);
                           Console.WriteLine("[DEBUG] Step3 (SVTC Dump) Recieve packet (need " + (bFlag ? "Q" : "R") + ") args:{0:x2}", arg0);
                           // Status 0x40 is handled before anything else: one receive is rearmed,
                           // the result is set to Retry and the packet is rejected.
                           if(arg0 == 0x40)
                           {
                               Debug.WriteLine($"[DEBUG] There is no SVTC Parts on UAV");
                               TransactReq.Override(TransactReq.CommandMask.Recieve, max_loop: 1);
                               TransactRsp.Override(TransactReq.ResponseMask.Retry);
                               return false;
                           }
                           // An index packet is stored from the first response whose status byte
                           // equals that index. Parts.Add throws if the index is already present.
                           if(arg0 >= 0 && count > arg0)
                               Parts.Add(arg0, (byte[])TransactRsp.Responses.First(t => t.Item2 == arg0).Item3);
                           return bFlag;
                       }
                    }
               }
            };

            List<Waypoint[]> ItemsList = new();

            Trans += () =>
            {
                // On Datagramm, one receive is rearmed. The result stays Datagramm unless
                // LoopCounter is 0, which gives Retry. If all count parts are already stored, they
                // are merged into Missions.
                if (TransactRsp.Response == TransactReq.ResponseMask.Datagramm)
                {
                    TransactReq.Override(TransactReq.CommandMask.Recieve, max_loop: 1);

                    if (TransactReq.LoopCounter == 0x00)
                        TransactRsp.Override(TransactReq.ResponseMask.Retry);
                    else
                        TransactRsp.Override(TransactReq.ResponseMask.Datagramm);

                    if (Parts.Count >= count)
                    {
                        foreach (var item in Parts)
                        {
                            Missions = PlanParser.OverloadMissionItem(Missions, item.Value);
                        }
                    }
                }
                else if (TransactRsp.Response == TransactReq.ResponseMask.Success)
                {
                    TransactReq.Override(TransactReq.CommandMask.Recieve, max_loop: 1);

                    var temp = TransactRsp.Responses;

                    // On success, the newest response is stored with its status byte as the part
                    // index, over the copy the receive check may already have stored.
                    Parts[temp[temp.Length - 1].Item2] = (byte[])TransactRsp.Responses.First(t => t.Item2 == temp[temp.Length - 1].Item2).Item3;

                    Debug.WriteLine("Parts.Count:" + Parts.Count);
                    Debug.WriteLine("count:" + count);

                    // While fewer than count parts are stored, the result is reset to Datagramm,
                    // the status that the first branch handles.
                    if (Parts.Count >= count)
                    {
                        foreach (var item in Parts)
                        {
                            Missions = PlanParser.OverloadMissionItem(Missions, item.Value);
                            Debug.WriteLine("Missions Parsing");
                        }
                    }
                    else
                    {
                        TransactRsp.Override(TransactReq.ResponseMask.Datagramm);
                    }
                }
                else if (TransactRsp.Response != TransactReq.ResponseMask.Retry && TransactRsp.Response != TransactReq.ResponseMask.Success && TransactRsp.Response != TransactReq.ResponseMask.Datagramm && TransactRsp.Response != TransactReq.ResponseMask.Timeout)
                {
                    TransactReq.Override(TransactReq.CommandMask.Recieve, max_loop: 1);
                    TransactRsp.Override(TransactReq.ResponseMask.Retry);
                }
            };
        }
        /// <summary>
        /// Null until Step1's reply is parsed. Steps 2 and 3 read Missions[0] and Missions.Length,
        /// so they need it to be set and non-empty.
        /// </summary>
        public Waypoint[] Missions = null;

        /// <summary>
        /// The frames of Missions one after another: the mission as the aircraft holds it.
        /// </summary>
        public List<byte> misDat => Missions?.SelectMany(w => w.GetBytes()).ToList();
    }
}
