using System;

namespace CameraControl
{
    /// <summary>
    /// Conversions and texts for what the camera pod reports.
    /// </summary>
    public static class DefClass
    {
        /// <summary>
        /// The pod reports its tilt as the sine of the angle times 10000; this gives the angle in
        /// tenths of a degree (5000 gives 300, that is 30.0°).
        /// </summary>
        public static int SintangleOfKailuDe(short sine)
        {
            var ratio = Math.Max(-1.0, Math.Min(1.0, sine / 10000.0));
            return (int)Math.Round(Math.Asin(ratio) * 1800 / Math.PI);
        }

        /// <summary>
        /// The state and mode texts of a HEARTBEAT frame.
        /// </summary>
        public static MavStatus GetMavStatus(byte[] frame)
        {
            var packet = new HeartbeatPacket();
            packet.DecodePayload(frame, PacketV2Helper.PaylodStartIndexInFrame, PacketV2Helper.GetPayloadSize(frame, 0));
            return new MavStatus
            {
                MavStateStr = packet.Payload.SystemStatus.ToString(),
                MavModeStr1 = packet.Payload.BaseMode.ToString(),
            };
        }

        /// <summary>
        /// A receiver signal level (0 to 255) as a 0 to 5 step scale.
        /// </summary>
        public static string GetLinkLevel(int signal)
        {
            return (Math.Max(0, Math.Min(255, signal)) * 5 / 255).ToString();
        }

        /// <summary>
        /// The Chinese name of a pod command, for the status line.
        /// </summary>
        public static string GetTiltCameraMavCmdType(int command)
        {
            switch ((Mav2CommonEnum.MavCmd)command)
            {
                case Mav2CommonEnum.MavCmd.MavCmdCustomCamRepair:
                    return "刷新";
                case Mav2CommonEnum.MavCmd.MavCmdCustomTiltCamEt:
                    return "归零";
                case Mav2CommonEnum.MavCmd.MavCmdCustomOcStateSwitch:
                    return "开盖";
                case Mav2CommonEnum.MavCmd.MavCmdCustomTiltCamZero:
                    return "校正";
                case Mav2CommonEnum.MavCmd.MavCmdCustomTiltCamAdd:
                    return "前进";
                case Mav2CommonEnum.MavCmd.MavCmdCustomTiltCamSub:
                    return "后退";
                case Mav2CommonEnum.MavCmd.MavCmdCustomTakePhoto:
                    return "拍照";
                default:
                    return command.ToString();
            }
        }
    }
}
