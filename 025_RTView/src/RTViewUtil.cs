using System;
using Component.Share;
using Component.TPLinkNS;
using Component.UAV;
using HostShare.UAV;

namespace RTView
{
    /// <summary>
    /// The panels' telemetry texts and pattern triggers, apart from the controls that show them.
    /// </summary>
    public static class RTViewUtil
    {
        /// <summary>
        /// The attitude, position and speed text of a RESERVE aircraft.
        /// </summary>
        public static string TlmText(Vector3D attitude, double latitude, double longitude, NEDVector posi, NEDVector vel)
        {
            // 57.2958 is 180/π, radians to degrees: 1.0 rad shows 57.30.
            var roll = attitude.X * 57.2958;
            var pitch = attitude.Y * 57.2958;
            var hdg = attitude.Z * 57.2958;
            // Negative headings gain 360, so -90 shows as 270.
            hdg = (hdg < 0) ? (hdg + 360) : hdg;
            return
                $"Roll: {roll.ToString("F2")}, Pitch: {pitch.ToString("F2")}, Heading: {hdg.ToString("F2")}\n" +
                $"Lat: {latitude}, Lon: {longitude}\n" +
                $"N: {Math.Round(posi.N, 3)}, E: {Math.Round(posi.E, 3)}, D: {Math.Round(posi.D, 3)}\n" +
                $"Vx: {vel.N.ToString("F3")}, Vy: {vel.E.ToString("F3")}, Vd: {vel.D.ToString("F3")}, V:{(Math.Sqrt(vel.N * vel.N + vel.E * vel.E)).ToString("F3")}";
        }

        /// <summary>
        /// The GPS text of a link status: state, standby, satellites.
        /// </summary>
        public static string GpsText(TPLINK_SYS_STATUS msg) =>
            $"GPS:{msg.gps_state}{(msg.mcu_sleep_state==1?",Standby":"")}>SATNUM {msg.total_gnss_satnum}";

        /// <summary>
        /// Sends the trigger a pattern button's tag names: "3_n" starts pattern n for n from 1
        /// to 9; a null or unknown tag sends nothing.
        /// </summary>
        public static void Trigger(string tag, UAVItem uav)
        {
            switch (tag)
            {
                case "3_1":
                    setPtnTriggerType(uav, 3, 1);
                    break;
                case "3_2":
                    setPtnTriggerType(uav, 3, 2);
                    break;
                case "3_3":
                    setPtnTriggerType(uav, 3, 3);
                    break;
                case "3_4":
                    setPtnTriggerType(uav, 3, 4);
                    break;
                case "3_5":
                    setPtnTriggerType(uav, 3, 5);
                    break;
                case "3_6":
                    setPtnTriggerType(uav, 3, 6);
                    break;
                case "3_7":
                    setPtnTriggerType(uav, 3, 7);
                    break;
                case "3_8":
                    setPtnTriggerType(uav, 3, 8);
                    break;
                case "3_9":
                    setPtnTriggerType(uav, 3, 9);
                    break;
            }
        }

        /// <summary>
        /// Starts pattern ptnId on the aircraft; kind is the trigger's kind (3, a pattern, for every button).
        /// </summary>
        private static void setPtnTriggerType(UAVItem uav, int kind, int ptnId)
        {
            UAVUtil.StartPattern((byte)ptnId, uav);
        }
    }
}
