/*
 * Reads the aircraft's waypoints, writes them back in sorted order and then starts the mission, as
 * a chain of three TransactMission calls. Step0 forwards the read through Forward2Node, flattens
 * and sorts the returned packets, and jumps to Step2. Step2 writes the packets and jumps to Step4,
 * which starts the mission and posts its result code. Before starting its call, each of these
 * three steps saves the stack and pushes Step1 or Step3. A failure in Step0 or Step2 posts false
 * with a message and stops the chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.UObj;
using Component.UAV;
using Component.Share;
using Component.ULink;

namespace Component.Transact
{
    public class TransactSetMission : TransactBase
    {
        /// <summary>
        /// Writes the mission of misFile (its command frames one after another) to the aircraft and
        /// starts it.
        /// </summary>
        public TransactSetMission(UAVItem aItem, string misFile) : base(aItem, aItem.DataLink)
        {
            Name = "上传任务";
            MaxRetryCnt = 1;
            TransKind = TransType.SEND;
            MisFile = misFile;
            // The misFile string is the input that Step0 reads as receiver and adds to
            // ExtraReceivers.
            this.InvokeMethod(Step0, misFile);
        }

        public string MisFile { get; }

        private void Step0(bool bRetry)
        {
            this.SaveStack();
            this.PushStack(Step1);

            this.GetInputParam(out object receiver);
            this.ExtraReceivers.Add(receiver);

            TransactMission tr = new TransactMission()
            {
                DestNodeId = this.DestNodeType
            };

            tr.GetWayPoints(this.UavId);

            tr.Result += (code, para0, para1, para2) =>
            {
                if (code)
                {
                    this.PopStack();

                    List<MissionItemPacket> wps = new List<MissionItemPacket>();
                    // para0 must be a Dictionary<uint, MissionWaypoint[]>; any other type makes
                    // the as-cast null, and the foreach then throws. The keys are dropped and only
                    // the packets are kept.
                    foreach (var v in para0 as Dictionary<uint, MissionWaypoint[]>)
                    {
                        foreach (var s in v.Value)
                        {
                            wps.Add(new MissionItemPacket()
                            {
                                Pack = s.Pack
                            });
                        }
                    }

                    // Sorts by byte 0, then by byte 4, so every Pack needs at least five bytes.
                    // For example, packs starting 2 and 1 come out as 1 then 2, and two packs
                    // starting 2 with byte 4 of 3 and 1 come out as 1 then 3.
                    wps.Sort((a, b) =>
                        {
                            if (a.Pack[0] == b.Pack[0])
                            {
                                if (a.Pack[4] > b.Pack[4])
                                {
                                    return 1;
                                }
                                else if (a.Pack[4] < b.Pack[4])
                                {
                                    return -1;
                                }
                                else
                                {
                                    return 0;
                                }
                            }
                            else
                            {
                                return a.Pack[0].CompareTo(b.Pack[0]);
                            }
                        });

                    this.JumpStep(this.Step2, wps.ToArray());
                }
                else
                {
                    this.PopStack();
                    this.PostResult(false);
                    this.PostResult("获取航点失败");
                    this.Stop();
                }
            };

            // futureTransact holds the forwarded read until it completes and is then cleared.
            futureTransact = Forward2Node(tr);
            futureTransact.OnCompleted(delegate() {
                futureTransact = null;
            });
        }

        /// <summary>
        /// Step1 and Step3 pop a bool and post true, or they pop the stack and post false with a
        /// message.
        /// </summary>
        private void Step1(bool bRetry)
        {
            if ((bool)this.Pop())
            {
                this.PostResult(true);
                this.Stop();
            }
            else
            {
                this.PopStack();
                this.PostResult(false);
                this.PostResult("设置航点失败");
                this.Stop();
            }
        }

        private void Step2(bool bRetry)
        {
            this.SaveStack();
            this.PushStack(Step3);

            this.GetInputParam(out MissionItemPacket[] wps);

            TransactMission tr = new TransactMission()
            {
                DestNodeId = this.DestNodeType
            };

            tr.Wps = wps;

            tr.Result += (code, para0, para1, para2) =>
            {
                if (code)
                {
                    // On success the written packets are passed on to Step4.
                    this.JumpStep(this.Step4, wps.ToArray());
                }
                else
                {
                    this.PopStack();
                    this.PostResult(false);
                    this.PostResult("设置航点失败");
                    this.Stop();
                }
            };
            
            tr.StartAsync();
        }

        private void Step3(bool bRetry)
        {
            if ((bool)this.Pop())
            {
                this.PostResult(true);
                this.Stop();
            }
            else
            {
                this.PopStack();
                this.PostResult(false);
                this.PostResult("失败");
                this.Stop();
            }
        }


        private void Step4(bool bRetry)
        {
            this.SaveStack();
            this.PushStack(Step3);
            this.GetInputParam(out MissionItemPacket[] wps);

            TransactMission tm = new TransactMission()
            {
                DestNodeId = this.DestNodeType
            };

            tm.StartMission(this.UavId);

            tm.Result += (code, para0, para1, para2) =>
            {
                // The stack is popped whatever the outcome, and the result code is posted as it
                // is, with no message on failure.
                this.PopStack();

                {
                    this.PostResult(code);
                    this.Stop();
                }
            };

            tm.StartAsync();
        }
    }
}
