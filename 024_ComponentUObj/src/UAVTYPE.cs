namespace Component.UObj
{
    /// <summary>
    /// Vehicle or device type. 0 to 4 are the types the UAV manager stores as digits; the admin
    /// classes in the COPTER, FIXEDWING and VTOL namespaces serve MULTIROTOR, FIXEDWING and VTOL.
    /// </summary>
    public enum UAVTYPE
    {
        RESERVE = 0,
        CAMERA = 1,
        MULTIROTOR = 2,
        FIXEDWING = 3,
        HELICOPTER = 4,
        VTOL = 5,
        Drone,
        Plane,
        SOLO,
        MAV5_1,
        PX4,
        DaJiang,
        YunZhou,
        E20,
        M30,
        QRCap,
        SS620,
        SS820,
        CSR926,
        JJZZ1202,
        JJZZ1203,
        JJZZ1204,
        SolidState,
        Other
    }
}
