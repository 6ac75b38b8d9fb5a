/*
 * Writes one or more numeric fields to the aircraft in a single FieldSetPacket and reports success
 * or failure. SetField stores the ids and values, then invokes Step3 with a state of 0u and the
 * value array. Step3 calls SendFieldSet to build and send the packet, then calls Step2 to check
 * the answer. SendFieldSet pairs each value with the id at the same index, so FieldIds must be set
 * before the step runs. Step0 and Step1 form a separate chain that fetches a waypoint through
 * TransactMission and hands its packet to Step2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Component.UObj;
using Component.UAV;
using Component.ULink;

namespace Component.Transact
{
    public class TransactSetField : TransactBase
    {
        /// <summary>
        /// When Running or its AttachUav is null, null reaches the other constructor, which then
        /// gives the base a null data link.
        /// </summary>
        public TransactSetField() : this(Running?.AttachUav)
        {
        }

        public TransactSetField(UAVItem aItem) : base(aItem, aItem?.DataLink)
        {
            Name = "写入字段";
            MaxRetryCnt = 1;
            TransKind = TransType.SEND;
        }

        /// <summary>
        /// True unless set otherwise; then SendFieldSet sets the 0x1000 bit, so the aircraft saves
        /// the fields to its flash.
        /// </summary>
        public bool Save2Flash
        {
            get;
            set;
        } = true;
       
        public void SetField(uint field, object value)
        {
            this.SetField(new[] { field }, new[] { value });
        }

        public void SetField(uint[] field, object[] value)
        {
            this.FieldIds = field;
            this.FieldVals = value;
            this.InvokeMethod(Step3, 0u, value);
        }

        public uint[] FieldIds
        {
            get;
            private set;
        }

        public object[] FieldVals
        {
            get;
            private set;
        }

        /// <summary>
        /// The one field a chained write sets (TransactSetGuide); setting Value then names it.
        /// </summary>
        public uint Field
        {
            // A null FieldIds gives 0, and an empty array throws when read.
            get { return FieldIds?[0] ?? 0; }
            set { FieldIds = new[] { value }; }
        }

        public object Value
        {
            get { return FieldVals?[0]; }
            // Assigning Value replaces both arrays with one element each and starts the write at
            // once.
            set { this.SetField(this.Field, value); }
        }

        protected override object Decode(byte[] answer) => FieldSetPacket.Decode(answer);

        /// <summary>
        /// Sends the fields, then takes the answer as Step2 does.
        /// </summary>
        void Step3(bool bRetry)
        {
            this.SendFieldSet();
            this.Step2(bRetry);
        }

       
        /// <summary>
        /// Reads a status object and a position, truncates lat and lng to int and alt to ushort,
        /// and asks a TransactMission for the waypoint of that aircraft's MAV_ID. Success jumps to
        /// Step2 with the packet; failure posts false and stops.
        /// </summary>
        void Step0(bool bRetry)
        {
            this.SaveStack();
            this.PushStack(Step1);
            this.GetInputParam(out object state,out double lat,out double lng,out double alt);

            TransactMission trans = new TransactMission()
            {
                DestNodeId = this.DestNodeType
            };

            uint tar = ((UAVInfo)state).MAV_ID;

            trans.GetWayPoint(tar, (int)lat, (int)lng, (ushort)alt);

            trans.Result += (code, para0, para1, para2) =>
                {
                    if (code)
                    {
                        this.PopStack();
                        this.JumpStep(this.Step2, "GET_MISSION", ((MissionItemPacket)para0).Pack);
                    }
                    else
                    {
                        this.PopStack();
                        this.PostResult(false);
                        this.PostResult("获取航点失败");
                        this.Stop();
                    }
                };

            trans.StartAsync();
        }

        void Step1(bool bRetry)
        {
            if ((this.Pop() as TransactMission).State())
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

        void SendFieldSet()
        {
            List<FieldSet> ps = new List<FieldSet>();

            // state and arr are the 0u and the value array that SetField passes.
            this.GetInputParam(out uint state, out object arr);

            try
            {
                // ps.Count is the index of the current value, so having fewer ids than values
                // throws, and the catch reports that as a failure.
                foreach (var p in (object[])arr)
                {
                    // Each value is converted to a double; one that does not convert throws, and the
                    // catch below reports it.
                    FieldSet a = new FieldSet()
                    {
                        id = this.FieldIds[ps.Count],
                        value = Convert.ToDouble(p)
                    };

                    // Only the first id is tested, and && binds before ||. A waypoint command
                    // field or the standoff target latitude therefore puts state into extra for
                    // every entry.
                    if (this.Field >= (uint)GsWayPoint.Cmd0 && this.Field <= (uint)GsWayPoint.Cmd12 || this.Field == (uint)GsStandoffInfo.tarLat)
                    {
                        a.extra = (ushort)state;
                    }

                    if (this.Save2Flash)
                    {
                        // Through SetField state is 0, so extra becomes 0x1000; a state of 5 would
                        // give 0x1005.
                        a.extra = ((ushort)(a.extra | 0x1000));
                    }

                    ps.Add(a);
                }

                FieldSetPacket fs = new FieldSetPacket();

                fs.Sets = ps.ToArray();

                this.TryAccessUAV(fs.Pack, TIMEOUT);

            }
            catch (Exception e)
            {
                this.PostResult(false);
                this.PostResult(e.Message);
                this.Stop();
            }
        }
        void Step2(bool bRetry)
        {
            FieldSetPacket pkt = this.Response as FieldSetPacket;
            if (null != pkt)
            {
                this.PostResult(true);
                this.Stop();
            }
            else
            {
                if (!bRetry)
                {
                    this.SaveStack();
                }
                else
                {
                    this.PopStack();
                    this.PostResult(false);
                    this.PostResult("failed");
                    this.Stop();
                }
            }
        }
    }
}
