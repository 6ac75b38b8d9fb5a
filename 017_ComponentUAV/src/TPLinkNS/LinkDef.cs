using System;

namespace Component.TPLinkNS
{
    /// <summary>
    /// Codes of the link: telemetry record types, the sub-commands carried in the code byte of a
    /// request (with the layout of their data) and the status codes of the answers.
    /// </summary>
    public static class LinkDef
    {
        /// <summary>
        /// Telemetry record types (code byte of MESSAGE.TLM). See StdTlm0..StdTlm4 for the fields.
        /// </summary>
        public enum TlmType : byte
        {
            EStd0 = 0,
            EStd1 = 1,
            EStd2 = 2,
            EStd3 = 3,
            EStd4 = 4,
            TRC_CAMERA_MSG = 0x10
        }

        /// <summary>
        /// Code of every answer: OK, OK with more to come, refused, busy (ask again).
        /// </summary>
        public enum RspCode : byte
        {
            OK = 0x00,
            MORE = 0x01,
            FAIL = 0x10,
            BUSY = 0x11
        }

        /// <summary>
        /// Read: data = field ids (uint32 each); answer = per field id (uint32), size (byte), value.
        /// Write: data = per field id, size, value; answer has no data.
        /// </summary>
        public enum SubFieldCmd : byte
        {
            Read = 1,
            Write = 2
        }

        /// <summary>
        /// Read: data = type id (byte), instance (uint16); answer = the same, then every member in
        /// id order. Write: data = type id, instance, members; answer has no data.
        /// </summary>
        public enum SubUObjCmd : byte
        {
            Read = 1,
            Write = 2
        }

        /// <summary>
        /// Flight commands. Data: Takeoff = alt (m above home), speed (float); Guide = LatC, LngC
        /// (int32, 1e-7 degree), AltC (uint32, cm above home), RadiusC (uint32, m), AsType (byte, 1
        /// guide, 0 quit), speed (float); Rtl and LandPos = lat, lng (int32, 1e-7 degree);
        /// StartPtn/StopPtn = pattern id (byte); the others none.
        /// </summary>
        public enum SubCmd : byte
        {
            Arm = 1,
            Disarm = 2,
            Takeoff = 3,
            Guide = 4,
            Rtl = 5,
            LandPos = 6,
            StartPtn = 7,
            StopPtn = 8,
            Save2Flash = 9,
            CamTest = 10,
            MscMode = 11
        }

        /// <summary>
        /// Mission: data 0 opens a download; answer MORE when there is a mission, data offset 0
        /// (uint16) and the head of the mission stream (Component.Mission.Plan.PlanParser). Data 3
        /// has the parts cut by SubSetCmd blanks sent, each answer's code its index, data its offset
        /// (uint16) and bytes; code 0x40 when none is cut.
        /// </summary>
        public enum SubGetCmd : byte
        {
            Mission = 1
        }

        /// <summary>
        /// Mission: data = part index, part count (byte), part bytes; the last part completes it.
        /// Data = part index and a blank (zeros) cuts that part of a download's stream, as long as
        /// the blank.
        /// </summary>
        public enum SubSetCmd : byte
        {
            Mission = 1
        }

        /// <summary>
        /// Mission bytes in every part but the last.
        /// </summary>
        public const int MissionPart = 240;

        /// <summary>
        /// ListRead: answer = log count (uint16), code MORE while a log is recorded. ReadAPI: data =
        /// (a flag byte and) the TLV of a SubData_LogMeta, ending with the address of the first log
        /// (0: from the first); answer = the LogMeta records (Component.UAV.LogMeta.table layout)
        /// from it that fit in one frame; an unknown address is refused.
        /// </summary>
        public enum SubLogCmd : byte
        {
            ListRead = 1,
            ReadAPI = 2
        }

        /// <summary>
        /// Position: answer = the LogMeta records of the position (POS) files, one per flight,
        /// that fit in one frame.
        /// </summary>
        public enum SubListCmd : byte
        {
            Position = 1
        }

        /// <summary>
        /// Flight stage reported by the link box.
        /// </summary>
        public enum FlightStage : byte
        {
            GROUND = 0,
            TAKEOFF = 1,
            CRUISE = 2,
            LAND = 3,
            HANG = 4,
            REBACK = 5
        }

        [Flags]
        public enum RemoteBit : byte
        {
            WifiLow = 0x01
        }

        /// <summary>
        /// State of the remote controller, with its self-check result.
        /// </summary>
        public class RemoteState
        {
            public byte SelfCheck { get; set; }
        }
    }
}
