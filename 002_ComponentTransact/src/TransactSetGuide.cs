using System;
using System.Collections.Generic;
using System.Linq;
using Component.UObj;
using Component.UAV;
using Component.Share;
using Component.ULink;

namespace Component.Transact
{
    public class TransactSetGuide : TransactBase
    {
        public TransactSetGuide(UAVItem aItem) : base(aItem, aItem.DataLink)
        {
            Name = "引导";
            MaxRetryCnt = 1;
            TransKind = TransType.SEND;
        }

        public void SetPara(double lat, double lng, double relAlt, bool isQuit, uint radius = 0)
        {
            // Step4 sends the start/stop flag and the radius with the altitude.
            this.InvokeMethod(Step0, lat, lng, relAlt, isQuit, radius);
        }
        /// <summary>
        /// Latitude, longitude and then altitude with the start/stop flag and the radius are
        /// written as three separate TransactSetField calls. Each call starts only after the
        /// previous one reports success, and the first failure stops the chain.
        /// </summary>
        void Step0(bool bRetry)
        {
            this.SaveStack();
            this.PushStack(Step1);
            this.GetInputParam(out double lat, out double lng, out double relAlt, out bool isQuit);

            // The chained writes send one, one and three fields, while SendFieldSet sends all five
            // in one packet.
            TransactSetField tsf = new Transact.TransactSetField()
            {
                DestNodeId = this.DestNodeType,
                Field = (uint)GsGuideInfo.commandTarLat,
                Value = lat
            };

            // The handler pops the stack saved at the start of this step in both branches, before
            // continuing or stopping.
            tsf.Result += (code, para0, para1, para2) =>
                {
                    if (code)
                    {
                        this.PopStack();
                        this.JumpStep(this.Step2);
                    }
                    else
                    {
                        this.PopStack();
                        this.PostResult(false);
                        this.PostResult("设置失败");
                        this.Stop();
                    }
                };

            // The Result handler is attached before starting, so a result that arrives quickly is
            // still caught.
            tsf.StartAsync();
        }

        void Step1(bool bRetry)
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
                this.PostResult("设置失败");
                this.Stop();
            }
        }

        void Step2(bool bRetry)
        {
            this.SaveStack();
            this.PushStack(Step3);
            this.GetInputParam(out double lat, out double lng, out double relAlt, out bool isQuit);

            TransactSetField tsf = new Transact.TransactSetField()
            {
                DestNodeId = this.DestNodeType,
                Field = (uint)GsGuideInfo.commandTarLng,
                Value = lng
            };

            tsf.Result += (code, para0, para1, para2) =>
            {
                if (code)
                {
                    this.PopStack();
                    this.JumpStep(this.Step4);
                }
                else
                {
                    this.PopStack();
                    this.PostResult(false);
                    this.PostResult("设置失败");
                    this.Stop();
                }
            };

            tsf.StartAsync();
        }

        void Step3(bool bRetry)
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
                this.PostResult("设置失败");
                this.Stop();
            }
        }

        void Step4(bool bRetry)
        {
            this.SaveStack();
            // This pushes Step3 like Step2 does, so longitude and altitude share the same
            // follow-up step.
            this.PushStack(Step3);
            this.GetInputParam(out double lat, out double lng, out double relAlt,out bool isQuit, out uint radius);

            TransactSetField tsf = new Transact.TransactSetField()
            {
                DestNodeId = this.DestNodeType
            };
            // 1 starts guiding, 0 stops it, as in SendFieldSet.
            tsf.SetField(new[] { (uint)GsGuideInfo.commandAlt, (uint)GsGuideInfo.doGuide, (uint)GsGuideInfo.guideRadius },
                new object[] { relAlt, isQuit ? 0 : 1, radius });

            tsf.Result += (code, para0, para1, para2) =>
            {
                // The altitude write, with the flag and the radius, is the last in the chain, so its
                // success completes the whole transaction.
                if (code)
                {
                    this.PopStack();
                    this.PostResult(true);
                    this.Stop();
                }
                else
                {
                    this.PopStack();
                    this.PostResult(false);
                    this.PostResult("设置失败");
                    this.Stop();
                }
            };

            tsf.StartAsync();
        }

        void SendFieldSet()
        {
            List<FieldSet> ps = new List<FieldSet>();

            // This step reads all five inputs, as Step4 does.
            this.GetInputParam(out double lat, out double lng, out double relAlt, out bool isQuit,out uint radius);

            try
            {
                // Every entry has extra set to 0, so none of them carry the 0x1000 bit that
                // TransactSetField sets by default.
                FieldSet p1 = new FieldSet() //lat
                {
                    id = (uint)GsGuideInfo.commandTarLat,
                    value = lat,
                    extra = 0
                };
                ps.Add(p1);

                FieldSet p2 = new FieldSet() //lng
                {
                    id = (uint)GsGuideInfo.commandTarLng,
                    value = lng,
                    extra = 0
                };
                ps.Add(p2);

                FieldSet p3 = new FieldSet() // alt
                {
                    id = (uint)GsGuideInfo.commandAlt,
                    value = relAlt,
                    extra = 0
                };
                ps.Add(p3);

                FieldSet p4 = new FieldSet() //isquit
                {
                    id = (uint)GsGuideInfo.doGuide,
                    value = isQuit? (byte)0 : (byte)1,   //portocol前端发送时将1作为开始跟踪0为停止跟踪
                    extra = 0
                };
                ps.Add(p4);

                FieldSet p5 = new FieldSet() //guideRadius
                {
                    id = (uint)GsGuideInfo.guideRadius,
                    value = radius,
                    extra = 0
                };
                ps.Add(p5);

                FieldSetPacket fs = new FieldSetPacket();

                fs.Sets = ps.ToArray();

                this.TryAccessUAV(fs.Pack,TIMEOUT);

            }
            catch (Exception e)
            {
                this.PostResult(false);
                this.PostResult(e.Message);
                this.Stop();
            }
        }
    }
}
