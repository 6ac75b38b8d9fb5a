using System;
using System.Linq;
using System.Runtime.InteropServices;


//*********************************************************************
// This file contains structures this program uses to receive data    *
// from the AeroSIM-RC Plugin.                                        *
//*********************************************************************

namespace HILSim
{
    /// <summary>
    /// ZPACK GPS structure SIMPLIFIED
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ZPackGPS
    {

        /// <summary>
        /// Longitude in degrees (-180/180) (multiply with 10000000.0 to get the value in the format of Zpack).
        /// </summary>
        public Int32 Lng;

        /// <summary>
        /// Latitude in degrees (-90/90) (multiply with 10000000.0 to get the value in the format of Zpack).
        /// </summary>
        public Int32 Lat;

        /// <summary>
        /// Altitude in meters (no units) (multiply with 1000.0 to get the value in the format of Zpack).
        /// </summary>
        public Int32 Alt;

        /// <summary>
        /// North component of the vehicle velocity vector in cm/s
        /// </summary>
        public Int16 VelN;

        /// <summary>
        /// East component of the vehicle velocity vector in cm/s
        /// </summary>
        public Int16 VelE;

        /// <summary>
        /// Down component of the vehicle velocity vector in cm/s
        /// </summary>
        public Int16 VelD;

        /// <summary>
        /// Azimuth in deg where North is 0. 
        /// </summary>
        public UInt16 Hdg;

        /// <summary>
        /// Number of satellites used. Maximum number is 12.
        /// </summary>
        public Int32 SatCnt;

        /// <summary>
        /// Gps dilution of precision (scale 0.0 - 25.0) (multiply by 10 to get the value in the format of Zpack)
        /// smaller value indicates higher precision
        /// </summary>
        public byte DOP;


    }

    /// <summary>
    /// ZPACK Sensor structure SIMPLIFIED
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ZPackSensor
    {

        /// <summary>
        /// Gyroscopes output on x in deg/s
        /// </summary>
        public float GyroX;

        /// <summary>
        /// Gyroscopes output on y in deg/s
        /// </summary>
        public float GyroY;

        /// <summary>
        /// Gyroscopes output on z in deg/s
        /// </summary>
        public float GyroZ;

        /// <summary>
        /// Accelerometer output on x in m/s2
        /// </summary>
        public float AccelX;

        /// <summary>
        /// Accelerometer output on y in m/s2
        /// </summary>
        public float AccelY;

        /// <summary>
        /// Accelerometer output on z in m/s2
        /// </summary>
        public float AccelZ;

        /// <summary>
        /// Airspeed measurement in m/s
        /// </summary>
        public UInt16 Airspd;

        /// <summary>
        /// Laser altitude in meters above ground.
        /// </summary>
        public UInt16 AGL;


    }

    /// <summary>
    /// ZPACK Attitude structure SIMPLIFIED
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ZPackAPV
    {
        /// <summary>
        /// Rotation in radians around longitude axis. Also known as Phi.
        /// </summary>
        public float Roll;

        /// <summary>
        /// Rotation in radians around latitude axis. Also known as Theta.
        /// </summary>
        public float Pitch;

        /// <summary>
        /// Horizontal orientation in degrees (0-360).
        /// </summary>
        public float Yaw;

        /// <summary>
        /// Velocity in X direction, depends on the current reference system (Global or Local).
        /// </summary>
        public float VelX;

        /// <summary>
        /// Velocity in Y direction, depends on the current reference system (Global or Local).
        /// </summary>
        public float VelY;

        /// <summary>
        /// Velocity in Z direction, depends on the current reference system (Global or Local).
        /// </summary>
        public float VelZ;

        /// <summary>
        /// Position X in meters.
        /// </summary>
        public float PosX;

        /// <summary>
        /// Position Y in meters.
        /// </summary>
        public float PosY;

        /// <summary>
        /// Position Z in meters.
        /// </summary>
        public float PosZ;
    }
}
