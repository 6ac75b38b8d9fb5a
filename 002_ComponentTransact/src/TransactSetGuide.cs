using System;
using System.Collections.Generic;
using System.Linq;
using Component.TPLinkNS;
using Component.UAV;

namespace Component.Transact
{
    public class TransactSetGuide : TransactBase
    {
        public TransactSetGuide(UAVItem aItem) : base(aItem, aItem.DataLink)
        {
            Name = "引导";
            Timeout = 1000;
            MaxRetryCnt = 3;
            TransKind = TransType.SEND;
            StepTab = () => { Step0(false); return StepInfo; };
        }

        private double lat, lng, relAlt;
        private bool isQuit;
        private uint radius;

        /// <summary>
        /// Sets the target (degree, m above home, radius in m) or, with isQuit, the end of the
        /// guide; BeginTransact then runs it.
        /// </summary>
        public void SetPara(double lat, double lng, double relAlt, bool isQuit, uint radius = 0)
        {
            this.lat = lat;
            this.lng = lng;
            this.relAlt = relAlt;
            this.isQuit = isQuit;
            this.radius = radius;
        }

        /// <summary>
        /// Latitude, longitude, altitude, radius and start or stop go in one guide command, with
        /// the operator's speed (UsrCmd.Speed).
        /// </summary>
        void Step0(bool bRetry)
        {
            this.SendFieldSet(bRetry);
        }

        void SendFieldSet(bool bRetry)
        {
            List<byte> ps = new List<byte>();

            ps.AddRange(BitConverter.GetBytes((int)Math.Round(lat * 1e7)));     //lat
            ps.AddRange(BitConverter.GetBytes((int)Math.Round(lng * 1e7)));     //lng
            ps.AddRange(BitConverter.GetBytes((uint)Math.Round(relAlt * 100))); // alt
            ps.AddRange(BitConverter.GetBytes(radius));                         //guideRadius
            ps.Add(isQuit ? (byte)0 : (byte)1);   //portocol前端发送时将1作为开始跟踪0为停止跟踪
            ps.AddRange(BitConverter.GetBytes(AttachUav.UsrCmd.Speed));

            this.SendRequest(MESSAGE.CMD, (byte)LinkDef.SubCmd.Guide, ps.ToArray(), SendFieldSet, rsp => this.NotifySuccess(), "设置失败");
        }
    }
}
