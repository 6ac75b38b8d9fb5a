/*
 * One snapshot of vehicle state passed between the simulator and the autopilot: position,
 * velocities, wind, IMU, attitude, pressures and output channels. It also carries process-wide
 * static fault switches that FaultForm turns on and off.
 */
namespace HILSim
{
    #region 시뮬레이터와 송수신하는 데이터 (호환성 유지해야 하므로 구조체 순서는 변경 X)

    /// <summary>
    /// Field order carries meaning here, so a new field belongs at the end, not in between.
    /// </summary>
    public class SimData
    {
        public double Lat;
        public double Lng;
        public float Alt;

        public float Hdg;
        public float AGL;
        public float SpeedN;
        public float SpeedE;
        public float SpeedU;
        public float GrdSpeed;
        public float Airspeed;
        public float WindVelX;
        public float WindVelY;
        public float WindVelZ;
        public float PosX;
        public float PosY;
        public float PosZ;

        public double HomeLat;
        public double HomeLng;
        public float InitPosX;
        public float InitPosY;
        public float InitPosZ;

        public float AccelX;
        public float AccelY;
        public float AccelZ;
        public float GyroX;
        public float GyroY;
        public float GyroZ;

        public float Roll;
        public float Pitch;
        public float Yaw;

        public float SPress;
        public float DPress;

        public bool OutputOverride;
        /// <summary>
        /// As a reference-type field, this stays null until someone assigns an array.
        /// </summary>
        public int[] OutputCh;

        public uint TimeStamp;
        public byte ActLocked;
        public byte FlightMode;


        /// <summary>
        /// These switches are static, so every SimData instance sees the same values.
        /// </summary>
        public static bool IsGPSFail { get; set; }
        public static bool IsGPSLost { get; set; }
        public static bool IsBatFail { get; set; }

        /// <summary>
        /// Battery voltage (V) the autopilot is given while IsBatFail is set.
        /// </summary>
        public static float FaultVolt { get; set; }
    }

    #endregion
}
