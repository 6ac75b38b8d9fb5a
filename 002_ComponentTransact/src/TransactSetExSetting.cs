/*
 * Sends one parameter write to the aircraft and reports whether a matching answer came back.
 * SetSetting passes the id and value to Step0, which builds a SetParamPacket, sends it and calls
 * Step1. Step1 succeeds only when Response holds a SetParamPacket, the type Decode builds.
 */
using Component.UObj;
using Component.UAV;
using Component.ULink;

namespace Component.Transact
{
    public class TransactSetExSetting: TransactBase
    {
        public TransactSetExSetting(UAVItem aItem) : base(aItem, aItem.DataLink)
        {
            Name = "设置参数";
            MaxRetryCnt = 3;
            TransKind = TransType.SEND;
        }

        protected override object Decode(byte[] answer) => SetParamPacket.Decode(answer);

        void Step0(bool bRetry)
        {
            this.GetInputParam(out int id,out int val);

            SetParamPacket pkt = new SetParamPacket();

            // In the default unchecked context the cast keeps only the low 16 bits of id, so 70000
            // is sent as 4464.
            pkt.id = (ushort)id;
            pkt.value = val;

            this.TryAccessUAV(pkt.Encode(), TIMEOUT);
            Step1(false);
        }

        void Step1(bool bRetry)
        {

            SetParamPacket pktr =  this.Response as SetParamPacket;
            if (null != pktr)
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

        public void SetSetting(int id,int val)
        {
            this.InvokeMethod(Step0, id,val);
        }
    }
}
