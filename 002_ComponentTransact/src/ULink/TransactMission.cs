using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Component.Mission.Plan;
using Component.TPLinkNS;
using Component.Transact;
using Component.UAV;

namespace Component.ULink
{
    /// <summary>
    /// A mission exchange with a node: reads the waypoints it holds (GetWayPoints, GetWayPoint),
    /// writes Wps to the aircraft, or has it start its mission (StartMission). A node that is a
    /// mission file (its path, handed on by Forward2Node) holds the mission as its command frames
    /// one after another; any other node is the aircraft on the link.
    /// </summary>
    public class TransactMission : TransactBase
    {
        /// <summary>
        /// Code of the flight command (MESSAGE.CMD) that has the aircraft fly the mission it holds;
        /// data: the aircraft's number (byte). Refused without a mission.
        /// </summary>
        public const byte StartMissionCmd = 12;

        private static readonly int FrameLenth = new Waypoint().GetBytes().Length;

        private MissionItemPacket[] _mWps;

        public TransactMission() : this(Running?.AttachUav)
        {
        }

        public TransactMission(UAVItem aItem) : base(aItem, aItem?.DataLink)
        {
            Name = "任务";
            MaxRetryCnt = 3;
        }

        /// <summary>
        /// Reads the node's waypoints: Result gives them (Dictionary of uavId to MissionWaypoint[]).
        /// </summary>
        public void GetWayPoints(uint uavId) => InvokeMethod(Step0, uavId);

        /// <summary>
        /// Reads the node's waypoint at lat, lng (1e-7 degree): Result gives its MissionItemPacket.
        /// </summary>
        public void GetWayPoint(uint tar, int lat, int lng, ushort alt) => InvokeMethod(Step1, tar, lat, lng, alt);

        /// <summary>
        /// Writes these waypoints, in this order, as the aircraft's mission.
        /// </summary>
        public MissionItemPacket[] Wps
        {
            get => _mWps;
            set
            {
                _mWps = value;
                InvokeMethod(Step2, value);
            }
        }

        public void StartMission(uint id) => InvokeMethod(Step3, id);

        /// <summary>
        /// Whether the exchange succeeded.
        /// </summary>
        public new bool State() => TransactSucc;

        private void Step0(bool bRetry)
        {
            GetInputParam(out uint uavId);
            ReadMission(frames =>
            {
                PostResult(true);
                PostResult(new Dictionary<uint, MissionWaypoint[]>
                {
                    { uavId, frames.Select((f, i) => new MissionWaypoint { Pack = MissionItemPacket.Make(uavId, i, f) }).ToArray() }
                });
            });
        }

        private void Step1(bool bRetry)
        {
            GetInputParam(out uint tar, out int lat, out int lng);
            ReadMission(frames =>
            {
                // A point fills the command's fields P3 (latitude) and P4 (longitude), bytes 16 and 20.
                var i = Array.FindIndex(frames, f => BitConverter.ToInt32(f, 16) == lat && BitConverter.ToInt32(f, 20) == lng);
                PostResult(i >= 0);
                PostResult(i >= 0 ? (object)new MissionItemPacket { Pack = MissionItemPacket.Make(tar, i, frames[i]) } : "无此航点");
            });
        }

        private void Step2(bool bRetry)
        {
            GetInputParam(out MissionItemPacket[] wps);
            var mission = wps.SelectMany(w => w.Pack.Skip(MissionItemPacket.HeadLenth)).ToArray();
            var count = Math.Max(1, (mission.Length + LinkDef.MissionPart - 1) / LinkDef.MissionPart);
            for (var i = 0; i < count; i++)
            {
                TryAccessUAV(TPLinkHeader.Pack(MESSAGE.SET, (byte)LinkDef.SubSetCmd.Mission,
                    new[] { (byte)i, (byte)count }.Concat(mission.Skip(i * LinkDef.MissionPart).Take(LinkDef.MissionPart)).ToArray()), TIMEOUT);
                if (Response == null)
                {
                    SaveStack();
                    return;
                }
                Percent = (i + 1) * 100 / count;
            }
            PostResult(true);
            Stop();
        }

        private void Step3(bool bRetry)
        {
            GetInputParam(out uint id);
            TryAccessUAV(TPLinkHeader.Pack(MESSAGE.CMD, StartMissionCmd, new[] { (byte)id }), TIMEOUT);
            if (Response == null)
            {
                SaveStack();
                return;
            }
            PostResult(true);
            Stop();
        }

        /// <summary>
        /// The node's mission as command frames to result, which posts the result; the transaction
        /// then stops. The aircraft's is read with TransactGetMission.
        /// </summary>
        private void ReadMission(Action<byte[][]> result)
        {
            Action<byte[]> done = bytes =>
            {
                try
                {
                    result(Enumerable.Range(0, bytes.Length / FrameLenth).Select(i => bytes.Skip(i * FrameLenth).Take(FrameLenth).ToArray()).ToArray());
                }
                catch (Exception ex)
                {
                    PostResult(false);
                    PostResult(ex.Message);
                }
                Stop();
            };
            if (DestNodeId is string file)
            {
                done(File.ReadAllBytes(file));
                return;
            }
            var get = new TransactGetMission(AttachUav);
            get.DoneMsg += t =>
            {
                if (get.TransactSucc)
                {
                    done(get.misDat.ToArray());
                    return;
                }
                PostResult(false);
                PostResult(get.RspError);
                Stop();
            };
            get.StartAsync();
        }
    }
}
