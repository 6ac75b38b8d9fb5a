namespace Mav2CommonEnum
{
    // The enums the MAVLink payloads are typed with. Each keeps the wire width of its field; the
    // payloads cast raw values to them, so only the members the program names are listed.

    public enum AdsbAltitudeType : byte { }

    public enum AdsbEmitterType : byte { }

    public enum AdsbFlags : ushort { }

    public enum CameraCapFlags : uint { }

    public enum CameraMode : byte { }

    public enum CellularNetworkRadioType : ushort { }

    public enum CellularNetworkStatusFlag : ushort { }

    public enum GpsFixType : byte { }

    public enum HlFailureFlag : ushort { }

    public enum LandingTargetType : byte { }

    public enum MavAutopilot : byte { }

    public enum MavBatteryChargeState : byte { }

    public enum MavBatteryType : byte { }

    /// <summary>
    /// The camera pod's own commands. Their numbers follow the pod's command list (MainWindow,
    /// SendCommandMavCmdTiltCamera); the ones that list does not name take the numbers after it.
    /// </summary>
    public enum MavCmd : ushort
    {
        MavCmdCustomOcStateSwitch = 2001,
        MavCmdCustomCamRepair = 2003,
        MavCmdCustomTiltCamAdd = 2005,
        MavCmdCustomTiltCamEt = 2006,
        MavCmdCustomTiltCamSub = 2007,
        MavCmdCustomTiltCamZero = 2011,
        MavCmdCustomTakePhoto = 2012,
        MavCmdCustomJsonData = 2013,
    }

    public enum MavDistanceSensor : byte { }

    public enum MavFrame : byte { }

    public enum MavLandedState : byte { }

    public enum MavlinkDataStreamType : byte { }

    public enum MavMissionType : byte { }

    public enum MavMode : byte { }

    public enum MavModeFlag : byte { }

    public enum MavPowerStatus : ushort { }

    public enum MavProtocolCapability : ulong { }

    public enum MavResult : byte
    {
        MavResultAccepted = 0,
    }

    public enum MavSensorOrientation : byte { }

    public enum MavSysStatusSensor : uint { }

    public enum MavType : byte { }

    public enum MavVtolState : byte { }

    public enum PositionTargetTypemask : ushort { }

    public enum RtkBaselineCoordinateSystem : byte { }

    public enum SerialControlDev : byte { }

    public enum SerialControlFlag : byte { }

    /// <summary>
    /// The system state of a heartbeat (MAV_STATE).
    /// </summary>
    public enum UAVStatusEnum : byte { }
}
